/*
 * Draws a layer of chart annotations (text, lines, polygons, images and shapes) clipped to the
 * plot rectangle, and records where each one landed so a pointer position can later be mapped back
 * to an annotation. Render captures the plot rectangle, empties the bounds buffer and clips the
 * engine. For each annotation it raises a before-event, dispatches on the annotation's interface
 * to a matching Render method, then raises an after-event. Each Render method resolves its anchor
 * through CalculatePosition, may shift it with GetOffsetPosition, draws, and appends an entry
 * through SaveBufferSize. HitTest reads only that buffer, so it answers for the most recent
 * completed Render pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart.Annotation
{
    /// <summary>
    /// Provide the data for the <see cref="AnnotationRenderer.AnnotationRendering"/> and <see cref="AnnotationRenderer.AnnotationRendered"/>.
    /// </summary>
    internal class AnnotationRenderEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the current annotation.
        /// </summary>
        public IAnnotationBase Annotation { get; }
        /// <summary>
        /// Gets the current rendering engine.
        /// </summary>
        public IRenderEngine RenderEngine { get; }

        public AnnotationRenderEventArgs(IAnnotationBase annotation, IRenderEngine engine)
        {
            Annotation = annotation;
            this.RenderEngine = engine;
        }
    }

    /// <summary>
    /// Keeps the plot rectangle and the bounds buffer from the last Render; both are shared by
    /// Render, the per-type drawing methods, CalculatePosition and HitTest.
    /// </summary>
    internal class AnnotationRenderer
    {
        private IChart _chart;
        /// <summary>
        /// Captured at the start of Render; CalculatePosition scales Relative locations by its
        /// width and height, so it is stale until Render has run.
        /// </summary>
        private _Rect _plotRect;
        /// <summary>
        /// One entry per annotation actually drawn, in drawing order; an annotation whose position
        /// resolves to NaN gets no entry and can never be returned by HitTest.
        /// </summary>
        private List<AnnotationSize> _sizesBufferArray = new List<AnnotationSize>();

        public AnnotationRenderer(IChart chart)
        {
            _chart = chart;
        }

        #region event

        /// <summary>
        /// Occurs before each of annotation rendering.
        /// </summary>
        public event EventHandler<AnnotationRenderEventArgs> AnnotationRendering;

        private void OnAnnotationRendering(object sender, AnnotationRenderEventArgs args)
        {
            AnnotationRendering?.Invoke(sender, args);
        }

        /// <summary>
        /// Occurs after each annotation is rendered.
        /// </summary>
        public event EventHandler<AnnotationRenderEventArgs> AnnotationRendered;

        private void OnAnnotationRendered(object sender, AnnotationRenderEventArgs args)
        {
            AnnotationRendered?.Invoke(sender, args);
        }

        #endregion

        #region override

        internal void Render(IAnnotationLayer annotationLayer, IRenderEngine engine)
        {
            // Returning here leaves the buffer untouched, so HitTest keeps answering from the
            // previous pass.
            if (annotationLayer == null || engine == null)
            {
                return;
            }

            _plotRect = _chart.GetPlotRect();
            _sizesBufferArray.Clear();

            // The clip is a copy of the plot rectangle, so anything an annotation draws outside
            // the plot area is cut off.
            var clippingRect = new _Rect(_plotRect.Left, _plotRect.Top, _plotRect.Width, _plotRect.Height);
            engine.SetClipRect(clippingRect);

            foreach (IAnnotationBase anno in annotationLayer.Annotations)
            {
                // Both events fire for every annotation, even when no branch below matches it or
                // its drawing method returns early on a NaN position.
                OnAnnotationRendering(annotationLayer, new AnnotationRenderEventArgs(anno, engine));

                // The interface tests run in this order and the first match wins, so an annotation
                // implementing several of them is drawn only as the earliest one.
                if (anno is IText)
                {
                    RenderText((IText)anno, engine);
                }
                else if (anno is ILine)
                {
                    RenderLine((ILine)anno, engine);
                }
                else if (anno is IPolygon)
                {
                    RenderPolygon((IPolygon)anno, engine);
                }
                else if (anno is IImage)
                {
                    RenderImage((IImage)anno, engine);
                }
                else if (anno is IShape)
                {
                    RenderShape((IShape)anno, engine);
                }

                OnAnnotationRendered(annotationLayer, new AnnotationRenderEventArgs(anno, engine));
            }

            // Removes the clip so later drawing on the same engine is not confined to the plot
            // area.
            engine.SetClipRect(null);
        }

        /// <summary>
        /// Walks the buffer from last to first so the annotation drawn on top wins where several
        /// overlap; because of short-circuit evaluation the shape-specific HitTest runs only after
        /// the widened-rectangle test passes, and null means nothing matched or nothing has been
        /// drawn.
        /// </summary>
        public IAnnotationBase HitTest(_Point pt, int minDist)
        {
            // iterate in reversed order and consider first annotation
            for (int r = _sizesBufferArray.Count - 1; r >= 0; r--)
            {
                var annoSize = _sizesBufferArray[r];

                if (annoSize.IncreasedRectangleContains(pt, minDist) && annoSize.HitTest(pt, minDist))
                {
                    return annoSize.Annotation;
                }
            }

            return null;
        }

        private void RenderText(IText anno, IRenderEngine engine)
        {
            // Text is painted with the style's Stroke colour as its fill, not with the style's
            // Fill.
            _Style style = ((IStyleProvider)anno).GetStyle();
            engine.SetFont(style.Font);
            engine.SetFill(style.Stroke);

            _Point point = CalculatePosition(anno);
            if (double.IsNaN(point.X) || double.IsNaN(point.Y))
            {
                return;
            }

            _Size size = engine.MeasureString(anno.Content);
            point = GetOffsetPosition(anno.Position, size, point);
            RenderUtils.RenderText(engine, anno.Content, point, 1, 1, null, null, null);

            // The saved bounds use the offset point as the corner and the measured string size, so
            // hit testing follows the same rectangle the offset was computed from.
            SaveBufferSize(anno, new _Rect(point.X, point.Y, size.Width, size.Height));
        }

        private void RenderShape(IShape anno, IRenderEngine engine)
        {
            _Style style = ((IStyleProvider)anno).GetStyle();
            engine.SetFont(style.Font);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);

            _Point point = CalculatePosition(anno);
            if (double.IsNaN(point.X) || double.IsNaN(point.Y))
            {
                return;
            }

            // From here the point is the shape's centre; GetSize gives the full extent used for
            // placement, for the content-fit check and for the saved bounds.
            _Size size = anno.GetSize();
            point = GetOffsetPosition(anno.Position, size, point);

            // Ellipse radii are half of its width and height; a type matching none of these
            // branches draws no outline but still gets content and a hit entry.
            if (anno is IEllipse ellipse)
            {
                engine.DrawEllipse(point.X, point.Y, ellipse.Width / 2, ellipse.Height / 2);
            }
            else if (anno is ICircle circle)
            {
                double rad = circle.Radius;
                engine.DrawEllipse(point.X, point.Y, rad, rad);
            }
            else if (anno is IRectangle rectangle)
            {
                // The corner is taken from half of GetSize, e.g. centre (200,150) with a 100x40
                // size gives a corner at (150,130).
                engine.DrawRect(point.X - size.Width / 2, point.Y - size.Height / 2, rectangle.Width, rectangle.Height);
            }
            else if (anno is ISquare square)
            {
                double len = square.Length;
                engine.DrawRect(point.X - size.Width / 2, point.Y - size.Height / 2, len, len);
            }

            // render content
            var contentStyle = ((IStyleProvider)anno).GetStyle("Content");
            engine.SetFill(contentStyle.Stroke);
            engine.SetFont(contentStyle.Font);
            _Size contentSize = engine.MeasureString(anno.Content);
            _Point contentPos = new _Point(point.X - contentSize.Width / 2, point.Y - contentSize.Height / 2);
            // Content is centred on the shape and drawn only if its measured size fits inside the
            // shape's size; e.g. 60x20 text in that 100x40 shape is drawn at (170,140), while
            // 120x20 text is silently omitted.
            if (contentSize.Width <= size.Width && contentSize.Height <= size.Height)
            {
                engine.DrawString(anno.Content, contentPos);
            }

            SaveBufferSize(anno, new _Rect(point.X - size.Width / 2, point.Y - size.Height / 2, size.Width, size.Height));
        }

        private void RenderPolygon(IPolygon anno, IRenderEngine engine)
        {
            _Style style = ((IStyleProvider)anno).GetStyle();
            engine.SetFont(style.Font);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);

            _Size size = anno.GetSize();

            IPolygon poly = anno;
            if (poly == null || poly.Points == null || poly.Points.Count == 0)
            {
                return;
            }

            // Each vertex is resolved with CalculatePosition using the vertex as the offset point;
            // this is a lazy query, so every later Where, Select and ToArray re-runs
            // CalculatePosition for every vertex.
            IEnumerable<_Point> points = poly.Points.Select(x => CalculatePosition(anno, x));

            // A single unresolvable vertex suppresses the whole polygon, including its content and
            // hit entry.
            if (points.Where(x => double.IsNaN(x.X) || double.IsNaN(x.Y)).Any())
            {
                return;
            }

            double[] xArray = points.Select(x => x.X).ToArray();
            double[] yArray = points.Select(y => y.Y).ToArray();
            engine.DrawPolygon(xArray, yArray);

            // render content
            if (!string.IsNullOrEmpty(poly.Content))
            {
                var contentStyle = ((IStyleProvider)anno).GetStyle("Content");
                engine.SetFill(contentStyle.Stroke);
                engine.SetFont(contentStyle.Font);
                _Size contentSize = engine.MeasureString(poly.Content);

                // As with shapes, content is drawn only when it fits inside GetSize; otherwise it
                // is dropped without any fallback.
                if (contentSize.Width <= size.Width && contentSize.Height <= size.Height)
                {
                    _Point contentPos;
                    if (!anno.ContentCenter.HasValue)
                    {
                        // Without a ContentCenter the text is centred on the vertices' bounding
                        // box and pushed 10 units down; e.g. x 0..100, y 0..60 and 40x12 text
                        // gives (30,34).
                        contentPos = new _Point(
                          (xArray.Min() + xArray.Max()) / 2 - contentSize.Width / 2,
                          (yArray.Min() + yArray.Max()) / 2 - contentSize.Height / 2 + 10);
                    }
                    else
                    {
                        // A ContentCenter goes through CalculatePosition just like a vertex, so it
                        // follows the annotation's attachment mode.
                        _Point contentCenter = CalculatePosition(anno, anno.ContentCenter.Value);
                        contentPos = new _Point(contentCenter.X - contentSize.Width / 2, contentCenter.Y - contentSize.Height / 2);
                    }

                    engine.DrawString(poly.Content, contentPos);
                }
            }

            // The bounding box is the min/max of the resolved vertices, and the vertices
            // themselves are stored for the finer hit test.
            SaveBufferSize(anno, new _Rect(xArray.Min(), yArray.Min(), xArray.Max() - xArray.Min(), yArray.Max() - yArray.Min()), points.ToArray());
        }

        private void RenderLine(ILine anno, IRenderEngine engine)
        {
            _Style style = ((IStyleProvider)anno).GetStyle();
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStroke(style.Stroke);

            _Point startPoint = CalculatePosition(anno, anno.Start);
            _Point endPoint = CalculatePosition(anno, anno.End);

            if (double.IsNaN(startPoint.X) || double.IsNaN(startPoint.Y) || double.IsNaN(endPoint.X) || double.IsNaN(endPoint.Y))
            {
                return;
            }

            engine.DrawLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);

            if (string.IsNullOrEmpty(anno.Content))
            {
                return;
            }

            // The label starts from the segment's midpoint in pixel space.
            _Point contentPosition = new _Point((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
            var contentStyle = ((IStyleProvider)anno).GetStyle("Content");
            engine.SetFont(contentStyle.Font);
            engine.SetFill(contentStyle.Stroke);

            _Size contentSize = engine.MeasureString(anno.Content);

            // The line's angle in degrees is folded into [-90, 90] so the label never reads upside
            // down; e.g. a line pointing at 135 degrees gives -45.
            double angle = Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X) * 180 / Math.PI;
            angle = angle < -90 ? angle + 180 : angle > 90 ? angle - 180 : angle;

            double halfThickness = style.StrokeThickness / 2;
            // l is the distance from the label centre to the label's start corner lifted half a
            // stroke off the line, and a is the extra angle that lift adds; the position is moved
            // back along angle+a by l, e.g. a 40-wide label on a horizontal zero-thickness line
            // gives l=20, a=0 and moves the start 20 left so the text is centred.
            double l = Math.Sqrt(Math.Pow(contentSize.Width / 2, 2) + Math.Pow(halfThickness, 2));
            double a = 180 / Math.PI * Math.Asin(halfThickness / l);
            double angle1 = angle + a;
            double h = Math.Sin(Math.PI / 180 * angle1) * l;
            double d = Math.Cos(Math.PI / 180 * angle1) * l;
            contentPosition.Y -= h;
            contentPosition.X -= d;
            engine.DrawStringRotated(anno.Content, contentPosition, contentPosition, -angle);

            // The hit rectangle is the segment's bounds widened by label height plus half the
            // stroke, projected on each axis: cos(90-angle) equals |sin angle|, so a horizontal
            // line gets hBuf=0 and vBuf equal to the full height.
            double height = contentSize.Height + style.StrokeThickness / 2;
            double hBuf = Math.Abs(Math.Cos(Math.PI / 180 * (90 - angle))) * height;
            double vBuf = Math.Abs(Math.Cos(Math.PI / 180 * angle)) * height;

            _Rect rArea = new _Rect(
                Math.Min(startPoint.X, endPoint.X) - hBuf,
                Math.Min(startPoint.Y, endPoint.Y) - vBuf,
                Math.Abs(endPoint.X - startPoint.X) + hBuf * 2, Math.Abs(endPoint.Y - startPoint.Y) + vBuf * 2);

            // The third entry is not a position: it carries stroke thickness in X and label height
            // in Y alongside the two endpoints.
            SaveBufferSize(anno, rArea, new[] { startPoint, endPoint, new _Point(style.StrokeThickness, contentSize.Height) });
        }

        private void RenderImage(IImage anno, IRenderEngine engine)
        {
            _Point point = CalculatePosition(anno);
            if (double.IsNaN(point.X) || double.IsNaN(point.Y))
            {
                return;
            }

            _Size size = anno.GetSize();
            // After the offset the point is treated as the image centre, so the top-left corner is
            // half the size up and to the left.
            point = GetOffsetPosition(anno.Position, size, point);
            double x = point.X - size.Width / 2;
            double y = point.Y - size.Height / 2;
            engine.DrawImage(anno.SourceImage, x, y, size.Width, size.Height);

            SaveBufferSize(anno, new _Rect(x, y, size.Width, size.Height));
        }

        #endregion override

        #region helper

        /// <summary>
        /// Resolves an annotation's location (or calcPoint, when given) to plot pixels according to
        /// its Attachment; (NaN,NaN) means it could not be resolved, and every caller checks for
        /// that and skips drawing.
        /// </summary>
        internal _Point CalculatePosition(IAnnotationBase anno, _Point? calcPoint = null)
        {
            _Point point = new _Point(double.NaN, double.NaN);
            _Point location = calcPoint == null ? anno.Location : calcPoint.Value;

            int seriesIndex = anno.SeriesIndex;
            // An out-of-range SeriesIndex, or no series collection, yields no series, and the axes
            // then fall back to the chart's own axes.
            ISeries series = _chart.Series == null || seriesIndex > _chart.Series.Count - 1 ? null : _chart.Series[seriesIndex];
            IAxis axisX = series?.AxisX ?? _chart.AxisX;
            IAxis axisY = series?.AxisY ?? _chart.AxisY;

            switch (anno.Attachment)
            {
                case AnnotationAttachment.Absolute:
                    // Absolute locations are already pixel coordinates and are used unchanged.
                    point = location;
                    break;
                case AnnotationAttachment.DataIndex:
                    if (series != null && axisX != null && axisY != null)
                    {
                        // PointIndex beyond either value array leaves the result NaN; a null
                        // value-1 array makes the point index stand in for that value.
                        int index = anno.PointIndex;
                        double[] yValues = series.GetValues(1);
                        double[] xValues = series.GetValues(0);

                        if ((yValues != null && index > yValues.Length - 1) || xValues == null || index > xValues.Length - 1)
                        {
                            break;
                        }

                        // Unrotated charts take the X pixel from value array 1 (or the index) and
                        // Y from array 0; rotated charts swap which axis converts which array.
                        _Point pos = _chart.IsRotated()
                            ? new _Point(axisX.Convert(xValues[index]), yValues == null ? axisY.Convert(index) : axisY.Convert(yValues[index]))
                            : new _Point(yValues == null ? axisX.Convert(index) : axisX.Convert(yValues[index]), axisY.Convert(xValues[index]));
                        // calcPoint is added in pixel space, e.g. a data point at (120,80) with
                        // vertex (5,-10) resolves to (125,70).
                        if (calcPoint != null)
                        {
                            point.X = pos.X + calcPoint.Value.X;
                            point.Y = pos.Y + calcPoint.Value.Y;
                        }
                        else
                        {
                            point.X = pos.X;
                            point.Y = pos.Y;
                        }
                    }

                    break;
                case AnnotationAttachment.DataCoordinate:
                    // Requires a resolved series even though axes could have fallen back to the
                    // chart's; without one the result stays NaN.
                    if (series != null && axisX != null && axisY != null)
                    {
                        point.X = axisX.Convert(location.X);
                        point.Y = axisY.Convert(location.Y);
                    }

                    break;
                case AnnotationAttachment.Relative:
                    // Location is a fraction of the plot size, e.g. (0.5,0.25) on a 400x200 plot
                    // gives (200,50).
                    point.X = _plotRect.Width * location.X;
                    point.Y = _plotRect.Height * location.Y;
                    break;
            }

            return point;
        }

        /// <summary>
        /// Shifts the point by half the size toward the named side, e.g. Top with height 20 moves
        /// it 10 up; any other position leaves it unchanged.
        /// </summary>
        internal _Point GetOffsetPosition(AnnotationPosition position, _Size size, _Point point)
        {
            _Point anchor = point;
            switch (position)
            {
                case AnnotationPosition.Top:
                    anchor.Y -= size.Height / 2;
                    break;
                case AnnotationPosition.Bottom:
                    anchor.Y += size.Height / 2;
                    break;
                case AnnotationPosition.Left:
                    anchor.X -= size.Width / 2;
                    break;
                case AnnotationPosition.Right:
                    anchor.X += size.Width / 2;
                    break;
                default:
                    break;
            }

            return anchor;
        }

        /// <summary>
        /// Appended in drawing order, which HitTest relies on to prefer the topmost annotation.
        /// </summary>
        internal void SaveBufferSize(IAnnotationBase anno, _Rect rect, _Point[] pArray = null)
        {
            _sizesBufferArray.Add(new AnnotationSize { Annotation = anno, ShapeBoundsRectangle = rect, Points = pArray });
        }

        #endregion helper
    }
}
