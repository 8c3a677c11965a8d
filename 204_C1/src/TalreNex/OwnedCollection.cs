using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Keeps each IOwnedCollectionItem in at most one collection. Adding an item that already has
	/// an owner throws; removing, clearing or replacing an item resets its owner to null.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal class OwnedCollection : OwnedCollectionBase
	{
		#region ctor
		/// <summary>
		///		Constructor used in C1Serializer for deserialization.
		/// </summary>
		protected OwnedCollection()
		{ }

		/// <summary>
		///		Creates new instance of collection with specified owner.
		/// </summary>
		/// <param name="owner">Owner of this collection.</param>
		public OwnedCollection(ICollectionOwner owner):base(owner)
		{
		}
		#endregion

		#region overrides
		/// <summary>
		/// Owner references are released before the base hook, while the items are still listed.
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
		/// Validation runs before base.OnInsert, so a rejected item never reaches the owner's
		/// notification.
		/// </summary>
		protected override void OnInsert(int index,  object value)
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

			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete(int index,  object value)
		{
			//Update the item's owner reference 
			IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
			if (ownedItem != null)
				ownedItem.Owner = this;

			base.OnInsertComplete (index, value);
		}

		protected override void OnRemoveComplete(int index,  object value)
		{
			//Update the item's owner reference
			IOwnedCollectionItem ownedItem = value as IOwnedCollectionItem;
			if (ownedItem != null)
				ownedItem.Owner = null;
			base.OnRemoveComplete (index, value);
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// check that item may be added
			IOwnedCollectionItem ownedItem = newValue as IOwnedCollectionItem;
			// An item already in this same collection is also rejected, because its Owner is not
			// null.
			if (ownedItem != null && ownedItem.Owner != null)
				throw new Exception("The added item already has the owner.");

			// check type of collection's items
			Type type = GetItemType();
			if (type != null && !type.IsInstanceOfType(newValue))
				throw new Exception(String.Format("Item of type [{0}] can't be added to the collection, " +
					"item must be derived from [{1}].", newValue.GetType().FullName, type.FullName));

			base.OnSet (index, oldValue, newValue);
		}

		protected override void OnSetComplete(int index,  object oldValue,  object newValue)
		{
			//Update the item's owner reference
			IOwnedCollectionItem ownedItem = newValue as IOwnedCollectionItem;
			if (ownedItem != null)
				ownedItem.Owner = this;
			
			// The replaced item is released only after the new item has taken ownership.
			ownedItem = oldValue as IOwnedCollectionItem;
			if (ownedItem != null)
				ownedItem.Owner = null;

			base.OnSetComplete (index, oldValue, newValue);
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Null means items of any type are accepted; subclasses return a base type to restrict the
		/// items.
		/// </summary>
		protected internal virtual Type GetItemType()
		{
			return null;
		}
		#endregion

		#region public properties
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
