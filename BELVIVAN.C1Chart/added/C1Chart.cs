// Written from its callers (203's OLAP chart, page and print manager): the older WPF chart. It draws its series on a
// canvas in its chart type (bars, columns, lines, areas, points, pie), stacked where the type says, colored by its
// palette; the category axis labels the points with its items, the value axis with numbers in its format; further
// axes add rows of labels under the plot. BeginUpdate/EndUpdate hold the drawing back while the data is changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BELVIVAN.C1Chart
{
    /// <summary>
    /// A chart of series of values.
    /// </summary>
    public class C1Chart : Control
    {
        /// <summary>Identifies the <see cref="ChartType"/> dependency property.</summary>
        public static readonly DependencyProperty ChartTypeProperty = DependencyProperty.Register("ChartType", typeof(ChartType), typeof(C1Chart),
            new PropertyMetadata(ChartType.Column, (d, e) => ((C1Chart)d).Invalidate()));
        /// <summary>Identifies the <see cref="Palette"/> dependency property.</summary>
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register("Palette", typeof(ColorGeneration), typeof(C1Chart),
            new PropertyMetadata(ColorGeneration.Office2007, (d, e) => ((C1Chart)d).Invalidate()));

        const double LabelBand = 20;
        /// <summary>
        /// The single visual child: every drawing pass clears it and fills it again, and
        /// ClipToBounds cuts off shapes that reach past the chart's edges.
        /// </summary>
        readonly Canvas _canvas = new Canvas { ClipToBounds = true };
        /// <summary>
        /// Nesting depth of BeginUpdate calls; while it is above zero, Invalidate returns without
        /// drawing.
        /// </summary>
        int _updating;

        /// <summary>Makes an empty chart.</summary>
        public C1Chart()
        {
            Data = new ChartData(this);
            View = new ChartView(this);
            // Registers the canvas as this control's visual child; VisualChildrenCount and
            // GetVisualChild below report it as the only one.
            AddVisualChild(_canvas);
            // The plot layout is computed from ActualWidth and ActualHeight, so every size change
            // redraws from scratch.
            SizeChanged += (s, e) => Invalidate();
        }

        /// <summary>Gets the chart's series.</summary>
        public ChartData Data { get; private set; }
        /// <summary>Gets the chart's axes.</summary>
        public ChartView View { get; private set; }

        /// <summary>Gets or sets the kind of chart.</summary>
        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>Gets or sets the colors of the series.</summary>
        public ColorGeneration Palette
        {
            get { return (ColorGeneration)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>Occurs after the chart drew itself (the legend reads the series then).</summary>
        internal event EventHandler Rendered;

        /// <summary>Holds the drawing back until <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>Ends an update; the last one draws the chart.</summary>
        public void EndUpdate()
        {
            // The counter never drops below zero, and Invalidate runs on every call but only draws
            // once the count is back to zero. After two BeginUpdate calls, the first EndUpdate
            // leaves 1 and draws nothing, and the second reaches 0 and draws. An extra EndUpdate
            // simply redraws.
            if (_updating > 0) _updating--;
            Invalidate();
        }

        /// <summary>
        /// The same index-to-brush mapping serves series in cartesian charts, points in pies and
        /// legend rows, so all of them match.
        /// </summary>
        internal Brush GetSeriesBrush(int index)
        {
            return BELVIVAN.C1Chart.Palette.GetBrush(Palette, index);
        }

        internal void Invalidate()
        {
            if (_updating > 0) return;
            Render();
        }

        #region ** drawing

        void Render()
        {
            // Nothing is kept between passes: all shapes, labels and label canvases are rebuilt
            // from the current data.
            _canvas.Children.Clear();
            double width = ActualWidth, height = ActualHeight;
            // Before the first layout the size is zero, so nothing is drawn; Rendered is still
            // raised below.
            if (width > 0 && height > 0)
            {
                var series = Data.Children.ToList();
                // Takes each series' values once, so every later step of this pass works on the
                // same numbers.
                var values = series.Select(s => s.GetValues()).ToList();
                var type = ChartType;
                if (type == ChartType.Pie || type == ChartType.PieStacked)
                    RenderPie(series, values, width, height, type == ChartType.PieStacked);
                else if (series.Count > 0)
                    RenderCartesian(series, values, width, height, type);
            }
            // Raised even when nothing was drawn, so a legend following this chart refreshes after
            // every pass.
            if (Rendered != null)
                Rendered(this, EventArgs.Empty);
        }

        void RenderPie(List<DataSeries> series, List<List<double>> values, double width, double height, bool stacked)
        {
            // A plain pie draws only the first series; a stacked pie draws one ring per series,
            // with the first series outermost.
            int rings = stacked ? series.Count : Math.Min(1, series.Count);
            if (rings == 0) return;
            var center = new Point(width / 2, height / 2);
            double radius = Math.Min(width, height) / 2 - 4;
            for (int s = 0; s < rings; s++)
            {
                // The radius is split into equal rings. With radius 100 and two series, ring 0
                // spans 50 to 100 and ring 1 spans 0 to 50, so the innermost ring is a full disc.
                double outer = radius * (rings - s) / rings, inner = radius * (rings - s - 1) / rings;
                var vals = values[s];
                // Only positive, non-NaN values take a share; a ring with none of them is skipped
                // entirely.
                double total = vals.Where(v => !double.IsNaN(v) && v > 0).Sum();
                if (total <= 0) continue;
                // Starts at -90 degrees, the top of the circle, because canvas Y grows downward
                // and increasing angles run clockwise.
                double angle = -90;
                for (int i = 0; i < vals.Count; i++)
                {
                    var v = vals[i];
                    if (double.IsNaN(v) || v <= 0) continue;
                    // Example: values 1 and 3 give a total of 4, so the wedges sweep 90 and 270
                    // degrees.
                    double sweep = v / total * 360;
                    var wedge = new Path
                    {
                        Data = CreateWedge(center, inner, outer, angle, sweep),
                        Fill = GetSeriesBrush(i),
                        Stroke = Brushes.White,
                        StrokeThickness = 1,
                    };
                    SetTooltip(wedge, series[s], i, v);
                    _canvas.Children.Add(wedge);
                    angle += sweep;
                }
            }
        }

        static Geometry CreateWedge(Point center, double inner, double outer, double start, double sweep)
        {
            // An arc cannot run a full 360 degrees because its start and end coincide, so a full
            // share is drawn as circles instead. EvenOdd makes the inner circle cut a hole in the
            // outer one.
            if (sweep >= 359.999)
            {
                var group = new GeometryGroup { FillRule = FillRule.EvenOdd };
                group.Children.Add(new EllipseGeometry(center, outer, outer));
                if (inner > 0) group.Children.Add(new EllipseGeometry(center, inner, inner));
                return group;
            }
            // Converts a radius and an angle in degrees to a canvas point; with Y pointing down,
            // larger angles move clockwise, matching the outer arc's direction.
            Func<double, double, Point> at = (r, a) => new Point(center.X + r * Math.Cos(a * Math.PI / 180), center.Y + r * Math.Sin(a * Math.PI / 180));
            var figure = new PathFigure { StartPoint = at(inner, start), IsClosed = true };
            figure.Segments.Add(new LineSegment(at(outer, start), true));
            // The large-arc flag is needed once the sweep passes 180 degrees, otherwise the short
            // way round would be drawn.
            figure.Segments.Add(new ArcSegment(at(outer, start + sweep), new Size(outer, outer), 0, sweep > 180, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(at(inner, start + sweep), true));
            // The inner arc returns counterclockwise; with inner 0 the figure closes through the
            // center instead, giving a plain pie slice.
            if (inner > 0)
                figure.Segments.Add(new ArcSegment(at(inner, start), new Size(inner, inner), 0, sweep > 180, SweepDirection.Counterclockwise, true));
            return new PathGeometry(new[] { figure });
        }

        void RenderCartesian(List<DataSeries> series, List<List<double>> values, double width, double height, ChartType type)
        {
            // Bar types swap the axes: categories run down AxisY and values across AxisX. Line,
            // Area and XYPlot types draw points instead of rectangles.
            bool horizontal = type == ChartType.Bar || type == ChartType.BarStacked;
            bool stacked = type == ChartType.ColumnStacked || type == ChartType.BarStacked || type == ChartType.LineStacked || type == ChartType.AreaStacked;
            bool bars = type == ChartType.Column || type == ChartType.ColumnStacked || horizontal;
            var categoryAxis = horizontal ? View.AxisY : View.AxisX;
            var valueAxis = horizontal ? View.AxisX : View.AxisY;
            // The longest series sets the category count; shorter ones read as NaN past their end.
            int count = values.Max(v => v.Count);
            if (count == 0) return;

            // The values to plot: stacked series add up, positive and negative apart.
            var tops = values.Select(v => new double[count]).ToList();
            var bottoms = values.Select(v => new double[count]).ToList();
            for (int i = 0; i < count; i++)
            {
                double pos = 0, neg = 0;
                for (int s = 0; s < values.Count; s++)
                {
                    double v = i < values[s].Count ? values[s][i] : double.NaN;
                    // Unstacked values, and gaps in any type, start at zero; a NaN top marks a gap
                    // later on.
                    if (!stacked || double.IsNaN(v)) { bottoms[s][i] = 0; tops[s][i] = v; continue; }
                    // Positive and negative values stack on separate running sums. With values 3,
                    // -2 and 4 in one category, the series span 0 to 3, 0 to -2 and 3 to 7.
                    if (v >= 0) { bottoms[s][i] = pos; pos += v; tops[s][i] = pos; }
                    else { bottoms[s][i] = neg; neg += v; tops[s][i] = neg; }
                }
            }
            var all = tops.SelectMany(t => t).Concat(bottoms.SelectMany(b => b)).Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToList();
            // The range always includes zero; with no finite values at all it is 0 to 1.
            double min = Math.Min(0, all.Count > 0 ? all.Min() : 0), max = Math.Max(0, all.Count > 0 ? all.Max() : 1);
            if (max <= min) max = min + 1;
            // The range is cut into about five steps, and min and max are widened to multiples of
            // the step. For data from 0 to 37, the raw step 7.4 becomes 10 and max becomes 40.
            double step = NiceStep((max - min) / 5);
            min = Math.Floor(min / step) * step;
            max = Math.Ceiling(max / step) * step;

            // The plot area leaves room for the value labels and a band of labels per category axis.
            int bands = 1 + View.Axes.Count;
            // Horizontal charts keep 80 pixels per band on the left and 30 below for value labels.
            // Vertical charts keep 60 on the left and 30 per band below. Both keep 8 at the top
            // and 12 on the right, and each side is at least 1.
            var plot = horizontal
                ? new Rect(LabelBand * 4 * bands, 8, Math.Max(1, width - LabelBand * 4 * bands - 12), Math.Max(1, height - 8 - LabelBand * 1.5))
                : new Rect(LabelBand * 3, 8, Math.Max(1, width - LabelBand * 3 - 12), Math.Max(1, height - 8 - LabelBand * 1.5 * bands));

            // The category scale: the part shown (the axis' Scale) from where its scroll bar stands.
            double shown = Math.Max(1, count * categoryAxis.Scale);
            // Scale sets how many categories fill the plot (at least one); first is how many
            // categories lie before the view, which is (count - shown) times ScrollPosition.
            double first = (count - shown) * categoryAxis.ScrollPosition;
            double catLength = horizontal ? plot.Height : plot.Width;
            Func<double, double> catPos = c =>
            {
                // Category c is centered in its slot. With four categories shown, first 0 and a
                // plot 400 wide, the centers fall at 50, 150, 250 and 350 past plot.Left.
                double f = (c + 0.5 - first) / shown;
                if (categoryAxis.Reversed) f = 1 - f;
                return horizontal ? plot.Top + f * catLength : plot.Left + f * catLength;
            };
            Func<double, double> valPos = v =>
            {
                double f = (v - min) / (max - min);
                if (valueAxis.Reversed) f = 1 - f;
                // On a vertical value axis, larger values move up, because canvas Y grows
                // downward.
                return horizontal ? plot.Left + f * plot.Width : plot.Bottom - f * plot.Height;
            };

            // Drawn first; its grid lines are inserted at the bottom of the child list, behind
            // everything else.
            RenderValueAxis(valueAxis, plot, horizontal, min, max, step, valPos);

            // Room per category along the category axis.
            double slot = catLength / shown;
            for (int s = 0; s < series.Count; s++)
            {
                var brush = GetSeriesBrush(s);
                var points = new List<Point>();
                for (int i = 0; i < count; i++)
                {
                    double top = tops[s][i];
                    // A gap ends the current line or area, so the next point starts a new one. Min
                    // is never above zero, so the baseline is always the value 0.
                    if (double.IsNaN(top)) { FlushLine(points, brush, type, valPos(Math.Max(min, 0)), horizontal); continue; }
                    double c = catPos(i);
                    if (bars)
                    {
                        // Stacked bars take 70% of the slot; unstacked bars share it side by side.
                        // With a slot of 100 and two series, each bar is 35 wide, at offsets -35
                        // and 0 from the center.
                        double thickness = stacked ? slot * 0.7 : slot * 0.7 / series.Count;
                        double offset = stacked ? -slot * 0.35 : -slot * 0.35 + s * thickness;
                        // Min and Abs give a valid rectangle for negative values and reversed
                        // axes, where the top position can lie before the bottom.
                        double a = valPos(bottoms[s][i]), b = valPos(top);
                        var rect = new Rectangle { Fill = brush };
                        Rect r = horizontal
                            ? new Rect(Math.Min(a, b), c + offset, Math.Abs(b - a), thickness)
                            : new Rect(c + offset, Math.Min(a, b), thickness, Math.Abs(b - a));
                        rect.Width = r.Width;
                        rect.Height = r.Height;
                        Canvas.SetLeft(rect, r.X);
                        Canvas.SetTop(rect, r.Y);
                        // The tooltip shows the series' own value, not its stacked top.
                        SetTooltip(rect, series[s], i, values[s][i]);
                        _canvas.Children.Add(rect);
                    }
                    else
                    {
                        // Lines and areas pass through the stacked top; each point also gets a
                        // 6-pixel dot centered on it.
                        points.Add(horizontal ? new Point(valPos(top), c) : new Point(c, valPos(top)));
                        var dot = new Ellipse { Width = 6, Height = 6, Fill = brush };
                        Canvas.SetLeft(dot, points[points.Count - 1].X - 3);
                        Canvas.SetTop(dot, points[points.Count - 1].Y - 3);
                        SetTooltip(dot, series[s], i, values[s][i]);
                        _canvas.Children.Add(dot);
                    }
                }
                // Draws whatever points remain after the last category.
                FlushLine(points, brush, type, valPos(Math.Max(min, 0)), horizontal);
            }

            // The category labels: the axis' items at their values, then a band per further axis.
            RenderCategoryLabels(categoryAxis, categoryAxis.ItemsSource, plot, horizontal, 0, catPos, first, shown);
            for (int a = 0; a < View.Axes.Count; a++)
                RenderCategoryLabels(View.Axes[a], View.Axes[a].ItemsSource, plot, horizontal, a + 1, catPos, first, shown);
        }

        // A line (or area) through the points gathered so far; a gap starts a new one.
        void FlushLine(List<Point> points, Brush brush, ChartType type, double baseline, bool horizontal)
        {
            // XYPlot shows only the dots, so the gathered points are dropped without drawing a
            // line.
            if (type == ChartType.XYPlot || points.Count == 0) { points.Clear(); return; }
            // An area is closed down to the baseline below its first and last points.
            if (type == ChartType.Area || type == ChartType.AreaStacked)
            {
                var area = new Polygon { Fill = brush, Opacity = 0.7 };
                var first = points[0];
                var last = points[points.Count - 1];
                area.Points.Add(horizontal ? new Point(baseline, first.Y) : new Point(first.X, baseline));
                foreach (var p in points) area.Points.Add(p);
                area.Points.Add(horizontal ? new Point(baseline, last.Y) : new Point(last.X, baseline));
                // Inserting at the front puts lines and areas under the bars, dots and labels
                // drawn so far.
                _canvas.Children.Insert(0, area);
            }
            else
            {
                var line = new Polyline { Stroke = brush, StrokeThickness = 2 };
                foreach (var p in points) line.Points.Add(p);
                _canvas.Children.Insert(0, line);
            }
            points.Clear();
        }

        void RenderValueAxis(Axis axis, Rect plot, bool horizontal, double min, double max, double step, Func<double, double> valPos)
        {
            // The half-step margin keeps the last tick despite floating-point drift. For min -10,
            // max 40 and step 10, ticks fall at -10, 0, 10, 20, 30 and 40.
            for (double v = min; v <= max + step / 2; v += step)
            {
                double p = valPos(v);
                // Grid lines follow MajorGridStroke alone, so they are drawn even when the axis
                // itself is hidden.
                if (axis.MajorGridStroke != null)
                {
                    var grid = horizontal
                        ? new Line { X1 = p, X2 = p, Y1 = plot.Top, Y2 = plot.Bottom }
                        : new Line { X1 = plot.Left, X2 = plot.Right, Y1 = p, Y2 = p };
                    grid.Stroke = axis.MajorGridStroke;
                    grid.StrokeThickness = axis.MajorGridStrokeThickness;
                    if (axis.MajorGridStrokeDashes != null) grid.StrokeDashArray = axis.MajorGridStrokeDashes;
                    _canvas.Children.Insert(0, grid);
                }
                if (!axis.Visible) continue;
                // AnnoFormat is a standard .NET numeric format string applied in the current
                // culture; without one, the plain number is shown.
                var text = string.IsNullOrEmpty(axis.AnnoFormat) ? v.ToString(CultureInfo.CurrentCulture) : v.ToString(axis.AnnoFormat, CultureInfo.CurrentCulture);
                var tb = new TextBlock { Text = text, Foreground = Foreground };
                // Measured before placement so its desired size can center it on its tick.
                tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Canvas.SetLeft(tb, horizontal ? p - tb.DesiredSize.Width / 2 : plot.Left - tb.DesiredSize.Width - 4);
                Canvas.SetTop(tb, horizontal ? plot.Bottom + 4 : p - tb.DesiredSize.Height / 2);
                _canvas.Children.Add(tb);
                // Handlers get the label, the canvas holding it and its value, after it has been
                // placed.
                axis.RaiseAnnoCreated(new AnnoCreatedEventArgs(tb, _canvas, v));
            }
            if (axis.Visible)
            {
                // A supplied AxisLine is reused; it is positioned and added only when it has no
                // parent.
                var line = axis.AxisLine ?? new Line { Stroke = Foreground, StrokeThickness = 1 };
                if (line.Parent == null)
                {
                    if (horizontal) { line.X1 = plot.Left; line.X2 = plot.Right; line.Y1 = line.Y2 = plot.Bottom; }
                    else { line.X1 = line.X2 = plot.Left; line.Y1 = plot.Top; line.Y2 = plot.Bottom; }
                    _canvas.Children.Add(line);
                }
            }
        }

        // A band of labels beside the plot: each item of the axis at its value (category index), on a canvas of its own.
        void RenderCategoryLabels(Axis axis, System.Collections.IEnumerable items, Rect plot, bool horizontal, int band, Func<double, double> catPos, double first, double shown)
        {
            // A hidden axis or one without items gets no label band; its room in the layout stays
            // empty.
            if (!axis.Visible || items == null) return;
            var labels = new Canvas();
            if (horizontal)
            {
                labels.Width = LabelBand * 4;
                labels.Height = plot.Height;
                Canvas.SetLeft(labels, plot.Left - LabelBand * 4 * (band + 1));
                Canvas.SetTop(labels, plot.Top);
            }
            else
            {
                labels.Width = plot.Width;
                labels.Height = LabelBand * 1.5;
                Canvas.SetLeft(labels, plot.Left);
                // Band 0 lies right under the plot, and each further band 30 pixels lower (or 80
                // pixels further left for horizontal charts).
                Canvas.SetTop(labels, plot.Bottom + LabelBand * 1.5 * band);
            }
            _canvas.Children.Add(labels);
            foreach (var item in items)
            {
                string text;
                double value;
                // Each item yields its text and the category index where it belongs.
                axis.ReadItem(item, out text, out value);
                // Only labels inside the view are shown. With first 0 and four categories shown,
                // indexes from -0.5 to 3.5 pass, so categories 0 to 3 get labels.
                if (double.IsNaN(value) || value < first - 0.5 || value > first + shown - 0.5) continue;
                var tb = new TextBlock { Text = text, Foreground = Foreground };
                if (axis.AnnoAngle != 0) tb.LayoutTransform = new RotateTransform(axis.AnnoAngle);
                tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // catPos gives chart coordinates, so the plot's offset is subtracted to place the
                // label on its band canvas, which starts at the plot's edge.
                double p = catPos(value);
                if (horizontal)
                {
                    // Right-aligned against the plot with a 4-pixel gap, never past the band's
                    // left edge.
                    Canvas.SetLeft(tb, Math.Max(0, labels.Width - tb.DesiredSize.Width - 4));
                    Canvas.SetTop(tb, p - plot.Top - tb.DesiredSize.Height / 2);
                }
                else
                {
                    Canvas.SetLeft(tb, p - plot.Left - tb.DesiredSize.Width / 2);
                    Canvas.SetTop(tb, 2);
                }
                labels.Children.Add(tb);
                // Arranged at its desired size right away, so its size is settled when AnnoCreated
                // handlers run.
                tb.Arrange(new Rect(tb.DesiredSize));
                axis.RaiseAnnoCreated(new AnnoCreatedEventArgs(tb, labels, value));
            }
        }

        static double NiceStep(double raw)
        {
            // Zero, negative, NaN or infinite input falls back to a step of 1.
            if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw)) return 1;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / magnitude;
            // Rounds up to 1, 2, 5 or 10 times a power of ten. For 7.4 the magnitude is 1 and the
            // step is 10; for 0.03 the magnitude is 0.01, f is 3 and the step is 0.05.
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * magnitude;
        }

        void SetTooltip(FrameworkElement element, DataSeries series, int index, double value)
        {
            var point = new DataPoint(series, index, Data.GetItemName(index), value);
            // A PointTooltipTemplate shows the data point through that template; otherwise the
            // tooltip is the series label and the value on two lines.
            element.ToolTip = series.PointTooltipTemplate != null
                ? (object)new ContentControl { Content = point, ContentTemplate = series.PointTooltipTemplate }
                : string.Format(CultureInfo.CurrentCulture, "{0}\r\n{1}", series.Label, value);
        }

        #endregion

        #region ** layout

        /// <inheritdoc/>
        protected override int VisualChildrenCount { get { return 1; } }

        /// <inheritdoc/>
        protected override Visual GetVisualChild(int index)
        {
            if (index != 0) throw new ArgumentOutOfRangeException("index");
            return _canvas;
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(Size constraint)
        {
            _canvas.Measure(constraint);
            // Asks for no size of its own, so the chart takes whatever space its parent arranges
            // for it.
            return new Size(0, 0);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The canvas always fills the chart's arranged bounds, which matches the ActualWidth
            // and ActualHeight used for drawing.
            _canvas.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #endregion
    }

    /// <summary>
    /// The legend of the chart that is its DataContext: a swatch and the label of each series (of each point for a pie).
    /// </summary>
    public class C1ChartLegend : ContentControl
    {
        /// <summary>
        /// The chart whose Rendered event this legend follows.
        /// </summary>
        C1Chart _chart;

        /// <summary>Makes a legend; it follows the chart set as its DataContext.</summary>
        public C1ChartLegend()
        {
            DataContextChanged += (s, e) =>
            {
                // Unhooks the old chart before hooking the new one, so a replaced chart stops
                // updating this legend.
                if (_chart != null) _chart.Rendered -= Chart_Rendered;
                _chart = DataContext as C1Chart;
                if (_chart != null) _chart.Rendered += Chart_Rendered;
                Update();
            };
        }

        void Chart_Rendered(object sender, EventArgs e)
        {
            Update();
        }

        void Update()
        {
            var panel = new StackPanel();
            if (_chart != null)
            {
                // A pie gets one row per point of the first series, named by the data's item name
                // or by its 1-based number; other types get one row per series.
                var pie = _chart.ChartType == ChartType.Pie || _chart.ChartType == ChartType.PieStacked;
                var labels = new List<string>();
                if (pie && _chart.Data.Children.Count > 0)
                {
                    int n = _chart.Data.Children[0].GetValues().Count;
                    for (int i = 0; i < n; i++) labels.Add(_chart.Data.GetItemName(i) ?? (i + 1).ToString(CultureInfo.CurrentCulture));
                }
                else
                {
                    labels.AddRange(_chart.Data.Children.Select(s => s.Label));
                }
                for (int i = 0; i < labels.Count; i++)
                {
                    var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
                    // Using index i matches the renderer: pie wedges are colored by point index
                    // and cartesian series by series index.
                    row.Children.Add(new Rectangle { Width = 12, Height = 12, Fill = _chart.GetSeriesBrush(i), Margin = new Thickness(0, 0, 4, 0) });
                    row.Children.Add(new TextBlock { Text = labels[i] });
                    panel.Children.Add(row);
                }
            }
            // A new panel replaces the content on each update, so rows from an earlier chart or
            // earlier data never linger.
            Content = panel;
        }
    }
}
