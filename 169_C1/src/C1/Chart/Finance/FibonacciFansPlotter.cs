/*
 * Draws a Fibonacci fan. From the first anchor, one ray per level passes over the second anchor's
 * x at that fraction of the height between the two anchors, and is extended to the edge of the
 * visible axis range. Ray ends are worked out in data units and converted to pixels only for
 * drawing. When labels are on, each label's rotated box is tested against the plot edges and slid
 * back along the ray so it stays visible. Clipping to the plot rectangle is set just before
 * drawing and cleared at the end.
 */
using System;
using System.Windows;

namespace C1.Chart.Finance
{
    internal class FibonacciFansPlotter : ExtendedFibonacciPlotter
    {
        public FibonacciFansPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            IFibonacciExtension ser = series as IFibonacciExtension;

            // get data values
            double x1 = GetX(ser, 0);
            double y1 = GetY(ser, 0);
            double x2 = GetX(ser, 1);
            double y2 = GetY(ser, 1);
            var plotRect = base.Chart.GetPlotRect();

            //if there is no data, nothing to plot
            if (!DataUtils.IsValid(x1) || !DataUtils.IsValid(y1)
                || !DataUtils.IsValid(x2) || !DataUtils.IsValid(y2))
            {
                // This return comes before the clip rectangle is set, so an early exit leaves the
                // engine's clip untouched.
                return;
            }

            engine.SetClipRect(plotRect);
            // initialize series rendering style
            base.InitializeStyle(engine, series);

            // get axes
            var axisX = base.GetAxisX(series);
            var axisY = base.GetAxisY(series);

            // Both differences keep their signs: dx picks the x edge a ray runs to and the side
            // labels are shifted toward, and dy picks which y limit clamps the ray.
            var dy = y2 - y1;
            var dx = x2 - x1;

            // calculate screen coordinates for each fibonacci line
            var x1Screen = x1;
            // Despite their names these hold data values, not pixels; conversion happens only when
            // pt1 and pt2 are built.
            var y1Screen = y1;
            var x2Screen = x2;
            var y2Screen = y2;
            var x3Screen = x2Screen;
            var y3Screen = y2Screen;
            for (int i = 0; i < ser.Levels.Length; i++)
            {
                // Each ray heads to the x-axis minimum when the second anchor lies left of the
                // first, otherwise to its maximum.
                x3Screen = dx < 0 ? axisX.GetMin() : axisX.GetMax();
                // Levels are percentages, so 61.8 becomes 0.618.
                var lvl = ser.Levels[i] * 0.01;
                y3Screen = y1Screen + lvl * dy;
                // The ray passes through the first anchor and the point above x2 at the level's
                // height, then is evaluated at the x edge. For example, anchors (0,100) and
                // (10,200), level 50 and an x maximum of 40 give y 150 at x2, slope 5, intercept
                // 100 and y 300 at the edge.
                var slope = (y3Screen - y1Screen) / (x2Screen - x1Screen);
                var intercept = y3Screen - slope * x2Screen;
                y3Screen = slope * x3Screen + intercept;
                // A ray that would leave the top of the y range (rising fan) or its bottom
                // (falling fan) is cut at that limit, and its x is solved back from the line. With
                // a y maximum of 250, the example above ends at x 30.
                if (dy > 0 && y3Screen > axisY.GetMax())
                {
                    y3Screen = axisY.GetMax();
                    x3Screen = (y3Screen - intercept) / slope;
                }
                else if (dy < 0 && y3Screen < axisY.GetMin())
                {
                    y3Screen = axisY.GetMin();
                    x3Screen = (y3Screen - intercept) / slope;
                }

                // When x2 equals x1 the slope divides by zero. Any endpoint that DataUtils.IsValid
                // rejects skips only that ray, not the rest.
                if (!DataUtils.IsValid(x1Screen) || !DataUtils.IsValid(y1Screen)
                    || !DataUtils.IsValid(x3Screen) || !DataUtils.IsValid(y3Screen))
                {
                    continue;
                }

                // draw line representing fibonacci zone
                var pt1 = new Point(axisX.Convert(x1Screen), axisY.Convert(y1Screen));
                var pt2 = new Point(axisX.Convert(x3Screen), axisY.Convert(y3Screen));
                engine.DrawLines(new double[] { pt1.X, pt2.X }, new double[] { pt1.Y, pt2.Y });

                // draw text labels
                if (ser.LabelPosition != LabelPosition.None)
                {
                    // The p1 format shows the fraction as a percentage with one decimal in the
                    // current culture, so 0.618 appears as about 61.8%.
                    var txt = string.Format("{0:p1}", lvl);
                    var textSize = engine.MeasureString(txt);
                    // Angle of the drawn ray in screen degrees. Atan keeps it between -90 and 90
                    // whichever way the ray points.
                    var angle =
                        (Math.Atan((pt2.Y - pt1.Y) / (pt2.X - pt1.X)) * 180.0) / Math.PI;
                    // lvlPos keeps the ray's end as the rotation pivot, while pt2 becomes the text
                    // anchor that is moved below.
                    var lvlPos = pt2.Clone();
                    // For rightward fans the text is pulled back by its width, so it ends at the
                    // ray's end instead of running past it.
                    pt2.X = dx > 0 ? pt2.X - textSize.Width : pt2.X;
                    var angleInRad = (angle * Math.PI) / 180.0;

                    // The four corners of the label box as it will sit after rotation, used only
                    // to measure how far it sticks out of the plot area.
                    Point ptLT, ptLB, ptRT, ptRB;
                    ptLT = ptLB = ptRT = ptRB = new Point();
                    Point lvlPosLT = lvlPos.Clone();

                    // Axis limits in pixels. The checks below treat a Y smaller than yAxisMax as
                    // past the top edge and a Y larger than yAxisMin as past the bottom edge.
                    var yAxisMin = axisY.Convert(axisY.GetMin());
                    var yAxisMax = axisY.Convert(axisY.GetMax());
                    var xAxisMin = axisX.Convert(axisX.GetMin());
                    var xAxisMax = axisX.Convert(axisX.GetMax());
                    // Bottom moves the anchor down a full text height, and Center moves it down
                    // half of one and moves the corner base with it. Top leaves both at the ray's
                    // end.
                    switch (ser.LabelPosition)
                    {
                        case LabelPosition.Bottom:
                            pt2.Y += textSize.Height;
                            break;
                        case LabelPosition.Center:
                            pt2.Y += textSize.Height * 0.5;
                            lvlPosLT.Y += textSize.Height * 0.5;
                            break;
                    }

                    // Rightward fan: the box hangs to the left of the ray's end. Its corners are
                    // built from lvlPosLT by stepping back along the angle by the text width and
                    // across it by the text height.
                    if (dx > 0)
                    {

                        if (ser.LabelPosition == LabelPosition.Top ||
                            ser.LabelPosition == LabelPosition.Center)
                        {

                            ptRB = lvlPosLT.Clone();
                            ptRT.X = ptRB.X +
                                          ((textSize.Height)*Math.Sin(angleInRad));
                            ptRT.Y = ptRB.Y -
                                    ((textSize.Height)*Math.Cos(angleInRad));
                            ptLT.X =
                                ptRB.X -
                                ((textSize.Width)*Math.Cos(angleInRad)) +
                                (textSize.Height*Math.Sin(angleInRad));
                            ptLT.Y =
                                ptRB.Y -
                                ((textSize.Width)*Math.Sin(angleInRad)) -
                                ((textSize.Height)*Math.Cos(angleInRad));
                            ptLB.X = ptRB.X -
                                               ((textSize.Width)*Math.Cos(angleInRad));
                            ptLB.Y = ptRB.Y -
                                              ((textSize.Width)*Math.Sin(angleInRad));
                        }
                        else if (ser.LabelPosition == LabelPosition.Bottom)
                        {

                            ptRT = lvlPosLT.Clone();
                            ptLT.X = ptRT.X -
                                          ((textSize.Width)*Math.Cos(angleInRad));
                            ptLT.Y = ptRT.Y -
                                        ((textSize.Width)*Math.Sin(angleInRad));
                            ptLB.X = ptLT.X -
                                          ((textSize.Height)*Math.Sin(angleInRad));
                            ptLB.Y = ptLT.Y +
                                        ((textSize.Height)*Math.Cos(angleInRad));
                            ptRB.X =
                                ptLT.X +
                                ((textSize.Width)*Math.Cos(angleInRad)) -
                                ((textSize.Height)*Math.Sin(angleInRad));
                            ptRB.Y =
                                ptLT.Y +
                                ((textSize.Width)*Math.Sin(angleInRad)) +
                                ((textSize.Height)*Math.Cos(angleInRad));
                        }

                        // A rising ray can push the label past the top edge. In that case the
                        // box's top side is extended as a data-space line to where it meets the y
                        // maximum, and the anchor moves left by the pixel gap to that point. A
                        // corner beyond the right edge also moves the anchor left, by the amount
                        // of overhang.
                        if (dy > 0)
                        {
                            if (ptRT.Y < yAxisMax)
                            {
                                slope = (axisY.ConvertBack(ptRT.Y) - axisY.ConvertBack(ptLT.Y)) /
                                        (axisX.ConvertBack(ptRT.X) - axisX.ConvertBack(ptLT.X));
                                intercept = axisY.ConvertBack(ptRT.Y) - slope * axisX.ConvertBack(ptRT.X);
                                var xxxx = axisX.Convert((axisY.GetMax() - intercept) / slope);
                                pt2.X -= Math.Abs(ptRT.X - xxxx);
                            }
                            if (ptRB.X > xAxisMax)
                                pt2.X -= Math.Abs(xAxisMax - ptRB.X);
                        }
                        else if(dy < 0)
                        {                                
                            // A falling ray gets the same treatment against the bottom edge, using
                            // the box's lower side and taking the larger of the horizontal gap and
                            // the vertical overhang.
                            if (ptRB.Y > yAxisMin)
                            {
                                slope = (axisY.ConvertBack(ptLB.Y) - axisY.ConvertBack(ptRB.Y)) /
                                        (axisX.ConvertBack(ptLB.X) - axisX.ConvertBack(ptRB.X));
                                intercept = axisY.ConvertBack(ptRB.Y) - slope * axisX.ConvertBack(ptRB.X);
                                var xxxx = axisX.Convert((axisY.GetMin() - intercept) / slope);
                                pt2.X -= Math.Max(Math.Abs(xxxx - ptRB.X), Math.Abs(yAxisMin - ptRB.Y));
                            }
                            if (ptRT.X > xAxisMax)
                                pt2.X -= Math.Abs(xAxisMax - ptRT.X);
                        }
                        
                    }
                    else if (dx < 0)
                    {

                        // Leftward fan: the box starts at the ray's end and extends to the right.
                        // The same corner maths runs with the width terms pointing the other way.
                        if (ser.LabelPosition == LabelPosition.Top ||
                            ser.LabelPosition == LabelPosition.Center)
                        {

                            ptLB = lvlPosLT.Clone();
                            ptLT.X = ptLB.X +
                                     ((textSize.Height)*Math.Sin(angleInRad));
                            ptLT.Y = ptLB.Y -
                                     ((textSize.Height)*Math.Cos(angleInRad));
                            ptRB.X = ptLB.X +
                                    ((textSize.Width ) * Math.Cos(angleInRad));
                            ptRB.Y = ptLB.Y +
                                        ((textSize.Width)*Math.Sin(angleInRad));
                            ptRT.X =
                                ptLT.X +
                                ((textSize.Width)*Math.Cos(angleInRad));
                            ptRT.Y =
                                ptLT.Y +
                                ((textSize.Width)*Math.Sin(angleInRad));
                        }
                        else if (ser.LabelPosition == LabelPosition.Bottom)
                        {

                            ptLT = lvlPosLT.Clone();
                            ptRT.X = ptLT.X +
                                          ((textSize.Width)*Math.Cos(angleInRad));
                            ptRT.Y = ptLT.Y +
                                        ((textSize.Width)*Math.Sin(angleInRad));
                            ptLB.X = ptLT.X - ((textSize.Height)*Math.Sin(angleInRad));
                            ptLB.Y = ptLT.Y + ((textSize.Height)*Math.Cos(angleInRad));
                            ptRB.X = ptLT.X +((textSize.Width)*Math.Cos(angleInRad))
                                        - ((textSize.Height)*Math.Sin(angleInRad));
                            ptRB.Y = ptLT.Y + ((textSize.Width)*Math.Sin(angleInRad))
                                     + ((textSize.Height)*Math.Cos(angleInRad));
                        }

                        // Here the overflow corrections add to pt2.X, pushing the label right,
                        // away from the top or bottom edge and the left edge.
                        if (dy > 0)
                        {
                            if (ptLT.Y < yAxisMax)
                            {
                                slope = (axisY.ConvertBack(ptLT.Y) - axisY.ConvertBack(ptRT.Y)) /
                                        (axisX.ConvertBack(ptLT.X) - axisX.ConvertBack(ptRT.X));
                                intercept = axisY.ConvertBack(ptLT.Y) - slope*axisX.ConvertBack(ptLT.X);
                                var xxxx = axisX.Convert((axisY.GetMax() - intercept)/ slope);
                                pt2.X += Math.Abs(ptLT.X - xxxx);
                            }
                            if (ptLB.X < xAxisMin)
                                pt2.X += Math.Abs(xAxisMin - ptLB.X);

                        }
                        else if ( dy < 0)
                        {   
                            if (ptLB.Y > yAxisMin)
                            {
                                slope = (axisY.ConvertBack(ptRB.Y) - axisY.ConvertBack(ptLB.Y)) /
                                        (axisX.ConvertBack(ptRB.X) - axisX.ConvertBack(ptLB.X));
                                intercept = axisY.ConvertBack(ptLB.Y) - slope*axisX.ConvertBack(ptLB.X);
                                var xxxx = axisX.Convert((axisY.GetMin()- intercept) / slope);
                                pt2.X += Math.Max(Math.Abs(xxxx - ptLB.X), Math.Abs(yAxisMin - ptLB.Y));
                            }
                            if (ptLT.X < xAxisMin)
                                pt2.X += Math.Abs(xAxisMin - ptLT.X);
                        }
                    
                    }

                    // A horizontal ray gets plain text whose top sits one text height above the
                    // anchor. Any other angle is drawn rotated about the ray's end by the negated
                    // angle.
                    if (angle == 0)
                    {
                        engine.DrawString(txt, new Point(pt2.X, pt2.Y - textSize.Height));
                    }
                    else
                    {
                        engine.DrawStringRotated(txt, pt2, lvlPos, -angle);
                    }
                }
            }
            // Clearing the clip here keeps drawing after this series from being confined to the
            // plot rectangle.
            engine.SetClipRect(null);
        }
    }
}
