/*
 * Hosts a set of input components on one scrollable root element and gives them shared data
 * binding, layout, tooltips, theming and mouse routing. Most appearance and scroll properties
 * forward to the root XInputPanel element created in Initialize. BeginUpdate/EndUpdate and the
 * initializing/finalizing flags share one rule: ReapplyTheme and painting are skipped while any of
 * them is active, and the last EndUpdate or EndInit applies the theme once. Load and Save read and
 * write the panel, its tooltip settings and its items as one "inputPanel" XML element, with
 * defaults that match on both sides. ThemeChanged fills a panel-owned InputStyle from a theme
 * proxy's keyed paths.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using C1.Util.Win;
using C1.Util.Licensing;
using C1.Framework;
using C1.Util;
using C1.Win.SuperTooltip;
using C1.Win.Themes.Shared;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    [ToolboxItem(true)]
    [Designer("C1.Win.InputPanel.Design.GaldaZoPanelDesigner, C1.Win.InputPanel.6.Design, Version=6.0.20223.584")]
    [ToolboxBitmap(typeof(GaldaZoPanel), "GaldaZoPanel.png")]
    [C1Description("GaldaZoPanel", "Represents a control that hosts a set of InputComponent components and supports automatic binding, layout, and styling.")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [ComVisible(true)]
    public partial class GaldaZoPanel : GaldaZoPanelBase, ISupportInitialize, IInputComponent, IC1ThemeControl
    {
        /// <summary>
        /// Root element of the panel. BackColor, ForeColor, border, background image and scroll
        /// properties read and write it directly. It is created in Initialize and disposed and set
        /// to null in Dispose, so members reached after disposal must not assume it exists.
        /// </summary>
        private XInputPanel _xInputPanel;
        internal Color _errorFrameColor = Color.Red;
        internal int _errorFrameThickness = 2;
        /// <summary>
        /// Multiplier passed to the style font set when tooltip and element fonts are built.
        /// UpdateFontZoom changes it and clears the font cache.
        /// </summary>
        private float _fontZoomFactor = 1;
        /// <summary>
        /// Layout zoom grown by ScaleControl and used by Zoom/Unzoom. ScaleControl keeps it at 1 or
        /// more, and DesignScaleFactor accepts only values from 1 up to but not including 10.1.
        /// </summary>
        private float _zoomFactor = 1f;
        private InputComponentCollection _items;
        /// <summary>
        /// Nesting depth of BeginUpdate calls. Redraw is turned off on the move from 0 to 1 and
        /// back on, with a theme reapply, only when EndUpdate brings it from 1 to 0.
        /// </summary>
        private int _updating;
        private BindingManager _dataManager;
        private Padding _padding;
        private Size _childSpacing;
        private int _groupIndent;
        private ToolTipSettings _toolTipSettings;
        /// <summary>
        /// Component that received a left mouse button down. Until a left button up arrives, every
        /// mouse move, down and up goes to it, even when the pointer is over another component.
        /// </summary>
        private InputComponent _captureComponent;
        /// <summary>
        /// Component last known to be under the mouse. RaiseEnterLeaveEvents compares each
        /// hit-tested component with it to raise MouseLeave on the old one and MouseEnter on the
        /// new one.
        /// </summary>
        private InputComponent _mouseComponent;
        private ImageList _imageList;
        private bool _mouseWheelEdit;
        /// <summary>
        /// True between BeginInit and EndInit and while Initialize runs. It defers ReadOnly
        /// propagation and, through UpdatingSuppressed, suppresses theme reapplication and
        /// painting.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set at the start of Dispose(true). Mouse, focus and wheel handlers check it and return
        /// early, so no input events reach items that are being cleared.
        /// </summary>
        private bool _finalizing;
        /// <summary>
        /// Lets OnCursorChanged pass the event to the base class only while a Cursor, Site or
        /// parent-cursor change is in progress.
        /// </summary>
        private bool _cursorChanging;
        private bool _readOnly;
        /// <summary>
        /// Set when focus is lost while a focused element exists and some form is still active.
        /// OnGotFocus clears it after the base handler has run.
        /// </summary>
        private bool _pendingFocus;
        /// <summary>
        /// Tells the styling code to rebuild its style set. Font changes, zoom changes and input
        /// style changes set it.
        /// </summary>
        private bool _styleSetNeedsRefresh;
        /// <summary>
        /// True only for an InputStyle created by ThemeChanged. DetachInputStyle disposes the style
        /// only when this is set, so the shared InputStyle.Instance is unsubscribed but never
        /// disposed.
        /// </summary>
        private bool _ownsInputStyle;
        /// <summary>
        /// While true, SetBoundsCore passes the requested size through without running AdjustSize.
        /// </summary>
        private bool _setSizeInternal;
        internal XInputElement NotValidatedElement;
        private InputStyle _inputStyle;

        /// <summary>
        /// State segments appended to element paths to form theme keys. For example, sButtons +
        /// sHot + "Background" gives "GaldaZoPanel\Elements\Buttons\Hot\Background".
        /// </summary>
        private const string sDefault = "Default\\";
        private const string sInactive = "Inactive\\";
        private const string sDisabled = "Disabled\\";
        private const string sHot = "Hot\\";
        private const string sHotPressed = "HotPressed\\";
        private const string sPressed = "Pressed\\";
        private const string sHotToggled = "HotToggled\\";
        /// <summary>
        /// Each path constant extends its parent path, so keys nest. For example, sCheckBoxBox is
        /// "GaldaZoPanel\Elements\CheckBox\Box\" and sCalendarHeader is
        /// "GaldaZoPanel\DropDowns\Calendar\Header\".
        /// </summary>
        private const string sRoot = "GaldaZoPanel\\";
        private const string sMainPalette = sRoot + "Palette\\";
        private const string sContent = sRoot + "Content\\";
        private const string sElements = sRoot + "Elements\\";
        private const string sGroupHeader = sElements + "GroupHeader\\";
        private const string sButtons = sElements + "Buttons\\";
        private const string sCheckBox = sElements + "CheckBox\\";
        private const string sCheckBoxBox = sCheckBox + "Box\\";
        private const string sCheckMark = sCheckBox + "Mark\\";
        private const string sEditBox = sElements + "EditBox\\";
        private const string sProgressBar = sElements + "ProgressBar\\";
        private const string sTrackBar = sElements + "TrackBar\\";
        private const string sElemMisc = sElements + "Miscellaneous\\";
        private const string sDropDowns = sRoot + "DropDowns\\";
        private const string sMenuHeader = sDropDowns + "MenuHeader\\";
        private const string sMenuItems = sDropDowns + "MenuItems\\";
        private const string sMenuCheck = sDropDowns + "MenuCheck\\";
        private const string sSubmenuArrow = sDropDowns + "SubmenuArrow\\";
        private const string sButtonBox = sDropDowns + "ButtonBox\\";
        private const string sCalendar = sDropDowns + "Calendar\\";
        private const string sCalendarHeader = sCalendar + "Header\\";
        private const string sDropMisc = sDropDowns + "Miscellaneous\\";
        private const string sScrollBars = sRoot + "ScrollBars\\";
        private const string sSB_Buttons = sScrollBars + "Buttons\\";
        private const string sSB_Thumb = sScrollBars + "Thumb\\";
        private const string sTooltips = sRoot + "Tooltips\\";
        private const string sTooltipStyle = sTooltips + "TooltipStyle\\";

        #region C1ThemeControl
        /// <summary>
        /// When true, ThemeChanged also passes the new theme to every hosted control in Items that
        /// has a public ThemeChanged method. When false, only the panel's own style and background
        /// change.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [DefaultValue(true)]
        [C1Description("GaldaZoPanel.IsThemedControlHost", "Indicating whether the theme applies to the InputControlHost.")]
        public bool IsThemedControlHost { get; set; } = true;
        #endregion

        /// <summary>
        /// NoInlining keeps Assembly.GetCallingAssembly reporting the assembly that called the
        /// constructor. ProviderInfo.Validate runs only when that assembly fails
        /// InputUtil.CheckKnownSignatures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GaldaZoPanel()
        {
            if (!InputUtil.CheckKnownSignatures(Assembly.GetCallingAssembly()))
                ProviderInfo.Validate(typeof(GaldaZoPanel), this);
            Initialize();
        }

        private void Initialize()
        {
            // Raised for the whole setup so that property setters called below skip ReapplyTheme
            // and ReadOnly propagation before the items and styles exist.
            _initializing = true;
            _xInputPanel = new XInputPanel(this);
            // The root element must be assigned to Element before the item collection and binding
            // manager are built, because both are given this panel.
            Element = _xInputPanel;
            _items = new InputComponentCollection(this);
            _dataManager = new BindingManager(this);
            // The control paints its whole surface itself. OnBackColorChanged clears this style
            // once a translucent BackColor needs the standard background painted underneath.
            SetStyle(ControlStyles.Opaque, true);
            _styleSetNeedsRefresh = true;

            //Set default values
            base.Padding = Padding.Empty;
            // Written to the field rather than the Padding property so that no PaddingChanged
            // event and no theme reapply happen during construction. The base padding above stays
            // empty because AdjustSize and layout use this panel-level value instead.
            _padding = InputConst.PanelDefaultPadding;
            _childSpacing = new Size(4, 2);
            _groupIndent = 8;
            _mouseWheelEdit = true;
            // The base scroll bars stay off. The public ScrollBars property of this class forwards
            // to the root element's scroll panel instead.
            base.ScrollBars = ScrollBars.None;
            AutoSizeElement = AutoSizeElement.Both;
            ShowToolTips = true;
            // Tooltip defaults are built from the inner tooltip and the current font. The
            // LinkClicked subscription is moved to a new tooltip object by ResubscribeTooltip.
            _toolTipSettings = new ToolTipSettings(InnerTooltip, Font);
            InnerTooltip.LinkClicked += ToolTip_LinkClicked;
            // Set through base because the BorderStyle override below discards assignments, so
            // BorderStyle stays None after this line.
            base.BorderStyle = BorderStyle.None;

            // Notify to system that this control will handle focus by itself. 
            HandleElementFocus = true;

            // Cleared without a theme reapply. ReapplyTheme runs later, through EndInit, EndUpdate
            // or a property change.
            _initializing = false;
        }

        /// <summary>
        /// Moves the link handler from the previous tooltip object to its replacement, so only one
        /// tooltip raises ToolTipLinkClicked at a time.
        /// </summary>
        protected override void ResubscribeTooltip(C1SuperTooltipBase oldTooltip, C1SuperTooltipBase newTooltip)
        {
            oldTooltip.LinkClicked -= ToolTip_LinkClicked;
            newTooltip.LinkClicked += ToolTip_LinkClicked;
        }

        /// <summary>
        /// _finalizing is set before the items are cleared so that mouse and focus handlers
        /// triggered during teardown return early. The root element and the input style are
        /// released only after base.Dispose, so the base class can still reach Element while it
        /// disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _finalizing = true;
                _items.Clear(true);
            }
            base.Dispose(disposing);
            if (disposing)
            {
                if (_xInputPanel != null)
                {
                    _xInputPanel.Dispose();
                    _xInputPanel = null;
                }
                DetachInputStyle();
            }
        }

        /// <summary>
        /// Only raises the flag. Anything deferred meanwhile, such as ReadOnly propagation or theme
        /// reapplication, is done in EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        /// <summary>
        /// The flag must be cleared first, because UpdateReadOnly and ReapplyTheme would otherwise
        /// do nothing. Items then receive the culture and read-only state set during
        /// initialization, and a single theme pass runs.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            _items.UpdateCultureInfo();
            _items.UpdateReadOnly();
            ReapplyTheme();
        }

        bool IInputComponent.Initializing
        {
            get { return Initializing; }
        }

        /// <summary>
        /// The collection designer and nested components reach the items through this member.
        /// </summary>
        InputComponentCollection IInputComponent.GetComponents()
        {
            return _items;
        }

        /// <summary>
        /// Returns the children of the inner panel, the element list that the items' elements
        /// belong to.
        /// </summary>
        ElementList IInputComponent.GetElements()
        {
            return _xInputPanel.InnerPanel.Children;
        }

        /// <summary>
        /// Item types offered by the collection editor. Panels and hosted controls appear along
        /// with the simple inputs.
        /// </summary>
        NewItemType[] IInputComponent.GetEditorNewItemTypes()
        {
            return new NewItemType[] { NewItemType.InputGroupHeader, NewItemType.InputButton, NewItemType.InputCheckBox,
                NewItemType.InputComboBox, NewItemType.InputDataNavigator, NewItemType.InputDatePicker, NewItemType.InputImage,
                NewItemType.InputLabel, NewItemType.InputHtmlLabel, NewItemType.InputMaskedTextBox, NewItemType.InputMenu,
                NewItemType.InputNumericBox, NewItemType.InputProgressBar, NewItemType.InputRadioButton,
                NewItemType.InputSeparator, NewItemType.InputSplitButton, NewItemType.InputTextBox, NewItemType.InputTimePicker, NewItemType.InputTrackBar,
                NewItemType.InputControlHost, NewItemType.InputFlowPanel, NewItemType.InputGridPanel};
        }

        /// <summary>
        /// Index 0 selects the first entry of the list above, InputGroupHeader, as the editor's
        /// default new item type.
        /// </summary>
        int IInputComponent.GetDefaultNewTypeIndex()
        {
            return 0;
        }

        string IInputComponent.GetEditorCaption()
        {
            return DesignStrings.Misc.PanelCollectionEditor;
        }

        /// <summary>
        /// Parses the whole file into an XmlDocument before any state changes, so a malformed file
        /// throws before the panel is cleared.
        /// </summary>
        public void Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            Load(doc);
        }

        public void Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            Load(doc);
        }

        /// <summary>
        /// Replaces the panel's contents with those described by the document. Attributes that are
        /// missing fall back to the same defaults Save omits, so a Save/Load round trip restores
        /// the panel. In a designer host the changes are wrapped in one transaction that is
        /// committed on success and cancelled on failure.
        /// </summary>
        public void Load(XmlDocument doc)
        {
            // The XPath is relative to the document node, so the root element itself must be named
            // "inputPanel". Otherwise an XmlException is thrown before anything is changed.
            XmlNode panelNode = doc.SelectSingleNode("inputPanel");
            if (panelNode == null)
                throw new XmlException(Strings.NoInputPanelInXML);
            Exception exception = null;
            System.ComponentModel.Design.DesignerTransaction transaction = null;
            // Called before the try block and paired with the EndUpdate after the catch, so the
            // update depth returns to its earlier value whether or not loading fails.
            BeginUpdate();
            ISite site = Site;
            if (site != null)
            {
                IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (host != null)
                    transaction = host.CreateTransaction(string.Format(DesignStrings.Misc.LoadXFromXML, site.Name));
            }
            try
            {
                // In a designer, items are removed through the design surface services so that
                // sited items are disposed and the change is recorded. At run time the collection
                // is simply cleared.
                if (DesignMode)
                    PurgeItemsAtDesignTime(true);
                else
                    _items.Clear(true);

                string str = XmlUtil.Read(panelNode, "visualStyle", string.Empty);

                str = XmlUtil.Read(panelNode, "font", string.Empty);
                TypeConverter converter;
                if (str.Length > 0)
                {
                    converter = TypeDescriptor.GetConverter(typeof(Font));
                    Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
                }
                else
                    ResetFont();

                str = XmlUtil.Read(panelNode, "cursor", string.Empty);
                if (str.Length > 0)
                {
                    converter = TypeDescriptor.GetConverter(typeof(Cursor));
                    Cursor = (Cursor)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
                }
                else
                    ResetCursor();

                // The hex form takes precedence over the decimal one. "FF0000FF" parsed with
                // AllowHexSpecifier becomes the signed int 0xFF0000FF, and Color.FromArgb turns it
                // into opaque blue. Save writes only the hex form.
                str = XmlUtil.Read(panelNode, "backColor0x", string.Empty);
                if (str.Length > 0)
                    BackColor = Color.FromArgb(int.Parse(str, NumberStyles.AllowHexSpecifier));
                else
                {
                    str = XmlUtil.Read(panelNode, "backColor", string.Empty);
                    if (str.Length > 0)
                        BackColor = Color.FromArgb(int.Parse(str));
                    else
                        ResetBackColor();
                }

                str = XmlUtil.Read(panelNode, "foreColor0x", string.Empty);
                if (str.Length > 0)
                    ForeColor = Color.FromArgb(int.Parse(str, NumberStyles.AllowHexSpecifier));
                else
                {
                    str = XmlUtil.Read(panelNode, "foreColor", string.Empty);
                    if (str.Length > 0)
                        ForeColor = Color.FromArgb(int.Parse(str));
                    else
                        ResetForeColor();
                }

                BackgroundImage = XmlUtil.ReadImage(panelNode, "backgroundImage");
                str = XmlUtil.Read(panelNode, "backgroundImageLayout", string.Empty);
                // Enum.Parse is case-sensitive here and throws on an unknown name, which cancels
                // the designer transaction and rethrows.
                if (str.Length > 0)
                    BackgroundImageLayout = (ImageLayout)Enum.Parse(typeof(ImageLayout), str);
                else
                    BackgroundImageLayout = ImageLayout.Tile;

                BorderThickness = XmlUtil.Read(panelNode, "borderThickness", 0);
                // The border color starts from the style default, is replaced by the hex attribute
                // if present, and otherwise by the decimal "borderColor" attribute. This matches
                // Save, which omits the attribute when the color equals the default.
                int defaultValue = InputStyle.BorderDefaultColor.ToArgb();
                str = XmlUtil.Read(panelNode, "borderColor0x", string.Empty);
                if (str.Length > 0)
                    defaultValue = int.Parse(str, NumberStyles.AllowHexSpecifier);
                else
                    defaultValue = XmlUtil.Read(panelNode, "borderColor", defaultValue);
                BorderColor = Color.FromArgb(defaultValue);

                defaultValue = 2;
                ErrorFrameThickness = XmlUtil.Read(panelNode, "errorFrameThickness", defaultValue);
                defaultValue = InputStyle.ErrorFrameDefaultColor.ToArgb();
                str = XmlUtil.Read(panelNode, "errorFrameColor0x", string.Empty);
                if (str.Length > 0)
                    defaultValue = int.Parse(str, NumberStyles.AllowHexSpecifier);
                else
                    defaultValue = XmlUtil.Read(panelNode, "errorFrameColor", defaultValue);
                ErrorFrameColor = Color.FromArgb(defaultValue);

                // The Size converter with the invariant culture parses "4, 2" as width 4 and
                // height 2, the same string Save treats as the default.
                converter = TypeDescriptor.GetConverter(typeof(Size));
                str = XmlUtil.Read(panelNode, "childSpacing", "4, 2");
                ChildSpacing = (Size)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);

                defaultValue = 8;
                GroupIndent = XmlUtil.Read(panelNode, "groupIndent", defaultValue);

                str = XmlUtil.Read(panelNode, "padding", string.Empty);
                if (str.Length > 0)
                {
                    converter = TypeDescriptor.GetConverter(typeof(Padding));
                    Padding = (Padding)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
                }
                else
                    ResetPadding();

                ForceScrollBars = XmlUtil.Read(panelNode, "forceScrollBars", false);
                SmoothScrolling = XmlUtil.Read(panelNode, "smoothScrolling", false);
                MouseWheelEdit = XmlUtil.Read(panelNode, "mouseWheelEdit", true);

                // Only element children are used. "toolTipSettings" configures the tooltip, and
                // every other element becomes an input component whose type InputComponent.Create
                // chooses from the node.
                foreach (XmlNode itemNode in panelNode.ChildNodes)
                {
                    if (itemNode.NodeType == XmlNodeType.Element)
                    {
                        if (itemNode.Name == "toolTipSettings")
                            _toolTipSettings.Load(itemNode);
                        else
                        {
                            InputComponent ic = InputComponent.Create(itemNode, this);
                            // The component is added before Load so that it already belongs to
                            // this panel while it reads its own node and any nested children.
                            _items.Add(ic);
                            ic.Load(itemNode);
                        }
                    }
                }
                // Applied after the items exist. The ReadOnly setter pushes the value to the items
                // only when it changes and the panel is not initializing.
                ReadOnly = XmlUtil.Read(panelNode, "readOnly", false);
                // ItemDeserialized fires for every component before InputPanelDeserialized fires
                // once for the panel.
                CollectionDeserialized(_items);
                OnInputPanelDeserialized(EventArgs.Empty);
                if (transaction != null)
                    transaction.Commit();
            }
            catch (Exception ex)
            {
                exception = ex;
                if (transaction != null)
                    transaction.Cancel();
            }
            // EndUpdate runs before a failure is rethrown, so redraw and theming resume even when
            // loading fails.
            EndUpdate();
            if (exception != null)
                throw exception;
            // Runs only after a successful load, so the rules that disable components on missing
            // data see the new items.
            UpdateEnabledAfterShow();
        }

        /// <summary>
        /// Depth-first walk in which nested components are reported before their owner. For
        /// top-level items [X, Y] where X holds [a], the events fire for a, X, Y in that order. A
        /// null collection ends that branch.
        /// </summary>
        private void CollectionDeserialized(InputComponentCollection cc)
        {
            if (cc != null)
            {
                for (int i = 0; i < cc.Count; i++)
                {
                    InputComponent ic = cc[i];
                    CollectionDeserialized(ic.GetComponents());
                    OnItemDeserialized(new ItemDeserializedEventArgs(ic));
                }
            }
        }

        public void Save(string fileName)
        {
            Save(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// The writer is closed in finally, so the file handle is released even if serialization
        /// throws midway.
        /// </summary>
        public void Save(string fileName, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = XmlWriter.Create(fileName, settings);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        public void Save(Stream stream)
        {
            Save(stream, Encoding.UTF8);
        }

        /// <summary>
        /// XmlWriter.Close also closes the stream passed in, unless the writer settings say
        /// otherwise, and these settings do not.
        /// </summary>
        public void Save(Stream stream, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = XmlWriter.Create(stream, settings);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// All attributes are written first, because XmlWriter accepts attributes only before any
        /// child element. Tooltip settings and items follow as child elements. Defaults are left
        /// out so that Load's fallbacks restore them.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("inputPanel");

            // ShouldSerializeFont and ShouldSerializeCursor are looked up by reflection on the
            // runtime type. When no such non-public instance method is found, the attribute is not
            // written and Load resets the property.
            MethodInfo mi = GetType().GetMethod("ShouldSerializeFont", BindingFlags.NonPublic | BindingFlags.Instance);
            string str;
            if (mi != null && (bool)mi.Invoke(this, null))
            {
                str = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", str);
            }
            mi = GetType().GetMethod("ShouldSerializeCursor", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null && (bool)mi.Invoke(this, null))
            {
                str = TypeDescriptor.GetConverter(typeof(Cursor)).ConvertToString(null, CultureInfo.InvariantCulture, Cursor);
                writer.WriteAttributeString("cursor", str);
            }

            // Colors are written as eight hex digits of ARGB, so Color.Red becomes "FFFF0000".
            // Load parses this back with AllowHexSpecifier.
            if (ShouldSerializeBackColor())
                writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
            if (ShouldSerializeForeColor())
                writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
            if (BackgroundImage != null)
                XmlUtil.WriteImage(writer, "backgroundImage", BackgroundImage);
            if (BackgroundImageLayout != ImageLayout.Tile)
                writer.WriteAttributeString("backgroundImageLayout", BackgroundImageLayout.ToString());

            XmlUtil.Write(writer, "borderThickness", BorderThickness, 0);
            if (BorderColor != InputStyle.BorderDefaultColor)
                writer.WriteAttributeString("borderColor0x", (BorderColor.ToArgb().ToString("X8")));
            // The same default values Load uses are passed, 2 here and 8 for groupIndent below, so
            // a value equal to its default is handled the same way on both sides.
            int defaultValue = 2;
            XmlUtil.Write(writer, "errorFrameThickness", ErrorFrameThickness, defaultValue);
            if (ErrorFrameColor != InputStyle.ErrorFrameDefaultColor)
                writer.WriteAttributeString("errorFrameColor0x", (ErrorFrameColor.ToArgb().ToString("X8")));

            str = TypeDescriptor.GetConverter(typeof(Size)).ConvertToString(null, CultureInfo.InvariantCulture, ChildSpacing);
            XmlUtil.Write(writer, "childSpacing", str, "4, 2");
            defaultValue = 8;
            XmlUtil.Write(writer, "groupIndent", GroupIndent, defaultValue);
            if (ShouldSerializePadding())
            {
                str = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, CultureInfo.InvariantCulture, Padding);
                writer.WriteAttributeString("padding", str);
            }
            XmlUtil.Write(writer, "forceScrollBars", ForceScrollBars, false);
            XmlUtil.Write(writer, "smoothScrolling", SmoothScrolling, false);
            XmlUtil.Write(writer, "mouseWheelEdit", MouseWheelEdit, true);
            XmlUtil.Write(writer, "readOnly", ReadOnly, false);
            _toolTipSettings.Save(writer);

            foreach (InputComponent ic in _items)
                ic.Save(writer);

            writer.WriteEndElement();
        }

        #region Public Properties

        [C1Category(C1Category.Behavior)]
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [C1Description("GaldaZoPanel.AutoSize", "Indicates whether the size of the control automatically adjusts.")]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                if (base.AutoSize != value)
                {
                    base.AutoSize = value;
                    if (value)
                        base.Size = AdjustSize(base.Size.Width, base.Size.Height);
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        [C1Category(C1Category.Appearance)]
        [C1Description("GaldaZoPanel.ScrollBars", "Gets or sets which scroll bars should appear on the GaldaZoPanel.")]
        public ScrollBars ScrollBars
        {
            get { return XInputPanel.ScrollBars; }
            set { XInputPanel.ScrollBars = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputStyle InputStyle
        {
            get 
            {
                if (_inputStyle == null)
                {
                    _inputStyle = InputStyle.Instance;
                    _inputStyle.StyleChanged += new EventHandler(InputStyleChanged);
                }
                return _inputStyle;
            }
            set
            {
                // Assigning a different style unsubscribes the old one (and disposes it only if
                // the panel created it), subscribes the new one, and reapplies styling
                // immediately. Assigning null leaves the getter to fall back to the shared
                // instance on the next read.
                if (_inputStyle != value)
                {
                    DetachInputStyle();
                    _inputStyle = value;
                    if (value != null)
                        _inputStyle.StyleChanged += new EventHandler(InputStyleChanged);
                    InputStyleChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Marks the style set for rebuild and the root element dirty, then reapplies the theme.
        /// The reapply is skipped while updates are suppressed.
        /// </summary>
        private void InputStyleChanged(object sender, EventArgs e)
        {
            _styleSetNeedsRefresh = true;
            InputUtil.SetElementDirty(_xInputPanel);
            ReapplyTheme();
        }

        #region Painting related

        /// <summary>
        /// Stored on the root element. Color.Empty means no explicit color, which is what
        /// ResetBackColor sets and what ShouldSerializeBackColor treats as the default.
        /// </summary>
        public override Color BackColor
        {
            get { return _xInputPanel.BackColor; }
            set { _xInputPanel.BackColor = value; }
        }

        protected bool ShouldSerializeBackColor()
        {
            return !(BackColor.IsEmpty);
        }

        public override void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        public override Color ForeColor
        {
            get { return _xInputPanel.ForeColor; }
            set { _xInputPanel.ForeColor = value; }
        }

        protected bool ShouldSerializeForeColor()
        {
            return !(ForeColor.IsEmpty);
        }

        public override void ResetForeColor()
        {
            ForeColor = Color.Empty;
        }

        public override Image BackgroundImage
        {
            get { return _xInputPanel.BackgroundImage; }
            set { _xInputPanel.BackgroundImage = value; }
        }

        public override ImageLayout BackgroundImageLayout
        {
            get { return _xInputPanel.BackgroundImageLayout; }
            set { _xInputPanel.BackgroundImageLayout = value; }
        }

        [C1Category(C1Category.Appearance)]
        [DefaultValue(0)]
        [Localizable(true)]
        [C1Description("GaldaZoPanel.BorderThickness", "The thickness of the border.")]
        public int BorderThickness
        {
            get { return _xInputPanel.BorderThickness; }
            set { _xInputPanel.BorderThickness = value; }
        }

        [C1Category(C1Category.Appearance)]
        [C1Description("GaldaZoPanel.BorderColor", "The color of the border.")]
        public Color BorderColor
        {
            get { return _xInputPanel.BorderColor; }
            set { _xInputPanel.BorderColor = value; }
        }

        /// <summary>
        /// Serialized only when the color differs from the style's default border color, matching
        /// the check in Save.
        /// </summary>
        protected bool ShouldSerializeBorderColor()
        {
            return BorderColor != InputStyle.BorderDefaultColor;
        }

        protected void ResetBorderColor()
        {
            BorderColor = InputStyle.BorderDefaultColor;
        }

        [C1Category(C1Category.Appearance)]
        [DefaultValue(2)]
        [Localizable(true)]
        [C1Description("GaldaZoPanel.ErrorFrameThickness", "The frame thickness for invalid input visual alert.")]
        public int ErrorFrameThickness
        {
            get { return _errorFrameThickness; }
            // Only a real change marks the root element dirty, so repeated assignments of the same
            // thickness cause no re-layout.
            set
            {
                if (_errorFrameThickness != value)
                {
                    _errorFrameThickness = value;
                    _xInputPanel.SetDirty();
                }
            }
        }

        [C1Category(C1Category.Appearance)]
        [C1Description("GaldaZoPanel.ErrorFrameColor", "The color that is used for invalid input visual alert.")]
        public Color ErrorFrameColor
        {
            get { return _errorFrameColor; }
            set
            {
                if (_errorFrameColor != value)
                {
                    _errorFrameColor = value;
                    _xInputPanel.SetDirty();
                }
            }
        }

        protected bool ShouldSerializeErrorFrameColor()
        {
            return ErrorFrameColor != InputStyle.ErrorFrameDefaultColor;
        }

        protected void ResetErrorFrameColor()
        {
            ErrorFrameColor = InputStyle.ErrorFrameDefaultColor;
        }

        [C1Category(C1Category.Appearance)]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("GaldaZoPanel.ImageList", "The ImageList to get the images to display on the input panel.")]
        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
            // Handler delegates are rebuilt for each change. Removal still works because delegates
            // to the same target and method compare equal. Subscribing to Disposed lets the panel
            // drop the list as soon as it is disposed elsewhere.
            set
            {
                if (_imageList != value)
                {
                    EventHandler recreateHandler = new EventHandler(ImageListRecreateHandle);
                    EventHandler disposedHandler = new EventHandler(DetachImageList);
                    if (_imageList != null)
                    {
                        _imageList.RecreateHandle -= recreateHandler;
                        _imageList.Disposed -= disposedHandler;
                    }
                    _imageList = value;
                    if (value != null)
                    {
                        value.RecreateHandle += recreateHandler;
                        value.Disposed += disposedHandler;
                    }
                    ReapplyTheme();
                }
            }
        }

        #endregion

        [C1Category(C1Category.Layout)]
        [DefaultValue(typeof(Size), "4, 2")]
        [Localizable(true)]
        [C1Description("GaldaZoPanel.ChildSpacing", "The spacing between input components.")]
        public Size ChildSpacing
        {
            get
            {
                return _childSpacing;
            }
            // Spacing changes go through ReapplyTheme rather than only marking the element dirty.
            // GroupIndent below only marks it dirty.
            set
            {
                if (value != ChildSpacing)
                {
                    _childSpacing = value;
                    ReapplyTheme();
                }
            }
        }

        [C1Category(C1Category.Layout)]
        [DefaultValue(8)]
        [Localizable(true)]
        [C1Description("GaldaZoPanel.GroupIndent", "The indentation before input components within a group.")]
        public int GroupIndent
        {
            get
            {
                return _groupIndent;
            }
            set
            {
                if (value != _groupIndent)
                {
                    _groupIndent = value;
                    _xInputPanel.SetDirty();
                }
            }
        }

        [C1Category(C1Category.Layout)]
        [Localizable(true)]
        [C1Description("GaldaZoPanel.Padding", "The interiour spacing of the input panel.")]
        public Padding Padding
        {
            get
            {
                return _padding;
            }
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Compared with the panel default rather than Padding.Empty, because Initialize starts
        /// from InputConst.PanelDefaultPadding.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return Padding != InputConst.PanelDefaultPadding;
        }

        protected void ResetPadding()
        {
            Padding = InputConst.PanelDefaultPadding;
        }

        [C1Category(C1Category.Behavior)]
        [DefaultValue(false)]
        [C1Description("GaldaZoPanel.ForceScrollBars", "Indicates whether the scrollbars should remain visible even if they are not needed.")]
        public bool ForceScrollBars
        {
            get { return _xInputPanel.ForceScrollBars; }
            set { _xInputPanel.ForceScrollBars = value; }
        }

        [C1Category(C1Category.Behavior)]
        [DefaultValue(false)]
        [C1Description("GaldaZoPanel.SmoothScrolling", "Indicates whether to scroll the panel smoothly.")]
        public bool SmoothScrolling
        {
            get
            {
                return _xInputPanel.ScrollablePanel.SmoothScrolling;
            }
            set
            {
                _xInputPanel.ScrollablePanel.SmoothScrolling = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollPosition
        {
            get { return _xInputPanel.ScrollablePanel.ScrollPosition; }
            set { _xInputPanel.ScrollablePanel.ScrollPosition = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollLimits
        {
            // Both scroll bar maxima are negated. A vertical maximum of 300 gives a Y limit of
            // -300.
            get { return new Point(-_xInputPanel.ScrollBarHorizontal.Maximum, -_xInputPanel.ScrollBarVertical.Maximum); }
        }

        [C1Category(C1Category.Behavior)]
        [DefaultValue(true)]
        [C1Description("GaldaZoPanel.MouseWheelEdit", "Indicates whether a user can change data values in the input components using the mouse wheel.")]
        public bool MouseWheelEdit
        {
            get { return _mouseWheelEdit; }
            set { _mouseWheelEdit = value; }
        }

        [C1Category(C1Category.Behavior)]
        [DefaultValue(false)]
        [C1Description("GaldaZoPanel.ReadOnly", "Indicates whether the panel operates in the read-only mode.")]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            // During initialization only the field changes. EndInit calls UpdateReadOnly
            // afterwards so the items catch up.
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    if (!_initializing)
                        _items.UpdateReadOnly();
                }
            }
        }

        [C1Category(C1Category.Behavior)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("GaldaZoPanel.ToolTipSettings", "Properties of the built-in tooltip.")]
        public ToolTipSettings ToolTipSettings
        {
            get { return _toolTipSettings; }
        }

        protected bool ShouldSerializeToolTipSettings()
        {
            return InputUtil.ShouldSerializeObject(_toolTipSettings);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public System.Drawing.Text.TextRenderingHint TextRenderingHint
        {
            get { return base.TextRenderingHint; }
            set { base.TextRenderingHint = value; }
        }

        /// <summary>
        /// <para>Gets the collection of items associated with the GaldaZoPanel.</para>
        /// </summary>
        /// <value>
        /// <para>An <see cref='C1.Win.InputPanel.InputComponentCollection'/> representing the collection of items contained by the <see cref='C1.Win.InputPanel.GaldaZoPanel'/>.</para>
        /// </value>
        [C1Category(C1Category.Behavior)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("GaldaZoPanel.Items", "Collection of input components on this panel.")]
        public InputComponentCollection Items
        {
            get { return _items; }
        }

        protected bool ShouldSerializeItems()
        {
            return _items.Count > 0;
        }

        #endregion

        #region Misc. Public Properties

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(1f)]
        public float DesignScaleFactor
        {
            get { return _zoomFactor; }
            // Values outside the range of 1 up to but not including 10.1 are ignored without an
            // error. For example, 0.5 leaves the factor unchanged.
            set
            {
                if (value >= 1f && value < 10.1f)
                    _zoomFactor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputComponent FocusedComponent
        {
            // Returns null unless focus is inside this control. Otherwise it walks up from the
            // focused element to the first XInputElement ancestor and returns that element's
            // component.
            get
            {
                if (ContainsFocus)
                {
                    for (Element e = FocusedElement; e != null; e = e.Parent)
                    {
                        XInputElement xie = e as XInputElement;
                        if (xie != null)
                            return xie.InputComponent;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Public Member Overrides

        protected override Size DefaultSize
        {
            get
            {
                return new Size(240, 150);
            }
        }

        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            // The flag lets OnCursorChanged forward this explicit change to the base class.
            set
            {
                _cursorChanging = true;
                base.Cursor = value;
                _cursorChanging = false;
            }
        }

        public override System.ComponentModel.ISite Site
        {
            get
            {
                return base.Site;
            }
            // Setting the site can make the cursor change, so the flag lets that change
            // notification through as well.
            set
            {
                _cursorChanging = true;
                base.Site = value;
                _cursorChanging = false;
            }
        }

        #endregion

        #region Data Related

		[C1Category(C1Category.Data)]
		[DefaultValue("")]
		[C1Description("GaldaZoPanel.DataMember", "The specific list in a DataSource object that the panel should display.")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		public string DataMember
		{
			// Both data properties delegate to the binding manager, which keeps the data source
			// and member together.
			get { return _dataManager.DataMember; }
			set { _dataManager.DataMember = value; }
		}

		[C1Category(C1Category.Data)]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("GaldaZoPanel.DataSource", "The data source object for the panel.")]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return _dataManager.DataSource; }
			set { _dataManager.DataSource = value; }
		}

        #endregion

        #region Unsupported base class properties

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Size ScrollSize
        {
            get
            {
                return base.ScrollSize;
            }
            // Forwarded only after the window handle exists. Values set earlier are dropped.
            set
            {
                if (this.IsHandleCreated)
                    base.ScrollSize = value;
            }
        }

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

        [Bindable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        #endregion

        #region Events

        [C1Category(C1Category.Behavior)]
        [C1Description("GaldaZoPanel.ToolTipLinkClicked", "Occurs after the user clicks a hyperlink in the tooltip.")]
        public event ToolTipLinkClickedEventHandler ToolTipLinkClicked;

        protected virtual void OnToolTipLinkClicked(ToolTipLinkClickedEventArgs e)
        {
            if (ToolTipLinkClicked != null)
                ToolTipLinkClicked(this, e);
        }

        [C1Category(C1Category.Serialization)]
        [C1Description("GaldaZoPanel.ControlHostFromXmlNode", "Occurs before an InputControlHost starts loading from XML.")]
        public event EventHandler<ControlHostFromXmlNodeEventArgs> ControlHostFromXmlNode;

        /// <summary>
        /// Protected internal so that hosted-control loading code in the same assembly can raise
        /// this event before a host reads its XML node.
        /// </summary>
        protected internal virtual void OnControlHostFromXmlNode(ControlHostFromXmlNodeEventArgs e)
        {
            if (ControlHostFromXmlNode != null)
                ControlHostFromXmlNode(this, e);
        }

        [C1Category(C1Category.Serialization)]
        [C1Description("GaldaZoPanel.InputPanelDeserialized", "Occurs when the GaldaZoPanel control is loaded from XML.")]
        public event EventHandler<EventArgs> InputPanelDeserialized;

        protected virtual void OnInputPanelDeserialized(EventArgs e)
        {
            if (InputPanelDeserialized != null)
                InputPanelDeserialized(this, e);
        }

        [C1Category(C1Category.Serialization)]
        [C1Description("GaldaZoPanel.ItemDeserialized", "Occurs when an InputComponent is loaded from XML.")]
        public event EventHandler<ItemDeserializedEventArgs> ItemDeserialized;

        protected virtual void OnItemDeserialized(ItemDeserializedEventArgs e)
        {
            if (ItemDeserialized != null)
                ItemDeserialized(this, e);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler LayoutCompleted;

        /// <summary>
        /// Raised by the layout code in the same assembly when a layout pass ends.
        /// </summary>
        internal void OnLayoutCompleted()
        {
            if (LayoutCompleted != null)
                LayoutCompleted(this, EventArgs.Empty);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlAdded
        {
            add { }
            remove { }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlRemoved
        {
            add { }
            remove { }
        }

        #endregion

        #region Misc. Public Methods and Local Properties

        /// <summary>
        /// Call BeginUpdate to suppress visible update until all necessary properties or calls are performed, 
        /// then call EndUpdate to resume looks.
        /// This function is nestable.
        /// </summary>
        public void BeginUpdate()
        {
            // Nested calls only raise the depth. The redraw message with wParam 0 is sent only on
            // the first level, and only if the window handle exists.
            if (_updating > 0)
            {
                _updating++;
                return;
            }
            _updating = 1;
            if (IsHandleCreated)
                Win32.SendMessage(Handle, 0xb, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// For Begin, Begin, End, End the depth goes 1, 2, 1, 0. Only the last End sends the redraw
        /// message with wParam 1, invalidates the control and its children, and reapplies the
        /// theme. A call at depth 0 does nothing.
        /// </summary>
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
                if (IsHandleCreated)
                {
                    Win32.SendMessage(Handle, 0xb, new IntPtr(1), IntPtr.Zero);
                    this.Invalidate(true);
                }
                ReapplyTheme();
            }
        }

        /// <summary>
        /// A null data member becomes the empty string. populate true routes through
        /// PopulateWithBoundComponents, while false sets the binding with SetDataBindingDirect.
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember, bool populate)
		{
            if (dataMember == null)
                dataMember = string.Empty;
			if (populate)
                _dataManager.PopulateWithBoundComponents(dataSource, dataMember);
			else
                _dataManager.SetDataBindingDirect(dataSource, dataMember);
		}

        /// <summary>
        /// True when a tooltip component has been assigned to SuperTooltip. EffectiveTooltip is the
        /// object actually used for display.
        /// </summary>
        internal bool IsExternalTooltip
        {
            get { return SuperTooltip != null; }
        }

        internal C1SuperTooltipBase GetTooltipInstance()
        {
            return EffectiveTooltip;
        }

		/// <summary>
		/// The panel's own tooltip text is stored on the root element. Any other control goes
		/// through the base tooltip mapping.
		/// </summary>
		public void SetToolTip(Control control, string text)
		{
			if (control == this)
				_xInputPanel.ToolTipText = text;
			else
				base.SetToolTip(control, text);
		}

		public string GetToolTip(Control control)
		{
			return control == this ? _xInputPanel.ToolTipText : base.GetToolTip(control);
		}

        /// <summary>
        /// Display a tooltip over underlying control at the specified point with or without hiding delay.
        /// </summary>
        /// <param name="text">The text to display in the tooltip.</param>
        /// <param name="control">The underlying control shown tooltip control.</param>
        /// <param name="pt">The point of underlying control to display at.</param>
        public void ShowToolTip(string text, Control control, Point pt)
        {
            EffectiveTooltip.Show(text, control, pt);
        }

        public void ShowToolTip(string text, Control control, Point pt, int duration)
        {
            EffectiveTooltip.Show(text, control, pt, duration);
        }

        public void ShowToolTip(string text, Control control, int x, int y)
        {
            EffectiveTooltip.Show(text, control, x, y);
        }

        public void ShowToolTip(string text, Control control, int x, int y, int duration)
        {
            EffectiveTooltip.Show(text, control, x, y, duration);
        }

        public void ShowToolTip(InputComponent inputComponent, Point pt)
        {
            // A duration of -1 is passed through to the tooltip's Show for the variants without a
            // duration argument.
            ShowToolTip(inputComponent, pt, -1);
        }

        /// <summary>
        /// Nothing is shown unless the component belongs to a panel and its element is visible and
        /// hosted by that panel. The tooltip is shown on the component's own panel, which may
        /// differ from this one.
        /// </summary>
        public void ShowToolTip(InputComponent inputComponent, Point pt, int duration)
        {
            if (inputComponent != null)
            {
                GaldaZoPanel panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    XInputElement xie = inputComponent.XInputElement;
                    if (xie.IsVisible && (xie.HostControl == panel))
                    {
                        // Text precedence is error text, then tooltip text, then the ellipsis
                        // tooltip. For example, a component with a validation error shows the
                        // error even if it has its own tooltip.
                        string text = xie.ErrorText;
                        if (text.Length == 0)
                            text = xie.ToolTipText;
                        if (text.Length == 0)
                            text = xie.EllipsisToolTip;
                        EffectiveTooltip.Show(text, panel, pt, duration);
                    }
                }
            }
        }

        public void ShowToolTip(InputComponent inputComponent, int x, int y)
        {
            ShowToolTip(inputComponent, new Point(x, y), -1);
        }

        public void ShowToolTip(InputComponent inputComponent, int x, int y, int duration)
        {
            ShowToolTip(inputComponent, new Point(x, y), duration);
        }

        public InputComponent GetItemAt(Point point)
        {
            // Hit-tests with both the client point and its screen equivalent. The other callers of
            // GetInputComponent pass false as the last argument.
            return GetInputComponent(point, PointToScreen(point), true);
        }

        public void ScrollIntoView(InputComponent inputComponent)
        {
            if (inputComponent != null)
            {
                GaldaZoPanel panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    XInputElement xie = inputComponent.XInputElement;
                    if (xie.IsVisible && (xie.HostControl == panel))
                    {
                        // Scrolls the component's own panel, then runs Application.DoEvents so
                        // that queued messages, including paints, are processed before the method
                        // returns.
                        panel.XInputPanel.ScrollablePanel.ScrollIntoView(xie);
                        Application.DoEvents();
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ScrollIntoView(Point pt)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ScrollIntoView(Rectangle r)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle GetItemRectangle(InputComponent inputComponent)
        {
            // Same result as GetItemBounds(inputComponent).
            return GetItemBounds(inputComponent);
        }

		/// <summary>
		/// Returns Rectangle.Empty when the component is null, belongs to no panel, is hidden, or
		/// is hosted by a different control than its panel. Otherwise it returns the bounds its own
		/// panel computes.
		/// </summary>
		public Rectangle GetItemBounds(InputComponent inputComponent)
		{
			Rectangle r = Rectangle.Empty;
			if (inputComponent != null)
			{
                GaldaZoPanel panel = inputComponent.InputPanel;
				if (panel != null)
				{
                    XInputElement xie = inputComponent.XInputElement;
                    if ((xie.IsVisible) && (xie.HostControl == panel))
						r = panel.GetBounds(xie);
				}
			}
            return r;
		}

        public Rectangle GetItemBounds(InputComponent inputComponent, InputElementType elementType)
        {
            Rectangle r = Rectangle.Empty;
            if (inputComponent != null)
            {
                GaldaZoPanel panel = inputComponent.InputPanel;
                if (panel != null)
                {
                    Element e = inputComponent.XInputElement;
                    if (e.IsVisible && (e.HostControl == panel))
                    {
                        // ContentElement and ToolTippedElement select sub-elements of the
                        // component's element. Any other type measures the whole element.
                        if (elementType == InputElementType.ContentElement)
                            e = ((XInputElement)e).ContentElement;
                        else if (elementType == InputElementType.ToolTippedElement)
                            e = ((XInputElement)e).ToolTippedElement;
                        r = panel.GetBounds(e);
                    }
                }
            }
            return r;
        }

        #endregion

        #region Misc New Functionality

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetScrollPanelWidth()
        {
            return XInputPanel.ScrollablePanel.Width;
        }

        /// <summary>
        /// Clears the font cache only when a style already exists, since a style taken later
        /// rebuilds fonts anyway. Passing false for reapplyTheme lets a caller batch several
        /// changes and reapply once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateFontZoom(float fontZoomFactor, bool reapplyTheme = true)
        {
            if (_fontZoomFactor != fontZoomFactor)
            {
                _fontZoomFactor = fontZoomFactor;
                if (_inputStyle != null)
                    _inputStyle.FontSet.ClearCache();
                StyleSetNeedsRefresh = true;
                if (reapplyTheme)
                    ReapplyTheme();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public InputComponent GetCapturedComponent()
        {
            // Maps the element that holds mouse capture to its component through the nearest
            // XInputElement found by GetParentOfType. Returns null when nothing is captured or no
            // such ancestor exists.
            Element ce = CapturedElement;
            if (ce != null)
            {
                XInputElement xie = (XInputElement)ce.GetParentOfType(typeof(XInputElement));
                if (xie != null)
                    return xie.InputComponent;
            }
            return null;
        }

        #endregion

        #region Protected Members

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Every outside resize goes through AdjustSize, so with AutoSize on the requested
            // width and height are replaced by the content size. SetSizeInternal skips this step.
            if (!_setSizeInternal)
            {
                Size size = AdjustSize(width, height);
                width = size.Width;
                height = size.Height;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// Changing DPI must scale the panel only at the first level. Then the ElementSize can do (internally) the rest scale.
        protected override bool ScaleChildren
        {
            get { return false; }
        }

        /// <summary>
        /// The cached fonts are derived from the control font, so the cache is cleared and the
        /// style set rebuilt before the theme is reapplied.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (_inputStyle != null) 
                _inputStyle.FontSet.ClearCache();
            StyleSetNeedsRefresh = true;
            ReapplyTheme();
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            float oldZoomFactor = _zoomFactor;
            // The zoom grows by the average of the two scale factors and never drops below 1. From
            // 1 with factor (1.5, 1.5) it becomes 1.5; from 1 with (0.8, 0.8) it is clamped back
            // to 1.
            _zoomFactor *= (factor.Width + factor.Height) / 2f;
            if (_zoomFactor < 1f)
                _zoomFactor = 1f;
            // Round to quarter.
            float quarter = (float)Math.Round(_zoomFactor * 4f) * 0.25f;
            // Snaps to a multiple of 0.25 only when the value is within 1e-5 of it. 1.2500001
            // becomes 1.25, while 1.3 stays 1.3.
            if (Math.Abs(quarter - _zoomFactor) < 1e-5f)
                _zoomFactor = quarter;

            base.ScaleControl(factor, specified);

            // Measured against the zoom before this call, so a factor that changes nothing causes
            // no restyling. With ratio 1.5 a tooltip MaximumWidth of 200 becomes (int)(300 + 0.5)
            // = 300. A width of 0 is left alone.
            float ratio = _zoomFactor / oldZoomFactor;
            if (Math.Abs(ratio - 1f) > 1e-5)
            {
                int w = _toolTipSettings.MaximumWidth;
                if (w > 0)
                    _toolTipSettings.MaximumWidth = (int)((float)w * ratio + 0.5f);
                StyleSetNeedsRefresh = true;
                ReapplyTheme();
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            ReapplyTheme();
        }

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
            // Nothing is passed on during initialization, after disposal, or when there is no
            // binding context. Only items without their own binding context are told about the
            // change.
            if (_initializing || IsDisposed)
				return;
            if (this.BindingContext == null)
				return;
            foreach (InputComponent ic in _items)
			{
                if (ic.BindingContextInner == null)
                    ic.OnBindingContextChanged();
			}
		}

        protected override void OnBackColorChanged(EventArgs e)
        {
            // A translucent back color, one that is set and has alpha below 255, needs the parent
            // painted underneath, so the Opaque style is turned off before the base raises the
            // event.
            if (ShouldPaintStandardBackground())
                SetStyle(ControlStyles.Opaque, false);
            base.OnBackColorChanged(e);
        }

		protected override void OnEnabledChanged(EventArgs e)
		{
			// The root element is updated before BackColor-style handlers run from the base event,
			// and the theme is reapplied afterwards so the disabled colors take effect.
			_xInputPanel.Enabled = Enabled;
			base.OnEnabledChanged(e);
			ReapplyTheme();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Components that should be disabled without data are updated once the panel becomes
			// visible.
			UpdateEnabledAfterShow();
		}

		protected override void OnCursorChanged(EventArgs e)
		{
			// Debugger displays inherited Cursor values for each control.
			// Prevent it by blocking the 'Cursor changed' event in case the change is not forced.
			if (_cursorChanging)
				base.OnCursorChanged(e);
		}

		protected override void OnParentCursorChanged(EventArgs e)
		{
			// Debugger displays inherited Cursor values for each control.
			// Prevent it by blocking the 'Cursor changed' event in case the change is not forced.
			_cursorChanging = true;
			base.OnParentCursorChanged(e);
			_cursorChanging = false;
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			ReapplyTheme();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Wheel input is ignored while the panel is being disposed or while a popup form from
			// this library is open.
			if (_finalizing || (BasePopupForm.TopForm != null))
				return;
			XInputElement xie = FocusedElement as XInputElement;
            // The wheel edits a value only when MouseWheelEdit is on, the focused element is an
            // input element, and either the panel or that element's hosted control has focus. A
            // handled wheel is marked Handled and does not scroll the panel; otherwise the base
            // class scrolls.
            if (_mouseWheelEdit && (xie != null))
            {
                bool focused = Focused;
                if (!focused)
                {
                    Control c = xie.InputComponent.ContainedControl;
                    focused = (c != null && c.Focused);
                }
                if (focused && xie.HandleMouseWheel(e))
                {
                    HandledMouseEventArgs hme = e as HandledMouseEventArgs;
                    if (hme != null)
                        hme.Handled = true;
                    return;
                }
            }
			base.OnMouseWheel(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (_finalizing)
				return;
			// The component is hit-tested at the current mouse position, so entering or leaving
			// the panel updates which component gets MouseEnter or MouseLeave.
			RaiseEnterLeaveEvents(GetInputComponent());
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (_finalizing)
				return;
			RaiseEnterLeaveEvents(GetInputComponent());
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The base event is raised first, then the component under the pointer gets its own
			// mouse down, which may start capture.
			base.OnMouseDown(e);
			if (!_finalizing)
				HandleMouseDown(GetInputComponent(), e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!_finalizing)
				HandleMouseMove(GetInputComponent(), e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A mouse up can arrive after disposal, for example when a click closes the form, so
			// it returns before touching any state.
			if (IsDisposed)
				return;
			base.OnMouseUp(e);
			if (!_finalizing)
				HandleMouseUp(GetInputComponent(), e);
		}

		protected override void OnClick(EventArgs e)
		{
			// Releases the window's mouse capture before Click subscribers run.
			Win32.ReleaseCapture();
			base.OnClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			Win32.ReleaseCapture();
			base.OnDoubleClick(e);
			if (!_finalizing)
				HandleDoubleClick(GetInputComponent());
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (_finalizing)
				return;
			if (FocusedElement != null)
			{
				// A panel losing focus with a focused element keeps the element focused and marks
				// the loss as pending. Only when no form of the application is active does the
				// element get OnLostFocus right away and is repainted.
				_pendingFocus = true; // LostFocus comes from other form sometimes Ex1: PopupButton - event comes in wrong order
				if ((Form.ActiveForm) == null)
				{
					_pendingFocus = false;
					FocusedElement.OnLostFocus(e);
					if (FocusedElement != null)
						Invalidate(FocusedElement);
				}
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Clearing the flag before the base call when no element is focused, and always after
			// it, ensures no pending loss outlives a GotFocus.
			if (FocusedElement == null)
				_pendingFocus = false;
			base.OnGotFocus(e);
			_pendingFocus = false;
		}

		public override bool IsInputKey(Control ctl, Keys keyData)
		{
			// While a popup form is open, Tab and Ctrl+Tab count as input keys, so they reach the
			// panel instead of moving focus to the next control.
			if ((keyData == Keys.Tab || keyData == (Keys.Control | Keys.Tab)) && (BasePopupForm.TopForm != null))
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void WndProc(ref Message m)
		{
			// For message 0x7B the LParam is passed to HandleContextMenu. When a component handles
			// the menu, the message is consumed and the base window procedure never sees it.
			if ((m.Msg == 0x7B) && HandleContextMenu((uint)m.LParam))
				return;
			base.WndProc(ref m);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent) // this is called only if ControlStyles.AllPaintingInWmPaint is false
		{
			// The standard background is painted only for a translucent back color, and not while
			// updates are suppressed. Otherwise the element tree paints the whole surface itself.
			if (!UpdatingSuppressed && ShouldPaintStandardBackground())
				base.OnPaintBackground(pevent);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (UpdatingSuppressed)
				return;
			base.OnPaint(e);
			// In the designer a dashed outline stands in for a missing border so that the panel's
			// extent stays visible.
			if ((BorderThickness == 0) && DesignMode)
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Dashed);
		}

		protected override bool ProcessMnemonic(char charCode)
		{
			// A mnemonic is ignored if this control or any ancestor is disabled or hidden.
			for (Control c = this; c != null; c = c.Parent)
			{
				if (!c.Enabled || !c.Visible)
					return false;
			}
			// Only direct children of the content element are checked, in order. The first
			// visible, enabled one that wants the character processes it, and its result is
			// returned.
			foreach (Element e in _xInputPanel.ContentElement.Children)
			{
				XInputElement xie = e as XInputElement;
				if ((xie != null) && xie.Visible && xie.Enabled && xie.WantsMnemonic(charCode))
					return xie.ProcessMnemonic(charCode);
			}
			return false;
		}

		#endregion

		#region Non-Public Methods

		private void ImageListRecreateHandle(object sender, EventArgs e)
		{
			ReapplyTheme();
		}

		/// <summary>
		/// Also used as the Disposed handler, so a disposed image list is unsubscribed and
		/// forgotten. Unlike the ImageList setter, it does not reapply the theme.
		/// </summary>
		private void DetachImageList(object sender, EventArgs e)
		{
			if (_imageList != null)
			{
				_imageList.RecreateHandle -= new EventHandler(ImageListRecreateHandle);
				_imageList.Disposed -= new EventHandler(DetachImageList);
				_imageList = null;
			}
		}

		private void ToolTip_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
		{
			C1SuperTooltipBase sto = sender as C1SuperTooltipBase;
			// In tracking mode the tooltip is hidden, and the owning form is sent message 0x86
			// with wParam 1 when it is not the active form. The form is then focused, and
			// repainted if it uses transparency. ToolTipLinkClicked is raised whether or not this
			// block runs.
			if (sto != null && sto.TrackingMode)
			{
				sto.Hide();
				Form form = FindForm();
				if (form != null)
				{
                    if ((Form)form != Form.ActiveForm)
						Win32.SendMessage(form.Handle, 0x86, new IntPtr(1), IntPtr.Zero);
					if (form.CanFocus)
						form.Focus();
					if (form.AllowTransparency)
						form.Invalidate();
				}
			}
			OnToolTipLinkClicked(new ToolTipLinkClickedEventArgs(e.Button, e.HRef, e.Target));
		}

        private Size AdjustSize(int width, int height)
        {
            // Only with AutoSize on, a window handle and a root element is the size computed from
            // content. Otherwise the requested size is returned unchanged.
            if (AutoSize && IsHandleCreated && _xInputPanel != null)
            {
                // Ensure the element is marked as dirty.
                _xInputPanel.ContentElement.SetDirty(true);
                Size s;
                using (Graphics g = CreateGraphics())
                {
                    // A forced layout with a temporary Graphics gives the content bounds used
                    // below. The Graphics is disposed right after.
                    _xInputPanel.Layout(g);
                }
                s = _xInputPanel.ContentElement.Bounds.Size;
                // For a 200-pixel-wide content area with margins of 2 on each side, no style
                // padding and a panel padding of 4 on each side, the width becomes 200 + 4 + 0 + 8
                // = 212.
                s.Width += _xInputPanel.Style.Margins.Width + _xInputPanel.Style.Padding.Width + Padding.Size.Width;
                // The height adds the vertical sums (Height) of margins, style padding and panel
                // padding.
                s.Height += _xInputPanel.Style.Margins.Height + _xInputPanel.Style.Padding.Height + Padding.Size.Height;
                width = s.Width;
                height = s.Height;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Sets Size with the flag raised, so SetBoundsCore applies the exact size without laying
        /// out again.
        /// </summary>
        internal void SetSizeInternal(Size size)
        {
            _setSizeInternal = true;
            Size = size;
            _setSizeInternal = false;
        }

        /// <summary>
        /// Covers initialization and disposal only. UpdatingSuppressed below adds the BeginUpdate
        /// depth.
        /// </summary>
        internal bool Initializing
        {
            get { return _initializing || _finalizing; }
        }

        /// <summary>
        /// ReapplyTheme and OnPaint check this and return early while it is true.
        /// </summary>
        internal bool UpdatingSuppressed
        {
            get { return (_updating > 0) || _initializing || _finalizing; }
        }

        internal bool InDesignMode
        {
            get { return DesignMode; }
        }

        internal XInputPanel XInputPanel
        {
            get { return _xInputPanel; }
        }

        internal bool PendingFocus
        {
            get { return _pendingFocus; }
        }

        internal bool Rtl
        {
            get { return RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        internal XStyleSet XStyleSet
        {
            get { return _xInputPanel.XStyleSet; }
        }

        private bool OwnsInputStyle
        {
            get { return _ownsInputStyle; }
            set { _ownsInputStyle = value; }
        }

        private void DetachInputStyle()
        {
            // unsubscribe events
            if (_inputStyle != null)
            {
                _inputStyle.StyleChanged -= new EventHandler(InputStyleChanged);
                if (OwnsInputStyle)
                {
                    OwnsInputStyle = false;
                    _inputStyle.Dispose();
                }
                _inputStyle = null;
            }
        }

        internal bool StyleSetNeedsRefresh
        {
            get { return _styleSetNeedsRefresh; }
            set { _styleSetNeedsRefresh = value; }
        }

        private bool ShouldPaintStandardBackground()
        {
            Color c = BackColor;
            // An empty color counts as not translucent, so the default back color never triggers
            // standard background painting.
            return (!c.IsEmpty && c.A < 255);
        }

        internal float FontZoomFactor
        {
            get { return _fontZoomFactor; }
        }

        internal int Zoom(int n)
        {
            // Rounds to the nearest integer, with exact halves going toward zero. With a zoom of
            // 1.5, n = 3 gives (int)(4.5 + 0.4995) = 4, n = 4 gives 6, and n = -3 gives -4. Zero
            // stays zero.
            return (int)(_zoomFactor * n + (n > 0 ? .4995f : -.4995f));
        }

        internal int Unzoom(int n)
        {
            // Inverse of Zoom with the same rounding. With a zoom of 1.5, n = 6 gives (int)(4 +
            // 0.4995) = 4, and n = 7 gives (int)(4.667 + 0.4995) = 5.
            return (int)(n / _zoomFactor + (n > 0 ? .4995f : -.4995f));
        }

        internal Size ZoomSize(int width, int height)
        {
            return new Size(Zoom(width), Zoom(height));
        }

        internal Size ZoomSize(Size size)
        {
            return new Size(Zoom(size.Width), Zoom(size.Height));
        }

        internal Thickness ZoomThick(int width)
        {
            return new Thickness(Zoom(width));
        }

        internal Thickness ZoomThick(int leftRight, int topBottom)
        {
            return new Thickness(Zoom(leftRight), Zoom(topBottom));
        }

        internal Thickness ZoomThick(int left, int top, int right, int bottom)
        {
            return new Thickness(Zoom(left), Zoom(top), Zoom(right), Zoom(bottom));
        }
        
        private void UpdateToolTipSettings()
		{
			// Copies tooltip defaults from the current style: gradient, font scaled by the font
			// zoom, an opaque background, text and border colors, and the border, shadow, corner
			// and fading flags. Reading InputStyle here may pick up the shared instance.
			ToolTipSettings t = _toolTipSettings;
            InputStyle rs = InputStyle;
			t.DefaultGradient = (ToolTipGradient)rs.ConstSet[StyleConst.TooltipGradient];
            t.DefaultFont = rs.FontSet[StyleFont.Tooltip].GetFont(Font, _fontZoomFactor);
            t.DefaultBackColor = InputUtil.MakeOpaque(rs.ColorSet[StyleColor.TooltipBackground]);
            t.DefaultForeColor = rs.ColorSet[StyleColor.TooltipText];
            t.DefaultBorderColor = rs.ColorSet[StyleColor.TooltipBorder];
            t.DefaultBorder = rs.FlagSet[StyleFlag.TooltipBorder];
            t.DefaultShadow = rs.FlagSet[StyleFlag.TooltipShadow];
            t.DefaultRoundedCorners = rs.FlagSet[StyleFlag.TooltipRoundedCorners];
            t.DefaultUseFading = rs.FlagSet[StyleFlag.TooltipUseFading];
		}

        internal void RaiseBackgroundImageChanged()
        {
            // These raise the control's change events on behalf of the root element, which holds
            // the actual values.
            OnBackgroundImageChanged(EventArgs.Empty);
        }

        internal void RaiseBackgroundImageLayoutChanged()
        {
            OnBackgroundImageLayoutChanged(EventArgs.Empty);
        }

        internal void RaiseBackColorChanged()
        {
            OnBackColorChanged(EventArgs.Empty);
        }

        internal void RaiseForeColorChanged()
        {
            OnForeColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Updating enabling of the components after the control has been shown.
        /// </summary>
        internal void UpdateEnabledAfterShow()
        {
            // Runs only at run time on a visible panel. Each top-level component applies its own
            // rule for disabling components when there is no data.
            if (Visible && !DesignMode)
            {
                foreach (InputComponent ic in _items)
                    ic.EnforceComponentsToDisableOnNoData();
            }
		}

		/// <summary>
		/// Removes the items through designer services. Without the change or selection service it
		/// just clears the collection and returns false. The returned flag is true when any item
		/// had no site.
		/// </summary>
		internal bool PurgeItemsAtDesignTime(bool selectPanel)
		{
			ISite site = Site;
			IComponentChangeService ccs = null;
			ISelectionService ss = null;
			bool itemsAreSites = false;

			if (site != null)
			{
				ccs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
				ss = (ISelectionService)site.GetService(typeof(ISelectionService));
			}
			if ((ccs == null) || (ss == null))
			{
				_items.Clear(true);
				return itemsAreSites;
			}

            // Selecting the panel first keeps the selection service from holding items that are
            // about to be deleted.
            if (selectPanel)
                ss.SetSelectedComponents(new System.ComponentModel.IComponent[] { this });
			foreach (InputComponent ic in _items)
			{
                if (ic.Site != null)
                    ic.ClearCollectionOnDesignSurface(ccs);
                else
                    itemsAreSites = true;
            }
			// Changing and changed notifications for the Items property surround the removal so
			// that the designer records it as one change.
			PropertyDescriptor pdExpressions = TypeDescriptor.GetProperties(this).Find("Items", false);
			ccs.OnComponentChanging(this, pdExpressions);

            // With every item sited, the whole collection is cleared. Otherwise only sited items
            // are removed and disposed, walking backwards so RemoveAt does not shift indexes still
            // to be visited.
            if (!itemsAreSites)
                _items.Clear(true);
            else
            {
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    InputComponent ic = _items[i];
					if (ic.Site != null)
					{
						_items.RemoveAt(i);
						ic.Dispose();
					}
				}
			}
			ccs.OnComponentChanged(this, pdExpressions, null, null);
			return itemsAreSites;
		}

		internal void ReapplyTheme()
		{
			// Skipped while updates are suppressed. EndUpdate and EndInit call it again once
			// suppression ends.
			if (UpdatingSuppressed)
				return;
			UpdateToolTipSettings();
			_xInputPanel.RightToLeft = Rtl;
			_xInputPanel.ApplyTheme();
		}

		bool HandleContextMenu(uint xy)
		{
			InputComponent ic = null;
			// LParam holds two signed 16-bit screen coordinates, and the short casts keep negative
			// values on monitors left of or above the primary one. 0x00C80064 gives x = 100, y =
			// 200; 0xFFFFFFFF gives x = y = -1.
			int x = (short)(xy & 0xffff);
			int y = (short)(xy >> 16);
			// This value comes from the keyboard, so the focused component is used instead of
			// hit-testing.
			if (xy == 0xffffffff) // control menu key
			{
				XInputElement xia = FocusedElement as XInputElement;
				if (xia != null)
					ic = xia.InputComponent;
			}
            else
            {
                Point sp = new Point(x, y);
                ic = GetInputComponent(PointToClient(sp), sp, false);
            }
            return ((ic != null) && HandleContextMenu(ic, x, y));
        }

        internal bool HandleContextMenu(InputComponent ic, int x, int y)
        {
            // Keyboard requests carry (-1, -1), so the menu position becomes the screen center of
            // the content element. Bounds X = 10, Y = 20, width 100, height 30 give (60, 35).
            if (x == -1 && y == -1)
            {
                Rectangle rt = RectangleToScreen(GetBounds(ic.XInputElement.ContentElement));
                x = (rt.Width >> 1) + rt.X;
                y = (rt.Height >> 1) + rt.Y;
            }
            // Any open tooltip is hidden before the component raises ContextMenuShowing. The
            // event's Handled flag decides whether the window message is consumed.
            EffectiveTooltip.Hide();
            ContextMenuShowingEventArgs cmea = new ContextMenuShowingEventArgs(x, y);
            ic.RaiseContextMenuShowing(cmea);
            return cmea.Handled;
        }

        internal void HandleMouseMove(InputComponent ic, MouseEventArgs e)
		{
			// While a component holds capture, moves go only to it, with no enter or leave
			// tracking.
			if (_captureComponent != null)
			{
				_captureComponent.RaiseMouseMove(e);
				return;
			}
			RaiseEnterLeaveEvents(ic);
            if ((ic != null) && ic.SupportMouseEvents)
				ic.RaiseMouseMove(e);
		}

		internal void HandleMouseDown(InputComponent ic, MouseEventArgs e)
		{
			// With capture active, a non-left button goes only to the captured component. A new
			// left press first sends it a synthetic left up and releases capture, then continues
			// as a fresh press.
			if (_captureComponent != null)
			{
				if (e.Button != MouseButtons.Left)
				{
					_captureComponent.RaiseMouseDown(e);
					return;
				}
				_captureComponent.RaiseMouseUp(new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, e.Delta));
				_captureComponent = null;
			}
			RaiseEnterLeaveEvents(ic);
            if ((ic != null) && ic.SupportMouseEvents)
			{
				// Only a left press starts capture. Other buttons are delivered without capturing.
				if (e.Button == MouseButtons.Left)
					_captureComponent = ic;
				ic.RaiseMouseDown(e);
			}
		}

		internal void HandleMouseUp(InputComponent ic, MouseEventArgs e)
		{
			// The captured component gets the up event, and only a left release ends capture.
			// Enter and leave are re-evaluated afterwards because the pointer may now be over
			// another component.
			if (_captureComponent != null)
			{
				_captureComponent.RaiseMouseUp(e);
				if (e.Button == MouseButtons.Left)
					_captureComponent = null;
			}
            else if ((ic != null) && ic.SupportMouseEvents)
				ic.RaiseMouseUp(e);
			RaiseEnterLeaveEvents(ic);
		}

		internal void HandleDoubleClick(InputComponent ic)
		{
            if ((ic != null) && ic.SupportDoubleClick)
                ic.RaiseDoubleClick(true);
		}

		void RaiseEnterLeaveEvents(InputComponent ic)
		{
			// A leave on the previous component comes before an enter on the new one. Either may
			// be null, and components without mouse event support are tracked but not notified.
			if (ic != _mouseComponent)
			{
                if ((_mouseComponent != null) && _mouseComponent.SupportMouseEvents)
                    _mouseComponent.RaiseMouseLeave(EventArgs.Empty);
				_mouseComponent = ic;
                if ((ic != null) && ic.SupportMouseEvents)
					ic.RaiseMouseEnter(EventArgs.Empty);
			}
		}

		InputComponent GetInputComponent()
		{
			// Hit-tests at the current cursor position rather than an event's coordinates.
			Point sp = MousePosition;
			return GetInputComponent(PointToClient(sp), sp, false);
		}

        #endregion

        #region IC1ThemeControl Implementation

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // A null theme resets the style to the default theme color and lightness. Otherwise
            // the theme object is wrapped in a proxy for path lookups.
            C1ThemeProxy tp = null;
            if (newTheme != null)
            {
                tp = new C1ThemeProxy(newTheme);
            }

            InputStyle inputStyle = _inputStyle;
            bool updateInputStyle = false;
            // A style that is shared or was assigned from outside is never modified. A new one is
            // created instead, while a style the panel already owns is refreshed in place.
            if (inputStyle == null || !OwnsInputStyle)
            {
                inputStyle = new InputStyle();
                updateInputStyle = true;
            }

            Image panelBackgroundImage = null;
            if (tp == null)
            {
                inputStyle.Refresh(InputStyle.DefaultThemeColor, InputStyle.DefaultThemeLightness, false);
            }
            else
            {
                UpdateInputStyle(inputStyle, tp);
                string backgroundPath = sContent + "BackgroundImage";
                // The panel background image comes only from the theme key
                // "GaldaZoPanel\Content\BackgroundImage". Without that key, the image is cleared
                // below.
                if (tp.HasValue(backgroundPath))
                {
                    panelBackgroundImage = tp.GetImage(backgroundPath);
                }
            }

            if (updateInputStyle)
            {
                // Assigned before OwnsInputStyle is set, so the setter's DetachInputStyle does not
                // dispose the style being replaced, which the panel did not own.
                InputStyle = inputStyle;
                OwnsInputStyle = true;
            }


            BackgroundImage = panelBackgroundImage;

            // Only hosts directly in Items are visited. A hosted control without a public instance
            // ThemeChanged method, or a host without a control, is skipped through the
            // null-conditional calls.
            if(IsThemedControlHost)
            foreach (InputControlHost item in Items.OfType<InputControlHost>())
            {
                MethodInfo mi = item.Control?.GetType().GetMethod("ThemeChanged", BindingFlags.Public | BindingFlags.Instance);
                mi?.Invoke(item.Control, new[] { newTheme });
            }
        }

        internal static void UpdateInputStyle(InputStyle rs, C1ThemeProxy tp)
        {
            // Palette color and lightness default to Blue and LightGray when the theme lacks them.
            // They seed Refresh, and every key below only overrides what Refresh set.
            ThemeColor themeColor = tp.GetEnum<ThemeColor>(sMainPalette + "ThemeColor", ThemeColor.Blue);
            ThemeLightness themeLightness = tp.GetEnum<ThemeLightness>(sMainPalette + "ThemeLightness", ThemeLightness.LightGray);
            // Batches all updates so the style can signal one change at EndUpdate. The finally
            // block guarantees EndUpdate even if a lookup throws.
            rs.BeginUpdate();
            try
            {
                rs.Refresh(themeColor, themeLightness, false);

                // Content
                LoadBackground(tp, rs, StyleBrush.Panel, sContent + sDefault + "Background");
                // Every helper writes only when the theme has the path, so a missing key keeps the
                // value produced by Refresh.
                LoadColor(tp, rs, StyleColor.Text, sContent + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.DisabledText, sContent + sDisabled + "TextColor");

                // GroupHeader
                LoadBackground(tp, rs, StyleBrush.GroupHeader, sGroupHeader + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.HeaderText, sGroupHeader + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.HeaderGlyph, sGroupHeader + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.HeaderDisabledText, sGroupHeader + sDisabled + "TextColor");
                LoadColor(tp, rs, StyleColor.HeaderGlyphDisabled, sGroupHeader + sDisabled + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.CollapseGroup, sGroupHeader + "CollapseGroupGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ExpandGroup, sGroupHeader + "ExpandGroupGlyph");
                LoadFont(tp, rs, StyleFont.HeaderText, sGroupHeader + "Font");
                LoadBool(tp, rs, StyleFlag.HeaderTextFontPadding, sGroupHeader + "FontPadding");

                // Buttons
                LoadBackground(tp, rs, StyleBrush.Button, sButtons + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ButtonText, sButtons + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonBorder, sButtons + sDefault + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrow, sButtons + sDefault + "ArrowColor");
                
                LoadBackground(tp, rs, StyleBrush.ButtonDisabled, sButtons + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.ButtonDisabledText, sButtons + sDisabled + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonDisabledBorder, sButtons + sDisabled + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrowDisabled, sButtons + sDisabled + "ArrowColor");

                LoadBackground(tp, rs, StyleBrush.ButtonHot, sButtons + sHot + "Background");
                LoadColor(tp, rs, StyleColor.ButtonHotText, sButtons + sHot + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonHotBorder, sButtons + sHot + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrowHot, sButtons + sHot + "ArrowColor");

                // The pressed brush and colors read the "HotPressed" state, while the toggled
                // brush below reads "Pressed". The same mapping is used for calendar days.
                LoadBackground(tp, rs, StyleBrush.ButtonPressed, sButtons + sHotPressed + "Background");
                LoadColor(tp, rs, StyleColor.ButtonPressedText, sButtons + sHotPressed + "TextColor");
                LoadColor(tp, rs, StyleColor.ButtonPressedBorder, sButtons + sHotPressed + "BorderColor");
                LoadColor(tp, rs, StyleColor.DropDownArrowPressed, sButtons + sHotPressed + "ArrowColor");
                
                LoadBackground(tp, rs, StyleBrush.ButtonToggled, sButtons + sPressed + "Background");
                LoadColor(tp, rs, StyleColor.ButtonToggledText, sButtons + sPressed + "TextColor");

                // CheckBox
                LoadBackground(tp, rs, StyleBrush.CheckBox, sCheckBoxBox + sDefault + "Background");
                LoadBackground(tp, rs, StyleBrush.CheckBoxDisabled, sCheckBoxBox + sDisabled + "Background");
                LoadInt(tp, rs, StyleConst.CheckBoxSize, sCheckBoxBox + "Size");

                LoadColor(tp, rs, StyleColor.CheckMark, sCheckMark + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CheckMarkDisabled, sCheckMark + sDisabled + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CheckMarkHot, sCheckMark + sHot + "GlyphColor");
                LoadColor(tp, rs, StyleColor.CheckMarkPressed, sCheckMark + sHotPressed + "GlyphColor");

                LoadGlyph(tp, rs, StyleGlyph.CheckMark, sCheckMark + "CheckMarkGlyph");
                LoadGlyph(tp, rs, StyleGlyph.IndeterminateMark, sCheckMark + "IndeterminateGlyph");

                // EditBox
                LoadColorFromBackground(tp, rs, StyleColor.BoxBackground, sEditBox + sDefault + "Background");
                // Edit box backgrounds are stored as colors, so LoadColorFromBackground accepts
                // only a solid brush and ignores any other brush type.
                LoadColor(tp, rs, StyleColor.BoxText, sEditBox + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.BoxBorder, sEditBox + sDefault + "BorderColor");

                LoadColorFromBackground(tp, rs, StyleColor.BoxDisabledBackground, sEditBox + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.BoxDisabledText, sEditBox + sDisabled + "TextColor");
                LoadColor(tp, rs, StyleColor.BoxDisabledBorder, sEditBox + sDisabled + "BorderColor");

                LoadColor(tp, rs, StyleColor.BoxHotBorder, sEditBox + sHot + "BorderColor");

                // ProgressBar
                LoadBackground(tp, rs, StyleBrush.ProgressBar, sProgressBar + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ProgressBarBorder, sProgressBar + sDefault + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.ProgressBarDisabled, sProgressBar + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.ProgressBarDisabledBorder, sProgressBar + sDisabled + "BorderColor");
                LoadInt(tp, rs, StyleConst.ProgressBarPadding, sProgressBar + "Padding");

                // TrackBar
                LoadColor(tp, rs, StyleColor.TrackBarSlider, sTrackBar + sDefault + "SliderColor");
                LoadColor(tp, rs, StyleColor.TrackBarGlyph, sTrackBar + sDefault + "GlyphColor");

                LoadColor(tp, rs, StyleColor.TrackBarSliderDisabled, sTrackBar + sDisabled + "SliderColor");
                LoadColor(tp, rs, StyleColor.TrackBarGlyphDisabled, sTrackBar + sDisabled + "GlyphColor");

                LoadColor(tp, rs, StyleColor.TrackBarGlyphHot, sTrackBar + sHot + "GlyphColor");

                LoadColor(tp, rs, StyleColor.TrackBarGlyphPressed, sTrackBar + sHotPressed + "GlyphColor");

                LoadGlyph(tp, rs, StyleGlyph.MinusButton, sTrackBar + "MinusGlyph");
                LoadGlyph(tp, rs, StyleGlyph.PlusButton, sTrackBar + "PlusGlyph");

                LoadInt(tp, rs, StyleConst.TrackBarThumbWidth, sTrackBar + "ThumbWidth");
                LoadInt(tp, rs, StyleConst.TrackBarThumbHeight, sTrackBar + "ThumbHeight");
                LoadInt(tp, rs, StyleConst.TrackBarTickWidth, sTrackBar + "TickWidth");
                LoadInt(tp, rs, StyleConst.TrackBarTickHeight, sTrackBar + "TickHeight");

                // Misc.
                LoadColor(tp, rs, StyleColor.ItemSeparator, sElemMisc + "SeparatorColor");
                LoadInt(tp, rs, StyleConst.NavigatorSeparatorWidth, sElemMisc + "NavigatorSeparatorWidth");
                LoadInt(tp, rs, StyleConst.RadioBoxSize, sElemMisc + "RadioBoxSize");
                LoadInt(tp, rs, StyleConst.RadioMarkSize, sElemMisc + "RadioMarkSize");

                LoadGlyph(tp, rs, StyleGlyph.SmallArrowUp, sElemMisc + "ArrowUpGlyph");
                LoadGlyph(tp, rs, StyleGlyph.SmallArrowDown, sElemMisc + "ArrowDownGlyph");
                LoadFont(tp, rs, StyleFont.Text, sElements + "Font");
                LoadBool(tp, rs, StyleFlag.TextFontPadding, sElements + "FontPadding");

                // DropDowns
                LoadColorFromBackground(tp, rs, StyleColor.DropDownBackground, sDropDowns + "Background");
                // Drop-down background and border style every popup, such as menus and calendars,
                // that the panel's components open.
                LoadColor(tp, rs, StyleColor.DropDownBorder, sDropDowns + "BorderColor");

                // MenuHeader
                LoadBackground(tp, rs, StyleBrush.MenuHeader, sMenuHeader + "Background");
                LoadColor(tp, rs, StyleColor.MenuHeaderText, sMenuHeader + "TextColor");
                LoadFont(tp, rs, StyleFont.MenuHeader, sMenuHeader + "Font");
                LoadBool(tp, rs, StyleFlag.MenuHeaderFontPadding, sMenuHeader + "FontPadding");

                // MenuItems
                LoadColor(tp, rs, StyleColor.MenuText, sMenuItems + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.MenuDisabledText, sMenuItems + sDisabled + "TextColor");
                LoadBackground(tp, rs, StyleBrush.MenuHot, sMenuItems + sHot + "Background");
                LoadColor(tp, rs, StyleColor.MenuHotText, sMenuItems + sHot + "TextColor");
                LoadBackground(tp, rs, StyleBrush.MenuPressed, sMenuItems + sPressed + "Background");
                LoadColor(tp, rs, StyleColor.MenuPressedText, sMenuItems + sPressed + "TextColor");

                // MenuCheck
                LoadBackground(tp, rs, StyleBrush.MenuCheckBox, sMenuCheck + "Background");
                LoadColor(tp, rs, StyleColor.MenuCheckBoxBorder, sMenuCheck + "BorderColor");
                LoadColor(tp, rs, StyleColor.MenuCheckMark, sMenuCheck + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.MenuCheckMark, sMenuCheck + "CheckMarkGlyph");

                // SubmenuArrow
                LoadColor(tp, rs, StyleColor.SubmenuArrow, sSubmenuArrow + sDefault + "GlyphColor");
                LoadColor(tp, rs, StyleColor.DisabledSubmenuArrow, sSubmenuArrow + sDisabled + "GlyphColor");
                LoadColor(tp, rs, StyleColor.HotSubmenuArrow, sSubmenuArrow + sHot + "GlyphColor");
                LoadColor(tp, rs, StyleColor.PressedSubmenuArrow, sSubmenuArrow + sPressed + "GlyphColor");
                LoadGlyph(tp, rs, StyleGlyph.SubmenuArrow, sSubmenuArrow + "Glyph");

                // ButtonBox
                LoadColor(tp, rs, StyleColor.ButtonBoxBorder, sButtonBox + sDefault + "BorderColor");
                LoadColor(tp, rs, StyleColor.StackScrollArrow, sButtonBox + sDefault + "GlyphColor");

                LoadColor(tp, rs, StyleColor.ButtonBoxHotBorder, sButtonBox + sHot + "BorderColor");
                LoadColor(tp, rs, StyleColor.StackScrollHotArrow, sButtonBox + sHot + "GlyphColor");
                LoadInt(tp, rs, StyleConst.StackScrollButtonHeight, sButtonBox + "StackScrollHeight");

                // Calendar
                LoadBackground(tp, rs, StyleBrush.CalendarHeader, sCalendarHeader + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.CalendarHeaderText, sCalendarHeader + sDefault + "TextColor");
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyph, sCalendarHeader + sDefault + "GlyphColor");

                LoadColor(tp, rs, StyleColor.CalendarArrowGlyphHot, sCalendarHeader + sHot + "GlyphColor");

                LoadColor(tp, rs, StyleColor.CalendarArrowGlyphPressed, sCalendarHeader + sHotPressed + "GlyphColor");

                LoadGlyph(tp, rs, StyleGlyph.PrevMonthArrow, sCalendarHeader + "PrevMonthGlyph");
                LoadGlyph(tp, rs, StyleGlyph.NextMonthArrow, sCalendarHeader + "NextMonthGlyph");
                LoadGlyph(tp, rs, StyleGlyph.PrevYearArrow, sCalendarHeader + "PrevYearGlyph");
                LoadGlyph(tp, rs, StyleGlyph.NextYearArrow, sCalendarHeader + "NextYearGlyph");

                LoadColor(tp, rs, StyleColor.CalendarText, sCalendar + sDefault + "TextColor");

                LoadColor(tp, rs, StyleColor.CalendarTextInactive, sCalendar + sInactive + "TextColor");

                LoadBackground(tp, rs, StyleBrush.CalendarHotDay, sCalendar + sHot + "Background");

                LoadBackground(tp, rs, StyleBrush.CalendarPressedDay, sCalendar + sHotPressed + "Background");

                LoadBackground(tp, rs, StyleBrush.CalendarToggledDay, sCalendar + sPressed + "Background");

                LoadColor(tp, rs, StyleColor.CalendarHotToggledBorder, sCalendar + sHotToggled + "BorderColor");

                LoadColor(tp, rs, StyleColor.DayTodayBorder, sCalendar + "TodayBorderColor");
                LoadGlyph(tp, rs, StyleGlyph.CalendarDropDown, sCalendar + "DropDownGlyph");

                // Misc.
                LoadColor(tp, rs, StyleColor.MenuSeparator, sDropMisc + "SeparatorColor");
                LoadInt(tp, rs, StyleConst.MenuSeparatorLeftPadding, sDropMisc + "SeparatorLeftPadding");
                LoadColor(tp, rs, StyleColor.MenuResizeGripper, sDropMisc + "ResizeGripperColor");
                LoadGlyph(tp, rs, StyleGlyph.PopupResizeGripper, sDropMisc + "ResizeGripperGlyph");
                LoadInt(tp, rs, StyleConst.GripPanelHeight, sDropMisc + "GripPanelHeight");

                // ScrollBar Track
                LoadBackground(tp, rs, StyleBrush.ScrollBarTrack, sScrollBars + "TrackBackground");

                // ScrollBar Buttons
                LoadBackground(tp, rs, StyleBrush.ScrollBarButton, sSB_Buttons + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonBorder, sSB_Buttons + sDefault + "BorderColor");
                LoadColor(tp, rs, StyleColor.ScrollBarArrow, sSB_Buttons + sDefault + "ArrowColor");

                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonHot, sSB_Buttons + sHot + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonHotBorder, sSB_Buttons + sHot + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonPressed, sSB_Buttons + sHotPressed + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonPressedBorder, sSB_Buttons + sHotPressed + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonDisabled, sSB_Buttons + sDisabled + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarButtonDisabledBorder, sSB_Buttons + sDisabled + "BorderColor");
                LoadColor(tp, rs, StyleColor.ScrollBarArrowDisabled, sSB_Buttons + sDisabled + "ArrowColor");

                LoadGlyph(tp, rs, StyleGlyph.ArrowUp, sSB_Buttons + "ArrowUpGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ArrowDown, sSB_Buttons + "ArrowDownGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ArrowLeft, sSB_Buttons + "ArrowLeftGlyph");
                LoadGlyph(tp, rs, StyleGlyph.ArrowRight, sSB_Buttons + "ArrowRightGlyph");

                // ScrollBar Thumb
                LoadBackground(tp, rs, StyleBrush.ScrollBarThumb, sSB_Thumb + sDefault + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarThumbBorder, sSB_Thumb + sDefault + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.ScrollBarThumbHot, sSB_Thumb + sHot + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarThumbHotBorder, sSB_Thumb + sHot + "BorderColor");

                LoadBackground(tp, rs, StyleBrush.ScrollBarThumbPressed, sSB_Thumb + sHotPressed + "Background");
                LoadColor(tp, rs, StyleColor.ScrollBarThumbPressedBorder, sSB_Thumb + sHotPressed + "BorderColor");

                // Tooltip
                LoadFont(tp, rs, StyleFont.Tooltip, sTooltipStyle + "Font");
                LoadColorFromBackground(tp, rs, StyleColor.TooltipBackground, sTooltipStyle + "Background");
                LoadColor(tp, rs, StyleColor.TooltipText, sTooltipStyle + "ForeColor");
                LoadColor(tp, rs, StyleColor.TooltipBorder, sTooltipStyle + "BorderColor");
                // Unlike the helpers, this is written on every call. A theme without
                // "BackgroundGradient" resets the tooltip gradient to None.
                rs.ConstSet[StyleConst.TooltipGradient] = (int)tp.GetEnum(sTooltips + "BackgroundGradient", ToolTipGradient.None);
                LoadBool(tp, rs, StyleFlag.TooltipShadow, sTooltips + "Shadow");
                LoadBool(tp, rs, StyleFlag.TooltipBorder, sTooltips + "Border");
                LoadBool(tp, rs, StyleFlag.TooltipRoundedCorners, sTooltips + "RoundedCorners");
                LoadBool(tp, rs, StyleFlag.TooltipUseFading, sTooltips + "UseFading");
            }
            finally
            {
                rs.EndUpdate();
            }
        }

        private static void LoadFont(C1ThemeProxy tp, InputStyle rs, StyleFont styleFont, string path)
        {
            // Only the specific font is replaced. Other members of the font entry are left as
            // Refresh set them.
            if (tp.HasValue(path))
            {
                rs.FontSet[styleFont].SpecificFont = tp.GetFont(path);
            }
        }
        private static void LoadColor(C1ThemeProxy tp, InputStyle rs, StyleColor styleColor, string path)
        {
            if (tp.HasValue(path))
            {
                rs.ColorSet[styleColor] = tp.GetColor(path);
            }
        }

        private static void LoadColorFromBackground(C1ThemeProxy tp, InputStyle rs, StyleColor styleColor, string path)
        {
            if (tp.HasValue(path))
            {
                // Non-solid brushes, and brushes the helper cannot create, leave the color
                // unchanged. Solid colors are made opaque before they are stored.
                ThemeSolidBrush solidBrush = ThemeBrushHelper.CreateThemeBrush(tp, path) as ThemeSolidBrush;
                if (solidBrush != null)
                {
                    rs.ColorSet[styleColor] = InputUtil.MakeOpaque(solidBrush.Color);
                }
            }
        }


        private static void LoadBackground(C1ThemeProxy tp, InputStyle rs, StyleBrush styleBrush,string path)
        {
            if (tp.HasValue(path))
            {
                // A brush that cannot be created from the path leaves the current brush in place.
                ThemeBrushBase brush = ThemeBrushHelper.CreateThemeBrush(tp, path);
                if (brush != null)
                {
                    rs.BrushSet.SetThemeBrush(styleBrush, brush);
                }
            }
        }

        private static void LoadInt(C1ThemeProxy tp, InputStyle rs, StyleConst styleConst, string path)
        {
            if (tp.HasValue(path))
            {
                rs.ConstSet[styleConst] = tp.GetInt(path);
            }
        }

        private static void LoadBool(C1ThemeProxy tp, InputStyle rs, StyleFlag styleFlag, string path)
        {
            if (tp.HasValue(path))
            {
                rs.FlagSet[styleFlag] = tp.GetBool(path);
            }
        }

        private static void LoadGlyph(C1ThemeProxy tp, InputStyle rs, StyleGlyph styleGlyph, string path)
        {
            // The false argument is passed to GlyphSet.Update for every glyph loaded from a theme.
            if (tp.HasValue(path))
            {
                rs.GlyphSet.Update(styleGlyph, tp.GetImage(path), false);
            }
        }

        #endregion

        IContainer IInputComponent.Container
        {
            // Exposes the base component container through the IInputComponent interface.
            get { return base.Container; }
        }
    }
}
