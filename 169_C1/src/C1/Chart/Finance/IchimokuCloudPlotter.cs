/*
 * Draws an Ichimoku series from its precomputed arrays: conversion line, base line, the two
 * leading spans and the lagging span. One pass over the visible x positions converts each
 * available value to pixels, registers a small circular hit area per point, and fills each cloud
 * slice between the leading spans as it goes. Afterwards each line is drawn with its own named
 * style inside the axis clip, and one polyline hit area is added per line. A fixed displacement of
 * 26 drives the point indexes, where the cloud starts and how many leading-span points are
 * skipped.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using C1.Chart.Plotters;

namespace C1.Chart.Finance
{
    internal class IchimokuCloudPlotter : BasePlotter
    {
        public IchimokuCloudPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            IIchimokuCloud ichimokuSeries = series as IIchimokuCloud;
            int iSeries = base.Chart.Series.IndexOf(series);
            IAxis axisX = series.AxisX ?? base.Chart.AxisX;
            IAxis axisY = series.AxisY ?? base.Chart.AxisY;
            double[] cl = ichimokuSeries.ConversionLine;
            double[] bl = ichimokuSeries.BaseLine;
            double[] l1 = ichimokuSeries.LeadingSpanA;
            double[] l2 = ichimokuSeries.LeadingSpanB;
            double[] cs = ichimokuSeries.LaggingSpan;
            // A series without x values of its own uses the x axis's values. The loop then runs to
            // the shorter of those and leading span A.
            double[] xs = ichimokuSeries.XValues == null ? axisX.GetValues().ToArray() : ichimokuSeries.XValues;
            int count = Math.Min(xs.Length, l1.Length);
            // An empty conversion line or lagging span stops plotting before any style or hit area
            // is touched.
            if (cl.Length == 0 ||
               cs.Length == 0)
                return;
            
            var s = base.GetStyle(series);
            double defaultThickness = 2.0;
            // With no style the stroke thickness falls back to 2. This width also sets the radius
            // of each point's hit circle.
            double sThickness = s != null ? s.StrokeThickness : defaultThickness;
            engine.SetStrokeThickness(sThickness);



            var cl_pxs = new List<double>();
            var cl_ys = new List<double>();
            var bl_ys = new List<double>();
            var l1_ys = new List<double>();
            var l2_ys = new List<double>();
            var cs_ys = new List<double>();

            int originalLength = ichimokuSeries.OriginalLength;
            DataPoint dp;
            IHitArea ha;
            int idx;
            int firstVisible = -1;
            int displacement = 26;
            int l1_2_length = cl.Length;
            int cs_length = cs.Length;
            object plotColor = ((IPalette)Chart).GetColor(iSeries);
            object bullishColor = ((IStyleProvider)ichimokuSeries).GetStyle("BullishCloudColor").Fill;
            object bearishColor = ((IStyleProvider)ichimokuSeries).GetStyle("BearishCloudColor").Fill;
            // Cloud fills that have no colour of their own take the series palette colour.
            bullishColor = bullishColor == null ? plotColor : bullishColor;
            bearishColor = bearishColor == null ? plotColor : bearishColor;
            // Visible x range in pixels. Points left of it are skipped, and the first point right
            // of it ends the loop, which relies on xs increasing.
            double max = axisX.Convert(axisX.GetMax());
            double min = axisX.Convert(axisX.GetMin());
            for (int i = 0; i < count; i++)
            {
                // This is the index reported in each DataPoint. For example, an original length of
                // 100 with 126 points gives 0 for i = 0.
                idx = originalLength - count + i +displacement;
                double pxs_i = axisX.Convert(xs[i]);
                //out of plot rect
                if (pxs_i < min) continue;
                if (pxs_i > max) break;
                //plot start
                if (firstVisible < 0) firstVisible = i;
                cl_pxs.Add(pxs_i);
                // Conversion and base values exist only for the first cl.Length points, and
                // lagging values only for the first cs.Length. Those lists can therefore end
                // before the leading-span lists do.
                if (i < l1_2_length)
                {
                    double cl_i = axisY.Convert(cl[i]);
                    cl_ys.Add(cl_i);

                    dp = new DataPoint(iSeries, idx, xs[i], cl[i]);
                    ha = new CircleArea(new Point(pxs_i, cl_i), 0.5 * sThickness);
                    ha.Tag = dp;
                    base.HitTester.Add(ha, iSeries);

                    double bl_i = axisY.Convert(bl[i]);
                    bl_ys.Add(bl_i);

                    dp = new DataPoint(iSeries, idx, xs[i], bl[i]);
                    ha = new CircleArea(new Point(pxs_i, bl_i), 0.5 * sThickness);
                    ha.Tag = dp;
                    base.HitTester.Add(ha, iSeries);
                }
                double l1_i = axisY.Convert(l1[i]);
                l1_ys.Add(l1_i);

                dp = new DataPoint(iSeries, idx, xs[i], l1[i]);
                ha = new CircleArea(new Point(pxs_i, l1_i), 0.5 * sThickness);
                ha.Tag = dp;
                base.HitTester.Add(ha, iSeries);

                double l2_i = axisY.Convert(l2[i]);
                l2_ys.Add(l2_i);

                dp = new DataPoint(iSeries, idx, xs[i], l2[i]);
                ha = new CircleArea(new Point(pxs_i, l2_i), 0.5 * sThickness);
                ha.Tag = dp;
                base.HitTester.Add(ha, iSeries);
                if (i < cs_length)
                {
                    double cs_i = axisY.Convert(cs[i]);
                    cs_ys.Add(cs_i);

                    dp = new DataPoint(iSeries, idx, xs[i], cs[i]);
                    ha = new CircleArea(new Point(pxs_i, cs_i), 0.5 * sThickness);
                    ha.Tag = dp;
                    base.HitTester.Add(ha, iSeries);
                }

                //clouds are filled only after the displacement, where both leading spans are available
                if (i > displacement
                    && l2_ys.Count >= 2)//there should be at least two points to draw cloud(polygon) area
                {
                    // Each slice joins the current and the previously collected leading-span
                    // pixels. The i > displacement test uses the series index, not the visible
                    // one.
                    DrawCloud(engine, l1_i,l2_i, l1_ys[l1_ys.Count-2], l2_ys[l2_ys.Count-2], pxs_i,cl_pxs[cl_pxs.Count-2],bullishColor,bearishColor);
                }

            }
            //hit test is by x screen scale
            base.HitTester.Add(new LinesArea(cl_pxs, cl_ys), iSeries);
            base.HitTester.Add(new LinesArea(cl_pxs, bl_ys), iSeries);
            base.HitTester.Add(new LinesArea(cl_pxs, l1_ys), iSeries);
            base.HitTester.Add(new LinesArea(cl_pxs, l2_ys), iSeries);
            base.HitTester.Add(new LinesArea(cl_pxs, cs_ys), iSeries);
            //plot end
            engine.SetClipRect(new System.Windows.Rect?(base.GetClipRect(axisX, axisY)));
            engine.SetStrokeThickness(sThickness);
            //line styles.
            var ss = ((IStyleProvider)ichimokuSeries).GetStyle("ConversionLineStyle");
            // Each line uses its named style's stroke, or the palette colour when that stroke is
            // null, together with the style's own thickness. This also replaces any stroke
            // DrawCloud left behind.
            engine.SetStroke((ss.Stroke == null) ? plotColor : ss.Stroke);
            engine.SetStrokeThickness(ss.StrokeThickness);
            // Only the first visible x values are paired with the conversion and base lines,
            // matching how many y values were collected.
            engine.DrawLines(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(cl_pxs, cl_ys.Count)), cl_ys.ToArray());

            ss = ((IStyleProvider)ichimokuSeries).GetStyle("BaseLineStyle");
            engine.SetStroke((ss.Stroke == null) ? plotColor : ss.Stroke);
            engine.SetStrokeThickness(ss.StrokeThickness);
            engine.DrawLines(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(cl_pxs, bl_ys.Count)), bl_ys.ToArray());

            ss = ((IStyleProvider)ichimokuSeries).GetStyle("LeadingSpanALineStyle");
            engine.SetStroke((ss.Stroke == null) ? plotColor : ss.Stroke);
            engine.SetStrokeThickness(ss.StrokeThickness);
            // Leading-span lines skip the collected points that fall before series index 26. If
            // the first visible index is 10, 16 points are skipped; if it is 26 or more, none are.
            int leadSkip = Math.Max(0, displacement - firstVisible);
            engine.DrawLines(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(cl_pxs, leadSkip)), System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(l1_ys, leadSkip)));

            ss = ((IStyleProvider)ichimokuSeries).GetStyle("LeadingSpanBLineStyle");
            engine.SetStroke((ss.Stroke == null) ? plotColor : ss.Stroke);
            engine.SetStrokeThickness(ss.StrokeThickness);
            engine.DrawLines(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(cl_pxs, leadSkip)), System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(l2_ys, leadSkip)));

            ss = ((IStyleProvider)ichimokuSeries).GetStyle("LaggingLineStyle");
            engine.SetStroke((ss.Stroke == null) ? plotColor : ss.Stroke);
            engine.SetStrokeThickness(ss.StrokeThickness);
            // The lagging span pairs its values with as many x values as it has points.
            engine.DrawLines(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(cl_pxs, cs_ys.Count)), cs_ys.ToArray());
            engine.SetClipRect(null);
        }

        /// <summary>
        /// Fills one cloud slice between two adjacent x positions, comparing screen y values rather
        /// than data values. If the spans swap order between the two positions, the slice is split
        /// at their crossing from MathUtils.FindIntersection into two triangles, each coloured by
        /// the order on its side. Otherwise one four-sided polygon is filled. Equal current values
        /// fall to the second branch.
        /// </summary>
        private void DrawCloud(IRenderEngine engine, double lA,double lB, double lA_Previous, double lB_Previous,  double xs, double xs_Previous,object bullishColor,object bearishColor)
        {
            //if there is a cross-point, fill both sides of the intersection of the two lines
            if (lA > lB)
            {
                if (lA_Previous < lB_Previous)
                {
                    var intersection = MathUtils.FindIntersection(xs_Previous, lA_Previous, xs, lA, xs_Previous, lB_Previous, xs, lB);
                    engine.SetFill(bullishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, intersection.X },
                        new double[] { lA_Previous, lB_Previous, intersection.Y });
                    engine.SetFill(bearishColor);
                    engine.DrawPolygon(new double[] { intersection.X, xs, xs },
                        new double[] { intersection.Y, lA, lB });
                }
                else
                {
                    // Only the uncrossed case also sets the stroke, so the quadrilateral's outline
                    // matches its fill.
                    engine.SetStroke(bearishColor);
                    engine.SetFill(bearishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, xs, xs },
                        new double[] { lA_Previous, lB_Previous, lB, lA });
                    
                }
            }
            else
            {  //same as above, but the colors are opposite
                if (lA_Previous > lB_Previous)
                {
                    var intersection = MathUtils.FindIntersection(xs_Previous, lA_Previous, xs, lA, xs_Previous, lB_Previous, xs, lB);
                    engine.SetFill(bearishColor);
                    
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, intersection.X },
                        new double[] { lA_Previous, lB_Previous, intersection.Y });
                    engine.SetFill(bullishColor);
                    engine.DrawPolygon(new double[] { intersection.X, xs, xs },
                        new double[] { intersection.Y, lA, lB });
                    
                }
                else
                {
                    engine.SetStroke(bullishColor);
                    engine.SetFill(bullishColor);
                    engine.DrawPolygon(new double[] { xs_Previous, xs_Previous, xs, xs },
                        new double[] { lA_Previous, lB_Previous, lB, lA });
                    
                }
            }
    }

    }
}
