/*
 * Draws box-and-whisker series and registers hit-test areas for each box's statistics.
 * AdjustLimits runs first: it counts the box-whisker series into nser and widens the data range so
 * boxes fit, swapping the roles of the axes when the chart is rotated. PlotSeries then reads each
 * series' BoxData and places one box per category inside a slot whose width is GroupWidth divided
 * by nser. It converts the quartiles, whiskers, mean and points to pixels through the axes and
 * hands them to DrawBoxWhisker. Clear resets nser; hit indices and the selected index share a
 * stride of 9 per box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using SmartAssembly.Attributes;


namespace C1.Chart.Plotters
{
    [DoNotObfuscateType]
    internal class BoxWhiskerPlotter : BasePlotter
    {
        /// <summary>
        /// Size in pixels of each outlier and inner-point ellipse, and the side of the small hit
        /// square placed at each statistic.
        /// </summary>
        const double pointRadius = 3;
        /// <summary>
        /// Half the span of the X mark drawn at the mean, so the mark is 8 pixels across.
        /// </summary>
        const double markOffset = 4;

        // N bar series on chart.
        int nser = 0;

        /// <summary>
        /// Read only by PlotSeries, which clamps a local copy into the value axis range before use.
        /// </summary>
        double _origin;

        public BoxWhiskerPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        /// <summary>
        /// Returns the data-unit rectangle the axes should cover. nser is added to on every call
        /// and is reset only by Clear. With no box-whisker series, plotRect is returned unchanged.
        /// Along the category axis, half a step of padding is added on each side; with minx 1, maxx
        /// 5 and delta 1, the range runs from 0.5 with width 5, so the outer boxes are centred on
        /// their categories.
        /// </summary>
        override public _Rect AdjustLimits(_Rect plotRect)
        {
            IChart chart = Chart;
            double minx = _dataInfo.getMinX();
            double miny = _dataInfo.getMinY();
            double maxx = _dataInfo.getMaxX();
            double maxy = _dataInfo.getMaxY();
            double delta;

            // count bar series on chart
            for (int i = 0; i < chart.Series.Count; i++)
                if (chart.Series[i] is IBoxWhisker)
                    nser++;

            if (nser == 0)
                return plotRect;

            delta = _dataInfo.getDeltaX();
            // A zero or negative step, as with a single category, falls back to 1 so the padding
            // stays positive.
            if (delta <= 0) delta = 1;

            // Pads the value range by 3 data units at each end so whisker caps and marks do not
            // sit on the plot edge.
            maxy += 3;
            miny -= 3;

            // When rotated, the horizontal axis carries values and the vertical axis carries
            // categories, so the two ranges swap places.
            if (chart.IsRotated())
                return new _Rect(miny, minx - 0.5d * delta, maxy - miny, maxx - minx + delta);
            else
                return new _Rect(minx - 0.5d * delta, miny, maxx - minx + delta, maxy - miny);
        }

        /// <summary>
        /// All coordinates are pixels: rect spans Q1 to Q3, middle is the pixel centre across the
        /// box, and min, median, max, mean and the point lists lie on the value axis. A null style
        /// leaves the stroke and fill that PlotSeries set just before this call. outliers and
        /// innerPoints are null when their flag is off and are read only when it is on.
        /// </summary>
        void DrawBoxWhisker(IRenderEngine engine, IBoxWhisker series, int iSer, _Rect rect, _Style style, 
            double middle, double min, double median, double max, double mean,
            List<double> outliers, List<double> innerPoints)
        {
            if (style != null)
            {
                engine.SetStroke(style.Stroke);
                engine.SetFill(style.Fill);
                engine.SetStrokeThickness(style.StrokeThickness);
            }
            engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);

            if (!this.Chart.IsRotated())
            {
                // w is three quarters of the half-width, so each whisker cap spans the middle
                // quarter of the box; a 40 px box gives w = 15 and a 10 px cap.
                double w = Math.Abs(middle - rect.Left) * 3.0 / 4;
                engine.DrawLine(rect.Left, median, rect.Right, median);

                // Pixel y grows downward, so a minimum at or below the box bottom gets a cap and a
                // stem back to the box; a whisker is drawn on this side only then.
                if (min >= rect.Bottom)
                {
                    engine.DrawLine(rect.Left + w, min, rect.Right - w, min);
                    engine.DrawLine(middle, min, middle, rect.Bottom);
                }
                // Likewise, the maximum lies above the box top in pixels, so only then is the
                // upper whisker drawn.
                if (max < rect.Top)
                {
                    engine.DrawLine(rect.Left + w, max, rect.Right - w, max);
                    engine.DrawLine(middle, max, middle, rect.Top);
                }

                // mean mark.
                if (series.ShowMeanMarks)
                {
                    // Two crossing diagonals centred on (middle, mean) form the X mark.
                    engine.DrawLine(middle - markOffset, mean - markOffset, middle + markOffset, mean + markOffset);
                    engine.DrawLine(middle - markOffset, mean + markOffset, middle + markOffset, mean - markOffset);
                }

                // outlier points.
                if (series.ShowOutliers)
                {
                    // Outliers are drawn on the box's centre line at their own value positions.
                    foreach (var item in outliers)
                        engine.DrawEllipse(middle, item, pointRadius, pointRadius);
                }

                // inner points.
                if (series.ShowInnerPoints)
                {
                    foreach (var item in innerPoints)
                        engine.DrawEllipse(middle, item, pointRadius, pointRadius);
                }
            }else
            {
                // In the rotated layout the box's cross direction is vertical, so the cap inset is
                // measured from the top edge instead.
                double w = Math.Abs(middle - rect.Top) * 3.0 / 4;
            
                engine.DrawLine(median, rect.Top, median, rect.Bottom);

                // Values grow to the right here, so the minimum sits at or left of the box's left
                // edge and the maximum at or right of its right edge.
                if (min <= rect.Left)
                {
                    engine.DrawLine(min, rect.Top + w, min, rect.Bottom - w);
                    engine.DrawLine(min, middle, rect.Left, middle);
                }
                if (max >= rect.Right)
                {
                    engine.DrawLine(max, rect.Top + w, max, rect.Bottom - w);
                    engine.DrawLine(max, middle, rect.Right, middle);
                }

                // mean mark.
                if (series.ShowMeanMarks)
                {
                    engine.DrawLine(mean - markOffset, middle - markOffset, mean + markOffset, middle + markOffset);
                    engine.DrawLine(mean - markOffset, middle + markOffset, mean + markOffset, middle - markOffset);
                }

                // outlier points.
                if (series.ShowOutliers)
                {
                    foreach (var item in outliers)
                        engine.DrawEllipse(item, middle, pointRadius, pointRadius);
                }

                // inner points.
                if (series.ShowInnerPoints)
                {
                    foreach (var item in innerPoints)
                        engine.DrawEllipse(item, middle, pointRadius, pointRadius);
                }

            }
        }

        /// <summary>
        /// Expects series to implement IBoxWhisker and returns at once when it has no box data.
        /// Each box goes in slot iSer of its category group. iSer is the series' position in
        /// Chart.Series. The non-rotated and rotated branches mirror each other with the axes
        /// swapped. The whole pass is clipped to the plot rectangle, and the clip is cleared at the
        /// end.
        /// </summary>
        override public void PlotSeries(IRenderEngine engine, ISeries series)
        {
            IBoxWhisker s = series as IBoxWhisker;

            List<BoxData> boxData = s.GetBoxData();
            if (boxData.Count == 0)
                return;

            int iSer = Chart.Series.IndexOf(series);
            double width = s.GroupWidth;
            IAxis axisX = GetAxisX(series);
            IAxis axisY = GetAxisY(series);
            // Slot width in category units; GroupWidth 0.8 with nser 2 gives 0.4 per series.
            double barWidth = width / nser;

            // Assure values of X is valid
            double[] values = series.GetValues(1);
            // With explicit X values, the widths are scaled by the category step; dx 10 turns 0.8
            // and 0.4 into 8 and 4.
            if (values != null)
            {
                // Default is "Index"
                double dx = _dataInfo.getDeltaX();
                // When the data info reports no step, the spacing of the first two X values is
                // used instead.
                if (dx <= 0 && values.Length > 1)
                    dx = Math.Abs(values[1] - values[0]);
                if (dx > 0)
                {
                    width *= dx;
                    barWidth *= dx;
                }
            }
            

            int iColor = Chart.Series.IndexOf(series);
            _Style style = GetStyle(series);
            _Style selectedSymStyle = GetSelectedSymStyle(series);
            if (selectedSymStyle != null && selectedSymStyle.Fill == null)
                selectedSymStyle.Fill = _chart.GetColor(iColor);

            _Style altStyle = series.GetStyle("AltStyle");
            // Hit indices are box index × 9 + item, so dividing the selected index by 9 recovers
            // the selected box; -1 when another series is selected.
            int iSelectedPoint = Chart.SelectedSeries == series ? Chart.SelectedIndex / 9 : -1;
            object stroke = style.Stroke;
            object fill = style.Fill;
            // With neither stroke nor fill set, both take the series palette colour and the fill
            // is made translucent. A selected series that has a stroke but no fill also gets a
            // translucent palette fill.
            if (stroke == null && fill == null)
            {
                stroke = fill = _chart.GetColor(iColor);
                fill = AddTransparency(fill);
            }
            else if (fill == null && IsSelected(series))
            {
                fill = _chart.GetColor(iColor);
                fill = AddTransparency(fill);
            }
            int nPoints = boxData.Count;
            // Only categories that have both box data and an X value are drawn.
            if (values != null)
                nPoints = Math.Min(nPoints, values.Length);
            double origin = _origin;
            bool hasCustomSymbol = series.HasCustomSymbol;
            bool isRotated = Chart.IsRotated();

            _Rect rect = Chart.GetPlotRect();
            engine.SetClipRect(rect);

            // Special treatment for group bar
            if (!isRotated)
            {
                // Keeps origin inside the value axis range.
                if (origin < axisY.GetMin())
                    origin = axisY.GetMin();
                else if (origin > axisY.GetMax())
                    origin = axisY.GetMax();
                axisY.Convert(origin);

                double axisMinX = axisX.GetMin();
                double axisMaxX = axisX.GetMax();

                // For ShowMeanLine
                List<double> meanValues = null;
                List<double> convertedMeanValues = null;
                if (s.ShowMeanLine)
                {
                    meanValues = new List<double>();
                    convertedMeanValues = new List<double>();
                }


                for (int i = 0; i < nPoints; i++)
                {
                    double valueX = (values != null) ? values[i] : i;
                    BoxData data = boxData[i];

                    // Boxes with an invalid X or invalid statistics are skipped, but their index
                    // still advances, so hit indices stay tied to box position.
                    if (!DataUtils.IsValid(valueX) || !data.IsValid())
                        continue;

                    int iStart = i * 9;
                    axisY.Convert(origin);
                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);

                    // Converted, fill data into.
                    double x_start = valueX - 0.5d * width + iSer * barWidth;
                    // Slot bounds in data units; valueX 3, width 0.8, barWidth 0.4 and iSer 1 give
                    // 3.0 to 3.4.
                    double x_end = valueX - 0.5d * width + (iSer + 1) * barWidth;
                    // Slots lying wholly outside the visible axis range are skipped before
                    // conversion.
                    if (x_start < axisMinX && x_end < axisMinX)
                        continue;
                    if (x_start > axisMaxX && x_end > axisMaxX)
                        continue;

                    x_start = axisX.Convert(x_start);
                    x_end = axisX.Convert(x_end);
                    if (!DataUtils.IsValid(x_start) || !DataUtils.IsValid(x_end))
                        continue;

                    // GapWidth is the fraction of the slot left empty, split between both sides; a
                    // 40 px slot with GapWidth 0.25 gives a 30 px box inset 5 px.
                    double innerBarWidth = s.GapWidth * Math.Abs(x_end - x_start);

                    // values on the other axis.
                    double low = axisY.Convert(data.FirstQuartile);
                    double high = axisY.Convert(data.ThirdQuartile);
                    double min = axisY.Convert(data.Min);
                    double max = axisY.Convert(data.Max);
                    double mean = axisY.Convert(data.Mean);
                    double middle = axisY.Convert(data.Median);

                    // Math.Min and Math.Abs keep the box's height positive even though converted
                    // pixel values run opposite to data values.
                    _Rect barRect = new _Rect(Math.Min(x_start, x_end) + innerBarWidth / 2,
                        Math.Min(high, low),
                        Math.Abs(x_end  - x_start) - innerBarWidth,
                        Math.Abs(low - high));

                    // Centre across the box, shared by the whisker stems, mean mark, point
                    // ellipses and mean line.
                    double xMiddle = barRect.Left +barRect.Width/2;
                    // For showing outlier points.
                    List<double> outliers = null;
                    if (s.ShowOutliers)
                    {
                        outliers = new List<double>();
                        for (int j = 0; j < data.OutlierPoints.Count; j++)
                        {
                            double valueForInnerPonter = data.OutlierPoints[j];
                            double innerPointConverted = axisY.Convert(valueForInnerPonter);
                            outliers.Add(innerPointConverted);
                        }
                    }

                    if (s.ShowMeanLine)
                    {
                        // Collects one (centre, mean) pixel pair per drawn box; the polyline
                        // through them is drawn after the loop.
                        meanValues.Add(xMiddle);
                        convertedMeanValues.Add(mean);
                    }

                    // For showing inner points.
                    List<double> innerPoints = null;
                    if (s.ShowInnerPoints)
                    {
                        innerPoints = new List<double>();
                        for (int j = 0; j < data.InnerPoints.Count; j++)
                        {
                            double valueForInnerPonter = data.InnerPoints[j];
                            double innerPointConverted = axisY.Convert(valueForInnerPonter);
                            // Inner points equal to Min or Max are dropped because the whisker
                            // caps already mark those values.
                            if (valueForInnerPonter != data.Min && valueForInnerPonter != data.Max)
                                innerPoints.Add(innerPointConverted);
                        }
                    }

                    // Fill RectArea for each item.
                    for (int item = 0; item < 7; item++)
                    {
                        // Each of the 7 entries in data.Values gets a hit area tagged with index
                        // iStart + item. A NaN entry gets a rectangle covering the whole slot
                        // between the first and last Data values. Any other entry gets a
                        // pointRadius square at its converted position.
                        if (double.IsNaN(data.Values[item]))
                        {
                            // Calculate top, bottom
                            double topData = data.Data.First();
                            double bottomData = data.Data.Last();
                            double top = axisY.Convert(topData);
                            double bottom = axisY.Convert(bottomData);

                            RectArea rectArea = new RectArea(new _Rect(Math.Min(x_start, x_end), Math.Min(top, bottom),
                                Math.Abs(x_start - x_end), Math.Abs(top - bottom))) { Tag = new DataPoint(iSer, iStart + item, valueX, data.Values[item]) };
                            this.HitTester.Add(rectArea, iSer);
                        } else
                        {
                            _Rect elementRect = new _Rect(xMiddle - pointRadius / 2,
                                axisY.Convert(data.Values[item]) - pointRadius / 2,
                                pointRadius, pointRadius);
                            RectArea rectArea = new RectArea(elementRect) { Tag = new DataPoint(iSer, iStart + item, valueX, data.Values[item])};
                            this.HitTester.Add(rectArea, iSer);
                        }
                    }

                    // Check to see whether the symbol should be selected.
                    _Style symStyle = selectedSymStyle == null || i != iSelectedPoint
                        ? null
                        : selectedSymStyle;
                    // An unselected box whose first quartile is negative uses the alternate style
                    // when one is set.
                    if (altStyle != null && symStyle == null)
                    {
                        // Check for negative value on the other axis,
                        // in which case the alt style should be used.
                        if (data.FirstQuartile < 0)
                            symStyle = altStyle;
                    }
                    this.DrawBoxWhisker(engine, s, iSer, barRect, symStyle, xMiddle, min, middle, max, mean, outliers, innerPoints);
                }

                // For drawing a mean line
                if (s.ShowMeanLine)
                    engine.DrawLines(meanValues.ToArray(), convertedMeanValues.ToArray());

            }
            else // Special treatment for Rotate
            {
                // Rotated case: values lie on the horizontal axis, so origin is clamped against
                // it.
                if (origin < axisX.GetMin())
                    origin = axisX.GetMin();
                else if (origin > axisY.GetMax())
                    origin = axisX.GetMax();
                axisX.Convert(origin);

                double axisMinY = axisY.GetMin();
                double axisMaxY = axisY.GetMax();
                // For ShowMeanLine
                List<double> meanValues = null;
                List<double> convertedMeanValues = null;
                if (s.ShowMeanLine)
                {
                    meanValues = new List<double>();
                    convertedMeanValues = new List<double>();
                }

                for (int i = 0; i < nPoints; i++)
                {
                    double valueX = (values != null) ? values[i] : i;
                    BoxData data = boxData[i];

                    if (!DataUtils.IsValid(valueX) || !data.IsValid())
                        continue;

                    int iStart = i * 9;
                    axisY.Convert(origin);
                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);

                    // Converted, fill data into.
                    double y_start = valueX - 0.5d * width + iSer * barWidth;
                    double y_end = valueX - 0.5d * width + (iSer + 1) * barWidth;
                    if (y_start < axisMinY && y_end < axisMinY)
                        continue;
                    if (y_start > axisMaxY && y_end > axisMaxY)
                        continue;

                    y_start = axisY.Convert(y_start);
                    y_end = axisY.Convert(y_end);
                    if (!DataUtils.IsValid(y_start) || !DataUtils.IsValid(y_end))
                        continue;

                    double innerBarWidth = s.GapWidth * Math.Abs(y_end - y_start);

                    // values on the other axis.
                    double low = axisX.Convert(data.FirstQuartile);
                    double high = axisX.Convert(data.ThirdQuartile);
                    double min = axisX.Convert(data.Min);
                    double max = axisX.Convert(data.Max);
                    double mean = axisX.Convert(data.Mean);
                    double middle = axisX.Convert(data.Median);

                    // The box spans Q1 to Q3 horizontally and the inset slot vertically.
                    _Rect barRect = new _Rect(Math.Min(low, high), Math.Min(y_start, y_end) + innerBarWidth/2,
                        Math.Abs(low - high), Math.Abs(y_start - y_end) - innerBarWidth);

                    // Here xMiddle holds the vertical pixel centre of the box.
                    double xMiddle = barRect.Top + barRect.Height / 2;
                    // For showing outlier points.
                    List<double> outliers = null;
                    if (s.ShowOutliers)
                    {
                        outliers = new List<double>();
                        for (int j = 0; j < data.OutlierPoints.Count; j++)
                        {
                            double valueForInnerPonter = data.OutlierPoints[j];
                            double innerPointConverted = axisX.Convert(valueForInnerPonter);
                            outliers.Add(innerPointConverted);
                        }
                    }

                    // For Show MeanLine
                    if (s.ShowMeanLine)
                    {
                        // The pair order is swapped so DrawLines still receives horizontal then
                        // vertical coordinates.
                        meanValues.Add(mean);
                        convertedMeanValues.Add(xMiddle);
                    }

                    // For showing inner points.
                    List<double> innerPoints = null;
                    if (s.ShowInnerPoints)
                    {
                        innerPoints = new List<double>();
                        for (int j = 0; j < data.InnerPoints.Count; j++)
                        {
                            double valueForInnerPonter = data.InnerPoints[j];
                            double innerPointConverted = axisX.Convert(valueForInnerPonter);
                            if (valueForInnerPonter != data.Min && valueForInnerPonter != data.Max)
                                innerPoints.Add(innerPointConverted);
                        }
                    }

                    // Fill RectArea for each item.
                    for (int item = 0; item < 7; item++)
                    {
                        if (double.IsNaN(data.Values[item]))
                        {
                            // Calculate left, right
                            double leftData = data.Data.First();
                            double rightData = data.Data.Last();
                            double left = axisX.Convert(leftData);
                            double right = axisX.Convert(rightData);

                            RectArea rectArea = new RectArea(new _Rect(Math.Min(left, right), Math.Min(y_start, y_end),
                                Math.Abs(left - right), Math.Abs(y_start - y_end))) { Tag = new DataPoint(iSer, iStart + item, data.Values[item], valueX) };
                            this.HitTester.Add(rectArea, iSer);
                        }
                        else
                        {
                            _Rect elementRect = new _Rect(axisX.Convert(data.Values[item]) - pointRadius / 2,
                                xMiddle - pointRadius / 2,
                                pointRadius, pointRadius);
                            RectArea rectArea = new RectArea(elementRect) { Tag = new DataPoint(iSer, iStart + item, data.Values[item], valueX) };
                            this.HitTester.Add(rectArea, iSer);
                        }
                    }

                    // Check to see whether the symbol should be selected.
                    _Style symStyle = selectedSymStyle == null || i != iSelectedPoint
                        ? null
                        : selectedSymStyle;
                    if (altStyle != null && symStyle == null)
                    {
                        // Check for negative value on the other axis,
                        // in which case the alt style should be used.
                        if (data.FirstQuartile < 0)
                            symStyle = altStyle;
                    }

                    
                    this.DrawBoxWhisker(engine, s, iSer, barRect, symStyle, xMiddle, min, middle, max, mean, outliers, innerPoints);
                }

                // For drawing a mean line
                if (s.ShowMeanLine)
                    engine.DrawLines(meanValues.ToArray(), convertedMeanValues.ToArray());

            }
            // Removes the clip set at the start of the pass.
            engine.SetClipRect(null);
        }

        /// <summary>
        /// Resets nser so the next AdjustLimits counts series from zero.
        /// </summary>
        override public void Clear()
        {
            base.Clear();
            nser = 0;
        }
    }
}
