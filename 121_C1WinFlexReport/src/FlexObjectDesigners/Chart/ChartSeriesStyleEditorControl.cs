/*
 * Edits the drawing style of one chart data series: smoothing, line, symbol and fill. SetSeries
 * stores the series, its owning group and a default color. DoLayout then decides from the group's
 * chart type and the 3D view which editors apply and stacks only those, and UpdateUI loads the
 * series values into them. Each editor's change goes to OnEditorValueChanged, and
 * InternalApplyChanges writes back only the properties of the editor that raised it, converting
 * between twips in the model and pixels in the buttons. The _show flags set during layout gate
 * both loading and writing, so SetSeries must run before edits are applied.
 */
using System;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	#region ChartSeriesStyleEditorControl

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ChartSeriesStyleEditorControl : ChartEditorControl
	{
		#region Fields

		/// <summary>
		/// Computed by UpdateVisibility on each SetSeries; they decide which editors are shown and
		/// which series properties InternalUpdateUI and InternalApplyChanges touch.
		/// </summary>
		private bool _showLineStyle;
		private bool _showSymbolStyle;
		private bool _showSmooth;
		private bool _showFillStyle;

		/// <summary>
		/// Expected to be a Chart2DGroup or Chart3DGroup; any other value, including null, leaves
		/// every editor hidden.
		/// </summary>
		private object _group;
		private C1.Win.FlexReport.Chart.ChartDataSeries _series;

		/// <summary>
		/// Handed to each style button as DefColor; replaced on every SetSeries call.
		/// </summary>
		private System.Drawing.Color _defColor = System.Drawing.Color.Black;

		#endregion

		#region Constructor

		public ChartSeriesStyleEditorControl()
		{
			InitializeComponent();

			// Localize

			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(Strings), this, typeof(ChartSeriesStyleEditorControl));

			// Add event handlers

			chkSmoothed.CheckedChanged += OnEditorValueChanged;
			// The buttons feed the same handler as the checkbox through Click;
			// InternalApplyChanges tells the editors apart by sender.
			btnLine.Click += OnEditorValueChanged;
			btnFill.Click += OnEditorValueChanged;
			btnSymbol.Click += OnEditorValueChanged;
		}

		#endregion

		#region Initialization

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			// Initialize editors

			Tooltip.SetToolTip(chkSmoothed, Strings.FieldDesigners.ChartField.SeriesStyleEditor.ToolTip_CheckboxSmoothed);
		}

		#endregion

		#region UpdateUI/Apply

		public void SetSeries(object group, C1.Win.FlexReport.Chart.ChartDataSeries series, System.Drawing.Color defColor)
		{
			_group = group;
			_series = series;
			_defColor = defColor;
			// Layout comes first because it sets the _show flags that InternalUpdateUI checks.
			DoLayout();
			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			// No series

			if (_series == null)
			{
				// With no series the whole control is disabled and the editors keep their previous
				// values.
				Enabled = false;
				return;
			}

			// Update UI

			Enabled = true;

			// Only Smooth counts as checked; any other fit type shows the box unchecked.
			if (_showSmooth)
				chkSmoothed.Checked = (_series.FitType == ChartFitType.Smooth);

			if (_showLineStyle)
			{
				btnLine.DefColor = _defColor;
				btnLine.LinePattern = _series.LineStyle.Pattern;
				btnLine.LineColor = _series.LineStyle.Color;
				// The model stores sizes in twips and the buttons work in pixels;
				// InternalApplyChanges converts them back.
				btnLine.LineWidth = Utils.TwipsToPixels(_series.LineStyle.Thickness);
			}

			if (_showSymbolStyle)
			{
				btnSymbol.DefColor = _defColor;
				btnSymbol.Color = _series.SymbolStyle.Color;
				btnSymbol.SymbolSize = Utils.TwipsToPixels(_series.SymbolStyle.Size);
				btnSymbol.Shape = _series.SymbolStyle.Shape;
				btnSymbol.OutlineColor = _series.SymbolStyle.OutlineColor;
				btnSymbol.OutlineWidth = Utils.TwipsToPixels(_series.SymbolStyle.OutlineWidth);
			}

			if (_showFillStyle)
			{
				btnFill.DefColor = _defColor;
				btnFill.FillStyle = _series.FillStyle;
				btnFill.Color1 = _series.FillStyle.Color1;
				btnFill.Color2 = _series.FillStyle.Color2;
				// Gradient keeps the button's hatch style. For Hatch the gradient must be cleared,
				// because InternalApplyChanges checks GradientStyle first and a leftover gradient
				// would turn a hatch fill into a gradient on the next apply.
				switch (_series.FillStyle.FillType)
				{
					case ChartFillType.Gradient:
						btnFill.GradientStyle = _series.FillStyle.GradientStyle;
						break;
					case ChartFillType.Hatch:
						btnFill.GradientStyle = ChartGradientStyle.None;
						btnFill.HatchStyle = _series.FillStyle.HatchStyle;
						break;
					default:
						btnFill.GradientStyle = ChartGradientStyle.None;
						btnFill.HatchStyle = ChartHatchStyle.None;
						break;
				}
				btnFill.Invalidate();
			}
		}

		protected override void InternalApplyChanges(object sender)
		{
			base.InternalApplyChanges(sender);

			if (_series == null)
				return;

			// Handle changed values

			if (sender == chkSmoothed)
			{
				if (_showSmooth)
				{
					// Checking only turns None into Smooth and unchecking only turns Smooth into
					// None, so any other fit type on the series is left alone.
					if (chkSmoothed.Checked)
					{
						if (_series.FitType == ChartFitType.None)
							_series.FitType = ChartFitType.Smooth;
					}
					else
					{
						if (_series.FitType == ChartFitType.Smooth)
							_series.FitType = ChartFitType.None;
					}
				}
			}

			else if (sender == btnLine)
			{
				if (_showLineStyle)
				{
					_series.LineStyle.Color = btnLine.Color;
					_series.LineStyle.Pattern = btnLine.LinePattern;
					_series.LineStyle.Thickness = Utils.TwipsFromPixels(btnLine.LineWidth);
				}
			}

			else if (sender == btnSymbol)
			{
				if (_showSymbolStyle)
				{
					_series.SymbolStyle.Color = btnSymbol.Color;
					_series.SymbolStyle.Size = Utils.TwipsFromPixels(btnSymbol.SymbolSize);
					_series.SymbolStyle.Shape = btnSymbol.Shape;
					_series.SymbolStyle.OutlineColor = btnSymbol.OutlineColor;
					_series.SymbolStyle.OutlineWidth = Utils.TwipsFromPixels(btnSymbol.OutlineWidth);
				}
			}

			else if (sender == btnFill)
			{
				if (_showFillStyle)
				{
					_series.FillStyle.Color1 = btnFill.Color1;
					_series.FillStyle.Color2 = btnFill.Color2;
					// Gradient wins over hatch; when the button has neither, the fill type becomes
					// None while both colors are still stored.
					if (btnFill.GradientStyle != ChartGradientStyle.None)
					{
						_series.FillStyle.FillType = ChartFillType.Gradient;
						_series.FillStyle.GradientStyle = btnFill.GradientStyle;
					}
					else if (btnFill.HatchStyle != ChartHatchStyle.None)
					{
						_series.FillStyle.FillType = ChartFillType.Hatch;
						_series.FillStyle.HatchStyle = btnFill.HatchStyle;
					}
					else
					{
						_series.FillStyle.FillType = ChartFillType.None;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// The variable named left is used as the vertical position. It starts at 10 and grows by
		/// each visible editor's height plus 20, in the order smoothing, line, symbol, fill. If the
		/// checkbox is 16 high, the next editor lands at 46, and a 40-high button after it moves
		/// the next to 106. Hidden editors take no space.
		/// </summary>
		void DoLayout()
		{
			UpdateVisibility();
			var left = 10;
			LayoutControl(chkSmoothed, _showSmooth, ref left);
			LayoutControl(btnLine, _showLineStyle, ref left);
			LayoutControl(btnSymbol, _showSymbolStyle, ref left);
			LayoutControl(btnFill, _showFillStyle, ref left);
		}

		void LayoutControl(System.Windows.Forms.Control editor, bool visible, ref int top)
		{
			editor.Visible = visible;
			if (visible)
			{
				editor.Top = top;
				top += editor.Height + 20;
			}
		}

		void UpdateVisibility()
		{
			// All flags start false, so a group of neither 2D nor 3D type shows nothing.
			_showLineStyle = false;
			_showSymbolStyle = false;
			_showSmooth = false;
			_showFillStyle = false;

			// Chart2DGroup

			var group2D = _group as Chart2DGroup;
			if (group2D != null)
			{
				var chartType = group2D.ChartType;
				var hiLowChart = 
					(chartType == Chart2DType.Bubble) ||
					(chartType == Chart2DType.Polar) ||
					(chartType == Chart2DType.Radar) ||
					(chartType == Chart2DType.HiLo) ||
					(chartType == Chart2DType.HiLoOpenClose) ||
					(chartType == Chart2DType.Candle);
				var is3DViewport = Is3DViewPort();
				// normalChart is exactly the negation of is3Dchart. A chart counts as 3D only when
				// the view is 3D, Use3D is set and the type is not in hiLowChart.
				var is3Dchart = is3DViewport && group2D.Use3D && !hiLowChart;
				var normalChart = (!is3DViewport || !group2D.Use3D) || hiLowChart;
				var hiLowStyle =
					chartType == Chart2DType.HiLo ||
					chartType == Chart2DType.HiLoOpenClose ||
					chartType == Chart2DType.Candle;
				var hasLine = (chartType == Chart2DType.XYPlot) ||
					(chartType == Chart2DType.Bubble) ||
					(chartType == Chart2DType.Step) ||
					(chartType == Chart2DType.Radar && !group2D.Radar.Filled) ||
					(chartType == Chart2DType.Polar);
				var canFill =
					(chartType == Chart2DType.Bar) ||
					(chartType == Chart2DType.Area) ||
					(chartType == Chart2DType.Pie) ||
					(chartType == Chart2DType.Radar && group2D.Radar.Filled) ||
					(chartType == Chart2DType.Gantt) ||
					(chartType == Chart2DType.Histogram);

				// Example: an XYPlot without a 3D view shows line, symbol and smoothing but no
				// fill. A Bar group with Use3D in a 3D view shows only fill. A HiLo group shows
				// only the line editor.
				_showLineStyle =
					(normalChart && (hasLine || hiLowStyle));
				_showSymbolStyle =
					((normalChart && hasLine));
				_showSmooth =
					((normalChart && hasLine));
				_showFillStyle =
					((is3Dchart) || (canFill));
			}

			// Chart3DGroup

			var group3D = _group as Chart3DGroup;
			if (group3D != null)
			{
				// Only point charts with XYZ layout get line and symbol editors; every other 3D
				// group shows none.
				if (group3D.ChartType == Chart3DType.Point &&
					group3D.ChartData.Layout == Chart3DDataLayout.XYZ)
				{
					_showLineStyle = true;
					_showSymbolStyle = true;
				}
			}
		}

		bool Is3DViewPort()
		{
			// A view counts as 3D only with nonzero depth and a nonzero elevation or rotation;
			// depth alone with both angles at zero does not.
			C1.Win.FlexReport.Chart.Chart2DView3D view3D = this.Field.ChartArea2D.PlotArea.View3D;
			return (view3D.Depth != 0) &&
				(view3D.Elevation != 0 || view3D.Rotation != 0);
		}

		#region Designer

		private System.ComponentModel.IContainer components;
		private LineEditButton btnLine;
		private FillPickerButton btnFill;
		private SymbolEditButton btnSymbol;
		private System.Windows.Forms.CheckBox chkSmoothed;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Positions given here are replaced by DoLayout for whichever editors are visible.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnLine = new LineEditButton();
			this.btnFill = new FillPickerButton();
			this.btnSymbol = new SymbolEditButton();
			this.chkSmoothed = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnLine
			// 
			this.btnLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnLine.Location = new System.Drawing.Point(10, 38);
			this.btnLine.Name = "btnLine";
			this.btnLine.Size = new System.Drawing.Size(380, 40);
			this.btnLine.TabIndex = 1;
			this.btnLine.Text = "Line";
			this.btnLine.UseVisualStyleBackColor = true;
			// 
			// btnFill
			// 
			this.btnFill.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnFill.FillStyle = null;
			this.btnFill.Location = new System.Drawing.Point(10, 84);
			this.btnFill.Name = "btnFill";
			this.btnFill.Size = new System.Drawing.Size(380, 40);
			this.btnFill.TabIndex = 2;
			this.btnFill.Text = "Fill";
			this.btnFill.UseVisualStyleBackColor = true;
			// 
			// btnSymbol
			// 
			this.btnSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnSymbol.Location = new System.Drawing.Point(10, 130);
			this.btnSymbol.Name = "btnSymbol";
			this.btnSymbol.Size = new System.Drawing.Size(380, 40);
			this.btnSymbol.TabIndex = 3;
			this.btnSymbol.Text = "No symbol";
			this.btnSymbol.UseVisualStyleBackColor = true;
			// 
			// chkSmoothed
			// 
			this.chkSmoothed.AutoSize = true;
			this.chkSmoothed.Location = new System.Drawing.Point(10, 11);
			this.chkSmoothed.Name = "chkSmoothed";
			this.chkSmoothed.Size = new System.Drawing.Size(72, 16);
			this.chkSmoothed.TabIndex = 0;
			this.chkSmoothed.Text = "Smoothed";
			this.chkSmoothed.UseVisualStyleBackColor = true;
			// 
			// ChartSeriesStyleEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkSmoothed);
			this.Controls.Add(this.btnSymbol);
			this.Controls.Add(this.btnFill);
			this.Controls.Add(this.btnLine);
			this.Name = "ChartSeriesStyleEditorControl";
			this.Size = new System.Drawing.Size(400, 176);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

	#endregion
}
