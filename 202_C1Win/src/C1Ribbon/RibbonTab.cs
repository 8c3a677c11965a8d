/*
 * Wraps a visual tab element and a collection of groups in a designer-aware component that sits on
 * a ribbon or inside a contextual tab group. Most public properties forward straight to the
 * XRibbonTab element, so the tab's state lives on that element rather than in fields here.
 * Attaching to an owner passes the owner's ribbon control down to the groups and registers the tab
 * with the ribbon's client designer. Visibility changes are combined with the owner chain, pushed
 * to the groups, and may move the ribbon's selection to another tab. Load and Save persist the tab
 * and its groups as a "tab" XML element, and the Raise methods call the tab's own handlers and
 * then forward the event to the ribbon unless the tab is initializing or disposed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

using C1.Util;
using C1.Util.Win;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a tab on a <see cref="C1.Win.C1Ribbon.C1Ribbon"/>.
    /// </summary>
    [DesignTimeVisible(false)]
    [System.ComponentModel.ToolboxItem(false)]
    [Designer("C1.Win.C1Ribbon.Design.RibbonTabDesigner, C1.Win.C1Ribbon")]
    public class RibbonTab : Component, IRibbonItem
    {
        /// <summary>
        /// The visual element behind the tab; text, colors, images, enabled and visible flags are
        /// all stored on it, and the public properties read and write it directly.
        /// </summary>
        private XRibbonTab _xTab;
        /// <summary>
        /// Groups shown on this tab; created once in the constructor and cleared, with their groups
        /// disposed, by Detach and at the start of Load.
        /// </summary>
        private RibbonGroupCollection _groups;
        /// <summary>
        /// Ribbon control this tab is attached to, or null while unattached; a null value makes
        /// Initializing true, which suppresses events, invalidation and selection changes.
        /// </summary>
        private IRibbonControl _ribbonControl;
        /// <summary>
        /// Parent item set through SetOwner; Dispose recognizes a C1Ribbon or a
        /// RibbonContextualTabGroup here when removing the tab from its parent's Tabs.
        /// </summary>
        private IRibbonItem _owner;
        private RibbonTabCollection _ownerCollection;
        private object _tag;
        /// <summary>
        /// Set at the end of the first Dispose call, so a second call skips the removal and element
        /// disposal; it also makes Initializing true for good.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Guards Detach so the groups are cleared and the designer registration is dropped only
        /// once, however many times Detach is called.
        /// </summary>
        private bool _detached;
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonTab"/> class.
        /// </summary>
        public RibbonTab()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Name used when the component has no Site; once sited, Name returns the Site's name
        /// instead and this field stays reachable through ID.
        /// </summary>
        private string _name = string.Empty;
         /// <summary>
        /// Initializes a new instance of the <see cref="RibbonTab"/> class.
        /// </summary>
        /// <param name="text">The text on the tab.</param>
        public RibbonTab(string text)
        {
            // The element must exist before Text is assigned below, because the Text setter writes
            // to it.
            _xTab = new XRibbonTab(this);
            // The collection receives this tab as its owner when it is created.
            _groups = new RibbonGroupCollection(this);
            Text = text;
        }

        #endregion
        #region public methods

        /// <summary>
        /// Tears down the tab's contents without disposing the tab itself: the element is removed
        /// as a floatie owner from the ribbon's client designer, then every group is cleared and
        /// disposed. The _detached flag makes repeated calls do nothing.
        /// </summary>
        internal void Detach()
        {
            if (!_detached)
            {
                if (_ribbonControl != null)
                {
                    // The designer is only present in some hosting situations, so a null designer
                    // simply skips the unregistration.
                    IRibbonClientDesigner designer = _ribbonControl.ClientDesigner;
                    if (designer != null)
                    {
                        designer.RemoveFloatieOwner(_xTab);
                    }
                }
                _groups.ClearAndDisposeGroups();
                _detached = true;
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Release the unmanaged resources used by the RibbonTab and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path detaches; a call with disposing false leaves the groups and
            // the designer registration untouched.
            if (disposing)
            {
                Detach();
            }
            // The Component base runs before the tab is removed from its parent collection below.
            base.Dispose(disposing);
            // Removal from the parent and element disposal happen only on the first managed
            // Dispose, while _disposed is set on the first call whatever disposing was.
            if (!_disposed)
            {
                if (disposing)
                {
                    RibbonTabCollection tabCollection = null;
                    // Only these two owner kinds are recognized; any other owner, or none, leaves
                    // tabCollection null and the tab stays in whatever collection holds it. The
                    // Count check skips Remove on an empty collection.
                    if (_owner is C1Ribbon) tabCollection = ((C1Ribbon)_owner).Tabs;
                    else if (_owner is RibbonContextualTabGroup) tabCollection = ((RibbonContextualTabGroup)_owner).Tabs;
                    if (tabCollection != null && tabCollection.Count > 0) tabCollection.Remove(this);

                    // The element is disposed after the tab has been removed from its parent's
                    // collection.
                    _xTab.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Gives a newly created tab the localized default tab caption instead of the empty text
        /// set by the constructor.
        /// </summary>
        internal void InitializeNew()
        {
            Text = Strings.MiscStrings.Tab;
        }

        #endregion

        #region IRibbonItem

        /// <summary>
        /// These explicit members expose the tab's state to shared ribbon code through IRibbonItem
        /// without widening the public surface.
        /// </summary>
        bool IRibbonItem.Initializing
        {
            get
            {
                return Initializing;
            }
        }

        string IRibbonItem.Name
        {
            get
            {
                return Name;
            }
        }

        IRibbonControl IRibbonItem.RibbonControl
        {
            get
            {
                return _ribbonControl;
            }
            set
            {
                // Routed through SetRibbonControl, so assigning null through the interface is
                // ignored and does not detach the tab.
                SetRibbonControl(value);
            }
        }

        /// <summary>
        /// Effective visibility: the tab's own Visible flag combined with every ancestor's.
        /// Example: a visible tab whose contextual group reports ParentVisible false yields false;
        /// a visible tab with no owner yields true; a hidden tab yields false without consulting
        /// the owner.
        /// </summary>
        bool IRibbonItem.ParentVisible
        {
            get
            {
                if (!Visible) return false;
                return _owner == null || _owner.ParentVisible;
            }
        }

        /// <summary>
        /// Called when an ancestor's visibility changes; recomputes and applies this tab's
        /// effective visibility.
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
        /// Attaches the tab to, or detaches it from, a parent. ownerCollection must be a
        /// RibbonTabCollection or null, otherwise the cast throws InvalidCastException.
        /// </summary>
        void IRibbonItem.SetOwner(IRibbonItem owner, CollectionBase ownerCollection)
        {
            _owner = owner;
            _ownerCollection = (RibbonTabCollection)ownerCollection;
            if (owner != null)
            {
                // Adopts the owner's ribbon control; if the owner has none yet, SetRibbonControl
                // ignores the null and the previous control stays attached.
                SetRibbonControl(owner.RibbonControl);
            }
            else
            {
                // Leaving a parent drops the designer registration and the ribbon reference, which
                // makes Initializing true for this tab from now on.
                if (_ribbonControl != null)
                {
                    IRibbonClientDesigner designer = _ribbonControl.ClientDesigner;
                    if (designer != null)
                    {
                        designer.RemoveFloatieOwner(_xTab);
                    }
                    _ribbonControl = null;
                }
            }
            // Re-evaluated in both branches because ParentVisible depends on the new owner.
            UpdateVisible();
        }

        RibbonItemTypeCode IRibbonItem.TypeCode
        {
            get
            {
                return RibbonItemTypeCode.Tab;
            }
        }

        Element IRibbonItem.ThisElement
        {
            get
            {
                return _xTab;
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
        /// Tabs expose no item lists through this interface: the list-related members return null
        /// or false for every listType, and groups are reached through Groups instead.
        /// </summary>
        RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
        {
            return null;
        }

        ElementList IRibbonItem.GetElements(ItemListType listType)
        {
            return null;
        }

        Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
        {
            return null;
        }

        bool IRibbonItem.IsValidItem(IRibbonItem item, ItemListType listType)
        {
            return false;
        }

        string IRibbonItem.GetEditorCaption(ItemListType listType)
        {
            return null;
        }

        #endregion

        #region internal

        /// <summary>
        /// Connects the tab and its groups to a ribbon control. A null argument is ignored, and
        /// passing the control already attached returns at once without touching the designer or
        /// the groups. Otherwise the element is unregistered from the old control's designer, the
        /// tab is registered with the new control's designer, and the control is pushed down to
        /// every group.
        /// </summary>
        internal void SetRibbonControl(IRibbonControl ribbonControl)
        {
            if (ribbonControl != null)
            {
                if (_ribbonControl != null)
                {
                    if (_ribbonControl == ribbonControl) return;
                    IRibbonClientDesigner designer = _ribbonControl.ClientDesigner;
                    if (designer != null)
                    {
                        designer.RemoveFloatieOwner(_xTab);
                    }
                }
                _ribbonControl = ribbonControl;
                IRibbonClientDesigner designer2 = ribbonControl.ClientDesigner;
                if (designer2 != null)
                {
                    designer2.AddTabFloatieOwner(this);
                }
                _groups.SetRibbonControl(_ribbonControl);
            }
        }

        #endregion
        #region serialization

        /// <summary>
        /// Restores the tab from a "tab" XML node and rebuilds its groups, using rc for the groups'
        /// own loading and for the deserialized notification. Each attribute falls back to the same
        /// default that Save compares against, so a missing attribute resets the property rather
        /// than keeping its current value; Tag and Image are the exceptions.
        /// </summary>
        internal void Load(XmlNode node, IRibbonControl rc)
        {
            Text = XmlUtil.Read(node, "text", string.Empty);

            string s = XmlUtil.Read(node, "tag", string.Empty);
            // An empty or missing tag leaves the current Tag unchanged rather than clearing it.
            if (s.Length > 0) Tag = s;

            KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);

            s = XmlUtil.Read(node, "color", string.Empty);
            // Enum.Parse throws ArgumentException for a name not defined in RibbonTabColor, which
            // aborts the whole load.
            if (s.Length > 0) Color = (RibbonTabColor)Enum.Parse(typeof(RibbonTabColor), s);
            else Color = RibbonTabColor.Default;

            Visible = XmlUtil.Read(node, "visible", true);
            Clickable = XmlUtil.Read(node, "clickable", true);
            Enabled = XmlUtil.Read(node, "enabled", true);
            ToolTip = XmlUtil.Read(node, "toolTip", string.Empty);

            // The font string is converted with the invariant culture, matching Save, so a file
            // written under one culture loads the same under another.
            s = XmlUtil.Read(node, "font", string.Empty);
            if (s.Length == 0)
            {
                Font = null;
            }
            else
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            }

            s = XmlUtil.Read(node, "fontPadding", string.Empty);
            if (s.Length > 0) FontPadding = (FontPadding)Enum.Parse(typeof(FontPadding), s);
            else FontPadding = FontPadding.Inherit;

            // The hexadecimal attribute takes precedence, the decimal one is a fallback, and
            // neither present resets to Transparent. Example: "FF0000FF" parses with
            // AllowHexSpecifier to -16776961, the signed ARGB value of opaque blue, which Save
            // writes back as "FF0000FF".
            s = XmlUtil.Read(node, "foreColorDisabled0x", string.Empty);
            if (s.Length > 0)
            {
                ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                s = XmlUtil.Read(node, "foreColorDisabled", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                }
                else
                {
                    ResetForeColorDisabled();
                }
            }
            // Same hex, then decimal, then reset lookup as for ForeColorDisabled.
            s = XmlUtil.Read(node, "foreColorInner0x", string.Empty);
            if (s.Length > 0)
            {
                ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                s = XmlUtil.Read(node, "foreColorInner", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                }
                else
                {
                    ResetForeColorInner();
                }
            }
            s = XmlUtil.Read(node, "foreColorMenuItem0x", string.Empty);
            if (s.Length > 0)
            {
                ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                s = XmlUtil.Read(node, "foreColorMenuItem", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                }
                else
                {
                    ResetForeColorMenuItem();
                }
            }
            s = XmlUtil.Read(node, "foreColorOuter0x", string.Empty);
            if (s.Length > 0)
            {
                ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                s = XmlUtil.Read(node, "foreColorOuter", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                }
                else
                {
                    ResetForeColorOuter();
                }
            }
            // Last of the five colors, following the same hex, then decimal, then reset order.
            s = XmlUtil.Read(node, "foreColorTextBox0x", string.Empty);
            if (s.Length > 0)
            {
                ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            else
            {
                s = XmlUtil.Read(node, "foreColorTextBox", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                }
                else
                {
                    ResetForeColorTextBox();
                }
            }

            // -1 is the default and means no index in the small image list.
            SmallImageIndex = XmlUtil.Read(node, "smallImageIndex", -1);
            SmallImageKey = XmlUtil.Read(node, "smallImageKey", string.Empty);

            // An absent image keeps whatever Image the tab already has.
            Image image = XmlUtil.ReadImage(node, "image");
            if (image != null) Image = image;

            // Existing groups are disposed first, so loading replaces the tab's contents instead
            // of appending to them.
            _groups.ClearAndDisposeGroups();
            foreach (XmlNode item in node.SelectNodes("group"))
            {
                RibbonGroup group = new RibbonGroup();
                // The group's "id" becomes its Name before it joins the collection.
                group.Name = XmlUtil.Read(item, "id", string.Empty);
                // The group is added before its own Load runs, so it is already in this tab's
                // collection while its content is read.
                _groups.Add(group);
                group.Load(item, rc);
            }
            // Raised only after all groups are loaded, so handlers see the complete tab.
            rc.RaiseTabDeserialized(new TabDeserializedEventArgs(this));
        }

        /// <summary>
        /// Writes the tab as one "tab" element with attributes followed by one child element per
        /// group, in collection order. The defaults passed to XmlUtil.Write are the same ones Load
        /// falls back to.
        /// </summary>
        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("tab");
            // Uses Name, so a sited tab writes its Site name as the id.
            XmlUtil.Write(writer, "id", Name, string.Empty);
            XmlUtil.Write(writer, "text", Text, string.Empty);

            // Only string tags are written; a Tag holding any other object is not persisted.
            if (Tag is string)
                XmlUtil.Write(writer, "tag", (string)Tag, string.Empty);

            XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
            // Default color is omitted, which Load reads back as Default.
            if (Color != RibbonTabColor.Default)
                writer.WriteAttributeString("color", Color.ToString());

            XmlUtil.Write(writer, "visible", Visible, true);
            XmlUtil.Write(writer, "clickable", Clickable, true);
            XmlUtil.Write(writer, "enabled", Enabled, true);
            XmlUtil.Write(writer, "toolTip", ToolTip, string.Empty);

            if (Font != null)
            {
                TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font));
                string s = tc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", s);
            }
            if (FontPadding != FontPadding.Inherit)
                writer.WriteAttributeString("fontPadding", FontPadding.ToString());

            // Colors are written only in eight-digit hexadecimal form, and a Transparent color
            // (the unset state) is skipped so Load resets it.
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

            XmlUtil.Write(writer, "smallImageIndex", SmallImageIndex, -1);
            XmlUtil.Write(writer, "smallImageKey", SmallImageKey, string.Empty);
            XmlUtil.WriteImage(writer, "image", Image);

            // Each group writes its own child element inside this one before the tab element is
            // closed.
            foreach (RibbonGroup item in _groups)
            {
                item.Save(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
        #region public properties

        /// <summary>
        /// Gets the parent of the tab.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.ComponentModel.Component Owner
        {
            // Null when the owner is not a Component.
            get { return _owner as System.ComponentModel.Component; }
        }

        /// <summary>
        /// Gets a value indicating whether the tab has been disposed,
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Gets or sets the name that is used to reference this <see cref="RibbonTab"/> in code.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                // A sited component reports the designer-assigned Site name; assignments while
                // sited only change _name and stay hidden until the Site is removed.
                return (Site == null) ? _name : Site.Name;
            }
            set
            {
                // null is stored as an empty string, so Name never returns null while unsited.
                _name = (value != null) ? value : string.Empty;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.Name"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeName()
        {
            // Complement of ShouldSerializeID, so exactly one of Name or ID is serialized: Name
            // when the tab is unattached or the ribbon does not use PermanentIDs.
            return _ribbonControl == null || !_ribbonControl.PermanentIDs;
        }

        /// <summary>
        /// Gets or sets the name that is used to reference this tab in code.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ID
        {
            // Reads the field directly, ignoring any Site name, while the setter goes through
            // Name.
            get { return _name; }
            set { Name = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.ID"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeID()
        {
            // True only when attached to a ribbon whose PermanentIDs is set.
            return _ribbonControl != null && _ribbonControl.PermanentIDs;
        }

        /// <summary>
        /// Gets or sets the text for this tab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.Text", "Gets or sets the text for this tab.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get { return _xTab.Text; }
            set { _xTab.Text = value; }
        }

        /// <summary>
        /// Gets or sets the KeyTip providing keyboard access to a ribbon tab.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.KeyTip", "Gets or sets the KeyTip providing keyboard access to a ribbon tab.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string KeyTip
        {
            get { return _xTab.KeyTip; }
            set { _xTab.KeyTip = value; }
        }

        /// <summary>
        /// The color of the ribbon tab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.Color", "The color of the ribbon tab.")]
        [DefaultValue(RibbonTabColor.Default)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RibbonTabColor Color
        {
            get { return _xTab.TabColor; }
            set
            {
                _xTab.TabColor = value;
            }
        }

        /// <summary>
        /// The Font used by the RibbonTab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.Font", "The Font used by the RibbonTab.")]
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Localizable(true)]
        public Font Font
        {
            get { return _xTab.Font; }
            set { _xTab.Font = value; }
        }

        /// <summary>
        /// Specifies whether the RibbonTab should use padding to avoid text clipping.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.FontPadding", "Specifies whether the RibbonTab should use padding to avoid text clipping.")]
        [DefaultValue(FontPadding.Inherit)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FontPadding FontPadding
        {
            get { return _xTab.FontPadding; }
            set { _xTab.FontPadding = value; }
        }

        /// <summary>
        /// The Color used to display disabled text in the RibbonTab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.ForeColorDisabled", "The Color used to display disabled text in the RibbonTab.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorDisabled
        {
            get { return _xTab.ForeColorDisabled; }
            set { _xTab.ForeColorDisabled = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.ForeColorDisabled"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeForeColorDisabled()
        {
            // Transparent stands for "not set", so only an explicit color is serialized; the
            // matching Reset method restores Transparent, and the four other colors follow the
            // same rule.
            return ForeColorDisabled != System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Resets ForeColorDisabled to its default value.
        /// </summary>
        protected void ResetForeColorDisabled()
        {
            ForeColorDisabled = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// The Color used to display inner text in the RibbonTab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.ForeColorInner", "The Color used to display inner text in the RibbonTab.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorInner
        {
            get { return _xTab.ForeColorInner; }
            set { _xTab.ForeColorInner = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.ForeColorInner"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeForeColorInner()
        {
            return ForeColorInner != System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Resets ForeColorInner to its default value.
        /// </summary>
        protected void ResetForeColorInner()
        {
            ForeColorInner = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// The Color used to display menu item text in the RibbonTab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.ForeColorMenuItem", "The Color used to display menu item text in the RibbonTab.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorMenuItem
        {
            get { return _xTab.ForeColorMenuItem; }
            set { _xTab.ForeColorMenuItem = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.ForeColorMenuItem"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeForeColorMenuItem()
        {
            return ForeColorMenuItem != System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Resets ForeColorMenuItem to its default value.
        /// </summary>
        protected void ResetForeColorMenuItem()
        {
            ForeColorMenuItem = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// The Color used to display outer text in the RibbonTab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.ForeColorOuter", "The Color used to display outer text in the RibbonTab.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorOuter
        {
            get { return _xTab.ForeColorOuter; }
            set { _xTab.ForeColorOuter = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.ForeColorOuter"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeForeColorOuter()
        {
            return ForeColorOuter != System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Resets ForeColorOuter to its default value.
        /// </summary>
        protected void ResetForeColorOuter()
        {
            ForeColorOuter = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// The Color used to display editable text in the RibbonTab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.ForeColorTextBox", "The Color used to display editable text in the RibbonTab.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorTextBox
        {
            get { return _xTab.ForeColorTextBox; }
            set { _xTab.ForeColorTextBox = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.ForeColorTextBox"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeForeColorTextBox()
        {
            return ForeColorTextBox != System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Resets ForeColorTextBox to its default value.
        /// </summary>
        protected void ResetForeColorTextBox()
        {
            ForeColorTextBox = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// User-defined data associated with the RibbonTab.
        /// </summary>
        [C1Category("Data")]
        [C1Description("RibbonTab.Tag", "User-defined data associated with the RibbonTab.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// The small image (16 x 16) that appears on the tab.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.Image", "The small image (16 x 16) that appears on the tab.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor("C1.Win.C1Ribbon.Design.SmallImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
        public Image Image
        {
            get { return _xTab.SmallImage; }
            set { _xTab.SmallImage = value; }
        }

        /// <summary>
        /// Gets the source of the SmallImage.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Forms.ImageList SmallImageList
        {
            get
            {
                // Null while the tab is not attached, leaving SmallImageIndex and SmallImageKey
                // with no list to resolve against.
                if (_ribbonControl == null) return null;
                return _ribbonControl.SmallImageList;
            }
        }

        /// <summary>
        /// The index of the image in the SmallImageList.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.SmallImageIndex", "The index of the image in the SmallImageList.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("SmallImageList")]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [DefaultValue(-1)]
        [Localizable(true)]
        public int SmallImageIndex
        {
            get { return _xTab.SmallImageIndex; }
            set { _xTab.SmallImageIndex = value; }
        }

        /// <summary>
        /// The image key in the SmallImageList.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonTab.SmallImageKey", "The image key in the SmallImageList.")]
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
                return _xTab.SmallImageKey;
            }
            set
            {
                // null is stored as an empty string, the serialized default.
                _xTab.SmallImageKey = (value != null) ? value : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the ToolTip string.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.ToolTip", "Gets or sets the ToolTip string.")]
        [Editor("C1.Win.C1Ribbon.Design.ToolTipEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
        [DefaultValue("")]
        [Localizable(true)]
        public string ToolTip
        {
            get
            {
                return _xTab.ToolTipText;
            }
            set
            {
                // Goes through SetToolTip on the element rather than assigning ToolTipText.
                _xTab.SetToolTip(value);
            }
        }

        /// <summary>
        /// Specifies whether it is allowed to click this tab.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.Clickable", "Specifies whether it is allowed to click this tab.")]
        [DefaultValue(true)]
        public bool Clickable
        {
            // Clickable maps to the header element's Enabled flag, separate from Enabled below,
            // which controls the tab's content.
            get { return _xTab.Enabled; }
            set { _xTab.Enabled = value; }
        }

        /// <summary>
        /// Gets or set whether the contents of this tab are enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.Enabled", "Gets or set whether the contents of this tab are enabled.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return _xTab.Content.Enabled;
            }
            set
            {
                // Text, image and content elements are switched together while the getter reads
                // only Content.Enabled, so the three must stay in step. Invalidation is skipped
                // while Initializing, which also guarantees _ribbonControl is non-null before the
                // cast.
                if (Enabled != value)
                {
                    _xTab.TextElement.Enabled = value;
                    _xTab.ImageElement.Enabled = value;
                    _xTab.Content.Enabled = value;
                    if (!Initializing)
                    {
                        ((Control)_ribbonControl).Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this tab is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.Visible", "Gets or sets whether this tab is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _xTab.VisibleComponent;
            }
            set
            {
                if (Visible != value)
                {
                    // Stores the requested flag; UpdateVisible then applies the effective value
                    // that also respects ancestors.
                    _xTab.VisibleComponent = value;
                    UpdateVisible();
                }
            }
        }

        /// <summary>
        /// Applies effective visibility to the element and groups and keeps a valid tab selected,
        /// acting only when the effective value changes. While Initializing, only the element and
        /// groups are updated. Otherwise, if the ribbon is not hidden, a newly visible tab becomes
        /// selected when nothing is selected, a newly hidden tab that was selected passes selection
        /// on through SelectFirstVisibleTab, and the ribbon state is refreshed in every case.
        /// </summary>
        private void UpdateVisible()
        {
            bool visible = ((IRibbonItem)this).ParentVisible;
            if (_xTab.Visible != visible)
            {
                // Groups are notified before the element's own Visible flag changes.
                _groups.OnParentVisibleUpdated();
                _xTab.Visible = visible;
                if (Initializing) return;

                // Initializing is false here, so _ribbonControl is non-null; the cast requires it
                // to be a C1Ribbon.
                C1Ribbon ribbon = (C1Ribbon)_ribbonControl;
                XRibbon xRibbon = ribbon.XRibbon;
                XRibbonTab selectedTab = xRibbon.SelectedTab;

                if (!xRibbon.IsHidden)
                {
                    if (visible)
                    {
                        if (selectedTab == null)
                        {
                            xRibbon.SelectTab(_xTab, null);
                        }
                    }
                    else if (selectedTab == _xTab)
                    {
                        ribbon.SelectFirstVisibleTab(this);
                    }
                }
                // Runs even when the ribbon is hidden, as long as effective visibility changed.
                ribbon.UpdateState(false, true);
            }
        }

        /// <summary>
        /// Gets or sets whether the ribbon tab is selected.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get { return _xTab.Checked; }
            set
            {
                // Only selecting is supported: assigning false, or true on an already selected
                // tab, does nothing. Selection goes through PerformClick, the same path as a user
                // click.
                if (value && !Selected)
                {
                    _xTab.PerformClick();
                }
            }
        }

        /// <summary>
        /// Gets the collection of item groups on this tab.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.Groups", "Gets the collection of item groups on this tab.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonGroupCollection Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// Determines whether the <see cref="RibbonTab.Groups"/> property should be serialized.
        /// </summary>
        /// <returns><b>true</b> if the property should be serialized; otherwise, <b>false</b>.</returns>
        protected bool ShouldSerializeGroups()
        {
            // An empty group collection is not serialized.
            return _groups.Count > 0;
        }

        /// <summary>
        /// Gets the owner ribbon control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1Ribbon Ribbon
        {
            get { return (C1Ribbon)_ribbonControl; }
        }

        /// <summary>
        /// Gets a reference to the owner collection of this tab.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonTabCollection OwnerCollection
        {
            get { return _ownerCollection; }
        }

        #endregion

        #region events

        /// <summary>
        /// Occurs after a Ribbon tab is selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.Select", "Occurs after a Ribbon tab is selected.")]
        public event EventHandler Select;

        /// <summary>
        /// Raises the <see cref="Select"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelect(EventArgs e)
        {
            // Handlers are invoked only when at least one is attached.
            if (Select != null)
                Select(this, e);
        }

        /// <summary>
        /// Raises the tab's Select event and then forwards SelectTab to the ribbon; both are
        /// skipped after disposal, and the forward is also skipped while Initializing.
        /// </summary>
        internal void RaiseSelect()
        {
            if (!IsDisposed)
            {
                OnSelect(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.SelectTab);
            }
        }

        /// <summary>
        /// Occurs after a Ribbon tab is deselected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonTab.Deselect", "Occurs after a Ribbon tab is deselected.")]
        public event EventHandler Deselect;

        /// <summary>
        /// Raises the <see cref="Deselect"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnDeselect(EventArgs e)
        {
            if (Deselect != null)
                Deselect(this, e);
        }

        /// <summary>
        /// Same order as RaiseSelect: tab handlers first, then DeselectTab forwarded to the ribbon.
        /// </summary>
        internal void RaiseDeselect()
        {
            if (!IsDisposed)
            {
                OnDeselect(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.DeselectTab);
            }
        }

        /// <summary>
        /// Occurs when a Ribbon tab is double clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("RibbonTab.DoubleClick", "Occurs when a Ribbon tab is double clicked.")]
        public event EventHandler DoubleClick;

        /// <summary>
        /// Raises the <see cref="DoubleClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            if (DoubleClick != null)
                DoubleClick(this, e);
        }

        /// <summary>
        /// Releases mouse capture before raising DoubleClick; unlike the other Raise methods,
        /// nothing is forwarded to the ribbon.
        /// </summary>
        internal void RaiseDoubleClick()
        {
            if (!IsDisposed)
            {
                Win32.ReleaseCapture();
                OnDoubleClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the mouse enters the tab header.
        /// </summary>
        [C1Category("Mouse")]
        [C1Description("RibbonTab.MouseEnter", "Occurs when the mouse enters the tab header.")]
        public event EventHandler MouseEnter;

        /// <summary>
        /// Raises the <see cref="MouseEnter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnMouseEnter(EventArgs e)
        {
            if (MouseEnter != null)
                MouseEnter(this, e);
        }

        /// <summary>
        /// Tab handlers first, then MouseEnter forwarded to the ribbon unless Initializing.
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
        /// Occurs when the mouse leaves the tab header.
        /// </summary>
        [C1Category("Mouse")]
        [C1Description("RibbonTab.MouseLeave", "Occurs when the mouse leaves the tab header.")]
        public event EventHandler MouseLeave;

        /// <summary>
        /// Raises the <see cref="MouseLeave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnMouseLeave(EventArgs e)
        {
            if (MouseLeave != null)
                MouseLeave(this, e);
        }

        internal void RaiseMouseLeave()
        {
            if (!IsDisposed)
            {
                OnMouseLeave(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.MouseLeave);
            }
        }

        #endregion
        #region internal properties

        internal XRibbonTab XRibbonTab
        {
            get { return _xTab; }
        }

        /// <summary>
        /// True when no ribbon is attached, the ribbon is initializing, or the tab is disposed; a
        /// false result is what lets callers use _ribbonControl without a null check.
        /// </summary>
        internal bool Initializing
        {
            get { return _ribbonControl == null || _ribbonControl.Initializing || _disposed; }
        }
        /// <summary>
        /// Forwards the event to the ribbon only when attached, not initializing and not disposed.
        /// </summary>
        private void RaiseRibbonEvent(RibbonEventType eventType)
        {
            if (!Initializing)
            {
                _ribbonControl.RaiseRibbonEvent(this, eventType);
            }
        }

        #endregion

        #region IRibbonItem Members

        /// <summary>
        /// Exposes Component.Container, the container that holds this tab when sited, through the
        /// interface.
        /// </summary>
        System.ComponentModel.IContainer IRibbonItem.Container
        {
            get
            {
                return Container;
            }
        }

        #endregion
    }
}
