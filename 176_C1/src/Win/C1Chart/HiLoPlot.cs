/*
 * Renders high-low, high-low-open-close and candlestick series for one chart group, either as
 * direct GDI+ strokes or as special-effect path objects. DrawData walks every series and point,
 * and reads each point as an array of x, high, low, open and close. Plain drawing maps data
 * coordinates to pixels through a matrix held by the nested GPath helper. The effects path
 * computes pixel coordinates itself, builds rectangles in SpCreateHLOC or SpCreateCandle, and
 * collects them so they can be drawn together after all series. Functions and trends are drawn
 * before and after the series, and the group's hiLoCache is replaced on every pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util;
using C1.Util.VisualEffects;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Draws the group's financial chart types; it relies on state from c1DataDraw such as m_group,
    /// m_plotarea, _chartarea, _inverted, m_spEnabled and _sp.
    /// </summary>
    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    internal class HiLoPlot : c1DataDraw
    {
        public HiLoPlot(ChartPlot plotarea, ChartGroup group)
            : base(plotarea, group)
        {
        }

        /// <summary>
        /// Open, close and full-width display settings shared by the whole group, read fresh on
        /// each access.
        /// </summary>
        private HiLoData _hloc
        {
            get
            {
                return m_group.HiLoData;
            }
        }

        /// <summary>
        /// True when the open tick (point index 3) is drawn for high-low-open-close series.
        /// </summary>
        private bool _showOpen
        {
            get
            {
                return _hloc.ShowOpen;
            }
        }

        /// <summary>
        /// True when the close tick (point index 4) is drawn for high-low-open-close series.
        /// </summary>
        private bool _showClose
        {
            get
            {
                return _hloc.ShowClose;
            }
        }

        /// <summary>
        /// When true, the open and close ticks span both sides of the vertical line instead of one
        /// side.
        /// </summary>
        private bool _fullWidth
        {
            get
            {
                return _hloc.FullWidth;
            }
        }


        /// <summary>
        /// Draws lines and rectangles given in data coordinates by first transforming them to
        /// device coordinates with the supplied matrix.
        /// </summary>
        private class GPath
        {
            private Graphics g;

            /// <summary>
            /// Data-to-device transform; DrawLine draws untransformed points when it is null.
            /// </summary>
            internal MatrixD matrix;

            public GPath(Graphics graphic, MatrixD mat)
            {
                g = graphic;
                matrix = mat;
            }

            /// <summary>
            /// Does nothing for a null pen; otherwise transforms both end points and narrows them
            /// to float for GDI+.
            /// </summary>
            public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
            {
                if (pen == null)
                    return;

                PointD[] pds = new PointD[] { new PointD(x1, y1), new PointD(x2, y2) };

                if (matrix != null)
                    matrix.TransformPoints(pds);

                g.DrawLine(
                    pen,
                    (float)pds[0].X, (float)pds[0].Y,
                    (float)pds[1].X, (float)pds[1].Y);
            }

            /// <summary>
            /// Transforms the rectangle, then fills and outlines it only when both its width and
            /// height are positive after the transform.
            /// </summary>
            public void DrawFilledRect(Pen pen, Brush brush, RectangleD rd)
            {
                RectangleF rf = matrix.TransformRectangleD(rd).ToRectangleF();
                if (rf.Width > 0 && rf.Height > 0)
                {
                    if (brush != null)
                        g.FillRectangle(brush, rf.X, rf.Y, rf.Width, rf.Height);
                    if (pen != null)
                        g.DrawRectangle(pen, rf.X, rf.Y, rf.Width, rf.Height);
                }
            }

            /// <summary>
            /// Releases the transform matrix; call once after all series are drawn.
            /// </summary>
            public void Dispose()
            {
                if (matrix != null)
                    matrix.Dispose();
            }
        }

        private bool _isHilo
        {
            get
            {
                return m_group.ChartType == Chart2DTypeEnum.HiLo;
            }
        }

        private bool _isHiloOpenClose
        {
            get
            {
                return m_group.ChartType == Chart2DTypeEnum.HiLoOpenClose;
            }
        }

        private bool _isCandle
        {
            get
            {
                return m_group.ChartType == Chart2DTypeEnum.Candle;
            }
        }

        /// <summary>
        /// True when the X axis runs backwards; used with _inverted to decide which side open and
        /// close ticks go.
        /// </summary>
        internal bool _reversedX
        {
            get
            {
                return _chartarea.AxisX.Reversed;
            }
        }


        /// <summary>
        /// Draws all series of the group into the plot area. Functions and trends are drawn in a
        /// before pass and an after pass with the plot rectangle as clip, and the series in between
        /// with a wider clip. The graphics state is saved at the start and restored at the end, so
        /// clip changes do not leak to the caller.
        /// </summary>
        public override void DrawData(Graphics g, Rectangle r)
        {
            // Clears the cache first so an invisible plot area leaves no stale cache from a
            // previous pass.
            m_group._plotCache = null;

            if (!m_plotarea.Visible)
                return;

            GraphicsState gs = g.Save();
            Rectangle rectClip = Rectangle.Empty;
            // The clip spans the full chart area along the X axis direction and the plot area
            // along the value direction, widened by one pixel on each side so strokes on the edge
            // are not cut off.
            if (_inverted)
            {
                rectClip = new Rectangle(
                    m_plotarea._left, _chartarea._top,
                    m_plotarea._width, _chartarea._height);
                rectClip.Inflate(1, 0);
            }
            else
            {
                rectClip = new Rectangle(
                    _chartarea._left, m_plotarea._top,
                    _chartarea._width, m_plotarea._height);
                rectClip.Inflate(0, 1);
            }

            ChartData cd = m_group.ChartData;
            ChartAxis ax = _chartarea.AxisX;
            // Groups with DrawingOrder 0 use the primary Y axis; any other group uses the
            // secondary Y axis.
            ChartAxis ay = (m_group.DrawingOrder == 0) ? _chartarea.AxisY : _chartarea.AxisY2;

            // A new cache is attached to the group before drawing so its scaling matches this
            // pass.
            hiLoCache ncache = new hiLoCache(m_plotarea, m_group);
            m_group._plotCache = ncache;

            bool xlog = ax.IsLogarithmic;
            bool ylog = ay.IsLogarithmic;
            int k = 0;

            double xscale = ax.Scaling;
            double yscale = ay.Scaling;
            double xlate = ax.Translation;
            double ylate = ay.Translation;
            double xmin = ax.Min;
            double xmax = ax.Max;

            ncache.setScaling(_inverted, xscale, yscale, xlate, ylate);
            g.SetClip(m_plotarea._rect);

            // First pass of functions, drawn under the series.
            cd.FunctionsList.Draw(g, false);

            if (cd.SeriesList.Count > 0)
            {
                // Trends are drawn under the series only when there is at least one series.
                cd.TrendsList.Draw(g, m_group, false);
                g.SetClip(rectClip);

                // One matrix built from the axis scaling and translation serves every point of
                // every series.
                GPath path = new GPath(g, getNewMatrixD(xscale, yscale, xlate, ylate));

                // Effects objects are gathered here and drawn in one batch after the loop; null
                // selects plain GDI+ drawing.
                SpObjectCollection sp_objects = m_spEnabled ? new SpObjectCollection() : null; ;

                foreach (ChartDataSeries cds in cd.SeriesList)
                {
                    // A handler of the series draw event that returns true takes over drawing, and
                    // the built-in drawing of that series is skipped.
                    if (cds.HasDraw && cds.OnDraw(new DrawSeriesEventArgs(cds, g)))
                        continue;

                    // Only series with data and a Normal or ExcludeHoles display mode are drawn;
                    // post-draw handlers still run for the others.
                    if (cds.PointData.Length > 0 &&
                        (cds.Display == SeriesDisplayEnum.Normal ||
                         cds.Display == SeriesDisplayEnum.ExcludeHoles))
                    {
                        Pen pen = null;
                        DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs(
                            m_groupIndex,
                            cd.SeriesList.IndexOf(cds),
                            m_plotrect);
                        // An event handler may supply a brush; it then replaces the line style
                        // pen, using the line thickness as pen width.
                        _chart.OnDrawDataSeries(cds, e);
                        if (e.Brush != null)
                            pen = new Pen(e.Brush,
                                (float)cds.LineStyle.Thickness);
                        else
                            pen = cds.LineStyle._createPen();

                        if (pen != null)
                        {
                            // Tick or body width in data units, derived from pixel sizes. For a
                            // candle with symbol size 10 and xscale 2 it is 10 / 2 = 5. Otherwise
                            // half the line thickness plus one is added: with size 10, thickness 1
                            // and xscale 2, (10 + 0.5 * 2) / 2 = 5.5.
                            double bar = 0;
                            if (_isCandle)
                                bar = cds.SymbolStyle.Size / xscale;
                            else
                                bar = (cds.SymbolStyle.Size + 0.5f * (cds.LineStyle.Thickness + 1)) / xscale;
                            // The sign flips when exactly one of inversion and axis reversal
                            // applies, so open ticks stay to the left of the line and close ticks
                            // to the right on screen.
                            if (!_inverted.Equals(_reversedX)) bar = -bar;

                            int number = cds.m_cpdata.Count;
                            for (int i = 0; i < number; i++)
                            {
                                // A point style replaces the pen for this point only; the series
                                // pen is kept in defPen and restored after the point.
                                Pen defPen = pen;
                                PointStyle ps = cd.PointStylesList.GetStyle(
                                    cd.SeriesList.IndexOf(cds), i);
                                if (ps != null) pen = ps.LineStyle._createPen();

                                // Point layout: index 0 is x, 1 high, 2 low, 3 open and 4 close.
                                double[] hld = (double[])cds.m_cpdata[i];
                                // On logarithmic axes, values of zero or less have no logarithm,
                                // so they are turned into holes and the point is then skipped or
                                // the tick left out.
                                if (xlog && hld[0] <= 0)
                                    hld[0] = cd.Hole;
                                if (ylog)
                                {
                                    for (k = 1; k < hld.Length; k++)
                                        if (hld[k] <= 0)
                                            hld[k] = cd.Hole;
                                }

                                // A point is drawn only when x, high and low are real values and x
                                // lies in the X axis range; open and close are checked later where
                                // they are used.
                                if (!cds.IsHole(hld[0]) &&
                                    !cds.IsHole(hld[1]) &&
                                    !cds.IsHole(hld[2]) &&
                                    hld[0] >= xmin && hld[0] <= xmax)
                                {
                                    // Log axes get values in log space here, because the matrix
                                    // scales linearly.
                                    if (xlog)
                                        hld[0] = ax.MathLogWithBase(hld[0]);

                                    if (ylog)
                                    {
                                        for (k = 1; k < hld.Length; k++)
                                        {
                                            if (!cds.IsHole(hld[k]))
                                                hld[k] = ay.MathLogWithBase(hld[k]);
                                        }
                                    }

                                    // Candles need both open and close; a hole in either drops the
                                    // whole candle, while high-low-open-close only drops the
                                    // single tick.
                                    if (_isCandle)
                                    {
                                        if (!(cds.IsHole(hld[3]) ||
                                              cds.IsHole(hld[4])))
                                        {
                                            if (sp_objects != null)
                                            {
                                                SpCreateCandle(
                                                    sp_objects,
                                                    pen,
                                                    cds,
                                                    ps,
                                                    hld,
                                                    xscale, yscale,
                                                    xlate, ylate);
                                            }
                                            else
                                            {
                                                // A candle falls when close is below open; this
                                                // picks the wick ends and the fill colour.
                                                bool fall = hld[4] < hld[3];

                                                double tmp = 0;
                                                // Swaps high and low so index 1 always holds the
                                                // larger value, even if the data has them reversed.
                                                if (hld[1] < hld[2])
                                                {
                                                    tmp = hld[1];
                                                    hld[1] = hld[2];
                                                    hld[2] = tmp;
                                                }

                                                // Wicks run from the body edges outward: for a
                                                // falling candle, high to open (top) and low to
                                                // close (bottom); for a rising one, high to close
                                                // and low to open.
                                                if (fall)
                                                {
                                                    path.DrawLine(
                                                        pen,
                                                        hld[0], hld[1], hld[0], hld[3]);
                                                    path.DrawLine(
                                                        pen,
                                                        hld[0], hld[2], hld[0], hld[4]);
                                                }
                                                else
                                                {
                                                    path.DrawLine(
                                                        pen,
                                                        hld[0], hld[1], hld[0], hld[4]);
                                                    path.DrawLine(
                                                        pen,
                                                        hld[0], hld[2], hld[0], hld[3]);
                                                }

                                                double left;
                                                if (fall)
                                                    left = hld[4];
                                                else
                                                    left = hld[3];
                                                // The body is centred on x, starts at the lower of
                                                // open and close, and is as tall as their
                                                // difference; bar may be negative, which moves the
                                                // left edge.
                                                RectangleD rd = new RectangleD(
                                                    hld[0] - (double)bar / 2,
                                                    left,
                                                    bar,
                                                    Math.Abs(hld[4] - hld[3]));

                                                Color col;
                                                // Candles whose direction matches FillFalling are
                                                // filled with the pen colour. Others are transparent
                                                // when FillTransparent is set, or else use the point
                                                // or series symbol colour.
                                                if (fall == _hloc.FillFalling)
                                                    col = pen.Color;
                                                else if (_hloc.FillTransparent)
                                                    col = Color.Transparent;
                                                else
                                                    col = (ps != null) ?
                                                        ps.SymbolStyle.Color :
                                                        cds.SymbolStyle.Color;

                                                // A body with equal open and close has no height, so
                                                // it is shown as a horizontal line.
                                                if (rd.Height == 0)
                                                {
                                                    path.DrawLine(
                                                        pen,
                                                        rd.Left, rd.Top,
                                                        rd.Right, rd.Top);
                                                }
                                                else
                                                {
                                                    // The event brush is used only for candles filled
                                                    // with the pen colour; in every other case a
                                                    // temporary brush is made and disposed right after
                                                    // the draw.
                                                    Brush brushTmp = null;

                                                    if (e.Brush != null
                                                        && fall == _hloc.FillFalling)
                                                        brushTmp = e.Brush;
                                                    else
                                                        brushTmp = new SolidBrush(col);
                                                    path.DrawFilledRect(
                                                        pen,
                                                        brushTmp,
                                                        rd);
                                                    if (e.Brush == null
                                                        || fall != _hloc.FillFalling)
                                                        brushTmp.Dispose();
                                                }
                                            }
                                        }
                                    }
                                    else if (sp_objects != null)
                                    {
                                        // The effects version builds a rectangle path for the line
                                        // and ticks instead of drawing strokes.
                                        SpCreateHLOC(
                                            sp_objects,
                                            pen,
                                            cds,
                                            hld,
                                            xscale, yscale,
                                            xlate, ylate);
                                    }
                                    else
                                    {
                                        // Vertical line from high to low, the only mark drawn for
                                        // plain high-low charts.
                                        path.DrawLine(
                                            pen,
                                            hld[0], hld[1],
                                            hld[0], hld[2]);

                                        // Open tick goes from x toward x - bar and close tick from
                                        // x toward x + bar. With FullWidth each spans from x + bar
                                        // to x - bar instead.
                                        if (_isHiloOpenClose)
                                        {
                                            double tmpOffset = 0;

                                            if (!cds.IsHole(hld[3]) && _showOpen)
                                            {
                                                if (_fullWidth) tmpOffset = bar;
                                                path.DrawLine(
                                                    pen,
                                                    hld[0] + tmpOffset, hld[3],
                                                    hld[0] - bar, hld[3]);
                                            }

                                            if (!cds.IsHole(hld[4]) && _showClose)
                                            {
                                                // tmpOffset is reset here so the close tick does not
                                                // inherit the open tick's offset.
                                                if (_fullWidth) tmpOffset = -bar;
                                                path.DrawLine(
                                                    pen,
                                                    hld[0] + tmpOffset, hld[4],
                                                    hld[0] + bar, hld[4]);
                                            }
                                        }
                                    }
                                }

                                // Only a pen made from a point style is disposed here; the series
                                // pen is restored for the next point.
                                if (ps != null)
                                {
                                    if (pen != null) pen.Dispose();
                                    pen = defPen;
                                }
                            }

                            if (pen != null)
                                pen.Dispose();
                        }

                        e.Dispose();
                    }

                    if (cds.HasPostDraw)
                        cds.OnPostDraw(new PostDrawSeriesEventArgs(cds, g));
                }
                // All effects objects of all series are drawn together and then released.
                if (sp_objects != null)
                {
                    _sp.DrawCollection(g, sp_objects);
                    sp_objects.Dispose();

                }
                path.Dispose();
            }
            else
            {
                // With no series the cache still needs scaling, so hit testing and coordinate
                // conversion use the current axes.
                ncache.setScaling(_inverted,
                    ax.Scaling, ay.Scaling,
                    ax.Translation, ay.Translation);
            }

            // Second pass of trends and functions, drawn over the series and clipped to the plot
            // area again.
            g.SetClip(m_plotarea._rect);

            cd.TrendsList.Draw(g, m_group, true);
            cd.FunctionsList.Draw(g, true);

            g.Restore(gs);
        }


        /// <summary>
        /// Builds one effects path for a high-low or high-low-open-close point, in pixel
        /// coordinates computed from scale and translation. The path is queued only when its bounds
        /// meet the plot rectangle; otherwise it is disposed.
        /// </summary>
        private void SpCreateHLOC(SpObjectCollection sp_objects, Pen pen, ChartDataSeries ser, double[] hld,
                          double xscale, double yscale, double xlate, double ylate)
        {
            float x = (float)(hld[0] * xscale + xlate);
            float y1 = (float)(hld[1] * yscale + ylate);
            float y2 = (float)(hld[2] * yscale + ylate);
            // The line becomes a rectangle as wide as the pen, centred on x.
            float width = _sp.ToAbsoluteValue(pen.Width);
            GraphicsPath gp = new GraphicsPath();
            RectangleF rect = new RectangleF(x - 0.5f * width, Math.Min(y1, y2), width, Math.Abs(y2 - y1));
            float edgeSize = _sp.ToAbsoluteValue(_sp.EdgeSize);
            // Shortens the bar by half the effect edge size at each end, but only when it is
            // taller than the edge size, so short bars do not vanish.
            if (rect.Height > edgeSize) rect.Inflate(0, -edgeSize * 0.5f);
            // For inverted charts the rectangle is transposed, swapping X with Y and width with
            // height.
            if (_inverted) rect = new RectangleF(rect.Y, rect.X, rect.Height, rect.Width);
            // Zero sizes are raised to one pixel so flat bars still show.
            if (rect.Height == 0) rect.Height = 1;
            if (rect.Width == 0) rect.Width = 1;
            gp.AddRectangle(rect);
            SpPath sp = new SpPath(pen.Color);

            if (_isHiloOpenClose)
            {
                // A negative X scale mirrors the X axis, so the open and close sides are swapped
                // to keep open on the left and close on the right on screen.
                bool inverseTransform = xscale < 0;
                sp.CreateOutline = true;
                // Tick length in pixels is the symbol size; FullWidth doubles the tick and centres
                // it on x.
                float openClose = _sp.ToAbsoluteValue((float)ser.SymbolStyle.Size);
                if (!ser.IsHole(hld[3]) && _showOpen)
                {
                    float y = (float)(hld[3] * yscale + ylate);
                    if (inverseTransform)
                        rect = new RectangleF(_fullWidth ? x - openClose : x, y - 0.5f * width, _fullWidth ? openClose * 2 : openClose, width);
                    else
                        rect = new RectangleF(x - openClose, y - 0.5f * width, _fullWidth ? openClose * 2 : openClose, width);
                    if (_inverted) rect = new RectangleF(rect.Y, rect.X, rect.Height, rect.Width);
                    gp.AddRectangle(rect);
                }
                if (!ser.IsHole(hld[4]) && _showClose)
                {
                    float y = (float)(hld[4] * yscale + ylate);
                    if (inverseTransform)
                        rect = new RectangleF(x - openClose, y - 0.5f * width, _fullWidth ? openClose * 2 : openClose, width);
                    else
                        rect = new RectangleF(_fullWidth ? x - openClose : x, y - 0.5f * width, _fullWidth ? openClose * 2 : openClose, width);
                    if (_inverted) rect = new RectangleF(rect.Y, rect.X, rect.Height, rect.Width);
                    gp.AddRectangle(rect);
                }

            }
            // Points whose whole shape lies outside the plot rectangle create no effects object.
            RectangleF crossRect = RectangleF.Intersect(gp.GetBounds(), m_plotrect);
            if (crossRect != RectangleF.Empty)
            {
                sp.Path = gp;
                sp.ClipRect = m_plotrect;
                sp_objects.Add(sp);
            }
            else
            {
                gp.Dispose();
            }
        }
        /// <summary>
        /// Effects version of a candle: the two wicks and the body go into one outline path in the
        /// pen colour. A second filled path is added only when the body colour differs from the pen
        /// colour and is not transparent. High and low are swapped in the caller's array so index 1
        /// holds the larger value, as in DrawData.
        /// </summary>
        private void SpCreateCandle(SpObjectCollection sp_objects, Pen pen, ChartDataSeries ser, PointStyle ps, double[] hld,
                          double xscale, double yscale, double xlate, double ylate)
        {
            bool fall = hld[4] < hld[3];
            double tmp = 0;
            if (hld[1] < hld[2])
            {
                tmp = hld[1];
                hld[1] = hld[2];
                hld[2] = tmp;
            }

            // Pixel positions: dy1 high, dy2 low, dy3 open, dy4 close.
            float x = (float)(hld[0] * xscale + xlate);
            float dy1 = (float)(hld[1] * yscale + ylate);
            float dy2 = (float)(hld[2] * yscale + ylate);
            float dy3 = (float)(hld[3] * yscale + ylate);
            float dy4 = (float)(hld[4] * yscale + ylate);
            GraphicsPath gp = new GraphicsPath();
            // Half the pen width, so each wick rectangle is one pen width wide, centred on x.
            float width = (_sp.ToAbsoluteValue(pen.Width * 0.5f));
            bool transponded = _inverted;
            // Wicks are passed with the inversion flag, so AddRectangle transposes them for
            // inverted charts.
            if (fall)
            {
                AddRectangle(gp, new RectangleF(x - width, Math.Min(dy1, dy3), width * 2, Math.Abs(dy3 - dy1)), transponded);
                AddRectangle(gp, new RectangleF(x - width, Math.Min(dy2, dy4), width * 2, Math.Abs(dy4 - dy2)), transponded);
            }
            else
            {
                AddRectangle(gp, new RectangleF(x - width, Math.Min(dy1, dy4), width * 2, Math.Abs(dy4 - dy1)), transponded);
                AddRectangle(gp, new RectangleF(x - width, Math.Min(dy2, dy3), width * 2, Math.Abs(dy3 - dy2)), transponded);

            }

            Color col;
            if (fall == _hloc.FillFalling)
                col = pen.Color;
            else if (_hloc.FillTransparent)
                col = Color.Transparent;
            else
                col = (ps != null) ?
                    ps.SymbolStyle.Color :
                    ser.SymbolStyle.Color;

            // Body half-width is half the symbol size in pixels.
            float candleWidth = _sp.ToAbsoluteValue((float)ser.SymbolStyle.Size) * 0.5f;
            RectangleF candleRect = new RectangleF(x - candleWidth, Math.Min(dy3, dy4), candleWidth * 2, Math.Abs(dy3 - dy4));
            // The body is transposed here, so it is added below without the inversion flag to
            // avoid swapping it twice.
            if (_inverted) candleRect = new RectangleF(candleRect.Y, candleRect.X, candleRect.Height, candleRect.Width);
            // For a transparent body an inner rectangle inset by 1.5 half pen widths is added to
            // the same path; under the GraphicsPath default alternate fill mode it leaves only a
            // frame. The inner rectangle is left out when the inset uses up the whole body.
            if (col == Color.Transparent)
            {
                AddRectangle(gp, candleRect);
                candleRect.Inflate(-1.5f * width, -1.5f * width);
                if (candleRect.Width > 0 && candleRect.Height >0)
                    gp.AddRectangle(candleRect);
            }
            else
            {
                AddRectangle(gp, candleRect);
            }
            SpPath sp = new SpPath(pen.Color, gp);
            // The outline path is queued only if it meets the plot rectangle; otherwise it is
            // disposed.
            RectangleF crossRect = RectangleF.Intersect(gp.GetBounds(), m_plotrect);
            if (crossRect != RectangleF.Empty)
            {
                sp.ClipRect = m_plotrect;
                sp_objects.Add(sp);
            }
            else
            {
                sp.Dispose();
            }
            // fill the candle shape
            if (col != pen.Color && col != Color.Transparent)
            {
                // The fill sits inside the outline, inset by 1.5 half pen widths so it does not
                // cover the frame.
                candleRect.Inflate(-1.5f * width, -1.5f * width);
                crossRect = RectangleF.Intersect(candleRect, m_plotrect);
                if (crossRect != RectangleF.Empty)
                {
                    gp = new GraphicsPath();
                    AddRectangle(gp, candleRect);
                    SpPath sp_fill = new SpPath(col, gp);
                    sp_fill.ClipRect = m_plotrect;
                    sp_objects.Add(sp_fill);
                }
            }
        }

        /// <summary>
        /// Adds a rectangle without transposing it.
        /// </summary>
        private void AddRectangle(GraphicsPath path, RectangleF rf)
        {
            AddRectangle(path, rf, false);
        }

        /// <summary>
        /// Adds a rectangle to the path after an optional X/Y transpose, so a zero-width or
        /// zero-height shape stays visible.
        /// </summary>
        private void AddRectangle(GraphicsPath path, RectangleF rf, bool inverted)
        {
            if (inverted) rf = new RectangleF(rf.Y, rf.X, rf.Height, rf.Width);
            // A width or height of zero or less becomes one pixel and is shifted back by half a
            // pixel, so the line is centred on the edge. A width of 0 at X 10 gives X 9.5 and
            // width 1.
            if (rf.Width <= 0)
            {
                rf.X -= 0.5f;
                rf.Width = 1;
            }
            if (rf.Height <= 0)
            {
                rf.Y -= 0.5f;
                rf.Height = 1;
            }
            path.AddRectangle(rf);
        }
    }
}
