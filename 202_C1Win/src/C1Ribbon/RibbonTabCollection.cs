using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the collection of tabs added to ribbon or contextual tab group.
	/// </summary>
	[ListBindable(false)]
	[Editor("C1.Win.C1Ribbon.Design.RibbonTabCollectionEditor, C1.Win.C1Ribbon", typeof(System.Drawing.Design.UITypeEditor))]
	public class RibbonTabCollection : CollectionBase
	{
		IRibbonItem _owner;
		bool _holdQatItems;
		bool _isOnRibbon;

		internal RibbonTabCollection(IRibbonItem owner)
		{
			_owner = owner;
			// Fixed at construction. It chooses whether tabs go to the ribbon's common tab place
			// or into a contextual group's tab area.
			_isOnRibbon = owner is C1Ribbon;
		}

		internal C1Ribbon Ribbon
		{
			get { return (C1Ribbon)_owner.RibbonControl; }
		}

		internal RibbonContextualTabGroup OwnerTabGroup
		{
			get { return (RibbonContextualTabGroup)_owner; }
		}

		/// <summary>
		/// The child list is kept at the same positions as this collection, so both are indexed
		/// with the same value.
		/// </summary>
		internal ElementList TabAreaChildren
		{
			get
			{
				if (_isOnRibbon)
					return Ribbon.TabArea.CommonTabPlace.Children;
				RibbonContextualTabGroup tabGroup = _owner as RibbonContextualTabGroup;
				if (tabGroup != null)
					return tabGroup.XTabGroup.TabArea.Children;
				return null;
			}
		}

		internal bool HoldQatItems
		{
			get { return _holdQatItems; }
			set { _holdQatItems = value; }
		}

		internal void SetRibbonControl(IRibbonControl ribbonControl)
		{
			var innerList = InnerList;
			for (int i = 0; i < innerList.Count; i++)
				((IRibbonItem)innerList[i]).RibbonControl = ribbonControl;
		}

		internal void OnParentVisibleUpdated()
		{
			var innerList = InnerList;
			for (int i = 0; i < innerList.Count; i++)
				((IRibbonItem)innerList[i]).OnParentVisibleUpdated();
		}

		internal ArrayList GetInnerList()
		{
			return InnerList;
		}

		/// <summary>
		/// Gets or sets tab in the specified index.
		/// </summary>
		public RibbonTab this[int index]
		{
			get { return (RibbonTab)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Gets tab by its name.
		/// </summary>
		public RibbonTab this[string name]
		{
			// Throws when no tab has that name, because IndexOf then returns -1.
			get { return (RibbonTab)List[IndexOf(name)]; }
		}

		/// <summary>
		/// Returns true when this collection containts tab with specified name.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOf(name) > -1;
		}

		/// <summary>
		/// Returns index of tab with specified name. -1 is returned when such tab does not exist.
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
		/// Adds specified tab to end of collection.
		/// </summary>
		public int Add(RibbonTab tab)
		{
			return List.Add(tab);
		}

		/// <summary>
		/// Adds new tab with specified text to end of collection.
		/// </summary>
		public RibbonTab Add(string text)
		{
			RibbonTab tab = new RibbonTab(text);
			List.Add(tab);
			return tab;
		}

		/// <summary>
		/// Gets index of specified tab.
		/// </summary>
		public int IndexOf(RibbonTab tab)
		{
			return List.IndexOf(tab);
		}

		/// <summary>
		/// Inserts specified tab into collection at specified index.
		/// </summary>
		public void Insert(int index, RibbonTab tab)
		{
			List.Insert(index, tab);
		}

		/// <summary>
		/// Removes specified tab from collection.
		/// </summary>
		public void Remove(RibbonTab tab)
		{
			List.Remove(tab);
		}

		/// <summary>
		/// Returns true when this collection contains specified tab.
		/// </summary>
		public bool Contains(RibbonTab tab)
		{
			return List.Contains(tab);
		}

		/// <summary>
		/// Removes all tabs from collection and disposes them.
		/// </summary>
		public void ClearAndDisposeTabs()
		{
			// Tabs are detached before Clear so the clear handlers do not act on live tabs.
			// Disposal waits until the collection is empty, using the snapshot.
			if (Count > 0)
			{
				ArrayList tabs = (ArrayList)InnerList.Clone();
				for (int i = 0; i < tabs.Count; i++)
					((RibbonTab)tabs[i]).Detach();
				Clear();
				for (int i = 0; i < tabs.Count; i++)
					((RibbonTab)tabs[i]).Dispose();
			}
		}

		/// <summary>
		/// Handles validating items. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is RibbonTab))
				throw new ArgumentException(Strings.MiscStrings.TabNotDeriveFromRibbonTab, "tab");
		}

		/// <summary>
		/// Handles inserting of the new item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			RibbonTab tab = (RibbonTab)value;
			((IRibbonItem)tab).SetOwner(_owner, this);
			XRibbonTab xtab = tab.XRibbonTab;
			TabAreaChildren.Insert(index, xtab);
			// A newly added tab is unchecked unless HoldQatItems is set.
			if(!this.HoldQatItems) xtab.Checked = false;

			if (!_owner.Initializing)
			{
				C1Ribbon ribbon = Ribbon;
				ribbon.XRibbon.UpdateContentArea();
				ribbon.UpdateState(true, true);
				SiteTab(tab);
				if (!this.HoldQatItems && tab.Visible)
				{
					// When no tab is selected yet, adding a visible tab on a visible owner selects
					// the first visible tab, so the ribbon is never left without a selection.
					if (_isOnRibbon || OwnerTabGroup.Visible)
					{
						if (ribbon.SelectedTab == null)
							ribbon.SelectFirstVisibleTab(null);
					}
				}
			}
		}

		/// <summary>
		/// Handles removing of the item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			RibbonTab tab = (RibbonTab)value;
			// QAT entries that point at the tab are removed unless HoldQatItems is set or the
			// owner is initializing.
			if (!_holdQatItems && !_owner.Initializing)
				RibbonUtil.RemoveFromQat(Ribbon.Qat, tab);
			((IRibbonItem)tab).SetOwner(null, null);
			TabAreaChildren.Remove(tab.XRibbonTab);

			if (!_owner.Initializing)
			{
				Ribbon.XRibbon.UpdateContentArea();
				Ribbon.UpdateState(false, true);
			}
		}

		/// <summary>
		/// Handles changing item. You should call base implementation of method when override it.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			RibbonTab oldTab = (RibbonTab)oldValue;
			if (!_holdQatItems && !_owner.Initializing)
				RibbonUtil.RemoveFromQat(Ribbon.Qat, oldTab);
			((IRibbonItem)oldTab).SetOwner(null, null);

			RibbonTab newTab = (RibbonTab)newValue;
			((IRibbonItem)newTab).SetOwner(_owner, this);
			XRibbonTab xtab = newTab.XRibbonTab;
			TabAreaChildren[index] = xtab;

			if (!_owner.Initializing)
			{
				C1Ribbon ribbon = Ribbon;
				ribbon.XRibbon.UpdateContentArea();
				ribbon.UpdateState(true, true);
				SiteTab(newTab);
			}
		}

		/// <summary>
		/// Handles clearing of the item collection. 
		/// You should call base implementation of method when override it.
		/// </summary>
		protected override void OnClearComplete()
		{
			// By this point the collection is already empty, so the tabs are reached through the
			// element list instead.
			foreach (XRibbonTab xtab in TabAreaChildren)
			{
				if (!_holdQatItems && !_owner.Initializing)
					RibbonUtil.RemoveFromQat(Ribbon.Qat, (RibbonTab)xtab.RibbonItem);
				xtab.RibbonItem.SetOwner(null, null);
			}
			TabAreaChildren.Clear();

			if (!_owner.Initializing)
			{
				Ribbon.XRibbon.UpdateContentArea();
				Ribbon.UpdateState(false, true);
			}
		}

		void SiteTab(RibbonTab tab)
		{
			// Tabs are sited only once and only outside initialization. The container assigns a
			// unique name derived from the tab ID.
			if (tab.Site == null && !_owner.Initializing)
			{
				IContainer container = Ribbon.Container;
				if (container != null)
					container.Add(tab, Util.GetUniqueName(container, tab.ID));
			}
		}
	}
}
