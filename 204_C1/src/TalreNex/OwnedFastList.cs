/*
 * Gives a FastList the same owner notifications and single-owner rules as the owned CollectionBase
 * collections. OwnedFastListBase wraps RemoveAt, Insert and Clear so that each runs its before
 * hook, the list operation, then its after hook. The default hooks forward to the owner when it
 * implements ICollectionOwner. OwnedFastList overrides those hooks to reject an item that already
 * has an owner or does not match GetItemType. It also sets the item's owner to this list after
 * insertion and clears it after removal or clearing.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.TalreNex.Serialization;
using C1.TalreNex.Util;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class OwnedFastListBase : FastList
	{
		[C1ParentReference]
		private object _owner;

		/// <summary>
		///		Constructor used in C1Serializer for deserialization.
		/// </summary>
		protected OwnedFastListBase()
		{ }

		/// <summary>
		///		Creates new instance of list with specified owner.
		/// </summary>
		/// <param name="owner">Owner of this list.</param>
		public OwnedFastListBase(object owner)
		{
			_owner = owner;
		}

		private ICollectionOwner CollectionOwner
		{
			get { return _owner as ICollectionOwner; }
		}

		#region virtual functions
		protected virtual void OnRemove(int index, object item)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnRemove(this, index, item);
		}

		protected virtual void OnRemoveComplete(int index, object item)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnRemoveComplete(this, index, item);
		}

		protected virtual void OnInsert(int index, object item)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnInsert(this, index, item);
		}

		protected virtual void OnInsertComplete(int index, object item)
		{
			if (CollectionOwner != null)
				CollectionOwner.OnInsertComplete(this, index, item);
		}

		protected virtual void OnClear()
		{
			if (CollectionOwner != null)
				CollectionOwner.OnClear(this);
		}

		protected virtual void OnClearComplete()
		{
			if (CollectionOwner != null)
				CollectionOwner.OnClearComplete(this);
		}
		#endregion

		#region IColection virtual methods
		/// <summary>
		/// The item is read first so both hooks receive the object being removed.
		/// </summary>
		protected override void RemoveAt(int index)
		{
			object item = InnerList[index];
			OnRemove(index, item);
			base.RemoveAt(index);
			OnRemoveComplete(index, item);
		}

		/// <summary>
		/// A throwing OnInsert stops the operation before base.Insert runs, leaving the list
		/// unchanged.
		/// </summary>
		protected override void Insert(int index, object obj)
		{
			OnInsert(index, obj);
			base.Insert(index, obj);
			OnInsertComplete(index, obj);
		}

		/// <summary>
		/// OnClear runs while the items are still present, which the derived override needs in
		/// order to detach each of them.
		/// </summary>
		public override void Clear()
		{
			OnClear();
			base.Clear();
			OnClearComplete();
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

	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class OwnedFastList : OwnedFastListBase
	{
		#region ctor
		/// <summary>
		///		Constructor used in C1Serializer for deserialization.
		/// </summary>
		protected OwnedFastList()
		{ }

		/// <summary>
		///		Creates new instance of collection with specified owner.
		/// </summary>
		/// <param name="owner">Owner of this collection.</param>
		public OwnedFastList(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region overrides
		/// <summary>
		/// Detaches every item before the base hook notifies the owner and the list empties.
		/// </summary>
		protected override void OnClear()
		{
			// remove references from owned items.
			foreach (object item in this.InnerList)
			{
				IOwnedCollectionItem ownedItem = item as IOwnedCollectionItem;
				if (ownedItem != null)
					ownedItem.Owner = null;
			}
			base.OnClear();
		}

		/// <summary>
		/// Both checks run before the item enters the list; when GetItemType returns null, any type
		/// is accepted.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// check that item may be added
			IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
			if (ownedItem != null && ownedItem.Owner != null)
				throw new Exception("The added item already has the owner.");

			// check type of collection's items
			Type type = GetItemType();
			if (type != null && !type.IsInstanceOfType(value))
				throw new Exception(String.Format("Item of type [{0}] can't be added to the collection, " +
					"item must be derived from [{1}].", value.GetType().FullName, type.FullName));

			base.OnInsert(index, value);
		}

		/// <summary>
		/// Ownership is set only after the insert has succeeded, so an insert that threw leaves the
		/// item unowned.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			//Update the item's owner reference 
			IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
			if (ownedItem != null)
				ownedItem.Owner = this;

			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			//Update the item's owner reference
			IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
			if (ownedItem != null)
				ownedItem.Owner = null;
			base.OnRemoveComplete(index, value);
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Subclasses override this to restrict item types; null disables the type check in
		/// OnInsert.
		/// </summary>
		protected internal virtual Type GetItemType()
		{
			return null;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Hides the base Owner with a view typed as ICollectionOwner over the same field.
		/// </summary>
		[Browsable(false)]
		public ICollectionOwner Owner
		{
			get
			{
				return (ICollectionOwner)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}
		#endregion
	}
}
