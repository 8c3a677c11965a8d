/*
 * Models one ribbon group: a component holding a collection of ribbon items, whose captions,
 * flags, colors, images and event handlers all live in a SharedGroup object rather than in the
 * instance itself. Each instance owns its own XRibbonGroup element and item collection. Clone
 * attaches a new element to the same SharedGroup, so copies share every property and compare
 * equal. Attaching to an owner through IRibbonItem.SetOwner propagates the ribbon control to the
 * group and its items and recomputes visibility. Load and Save map the group to and from a "group"
 * XML element with its items as child elements. Dispose detaches the items and element first, then
 * removes the group from its owning tab.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a group container for items on a <see cref="RibbonTab"/>.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [Designer("C1.Win.C1Ribbon.Design.RibbonGroupDesigner, C1.Win.C1Ribbon")]
    [DefaultEvent("DialogLauncherClick")]
    public class RibbonGroup : Component, IRibbonItem
    {
        /// <summary>
        /// The visual element for this instance only; it is rebuilt by CreateElementAndCollection,
        /// exposed as IRibbonItem.ThisElement, and its ContentArea children are what GetElements
        /// returns.
        /// </summary>
        private XRibbonGroup _xGroup;
        /// <summary>
        /// Holds all property values and event handlers and is shared with every clone; Dispose
        /// sets it to null, after which Equals, GetHashCode, ParentVisible, Tab, Site and the event
        /// remove accessors take their null branches.
        /// </summary>
        private SharedGroup _sharedGroup;
        /// <summary>
        /// Assigned only through SetRibbonControl and only with a non-null value; while it is null
        /// the internal Initializing property is true, which suppresses invalidation and
        /// ribbon-level events.
        /// </summary>
        private IRibbonControl _ribbonControl;
        /// <summary>
        /// Items of this instance; each clone gets its own collection filled with cloned items
        /// rather than sharing this one.
        /// </summary>
        private RibbonItemCollection _items;
        /// <summary>
        /// Set by IRibbonItem.SetOwner together with _ownerCollection; Dispose only removes the
        /// group from its owner when this is a RibbonTab.
        /// </summary>
        private IRibbonItem _owner;
        private RibbonGroupCollection _ownerCollection;
        /// <summary>
        /// Guards Dispose so that removal from the tab and element disposal happen once; also makes
        /// Initializing true.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Makes Detach run its cleanup once; also makes Initializing true so no events are raised
        /// after detaching.
        /// </summary>
        private bool _detached;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup"/> class with an empty text string.
        /// </summary>
        public RibbonGroup() : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup"/> class with the specified text.
        /// </summary>
        /// <param name="text">The text that appears above the group.</param>
        public RibbonGroup(string text)
        {
            // Order matters: the element must exist before SharedGroup is built from it, and Text
            // writes into _sharedGroup, so it can only be set afterwards.
            CreateElementAndCollection();
            _sharedGroup = new SharedGroup(_xGroup);
            Text = text;
        }

        /// <summary>
        /// Unregisters the element from the designer's floatie owners, disposes every item through
        /// the direct path and removes this element from the shared group; repeated calls do
        /// nothing because of _detached.
        /// </summary>
        internal void Detach()
        {
            if (!_detached)
            {
                if (_ribbonControl != null)
                {
                    var crd = _ribbonControl.ClientDesigner;
                    if (crd != null)
                        crd.RemoveFloatieOwner(_xGroup);
                }

                // Items are disposed before the element leaves the shared group, so the shared
                // data still knows this element while its items are torn down.
                _items.ClearAndDisposeItemsDirect();
                _sharedGroup.Remove(_xGroup);
                _detached = true;
            }
        }

        /// <summary>
        /// Releases the resources used by the <see cref="RibbonGroup"/>.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Detach runs only on the disposing path and before base.Dispose; a finalizer call
            // (disposing false) skips both Detach and the managed cleanup below.
            if (disposing)
                Detach();

            base.Dispose(disposing);

            // Because _disposed is set at the end, a second Dispose(true) calls the already
            // idempotent Detach and base.Dispose again but skips removal from the tab and
            // disposing _xGroup a second time.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only a RibbonTab owner is unlinked here; a group owned by anything else
                    // stays in whatever collection holds it.
                    if (_owner is RibbonTab)
                    {
                        RibbonGroupCollection groups = ((RibbonTab)_owner).Groups;
                        if (groups != null && groups.Count > 0)
                            groups.Remove(this);
                    }

                    // Dropping the shared reference makes Equals and GetHashCode fall back to
                    // reference identity and ParentVisible return true from now on.
                    _sharedGroup = null;
                    _xGroup.Dispose();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Used by the constructor and by Clone; after MemberwiseClone it replaces the copied
        /// references so the clone gets its own element and an Items collection bound to the clone.
        /// </summary>
        internal void CreateElementAndCollection()
        {
            _xGroup = new XRibbonGroup(this);
            _items = new RibbonItemCollection(this, ItemListType.Items);
        }

        /// <summary>
        /// Deep-copies items: each source item is cloned, a null clone is skipped, and AddDirect
        /// places the copy into this group's collection.
        /// </summary>
        internal void CopyItemsFrom(RibbonGroup sourceGroup)
        {
            foreach (RibbonItem ri in sourceGroup.Items)
            {
                RibbonItem clone = ri.Clone();
                if (clone != null)
                    _items.AddDirect(clone);
            }
        }

        /// <summary>
        /// Gives a newly created group the localized default caption instead of the empty text set
        /// by the parameterless constructor.
        /// </summary>
        internal void InitializeNew()
        {
            Text = Strings.MiscStrings.Group;
        }

        #region IRibbonItem Members

        /// <summary>
        /// True while the group has no owner or its owner is still initializing; unlike the
        /// internal Initializing property it ignores the ribbon control and the disposed and
        /// detached flags.
        /// </summary>
        bool IRibbonItem.Initializing
        {
            get
            {
                return (_owner == null || _owner.Initializing);
            }
        }

        string IRibbonItem.Name
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// The setter routes through SetRibbonControl, so assigning null is ignored and the current
        /// control is kept.
        /// </summary>
        IRibbonControl IRibbonItem.RibbonControl
        {
            get
            {
                return _ribbonControl;
            }
            set
            {
                SetRibbonControl(value);
            }
        }

        /// <summary>
        /// Effective visibility for the group's items: with no shared group it is true; otherwise
        /// the group must be Visible and the shared group must report an owner whose parent is
        /// visible. Example: Visible true but no visible owner gives false.
        /// </summary>
        bool IRibbonItem.ParentVisible
        {
            get
            {
                return (_sharedGroup == null || (Visible && _sharedGroup.HasOwnerWithVisibleParent));
            }
        }

        /// <summary>
        /// Called when an ancestor's visibility changes; UpdateVisible re-reads ParentVisible and
        /// only acts if the result differs from the stored value.
        /// </summary>
        void IRibbonItem.OnParentVisibleUpdated()
        {
            UpdateVisible();
        }

        IRibbonItem IRibbonItem.Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// The collection argument is cast to RibbonGroupCollection, so a non-null collection of
        /// another type throws InvalidCastException. A null owner clears _owner but keeps the
        /// existing ribbon control, because SetRibbonControl is called only for a non-null owner.
        /// </summary>
        void IRibbonItem.SetOwner(IRibbonItem owner, System.Collections.CollectionBase ownerCollection)
        {
            _owner = owner;
            _ownerCollection = (RibbonGroupCollection)ownerCollection;
            if (owner != null)
            {
                SetRibbonControl(owner.RibbonControl);
            }
            // Visibility is recomputed after the owner changes, since ParentVisible depends on the
            // owners recorded in the shared group.
            UpdateVisible();
        }

        /// <summary>
        /// Identifies this item as a group; the IsValidItem list below does not include this code,
        /// so groups cannot be nested as items.
        /// </summary>
        RibbonItemTypeCode IRibbonItem.TypeCode
        {
            get
            {
                return RibbonItemTypeCode.Group;
            }
        }

        C1.Framework.Element IRibbonItem.ThisElement
        {
            get
            {
                return _xGroup;
            }
        }

        string IRibbonItem.TextLabel
        {
            get
            {
                return Text;
            }
        }

        /// <summary>
        /// Only ItemListType.Items has a collection; any other list type yields null.
        /// </summary>
        RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return _items;
            }
            return null;
        }

        /// <summary>
        /// The list type is ignored: every request gets the children of the element's content area.
        /// </summary>
        C1.Framework.ElementList IRibbonItem.GetElements(ItemListType listType)
        {
            return _xGroup.ContentArea.Children;
        }

        /// <summary>
        /// Types the designer's collection editor offers for new items, nineteen in all;
        /// IsValidItem also accepts ToggleGroup, which this list does not offer.
        /// </summary>
        Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return new[] {
                        typeof(RibbonButton),
                        typeof(RibbonCheckBox),
                        typeof(RibbonColorPicker),
                        typeof(RibbonComboBox),
                        typeof(RibbonDatePicker),
                        typeof(RibbonGallery),
                        typeof(RibbonFontComboBox),
                        typeof(RibbonLabel),
                        typeof(RibbonMenu),
                        typeof(RibbonNumericBox),
                        typeof(RibbonProgressBar),
                        typeof(RibbonSeparator),
                        typeof(RibbonSplitButton),
                        typeof(RibbonTextBox),
                        typeof(RibbonTimePicker),
                        typeof(RibbonToggleButton),
                        typeof(RibbonToolBar),
                        typeof(RibbonTrackBar),
                        typeof(RibbonControlHost)
                    };
            }
            return null;
        }

        /// <summary>
        /// Accepts an item when its type code is one of twenty listed codes and the list is Items;
        /// any other list type or code, including Group, returns false.
        /// </summary>
        bool IRibbonItem.IsValidItem(IRibbonItem item, ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    RibbonItemTypeCode tc = item.TypeCode;
                    if (
                        tc == RibbonItemTypeCode.Button ||
                        tc == RibbonItemTypeCode.CheckBox ||
                        tc == RibbonItemTypeCode.ColorPicker ||
                        tc == RibbonItemTypeCode.ComboBox ||
                        tc == RibbonItemTypeCode.ControlHost ||
                        tc == RibbonItemTypeCode.DatePicker ||
                        tc == RibbonItemTypeCode.Gallery ||
                        tc == RibbonItemTypeCode.FontComboBox ||
                        tc == RibbonItemTypeCode.Label ||
                        tc == RibbonItemTypeCode.Menu ||
                        tc == RibbonItemTypeCode.NumericBox ||
                        tc == RibbonItemTypeCode.ProgressBar ||
                        tc == RibbonItemTypeCode.Separator ||
                        tc == RibbonItemTypeCode.SplitButton ||
                        tc == RibbonItemTypeCode.TextBox ||
                        tc == RibbonItemTypeCode.TimePicker ||
                        tc == RibbonItemTypeCode.ToggleButton ||
                        tc == RibbonItemTypeCode.ToggleGroup ||
                        tc == RibbonItemTypeCode.ToolBar ||
                        tc == RibbonItemTypeCode.TrackBar
                    )
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// The same localized caption is used for every list type.
        /// </summary>
        string IRibbonItem.GetEditorCaption(ItemListType listType)
        {
            return Strings.MiscStrings.GroupItemsCE;
        }

        #endregion IRibbonItem Members

        /// <summary>
        /// Null is ignored; reassigning the current control returns early. When switching controls,
        /// the element is removed from the old designer's floatie owners before the group registers
        /// with the new one, and then the control is pushed down to every item.
        /// </summary>
        private void SetRibbonControl(IRibbonControl ribbonControl)
        {
            if (ribbonControl != null)
            {
                if (_ribbonControl != null)
                {
                    // The early return avoids registering the group twice with the same designer
                    // and re-propagating to items.
                    if (_ribbonControl == ribbonControl)
                        return;

                    var crd = _ribbonControl.ClientDesigner;
                    if (crd != null)
                        crd.RemoveFloatieOwner(_xGroup);
                }

                _ribbonControl = ribbonControl;

                var ird = ribbonControl.ClientDesigner;
                if (ird != null)
                    ird.AddGroupFloatieOwner(this);

                _items.SetRibbonControl(_ribbonControl);
            }
        }

        #region serialization

        /// <summary>
        /// Rebuilds the group from a "group" XML node. Absent attributes fall back to the same
        /// defaults Save omits, so a minimal node yields a visible, enabled group with an empty
        /// caption and no launcher. Existing items are disposed and replaced by the node's child
        /// elements, each followed by an ItemDeserialized event, and GroupDeserialized fires last.
        /// </summary>
        internal void Load(XmlNode node, IRibbonControl rc)
        {
            Visible = XmlUtil.Read(node, "visible", true);
            Enabled = XmlUtil.Read(node, "enabled", true);
            Text = XmlUtil.Read(node, "text", String.Empty);
            // Tag is assigned only when the attribute is non-empty, so a missing tag leaves any
            // current Tag value in place.
            string tagValue = XmlUtil.Read(node, "tag", String.Empty);
            if (tagValue.Length > 0)
                Tag = tagValue;
            GroupKeyTip = XmlUtil.Read(node, "groupKeyTip", String.Empty);
            GroupToolTip = XmlUtil.Read(node, "groupToolTip", String.Empty);
            CanBeAddedToQat = XmlUtil.Read(node, "canBeAddedToQat", true);
            TrimLongCaption = XmlUtil.Read(node, "trimCaption", false);
            HasLauncherButton = XmlUtil.Read(node, "launcher", false);
            LauncherEnabled = XmlUtil.Read(node, "launcherEnabled", true);
            LauncherKeyTip = XmlUtil.Read(node, "launcherKeyTip", String.Empty);
            // "launcherToolTip" is preferred; when it is empty the older "toolTip" attribute is
            // used, which matches the ToolTip property writing to the same storage.
            tagValue = XmlUtil.Read(node, "launcherToolTip", String.Empty);
            if (tagValue.Length == 0)
                tagValue = XmlUtil.Read(node, "toolTip", String.Empty);
            LauncherToolTip = tagValue;

            // An empty font attribute clears the font; otherwise the Font TypeConverter parses it
            // with the invariant culture, the same culture Save uses to write it.
            tagValue = XmlUtil.Read(node, "font", String.Empty);
            if (tagValue.Length == 0)
            {
                Font = null;
            }
            else
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, tagValue);
            }
            // The enum is parsed by name, so the text Save writes with ToString round-trips; an
            // unknown name makes Enum.Parse throw.
            tagValue = XmlUtil.Read(node, "fontPadding", String.Empty);
            if (tagValue.Length > 0)                
                FontPadding = (FontPadding)Enum.Parse(typeof(FontPadding), tagValue);
            else
                FontPadding = FontPadding.Inherit;
            // Each color first tries the 8-digit hex attribute Save writes, then a decimal
            // attribute, and otherwise resets to Transparent. Example: opaque red is ARGB
            // FFFF0000; hex parsing into int gives -65536, and ColorFromArgb turns that back into
            // the same color.
            tagValue = XmlUtil.Read(node, "foreColorDisabled0x", String.Empty);
            if (tagValue.Length > 0)
            {
                ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                tagValue = XmlUtil.Read(node, "foreColorDisabled", String.Empty);
                if (tagValue.Length > 0)
                    ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue));
                else
                    ResetForeColorDisabled();
            }
            tagValue = XmlUtil.Read(node, "foreColorInner0x", String.Empty);
            if (tagValue.Length > 0)
            {
                ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                tagValue = XmlUtil.Read(node, "foreColorInner", String.Empty);
                if (tagValue.Length > 0)
                    ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue));
                else
                    ResetForeColorInner();
            }
            tagValue = XmlUtil.Read(node, "foreColorMenuItem0x", String.Empty);
            if (tagValue.Length > 0)
            {
                ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                tagValue = XmlUtil.Read(node, "foreColorMenuItem", String.Empty);
                if (tagValue.Length > 0)
                    ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue));
                else
                    ResetForeColorMenuItem();
            }
            tagValue = XmlUtil.Read(node, "foreColorOuter0x", String.Empty);
            if (tagValue.Length > 0)
            {
                ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                tagValue = XmlUtil.Read(node, "foreColorOuter", String.Empty);
                if (tagValue.Length > 0)
                    ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue));
                else
                    ResetForeColorOuter();
            }
            tagValue = XmlUtil.Read(node, "foreColorTextBox0x", String.Empty);
            if (tagValue.Length > 0)
            {
                ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                tagValue = XmlUtil.Read(node, "foreColorTextBox", String.Empty);
                if (tagValue.Length > 0)
                    ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(tagValue));
                else
                    ResetForeColorTextBox();
            }

            // QAT placement is restored only while the ribbon is loading XML, and the ribbon here
            // comes from the current control, not from rc.
            C1Ribbon ribbon = Ribbon;
            if (ribbon != null && ribbon.LoadXmlMode)
            {
                // Both indexes default to -1, which means the group is not in that list.
                int xmlQatIndex = XmlUtil.Read(node, "qatIndex", -1);
                int xmlHotIndex = XmlUtil.Read(node, "hotIndex", -1);
                if (xmlQatIndex >= 0)
                {
                    ribbon.Qat.ItemLinks.Add(this);
                    if (xmlHotIndex < 0)
                    {
                        // QatHotIndex packs the QAT index in the low 16 bits and the hot-menu
                        // index above them. Example: qatIndex 2 with no hotIndex stores 2.
                        _sharedGroup.QatHotIndex = xmlQatIndex;
                    }
                    else
                    {
                        ribbon.Qat.HotItemLinks.Add(this);
                        // Example: qatIndex 2 and hotIndex 3 store 2 + (3 << 16) = 196610.
                        _sharedGroup.QatHotIndex = xmlQatIndex + (xmlHotIndex << 16);
                    }
                }
                else if (xmlHotIndex >= 0)
                {
                    ribbon.Qat.HotItemLinks.Add(this);
                    // Example: hotIndex 3 alone stores 3 << 16 = 196608, leaving the low part
                    // zero.
                    _sharedGroup.QatHotIndex = xmlHotIndex << 16;
                }
            }

            // Index and key are always written, while the image is only assigned when the node
            // holds one, so an absent image keeps the current Image.
            SmallImageIndex = XmlUtil.Read(node, "smallImageIndex", -1);
            SmallImageKey = XmlUtil.Read(node, "smallImageKey", String.Empty);
            Image img = XmlUtil.ReadImage(node, "image");
            if (img != null)
                Image = img;

            // Existing items are cleared first, so loading replaces the group's content instead of
            // appending to it.
            _items.ClearAndDisposeItems();
            foreach (XmlNode itemNode in node.ChildNodes)
            {
                // Text, comment and whitespace nodes are skipped; only element children become
                // items.
                if (itemNode.NodeType == XmlNodeType.Element)
                {
                    if (itemNode.Name == "advanced")
                    {
                        // for backwards compatibility
                        if (itemNode.SelectSingleNode("button") != null)
                            HasLauncherButton = true;
                    }
                    else
                    {
                        // Each item is added to the collection before its own Load reads its
                        // attributes and children, and the ItemDeserialized event fires after that
                        // Load.
                        RibbonItem item = RibbonItem.Create(itemNode, rc);
                        _items.Add(item);
                        item.Load(itemNode, rc);
                        rc.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
                    }
                }
            }
            // Raised after all child items have been loaded and their events raised.
            rc.RaiseGroupDeserialized(new GroupDeserializedEventArgs(this));
        }

        /// <summary>
        /// Writes the group as one "group" element. Each XmlUtil.Write call passes the same default
        /// that Load falls back to, and Font, FontPadding and the colors are written only when they
        /// differ from null, Inherit or Transparent. Items follow as child elements in collection
        /// order.
        /// </summary>
        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("group");
            XmlUtil.Write(writer, "id", Name, string.Empty);
            XmlUtil.Write(writer, "text", Text, string.Empty);
            // Only a string Tag is written; other tag objects are not persisted.
            if (Tag is string)
                XmlUtil.Write(writer, "tag", (string)Tag, string.Empty);
            XmlUtil.Write(writer, "groupKeyTip", GroupKeyTip, string.Empty);
            XmlUtil.Write(writer, "groupToolTip", GroupToolTip, string.Empty);

            XmlUtil.Write(writer, "visible", Visible, true);
            XmlUtil.Write(writer, "enabled", Enabled, true);
            XmlUtil.Write(writer, "canBeAddedToQat", CanBeAddedToQat, true);
            XmlUtil.Write(writer, "trimCaption", TrimLongCaption, false);
            XmlUtil.Write(writer, "launcher", HasLauncherButton, false);
            XmlUtil.Write(writer, "launcherEnabled", LauncherEnabled, true);
            XmlUtil.Write(writer, "launcherKeyTip", LauncherKeyTip, string.Empty);
            XmlUtil.Write(writer, "launcherToolTip", LauncherToolTip, string.Empty);

            if (Font != null)
            {
                string str = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", str);
            }
            if (FontPadding != FontPadding.Inherit)
                writer.WriteAttributeString("fontPadding", FontPadding.ToString());

            // Colors go out as 8 hex digits of the ARGB value, which is the "0x" form Load checks
            // first. Example: opaque red is -65536 as ARGB and is written as FFFF0000.
            if (ShouldSerializeForeColorDisabled())
                writer.WriteAttributeString("foreColorDisabled0x", ForeColorDisabled.ToArgb().ToString("X8"));
            if (ShouldSerializeForeColorInner())
                writer.WriteAttributeString("foreColorInner0x", ForeColorInner.ToArgb().ToString("X8"));
            if (ShouldSerializeForeColorMenuItem())
                writer.WriteAttributeString("foreColorMenuItem0x", ForeColorMenuItem.ToArgb().ToString("X8"));
            if (ShouldSerializeForeColorOuter())
                writer.WriteAttributeString("foreColorOuter0x", ForeColorOuter.ToArgb().ToString("X8"));
            if (ShouldSerializeForeColorTextBox())
                writer.WriteAttributeString("foreColorTextBox0x", ForeColorTextBox.ToArgb().ToString("X8"));

            C1Ribbon ribbon = Ribbon;
            if (ribbon != null)
            {
                // IndexOf gives -1 when the group is not in the list, which matches Load's default
                // of -1 for both indexes.
                XmlUtil.Write(writer, "qatIndex", ribbon.Qat.Items.IndexOf(this), -1);
                XmlUtil.Write(writer, "hotIndex", ribbon.Qat.MenuItems.IndexOf(this), -1);
            }
            XmlUtil.Write(writer, "smallImageIndex", SmallImageIndex, -1);
            XmlUtil.Write(writer, "smallImageKey", SmallImageKey, String.Empty);
            XmlUtil.WriteImage(writer, "image", Image);

            foreach (RibbonItem item in _items)
                item.Save(writer);

            writer.WriteEndElement(); // group
        }

        #endregion serialization

        #region Equals, ==, !=, GetHashCode

        /// <summary>
        /// Determines whether the specified object is a <see cref="RibbonGroup"/> sharing the same group data.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the objects are equal; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Equality means sharing the same SharedGroup, so a group and its clones are equal
            // even though they are distinct components; after Dispose the base identity check is
            // used.
            if (_sharedGroup == null)
                return base.Equals(obj);
            RibbonGroup group = obj as RibbonGroup;
            return (object)group != null && ReferenceEquals(_sharedGroup, group._sharedGroup);
        }

        /// <summary>
        /// Determines whether two <see cref="RibbonGroup"/> instances are equal.
        /// </summary>
        public static bool operator ==(RibbonGroup group1, RibbonGroup group2)
        {
            // object.Equals returns true for the same reference or two nulls and false when only
            // one side is null; otherwise it calls the Equals override above.
            return object.Equals(group1, group2);
        }

        /// <summary>
        /// Determines whether two <see cref="RibbonGroup"/> instances are not equal.
        /// </summary>
        public static bool operator !=(RibbonGroup group1, RibbonGroup group2)
        {
            return !object.Equals(group1, group2);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the shared group so that clones, which compare equal, also produce equal hash
            // codes.
            if (_sharedGroup != null)
                return _sharedGroup.GetHashCode();
            else
                return base.GetHashCode();
        }

        #endregion

        #region properties and events

        #region basic properties


        /// <summary>
        /// Gets a value indicating that the instance has been disposed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ISite"/> associated with the <see cref="RibbonGroup"/>.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // When the group is linked to shared data and no propagation is in progress, the
                // site is pushed to every group in SyncGroups. Each of those assignments re-enters
                // this setter, finds InSiteSet true and stores the value through base.Site.
                if (_sharedGroup != null && !_sharedGroup.InSiteSet)
                {
                    _sharedGroup.InSiteSet = true;
                    foreach (XRibbonGroup group in _sharedGroup.SyncGroups)
                    {
                        group.Group.Site = value;
                    }
                    // The flag is reset only after the loop, so the nested assignments cannot
                    // start another broadcast.
                    _sharedGroup.InSiteSet = false;
                }
                else
                    base.Site = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="RibbonGroup"/>.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                // A sited group reports the site's name; otherwise the name stored in the shared
                // group is used.
                if (this.Site == null)
                    return _sharedGroup.Name;
                else
                    return this.Site.Name;
            }
            set
            {
                // The setter always writes the shared name, so while the group is sited the getter
                // keeps returning Site.Name.
                _sharedGroup.Name = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeName()
        {
            // Exactly one of Name and ID is serialized: Name when there is no control or
            // PermanentIDs is off, ID when a control exists and PermanentIDs is on.
            return (_ribbonControl == null || !_ribbonControl.PermanentIDs);
        }

        /// <include file='docs/RibbonGroup.xml' path="doc/ID/*"/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ID
        {
            get
            {
                // ID and Name read and write the same shared value; only ShouldSerialize decides
                // which of them the designer persists.
                return _sharedGroup.Name;
            }
            set
            {
                _sharedGroup.Name = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeID()
        {
            return (_ribbonControl != null && _ribbonControl.PermanentIDs);
        }

        /// <summary>
        /// Gets or sets whether this group should be added to the Quick Access Toolbar.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.CanBeAddedToQat", "Indicates whether the user can add this RibbonGroup to the Quick Access Toolbar at runtime.")]
        [DefaultValue(true)]
        public bool CanBeAddedToQat
        {
            // Values for this and the following properties are kept in the shared group, so
            // setting them on any clone changes all clones.
            get
            {
                return _sharedGroup.CanBeAddedToQat;
            }
            set
            {
                _sharedGroup.CanBeAddedToQat = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this RibbonGroup has a dialog launcher button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.HasLauncherButton", "Gets or sets whether this RibbonGroup has a dialog launcher button.")]
        [DefaultValue(false)]
        public bool HasLauncherButton
        {
            get
            {
                return _sharedGroup.HasLauncherButton;
            }
            set
            {
                _sharedGroup.HasLauncherButton = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the dialog launcher button is enabled for this RibbonGroup.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.LauncherEnabled", "Gets or sets whether the dialog launcher button is enabled for this RibbonGroup.")]
        [DefaultValue(true)]
        public bool LauncherEnabled
        {
            get
            {
                return _sharedGroup.LauncherEnabled;
            }
            set
            {
                _sharedGroup.LauncherEnabled = value;
            }
        }

        /// <summary>
        /// Specifies whether the group caption should be trimmed if it is longer than the
        /// contents of the group.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.TrimLongCaption", "Specifies whether the group caption should be trimmed if it is longer than the contents of the group.")]
        [DefaultValue(false)]
        public bool TrimLongCaption
        {
            get
            {
                return _sharedGroup.TrimLongCaption;
            }
            set
            {
                _sharedGroup.TrimLongCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the text that appears at the bottom of this group.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.Text", "Gets or sets the text that appears at the bottom of this group.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                return _sharedGroup.Text;
            }
            set
            {
                _sharedGroup.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip providing keyboard access to a RibbonGroup.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.GroupKeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonGroup.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string GroupKeyTip
        {
            get
            {
                return _sharedGroup.GroupKeyTip;
            }
            set
            {
                _sharedGroup.GroupKeyTip = value;
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip providing keyboard access to a dialog launcher button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.LauncherKeyTip", "Gets or sets the KeyTip providing keyboard access to a dialog launcher button.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string LauncherKeyTip
        {
            get
            {
                return _sharedGroup.LauncherKeyTip;
            }
            set
            {
                _sharedGroup.LauncherKeyTip = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this item group is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.Enabled", "Gets or sets whether this item group is enabled.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return _sharedGroup.Enabled;
            }
            set
            {
                _sharedGroup.Enabled = value;
                // The control is repainted only when not Initializing, which also guarantees
                // _ribbonControl is non-null before the cast to Control.
                if (!Initializing)
                    ((Control)_ribbonControl).Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether this item group is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.Visible", "Gets or sets whether this item group is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _sharedGroup.VisibleComponent;
            }
            set
            {
                // Repeating the current value is a no-op, so UpdateVisible runs only on a real
                // change.
                if (Visible != value)
                {
                    _sharedGroup.VisibleComponent = value;
                    UpdateVisible();
                }
            }
        }

        /// <summary>
        /// Compares the computed effective visibility with the shared group's stored value; only on
        /// a difference are the items notified and the stored value updated, in that order.
        /// </summary>
        private void UpdateVisible()
        {
            bool visible = ((IRibbonItem)this).ParentVisible;
            if (_sharedGroup.Visible != visible)
            {
                _items.OnParentVisibleUpdated();
                _sharedGroup.UpdateVisible(visible);
            }
        }

        /// <summary>
        /// Specifies the tooltip string for the dialog launcher button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.LauncherToolTip", "Specifies the tooltip string for the dialog launcher button.")]
        [Editor("C1.Win.C1Ribbon.Design.ToolTipEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
        [DefaultValue("")]
        [Localizable(true)]
        public string LauncherToolTip
        {
            get
            {
                return _sharedGroup.LauncherToolTip;
            }
            set
            {
                _sharedGroup.LauncherToolTip = value;
            }
        }

        /// <summary>
        /// Specifies the tooltip string for the collapsed group button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.GroupToolTip", "Specifies the tooltip string for the collapsed group button.")]
        [Editor("C1.Win.C1Ribbon.Design.ToolTipEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
        [DefaultValue("")]
        [Localizable(true)]
        public string GroupToolTip
        {
            get
            {
                return _sharedGroup.GroupToolTip;
            }
            set
            {
                _sharedGroup.GroupToolTip = value;
            }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ToolTip
        {
            // Alias of LauncherToolTip, kept hidden from the designer and not serialized.
            get
            {
                return _sharedGroup.LauncherToolTip;
            }
            set
            {
                _sharedGroup.LauncherToolTip = value;
            }
        }

        /// <summary>
        /// Specifies the font used to display text on the <see cref="RibbonGroup"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.Font", "The Font used by the RibbonGroup.")]
        [DefaultValue((string)null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Localizable(true)]
        public Font Font
        {
            get
            {
                return _sharedGroup.Font;
            }
            set
            {
                // Null means no font of the group's own; Save then writes no font attribute and
                // Load sets null when the attribute is empty.
                _sharedGroup.Font = value;
            }
        }

        /// <summary>
        /// Specifies whether the RibbonGroup should use padding to avoid text clipping.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.FontPadding", "Specifies whether the RibbonGroup should use padding to avoid text clipping.")]
        [DefaultValue(FontPadding.Inherit)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FontPadding FontPadding
        {
            get
            {
                return _sharedGroup.FontPadding;
            }
            set
            {
                _sharedGroup.FontPadding = value;
            }
        }

        /// <summary>
        /// The color used to display disabled text in the RibbonGroup.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.ForeColorDisabled", "The Color used to display disabled text in the RibbonGroup.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorDisabled
        {
            get
            {
                return _sharedGroup.ForeColorDisabled;
            }
            set
            {
                _sharedGroup.ForeColorDisabled = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeForeColorDisabled()
        {
            // Transparent serves as the unset value for this and the other four text colors:
            // ShouldSerialize compares against it, Reset restores it, and Save writes only colors
            // that differ from it.
            return ForeColorDisabled != Color.Transparent;
        }

        /// <exclude/>
        protected void ResetForeColorDisabled()
        {
            ForeColorDisabled = Color.Transparent;
        }

        /// <summary>
        /// The color used to display inner text in the RibbonGroup.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.ForeColorInner", "The Color used to display inner text in the RibbonGroup.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorInner
        {
            get
            {
                return _sharedGroup.ForeColorInner;
            }
            set
            {
                _sharedGroup.ForeColorInner = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeForeColorInner()
        {
            // Same Transparent convention as ForeColorDisabled.
            return ForeColorInner != Color.Transparent;
        }

        /// <exclude/>
        protected void ResetForeColorInner()
        {
            ForeColorInner = Color.Transparent;
        }

        /// <summary>
        /// The color used to display menu item text in the RibbonGroup.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.ForeColorMenuItem", "The Color used to display menu item text in the RibbonGroup.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorMenuItem
        {
            get
            {
                return _sharedGroup.ForeColorMenuItem;
            }
            set
            {
                _sharedGroup.ForeColorMenuItem = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeForeColorMenuItem()
        {
            // Same Transparent convention as ForeColorDisabled.
            return ForeColorMenuItem != Color.Transparent;
        }

        /// <exclude/>
        protected void ResetForeColorMenuItem()
        {
            ForeColorMenuItem = Color.Transparent;
        }

        /// <summary>
        /// The color used to display outer text in the RibbonGroup.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.ForeColorOuter", "The Color used to display outer text in the RibbonGroup.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorOuter
        {
            get
            {
                return _sharedGroup.ForeColorOuter;
            }
            set
            {
                _sharedGroup.ForeColorOuter = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeForeColorOuter()
        {
            // Same Transparent convention as ForeColorDisabled.
            return ForeColorOuter != Color.Transparent;
        }

        /// <exclude/>
        protected void ResetForeColorOuter()
        {
            ForeColorOuter = Color.Transparent;
        }

        /// <summary>
        /// The color used to display editable text in the RibbonGroup.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.ForeColorTextBox", "The Color used to display editable text in the RibbonGroup.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorTextBox
        {
            get
            {
                return _sharedGroup.ForeColorTextBox;
            }
            set
            {
                _sharedGroup.ForeColorTextBox = value;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeForeColorTextBox()
        {
            // Same Transparent convention as ForeColorDisabled.
            return ForeColorTextBox != Color.Transparent;
        }

        /// <exclude/>
        protected void ResetForeColorTextBox()
        {
            ForeColorTextBox = Color.Transparent;
        }

        /// <summary>
        /// User-defined data associated with the <see cref="RibbonGroup"/>.
        /// </summary>
        [C1Category("Data")]
        [C1Description("RibbonGroup.Tag", "User-defined data associated with the RibbonGroup.")]
        [DefaultValue((string)null)]
        [TypeConverter(typeof(StringConverter))]
        public object Tag
        {
            // The StringConverter lets the designer edit the tag as text; only string values are
            // written by Save.
            get
            {
                return _sharedGroup.Tag;
            }
            set
            {
                _sharedGroup.Tag = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1Ribbon"/> that owns this <see cref="RibbonGroup"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1Ribbon Ribbon
        {
            get
            {
                // A direct cast: null when there is no control, and an InvalidCastException if the
                // control is not a C1Ribbon.
                return (C1Ribbon)_ribbonControl;
            }
        }

        /// <summary>
        /// Gets the <see cref="RibbonTab"/> that owns this <see cref="RibbonGroup"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonTab Tab
        {
            get
            {
                // Searches every group that shares this data for one owned by a tab, so a copy
                // owned elsewhere still reports the tab that holds one of its siblings.
                if (_sharedGroup != null)
                {
                    foreach (XRibbonGroup xg in _sharedGroup.SyncGroups)
                    {
                        IRibbonItem owner = ((IRibbonItem)xg.Group).Owner;
                        if (owner is RibbonTab)
                            return (RibbonTab)owner;
                    }
                }
                // Reached after Dispose or when no synced group has a tab owner; it checks only
                // this instance's owner.
                return TabDirect;
            }
        }

        /// <summary>
        /// Unlike Tab, looks only at this instance's own owner.
        /// </summary>
        internal RibbonTab TabDirect
        {
            get
            {
                return _owner as RibbonTab;
            }
        }

        /// <summary>
        /// Gets the <see cref="RibbonGroupCollection"/> that owns this <see cref="RibbonGroup"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonGroupCollection OwnerCollection
        {
            get
            {
                return _ownerCollection;
            }
        }

        /// <summary>
        /// Gets the collection of Ribbon items in this group.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonGroup.Items", "Gets the collection of Ribbon items in this group.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeItems()
        {
            // The collection is serialized only when it holds at least one item.
            return (_items.Count > 0);
        }

        /// <summary>
        /// Gets or sets the small image (16 x 16) for the collapsed group.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.Image", "Gets or sets the small image (16 x 16) used when the group is collapsed.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor("C1.Win.C1Ribbon.Design.SmallImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
        public Image Image
        {
            get
            {
                return _sharedGroup.Image;
            }
            set
            {
                // Every assigned image is passed through the small-image conversion before it is
                // stored.
                _sharedGroup.Image = ImageUtil.ConvertToSmallImage(value);
            }
        }

        /// <summary>
        /// Gets the <see cref="ImageList"/> to use for small images.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Forms.ImageList SmallImageList
        {
            get
            {
                // Without a ribbon control there is no image list to resolve SmallImageIndex or
                // SmallImageKey against.
                if (_ribbonControl == null)
                    return null;

                return _ribbonControl.SmallImageList;
            }
        }

        /// <summary>
        /// Gets or sets the index of the image displayed on this item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.SmallImageIndex", "The index of the image in the SmallImageList.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("SmallImageList")]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [DefaultValue(-1)]
        [Localizable(true)]
        public int SmallImageIndex
        {
            get
            {
                return _sharedGroup.SmallImageIndex;
            }
            set
            {
                _sharedGroup.SmallImageIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the image key of the small image displayed on this RibbonGroup.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGroup.SmallImageKey", "The image key in the SmallImageList.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("SmallImageList")]
        [TypeConverter(typeof(ImageKeyConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [DefaultValue("")]
        [Localizable(true)]
        public string SmallImageKey
        {
            get
            {
                return _sharedGroup.SmallImageKey;
            }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                _sharedGroup.SmallImageKey = (value != null) ? value : string.Empty;
            }
        }

        #endregion basic properties

        #region events

        /// <summary>
        /// Occurs when the user clicks the dialog launcher button.
        /// </summary>
        [C1Category("Action")]
        [C1Description("RibbonGroup.DialogLauncherClick", "Occurs when the user clicks the dialog launcher button.")]
        public event EventHandler DialogLauncherClick
        {
            // Handlers live in the shared group, so one attached through any clone is invoked for
            // every clone; removing is skipped after Dispose has cleared the shared reference.
            add { _sharedGroup.DialogLauncherClick += value; }
            remove { if (_sharedGroup != null) _sharedGroup.DialogLauncherClick -= value; }
        }
        /// <summary>
        /// Raises the <see cref="DialogLauncherClick"/> event.
        /// </summary>
        protected virtual void OnDialogLauncherClick(EventArgs e)
        {
            // The handler list comes from the shared group, but this instance is passed as sender,
            // so handlers see the copy that raised the event.
            EventHandler eventMulticaster = _sharedGroup.GetDialogLauncherClickHandler();
            if (eventMulticaster != null)
                eventMulticaster(this, e);
        }
        /// <summary>
        /// Does nothing after Dispose. Mouse capture is released before any handler runs, and the
        /// group-level event is raised before the ribbon-wide one.
        /// </summary>
        internal void RaiseDialogLauncherClick()
        {
            if (!IsDisposed)
            {
                C1.Util.Win.Win32.ReleaseCapture();
                OnDialogLauncherClick(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.DialogLauncherClick);
            }
        }

        /// <summary>
        /// Occurs when the mouse enters the Ribbon group.
        /// </summary>
        [C1Category("Mouse")]
        [C1Description("RibbonGroup.MouseEnter", "Occurs when the mouse enters the Ribbon group.")]
        public event EventHandler MouseEnter
        {
            // Stored in the shared group like DialogLauncherClick, with the same null check on
            // removal.
            add { _sharedGroup.MouseEnter += value; }
            remove { if (_sharedGroup != null) _sharedGroup.MouseEnter -= value; }
        }
        /// <summary>
        /// Raises the <see cref="MouseEnter"/> event.
        /// </summary>
        protected virtual void OnMouseEnter(EventArgs e)
        {
            // Same pattern as OnDialogLauncherClick: shared handlers, this instance as sender.
            EventHandler eventMulticaster = _sharedGroup.GetMouseEnterHandler();
            if (eventMulticaster != null)
                eventMulticaster(this, e);
        }
        /// <summary>
        /// Skipped once disposed; the group's own event comes before the ribbon-wide MouseEnter
        /// event.
        /// </summary>
        internal void RaiseMouseEnter()
        {
            if (!IsDisposed)
            {
                OnMouseEnter(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.MouseEnter);
            }
        }

        /// <summary>
        /// Occurs when the mouse leaves the Ribbon group.
        /// </summary>
        [C1Category("Mouse")]
        [C1Description("RibbonGroup.MouseLeave", "Occurs when the mouse leaves the Ribbon group.")]
        public event EventHandler MouseLeave
        {
            // Stored in the shared group like DialogLauncherClick, with the same null check on
            // removal.
            add { _sharedGroup.MouseLeave += value; }
            remove { if (_sharedGroup != null) _sharedGroup.MouseLeave -= value; }
        }
        /// <summary>
        /// Raises the <see cref="MouseLeave"/> event.
        /// </summary>
        protected virtual void OnMouseLeave(EventArgs e)
        {
            // Same pattern as OnDialogLauncherClick: shared handlers, this instance as sender.
            EventHandler eventMulticaster = _sharedGroup.GetMouseLeaveHandler();
            if (eventMulticaster != null)
                eventMulticaster(this, e);
        }
        /// <summary>
        /// Skipped once disposed; the group's own event comes before the ribbon-wide MouseLeave
        /// event.
        /// </summary>
        internal void RaiseMouseLeave()
        {
            if (!IsDisposed)
            {
                OnMouseLeave(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.MouseLeave);
            }
        }

        #endregion events

        #endregion properties and events

        internal XRibbonGroup XRibbonGroup
        {
            get
            {
                return _xGroup;
            }
        }

        internal SharedGroup SharedGroup
        {
            get
            {
                return _sharedGroup;
            }
        }

        /// <summary>
        /// True without a control, while the control initializes, or after Detach or Dispose;
        /// Enabled and RaiseRibbonEvent check it before touching the control.
        /// </summary>
        internal bool Initializing
        {
            get
            {
                return (_ribbonControl == null || _ribbonControl.Initializing || _detached || _disposed);
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, including _sharedGroup, so the clone starts sharing
        /// the source's data. Owner, control and disposed state are reset, and
        /// CreateElementAndCollection replaces the copied element and item collection. Fields not
        /// reset here, such as _ownerCollection, keep the source's values until SetOwner changes
        /// them.
        /// </summary>
        internal RibbonGroup Clone()
        {
            RibbonGroup clone = (RibbonGroup)MemberwiseClone();

            clone._owner = null;
            clone._ribbonControl = null;
            clone._disposed = false;

            clone.CreateElementAndCollection();
            // Appending the clone's element links it to the shared data; Tab, the Site broadcast
            // and equality all depend on this.
            _sharedGroup.Append(clone._xGroup);
            // Items are cloned one by one, so the two groups share properties but not item
            // instances.
            clone.CopyItemsFrom(this);

            if (Site != null)
            {
                // With InSiteSet true, the clone's Site setter takes its else branch and sets only
                // the clone's own site, without broadcasting to the other groups.
                _sharedGroup.InSiteSet = true;
                clone.Site = Site;
                _sharedGroup.InSiteSet = false;
            }
            return clone;
        }

        /// <summary>
        /// Ribbon-wide notification is skipped while Initializing, which also covers a missing
        /// control, a detached group and a disposed one.
        /// </summary>
        private void RaiseRibbonEvent(RibbonEventType eventType)
        {
            if (!Initializing)
                _ribbonControl.RaiseRibbonEvent(this, eventType);
        }

        /// <summary>
        /// Explicit implementation that exposes the component's container through the IRibbonItem
        /// interface.
        /// </summary>
        IContainer IRibbonItem.Container
        {
            get
            {
                return this.Container;
            }
        }
    }
}
