// The mouse capture and hit test forms the Gantt view's drag and drop (part 219) calls on elements.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    internal static class UIElementEx
    {
        /// <summary>
        /// Captures the mouse to the element; false when WPF refuses (the element is disabled or hidden).
        /// </summary>
        internal static bool TryCaptureMouse(this UIElement element)
        {
            return element.CaptureMouse();
        }

        /// <summary>
        /// The elements under a point of the root, topmost first.
        /// </summary>
        internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement root, Point point)
        {
            var hits = new List<UIElement>();
            VisualTreeHelper.HitTest(root, null, result =>
            {
                for (DependencyObject d = result.VisualHit; d != null; d = VisualTreeHelper.GetParent(d))
                {
                    var element = d as UIElement;
                    if (element != null)
                    {
                        if (!hits.Contains(element))
                            hits.Add(element);
                        break;
                    }
                }
                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(point));
            return hits;
        }
    }
}
