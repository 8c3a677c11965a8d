/*
 * Walks a WPF visual tree and replays each visible element as drawing calls on an ElbeLioDocument,
 * scaled and offset into a target rectangle. Render starts RenderVisualTree at the root. For each
 * element it raises the document's drawing event, pushes a clip if the element has one and draws
 * the element through RenderElement. It then recurses into the children in Z order and finally
 * pops the clip. GetBounds maps every element's box into document points through the root's
 * coordinate space, the scale factors and the target rectangle, so all drawing calls share one
 * coordinate system. Paths, including the synthesized check mark, are rasterized into bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace BELVIVAN.Word
{
    internal class RtfElementRenderer
    {
        /// <summary>
        /// Local origin; transforming it gives an element's top-left corner in root coordinates.
        /// </summary>
        static Point _pointEmpty = new Point(0, 0);
        /// <summary>
        /// One shared instance, passed unchanged to every DrawingElementEventArgs.
        /// </summary>
        static ScaleTransform _resXform = new ScaleTransform() { ScaleX = 3.125, ScaleY = 3.125 };
        /// <summary>
        /// Target rectangle in document points; its Left and Top offset every bound computed in
        /// GetBounds.
        /// </summary>
        Rect _rc;
        /// <summary>
        /// Multipliers applied to positions and sizes after they are converted to points.
        /// </summary>
        double _xScale;
        double _yScale;
        ElbeLioDocument _doc;
        internal RtfElementRenderer(ElbeLioDocument doc, Rect rc, double xScale, double yScale)
        {
            _xScale = xScale;
            _yScale = yScale;
            _doc = doc;
            _rc = rc;
        }

        public void Render(FrameworkElement e)
        {
            RenderVisualTree(e, e);
        }

        private void RenderVisualTree(FrameworkElement e, FrameworkElement root)
        {
            // ignore invisible elements
            if (e.Visibility != Visibility.Visible)
                return;

            // raise DrawElement event
            var arg = new DrawingElementEventArgs(e, root, GetBounds(e, root), _resXform);
            // Raised before any clip is pushed or anything drawn, so a handler that sets Handled
            // suppresses the element and its whole subtree.
            _doc.OnDrawingElement(arg);
            if (arg.Handled) return;

            // deal with clipped elements
            var hasClip = e.Clip != null;
            if (hasClip)
            {
                var rc = GetBounds(e, root);
                // Clip bounds are local to the element; converting them to points, scaling them
                // and adding the element's top-left puts them in the same space as GetBounds, e.g.
                // X = ToPoints(10) * _xScale + 50 for an element whose left is 50.
                var clipBounds = ElbeLioDocument.ToPoints(e.Clip.Bounds);
                clipBounds.X = clipBounds.X * _xScale + rc.Left;
                clipBounds.Y = clipBounds.Y * _yScale + rc.Top;
                clipBounds.Width *= _xScale;
                clipBounds.Height *= _yScale;
                _doc.SetClipRect(clipBounds);
            }

            // The element is drawn before its children so they paint over it.
            RenderElement(e, root);

            // initialize container
            var collection = new List<KeyValuePair<FrameworkElement, int>>();

            // Direct FrameworkElement children are collected with their child index. A
            // ContainerVisual child is looked into one level, and its FrameworkElement children
            // all take the container's index. Other visuals are not rendered.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
            {
                var child = VisualTreeHelper.GetChild(e, i) as FrameworkElement;
                if (child != null)
                {
                    collection.Add(new KeyValuePair<FrameworkElement, int>(child, i));
                }
                else
                {
                    var visual = VisualTreeHelper.GetChild(e, i) as ContainerVisual;
                    if (visual != null)
                    {
                        foreach (Visual item in visual.Children)
                        {
                            child = item as FrameworkElement;
                            if (child != null)
                            {
                                collection.Add(new KeyValuePair<FrameworkElement, int>(child, i));
                            }
                        }
                    }
                }
            }

            // Orders painting by Panel.ZIndex, then by child index, so lower Z draws first and
            // later children draw on top, e.g. Z 0 at index 2 draws before Z 1 at index 0.
            collection.Sort(new Comparison<KeyValuePair<FrameworkElement, int>>(
                        delegate(KeyValuePair<FrameworkElement, int> lhs, KeyValuePair<FrameworkElement, int> rhs)
                        {
                            int c = Panel.GetZIndex(lhs.Key).CompareTo(Panel.GetZIndex(rhs.Key));
                            if (c == 0) c = lhs.Value.CompareTo(rhs.Value);
                            return c;
                        }
                   ));


            foreach (var pair in collection)
            {
                RenderVisualTree(pair.Key, root);
            }
            // The clip is reset only after the whole subtree is drawn, so descendants stay clipped
            // too.
            if (hasClip) _doc.ResetClipRect();
        }

        /// <summary>
        /// Draws only the element itself by checking its kind in order and handling the first
        /// match; children are drawn by RenderVisualTree.
        /// </summary>
        private void RenderElement(FrameworkElement e, FrameworkElement root)
        {
            // Faint elements (opacity below 0.8) are not drawn, but their children are still
            // visited by the caller.
            if (e.Opacity < 0.8) return;

            var bounds = GetBounds(e, root);
            var elementType = e.GetType();
            // These types are matched by class name, and their properties are read through
            // reflection.
            var mirrorTypeName = new List<string> { "BulletChrome" };

            if (e is System.Windows.Shapes.Rectangle)
            {
                var r = (System.Windows.Shapes.Rectangle)e;
                // A Rectangle gets a uniform border from StrokeThickness and square corners.
                var thickness = new Thickness(r.StrokeThickness);
                StrokeFillRect(_doc, e, bounds, r.Fill, r.Stroke, thickness, new Size(0, 0));
                return;
            }
            else if (e is System.Windows.Shapes.Ellipse)
            {
                var ellipse = (System.Windows.Shapes.Ellipse)e;
                // The fill is always drawn, and GetColor yields Transparent for unsupported
                // brushes; an outline follows only for a positive stroke thickness.
                _doc.FillEllipse(GetColor(ellipse.Fill), bounds);
                if (ellipse.StrokeThickness > 0)
                {
                    var pen = new Pen(GetColor(ellipse.Stroke), ellipse.StrokeThickness);
                    _doc.DrawEllipse(pen, bounds);
                    return;
                }
            }
            else if (e is System.Windows.Controls.Border) // has to be before panel
            {
                var border = (Border)e;
                var corners = new Size(border.CornerRadius.TopLeft, border.CornerRadius.TopLeft);
                StrokeFillRect(_doc, e, bounds, border.Background, border.BorderBrush, border.BorderThickness, corners);
                return;
            }
            else if (e is System.Windows.Controls.TextBlock)
            {
                var tb = (System.Windows.Controls.TextBlock)e;
                _doc.DrawString(tb, bounds, true);
                return;
            }
            else if (e.GetType().Name == "TextBoxView") // has to be before panel
            {
                // Walks up the visual parents until a TextBox is found; if the top is reached
                // first, nothing is drawn.
                DependencyObject container = e;
                do
                {
                    container = VisualTreeHelper.GetParent(container);
                    if (container == null)
                        return;
                }
                while (!(container is TextBox));

                var tbox = (TextBox)container;
                // A temporary TextBlock carries the TextBox's text and font settings so the same
                // DrawString path serves both, while the bounds come from the TextBoxView.
                _doc.DrawString(new System.Windows.Controls.TextBlock()
                {
                    HorizontalAlignment = tbox.HorizontalAlignment,
                    VerticalAlignment = tbox.VerticalAlignment,
                    Clip = tbox.Clip,
                    Text = tbox.Text,
                    TextAlignment = tbox.TextAlignment,
                    TextWrapping = tbox.TextWrapping,
                    FontFamily = tbox.FontFamily,
                    FontSize = tbox.FontSize,
                    FontWeight = tbox.FontWeight,
                    FontStretch = tbox.FontStretch,
                    FontStyle = tbox.FontStyle,
                    Foreground = tbox.Foreground
                }, bounds, false);
                return;
            }
            else if (e is System.Windows.Controls.Image)
            {
                var img = (System.Windows.Controls.Image)e;
                BitmapSource bmp = img.Source as BitmapSource;
                var parent = img.Parent as FrameworkElement;
                // With a FrameworkElement parent, the parent's bounds are passed as well;
                // exceptions while copying or drawing are caught so the walk continues.
                if (bmp != null && parent != null)
                {
                    var parentBounds = GetBounds(parent, root);
                    try
                    {
                        var wb = new WriteableBitmap(bmp);
                        _doc.DrawImage(wb, bounds, parentBounds);
                    }
                    catch { }
                } 
                else if (bmp != null)
                {
                    var wb = new WriteableBitmap(bmp);
                    _doc.DrawImage(wb, bounds);
                    return;
                }
            }
            else if (e is System.Windows.Controls.Panel)
            {
                var panel = (System.Windows.Controls.Panel)e;
                // Panels draw only their background; their children come from the recursion.
                _doc.FillRectangle(GetColor(panel.Background), bounds);
                return;
            }
            else if (e is Path)
            {
                var path = (Path)e;
                DrawPath(path, bounds);
                return;
            }
            else if (e is Line)
            {
                var line = (Line)e;
                // Line endpoints are relative to the element, so each is converted to points and
                // added to the element's scaled origin; a dash array, when present, is copied as a
                // custom pattern.
                var pen = new Pen(GetColor(line.Stroke), ElbeLioDocument.ToPoints(line.StrokeThickness));
                if (line.StrokeDashArray.Count > 0)
                {
                    pen.DashOffset = ElbeLioDocument.ToPoints(line.StrokeDashOffset);
                    pen.DashStyle = DashStyle.Custom;
                    pen.DashPattern = line.StrokeDashArray.ToArray();
                }

                _doc.DrawLine(pen, bounds.X + ElbeLioDocument.ToPoints(line.X1), bounds.Y + ElbeLioDocument.ToPoints(line.Y1), bounds.X + ElbeLioDocument.ToPoints(line.X2), bounds.Y + ElbeLioDocument.ToPoints(line.Y2));
                return;
            }
            else if (mirrorTypeName.Contains(elementType.Name))
            {
                // create FrameworkElement Mirror
                var background = elementType.GetProperty("Background").GetValue(e, null) as Brush;
                // Missing brushes default to a white fill and a black border one unit thick.
                var border = elementType.GetProperty("BorderBrush").GetValue(e, null) as Brush;
                var t = new Thickness(1);
                StrokeFillRect(_doc, e, bounds,
                    background ?? Brushes.White, border ?? Brushes.Black, t, new Size(0, 0));

                // special case CheckBox
                if (elementType.Name == "BulletChrome")
                {
                    // True draws a check path, null draws a smaller inner rectangle inset by 2 on
                    // each side, and false leaves only the box.
                    var check = elementType.GetProperty("IsChecked").GetValue(e, null) as bool?;
                    if (check == true)
                    {
                        var path = new System.Windows.Shapes.Path()
                        {
                            Opacity = 1.0,
                            Margin = new Thickness(1),
                            Stretch = Stretch.None,
                            Fill = Brushes.Black,
                            SnapsToDevicePixels = true,
                        };
                        path.Data = Geometry.Parse("F1 M 9.97498,1.22334L 4.6983,9.09834L 4.52164,9.09834L 0,5.19331L 1.27664,3.52165L 4.255,6.08833L 8.33331,1.52588e-005L 9.97498,1.22334 Z");

                        // The path is placed in a Canvas sized to the element, and Measure and
                        // Arrange give it an actual size so CreateBitmap can rasterize it.
                        var canvas = new System.Windows.Controls.Canvas()
                        {
                            Width = e.ActualWidth,
                            Height = e.ActualHeight,
                        };
                        canvas.Children.Add(path);
                        canvas.Measure(e.RenderSize);
                        canvas.Arrange(new Rect(e.RenderSize));

                        var s = -1.5;
                        // Inflating by -1.5 times the 1-unit margin shrinks the bounds by 1.5 on
                        // every side, e.g. 14×14 becomes 11×11.
                        bounds.Inflate(path.Margin.Left * s, path.Margin.Top * s);
                        DrawPath(path, bounds);
                        return;
                    }
                    else if (check == null)
                    {
                        bounds.Inflate(-2, -2);
                        // Black fill with the background brush as the border.
                        StrokeFillRect(_doc, e, bounds,
                            Brushes.Black, background, t, new Size(0, 0));
                    }
                }
            }
        }

        /// <summary>
        /// The path is rasterized at its own size and then drawn into the given bounds.
        /// </summary>
        private void DrawPath(Path path, Rect bounds)
        {
            var wb = new WriteableBitmap(CreateBitmap(path));
            _doc.DrawImage(wb, bounds);
        }

        static BitmapSource CreateBitmap(FrameworkElement element)
        {
            // Size is rounded up to whole pixels and forced to at least 1 for RenderTargetBitmap,
            // e.g. 10.2×0 becomes 11×1; 96 DPI gives one pixel per device-independent unit.
            var w = (int)Math.Ceiling(element.ActualWidth);
            var h = (int)Math.Ceiling(element.ActualHeight);
            w = w == 0 ? 1 : w;
            h = h == 0 ? 1 : h;

            var rtb = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Default);
            rtb.Render(element);
            return rtb;
        }


        private Rect GetBounds(FrameworkElement e, FrameworkElement root)
        {
            return GetBounds(e, root, e.RenderSize);
        }
      
        private Rect GetBounds(FrameworkElement e, FrameworkElement root, Size sz)
        {
            // Both corners are transformed into root space, and absolute differences keep the size
            // positive even when a transform flips an axis.
            var pt = e.TransformToVisual(root).Transform(_pointEmpty);
            var p2 = e.TransformToVisual(root).Transform(new Point(sz.Width, sz.Height));
            var rc = new Rect(pt.X, pt.Y, Math.Abs(p2.X - pt.X), Math.Abs(p2.Y - pt.Y));
            if (e.FlowDirection == FlowDirection.RightToLeft)
            {
                // Right-to-left elements have X mirrored against the root width, e.g. root 200, X
                // 30 and width 50 give 120.
                rc.X = root.RenderSize.Width - rc.X - sz.Width;
            }

            // get relative bounds
            var br = ElbeLioDocument.ToPoints(rc);

            // adjust for scale factor
            var x = br.Left * _xScale + _rc.Left;
            var y = br.Top * _yScale + _rc.Top;
            var w = br.Width * _xScale;
            var h = br.Height * _yScale;

            // done
            return new Rect(x, y, w, h);
        }

        /// <summary>
        /// Reads the element's X and Y scale from its transform to the root; stays 1,1 without a
        /// parent or when the transform is not a MatrixTransform, since the failed cast is caught.
        /// </summary>
        internal static Point GetScaleTransform(FrameworkElement e)
        {
            var m = Matrix.Identity;
            if (e != null && e.Parent != null)
            {
                try
                {
                    m = ((MatrixTransform)e.TransformToVisual(null)).Matrix;
                }
                catch 
                { }
            }
            return new Point(m.M11, m.M22);
        }

        /// <summary>
        /// Solid brushes give their color and gradients an average; any other brush, or null, gives
        /// Transparent.
        /// </summary>
        private static Color GetColor(Brush br)
        {
            var solid = br as SolidColorBrush;
            if (solid != null)
            {
                return solid.Color;
            }

            var lgb = br as LinearGradientBrush;
            if (lgb != null)
            {
                return GetColor(lgb.GradientStops);
            }

            var rgb = br as RadialGradientBrush;
            if (rgb != null)
            {
                return GetColor(rgb.GradientStops);
            }

            return Colors.Transparent;
        }

        /// <summary>
        /// Averages the stop colors with integer division, ignoring offsets and alpha, e.g. pure
        /// red and pure blue give (127, 0, 127), always opaque.
        /// </summary>
        private static Color GetColor(GradientStopCollection gsc)
        {
            int r = 0, g = 0, b = 0;
            foreach (var gs in gsc)
            {
                var c = gs.Color;
                r += c.R; g += c.G; b += c.B;
            }
            return Color.FromArgb(255, (byte)(r / gsc.Count), (byte)(g / gsc.Count), (byte)(b / gsc.Count));
        }

        /// <summary>
        /// Fills first, then draws borders, whose widths are scaled by the element's own transform
        /// scale and converted to points.
        /// </summary>
        private static void StrokeFillRect(ElbeLioDocument doc, FrameworkElement e, Rect rc, Brush fill, Brush stroke, Thickness thickness, Size corners)
        {
            var m = GetScaleTransform(e);

            // fill background
            doc.FillRectangle(GetColor(fill), rc, corners);

            // draw borders
            var th = thickness;
            // Equal sides draw one outline with the corner radii; a zero thickness draws no border
            // at all.
            if (th.Top == th.Bottom && th.Top == th.Left && th.Top == th.Right)
            {
                if (th.Top > 0)
                {
                    var thk = ElbeLioDocument.ToPoints(th.Left * m.X);
                    var pen = new Pen(GetColor(stroke), thk);
                    doc.DrawRectangle(pen, rc, corners);
                }
            }
            else
            {
                var color = GetColor(stroke);
                if (th.Left > 0)
                {
                    var lt = ElbeLioDocument.ToPoints(th.Left * m.X);
                    // Unequal sides are drawn as separate filled strips along each edge.
                    doc.FillRectangle(color, CreateSafeRect(rc.X, rc.Y, lt, rc.Height));
                }
                if (th.Top > 0)
                {
                    var tt = ElbeLioDocument.ToPoints(th.Top * m.Y);
                    doc.FillRectangle(color, CreateSafeRect(rc.X, rc.Y, rc.Width, tt));
                }
                if (th.Right > 0)
                {
                    var rt = ElbeLioDocument.ToPoints(th.Right * m.X);
                    // The right strip is anchored at the right edge, e.g. Right 100 and width 4
                    // give X 96.
                    doc.FillRectangle(color, CreateSafeRect(rc.Right - rt, rc.Y, rt, rc.Height));
                }
                if (th.Bottom > 0)
                {
                    var bt = ElbeLioDocument.ToPoints(th.Bottom * m.Y);
                    doc.FillRectangle(color, CreateSafeRect(rc.X, rc.Bottom - bt, rc.Width, bt));
                }
            }
        }

        /// <summary>
        /// A negative width is flipped and x moved left by that amount, so the same span is
        /// covered, e.g. x 10 and w -4 become x 6 and w 4.
        /// </summary>
        private static Rect CreateSafeRect(double x, double y, double w, double h)
        {
            if (w < 0)
            {
                w = -w;
                x -= w;
            }
            return new Rect(x, y, w, h);
        }
    }
}
