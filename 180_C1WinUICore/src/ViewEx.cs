/*
 * Extension methods that give WinUI elements a uniform set of view operations, each mapped onto
 * one or a few XAML properties or helper calls: hit-test visibility, opacity, visibility,
 * clipping, brushes, margins, fonts, render transforms, layout passes, tree walks, hit testing and
 * capture to image bytes. Most methods are stateless wrappers. SetClipToBounds is the exception:
 * it keeps a SizeChanged handler on the element that keeps the clip in step with its size. The
 * tree helpers build on one another: GetChildren recurses through Children, and GetParents loops
 * over GetParent. GetImage chains several awaited WinUI imaging calls before handing the pixels to
 * WriteableBitmapEx.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    public static partial class ViewEx
    {
        internal static bool IsUserInteractionEnabled(this FrameworkElement view)
        {
            return view.IsHitTestVisible;
        }

        internal static void SetUserInteractionEnabled(this FrameworkElement view, bool userInteractionEnabled)
        {
            view.IsHitTestVisible = userInteractionEnabled;
        }

        internal static double GetAlpha(this FrameworkElement view)
        {
            return view.Opacity;
        }

        internal static void SetAlpha(this FrameworkElement view, double alpha)
        {
            view.Opacity = alpha;
        }

        /// <summary>
        /// Only Visible counts as visible, so an element that is Collapsed reports false.
        /// </summary>
        internal static bool IsVisible(this FrameworkElement view)
        {
            return view.Visibility == Visibility.Visible;
        }

        internal static void SetVisible(this FrameworkElement view, bool visible)
        {
            // Hiding uses Collapsed rather than a hidden-but-sized state, so a hidden element
            // takes no layout space.
            view.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        internal static void SetClipToBounds(this FrameworkElement view, bool clipToBounds)
        {
            // Turning clipping off clears any clip, including one set by SetClipToRect, and that
            // also stops the resize handler below from putting the clip back.
            if (!clipToBounds)
            {
                view.Clip = null;
                return;
            }

            // The clip always starts at the element's own origin and covers its current actual
            // size; for example, a 200 by 100 element gets the clip rectangle (0, 0, 200, 100).
            Action<FrameworkElement> updateClip = element =>
            {
                element.Clip = new RectangleGeometry { Rect = new Rect(0, 0, element.ActualWidth, element.ActualHeight) };
            };

            // Actual size changes after layout, so the clip is rebuilt on each resize, but only
            // while a clip is still present; this lets a later call with false switch the tracking
            // off by clearing Clip.
            view.SizeChanged += (s, e) =>
            {
                if (s is FrameworkElement element && element.Clip != null)
                {
                    updateClip(element);
                }
            };

            // The first clip is applied at once, so an element that is already laid out is clipped
            // before any resize happens.
            updateClip(view);
        }

        internal static void SetClipToRect(this FrameworkElement view, Rect? rect)
        {
            if (rect.HasValue)
            {
                // An existing clip geometry is reused and only its Rect is changed, so repeated
                // calls do not allocate a new geometry each time.
                var clip = view.Clip;
                if (clip == null)
                {
                    view.Clip = clip = new RectangleGeometry();
                }

                clip.Rect = rect.Value;
            }
            else
            {
                view.Clip = null;
            }
        }

        internal static void SetBackground(this Control view, Brush brush)
        {
            view.Background = brush;
        }

        internal static void SetForeground(this Control view, Brush brush)
        {
            if (brush == null)
            {
                // A null brush clears the local value instead of assigning null, so the inherited
                // or styled foreground takes effect again.
                view.ClearValue(Control.ForegroundProperty);
            }
            else
            {
                view.Foreground = brush;
            }
        }

        internal static bool Focus(this Control view)
        {
            // The cast to UIElement calls the framework's Focus with programmatic focus state, not
            // this extension method again; the result tells whether focus was taken.
            return ((UIElement)view).Focus(FocusState.Programmatic);
        }

        internal static void SetMargin(this FrameworkElement view, double uniformLength)
        {
            SetMargin(view, ThicknessEx.Create(uniformLength));
        }

        internal static void SetMargin(this FrameworkElement view, Thickness thickness)
        {
            view.Margin = thickness;
        }

        internal static Thickness GetMargin(this FrameworkElement view)
        {
            return view.Margin;
        }

        internal static void SetPadding(this FrameworkElement view, Thickness thickness)
        {
            // Only Control has Padding, so for any other element this call has no effect.
            if (view is Control control)
            {
                control.Padding = thickness;
            }
        }

        internal static void SetAlignments(this FrameworkElement view, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            view.HorizontalAlignment = horizontalAlignment;
            view.VerticalAlignment = verticalAlignment;
        }

        internal static void SetFont(this Control view, C1Font font)
        {
            // Size and family are applied only when usable (a size accepted by DoubleEx.IsFinite,
            // a family name that is not blank), leaving the control's current values otherwise;
            // weight and style are always assigned.
            if (DoubleEx.IsFinite(font.FontSize))
            {
                view.FontSize = font.FontSize;
            }

            if (!string.IsNullOrWhiteSpace(font.FontFamily))
            {
                view.FontFamily = new FontFamily(font.FontFamily);
            }

            view.FontWeight = font.FontWeight;
            view.FontStyle = font.FontStyle;
        }

        internal static bool IsRTL(this FrameworkElement view)
        {
            return view.FlowDirection == FlowDirection.RightToLeft;
        }

        internal static double GetRenderScaleX(this FrameworkElement elem)
        {
            // A CompositeTransform is checked first; otherwise GetTransform looks for a
            // ScaleTransform in the render transform, and with neither present the identity scale
            // 1.0 is returned.
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                return compositeTransform.ScaleX;
            }

            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                return scaleTransform.ScaleX;
            }

            return 1.0;
        }

        internal static double GetRenderScaleY(this FrameworkElement elem)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                return compositeTransform.ScaleY;
            }

            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                return scaleTransform.ScaleY;
            }

            return 1.0;
        }

        internal static void SetRenderScaleX(this FrameworkElement elem, double scaleX)
        {
            // The setters create no transform: if the element has neither a CompositeTransform nor
            // a transform that GetTransform finds, the value is dropped, so a suitable
            // RenderTransform must be in place beforehand.
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.ScaleX = scaleX;
            }

            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = scaleX;
            }
        }

        internal static void SetRenderScaleY(this FrameworkElement elem, double scaleY)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.ScaleY = scaleY;
            }

            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleY = scaleY;
            }
        }

        internal static void SetRenderScale(this FrameworkElement elem, double uniformScale)
        {
            SetRenderScale(elem, uniformScale, uniformScale);
        }

        internal static void SetRenderScale(this FrameworkElement elem, double scaleX, double scaleY)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.ScaleX = scaleX;
                compositeTransform.ScaleY = scaleY;
            }

            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = scaleX;
                scaleTransform.ScaleY = scaleY;
            }
        }

        internal static double GetRenderTranslateX(this FrameworkElement elem)
        {
            // With no CompositeTransform or TranslateTransform found, the element is treated as
            // not translated and 0.0 is returned.
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                return compositeTransform.TranslateX;
            }

            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                return translateTransform.X;
            }

            return 0.0;
        }

        internal static double GetRenderTranslateY(this FrameworkElement elem)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                return compositeTransform.TranslateY;
            }

            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                return translateTransform.Y;
            }

            return 0.0;
        }

        internal static void SetRenderTranslateX(this FrameworkElement elem, double translateX)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.TranslateX = translateX;
            }

            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                translateTransform.X = translateX;
            }
        }

        internal static void SetRenderTranslateY(this FrameworkElement elem, double translateY)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.TranslateY = translateY;
            }

            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                translateTransform.Y = translateY;
            }
        }

        internal static void SetRenderTranslate(this FrameworkElement elem, double translateX, double translateY)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.TranslateX = translateX;
                compositeTransform.TranslateY = translateY;
            }

            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                translateTransform.X = translateX;
                translateTransform.Y = translateY;
            }
        }

        internal static double GetRenderRotation(this FrameworkElement elem)
        {
            // Rotation is in degrees, read from the CompositeTransform or a RotateTransform, and
            // 0.0 when neither is present.
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                return compositeTransform.Rotation;
            }

            var rotateTransform = GetTransform<RotateTransform>(elem.RenderTransform);
            if (rotateTransform != null)
            {
                return rotateTransform.Angle;
            }

            return 0.0;
        }

        internal static void SetRenderRotation(this FrameworkElement elem, double angle)
        {
            if (elem.RenderTransform is CompositeTransform compositeTransform)
            {
                compositeTransform.Rotation = angle;
            }

            var rotateTransform = GetTransform<RotateTransform>(elem.RenderTransform);
            if (rotateTransform != null)
            {
                rotateTransform.Angle = angle;
            }
        }

        internal static double GetActualWidth(this FrameworkElement view)
        {
            return view.ActualWidth;
        }

        internal static double GetActualHeight(this FrameworkElement view)
        {
            return view.ActualHeight;
        }

        internal static void InvalidateMeasure(this FrameworkElement view)
        {
            view.InvalidateMeasure();
        }

        internal static void InvalidateArrange(this FrameworkElement view)
        {
            view.InvalidateArrange();
        }

        internal static void UpdateLayout(this FrameworkElement view)
        {
            view.UpdateLayout();
        }

        internal static void InvalidateDrawing(this FrameworkElement view)
        {
            // no need
        }

        internal static Size GetMeasureSize(this FrameworkElement view, Windows.Foundation.Size availableSize,
            bool exactWidth = true, bool exactHeight = true)
        {
            // Measure runs a real layout measure pass on the element, so DesiredSize read straight
            // afterwards reflects the given available size.
            view.Measure(availableSize);
            return view.DesiredSize;
        }

        internal static Size GetDesiredSize(this FrameworkElement view)
        {
            return view.DesiredSize;
        }

        internal static void Arrange(this FrameworkElement view, Rect rect)
        {
            view.Arrange(rect);
        }

        internal static void ArrangeInCanvas(this FrameworkElement view, Rect rect)
        {
            // Canvas reads the Left and Top attached properties, so the position takes effect only
            // when the element's parent is a Canvas; the size is fixed through explicit Width and
            // Height rather than an arrange pass.
            view.Width = rect.Width;
            view.Height = rect.Height;
            Microsoft.UI.Xaml.Controls.Canvas.SetLeft(view, rect.Left);
            Microsoft.UI.Xaml.Controls.Canvas.SetTop(view, rect.Top);
        }

        internal static void SetZIndex(this FrameworkElement view, float zIndex)
        {
            // The float is truncated toward zero by the cast, so 2.7 becomes 2 and -1.5 becomes
            // -1.
            Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(view, (int)zIndex);
        }

        /// <summary>
        /// Walks the subtree depth first, each node before its descendants; for a root with
        /// children A (containing A1) and B, the default call yields root, A, A1, B. The walk is
        /// lazy, so the tree is read as it is enumerated.
        /// </summary>
        internal static IEnumerable<FrameworkElement> GetChildren(this FrameworkElement view, bool includeSelf = true, bool recursive = true)
        {
            if (view == null)
            {
                yield break;
            }

            if (includeSelf)
            {
                yield return view;
            }

            foreach (var child in view.Children())
            {
                yield return child;

                if (recursive)
                {
                    // Descendants are requested with includeSelf false because the child itself
                    // was already yielded just above.
                    foreach (var c in child.GetChildren(false, true))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static IEnumerable<T> GetChildren<T>(this FrameworkElement elem) where T : FrameworkElement
        {
            // Uses the default full walk including the element itself, so elem is in the result
            // when it is a T; OfType also drops null entries.
            var c = elem.GetChildren();
            return c.OfType<T>();
        }

        public static IEnumerable<FrameworkElement> GetAllParents(this FrameworkElement elem)
        {
            // Yields ancestors only, nearest first, and follows the visual tree alone.
            return GetParents(elem, false, false);
        }
        
        internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement elem, bool includeSelf = true, bool lookOutsideVisualTree = false)
        {
            if (elem == null)
            {
                yield break;
            }

            if (includeSelf)
            {
                yield return elem;
            }

            // The loop climbs one level at a time and stops at the first parent that is missing or
            // is not a FrameworkElement.
            for (var current = elem; GetParent(current, lookOutsideVisualTree) is FrameworkElement parent; current = parent)
            {
                yield return parent;
            }
        }

        internal static FrameworkElement GetParent(this FrameworkElement current, bool lookOutsideVisualTree = false)
        {
            // The visual parent is tried first; the logical Parent is used only when asked and the
            // visual one is absent or not a FrameworkElement.
            var parent = VisualTreeHelper.GetParent(current) as FrameworkElement;
            if (parent == null && lookOutsideVisualTree)
            {
                parent = current.Parent as FrameworkElement;
            }

            return parent;
        }

        internal static IEnumerable<FrameworkElement> Children(this FrameworkElement view)
        {
            // Panels yield their Children collection; any other element yields its visual children
            // through VisualTreeHelper, which for a templated control means its template root. A
            // child that is not a FrameworkElement is yielded as null.
            if (view is Microsoft.UI.Xaml.Controls.Panel panel)
            {
                foreach (UIElement child in panel.Children)
                {
                    yield return child as FrameworkElement;
                }
            }
            else
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(view); i++)
                {
                    var viewGrid = VisualTreeHelper.GetChild(view, i);
                    yield return viewGrid as FrameworkElement;
                }
            }
        }

        internal static void AddChild(this Microsoft.UI.Xaml.Controls.Panel view, FrameworkElement child)
        {
            view.Children.Add(child);
        }

        internal static void InsertChild(this Microsoft.UI.Xaml.Controls.Panel view, int index, FrameworkElement child)
        {
            view.Children.Insert(index, child);
        }

        internal static void RemoveChild(this Microsoft.UI.Xaml.Controls.Panel view, FrameworkElement child)
        {
            view.Children.Remove(child);
        }

        internal static int GetChildIndex<T>(this Microsoft.UI.Xaml.Controls.Panel view, T child) where T : FrameworkElement
        {
            return view.Children.IndexOf(child);
        }

        internal static void ClearChildren(this Microsoft.UI.Xaml.Controls.Panel view)
        {
            view.Children.Clear();
        }

        internal static Windows.Foundation.Point GetPosition(this FrameworkElement view)
        {
            // TransformToVisual(null) maps into root coordinates, so transforming the origin (0,
            // 0) gives the element's top-left corner relative to the root.
            return TransformEx.Transform(view.TransformToVisual(null), new Point(0, 0));
        }

        internal static FrameworkElement HitTest(this FrameworkElement view, Point point,
            double zoomScale = 1.0)
        {
            // The point is in host coordinates and the search is limited to view's subtree; the
            // first FrameworkElement returned is taken, or null when nothing is under the point.
            return VisualTreeHelper.FindElementsInHostCoordinates(point, view).OfType<FrameworkElement>()
                .FirstOrDefault();
        }

        public static async Task<byte[]> GetImage(this FrameworkElement view)
        {
            // https://docs.microsoft.com/en-us/windows/uwp/gaming/render-a-view-to-an-image
            var renderTargetBitmap = new RenderTargetBitmap();
            // RenderAsync draws the element's current visual into the bitmap; its pixel size can
            // differ from ActualWidth and ActualHeight when display scaling applies.
            await renderTargetBitmap.RenderAsync(view);

            var pixelBuffer = await renderTargetBitmap.GetPixelsAsync();
            var pixels = pixelBuffer.ToArray();

            // convert RenderTargetBitmap to WriteableBitmap (the latter actually can be exported to file/byte[])
            var writableBitmap = new WriteableBitmap(renderTargetBitmap.PixelWidth, renderTargetBitmap.PixelHeight);

            using (var stream = writableBitmap.PixelBuffer.AsStream())
            {
                await stream.WriteAsync(pixels, 0, pixels.Length);
            }

            // Encoding the pixels into the returned bytes is left to WriteableBitmapEx.ToArray.
            return await WriteableBitmapEx.ToArray(writableBitmap);
        }

        internal static bool IsDesignTime(this FrameworkElement view)
        {
            // The flag is global to the process and does not depend on the element passed in.
            return DesignMode.DesignModeEnabled;
        }
    }
}
