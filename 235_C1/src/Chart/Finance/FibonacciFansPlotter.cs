/*
 * Draws a Fibonacci fan: one ray per level from the first anchor point, each aimed through a point
 * at the second anchor's x, with an optional rotated percentage label. PlotSeries reads both
 * anchors through GetX and GetY, stops if any coordinate is invalid, and otherwise clips drawing
 * to the plot rectangle until it finishes. For each level it computes the ray in data units,
 * extends it to the X axis edge on the side the anchors point to, and shortens it where it leaves
 * the Y axis range. It then converts the ray to screen points and draws it. Unless labels are off,
 * it builds the rotated label box and slides the label along the ray so the box stays inside the
 * axes.
 */
using C1.Chart.Plotters;
using System;
using System.Linq;


namespace C1.Chart.Finance
{

    /// <summary>
    /// Provides the ability to draw Fibonacci fans indicator for the data.
    /// </summary>
    internal class FibonacciFansPlotter : ExtendedFibonacciPlotter
    {
        #region Ctor

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="chart">The parent <see cref="IChart"/>.</param>
        /// <param name="dataInfo">Information about bound data.</param>
        public FibonacciFansPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {

        }

        #endregion Ctor

        #region Methods

        #region Overrides

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ser = series as IFibonacciExtension;
            double x0 = GetX(ser, 0);
            double y0 = GetY(ser, 0);
            double x1 = GetX(ser, 1);
            double y1 = GetY(ser, 1);
            _Rect plotRect = Chart.GetPlotRect();

            // All four anchor coordinates must be valid; the early return comes before the clip is
            // set, so there is nothing to reset.
            if (!DataUtils.IsValid(x0) || !DataUtils.IsValid(y0) || !DataUtils.IsValid(x1) || !DataUtils.IsValid(y1))
                return;

            engine.SetClipRect(plotRect);
            InitializeStyle(engine, series);


            IAxis axX = GetAxisX(series);
            IAxis axY = GetAxisY(series);
            double deltaY = y1 - y0;
            double deltaX = x1 - x0;
            double X0 = x0;
            double targetY0 = y0;
            double targetY1;
            double targetX0;
            double targetX1 = x1;
            double c;
            double ratio;

            // extendedX1 stays at the second anchor's x, while targetX1 is reset to the far axis
            // edge for each level.
            double extendedX1 = targetX1;

            for (int s = 0; s < ser.Levels.Length; s++)
            {
                // A fan with deltaX below zero runs to the X axis minimum; any other runs to the
                // maximum.
                targetX1 = deltaX < 0 ? axX.GetMin() : axX.GetMax();
                // Levels are percentages, so 38.2 gives a ratio of 0.382. The ray passes through
                // the first anchor and (x1, y0 + ratio·deltaY); targetX0 holds its slope and c its
                // intercept. Example: anchors (0,10) and (10,20) at level 50 give the point
                // (10,15), slope 0.5 and c 10. With an X axis maximum of 40 the end is (40,30),
                // and if the Y axis maximum is 25 the end is pulled back to (30,25).
                ratio = ser.Levels[s] * 0.01;
                targetY1 = targetY0 + ratio * deltaY;
                targetX0 = (targetY1 - targetY0) / (extendedX1 - X0);
                c = (targetY1 - targetX0 * extendedX1);
                targetY1 = targetX0 * targetX1 + c;

                // Only the side the fan opens toward is checked: rising fans against the Y
                // maximum, falling ones against the minimum. The new end x is solved from the line
                // equation.
                if (deltaY > 0.0 && targetY1 > axY.GetMax())
                {
                    targetY1 = axY.GetMax();
                    targetX1 = (targetY1 - c) / targetX0;
                }
                else if (deltaY < 0.0 && targetY1 < axY.GetMin())
                {
                    targetY1 = axY.GetMin();
                    targetX1 = (targetY1 - c) / targetX0;
                }

                // The end point is checked again because it comes from the line arithmetic rather
                // than straight from the inputs.
                if (DataUtils.IsValid(X0) && DataUtils.IsValid(targetY0) && DataUtils.IsValid(targetX1) && DataUtils.IsValid(targetY1))
                {
                    // fib Levels
                    _Point p0 = new _Point(axX.Convert(X0), axY.Convert(targetY0));
                    _Point p1 = new _Point(axX.Convert(targetX1), axY.Convert(targetY1));
                    engine.DrawLines(new double[] { p0.X, p1.X }, new double[] { p0.Y, p1.Y });

                    string levelText;
                    _Size textSize;
                    double phi;
                    _Point tmp;
                    if (ser.LabelPosition != LabelPosition.None)
                    {
                        // The label shows the ratio in the current culture's percent format with
                        // one decimal, so level 61.8 shows as 61.8 percent.
                        levelText = string.Format("{0:p1}", ratio);
                        textSize = engine.MeasureString(levelText);
                        // phi is the ray's screen angle in degrees. tmp keeps the unshifted tip as
                        // the rotation pivot, while p1 becomes the text anchor; for rightward fans
                        // p1 moves back by the text width so the label ends at the tip.
                        phi = Math.Atan((p1.Y - p0.Y) / (p1.X - p0.X)) * 180.0 / Math.PI;
                        tmp = p1.Clone();
                        p1.X = deltaX > 0 ? p1.X - textSize.Width : p1.X;
                        double theta = phi * Math.PI / 180f;


                        // p2 to p5 are the corners of the label box rotated by theta, built from
                        // tmp2 with the width along the ray and the height across it; which corner
                        // starts at tmp2 depends on the label position and the fan direction.
                        _Point p3 = new _Point();
                        _Point p2 = new _Point();
                        _Point p4 = new _Point();
                        _Point p5 = new _Point();
                        _Point tmp2 = tmp.Clone();
                        // maxY and minY are the screen positions of the Y axis minimum and
                        // maximum, and maxX and minX are those of the X axis minimum and maximum;
                        // the box corners are tested against them.
                        double maxY = axY.Convert(axY.GetMin());
                        double minY = axY.Convert(axY.GetMax());
                        double maxX = axX.Convert(axX.GetMin());
                        double minX = axX.Convert(axX.GetMax());
                        double xValue;

                        // Bottom lowers the anchor by a full text height and Center by half.
                        // Center also lowers the box origin, and Top leaves both on the ray.
                        switch (ser.LabelPosition)
                        {
                            case LabelPosition.Bottom:
                                p1.Y += textSize.Height;
                                break;
                            case LabelPosition.Center:
                                p1.Y += (textSize.Height * 0.5);
                                tmp2.Y += (textSize.Height * 0.5);
                                break;
                        }

                        if (deltaX > 0)
                        {
                            if (ser.LabelPosition == LabelPosition.Top || ser.LabelPosition == LabelPosition.Center)
                            {
                                p2 = tmp2.Clone();
                                p3.X = p2.X + textSize.Height * Math.Sin(theta);
                                p3.Y = p2.Y - textSize.Height * Math.Cos(theta);
                                p4.X = p2.X - textSize.Width * Math.Cos(theta) + textSize.Height * Math.Sin(theta);
                                p4.Y = p2.Y - textSize.Width * Math.Sin(theta) - textSize.Height * Math.Cos(theta);
                                p5.X = p2.X - textSize.Width * Math.Cos(theta);
                                p5.Y = p2.Y - textSize.Width * Math.Sin(theta);
                            }
                            else if (ser.LabelPosition == LabelPosition.Bottom)
                            {
                                p3 = tmp2.Clone();
                                p4.X = p3.X - textSize.Width * Math.Cos(theta);
                                p4.Y = p3.Y - textSize.Width * Math.Sin(theta);
                                p5.X = p4.X - textSize.Height * Math.Sin(theta);
                                p5.Y = p4.Y + textSize.Height * Math.Cos(theta);
                                p2.X = p4.X + textSize.Width * Math.Cos(theta) - textSize.Height * Math.Sin(theta);
                                p2.Y = p4.Y + textSize.Width * Math.Sin(theta) + textSize.Height * Math.Cos(theta);
                            }

                            // If a corner passes the Y axis maximum, the box edge through p3 and
                            // p4 is converted back to data units and intersected with that
                            // maximum, and the anchor moves left by the horizontal overshoot. A
                            // corner past the X axis maximum also moves the anchor left by that
                            // overshoot.
                            if (deltaY > 0.0)
                            {
                                if (p3.Y < minY)
                                {
                                    targetX0 = (axY.ConvertBack(p3.Y) - axY.ConvertBack(p4.Y)) / (axX.ConvertBack(p3.X) - axX.ConvertBack(p4.X));
                                    c = (axY.ConvertBack(p3.Y) - targetX0 * axX.ConvertBack(p3.X));
                                    xValue = axX.Convert((axY.GetMax() - c) / targetX0);
                                    p1.X -= Math.Abs(p3.X - xValue);
                                }

                                if (p2.X > minX)
                                {
                                    p1.X -= Math.Abs(minX - p2.X);
                                }
                            }
                            else if (deltaY < 0.0)
                            {
                                // For falling fans the lower edge is checked against the Y axis
                                // minimum, and the larger of the horizontal and vertical overshoot
                                // is used as the shift.
                                if (p2.Y > maxY)
                                {
                                    targetX0 = (axY.ConvertBack(p5.Y) - axY.ConvertBack(p2.Y)) / (axX.ConvertBack(p5.X) - axX.ConvertBack(p2.X));
                                    c = (axY.ConvertBack(p2.Y) - targetX0 * axX.ConvertBack(p2.X));
                                    xValue = axX.Convert((axY.GetMin() - c) / targetX0);
                                    p1.X -= Math.Max(Math.Abs(xValue - p2.X), Math.Abs(maxY - p2.Y));
                                }

                                if (p3.X > minX)
                                {
                                    p1.X -= Math.Abs(minX - p3.X);
                                }
                            }
                        }
                        else if (deltaX < 0)
                        {
                            // Leftward fans mirror these checks: the box is built from the other
                            // end, the anchor shifts right instead of left, and the corners are
                            // tested against the X axis minimum.
                            if (ser.LabelPosition == LabelPosition.Top || ser.LabelPosition == LabelPosition.Center)
                            {
                                p5 = tmp2.Clone();
                                p4.X = p5.X + textSize.Height * Math.Sin(theta);
                                p4.Y = p5.Y - textSize.Height * Math.Cos(theta);
                                p2.X = p5.X + textSize.Width * Math.Cos(theta);
                                p2.Y = p5.Y + textSize.Width * Math.Sin(theta);
                                p3.X = p4.X + textSize.Width * Math.Cos(theta);
                                p3.Y = p4.Y + textSize.Width * Math.Sin(theta);
                            }
                            else if (ser.LabelPosition == LabelPosition.Bottom)
                            {
                                p4 = tmp2.Clone();
                                p3.X = p4.X + textSize.Width * Math.Cos(theta);
                                p3.Y = p4.Y + textSize.Width * Math.Sin(theta);
                                p5.X = p4.X - textSize.Height * Math.Sin(theta);
                                p5.Y = p4.Y + textSize.Height * Math.Cos(theta);
                                p2.X = p4.X + textSize.Width * Math.Cos(theta) - textSize.Height * Math.Sin(theta);
                                p2.Y = p4.Y + textSize.Width * Math.Sin(theta) + textSize.Height * Math.Cos(theta);
                            }

                            if (deltaY > 0.0)
                            {
                                if (p4.Y < minY)
                                {
                                    targetX0 = (axY.ConvertBack(p4.Y) - axY.ConvertBack(p3.Y)) / (axX.ConvertBack(p4.X) - axX.ConvertBack(p3.X));
                                    c = (axY.ConvertBack(p4.Y) - targetX0 * axX.ConvertBack(p4.X));
                                    xValue = axX.Convert((axY.GetMax() - c) / targetX0);
                                    p1.X += Math.Abs(p4.X - xValue);
                                }

                                if (p5.X < maxX)
                                {
                                    p1.X += Math.Abs(maxX - p5.X);
                                }
                            }
                            else if (deltaY < 0.0)
                            {
                                if (p5.Y > maxY)
                                {
                                    targetX0 = (axY.ConvertBack(p2.Y) - axY.ConvertBack(p5.Y)) / (axX.ConvertBack(p2.X) - axX.ConvertBack(p5.X));
                                    c = (axY.ConvertBack(p5.Y) - targetX0 * axX.ConvertBack(p5.X));
                                    xValue = axX.Convert((axY.GetMin() - c) / targetX0);
                                    p1.X += Math.Max(Math.Abs(xValue - p5.X), Math.Abs(maxY - p5.Y));
                                }

                                if (p4.X < maxX)
                                {
                                    p1.X += Math.Abs(maxX - p4.X);
                                }
                            }
                        }

                        // A horizontal ray needs no rotation, so the text is drawn with its top
                        // one text height above the anchor; otherwise it is drawn at p1, rotated
                        // by -phi around the ray's tip.
                        if (phi == 0.0)
                        {
                            engine.DrawString(levelText, new _Point(p1.X, p1.Y - textSize.Height));
                        }
                        else
                        {
                            engine.DrawStringRotated(levelText, p1, tmp, -phi);
                        }
                    }
                }
            }

            // The clip is cleared so later drawing on this engine is not limited to the plot
            // rectangle.
            engine.SetClipRect(null);
        }

        #endregion Overrides

        #endregion Methods
    }
}
