/*
 * Implements a ribbon gallery: a drop-down item with two child lists, the gallery entries (Items)
 * and the extra commands under them (MenuItems). CreateElement builds the visual XRibbonGallery,
 * and CreateSharedItem wraps it in a SharedGallery, which reads _xElement through a cast and so
 * gets null if called first. Most public properties and all event accessors read and write through
 * that SharedGallery rather than fields of this class. Load and Save map the same state to and
 * from a "gallery" XML element with matching defaults. Selection changes go through the
 * SelectedIndex setter, which raises SelectedIndexChanged and the ribbon-level event only when the
 * index actually changes.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using C1.Win.C1Ribbon.Localization;
using C1.Util.Win;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents the C1Ribbon gallery.
    /// </summary>
    public class RibbonGallery : RibbonDropDownBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the RibbonGallery class.
        /// </summary>
		public RibbonGallery()
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Stores the visual element in the inherited _xElement; the XRibbonGallery property casts
        /// it back, so before this runs that property returns null.
        /// </summary>
        internal override void CreateElement()
        {
            _xElement = new XRibbonGallery(this);
        }

        /// <summary>
        /// The shared object is built around the element from CreateElement; Text, KeyTip, sizes,
        /// selection and event handlers all live in it.
        /// </summary>
        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedGallery(XRibbonGallery);
        }

        /// <summary>
        /// A newly added gallery gets an image chosen through InitializeImage for the target
        /// collection, and the localized default caption.
        /// </summary>
        internal override void InitializeNew(RibbonItemCollection collection)
        {
            InitializeImage(collection);
            Text = Strings.MiscStrings.Gallery;
        }

        /// <summary>
        /// Items must be a RibbonGalleryItemCollection because the Items property casts _items to
        /// that type; each list is tagged with the ItemListType that GetItems maps back to it.
        /// </summary>
        internal override void CreateCollections()
        {
            _items = new RibbonGalleryItemCollection(this, ItemListType.Items);
            _menuItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
        }

        /// <summary>
        /// Disposes the children of both lists with the direct clear, which sends no designer
        /// notifications; the design-surface variant below wraps the same clears in
        /// Changing/Changed.
        /// </summary>
        internal override void ClearCollections()
        {
            _items.ClearAndDisposeItemsDirect();
            _menuItems.ClearAndDisposeItemsDirect();
        }

        /// <summary>
        /// Children clear their own nested collections first, so the deepest lists are emptied
        /// before their parents are disposed.
        /// </summary>
        internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
        {
            foreach (RibbonItem item in _items)
                item.ClearCollectionsOnDesignSurface(cd);
            foreach (RibbonItem item in _menuItems)
                item.ClearCollectionsOnDesignSurface(cd);

            // Find is case-sensitive here (ignoreCase false), so the string must match the
            // property name exactly; a mismatch gives a null descriptor.
            PropertyDescriptor itemsDescriptor = TypeDescriptor.GetProperties(this).Find("Items", false);
            // The clear of each list is bracketed by Changing and Changed with that list's
            // descriptor, so the designer is told which property changed.
            cd.Changing(this, itemsDescriptor);
            _items.ClearAndDisposeItemsDirect();
            cd.Changed(this, itemsDescriptor);

            PropertyDescriptor menuItemsDescriptor = TypeDescriptor.GetProperties(this).Find("MenuItems", false);
            cd.Changing(this, menuItemsDescriptor);
            _menuItems.ClearAndDisposeItemsDirect();
            cd.Changed(this, menuItemsDescriptor);
        }

        internal override void CopyItemsFrom(RibbonItem sourceItem)
        {
            // The source must be a RibbonGallery; any other type throws InvalidCastException at
            // this cast.
            RibbonGallery galleryItem = (RibbonGallery)sourceItem;

            foreach (RibbonItem subItem in galleryItem.Items)
            {
                // Clones that come back null are skipped, so the copy may hold fewer items than
                // the source.
                RibbonItem clone = subItem.Clone();
                if (clone != null) _items.AddDirect(clone);
            }

            foreach (RibbonItem subItem in galleryItem.MenuItems)
            {
                RibbonItem clone = subItem.Clone();
                if (clone != null) _menuItems.AddDirect(clone);
            }

            // Once the copied items exist, the element is given the index held in this gallery's
            // SharedGallery, so the selection points into the new list.
            XRibbonGallery.SetSelectedIndex(SharedGallery.SelectedIndex);
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.Gallery;
        }

        /// <summary>
        /// Only the two list types have collections; any other value returns null, which callers
        /// must handle.
        /// </summary>
        internal override RibbonItemCollectionBase GetItems(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return _items;
                case ItemListType.ExtraItems:
                    return _menuItems;
            }
            return null;
        }

        internal override ElementList GetElements(ItemListType listType)
        {
            // Element lists come from the visual element, not from the item collections above.
            return XRibbonGallery.GetElements(listType);
        }

        /// <summary>
        /// Types offered by the collection editor's "add" list; IsValidItem also accepts
        /// ControlHost and ToggleGroup for the menu list, which are not offered here.
        /// </summary>
        internal override Type[] GetEditorNewItemTypes(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return new Type[]
					{
						typeof(RibbonGalleryItem),
						typeof(RibbonGalleryLabel)
					};

                case ItemListType.ExtraItems:
                    return new Type[]
					{
						typeof(RibbonButton),
						typeof(RibbonColorPicker),
						typeof(RibbonColorPickerItem),
						typeof(RibbonComboBox),
						typeof(RibbonGallery),
						typeof(RibbonLabel),
						typeof(RibbonMenu),
						typeof(RibbonSeparator),
						typeof(RibbonSplitButton),
						typeof(RibbonToggleButton),
					};
            }
            return null;
        }

        internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
        {
            // Reads TypeCode directly, so item must not be null.
            RibbonItemTypeCode itemType = item.TypeCode;

            // Items accepts only gallery items and labels; ExtraItems accepts the button-like
            // types below; every other list type, and any other item type, returns false.
            if (listType == ItemListType.Items)
            {
                if (itemType == RibbonItemTypeCode.GalleryItem
                    || itemType == RibbonItemTypeCode.GalleryLabel)
                {
                    return true;
                }
            }
            else if (listType == ItemListType.ExtraItems)
            {
                if (itemType == RibbonItemTypeCode.Button
                    || itemType == RibbonItemTypeCode.ColorPicker
                    || itemType == RibbonItemTypeCode.ColorPickerItem
                    || itemType == RibbonItemTypeCode.ComboBox
                    || itemType == RibbonItemTypeCode.ControlHost
                    || itemType == RibbonItemTypeCode.Gallery
                    || itemType == RibbonItemTypeCode.Label
                    || itemType == RibbonItemTypeCode.Menu
                    || itemType == RibbonItemTypeCode.Separator
                    || itemType == RibbonItemTypeCode.SplitButton
                    || itemType == RibbonItemTypeCode.ToggleButton
                    || itemType == RibbonItemTypeCode.ToggleGroup)
                {
                    return true;
                }
            }
            return false;
        }

        internal override string GetEditorCaption(ItemListType listType)
        {
            // Editor titles for the two lists; any other list type gets null.
            switch (listType)
            {
                case ItemListType.Items:
                    return Strings.MiscStrings.GalleryItemsCE;
                case ItemListType.ExtraItems:
                    return Strings.MiscStrings.GalleryMenuCE;
            }
            return null;
        }

        internal override string GetTextLabel()
        {
            return this.Text;
        }

        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            // Attribute defaults used in this method match those Save compares against, so an
            // attribute left out of the XML restores the default.
            LoadCommonProperties(node);

            Text = XmlUtil.Read(node, "text", string.Empty);
            KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);

            string alignText = XmlUtil.Read(node, "dropDownAlign", string.Empty);
            // An absent or empty attribute means Default; a name that is not a DropDownAlignment
            // member makes Enum.Parse throw, and the parse is case-sensitive.
            if (alignText.Length > 0)
            {
                DropDownAlign = (DropDownAlignment)Enum.Parse(typeof(DropDownAlignment), alignText);
            }
            else
            {
                DropDownAlign = DropDownAlignment.Default;
            }

            Expanded = XmlUtil.Read(node, "expanded", true);
            // For example, a node without visibleItems yields VisibleItems = 3, the same value
            // Save uses as its default.
            VisibleItems = XmlUtil.Read(node, "visibleItems", 3);
            // Each dimension falls back independently, so a node with only itemWidth keeps the
            // default height.
            ItemSize = new Size(
                XmlUtil.Read(node, "itemWidth", RibbonConst.Gallery_DefaultItemSize.Width),
                XmlUtil.Read(node, "itemHeight", RibbonConst.Gallery_DefaultItemSize.Height));
            ItemSpacing = new Size(
                XmlUtil.Read(node, "spacingWidth", RibbonConst.Gallery_DefaultItemSpacing.Width),
                XmlUtil.Read(node, "spacingHeight", RibbonConst.Gallery_DefaultItemSpacing.Height));
            GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", true);

            LoadImageProperties(node);

            // Existing items are disposed first, so loading replaces the list instead of appending
            // to it.
            _items.ClearAndDisposeItems();
            XmlNode items = node.SelectSingleNode("items");
            if (items != null)
            {
                foreach (XmlNode itemNode in items.ChildNodes)
                {
                    // Only element nodes become items; comments, whitespace and text nodes are
                    // skipped.
                    if (itemNode.NodeType == XmlNodeType.Element)
                    {
                        // Each item is created from its node, added to the list, then loaded from
                        // the same node, and only after that is the deserialized event raised for
                        // it.
                        RibbonItem ribbonItem = RibbonItem.Create(itemNode, rc);
                        _items.Add(ribbonItem);
                        ribbonItem.Load(itemNode, rc);
                        rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(ribbonItem));
                    }
                }
            }

            // Same replace-then-load sequence for the menu list, reached through MenuItems, which
            // returns _menuItems.
            MenuItems.ClearAndDisposeItems();
            XmlNode menuItems = node.SelectSingleNode("menuItems");
            if (menuItems != null)
            {
                foreach (XmlNode itemNode in menuItems.ChildNodes)
                {
                    if (itemNode.NodeType == XmlNodeType.Element)
                    {
                        RibbonItem ribbonItem = RibbonItem.Create(itemNode, rc);
                        MenuItems.Add(ribbonItem);
                        ribbonItem.Load(itemNode, rc);
                        rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(ribbonItem));
                    }
                }
            }
        }

        internal override void Save(XmlWriter writer)
        {
            // Everything up to the matching WriteEndElement at the end becomes attributes or
            // children of this "gallery" element.
            writer.WriteStartElement("gallery");

            SaveCommonProperties(writer);

            XmlUtil.Write(writer, "text", Text, string.Empty);
            XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);

            // Default alignment writes no attribute; Load treats a missing one as Default, so the
            // round trip keeps the value.
            if (DropDownAlign != DropDownAlignment.Default)
            {
                writer.WriteAttributeString("dropDownAlign", DropDownAlign.ToString());
            }

            XmlUtil.Write(writer, "expanded", Expanded, true);
            XmlUtil.Write(writer, "itemWidth", ItemSize.Width, RibbonConst.Gallery_DefaultItemSize.Width);
            XmlUtil.Write(writer, "itemHeight", ItemSize.Height, RibbonConst.Gallery_DefaultItemSize.Height);
            XmlUtil.Write(writer, "spacingWidth", ItemSpacing.Width, RibbonConst.Gallery_DefaultItemSpacing.Width);
            XmlUtil.Write(writer, "spacingHeight", ItemSpacing.Height, RibbonConst.Gallery_DefaultItemSpacing.Height);
            // The default of 3 here matches Load and the DefaultValue(3) attribute on
            // VisibleItems.
            XmlUtil.Write(writer, "visibleItems", VisibleItems, 3);
            XmlUtil.Write(writer, "gripHandleVisible", GripHandleVisible, true);

            SaveImageProperties(writer);

            // Child containers are written only when non-empty; Load treats a missing container as
            // an empty list.
            if (_items.Count > 0)
            {
                writer.WriteStartElement("items");
                foreach (RibbonItem item in _items)
                {
                    // Each child writes its own element, such as galleryItem, inside the
                    // container.
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (_menuItems.Count > 0)
            {
                writer.WriteStartElement("menuItems");
                foreach (RibbonItem item in _menuItems)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            // Closes the "gallery" element opened at the start.
            writer.WriteEndElement();
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets or sets a value indicating whether the RibbonGallery can be added to the Quick Access Toolbar.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool CanBeAddedToQat
        {
            // Passes straight through to the base; the override exists to carry the
            // EditorBrowsable attribute.
            get { return base.CanBeAddedToQat; }
            set { base.CanBeAddedToQat = value; }
        }

        /// <summary>
        /// Gets the collection of items in the gallery.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.Items", "Gets the collection of items in the gallery.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonGalleryItemCollection Items
        {
            // The cast holds because CreateCollections always creates this collection type for
            // _items.
            get { return (RibbonGalleryItemCollection)_items; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/ShouldSerializeItems/*'/>
        protected override bool ShouldSerializeItems()
        {
            // The designer serializes Items only when the list is non-empty.
            return _items.Count > 0;
        }

        /// <summary>
        /// Gets the collection of menu items at the bottom of the drop-down portion of this RibbonGallery.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.MenuItems", "Gets the collection of menu items at the bottom of the drop-down portion of this RibbonGallery.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonItemCollection MenuItems
        {
            get { return _menuItems; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/ShouldSerializeMenuItems/*'/>
        protected bool ShouldSerializeMenuItems()
        {
            // Same rule for MenuItems: nothing is serialized for an empty list.
            return _menuItems.Count > 0;
        }

        /// <summary>
        /// Gets or sets the text associated with the gallery.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGallery.Text", "Gets or sets the text associated with the gallery.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            // The value lives in SharedGallery, and GetTextLabel returns this same Text.
            get { return SharedGallery.Text; }
            set { SharedGallery.Text = value; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/KeyTip/*'/>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonGallery.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string KeyTip
        {
            get { return SharedGallery.KeyTip; }
            set { SharedGallery.KeyTip = value; }
        }

        /// <summary>
        /// Gets or sets the alignment of the drop-down portion relative to this component.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonDropDownBase.DropDownAlign", "Alignment of the drop-down portion relative to this component.")]
        [DefaultValue(DropDownAlignment.Default)]
        [Localizable(true)]
        public DropDownAlignment DropDownAlign
        {
            // Stored in SharedGallery; Load and Save give Default special handling.
            get { return SharedGallery.DropDownAlign; }
            set { SharedGallery.DropDownAlign = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the gallery should appear expanded in a RibbonGroup.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.Expanded", "Indicates if the gallery should appear expanded in a RibbonGroup.")]
        [DefaultValue(true)]
        public bool Expanded
        {
            // This is the requested setting; IsExpanded reports what the element actually shows.
            get { return SharedGallery.Expanded; }
            set { SharedGallery.Expanded = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the gallery is expanded.
        /// </summary>
        /// <remarks>
        /// If the gallery is configured to use automatic sizing, the gallery will
        /// only expand if there is sufficient room available.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsExpanded
        {
            // Comes from the visual element, so it can be false while Expanded is true.
            get { return XRibbonGallery.IsExpanded; }
        }

        /// <summary>
        /// Gets or sets the size of the items in a gallery.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.ItemSize", "Gets or sets the size of the items in a gallery.")]
        public Size ItemSize
        {
            // Serialization is controlled by ShouldSerializeItemSize and ResetItemSize rather than
            // a DefaultValue attribute.
            get { return SharedGallery.ItemSize; }
            set { SharedGallery.ItemSize = value; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/ShouldSerializeItemSize/*'/>
        protected bool ShouldSerializeItemSize()
        {
            // Compared against RibbonConst.Gallery_DefaultItemSize, the same constant Load and
            // Save use as their default.
            return ItemSize != RibbonConst.Gallery_DefaultItemSize;
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/ResetItemSize/*'/>
        protected void ResetItemSize()
        {
            // Restores the constant that ShouldSerializeItemSize treats as unchanged.
            ItemSize = RibbonConst.Gallery_DefaultItemSize;
        }

        /// <summary>
        /// Gets or sets the spacing between gallery items.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.ItemSpacing", "Gets or sets the spacing between gallery items.")]
        public Size ItemSpacing
        {
            get { return SharedGallery.ItemSpacing; }
            set { SharedGallery.ItemSpacing = value; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/ShouldSerializeItemSpacing/*'/>
        protected bool ShouldSerializeItemSpacing()
        {
            // Serialized only when it differs from RibbonConst.Gallery_DefaultItemSpacing.
            return ItemSpacing != RibbonConst.Gallery_DefaultItemSpacing;
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/ResetItemSpacing/*'/>
        protected void ResetItemSpacing()
        {
            ItemSpacing = RibbonConst.Gallery_DefaultItemSpacing;
        }

        /// <summary>
        /// Specifies the number of visible items in expanded mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.VisibleItems", "Specifies the number of visible items in expanded mode.")]
        [DefaultValue(3)]
        public int VisibleItems
        {
            // No range check is done here; the value is handed to SharedGallery as given.
            get { return SharedGallery.VisibleItems; }
            set { SharedGallery.VisibleItems = value; }
        }

        /// <summary>
        /// Indicates whether the drop-down can be resized.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGallery.GripHandleVisible", "Indicates whether the drop-down can be resized.")]
        [DefaultValue(true)]
        public bool GripHandleVisible
        {
            get { return SharedGallery.GripHandleVisible; }
            set { SharedGallery.GripHandleVisible = value; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/SelectedIndex/*'/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return SharedGallery.SelectedIndex; }
            set
            {
                // Assigning the current index does nothing; for example, 2 to 2 raises nothing,
                // while 2 to -1 stores -1 and raises the change once.
                if (SharedGallery.SelectedIndex != value)
                {
                    SharedGallery.SelectedIndex = value;
                    RaiseSelectedIndexChanged();
                }
            }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/SelectedItem/*'/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonGalleryItem SelectedItem
        {
            get
            {
                // Reads the element's selected item and maps it back to its RibbonItem; the result
                // is null when nothing is selected or when that item is not a RibbonGalleryItem.
                XRibbonGalleryItem xItem = XRibbonGallery.SelectedItem;
                return (xItem != null) ? ((IRibbonElement)xItem).RibbonItem as RibbonGalleryItem : null;
            }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/SelectedIndexChanged/*'/>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.SelectedIndexChanged", "Occurs when the value of the SelectedIndex property changes.")]
        public event EventHandler SelectedIndexChanged
        {
            // Handlers are kept in SharedGallery; remove tolerates a null SharedGallery, add does
            // not.
            add { SharedGallery.SelectedIndexChanged += value; }
            remove { if (SharedGallery != null) SharedGallery.SelectedIndexChanged -= value; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/OnSelectedIndexChanged/*'/>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            // Handlers are fetched from SharedGallery and invoked with this gallery as sender.
            var eh = SharedGallery.GetSelectedIndexChangedHandler();
            if (eh != null) eh(this, e);
        }

        internal void RaiseSelectedIndexChanged()
        {
            // A disposed gallery raises nothing; otherwise the overridable handler runs first,
            // then the ribbon-level event.
            if (!IsDisposed)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.SelectedIndexChanged);
            }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/HighlightedItemChanged/*'/>
        [C1Category("Behavior")]
        [C1Description("RibbonGallery.HighlightedItemChanged", "Occurs when the mouse moves over a GalleryItem.")]
        public event GalleryEventHandler HighlightedItemChanged
        {
            add { SharedGallery.HighlightedItemChanged += value; }
            remove { if (SharedGallery != null) SharedGallery.HighlightedItemChanged -= value; }
        }

        /// <include file='Doc/RibbonGallery.xml' path='doc/OnHighlightedItemChanged/*'/>
        protected virtual void OnHighlightedItemChanged(GalleryEventArgs e)
        {
            // Handlers come from SharedGallery and receive this gallery as sender.
            var eh = SharedGallery.GetHighlightedItemChangedHandler();
            if (eh != null) eh(this, e);
        }

        internal void RaiseHighlightedItemChanged(RibbonGalleryItem item)
        {
            // Same disposal guard and order as RaiseSelectedIndexChanged; the item is carried in
            // GalleryEventArgs and the ribbon event type is HighlightedIndexChanged.
            if (!IsDisposed)
            {
                OnHighlightedItemChanged(new GalleryEventArgs(item));
                RaiseRibbonEvent(RibbonEventType.HighlightedIndexChanged);
            }
        }

        #endregion

        #region Internal and privates

        internal XRibbonGallery XRibbonGallery
        {
            // Cast of the inherited _xElement; null until CreateElement has run.
            get { return (XRibbonGallery)_xElement; }
        }

        internal SharedGallery SharedGallery
        {
            // Cast of the inherited _sharedItem; null until CreateSharedItem has run.
            get { return (SharedGallery)_sharedItem; }
        }

        /// <summary>
        /// Only the menu list is declared in this class; _items is inherited and cast to the
        /// gallery collection type by Items.
        /// </summary>
        private RibbonItemCollection _menuItems;

        #endregion
    }
}
