/*
 * Extends the owned collection with Changing and Changed events that report each clear, insert,
 * remove and replace, with the old item, new item and index. Each hook first calls the base
 * implementation, which checks ownership and item type and notifies the owner. Changing therefore
 * fires only after those checks pass, and Changed follows once the list has been updated. The
 * event arguments are immutable snapshots of one change.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class EventCollection : OwnedCollection
	{
		#region fields
		private EventCollectionChangeEventHandler _changing;
		private EventCollectionChangeEventHandler _changed;
		#endregion

		#region ctor
		/// <summary>
		///		Constructor used in C1Serializer for deserialization.
		/// </summary>
		internal EventCollection():base()
		{
		}

		/// <summary>
		///		Creates new instance of collection with specified owner.
		/// </summary>
		/// <param name="owner">Owner of this collection.</param>
		public EventCollection(ICollectionOwner owner):base(owner)
		{
		}
		#endregion

		#region overrides
		/// <summary>
		/// Raised after the base hook has already detached the items from their owner; a reset
		/// carries no items and index -1.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();
			if (_changing != null)
				_changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.Reset, 
					null, null, -1));
		}
		
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			if (_changed != null)
				_changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.Reset, 
					null, null, -1));
		}
		
		/// <summary>
		/// If the base hook throws because the item already has an owner or has the wrong type,
		/// Changing is never raised and the item is not inserted.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			if (_changing != null)
				_changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.InsertItem,
					null, value, index));
		}
		
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (_changed != null)
				_changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.InsertItem,
					null, value, index));
		}
		
		/// <summary>
		/// Removal reports the departing item as OldItem and leaves NewItem null.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			if (_changing != null)
				_changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.DeleteItem, 
					value, null, index));
		}
		
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (_changed != null)
				_changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.DeleteItem, 
					value, null, index));
		}
		
		/// <summary>
		/// A replacement reports both the outgoing and incoming items at the same index.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			if (_changing != null)
				_changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.SetItem, 
					oldValue, newValue, index));
		}
		
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			if (_changed != null)
				_changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.SetItem, 
					oldValue, newValue, index));
		}
		#endregion

		#region event publishers
		/// <summary>
		/// Custom accessors keep handlers in the delegate fields that the hooks test for null, so
		/// with no subscribers no event arguments are created.
		/// </summary>
		public event EventCollectionChangeEventHandler Changing
		{
			add	{ _changing += value; }
			remove { _changing -= value; }
		}

		public event EventCollectionChangeEventHandler Changed
		{
			add	{ _changed += value; }
			remove { _changed -= value; }
		}
		#endregion
	}

	/// <summary>
	/// Carries one change; the parameterless constructor yields a reset with no items and index -1,
	/// the same values clearing raises.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class EventCollectionChangeEventArgs : EventArgs
	{
		#region fields
		private readonly EventCollectionChangeTypeEnum _changeType;
		private readonly object _oldItem;
		private readonly object _newItem;
		private readonly int _index;
		#endregion

		#region ctors
		public EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum changeType, 
											  object oldItem, object newItem, 
											  int index)
		{
			_changeType = changeType;
			_oldItem = oldItem;
			_newItem = newItem;
			_index = index;
		}
		
		public EventCollectionChangeEventArgs():
			this(EventCollectionChangeTypeEnum.Reset, null, null, -1)
		{
		}
		#endregion

		#region properties
		public EventCollectionChangeTypeEnum ChangeType
		{
			get
			{
				return _changeType;
			}
		}

		public object OldItem
		{
			get
			{
				return _oldItem;
			}
		}

		public object NewItem
		{
			get
			{
				return _newItem;
			}
		}

		/// <summary>
		/// Returns the index boxed as object; -1 signals a reset.
		/// </summary>
		public object Index
		{
			get
			{
				return _index;
			}
		}
		#endregion
	}
}
