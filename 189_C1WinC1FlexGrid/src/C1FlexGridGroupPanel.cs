/*
 * Hosts the grouping strip of a C1FlexGrid in an XView. A GroupPanelModel holds the grouping state
 * and the connected grid, a GroupPanelThemeProvider holds the styles, and a GroupPanelElement
 * built from both is what the XView draws and hit-tests. Properties forward either to the model or
 * to the Common section of the current theme. Changes reported by the provider come back through
 * _themeProvider_PropertyChanged, which restyles the element and raises the color and
 * StylesChanged events. Assigning FlexGrid creates a GroupDragHelper for that grid, and the
 * element's group mouse events are re-raised as this control's internal events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using C1.Win.C1FlexGrid.Design;
using C1.Win.Localization;
using C1.Util.Licensing;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1FlexGrid
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1FlexGridGroupPanel), "GroupPanel.png")]
    [LicenseProvider()]
    [Designer(typeof(GroupPanelDesigner))]
    [C1Description("C1FlexGridGroupPanel", "Extends C1FlexGrid by providing the ability to create groups in grid at runtime.")]
    public class C1FlexGridGroupPanel : XViewHost, IC1ThemeControl
    {
        #region Constants

        /// <summary>
        /// Returned by DefaultSize, so a newly created panel is 240 by 40 pixels until it is
        /// resized.
        /// </summary>
        private static readonly Size _defaultSize = new Size(240, 40);

        #endregion

        #region Static fields

        private static object s_lock = new object();
        /// <summary>
        /// Null until a constructor has run the license validation, and set to true after it.
        /// </summary>
        private static bool? s_licensed = null;

        #endregion

        #region Fields

        /// <summary>
        /// Replaced whenever FlexGrid is assigned and disposed in Dispose; it stays null until a
        /// non-null grid is set.
        /// </summary>
        GroupDragHelper _groupDragHelper;
        GroupPanelElement _groupPanelElement;
        GroupPanelModel _groupPanelModel;
        /// <summary>
        /// The last back and fore colors seen by _themeProvider_PropertyChanged, kept so that
        /// BackColorChanged and ForeColorChanged are raised only when a color really differs.
        /// </summary>
        Color _previousBackColor = Color.Empty;
        Color _previousForeColor = Color.Empty;
        Font _previousFont = SystemFonts.DefaultFont;
        GroupPanelThemeProvider _themeProvider;

        #endregion

        #region Constructor

        public C1FlexGridGroupPanel()
        {
            // The first construction calls ProviderInfo.Validate under s_lock and then sets
            // s_licensed, so later constructions skip the validation call.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    ProviderInfo.Validate(typeof(C1FlexGridGroupPanel), this);
                    s_licensed = true;
                }
            }

            InitializeComponent();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets whether all the groups within the View are 
        /// automatically expanded.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridGroupPanel.AutoExpandAllGroups", "Gets or sets whether all the groups within the View are automatically expanded.")]
        [DefaultValue(true)]
        public bool AutoExpandAllGroups
        {
            get
            {
                return _groupPanelModel.AutoExpandAllGroups;
            }
            set
            {
                _groupPanelModel.AutoExpandAllGroups = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        /// <summary>
        /// Backed by Styles.Common rather than by the control's own field, so the value lives in
        /// the current theme. It is hidden from designer serialization, while Styles, which holds
        /// it, is serialized as content.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackColor
        {
            get
            {
                return this.Styles.Common.BackColor;
            }
            set
            {
                Styles.Common.BackColor = value;
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            // The comparison is against the provider's default theme, while the matching reset
            // acts on the current theme's Common style; ForeColor and BorderColor below follow the
            // same pattern.
            return !BackColor.Equals((_themeProvider.DefaultTheme as GroupPanelStyles).Common.BackColor);
        }

        protected void ResetBackColor()
        {
            (_themeProvider.CurrentTheme as GroupPanelStyles).Common.ResetBackColor();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ForeColor
        {
            get
            {
                return this.Styles.Common.ForeColor;
            }
            set
            {
                Styles.Common.ForeColor = value;
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeForeColor()
        {
            return !ForeColor.Equals((_themeProvider.DefaultTheme as GroupPanelStyles).Common.ForeColor);
        }

        protected void ResetForeColor()
        {
            (_themeProvider.CurrentTheme as GroupPanelStyles).Common.ResetForeColor();
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexGridGroupPanel.BorderColor", "Gets or sets the color of the control border.")]
        public Color BorderColor
        {
            get
            {
                return this.Styles.Common.BorderColor;
            }
            set
            {
                // Written both to the XView and to the style, but the getter reads only the style,
                // so the two match only when the value is set through this property.
                XView.BorderColor = value;
                Styles.Common.BorderColor = value;
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals((_themeProvider.DefaultTheme as GroupPanelStyles).Common.BorderColor);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetBorderColor()
        {
            (_themeProvider.CurrentTheme as GroupPanelStyles).Common.ResetBorderColor();
        }

        /// <summary>
        /// Gets or sets the BorderStyle value determining the type of 
        /// border around the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexGridGroupPanel.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get
            {
                return XView.BorderStyle;
            }
            set
            {
                if (XView.BorderStyle != value)
                {
                    XView.BorderStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexGridGroupPanel.BackgroundImage", "Gets or sets the background image displayed in the control.")]
        public override Image BackgroundImage
        {
            get
            {
                return Styles.Common.BackgroundImage;
            }
            set
            {
                Styles.Common.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Gets or Sets the shortcut menu associated with the control.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return XView?.ContextMenuStrip;
            }
            set
            {
                // Moves the Opening handler from the old menu to the new one, so only the attached
                // menu forwards its Opening event to ContextMenuOpening; a null value just
                // detaches the old menu.
                if (XView.ContextMenuStrip != null)
                {
                    XView.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
                }

                XView.ContextMenuStrip = value;

                if (XView.ContextMenuStrip != null)
                {
                    XView.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
                }
            }
        }

        /// <summary>
        /// Gets or sets the C1FlexGrid that is connected to this C1FlexGridGroupPanel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridGroupPanel.FlexGrid", "Gets or sets the C1FlexGrid that is connected to this C1FlexGridGroupPanel.")]
        [DefaultValue(null)]
        public C1FlexGrid FlexGrid
        {
            get
            {
                return _groupPanelModel.FlexGrid;
            }
            set
            {
                // The model is updated first. Any previous drag helper is then disposed, and for a
                // non-null grid a new GroupDragHelper is built from that grid and this panel;
                // setting null creates no new helper.
                _groupPanelModel.FlexGrid = value;

                if (_groupDragHelper != null)
                {
                    _groupDragHelper.Dispose();
                }
                if (value != null)
                {
                    _groupDragHelper = new GroupDragHelper(value, this);
                }
            }
        }


        /// <summary>
        /// Gets or sets whether the control should automatically hide grouped columns.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridGroupPanel.HideGroupedColumns", "Gets or sets whether the control should automatically hide grouped columns.")]
        [DefaultValue(false)]
        public bool HideGroupedColumns
        {
            get
            {
                return _groupPanelModel.HideGroupedColumns;
            }
            set
            {
                _groupPanelModel.HideGroupedColumns = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of groups allowed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridGroupPanel.MaxGroups", "Gets or sets the maximum number of groups allowed.")]
        [DefaultValue(-1)]
        public int MaxGroups
        {
            get
            {
                return _groupPanelModel.MaxGroups;
            }
            set
            {
                _groupPanelModel.MaxGroups = value;
            }
        }


        /// <summary>
        /// Gets or sets a value indicates whether to show clear button for each group.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexGridGroupPanel.ShowClearButton", "Gets or sets a value indicates whether to show clear button for each group.")]
        [DefaultValue(true)]
        public bool ShowClearButton
        {
            get
            {
                return _groupPanelModel.ShowClearButton;
            }
            set
            {
                _groupPanelModel.ShowClearButton = value;
            }
        }

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Styles", "Gets or sets styles.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public GroupPanelStyles Styles
        {
            // The provider's current theme cast to GroupPanelStyles. BackColor, ForeColor,
            // BorderColor and BackgroundImage all read and write its Common section, and assigning
            // Styles replaces the whole theme at once.
            get { return _themeProvider.CurrentTheme as GroupPanelStyles; }
            set { _themeProvider.CurrentTheme = value; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeStyles()
        {
            // The designer writes the styles only when the current theme reports that it is not
            // the default; ResetStyles resets that theme in place rather than replacing it.
            return (!_themeProvider.CurrentTheme.IsDefault);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Gets or sets the message that appears in the empty group area.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridGroupPanel.Text", "Gets or sets the message that appears in the empty group area.")]
        [DefaultValue("Drag a column here to group by that column.")]
        public override string Text
        {
            get
            {
                return this._groupPanelModel.Text;
            }
            set
            {
                // TextChanged is raised only when the model's text actually changes, so assigning
                // the same string twice raises it once.
                if (_groupPanelModel.Text != value)
                {
                    _groupPanelModel.Text = value;
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Events

        [C1Description("C1FlexGridGroupPanel.ContextMenuOpening", "Occurs when the context menu is opening.")]
        [C1Category("Appearance")]
        public event CancelEventHandler ContextMenuOpening;

        [C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")]
        [C1Category("Appearance")]
        public event EventHandler StylesChanged;

        #endregion

        #region Protected properties

        protected override Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Each handler that InitializeComponent or the ContextMenuStrip setter attached is
        /// detached before the drag helper, theme provider and panel element are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_groupDragHelper != null)
                {
                    _groupDragHelper.Dispose();
                }

                if (_themeProvider != null)
                {
                    _themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
                    _themeProvider.Dispose();
                }

                if (_groupPanelElement != null)
                {
                    _groupPanelElement.GroupMouseDown -= _groupPanelElement_GroupMouseDown;
                    _groupPanelElement.GroupMouseMove -= _groupPanelElement_GroupMouseMove;
                    _groupPanelElement.GroupMouseUp -= _groupPanelElement_GroupMouseUp;
                    _groupPanelElement.Dispose();
                }

                if (XView != null)
                {
                    XView.SizeChanged -= XView_SizeChanged;
                }
                if (XView.ContextMenuStrip != null)
                {
                    XView.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnAutoSizeChanged(EventArgs e)
        {
            // With AutoSize true, the XView sizes its element in both directions; with false it
            // does not. The element is then marked dirty and laid out again before the base class
            // raises AutoSizeChanged.
            if (AutoSize)
            {
                XView.AutoSizeElement = AutoSizeElement.Both;
            }
            else
            {
                XView.AutoSizeElement = AutoSizeElement.None;
            }

            _groupPanelElement.SetDirty(true);
            _groupPanelElement.Layout();

            base.OnAutoSizeChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="ContextMenuOpening" /> event. 
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnContextMenuOpening(CancelEventArgs e)
        {
            // Handlers receive the CancelEventArgs from the menu's Opening event, so setting
            // Cancel keeps the menu from opening.
            if (ContextMenuOpening != null)
            {
                ContextMenuOpening(this, e);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The element's Enabled state is mirrored only after the base class has processed the
            // change.
            _groupPanelElement.Enabled = Enabled;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            SetRightToLeft(this.RightToLeft);
            base.OnRightToLeftChanged(e);
        }

        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            // Translates the WinForms layout into the style's scaling and alignment pair. For
            // example, Zoom becomes Proportional scaling centred in the middle, and Center keeps
            // the natural size but centres it. Any unlisted value falls back to the Tile and
            // TopLeft pair used for Tile.
            switch (this.BackgroundImageLayout)
            {
                case ImageLayout.None:
                    this.Styles.Common.BackImageScaling = ImageScaling.None;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.TopLeft;
                    break;
                case ImageLayout.Tile:
                    this.Styles.Common.BackImageScaling = ImageScaling.Tile;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.TopLeft;
                    break;
                case ImageLayout.Center:
                    this.Styles.Common.BackImageScaling = ImageScaling.None;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.MiddleCenter;
                    break;
                case ImageLayout.Stretch:
                    this.Styles.Common.BackImageScaling = ImageScaling.Stretch;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.MiddleCenter;
                    break;
                case ImageLayout.Zoom:
                    this.Styles.Common.BackImageScaling = ImageScaling.Proportional;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.MiddleCenter;
                    break;
                default:
                    this.Styles.Common.BackImageScaling = ImageScaling.Tile;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.TopLeft;
                    break;
            }

            base.OnBackgroundImageLayoutChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="StylesChanged" /> event. 
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnStylesChanged(EventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }

        #endregion


        #region Internal Events

        /// <summary>
        /// Copies of the element's group mouse events, re-raised with this panel as sender by
        /// OnGroupMouseDown and its siblings below.
        /// </summary>
        internal event GroupMouseEventHandler GroupMouseDown;
        internal event GroupMouseEventHandler GroupMouseMove;
        internal event GroupMouseEventHandler GroupMouseUp;

        #endregion

        #region Internal methods

        /// <summary>
        /// These internal members are thin pass-throughs. Group editing, level expansion and
        /// collapse go to the model, while the new-group index and marker visibility come from the
        /// element.
        /// </summary>
        internal void AddGroup(string groupName, int newGroupPosition, IList<GroupDescription> previousGroupDescriptions)
        {
            _groupPanelModel.AddGroup(groupName, newGroupPosition, previousGroupDescriptions);
        }

        internal bool CanAddNewGroup(IList<GroupDescription> groupDescriptions)
        {
            return _groupPanelModel.CanAddNewGroup(groupDescriptions);
        }

        internal int GetIndexOfCurrentGroup()
        {
            // Hit-tests through the XView. No element, the panel background or the watermark text
            // gives -1, and a GroupElement gives its position among the panel element's children.
            // Any other element also gives -1.
            Element e = XView.HitTest();

            if (e == null || e is GroupPanelElement || e is WatermarkTextElement)
            {
                return -1;
            }

            GroupElement groupElement = e as GroupElement;
            if (groupElement != null)
            {
                return _groupPanelElement.Children.IndexOf(groupElement);
            }

            return -1;
        }

        internal int GetIndexOfNewGroup()
        {
            return _groupPanelElement.GetNewGroupIndex();
        }

        internal IList<GroupDescription> GetFlexGridGroupDescriptionsList()
        {
            return _groupPanelModel.GetFlexGridGroupDescriptionsList();
        }

        internal void MoveGroupToNewPosition(string groupName, int newGroupPosition)
        {
            _groupPanelModel.MoveGroupToNewPosition(groupName, newGroupPosition);
        }

        internal void RemoveGroup(string groupName)
        {
            _groupPanelModel.RemoveGroup(groupName);
        }

        internal void RemoveGroupAt(int index)
        {
            _groupPanelModel.RemoveGroupAt(index);
        }

        internal void ExpandLevel(int level)
        {
            _groupPanelModel.ExpandLevel(level);
        }

        internal void CollapseLevel(int level)
        {
            _groupPanelModel.CollapseLevel(level);
        }

        internal void FullExpand()
        {
            _groupPanelModel.FullExpand();
        }

        internal void FullCollapse()
        {
            _groupPanelModel.FullCollapse();
        }

        internal void SetNewGroupMarkerVisibility(bool visible)
        {
            _groupPanelElement.SetNewGroupMarkerVisibility(visible);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        internal int FindIndexOfGroupDescription(string propertyName)
        {
            return _groupPanelModel.FindIndexOfGroupDescription(propertyName);
        }
        #endregion

        #region Private methods


        private void _groupPanelElement_GroupMouseDown(object sender, GroupMouseEventArgs e)
        {
            OnGroupMouseDown(e);
        }

        private void _groupPanelElement_GroupMouseMove(object sender, GroupMouseEventArgs e)
        {
            OnGroupMouseMove(e);
        }

        private void _groupPanelElement_GroupMouseUp(object sender, GroupMouseEventArgs e)
        {
            OnGroupMouseUp(e);
        }

        /// <summary>
        /// Colors are compared with the cache only when the changed property is "Common". For
        /// example, if the cache holds White and BackColor now reads Black, BackColorChanged fires
        /// and the cache becomes Black, while a later Common change that leaves it Black fires
        /// nothing. Both branches restyle the element, and StylesChanged follows every property
        /// change.
        /// </summary>
        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Common")
            {
                if (_previousBackColor != BackColor)
                {
                    OnBackColorChanged(EventArgs.Empty);
                    _previousBackColor = BackColor;
                }

                if (_previousForeColor != ForeColor)
                {
                    OnForeColorChanged(EventArgs.Empty);
                    _previousForeColor = ForeColor;
                }

                UpdateTheme();            
            }
            else
            {
                UpdateTheme();
            }

            OnStylesChanged(EventArgs.Empty);
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            OnContextMenuOpening(e);
        }

        private void HideBorder()
        {
            XView.BorderStyle = BorderStyle.None;
            _groupPanelElement.HideBorder();
        }

        /// <summary>
        /// Order matters. base.InitializeComponent creates the XView that the next lines configure,
        /// and the model and provider must exist before the element that takes them.
        /// ContextMenuStrip is assigned after the XView exists because its setter reads
        /// XView.ContextMenuStrip. The color caches are seeded last, so the first Common change is
        /// compared against real values.
        /// </summary>
        private void InitializeComponent()
        {
            base.InitializeComponent(null);

            // Initially, default dock style of control.
            this.XView.Dock = DockStyle.Fill;
            this.XView.BorderStyle = BorderStyle.FixedSingle;
            this.XView.AutoSizeElement = AutoSizeElement.None;
            this.XView.ScrollBars = ScrollBars.Both;

            _groupPanelModel = new GroupPanelModel();
            _themeProvider = new GroupPanelThemeProvider();

            _groupPanelElement = new GroupPanelElement(_groupPanelModel, _themeProvider);
            _groupPanelElement.GroupMouseDown += _groupPanelElement_GroupMouseDown;
            _groupPanelElement.GroupMouseMove += _groupPanelElement_GroupMouseMove;
            _groupPanelElement.GroupMouseUp += _groupPanelElement_GroupMouseUp;

            _groupPanelElement.HideBorder();

            this.ContextMenuStrip = new GroupPanelContextMenuStrip(this);
            this.XView.Element = _groupPanelElement;
            this.XView.SizeChanged += XView_SizeChanged;
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

            _previousBackColor = this.BackColor;
            _previousForeColor = this.ForeColor;
            _previousFont = this.Font;
        }

        /// <summary>
        /// Any resize of the XView marks the panel element dirty.
        /// </summary>
        private void XView_SizeChanged(object sender, EventArgs e)
        {
            _groupPanelElement.SetDirty();
        }

        private void OnGroupMouseDown(GroupMouseEventArgs e)
        {
            if (GroupMouseDown != null)
            {
                GroupMouseDown(this, e);
            }
        }

        private void OnGroupMouseMove(GroupMouseEventArgs e)
        {
            if (GroupMouseMove != null)
            {
                GroupMouseMove(this, e);
            }
        }

        private void OnGroupMouseUp(GroupMouseEventArgs e)
        {
            if (GroupMouseUp != null)
            {
                GroupMouseUp(this, e);
            }
        }

        private void Set3DBorder()
        {
            this.XView.BorderStyle = BorderStyle.Fixed3D;
            _groupPanelElement.HideBorder();
        }

        internal void SetRightToLeft(RightToLeft rightToLeft)
        {
            if (_groupPanelElement != null)
            {
                // Reads the control's own RightToLeft value: only Yes turns right-to-left on,
                // while Inherit and No both give false. The null check covers calls made before
                // the element exists.
                _groupPanelElement.RightToLeft = this.RightToLeft == RightToLeft.Yes;
            }
        }

        private void SetThemedBorder()
        {           
            XView.BorderStyle = BorderStyle.None;
            _groupPanelElement.ShowBorder();
        }

        private void UpdateTheme()
        {           
            _groupPanelElement.UpdateStyles();
        }

        #endregion

        #region Protected methods

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // The new font reaches the theme provider only once InitializeComponent has created
            // it; a change raised earlier is not forwarded.
            if (_themeProvider != null)
            {
                _themeProvider.ControlFont = this.Font;
            }
        }

        #endregion

        #region IC1ThemeControl implementation

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // A non-null theme is wrapped in a C1ThemeProxy and resets BorderStyle to FixedSingle
            // before it is applied. A null theme passes null to ApplyTheme and leaves BorderStyle
            // as it is.
            C1ThemeProxy newThemeProxy = null;
            if (newTheme != null)
            {
                newThemeProxy = new C1ThemeProxy(newTheme);
            }

            // Restore the normal behaviour in case when theme is loaded
            if (newThemeProxy != null)
            {
                this.BorderStyle = BorderStyle.FixedSingle;
            }

            _themeProvider.ApplyTheme(newThemeProxy);
        }

        #endregion
    }
}
