// WPF edition of the core's tap and drag helpers (180's follow WinUI's pointer and manipulation events, which
// WPF has not in that form): a tap is a left-button press and release that stays within a small distance, a
// drag is a left-button move beyond it, with the mouse captured until the release (or a touch manipulation, C1DragHelper.Touch.cs).
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Provides information about a user input event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class GaldaZoEventArgs : EventArgs
    {
        public GaldaZoEventArgs(UIElement element, InputEventArgs originalArgs)
        {
            Element = element;
            OriginalEventArgs = originalArgs;
        }

        /// <summary>
        /// Gets the element the helper watches.
        /// </summary>
        public UIElement Element { get; private set; }

        /// <summary>
        /// Gets the mouse (or manipulation) event that raised this one.
        /// </summary>
        public InputEventArgs OriginalEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets whether the original event is handled.
        /// </summary>
        public bool Handled
        {
            get { return OriginalEventArgs.Handled; }
            set { OriginalEventArgs.Handled = value; }
        }

        /// <summary>
        /// Gets the element the mouse event started from.
        /// </summary>
        public object OriginalSource
        {
            get { return OriginalEventArgs.OriginalSource; }
        }

        /// <summary>
        /// Gets whether the shift key is pressed.
        /// </summary>
        public bool IsShiftPressed
        {
            get { return Keyboard.Modifiers.HasFlag(ModifierKeys.Shift); }
        }

        /// <summary>
        /// Gets whether the ctrl key is pressed.
        /// </summary>
        public bool IsCtrlPressed
        {
            get { return Keyboard.Modifiers.HasFlag(ModifierKeys.Control); }
        }

        /// <summary>
        /// Gets the position of the pointer relative to an element.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// The topmost element at the pointer within the watched element, or its nearest ancestor that is a
        /// <typeparamref name="T"/>; null when there is none. The zoom scale of WinUI's hit test has no part in
        /// WPF, whose hit test reads the element's own transforms.
        /// </summary>
        public T HitTest<T>(double zoomScale = 1) where T : UIElement
        {
            var hit = Element != null ? Element.InputHitTest(GetPosition(Element)) as DependencyObject : null;
            while (hit != null && !(hit is T))
            {
                hit = (hit is Visual ? VisualTreeHelper.GetParent(hit) : null) ?? LogicalTreeHelper.GetParent(hit);
            }
            return hit as T;
        }
    }

    /// <summary>
    /// Provides data for the C1TapHelper's Tapped event.
    /// </summary>
    public partial class C1TappedEventArgs : GaldaZoEventArgs
    {
        public C1TappedEventArgs(UIElement element, MouseEventArgs originalArgs, bool isDown)
            : base(element, originalArgs)
        {
            IsDown = isDown;
        }

        /// <summary>
        /// Gets whether the tap was raised as the button went down (rather than up).
        /// </summary>
        public bool IsDown { get; private set; }
    }

    /// <summary>
    /// Provides data for the C1DragHelper's events.
    /// </summary>
    public abstract class C1DragEventArgs : GaldaZoEventArgs
    {
        protected C1DragEventArgs(UIElement element, InputEventArgs originalArgs)
            : base(element, originalArgs)
        {
        }
    }

    /// <summary>
    /// Provides data for the C1DragHelper's DragStarted event.
    /// </summary>
    public class C1DragStartedEventArgs : C1DragEventArgs
    {
        public C1DragStartedEventArgs(UIElement element, InputEventArgs originalArgs)
            : base(element, originalArgs)
        {
        }
    }

    /// <summary>
    /// Provides data for the C1DragHelper's DragCompleted event.
    /// </summary>
    public class C1DragCompletedEventArgs : C1DragEventArgs
    {
        public C1DragCompletedEventArgs(UIElement element, InputEventArgs originalArgs, Point cumulativeTranslation)
            : base(element, originalArgs)
        {
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Gets the move since the drag started.
        /// </summary>
        public Point CumulativeTranslation { get; private set; }
    }

    /// <summary>
    /// Provides data for the C1DragHelper's DragDelta event.
    /// </summary>
    public partial class C1DragDeltaEventArgs : C1DragEventArgs
    {
        public C1DragDeltaEventArgs(UIElement element, InputEventArgs originalArgs, Point deltaTranslation, Point cumulativeTranslation)
            : base(element, originalArgs)
        {
            DeltaTranslation = deltaTranslation;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Gets the move since the last event of the drag.
        /// </summary>
        public Point DeltaTranslation { get; private set; }

        /// <summary>
        /// Gets the move since the drag started.
        /// </summary>
        public Point CumulativeTranslation { get; private set; }
    }

    /// <summary>
    /// Raises Tapped when the left button is pressed and released on an element without moving away.
    /// </summary>
    public partial class C1TapHelper
    {
        // The mouse may move this far between press and release and still tap.
        private const double Threshold = 3;
        private readonly UIElement _element;
        private readonly bool _raiseTapOnPointerPressed;
        private readonly MouseButtonEventHandler _onPressed;
        private readonly MouseButtonEventHandler _onReleased;
        private Point? _pressed;

        public C1TapHelper(UIElement element, bool handledEventsToo = false, bool raiseTapOnPointerPressed = false, bool useManipulationEvents = true)
        {
            _element = element;
            _raiseTapOnPointerPressed = raiseTapOnPointerPressed;
            _onPressed = OnPressed;
            _onReleased = OnReleased;
            element.AddHandler(UIElement.MouseLeftButtonDownEvent, _onPressed, handledEventsToo);
            element.AddHandler(UIElement.MouseLeftButtonUpEvent, _onReleased, handledEventsToo);
        }

        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Stops watching the element.
        /// </summary>
        public void FinalizeHelper()
        {
            _element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _onPressed);
            _element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, _onReleased);
        }

        private void OnPressed(object sender, MouseButtonEventArgs e)
        {
            if (_raiseTapOnPointerPressed)
            {
                _pressed = null;
                Tapped?.Invoke(this, new C1TappedEventArgs(_element, e, true));
            }
            else
            {
                _pressed = e.GetPosition(_element);
            }
        }

        private void OnReleased(object sender, MouseButtonEventArgs e)
        {
            if (_pressed == null)
                return;
            Vector moved = e.GetPosition(_element) - _pressed.Value;
            _pressed = null;
            if (Math.Abs(moved.X) <= Threshold && Math.Abs(moved.Y) <= Threshold)
            {
                Tapped?.Invoke(this, new C1TappedEventArgs(_element, e, false));
            }
        }
    }

    /// <summary>
    /// Raises DragStarted, DragDelta and DragCompleted as the left button moves an element's content.
    /// </summary>
    public partial class C1DragHelper
    {
        private const double DefaultThreshold = 3;
        private readonly UIElement _element;
        private C1DragHelperMode _mode;
        private double _threshold;
        private Point? _origin;
        private Point _last;
        private bool _dragging;

        private bool _captureOnPress;

        /// <summary>
        /// Watches the element's left button (the right one with useRightButton); the drag starts once the mouse
        /// has moved beyond the threshold. With captureElementOnPointerPressed the element takes the mouse as the
        /// button goes down, else as the drag starts. The holding and barrel-button starts of touch and pen are
        /// not raised by a mouse.
        /// </summary>
        public C1DragHelper(UIElement element, C1DragHelperMode mode = C1DragHelperMode.TranslateXY, double? initialThreshold = null,
            bool captureElementOnPointerPressed = false, bool handledEventsToo = false, bool useRightButton = false,
            bool startByHolding = false, bool useBarrelButton = false)
        {
            _element = element;
            _mode = mode;
            _threshold = initialThreshold ?? DefaultThreshold;
            _captureOnPress = captureElementOnPointerPressed;
            element.AddHandler(useRightButton ? UIElement.MouseRightButtonDownEvent : UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnPressed), handledEventsToo);
            element.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(OnMoved), handledEventsToo);
            element.AddHandler(useRightButton ? UIElement.MouseRightButtonUpEvent : UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnReleased), true);
            element.LostMouseCapture += (s, e) => Complete(e);
            WatchManipulations(handledEventsToo);
        }

        public event EventHandler<C1DragStartedEventArgs> DragStarted;
        public event EventHandler<C1DragDeltaEventArgs> DragDelta;
        public event EventHandler<C1DragCompletedEventArgs> DragCompleted;

        private void OnPressed(object sender, MouseButtonEventArgs e)
        {
            if (!RaiseDragPreview(e))
                return;
            _origin = _last = e.GetPosition(null);
            if (_captureOnPress)
            {
                _element.CaptureMouse();
            }
        }

        private void OnMoved(object sender, MouseEventArgs e)
        {
            if (_origin == null)
                return;
            Point position = e.GetPosition(null);
            Point cumulative = Translate(position - _origin.Value);
            if (!_dragging)
            {
                if (Math.Abs(cumulative.X) <= _threshold && Math.Abs(cumulative.Y) <= _threshold)
                    return;
                _dragging = true;
                _element.CaptureMouse();
                DragStarted?.Invoke(this, new C1DragStartedEventArgs(_element, e));
            }
            Point delta = Translate(position - _last);
            _last = position;
            DragDelta?.Invoke(this, new C1DragDeltaEventArgs(_element, e, delta, cumulative));
        }

        private void OnReleased(object sender, MouseButtonEventArgs e)
        {
            if (_origin != null)
            {
                _element.ReleaseMouseCapture();
                Complete(e);
            }
        }

        private void Complete(MouseEventArgs e)
        {
            if (_origin == null)
                return;
            Point cumulative = Translate(e.GetPosition(null) - _origin.Value);
            bool wasDragging = _dragging;
            _origin = null;
            _dragging = false;
            if (wasDragging)
            {
                DragCompleted?.Invoke(this, new C1DragCompletedEventArgs(_element, e, cumulative));
            }
        }

        /// <summary>
        /// Keeps the axes the mode translates along.
        /// </summary>
        private Point Translate(Vector move)
        {
            return new Point((_mode & C1DragHelperMode.TranslateX) != 0 ? move.X : 0, (_mode & C1DragHelperMode.TranslateY) != 0 ? move.Y : 0);
        }
    }
}
