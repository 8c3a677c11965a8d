// Written for the build: the drag helper that C1DragEventArgs, C1Calendar and the grid use and no part holds.
// Worked out from its callers, its event args and the helpers beside it in C1DragHelper.cs.
using System;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Turns pointer press, move and release on an element into drag started, delta and completed events.
    /// A drag starts once the pointer moves past the threshold (or, with startByHolding, when it is held).
    /// </summary>
    public class C1DragHelper
    {
        internal UIElement _element;
        private C1DragHelperMode _mode;
        private double? _initialThreshold;
        private bool _captureElementOnPointerPressed;
        private bool _handledEventsToo;
        private bool _useRightButton;
        private bool _startByHolding;
        private bool _useBarrelButton;

        // state of the current press/drag
        private Pointer _pointer;
        private C1PointerDeviceType _pointerType;
        private C1DragHelperMode _dragMode;
        private double _threshold;
        private bool _holdToStart;
        private Point _origin, _start, _last, _cumulative;
        private DateTime _lastTime;
        private bool _dragging;
        private C1DragDirection _direction;

        public C1DragHelper(UIElement element, C1DragHelperMode mode = C1DragHelperMode.TranslateXY, double? initialThreshold = null,
            bool captureElementOnPointerPressed = false, bool handledEventsToo = false, bool useRightButton = false,
            bool startByHolding = false, bool useBarrelButton = false)
        {
            _element = element;
            _mode = mode;
            _initialThreshold = initialThreshold;
            _captureElementOnPointerPressed = captureElementOnPointerPressed;
            _handledEventsToo = handledEventsToo;
            _useRightButton = useRightButton;
            _startByHolding = startByHolding;
            _useBarrelButton = useBarrelButton;
            _element.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed), _handledEventsToo);
            _element.AddHandler(UIElement.PointerMovedEvent, new PointerEventHandler(OnPointerMoved), _handledEventsToo);
            _element.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased), true);
            _element.AddHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerCanceled), true);
            _element.AddHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(OnPointerCanceled), true);
            _element.AddHandler(UIElement.HoldingEvent, new HoldingEventHandler(OnHolding), true);
        }

        public event EventHandler<C1DragPreviewEventArgs> DragPreview;
        public event EventHandler<C1DragStartedEventArgs> DragStarted;
        public event EventHandler<C1DragDeltaEventArgs> DragDelta;
        public event EventHandler<C1DragCompletedEventArgs> DragCompleted;

        /// <summary>
        /// Removes all event handlers; a drag in progress ends cancelled.
        /// </summary>
        public void FinalizeHelper()
        {
            if (_pointer != null)
                End(null, true);
            _element.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed));
            _element.RemoveHandler(UIElement.PointerMovedEvent, new PointerEventHandler(OnPointerMoved));
            _element.RemoveHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased));
            _element.RemoveHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerCanceled));
            _element.RemoveHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(OnPointerCanceled));
            _element.RemoveHandler(UIElement.HoldingEvent, new HoldingEventHandler(OnHolding));
        }

        /// <summary>
        /// Ends the current drag now, as completed (not cancelled).
        /// </summary>
        public void Complete()
        {
            if (_pointer != null)
                End(null, false);
        }

        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (_pointer != null
                || (!_useRightButton && GaldaZoEventArgs.IsRightButtonDown(e))
                || (!_useBarrelButton && GaldaZoEventArgs.GetIsBarrelButtonDown(e)))
                return;
            var pointerType = GaldaZoEventArgs.GetPointerType(e);
            var threshold = _initialThreshold ?? GaldaZoEventArgs.GetDefaultThreshold(pointerType);
            var preview = new C1DragPreviewEventArgs(this, e, pointerType, _mode, _captureElementOnPointerPressed, threshold,
                _startByHolding, GaldaZoEventArgs.GetPosition(e, _element));
            DragPreview?.Invoke(this, preview);
            if (preview.Cancel)
                return;
            _pointer = e.Pointer;
            _pointerType = pointerType;
            _dragMode = preview.Mode;
            _threshold = preview.InitialThreshold;
            _holdToStart = preview.StartByHolding;
            _origin = preview.Origin;
            _start = _last = GaldaZoEventArgs.GetPosition(e, null);
            _lastTime = DateTime.Now;
            _cumulative = new Point(0, 0);
            _dragging = false;
            if (preview.CaptureElementOnPointerPressed)
                _element.CapturePointer(e.Pointer);
        }

        private void OnHolding(object sender, HoldingRoutedEventArgs e)
        {
            if (_pointer != null && _holdToStart && !_dragging && e.HoldingState == Microsoft.UI.Input.HoldingState.Started)
                Start(e, C1DragDirection.Horizontal);
        }

        private void OnPointerMoved(object sender, PointerRoutedEventArgs e)
        {
            if (_pointer == null || e.Pointer.PointerId != _pointer.PointerId)
                return;
            var position = GaldaZoEventArgs.GetPosition(e, null);
            if (!_dragging)
            {
                double dx = position.X - _start.X, dy = position.Y - _start.Y;
                if (_holdToStart || Math.Max(Math.Abs(dx), Math.Abs(dy)) < _threshold)
                    return;
                Start(e, Math.Abs(dx) >= Math.Abs(dy) ? C1DragDirection.Horizontal : C1DragDirection.Vertical);
                if (_pointer == null)
                    return;
            }
            var delta = Restrict(new Point(position.X - _last.X, position.Y - _last.Y));
            var now = DateTime.Now;
            var ms = Math.Max(1, (now - _lastTime).TotalMilliseconds);
            _cumulative = new Point(_cumulative.X + delta.X, _cumulative.Y + delta.Y);
            _last = position;
            _lastTime = now;
            DragDelta?.Invoke(this, new C1DragDeltaEventArgs(this, e, _pointerType, delta, _cumulative, false, new Point(delta.X / ms, delta.Y / ms)));
        }

        private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (_pointer != null && e.Pointer.PointerId == _pointer.PointerId)
                End(e, false);
        }

        private void OnPointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            if (_pointer != null && e.Pointer.PointerId == _pointer.PointerId)
                End(e, true);
        }

        private void Start(RoutedEventArgs e, C1DragDirection direction)
        {
            _dragging = true;
            _direction = direction;
            DragStarted?.Invoke(this, new C1DragStartedEventArgs(this, e, _pointerType, _origin, direction));
        }

        /// <summary>
        /// Drops the axes the mode does not translate; a rail keeps only the axis the drag started along.
        /// </summary>
        private Point Restrict(Point p)
        {
            bool x = _dragMode.TranslateX() && !(_dragMode.TranslateRailY() && _direction == C1DragDirection.Vertical);
            bool y = _dragMode.TranslateY() && !(_dragMode.TranslateRailX() && _direction == C1DragDirection.Horizontal);
            return new Point(x ? p.X : 0, y ? p.Y : 0);
        }

        private void End(RoutedEventArgs e, bool cancelled)
        {
            var pointer = _pointer;
            var dragging = _dragging;
            _pointer = null;
            _dragging = false;
            _element.ReleasePointerCapture(pointer);
            if (dragging)
                DragCompleted?.Invoke(this, new C1DragCompletedEventArgs(this, e, _pointerType, _cumulative, cancelled));
        }
    }
}
