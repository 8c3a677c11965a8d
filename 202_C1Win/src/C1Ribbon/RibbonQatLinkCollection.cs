using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents collection of <see cref="RibbonGroup"/> and <see cref="RibbonItem"/> 
	/// objects that is linked to <see cref="RibbonQat.Items"/> collection.
	/// </summary>
	public class RibbonQatLinkCollection : CollectionBase
	{
		RibbonQat _qat;
		ItemListType _listType;
		bool _itemsLocked;

		internal RibbonQatLinkCollection(RibbonQat qat, ItemListType listType)
		{
			_qat = qat;
			_listType = listType;
		}

		/// <summary>
		/// Gets or sets item in the specified index.
		/// </summary>
		public Component this[int index]
		{
			get { return (Component)InnerList[index]; }
			set { List[index] = value; }
		}

		internal bool ItemsLocked
		{
			get { return _itemsLocked; }
			set { _itemsLocked = value; }
		}

		/// <summary>
		/// Empties the list directly, with no notification, so Items is left as it is.
		/// </summary>
		internal void ClearDirect()
		{
			InnerList.Clear();
		}

		/// <summary>
		/// Adds specified item to end of collection.
		/// </summary>
		public int Add(Component item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Inserts specified item into collection at specified index.
		/// </summary>
		public void Insert(int index, Component item)
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Sorts collection with specified comparer.
		/// </summary>
		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
			// The items are rebuilt in the new order through OnClear and OnInsertComplete, the
			// way they mirror any other edit, so both lists stay parallel.
			if (!_itemsLocked && GetItems() != null)
			{
				OnClear();
				for (int i = 0; i < InnerList.Count; i++)
					OnInsertComplete(i, InnerList[i]);
			}
		}

		/// <summary>
		/// Handles validating items. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnValidate(object value)
		{
			// Null and any non-IRibbonItem value are both rejected with ArgumentNullException.
			// Types that RibbonQat does not accept for this list type raise ArgumentException.
			IRibbonItem item = value as IRibbonItem;
			if (item == null)
				throw new ArgumentNullException("value");
			if (!_qat.IsValidItem(item, _listType))
				throw new ArgumentException(string.Format(Strings.MiscStrings.CollectionCantContainType, value.GetType().ToString()), "value");
		}

		/// <summary>
		/// Handles inserting of the item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// Every edit made here is mirrored into the matching items list at the same index,
			// unless the items collection itself is the source of the change (ItemsLocked).
			// LinksLocked on the items side stops that mirror from echoing back.
			if (!_itemsLocked)
			{
				RibbonQatItemCollection items = GetItems();
				bool lock2 = items.LinksLocked;
				items.LinksLocked = true;
				// Groups appear in the toolbar as group buttons, so each group is wrapped in a new
				// button.
				if (value is RibbonGroup)
					value = new RibbonQatGroupButton((RibbonGroup)value);
				((IList)items).Insert(index, value);
				items.LinksLocked = lock2;
			}
		}

		/// <summary>
		/// Handles removing of the item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			if (!_itemsLocked)
			{
				RibbonQatItemCollection items = GetItems();
				bool lock2 = items.LinksLocked;
				items.LinksLocked = true;
				((IList)items).RemoveAt(index);
				items.LinksLocked = lock2;
			}
		}

		/// <summary>
		/// Handles changing item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			if (!_itemsLocked)
			{
				RibbonQatItemCollection items = GetItems();
				bool lock2 = items.LinksLocked;
				items.LinksLocked = true;
				if (newValue is RibbonGroup)
					newValue = new RibbonQatGroupButton((RibbonGroup)newValue);
				((IList)items)[index] = newValue;
				items.LinksLocked = lock2;
			}
		}

		/// <summary>
		/// Handles clearing collection. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnClear()
		{
			// IgnoreItemHolder is also raised, so clearing from the link side leaves
			// QatItemsHolder untouched.
			if (!_itemsLocked)
			{
				RibbonQatItemCollection items = GetItems();
				bool lock2 = items.LinksLocked;
				bool ignoreItemHolder = items.IgnoreItemHolder;
				items.LinksLocked = true;
				items.IgnoreItemHolder = true;
				((IList)items).Clear();
				items.LinksLocked = lock2;
				items.IgnoreItemHolder = ignoreItemHolder;
			}
		}

		/// <summary>
		/// Returns null for any list type other than Items or ExtraItems.
		/// </summary>
		RibbonQatItemCollection GetItems()
		{
			if (_listType == ItemListType.Items)
				return _qat.Items;
			else if (_listType == ItemListType.ExtraItems)
				return _qat.MenuItems;
			else
				return null;
		}
	}
}
