using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the collection of contextual tab group added to ribbon.
	/// </summary>
	[ListBindable(false)]
	[Editor("C1.Win.C1Ribbon.Design.RibbonTabGroupCollectionEditor, C1.Win.C1Ribbon", typeof(System.Drawing.Design.UITypeEditor))]
	public class RibbonTabGroupCollection : CollectionBase
	{
		C1Ribbon _ribbon;
		bool _holdQatItems;

		internal RibbonTabGroupCollection(C1Ribbon ribbon)
		{
			_ribbon = ribbon;
		}

		internal C1Ribbon Ribbon
		{
			get { return _ribbon; }
		}

		internal ElementList HeaderAreaChildren
		{
			get { return _ribbon.ContextualHeaderArea.Children; }
		}
		internal ElementList TabAreaChildren
		{
			get { return _ribbon.TabArea.Children; }
		}

		internal bool HoldQatItems
		{
			get { return _holdQatItems; }
			set { _holdQatItems = value; }
		}

		internal ArrayList GetInnerList()
		{
			return InnerList;
		}

		/// <summary>
		/// Gets or sets tab group in the specified index.
		/// </summary>
		public RibbonContextualTabGroup this[int index]
		{
			get { return (RibbonContextualTabGroup)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Gets tab group by its name.
		/// </summary>
		public RibbonContextualTabGroup this[string name]
		{
			get { return (RibbonContextualTabGroup)List[IndexOf(name)]; }
		}

		/// <summary>
		/// Returns true when this collection containts tab group with specified name.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOf(name) > -1;
		}

		/// <summary>
		/// Returns index of tab group with the specified name. -1 is returned when such tab group does not exist.
		/// </summary>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Name == name)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Adds specified tab group to end of collection.
		/// </summary>
		public int Add(RibbonContextualTabGroup tabGroup)
		{
			return List.Add(tabGroup);
		}

		/// <summary>
		/// Adds new tab group with specified text to end of collection.
		/// </summary>
		public RibbonContextualTabGroup Add(string text)
		{
			RibbonContextualTabGroup tabGroup = new RibbonContextualTabGroup(text);
			List.Add(tabGroup);
			return tabGroup;
		}

		/// <summary>
		/// Gets index of specified tab group.
		/// </summary>
		public int IndexOf(RibbonContextualTabGroup tabGroup)
		{
			return List.IndexOf(tabGroup);
		}

		/// <summary>
		/// Inserts specified tab group into collection at specified index.
		/// </summary>
		public void Insert(int index, RibbonContextualTabGroup tabGroup)
		{
			List.Insert(index, tabGroup);
		}

		/// <summary>
		/// Removes specified tab group from collection.
		/// </summary>
		public void Remove(RibbonContextualTabGroup tabGroup)
		{
			List.Remove(tabGroup);
		}

		/// <summary>
		/// Returns true when this collection contains specified tab group.
		/// </summary>
		public bool Contains(RibbonContextualTabGroup tabGroup)
		{
			return List.Contains(tabGroup);
		}

		/// <summary>
		/// Removes all tab groups from collection and disposes them.
		/// </summary>
		public void ClearAndDisposeTabGroups()
		{
			if (Count > 0)
			{
				ArrayList groups = (ArrayList)InnerList.Clone();
				for (int i = 0; i < groups.Count; i++)
					((RibbonContextualTabGroup)groups[i]).Detach();
				Clear();
				for (int i = 0; i < groups.Count; i++)
					((RibbonContextualTabGroup)groups[i]).Dispose();
			}
		}

		/// <summary>
		/// Handles validating items. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is RibbonContextualTabGroup))
				throw new ArgumentException("Contextual tab group does not derive from 'RibbonContextualTabGroup'.", "tabGroup");
		}

		/// <summary>
		/// Handles inserting of the new item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			RibbonContextualTabGroup tabGroup = (RibbonContextualTabGroup)value;
            // Tabs of a newly added group always start unchecked.
            foreach (RibbonTab tab in tabGroup.Tabs) tab.XRibbonTab.Checked = false;
			((IRibbonItem)tabGroup).SetOwner(_ribbon, this);
			XRibbonContextualTabGroup xtabGroup = tabGroup.XTabGroup;
			// The header element uses the same index as the collection.
			HeaderAreaChildren.Insert(index, xtabGroup);
			// The tab area is offset by one, because element 0 of the ribbon's tab area holds the
			// normal tab place. Group i sits at i + 1.
			TabAreaChildren.Insert(index + 1, xtabGroup.TabArea);

			if (!_ribbon.Initializing)
			{
				_ribbon.XRibbon.UpdateContentArea();
				_ribbon.UpdateState(true, true);
				SiteTab(tabGroup);
			}
		}

		/// <summary>
		/// Handles removing of the item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			RibbonContextualTabGroup tabGroup = (RibbonContextualTabGroup)value;
			// Unlike the tab collection, the QAT entries are removed here even while the ribbon is
			// initializing.
			if (!_holdQatItems) RibbonUtil.RemoveFromQat(_ribbon.Qat, tabGroup);
			((IRibbonItem)tabGroup).SetOwner(null, null);
			HeaderAreaChildren.RemoveAt(index);
			TabAreaChildren.RemoveAt(index + 1);
            foreach (RibbonTab tab in tabGroup.Tabs) tab.XRibbonTab.Checked = false;

			if (!_ribbon.Initializing)
			{
				_ribbon.XRibbon.UpdateContentArea();
				_ribbon.UpdateState(false, true);
			}
		}

		/// <summary>
		/// Handles changing item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			RibbonContextualTabGroup oldTabGroup = (RibbonContextualTabGroup)oldValue;
			if (!_holdQatItems) RibbonUtil.RemoveFromQat(_ribbon.Qat, oldTabGroup);
			((IRibbonItem)oldTabGroup).SetOwner(null, null);
            foreach (RibbonTab tab in oldTabGroup.Tabs) tab.XRibbonTab.Checked = false;

			RibbonContextualTabGroup newTabGroup = (RibbonContextualTabGroup)newValue;
            foreach (RibbonTab tab in newTabGroup.Tabs) tab.XRibbonTab.Checked = false;
			((IRibbonItem)newTabGroup).SetOwner(_ribbon, this);
			XRibbonContextualTabGroup xrtg = newTabGroup.XTabGroup;
			HeaderAreaChildren[index] = xrtg;
			TabAreaChildren[index + 1] = xrtg.TabArea;

			if (!_ribbon.Initializing)
			{
				_ribbon.XRibbon.UpdateContentArea();
				_ribbon.UpdateState(true, true);
				SiteTab(newTabGroup);
			}
		}

		/// <summary>
		/// Handles clearing of the item collection. 
		/// You should call base implementation of method when override it.
		/// </summary>
		protected override void OnClearComplete()
		{
			foreach (XRibbonContextualTabGroup xitem in HeaderAreaChildren)
			{
				RibbonContextualTabGroup tabGroup = (RibbonContextualTabGroup)xitem.RibbonItem;
				if (!_holdQatItems) RibbonUtil.RemoveFromQat(_ribbon.Qat, tabGroup);
				xitem.RibbonItem.SetOwner(null, null);
                foreach (RibbonTab tab in tabGroup.Tabs) tab.XRibbonTab.Checked = false;
			}
			HeaderAreaChildren.Clear();

			// Element 0 is the normal tab place, and it must survive the clear. It is saved, the
			// list is cleared, and it is put back, which removes only the contextual tab areas.
			Element normalGroup = TabAreaChildren[0];
			TabAreaChildren.Clear();
			TabAreaChildren.Add(normalGroup);

			if (!_ribbon.Initializing)
			{
				_ribbon.XRibbon.UpdateContentArea();
				_ribbon.UpdateState(false, true);
			}
		}

		void SiteTab(RibbonContextualTabGroup tabGroup)
		{
			// Sited only once and only outside initialization, under a unique name derived from
			// the group ID.
			if (tabGroup.Site == null && !_ribbon.Initializing)
			{
				IContainer container = _ribbon.Container;
				if (container != null)
					container.Add(tabGroup, Util.GetUniqueName(container, tabGroup.ID));
			}
		}
	}
}
