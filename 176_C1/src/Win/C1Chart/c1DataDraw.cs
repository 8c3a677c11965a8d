/*
 * Draws the parts of a chart group that are shared by its plot types, and is meant to be used as a
 * disposable object around one group's drawing. The constructor binds the object to a plot area
 * and a group. For drawing order 0 or 1 it can also swap the smart painter engine to that group's
 * preset, and Dispose puts the saved settings back. The class paints cartesian and circular alarm
 * zones, clipped to the plot area. It builds 3D ribbons, side faces and baseline polygons for line
 * and area series, reading pixel limits that calculatePixelLimits must set first. Smaller helpers
 * map series extents to pixels, clip polylines, apply log scaling and draw long polylines in
 * chunks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Collections;
using C1.Win.C1ChartBase;
using C1.Util.VisualEffects;

namespace C1.Win.C1Chart
{
    /// <summary>
	/// Summary description for DataDraw.
	/// </summary>
	
	//=====================================================================
	#region ** c1DataDraw

    internal class c1DataDraw : IDisposable
    {
        /// <summary>
        /// Snapshot of the smart painter engine's parameters, taken before a group preset is
        /// loaded. A non-null value means Dispose still owes a restore.
        /// </summary>
        float[] savedSmartPainterSettings;
        /// <summary>
        /// Copied from the engine once, after any group preset has been loaded. When true,
        /// drawLines3D drops its brush and pen so that it only records polygons.
        /// </summary>
        protected bool m_spEnabled;
        /// <summary>
        /// Assigned only when the engine was enabled at construction; otherwise it stays null, and
        /// AddSymbol cannot be used.
        /// </summary>
        protected SmartPainterEngine _sp;
        internal ChartPlot m_plotarea;
        internal ChartGroup m_group;
        /// <summary>
        /// Position of the group in the drawing order. It picks the Group0 or Group1 preset, and
        /// DrawAlarmZones paints only zones whose GroupIndex equals it.
        /// </summary>
        internal int m_groupIndex;

        /// <summary>
        /// Puts back the engine parameters that the constructor replaced, if it replaced any.
        /// Nothing happens when no preset was applied.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (savedSmartPainterSettings != null)
            {
                // The field is cleared before the reload, so a second Dispose call does not load
                // the same snapshot again.
                float[] tmp = savedSmartPainterSettings;
                savedSmartPainterSettings = null;
                _chart.SmartPainterEngine.LoadFromArray(tmp);
            }
        }

        #region ** painting variables

        /// <summary>
        /// Float copy of the plot area's location and size, taken once in the constructor.
        /// </summary>
        internal RectangleF m_plotrect = RectangleF.Empty;
        /// <summary>
        /// Pixel bounds of the visible data range, set by calculatePixelLimits. The segment
        /// clipping in adjustPolyX, adjustPolyY, createBasePoly, drawFPoly and drawLines3D all
        /// measure against these four values.
        /// </summary>
        protected float pxmin, pxmax, pymin, pymax;

        /// <summary>
        /// xrev is true when the axis minimum maps to a larger pixel X than the maximum. yrev is
        /// true when the minimum maps to a smaller pixel Y, which means data values grow downward
        /// on screen. Both start as true until calculatePixelLimits runs.
        /// </summary>
        protected bool xrev = true, yrev = true;
        /// <summary>
        /// Baseline point in pixels. createBasePoly and drawFPoly read bp.Y in normal charts and
        /// bp.X in inverted ones; nothing in this class assigns it.
        /// </summary>
        protected PointF bp = PointF.Empty;
        /// <summary>
        /// When set, drawLines3D builds a baseline polygon under each segment and relaxes the rules
        /// for dropping area side faces. Nothing in this class assigns it.
        /// </summary>
        protected bool middlebaseline;
        /// <summary>
        /// Set at the start of drawLines3D for area plots and cleared by drawFPoly, so the
        /// connector line to the baseline is drawn once per drawLines3D call.
        /// </summary>
        protected bool fpoly;
        /// <summary>
        /// Copy of the last ribbon or side face drawn for an area plot. drawLines3D resets it to
        /// null on entry.
        /// </summary>
        protected PointF[] lpoly;
        #endregion

        #region ** constructing object
        /// <summary>
        /// Stores the plot area and group and copies the plot rectangle. For drawing order 0 or 1
        /// it looks up the "Group0" or "Group1" preset, and when that preset is enabled it saves
        /// the engine's current parameters and loads the preset's parameters instead. Groups at any
        /// other drawing order use the engine as it stands.
        /// </summary>
        internal c1DataDraw(ChartPlot plotarea, ChartGroup group)
        {
            m_plotarea = plotarea;
            m_group = group;
            // The drawing order comes from the chart's group collection, not from the group
            // itself, and it selects both the preset and the alarm zones.
            m_groupIndex = _chart.ChartGroups.ChartGroupsCollection._getDrawingOrder(m_group);

            m_plotrect = new RectangleF(m_plotarea.Location.X, m_plotarea.Location.Y, m_plotarea.Size.Width, m_plotarea.Size.Height);
            Preset p = null;
            if (m_groupIndex == 0)
            {
                p = _chart.SmartPainterEngine.GetPreset("Group0");
                if (p.Enabled)
                {
                    savedSmartPainterSettings = _chart.SmartPainterEngine.SaveToArray();
                    _chart.SmartPainterEngine.LoadFromArray(p.Params);
                }
            }
            else if (m_groupIndex == 1)
            {
                p = _chart.SmartPainterEngine.GetPreset("Group1");
                if (p.Enabled)
                {
                    savedSmartPainterSettings = _chart.SmartPainterEngine.SaveToArray();
                    _chart.SmartPainterEngine.LoadFromArray(p.Params);
                }
            }

            // This is read after any preset has been loaded, so it reflects the engine state in
            // effect for this group.
            m_spEnabled = _chart.SmartPainterEngine.Enabled;
            if (m_spEnabled)
                _sp = _chart.SmartPainterEngine;
        }
        #endregion

        #region ** utils

        internal ChartArea _chartarea { get { return m_plotarea._chartarea; } }
 
        internal C1Chart _chart { get { return m_plotarea._chart; } }

        internal bool _outline { get { return m_group.m_outline;}}
        /// <summary>
        /// Uses the group's outline colour, or the plot area's foreground colour when the group's
        /// colour is empty.
        /// </summary>
        internal Color _outlineColor
        {
            get
            {
                Color ccl = m_group.m_outlineColor;
                if (ccl.IsEmpty)
                    ccl = m_plotarea.Style.ForeColor;
                return ccl;
            }
        }

        /// <summary>
        /// Picks one representative colour for a brush: the solid colour, the hatch background, the
        /// first of the linear gradient colours, or the path gradient's centre colour. Any other
        /// brush type leaves Color.Empty after Debugger.Break.
        /// </summary>
        internal Color getBrushColor(Brush b)
        {
            Color cc = Color.Empty;

            if (b is SolidBrush)
                cc = ((SolidBrush)b).Color;
            else if (b is HatchBrush)
                cc = ((HatchBrush)b).BackgroundColor;
            else if (b is LinearGradientBrush)
                cc = ((LinearGradientBrush)b).LinearColors[0];
            else if (b is PathGradientBrush)
                cc = ((PathGradientBrush)b).CenterColor;
            else
                Debugger.Break();

            return cc;
        }

        /// <summary>
        /// Shortcut for setOutlinePenDefault that uses the group's effective outline colour as the
        /// default.
        /// </summary>
        internal void setOutlinePen(ref Pen outlpen, FillStyle fs)
        {
            setOutlinePenDefault(ref outlpen, fs, _outlineColor);
        }

        /// <summary>
        /// Reuses the pen passed by reference and only replaces it when the wanted colour or width
        /// differs, disposing the old pen first. The fill style's outline colour and thickness
        /// override the defaults when they are set. An empty final colour leaves the pen untouched,
        /// which can mean it stays null. For example, with thickness 3 and Black the result is new
        /// Pen(Black, 3). A thickness of 1 or less uses the one-argument constructor, which gives
        /// width 1.
        /// </summary>
        internal static void setOutlinePenDefault(ref Pen outlpen, FillStyle fs, Color defcolor)
        {
            Color ccl = defcolor;
            int thickness = 1;
            // In some cases (eg, VLalabel bars) fs is null
            if (fs != null)
            {
                if (!fs.OutlineColor.IsEmpty)
                    ccl = fs.OutlineColor;
                if (fs.OutlineThickness != thickness)
                    thickness = fs.OutlineThickness;
            }
            // With no usable colour, no pen is created or replaced.
            if (!ccl.IsEmpty)
            {
                if (outlpen == null || ccl != outlpen.Color || outlpen.Width != thickness)
                {
                    if (outlpen != null)
                        outlpen.Dispose();
                    if (thickness > 1)
                        outlpen = new Pen(ccl, (float)thickness);
                    else
                        outlpen = new Pen(ccl);
                }
            }
        }

        /// <summary>
        /// True when the chart area swaps the axes, so data X runs along pixel Y and data Y runs
        /// along pixel X.
        /// </summary>
        internal bool _inverted
        {
            get { return _chartarea.Inverted; }
        }
 
        #endregion
 
        #region ** main public methods
        /// <summary>
        /// Empty in this class. Plot-specific drawing is expected in overrides.
        /// </summary>
        public virtual void DrawData(Graphics g, Rectangle r)
        {
        }
        #endregion

        #region ** drawing
        #region ** alarmzones

        /// <summary>
        /// Integer helpers that delegate to baseChartUtils, so rounding and division match the rest
        /// of the chart code.
        /// </summary>
        internal int intDiv(int num, int dvr)
        {
            return baseChartUtils.IntDiv(num, dvr);
        }

        internal int half(int num)
        {
            return baseChartUtils.Half(num);
        }

        internal int asInt(float fval)
        {
            return baseChartUtils.AsInt(fval);
        }

        internal int asInt(double fval)
        {
            return baseChartUtils.AsInt(fval);
        }

        /// <summary>
        /// Widens an integer rectangle to float without changing its values.
        /// </summary>
        internal RectangleF asRectF(Rectangle r)
        {
            return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
        }

        internal PointF asPointF(Point p)
        {
            return new PointF((float)p.X, (float)p.Y);
        }

        //////////
        // Get transformation matrix mapping logical to graphical coordinates
        internal System.Drawing.Drawing2D.Matrix getNewMatrix(double axScaling, double ayScaling, double axTranslation, double ayTranslation, bool isInverted)
        {
            // Builds the data-to-pixel matrix. With no inversion, pixel x = axScaling * x +
            // axTranslation and pixel y = ayScaling * y + ayTranslation. With inversion the roles
            // swap: pixel x = ayScaling * y + ayTranslation and pixel y = axScaling * x +
            // axTranslation. Example with sx 2, tx 10, sy -3, ty 400: the point (5, 100) maps to
            // (20, 100) normally, and to (100, 20) when inverted.
            System.Drawing.Drawing2D.Matrix mat = null;
            if (isInverted)
                mat = new System.Drawing.Drawing2D.Matrix(0, (float)axScaling, (float)ayScaling, 0, (float)ayTranslation, (float)axTranslation);
            else
                mat = new System.Drawing.Drawing2D.Matrix((float)axScaling, 0, 0, (float)ayScaling, (float)axTranslation, (float)ayTranslation);
            return mat;
        }
        /// <summary>
        /// Same as the five-argument form, using the chart area's current inversion.
        /// </summary>
        internal System.Drawing.Drawing2D.Matrix getNewMatrix(double axScaling, double ayScaling, double axTranslation, double ayTranslation)
        {
            return getNewMatrix(axScaling, ayScaling, axTranslation, ayTranslation, _inverted);
        }
        // Get transformation matrix mapping logical to graphical coordinates
        internal MatrixD getNewMatrixD(double axScaling, double ayScaling, double axTranslation, double ayTranslation, bool isInverted)
        {
            // Double-precision version of getNewMatrix with the same element layout and the same
            // axis swap when isInverted is true.
            MatrixD mat = null;
            if (isInverted)
                mat = new MatrixD(0, axScaling, ayScaling, 0, ayTranslation, axTranslation);
            else
                mat = new MatrixD(axScaling, 0, 0, ayScaling, axTranslation, ayTranslation);
            return mat;
        }

        /// <summary>
        /// For a 2D group drawn in a 3D view at any drawing order other than 0, this adds the
        /// view's depth offset to the translations, so that group is drawn shifted by the 3D delta.
        /// </summary>
        internal MatrixD getNewMatrixD(double axScaling, double ayScaling, double axTranslation, double ayTranslation)
        {
			if ((!m_group.Is3DPlot) && m_plotarea.m_view3d.Is3D && (_chart.ChartGroups.ChartGroupsCollection._getDrawingOrder(m_group)) != 0)
            {
                float dx = m_plotarea.m_view3d.DeltaX;
			    float dy = m_plotarea.m_view3d.DeltaY;
			    // The translations are given per data axis, and inversion sends data X to pixel Y.
			    // Swapping the deltas keeps DeltaX on the pixel X axis and DeltaY on the pixel Y
			    // axis.
			    if (_inverted)
			    {
				    dx = dy;
				    dy = m_plotarea.m_view3d.DeltaX;
			    }
			    return getNewMatrixD(axScaling, ayScaling, axTranslation + dx, ayTranslation + dy, _inverted);
            }
            return getNewMatrixD(axScaling, ayScaling, axTranslation, ayTranslation, _inverted);
		}

        public virtual void DrawAlarmZones(Graphics g, Rectangle r)
        {
            // Paints cartesian alarm zones for this group. Each zone's data extents are
            // normalised, cut to the axis range, log-scaled if needed and mapped to pixels.
            // Rectangles and ellipses are then widened to their minimum pixel size before filling
            // and outlining. The pixel geometry that was drawn is stored back on the zone with
            // setZoneCache. The clip is narrowed to the plot rectangle and put back at the end.
            ChartAxis xaxis = _chartarea.AxisX;
            // Polar and radar axes are handled by DrawCircularAlarmZones instead.
            if (!xaxis._isCartesian)
                return;
            AlarmZonesCollection azs = m_plotarea.AlarmZones;
            int count = azs.Count;
            if (count <= 0)
                return;

            ChartAxis yaxis;
            // The group at drawing order 0 uses the primary Y axis, and every other group uses Y2.
            if (m_group.DrawingOrder == 0)
                yaxis = _chartarea.AxisY;
            else
                yaxis = _chartarea.AxisY2;

            MatrixD mat = getNewMatrixD(xaxis.Scaling, yaxis.Scaling,
                xaxis.Translation, yaxis.Translation);

            Region oldClip = g.Clip;
            Rectangle br = _chartarea.adjustedRect(m_plotarea._rect);
            // Growing the clip by 2 pixels on each side keeps outlines that lie on the plot edge
            // from being cut.
            br.Inflate(2, 2);
            g.SetClip(br);

            // Walking backwards paints index 0 last, so lower-index zones end up on top.
            for (int i = count - 1; i >= 0; i--)
            {
                AlarmZone az = azs[i];
                bool thinWidth = false;
                bool thinHeight = false;

                // The cache is cleared before the visibility and group tests, so a zone that is
                // skipped does not keep geometry from an earlier paint.
                az.setZoneCache(null);

                if (!(az.Visible && az.GroupIndex == m_groupIndex))
                    continue;
                Brush b = az._getBrush();
                Pen c = az._getPen();

                // Both a brush and a pen are needed to draw. Whichever exist are disposed at the
                // end of the iteration either way.
                if (b != null && c != null)
                {
                    double tmp = 0;
                    // extents: set default values
                    RectangleD ext = az._extents;
                    // In the extents, X/Y and Width/Height hold start and end values, not sizes.
                    // If both are zero the zone spans the whole axis. If they are reversed they
                    // are swapped, and then Width becomes end minus start. Example: X 8 and Width
                    // 3 become X 3 and Width 8, and then Width 5.
                    if (ext.Left == 0 && ext.Width == 0)
                    {
                        ext.X = xaxis.Min;
                        ext.Width = xaxis.Max;
                    }
                    else if (ext.Left > ext.Width)
                    {
                        tmp = ext.Width;
                        ext.Width = ext.X;
                        ext.X = tmp;
                    }
                    ext.Width -= ext.X;
                    if (ext.Top == 0 && ext.Height == 0)
                    {
                        ext.Y = yaxis.Min;
                        ext.Height = yaxis.Max;
                    }
                    else if (ext.Top > ext.Height)
                    {
                        tmp = ext.Height;
                        ext.Height = ext.Y;
                        ext.Y = tmp;
                    }
                    ext.Height = ext.Height - ext.Y;

                    // adjust cuts the rectangle to the axis minimum and maximum, and returns an
                    // empty rectangle when the zone lies wholly outside on some side.
                    ext = adjust(ext, xaxis, yaxis);
                    // At this point the flags only mean the span is not zero. They are narrowed
                    // later to spans of at most one pixel.
                    thinWidth = (ext.Width != 0);
                    thinHeight = (ext.Height != 0);
                    if (!ext.IsEmpty)
                    {
                        // Logs are taken of both edges separately and then subtracted, because a
                        // log scale is not linear. Example with base 10: X 10 and Width 90 give a
                        // right edge of log 100 = 2 and a left edge of 1, so the width becomes 1.
                        if (xaxis.IsLogarithmic)
                        {
                            ext.Width = xaxis.MathLogWithBase(ext.Right);
                            ext.X = xaxis.MathLogWithBase(ext.X);
                            ext.Width -= ext.X;
                        }
                        if (yaxis.IsLogarithmic)
                        {
                            ext.Height = yaxis.MathLogWithBase(ext.Bottom);
                            ext.Y = yaxis.MathLogWithBase(ext.Y);
                            ext.Height -= ext.Y;
                        }

                        // transform to pixels
                        ext = mat.TransformRectangleD(ext);

                        // Translate 3D LLC
                        if (m_plotarea.Is3DPlot)
                        {
                            // For 3D plots the pixel rectangle is shifted by the whole-pixel view
                            // depth so the zone sits on the back wall.
                            View3D v3d = m_plotarea.m_view3d;
                            int i3x = asInt(v3d.DeltaX);
                            int i3y = asInt(v3d.DeltaY);
                            ext.X += i3x;
                            ext.Y += i3y;
                        }

                        bool mWidth = false;
                        bool mHeight = false;

                        // Only rectangles and ellipses get a minimum size. A polygon keeps its
                        // data shape.
                        if (az.Shape != AlarmZoneShapeEnum.Polygon)
                        {
                            // Widening keeps the zone's centre. Example: X 100, Width 2, MinWidth
                            // 6 gives a centre of 101, which rounds from 101.5 to 102, so X
                            // becomes 99 and the width 6.
                            if (az.MinWidth > ext.Width)
                            {
                                ext.X = ext.X + 0.5 * ext.Width;
                                ext.Width = az.MinWidth;
                                ext.X = Math.Round(ext.X + 0.5);
                                ext.X -= az.MinWidth / 2;
                                thinWidth = mWidth = true;
                            }
                            if (az.MinHeight > ext.Height)
                            {
                                ext.Y = ext.Y + 0.5 * ext.Height;
                                ext.Height = az.MinHeight;
                                ext.Y = Math.Round(ext.Y + 0.5);
                                ext.Y -= az.MinHeight / 2;
                                thinHeight = mHeight = true;
                            }
                            // Zones that are thin but were not widened are snapped to a whole
                            // pixel so their one-pixel outline stays sharp.
                            if (thinWidth && !mWidth)
                                ext.X = Math.Round(ext.X);
                            if (thinHeight && !mHeight)
                                ext.Y = Math.Round(ext.Y);

                            // After this step, a thin flag means the zone is at most one pixel
                            // across in that direction and is outlined instead of filled.
                            thinWidth = thinWidth && ext.Width <= 1;
                            thinHeight = thinHeight && ext.Height <= 1;
                        }
                        switch (az.Shape)
                        {
                            // The polygon vertices come from the group's data and are log-scaled
                            // when either axis is logarithmic. They are mapped to pixels and cut
                            // to the zone's pixel rectangle. The clipped outline is cached even
                            // when it has too few points to draw.
                            case AlarmZoneShapeEnum.Polygon:
                                PointD[] pts = az.getPolygonData(m_group.ChartData);
                                if (pts == null)
                                    break;
                                if (xaxis.IsLogarithmic || yaxis.IsLogarithmic)
                                {
                                    pts = LogTransform(pts, m_group.ChartData.Hole, xaxis, yaxis);
                                }
                                PointF[] lines = mat.TransformDPointsToFPoints(pts);
                                lines = PolygonClipping.sClipPolygonByRect(lines, ext.ToRectangleF());
                                az.setZoneCache(lines);
                                // A polygon needs at least three vertices to fill.
                                if (lines == null || lines.Length <= 2)
                                    break;
                                g.FillPolygon(b, lines);
                                g.DrawPolygon(c, lines);
                                break;
                            // Any other shape value is drawn as a rectangle.
                            default:
                            case AlarmZoneShapeEnum.Rectangle:
                                RectangleF rtt = ext.ToRectangleF();
                                // A thin rectangle is outlined only, pulled in by half a pixel but
                                // kept at least half a pixel wide, so the pen's stroke stays
                                // inside the zone.
                                if (thinHeight | thinWidth)
                                {
                                    rtt.Width -= .5f;
                                    rtt.Height -= .5f;
                                    if (thinWidth && rtt.Width < .5f)
                                        rtt.Width = .5f;
                                    if (thinHeight && rtt.Height < .5f)
                                        rtt.Height = .5f;
                                    g.DrawRectangle(c, rtt.X, rtt.Y, rtt.Width, rtt.Height);
                                }
                                else
                                {
                                    // A widened side is pulled in by half a pixel so the filled
                                    // and outlined rectangle does not go past the minimum size.
                                    if (mWidth)
                                    {
                                        rtt.Width -= 0.5f;
                                        if (rtt.Width < .5f)
                                            rtt.Width = .5f;
                                    }
                                    if (mHeight)
                                    {
                                        rtt.Height -= .5f;
                                        if (rtt.Height < .5f)
                                            rtt.Height = .5f;
                                    }
                                    g.FillRectangle(b, rtt.X, rtt.Y, rtt.Width, rtt.Height);
                                    g.DrawRectangle(c, rtt.X, rtt.Y, rtt.Width, rtt.Height);
                                }
                                // The cache holds the adjusted rectangle that was actually drawn.
                                az.setZoneCache(rtt);
                                break;
                            // A thin ellipse is drawn as a rectangle outline, because an ellipse
                            // at one pixel or less would hardly show.
                            case AlarmZoneShapeEnum.Ellipse:
                                RectangleF re = ext.ToRectangleF();
                                if (thinHeight | thinWidth)
                                {
                                    re.Width -= .5f;
                                    re.Height -= .5f;
                                    if (thinWidth && re.Width < .5f)
                                        re.Width = .5f;
                                    if (thinHeight && re.Height < .5f)
                                        re.Height = .5f;
                                    g.DrawRectangle(c, re.X, re.Y, re.Width, re.Height);
                                }
                                else
                                {
                                    g.FillEllipse(b, re.X, re.Y, re.Width, re.Height);
                                    g.DrawEllipse(c, re.X, re.Y, re.Width, re.Height);
                                }
                                az.setZoneCache(re);
                                break;
                        }
                    }
                }
                if (b != null)
                    b.Dispose();
                if (c != null)
                    c.Dispose();
            }

            if (mat != null)
                mat.Dispose();
            g.SetClip(oldClip, CombineMode.Replace);
        }

        public virtual void DrawCircularAlarmZones(Graphics g, Rectangle r)
        {
            // Paints alarm zones on polar and radar charts as ring sectors between two radii and
            // two angles. The clip is narrowed to the circular plot ellipse. Unlike the cartesian
            // version, every visible zone is painted here, whatever its GroupIndex, and no zone
            // cache is written. Radar charts with flat grid lines get polygonal rings made of
            // straight chords instead of arcs.
            ChartAxis xaxis = _chartarea.AxisX;
            if (!(xaxis._isRadar || xaxis._isPolar))
                return;
            AlarmZonesCollection azs = m_plotarea.AlarmZones;
            int count = azs.Count;
            if (count <= 0)
                return;

            ChartAxis yaxis = _chartarea.AxisY;
            double ymin = yaxis.Min;
            double ymax = yaxis.Max;

            double xmin, xmax;
            double flatDelta = 0;
            double flatmax = 0;
            bool flatGrid = false;
            double xc = xaxis._circularCenter.X;
            double yc = xaxis._circularCenter.Y;

            int flatCount = 0;
            // Polar charts take the angle range from the X axis. Radar charts always span a full
            // turn, 360 in degrees or 6.28318530717959 in radians.
            if (xaxis._isPolar)
            {
                xmin = xaxis.Min;
                xmax = xaxis.Max;
            }
            else
            {
                xmin = 0;
                xmax = xaxis._circularDegrees ? (double)360 : (double)6.28318530717959;
                flatGrid = m_group.Radar.FlatGridLines;
                // With flat grid lines, each major tick becomes one chord, and flatDelta is the
                // angle each chord covers, in radians.
                if (flatGrid)
                {
                    flatCount = xaxis.getMajorTickValues().Length;
                    if (flatCount > 0)
                        flatDelta = (double)6.28318530717959 / flatCount;
                }
            }

            int direction;
            // GDI+ sweep angles run clockwise on screen, so -1 turns them counter-clockwise for an
            // axis that is not reversed. The same sign flips the sine term, because pixel Y grows
            // downward.
            if (xaxis.Reversed)
                direction = 1;
            else
                direction = -1;

            bool yrev = yaxis.Reversed;
            double yscaling = yaxis.Scaling;

            Region oldClip = g.Clip;
            // The path is needed only to build the circular clip, so it is disposed right after
            // SetClip.
            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(xaxis._circularRect);
            g.SetClip(gp);
            gp.Dispose();
            gp = null;
            for (int i = count - 1; i >= 0; i--)
            {
                AlarmZone az = azs[i];
                if (!az.Visible)
                    continue;
                Brush b = az._getBrush();
                Pen c = az._getPen();
                if (b != null && c != null)
                {
                    // extents: set default values
                    RectangleD ext = az._extents;
                    double tmp = 0;
                    // Normalised as in DrawAlarmZones, except that Height keeps its end value
                    // here. It is used below as the outer radial value.
                    if (ext.Left == 0 && ext.Width == 0)
                    {
                        ext.X = xmin;
                        ext.Width = xmax;
                    }
                    else if (ext.Left > ext.Width)
                    {
                        tmp = ext.Width;
                        ext.Width = ext.X;
                        ext.X = tmp;
                    }
                    ext.Width -= ext.X;
                    if (ext.Top == 0 && ext.Height == 0)
                    {
                        ext.Y = ymin;
                        ext.Height = ymax;
                    }
                    else if (ext.Top > ext.Height)
                    {
                        tmp = ext.Height;
                        ext.Height = ext.Y;
                        ext.Y = tmp;
                    }

                    // The start angle adds the axis's circular start. Radar charts also add a
                    // quarter of _circularMax. Radian axes convert the start and sweep to degrees,
                    // because AddArc takes degrees.
                    double xstart = ext.X + xaxis._circularStart + (xaxis._isRadar ? xaxis._circularMax / 4 : 0);
                    double xrange = ext.Width;
                    if (!xaxis._circularDegrees)
                    {
                        xstart = xaxis._circular._toDegrees(xstart);
                        xrange = xaxis._circular._toDegrees(xrange);
                    }
                    
                    // When Y is reversed, the outer radius comes from the zone's start and the
                    // inner one from its end, both measured from ymax, and the outer radius stops
                    // at ymin. Otherwise both are measured from ymin. Example: ymin 0, ymax 50,
                    // scaling 2, Y 10, Height 30 gives radius1 60 and radius2 20, or radius1 80
                    // and radius2 40 when reversed.
                    double radius1 = 0, radius2 = 0;
                    if (yrev)
                    {
                        radius2 = (ymax - ext.Height) * yscaling;
                        radius1 = yscaling;
                        if (ext.Y < ymin)
                            radius1 *= (ymax - ymin);
                        else
                            radius1 *= (ymax - ext.Y);
                    }
                    else
                    {
                        radius1 = (ext.Height - yaxis.Min) * yscaling;
                        radius2 = 0;
                        if (ext.Y >= ymin)
                            radius2 = (ext.Y - ymin) * yscaling;
                    }
                    // A zone whose outer radius is zero or less draws nothing.
                    if (radius1 > 0)
                    {
                        // special code for flat grid
                        gp = new GraphicsPath();

                        gp.StartFigure();
                        double xt, yt;
                        double alpha = 0;
                        if (flatGrid)
                        {
                            double px;
                            double bt = radius1;

                            alpha = xaxis._circular._radiansFromDegrees(xstart);
                            for (int t = 0; t < flatCount; t++)
                            {
                                px = bt * Math.Cos(alpha) + xc;
                                xt = bt * Math.Sin(alpha);
                                xt = direction * xt + yc;
                                alpha += flatDelta;
                                flatmax = bt * Math.Cos(alpha) + xc;
                                double t1 = bt * Math.Sin(alpha);
                                t1 = direction * t1 + yc;
                                gp.AddLine(new PointD(px, xt).ToPointF(), new PointD(flatmax, t1).ToPointF());
                            }
                        }
                        else
                        {
                            // The outer arc is drawn in the square of side 2 * radius1 centred on
                            // the circle's centre.
                            ext.Width = radius1 * 2;
                            ext.Height = ext.Width;
                            ext.X = xaxis._circularCenter.X - ext.Width / 2;
                            ext.Y = xaxis._circularCenter.Y - ext.Width / 2;
                            gp.AddArc(ext.ToRectangleF(), (float)(direction * xstart), (float)(direction * xrange));
                        }
                        // The point at the end angle on the outer radius is scaled by radius2 /
                        // radius1 to get the matching inner point, and the line between them forms
                        // the closing radial edge.
                        xstart += xrange;
                        alpha = xaxis._circular._radiansFromDegrees(xstart);
                        xt = radius1 * Math.Cos(alpha);
                        yt = direction * radius1 * Math.Sin(alpha);
                        double t1d = xt * radius2 / radius1;
                        double t2d = yt * radius2 / radius1;
                        // translate to center
                        xt += xaxis._circularCenter.X;
                        yt += xaxis._circularCenter.Y;
                        t1d += xaxis._circularCenter.X;
                        t2d += xaxis._circularCenter.Y;
                        gp.AddLine(new PointD(xt, yt).ToPointF(), new PointD(t1d, t2d).ToPointF());
                        if (radius2 > 0)
                        {
                            if (flatGrid)
                            {
                                double fill = radius2;
                                alpha = xaxis._circular._radiansFromDegrees(xstart);
                                for (int t = 0; t < flatCount; t++)
                                {
                                    xt = fill * Math.Cos(alpha) + xc;
                                    yt = direction * fill * Math.Sin(alpha);
                                    yt += yc;
                                    alpha += flatDelta;
                                    // find max
                                    flatmax = fill * Math.Cos(alpha) + xc;
                                    double t1 = fill * Math.Sin(alpha);
                                    t1 = direction * t1 + yc;
                                    gp.AddLine(new PointD(xt, yt).ToPointF(), new PointD(flatmax, t1).ToPointF());
                                }
                            }
                            else
                            {
                                // The square is pulled in by radius1 - radius2 on each side. The
                                // inner arc starts at the end angle and sweeps back, which keeps
                                // the outline continuous. Example: radii 60 and 20 pull the square
                                // in by 40 per side, so its side goes from 120 to 40.
                                xt = radius1 - radius2;
                                yt = xt * 2;
                                ext.X += xt;
                                ext.Y += xt;
                                ext.Width -= yt;
                                ext.Height -= yt;
                                gp.AddArc(ext.ToRectangleF(), (float)(direction * xstart), (float)(-direction * xrange));
                            }
                        }

                        // Closing the figure adds the second radial edge, from the inner path's
                        // last point back to the outer start.
                        gp.CloseFigure();
                        g.FillPath(b, gp);
                        g.DrawPath(c, gp);
                        gp.Dispose();
                    }
                }

                if (b != null)
                    b.Dispose();
                if (c != null)
                    c.Dispose();
            }

            g.SetClip(oldClip, CombineMode.Replace);
        }
        #endregion

        private RectangleD adjust(RectangleD rd, ChartAxis ax, ChartAxis ay)
        {
            bool status = true;
            if (rd.Left < ax.Min)
            {
                if (rd.Right < ax.Min)
                    status = false;
                else
                {
                    rd.Width -= ax.Min - rd.X;
                    rd.X = ax.Min;
                }
            }
            if (rd.Right > ax.Max)
            {
                if (rd.Left > ax.Max)
                    status = false;
                else
                    rd.Width -= rd.Right - ax.Max;
            }
            if (rd.Top < ay.Min)
            {
                if (rd.Bottom < ay.Min)
                    status = false;
                else
                {
                    rd.Height -= ay.Min - rd.Top;
                    rd.Y = ay.Min;
                }
            }
            if (rd.Bottom > ay.Max)
            {
                if (rd.Top > ay.Max)
                    status = false;
                else
                    rd.Height -= rd.Bottom - ay.Max;
            }
            if (status)
                return rd;
            return new RectangleD(0, 0, 0, 0);
        }

        protected PointD[] LogTransform(PointD[] pts, double hole, ChartAxis ax, ChartAxis ay)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                if (ax.IsLogarithmic)
                    if (!m_group.ChartData.IsHole(pts[i].X) && pts[i].X > 0)
                        pts[i].X = ax.MathLogWithBase(pts[i].X);
                    else
                        pts[i].X = hole;
                if (ay.IsLogarithmic)
                    if (!m_group.ChartData.IsHole(pts[i].Y) && pts[i].Y > 0)
                        pts[i].Y = ay.MathLogWithBase(pts[i].Y);
                    else
                        pts[i].Y = hole;
            }
            return pts;
        }

        protected PointD LogTransform(PointD pt, double hole, ChartAxis ax, ChartAxis ay)
        {
            if (ax.IsLogarithmic)
                if (!m_group.ChartData.IsHole(pt.X) && pt.X > 0)
                    pt.X = ax.MathLogWithBase(pt.X);
                else
                    pt.X = hole;
            if (ay.IsLogarithmic)
                if (!m_group.ChartData.IsHole(pt.Y) && pt.Y > 0)
                    pt.Y = ay.MathLogWithBase(pt.Y);
                else
                    pt.Y = hole;
            return pt;
        }

        protected PointD[] LogPrepare(PointD[] pts, double hole, bool xlog, bool ylog)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                if (xlog && !m_group.ChartData.IsHole(pts[i].X) && pts[i].X <= 0)
                    pts[i].X = hole;
                if (ylog && !m_group.ChartData.IsHole(pts[i].Y) && pts[i].Y <= 0) 
                    pts[i].Y = hole;
            }
            return pts;
        }
        #region ** drawline stuff

        protected bool isReverseDrawing(float dx, float dy)
        {
            bool rev = _chartarea.AxisX.Reversed;
            if (_chartarea.Inverted)
            {
                // this is similar to exclusion operator: works iff neither are isReverseDrawing, or both are
                if ((dy < 0 && !rev) || (dy > 0 && rev))
                    return true;
            }
            else
            {
                if ((dx > 0 && !rev) || (dx < 0 && rev))
                    return true;
            }
            return false;
        }

        protected void calculatePixelLimits(double xmin, double ymin, double xmax, double ymax, MatrixD mat)
        {
            PointD ldp = new PointD(xmin, ymin);
            PointF ptmin = mat.TransformDPointToFPoint(ldp);
            PointD rup = new PointD(xmax, ymax);
            PointF ptmax = mat.TransformDPointToFPoint(rup);

            xrev = ptmin.X > ptmax.X;
            yrev = ptmin.Y < ptmax.Y;
            pxmin = Math.Min(ptmin.X, ptmax.X);
            pxmax = Math.Max(ptmin.X, ptmax.X);
            pymin = Math.Min(ptmin.Y, ptmax.Y);
            pymax = Math.Max(ptmin.Y, ptmax.Y);
        }

        private void drawPoly3D(Graphics g, Brush br, SolidBrush sbr, Pen pen, Color clr, PointF[] poly, float dx, float dy, int code)
        {
            // Fills in corners 2 and 3 from the edge poly[0]-poly[1] pushed by the depth step (dx,
            // dy), then fills the quad. A solid brush gets the horizontal-plane shade, and the
            // outline is drawn in that shade before the pen colour is put back. Code 1 adds the
            // edge from corner 0 to corner 3, and code 2 the edge from corner 1 to corner 2. The
            // quad is copied into lpoly.
            poly[2].X = poly[1].X + dx;
            poly[2].Y = poly[1].Y + dy;
            poly[3].X = poly[0].X + dx;
            poly[3].Y = poly[0].Y + dy;
            if (br != null)
            {
                if (sbr != null)
                {
                    sbr.Color = m_plotarea.m_view3d.ShadeColor(clr, PlaneEnum.Horizontal);
                    if (!_outline)
                        pen.Color = sbr.Color;
                }
                g.FillPolygon(br, poly);
                Color ccp = pen.Color;
                if (sbr != null)
                    pen.Color = sbr.Color;
                g.DrawPolygon(pen, poly);
                pen.Color = ccp;
            }
            if (pen != null)
            {
                if (code == 1)
                    g.DrawLine(pen, poly[0], poly[3]);
                else if (code == 2)
                    g.DrawLine(pen, poly[1], poly[2]);
            }

            lpoly = (PointF[])poly.Clone();
        }

        private void adjustPolyX(PointF[] poly)
        {
            if (poly[0].X < pxmin && poly[1].X > pxmin)
            {
                poly[0].Y += (poly[1].Y - poly[0].Y) / (poly[1].X - poly[0].X) * (pxmin - poly[0].X);
                poly[0].X = pxmin;
            }
            else if (poly[0].X > pxmin && poly[1].X < pxmin)
            {
                poly[1].Y += (poly[1].Y - poly[0].Y) / (poly[1].X - poly[0].X) * (pxmin - poly[1].X);
                poly[1].X = pxmin;
            }
            if (poly[0].X < pxmax && poly[1].X > pxmax)
            {
                poly[1].Y += (poly[1].Y - poly[0].Y) / (poly[1].X - poly[0].X) * (pxmax - poly[1].X);
                poly[1].X = pxmax;
            }
            else if (poly[0].X > pxmax && poly[1].X < pxmax)
            {
                poly[0].Y += (poly[1].Y - poly[0].Y) / (poly[1].X - poly[0].X) * (pxmax - poly[0].X);
                poly[0].X = pxmax;
            }
        }

        private void adjustPolyY(PointF[] poly)
        {
            if (poly[0].Y < pymin && poly[1].Y > pymin)
            {
                poly[0].X += (poly[1].X - poly[0].X) / (poly[1].Y - poly[0].Y) * (pymin - poly[0].Y);
                poly[0].Y = pymin;
            }
            else if (poly[0].Y > pymin && poly[1].Y < pymin)
            {
                poly[1].X += (poly[1].X - poly[0].X) / (poly[1].Y - poly[0].Y) * (pymin - poly[1].Y);
                poly[1].Y = pymin;
            }
            if (poly[0].Y < pymax && poly[1].Y > pymax)
            {
                poly[1].X += (poly[1].X - poly[0].X) / (poly[1].Y - poly[0].Y) * (pymax - poly[1].Y);
                poly[1].Y = pymax;
            }
            else if (poly[0].Y > pymax && poly[1].Y < pymax)
            {
                poly[0].X += (poly[1].X - poly[0].X) / (poly[1].Y - poly[0].Y) * (pymax - poly[0].Y);
                poly[0].Y = pymax;
            }
        }

        private void drawBasePoly(Graphics g, Brush br, SolidBrush sbr, Pen pen, Color clr, PointF[] poly, float dx, float dy, int code)
        {
            // Completes and fills a baseline quad in the same way as drawPoly3D. It always strokes
            // the front and back edges, and by the absolute value of code it adds edge 0-3 (1) or
            // edge 1-2 (2). It does not update lpoly.
            poly[2].X = poly[1].X + dx;
            poly[2].Y = poly[1].Y + dy;
            poly[3].X = poly[0].X + dx;
            poly[3].Y = poly[0].Y + dy;
            if (br != null)
            {
                if (sbr != null)
                {
                    sbr.Color = m_plotarea.m_view3d.ShadeColor(clr, PlaneEnum.Horizontal);
                    if (!_outline)
                        pen.Color = sbr.Color;
                }
                g.FillPolygon(br, poly);
                Color ccp = pen.Color;
                // The outline takes the shaded colour only when a solid brush is passed.
                if (sbr != null)
                    pen.Color = sbr.Color;
                g.DrawPolygon(pen, poly);
                pen.Color = ccp;
            }
            if (pen != null)
            {
                g.DrawLine(pen, poly[0], poly[1]);
                g.DrawLine(pen, poly[2], poly[3]);
                if (Math.Abs(code) == 1)
                    g.DrawLine(pen, poly[0], poly[3]);
                if (Math.Abs(code) == 2)
                    g.DrawLine(pen, poly[1], poly[2]);
            }
        }

        private void drawFPoly(Graphics g, Pen pen, PointF[] poly, float dx, float dy, bool reverse)
        {
            // Draws the connector from the segment's first point (or its last point when reverse
            // is set) straight to the baseline. The line is vertical to bp.Y in normal charts and
            // horizontal to bp.X in inverted ones, clamped to the pixel limits and shifted by the
            // front offset. It then clears fpoly.
            if (pen == null)
                return;
            if (_inverted)
            {
                if (reverse)
                {
                    float t = baseChartUtils.AdjustToLimits(poly[1].Y, pymin, pymax) + dy;
                    g.DrawLine(pen, baseChartUtils.AdjustToLimits(poly[1].X, pxmin, pxmax) + dx, t, bp.X + dx, t);
                }
                else
                {
                    float t = baseChartUtils.AdjustToLimits(poly[0].Y, pymin, pymax) + dy;
                    g.DrawLine(pen, baseChartUtils.AdjustToLimits(poly[0].X, pxmin, pxmax) + dx, t, bp.X + dx, t);
                }
            }
            else
            {
                if (reverse)
                {
                    float t = baseChartUtils.AdjustToLimits(poly[1].X, pxmin, pxmax) + dx;
                    g.DrawLine(pen, t, baseChartUtils.AdjustToLimits(poly[1].Y, pymin, pymax) + dy, t, bp.Y + dy);
                }
                else
                {
                    float t = baseChartUtils.AdjustToLimits(poly[0].X, pxmin, pxmax) + dx;
                    g.DrawLine(pen, t, baseChartUtils.AdjustToLimits(poly[0].Y, pymin, pymax) + dy, t, bp.Y + dy);
                }
            }

            fpoly = false;
        }

        private PointF[] createBasePoly(PointF[] poly, float dx, float dy, ref int code)
        {
            // Builds the baseline quad for the part of segment poly that faces the viewer. march
            // says whether the depth step moves away from the baseline side, and it picks which
            // side of the baseline counts. Only corners 0 and 1 are set here; drawBasePoly sets
            // the others. The result is null when the segment is wholly outside the pixel range
            // across the baseline, or sits wholly on the side that is not drawn.
            PointF[] pf = null;

            bool march = false;
            if (_inverted)
            {
                if (poly[0].Y >= pymax && poly[1].Y >= pymax)
                    return null;
                if (poly[0].Y <= pymin && poly[1].Y <= pymin)
                    return null;

                march = dx > 0;

                // Both ends on the drawn side: the whole segment is projected onto the baseline,
                // and code 0 means no side edge.
                if (poly[0].X >= bp.X && poly[1].X >= bp.X && !march)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    pf[0].Y = poly[0].Y;
                    pf[1].Y = poly[1].Y;
                    code = 0;
                }
                else if ((poly[0].X <= bp.X && poly[1].X <= bp.X) && march)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    pf[0].Y = poly[0].Y;
                    pf[1].Y = poly[1].Y;
                    code = 0;
                }
                else if (poly[0].X < bp.X && poly[1].X > bp.X)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    float t = poly[0].Y + (poly[1].Y - poly[0].Y) * (bp.X - poly[0].X) / (poly[1].X - poly[0].X);
                    if (march)
                    {
                        pf[0].Y = poly[0].Y;
                        pf[1].Y = t;
                        code = 2;
                    }
                    else
                    {
                        pf[0].Y = t;
                        pf[1].Y = poly[1].Y;
                        code = 1;
                    }
                }
                else if (poly[0].X > bp.X && poly[1].X < bp.X)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    float t = poly[0].Y + (poly[1].Y - poly[0].Y) * (bp.X - poly[0].X) / (poly[1].X - poly[0].X);
                    if (march)
                    {
                        pf[0].Y = t;
                        pf[1].Y = poly[1].Y;
                        code = -1;
                    }
                    else
                    {
                        pf[0].Y = poly[0].Y;
                        pf[1].Y = t;
                        code = -2;
                    }
                }
                if (pf != null)
                {
                    // The ends are clamped to the pixel limits along the baseline and shifted by
                    // the depth step, and both points sit on the baseline itself.
                    pf[0].Y = baseChartUtils.AdjustToLimits(pf[0].Y, pymin, pymax) + dy;
                    pf[1].Y = baseChartUtils.AdjustToLimits(pf[1].Y, pymin, pymax) + dy;
                    pf[0].X = bp.X + dx;
                    pf[1].X = bp.X + dx;
                }
            }
            else
            {
                if (poly[0].X >= pxmax && poly[1].X >= pxmax)
                    return null;
                if (poly[0].X <= pxmin && poly[1].X <= pxmin)
                    return null;

                // Normal orientation mirrors the inverted branch with the axes swapped. Example:
                // bp.Y 300, dy -5, and segment (100,250)-(200,350) cross at X 150, so the quad
                // covers X 150 to 200 and code is 1.
                march = dy > 0;
                if (poly[0].Y >= bp.Y && poly[1].Y >= bp.Y && !march)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    pf[0].X = poly[0].X;
                    pf[1].X = poly[1].X;
                    code = 0;
                }
                else if ((poly[0].Y <= bp.Y && poly[1].Y <= bp.Y) && march)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    pf[0].X = poly[0].X;
                    pf[1].X = poly[1].X;
                    code = 0;
                }
                else if (poly[0].Y < bp.Y && poly[1].Y > bp.Y)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    float t = poly[0].X + (poly[1].X - poly[0].X) * (bp.Y - poly[0].Y) / (poly[1].Y - poly[0].Y);
                    if (march)
                    {
                        pf[0].X = poly[0].X;
                        pf[1].X = t;
                        code = 2;
                    }
                    else
                    {
                        pf[0].X = t;
                        pf[1].X = poly[1].X;
                        code = 1;
                    }
                }
                else if (poly[0].Y > bp.Y && poly[1].Y < bp.Y)
                {
                    pf = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
                    float t = poly[0].X + (poly[1].X - poly[0].X) * (bp.Y - poly[0].Y) / (poly[1].Y - poly[0].Y);
                    if (march)
                    {
                        pf[0].X = t;
                        pf[1].X = poly[1].X;
                        code = -1;
                    }
                    else
                    {
                        pf[0].X = poly[0].X;
                        pf[1].X = t;
                        code = -2;
                    }
                }
                if (pf != null)
                {
                    pf[0].X = baseChartUtils.AdjustToLimits(pf[0].X, pxmin, pxmax) + dx;
                    pf[1].X = baseChartUtils.AdjustToLimits(pf[1].X, pxmin, pxmax) + dx;
                    pf[0].Y = bp.Y + dy;
                    pf[1].Y = bp.Y + dy;
                }
            }
            // Negating for march lets drawLines3D draw the base before the ribbon when the code is
            // negative, and after it otherwise.
            if (march)
                code = -code;
            return pf;
        }

        protected void drawLines3D(Graphics g, Brush br, Pen pen, PointF[] pts,
            float dx1, float dy1, float dx2, float dy2, bool reverse, int ser, int[] indexes, IndexedPolyList iplist, bool back)
        {
            // With smart painting on, nothing is drawn here; only the polygons are collected into
            // iplist.
            if (m_spEnabled)
            {
                br = null;
                pen = null;
            }

		    lpoly = null;
		    // A polyline needs at least two points to form a segment.
		    if (pts == null || pts.Length < 2)
			    return;
		    PointF[] dd = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);

		    // additional lines for area3d
		    PointF[] b = null, f = null;
		    PointF[] bsl = null;
		    // Area plots need two extra quads per segment: b at the segment's end and f at its
		    // start.
		    bool isArea = this is AreaPlot;
		    if (isArea)
		    {
			    b = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
			    f = (PointF[])System.Array.CreateInstance(typeof(PointF), 4);
		    }

		    SolidBrush sbr = null;
		    Color clr = Color.Empty;
		    // Only a solid brush can be reshaded. clr keeps the original colour so it can be
		    // restored after each segment.
		    if (br is SolidBrush)
		    {
			    sbr = (SolidBrush)br;
			    clr = sbr.Color;
		    }

		    bool inverted = _chartarea.Inverted;
		    if (isArea)
			    fpoly = true;

		    for (int j = 0; j < pts.Length - 1; j++)
		    {
			    bool dl2 = false;
			    bool e2 = false;
			    bool obox = false;
			    bool d = false;

			    int code = 0;
			    int ii = j;
			    // Walking backwards changes the paint order. Example: with 4 points, j 0 draws the
			    // segment from point 2 to point 3.
			    if (reverse)
				    ii = pts.Length - 2 - j;

			    dd[0].X = pts[ii].X;
			    dd[0].Y = pts[ii].Y;
			    dd[1].X = pts[ii + 1].X;
			    dd[1].Y = pts[ii + 1].Y;
			    // The baseline quad is built from the segment before it is clipped. d is true when
			    // the quad should be painted before the ribbon. With no horizontal front offset it
			    // always goes after.
			    if (middlebaseline)
			    {
				    bsl = createBasePoly(dd, dx1, dy1, ref code);
				    if (reverse)
					    code = -code;
				    d = (code < 0);
				    if (dx1 == 0)
					    d = false;
			    }

			    // The clipping order depends on orientation: inverted charts cut along Y first,
			    // and normal ones along X first.
			    if (inverted) //vertical
			    {
				    adjustPolyY(dd);
				    adjustPolyX(dd);
			    }
			    else //horizontal
			    {
				    adjustPolyX(dd);
				    adjustPolyY(dd);
			    }

			    // check if piece lies outside the limits
			    if ((dd[0].X < pxmin && dd[1].X <= pxmin) || (dd[0].X <= pxmin && dd[1].X < pxmin))
			    {
				    // A segment wholly left of pxmin is normally skipped after drawing its
				    // baseline quad. An inverted area plot whose fill still reaches this edge gets
				    // a box face along pxmin instead.
				    if (isArea && _inverted && (xrev || middlebaseline))
				    {
					    b[0].X = pxmin + dx1;
					    b[0].Y = dd[0].Y + dy1;
					    b[1].X = b[0].X;
					    b[1].Y = dd[1].Y + dy1;
					    dl2 = true;
					    obox = true;
				    }
				    else
				    {
					    if (bsl != null)
						    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
					    continue;
				    }
			    }
			    // Same test for a segment wholly right of pxmax.
			    if ((dd[0].X >= pxmax && dd[1].X > pxmax) || (dd[0].X > pxmax && dd[1].X >= pxmax))
			    {
				    if (isArea && _inverted && (!xrev || middlebaseline))
				    {
					    b[0].X = pxmax + dx1;
					    b[0].Y = dd[0].Y + dy1;
					    b[1].X = b[0].X;
					    b[1].Y = dd[1].Y + dy1;
					    dl2 = true;
					    obox = true;
				    }
				    else
				    {
					    if (bsl != null)
						    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
					    continue;
				    }
			    }
			    // Same test for a segment wholly below pymax, where normal-orientation area plots
			    // build the box face along pymax.
			    if ((dd[0].Y > pymax && dd[1].Y >= pymax) || (dd[0].Y >= pymax && dd[1].Y > pymax))
			    {
				    if (isArea && !_inverted && (yrev || middlebaseline))
				    {
					    b[0].X = dd[0].X + dx1;
					    b[0].Y = pymax + dy1;
					    b[1].X = dd[1].X + dx1;
					    b[1].Y = b[0].Y;
					    dl2 = true;
					    obox = true;
				    }
				    else
				    {
					    if (bsl != null)
						    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
					    continue;
				    }
			    }
			    // Same test for a segment wholly above pymin.
			    if ((dd[0].Y <= pymin && dd[1].Y < pymin) || (dd[0].Y < pymin && dd[1].Y <= pymin))
			    {
				    if (isArea && !_inverted && (!yrev || middlebaseline))
				    {
					    b[0].X = dd[0].X + dx1;
					    b[0].Y = pymin + dy1;
					    b[1].X = dd[1].X + dx1;
					    b[1].Y = b[0].Y;
					    dl2 = true;
					    obox = true;
				    }
				    else
				    {
					    if (bsl != null)
						    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
					    continue;
				    }
			    }

			    // When clipping moved the end point, b becomes the cut face at that end, running
			    // from the clipped point to the original coordinate clamped to the limits. f does
			    // the same at the start. Without a middle baseline, a face is dropped when the
			    // original point lies past the limit on the side away from the fill.
			    if (isArea)
			    {
				    if (!obox)
				    {
					    if (dd[1].Y != pts[ii + 1].Y && dd[1].X <= pxmax)
					    {
						    b[0].X = dd[1].X + dx1;
						    b[0].Y = dd[1].Y + dy1;

						    if (_inverted)
						    {
							    b[1].X = dd[1].X + dx1;
							    b[1].Y = baseChartUtils.AdjustToLimits(pts[ii + 1].Y, pymin, pymax) + dy1;
						    }
						    else
						    {
							    b[1].X = baseChartUtils.AdjustToLimits(pts[ii + 1].X, pxmin, pxmax) + dx1;
							    b[1].Y = dd[1].Y + dy1;
						    }

						    dl2 = true;
						    if (!middlebaseline)
							    if (_inverted)
							    {
								    if (pts[ii + 1].X > pxmax && xrev || pts[ii + 1].X < pxmin && !xrev)
									    dl2 = false;
							    }
							    else
							    {
								    if (pts[ii + 1].Y > pymax && !yrev || pts[ii + 1].Y < pymin && yrev)
									    dl2 = false;
							    }
					    }
					    if (dd[0].Y != pts[ii].Y && dd[0].X >= pxmin)
					    {
						    if (_inverted)
						    {
							    f[0].X = dd[0].X + dx1;
							    f[0].Y = baseChartUtils.AdjustToLimits(pts[ii].Y, pymin, pymax) + dy1;
						    }
						    else
						    {
							    f[0].X = baseChartUtils.AdjustToLimits(pts[ii].X, pxmin, pxmax) + dx1;
							    f[0].Y = dd[0].Y + dy1;
						    }
						    f[1].X = dd[0].X + dx1;
						    f[1].Y = dd[0].Y + dy1;

						    e2 = true;
						    if (!middlebaseline)
							    if (_inverted)
							    {
								    if (pts[ii].X > pxmax && xrev || pts[ii].X < pxmin && !xrev)
									    e2 = false;
							    }
							    else
							    {
								    if (pts[ii].Y > pymax && !yrev || pts[ii].Y < pymin && yrev)
									    e2 = false;
							    }
					    }
				    }

				    // For a segment drawn only as a box, the paint order is: baseline quad if d,
				    // connector, box face, baseline quad if not d. The ribbon itself is skipped.
				    if (dl2 && obox)
				    {
					    if (bsl != null && d)
						    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
					    if (fpoly)
						    drawFPoly(g, pen, dd, dx1, dy1, reverse);
					    drawPoly3D(g, br, sbr, pen, clr, b, dx2, dy2, 0);
					    AddIndexedPoly(ser, -2, iplist, b);
					    if (bsl != null && !d)
						    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
					    continue;
				    }
				    else if (reverse)
				    {
					    if (dl2)
					    {
						    if (fpoly)
							    drawFPoly(g, pen, dd, dx1, dy1, reverse);
						    drawPoly3D(g, br, sbr, pen, clr, b, dx2, dy2, 1);
						    AddIndexedPoly(ser, -2, iplist, b);
					    }
				    }
				    else if (e2)
				    {
					    if (fpoly)
						    drawFPoly(g, pen, dd, dx1, dy1, reverse);
					    drawPoly3D(g, br, sbr, pen, clr, f, dx2, dy2, 2);
					    AddIndexedPoly(ser, -2, iplist, f);
				    }
			    }
			    if (bsl != null && d)
				    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);
			    if (fpoly)
				    drawFPoly(g, pen, dd, dx1, dy1, reverse);
                
                // The front edge is shifted by the first offset, and the back corners are the
                // front edge plus the second offset.
                dd[0].X += dx1;
                dd[0].Y += dy1;
                dd[1].X += dx1;
                dd[1].Y += dy1;
                
                dd[2].X = dd[1].X + dx2;
                dd[2].Y = dd[1].Y + dy2;
			    dd[3].X = dd[0].X + dx2;
			    dd[3].Y = dd[0].Y + dy2;


			    // in back means that brush is already shaded corresponding to drawing
			    bool isback = false;
			    if (br != null)
			    {
				    if (back)
					    isback = true;
				    else
				    {
					    // fpm is twice the signed area of the triangle formed by corners 0, 1 and
					    // 2. The inverted case uses the opposite vertex order, and a reversed X
					    // flips the sign again, so a negative value means the face points away.
					    // Example: (0,0), (10,0), (12,-5) gives -50, so the face counts as a back
					    // face.
					    float fpm;
					    if (inverted)
					    {
						    fpm = dd[0].X * dd[2].Y - dd[2].X * dd[0].Y + dd[2].X * dd[1].Y - dd[1].X * dd[2].Y + dd[1].X * dd[0].Y - dd[0].X * dd[1].Y;
						    if (xrev)
							    fpm = -fpm;
					    }
					    else
					    {
						    fpm = dd[0].X * dd[1].Y - dd[1].X * dd[0].Y + dd[1].X * dd[2].Y - dd[2].X * dd[1].Y + dd[2].X * dd[0].Y - dd[0].X * dd[2].Y;
						    if (xrev)
							    fpm = -fpm;
					    }
					    if (fpm < 0)
						    isback = true;
				    }
				    // Faces flagged by the caller get the horizontal-plane shade, and faces found
				    // by the area test get the vertical-plane shade. The pen follows the shade
				    // unless outlines are on.
				    if (isback && sbr != null)
				    {
					    if (back)
						    sbr.Color = m_plotarea.m_view3d.ShadeColor(clr, PlaneEnum.Horizontal);
					    else
						    sbr.Color = m_plotarea.m_view3d.ShadeColor(clr, PlaneEnum.Vertical);
					    if (!_outline)
						    pen.Color = sbr.Color;
				    }
				    g.FillPolygon(br, dd);
			    }

			    // With outlines on, the whole quad is stroked. Otherwise only the front and back
			    // edges are, so neighbouring quads join without seams.
			    if (pen != null)
			    {
				    if (_outline)
					    g.DrawPolygon(pen, dd);
				    else
				    {
					    g.DrawLine(pen, dd[0], dd[1]);
					    g.DrawLine(pen, dd[2], dd[3]);
				    }
			    }
			    if (isArea)
			    {
				    lpoly = (PointF[])dd.Clone();
			    }

			    // The ribbon is recorded with its data index, or -1 when no index array is given.
			    AddIndexedPoly(ser, indexes != null ? indexes[ii] : -1, iplist, dd);
			    
			    if (bsl != null && !d)
				    drawBasePoly(g, br, sbr, pen, clr, bsl, dx2, dy2, code);

			    if (reverse)
			    {
				    if (e2)
				    {
					    drawPoly3D(g, br, sbr, pen, clr, f, dx2, dy2, 2);
					    AddIndexedPoly(ser, -2, iplist, f);
				    }
			    }
			    else if (dl2)
			    {
				    drawPoly3D(g, br, sbr, pen, clr, b, dx2, dy2, 1);
				    AddIndexedPoly(ser, -2, iplist, b);
			    }

			    // The brush and pen go back to the original colour so the next segment starts
			    // unshaded.
			    if (isback && sbr != null)
			    {
				    sbr.Color = clr;
				    if (!_outline)
					    pen.Color = sbr.Color;
			    }

		    }
        }

        private void AddIndexedPoly(int ser, int pnt, IndexedPolyList iplist, PointF[] poly)
        {
            // Only quads and larger are kept. The array is cloned because drawLines3D reuses its
            // point arrays for the next segment.
            if (poly != null && poly.Length > 3)
            {
                iplist.Add(new IndexedPoly(ser, pnt, (PointF[])poly.Clone()));
            }
        }

        #endregion
        #endregion

        #region ** environment

        internal RectangleF GetSeriesRect(ChartDataSeries ser)
        {
            int minx = 0, miny = 0;
            if (m_group.DataCoordToCoord(ser.cacheMinX, ser.cacheMinY, ref minx, ref miny))
            {
                int maxx = 0, maxy = 0;
                if (m_group.DataCoordToCoord(ser.cacheMaxX, ser.cacheMaxY, ref maxx, ref maxy))
                {
                    int x, y, width, height;
                    x = Math.Min(minx, maxx);
                    y = Math.Min(miny, maxy);
                    width = Math.Abs(minx - maxx);
                    height = Math.Abs(miny - maxy);
                    if (width != 0 && height != 0)
                    {
                        // the error made by stacked approach
                        if (m_group.Stacked)
                        {
                            if (_inverted)
                                return new RectangleF(m_plotarea._x, y, m_plotarea._width, height);
                            return new RectangleF(x, m_plotarea._y, width, m_plotarea._height);
                        }
                        return new RectangleF(x, y, width, height);
                    }
                }
            }
            return RectangleF.Empty;
        }
        // variant for bar series -- baseline needed
        internal RectangleF GetSeriesRect(ChartDataSeries ser, double baseline)
        {
            // Bar version: the baseline is included in the Y range. Example: cached Y from 5 to 20
            // with baseline 0 gives a range from 0 to 20.
            int minx = 0, miny = 0;
            if (m_group.DataCoordToCoord(ser.cacheMinX, Math.Min(ser.cacheMinY, baseline), ref minx, ref miny))
            {
                int maxx = 0, maxy = 0;
                if (m_group.DataCoordToCoord(ser.cacheMaxX, Math.Max(ser.cacheMaxY, baseline), ref maxx, ref maxy))
                {
                    int x, y, width, height;
                    x = Math.Min(minx, maxx);
                    y = Math.Min(miny, maxy);
                    width = Math.Abs(minx - maxx);
                    height = Math.Abs(miny - maxy);
                    if (width != 0 && height != 0)
                    {
                        // the error made by stacked approach
                        if (m_group.Stacked)
                        {
                            if (_inverted)
                                return new RectangleF(m_plotarea._x, y, m_plotarea._width, height);
                            return new RectangleF(x, m_plotarea._y, width, m_plotarea._height);
                        }
                        return new RectangleF(x, y, width, height);
                    }
                }
            }
            return RectangleF.Empty;
        }

        protected PointF[] ClipPoints(RectangleF rect, PointF[] pts)
        {
            if (pts.Length <= 1)
                return null;
            System.Collections.ArrayList lst = new System.Collections.ArrayList();
            for (int n = 0; n < pts.Length - 1; n++)
            {
                PointF p1 = pts[n];
                PointF p2 = pts[n + 1];
                PointF[] clp = baseChartUtils.ClipSegmentCS(rect, new PointF[] { p1, p2 });
                if (clp != null)
                    lst.AddRange(clp);
            }
            return (PointF[])lst.ToArray(typeof(PointF));
        }

        protected PointF[] ClipPoints(RectangleF rect, PointD[] pts)
        {
            if (pts.Length <= 1)
                return null;
            System.Collections.ArrayList lst = new System.Collections.ArrayList();
            for (int n = 0; n < pts.Length - 1; n++)
            {
                PointD p1 = pts[n];
                PointD p2 = pts[n + 1];
                double p1x = p1.X;
                double p1y = p1.Y;
                double p2x = p2.X;
                double p2y = p2.Y;
                if (baseChartUtils.ClipSegmentCS(rect, ref p1x, ref p1y, ref p2x, ref p2y))
                    lst.AddRange(new PointF[]{new PointF((float)p1x, (float)p1y), new PointF((float)p2x, (float)p2y)});
            }
            return (PointF[])lst.ToArray(typeof(PointF));
        }

        protected bool IsLargeRange(ChartAxis xaxis, ChartAxis yaxis, ChartDataSeries ser)
        {
            double dxmax = ser.cacheMaxX;
            double dymax = ser.cacheMaxY;
            double dxmin = ser.cacheMinX;
            double dymin = ser.cacheMinY;
            // protect drawing from long series
            return !ser.IsHole(dxmax) && !ser.IsHole(dymax) && !ser.IsHole(dxmin) && !ser.IsHole(dymin) &&
                (   (dxmax - dxmin) / (xaxis.Max - xaxis.Min) > 10000 ||
                    (dymax - dymin) / (yaxis.Max - yaxis.Min) > 10000);
        }

        protected void DrawLinesAndCurves(Graphics g, Pen pen, PointF[] fpts, bool lines)
        {
            int length = fpts.Length;
            if (length > 2000)
            {
                PointF[] pts = new PointF[2001];
                for (int index = 0; index < length - 1; index += 2000)
                {
                    // 0x7d0 is 2000, the chunk step.
                    int num2 = index + 0x7d0;
                    if (num2 >= length)
                    {
                        num2 = length - 1;
                        // The last chunk gets a buffer sized to the points that remain.
                        pts = new PointF[(num2 - index) + 1];
                    }
                    Array.Copy(fpts, index, pts, 0, (num2 - index) + 1);
                    if (lines)
                    {
                        for (int j = 0; j < pts.Length; j++)
                        {
                            pts[j].Y = (float)Math.Round((double)pts[j].Y);
                        }
                        g.DrawLines(pen, pts);
                    }
                    else
                    {
                        try
                        {
                            g.DrawCurve(pen, pts);
                        }
                        catch
                        {
                            for (int i = 0; i < pts.Length; i++)
                            {
                                pts[i].Y = (float)Math.Round((double)pts[i].Y);
                            }
                            g.DrawLines(pen, pts);
                        }
                    }
                }
            }
            else if (lines)
            {
                // Without chunking, the rounding is written into the caller's array.
                for (int k = 0; k < fpts.Length; k++)
                {
                    fpts[k].Y = (float)Math.Round((double)fpts[k].Y);
                }
                g.DrawLines(pen, fpts);
            }
            else
            {
                try
                {
                    g.DrawCurve(pen, fpts);
                }
                catch
                {
                    for (int l = 0; l < fpts.Length; l++)
                    {
                        fpts[l].Y = (float)Math.Round((double)fpts[l].Y);
                    }
                    g.DrawLines(pen, fpts);
                }
            }
        }

        /// <summary>
        /// Straight-line form of DrawLinesAndCurves.
        /// </summary>
        protected void DrawLines(Graphics g, Pen pen, PointF[] fpts)
        {
            DrawLinesAndCurves(g, pen, fpts, true);
        }

        /// <summary>
        /// Curve form of DrawLinesAndCurves, which falls back to straight lines when GDI+ rejects
        /// the curve.
        /// </summary>
        protected void DrawCurve(Graphics g, Pen pen, PointF[] fpts)
        {
            DrawLinesAndCurves(g, pen, fpts, false);
        }
        #endregion

        internal void AddSymbol(SpObjectCollection sp_objects, baseSymbolDraw syms, PointStyle ps, PointF pt)
        {
            if (ps != null)
                sp_objects.Add(new SpSymbol(ps.SymbolStyle.Color, pt, ps.SymbolStyle.Shape, _sp.ToAbsoluteValue((float)ps.SymbolStyle.Size)));
            else 
                sp_objects.Add(new SpSymbol(syms.Color, pt, (SymbolShapeEnum)syms.Type, _sp.ToAbsoluteValue((float)syms.Size)));
        }

	}

	#endregion
}
