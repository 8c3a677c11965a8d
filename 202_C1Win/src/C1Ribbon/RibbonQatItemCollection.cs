/*
 * Keeps the QAT's item copies in step with a parallel link collection that holds the original
 * ribbon items or groups at the same indexes. An insert or removal here is mirrored into that link
 * list, and the link list mirrors its own edits back. The _linksLocked flag stops the mirrored
 * change from echoing back. Items with no other copy are also parked in the ribbon's
 * QatItemsHolder, and the QAT keeps a clone. When a client designer exists, each side change is
 * wrapped in Changing/Changed calls, and a refused change aborts the step.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the collection of items added to <see cref="RibbonQat"/> object.
	/// </summary>
	[ListBindable(false)]
	public class RibbonQatItemCollection : RibbonItemCollection
	{
		RibbonQat _qat;
		/// <summary>
		/// Property descriptors passed to the designer's Changing/Changed calls: the ribbon's
		/// QatItemsHolder, and either ItemLinks or HotItemLinks on the QAT.
		/// </summary>
		PropertyDescriptor _pdItemsHolder;
		PropertyDescriptor _pdLinks;
		/// <summary>
		/// Link list that must stay index-parallel to this collection; RemoveItem removes from it
		/// at the same index.
		/// </summary>
		RibbonQatLinkCollection _links;
		/// <summary>
		/// Snapshot taken in OnClear and disposed in OnClearComplete, after the base clear has run.
		/// </summary>
		ArrayList _clearedItems;
		/// <summary>
		/// When true, inserts and removals are not mirrored into _links; set while the link
		/// collection itself drives the change.
		/// </summary>
		bool _linksLocked;
		/// <summary>
		/// When true, items are neither added to nor removed from the ribbon's QatItemsHolder.
		/// </summary>
		bool _ignoreItemHolder;
		/// <summary>
		/// Records that PrepareForChanges called BeginUpdate, so UnprepareAfterChanges calls
		/// EndUpdate only then.
		/// </summary>
		bool _prepared;

		internal RibbonQatItemCollection(IRibbonItem owner, ItemListType listType)
			: base(owner, listType)
		{
			// The owner must be a RibbonQat, or this cast throws.
			_qat = (RibbonQat)Owner;
		}

		internal bool LinksLocked
		{
			get { return _linksLocked; }
			set { _linksLocked = value; }
		}

		internal bool IgnoreItemHolder
		{
			get { return _ignoreItemHolder; }
			set { _ignoreItemHolder = value; }
		}

		/// <summary>
		/// Returns true if the QatItems collection contains a <see cref="RibbonQatGroupButton"/> 
		/// with inner <see cref="RibbonGroup"/> equal to the specified group.
		/// </summary>
		public bool Contains(RibbonGroup group)
		{
			return IndexOf(group) >= 0;
		}

		/// <summary>
		/// Returns index of item that is a <see cref="RibbonQatGroupButton"/> with 
		/// inner <see cref="RibbonGroup"/> equal to the specified group. If group
		/// hasn't corresponding item -1 is returned.
		/// </summary>
		public int IndexOf(RibbonGroup group)
		{
			var innerList = InnerList;
			for (int i = 0; i < innerList.Count; i++)
			{
				RibbonQatGroupButton item = innerList[i] as RibbonQatGroupButton;
				// Matches on SharedGroup, so any button whose inner group shares state with the
				// argument counts, not only the same instance.
				if (item != null && item.InnerGroup.SharedGroup == group.SharedGroup)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Adds specified group to end of the QatItems collection.
		/// </summary>
		public RibbonQatGroupButton Add(RibbonGroup group)
		{
			RibbonQatGroupButton item = new RibbonQatGroupButton(group);
			List.Add(item);
			return item;
		}

		/// <summary>
		/// Inserts the specified group into the QatItems collection at the specified index.
		/// </summary>
		public void Insert(int index, RibbonGroup group)
		{
			List.Insert(index, new RibbonQatGroupButton(group));
		}

		/// <summary>
		/// Removes the group from the QatItems collection.
		/// </summary>
		public void Remove(RibbonGroup group)
		{
			int index = IndexOf(group);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>
		/// Both flags are forced on so clearing neither touches the link list nor the items holder,
		/// then restored to their previous values.
		/// </summary>
		internal void ClearWithNoChanges()
		{
			bool linksLocked = _linksLocked;
			bool ignoreItemHolder = _ignoreItemHolder;
			_linksLocked = true;
			_ignoreItemHolder = true;
			ClearAndDisposeItemsDirect();
			_linksLocked = linksLocked;
			_ignoreItemHolder = ignoreItemHolder;
		}

		internal override void ReapplyTheme()
		{
			// For the main item list, QAT item visibility is refreshed before the base theme pass.
			if (ListType == ItemListType.Items)
				_qat.UpdateQatItemsVisibility(false);
			base.ReapplyTheme();
		}

		internal override void SetRibbonControl(IRibbonControl ribbonControl)
		{
			_pdItemsHolder = TypeDescriptor.GetProperties(ribbonControl)["QatItemsHolder"];
			// Items binds to ItemLinks; any other list type binds to HotItemLinks.
			if (ListType == ItemListType.Items)
			{
				_pdLinks = TypeDescriptor.GetProperties(_qat)["ItemLinks"];
				_links = _qat.ItemLinks;
			}
			else
			{
				_pdLinks = TypeDescriptor.GetProperties(_qat)["HotItemLinks"];
				_links = _qat.HotItemLinks;
			}
			base.SetRibbonControl(ribbonControl);
		}
		internal override object PrepareNewItem(object value)
		{
			if (value is RibbonQatGroupButton)
				return value;
			RibbonItem item = (RibbonItem)value;
			// While the QAT initializes, or when the item already has an owner, the QAT gets a
			// clone and the original stays where it is.
			if (((IRibbonItem)_qat).Initializing || ((IRibbonItem)item).Owner != null)
				return item.Clone();
			// An item whose shared state has a single element exists nowhere else. It is moved
			// into QatItemsHolder and cloned, so the holder keeps the original and the QAT keeps
			// the copy.
			if (!_ignoreItemHolder && item._sharedItem.SyncElements.Count == 1)
			{
				IRibbonClientDesigner designer = ((IRibbonControl)_qat.Ribbon).ClientDesigner;
				if (designer == null)
				{
					_qat.Ribbon.QatItemsHolder.Add(item);
				}
				else if (!designer.UndoInProgress)
				{
					// A refused designer change yields null instead of an item.
					if (!designer.Changing(_qat.Ribbon, _pdItemsHolder))
						return null;
					_qat.Ribbon.QatItemsHolder.Add(item);
					designer.Changed(_qat.Ribbon, _pdItemsHolder);
				}
				item = item.Clone();
			}
			return item;
		}

		internal override void PrepareForChanges()
		{
			// Only the main item list batches updates, and only once the ribbon element exists and
			// the ribbon is not initializing.
			if (ListType == ItemListType.Items)
			{
				var ribbon = _qat.Ribbon;
				if (ribbon != null && !ribbon.Initializing && ribbon.IsRibbonElementCreated())
				{
					ribbon.XRibbon.HideShevron();
					ribbon.BeginUpdate();
					_prepared = true;
				}
			}
		}
		internal override void UnprepareAfterChanges()
		{
			if (_prepared)
			{
				_prepared = false;
				_qat.Ribbon.EndUpdate();
			}
		}

        /// <summary>
        /// Overridden with an empty body, so this collection does nothing here.
        /// </summary>
        internal override void RemoveItemFromQat(RibbonItem item)
        {
        }

		internal override void InsertItem(int index, RibbonItem item)
		{
			if (!_linksLocked)
			{
				// The link is the first shared copy not owned by a QAT container. For a group
				// button, the owner must not be a group button; for an item, the owner must not be
				// the QAT.
				Component linkedItem = null;
				if (item is RibbonQatGroupButton)
				{
					foreach (XRibbonGroup xgroup in ((RibbonQatGroupButton)item).InnerGroup.SharedGroup.SyncGroups)
					{
						IRibbonItem ownedItem = xgroup.RibbonItem.Owner;
						if (ownedItem != null && !(ownedItem is RibbonQatGroupButton))
						{
							linkedItem = (Component)xgroup.RibbonItem;
							break;
						}
					}
				}
				else
				{
					foreach (XRibbonElement xitem in item._sharedItem.SyncElements)
					{
						IRibbonItem ownedItem = xitem.RibbonItem.Owner;
						if (ownedItem != null && !(ownedItem is RibbonQat))
						{
							linkedItem = (Component)xitem.RibbonItem;
							break;
						}
					}
				}

				IRibbonClientDesigner designer = null;
				if (_qat._ribbonControl != null)
					designer = _qat._ribbonControl.ClientDesigner;

				bool lock2 = _links.ItemsLocked;
				// The link list is locked so its OnInsertComplete does not insert the item back
				// into this collection.
				_links.ItemsLocked = true;

				if (designer == null)
				{
					_links.Insert(index, linkedItem);
				}
				else
				{
					if (!designer.Changing(_qat, _pdLinks))
					{
						// When the designer refuses the change, the new item is disposed and no
						// event is raised.
						item.Dispose();
						_links.ItemsLocked = lock2;
						return;
					}
					_links.Insert(index, linkedItem);
					designer.Changed(_qat, _pdLinks);
				}

				_links.ItemsLocked = lock2;
				_qat.RaiseItemsChanged(new QatItemsChangedEventArgs(QatItemAction.ItemAdded, linkedItem));
			}
		}

		internal override void RemoveItem(int index, RibbonItem item)
		{
			IRibbonClientDesigner designer = null;
			if (_qat._ribbonControl != null)
				designer = _qat._ribbonControl.ClientDesigner;

			if (!_linksLocked)
			{
				bool lock2 = _links.ItemsLocked;
				_links.ItemsLocked = true;

				if (designer == null)
				{
					// Removes the link at the same index, relying on both lists staying parallel.
					_links.RemoveAt(index);
				}
				else
				{
					if (!designer.Changing(_qat, _pdLinks))
					{
						_links.ItemsLocked = lock2;
						return;
					}
					_links.RemoveAt(index);
					designer.Changed(_qat, _pdLinks);
				}

				_links.ItemsLocked = lock2;

				Component linkedItem = null;
				if (item is RibbonQatGroupButton)
				{
					foreach (XRibbonGroup xgroup in ((RibbonQatGroupButton)item).InnerGroup.SharedGroup.SyncGroups)
					{
						IRibbonItem ownedItem = xgroup.RibbonItem.Owner;
						if (ownedItem != null && !(ownedItem is RibbonQatGroupButton))
						{
							linkedItem = (Component)xgroup.RibbonItem;
							break;
						}
					}
				}
				else
				{
					foreach (XRibbonElement xitem in item._sharedItem.SyncElements)
					{
						IRibbonItem ownedItem = xitem.RibbonItem.Owner;
						if (ownedItem != null && !(ownedItem is RibbonQat))
						{
							linkedItem = (Component)xitem.RibbonItem;
							break;
						}
					}
				}

				if (linkedItem != null)
					_qat.RaiseItemsChanged(new QatItemsChangedEventArgs(QatItemAction.ItemRemoved, linkedItem));
			}

			// Decides whether the parked holder original can go. If any copy other than this one
			// is owned by something other than the ribbon control, the item is still in use and
			// the holder entry stays.
			if (!_ignoreItemHolder && !(item is RibbonQatGroupButton))
			{
				bool shouldRemove = false;
				RibbonItem itemHolderItem = null;

				foreach (XRibbonElement xitem in item._sharedItem.SyncElements)
				{
					IRibbonItem ownedItem = xitem.RibbonItem;
					if (ownedItem != item)
					{
						if (ownedItem.Owner == _qat._ribbonControl)
							itemHolderItem = (RibbonItem)ownedItem;
						else
						{
							shouldRemove = true;
							break;
						}
					}
				}

				// Only a holder copy remains here, so it is removed with HoldQatItems set around
				// the call and then disposed. A refused designer change returns before disposal.
				if (!shouldRemove && itemHolderItem != null)
				{
					RibbonItemCollection itemHolder = _qat.Ribbon.QatItemsHolder;
					if (designer == null)
					{
						itemHolder.HoldQatItems = true;
						itemHolder.Remove(itemHolderItem);
						itemHolder.HoldQatItems = false;
					}
					else
					{
						if (!designer.Changing(_qat.Ribbon, _pdItemsHolder))
							return;
						itemHolder.HoldQatItems = true;
						itemHolder.Remove(itemHolderItem);
						itemHolder.HoldQatItems = false;
						designer.Changed(_qat.Ribbon, _pdItemsHolder);
					}
					itemHolderItem.Dispose();
				}
			}
		}

		/// <summary>
		/// Handles removing action to do additional work. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// Removed items belong to this collection, so they are disposed after the base handler
			// runs.
			base.OnRemoveComplete(index, value);
			((RibbonItem)value).Dispose();
		}

		/// <summary>
		/// Handles changing item to do additional work. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			// Replacing a slot with the same object must not dispose it.
			if (oldValue != newValue) ((RibbonItem)oldValue).Dispose();
		}

		/// <summary>
		/// Handles clearing of the item collection. 
		/// You should call base implementation of method when override it.
		/// </summary>
		protected override void OnClear()
		{
			if (InnerList.Count > 0)
			{
				// The items are copied before the base clear empties the inner list. With links
				// locked they are detached first.
				_clearedItems = (ArrayList)InnerList.Clone();
				if (LinksLocked)
				{
					for (int i = 0; i < _clearedItems.Count; i++)
						((RibbonItem)_clearedItems[i]).Detach();
				}
			}
			base.OnClear();
		}

		/// <summary>
		/// Handles completing of clearing. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			if (_clearedItems != null)
			{
				ArrayList items = _clearedItems;
				// The field is reset before disposing, so a nested clear starts from a fresh
				// snapshot.
				_clearedItems = null;
				for (int i = 0; i < items.Count; i++)
					((RibbonItem)items[i]).Dispose();
			}
		}

		/// <summary>
		/// Overridden with an empty body, so items added here are not sited.
		/// </summary>
		internal override void SiteItem(RibbonItem item)
		{
		}
	}
}
