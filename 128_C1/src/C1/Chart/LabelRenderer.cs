/*
 * Draws the data labels for all series in three passes. CreateLabels builds one Lbl per labelled
 * data point from the hit tester's areas. ArrangeLabels measures each label and places its
 * rectangle, either at a fixed position or by force layout for Auto, and may then hide overlapping
 * labels. RenderLabels draws the visible labels and their connecting lines and records the
 * rectangles it drew. A label whose Rect is null is treated as hidden by every later step. The hit
 * tester must already hold areas for each series index before RenderDataLabels runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.Chart.Extended;
using C1.D3.Force;

namespace C1.Chart
{
    internal class LabelRenderer
    {
        IChart _chart;
        ChartRenderer _chartRenderer;

        /// <summary>
        /// Holds the rectangles of the labels drawn in the last pass, each tagged with its
        /// DataPoint. CreateLabels clears the list and RenderLabels fills it.
        /// </summary>
        List<RectArea> _lblAreas = new List<RectArea>();

        public LabelRenderer(IChart chart, ChartRenderer chartRenderer)
        {
            _chart = chart;
            _chartRenderer = chartRenderer;
        }

        public void RenderDataLabels(IRenderEngine engine, HitTester hitTester)
        {
            var lbls = CreateLabels(engine, hitTester);

            if (lbls == null || lbls.Count == 0)
                return;

            ArrangeLabels(engine, lbls);
            RenderLabels(engine, lbls);
        }


        List<Lbl> CreateLabels(IRenderEngine engine, HitTester hitTester)
        {
            _lblAreas.Clear();
            var rect = _chartRenderer.PlotRect;
            // The plot rect is grown by 1 pixel on each side, so anchors lying exactly on the plot
            // edge still get labels.
            var bnds = new _Rect(rect.Left - 1, rect.Top - 1, rect.Width + 2, rect.Height + 2);
            // collect labels
            var lbls = new List<Lbl>();
            for (int i = 0; i < _chart.Series.Count; i++)
            {
                var ser = _chart.Series[i];
                // A series' own label settings override the chart's. A series with no content or
                // with position None gets no labels.
                var lbl = ser.DataLabel != null ? ser.DataLabel : _chart.DataLabel;
                if (lbl == null || string.IsNullOrEmpty(lbl.Content) || lbl.Position == LabelPosition.None)
                    continue;
                var provider = ser as IDataLabelProvider;
                var areas = hitTester.GetArea(i);
                if (areas == null)
                    continue;
                int n = areas.Count;
                for (int j = 0; j < n; j++)
                {
                    DataPoint dp = areas[j].Tag as DataPoint;
                    // The provider can turn off single points. Areas whose Tag is not a DataPoint
                    // are skipped as well.
                    if (provider != null && !provider.IsDataLabel(dp))
                        dp = null;
                    if (dp == null)
                        continue;
                    // A fresh HitTestInfo for each point lets Keywords fill the content
                    // placeholders with that point's values.
                    var hti = new HitTestInfo(_chart, default, ChartElement.None);
                    hti.SetDataPoint(dp);
                    var keys = new Keywords(hti);
                    var txt = keys.Replace(lbl.Content);
                    var axX = ser.AxisX != null ? ser.AxisX : _chart.AxisX;
                    var axY = ser.AxisY != null ? ser.AxisY : _chart.AxisY;
                    var pt = _chartRenderer.Convert(new _Point(dp.DataX, dp.DataY), axX, axY);
                    var area = areas[j];
                    // For rectangle areas such as bars, the anchor moves to the bar's middle along
                    // the category direction: y on a rotated chart, x otherwise. Funnel segments
                    // use their own center.
                    if (area is RectArea)
                    {
                        RectArea bp = (RectArea)area;
                        if (_chart.IsRotated())
                            pt.Y = bp.Rect.Top + 0.5 * bp.Rect.Height;
                        else
                            pt.X = bp.Rect.Left + 0.5 * bp.Rect.Width;
                    }
                    else if (area is FunnelSegment)
                    {
                        var fp = area as FunnelSegment;
                        pt.X = fp.Center.X;
                        pt.Y = fp.Center.Y;
                    }
                    // Points whose anchor falls outside the grown bounds get no label.
                    if (bnds.Contains(pt.X, pt.Y))
                    {
                        lbls.Add(new Lbl()
                        {
                            Point0 = pt,
                            Text = txt,
                            DataPoint = dp,
                        });
                    }
                }
            }
            return lbls;
        }

        void ArrangeLabels(IRenderEngine engine, List<Lbl> lbls)
        {
            for (int i = 0; i < lbls.Count; i++)
            {
                // The series is found again through SeriesIndex, so per-series label settings
                // apply here too.
                var ser = _chart.Series[lbls[i].DataPoint.SeriesIndex];
                var lbl = ser.DataLabel != null ? ser.DataLabel : _chart.DataLabel;

                _Point pt = lbls[i].Point0;
                string txt = lbls[i].Text;
                var pos = lbl.Position;
                var sty = ((IStyleProvider)lbl).GetStyle(null);
                bool hasBorder = lbl.Border;
                _Style bsty = hasBorder ? ((IStyleProvider)lbl).GetStyle("Border") : null;
                //extra padding for border and background
                int pad = 2;
                int off = lbl.Offset;
                bool conLine = lbl.ConnectingLine;
                // An offset of 0 defaults to 16 when there is a connecting line and 0 otherwise. A
                // border then takes off the 2-pixel padding, so a zero offset with a line and a
                // border gives 14.
                if (off == 0)
                    off = conLine ? 16 : 0;
                if (hasBorder)
                    off -= pad;
                // The engine's font and stroke are set before MeasureString, so the size is
                // measured in the label's own font.
                engine.SetFill(sty.Stroke);
                engine.SetStrokeThickness(sty.StrokeThickness);
                engine.SetStroke(sty.Stroke);
                engine.SetFont(sty.Font);
                engine.SetStrokePattern(sty.StrokePattern);
                var size = engine.MeasureString(txt);
                // compact/wraptext label txt here:
                if (lbl.MaxWidth > 0)
                {
                    // With MaxWidth set, the text is cut with an end ellipsis or wrapped to
                    // MaxLines. The result is measured again and kept for rendering.
                    if (lbl.ContentOptions == ContentOptions.Trim)
                    {
                        txt = RenderUtils.Compact(engine, txt, lbl.MaxWidth, EllipsisFormat.End);
                        size = engine.MeasureString(txt);
                        lbls[i].Text = txt;
                    }
                    else if (lbl.ContentOptions == ContentOptions.WordWrap)
                    {
                        txt = RenderUtils.Wrap(engine, txt, lbl.MaxWidth, lbl.MaxLines);
                        size = engine.MeasureString(txt);
                        lbls[i].Text = txt;
                    }
                }
                // Point1 is where the connecting line ends, and pt becomes the top-left corner of
                // the label rect. For Top, with anchor (100,200), offset 16 and size 40x12, Point1
                // is (100,184) and the rect starts at (80,170).
                switch (pos)
                {
                    case LabelPosition.Top:
                        lbls[i].Point1 = new _Point(pt.X, pt.Y - off);
                        pt.Y -= (pad + off);
                        pt.X -= 0.5 * size.Width;
                        pt.Y -= size.Height;
                        break;
                    case LabelPosition.Bottom:
                        lbls[i].Point1 = new _Point(pt.X, pt.Y + off);
                        pt.Y += (pad + off);
                        pt.X -= 0.5 * size.Width;
                        break;
                    case LabelPosition.Left:
                        lbls[i].Point1 = new _Point(pt.X - off, pt.Y);
                        pt.X -= (pad + off);
                        pt.X -= size.Width;
                        pt.Y -= 0.5 * size.Height;
                        break;
                    case LabelPosition.Right:
                        lbls[i].Point1 = new _Point(pt.X + off, pt.Y);
                        pt.X += (pad + off);
                        pt.Y -= 0.5 * size.Height;
                        break;
                    // Center sets no Point1. RenderLabels draws no connecting line for Center
                    // labels.
                    case LabelPosition.Center:
                        pt.X -= 0.5 * size.Width;
                        pt.Y -= 0.5 * size.Height;
                        break;
                    // For Auto only the size matters: width gets the border padding and the rect
                    // sits at the origin. ForceHelper later overwrites both Rect and Point1.
                    case LabelPosition.Auto:
                        // trickier to compute size here, let the ForceHelper do the math
                        if (bsty != null)
                            size.Width += 2 * (2 + bsty.StrokeThickness); // padding same as ForceHelper
                        pt.X = 0.0;
                        pt.Y = 0.0;
                        break;
                }
                lbls[i].Rect = new _Rect(pt.X, pt.Y, size.Width, size.Height);
            }
            // These checks read the chart-level label settings, not the per-series ones. Auto
            // layout runs first, so the overlap pass sees the final rects.
            if (_chart.DataLabel.Position == LabelPosition.Auto)
                ArrangeLabelsAuto(engine, lbls, _chart.DataLabel.MaxAutoLabels);
            if (_chart.DataLabel.Overlapping == LabelOverlapping.Default)
                HideOverlappedLabels(lbls, _chart.GetPlotRect(), _chart.DataLabel.OverlappingOptions);
        }

        void ArrangeLabelsAuto(IRenderEngine engine, List<Lbl> lbls, int maxLabels)
        {
            // ForceHelper handles at most maxLabels labels. It hides the rest by setting their
            // Rect to null.
            var helper = new ForceHelper();
            helper.Arrange(engine, lbls, _chart.GetPlotRect(), maxLabels);
        }

        void RenderLabels(IRenderEngine engine, List<Lbl> lbls)
        {
            for (int i = 0; i < lbls.Count; i++)
            {
                // Hidden labels are skipped completely, and neither rendering event is raised for
                // them.
                if (!lbls[i].Rect.HasValue)
                    continue;
                _Rect? s = null;
                var rect = lbls[i].Rect.Value;
                var pt0 = lbls[i].Point0;
                var pt1 = lbls[i].Point1;
                var txt = lbls[i].Text;
                var dp = lbls[i].DataPoint;
                var ser = _chart.Series[dp.SeriesIndex];
                var lbl = ser.DataLabel != null ? ser.DataLabel : _chart.DataLabel;
                bool conLine = lbl.ConnectingLine && lbl.Position != LabelPosition.Center;
                var sty = ((IStyleProvider)lbl).GetStyle(null);
                _Style bsty = lbl.Border ? ((IStyleProvider)lbl).GetStyle("Border") : null;
                int pnt = dp.PointIndex;
                var lpt = new _Point(rect.Left, rect.Top);
                // OnLabelRendering may change the text and the top-left position. If it returns
                // false nothing is drawn, but OnLabelRendered still fires.
                if (_chart.OnLabelRendering(engine, ref txt, ser, pnt, ref lpt.X, ref lpt.Y))
                {
                    if (conLine)
                        engine.DrawLine(pt0.X, pt0.Y, pt1.X, pt1.Y);
                    // Auto labels ignore the angle. Rotated labels leave s null, so they are not
                    // added to _lblAreas.
                    if (lbl.Angle != 0 && lbl.Position != LabelPosition.Auto)
                        RenderRotatedLabel(engine, txt, lbl, lpt, rect, sty, bsty);
                    else
                        s = RenderUtils.RenderText(engine, txt, lpt, 0, 0, sty, bsty);
                }
                if (s.HasValue)
                {
                    var ra = new RectArea(s.Value);
                    ra.Tag = dp;
                    _lblAreas.Add(ra);
                }
                _chart.OnLabelRendered(engine, txt, ser, pnt, (float)lpt.X, (float)lpt.Y);
            }
        }

        /// <summary>
        /// Moves lpt from the rect's top-left to the side facing the anchor, then uses that point
        /// as both position and rotation center. The alignment arguments are chosen by the sign of
        /// the angle and by whether it is exactly ±90.
        /// </summary>
        void RenderRotatedLabel(IRenderEngine engine, string s, IDataLabel lbl, _Point lpt, _Rect rect, _Style style, _Style bdrStyle)
        {
            var angle = lbl.Angle;
            switch (lbl.Position)
            {
                case LabelPosition.Top:
                    lpt.X += 0.5 * rect.Width;
                    lpt.Y += rect.Height;
                    // A tilted label is moved back toward the anchor by half its height times
                    // |sin(angle)|. At 30 degrees with height 12, that is 3 pixels.
                    if (angle != 90 && angle != -90)
                        lpt.Y -= 0.5 * rect.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
                    if (angle > 0)
                        RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                    else if (angle < 0)
                        RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                    break;
                case LabelPosition.Bottom:
                    lpt.X += 0.5 * rect.Width;
                    if (angle != 90 && angle != -90)
                        lpt.Y += 0.5 * rect.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
                    if (angle > 0)
                        RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                    else if (angle < 0)
                        RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                    break;
                case LabelPosition.Left:
                    lpt.X += rect.Width;
                    lpt.Y += 0.5 * rect.Height;
                    if (angle > 0)
                        if (angle == 90)
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 2, lpt, angle, style, bdrStyle);
                        else
                            RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                    else if (angle < 0)
                        if (angle == -90)
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 0, lpt, angle, style, bdrStyle);
                        else
                            RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                    break;
                case LabelPosition.Right:
                    lpt.Y += 0.5 * rect.Height;
                    if (angle > 0)
                        if (angle == 90)
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 0, lpt, angle, style, bdrStyle);
                        else
                            RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                    else if (angle < 0)
                        if (angle == -90)
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 2, lpt, angle, style, bdrStyle);
                        else
                            RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                    break;
                default:
                    lpt.X += 0.5 * rect.Width;
                    lpt.Y += 0.5 * rect.Height;
                    RenderUtils.RenderRotatedText(engine, s, lpt, 1, 1, lpt, lbl.Angle, style, bdrStyle);
                    break;
            }
        }

        /// <summary>
        /// Works greedily: each label is checked only against earlier labels that are still
        /// visible, so earlier labels win.
        /// </summary>
        void HideOverlappedLabels(List<Lbl> lbls, _Rect bnds, LabelOverlappingOptions options)
        {
            int n = lbls.Count;
            // When DoNotHideLabelCenter is not set, a label covering an earlier label's anchor
            // point is hidden. When ClipLabelCenter is not set, a label reaching more than 2
            // pixels past bnds is hidden.
            bool allowCenter = (options & LabelOverlappingOptions.DoNotHideLabelCenter) <= 0;
            bool clipEdge = (options & LabelOverlappingOptions.ClipLabelCenter) <= 0;
            for (int i = 0; i < n; i++)
            {
                if (!(lbls[i].Rect is _Rect ri))
                    continue;
                if (clipEdge)
                {
                    // vert/horz labels can exceed plot rect at edges, e.g. for plot aligned to edges
                    var rr = _Rect.Intersect(ri, bnds);
                    if (ri.Width - rr.Width > 2 || ri.Height - rr.Height > 2)
                    {
                        lbls[i].Rect = null;
                        continue;
                    }
                }
                for (int j = 0; j < i; j++)
                {
                    if (!(lbls[j].Rect is _Rect rj))
                        continue;
                    if (allowCenter && ri.Contains(lbls[j].Point0.X, lbls[j].Point0.Y))
                        lbls[i].Rect = null;
                    else
                    {
                        var rr = _Rect.Intersect(ri, rj);
                        // allow minor overlapping (fuzz)
                        if (rr != _Rect.Empty && rr.Width > 4 && rr.Height > 4)
                            lbls[i].Rect = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Point0 is the anchor at the data point, Point1 the label end of the connecting line, and a
    /// null Rect marks the label as hidden. Data is passed on to the force layout node.
    /// </summary>
    internal class Lbl
    {
        public _Point Point0 { get; set; }
        public _Point Point1 { get; set; }

        public _Rect? Rect { get; set; }
        public string Text { get; set; }

        public DataPoint DataPoint { get; set; }
        public object Data { get; set; }
    }
}
