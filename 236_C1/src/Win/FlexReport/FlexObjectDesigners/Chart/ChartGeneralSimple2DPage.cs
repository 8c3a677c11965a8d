/*
 * Shows and edits a chart field as a simple 2D chart: the first 2D group visible, one per-record
 * series with no series groups, and either a category group for X (non-scatter types) or two data
 * values for X and Y (scatter). Every control event goes through the inherited
 * OnEditorValueChanged. InternalApplyChanges writes to the field according to which control sent
 * the event, and InternalUpdateUI reads the field back into the controls. _dataX and _dataY hold
 * the current X and Y expressions, so switching chart type moves them into the new data layout.
 * Init calls UpdateUI, so the controls show nothing from the field until Init has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using System.Reflection;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class ChartGeneralSimple2DPage : ChartEditorControl
	{
		#region Private Enum types

		/// <summary>
		/// FillCombos adds these names in declaration order, and the code casts between
		/// SelectedIndex and this enum, so the member order must match the combo's item order.
		/// </summary>
		private enum SimpleChartType
		{
			Scatter = 0,
			Bar,
			Column,
			Pie,
			Doughnut,
			Area
		}

		#endregion

		/// <summary>
		/// Set by InternalUpdateUI. Line and symbol buttons are shown only for a scatter chart that
		/// is not viewed in 3D, and the fill button otherwise. InternalApplyChanges ignores clicks
		/// on a hidden button's style.
		/// </summary>
		private bool _showLine;
		private bool _showSymbol;
		private bool _showFill;
		/// <summary>
		/// The last X and Y expressions read from or written to the field; SwitchSimpleChartType
		/// writes them into whichever slots the new type uses.
		/// </summary>
		private string _dataX = "";
		private string _dataY = "";

		public ChartGeneralSimple2DPage()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(C1.Win.FlexReport.FlexDesigner.Strings), this, typeof(ChartGeneralSimple2DPage));
			FillCombos();

			// Expression editors report on Validating rather than on each keystroke, so typed text
			// reaches the field when the editor loses focus.
			chkSimple2DChart.CheckedChanged += new EventHandler(OnEditorValueChanged);
			chkUse3D.CheckedChanged += new EventHandler(OnEditorValueChanged);
			cmbChartType.SelectedIndexChanged += new EventHandler(OnEditorValueChanged);
			expX.Validating += new CancelEventHandler(OnEditorValueChanged);
			expY.Validating += new CancelEventHandler(OnEditorValueChanged); 
			btnLine.Click += new EventHandler(OnEditorValueChanged);
			btnFill.Click += new EventHandler(OnEditorValueChanged);
			btnSymbol.Click += new EventHandler(OnEditorValueChanged);
		}

		private void FillCombos()
		{
			foreach (string name in Enum.GetNames(typeof(SimpleChartType)))
			{
				cmbChartType.Items.Add(name);
			}
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);
			Tooltip.SetToolTip(chkSimple2DChart,
				C1.Win.FlexReport.FlexDesigner.Strings.FieldDesigners.ChartField.GeneralSimple2DPage.ToolTip_CheckBoxSimple2DChart);
			Tooltip.SetToolTip(chkUse3D,
				C1.Win.FlexReport.FlexDesigner.Strings.FieldDesigners.ChartField.GeneralSimple2DPage.ToolTip_CheckBoxUse3D);

			expX.Init(provider);
			expY.Init(provider);
			expX.ScriptName = "SeriesValue (X)";
			expY.ScriptName = "SeriesValue (Y)";
			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			var is2D = IsSimple2DChart();
			// Simple Chart CheckBox
			chkSimple2DChart.Checked = is2D;
			// The box can be checked only while the field is not yet simple. Once it is simple,
			// the box is disabled, because unchecking does nothing in InternalApplyChanges.
			chkSimple2DChart.Enabled = !is2D;

			groupBox1.Enabled = is2D;
			if (is2D)
			{
				var type = GetSimpleChartType();
				cmbChartType.SelectedIndex = (int)type;

				var group = Field.ChartGroups2D.Group0;
				var series = group.ChartData.SeriesValues[0];

				// Scatter keeps X and Y as data values 0 and 1. Other types take X from the first
				// category group and Y from data value 0.
				if (type == SimpleChartType.Scatter)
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

				// The 3D box is checked only when the group asks for 3D and the view has real
				// depth and angles (see Is2DViewPort).
				var use3D = group.Use3D && !Is2DViewPort();
				chkUse3D.Checked = use3D;

				var colorGenerator = ServiceProvider.GetService(typeof(ColorGenerator)) as ColorGenerator;
				var defColor = Color.Black;
				if (colorGenerator != null)
				{
					// Resetting for one series and taking the first color gives the default color
					// of a lone series; without the service it stays black.
					colorGenerator.Reset(1);
					defColor = colorGenerator.GetNextColor(0);
				}

				_showLine =
					group.ChartType == Chart2DType.Scatter &&
					!use3D;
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
					// The button holds gradient and hatch separately. Only the style matching the
					// fill type is copied. The default case sets Horizontal and None, which
					// InternalApplyChanges later reads back as a solid fill.
					switch (series.FillStyle.FillType)
					{
						case ChartFillType.Gradient:
							btnFill.GradientStyle = series.FillStyle.GradientStyle;
							break;
						case ChartFillType.Hatch:
							btnFill.HatchStyle = series.FillStyle.HatchStyle;
							break;
						default:
							btnFill.GradientStyle = ChartGradientStyle.Horizontal;
							btnFill.HatchStyle = ChartHatchStyle.None;
							break;
					}
				}
			}
			else
			{
				cmbChartType.SelectedIndex = -1;
				expX.Expression = "";
				expY.Expression = "";
			}
		}

		protected override void InternalApplyChanges(object sender)
		{
			base.InternalApplyChanges(sender);
			// Checking the box converts the field to the simple layout; unchecking returns without
			// changing anything.
			if (sender == chkSimple2DChart)
			{
				if (chkSimple2DChart.Checked)
				{
					GenerateSimple2DChart();
					UpdateUI(false);
					groupBox1.Focus();
				}
				return;
			}
			if (sender == chkUse3D)
			{
				ApplyUse3D(chkUse3D.Checked); 
				UpdateUI(false);
				return;
			}
			if (sender == cmbChartType)
			{
				var chartType = (SimpleChartType)cmbChartType.SelectedIndex;
				SwitchSimpleChartType(chartType);
				UpdateUI(false);
				return;
			}

			// The senders below only occur while groupBox1 is enabled, which requires
			// IsSimple2DChart, so series 0 and the slots used below exist.
			var group = Field.ChartGroups2D.Group0;
			var series = group.ChartData.SeriesValues[0];

			if (sender == expX || sender == expY)
			{
				_dataX = expX.Expression;
				_dataY = expY.Expression;
				if (group.ChartType == Chart2DType.Scatter)
				{
					series.DataValues[0].ValueExpression = _dataX;
					series.DataValues[1].ValueExpression = _dataY;
				}
				else
				{
					group.ChartData.CategoryGroups[0].GroupExpression = _dataX;
					series.DataValues[0].ValueExpression = _dataY;
				}
				return;
			}

			if (sender == btnLine)
			{
				if (_showLine)
				{
					series.LineStyle.Color = btnLine.LineColor;
					series.LineStyle.Pattern = btnLine.LinePattern;
					series.LineStyle.Thickness = Utils.TwipsFromPixels(btnLine.LineWidth);
				}
				return;
			}
			if (sender == btnSymbol)
			{
				if (_showSymbol)
				{
					series.SymbolStyle.Color = btnSymbol.Color;
					series.SymbolStyle.Size = Utils.TwipsFromPixels(btnSymbol.SymbolSize);
					series.SymbolStyle.Shape = btnSymbol.Shape;
					series.SymbolStyle.OutlineColor = btnSymbol.OutlineColor;
					series.SymbolStyle.OutlineWidth = Utils.TwipsFromPixels(btnSymbol.OutlineWidth);
				}
				return;
			}

			if (sender == btnFill)
			{
				if (_showFill)
				{
					series.FillStyle.Color1 = btnFill.Color1;
					series.FillStyle.Color2 = btnFill.Color2;
					// A Horizontal gradient counts as no gradient here, and a gradient takes
					// precedence over a hatch; if both are unset, the fill becomes solid.
					if (btnFill.GradientStyle != ChartGradientStyle.Horizontal)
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
					{
						series.FillStyle.FillType = ChartFillType.Solid;
					}
				}
			}
		}

		private void ApplyUse3D(bool use3D)
		{
			Field.ChartGroups2D.Group0.Use3D = use3D;

			// This runs for either checkbox state. A flat view gets default depth and angles, so
			// the next UpdateUI can show 3D as checked.
			if (Is2DViewPort())
			{
				Make3DViewPort();
			}
		}
		
		private bool Is2DViewPort()
		{
			var v = Field.ChartArea2D.PlotArea.View3D;
			// && binds tighter than ||, so the view is flat when depth is 0, or when both angles
			// are 0. Example: depth 20, elevation 0, rotation 30 is not flat.
			return v.Depth == 0 || v.Elevation == 0 && v.Rotation == 0;
		}

		private void Make3DViewPort()
		{
			var v = Field.ChartArea2D.PlotArea.View3D;
			if (v.Depth == 0)
			{
				// Only the zero parts are replaced, so depth 20, elevation 0, rotation 0 becomes
				// 20, 45, 45.
				v.Depth = 20;
			}
			if (v.Elevation == 0)
			{
				v.Elevation = 45;
			}
			if (v.Rotation == 0)
			{
				v.Rotation = 45;
			}
		}

		private bool IsSimple2DChart()
		{
			// Each check rejects a layout this page cannot show with one combo, two expressions
			// and one series style.
			if (Field.VisualizationType == ChartVisualizationType.Series3D)
			{
				return false;
			}
			var group = Field.ChartGroups2D.Group0;
			if (!group.Visible)
			{
				return false;
			}

			if (!IsSimple2DChartType(group.ChartType))
			{
				return false;
			}

			var data = group.ChartData;
			if (!data.IsForEachRecord)
			{
				return false;
			}
			if (group.ChartType != Chart2DType.Scatter && data.CategoryGroups.Count == 0)
			{
				return false;
			}
			if (data.SeriesGroups.Count != 0)
			{
				return false;
			}
			if (data.SeriesValues.Count != 1)
			{
				return false;
			}
			var series = data.SeriesValues[0];
			if (group.ChartType == Chart2DType.Scatter)
			{
				// Scatter needs both an X and a Y value; the other types need only Y.
				return series.DataValues.Count > 1;
			}
			return series.DataValues.Count > 0;
		}

		private bool IsSimple2DChartType(Chart2DType chartType)
		{
			// Bar is an inverted Column and Doughnut is a Pie with a positive inner radius, so
			// these four chart types cover all six SimpleChartType entries.
			return
				chartType == Chart2DType.Column ||
				chartType == Chart2DType.Pie ||
				chartType == Chart2DType.Area ||
				chartType == Chart2DType.Scatter;
		}

		private void GenerateSimple2DChart()
		{
			Field.VisualizationType = ChartVisualizationType.Series2D;
			var group = Field.ChartGroups2D.Group0;
			group.Visible = true;

			if (!IsSimple2DChartType(group.ChartType))
			{
				// Line becomes Scatter; any other unsupported type becomes Column.
				group.ChartType =
					group.ChartType == Chart2DType.Line
						? Chart2DType.Scatter
						: Chart2DType.Column;
			}
			var data = group.ChartData;
			data.IsForEachRecord = true;
			if (group.ChartType != Chart2DType.Scatter && data.CategoryGroups.Count == 0)
			{
				CreateNewCategoryGroup(data);
			}
			// Series groups and any extra series are removed; the first series is kept together
			// with its styles.
			data.SeriesGroups.Clear();

			ChartDataSeries series;
			if (data.SeriesValues.Count == 0)
			{
				series = data.SeriesValues.AddNewSeries();
			}
			else
			{
				series = data.SeriesValues[0];
				data.SeriesValues.Clear();
				data.SeriesValues.Add(series);
			}
			EnsureSeries(data, series, group.ChartType);
		}

		private void EnsureSeries(ChartData data, ChartDataSeries series, Chart2DType chartType)
		{
			// For scatter, a single value moves to slot 1 as Y, and X is filled from the first
			// category group if one exists. Example: value "Sales" and category "Month" give X
			// "Month" and Y "Sales".
			if (series.DataValues.Count == 0)
			{
				series.DataValues.AddNewValue();
			}

			if (chartType == Chart2DType.Scatter)
			{
				if (series.DataValues.Count == 1)
				{
					var value0 = series.DataValues[0];
					series.DataValues.AddNewValue().ValueExpression = value0.ValueExpression;
					value0.ValueExpression = "";
				}
				if (data.CategoryGroups.Count > 0 && String.IsNullOrEmpty(series.DataValues[0].ValueExpression))
				{
					series.DataValues[0].ValueExpression = data.CategoryGroups[0].GroupExpression;
				}
			}
		}

		private SimpleChartType GetSimpleChartType()
		{
			var group = Field.ChartGroups2D.Group0;
			switch (group.ChartType)
			{
				case Chart2DType.Scatter:
					return SimpleChartType.Scatter;
				case Chart2DType.Column:
					return Field.ChartArea2D.Inverted ? SimpleChartType.Bar : SimpleChartType.Column;
				case Chart2DType.Pie:
					return group.Pie.InnerRadius > 0 ? SimpleChartType.Doughnut : SimpleChartType.Pie;
				case Chart2DType.Area:
					return SimpleChartType.Area;
			}
			// Types outside the switch map to Scatter, the combo's first entry.
			return SimpleChartType.Scatter;
		}

		private void SwitchSimpleChartType(SimpleChartType simpleType)
		{
			var group = Field.ChartGroups2D.Group0;
			var series = group.ChartData.SeriesValues[0];
			var chartType = Chart2DType.Scatter;
			var invert = false;
			var isScatter = false;
			switch (simpleType)
			{
				case SimpleChartType.Scatter:
					group.ChartType = Chart2DType.Scatter;
					isScatter = true;
					break;
				case SimpleChartType.Bar:
					chartType = Chart2DType.Column;
					invert = true;
					break;
				case SimpleChartType.Column:
					chartType = Chart2DType.Column;
					break;
				case SimpleChartType.Pie:
					chartType = Chart2DType.Pie;
					group.Pie.InnerRadius = 0;
					break;
				case SimpleChartType.Doughnut:
					chartType = Chart2DType.Pie;
					// GetSimpleChartType reads any inner radius above 0 as Doughnut.
					group.Pie.InnerRadius = 50;
					break;
				case SimpleChartType.Area:
					chartType = Chart2DType.Area;
					break;
			}

			group.ChartType = chartType;
			// Every choice except Bar resets inversion, so leaving Bar turns the axes back.
			Field.ChartArea2D.Inverted = invert;
			if (isScatter)
			{
				EnsureSeries(group.ChartData, series, chartType);
				// EnsureSeries guarantees at least two values, so slots 0 and 1 exist here.
				series.DataValues[0].ValueExpression = _dataX;
				series.DataValues[1].ValueExpression = _dataY;
			}
			else
			{
				if (group.ChartData.CategoryGroups.Count == 0)
				{
					// A category group is needed to hold X; if the chart was a scatter without
					// one, a new group is created here.
					CreateNewCategoryGroup(group.ChartData);
				}
				group.ChartData.CategoryGroups[0].GroupExpression = _dataX;
				series.DataValues[0].ValueExpression = _dataY;
			}
		}

		private void CreateNewCategoryGroup(ChartData data)
		{
			// The new group's name is the field name plus a fixed suffix.
			data.CategoryGroups.AddNewGroup().Name = Field.Name + "_CategoryGroup0";
		}
	}
}
