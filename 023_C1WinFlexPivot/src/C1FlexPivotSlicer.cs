#pragma warning disable 1591
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using C1.Win.FlexPivot.Design;
using C1.Win.FlexPivot.Internals;
using C1.Win.FlexPivot.Slicer.Localization;
using C1.Win.FlexPivot.Styles;
using System;
using System.ComponentModel;
using SortOrder = System.Data.SqlClient.SortOrder;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TreeList = C1.Win.TreeView;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Displays a list of items, and allows the user to select one
    /// or more items from the list to produce a filtered view of
    /// data source.
    /// </summary>
    [LicenseProvider(typeof(LicenseProvider))]
    [C1Description("C1FlexPivotSlicer", "A filter control for C1FlexPivotField.")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1FlexPivotSlicer), "C1FlexPivotSlicer.png")]
    [Designer(typeof(C1FlexPivotSlicerDesigner))]
    public class C1FlexPivotSlicer : XViewHost, ISupportInitialize, IFlexPivotDataSource, IC1ThemeControl
    {
        #region Precedences/Fields/Properties & Constructors
        // Members
        private readonly SlicerModel _model;
        /// <summary>
        /// Created in the constructor in dependency order, with the adapter first and the presenter
        /// last. Disposed together when the control is disposed.
        /// </summary>
        private readonly SlicerPresenter _presenter;
        private readonly SlicerView _view;
        private readonly SlicerThemeProvider _themeProvider;
        private readonly FlexPivotFieldFilterAdapter _fieldAdapter;
        private Font _lastFont;
        private MethodInfo _shouldSerializeCheckListFont;
        private MethodInfo _shouldSerializeCheckListHeaderFont;

        #region View & Style

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexPivotSlicer"/> class.
        /// </summary>
        public C1FlexPivotSlicer()
        {
            // Runs before any member is built, so a failed check stops construction before the
            // model, view or theme provider exist.
            ProviderInfo.Validate(typeof(C1FlexPivotSlicer), this);

            // The adapter has to exist before the model, which takes it as its field filter
            // source.
            _fieldAdapter = new FlexPivotFieldFilterAdapter();
            _model = new SlicerModel(System.Globalization.CultureInfo.CurrentCulture, _fieldAdapter);
            // The view is created before the theme provider because the provider takes the view's
            // CheckList.
            _view = new SlicerView();
            _themeProvider = new SlicerThemeProvider(this) { CheckList = _view.CheckList };
            // The presenter is built last because it needs the model, the view and the theme
            // provider.
            _presenter = new SlicerPresenter(_model, _view, _themeProvider);

            // XView.Element is set to _view here, so this call must come after _view is created.
            InitializeComponent();

            // Default properties on construction
            ShowHeader = true;
            // These defaults go through the model after the view is wired up, so the presenter
            // sees each change.
            ShowMultiSelect = true;
            ShowClear = true;
            SortOrder = SortOrder.Ascending;
            ShowSelectAll = true;
            MultiSelect = true;
        }

        /// <summary>
        /// Hosts the slicer view in an InternalXView, which supplies the slicer's own focus order
        /// and accessibility object.
        /// </summary>
        private void InitializeComponent()
        {
            // Call InitializeComponent(XView) so that XView instance is your custom XView class.
            base.InitializeComponent(new InternalXView());

            XView.Dock = DockStyle.Fill;
            XView.BorderStyle = BorderStyle.FixedSingle;
            XView.AutoSizeElement = AutoSizeElement.Both;
            XView.ScrollBars = ScrollBars.None;

            // set element to inner elements
            XView.Element = _view;
            XView.HandleElementFocus = true;

            // Enable tooltips
            XView.ShowToolTips = true;
        }

        /// <summary>
        /// Releases the unmanaged resources allocated by the control and optionally disposes of the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit dispose. On the finalizer path only
            // the base class runs.
            if (disposing)
            {
                // The theme provider is disposed last. UpdateCheckListFont checks its IsDisposed
                // flag, so a late FontChanged during teardown becomes a no-op.
                _fieldAdapter.Dispose();
                _model.Dispose();
                _presenter.Dispose();
                _view.Dispose();
                _themeProvider.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Data

        /// <summary>
        /// Gets or sets <see cref="C1FlexPivotPanel"/> that provides the data for this <see cref="C1FlexPivotSlicer"/>.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1FlexPivotSlicer.DataSource", "The C1FlexPivotPanel that provides data for this control")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1FlexPivotPanel DataSource
        {
            // The data source, field and field name are all held by the model, and the control
            // keeps no copies of them.
            get { return _model.DataSource; }
            set { _model.DataSource = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="PivotEngine.PivotField"/> that is linked to this <see cref="C1FlexPivotSlicer"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.PivotEngine.PivotField Field
        {
            get { return _model.Field; }
            set { _model.Field = value; }
        }

        /// <summary>
        /// Gets or sets the name of <see cref="C1FlexPivotField"/> that is linked to this
        /// <see cref="C1FlexPivotSlicer"/>.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1FlexPivotSlicer.FieldName", "The name of C1FlexPivotField being filtered by this C1FlexPivotSlicer")]
        [Editor(typeof(C1FlexPivotFieldNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string FieldName
        {
            get { return _model.FieldName; }
            set { _model.FieldName = value; }
        }
        #endregion

        #region Behavior & Appearance

        /// <summary>
        /// Gets or sets a value determining whether a user is allowed to select multiple values from the list.
        /// 
        /// Defaults to <c>True</c>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexPivotSlicer.MultiSelect", "Determines whether users are allowed to select multiple values from the list.")]
        [DefaultValue(true)]
        public bool MultiSelect
        {
            get { return _model.MultiSelect; }
            set { _model.MultiSelect = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control displays
        /// the header view containing <see cref="ShowClear"/> button,
        /// <see cref="ShowMultiSelect"/> button and caption.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexPivotSlicer.ShowHeader", "Whether the control displays the header area with the header string and multi-select/clear buttons.")]
        [DefaultValue(true)]
        public bool ShowHeader
        {
            get { return _model.ShowHeader; }
            set { _model.ShowHeader = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control displays
        /// the <see cref="C1Button">MultiSelect Button</see>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexPivotSlicer.ShowMultiSelect", "Whether the control displays the MultiSelect button on the header.")]
        [DefaultValue(true)]
        public bool ShowMultiSelect
        {
            get { return _model.ShowMultiSelect; }
            set { _model.ShowMultiSelect = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control displays
        /// the <see cref="C1Button">Sort Button</see>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexPivotSlicer.ShowSort", "Whether the control displays the Sort button on the header.")]
        [DefaultValue(false)]
        public bool ShowSort
        {
            get { return _model.ShowSort; }
            set { _model.ShowSort = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control displays
        /// the <see cref="C1Button">Clear Button</see>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexPivotSlicer.ShowClear", "Whether the control displays the Clear button on the header.")]
        [DefaultValue(true)]
        public bool ShowClear
        {
            get { return _model.ShowClear; }
            set { _model.ShowClear = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control displays
        /// the checkboxes next to each item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexPivotSlicer.ShowCheckBoxes", "Whether the control displays checkboxes next to each item.")]
        [DefaultValue(false)]
        public bool ShowCheckBoxes
        {
            get { return _model.ShowCheckBoxes; }
            set { _model.ShowCheckBoxes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control displays
        /// the select all node.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1FlexPivotSlicer.ShowCheckBoxes", "Whether the list of control displays select all node")]
        [DefaultValue(true)]
        public bool ShowSelectAll
        {
            get { return _model.ShowSelectAll; }
            set { _model.ShowSelectAll = value; }
        }

        /// <summary>
        /// Gets or sets a value determining the sort order setting applied to the list.
        /// 
        /// Defaults to <c>SortOrder.Ascending</c>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexPivotSlicer.SortOrder", "Sort order applied to the list.")]
        [DefaultValue(SortOrder.Ascending)]
        public SortOrder SortOrder
        {
            get { return _model.SortOrder; }
            set { _model.SortOrder = value; }
        }
        #endregion

        #region Style

        /// <summary>
        /// Gets general appearance style of the control.
        /// </summary>
        [C1Category("Style")]
        [C1Description("C1FlexPivotSlicer.Styles", "General appearance of the control")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SlicerStyles Styles { get { return (SlicerStyles)_themeProvider.CurrentTheme; } }

        /// <summary>
        /// Determines if the Styles should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeStyles()
        {
            // Styles is written to the designer file only when some part of the current theme
            // differs from its defaults.
            return !Styles.IsDefault;
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetStyles()
        {
            Styles.Reset();
        }
        #endregion

        #endregion

        #region Control Specific

        #region Base Members

        /// <summary>
        /// Default size of C1FlexPivotSlicer.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return DEFAULT_SIZE; }
        }

        /// <summary>
        /// This is the size a newly dropped control gets, 250 by 180 pixels. A static field, so
        /// every instance shares it.
        /// </summary>
        private static Size DEFAULT_SIZE = new Size(250, 180);

        /// <summary>
        /// Raises the System.Windows.Forms.Control.RightToLeftChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs containing the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // The view keeps a plain flag, so Inherit and No both map to false. Only an explicit
            // Yes gives right-to-left layout.
            _view.RightToLeft = RightToLeft == RightToLeft.Yes;            
            base.OnRightToLeftChanged(e);
        }

        #endregion

        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            // The base call runs first so that Font already holds the new value when it is copied
            // to the check list.
            base.OnFontChanged(e);
            UpdateCheckListFont();
        }
        #endregion

        #region Implement ISupportInitialize

        public void BeginInit()
        {
            // Initialization brackets are passed to the model, which decides how to handle
            // property changes made between BeginInit and EndInit.
            _model.BeginInit();
        }

        public void EndInit()
        {
            _model.EndInit();
        }
        #endregion

        #region Implement Common Control Members

        /// <summary>
        /// Displays a dialog box that contains version and copyright information about the component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region Theming

        /// <summary>
        /// Applies theme to this control and its parts.
        /// </summary>
        /// <param name="newTheme">Name of new theme.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // The update bracket groups the check list theme, the provider theme and the font
            // refresh into one update.
            _themeProvider.BeginUpdate();
            // The check list is themed before the provider, and the font is re-applied afterwards.
            // A theme may set its own check list fonts, and the control font should win unless the
            // user customised them.
            _view.CheckList.ThemeChanged(newTheme);
            _themeProvider.ApplyTheme(newTheme);

            UpdateCheckListFont();
            _themeProvider.EndUpdate();

        }
        #endregion
        #region Serialization of Style Font

        /// <summary>
        /// Reports whether the check list item font was customised by the user. A font that style
        /// reports as serializable still counts as not customised when it equals the font this
        /// control last pushed in.
        /// </summary>
        private bool ShouldSerializeCheckListFont()
        {
            TreeList.Styles.CheckListStyles checkListStyle = _themeProvider.CheckList.Styles;
            // The reflected ShouldSerializeFont method is looked up once and cached for all later
            // calls.
            if (_shouldSerializeCheckListFont == null)
            {
                _shouldSerializeCheckListFont = checkListStyle.GetType().GetMethod("ShouldSerializeFont",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // If the method is not found, the null-conditional call gives null and the bool cast
            // fails.
            return (bool)_shouldSerializeCheckListFont?.Invoke(checkListStyle, null)
                    && !object.Equals(_lastFont, ((TreeList.Styles.CheckListItemStyles)_themeProvider.CheckList.Styles).Font);
        }

        /// <summary>
        /// This follows the same rule as ShouldSerializeCheckListFont, but for the check list
        /// header font.
        /// </summary>
        private bool ShouldSerializeCheckListHeaderFont()
        {
            TreeList.Styles.HeaderStyle headerStyle = _themeProvider.CheckList.Styles.Header;
            if (_shouldSerializeCheckListHeaderFont == null)
            {
                _shouldSerializeCheckListHeaderFont = headerStyle.GetType().GetMethod("ShouldSerializeFont",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return (bool)_shouldSerializeCheckListHeaderFont?.Invoke(headerStyle, null)
                    && !object.Equals(_lastFont, _themeProvider.CheckList.Styles.Header.Font);
        }

        /// <summary>
        /// Copies the control Font to the check list and to its item and header style fonts. A
        /// style font the user customised is left untouched.
        /// </summary>
        private void UpdateCheckListFont()
        {
            // Called from OnFontChanged and ThemeChanged, which can still fire after the provider
            // has been disposed.
            if (_themeProvider.IsDisposed)
            {
                return;
            }
            Font f = Font;
            _themeProvider.CheckList.Font = f;
            // Only a style font that is not user-set follows the control font. A font set by the
            // user in the designer is kept.
            if (!ShouldSerializeCheckListFont())
            {
                ((TreeList.Styles.CheckListItemStyles)_themeProvider.CheckList.Styles).Font = f;
            }
            if (!ShouldSerializeCheckListHeaderFont())
            {
                _themeProvider.CheckList.Styles.Header.Font = f;
            }
            // This is recorded last, so the next ShouldSerialize check treats the font just
            // propagated as inherited, not as user-set.
            _lastFont = f;
        }
        #endregion
    }
}
