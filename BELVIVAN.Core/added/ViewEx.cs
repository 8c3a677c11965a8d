// WPF edition of the ViewEx members that C1Border and the WPF controls call (180's ViewEx is written against
// WinUI's transforms, focus states and bitmaps).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        /// <summary>
        /// Asks WPF to render the element again.
        /// </summary>
        internal static void InvalidateDrawing(this FrameworkElement view)
        {
            view.InvalidateVisual();
        }

        internal static void AddChild(this Panel view, FrameworkElement child)
        {
            view.Children.Add(child);
        }

        internal static void ClearChildren(this Panel view)
        {
            view.Children.Clear();
        }

        /// <summary>
        /// The element's parents, nearest first: visual parents, or the logical parent where there is no visual one.
        /// </summary>
        public static IEnumerable<FrameworkElement> GetAllParents(this FrameworkElement elem)
        {
            DependencyObject current = elem;
            while (current != null)
            {
                current = (current is Visual ? VisualTreeHelper.GetParent(current) : null) ?? LogicalTreeHelper.GetParent(current);
                if (current is FrameworkElement parent)
                {
                    yield return parent;
                }
            }
        }

        /// <summary>
        /// The element's visual children that are framework elements.
        /// </summary>
        internal static IEnumerable<FrameworkElement> Children(this FrameworkElement view)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(view); i++)
            {
                if (VisualTreeHelper.GetChild(view, i) is FrameworkElement child)
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// The element (when includeSelf) and its visual descendants (all of them when recursive, else the
        /// children only), depth first.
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
                    foreach (var c in child.GetChildren(false, true))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the element and everything below it measure and draw again.
        /// </summary>
        internal static void InvalidateVisualTree(this UIElement element)
        {
            element.InvalidateMeasure();
            element.InvalidateVisual();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                if (VisualTreeHelper.GetChild(element, i) is UIElement child)
                {
                    child.InvalidateVisualTree();
                }
            }
        }

        /// <summary>
        /// The transform from the element to another visual; to the element's root when none is given.
        /// </summary>
        internal static GeneralTransform C1TransformToVisual(this Visual view, Visual visual)
        {
            if (visual == null)
            {
                visual = view;
                for (var parent = VisualTreeHelper.GetParent(view) as Visual; parent != null; parent = VisualTreeHelper.GetParent(parent) as Visual)
                {
                    visual = parent;
                }
            }
            return view.TransformToVisual(visual);
        }

        internal static void SetAlpha(this FrameworkElement view, double alpha)
        {
            view.Opacity = alpha;
        }

        internal static void SetVisible(this FrameworkElement view, bool visible)
        {
            view.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        internal static void SetUserInteractionEnabled(this FrameworkElement view, bool userInteractionEnabled)
        {
            view.IsHitTestVisible = userInteractionEnabled;
        }

        /// <summary>
        /// Clips the element's content to its bounds (WPF's ClipToBounds).
        /// </summary>
        internal static void SetClipToBounds(this FrameworkElement view, bool clipToBounds)
        {
            view.ClipToBounds = clipToBounds;
        }

        internal static void SetAlignments(this FrameworkElement view, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            view.HorizontalAlignment = horizontalAlignment;
            view.VerticalAlignment = verticalAlignment;
        }

        internal static double GetActualWidth(this FrameworkElement view)
        {
            return view.ActualWidth;
        }

        internal static double GetActualHeight(this FrameworkElement view)
        {
            return view.ActualHeight;
        }

        /// <summary>
        /// Runs a measure pass with the given available size and returns the size the element asks for.
        /// </summary>
        internal static Size GetMeasureSize(this FrameworkElement view, Size availableSize, bool exactWidth = true, bool exactHeight = true)
        {
            view.Measure(availableSize);
            return view.DesiredSize;
        }

        internal static void SetRenderScale(this FrameworkElement elem, double uniformScale)
        {
            SetRenderScale(elem, uniformScale, uniformScale);
        }

        /// <summary>
        /// Sets the scale of the element's ScaleTransform (alone or in a transform group); an element without one
        /// is left as it is.
        /// </summary>
        internal static void SetRenderScale(this FrameworkElement elem, double scaleX, double scaleY)
        {
            var scaleTransform = GetTransform<ScaleTransform>(elem.RenderTransform);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = scaleX;
                scaleTransform.ScaleY = scaleY;
            }
        }

        internal static double GetRenderTranslateX(this FrameworkElement elem)
        {
            return GetTransform<TranslateTransform>(elem.RenderTransform)?.X ?? 0.0;
        }

        internal static double GetRenderTranslateY(this FrameworkElement elem)
        {
            return GetTransform<TranslateTransform>(elem.RenderTransform)?.Y ?? 0.0;
        }

        /// <summary>
        /// Sets the offset of the element's TranslateTransform (alone or in a transform group); an element without
        /// one is left as it is.
        /// </summary>
        internal static void SetRenderTranslateX(this FrameworkElement elem, double translateX)
        {
            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                translateTransform.X = translateX;
            }
        }

        internal static void SetRenderTranslateY(this FrameworkElement elem, double translateY)
        {
            var translateTransform = GetTransform<TranslateTransform>(elem.RenderTransform);
            if (translateTransform != null)
            {
                translateTransform.Y = translateY;
            }
        }

        /// <summary>
        /// The transform itself when it is a <typeparamref name="T"/>, else the first one of that type in a
        /// transform group (searched depth-first); null when there is none.
        /// </summary>
        private static T GetTransform<T>(Transform transform) where T : Transform
        {
            if (transform is T t)
                return t;
            if (transform is TransformGroup group)
            {
                foreach (var child in group.Children)
                {
                    var found = GetTransform<T>(child);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the element is shown in a designer.
        /// </summary>
        internal static bool IsDesignTime(this FrameworkElement view)
        {
            return DesignerProperties.GetIsInDesignMode(view);
        }
    }
}
