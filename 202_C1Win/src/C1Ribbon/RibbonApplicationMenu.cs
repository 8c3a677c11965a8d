using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;
using System.Globalization;

using C1.Win.C1Ribbon.Localization;
using C1.Framework;
using System.ComponentModel;

using Win32 = C1.Util.Win.Win32;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the application menu button which is used to display the application menu. 
	/// </summary>
    [DefaultEvent("DoubleClick")]
	public class RibbonApplicationMenu : RibbonDropDownBase
	{
		/// <summary>
		/// Items for the right pane; only list items are accepted here, as IsValidItem enforces for
		/// ItemListType.RightPaneItems.
		/// </summary>
		internal RibbonItemCollection _rightPaneItems;
		/// <summary>
		/// Items for the bottom pane; this collection is registered under ItemListType.ExtraItems,
		/// not a bottom-pane list type, and only buttons are accepted.
		/// </summary>
		internal RibbonItemCollection _bottomPaneItems;
		bool _allowExtendedSubmenuHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonApplicationMenu"/> class.
        /// </summary>
		public RibbonApplicationMenu()
		{
		}

        /// <summary>
        /// Raises the <see cref="E:C1.Win.C1Ribbon.RibbonApplicationMenu.DropDown"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnDropDown(EventArgs e)
        {
			// Tabs only work when the menu fills the whole form, so opening a drop-down style menu
			// that contains a tab throws instead of showing a menu that cannot switch panes.
			if (!XRibbonAppMenu.IsFullSize && XRibbonAppMenu.HasTabs())
				throw new ArgumentException(Strings.MiscStrings.RibbonAppMenuTabInDropDown);
			base.OnDropDown(e);
		}

        #region Override

        /// <summary>
        /// Creates new <see cref="XRibbonElement"/> associated with this <see cref="RibbonItem"/>.
        /// </summary>
        internal override void CreateElement()
		{
			_xElement = new XRibbonAppMenu(this);
		}

        /// <summary>
        /// Creates item collections.
        /// </summary>
        internal override void CreateCollections()
		{
			// The base call creates the left-pane collection (_items) before the two extra panes
			// are added.
			base.CreateCollections();
			// The right-pane list type must match the cases in GetItems, GetEditorNewItemTypes and
			// IsValidItem, or the designer and validation will not find this collection.
			_rightPaneItems = new RibbonItemCollection(this, ItemListType.RightPaneItems);
			_bottomPaneItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
		}

        /// <summary>
        /// Clear item collections.
        /// </summary>
        internal override void ClearCollections()
		{
			base.ClearCollections();
			// ClearAndDisposeItemsDirect disposes the removed items, so nothing else should keep
			// references to them after this call.
			_rightPaneItems.ClearAndDisposeItemsDirect();
			_bottomPaneItems.ClearAndDisposeItemsDirect();
		}

        /// <summary>
        /// Clears item collections when it's on design surface.
        /// </summary>
        internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
        {
            // Children clear their own nested collections first, so every descendant gets its
            // designer notifications before its parent item is disposed.
            foreach (RibbonItem item in _items)
                item.ClearCollectionsOnDesignSurface(cd);
            foreach (RibbonItem item in _rightPaneItems)
                item.ClearCollectionsOnDesignSurface(cd);
            foreach (RibbonItem item in _bottomPaneItems)
                item.ClearCollectionsOnDesignSurface(cd);

            // Each pane is cleared between Changing and Changed for its own property, so the
            // designer records one undoable change per pane. The property names must match the
            // public property names exactly, or Find returns null.
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this).Find("LeftPaneItems", false);
            cd.Changing(this, descriptor);
            _items.ClearAndDisposeItemsDirect();
            cd.Changed(this, descriptor);
            descriptor = TypeDescriptor.GetProperties(this).Find("RightPaneItems", false);
            cd.Changing(this, descriptor);
            _rightPaneItems.ClearAndDisposeItemsDirect();
            cd.Changed(this, descriptor);
            descriptor = TypeDescriptor.GetProperties(this).Find("BottomPaneItems", false);
            cd.Changing(this, descriptor);
            _bottomPaneItems.ClearAndDisposeItemsDirect();
            cd.Changed(this, descriptor);
        }

        /// <summary>
        /// Gets type code of this item.
        /// </summary>
        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.AppMenu;
		}

        /// <summary>
        /// Gets collection based on specified list type.
        /// </summary>
        /// <param name="listType">Items returns the left pane, RightPaneItems the right pane and ExtraItems the bottom pane.</param>
        internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			// The left pane has no property of its own; it reuses the base _items collection under
			// ItemListType.Items.
			switch (listType)
			{
				case ItemListType.Items:
					return _items;
				case ItemListType.RightPaneItems:
					return _rightPaneItems;
				case ItemListType.ExtraItems:
					return _bottomPaneItems;
				default:
					return null;
			}
		}

        /// <summary>
        /// Gets array of item types that could be created in the collection editor.
        /// </summary>
        /// <param name="listType">To which item container corresponding collection editor will be opened.</param>
        internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					// ControlHost is accepted by IsValidItem but is not offered here, so it can be
					// added in code but not created from the editor.
					return new Type[] {
						typeof(RibbonButton),
						typeof(RibbonLabel),
						typeof(RibbonMenu),
						typeof(RibbonSeparator),
						typeof(RibbonSplitButton),
						typeof(RibbonToggleButton),
						typeof(RibbonAppMenuTab)
					};
				case ItemListType.RightPaneItems:
					return new Type[] { typeof(RibbonListItem) };
				case ItemListType.ExtraItems:
					return new Type[] { typeof(RibbonButton) };
				default:
					return null;
			}
		}

        /// <summary>
        /// Determines whether specified item is suitable to be added to specified list of child items.
        /// </summary>
        /// <param name="item">Specified <see cref="RibbonItem"/></param>
        /// <param name="listType">Specified list of items.</param>
        internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			// The three lists have different rules: the left pane takes menu-like items and tabs,
			// the right pane only list items, and the bottom pane only buttons. Any other list
			// type is rejected.
			RibbonItemTypeCode itemTypeCode = item.TypeCode;
			switch (listType)
			{
				case ItemListType.Items:
					switch (itemTypeCode)
					{
						case RibbonItemTypeCode.Button:
						case RibbonItemTypeCode.ControlHost:
						case RibbonItemTypeCode.Label:
						case RibbonItemTypeCode.Menu:
						case RibbonItemTypeCode.Separator:
						case RibbonItemTypeCode.SplitButton:
						case RibbonItemTypeCode.ToggleButton:
						case RibbonItemTypeCode.AppMenuTab:
							return true;
					}
					break;
                case ItemListType.RightPaneItems:
					if (itemTypeCode == RibbonItemTypeCode.ListItem)
						return true;
					break;
				case ItemListType.ExtraItems:
					if (itemTypeCode == RibbonItemTypeCode.Button)
						return true;
					break;
			}
			return false;
		}

        /// <summary>
        /// Gets caption displayed in collection editor.
        /// </summary>
        /// <param name="listType">To which item container corresponding collection editor will be opened.</param>
        internal override string GetEditorCaption(ItemListType listType)
		{
			switch (listType)
			{
				case ItemListType.Items:
					return Strings.MiscStrings.AppMenuLeftCE;
				case ItemListType.RightPaneItems:
					return Strings.MiscStrings.AppMenuRightCE;
				case ItemListType.ExtraItems:
					return Strings.MiscStrings.AppMenuBottomCE;
				default:
					return null;
			}
		}

        internal override string GetTextLabel()
        {
            return Text;
        }

        /// <summary>
        /// Loads application menu from a XmlNode.
        /// </summary>
        internal override void Load(XmlNode nd, IRibbonControl rc)
        {
            // The id attribute becomes the component Name and is read before the common
            // properties, matching what RibbonBottomToolBar.Load does.
            Name = XmlUtil.Read(nd, "id", string.Empty);
            LoadCommonProperties(nd);

            Win7Look = XmlUtil.Read(nd, "win7Look", false);

            string str = XmlUtil.Read(nd, "coloredButton", string.Empty);
            // A missing or empty coloredButton attribute means Default, because Save leaves it out
            // when the value is Default. An unknown name makes Enum.Parse throw.
            if (str.Length > 0)
                ColoredButton = (ColoredButton)Enum.Parse(typeof(ColoredButton), str);
            else
                ColoredButton = ColoredButton.Default;
            Text = XmlUtil.Read(nd, "text", string.Empty);
            KeyTip = XmlUtil.Read(nd, "keyTip", string.Empty);
            AllowExtendedSubmenuHeight = XmlUtil.Read(nd, "allowExtendedSubmenuHeight", false);
            // Both 350 here and 350 in Save must match the DefaultValue on DropDownWidth, because
            // Save leaves the attribute out when it equals that value.
            DropDownWidth = XmlUtil.Read(nd, "dropDownWidth", 350);

            LoadImageProperties(nd);

            // Existing items are disposed first, so loading replaces each pane rather than adding
            // to it. A missing pane element leaves that pane empty.
            _items.ClearAndDisposeItems();
            XmlNode node = nd.SelectSingleNode("leftPane");
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    // Whitespace and comment nodes are skipped; only element nodes describe items.
                    if (child.NodeType != XmlNodeType.Element)
                        continue;
                    // The item is added to its collection before Load, so it already has its owner
                    // while its properties and children are read. The deserialized event fires
                    // only after it is fully loaded.
                    RibbonItem item = RibbonItem.Create(child, rc);
                    _items.Add(item);
                    item.Load(child, rc);
                    rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
                }
            }

            _rightPaneItems.ClearAndDisposeItems();
            node = nd.SelectSingleNode("rightPane");
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Element)
                        continue;
                    RibbonItem item = RibbonItem.Create(child, rc);
                    _rightPaneItems.Add(item);
                    item.Load(child, rc);
                    rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
                }
            }

            _bottomPaneItems.ClearAndDisposeItems();
            node = nd.SelectSingleNode("bottomPane");
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Element)
                        continue;
                    RibbonItem item = RibbonItem.Create(child, rc);
                    _bottomPaneItems.Add(item);
                    item.Load(child, rc);
                    rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
                }
            }
        }

        /// <summary>
        /// Saves the current state to an XmlTextWriter.
        /// </summary>
        /// <param name="writer">XmlTextWriter to which you want to save.</param>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("appMenu");

            SaveCommonProperties(writer);

            XmlUtil.Write(writer, "win7Look", Win7Look, false);

            // Default is left out so the file stays small. Load treats a missing attribute as
            // Default.
            if (ColoredButton != ColoredButton.Default)
                writer.WriteAttributeString("coloredButton", ColoredButton.ToString());

            XmlUtil.Write(writer, "text", Text, string.Empty);
            XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
            XmlUtil.Write(writer, "allowExtendedSubmenuHeight", AllowExtendedSubmenuHeight, false);
            XmlUtil.Write(writer, "dropDownWidth", DropDownWidth, 350);

            SaveImageProperties(writer);

            // Empty panes write no element. Load handles a missing pane element by leaving that
            // pane empty.
            if (_items.Count > 0)
            {
                writer.WriteStartElement("leftPane");
                foreach (RibbonItem item in _items)
                    item.Save(writer);
                writer.WriteEndElement();// leftPane
            }

            if (_rightPaneItems.Count > 0)
            {
                writer.WriteStartElement("rightPane");
                foreach (RibbonItem item in _rightPaneItems)
                    item.Save(writer);
                writer.WriteEndElement();// rightPane
            }

            if (_bottomPaneItems.Count > 0)
            {
                writer.WriteStartElement("bottomPane");
                foreach (RibbonItem item in _bottomPaneItems)
                    item.Save(writer);
                writer.WriteEndElement();// bottomPane
            }

            writer.WriteEndElement();// appMenu
        }

		#endregion

		#region Public

        /// <summary>
        /// Gets the collection of items in the left pane of the application menu.
        /// </summary>
        [C1Category("Drop-Down", "Drop-Down")]
        [C1Description("RibbonApplicationMenu.LeftPaneItems", "Gets the collection of items in the left pane of the application menu.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection LeftPaneItems
		{
			// The left pane is the base Items collection shown under a clearer name. The base
			// Items is hidden in the designer so it is not serialized twice.
			get { return (RibbonItemCollection)_items; }
		}
		protected bool ShouldSerializeLeftPaneItems()
		{
			return _items.Count > 0;
		}

        /// <summary>
        /// Gets the collection of items in the right pane of the application menu.
        /// </summary>
        [C1Category("Drop-Down", "Drop-Down")]
        [C1Description("RibbonApplicationMenu.RightPaneItems", "Gets the collection of items in the right pane of the application menu.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection RightPaneItems
		{
			get { return _rightPaneItems; }
		}
		protected bool ShouldSerializeRightPaneItems()
		{
			return _rightPaneItems.Count > 0;
		}

        /// <summary>
        /// Gets the collection of items in the bottom pane of the application menu.
        /// </summary>
        [C1Category("Drop-Down", "Drop-Down")]
        [C1Description("RibbonApplicationMenu.BottomPaneItems", "Gets the collection of items in the bottom pane of the application menu.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RibbonItemCollection BottomPaneItems
		{
			get { return _bottomPaneItems; }
		}
		protected bool ShouldSerializeBottomPaneItems()
		{
			return _bottomPaneItems.Count > 0;
		}
        #endregion

        #region Appearance

        /// <summary>
        /// Gets or sets whether the application menu button is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonApplicationMenu.Visible", "Gets or sets whether the application menu button is visible.")]
        [DefaultValue(true)]
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // The header layout is recalculated only when the value actually changes and the
                // ribbon element already exists. During setup the layout is built later anyway.
                if (Visible != value)
                {
                    base.Visible = value;
                    C1Ribbon ribbon = _ribbonControl as C1Ribbon;
                    if (ribbon != null && ribbon.IsRibbonElementCreated())
                    {
                        ribbon.CheckHeaderLayout();
                        _ribbonControl.Update(true, true);
                    }
                }
            }
        }

		/// <summary>
		/// Indicates whether the application menu button is rectangular as in Windows 7's WordPad.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonApplicationMenu.Win7Look", "Indicates whether the application menu button is rectangular as in Windows 7's WordPad.")]
		[DefaultValue(false)]
		public bool Win7Look
		{
			get { return XRibbonAppMenu.Win7Look; }
			set
			{
				// Switching between the rectangular and the round button changes the header
				// layout, so the layout is checked again and the ribbon is updated.
				if (XRibbonAppMenu.Win7Look != value)
				{
					XRibbonAppMenu.Win7Look = value;
					C1Ribbon ribbon = _ribbonControl as C1Ribbon;
					if (ribbon != null && ribbon.IsRibbonElementCreated())
					{
						ribbon.CheckHeaderLayout();
						_ribbonControl.Update(true, true);
					}
				}
			}
		}

		internal bool ActualWin7Look
		{
			get { return XRibbonAppMenu.ActualWin7Look; }
		}

		/// <summary>
		/// Gets or sets the application menu appearance.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonApplicationMenu.Appearance", "Gets or sets the application menu appearance.")]
		[DefaultValue(AppMenuAppearance.DropDown)]
		public AppMenuAppearance Appearance
		{
			get { return XRibbonAppMenu.Appearance; }
			set
			{
				XRibbonAppMenu.Appearance = value;
			}
		}

        /// <summary>
        /// Specifies the color of the application menu button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonApplicationMenu.ColoredButton", "Specifies the color of the application menu button.")]
        [DefaultValue(ColoredButton.Default)]
        public ColoredButton ColoredButton
        {
            get { return XRibbonAppMenu.ColoredButton; }
            set
            {
                XRibbonAppMenu xRibbonAppMenu = XRibbonAppMenu;
                if (xRibbonAppMenu.ColoredButton != value)
                {
                    xRibbonAppMenu.ColoredButton = value;
                    // The button color only shows with the actual Win7 look, so without it no
                    // redraw is done.
                    if (xRibbonAppMenu.ActualWin7Look)
                        _ribbonControl.Update(false);
                }
            }
        }
        #endregion

        #region Behavior
        /// <summary>
        /// Gets or sets the text associated with the application menu.
        /// </summary>
        [Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("RibbonApplicationMenu.Text", "Gets or sets the text associated with the application menu.")]
		[DefaultValue("")]
		public string Text
		{
			get { return XRibbonAppMenu.Text; }
			set
			{
				XRibbonAppMenu.Text = value;
			}
		}

        /// <summary>
        /// Gets or sets the KeyTip providing keyboard access to the application menu.
        /// </summary>
        [Localizable(true)]
		[C1Category("Behavior")]
		[C1Description("RibbonApplicationMenu.KeyTip", "Gets or sets the KeyTip providing keyboard access to the application menu.")]
		[DefaultValue("")]
		public string KeyTip
		{
			get { return XRibbonAppMenu.KeyTip; }
			// KeyTips are stored in upper case using the current culture. Null becomes an empty
			// string, which matches the default that Save leaves out.
			set { XRibbonAppMenu.KeyTip = (value != null) ? value.ToUpper(CultureInfo.CurrentCulture) : string.Empty; }
		}

		/// <summary>
		/// Indicates whether the submenu options can extend outside the application menu.
		/// </summary>
		[C1Category("Drop-Down", "Drop-Down")]
		[C1Description("RibbonApplicationMenu.AllowExtendedSubmenuHeight", "Indicates whether the submenu options can extend outside the application menu.")]
		[DefaultValue(false)]
		public bool AllowExtendedSubmenuHeight
		{
			get { return _allowExtendedSubmenuHeight; }
			set
			{
				_allowExtendedSubmenuHeight = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the application menu.
		/// </summary>
		[Localizable(true)]
		[C1Category("Drop-Down", "Drop-Down")]
		[C1Description("RibbonApplicationMenu.MenuWidth", "Gets or sets the width of the application menu.")]
		[DefaultValue(350)]
		public int DropDownWidth
		{
			get { return XRibbonAppMenu.XRibbonAppMenuPane.DropDownWidth; }
			set { XRibbonAppMenu.XRibbonAppMenuPane.DropDownWidth = value; }
		}
        #endregion

        #region Protected

        /// <summary>
        /// Gets the collection of items of the left pane; use <see cref="LeftPaneItems"/> instead.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public new RibbonItemCollection Items 
		{ 
			get { return base.Items; }
		}

        /// <summary>
        /// Gets or sets the alignment and layout of the parent <see cref="RibbonPanel"/> when displayed in overflow mode.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextImageRelation TextImageRelation 
        { 
            // These overrides have fixed values and setters that do nothing, because the settings
            // do not apply to the application menu button.
            get { return C1.Win.C1Ribbon.TextImageRelation.Automatic; } 
            set { } 
        }

        /// <summary>
        /// Supported size mode(s) when the group containing this item is resized as a result of the RibbonPanel size changing.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SupportedGroupSizing SupportedGroupSizing 
        { 
            get { return C1.Win.C1Ribbon.SupportedGroupSizing.Any; }
            set { }
        }

        /// <summary>
        /// Indicates whether the image flips automatically when the layout is RTL.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool FlipImageRtl 
        {
            get { return false; }
            set { } 
        }

        #endregion

        #region public event

        /// <summary>
        /// Occurs when the application menu button is double-clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("RibbonApplicationMenu.DoubleClick", "Occurs when the application menu button is double-clicked.")]
        public event EventHandler DoubleClick;

        /// <summary>
        /// Raises the <see cref="E:C1.Win.C1Ribbon.RibbonApplicationMenu.DoubleClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            if (DoubleClick != null)
                DoubleClick(this, e);
        }

        internal void RaiseDoubleClick()
        {
            if (IsDisposed)
                return;
            // Mouse capture is released before handlers run, so a handler that opens a dialog or a
            // form does not leave the ribbon holding the mouse.
            Win32.ReleaseCapture();
            OnDoubleClick(EventArgs.Empty);
            RaiseRibbonEvent(RibbonEventType.DoubleClick);
        }

        internal void RefreshBounds()
        {
            // Bounds only need refreshing when the menu covers the whole form.
            if (Appearance == AppMenuAppearance.WholeForm)
                XRibbonAppMenu.RefreshBounds();
        }

        #endregion

        #region  Private

        internal XRibbonAppMenu XRibbonAppMenu
		{
			get { return (XRibbonAppMenu)_xElement; }
		}

		#endregion
	}
}
