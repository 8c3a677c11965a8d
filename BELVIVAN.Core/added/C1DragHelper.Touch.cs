// Written for the build: what the WPF chart's pan behaviour (128, TranslateBehavior) asks of the core's drag helper
// beyond the mouse: touch drags. WPF raises manipulation events on an element whose IsManipulationEnabled is set (its
// touch is then not promoted to the mouse); the helper drags with them as it does with the mouse, and its events carry
// the manipulation's event args, whose device is touch. The position and device of such args are read here.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    public partial class GaldaZoEventArgs
    {
        /// <summary>
        /// Gets the position of a mouse or manipulation event relative to an element (null: the window's root);
        /// a manipulation's position is its origin, given in its container's coordinates. Other events give (0,0).
        /// </summary>
        public static Point GetPosition(InputEventArgs args, UIElement relativeTo)
        {
            var mouse = args as MouseEventArgs;
            if (mouse != null)
            {
                return mouse.GetPosition(relativeTo);
            }
            IInputElement container = null;
            Point origin = new Point(0, 0);
            if (args is ManipulationStartedEventArgs)
            {
                container = ((ManipulationStartedEventArgs)args).ManipulationContainer;
                origin = ((ManipulationStartedEventArgs)args).ManipulationOrigin;
            }
            else if (args is ManipulationDeltaEventArgs)
            {
                container = ((ManipulationDeltaEventArgs)args).ManipulationContainer;
                origin = ((ManipulationDeltaEventArgs)args).ManipulationOrigin;
            }
            else if (args is ManipulationCompletedEventArgs)
            {
                container = ((ManipulationCompletedEventArgs)args).ManipulationContainer;
                origin = ((ManipulationCompletedEventArgs)args).ManipulationOrigin;
            }
            var from = container as Visual;
            if (from == null)
            {
                return origin;
            }
            var to = (Visual)relativeTo ?? PresentationSource.FromVisual(from)?.RootVisual;
            return to != null && to != from ? from.TransformToVisual(to).Transform(origin) : origin;
        }

        /// <summary>
        /// The device of a mouse event (see the overload for mouse events), of a manipulation (touch when a touch
        /// device drives it) or of another input event; a device of no other kind is taken as the mouse.
        /// </summary>
        public static C1PointerDeviceType GetPointerType(InputEventArgs e)
        {
            var mouse = e as MouseEventArgs;
            if (mouse != null)
            {
                return GetPointerType(mouse);
            }
            var manipulators = (e as ManipulationStartedEventArgs)?.Manipulators
                ?? (e as ManipulationDeltaEventArgs)?.Manipulators
                ?? (e as ManipulationCompletedEventArgs)?.Manipulators;
            if (e?.Device is TouchDevice || manipulators != null && manipulators.OfType<TouchDevice>().Any())
            {
                return C1PointerDeviceType.Touch;
            }
            var stylus = e?.Device as StylusDevice;
            if (stylus != null)
            {
                return stylus.TabletDevice != null && stylus.TabletDevice.Type == TabletDeviceType.Touch
                    ? C1PointerDeviceType.Touch
                    : C1PointerDeviceType.Pen;
            }
            return C1PointerDeviceType.Mouse;
        }
    }

    public partial class C1DragHelper
    {
        private bool _manipulating;
        private bool _manipulationDragging;
        private Point _manipulationLast;

        /// <summary>
        /// Starts watching the element's manipulations (raised when its IsManipulationEnabled is set).
        /// </summary>
        private void WatchManipulations(bool handledEventsToo)
        {
            _element.AddHandler(UIElement.ManipulationStartedEvent, new EventHandler<ManipulationStartedEventArgs>(OnManipulationStarted), handledEventsToo);
            _element.AddHandler(UIElement.ManipulationDeltaEvent, new EventHandler<ManipulationDeltaEventArgs>(OnManipulationDelta), handledEventsToo);
            _element.AddHandler(UIElement.ManipulationCompletedEvent, new EventHandler<ManipulationCompletedEventArgs>(OnManipulationCompleted), true);
        }

        /// <summary>
        /// Stops watching the element's manipulations.
        /// </summary>
        private void UnwatchManipulations()
        {
            _element.RemoveHandler(UIElement.ManipulationStartedEvent, new EventHandler<ManipulationStartedEventArgs>(OnManipulationStarted));
            _element.RemoveHandler(UIElement.ManipulationDeltaEvent, new EventHandler<ManipulationDeltaEventArgs>(OnManipulationDelta));
            _element.RemoveHandler(UIElement.ManipulationCompletedEvent, new EventHandler<ManipulationCompletedEventArgs>(OnManipulationCompleted));
        }

        private void OnManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            // A mouse drag in progress keeps the helper.
            if (_origin != null)
                return;
            _manipulating = true;
            _manipulationDragging = false;
            _manipulationLast = new Point(0, 0);
        }

        /// <summary>
        /// As a mouse move: the drag starts once the manipulation has moved beyond the threshold, and each delta
        /// reports the move since the last one, along the axes of the mode.
        /// </summary>
        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (!_manipulating)
                return;
            Point position = (Point)e.CumulativeManipulation.Translation;
            Point cumulative = Translate((Vector)position);
            if (!_manipulationDragging)
            {
                if (Math.Abs(cumulative.X) <= _threshold && Math.Abs(cumulative.Y) <= _threshold)
                    return;
                _manipulationDragging = true;
                DragStarted?.Invoke(this, new C1DragStartedEventArgs(_element, e));
            }
            Point delta = Translate(position - _manipulationLast);
            _manipulationLast = position;
            DragDelta?.Invoke(this, new C1DragDeltaEventArgs(_element, e, delta, cumulative));
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (!_manipulating)
                return;
            bool wasDragging = _manipulationDragging;
            _manipulating = false;
            _manipulationDragging = false;
            if (wasDragging)
            {
                DragCompleted?.Invoke(this, new C1DragCompletedEventArgs(_element, e, Translate(e.TotalManipulation.Translation)));
            }
        }
    }
}
