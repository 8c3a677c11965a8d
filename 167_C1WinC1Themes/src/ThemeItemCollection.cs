using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeItemCollection : KeyedCollection<string, ThemeItem>, ISerializable
	{
		private class NameComparer : IComparer<ThemeItem>
		{
			public static readonly NameComparer Instance = new NameComparer();

			public int Compare(ThemeItem x, ThemeItem y)
			{
				return string.Compare(x.Name, y.Name);
			}
		}

		private bool _deserializing;
		private ThemeItem _owner;

		#region Constructors

		public ThemeItemCollection()
		{
		}

		public ThemeItemCollection(ThemeItem owner)
			: this()
		{
			_owner = owner;
		}

		#endregion

		#region Properties

		private ThemeItemAttrs OwnerAttrs
		{
			get
			{
				return _owner != null ? _owner.Attrs : ThemeItemAttrs.None;
			}
		}

		#endregion

		#region Methods

		#region Private

		internal void CheckItemName(ThemeItem item, string newName)
		{
			// exceptions check
			if (string.IsNullOrEmpty(newName)) // name shouldn't be empty
			{
				throw new Exception(Strings.ItemNameCanNotBeEmpty);
			}
			if (!Utils.Utils.IsNameValid(newName))
			{
				throw new Exception(String.Format(Strings.InvalidItemName, newName));
			}

			// check name collision
			ThemeItem checkItem;
			// Dictionary is null until KeyedCollection creates it, so a null here means there is
			// nothing to collide with.
			if (Dictionary != null && Dictionary.TryGetValue(newName, out checkItem))
			{
				if (checkItem != item)
				{
					throw new Exception(String.Format(Strings.ItemNameAlreadyExists, newName));
				}
			}

			// it's need to replace key in collection (only if item is inside the collection)
			if (item.Owner == this)
			{
				ChangeItemKey(item, newName);
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Items are keyed by Name, so each name is unique within one collection; CheckItemName
		/// enforces this.
		/// </summary>
		protected override string GetKeyForItem(ThemeItem item)
		{
			return item.Name;
		}

		protected override void ClearItems()
		{
			// The Int methods set _deserializing to skip the fixed-collection check.
			if (!_deserializing)
			{
				// protect items that belong to fixed collection
				if (Fixed)
				{
					throw new Exception(String.Format(Strings.CollectionCanNotBeModified, Path));
				}
			}

			// remove ownership
			foreach (ThemeItem item in Items)
			{
				item.Owner = null;
			}

			base.ClearItems();
		}

		protected override void InsertItem(int index, ThemeItem item)
		{
			if (!_deserializing)
			{
				// protect to add items into fixed collection
				if (Fixed)
				{
					throw new Exception(String.Format(Strings.CollectionCanNotBeModified, Path));
				}
			}

			// accept only if item doesn't belong to another collection 
			if (item.Owner != null)
			{
				throw new Exception(Strings.ItemAlreadyHasOwner);
			}

			// The name is checked before ownership is set, so a failed check leaves the item with
			// no owner.
			CheckItemName(item, item.Name);

			// change item ownership
			item.Owner = this;

			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			if (!_deserializing)
			{
				// protect to remove items - to do not change children in fixed collections 
				if (Fixed)
				{
					throw new Exception(String.Format(Strings.CollectionCanNotBeModified, Path));
				}
			}

			// remove ownership
			this[index].Owner = null;

			base.RemoveItem(index);
		}

		protected override void SetItem(int index, ThemeItem item)
		{

			if (!_deserializing)
			{
				// protect to modify items in fixed collection
				if (Fixed)
				{
					throw new Exception(String.Format(Strings.CollectionCanNotBeModified, Path));
				}
			}

			// accept only if item doesn't belongs to other collection
			if (item.Owner != null)
			{
				throw new Exception(Strings.ItemAlreadyHasOwner);
			}

			// The name check runs against the item that is being replaced, so the new item may
			// take the old item's name.
			ThemeItem oldItem = this[index];
			oldItem.Owner = null;
			try
			{
				CheckItemName(oldItem, item.Name);
			}
			catch
			{
				oldItem.Owner = this;
				throw;
			}

			// add ownership
			item.Owner = this;

			base.SetItem(index, item);
		}

		#endregion

		/// <summary>
		/// Sorts the list in place; the name keys and the dictionary are not affected.
		/// </summary>
		public void SortByName()
		{
			((List<ThemeItem>)Items).Sort(NameComparer.Instance);
		}

		public ThemeItem GetItemByType(Type itemType)
		{
			foreach (ThemeItem item in this)
			{
				if (item.GetType() == itemType)
					return item;
			}
			return null; // item is not found
		}

		public ThemeItem GetItemByPath(string path)
		{
			var collection = this;
			ThemeItem resItem = null;
			// Empty parts are dropped, so a leading, trailing or doubled backslash still resolves.
			// An empty path returns null.
			foreach (var name in path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (collection == null || collection.Dictionary == null || !collection.Dictionary.TryGetValue(name, out resItem))
					return null; // requested item is not found

				// A leaf with no children sets collection to null, so any further part of the path
				// returns null.
				collection = resItem.HasChildren ? resItem.Children : null;
			}

			return resItem;
		}

		public bool TryGetValue(string name, out ThemeItem themeItem)
		{
			if (Dictionary == null)
			{
				themeItem = null;
				return false;
			}
			else
			{
				return Dictionary.TryGetValue(name, out themeItem);
			}
		}

		#region For Internal Use

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddInt(ThemeItem item)
		{
			// An exception inside Add leaves _deserializing set to true, which turns off the fixed
			// checks from then on.
			_deserializing = true;
			Add(item);
			_deserializing = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearInt()
		{
			_deserializing = true;
			Clear();
			_deserializing = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveAtInt(int i)
		{
			_deserializing = true;
			RemoveAt(i);
			_deserializing = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InsertInt(int i, ThemeItem item)
		{
			_deserializing = true;
			Insert(i, item);
			_deserializing = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInt(int i, ThemeItem item)
		{
			_deserializing = true;
			this[i] = item;
			_deserializing = false;
		}

		/// <returns>'false' if the method returned 'false' for an item of this collection</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IterateItems<T>(ThemeItemIterate<T> method, T callbackData)
		{
			foreach (ThemeItem item in this)
			{
				// A false result stops this level only. Results from nested calls are not passed
				// up.
				if (!method(item, callbackData))
					return false; 

				if (item.HasChildren)
				{
					item.Children.IterateItems<T>(method, callbackData);
				}
			}

			return true;
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Gets the item of the collection by the item's name.
		/// </summary>
		public ThemeItem this[string itemName]
		{
			get
			{
				ThemeItem item = this.GetItemByPath(itemName);
				if(item==null)
					throw new Exception(string.Format(Strings.ItemNotFound, itemName));
				else
					return item;
			}
		}

		/// <summary>
		/// Gets the owner of the collection.
		/// </summary>
		public ThemeItem Owner
		{
			get { return _owner; }
		}

		public string Path
		{
			get {
				if (Owner != null && Owner.Owner != null)
				{
					return Owner.FullName + "\\";
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets whether it's forbidden to change collection. It happens only when 
		/// collection belongs to the item, and this item doesn't allow to change it's collections.
		/// </summary>
		public bool Fixed
		{
			get { return _owner != null && _owner.FixedChildren; }
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// For an InitChildren owner, the children built at construction are kept, and their values
		/// are reset through each child's own read.
		/// </summary>
		void ISerializable.Reset()
		{
			// in case of normal item (non-compressed), just clear collection...
			if ((OwnerAttrs & ThemeItemAttrs.InitChildren) != ThemeItemAttrs.InitChildren)
			{
				this.ClearInt();
			}
		}

		void ISerializable.ReadProp(Serializer serializer, string propName,
				Type type, string objectName)
		{
			// InitChildren owner: only children that already exist are filled, by object name or
			// by property name. An unknown name fails the load.
			if ((OwnerAttrs & ThemeItemAttrs.InitChildren) == ThemeItemAttrs.InitChildren)
			{
				// get proper child for read
				string tiName = objectName;
				if (string.IsNullOrEmpty(tiName))
				{
					// shortcut - name is partially stored in property name
					tiName = propName;
					if (string.IsNullOrEmpty(tiName))
					{
						// no name at all - corrupt file
						throw new SerializerException(serializer.Reader);
					}
				}

				ThemeItem childItem;
				if (this.TryGetValue(tiName, out childItem))
				{
					serializer.ReadObject(childItem);
				}
				else
				{
					throw new SerializerException(serializer.Reader); // unknown theme item found - current version doesn't support extension
				}
			}
			else
			{
				// normal object: just add children
				ThemeItem childItem = serializer.ReadObject() as ThemeItem;
				if (childItem == null)
				{
					throw new SerializerException(serializer.Reader);
				}
				this.AddInt(childItem);
			}
		}

		void ISerializable.Write(Serializer serializer)
		{
			// The compressed format drops children with empty trees; on load, those keep the state
			// they had at construction.
			if ((OwnerAttrs & ThemeItemAttrs.InitChildren) == ThemeItemAttrs.InitChildren)
			{
				// store only non-empty children in case of compressed themes
				foreach (ThemeItem child in this)
				{
					if (!child.IsTreeEmpty())
					{
						serializer.WriteObjectProp(null, child, false);
					}
				}
			}
			else
			{
				// store all
				foreach (ThemeItem child in this)
				{
					serializer.WriteObjectProp(null, child, false);
				}
			}
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}

		#endregion
	}
}
