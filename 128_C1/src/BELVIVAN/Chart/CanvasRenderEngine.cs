/*
 * Draws chart primitives by adding WPF shapes, images and text blocks as children of one target
 * Canvas. Stroke brush, fill brush, dash pattern, thickness, font and clip rectangle live in
 * fields set by the Set* methods and read by each later Draw* call, so a setter must run before
 * the draws it is meant to affect. The clip is stored in canvas coordinates. Elements placed with
 * Canvas.SetLeft/SetTop get it shifted into their own local coordinates, while lines, polylines,
 * polygons and the donut path reuse it as is. Text is measured with one reused hidden TextBlock,
 * and pie and donut segments are built from arc path geometry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Draw calls append to whichever canvas was last given to SetCanvas; none of them remove
    /// existing children.
    /// </summary>
    internal class CanvasRenderEngine : RenderHelper, IRenderEngine2
    {
        /// <summary>
        /// While this is true and a clip is set, DrawLines cuts the polyline into pieces inside the
        /// clip rectangle instead of attaching a Clip geometry.
        /// </summary>
        private bool CUSTOM_CLIPPING = true;
        private Canvas _cnv;
        /// <summary>
        /// Used only for measuring text and never added to the canvas, so its font and wrapping
        /// settings carry over between measurements.
        /// </summary>
        private TextBlock _tb = new TextBlock();
        /// <summary>
        /// Defaults to black. Besides shape fills, it is also the foreground of every drawn string.
        /// </summary>
        private Brush _fill = new SolidColorBrush(Colors.Black);
        /// <summary>
        /// Null until a stroke is set; shapes built with a null stroke draw no outline.
        /// </summary>
        private Brush _stroke;
        private DoubleCollection _strokePattern;
        private double _thickness = 1;
        private XamlFont _font;
        /// <summary>
        /// Null means no clipping. When set, it holds the clip rectangle in canvas coordinates.
        /// </summary>
        private RectangleGeometry _clip;

        /// <summary>
        /// The incoming canvas is emptied before it is adopted, so every render starts from a blank
        /// surface.
        /// </summary>
        public override void SetCanvas(Canvas cnv)
        {
            cnv.Children.Clear();
            this._cnv = cnv;
        }

        /// <summary>
        /// Returns the previous canvas so a caller can draw elsewhere temporarily and then restore
        /// it. Passing clear as false keeps the existing children.
        /// </summary>
        public Canvas SetCanvas(Canvas cnv, bool clear)
        {
            var old = this._cnv;
            if (clear)
            {
                cnv.Children.Clear();
            }
            this._cnv = cnv;
            return old;
        }

        public void SetStroke(int color)
        {
            _stroke = new SolidColorBrush(color.FromArgb());
        }

        /// <summary>
        /// A SolidColorBrush is replaced by a new brush with the given Opacity, so the caller's
        /// brush is left unchanged. A packed int color has its alpha scaled instead, e.g. alpha 255
        /// with opacity 0.5 gives (byte)127.5 = 127. Any other object is returned unchanged.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            var scb = brush as SolidColorBrush;
            if (scb != null)
            {
                brush = new SolidColorBrush(scb.Color) { Opacity = opacity };
            }
            else if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                color.A = (byte)(color.A * opacity);
                brush = color.ToArgb();
            }
            return brush;
        }

        /// <summary>
        /// An int goes through SetStroke(int). Any other object is cast to Brush, so a non-brush
        /// value clears the stroke to null.
        /// </summary>
        public void SetStroke(object color)
        {
            if (color is int)
            {
                SetStroke((int)color);
            }
            else
            {
                this._stroke = color as Brush;
            }
        }

        /// <summary>
        /// Copies the values into a fresh DoubleCollection, so later edits to the array have no
        /// effect. Null turns dashing off.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            if (pattern != null)
            {
                this._strokePattern = new DoubleCollection();
                foreach (var item in pattern)
                {
                    this._strokePattern.Add(item);
                }
            }
            else
            {
                this._strokePattern = null;
            }
        }

        /// <summary>
        /// Same dispatch as SetStroke(object): an int becomes a solid brush, and a non-brush object
        /// leaves the fill null, so rectangles, ellipses and pie paths get no fill.
        /// </summary>
        public void SetFill(object color)
        {
            if (color is int)
            {
                SetFill((int)color);
            }
            else
            {
                this._fill = color as Brush;
            }
        }

        /// <summary>
        /// Anything that is not a XamlFont becomes null, which UpdateFont treats as resetting all
        /// font properties.
        /// </summary>
        public void SetFont(object font)
        {
            _font = font as XamlFont;
        }

        public void SetStrokeThickness(double thickness)
        {
            this._thickness = thickness;
        }

        public void SetFill(int color)
        {
            this._fill = new SolidColorBrush(color.FromArgb());
        }

        /// <summary>
        /// A Line's coordinates are canvas coordinates, so the clip rectangle is copied without any
        /// offset.
        /// </summary>
        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            var line = new Line() { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, StrokeThickness = _thickness, Stroke = this._stroke };
            if (this._strokePattern != null) line.StrokeDashArray = GetStrokePattern();
            if (_clip != null) line.Clip = new RectangleGeometry { Rect = _clip.Rect };
            _cnv.Children.Add(line);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            // Each piece returned by the clipping engine already lies inside the rectangle, so it
            // gets the current stroke settings but no Clip.
            if (CUSTOM_CLIPPING && _clip != null)
            {
                var r = _clip.Rect;
                var polylines = ClippingEngine.CreateClippedPolyLines(xs, ys, new _Rect(r.X, r.Y, r.Width, r.Height));
                foreach (var pline in polylines)
                {
                    pline.StrokeThickness = _thickness;
                    pline.Stroke = this._stroke;
                    if (this._strokePattern != null) pline.StrokeDashArray = GetStrokePattern();
                    _cnv.Children.Add(pline);
                }
                return;
            }
            // Unclipped path: one Polyline through all points. ys must be at least as long as xs
            // or the loop throws.
            var pc = new PointCollection();
            var len = xs.Length;
            for (var i = 0; i < len; i++)
            {
                pc.Add(new Point(xs[i], ys[i]));
            }
            var l2 = new Polyline() { StrokeThickness = _thickness, Stroke = this._stroke };
            if (this._strokePattern != null) l2.StrokeDashArray = GetStrokePattern();
            l2.Points = pc;
            if (_clip != null) l2.Clip = new RectangleGeometry { Rect = _clip.Rect };
            _cnv.Children.Add(l2);
        }

        /// <summary>
        /// The Polygon closes itself back to the first point and is filled with the current fill
        /// brush.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            var pc = new PointCollection();
            var len = xs.Length;
            for (var i = 0; i < len; i++)
            {
                pc.Add(new Point(xs[i], ys[i]));
            }
            var l2 = new Polygon() { StrokeThickness = _thickness, Stroke = this._stroke, Fill = this._fill };
            if (this._strokePattern != null) l2.StrokeDashArray = GetStrokePattern();
            l2.Points = pc;
            if (_clip != null) l2.Clip = new RectangleGeometry { Rect = _clip.Rect };
            _cnv.Children.Add(l2);
        }

        /// <summary>
        /// Sized to w by h and placed at (x, y). A source that is neither an ImageSource nor a
        /// Stream leaves the Image empty.
        /// </summary>
        public void DrawImage(object source, double x, double y, double w, double h)
        {
            var image = new Image() { Width = w, Height = h };
            Canvas.SetLeft(image, x);
            Canvas.SetTop(image, y);

            if (source is ImageSource)
            {
                image.Source = source as ImageSource;
            }
            else if (source is System.IO.Stream)
            {
                // The using block disposes the stream; OnLoad caching makes EndInit read the whole
                // stream first, so the bitmap stays valid afterward.
                using (var st = source as System.IO.Stream)
                {
                    var bi = new System.Windows.Media.Imaging.BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    bi.StreamSource = st;
                    bi.EndInit();
                    image.Source = bi;
                }
            }
            // The clip moves into image-local coordinates. For example, a clip at (100, 50, 200,
            // 100) with the image at (120, 60) becomes (-20, -10, 200, 100).
            if (this._clip != null)
            {
                image.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.Left - x, this._clip.Rect.Top - y, this._clip.Rect.Width, this._clip.Rect.Height)
                };
            }
            _cnv.Children.Add(image);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            // A negative width or height draws nothing; zero is still drawn.
            if (w < 0 || h < 0) return;
            var line = new System.Windows.Shapes.Rectangle() { Width = w, Height = h, StrokeThickness = _thickness, Stroke = this._stroke };
            if (this._fill != null) line.Fill = this._fill;
            if (this._strokePattern != null) line.StrokeDashArray = this.GetStrokePattern();
            Canvas.SetLeft(line, x);
            Canvas.SetTop(line, y);
            if (this._clip != null)
            {
                line.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.Left - x, this._clip.Rect.Top - y, this._clip.Rect.Width, this._clip.Rect.Height)
                };
            }
            _cnv.Children.Add(line);
        }

        /// <summary>
        /// The bounding box is 2rx by 2ry with its corner at (cx - rx, cy - ry). The clip offset
        /// subtracts that corner, which is why it adds rx and ry back.
        /// </summary>
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var line = new System.Windows.Shapes.Ellipse() { Width = rx * 2, Height = ry * 2, Stroke = this._stroke, StrokeThickness = _thickness };
            if (this._strokePattern != null) line.StrokeDashArray = this.GetStrokePattern();
            if (this._fill != null) line.Fill = this._fill;
            if (this._clip != null)
            {
                line.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.Left - cx + rx, this._clip.Rect.Top - cy + ry, this._clip.Rect.Width, this._clip.Rect.Height)
                };
            }
            Canvas.SetLeft(line, cx - rx);
            Canvas.SetTop(line, cy - ry);
            _cnv.Children.Add(line);
        }

        /// <summary>
        /// With an infinite constraint nothing wraps, so this returns the text's natural size using
        /// the current font.
        /// </summary>
        public _Size MeasureString(string s)
        {
            UpdateFont(_tb);
            _tb.Text = s;
            _tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new _Size(this._tb.DesiredSize.Width, this._tb.DesiredSize.Height);
        }

        /// <summary>
        /// Turns wrapping on for the shared TextBlock and measures within layoutSize. The Wrap
        /// setting stays on _tb, which is harmless for the unbounded overload above.
        /// </summary>
        public _Size MeasureString(string s, _Size layoutSize)
        {
            UpdateFont(_tb);
            _tb.TextWrapping = System.Windows.TextWrapping.Wrap;
            _tb.Text = s;
            _tb.Measure(new Size(layoutSize.Width, layoutSize.Height));
            return new _Size(this._tb.DesiredSize.Width, this._tb.DesiredSize.Height);
        }

        /// <summary>
        /// A null FontFamily or a FontSize of 0 clears that property so the TextBlock falls back to
        /// its default; a null font clears all five properties.
        /// </summary>
        private void UpdateFont(TextBlock tb)
        {
            if (_font != null)
            {
                if (_font.FontFamily != null)
                {
                    tb.FontFamily = _font.FontFamily;
                }
                else
                {
                    tb.ClearValue(System.Windows.Controls.TextBlock.FontFamilyProperty);
                }
                if (_font.FontSize != 0)
                {
                    tb.FontSize = _font.FontSize;
                }
                else
                {
                    tb.ClearValue(System.Windows.Controls.TextBlock.FontSizeProperty);
                }
                tb.FontStyle = _font.FontStyle;
                tb.FontWeight = _font.FontWeight;
                tb.FontStretch = _font.FontStretch;
            }
            else
            {
                tb.ClearValue(System.Windows.Controls.TextBlock.FontFamilyProperty);
                tb.ClearValue(System.Windows.Controls.TextBlock.FontSizeProperty);
                tb.ClearValue(System.Windows.Controls.TextBlock.FontStyleProperty);
                tb.ClearValue(System.Windows.Controls.TextBlock.FontWeightProperty);
                tb.ClearValue(System.Windows.Controls.TextBlock.FontStretchProperty);
            }
        }

        /// <summary>
        /// Returns the shared collection itself, so every shape drawn under one pattern refers to
        /// the same DoubleCollection instance.
        /// </summary>
        private DoubleCollection GetStrokePattern()
        {
            return this._strokePattern;
        }

        /// <summary>
        /// pos is the top-left corner of the text block, and the clip is shifted by pos into the
        /// block's local coordinates.
        /// </summary>
        public void DrawString(string s, _Point pos)
        {
            var tb = new TextBlock() { Text = s, Foreground = this._fill, Margin = new Thickness(0) };
            UpdateFont(tb);

            Canvas.SetLeft(tb, pos.X);
            Canvas.SetTop(tb, pos.Y);
            if (this._clip != null)
            {
                tb.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.Left - pos.X, this._clip.Rect.Top - pos.Y, this._clip.Rect.Width, this._clip.Rect.Height)
                };
            }
            _cnv.Children.Add(tb);
        }

        /// <summary>
        /// Width is fixed to the area width and height is left to the content. Both None and
        /// Truncate map to NoWrap.
        /// </summary>
        public void DrawString(string s, _Rect area, C1.Chart.TextWrapping textWrapping = C1.Chart.TextWrapping.None)
        {
            var tb = new TextBlock() { Text = s, Foreground = this._fill, Margin = new Thickness(0), Width = area.Width };
            switch (textWrapping)
            {
                case C1.Chart.TextWrapping.None:
                    tb.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    break;
                case C1.Chart.TextWrapping.Wrap:
                    tb.TextWrapping = System.Windows.TextWrapping.Wrap;
                    break;
                case C1.Chart.TextWrapping.Truncate:
                    tb.TextWrapping = System.Windows.TextWrapping.NoWrap;
                    break;
            }
            UpdateFont(tb);

            Canvas.SetLeft(tb, area.Left);
            Canvas.SetTop(tb, area.Top);
            if (this._clip != null)
            {
                tb.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.Left - area.Left, this._clip.Rect.Top - area.Top, this._clip.Rect.Width, this._clip.Rect.Height)
                };
            }
            _cnv.Children.Add(tb);
        }

        /// <summary>
        /// pos marks the bottom-left of the text: the block is placed at pos.Y minus the measured
        /// height. The rotation center is converted to block-local coordinates. For example, pos
        /// (100, 200), center (100, 200) and height 16 give local (0, 16), the block's bottom-left
        /// corner.
        /// </summary>
        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            var tb = new TextBlock()
            {
                Text = s,
                Foreground = this._fill,
            };
            UpdateFont(tb);
            // Measures with the shared TextBlock after the same UpdateFont, so the height matches
            // the block being drawn.
            var size = this.MeasureString(s);
            var mColor = C1.Chart.MathUtils.RotateAt(center.X - pos.X, center.Y - pos.Y + size.Height, -angle);
            tb.RenderTransform = new MatrixTransform
            {
                Matrix = mColor
            };

            double x = pos.X, y = pos.Y - size.Height;

            // WPF applies RenderTransform on top of Clip, which is in local coordinates. The clip
            // therefore gets the same local center but the opposite angle to the text's transform.
            if (this._clip != null)
            {
                double cx = center.X - pos.X, cy = center.Y - pos.Y + size.Height;
                var m = C1.Chart.MathUtils.RotateAt(cx, cy, angle);
                tb.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.X - x, this._clip.Rect.Y - y, this._clip.Rect.Width, this._clip.Rect.Height),
                    Transform = new MatrixTransform
                    {
                        Matrix = m
                    }

                };
            }
            Canvas.SetLeft(tb, pos.X);
            Canvas.SetTop(tb, pos.Y - size.Height);
            _cnv.Children.Add(tb);
        }

        /// <summary>
        /// Overwrites the element's Clip only when a clip is set. WPF throws if the element already
        /// has a parent panel.
        /// </summary>
        public void DrawUIElement(UIElement element, double x, double y)
        {
            if (this._clip != null)
            {
                element.Clip = new RectangleGeometry
                {
                    Rect = new Rect(this._clip.Rect.X - x, this._clip.Rect.Y - y, this._clip.Rect.Width, this._clip.Rect.Height)
                };
            }
            Canvas.SetLeft(element, x);
            Canvas.SetTop(element, y);
            _cnv.Children.Add(element);
        }

        /// <summary>
        /// A null rectangle or one with zero or negative width or height turns clipping off rather
        /// than hiding everything.
        /// </summary>
        public void SetClipRect(_Rect? rect)
        {
            if (rect.HasValue && rect.Value.Width > 0 && rect.Value.Height > 0)
            {
                this._clip = new RectangleGeometry { Rect = new Rect(rect.Value.Left, rect.Value.Top, rect.Value.Width, rect.Value.Height) };
            }
            else
            {
                this._clip = null;
            }
        }

        /// <summary>
        /// Angles are in radians, and a radius of zero or less draws nothing.
        /// </summary>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            if (radius <= 0) return;

            double rx = radius, ry = radius;

            var center = new Point(cx, cy);
            // Exact equality with 2π. The sweep is shortened by 0.001 rad because an arc whose
            // start and end points coincide draws nothing.
            bool isCircle = sweep == Math.PI * 2;
            if (sweep == Math.PI * 2)
            {
                sweep = Math.PI * 2 - 0.001;
            }
            double a1 = angle, a2 = angle + sweep;

            double cos1 = Math.Cos(a1), sin1 = Math.Sin(a1), cos2 = Math.Cos(a2), sin2 = Math.Sin(a2);

            // With y pointing down, increasing angle moves clockwise on screen. For example, angle
            // 0 and sweep π/2 give pt1 = (cx + r, cy) and pt2 = (cx, cy + r).
            var pt1 = new Point(center.X + rx * cos1, center.Y + ry * sin1);
            var pt2 = new Point(center.X + rx * cos2, center.Y + ry * sin2);

            // path geometry
            var pf = new PathFigure
            {
                StartPoint = center,
                IsClosed = true,
                Segments = new PathSegmentCollection()
            };
            var line1 = new LineSegment { Point = pt1 };
            var part = new ArcSegment { Point = pt2 };
            pf.IsFilled = true;

            part.Size = new Size(rx, ry);
            // The large-arc flag is needed for sweeps over π; for example, 3π/2 would otherwise
            // take the short way round.
            part.IsLargeArc = (sweep > Math.PI);
            part.SweepDirection = SweepDirection.Clockwise;

            LineSegment z = new LineSegment { Point = center };

            // A full circle starts on the rim and has no spokes to the center, so no radius line
            // shows inside the disc.
            if (!isCircle)
            {
                pf.Segments.Add(line1);
            }
            else
            {
                pf.StartPoint = pt1;
            }

            pf.Segments.Add(part);

            if (!isCircle)
            {
                pf.Segments.Add(z);
            }

            var g = new PathGeometry();
            g.Figures.Add(pf);

            var path = new System.Windows.Shapes.Path
            {
                Stroke = _stroke,
                StrokeThickness = _thickness,
                Data = g
            };
            if (_fill != null) path.Fill = _fill;
            if (this._strokePattern != null) path.StrokeDashArray = GetStrokePattern();

            _cnv.Children.Add(path);
        }

        /// <summary>
        /// A negative inner radius is clamped to 0; at 0, pt3 and pt4 collapse onto the center and
        /// the shape becomes a pie wedge.
        /// </summary>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            if (radius <= 0) return;
            if (innerRadius < 0) innerRadius = 0;

            var center = new Point(cx, cy);
            double rx = radius, ry = radius, irx = innerRadius, iry = innerRadius;
            if (sweep == Math.PI * 2)
            {
                sweep = Math.PI * 2 - 0.001;
            }
            double a1 = angle, a2 = angle + sweep;
            double cos1 = Math.Cos(a1), sin1 = Math.Sin(a1), cos2 = Math.Cos(a2), sin2 = Math.Sin(a2);

            // Outer points pt1 and pt2 and inner points pt4 and pt3 share the start and end
            // angles. The figure runs inner start, out to pt1, along the outer arc to pt2, in to
            // pt3, and back along the inner arc to pt4.
            var pt1 = new Point(center.X + rx * cos1, center.Y + ry * sin1);
            var pt2 = new Point(center.X + rx * cos2, center.Y + ry * sin2);
            var pt3 = new Point(center.X + irx * cos2, center.Y + iry * sin2);
            var pt4 = new Point(center.X + irx * cos1, center.Y + iry * sin1);

            // path geometry
            var pf = new PathFigure
            {
                StartPoint = pt4,
                IsClosed = true,
                Segments = new PathSegmentCollection
                {
                    new LineSegment
                    {
                        Point = pt1
                    },
                    new ArcSegment
                    {
                        Point = pt2
                    },
                    new LineSegment
                    {
                        Point = pt3
                    },
                    new ArcSegment
                    {
                        Point = pt4
                    }
                }
            };
            pf.IsFilled = true;
            // Indexes 1 and 3 are the two ArcSegments from the initializer above. The inner arc
            // runs counterclockwise because it traces the band in reverse.
            var part1 = pf.Segments[1] as ArcSegment;
            part1.Size = new Size(rx, ry);
            part1.IsLargeArc = (sweep > Math.PI);
            part1.SweepDirection = SweepDirection.Clockwise;

            var part2 = pf.Segments[3] as ArcSegment;
            part2.Size = new Size(irx, iry);
            part2.IsLargeArc = (sweep > Math.PI);
            part2.SweepDirection = SweepDirection.Counterclockwise;
            var g = new PathGeometry();
            g.Figures.Add(pf);

            var path = new System.Windows.Shapes.Path
            {
                Stroke = _stroke,
                StrokeThickness = _thickness,
                Data = g
            };

            if (_fill != null) path.Fill = _fill;
            if (this._strokePattern != null) path.StrokeDashArray = GetStrokePattern();
            // The path's points are in canvas coordinates, so the clip rectangle is applied
            // without an offset.
            if (_clip != null) path.Clip = new RectangleGeometry { Rect = _clip.Rect };

            _cnv.Children.Add(path);
        }
    }
}
