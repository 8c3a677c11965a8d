using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.FlexPivot.Design;
using C1.Win.FlexPivot.Internals;
using C1.Win.FlexPivot.Slicer.Localization;
using C1.Win.FlexPivot.Styles;
using C1.Win.Themes.Shared;
using C1.Win.TreeView.Styles;
using SortOrder = System.Data.SqlClient.SortOrder;

namespace C1.Win.FlexPivot
{
  /// <summary>
  /// Provides a checkbox- or button-based filtering UI for a C1FlexPivotField.
  /// 
  /// This class is useful when you want to include FlexPivotSlicer into your User Interface separately from the rest of FlexPivotPanel's UI or even place FlexPivotSlicer into a different control container (like a Form or a tab page).
  /// 
  /// FlexPivotSlicer depends on its DataSource (which is a C1FlexPivotPanel instance).
  /// All C1FlexPivotPanel instances have a project by default (an implicit project created behind the scenes). 
  /// If the FlexPivotPanel object you're using has a project, FlexPivotSlicer is able to retrieve its data on its own.
  /// Otherwise, it gets data from FlexPivotPanel.FlexPivotEngine.
  /// 
  /// FlexPivotSlicer is also a "data-bound" control.
  /// Once the FlexPivotSlicer is bound to a specific DataSource and FieldName, 
  /// the C1FlexPivotField instance with this FieldName will be used to filter data on binding to it.
  /// If there is no C1FlexPivotField instance with given FieldName, the following exception will be thrown: 
  /// "Cannot find field '&lt;FieldName&gt;' in the Fields collection of the associated PivotPanel's/engine/view." 
  /// Therefore, FieldName property must be initialized only after DataSource property has been initialized. 
  /// You may want to bind the FieldName property in the Load event handler of the Form. 
  /// Similarly, if you are loading your FlexPivotSlicer on demand, 
  /// please ensure it is loaded only after the underlying C1FlexPivotPanel control has been loaded. 
  /// The following sample code shows an example of binding FlexPivotSlicer's FieldName property in the Form's Load event handler: 
  /// 
  /// Visual Basic
  /// <code>
  /// Private Sub Form1_Load(ByVal sender As System.Object, ByVal e As System.EventArgs)
  ///   With C1FlexPivotSlicer1
  ///     .DataSource = C1FlexPivotPanel1
  ///     .FieldName = "ContactName"
  ///   End With
  /// End Sub
  /// </code>
  /// C#
  /// <code>
  /// private void Form1_Load(object sender, EventArgs e) {
  ///   c1flexPivotSlicer1.DataSource = c1flexPivotPanel1;
  ///   c1flexPivotSlicer1.FieldName = "ContactName";
  /// }
  /// </code>
  /// 
  /// </summary>
  [LicenseProvider(typeof(LicenseProvider))]
  [C1Description("C1FlexPivotSlicer", "A filter control for C1FlexPivotField.")]
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(C1FlexPivotSlicer), "C1FlexPivotSlicer.png")]
  [Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
  public class C1FlexPivotSlicer : XViewHost, ISupportInitialize, IFlexPivotDataSource, IC1ThemeControl
  {
    static private Size DEFAULT_SIZE = new Size(250, 180);
    private readonly SlicerModel _model;
    private readonly SlicerPresenter _presenter;
    private readonly SlicerView _view;
    private readonly SlicerThemeProvider _themeProvider;
    private readonly FlexPivotFieldFilterAdapter _fieldAdapter;
    private Font _lastFont;
    private System.Reflection.MethodInfo _shouldSerializeCheckListFont;
    private System.Reflection.MethodInfo _shouldSerializeCheckListHeaderFont;

    public C1FlexPivotSlicer() : base()
    {
      // License validation runs before any of the inner objects are built.
      C1.Util.Licensing.ProviderInfo.Validate(typeof(C1FlexPivotSlicer), this);
      _fieldAdapter = new FlexPivotFieldFilterAdapter();
      _model = new SlicerModel(System.Globalization.CultureInfo.CurrentCulture, _fieldAdapter);
      _view = new SlicerView();
      _themeProvider = new SlicerThemeProvider(this)
      {
        CheckList = _view.CheckList
      };
      // The theme provider needs the view's check list, so the view is created before it and the
      // presenter last.
      _presenter = new SlicerPresenter(_model, _view, _themeProvider);

      InitializeComponent();

      // Initialize properties: not all properties are initialized in SlicerModel's constructor.
      ShowHeader = true;
      ShowMultiSelect = true;
      ShowClear = true;
      SortOrder = SortOrder.Ascending;
      ShowSelectAll = true;
      MultiSelect = true;
    }

    private void InitializeComponent()
    {
      base.InitializeComponent(new InternalXView());
      this.XView.Dock = DockStyle.Fill;
      this.XView.BorderStyle = BorderStyle.FixedSingle;
      this.XView.AutoSizeElement = AutoSizeElement.Both;
      this.XView.ScrollBars = ScrollBars.None;
      this.XView.Element = _view;
      this.XView.HandleElementFocus = true;
      this.XView.ShowToolTips = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The adapter goes first, before the model that was built around it; base disposal comes
        // last, after all inner objects.
        _fieldAdapter.Dispose();
        _model.Dispose();
        _presenter.Dispose();
        _view.Dispose();
        _themeProvider.Dispose();
      }
      base.Dispose(disposing);
    }

    [C1Category("Data"), DefaultValue(null)]
    [C1Description("C1FlexPivotSlicer.DataSource", "The C1FlexPivotPanel that provides data for this control")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public C1FlexPivotPanel DataSource
    {
      get { return _model.DataSource; }
      set { _model.DataSource = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1.PivotEngine.PivotField Field
    {
      get { return _model.Field; }
      set { _model.Field = value; }
    }

    [C1Category("Data"), DefaultValue("")]
    [C1Description("C1FlexPivotSlicer.FieldName", "The name of C1FlexPivotField being filtered by this C1FlexPivotSlicer")]
    [Editor(typeof(C1FlexPivotFieldNameEditor), typeof(UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string FieldName
    {
      get { return _model.FieldName; }
      set { _model.FieldName = value; }
    }

    [C1Category("Behavior"), DefaultValue(true)]
    [C1Description("C1FlexPivotSlicer.MultiSelect", "Determines whether users are allowed to select multiple values from the list.")]
    public bool MultiSelect
    {
      get { return _model.MultiSelect; }
      set { _model.MultiSelect = value; }
    }

    [C1Category("Appearance"), DefaultValue(true)]
    [C1Description("C1FlexPivotSlicer.ShowHeader", "Whether the control displays the header area with the header string and multi-select/clear buttons.")]
    public bool ShowHeader
    {
      get { return _model.ShowHeader; }
      set { _model.ShowHeader = value; }
    }

    [C1Category("Appearance"), DefaultValue(true)]
    [C1Description("C1FlexPivotSlicer.ShowMultiSelect", "Whether the control displays the MultiSelect button on the header.")]
    public bool ShowMultiSelect
    {
      get { return _model.ShowMultiSelect; }
      set { _model.ShowMultiSelect = value; }
    }

    [C1Category("Appearance"), DefaultValue(false)]
    [C1Description("C1FlexPivotSlicer.ShowSort", "Whether the control displays the Sort button on the header.")]
    public bool ShowSort
    {
      get { return _model.ShowSort; }
      set { _model.ShowSort = value; }
    }

    [C1Category("Appearance"), DefaultValue(true)]
    [C1Description("C1FlexPivotSlicer.ShowClear", "Whether the control displays the Clear button on the header.")]
    public bool ShowClear
    {
      get { return _model.ShowClear; }
      set { _model.ShowClear = value; }
    }

    [C1Category("Appearance"), DefaultValue(false)]
    [C1Description("C1FlexPivotSlicer.ShowCheckBoxes", "Whether the control displays checkboxes next to each item.")]
    public bool ShowCheckBoxes
    {
      get { return _model.ShowCheckBoxes; }
      set { _model.ShowCheckBoxes = value; }
    }

    [C1Category("Appearance"), DefaultValue(true)]
    [C1Description("C1FlexPivotSlicer.ShowCheckBoxes", "Whether the list of control displays select all node")]
    public bool ShowSelectAll
    {
      get { return _model.ShowSelectAll; }
      set { _model.ShowSelectAll = value; }
    }

    [C1Category("Behavior"), DefaultValue(SortOrder.Ascending)]
    [C1Description("C1FlexPivotSlicer.SortOrder", "Sort order applied to the list.")]
    public System.Data.SqlClient.SortOrder SortOrder
    {
      get { return _model.SortOrder; }
      set { _model.SortOrder = value; }
    }

    [C1Category("Style")]
    [C1Description("C1FlexPivotSlicer.Styles", "General appearance of the control")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SlicerStyles Styles => (SlicerStyles)_themeProvider.CurrentTheme;

    /// <summary>
    /// Styles are written by the designer only when they differ from the default theme.
    /// </summary>
    protected bool ShouldSerializeStyles()
    {
      return !((Themes.BaseStyle)Styles).IsDefault;
    }

    protected void ResetStyles()
    {
      Styles.Reset();
    }

    protected override Size DefaultSize => DEFAULT_SIZE;

    protected override void OnRightToLeftChanged(EventArgs e)
    {
      // The inner view takes a plain flag; Inherit and No both map to false.
      _view.RightToLeft = (RightToLeft == RightToLeft.Yes);
      base.OnRightToLeftChanged(e);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      UpdateCheckListFont();
    }

    public void BeginInit()
    {
      _model.BeginInit();
    }

    public void EndInit()
    {
      _model.EndInit();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ShowAboutBox()
    {
      C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ThemeChanged(object newTheme)
    {
      // Begin and EndUpdate group the theme, check list and font changes so they are applied as
      // one update.
      _themeProvider.BeginUpdate();
      _view.CheckList.ThemeChanged(newTheme);
      _themeProvider.ApplyTheme(newTheme);
      // The font is reapplied after the theme because applying a theme can replace style fonts.
      UpdateCheckListFont();
      _themeProvider.EndUpdate();
    }

    bool ShouldSerializeCheckListFont()
    {
      CheckListStyles itemStyles = _themeProvider.CheckList.Styles;
      if (_shouldSerializeCheckListFont == null)
      {
        // ShouldSerializeFont may be non-public, so it is found by reflection and cached on first
        // use.
        _shouldSerializeCheckListFont = itemStyles.GetType().GetMethod("ShouldSerializeFont",
          System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
      }
      // A style font counts as user-set only when the style reports it as serialisable and it
      // differs from the last font copied from the control.
      bool result = (bool)_shouldSerializeCheckListFont?.Invoke(itemStyles, null);
      return result && !object.Equals(_lastFont, ((CheckListItemStyles)_themeProvider.CheckList.Styles).Font);
    }

    bool ShouldSerializeCheckListHeaderFont()
    {
      C1.Win.TreeView.Styles.HeaderStyle headerStyle = _themeProvider.CheckList.Styles.Header;
      if (_shouldSerializeCheckListHeaderFont == null)
      {
        _shouldSerializeCheckListHeaderFont = headerStyle.GetType().GetMethod("ShouldSerializeFont",
          System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
      }
      bool result = (bool)_shouldSerializeCheckListHeaderFont?.Invoke(headerStyle, null);
      return result && !object.Equals(_lastFont, _themeProvider.CheckList.Styles.Header.Font);
    }

    void UpdateCheckListFont()
    {
      if (_themeProvider.IsDisposed)
        return;
      Font font = Font;
      _themeProvider.CheckList.Font = font;
      // The control font is copied into the style only when the style font was not set separately,
      // so explicit style fonts survive font changes.
      if (!ShouldSerializeCheckListFont())
      {
        ((CheckListItemStyles)_themeProvider.CheckList.Styles).Font = font;
      }
      if (!ShouldSerializeCheckListHeaderFont())
      {
        _themeProvider.CheckList.Styles.Header.Font = font;
      }
      // Remembered so the next check can tell a copied font from one set directly on the style.
      _lastFont = font;
    }
  }
}
