/*
 * Gives the rest of the assembly access to the item's element and shared state, plus helpers for
 * copying, default images and ribbon events. Clone builds a new item with its own element but the
 * same SharedItem, so both copies read and write one set of property values. Initializing is the
 * guard that RaiseRibbonEvent and the Enabled setter check before they touch the owning control.
 */
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	partial class RibbonItem
	{
		internal XRibbonElement XRibbonElement
		{
			get
			{
				return _xElement;
			}
		}

		internal SharedItem SharedItem
		{
			get
			{
				return _sharedItem;
			}
		}

		internal bool Initializing
		{
			get
			{
				// True when no control is attached, the control is still initializing, or the item
				// was detached or disposed; callers that dereference _ribbonControl rely on this
				// being false.
				return _ribbonControl == null || _ribbonControl.Initializing || _detached || _disposed;
			}
		}

		internal virtual RibbonItem Clone()
		{
			// The shallow copy still points at this item's SharedItem, which is kept on purpose;
			// only the owner links, control and disposed flag are cleared.
			RibbonItem newItem = (RibbonItem)MemberwiseClone();
			newItem._owner = null;
			newItem._ownerCollection = null;
			newItem._ribbonControl = null;
			newItem._disposed = false;
			newItem.CreateElement();
			_sharedItem.Append(newItem._xElement);
			newItem.CreateCollections();
			newItem.CopyItemsFrom(this);
			if (Site != null)
			{
				// InSiteSet makes the Site setter assign only the new item instead of fanning the
				// site out to every synced element.
				_sharedItem.InSiteSet = true;
				newItem.Site = this.Site;
				_sharedItem.InSiteSet = false;
			}
			return newItem;
		}

		internal void InitializeImage(RibbonItemCollection collection)
		{
			IRibbonItem owner = collection.Owner;
			if (owner != null)
			{
				// Items in the application menu's main list, or in a non-list-item child of that
				// menu, get the default large image; all others get the small one.
				if ((owner is RibbonApplicationMenu && collection.ListType == ItemListType.Items)
					|| (!(owner is RibbonListItem) && owner.Owner is RibbonApplicationMenu))
				{
					LargeImage = ImageUtil.DefaultLargeImage;
					return;
				}
			}
			SmallImage = ImageUtil.DefaultImage;
		}

		internal void RaiseRibbonEvent(RibbonEventType eventType)
		{
			if (!Initializing)
				_ribbonControl.RaiseRibbonEvent(this, eventType);
		}

		IContainer IRibbonItem.Container
		{
			get
			{
				return Container;
			}
		}
	}
}
