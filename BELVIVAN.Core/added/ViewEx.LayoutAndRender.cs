// Written for the build: the ViewEx members the WPF grid (BELVIVAN.Grid, read from the WinUI grid 163/096) calls
// that the WPF ViewEx lacks, the WPF forms of 180's members of the same names.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        internal static bool IsUserInteractionEnabled(this FrameworkElement view)
        {
            return view.IsHitTestVisible;
        }

        internal static double GetAlpha(this FrameworkElement view)
        {
            return view.Opacity;
        }

        internal static void InvalidateMeasure(FrameworkElement view)
        {
            view.InvalidateMeasure();
        }

        /// <summary>
        /// Sets both offsets of the element's TranslateTransform (alone or in a transform group).
        /// </summary>
        internal static void SetRenderTranslate(this FrameworkElement elem, double translateX, double translateY)
        {
            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                translateTransform.X = translateX;
                translateTransform.Y = translateY;
            }
        }

        /// <summary>
        /// Sizes the element to the rectangle and places it at the rectangle's corner in its canvas.
        /// </summary>
        internal static void ArrangeInCanvas(this FrameworkElement view, Rect rect)
        {
            view.Width = rect.Width;
            view.Height = rect.Height;
            Canvas.SetLeft(view, rect.Left);
            Canvas.SetTop(view, rect.Top);
        }

        /// <summary>
        /// The fractional part is dropped: 1.9 and 1.0 are both z-index 1.
        /// </summary>
        internal static void SetZIndex(this FrameworkElement view, float zIndex)
        {
            Panel.SetZIndex(view, (int)zIndex);
        }

        /// <summary>
        /// A null rect removes the clip; a value reuses the element's rectangle clip when it has one.
        /// </summary>
        internal static void SetClipToRect(this FrameworkElement view, Rect? rect)
        {
            if (rect.HasValue)
            {
                if (view.Clip is RectangleGeometry clip && !clip.IsFrozen)
                {
                    clip.Rect = rect.Value;
                }
                else
                {
                    view.Clip = new RectangleGeometry(rect.Value);
                }
            }
            else
            {
                view.Clip = null;
            }
        }

        /// <summary>
        /// The element (with includeSelf) and its visual parents, nearest first; the logical parent is taken only
        /// on request, where there is no visual parent.
        /// </summary>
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

            for (var current = elem; GetParent(current, lookOutsideVisualTree) is FrameworkElement parent; current = parent)
            {
                yield return parent;
            }
        }

        internal static FrameworkElement GetParent(this FrameworkElement current, bool lookOutsideVisualTree = false)
        {
            var parent = VisualTreeHelper.GetParent(current) as FrameworkElement;
            if (parent == null && lookOutsideVisualTree)
            {
                parent = current.Parent as FrameworkElement;
            }

            return parent;
        }
    }
}

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        internal static bool IsRTL(this FrameworkElement view)
        {
            return view.FlowDirection == FlowDirection.RightToLeft;
        }

        /// <summary>
        /// A null brush clears the control's own background, leaving it to its style.
        /// </summary>
        internal static void SetBackground(this Control view, Brush brush)
        {
            if (brush == null)
                view.ClearValue(Control.BackgroundProperty);
            else
                view.Background = brush;
        }

        /// <summary>
        /// A null brush clears the control's own foreground, leaving it to its style.
        /// </summary>
        internal static void SetForeground(this Control view, Brush brush)
        {
            if (brush == null)
                view.ClearValue(Control.ForegroundProperty);
            else
                view.Foreground = brush;
        }

        /// <summary>
        /// Sets the vertical scale of the element's ScaleTransform (alone or in a transform group).
        /// </summary>
        internal static void SetRenderScaleY(this FrameworkElement elem, double scaleY)
        {
            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleY = scaleY;
            }
        }

        /// <summary>
        /// Sets the angle of the element's RotateTransform (alone or in a transform group).
        /// </summary>
        internal static void SetRenderRotation(this FrameworkElement elem, double angle)
        {
            var rotateTransform = GetTransform<RotateTransform>(elem.RenderTransform);
            if (rotateTransform != null)
            {
                rotateTransform.Angle = angle;
            }
        }

        internal static void RemoveChild(this Panel view, FrameworkElement child)
        {
            view.Children.Remove(child);
        }

        internal static int GetChildIndex<T>(this Panel view, T child) where T : FrameworkElement
        {
            return view.Children.IndexOf(child);
        }
    }

    internal static partial class KeyboardEx
    {
        /// <summary>
        /// The Command key is the Mac's; a Windows keyboard has none.
        /// </summary>
        public static bool IsCommandPressed(this System.Windows.Input.KeyEventArgs keyEvent) => false;
    }
}

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        /// <summary>
        /// Whether the element's Visibility is Visible (WPF's IsVisible also asks whether it is shown in a window).
        /// </summary>
        internal static bool GetIsVisible(this FrameworkElement view)
        {
            return view.Visibility == Visibility.Visible;
        }
    }
}

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        internal static void SetMargin(this FrameworkElement view, Thickness margin)
        {
            view.Margin = margin;
        }
    }
}
