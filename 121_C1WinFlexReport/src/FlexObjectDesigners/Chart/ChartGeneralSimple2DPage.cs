/*
 * Lets the user convert a chart field into a single-series 2D chart and then edit it. The chart
 * must be the first visible group only, with per-record data, no series groups and exactly one
 * series. InternalUpdateUI copies the field's first 2D group and its first series into the
 * checkbox, type combo, X/Y expression editors and line/symbol/fill buttons. Every control's
 * change event is hooked to OnEditorValueChanged, and InternalApplyChanges branches on the sending
 * control to write values back to the field. _dataX and _dataY carry the current expressions
 * across a type switch, between the scatter layout (two data values) and the category layout (a
 * category group plus one value).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
  /// <summary>
  /// Summary description for ChartGeneralSimple2DPage.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class ChartGeneralSimple2DPage : ChartEditorControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private CheckBox chkSimple2DChart;
    private GroupBox groupBox1;
    private ExpressionEditorControl expX;
    private Label lblX;
    private ComboBox cmbChartType;
    private Label lblChartType;
    private ExpressionEditorControl expY;
    private Label lblY;
    private FillPickerButton btnFill;
    private LineEditButton btnLine;
    private SymbolEditButton btnSymbol;
    private CheckBox chkUse3D;

    /// <summary>
    /// The combo is filled from Enum.GetNames in declaration order, and SelectedIndex is cast to
    /// and from this enum, so the values must stay 0..5 in this order.
    /// </summary>
    private enum SimpleChartType { Scatter = 0, Bar = 1, Column = 2, Pie = 3, Doughnut = 4, Area = 5 }

    /// <summary>
    /// X expression from the last update or edit: the first data value for Scatter, otherwise the
    /// first category group's expression. SwitchSimpleChartType reapplies it after a type change.
    /// </summary>
    private string _dataX = "";
    private string _dataY = "";
    /// <summary>
    /// Record which style buttons the last update showed; InternalApplyChanges ignores a button's
    /// click when its flag is false.
    /// </summary>
    private bool _showLine;
    private bool _showSymbol;
    private bool _showFill;

    public ChartGeneralSimple2DPage()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Localize control
      StringsManager.LocalizeControl(typeof(Strings), this, typeof(ChartGeneralSimple2DPage));

      FillCombos();

      chkSimple2DChart.CheckedChanged += new EventHandler(OnEditorValueChanged);
      chkUse3D.CheckedChanged += new EventHandler(OnEditorValueChanged);
      cmbChartType.SelectedIndexChanged += new EventHandler(OnEditorValueChanged);
      // The expression editors report on Validating, which WinForms raises when focus leaves the
      // control, not on each keystroke; the style buttons report on Click.
      expX.Validating += new CancelEventHandler(OnEditorValueChanged);
      expY.Validating += new CancelEventHandler(OnEditorValueChanged);
      btnLine.Click += new EventHandler(OnEditorValueChanged);
      btnFill.Click += new EventHandler(OnEditorValueChanged);
      btnSymbol.Click += new EventHandler(OnEditorValueChanged);
    }

    /// <summary>
    /// Each item's index equals its SimpleChartType value, which InternalUpdateUI and
    /// InternalApplyChanges both rely on.
    /// </summary>
    private void FillCombos()
    {
      foreach (string item in Enum.GetNames(typeof(SimpleChartType)))
        cmbChartType.Items.Add(item);
    }

    public override void Init(IServiceProvider provider)
    {
      base.Init(provider);

      Tooltip.SetToolTip(chkSimple2DChart, Strings.FieldDesigners.ChartField.GeneralSimple2DPage.ToolTip_CheckBoxSimple2DChart);
      Tooltip.SetToolTip(chkUse3D, Strings.FieldDesigners.ChartField.GeneralSimple2DPage.ToolTip_CheckBoxUse3D);

      expX.Init(provider);
      expY.Init(provider);

      expX.ScriptName = "SeriesValue (X)";
      expY.ScriptName = "SeriesValue (Y)";

      UpdateUI(false);
    }

    protected override void InternalUpdateUI(bool refreshData)
    {
      base.InternalUpdateUI(refreshData);

      bool simple2DChart = IsSimple2DChart();
      chkSimple2DChart.Checked = simple2DChart;
      // Once the chart qualifies, the box is checked and disabled, so it only converts a chart
      // that does not qualify; InternalApplyChanges does nothing when it is unchecked.
      chkSimple2DChart.Enabled = !simple2DChart;

      groupBox1.Enabled = simple2DChart;
      // Returning early leaves _dataX, _dataY and the style buttons as they were.
      if (!simple2DChart)
      {
        cmbChartType.SelectedIndex = -1;
        expX.Expression = "";
        expY.Expression = "";
        return;
      }
      SimpleChartType chartType = GetSimpleChartType();
      cmbChartType.SelectedIndex = (int)chartType;

      // These indexes rely on IsSimple2DChart having returned true: exactly one series, at least
      // two values for XYPlot or one otherwise, and a category group for non-XY types.
      Chart2DGroup group = Field.ChartGroups2D.Group0;
      ChartDataSeries series = group.ChartData.SeriesValues[0];
      if (chartType == SimpleChartType.Scatter)
      {
        _dataX = series.DataValues[0].ValueExpression;
        _dataY = series.DataValues[1].ValueExpression;
      }
      else
      {
        _dataX = group.ChartData.CategoryGroups[0].GroupExpression;
        _dataY = series.DataValues[0].ValueExpression;
      }
      expX.Expression = _dataX;
      expY.Expression = _dataY;

      // A flat view reads as 2D even when the group flag is set; e.g. Use3D true with Depth 0
      // leaves the box unchecked.
      bool use3D = group.Use3D && !Is2DViewPort();
      chkUse3D.Checked = use3D;

      // Without a ColorGenerator service the default color stays black.
      ColorGenerator cg = ServiceProvider.GetService(typeof(ColorGenerator)) as ColorGenerator;
      Color defColor = Color.Black;
      if (cg != null)
      {
        cg.Reset(1);
        defColor = cg.GetNextColor(0);
      }

      // Line and symbol buttons appear only for an XY plot not shown in 3D; every other case,
      // including a 3D XY plot, shows the fill button only.
      _showLine = group.ChartType == Chart2DType.XYPlot && !use3D;
      _showSymbol = _showLine;
      _showFill = !_showLine;

      btnLine.Visible = _showLine;
      btnSymbol.Visible = _showSymbol;
      btnFill.Visible = _showFill;

      if (_showLine)
      {
        btnLine.DefColor = defColor;
        btnLine.LinePattern = series.LineStyle.Pattern;
        btnLine.LineColor = series.LineStyle.Color;
        // Series sizes are stored in twips and the buttons work in pixels; InternalApplyChanges
        // converts back with TwipsFromPixels.
        btnLine.LineWidth = Utils.TwipsToPixels(series.LineStyle.Thickness);
      }

      if (_showSymbol)
      {
        btnSymbol.DefColor = Color.Transparent;
        btnSymbol.Color = series.SymbolStyle.Color;
        btnSymbol.SymbolSize = Utils.TwipsToPixels(series.SymbolStyle.Size);
        btnSymbol.Shape = series.SymbolStyle.Shape;
        btnSymbol.OutlineColor = series.SymbolStyle.OutlineColor;
        btnSymbol.OutlineWidth = Utils.TwipsToPixels(series.SymbolStyle.OutlineWidth);
      }

      if (_showFill)
      {
        btnFill.DefColor = defColor;
        btnFill.FillStyle = series.FillStyle;
        btnFill.Color1 = series.FillStyle.Color1;
        btnFill.Color2 = series.FillStyle.Color2;
        // Only the active fill kind's style is copied. For any other type both styles are set to
        // None, which InternalApplyChanges later reads back as Solid.
        switch (series.FillStyle.FillType)
        {
          case ChartFillType.Gradient:
            btnFill.GradientStyle = series.FillStyle.GradientStyle;
            break;
          case ChartFillType.Hatch:
            btnFill.HatchStyle = series.FillStyle.HatchStyle;
            break;
          default:
            btnFill.GradientStyle = ChartGradientStyle.None;
            btnFill.HatchStyle = ChartHatchStyle.None;
            break;
        }
      }
    }

    /// <summary>
    /// Generation, 3D and type changes call UpdateUI afterwards because they can change which
    /// buttons apply. Expression and style edits write straight to the series without a refresh.
    /// </summary>
    protected override void InternalApplyChanges(object sender)
    {
      base.InternalApplyChanges(sender);

      if (sender == chkSimple2DChart)
      {
        if (chkSimple2DChart.Checked)
        {
          GenerateSimple2DChart();
          UpdateUI(false);
          groupBox1.Focus();
        }
      }
      else if (sender == chkUse3D)
      {
        ApplyUse3D(chkUse3D.Checked);
        UpdateUI(false);
      }
      else if (sender == cmbChartType)
      {
        SimpleChartType newChartType = (SimpleChartType)cmbChartType.SelectedIndex;
        SwitchSimpleChartType(newChartType);
        UpdateUI(false);
      }
      else
      {
        // These controls sit inside groupBox1, which InternalUpdateUI enables only for a
        // qualifying chart, so the series layout below is the simple one.
        Chart2DGroup group = Field.ChartGroups2D.Group0;
        ChartDataSeries series = group.ChartData.SeriesValues[0];

        if (sender == expX || sender == expY)
        {
          // Both expressions are captured even if only one editor changed, so the fields stay in
          // step with the editors.
          _dataX = expX.Expression;
          _dataY = expY.Expression;
          if (group.ChartType == Chart2DType.XYPlot)
          {
            series.DataValues[0].ValueExpression = _dataX;
            series.DataValues[1].ValueExpression = _dataY;
          }
          else
          {
            group.ChartData.CategoryGroups[0].GroupExpression = _dataX;
            series.DataValues[0].ValueExpression = _dataY;
          }
        }
        else if (sender == btnLine)
        {
          if (_showLine)
          {
            series.LineStyle.Color = btnLine.Color;
            series.LineStyle.Pattern = btnLine.LinePattern;
            series.LineStyle.Thickness = Utils.TwipsFromPixels(btnLine.LineWidth);
          }
        }
        else if (sender == btnSymbol)
        {
          if (_showSymbol)
          {
            series.SymbolStyle.Color = btnSymbol.Color;
            series.SymbolStyle.Size = Utils.TwipsFromPixels(btnSymbol.SymbolSize);
            series.SymbolStyle.Shape = btnSymbol.Shape;
            series.SymbolStyle.OutlineColor = btnSymbol.OutlineColor;
            series.SymbolStyle.OutlineWidth = Utils.TwipsFromPixels(btnSymbol.OutlineWidth);
          }
        }
        else if (sender == btnFill)
        {
          if (_showFill)
          {
            series.FillStyle.Color1 = btnFill.Color1;
            series.FillStyle.Color2 = btnFill.Color2;
            // A gradient takes precedence over a hatch when both are set; with neither, the fill
            // becomes Solid.
            if (btnFill.GradientStyle != ChartGradientStyle.None)
            {
              series.FillStyle.FillType = ChartFillType.Gradient;
              series.FillStyle.GradientStyle = btnFill.GradientStyle;
            }
            else if (btnFill.HatchStyle != ChartHatchStyle.None)
            {
              series.FillStyle.FillType = ChartFillType.Hatch;
              series.FillStyle.HatchStyle = btnFill.HatchStyle;
            }
            else
              series.FillStyle.FillType = ChartFillType.Solid;
          }
        }
      }
    }

    /// <summary>
    /// Turns the 3D view on or off.
    /// </summary>
    /// <param name="use3D">True if view should be changed to 3D, otherwise false.</param>
    private void ApplyUse3D(bool use3D)
    {
      // If the view is flat, zero view parameters get defaults so the 3D effect can be seen; a
      // view that already has depth and an angle is left alone.
      Field.ChartGroups2D.Group0.Use3D = use3D;
      if (Is2DViewPort())
        Make3DViewPort();
    }

    /// <summary>
    /// Indicates that view looks in 2D side.
    /// </summary>
    private bool Is2DViewPort()
    {
      Chart2DView3D view = Field.ChartArea2D.PlotArea.View3D;
      // Flat means no depth, or both angles zero; e.g. Depth 20, Elevation 0, Rotation 0 counts as
      // flat.
      return view.Depth == 0 || (view.Elevation == 0 && view.Rotation == 0);
    }

    /// <summary>
    /// Sets default values to the view 3D parameters.
    /// </summary>
    private void Make3DViewPort()
    {
      // Only zero values are replaced; e.g. Depth 0, Elevation 30, Rotation 0 becomes 20, 30, 45.
      Chart2DView3D view = Field.ChartArea2D.PlotArea.View3D;
      if (view.Depth == 0)
        view.Depth = 20;
      if (view.Elevation == 0)
        view.Elevation = 45;
      if (view.Rotation == 0)
        view.Rotation = 45;
    }

    /// <summary>
    /// Gets the value of IsSimple2DChart flag.
    /// </summary>
    private bool IsSimple2DChart()
    {
      // Each check matches a step of GenerateSimple2DChart and EnsureSeries, so a freshly
      // generated chart always passes.
      if (Field.VisualizationType != ChartVisualizationType.OnlyFirstChart)
        return false;

      Chart2DGroup group = Field.ChartGroups2D.Group0;
      if (!group.Visible)
        return false;
      if (!IsSimple2DChartType(group.ChartType))
        return false;
      Chart2DData data = group.ChartData;
      if (!data.IsForEachRecord)
        return false;

      // An XY plot takes X from its first data value and needs no category group.
      if (group.ChartType != Chart2DType.XYPlot && data.CategoryGroups.Count == 0)
        return false;
      if (data.SeriesGroups.Count != 0)
        return false;

      if (data.SeriesValues.Count != 1)
        return false;

      ChartDataSeries series = data.SeriesValues[0];
      if (group.ChartType == Chart2DType.XYPlot)
        return series.DataValues.Count > 1;

      return series.DataValues.Count > 0;
    }

    /// <summary>
    /// Four underlying types cover the six simple ones: Bar splits into Bar/Column by Inverted, and
    /// Pie into Pie/Doughnut by InnerRadius.
    /// </summary>
    private bool IsSimple2DChartType(Chart2DType chartType)
    {
      switch (chartType)
      {
        case Chart2DType.XYPlot:
        case Chart2DType.Pie:
        case Chart2DType.Bar:
        case Chart2DType.Area:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Generates simple 2D chart.
    /// </summary>
    private void GenerateSimple2DChart()
    {
      Field.VisualizationType = ChartVisualizationType.OnlyFirstChart;

      Chart2DGroup group = Field.ChartGroups2D.Group0;
      group.Visible = true;
      // Radar becomes XYPlot; any other unsupported type becomes Bar.
      if (!IsSimple2DChartType(group.ChartType))
        group.ChartType = group.ChartType == Chart2DType.Radar ? Chart2DType.XYPlot : Chart2DType.Bar;

      Chart2DData data = group.ChartData;

      data.IsForEachRecord = true;
      // Existing category groups are kept; one is created only when a non-XY type lacks one.
      if (group.ChartType != Chart2DType.XYPlot && data.CategoryGroups.Count == 0)
        CreateNewCategoryGroup(data);
      data.SeriesGroups.Clear();

      ChartDataSeries series;
      if (data.SeriesValues.Count == 0)
        series = data.SeriesValues.AddNewSeries();
      else
      {
        // The first series is kept and all others dropped, so its expressions and styles survive.
        series = data.SeriesValues[0];
        data.SeriesValues.Clear();
        data.SeriesValues.Add(series);
      }
      EnsureSeries(data, series, group.ChartType);
    }

    /// <summary>
    /// Guarantees at least one data value, and for XYPlot at least two. With one XY value, its
    /// expression moves to a new second value and the first is blanked to serve as X. A blank X is
    /// then filled from the first category group. Example: category "Month", value "Sales" gives
    /// ["", "Sales"], then ["Month", "Sales"].
    /// </summary>
    private void EnsureSeries(ChartData data, ChartDataSeries series, Chart2DType chartType)
    {
      if (series.DataValues.Count == 0)
        series.DataValues.AddNewValue();
      if (chartType == Chart2DType.XYPlot)
      {
        if (series.DataValues.Count == 1)
        {
          ChartDataValue value = series.DataValues[0];
          series.DataValues.AddNewValue().ValueExpression = value.ValueExpression;
          value.ValueExpression = "";
        }
        if (data.CategoryGroups.Count > 0 && string.IsNullOrEmpty(series.DataValues[0].ValueExpression))
          series.DataValues[0].ValueExpression = data.CategoryGroups[0].GroupExpression;
      }
    }

    /// <summary>
    /// Gets the simple chart type.
    /// </summary>
    private SimpleChartType GetSimpleChartType()
    {
      Chart2DGroup group = Field.ChartGroups2D.Group0;
      switch (group.ChartType)
      {
        case Chart2DType.XYPlot:
          return SimpleChartType.Scatter;
        case Chart2DType.Bar:
          // Inverted axes give the horizontal Bar; otherwise Column.
          return !Field.ChartArea2D.Inverted
            ? SimpleChartType.Column
            : SimpleChartType.Bar;
        case Chart2DType.Pie:
          // A positive inner radius makes it a Doughnut; zero or less a Pie.
          return group.Pie.InnerRadius <= 0
            ? SimpleChartType.Pie
            : SimpleChartType.Doughnut;
        case Chart2DType.Area:
          return SimpleChartType.Area;
        // Types outside the four simple ones fall back to Scatter.
        default:
          return SimpleChartType.Scatter;
      }
    }

    /// <summary>
    /// Switches simple chart type.
    /// </summary>
    /// <param name="simpleType">The new simple chart type.</param>
    private void SwitchSimpleChartType(SimpleChartType simpleType)
    {
      // Sets the group type, the axis inversion and the pie radius, then writes the stored
      // _dataX/_dataY into the layout the new type needs.
      Chart2DGroup group = Field.ChartGroups2D.Group0;
      ChartDataSeries series = group.ChartData.SeriesValues[0];

      Chart2DType chartType = Chart2DType.XYPlot;
      bool inverted = false;
      bool scatter = false;
      switch (simpleType)
      {
        case SimpleChartType.Scatter:
          group.ChartType = Chart2DType.XYPlot;
          scatter = true;
          break;
        case SimpleChartType.Bar:
          chartType = Chart2DType.Bar;
          inverted = true;
          break;
        case SimpleChartType.Column:
          chartType = Chart2DType.Bar;
          break;
        case SimpleChartType.Pie:
          chartType = Chart2DType.Pie;
          // InnerRadius is set only for Pie and Doughnut; GetSimpleChartType reads it only for Pie
          // types.
          group.Pie.InnerRadius = 0;
          break;
        case SimpleChartType.Doughnut:
          chartType = Chart2DType.Pie;
          group.Pie.InnerRadius = 50;
          break;
        case SimpleChartType.Area:
          chartType = Chart2DType.Area;
          break;
      }

      group.ChartType = chartType;
      // Inverted is true only for Bar, so every other choice resets it.
      Field.ChartArea2D.Inverted = inverted;

      // For Scatter, EnsureSeries adds the second value if needed before both indexes are written.
      // The stored expressions then overwrite whatever it moved; e.g. Column with X "Region", Y
      // "Total" becomes values ["Region", "Total"].
      if (scatter)
      {
        EnsureSeries(group.ChartData, series, chartType);
        series.DataValues[0].ValueExpression = _dataX;
        series.DataValues[1].ValueExpression = _dataY;
      }
      else
      {
        // Leaving Scatter creates a category group if none exists; any extra data values stay in
        // place.
        if (group.ChartData.CategoryGroups.Count == 0)
          CreateNewCategoryGroup(group.ChartData);
        group.ChartData.CategoryGroups[0].GroupExpression = _dataX;
        series.DataValues[0].ValueExpression = _dataY;
      }
    }

    private void CreateNewCategoryGroup(ChartData data)
    {
      // The name is the field name plus a suffix; e.g. field "Chart1" gives
      // "Chart1_CategoryGroup0".
      data.CategoryGroups.AddNewGroup().Name = Field.Name + "_CategoryGroup0";
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // components holds designer-created components and may be null.
      if( disposing && components != null )
        components.Dispose();
      base.Dispose( disposing );
    }

    #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.chkSimple2DChart = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chkUse3D = new System.Windows.Forms.CheckBox();
      this.btnFill = new C1.Win.FlexReport.FlexObjectDesigners.Chart.FillPickerButton();
      this.btnLine = new C1.Win.FlexReport.FlexObjectDesigners.Chart.LineEditButton();
      this.btnSymbol = new C1.Win.FlexReport.FlexObjectDesigners.Chart.SymbolEditButton();
      this.expY = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ExpressionEditorControl();
      this.expX = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ExpressionEditorControl();
      this.lblY = new System.Windows.Forms.Label();
      this.lblX = new System.Windows.Forms.Label();
      this.cmbChartType = new System.Windows.Forms.ComboBox();
      this.lblChartType = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // chkSimple2DChart
      // 
      this.chkSimple2DChart.AutoSize = true;
      this.chkSimple2DChart.Location = new System.Drawing.Point(10, 10);
      this.chkSimple2DChart.Name = "chkSimple2DChart";
      this.chkSimple2DChart.Size = new System.Drawing.Size(168, 16);
      this.chkSimple2DChart.TabIndex = 0;
      this.chkSimple2DChart.Text = "Generate simple 2D chart";
      this.chkSimple2DChart.UseVisualStyleBackColor = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox1.Controls.Add(this.chkUse3D);
      this.groupBox1.Controls.Add(this.btnFill);
      this.groupBox1.Controls.Add(this.btnLine);
      this.groupBox1.Controls.Add(this.btnSymbol);
      this.groupBox1.Controls.Add(this.expY);
      this.groupBox1.Controls.Add(this.expX);
      this.groupBox1.Controls.Add(this.lblY);
      this.groupBox1.Controls.Add(this.lblX);
      this.groupBox1.Controls.Add(this.cmbChartType);
      this.groupBox1.Controls.Add(this.lblChartType);
      this.groupBox1.Location = new System.Drawing.Point(10, 32);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(310, 290);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      // 
      // chkUse3D
      // 
      this.chkUse3D.AutoSize = true;
      this.chkUse3D.Location = new System.Drawing.Point(10, 180);
      this.chkUse3D.Name = "chkUse3D";
      this.chkUse3D.Size = new System.Drawing.Size(84, 16);
      this.chkUse3D.TabIndex = 6;
      this.chkUse3D.Text = "View in 3D";
      this.chkUse3D.UseVisualStyleBackColor = true;
      // 
      // btnFill
      // 
      this.btnFill.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.btnFill.FillStyle = null;
      this.btnFill.Location = new System.Drawing.Point(10, 231);
      this.btnFill.Name = "btnFill";
      this.btnFill.Size = new System.Drawing.Size(290, 23);
      this.btnFill.TabIndex = 8;
      this.btnFill.Text = "Fill";
      this.btnFill.UseVisualStyleBackColor = true;
      // 
      // btnLine
      // 
      this.btnLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.btnLine.Location = new System.Drawing.Point(10, 202);
      this.btnLine.Name = "btnLine";
      this.btnLine.Size = new System.Drawing.Size(290, 23);
      this.btnLine.TabIndex = 7;
      this.btnLine.Text = "Line";
      this.btnLine.UseVisualStyleBackColor = true;
      // 
      // btnSymbol
      // 
      this.btnSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSymbol.Location = new System.Drawing.Point(10, 260);
      this.btnSymbol.Name = "btnSymbol";
      this.btnSymbol.Size = new System.Drawing.Size(290, 23);
      this.btnSymbol.TabIndex = 9;
      this.btnSymbol.Text = "No symbol";
      this.btnSymbol.UseVisualStyleBackColor = true;
      // 
      // expY
      // 
      this.expY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.expY.Location = new System.Drawing.Point(10, 132);
      this.expY.Name = "expY";
      this.expY.Size = new System.Drawing.Size(290, 22);
      this.expY.TabIndex = 5;
      // 
      // expX
      // 
      this.expX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.expX.Location = new System.Drawing.Point(10, 83);
      this.expX.Name = "expX";
      this.expX.Size = new System.Drawing.Size(290, 22);
      this.expX.TabIndex = 3;
      // 
      // lblY
      // 
      this.lblY.AutoSize = true;
      this.lblY.Location = new System.Drawing.Point(8, 117);
      this.lblY.Name = "lblY";
      this.lblY.Size = new System.Drawing.Size(17, 12);
      this.lblY.TabIndex = 4;
      this.lblY.Text = "Y:";
      // 
      // lblX
      // 
      this.lblX.AutoSize = true;
      this.lblX.Location = new System.Drawing.Point(8, 68);
      this.lblX.Name = "lblX";
      this.lblX.Size = new System.Drawing.Size(17, 12);
      this.lblX.TabIndex = 2;
      this.lblX.Text = "X:";
      // 
      // cmbChartType
      // 
      this.cmbChartType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbChartType.FormattingEnabled = true;
      this.cmbChartType.Location = new System.Drawing.Point(10, 32);
      this.cmbChartType.Name = "cmbChartType";
      this.cmbChartType.Size = new System.Drawing.Size(290, 20);
      this.cmbChartType.TabIndex = 1;
      // 
      // lblChartType
      // 
      this.lblChartType.AutoSize = true;
      this.lblChartType.Location = new System.Drawing.Point(8, 17);
      this.lblChartType.Name = "lblChartType";
      this.lblChartType.Size = new System.Drawing.Size(71, 12);
      this.lblChartType.TabIndex = 0;
      this.lblChartType.Text = "Chart Type:";
      // 
      // ChartGeneralSimple2DPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.chkSimple2DChart);
      this.Name = "ChartGeneralSimple2DPage";
      this.Size = new System.Drawing.Size(330, 325);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

		}

    #endregion

  }
}
