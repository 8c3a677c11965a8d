/*
 * Base for collections that tell an owner about their changes. Each CollectionBase hook forwards
 * to the owner, when it implements ICollectionOwner, before running the base hook, so the owner
 * sees every clear, insert, remove and replace both before and after it happens. Helper methods
 * let subclasses add, remove and replace items directly in InnerList while still raising the hooks
 * by hand. AddWhenDeserialize and Exchange change InnerList without any hooks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using C1.TalreNex.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class OwnedCollectionBase : CollectionBase
	{
		#region fields
		[C1ParentReference]
		private object _owner;
		#endregion

		#region ctor
		/// <summary>
		///		Constructor used in C1Serializer for deserialization.
		/// </summary>
		protected OwnedCollectionBase()
		{ }

		/// <summary>
		///		Creates new instance of collection with specified owner.
		/// </summary>
		/// <param name="owner">Owner of this collection.</param>
		public OwnedCollectionBase(object owner)
		{
			_owner = owner;
		}
		#endregion

		#region overrides

		/// <summary>
		/// Evaluated on each access, so an owner that does not implement ICollectionOwner simply
		/// receives no notifications.
		/// </summary>
		private ICollectionOwner CollectionOwner
		{
			get { return _owner as ICollectionOwner; }
		}

		protected override void OnClear()
		{
			if (CollectionOwner != null)
				CollectionOwner.OnClear(this);
			base.OnClear ();
		}
		
		protected override void OnClearComplete()
		{
			if (CollectionOwner != null)
				CollectionOwner.OnClearComplete(this);
			base.OnClearComplete ();
		}

		/// <summary>
		/// An exception from the owner's OnInsert leaves this hook, and CollectionBase then does
		/// not add the item.
		/// </summary>
		protected override void OnInsert(int index,  object value)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnInsert(this, index, value);
			base.OnInsert (index, value);
		}
		
		protected override void OnInsertComplete(int index,  object value)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnInsertComplete(this, index, value);
			base.OnInsertComplete (index, value);
		}

		protected override void OnRemove(int index,  object value)
		{   
			if (CollectionOwner != null)
				CollectionOwner.OnRemove(this, index, value);
			base.OnRemove (index, value);
		}
		
		protected override void OnRemoveComplete(int index,  object value)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnRemoveComplete(this, index, value);
			base.OnRemoveComplete (index, value);
		}

		protected override void OnSet(int index, object oldValue, object newValue )
		{
			if (CollectionOwner != null)
				CollectionOwner.OnSet(this, index, oldValue, newValue);
			base.OnSet (index, oldValue, newValue);
		}
		
		protected override void OnSetComplete(int index,  object oldValue,  object newValue)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnSetComplete(this, index, oldValue, newValue);
			base.OnSetComplete (index, oldValue, newValue);
		}
		#endregion

		#region util methods
		protected int AddInt(object item)
		{
			this.OnInsert(this.Count - 1, item);
			int count = InnerList.Add(item);
			this.OnInsertComplete(count, item);
			return count;
		}

		/// <summary>
		/// Goes through the public List view, so CollectionBase itself runs OnValidate, OnInsert
		/// and OnInsertComplete around the insert.
		/// </summary>
		protected void InsertInt(int index, object item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Does nothing when the item is absent; otherwise raises the remove hooks around a direct
		/// InnerList removal at the index found by IndexOf.
		/// </summary>
		protected void RemoveInt(object item)
		{
			int index = this.IndexOf(item);
			if (index == -1)
			{
				return;
			}
			this.OnRemove(index, item);
			this.InnerList.RemoveAt(index);
			this.OnRemoveComplete(index, item);
		}

		protected object GetByIndex(int index)
		{
			return this.InnerList[index];
		}

		/// <summary>
		/// Reads the old item first, then raises OnSet and OnSetComplete around the direct
		/// InnerList replacement.
		/// </summary>
		protected void SetByIndex(int index, object value)
		{
			object oldItem = this.InnerList[index];
			this.OnSet(index, oldItem, value);
			this.InnerList[index] = value;
			this.OnSetComplete(index, oldItem, value);
		}
		#endregion

		#region helper methods
		/// <summary>
		/// Appends straight to InnerList with no hooks, so neither the owner nor subclass checks
		/// see items restored by deserialization.
		/// </summary>
		internal virtual int AddWhenDeserialize(object obj)
		{
			return InnerList.Add(obj);
		}
		#endregion

		#region public methods

		/// <summary>
		/// Clears this collection first, raising its clear hooks, then adds a clone of each source
		/// item. An item without ICloneable throws after the earlier clones have already been
		/// added.
		/// </summary>
		public virtual void AssignFrom(OwnedCollectionBase source)
		{
			this.Clear();
			foreach (object item in source.InnerList)
			{
				ICloneable clonableItem = item as ICloneable;
				if (clonableItem != null)
					this.AddInt(clonableItem.Clone());
				else
					throw new Exception("Item of OwnedCollection does not support ICloneable interface.");
			}
		}

		public int IndexOf(object obj)
		{
			return InnerList.IndexOf(obj);
		}
		
		/// <summary>
		/// Swaps two items in place without raising any hook, so the owner is not told about the
		/// reordering.
		/// </summary>
		public void Exchange(int item1, int item2)
		{
			object tmp = this.InnerList[item1];
			this.InnerList[item1] = this.InnerList[item2];
			this.InnerList[item2] = tmp;
		}
		#endregion

		#region public properties
		
        [Browsable(false)]
		public object Owner
		{
			get
			{
				return _owner;
			}
			internal set
			{
				_owner = value;
			}
		}
		#endregion
	}
}
