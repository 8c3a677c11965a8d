/*
 * Wraps WinUI pointer, manipulation and gesture event args behind one event-args type so callers
 * can read position, pointer device, modifier keys and the Handled flag without knowing which
 * concrete routed args they hold. Each static helper tests the args against a fixed list of
 * concrete types and reads or writes the matching property. Args types that are not in a helper's
 * list get a neutral result: origin position, Mouse device, not handled, zero velocity or unit
 * scale. The mode extensions turn C1DragHelperMode flag tests into named boolean checks, and
 * HitTest combines GetPosition with a visual-tree search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using System.Windows.Input;

namespace C1.WinUI.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    static class C1DragHelperModeExtensions
    {
        /// <summary>
        /// Each check is true only when every bit of the tested flag is set in mode, so a mode that
        /// combines several flags answers true for each of them.
        /// </summary>
        public static bool TranslateX(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateX) == C1DragHelperMode.TranslateX;
        }

        public static bool TranslateY(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateY) == C1DragHelperMode.TranslateY;
        }

        public static bool IsInertial(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.Inertia) == C1DragHelperMode.Inertia;
        }

        public static bool TranslateRailX(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateRailX) == C1DragHelperMode.TranslateRailX;
        }

        public static bool TranslateRailY(this C1DragHelperMode mode)
        {
            return (mode & C1DragHelperMode.TranslateRailY) == C1DragHelperMode.TranslateRailY;
        }
    }

    /// <summary>
    /// Represents an event that provides helpful information about a user input event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GaldaZoEventArgs : EventArgs
    {
        private UIElement _element;

        /// <summary>
        /// Default movement thresholds per device, returned by GetDefaultThreshold. Touch gets the
        /// largest value (12) and mouse the smallest (3).
        /// </summary>
        private const double MOUSE_THRESHOLD = 3;
        private const double PEN_THRESHOLD = 6;
        private const double TOUCH_THRESHOLD = 12;

        /// <summary>
        /// Initializes a new instance of the GaldaZoEventArgs class.
        /// </summary>
        /// <param name="element">
        /// The element to which the event occurred (not necessary the same as OriginalSource).
        /// </param>
        /// <param name="originalArgs">
        /// The PointerEventArgs or ManipulationEventArgs that triggered the OnPointerPressed, OnPointerMoved, OnPointerReleased, or OnManipulation event.
        /// </param>
        public GaldaZoEventArgs(UIElement element, RoutedEventArgs originalArgs)
        {
            // The device is derived from the args, so args of a type GetPointerType does not list
            // are reported as Mouse.
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = GetPointerType(originalArgs);
        }

        /// <summary>
        /// Use this overload when the device type is already known, for example captured from an
        /// earlier event in the same gesture.
        /// </summary>
        public GaldaZoEventArgs(UIElement element, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Leaves _element null and is the overload the scroll event args use.
        /// </summary>
        public GaldaZoEventArgs(RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Gets the original PointerEventArgs OR ManipulationEventArgs that triggered all events.
        /// </summary>
        public RoutedEventArgs OriginalEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets a value that indicates whether to handle the event in this handler.
        /// </summary>
        public bool Handled
        {
            // Handled is not stored here but read from and written to the wrapped args. For an
            // args type the helpers do not list, get returns false and set has no effect.
            get { return GetIsHandled(OriginalEventArgs); }
            set { SetIsHandled(OriginalEventArgs, value); }
        }

        /// <summary>
        /// Gets the original source as in OriginalEventArgs.OriginalSource.
        /// </summary>
        /// <remarks>
        /// This is defined as object rather than UIElement to allow hit tests on visual elements,
        /// which are not UIElement, like ColumnHeaderPresenter, SelectionPresenter or PreviewRowPresenter.
        /// </remarks>
        public object OriginalSource
        {
            // This returns the source of the wrapped args directly, so it needs OriginalEventArgs
            // to be non-null.
            get { return OriginalEventArgs.OriginalSource; }
        }

        /// <summary>
        /// Gets the pointer device type.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the shift key is pressed.
        /// </summary>
        public bool IsShiftPressed
        {
            get { return KeyboardEx.IsMouseShiftPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Gets a value indicating whether the ctrl key is pressed.
        /// </summary>
        public bool IsCtrlPressed
        {
            get { return KeyboardEx.IsMouseCtrlPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Gets the position of the mouse/touch when the pressed/released/tapped/manipulation event occurred.
        /// </summary>
        /// <returns>The mouse/touch position relative to the specified element.</returns>
        public Point GetPosition(UIElement relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// Gets the position of PointerEventArgs OR ManipulationEventArgs relative to a UIElement.
        /// </summary>
        public static Point GetPosition(RoutedEventArgs args, UIElement relativeTo)
        {
            // Pointer args give the point directly relative to relativeTo. If GetCurrentPoint
            // yields null, control falls through to the origin result at the end.
            if (args is PointerRoutedEventArgs)
            {
                var p = (args as PointerRoutedEventArgs).GetCurrentPoint(relativeTo);
                if (p != null)
                {
                    return p.Position;
                }
            }
            else if (args is ManipulationStartedRoutedEventArgs)
            {
                var mp = args as ManipulationStartedRoutedEventArgs;
                // Manipulation positions are relative to Container, so they are mapped into
                // relativeTo's space through TransformToVisual.
                return mp.Container.TransformToVisual(relativeTo).TransformPoint(mp.Position);
            }
            else if (args is ManipulationDeltaRoutedEventArgs)
            {
                var mp = args as ManipulationDeltaRoutedEventArgs;
                return mp.Container.TransformToVisual(relativeTo).TransformPoint(mp.Position);
            }
            else if (args is ManipulationCompletedRoutedEventArgs)
            {
                var mp = args as ManipulationCompletedRoutedEventArgs;
                return mp.Container.TransformToVisual(relativeTo).TransformPoint(mp.Position);
            }
            else if (args is TappedRoutedEventArgs)
            {
                return (args as TappedRoutedEventArgs).GetPosition(relativeTo);
            }
            else if (args is DoubleTappedRoutedEventArgs)
            {
                return (args as DoubleTappedRoutedEventArgs).GetPosition(relativeTo);
            }
            else if (args is RightTappedRoutedEventArgs)
            {
                return (args as RightTappedRoutedEventArgs).GetPosition(relativeTo);
            }
            else if (args is HoldingRoutedEventArgs)
            {
                return (args as HoldingRoutedEventArgs).GetPosition(relativeTo);
            }
            // Reached for any other args type, including ManipulationStarting and
            // ManipulationInertiaStarting args, and for a null pointer point, so callers get (0,0)
            // instead of an exception.
            return new Point(0, 0);
        }

        public static C1PointerDeviceType GetPointerType(RoutedEventArgs originalArgs)
        {
            // Mouse is the starting value, so any args type not matched below reports Mouse,
            // ManipulationStartingRoutedEventArgs among them.
            var pointerType = Microsoft.UI.Input.PointerDeviceType.Mouse;

            if (originalArgs is PointerRoutedEventArgs)
            {
                pointerType = ((PointerRoutedEventArgs)originalArgs).Pointer.PointerDeviceType;
            }
            else if (originalArgs is ManipulationStartedRoutedEventArgs)
            {
                pointerType = ((ManipulationStartedRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is ManipulationDeltaRoutedEventArgs)
            {
                pointerType = ((ManipulationDeltaRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is ManipulationInertiaStartingRoutedEventArgs)
            {
                pointerType = ((ManipulationInertiaStartingRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is ManipulationCompletedRoutedEventArgs)
            {
                pointerType = ((ManipulationCompletedRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is TappedRoutedEventArgs)
            {
                pointerType = ((TappedRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is DoubleTappedRoutedEventArgs)
            {
                pointerType = ((DoubleTappedRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is RightTappedRoutedEventArgs)
            {
                pointerType = ((RightTappedRoutedEventArgs)originalArgs).PointerDeviceType;
            }
            else if (originalArgs is HoldingRoutedEventArgs)
            {
                pointerType = ((HoldingRoutedEventArgs)originalArgs).PointerDeviceType;
            }

            // Maps the platform device enum onto C1PointerDeviceType. Any platform value other
            // than Touch or Pen, including ones added later, maps to Mouse.
            switch (pointerType)
            {
                case Microsoft.UI.Input.PointerDeviceType.Touch:
                    return C1PointerDeviceType.Touch;
                case Microsoft.UI.Input.PointerDeviceType.Pen:
                    return C1PointerDeviceType.Pen;
                case Microsoft.UI.Input.PointerDeviceType.Mouse:
                default:
                    return C1PointerDeviceType.Mouse;
            }
        }

        /// <summary>
        /// Each supported args type exposes its own Handled property with no shared base, so every
        /// type is tested in turn. Any other type, and null, returns false.
        /// </summary>
        public static bool GetIsHandled(RoutedEventArgs e)
        {
            if (e is PointerRoutedEventArgs)
            {
                return ((PointerRoutedEventArgs)e).Handled;
            }
            if (e is ManipulationStartingRoutedEventArgs)
            {
                return ((ManipulationStartingRoutedEventArgs)e).Handled;
            }
            if (e is ManipulationStartedRoutedEventArgs)
            {
                return ((ManipulationStartedRoutedEventArgs)e).Handled;
            }
            if (e is ManipulationDeltaRoutedEventArgs)
            {
                return ((ManipulationDeltaRoutedEventArgs)e).Handled;
            }
            if (e is ManipulationInertiaStartingRoutedEventArgs)
            {
                return ((ManipulationInertiaStartingRoutedEventArgs)e).Handled;
            }
            if (e is ManipulationCompletedRoutedEventArgs)
            {
                return ((ManipulationCompletedRoutedEventArgs)e).Handled;
            }
            if (e is TappedRoutedEventArgs)
            {
                return ((TappedRoutedEventArgs)e).Handled;
            }
            if (e is DoubleTappedRoutedEventArgs)
            {
                return ((DoubleTappedRoutedEventArgs)e).Handled;
            }
            if (e is RightTappedRoutedEventArgs)
            {
                return ((RightTappedRoutedEventArgs)e).Handled;
            }
            if (e is HoldingRoutedEventArgs)
            {
                return ((HoldingRoutedEventArgs)e).Handled;
            }
            return false;
        }

        /// <summary>
        /// Only delta events carry an incremental translation; for every other args type the zero
        /// vector means no movement.
        /// </summary>
        internal static Point GetDeltaTranslation(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaRoutedEventArgs)
            {
                return (e as ManipulationDeltaRoutedEventArgs).Delta.Translation;
            }
            return new Point(0, 0);
        }

        internal static Point GetDeltaScale(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaRoutedEventArgs)
            {
                // The platform gives one uniform scale factor per delta, so it is copied into both
                // X and Y.
                return new Point((e as ManipulationDeltaRoutedEventArgs).Delta.Scale, (e as ManipulationDeltaRoutedEventArgs).Delta.Scale);
            }
            // (1,1) is the identity scale: multiplying a size by it leaves the size unchanged for
            // non-delta events.
            return new Point(1, 1);
        }

        internal static Point GetCumulativeScale(RoutedEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Mirrors GetIsHandled. The manipulation checks and the tap and hold checks are two
        /// separate chains, and an args object matches at most one type across both. Other types
        /// are ignored.
        /// </summary>
        public static void SetIsHandled(RoutedEventArgs e, bool handled)
        {
            if (e is PointerRoutedEventArgs)
            {
                ((PointerRoutedEventArgs)e).Handled = handled;
            }
            else if (e is ManipulationStartingRoutedEventArgs)
            {
                ((ManipulationStartingRoutedEventArgs)e).Handled = handled;
            }
            else if (e is ManipulationStartedRoutedEventArgs)
            {
                ((ManipulationStartedRoutedEventArgs)e).Handled = handled;
            }
            else if (e is ManipulationDeltaRoutedEventArgs)
            {
                ((ManipulationDeltaRoutedEventArgs)e).Handled = handled;
            }
            else if (e is ManipulationInertiaStartingRoutedEventArgs)
            {
                ((ManipulationInertiaStartingRoutedEventArgs)e).Handled = handled;
            }
            else if (e is ManipulationCompletedRoutedEventArgs)
            {
                ((ManipulationCompletedRoutedEventArgs)e).Handled = handled;
            }
            if (e is TappedRoutedEventArgs)
            {
                ((TappedRoutedEventArgs)e).Handled = handled;
            }
            else if (e is DoubleTappedRoutedEventArgs)
            {
                ((DoubleTappedRoutedEventArgs)e).Handled = handled;
            }
            else if (e is RightTappedRoutedEventArgs)
            {
                ((RightTappedRoutedEventArgs)e).Handled = handled;
            }
            else if (e is HoldingRoutedEventArgs)
            {
                ((HoldingRoutedEventArgs)e).Handled = handled;
            }
        }

        /// <summary>
        /// Returns the linear velocity, as a point holding the X and Y components, from the three
        /// manipulation stages that report velocities, and (0,0) for every other args type.
        /// </summary>
        internal static Point GetVelocity(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaRoutedEventArgs)
            {
                return (e as ManipulationDeltaRoutedEventArgs).Velocities.Linear;
            }
            else if (e is ManipulationCompletedRoutedEventArgs)
            {
                return (e as ManipulationCompletedRoutedEventArgs).Velocities.Linear;
            }
            else if (e is ManipulationInertiaStartingRoutedEventArgs)
            {
                return (e as ManipulationInertiaStartingRoutedEventArgs).Velocities.Linear;
            }
            return new Point(0, 0);
        }

        /// <summary>
        /// True only for delta or completed events raised during the inertia phase that follows the
        /// release of a flick.
        /// </summary>
        internal static bool GetIsInertial(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaRoutedEventArgs)
            {
                return (e as ManipulationDeltaRoutedEventArgs).IsInertial;
            }
            else if (e is ManipulationCompletedRoutedEventArgs)
            {
                return (e as ManipulationCompletedRoutedEventArgs).IsInertial;
            }
            return false;
        }

        /// <summary>
        /// Picks the per-device constant declared above. An unrecognised device value falls back to
        /// the mouse threshold of 3.
        /// </summary>
        internal static double GetDefaultThreshold(C1PointerDeviceType deviceType)
        {
            switch (deviceType)
            {
                case C1PointerDeviceType.Touch:
                    return TOUCH_THRESHOLD;
                case C1PointerDeviceType.Pen:
                    return PEN_THRESHOLD;
                case C1PointerDeviceType.Mouse:
                default:
                    return MOUSE_THRESHOLD;
            }
        }

        internal static bool IsRightButtonDown(RoutedEventArgs e)
        {
            // Non-pointer args always give false. The && stops before GetCurrentPoint is called on
            // args that are not pointer args.
            return (e is PointerRoutedEventArgs) && ((e as PointerRoutedEventArgs).GetCurrentPoint(null).Properties.IsRightButtonPressed);
        }

        /// <summary>
        /// Reads the pen barrel button state from the current pointer point, and returns false for
        /// non-pointer args or a null point.
        /// </summary>
        internal static bool GetIsBarrelButtonDown(RoutedEventArgs e)
        {
            if (e is PointerRoutedEventArgs)
            {
                var p = (e as PointerRoutedEventArgs).GetCurrentPoint(null);
                if (p != null)
                {
                    return p.Properties.IsBarrelButtonPressed;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first element of the given type among the element under the pointer and its parents.
        /// </summary>
        public T HitTest<T>(double ZoomScale = 1) where T : UIElement
        {
            // Searches only within the subtree of the element that raised the event, using the
            // event position in host coordinates from GetPosition(null).
            var source = OriginalSource as UIElement;
            var hit = VisualTreeHelper.FindElementsInHostCoordinates(GetPosition(null), source).FirstOrDefault();
            // The first element found is passed to ViewEx.GetParents with its parents. The first
            // result assignable to T is returned, or null when there is none. An element that is
            // not a FrameworkElement reaches GetParents as null.
            return ((IEnumerable)ViewEx.GetParents(hit as FrameworkElement, true, false)).OfType<T>().FirstOrDefault();
        }
    }
}
