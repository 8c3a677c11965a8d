/*
 * Keeps the Quick Access Toolbar's two pairs of lists: link collections, which are filled while
 * loading, and the item collections that are actually shown. UpdateLoadedItems sorts the links by
 * the two 16-bit halves of each QatHotIndex, moves them into Items and MenuItems, zeroes the
 * indexes and raises one Reset ItemsChanged event. ToolTip, MenuVisible, Visible and Enabled are
 * kept in deferred fields. They are pushed to the ribbon element only once it exists, and
 * UpdateDeferredProperties pushes them again later. UpdateQatItemsVisibility collapses the toolbar
 * to zero width while none of its items is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;
using C1.Win.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the RibbonQat class, which contains individual QAT items.
	/// </summary>
    [ToolboxItem(false)]
	public class RibbonQat : RibbonItemContainer
	{
        #region Nested classes

        /// <summary>
        /// Orders item links by the low 16 bits of QatHotIndex, which UpdateLoadedItems uses to
        /// rebuild the order of the Items collection.
        /// </summary>
        internal class ItemLinksComparer : IComparer
        {
            internal ItemLinksComparer() { }
            #region IComparer Members

            public int Compare(object x, object y)
            {
                // A RibbonGroup keeps its index on SharedGroup; any other object is cast to
                // RibbonItem and read from SharedItem.
                int a = (x is RibbonGroup) ? ((RibbonGroup)x).SharedGroup.QatHotIndex : ((RibbonItem)x).SharedItem.QatHotIndex;
                int b = (y is RibbonGroup) ? ((RibbonGroup)y).SharedGroup.QatHotIndex : ((RibbonItem)y).SharedItem.QatHotIndex;
                // Both masked values lie in 0..65535, so the subtraction cannot overflow. For
                // example, a = 0x00030002 and b = 0x00010005 give 2 - 5 = -3, so x sorts first.
                return (a & 0xffff) - (b & 0xffff);
            }

            #endregion
        }

        /// <summary>
        /// Orders menu links by the high 16 bits of QatHotIndex; UpdateLoadedItems uses it to
        /// rebuild the order of MenuItems.
        /// </summary>
        internal class HotItemLinksComparer : IComparer
        {
            internal HotItemLinksComparer() { }
            #region IComparer Members

            public int Compare(object x, object y)
            {
                int a = (x is RibbonGroup) ? ((RibbonGroup)x).SharedGroup.QatHotIndex : ((RibbonItem)x).SharedItem.QatHotIndex;
                int b = (y is RibbonGroup) ? ((RibbonGroup)y).SharedGroup.QatHotIndex : ((RibbonItem)y).SharedItem.QatHotIndex;
                // For the same a = 0x00030002 and b = 0x00010005 this compares 3 with 1 and
                // returns 2, so y sorts first here, while ItemLinksComparer puts x first.
                return (a >> 16) - (b >> 16);
            }

            #endregion
        }
        #endregion

        #region Fields (8)

        /// <summary>
        /// Backs MenuItems; it is paired with _hotItemLinks, while the inherited _items is paired
        /// with _itemLinks.
        /// </summary>
        private RibbonQatItemCollection _menuItems;
        private RibbonQatLinkCollection _itemLinks;
        private RibbonQatLinkCollection _hotItemLinks;
        /// <summary>
        /// True while the QAT element's width is forced to 0 because no item is visible; only
        /// UpdateQatItemsVisibility changes it.
        /// </summary>
        private bool _zeroQatWidth;
        /// <summary>
        /// The four deferred fields hold property values until the ribbon element exists; their
        /// getters read from here, not from the element.
        /// </summary>
        private string _deferredToolTip = Localization.Strings.RibbonCustomization.CustomizeQat;
        private bool _deferredMenuVisible = true;
        private bool _deferredVisible = true;
        private bool _deferredEnabled = true;
        #endregion Fields 
		
		#region Properties

		/// <summary>
		/// Gets or sets whether the 'Show Below the Ribbon' QAT menu item is visible.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("RibbonQat.ShowBelowItem", "Gets or sets whether the 'Show Below the Ribbon' QAT menu item is visible.")]
		public bool ShowBelowItem { get; set; } = true;

		/// <summary>
		/// Gets or sets whether the 'Minimize the Ribbon' QAT menu item is visible.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("RibbonQat.ShowMinimizeItem", "Gets or sets whether the 'Minimize the Ribbon' QAT menu item is visible.")]
		public bool ShowMinimizeItem { get; set; } = true;
		#endregion

		/// <summary>
		/// Initializes a new instance of the RibbonQat class.
		/// </summary>
		public RibbonQat()
		{}
		#region Methods 

		#region Overridden

		internal override void CreateElement()
		{
			_xElement = new XRibbonQat(this);
		}

		/// <summary>
		/// Each link collection and each item collection is created with the list type it pairs
		/// with: Items or ExtraItems.
		/// </summary>
		internal override void CreateCollections()
		{
			_itemLinks = new RibbonQatLinkCollection(this, ItemListType.Items);
			_hotItemLinks = new RibbonQatLinkCollection(this, ItemListType.ExtraItems);
			_items = new RibbonQatItemCollection(this, ItemListType.Items);
			_menuItems = new RibbonQatItemCollection(this, ItemListType.ExtraItems);
		}

		/// <summary>
		/// Empties all four collections: the links through ClearDirect, the items through
		/// ClearWithNoChanges.
		/// </summary>
		internal override void ClearCollections()
		{
			_itemLinks.ClearDirect();
			_hotItemLinks.ClearDirect();
			((RibbonQatItemCollection)_items).ClearWithNoChanges();
			_menuItems.ClearWithNoChanges();
		}

		/// <summary>
		/// Both overrides do nothing for the QAT.
		/// </summary>
		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{ }

		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{ }

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.Qat;
		}

		/// <summary>
		/// Items maps to _items and ExtraItems to _menuItems; any other list type gets null.
		/// </summary>
		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			if (listType == ItemListType.Items)
			{
				return _items;
			}
			if (listType == ItemListType.ExtraItems)
			{
				return _menuItems;
			}
			return null;
		}

		/// <summary>
		/// The ExtraItems list is the Items list without RibbonSeparator, which matches IsValidItem
		/// accepting separators only in Items.
		/// </summary>
		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			if (listType == ItemListType.Items)
			{
				return new Type[] { typeof(RibbonButton), typeof(RibbonCheckBox), typeof(RibbonColorPicker), 
                    typeof(RibbonComboBox), typeof(RibbonDatePicker), typeof(RibbonFontComboBox), 
                    typeof(RibbonGallery), typeof(RibbonMenu), typeof(RibbonNumericBox), typeof(RibbonSeparator), 
                    typeof(RibbonSplitButton), typeof(RibbonTimePicker), typeof(RibbonToggleButton) };
			}
			if (listType == ItemListType.ExtraItems)
			{
				return new Type[] { typeof(RibbonButton), typeof(RibbonCheckBox), typeof(RibbonColorPicker), 
                    typeof(RibbonComboBox), typeof(RibbonDatePicker), typeof(RibbonFontComboBox),  
                    typeof(RibbonGallery), typeof(RibbonMenu), typeof(RibbonNumericBox),  
                    typeof(RibbonSplitButton), typeof(RibbonTimePicker), typeof(RibbonToggleButton) };
			}
			return null;
		}

        /// <summary>
        /// Besides the editor's types, this also accepts QatGroupButton and Group items in both
        /// lists.
        /// </summary>
        internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
            if (listType == ItemListType.Items || listType == ItemListType.ExtraItems)
			{
				RibbonItemTypeCode typeCode = item.TypeCode;
                if (typeCode == RibbonItemTypeCode.Button || 
                    typeCode == RibbonItemTypeCode.CheckBox || 
			        typeCode == RibbonItemTypeCode.ColorPicker ||
					typeCode == RibbonItemTypeCode.ComboBox || 
                    typeCode == RibbonItemTypeCode.DatePicker || 
			        typeCode == RibbonItemTypeCode.FontComboBox ||
                    typeCode == RibbonItemTypeCode.Gallery || 
                    typeCode == RibbonItemTypeCode.Menu || 
					typeCode == RibbonItemTypeCode.NumericBox ||
                    (typeCode == RibbonItemTypeCode.Separator && listType == ItemListType.Items) ||
			        typeCode == RibbonItemTypeCode.QatGroupButton ||
                    typeCode == RibbonItemTypeCode.SplitButton ||
					typeCode == RibbonItemTypeCode.TimePicker ||
                    typeCode == RibbonItemTypeCode.ToggleButton || 
			        typeCode == RibbonItemTypeCode.Group)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The defaults here match those Save passes, so a missing attribute reads back as the
		/// value Save was given as default. Items and links are not read in this method.
		/// </summary>
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			Name = XmlUtil.Read(node, "id", string.Empty);
		    ToolTip = XmlUtil.Read(node, "toolTip", Localization.Strings.RibbonCustomization.CustomizeQat);
			MenuVisible = XmlUtil.Read(node, "menuVisible", true);
		    Visible = XmlUtil.Read(node, "visible", true);
		    Enabled = XmlUtil.Read(node, "enabled", true);
			BelowRibbon = XmlUtil.Read(node, "belowRibbon", false);
		    ShowBelowItem = XmlUtil.Read(node, "showBelowItem", true);
		    ShowMinimizeItem = XmlUtil.Read(node, "showMinimizeItem", true);
		}

		/// <summary>
		/// ToolTip goes through ShouldSerializeToolTip rather than a default comparison, because
		/// its default is a localized string.
		/// </summary>
		internal override void Save(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("qat");
			XmlUtil.Write(writer, "id", Name, string.Empty);
		    if (ShouldSerializeToolTip()) writer.WriteAttributeString("toolTip", ToolTip);
			XmlUtil.Write(writer, "menuVisible", MenuVisible, true);
		    XmlUtil.Write(writer, "visible", Visible, true);
		    XmlUtil.Write(writer, "enabled", Enabled, true);
			XmlUtil.Write(writer, "belowRibbon", BelowRibbon, false);
		    XmlUtil.Write(writer, "showBelowItem", ShowBelowItem, true);
            XmlUtil.Write(writer, "showMinimizeItem", ShowMinimizeItem, true);
			writer.WriteEndElement();
		}
		#endregion Overridden

		/// <summary>
		/// Must run after the link collections are filled. Sorting first means the Add calls append
		/// items in stored order. For example, links with low halves 3, 1, 2 are added to Items as
		/// 1, 2, 3.
		/// </summary>
		internal void UpdateLoadedItems()
		{
			_itemLinks.Sort(new ItemLinksComparer());
			_hotItemLinks.Sort(new HotItemLinksComparer());
			// LinksLocked stays true only while the loop adds to Items and is set false right
			// after; MenuItems gets the same treatment below.
			Items.LinksLocked = true;
			RibbonItem ri;
			RibbonGroup gr;
			foreach (System.ComponentModel.Component c in _itemLinks)
			{
				ri = c as RibbonItem;
				if (ri != null)
				{
					_items.Add(ri);
					// The stored index is set to 0 once the item has been placed.
					ri.SharedItem.QatHotIndex = 0;
				}
				else
				{
					// A component that is not a RibbonItem is assumed to be a RibbonGroup.
					gr = c as RibbonGroup;
					((RibbonQatItemCollection)_items).Add(gr);
					gr.SharedGroup.QatHotIndex = 0;
				}
			}
			Items.LinksLocked = false;
			MenuItems.LinksLocked = true;
			foreach (System.ComponentModel.Component c in _hotItemLinks)
			{
				ri = c as RibbonItem;
				if (ri != null)
				{
					_menuItems.Add(ri);
					ri.SharedItem.QatHotIndex = 0;
				}
				else
				{
					gr = c as RibbonGroup;
					_menuItems.Add(gr);
					gr.SharedGroup.QatHotIndex = 0;
				}
			}
			MenuItems.LinksLocked = false;
			// One Reset notification covers all the adds above.
			RaiseItemsChanged(new QatItemsChangedEventArgs(QatItemAction.Reset, null));
		}
		#endregion Methods 

		#region Properties
		/// <summary>
		/// Gets the collection of items in the QAT.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonQat.Items", "Gets the collection of items in the QAT.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("C1.Win.C1Ribbon.Design.QatItemsUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		public new RibbonQatItemCollection Items
		{
		    get
		    {
		        return (RibbonQatItemCollection) _items;
		    }
		}

		/// <summary>
		/// Indicates whether the Items collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the Items collection should be serialized, otherwise false.
		/// </returns>
		protected bool ShouldSerializeItems()
		{
			// The designer writes Items only when it holds at least one entry.
			return (_items.Count > 0);
		}

		/// <summary>
		/// Gets the collection of items in the QAT menu.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonQat.MenuItems", "Gets the collection of items in the QAT menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("C1.Win.C1Ribbon.Design.QatMenuItemsUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		public RibbonQatItemCollection MenuItems
		{
			get
			{
				return _menuItems;
			}
		}

		/// <summary>
		/// Indicates whether the MenuItems collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the MenuItems collection should be serialized, otherwise false.
		/// </returns>
		protected bool ShouldSerializeMenuItems()
		{
			// The same rule applies to MenuItems.
			return (_menuItems.Count > 0);
		}

		/// <summary>
		/// Gets the collection of item links in the QAT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public RibbonQatLinkCollection ItemLinks
		{
			get
			{
				return _itemLinks;
			}
		}

		/// <summary>
		/// Gets the collection of links to items in the QAT menu.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public RibbonQatLinkCollection HotItemLinks
		{
			get
			{
				return _hotItemLinks;
			}
		}

		/// <summary>
		/// Specifies whether the Quick Access Toolbar (QAT) will appear below the Ribbon.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("RibbonQat.BelowRibbon", "Specifies whether the Quick Access Toolbar (QAT) will appear below the Ribbon.")]
		public bool BelowRibbon
		{
			// The position is held by the element, not by a deferred field.
			get { return XRibbonQat.BelowRibbon; }
			set 
			{
				XRibbonQat.SetBelowRibbon(value);
				// Glyphs are not reset while Initializing is true.
				if (!Initializing) Ribbon.ResetGlyphs();
			}
		}

		/// <summary>
		/// Gets or sets the ToolTip string for the 'Customize QAT' drop-down button.
		/// </summary>
		[Localizable(true)]
		[C1Description("RibbonQat.ToolTip", "Gets or sets the ToolTip string for the 'Customize QAT' drop-down button.")]
		[C1Category("Behavior")]
		public override string ToolTip
		{
			get { return _deferredToolTip; }
			set
			{
				// A null value is stored as the empty string, so the getter never returns null.
				if (value == null) value = string.Empty;
				_deferredToolTip = value;
				C1Ribbon ribbon = Ribbon;
				// Before the ribbon element is created, the value is only stored here;
				// UpdateDeferredProperties applies it later.
				if (ribbon != null && ribbon.IsRibbonElementCreated())
				{
					ribbon.XRibbon.QatDropDown.ToolTip = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether the ToolTip property should be serialized.
		/// </summary>
		/// <returns>
		/// True if the ToolTip property should be serialized, 
        /// otherwise false.
		/// </returns>
		protected bool ShouldSerializeToolTip()
		{
			// Serializes only when ToolTip differs from both the current localized text and the
			// text read with user resources skipped. For example, if a user resource supplies text
			// X and ToolTip is X, the first comparison is equal and nothing is written.
			string s = Localization.Strings.RibbonCustomization.CustomizeQat;
			if (s != ToolTip)
			{
				// The finally block restores SkipUserResources even if the lookup throws, so later
				// lookups see user resources again.
				StringsManager.SkipUserResources = true;
				try
				{
					s = Localization.Strings.RibbonCustomization.CustomizeQat;
				}
				finally
				{
					StringsManager.SkipUserResources = false;
				}
				if (s != ToolTip)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Resets the ToolTip property to its initial value.
		/// </summary>
		protected void ResetToolTip()
		{
			// Assigns the current localized text through the setter, which also updates the
			// drop-down when the ribbon element exists.
			ToolTip = Localization.Strings.RibbonCustomization.CustomizeQat;
		}

        /// <summary>
        /// Gets or sets whether the 'Customize QAT' drop-down button is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonQat.MenuVisible", "Gets or sets whether the 'Customize QAT' drop-down button is visible.")]
        [DefaultValue(true)]
        public bool MenuVisible
        {
            // MenuVisible, Visible and Enabled all follow the same deferred pattern as ToolTip:
            // store the value, then forward it only if the ribbon element exists.
            get { return _deferredMenuVisible; }
            set
            {
                _deferredMenuVisible = value;
                C1Ribbon ribbon = Ribbon;
                if (ribbon != null && ribbon.IsRibbonElementCreated())
                {
                    ribbon.XRibbon.QatMenuVisible = value;
                }
            }
        }

		/// <summary>
		/// Gets or sets whether RibbonQat is visible.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonQat.Visible", "Gets or sets whether RibbonQat is visible.")]
		public override bool Visible
		{
			get { return _deferredVisible; }
			set
			{
				_deferredVisible = value;
				C1Ribbon ribbon = Ribbon;
				if (ribbon != null && ribbon.IsRibbonElementCreated())
				{
					ribbon.XRibbon.QatVisible = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether RibbonQat is enabled.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonQat.Enabled", "Gets or sets whether RibbonQat is enabled.")]
		public override bool Enabled
		{
			get { return _deferredEnabled; }
			set
			{
				_deferredEnabled = value;
				C1Ribbon ribbon = Ribbon;
				if (ribbon != null && ribbon.IsRibbonElementCreated())
				{
					ribbon.XRibbon.QatEnabled = value;
				}
			}
		}

		internal XRibbonQat XRibbonQat
		{
			get { return (XRibbonQat)_xElement; }
		}
		/// <summary>
		/// Lets other code see whether the toolbar is currently collapsed by
		/// UpdateQatItemsVisibility.
		/// </summary>
		internal bool ZeroQatWidth
		{
			get { return _zeroQatWidth; }
		}
		#endregion Properties

		#region Events

        /// <summary>
        /// Occurs whenever a RibbonItem or RibbonGroup is added or removed to/from the Items collection.
        /// </summary>
        [C1Category("Items")]
        [C1Description("RibbonQat.ItemsChanged", "Occurs whenever a RibbonItem or RibbonGroup is added or removed to/from the Items collection.")]
        public event QatItemsChangedEventHandler ItemsChanged;

        /// <summary>
        /// Raises the ItemsChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnItemsChanged(QatItemsChangedEventArgs e)
        {
            // The null check means raising the event with no subscribers does nothing.
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
        }

        /// <summary>
        /// After disposal neither the public event nor the ribbon event fires; otherwise the public
        /// event fires first.
        /// </summary>
        internal void RaiseItemsChanged(QatItemsChangedEventArgs e)
        {
            if (!IsDisposed)
            {
                OnItemsChanged(e);
                RaiseRibbonEvent(RibbonEventType.QatItemsChanged);
            }
        }

		/// <summary>
        /// Occurs whenever the BelowRibbon property is changed.
		/// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("RibbonQat.PositionChanged", "Occurs whenever the BelowRibbon property is changed.")]
		public event EventHandler PositionChanged;
		
		/// <summary>
		/// Raises the PositionChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPositionChanged(EventArgs e)
		{
		    PositionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Fires PositionChanged and then the ribbon event, with the same disposal check as
		/// RaiseItemsChanged.
		/// </summary>
		internal void RaisePositionChanged()
		{
			if (!IsDisposed)
			{
				OnPositionChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.QatPositionChanged);
			}
		}
		#endregion

        /// <summary>
        /// Re-runs each setter with its stored value so the values reach the ribbon element. It has
        /// an effect only once IsRibbonElementCreated is true; before that the setters just store
        /// again.
        /// </summary>
        internal void UpdateDeferredProperties()
        {
            ToolTip = _deferredToolTip;
            MenuVisible = _deferredMenuVisible;
            Visible = _deferredVisible;
            Enabled = _deferredEnabled;
        }

        /// <summary>
        /// Returns true only when it assigns a width, which needs a created ribbon element. For
        /// example, with no visible items and _zeroQatWidth false it sets the width to 0, sets the
        /// flag and returns true; a second call returns false.
        /// </summary>
        internal bool UpdateQatItemsVisibility(bool forced)
        {
            bool result = false;
            C1Ribbon ribbon = Ribbon;
            if (ribbon != null && ribbon.IsRibbonElementCreated())
            {
                bool visible = false;
                // The scan stops at the first visible item; an empty Items collection counts as
                // nothing visible.
                for (int i = 0; i < _items.Count; i++)
                {
                    if (_items[i].Visible)
                    {
                        visible = true;
                        break;
                    }
                }
                // The width changes only when the visible state disagrees with _zeroQatWidth,
                // unless forced is true.
                if (forced || (visible && _zeroQatWidth) || (!visible && !_zeroQatWidth))
                {
                    if (visible)
                    {
                        ((Element)XRibbonQat).Width = -1;
                        _zeroQatWidth = false;
                    }
                    else
                    {
                        ((Element)XRibbonQat).Width = 0;
                        _zeroQatWidth = true;
                    }
                    result = true;
                }
            }
            return result;
        }
	}
}
