using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Framework;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Util.Localization;
using C1.Win.C1Ribbon.Localization;
using C1.Win.C1Ribbon.Design;
using Win = C1.Util.Win;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Ribbon
{
#if !(NETSTANDARD)
    /// <include file='Doc/C1StatusBar.xml' path='docs/Class[@name="C1StatusBar"]/*' />
    [Obsolete("This is a legacy control; use C1StatusBar from the C1.Win.Ribbon assembly instead.")]
    [ToolboxItem(typeof(C1.Win.Util.Toolbox.ClassicItem))]
    [ToolboxBitmap(typeof(C1StatusBar), "C1StatusBar.png")]
    [C1Description("C1StatusBar", "Used with C1Ribbon control to display various types of status information in a classic ribbon-style status bar.")]
    [LicenseProvider()]
    [Designer("C1.Win.C1Ribbon.Design.C1StatusBarDesigner, C1.Win.C1Ribbon")]
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true)]
    public class C1StatusBar : XView, IC1StatusBar, IRibbonControl, IRibbonItem, ISupportInitialize, IC1ThemeControl
    {
        #region Flags

        private const int FLAG_AltMode = 1 << 0;
        private const int FLAG_Initialized = 1 << 1;
        private const int FLAG_Initializing = 1 << 2;
        private const int FLAG_NeedReapplyTheme = 1 << 3;
        private const int FLAG_NeedUpdateLayout = 1 << 4;
        private const int FLAG_NeedUpdateState = 1 << 5;
        private const int FLAG_PermanentIDs = 1 << 6;
        private const int FLAG_OwnsRibbonStyle = 1 << 7;
        private const int FLAG_ShowDropDownsOnTop = 1 << 8;
        private const int FLAG_SizingGripVisible = 1 << 9;
        private const int FLAG_StyleSetNeedsRefresh = 1 << 10;

        #endregion

        #region Fields

        private BitVector32 _flags;

        private XStatusBar _xStatusBar;

        private IC1RibbonForm _ribbonForm;

        private Control _parentControl;

        private AmbientProperty<VisualStyle> _ambVisualStyle;

        private RibbonStyle _ribbonStyle;

        private ImageList _smallImageList;

        private ImageList _largeImageList;

        private RibbonItemCollection _leftPaneItems;

        private RibbonItemCollection _rightPaneItems;

        internal int _rightPaneWidth;

        private ToolTipSettings _toolTipSettings;

        private Control _previousFocus;

        private IEnumerator<IMnemonicElement> _lastMnemonicElementEnumerator;

        private char _lastMnemonicChar;

        private int _updating; // 0, if not in update process, greater then zero - otherwise

        private ObsoleteCustomFields _obcf; // obsolete custom fields

        #endregion

        #region Construction & destruction

        /// <include file='Doc/C1StatusBar.xml' path='docs/Constructor[@name="Constructor"]/*' />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public C1StatusBar()
        {
            if (!RibbonUtil.CheckKnownSignatures(System.Reflection.Assembly.GetCallingAssembly()))
            {
                ProviderInfo.Validate(typeof(C1StatusBar), this);
            }

            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Opaque, true);

            _ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Office2007Blue);

            _flags[FLAG_Initializing] = true;
            _flags[FLAG_StyleSetNeedsRefresh] = true;
            _flags[FLAG_ShowDropDownsOnTop] = true;
            _flags[FLAG_SizingGripVisible] = true;

            ScrollBars = ScrollBars.None;
            base.BorderStyle = BorderStyle.None;
            base.AutoSizeElement = AutoSizeElement.Horizontal;
            base.AutoSize = true;
            base.Dock = DockStyle.Bottom;
            Size = new Size(100, Util.Scale(23));
            base.TabStop = false;
            TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            ShowToolTips = true;
            _toolTipSettings = new ToolTipSettings(InnerTooltip, Font);
            InnerTooltip.LinkClicked += ToolTip_LinkClicked;

            _xStatusBar = new XStatusBar(this);
            Element = _xStatusBar;

            _leftPaneItems = new RibbonItemCollection(this, ItemListType.Items);
            _rightPaneItems = new RibbonItemCollection(this, ItemListType.RightPaneItems);

            _rightPaneWidth = -1;

            _flags[FLAG_Initializing] = false;
        }

        private List<SharedItem> _shortcutItems = new List<SharedItem>();

        private List<Keys> _shortcutKeys = new List<Keys>();

        protected override void ResubscribeTooltip(C1SuperTooltip.C1SuperTooltipBase oldTooltip, C1SuperTooltip.C1SuperTooltipBase newTooltip)
        {
            oldTooltip.LinkClicked -= ToolTip_LinkClicked;
            newTooltip.LinkClicked += ToolTip_LinkClicked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _updating = 1000000;
            if (!IsDisposed)
            {
                _flags[FLAG_Initializing] = true;
                if (disposing)
                {
                    _leftPaneItems.ClearAndDisposeItemsDirect();
                    _rightPaneItems.ClearAndDisposeItemsDirect();

                    if (_xStatusBar != null)
                    {
                        _xStatusBar.Dispose();
                    }
                    DetachRibbonStyle();
                }
            }
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
            _flags[FLAG_Initializing] = true;
        }

        void ISupportInitialize.EndInit()
        {
            // EndInit should precede C1RibbonForm.Initialized to let
            // its Visual Studio designer be initialized properly
            IRibbonClientDesigner ribbonClientDesigner = ((IRibbonControl)this).ClientDesigner;
            if (ribbonClientDesigner != null)
            {
                ribbonClientDesigner.AddStatusBarPaneFloatieOwner(false);
                ribbonClientDesigner.AddStatusBarPaneFloatieOwner(true);
            }

            _flags[FLAG_Initializing] = false;
            _leftPaneItems.UpdateCultureInfo();
            _rightPaneItems.UpdateCultureInfo();
            EndUpdate();
            _flags[FLAG_NeedUpdateState] = true;
            _flags[FLAG_Initialized] = true;
        }

        #endregion

        #region IC1StatusBar Members

        void IC1StatusBar.AttachToRibbonForm(IC1RibbonForm form)
        {
            _ribbonForm = form;
        }

        void IC1StatusBar.DetachFromRibbonForm()
        {
            _ribbonForm = null;
        }

        bool IC1StatusBar.Visible
        {
            get
            {
                return Visible;
            }
        }

        Rectangle IC1StatusBar.SizingGripBounds
        {
            get
            {
                if (Rtl && _xStatusBar.SizingGripVisible)
                {
                    return RectangleToScreen(GetBounds(_xStatusBar.SizingGrip));
                }
                return Rectangle.Empty;
            }
        }

        void IC1StatusBar.UpdateVisualStyle(VisualStyle visualStyle)
        {
            if (_xStatusBar.VisualStyle != visualStyle)
            {
                _xStatusBar.VisualStyle = visualStyle;
                UpdateState();
                OnVisualStyleChanged(EventArgs.Empty);
            }
        }

        void IC1StatusBar.SetRibbonStyle(RibbonStyle rs)
        {
            RibbonStyle = rs;
        }
        #endregion

        #region IRibbonControl members

        bool IRibbonControl.Initializing
        {
            get
            {
                return _flags[FLAG_Initializing];
            }
        }

        bool IRibbonControl.UpdatingSuppressed
        {
            get
            {
                return _updating != 0;
            }
        }

        bool IRibbonControl.DesignMode
        {
            get
            {
                return DesignMode;
            }
        }

        bool IRibbonControl.Rtl
        {
            get
            {
                return Rtl;
            }
        }

        Font IRibbonControl.Font
        {
            get
            {
                return Font;
            }
        }

        bool IRibbonControl.CustomStyle
        {
            get { return _xStatusBar.VisualStyle == VisualStyle.Custom; }
        }

        RibbonStyle IRibbonControl.RibbonStyle
        {
            get { return RibbonStyle; }
        }

        RibbonTheme IRibbonControl.Theme
        {
            get { return _xStatusBar.Theme; }
        }

        XStyleSet IRibbonControl.XStyleSet
        {
            get { return _xStatusBar.XStyleSet; }
        }

        ImageList IRibbonControl.SmallImageList
        {
            get { return _smallImageList; }
        }

        ImageList IRibbonControl.LargeImageList
        {
            get { return _largeImageList; }
        }

        IRibbonClientDesigner IRibbonControl.ClientDesigner
        {
            get
            {
                ISite site = Site;
                if (site != null && site.DesignMode)
                {
                    IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                    if (designerHost != null)
                    {
                        IRibbonClientDesigner ribbonClientDesigner =
                            designerHost.GetDesigner(this) as IRibbonClientDesigner;
                        if (ribbonClientDesigner != null && ribbonClientDesigner.Initialized)
                        {
                            return ribbonClientDesigner;
                        }
                    }
                }
                return null;
            }
        }

        bool IRibbonControl.IsExternalTooltip => SuperTooltip != null;

        C1SuperTooltip.C1SuperTooltipBase IRibbonControl.EffectiveTooltip => EffectiveTooltip;

        ToolTipSettings IRibbonControl.ToolTipSettings
        {
            get
            {
                return _toolTipSettings;
            }
        }

        bool IRibbonControl.PermanentIDs
        {
            get
            {
                return _flags[FLAG_PermanentIDs];
            }
        }

        Control IRibbonControl.PreviousFocus
        {
            get
            {
                return _previousFocus;
            }
            set
            {
                _previousFocus = value;
            }
        }

        void IRibbonControl.AddShortcut(SharedItem item, Keys key)
        {
            AddShortcut(item, key);
        }

        void IRibbonControl.RemoveShortcut(SharedItem item)
        {
            RemoveShortcut(item);
        }

        void IRibbonControl.Update(bool forceReapplyTheme)
        {
            Update(forceReapplyTheme);
        }

        void IRibbonControl.Update(bool updateAppearance, bool updateLayout)
        {
            Update(updateAppearance, updateLayout);
        }

        void IRibbonControl.UpdateState()
        {
            UpdateState();
        }

        void IRibbonControl.RaiseRibbonEvent(IRibbonItem item, RibbonEventType eventType)
        {
            OnRibbonEvent(new RibbonEventArgs((Component)item, eventType));
        }

        void IRibbonControl.RaiseLinkClickedEvent(object sender, C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
        {
            RaiseToolTipLinkClicked(sender, e);
        }

        void IRibbonControl.RaiseControlHostFromXml(ControlHostFromXmlNodeEventArgs e)
        {
            OnControlHostFromXmlNode(e);
        }

        void IRibbonControl.RaiseItemDeserialized(ItemDeserializedEventArgs e)
        {
            OnItemDeserialized(e);
        }

        void IRibbonControl.RaiseGroupDeserialized(GroupDeserializedEventArgs e)
        {
        }

        void IRibbonControl.RaiseTabDeserialized(TabDeserializedEventArgs e)
        {
        }

        void IRibbonControl.RaiseTabGroupDeserialized(TabGroupDeserializedEventArgs e)
        {
        }

        /// <summary>
        /// Ensures MouseEnter event occurred when mouse moves over item after float->dock transition.
        /// </summary>
        void IRibbonControl.EnsureMouseEntered()
        {
            OnMouseEnter(EventArgs.Empty);
        }

        /// <summary>
        /// Ensures MouseLeave event occurred when mouse moves away from item.
        /// </summary>
        void IRibbonControl.EnsureMouseLeaved()
        {
            OnMouseLeave(EventArgs.Empty);
        }

        #endregion IRibbonControl members

        #region IRibbonItem members

        bool IRibbonItem.Initializing
        {
            get
            {
                return _flags[FLAG_Initializing];
            }
        }

        string IRibbonItem.Name
        {
            get
            {
                return this.Name;
            }
        }

        IRibbonControl IRibbonItem.RibbonControl
        {
            get
            {
                return this;
            }
            set
            {
            }
        }

        bool IRibbonItem.ParentVisible
        {
            get
            {
                return true;
            }
        }

        void IRibbonItem.OnParentVisibleUpdated()
        {
        }

        IRibbonItem IRibbonItem.Owner
        {
            get
            {
                return null;
            }
        }

        void IRibbonItem.SetOwner(IRibbonItem owner, CollectionBase ownerCollection)
        {
        }

        RibbonItemTypeCode IRibbonItem.TypeCode
        {
            get
            {
                return RibbonItemTypeCode.StatusBar;
            }
        }

        Element IRibbonItem.ThisElement
        {
            get
            {
                return _xStatusBar;
            }
        }

        string IRibbonItem.TextLabel
        {
            get
            {
                return this.Text;
            }
        }

        Font IRibbonItem.Font
        {
            get
            {
                return this.Font;
            }
        }

        RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return _leftPaneItems;
                case ItemListType.RightPaneItems:
                    return _rightPaneItems;
                default:
                    return null;
            }
        }

        ElementList IRibbonItem.GetElements(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return _xStatusBar.LeftPaneArea.Children;
                case ItemListType.RightPaneItems:
                    return _xStatusBar.RightPaneArea.Children;
                default:
                    return null;
            }
        }

        Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
        {
            Type[] itemTypes = null;
            switch (listType)
            {
                case ItemListType.Items:
                case ItemListType.RightPaneItems:
                    itemTypes = new Type[]
                        {
                            typeof(RibbonButton),
                            typeof(RibbonColorPicker),
                            typeof(RibbonComboBox),
                            typeof(RibbonDatePicker),
                            typeof(RibbonFontComboBox),
                            typeof(RibbonGallery),
                            typeof(RibbonLabel),
                            typeof(RibbonMenu),
                            typeof(RibbonNumericBox),
                            typeof(RibbonProgressBar),
                            typeof(RibbonSeparator),
                            typeof(RibbonSplitButton),
                            typeof(RibbonTextBox),
                            typeof(RibbonTimePicker),
                            typeof(RibbonToggleButton),
                            typeof(RibbonTrackBar),
                            typeof(RibbonControlHost),
                        };
                    break;
            }
            return itemTypes;
        }

        bool IRibbonItem.IsValidItem(IRibbonItem item, ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                case ItemListType.RightPaneItems:
                    switch (item.TypeCode)
                    {
                        case RibbonItemTypeCode.Button:
                        case RibbonItemTypeCode.ColorPicker:
                        case RibbonItemTypeCode.ComboBox:
                        case RibbonItemTypeCode.DatePicker:
                        case RibbonItemTypeCode.FontComboBox:
                        case RibbonItemTypeCode.Gallery:
                        case RibbonItemTypeCode.Label:
                        case RibbonItemTypeCode.Menu:
                        case RibbonItemTypeCode.NumericBox:
                        case RibbonItemTypeCode.ProgressBar:
                        case RibbonItemTypeCode.Separator:
                        case RibbonItemTypeCode.SplitButton:
                        case RibbonItemTypeCode.TextBox:
                        case RibbonItemTypeCode.TimePicker:
                        case RibbonItemTypeCode.ToggleButton:
                        case RibbonItemTypeCode.ToggleGroup:
                        case RibbonItemTypeCode.ControlHost:
                        case RibbonItemTypeCode.TrackBar:
                            return true;
                    }
                    break;
            }
            return false;
        }

        string IRibbonItem.GetEditorCaption(ItemListType listType)
        {
            switch (listType)
            {
                case ItemListType.Items:
                    return Strings.MiscStrings.SbLeftPaneItemsCE;
                case ItemListType.RightPaneItems:
                    return Strings.MiscStrings.SbRightPaneItemsCE;
                default:
                    return null;
            }
        }

        IContainer IRibbonItem.Container
        {
            get
            {
                return this.Container;
            }
        }

        #endregion IRibbonItem members

        #region Serialization, load/save

        /// <summary>
        /// Loads the StatusBar from the specified file.
        /// </summary>
        /// <param name="fileName">File to load from.</param>
        /// <returns>True if the StatusBar has been loaded from the file.</returns>
        public bool Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            return Load(doc);
        }

		/// <summary>
        /// Loads the StatusBar from the specified stream.
		/// </summary>
		/// <param name="stream">Stream to load from.</param>
		/// <returns>True if the StatusBar has been loaded from the stream.</returns>
		public bool Load(System.IO.Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			return Load(doc);
		}

        /// <summary>
        /// Loads the StatusBar from the specified xml data.
        /// </summary>
        /// <param name="doc">The XmlDocument instance holding StatusBar data.</param>
        /// <returns>True if the StatusBar has been loaded.</returns>
        public bool Load(XmlDocument doc)
        {
            XmlNode statusBarNode = doc.SelectSingleNode("statusBar");
            if (statusBarNode == null)
            {
                return false;
            }

            // See the designer transaction
            IRibbonClientDesigner ribbonClientDesigner = ((IRibbonControl)this).ClientDesigner;
            DesignerTransaction tr = null;
            if (ribbonClientDesigner != null)
            {
                tr = ribbonClientDesigner.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.LoadSbTemplate);
            }

            BeginUpdate();
            try
            {
                ClearShortcuts();
                if (ribbonClientDesigner != null)
                {
                    ribbonClientDesigner.ClearFloatieOwners();
                }

                RightPaneWidth = XmlUtil.Read(statusBarNode, "rightPaneWidth", -1);
                ShowDropDownsOnTop = XmlUtil.Read(statusBarNode, "showDropDownsOnTop", true);
                SizingGrip = XmlUtil.Read(statusBarNode, "sizingGrip", true);
                string s = XmlUtil.Read(statusBarNode, "font", string.Empty);
                if (s.Length > 0)
                {
                    TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                    Font = (Font)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
                }
                else
                {
                    ResetFont();
                }
                s = XmlUtil.Read(statusBarNode, "fontPadding", string.Empty);
                if (s.Length > 0)
                {
                    FontPadding = (FontPadding)Enum.Parse(typeof(FontPadding), s);
                }
                else
                {
                    FontPadding = FontPadding.Inherit;
                }
                // Color priority is ARGB, obsolete non-ARGB, nothing - in such order
                s = XmlUtil.Read(statusBarNode, "foreColorDisabled0x", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                }
                else
                {
                    s = XmlUtil.Read(statusBarNode, "foreColorDisabled", string.Empty);
                    if (s.Length > 0)
                    {
                        ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                    }
                    else
                    {
                        ResetForeColorDisabled();
                    }
                }
                s = XmlUtil.Read(statusBarNode, "foreColorInner0x", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                }
                else
                {
                    s = XmlUtil.Read(statusBarNode, "foreColorInner", string.Empty);
                    if (s.Length > 0)
                    {
                        ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                    }
                    else
                    {
                        ResetForeColorInner();
                    }
                }
                s = XmlUtil.Read(statusBarNode, "foreColorMenuItem0x", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                }
                else
                {
                    s = XmlUtil.Read(statusBarNode, "foreColorMenuItem", string.Empty);
                    if (s.Length > 0)
                    {
                        ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                    }
                    else
                    {
                        ResetForeColorMenuItem();
                    }
                }
                s = XmlUtil.Read(statusBarNode, "foreColorOuter0x", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                }
                else
                {
                    s = XmlUtil.Read(statusBarNode, "foreColorOuter", string.Empty);
                    if (s.Length > 0)
                    {
                        ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                    }
                    else
                    {
                        ResetForeColorOuter();
                    }
                }
                s = XmlUtil.Read(statusBarNode, "foreColorTextBox0x", string.Empty);
                if (s.Length > 0)
                {
                    ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier));
                }
                else
                {
                    s = XmlUtil.Read(statusBarNode, "foreColorTextBox", string.Empty);
                    if (s.Length > 0)
                    {
                        ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(s));
                    }
                    else
                    {
                        ResetForeColorTextBox();
                    }
                }
                // Tooltip
                XmlNode ttsNode = statusBarNode.SelectSingleNode("toolTipSettings");
                if (ttsNode == null)
                {
                    InnerTooltip.MaximumWidth = XmlUtil.Read(statusBarNode, "toolTipMaxWidth", 0);
                }
                else
                {
                    _toolTipSettings.Load(ttsNode);
                }

                LeftPaneItems.ClearAndDisposeItems();
                XmlNode paneNode = statusBarNode.SelectSingleNode("leftPane");
                if (paneNode != null)
                {
                    LoadNode(LeftPaneItems, paneNode);
                }
                RightPaneItems.ClearAndDisposeItems();
                paneNode = statusBarNode.SelectSingleNode("rightPane");
                if (paneNode != null)
                {
                    LoadNode(RightPaneItems, paneNode);
                }

                OnStatusBarDeserialized(EventArgs.Empty);

                if (ribbonClientDesigner != null)
                {
                    ribbonClientDesigner.AddStatusBarPaneFloatieOwner(false);
                    ribbonClientDesigner.AddStatusBarPaneFloatieOwner(true);
                }

                // See the designer transaction
                if (tr != null)
                {
                    tr.Commit();
                    tr = null;
                }
            }
            finally
            {
                // See the designer transaction
                if (tr != null)
                {
                    tr.Cancel();
                }
                EndUpdate();
            }
            return true;
        }

        private void LoadNode(RibbonItemCollection items, XmlNode node)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    RibbonItem item = RibbonItem.Create(childNode, this);
                    items.Add(item);
                    item.Load(childNode, this);
                    OnItemDeserialized(new ItemDeserializedEventArgs(item));
                }
            }
        }

        /// <summary>
        /// Saves the StatusBar to the specified file.
        /// </summary>
        /// <param name="fileName">File to save the StatusBar to.</param>
        public void Save(string fileName)
        {
            using (XmlTextWriter stream = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                stream.Formatting = Formatting.Indented;
                Save(stream);
            }
        }

		/// <summary>
        /// Saves the StatusBar to the specified stream.
		/// </summary>
		/// <param name="stream">Stream to save the StatusBar to.</param>
		public void Save(System.IO.Stream stream)
		{
			using (XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
			{
				xmlWriter.Formatting = Formatting.Indented;
				Save(xmlWriter);
			}
		}

        /// <summary>
        /// Saves the StatusBar to the specified XmlTextWriter.
        /// </summary>
        /// <param name="writer">Object to save data.</param>
        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("statusBar");

            XmlUtil.Write(writer, "rightPaneWidth", RightPaneWidth, -1);
            XmlUtil.Write(writer, "showDropDownsOnTop", ShowDropDownsOnTop, true);
            XmlUtil.Write(writer, "sizingGrip", SizingGrip, true);

            // serialize appearance
            MethodInfo mi = GetType().GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi != null && (bool)mi.Invoke(this, null))
            {
                string str = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", str);
            }
            if (FontPadding != FontPadding.Inherit)
            {
                writer.WriteAttributeString("fontPadding", FontPadding.ToString());
            }
            if (ShouldSerializeForeColorDisabled())
            {
                writer.WriteAttributeString("foreColorDisabled0x", ForeColorDisabled.ToArgb().ToString("X8"));
            }
            if (ShouldSerializeForeColorInner())
            {
                writer.WriteAttributeString("foreColorInner0x", ForeColorInner.ToArgb().ToString("X8"));
            }
            if (ShouldSerializeForeColorMenuItem())
            {
                writer.WriteAttributeString("foreColorMenuItem0x", ForeColorMenuItem.ToArgb().ToString("X8"));
            }
            if (ShouldSerializeForeColorOuter())
            {
                writer.WriteAttributeString("foreColorOuter0x", ForeColorOuter.ToArgb().ToString("X8"));
            }
            if (ShouldSerializeForeColorTextBox())
            {
                writer.WriteAttributeString("foreColorTextBox0x", ForeColorTextBox.ToArgb().ToString("X8"));
            }
            _toolTipSettings.Save(writer);

            writer.WriteStartElement("leftPane");
            foreach (RibbonItem item in LeftPaneItems)
            {
                item.Save(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("rightPane");
            foreach (RibbonItem item in RightPaneItems)
            {
                item.Save(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection used to store <see cref="RibbonItem"/>s attached to the left pane of the status bar.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1StatusBar.LeftPaneItems", "Collection of status bar items on the left pane.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonItemCollection LeftPaneItems
        {
            get { return _leftPaneItems; }
        }

        /// <summary>
        /// Determines whether to serialize the LeftPaneItems property.
        /// </summary>
        /// <returns>True if the LeftPaneItems collection is not empty, false - otherwise.</returns>
        protected bool ShouldSerializeLeftPaneItems()
        {
            return _leftPaneItems.Count > 0;
        }

        /// <summary>
        /// Gets the collection used to store <see cref="RibbonItem"/>s attached to the right pane of the status bar.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1StatusBar.RightPaneItems", "Collection of status bar items on the right pane.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonItemCollection RightPaneItems
        {
            get { return _rightPaneItems; }
        }

        /// <summary>
        /// Determines whether to serialize the RightPaneItems property.
        /// </summary>
        /// <returns>True if the RightPaneItems collection is not empty, false - otherwise.</returns>
        protected bool ShouldSerializeRightPaneItems()
        {
            return _rightPaneItems.Count > 0;
        }

        /// <summary>
        /// Gets or sets the maximum width of the tooltip used by this control, in pixels.
        /// </summary>
        /// <remarks>
        /// You can use the <see cref="ToolTipSettings.MaximumWidth"/> property instead.
        /// </remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use the ToolTipSettings.MaximumWidth property instead.")]
        public int ToolTipMaxWidth
        {
            get
            {
                return InnerTooltip.MaximumWidth;
            }
            set
            {
                InnerTooltip.MaximumWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the ImageList to get the small images to display on the status bar.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.SmallImageList", "The ImageList to get the small images to display on the status bar.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        public ImageList SmallImageList
        {
            get { return _smallImageList; }
            set
            {
                if (_smallImageList != value)
                {
                    EventHandler recreateImageHandle = ImageListRecreateHandle;
                    EventHandler detachHandle = DetachSmallImageList;
                    if (_smallImageList != null)
                    {
                        _smallImageList.RecreateHandle -= recreateImageHandle;
                        _smallImageList.Disposed -= detachHandle;
                    }
                    _smallImageList = value;
                    if (value != null)
                    {
                        value.RecreateHandle += recreateImageHandle;
                        value.Disposed += detachHandle;
                    }
                    Update(true, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ImageList to get the large images to display on the status bar.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.LargeImageList", "The ImageList to get the large images to display on the status bar.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        public ImageList LargeImageList
        {
            get { return _largeImageList; }
            set
            {
                if (_largeImageList != value)
                {
                    EventHandler recreateImageHandle = ImageListRecreateHandle;
                    EventHandler detachHandle = DetachLargeImageList;
                    if (_largeImageList != null)
                    {
                        _largeImageList.RecreateHandle -= recreateImageHandle;
                        _largeImageList.Disposed -= detachHandle;
                    }
                    _largeImageList = value;
                    if (value != null)
                    {
                        value.RecreateHandle += recreateImageHandle;
                        value.Disposed += detachHandle;
                    }
                    Update(true, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual style of the status bar control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.VisualStyle", "The visual style of the status bar control.")]
        public VisualStyle VisualStyle
        {
            get
            {
                return _xStatusBar.VisualStyle;
            }
            set
            {
                _ambVisualStyle.SetValue(value);
                C1RibbonForm ribbonForm = _ribbonForm as C1RibbonForm;
                if (ribbonForm != null)
                {
                    if (!DesignMode)
                    {
                        ribbonForm.VisualStyle = value;
                    }
                    else
                    {
                        PropertyDescriptor pd = TypeDescriptor.GetProperties(ribbonForm).Find("VisualStyle", false);
                        if (pd != null)
                        {
                            // NOTE: If the style == Custom later then C1RibbonForm
                            // will set this control's VisualStyle explicitly
                            pd.SetValue(ribbonForm, value);
                        }
                    }
                }
                else
                {
                    ((IC1StatusBar)this).UpdateVisualStyle(value);
                    Form parentForm = FindForm();
                    if (parentForm != null)
                    {
                        RibbonUtil.UpdateVisualStyle(parentForm, value, this);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the VisualStyle property.
        /// </summary>
        /// <returns>True if the ribbon form is null or VisualStyle is not default.</returns>
        protected bool ShouldSerializeVisualStyle()
        {
            // not intended to serialize when there is attached RibbonForm
            return _ribbonForm == null && _ambVisualStyle.ShouldSerializeValue();
        }

        /// <summary>
        /// Resets the VisualStyle property.
        /// </summary>
        protected void ResetVisualStyle()
        {
            if (_ribbonForm == null)
            {
                _ambVisualStyle.ResetValue();
                VisualStyle vsInherited = _ambVisualStyle.GetValue();
                ((IC1StatusBar)this).UpdateVisualStyle(vsInherited);
                Form parentForm = FindForm();
                if (parentForm != null)
                {
                    RibbonUtil.ResetVisualStyle(parentForm, this);
                }
            }
        }

        protected void OnAmbientChangedVisualStyle()
        {
            if (_ribbonForm == null)
            {
                ((IC1StatusBar)this).UpdateVisualStyle(_ambVisualStyle.GetValue());
            }
        }

        internal void InnerUpdateVisualStyle(VisualStyle vs)
        {
            _ambVisualStyle.SetValue(vs);
            ((IC1StatusBar)this).UpdateVisualStyle(vs);
        }

        internal void InnerResetVisualStyle()
        {
            _ambVisualStyle.ResetValue();
            VisualStyle vsInherited = _ambVisualStyle.GetValue();
            ((IC1StatusBar)this).UpdateVisualStyle(vsInherited);
        }

        /// <summary>
        /// Gets or sets the RibbonStyle that defines ribbon element's appearance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonStyle RibbonStyle
        {
            get
            {
                if (_ribbonStyle == null)
                {
                    _ribbonStyle = C1.Win.C1Ribbon.RibbonStyle.Instance;
                    _ribbonStyle.StyleChanged += RibbonStyleChanged;
                }
                return _ribbonStyle;
            }
            set
            {
                if (_ribbonStyle != value)
                {
                    DetachRibbonStyle();
                    _ribbonStyle = value;
                    if (value != null)
                    {
                        _ribbonStyle.StyleChanged += RibbonStyleChanged;
                    }
                    RibbonStyleChanged(this, EventArgs.Empty);
                }
            }
        }

        private void RibbonStyleChanged(object sender, EventArgs e)
        {
            _flags[FLAG_StyleSetNeedsRefresh] = true;
            if (VisualStyle == VisualStyle.Custom)
            {
                Size sz = ClientSize;
                sz.Height = RibbonStyle.ConstSet[StyleConst.StatusBarHeight];
                ClientSize = sz;
                UpdateState();
            }
        }

        /// <summary>
        /// Gets or sets the properties of the built-in tooltip.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1StatusBar.ToolTipSettings", "Gets or sets the properties of the built-in tooltip.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolTipSettings ToolTipSettings
        {
            get { return _toolTipSettings; }
        }

        /// <summary>
        /// Determines whether to serialize the ToolTipSettings property.
        /// </summary>
        /// <returns>True if ToolTipSettings instance should be serialized, false - otherwise.</returns>
        protected bool ShouldSerializeToolTipSettings()
        {
            return Util.ShouldSerializeObject(_toolTipSettings);
        }

        /// <summary>
        /// Indicates whether the <see cref="C1StatusBar"/> can receive the input focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1StatusBar.Selectable", "Indicates whether the StatusBar can receive the input focus.")]
        [DefaultValue(false)]
        public bool Selectable
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        /// <summary>
        /// Gets or sets the width of the right pane of the status bar.
        /// </summary>
        /// <remarks>
        /// If <see cref="RightPaneWidth"/> is specified and greater than -1, the width of the <see cref="LeftPaneItems"/> will automatically adjust to fit.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.RightPaneWidth", "Width of the right pane of the status bar.")]
        [Localizable(true)]
        public int RightPaneWidth
        {
            get
            {
                if (!DesignMode)
                {
                    return _xStatusBar.RightPaneArea.Width;
                }
                return _rightPaneWidth;
            }
            set
            {
                if (value < -1)
                {
                    value = -1;
                }
                if (_rightPaneWidth != value)
                {
                    _rightPaneWidth = value;
                    UpdateViewAreaWidth();
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the RightPaneWidth property.
        /// </summary>
        /// <returns>True if RightPaneWidth is not default, false - otherwise.</returns>
        protected bool ShouldSerializeRightPaneWidth()
        {
            return _rightPaneWidth >= 0;
        }

        /// <summary>
        /// Resets the RightPaneWidth property.
        /// </summary>
        protected void ResetRightPaneWidth()
        {
            RightPaneWidth = -1;
        }

        /// <summary>
        /// Indicates whether the drop-down windows should appear on top of the status bar (i.e. under the ribbon area) or on bottom (i.e. above the status bar).
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.ShowDropDownsOnTop", "Indicates whether the drop-down windows should appear on top of the status bar.")]
        [DefaultValue(true)]
        public bool ShowDropDownsOnTop
        {
            get
            {
                return _flags[FLAG_ShowDropDownsOnTop];
            }
            set
            {
                _flags[FLAG_ShowDropDownsOnTop] = value;
            }
        }

        /// <summary>
        /// Determines whether the status bar has a sizing grip.
        /// </summary>
        /// <remarks>A sizing grip appears at the bottom-right corner of the status bar and is usually used to size the parent form.</remarks>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.SizingGrip", "Determines whether the status bar has a sizing grip.")]
        [DefaultValue(true)]
        public bool SizingGrip
        {
            get
            {
                return _flags[FLAG_SizingGripVisible];
            }
            set
            {
                if (SizingGrip != value)
                {
                    _flags[FLAG_SizingGripVisible] = value;
                    Update(true, true);
                }
            }
        }

        private ObsoleteCustomFields Obcf
        {
            get
            {
                if (_obcf == null)
                {
                    _obcf = new ObsoleteCustomFields();
                }
                return _obcf;
            }
        }

        /// <summary>
        /// Specifies whether the <see cref="C1StatusBar"/> should use padding to avoid text clipping.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.FontPadding", "Specifies whether the StatusBar should use padding to avoid text clipping.")]
        [DefaultValue(FontPadding.Inherit)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public FontPadding FontPadding
        {
            get
            {
                if (_obcf == null)
                {
                    return FontPadding.Inherit;
                }
                return _obcf.FontPadding;
            }
            set
            {
                if (FontPadding != value)
                {
                    Obcf.FontPadding = value;
                    if (VisualStyle != VisualStyle.Custom)
                    {
                        // for Custom strange disturbing is occured:
                        // on mouse over quick access toolbar the StatusBar turns to Default style and Font changed to Segoe UI!
                        Update(true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color for disabled elements.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.ForeColorDisabled", "The foreground color for disabled elements.")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorDisabled
        {
            get
            {
                if (_obcf == null)
                {
                    return Color.Transparent;
                }
                return _obcf.ForeColorDisabled;
            }
            set
            {
                if (ForeColorDisabled != value)
                {
                    Obcf.ForeColorDisabled = value;
                    Update(false);
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the ForeColorDisabled property.
        /// </summary>
        /// <returns>True if ForeColorDisabled is not default, false - otherwise.</returns>
        protected bool ShouldSerializeForeColorDisabled()
        {
            return ForeColorDisabled != Color.Transparent;
        }

        /// <summary>
        /// Resets the ForeColorDisabled property.
        /// </summary>
        protected void ResetForeColorDisabled()
        {
            ForeColorDisabled = Color.Transparent;
        }

        /// <summary>
        /// Gets or sets the foreground color for inner elements.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.ForeColorInner", "The foreground color for inner elements.")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorInner
        {
            get
            {
                if (_obcf == null)
                {
                    return Color.Transparent;
                }
                return _obcf.ForeColorInner;
            }
            set
            {
                if (ForeColorInner != value)
                {
                    Obcf.ForeColorInner = value;
                    Update(false);
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the ForeColorInner property.
        /// </summary>
        /// <returns>True if ForeColorInner is not default, false - otherwise.</returns>
        protected bool ShouldSerializeForeColorInner()
        {
            return ForeColorInner != Color.Transparent;
        }

        /// <summary>
        /// Resets the ForeColorInner property.
        /// </summary>
        protected void ResetForeColorInner()
        {
            ForeColorInner = Color.Transparent;
        }

        /// <summary>
        /// Gets or sets the foreground color for menu item elements.
        /// </summary>
        /// <remarks>If the <see cref="ForeColorMenuItem"/> property is not set, the <see cref="ForeColorOuter"/> is used.</remarks>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.ForeColorMenuItem", "The foreground color for menu item elements.")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorMenuItem
        {
            get
            {
                if (_obcf == null)
                {
                    return Color.Transparent;
                }
                return _obcf.ForeColorMenuItem;
            }
            set
            {
                if (ForeColorMenuItem != value)
                {
                    Obcf.ForeColorMenuItem = value;
                    Update(false);
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the ForeColorMenuItem property.
        /// </summary>
        /// <returns>True if ForeColorMenuItem is not default, false - otherwise.</returns>
        protected bool ShouldSerializeForeColorMenuItem()
        {
            return ForeColorMenuItem != Color.Transparent;
        }

        /// <summary>
        /// Resets the ForeColorMenuItem property.
        /// </summary>
        protected void ResetForeColorMenuItem()
        {
            ForeColorMenuItem = Color.Transparent;
        }

        /// <summary>
        /// Gets or sets the foreground color for outer elements.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.ForeColorOuter", "The foreground color for outer elements.")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorOuter
        {
            get
            {
                if (_obcf == null)
                {
                    return Color.Transparent;
                }
                return _obcf.ForeColorOuter;
            }
            set
            {
                if (ForeColorOuter != value)
                {
                    Obcf.ForeColorOuter = value;
                    Update(false);
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the ForeColorOuter property.
        /// </summary>
        /// <returns>True if ForeColorOuter is not default, false - otherwise.</returns>
        protected bool ShouldSerializeForeColorOuter()
        {
            return ForeColorOuter != Color.Transparent;
        }

        /// <summary>
        /// Resets the ForeColorOuter property.
        /// </summary>
        protected void ResetForeColorOuter()
        {
            ForeColorOuter = Color.Transparent;
        }

        /// <summary>
        /// Gets or sets the foreground color for text edit elements.
        /// </summary>
        /// <remarks>If the <see cref="ForeColorTextBox"/> property is not set, the <see cref="ForeColorInner"/> is used.</remarks>
        [C1Category("Appearance")]
        [C1Description("C1StatusBar.ForeColorTextBox", "The foreground color for text edit elements.")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Color ForeColorTextBox
        {
            get
            {
                if (_obcf == null)
                {
                    return Color.Transparent;
                }
                return _obcf.ForeColorTextBox;
            }
            set
            {
                if (ForeColorTextBox != value)
                {
                    Obcf.ForeColorTextBox = value;
                    Update(false);
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the ForeColorTextBox property.
        /// </summary>
        /// <returns>True if ForeColorTextBox is not default, false - otherwise.</returns>
        protected bool ShouldSerializeForeColorTextBox()
        {
            return ForeColorTextBox != Color.Transparent;
        }

        /// <summary>
        /// Resets the ForeColorTextBox property.
        /// </summary>
        protected void ResetForeColorTextBox()
        {
            ForeColorTextBox = Color.Transparent;
        }

        /// <summary>
        /// Specifies whether IDs of items get saved as they are at design-time
        /// instead of generating new unique ones on loading from XML.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool PermanentIDs
        {
            get
            {
                return _flags[FLAG_PermanentIDs];
            }
            set
            {
                _flags[FLAG_PermanentIDs] = value;
            }
        }

        /// <summary>
        /// Gets or sets rendering mode of the text.
        /// </summary>
        /// <remarks>
        /// In order to be consistent with overall UI appearance C1.Win.C1StatusBar.TextRenderingHint
        /// property is overriden by C1.Win.C1StatusBar.FontPadding property
        /// where neccessary.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public new TextRenderingHint TextRenderingHint
        {
            get
            {
                return base.TextRenderingHint;
            }
            set
            {
                base.TextRenderingHint = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control and all its parent controls are displayed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1StatusBar.Visible", "Gets or sets a value indicating whether the control and all its parent controls are displayed.")]
        [Localizable(true)]
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                C1RibbonForm ribbonForm = _ribbonForm as C1RibbonForm;
                if (ribbonForm != null && _ribbonForm == _parentControl)
                {
                    bool kcs = ribbonForm.KeepClientSize;
                    ribbonForm.KeepClientSize = false;
                    base.Visible = value;
                    ribbonForm.KeepClientSize = kcs;
                }
                else
                {
                    base.Visible = value;
                }
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AutoSizeElement AutoSizeElement
        {
            get
            {
                return base.AutoSizeElement;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), Localizable(false)]
        public Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), Localizable(false)]
        public Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        /// <overrides>Control.Padding</overrides>
        [Browsable(false), Localizable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override AnchorStyles Anchor
        {
            get
            {
                return base.Anchor;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Size MaximumSize
        {
            get
            {
                return base.MaximumSize;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Size MinimumSize
        {
            get
            {
                return base.MinimumSize;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(0)]
        public new int TabIndex
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ScrollBars ScrollBars
        {
            get
            {
                return base.ScrollBars;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Point ScrollPosition
        {
            get
            {
                return base.ScrollPosition;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Size ScrollSize
        {
            get
            {
                return base.ScrollSize;
            }
            set
            {
                if (IsHandleCreated) base.ScrollSize = value;
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ScrollTrack
        {
            get
            {
                return base.ScrollTrack;
            }
            set
            {
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a button, split button, tab group, gallery item etc. is clicked,
        /// ToggleButton's pressed state has changed, ComboBox's selected item has changed
        /// or other Ribbon events occur.
        /// </summary>
        [C1Category("Action")]
        [C1Description("C1StatusBar.RibbonEvent", "Occurs when other Ribbon events occur.")]
        public event RibbonEventHandler RibbonEvent;

        /// <summary>
        /// Raises the <see cref="RibbonEvent"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RibbonEventArgs"/> that contains the event data.</param> 
        protected virtual void OnRibbonEvent(RibbonEventArgs e)
        {
            RibbonEventHandler handler = RibbonEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs after the user clicks a hyperlink in the tooltip.
        /// </summary>
        [C1Category("Action")]
        [C1Description("C1StatusBar.ToolTipLinkClicked", "Occurs after the user clicks a hyperlink in the tooltip.")]
        public event ToolTipLinkClickedEventHandler ToolTipLinkClicked;

        /// <summary>
        /// Raises the <see cref="ToolTipLinkClicked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ToolTipLinkClickedEventArgs"/> that contains the event data.</param>
        protected virtual void OnToolTipLinkClicked(ToolTipLinkClickedEventArgs e)
        {
            ToolTipLinkClickedEventHandler handler = ToolTipLinkClicked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// This method is intended for internal usage.
        /// </summary>
        internal void RaiseToolTipLinkClicked(object sender, C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
        {
            if (!IsDisposed)
            {
                if (BasePopupForm.TopForm != null)
                {
                    BasePopupForm.TopForm.CloseAllPopups();
                }
                Util.HideTooltip(this, sender as C1SuperTooltip.C1SuperTooltipBase);
                OnToolTipLinkClicked(new ToolTipLinkClickedEventArgs(e.Button, e.HRef, e.Target));
            }
        }

        /// <summary>
        /// Occurs when the value of the VisualStyle property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("C1StatusBar.VisualStyleChanged", "Occurs when the value of the VisualStyle property changes.")]
        public event EventHandler VisualStyleChanged;

        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            EventHandler handler = VisualStyleChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs before a <see cref="RibbonControlHost"/> starts loading from XML.
        /// </summary>
        [C1Category("Serialization")]
        [C1Description("C1StatusBar.ControlHostFromXmlNode", "Occurs before a RibbonControlHost starts loading from XML.")]
        public event EventHandler<ControlHostFromXmlNodeEventArgs> ControlHostFromXmlNode;

        /// <summary>
        /// Raises the <see cref="ControlHostFromXmlNode"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ControlHostFromXmlNodeEventArgs"/> that contains the event data.</param>
        protected virtual void OnControlHostFromXmlNode(ControlHostFromXmlNodeEventArgs e)
        {
            EventHandler<ControlHostFromXmlNodeEventArgs> handler = ControlHostFromXmlNode;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the C1StatusBar control is loaded from XML.
        /// </summary>
        [C1Category("Serialization")]
        [C1Description("C1StatusBar.StatusBarDeserialized", "Occurs when the C1StatusBar control is loaded from XML.")]
        public event EventHandler<EventArgs> StatusBarDeserialized;

        /// <summary>
        /// Raises the <see cref="StatusBarDeserialized"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnStatusBarDeserialized(EventArgs e)
        {
            EventHandler<EventArgs> handler = StatusBarDeserialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when a <see cref="RibbonItem"/> is loaded from XML.
        /// </summary>
        [C1Category("Serialization")]
        [C1Description("C1StatusBar.ItemDeserialized", "Occurs when a RibbonItem is loaded from XML.")]
        public event EventHandler<ItemDeserializedEventArgs> ItemDeserialized;

        /// <summary>
        /// Raises the <see cref="ItemDeserialized"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ItemDeserializedEventArgs"/> that contains the event data.</param>
        protected virtual void OnItemDeserialized(ItemDeserializedEventArgs e)
        {
            EventHandler<ItemDeserializedEventArgs> handler = ItemDeserialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackColorChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DockChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ForeColorChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlAdded
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlRemoved
        {
            add { }
            remove { }
        }

        #endregion

        #region Public Methods

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="BeginUpdate"]/*' />
        public void BeginUpdate()
        {
            if (_updating > 0)
            {
                _updating++;
                return;
            }
            _updating = 1;
            // we need to suppress redraws after BeginUpdate
            if (IsHandleCreated)
            {
                Win32.SendMessage(Handle, Win32Const.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="EndUpdate"]/*' />
        public void EndUpdate()
        {
            if (_updating > 1)
            {
                _updating--;
                return;
            }

            if (_updating != 0)
            {
                _updating = 0;

                // we need to suppress redraws after BeginUpdate
                if (IsHandleCreated)
                {
                    Win32.SendMessage(Handle, Win32Const.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                    Invalidate(true);
                }

                // now force update layout
                Update(true, true);
            }
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="GetItemByName_String"]/*' />
        public Component GetItemByName(string name)
        {
            Component item = null;
            if (!string.IsNullOrEmpty(name))
            {
                if (RibbonUtil.SearchItemByName(name, _leftPaneItems, ref item))
                {
                    return item;
                }
                if (RibbonUtil.SearchItemByName(name, _rightPaneItems, ref item))
                {
                    return item;
                }
            }
            return null;
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="GetItemByID_String"]/*' />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Component GetItemByID(string ID)
        {
            return GetItemByName(ID);
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="GetItemAt_Point"]/*' />
        public Component GetItemAt(Point point)
        {
            Element element = base.HitTest(point);
            while (element != null && !(element is IRibbonElement))
            {
                element = element.Parent;
            }

            Component item = null;
            if (element != null)
            {
                IRibbonItem ribbonItem = ((IRibbonElement)element).RibbonItem;
                if (ribbonItem is RibbonItem)
                {
                    item = (Component)ribbonItem;
                }
            }
            if (item == null)
            {
                if (ClientRectangle.Contains(point))
                {
                    item = this;
                }
            }
            return item;
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="GetItemAt_Int_Int"]/*' />
        public Component GetItemAt(int x, int y)
        {
            return GetItemAt(new Point(x, y));
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="GetItemBounds_Component"]/*' />
        public Rectangle GetItemBounds(Component item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            Element itemElement = null;
            if (item is RibbonItem)
            {
                itemElement = ((RibbonItem)item)._xElement;
            }
            if (itemElement != null && itemElement.HostControl == this)
            {
                return GetBounds(itemElement);
            }
            return Rectangle.Empty;
        }

        #endregion

        #region Overrides

		/// <summary>
		/// Overrides <see cref="Control.CreateAccessibilityInstance"/>.
		/// </summary>
		/// <returns>A new <see cref="StatusBarAccessibleObject"/> for the <see cref="C1StatusBar"/>.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new StatusBarAccessibleObject(this);
		}

        /// <summary>
        /// Returns a value indicating whether the mouse cursor within the control's bounds.
        /// </summary>
        /// <returns>
        /// True if the mouse cursor is within the control's window.
        /// </returns>
        protected override bool IsMouseInsideXView()
        {
            return Util.IsMouseInWindow(Handle);
        }
        
        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnFontChanged_EventArgs"]/*' />
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _flags[FLAG_StyleSetNeedsRefresh] = true;
            if (_xStatusBar != null)
            {
                RibbonUtil.SetElementDirty(_xStatusBar);
            }
            UpdateState();
        }
        
        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="CreateHandle"]/*' />
        protected override void CreateHandle()
        {
            RibbonUtil.BenchmarkInclusive(4);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.BenchmarkExclusive(4);
                base.CreateHandle();
            }
            RibbonUtil.BenchmarkExit(4);
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnPaint_PaintEventArgs"]/*' />
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_updating != 0)
            {
                return;
            }
            RibbonUtil.BenchmarkInclusive(5);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.BenchmarkExclusive(5);
                if (_flags[FLAG_NeedUpdateState])
                {
                    _flags[FLAG_NeedUpdateState] = false;
                    UpdateToolTipSettings();
                    _xStatusBar.RightToLeft = Rtl;
                }
                if (_flags[FLAG_NeedReapplyTheme])
                {
                    _flags[FLAG_NeedReapplyTheme] = false;
                    _xStatusBar.ApplyTheme();
                }
                if (_flags[FLAG_NeedUpdateLayout])
                {
                    // Sizing grip bounds must be priorly arranged.
                    _xStatusBar.UpdateSizingGripVisibility();
                    _flags[FLAG_NeedUpdateLayout] = false;
                    UpdateStatusBarLayoutInner();
                }
                base.OnPaint(e);
            }
            RibbonUtil.BenchmarkExit(5);
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="WndProc_Message"]/*' />
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32Const.WM_ERASEBKGND && _updating != 0)
            {
                m.Result = new IntPtr(1);
                return;
            }

            if (m.Msg == Win32Const.WM_LBUTTONDOWN)
            {
                HideKeyTips();
            }

            if (m.Msg == Win32Const.WM_NCHITTEST)
            {
                int x = Win32.GET_X_LPARAM(m.LParam);
                int y = Win32.GET_Y_LPARAM(m.LParam);

                Rectangle sizingGrip;

                if (_xStatusBar.SizingGripVisible)
                {
                    sizingGrip = GetBounds(_xStatusBar.SizingGrip);
                    if (RectangleToScreen(sizingGrip).Contains(x, y))
                    {
                        m.Result = new IntPtr(Rtl ? Win32Const.HTBOTTOMLEFT : Win32Const.HTBOTTOMRIGHT);
                        return;
                    }
                }
                if (_ribbonForm != null && _ribbonForm.HasBorder && !_ribbonForm.HasGlassEffect)
                {
                    Rectangle bounds = ((Form)_ribbonForm).Bounds;
                    int bottomBorder = FormUtil.BorderThickness;
                    if (_ribbonForm.HasGlowBorder)
                    {
                        bottomBorder = _ribbonForm.IsMdiChild ? 1 : 0;
                    }
                    bounds = new Rectangle(bounds.X, bounds.Bottom - bottomBorder, bounds.Width, bottomBorder);
                    if (bounds.Contains(x, y))
                    {
                        m.Result = new IntPtr(Win32Const.HTTRANSPARENT);
                        return;
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnMouseUp_MouseEventArgs"]/*' />
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!IsDisposed)
            {
                base.OnMouseUp(e);
            }
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnEnabledChanged_EventArgs"]/*' />
        protected override void OnEnabledChanged(EventArgs e)
        {
            _xStatusBar.Enabled = this.Enabled;
            base.OnEnabledChanged(e);
            Update(false);
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnVisibleChanged_EventArgs"]/*' />
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (_ribbonForm != null && _ribbonForm.HasBorder)
            {
                _ribbonForm.InvalidateForm();
            }
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnRightToLeftChanged_EventArgs"]/*' />
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            UpdateState();
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="OnParentChanged_EventArgs"]/*' />
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (_parentControl != null)
            {
                // Redraw the whole StatusBar after the window has been unminimized.
                _parentControl.Resize -= ParentControl_Resize;
                _parentControl.VisibleChanged -= ParentControl_VisibleChanged;
            }
            _parentControl = Parent;
            if (_parentControl != null)
            {
                // Redraw the whole StatusBar after the window has been unminimized.
                _parentControl.Resize += ParentControl_Resize;
                _parentControl.VisibleChanged += ParentControl_VisibleChanged;
                if (!_flags[FLAG_Initialized] && !_flags[FLAG_Initializing])
                {
                    ((ISupportInitialize)this).BeginInit();
                    ((ISupportInitialize)this).EndInit();
                }
                else
                {
                    UpdateState();
                }
            }
        }

        private void ParentControl_Resize(object sender, EventArgs e)
        {
            Form parentForm = FindForm();
            if (parentForm != null && parentForm.WindowState == FormWindowState.Minimized)
            {
                if (BasePopupForm.TopForm != null)
                {
                    BasePopupForm.TopForm.CloseAllPopups();
                }
                OnMouseLeave(EventArgs.Empty);
            }
            Update(false, true);
        }

        private void ParentControl_VisibleChanged(object sender, EventArgs e)
        {
            Update(true, true);
        }

        private void ToolTip_LinkClicked(object sender, C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
		{
			RaiseToolTipLinkClicked(sender, e);
		}

        private void ImageListRecreateHandle(object sender, EventArgs e)
        {
            Update(true, true);
        }

        private void DetachSmallImageList(object sender, EventArgs e)
        {
            if (_smallImageList != null)
            {
                _smallImageList.RecreateHandle -= ImageListRecreateHandle;
                _smallImageList.Disposed -= DetachSmallImageList;
                _smallImageList = null;
            }
        }

        private void DetachLargeImageList(object sender, EventArgs e)
        {
            if (_largeImageList != null)
            {
                _largeImageList.RecreateHandle -= ImageListRecreateHandle;
                _largeImageList.Disposed -= DetachLargeImageList;
                _largeImageList = null;
            }
        }

        internal XStatusBar XStatusBar
        {
            get
            {
                return _xStatusBar;
            }
        }

        /// <summary>
        /// Indicates whether default RibbonStyle instance is attached to the current StatusBar instance (i.e. is part of the StatusBar style).
        /// </summary>
        private bool OwnsRibbonStyle
        {
            get
            {
                return _flags[FLAG_OwnsRibbonStyle];
            }
            set
            {
                _flags[FLAG_OwnsRibbonStyle] = value;
            }
        }

        /// <summary>
        /// Detaches the RibbonStyle instance from the current StatusBar instance.
        /// </summary>
        /// <remarks>The RibbonStyle will be disposed if the <see cref="OwnsRibbonStyle"/> property is true.</remarks>
        private void DetachRibbonStyle()
        {
            if (_ribbonStyle != null)
            {
                _ribbonStyle.StyleChanged -= RibbonStyleChanged;
                if (OwnsRibbonStyle)
                {
                    OwnsRibbonStyle = false;
                    _ribbonStyle.Dispose();
                }
                _ribbonStyle = null;
            }
        }

        internal bool StyleSetNeedsRefresh
        {
            get { return _flags[FLAG_StyleSetNeedsRefresh]; }
            set { _flags[FLAG_StyleSetNeedsRefresh] = value; }
        }
        
        internal bool AttachedToRibbonForm
        {
            get { return _ribbonForm != null; }
        }

        /// <summary>
        /// Indicates whether the access keys (underlined letters) are visible.
        /// </summary>
        internal bool AltMode
        {
            get
            {
                return _flags[FLAG_AltMode];
            }
            set
            {
                _flags[FLAG_AltMode] = value;
            }
        }

        /// <summary>
        /// Indicates whether the form has an aero-style border.
        /// </summary>
        internal bool HasAeroBorder
        {
            get
            {
                return FormUtil.IsAeroTheme && (_ribbonForm == null || (_ribbonForm.HasBorder && !_ribbonForm.IsMdiChild));
            }
        }

        /// <summary>
        /// Indicates whether text is displayed from right to left.
        /// </summary>
        internal bool Rtl
        {
            get
            {
                return RightToLeft == RightToLeft.Yes && (_ribbonForm == null || _ribbonForm.Rtl);
            }
        }

        /// <summary>
        /// Updates the appearance and/or the layout of the control.
        /// </summary>
        internal void Update(bool forceReapplyTheme)
        {
            if (forceReapplyTheme || VisualStyle != VisualStyle.Custom)
            {
                if (_updating == 0 && _parentControl != null)
                {
                    _flags[FLAG_NeedReapplyTheme] = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Updates the appearance and/or the layout of the control.
        /// </summary>
        /// <param name="updateAppearance">Indicates whether the appearance should be updated.</param>
        /// <param name="updateLayout">Indicates whether the layout should be updated.</param>
        internal void Update(bool updateAppearance, bool updateLayout)
        {
            if (_updating == 0 && _parentControl != null)
            {
                if (updateAppearance)
                {
                    _flags[FLAG_NeedReapplyTheme] = true;
                }
                if (updateLayout)
                {
                    _flags[FLAG_NeedUpdateLayout] = true;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Updates the control's appearance, layout, visual style and enabled state.
        /// </summary>
        /// <remarks>
        /// Use this method when a change is made which may change the VisualStyle, Theme, enabled status,
        /// the PressedBorderStyle, or the CheckedBorderStyle of an item.
        /// </remarks>
        internal void UpdateState()
        {
            _flags[FLAG_NeedUpdateState] = true;
            if (_updating == 0 && _parentControl != null)
            {
                _flags[FLAG_NeedReapplyTheme] = true;
                _flags[FLAG_NeedUpdateLayout] = true;
                Invalidate();
            }
        }

        private void UpdateToolTipSettings()
        {
            ToolTipSettings tts = _toolTipSettings;
            if (VisualStyle != VisualStyle.Custom)
            {
                switch (VisualStyle)
                {
                    case VisualStyle.Office2007Black:
                    case VisualStyle.Office2010Black:
                    case VisualStyle.Windows7:
                        tts.DefaultGradient = ToolTipGradient.Vista;
                        break;
                    case VisualStyle.Office2007Blue:
                    case VisualStyle.Office2010Blue:
                        tts.DefaultGradient = ToolTipGradient.Blue;
                        break;
                    case VisualStyle.Office2007Silver:
                    case VisualStyle.Office2010Silver:
                        tts.DefaultGradient = ToolTipGradient.Silver;
                        break;
                }
                tts.DefaultFont = Font;
                tts.ResetDefaultBackColor();
                tts.ResetDefaultForeColor();
                tts.ResetDefaultBorderColor();
                tts.ResetDefaultBorder();
                tts.ResetDefaultShadow();
                tts.ResetDefaultRoundedCorners();
                tts.ResetDefaultUseFading();
            }
            else
            {
                RibbonStyle rs = RibbonStyle;
                tts.DefaultGradient = (ToolTipGradient)rs.ConstSet[StyleConst.TooltipGradient];
                tts.DefaultFont = rs.FontSet[StyleFont.Tooltip].GetFont(Font);
                tts.DefaultBackColor = Util.MakeOpaque(rs.ColorSet[StyleColor.TooltipBackground]);
                tts.DefaultForeColor = rs.ColorSet[StyleColor.TooltipText];
                tts.DefaultBorderColor = rs.ColorSet[StyleColor.TooltipBorder];
                tts.DefaultBorder = rs.FlagSet[StyleFlag.TooltipBorder];
                tts.DefaultShadow = rs.FlagSet[StyleFlag.TooltipShadow];
                tts.DefaultRoundedCorners = rs.FlagSet[StyleFlag.TooltipRoundedCorners];
                tts.DefaultUseFading = rs.FlagSet[StyleFlag.TooltipUseFading];
            }
        }

        /// <summary>
        /// Updates the layout of the <see cref="C1StatusBar"/>.
        /// </summary>
        private void UpdateStatusBarLayoutInner()
        {
            Size clientSize = ClientSize;
            if (VisualStyle == VisualStyle.Custom)
            {
                clientSize.Height = RibbonStyle.ConstSet[StyleConst.StatusBarHeight];
            }
            else // VS2010, VS2007
            {
                clientSize.Height = Util.Scale(23);
                if (HasAeroBorder)
                {
                    clientSize.Height -= 1;
                }
            }
            ClientSize = clientSize;

            UpdateViewAreaWidth();
        }

        internal void UpdateViewAreaWidth()
        {
            if (_rightPaneWidth >= 0)
            {
                _xStatusBar.RightPaneArea.Width = Math.Min(_rightPaneWidth, _xStatusBar.MaxViewAreaWidth);
                return;
            }

            bool setDefaultWidth = false;
            if (DesignMode)
            {
                setDefaultWidth = true;
                foreach (RibbonItem ribbonItem in _rightPaneItems)
                {
                    if (!ribbonItem.IsDisposed && ribbonItem.Visible)
                    {
                        setDefaultWidth = false;
                        break;
                    }
                }
            }
            if (setDefaultWidth)
            {
                _xStatusBar.RightPaneArea.Width = Util.Scale(50);
            }
            else
            {
                _xStatusBar.RightPaneArea.SetFlags(Element.ElementFlags.AutoSize, true);
            }
        }

        internal void HandleAltKeyDown()
        {
            // handler is called under StatusBar HWND's thread
            if (!_flags[FLAG_AltMode])
            {
                _flags[FLAG_AltMode] = true;
                Update(true);
            }
        }

        internal void HandleAltKeyUp()
        {
            // handler is called under StatusBar HWND's thread
            if (_flags[FLAG_AltMode])
            {
                _flags[FLAG_AltMode] = false;
                Update(true);
            }
        }

        /// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="ProcessMnemonic_Char"]/*' />
        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessMnemonic(char charCode)
        {
            if (!RibbonUtil.CanProcessMnemonic(this))
            {
                return false;
            }
            if ((ModifierKeys & Keys.Alt) != 0)
            {
                IMnemonicElement el = FindMnemonicElement(_xStatusBar, charCode);
                if (el != null)
                {
                    return el.HandleMnemonic();
                }
            }
            return false;
        }

        private IMnemonicElement FindMnemonicElement(Element e, char mnemonicChar)
        {
            if (_lastMnemonicChar != mnemonicChar || _lastMnemonicElementEnumerator == null)
            {
                _lastMnemonicChar = mnemonicChar;
                _lastMnemonicElementEnumerator = FindMnemonicElements(e, mnemonicChar);
            }
            while (_lastMnemonicElementEnumerator.MoveNext())
            {
                if (((Element)_lastMnemonicElementEnumerator.Current).IsVisible)
                {
                    return _lastMnemonicElementEnumerator.Current;
                }
            }
            _lastMnemonicElementEnumerator = FindMnemonicElements(e, mnemonicChar);
            while (_lastMnemonicElementEnumerator.MoveNext())
            {
                if (((Element)_lastMnemonicElementEnumerator.Current).IsVisible)
                {
                    return _lastMnemonicElementEnumerator.Current;
                }
            }
            return null;
        }

        private IEnumerator<IMnemonicElement> FindMnemonicElements(Element element, char mnemonicChar)
        {
            List<IMnemonicElement> accessibleElements = new List<IMnemonicElement>(RibbonUtil.FindMnemonic(element, mnemonicChar));
            return accessibleElements.GetEnumerator();
        }

        /// <summary>
        /// Only for internal usage.
        /// </summary>
        /// <returns></returns>
        internal bool ContainsF10AsShortcut()
        {
            for (int i = 0; i < _shortcutKeys.Count; i++)
            {
                if (_shortcutKeys[i] == Keys.F10)
                {
                    foreach (XRibbonElement xe in _shortcutItems[i].SyncElements)
                    {
                        if (xe.Parent != null && xe.IsEnabled)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method is intended to process shortcuts and perform actions associated with keyboard events.
        /// </summary>
        /// <param name="msg">
        /// A Message, passed by reference, that represents the window message to process.
        /// </param>
        /// <param name="keyData">A Keys value that represents the keyboard event to process.</param>
        /// <returns>True, if message was processed - otherwise, False.</returns>
        /// <remarks>The method considers shortcuts for SharedItems only.</remarks>
        internal bool ProcessCmdKeyInternal(ref Message msg, Keys keyData)
        {
            // if more than one item shares key, only one will process the key
            // chosen process will have a sync element (button double clicked) 
            for (int i = 0; i < _shortcutKeys.Count; i++)
            {
                if (_shortcutKeys[i] == keyData)
                {
                    SharedItem si = _shortcutItems[i];
                    XRibbonElement e = null;
                    foreach (XRibbonElement xe in si.SyncElements)
                    {
                        if (xe.Parent != null)
                        {
                            e = xe;
                            break;
                        }
                    }
                    if (e != null && e.IsEnabled)
                    {
                        if (e is XRibbonButton)
                        {
                            HideKeyTips();
                            ((XRibbonButton)e).DoClick();
                        }
                        else if (e is XRibbonSplitButton)
                        {
                            HideKeyTips();
                            ((XRibbonSplitButton)e).DoClick();
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        private void HideKeyTips()
        {
            if (_ribbonForm is C1RibbonForm)
            {
                C1Ribbon ribbon = ((C1RibbonForm)_ribbonForm).Ribbon;
                if (ribbon != null && ribbon.Visible)
                {
                    ribbon.StopKeyTipMode();
                }
            }
        }

        internal void ClearShortcuts()
        {
            _shortcutItems.Clear();
            _shortcutKeys.Clear();
        }

        internal void AddShortcut(SharedItem item, Keys key)
        {
            if (key == Keys.None)
            {
                RemoveShortcut(item);
                return;
            }
            bool find = false;
            for (int i = 0; i < _shortcutItems.Count; i++)
            {
                if (_shortcutItems[i] == item)
                {
                    _shortcutKeys[i] = key;
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                _shortcutItems.Add(item);
                _shortcutKeys.Add(key);
            }
        }

        internal void RemoveShortcut(SharedItem item)
        {
            for (int n = _shortcutItems.Count - 1, i = 0; i <= n; i++)
            {
                if (_shortcutItems[i] == item)
                {
                    if (i < n)
                    {
                        _shortcutItems[i] = _shortcutItems[n];
                        _shortcutKeys[i] = _shortcutKeys[n];
                    }
                    _shortcutItems.RemoveAt(n);
                    _shortcutKeys.RemoveAt(n);
                    break;
                }
            }
        }

        #endregion

		#region IC1ThemeControl Interface
		/// <include file='Doc/C1StatusBar.xml' path='docs/Method[@name="ThemeChanged"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			C1ThemeProxy proxy = null;
			if (newTheme != null)
			{
				proxy = new C1ThemeProxy(newTheme);

				// Apply visual style
				VisualStyle vs = proxy.GetEnum<VisualStyle>("C1Ribbon\\VisualStyle", VisualStyle.Custom);
				if (vs != this.VisualStyle)
				{
					this.VisualStyle = vs;
				}
				if (vs != VisualStyle.Custom)
				{
					return;
				}
			}

			RibbonStyle rs = _ribbonStyle;
			bool addressToUs = false;
			if (rs == null || !OwnsRibbonStyle)
			{
				rs = new RibbonStyle();
				addressToUs = true;
			}

			if (proxy == null)
			{
				rs.Refresh(RibbonStyle.DefaultThemeColor, RibbonStyle.DefaultThemeLightness, false);
			}
			else
			{
				CommonTheme.UpdateRibbonStyle(rs, proxy);
			}

			if (addressToUs)
			{
				RibbonStyle = rs;
				OwnsRibbonStyle = true;
			}
		}
		#endregion
    }
#endif
}
