/*
 * Edits the style of one chart data series through a Smoothed checkbox and line, symbol and fill
 * picker buttons, showing only the editors that apply to the series' chart group. SetSeries stores
 * the group, the series and a default color, then DoLayout works out which editors apply and
 * stacks them, and UpdateUI(false) copies the series values into the controls through
 * InternalUpdateUI. All four editors report changes to the same handler, and InternalApplyChanges
 * writes back only the part that belongs to the sender, and only if that editor is shown. Sizes
 * are kept in twips on the series and in pixels on the buttons, converted by Utils in both
 * directions.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexReport.Chart;
using C1.Win.Localization;
using SmartAssembly.Attributes;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class ChartSeriesStyleEditorControl : ChartEditorControl
    {
        /// <summary>
        /// Black until SetSeries supplies a color; it is handed to each button as DefColor.
        /// </summary>
        private Color _defColor = Color.Black;

        /// <summary>
        /// These four flags are set only by UpdateVisibility. They gate both the refresh and the
        /// write-back, so a hidden editor never reads from or writes to the series.
        /// </summary>
        private bool _showLineStyle;
        private bool _showSymbolStyle;
        private bool _showSmooth;
        private bool _showFillStyle;
        /// <summary>
        /// Only Chart2DGroup and Chart3DGroup are recognized; a group of any other type, or null,
        /// leaves every editor hidden.
        /// </summary>
        private object _group;
        private ChartDataSeries _series;

        public ChartSeriesStyleEditorControl()
        {
            InitializeComponent();

            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ChartSeriesStyleEditorControl));
            // All editors share one handler; InternalApplyChanges tells them apart by comparing
            // the sender.
            chkSmoothed.CheckedChanged += OnEditorValueChanged;
            btnLine.Click += OnEditorValueChanged;
            btnFill.Click += OnEditorValueChanged;
            btnSymbol.Click += OnEditorValueChanged;
        }

        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            Tooltip.SetToolTip(chkSmoothed, Strings.FieldDesigners.ChartField.SeriesStyleEditor.ToolTip_CheckboxSmoothed);
        }

        /// <summary>
        /// DoLayout must run before UpdateUI, because InternalUpdateUI reads the visibility flags
        /// that DoLayout computes. A null series is accepted and disables the control.
        /// </summary>
        public void SetSeries(object group, ChartDataSeries series, Color defColor)
        {
            _group = group;
            _series = series;
            _defColor = defColor;

            DoLayout();
            UpdateUI(false);
        }

        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);

            // With no series there is nothing to show, so the whole control is disabled and no
            // series property is read.
            if (_series == null)
            {
                Enabled = false;
                return;
            }

            Enabled = true;

            if (_showSmooth)
                chkSmoothed.Checked = _series.FitType == ChartFitType.Spline;

            if (_showLineStyle)
            {
                btnLine.DefColor = _defColor;
                btnLine.LinePattern = _series.LineStyle.Pattern;
                btnLine.LineColor = _series.LineStyle.Color;
                // Thickness is stored in twips and shown in pixels.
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
                // InternalApplyChanges tests GradientStyle before HatchStyle. For that reason,
                // hatch and plain fills set GradientStyle to None here so they read back as the
                // same fill type.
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
                // Repaints the button so its preview reflects the fill values assigned above.
                btnFill.Invalidate();
            }
        }

        protected override void InternalApplyChanges(object sender)
        {
            base.InternalApplyChanges(sender);

            if (_series == null)
                return;

            // Only the editor that raised the change is written back; the other style parts of the
            // series stay untouched.
            if (sender == chkSmoothed)
            {
                if (_showSmooth)
                {
                    if (chkSmoothed.Checked)
                    {
                        // Checking the box promotes only None to Spline, and unchecking it resets
                        // only Spline to None. Any other fit type is left unchanged in both
                        // directions.
                        if (_series.FitType == ChartFitType.None)
                            _series.FitType = ChartFitType.Spline;
                    }
                    else
                    {
                        if (_series.FitType == ChartFitType.Spline)
                            _series.FitType = ChartFitType.None;
                    }
                }
            }
            else if (sender == btnLine)
            {
                if (_showLineStyle)
                {
                    _series.LineStyle.Color = btnLine.LineColor;
                    _series.LineStyle.Pattern = btnLine.LinePattern;
                    // Converts pixels back to twips, the unit the series stores.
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
                    // The order of these tests sets the precedence: gradient, then hatch, then
                    // none. For example, a button with both a gradient and a hatch set is saved as
                    // Gradient. Color1 and Color2 are copied whatever the fill type.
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

        /// <summary>
        /// Stacks the visible editors in the order smoothing, line, symbol, fill, starting at y =
        /// 10. Hidden editors take no space.
        /// </summary>
        private void DoLayout()
        {
            UpdateVisibility();

            int top = 10;

            LayoutControl(chkSmoothed, _showSmooth, ref top);
            LayoutControl(btnLine, _showLineStyle, ref top);
            LayoutControl(btnSymbol, _showSymbolStyle, ref top);
            LayoutControl(btnFill, _showFillStyle, ref top);
        }

        private void LayoutControl(Control editor, bool visible, ref int top)
        {
            editor.Visible = visible;
            if (visible)
            {
                editor.Top = top;
                // Leaves a 20-pixel gap after each editor. For example, a 40-pixel button placed
                // at 10 moves the next one to 70.
                top = top + editor.Height + 20;
            }
        }

        /// <summary>
        /// Resets every flag and then recomputes all of them from the group's type and settings.
        /// </summary>
        private void UpdateVisibility()
        {
            _showLineStyle = false;
            _showSymbolStyle = false;
            _showSmooth = false;
            _showFillStyle = false;

            var group2d = _group as Chart2DGroup;
            if (group2d != null)
            {
                var chartType = group2d.ChartType;
                // These types are always edited as 2D, even when the group asks for 3D.
                bool isXYChart = chartType == Chart2DType.Bubble || chartType == Chart2DType.Polar ||
                    chartType == Chart2DType.Radar || chartType == Chart2DType.HiLo ||
                    chartType == Chart2DType.HiLoOpenClose || chartType == Chart2DType.Candle;
                bool is3DViewport = Is3DViewPort();
                bool can3DView = is3DViewport && group2d.Use3D && !isXYChart;
                // This is the exact complement of can3DView, so exactly one of the two is true.
                bool use2DView = !is3DViewport || !group2d.Use3D || isXYChart;
                bool isHiLoChart = chartType == Chart2DType.HiLo ||
                    chartType == Chart2DType.HiLoOpenClose || chartType == Chart2DType.Candle;

                bool showLineStyle = chartType == Chart2DType.XY || chartType == Chart2DType.Bubble ||
                       chartType == Chart2DType.Step ||
                       (chartType == Chart2DType.Radar && !group2d.Radar.Filled) ||
                       chartType == Chart2DType.Polar;
                bool showFillStyle = chartType == Chart2DType.Bar || chartType == Chart2DType.Area ||
                    chartType == Chart2DType.Pie ||
                    (chartType == Chart2DType.Radar && group2d.Radar.Filled) || chartType == Chart2DType.Gantt ||
                    chartType == Chart2DType.Histogram;
                // HiLo-style charts get the line editor but no symbol or smoothing editor.
                _showLineStyle = use2DView && (showLineStyle || isHiLoChart);
                _showSymbolStyle = use2DView && showLineStyle;
                _showSmooth = use2DView && showLineStyle;
                // In a 3D view the fill editor is shown for any type. For example, an XY group
                // with Use3D in a 3D viewport hides the line, symbol and smoothing editors and
                // shows only fill.
                _showFillStyle = can3DView || showFillStyle;
            }

            var group3d = _group as Chart3DGroup;
            if (group3d != null)
            {
                // For 3D groups, only an XY chart with the SingleSeries layout shows editors, and
                // only the line and symbol editors; smoothing and fill stay hidden.
                if (group3d.ChartType == Chart3DType.XY && group3d.ChartData.Layout == Chart3DDataLayout.SingleSeries)
                {
                    _showLineStyle = true;
                    _showSymbolStyle = true;
                }
            }
        }

        /// <summary>
        /// The viewport counts as 3D only if it has depth and is tilted or turned. For example,
        /// Depth 10 with Elevation 0 and Rotation 0 gives false.
        /// </summary>
        private bool Is3DViewPort()
        {
            var view = Field.ChartArea2D.PlotArea.View3D;
            return view.Depth != 0 && (view.Elevation != 0 || view.Rotation != 0);
        }
    }
}
