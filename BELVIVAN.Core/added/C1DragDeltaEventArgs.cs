// Written from their callers in the WPF Gantt view (part 219): completing a drag from its DragDelta handler (the
// marquee ends the helper's drag before it starts a drag and drop), and the position of routed event args that
// the view keeps as RoutedEventArgs.
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Core
{
    public partial class C1DragDeltaEventArgs
    {
        /// <summary>
        /// Completes the drag operation: the element gives up the mouse, on which the helper that raised this event
        /// ends its drag and raises DragCompleted.
        /// </summary>
        public void Complete()
        {
            if (Element != null && Element.IsMouseCaptured)
            {
                Element.ReleaseMouseCapture();
            }
        }
    }

    internal static class RoutedEventArgsEx
    {
        /// <summary>
        /// Gets the position of mouse or manipulation event args relative to an element; other args give (0,0).
        /// </summary>
        internal static Point GetPosition(this RoutedEventArgs args, UIElement relativeTo)
        {
            var input = args as InputEventArgs;
            return input != null ? GaldaZoEventArgs.GetPosition(input, relativeTo) : new Point(0, 0);
        }
    }
}
