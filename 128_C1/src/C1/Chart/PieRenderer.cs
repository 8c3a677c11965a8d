/*
 * Draws a pie or donut chart, or a grid of pies when the chart exposes several groups, and records
 * one hit area per drawn slice for later hit testing. Render shrinks the available rectangle for
 * header, footer, legend and label padding. RenderData then fits one pie into each rectangle,
 * RenderPie and RenderSlices lay the slices around the circle, and DrawSlice issues the engine
 * calls. The selected slice is deferred and drawn last so it sits on top of its neighbours.
 * _center, _radius, _plotRect and _areas are rewritten on every Render and exposed through the
 * public properties and HitTest, so they reflect only the latest pass.
 */
namespace C1.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Subclasses replace RenderPie, GetSum and GetRotation to change how values become slices,
    /// while the layout, drawing and hit testing here stay shared.
    /// </summary>
    internal class PieRenderer : ChartRendererBase
    {
        #region members
        /// <summary>
        /// Assigned together with the base _chartBase in the constructor, so both refer to the same
        /// chart object.
        /// </summary>
        protected IPieChart _chart;
        /// <summary>
        /// Centre of the most recently fitted pie; with several groups it holds the centre of the
        /// last group that had a positive sum.
        /// </summary>
        protected _Point _center;
        /// <summary>
        /// Rectangle left after padding; it is assigned only after all slices are drawn, so during
        /// drawing it still holds the previous pass's value.
        /// </summary>
        private _Rect _plotRect;
        private _Rect _chartRect;
        /// <summary>
        /// Outer radius in pixels after shrinking for slice offsets; like _center it reflects the
        /// last group rendered with a positive sum.
        /// </summary>
        private double _radius;
        /// <summary>
        /// Receives this renderer so it can read the geometry computed during Render.
        /// </summary>
        private PieLabelRenderer _labelRenderer;
        /// <summary>
        /// One entry per drawn slice, cleared at the start of each Render; entries follow drawing
        /// order, and within each pie the selected slice is added last.
        /// </summary>
        private List<IHitArea> _areas = new List<IHitArea>();

        #endregion

        #region ctx

        public PieRenderer(IPieChart chart)
        {
            _chartBase = _chart = chart;
            _labelRenderer = new PieLabelRenderer(chart, this);
        }

        #endregion

        #region IChartRenderer
        public override void RenderChart(IChartBase chart, IRenderEngine engine, double x, double y, double w, double h)
        {
            // Coordinates are truncated to int, and the cast throws InvalidCastException if the
            // engine does not also implement IRenderEngine2.
            Render((IRenderEngine2)engine, (int)x, (int)y, (int)w, (int)h);
        }
        #endregion
        #region renderer

        public void Render(IRenderEngine2 engine, int w, int h)
        {
            Render(engine, 0, 0, w, h);
        }

        public void Render(IRenderEngine2 engine, int x, int y, int w, int h)
        {
            // A zero width or height draws nothing and leaves the previous areas and geometry
            // untouched.
            if (w == 0 || h == 0)
            {
                return;
            }
            _Rect r = new _Rect(0, 0, w, h);
            r.Left += x;
            r.Top += y;
            // Header, then footer, each take space from r; the returned rectangle is what remains
            // for the legend and the plot.
            r = DrawTitle(engine, r, this._chart.Header, false);
            r = DrawTitle(engine, r, this._chart.Footer, true);

            ILegend legend = this._chart.Legend;
            // r shrinks by the legend's space; the legend itself is drawn last, using
            // _legendPosition and _legendRect.
            r = MeasureLegend(engine, legend, r);

            IPieDataLabel lab = this._chart.DataLabel;
            bool hasLabels = lab != null && !string.IsNullOrEmpty(lab.Content) && lab.Position != PieLabelPosition.None;

            // Padding keeps labels that sit outside the pie within the chart area. Outside labels
            // add their fixed offset; Auto adds the space measured by AnalyseLabels, but the total
            // is capped at a quarter of the smaller side, e.g. a 400x300 area caps 20+90 at 75.
            double padding = 20;
            if (hasLabels && lab.Offset > 0 && lab.Position == PieLabelPosition.Outside)
            {
                padding += lab.Offset;
            }
            else if (hasLabels && lab.Position == PieLabelPosition.Auto)
            {
                padding += _labelRenderer.AnalyseLabels(engine, r);
                double maxp = 0.25 * Math.Min(r.Width, r.Height);
                padding = Math.Min(padding, maxp);
            }
            var m = new _Margin
            {
                Left = padding,
                Top = padding,
                Right = padding,
                Bottom = padding
            };
            // _chartRect keeps the unpadded area, while r becomes the plot area used for the pies.
            this._chartRect = r;
            r = m.Apply(r);

            // OnRendering fires before any slice is drawn, and OnRendered fires after the labels
            // and legend.
            this._chart.OnRendering(engine, w, h);
            this._areas.Clear();
            var multi = RenderUtils.AsMultiPie(this._chart);
            if (multi != null)
            {
                int n = multi.NGroups;
                // Several groups share the plot area as a grid; a single group takes the ordinary
                // single-pie path and draws the chart's own values.
                if (n > 1)
                {
                    List<_Rect> rects = this.Layout(r, n);
                    // th is the tallest group-name height plus 2 pixels, reserved at the top of
                    // every cell so names do not overlap the pies; it stays 0 when no group has a
                    // name.
                    double th = 0d;
                    var ts = this.GetTitleStyle();
                    engine.SetFont(ts.Font);
                    for (int igr = 0; igr < n; igr++)
                    {
                        var gname = multi.GetGroupName(igr);
                        if (!string.IsNullOrEmpty(gname))
                        {
                            th = Math.Max(th, engine.MeasureString(gname).Height + 2);
                        }
                    }
                    for (int igr = 0; igr < n; igr++)
                    {
                        // Only the first n cells are used; Layout can return more when the last
                        // grid row is not full.
                        _Rect rr = rects[igr];
                        rr.Top += th;
                        rr.Height -= th;
                        this.RenderData(engine, rr, multi.GetValues(igr), igr);
                    }
                    // Names are drawn after the pies, centred horizontally at the top of each
                    // cell.
                    if (th > 0)
                    {
                        engine.SetFill(ts.Stroke);
                        engine.SetFont(ts.Font);
                        for (int igr = 0; igr < n; igr++)
                        {
                            var gname = multi.GetGroupName(igr);
                            if (!string.IsNullOrEmpty(gname))
                            {
                                _Size size = engine.MeasureString(gname);
                                _Rect rr = rects[igr];
                                engine.DrawString(gname, new _Point(rr.Left + 0.5 * (rr.Width - size.Width), rr.Top));
                            }
                        }
                    }
                }
                else
                {
                    this.RenderData(engine, r, this.GetValues(), 0);
                }
            }
            else
            {
                this.RenderData(engine, r, this.GetValues(), 0);
            }
            this._plotRect = r;
            // Labels are drawn after every slice so later slices do not cover them.
            if (hasLabels)
            {
                _labelRenderer.RenderLabels(engine);
            }
            if (legend.Position != Position.None)
            {
                legend.Render(engine, _legendPosition, _legendRect);
            }
            else
            {
                legend.Render(engine, Position.None, _legendRect);
            }
            this._chart.OnRendered(engine, w, h);
        }

        /// <summary>
        /// Builds the group-title style from the "Header" style and falls back to the default
        /// style. A header style without a Stroke gets its Fill as the Stroke, because the titles
        /// are painted with SetFill(ts.Stroke).
        /// </summary>
        private _Style GetTitleStyle()
        {
            _Style s = ((IStyleProvider)_chartBase).GetStyle(null);
            _Style ts = ((IStyleProvider)_chartBase).GetStyle("Header");
            if (ts == null)
            {
                ts = s;
            }
            else
            {
                if (ts.Stroke == null)
                {
                    ts.Stroke = ts.Fill;
                }
                ts = ts.Combine(s);
            }
            return ts;
        }

        /// <summary>
        /// Hit areas from the last Render, in drawing order; the same list instance is reused, so
        /// callers see it cleared and refilled on the next Render.
        /// </summary>
        public List<IHitArea> Areas
        {
            get { return _areas; }
        }

        public double Radius
        {
            get { return _radius; }
        }

        public _Point Center
        {
            get { return _center; }
        }

        public _Rect ChartRect
        {
            get { return _chartRect; }
        }

        public _Rect PlotRect
        {
            get { return _plotRect; }
        }

        /// <summary>
        /// Returns the chart's values, passed through the animation transform when the chart
        /// implements IAnimatedPieChart.
        /// </summary>
        private double[] GetValues()
        {
            double[] values = this._chart.GetValues();
            var animated = _chart as IAnimatedPieChart;
            if (animated != null)
            {
                values = animated.TransformValues(values);
            }
            return values;
        }

        /// <summary>
        /// Chooses a grid of n equal square cells. For each column count i it takes ceil(n/i) rows
        /// and a cell side of min(width/i, height/rows), keeping the largest side, with ties going
        /// to fewer columns. For n=3 in a 600x400 area, i=1 gives 133, i=2 gives 200 and i=3 also
        /// gives 200, so a 2x2 grid of 200 is used. The grid is centred (cx=100, cy=0 here) and
        /// each cell is inset by gap on all sides, giving 184-pixel squares.
        /// </summary>
        private List<_Rect> Layout(_Rect r, int n)
        {
            int correct_size = 0;
            int nx = n;
            int ny = 1;
            int _letters_height = 0;
            for (int i = 1; i <= n; i++)
            {
                // Integer form of ceil(n / i).
                int _ny = (int)Math.Floor((n + (double)(i - 1)) / i);
                int size = (int)Math.Floor(r.Width / i);
                int size2 = (int)Math.Floor(r.Height / _ny);
                size2 -= _letters_height;
                if (size2 < size) size = size2;
                if (size > correct_size)
                {
                    correct_size = size;
                    nx = i;
                    ny = _ny;
                }
            }
            List<_Rect> rects = new List<_Rect>();
            double gap = 8;
            double cx = 0.5 * (r.Width - correct_size * nx);
            double cy = 0.5 * (r.Height - (correct_size + _letters_height) * ny);
            for (int i = 0; i < ny; i++)
            {
                for (int k = 0; k < nx; k++)
                {
                    rects.Add(
                        new _Rect(
                        r.Left + correct_size * k + gap + cx,
                        r.Top  + (correct_size + _letters_height) * i + gap + cy + _letters_height,
                        correct_size - 2 * gap,
                        correct_size - 2 * gap));
                }
            }

            return rects;
        }

        /// <summary>
        /// Fits one pie into rect and draws it. Angles stay in degrees until they are converted for
        /// RenderPie. A null array draws nothing, and a zero sum sets no centre or radius and draws
        /// nothing.
        /// </summary>
        private void RenderData(IRenderEngine2 engine, _Rect rect, double[] values, int igr = 0)
        {
            if (values == null) return;
            int n = values.Length;
            double sum = this.GetSum(values);

            // The base start angle is the chart's StartAngle plus 180 degrees, unless a selection
            // position replaces it below.
            double startAngle = this._chart.StartAngle + 180;

            bool reversed = this._chart.Reversed;

            // InnerRadius is a fraction of the outer radius, clamped to 0..1.
            double innerR = this._chart.InnerRadius;
            if (innerR < 0) innerR = 0;
            if (innerR > 1) innerR = 1;

            double offset = this._chart.Offset;
            double selOffset = this._chart.SelectedItemOffset;

            // With a positioned selection, the start angle is chosen so the middle of the selected
            // slice lands at target angle a, by subtracting the rotation up to that middle. E.g.
            // values 1,1,2 with index 2 give 360*(2+1)/4 = 270, so Right yields a start of 180-270
            // = -90. Any other position keeps a = 0, and the chart's StartAngle is not used at
            // all.
            int selIdx = this._chart.SelectedIndex;
            if (selIdx >= 0 && selIdx < n)
            {
                double selVal = values[selIdx];
                Position pos = this._chart.SelectedItemPosition;
                if (pos != Position.Auto && pos != Position.None)
                {
                    if (DataUtils.IsValid(selVal))
                    {
                        double a = 0;
                        // note the target position is set according to the selected item
                        if (pos == Position.Right)
                        {
                            a = 180;
                        }
                        else if (pos == Position.Top)
                        {
                            a = reversed ? 90 : -90;
                        }
                        else if (pos == Position.Bottom)
                        {
                            a = reversed ? -90 : 90;
                        }
                        a -= this.GetRotation(selIdx, values);
                        // Angles run the other way when reversed, so the start angle is mirrored.
                        if (reversed) a = -a;
                        startAngle = a;
                    }
                }
            }

            if (sum > 0)
            {
                double sa = startAngle * Math.PI / 180.0;

                double cx = rect.Left + 0.5 * rect.Width;
                double cy = rect.Top + 0.5 * rect.Height;
                // Largest circle that fits the cell, at least 1 pixel.
                double r = Math.Min(0.5 * rect.Width, 0.5 * rect.Height);
                if (r < 1) r = 1;
                this._center = new _Point(cx, cy);

                // Shrinks the radius so the farthest-moved slice still fits. Offset becomes pixels
                // here, while SelectedItemOffset stays a fraction that RenderSlices multiplies by
                // r. E.g. r 100, Offset 0.1 and SelectedItemOffset 0.25 give r = 80 and an offset
                // of 8 px, and the selected slice moves 20 px, reaching 100.
                double extent = Math.Max(offset, selOffset);
                if (extent > 0)
                {
                    r = r / (1.0 + extent);
                    offset *= r;
                }
                this._radius = r;
                double innerRd = innerR * r;

                // draw
                this.RenderPie(engine, values, r, innerRd, sa, offset, igr);
            }
        }

        /// <summary>
        /// Total of the absolute valid values, used as the denominator for slice sweeps; null uses
        /// the chart's possibly animated values. It is virtual so hierarchical renderers can supply
        /// their own total.
        /// </summary>
        internal virtual double GetSum(double[] vals = null)
        {
            if (vals == null)
            {
                vals = this.GetValues();
            }
            return vals.Select(v => Math.Abs(v)).Where(val => DataUtils.IsValid(val)).Sum();
        }

        /// <summary>
        /// Degrees from the start of the first slice to the middle of slice selIdx, using absolute
        /// values and skipping invalid ones before it: for 1,1,2 and index 1, (1 + 0.5) / 4 * 360 =
        /// 135.
        /// </summary>
        protected virtual double GetRotation(int selIdx, double[] vals = null)
        {
            if (vals == null)
            {
                vals = this.GetValues();
            }
            double[] values = vals.Select(v => Math.Abs(v)).ToArray();
            double total = this.GetSum(vals);
            double startTotal = values.Take(selIdx).Where(val => DataUtils.IsValid(val)).Sum();
            double selected = values[selIdx];
            return 360.0 * (startTotal + 0.5 * selected) / total;
        }

        /// <summary>
        /// Draws all values as one full circle; startAngle is in radians here.
        /// </summary>
        protected virtual void RenderPie(IRenderEngine2 engine, double[] values, double r, double irad, double startAngle, double offset, int igr = 0)
        {
            double sum = GetSum(values);

            RenderSlices(engine, values, sum, r, irad, startAngle, 2 * Math.PI, offset, igr);
        }

        /// <param name="angle">current angle position, the method render from it</param>
        private void RenderSlices(IRenderEngine2 engine, double[] values, double sum, double r, double irad, double angle, double totalSweep, double offset, int igr = 0)
        {
            // Each valid value takes totalSweep*|v|/sum radians, laid out from angle in order
            // (decreasing when reversed); invalid values are skipped and take no space.
            int n = values.Length;

            double cx = _center.X;
            double cy = _center.Y;
            bool reversed = this._chart.Reversed;
            double selOffset = this._chart.SelectedItemOffset;
            int selIdx = this._chart.SelectedIndex;

            Slice selSlice = null;

            for (int i = 0; i < n; i++)
            {
                double v = values[i];
                if (!DataUtils.IsValid(v)) continue;
                v = Math.Abs(v);                //only process the positive data

                // Selection applies only in Point selection mode.
                bool isSelected = this._chart.SelectionMode == ChartSelectionMode.Point && i == this._chart.SelectedIndex;
                double tcx = cx, tcy = cy;

                // The stroke uses the palette colour as it is, and the fill uses the same colour
                // through AddTransparency; the Selected style then overrides whatever fields it
                // sets.
                object color = this._chart.GetColor(i);
                engine.SetStroke(color);
                engine.SetStrokePattern(null);
                engine.SetStrokeThickness(1);

                color = this.AddTransparency(color);
                engine.SetFill(color);
                if (this._chart.SelectionMode == ChartSelectionMode.Point && i == this._chart.SelectedIndex)
                {
                    _Style s = ((IStyleProvider)this._chart).GetStyle("Selected");
                    if (s != null)
                    {
                        if (s.Fill != null)
                        {
                            engine.SetFill(s.Fill);
                        }
                        if (s.Stroke != null)
                        {
                            engine.SetStroke(s.Stroke);
                        }
                        engine.SetStrokeThickness(s.StrokeThickness);
                        if (s.StrokePattern != null)
                        {
                            engine.SetStrokePattern(s.StrokePattern);
                        }
                    }
                }

                // A value equal to the sum gets exactly totalSweep, so a single slice closes the
                // circle without a rounding gap.
                double sweep = Math.Abs(v - sum) < 1e-10 ? totalSweep : totalSweep * v / sum;
                // The selected slice uses SelectedItemOffset scaled by r; other slices use Offset,
                // already converted to pixels in RenderData.
                double off1 = isSelected ? selOffset * r : offset;
                double angle2 = reversed ? angle - 0.5 * sweep : angle + 0.5 * sweep;        //the angle of the direction of the offset

                if (off1 > 0)                //calculate the offset of the selected slice                    
                {
                    double ang = angle + 0.5 * sweep;
                    if (reversed)
                    {
                        ang = -ang;
                    }

                    // The centre moves along the slice's middle direction, so the slice is pushed
                    // straight outward.
                    tcx += off1 * Math.Cos(angle2);
                    tcy += off1 * Math.Sin(angle2);
                }

                // A full-circle slice has no direction to move in and stays centred.
                if (sweep >= 2 * Math.PI)
                {
                    tcx = cx;
                    tcy = cy;
                }

                // draw
                if (isSelected)
                {
                    // The selected slice is only recorded here; RenderSlice skips it, and it is
                    // drawn after the loop so it lies over its neighbours.
                    selSlice = new Slice
                    {
                        I = i,
                        Igr = igr,
                        CX = tcx,
                        CY = tcy,
                        R = r,
                        RI = irad,
                        Angle = angle,
                        Sweep = sweep,
                    };
                }
                RenderSlice(engine, tcx, tcy, angle2, i, r, irad, angle, sweep, isSelected, igr);

                if (reversed)
                {
                    angle -= sweep;
                }
                else
                {
                    angle += sweep;
                }
            }

            // The selected slice is drawn with its palette colour without AddTransparency,
            // overridden by any Selected style fields, and its hit area is added last.
            if (selSlice != null)
            {
                object color = this._chart.GetColor(selSlice.I);
                engine.SetFill(color);
                engine.SetStroke(color);
                _Style s = ((IStyleProvider)this._chart).GetStyle("Selected");
                if (s != null)
                {
                    if (s.Fill != null)
                    {
                        engine.SetFill(s.Fill);
                    }
                    if (s.Stroke != null)
                    {
                        engine.SetStroke(s.Stroke);
                    }
                    engine.SetStrokeThickness(s.StrokeThickness);
                    if (s.StrokePattern != null)
                    {
                        engine.SetStrokePattern(s.StrokePattern);
                    }
                }

                RenderSelectedSlice(engine, selSlice);
            }
        }

        /// <summary>
        /// Draws a slice unless it is selected; selected slices go through RenderSelectedSlice
        /// instead.
        /// </summary>
        protected void RenderSlice(IRenderEngine2 engine, double cx, double cy, double currentAngle, int i,
            double r, double irad, double angle, double sweep, bool isSelected, int igr = 0)
        {
            if (!isSelected)
            {
                this.DrawSlice(engine, i, cx, cy, r, irad, angle, sweep, igr);
            }
        }

        protected void RenderSelectedSlice(IRenderEngine2 engine, Slice selSlice)
        {
            this.DrawSlice(engine, selSlice.I, selSlice.CX, selSlice.CY, selSlice.R, selSlice.RI, selSlice.Angle, selSlice.Sweep, selSlice.Igr);
        }

        /// <summary>
        /// Draws one segment and records its hit area. If OnSliceRendering returns false, nothing
        /// is drawn, no hit area is added and OnSliceRendered is not raised. Animated charts may
        /// change the PieSlice geometry first, and both the drawn shape and the hit area use the
        /// transformed values.
        /// </summary>
        private void DrawSlice(IRenderEngine2 engine, int i, double cx, double cy, double r, double irad, double angle, double sweep, int igr = 0)
        {
            if (!this._chart.OnSliceRendering(engine, cx, cy, i, r, irad, angle, sweep))
            {
                return;
            }
            var slice = new PieSlice
            {
                PointIndex = i,
                CenterX = cx,
                CenterY = cy,
                Radius = r,
                InnerRadius = irad,
                Angle = angle,
                Sweep = sweep,
            };
            var animated = this._chart as IAnimatedPieChart;
            if (animated != null)
            {
                animated.Transform(slice);
            }
            IHitArea hit = null;

            // When reversed, Angle is the slice's end, so the segment is passed as starting at
            // Angle - Sweep.
            if (this._chart.Reversed)
            {
                // The donut branch tests the irad argument rather than the transformed
                // InnerRadius; a zero sweep draws nothing and adds no hit area.
                if (irad > 0)
                {
                    if (sweep != 0)
                    {
                        engine.DrawDonutSegment(slice.CenterX, slice.CenterY, slice.Radius, slice.InnerRadius, slice.Angle - slice.Sweep, slice.Sweep);
                        hit = new DonutSegment(new _Point(slice.CenterX, slice.CenterY), slice.Radius, slice.InnerRadius, slice.Angle - slice.Sweep, slice.Sweep);
                    }
                }
                else
                {
                    if (sweep != 0)
                    {
                        engine.DrawPieSegment(slice.CenterX, slice.CenterY, slice.Radius, slice.Angle - slice.Sweep, slice.Sweep);
                        hit = new PieSegment(new _Point(slice.CenterX, slice.CenterY), slice.Radius, slice.Angle - slice.Sweep, slice.Sweep);
                    }
                }
            }
            else
            {
                if (irad > 0)
                {
                    if (sweep != 0)
                    {
                        engine.DrawDonutSegment(slice.CenterX, slice.CenterY, slice.Radius, slice.InnerRadius, slice.Angle, slice.Sweep);
                        hit = new DonutSegment(new _Point(slice.CenterX, slice.CenterY), slice.Radius, slice.InnerRadius, slice.Angle, slice.Sweep);
                    }
                }
                else
                {
                    if (sweep != 0)
                    {
                        engine.DrawPieSegment(slice.CenterX, slice.CenterY, slice.Radius, slice.Angle, slice.Sweep);
                        hit = new PieSegment(new _Point(slice.CenterX, slice.CenterY), slice.Radius, slice.Angle, slice.Sweep);
                    }
                }
            }

            if (hit != null)
            {
                var multi = RenderUtils.AsMultiPie(this._chart);
                // Tag is the flat point index: in a multi-group chart, group igr is offset by the
                // length of group 0's values, so with 4 values per group, slice 1 of group 2 gets
                // 9.
                hit.Tag = multi != null && multi.NGroups > 1 ? i + igr * multi.GetValues(0).Length : i;
                this._areas.Add(hit);
            }

            this._chart.OnSliceRendered(engine, cx, cy, i, r, irad, angle, sweep);
        }

        /// <summary>
        /// Classifies a point by testing the header, footer, legend and plot area in that order,
        /// using rectangles from the last Render. In the plot area, a slice containing the point
        /// wins with Distance 0; otherwise the slice with the smallest non-NaN distance is reported
        /// with that distance.
        /// </summary>
        internal HitTestInfo HitTest(_Point pt)
        {
            HitTestInfo hit = new HitTestInfo(this._chart, pt, ChartElement.None);
            int index = -1;

            if (this._headerRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElement.Header;
            }
            else if (this._footerRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElement.Footer;
            }
            else if (this._legendRect.Contains(pt.X, pt.Y))
            {
                hit.ChartElement = ChartElement.Legend;
                index = this._chart.Legend.HitTest(pt.X, pt.Y);
                // The legend index is accepted only if it is below the number of hit areas.
                if (index >= 0 && index < this._areas.Count)
                {
                    hit.SetData(null, index);
                }
            }
            else if (this._plotRect.Contains(pt.X, pt.Y) || this._radius <= 1)
            {
                // A radius of at most 1 sends every point outside the header, footer and legend to
                // slice testing, even outside the plot rectangle.
                int count = this._areas.Count;
                double dist = double.NaN;
                IHitArea hitArea = null;

                for (int i = 0; i < count; i++)
                {
                    var pt2 = pt;
                    var area = this._areas[i];
                    if (area.Contains(pt2))
                    {
                        hit.SetData(null, (int)area.Tag);
                        hit.Distance = 0;
                        break;
                    }
                    double d = area.Distance(pt2);
                    // Areas that report NaN are ignored by the nearest-slice fallback.
                    if (!double.IsNaN(d))
                    {
                        if (double.IsNaN(dist) || d < dist)
                        {
                            dist = d;
                            hitArea = area;
                        }
                    }
                }

                // Skipped after a direct hit, which set Distance to 0.
                if (hit.Distance != 0 && hitArea != null)
                {
                    hit.SetData(null, (int)hitArea.Tag);
                    hit.Distance = dist;
                }

                hit.ChartElement = ChartElement.ChartArea;
            }
            return hit;
        }

        /// <summary>
        /// Makes the fill colour 70% opaque, unless the chart reports the CustomPalette metric as
        /// 1, in which case the colour is returned unchanged.
        /// </summary>
        protected object AddTransparency(object fill)
        {
            var metric = this._chart as IMetricProvider;
            if (metric != null && metric.GetMetric("CustomPalette") == 1)
            {
                return fill;
            }
            return RenderUtils.SetOpacity(fill, 0.7d);
        }

        /// <summary>
        /// Geometry of a slice whose drawing is deferred; SunburstRenderer also uses instances as
        /// dictionary keys.
        /// </summary>
        protected class Slice
        {
            public int I;
            public int Igr;
            public double CX;
            public double CY;
            public double R;
            public double RI;
            public double Angle;
            public double Sweep;
        }

        #endregion
    }

    /// <summary>
    /// Mutable slice geometry handed to IAnimatedPieChart.Transform; DrawSlice draws whatever
    /// values it holds afterwards.
    /// </summary>
    internal class PieSlice
    {
        public int PointIndex { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Radius { get; set; }
        public double InnerRadius { get; set; }
        public double Angle { get; set; }
        public double Sweep { get; set; }
    }
}
