/*
 * Watches pointer and gesture input on one UIElement and re-raises it as its own
 * ManipulationStarted, ManipulationCompleted, Tapped, DoubleTapped and Holding events, each sent
 * with the element as sender. Pressed pointer ids are kept in a list, so a manipulation starts
 * when an untracked id goes down and completes once release, cancel, exit or capture loss has
 * removed the last id. With manipulation events on, taps come from the platform's Tapped,
 * RightTapped and DoubleTapped events. Otherwise taps are counted from press and release times and
 * positions. The constructor attaches every handler, and FinalizeHelper must be called to detach
 * them.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provides helpful tap services, that helps detecting left/right tap, taps under RDP, etc.
    /// </summary>
    public class C1TapHelper
    {
        /// <summary>
        /// Element whose events are watched; every raised event uses it as sender instead of the
        /// original sender.
        /// </summary>
        private UIElement _element;
        /// <summary>
        /// Ids of pointers pressed over the element and not yet released; an empty list means no
        /// manipulation is running.
        /// </summary>
        List<uint> _pointers = new List<uint>();
        /// <summary>
        /// Decides whether the tap, right-tap and double-tap handlers also receive events already
        /// marked handled, and whether the counting path raises taps for handled input.
        /// </summary>
        bool _handledEventsToo;
        /// <summary>
        /// Milliseconds allowed between the first press of a tap sequence and a later press or
        /// release that still counts in that sequence.
        /// </summary>
        private static int DOUBLE_TAP_TIME = 500;
        private static TimeSpan HOLD_TIME = TimeSpan.FromSeconds(1);


        /// <summary>
        /// When true, OnTapDown raises Tapped on every press, with IsDown set.
        /// </summary>
        bool _raiseTapOnPointerPressed;
        /// <summary>
        /// Position and time of the first press in the current tap sequence; later presses are
        /// measured against these, not against the previous press.
        /// </summary>
        private Point _lastPos;
        private DateTime _lastTime;
        /// <summary>
        /// Presses counted since the last Reset; 1 on release means a tap, 2 means a double tap.
        /// </summary>
        int _tapCount;
        /// <summary>
        /// Chooses the tap source: platform gesture events when true, press/release counting in
        /// OnTapDown and OnTapUp when false.
        /// </summary>
        private bool _listenManipulationEvents;
        /// <summary>
        /// Right-button state captured at press time, so OnTapUp can report which button made the
        /// tap.
        /// </summary>
        private bool _isRightTapped;

        /// <summary>
        /// Creates a new instance of C1TapHelper class.
        /// </summary>
        public C1TapHelper(UIElement element, bool handledEventsToo = false, bool raiseTapOnPointerPressed = false, bool useManipulationEvents = true)
        {
            // The fields must be set before InitializeTap, because it reads
            // _listenManipulationEvents and _handledEventsToo while attaching handlers.
            _element = element;
            _handledEventsToo = handledEventsToo;
            _listenManipulationEvents = useManipulationEvents;
            _raiseTapOnPointerPressed = raiseTapOnPointerPressed;
            InitializeTap();
        }


        /// <summary>
        /// Removes all event handlers and perform other needed operations.
        /// </summary>
        public void FinalizeHelper()
        {
            FinalizeTap();
        }



        /// <summary>
        /// ManipulationStarted fires for each newly pressed pointer id, but ManipulationCompleted
        /// fires only when the last tracked id is gone, so the two counts can differ with
        /// multi-touch.
        /// </summary>
        public event EventHandler<GaldaZoEventArgs> ManipulationStarted;
        public event EventHandler<GaldaZoEventArgs> ManipulationCompleted;
        /// <summary>
        /// Carries both left and right taps; C1TappedEventArgs.IsRightTapped tells them apart.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;
        public event EventHandler<C1TappedEventArgs> DoubleTapped;
        public event EventHandler<C1TappedEventArgs> Holding;

        private void InitializeTap()
        {
            // initialize pressed/released/canceled event handlers:
            _element.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed), true);

            // The three gesture handlers are attached only in manipulation mode and honor
            // _handledEventsToo; FinalizeTap removes them under the same condition.
            if(_listenManipulationEvents)
                _element.AddHandler(UIElement.TappedEvent, new TappedEventHandler(OnTapped), _handledEventsToo);
            if (_listenManipulationEvents)
                _element.AddHandler(UIElement.RightTappedEvent, new RightTappedEventHandler(OnRightTapped), _handledEventsToo);
            if (_listenManipulationEvents)
                _element.AddHandler(UIElement.DoubleTappedEvent, new DoubleTappedEventHandler(OnDoubleTapped), _handledEventsToo);
            // Subscribed with += rather than AddHandler(..., true), so Holding is not received
            // once a child has marked it handled.
            _element.Holding += OnHolding;

            // Release, cancel, exit and capture-lost always listen to handled events too; if a
            // child handled them, the pointer id would stay in the list and ManipulationCompleted
            // would never fire.
            _element.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased), true);

            _element.AddHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerCanceled), true);

            _element.AddHandler(UIElement.PointerExitedEvent, new PointerEventHandler(OnPointerExited), true);

            _element.AddHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(OnPointerCaptureLost), true);
        }

        /// <summary>
        /// RemoveHandler works with freshly created delegates because .NET delegates compare equal
        /// when target and method match.
        /// </summary>
        private void FinalizeTap()
        {
            if (_listenManipulationEvents)
                _element.RemoveHandler(UIElement.TappedEvent, new TappedEventHandler(OnTapped));
            if (_listenManipulationEvents)
                _element.RemoveHandler(UIElement.RightTappedEvent, new RightTappedEventHandler(OnRightTapped));
            if (_listenManipulationEvents)
                _element.RemoveHandler(UIElement.DoubleTappedEvent, new DoubleTappedEventHandler(OnDoubleTapped));
            _element.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed));
            _element.RemoveHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased));
            _element.RemoveHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerCanceled));
            _element.RemoveHandler(UIElement.PointerExitedEvent, new PointerEventHandler(OnPointerExited));
            _element.RemoveHandler(UIElement.PointerCaptureLostEvent, new PointerEventHandler(OnPointerCaptureLost));
            _element.Holding -= OnHolding;
        }

        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Adding the id after raising the event keeps a repeated press of the same id from
            // starting a second manipulation.
            if (_pointers.IndexOf(e.Pointer.PointerId) == -1)
            {
                OnManipulationStarted(e);
                _pointers.Add(e.Pointer.PointerId);
            }

            // Every press, including one for an id already tracked, is counted for tap detection.
            OnTapDown(_element, e);
        }

        private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Counts release for tap detection only when the platform gesture events are not in
            // use; in both modes the id is then removed from the list.
            if (!_listenManipulationEvents)
            {
                OnTapUp(_element, e);
            }
            OnPointerReleased(sender, e, false);
        }

        private void OnPointerReleased(object sender, PointerRoutedEventArgs e, bool cancelled)
        {
            // Ids that were never pressed here, such as a hover pointer leaving the element, are
            // not in the list and are ignored.
            int index = _pointers.IndexOf(e.Pointer.PointerId);
            if (index >= 0)
            {
                _pointers.RemoveAt(index);
                if (_pointers.Count == 0)
                {
                    OnManipulationCompleted(e, cancelled);
                }
            }
        }

        private void OnPointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            OnPointerReleased(sender, e, true);
        }

        /// <summary>
        /// Leaving the element is treated as a normal release, whereas cancel and capture loss pass
        /// cancelled as true.
        /// </summary>
        private void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            OnPointerReleased(sender, e, false);
        }

        private void OnPointerCaptureLost(object sender, PointerRoutedEventArgs e)
        {
            OnPointerReleased(sender, e, true);
        }

        private void OnManipulationStarted(PointerRoutedEventArgs e)
        {
            ManipulationStarted?.Invoke(_element, new GaldaZoEventArgs(_element, e));
        }

        private void OnManipulationCompleted(PointerRoutedEventArgs e, bool cancelled)
        {
            ManipulationCompleted?.Invoke(_element, new GaldaZoEventArgs(_element, e));
        }

        private void OnTapped(object sender, TappedRoutedEventArgs e)
        {
            Tapped?.Invoke(_element, new C1TappedEventArgs(_element, e, false, false));
        }

        private void OnRightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            // A right tap is reported through Tapped with isRightTapped set, not through a
            // separate event.
            Tapped?.Invoke(_element, new C1TappedEventArgs(_element, e, true, false));
        }

        private void OnDoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            DoubleTapped?.Invoke(_element, new C1TappedEventArgs(_element, e, false, true));
        }

        private void OnTapDown(object sender, RoutedEventArgs e)
        {
            this._isRightTapped = GaldaZoEventArgs.IsRightButtonDown(e);
            bool isHandled = false;
            isHandled = GaldaZoEventArgs.GetIsHandled(e);

            // Optional press-time tap, raised before counting, so it fires even for presses that
            // later fail the time or distance test.
            if (this._raiseTapOnPointerPressed)
            {
                // givel control a chance to process down events:
                if (!isHandled || this._handledEventsToo)
                {
                    this.Tapped?.Invoke((object)this._element, new C1TappedEventArgs(this._element, e, this._isRightTapped, true));
                }
            }

            // track taps:
            DateTime now = DateTime.Now;
            Point position = GaldaZoEventArgs.GetPosition(e, _element);
            // Starts a new sequence when the anchor is too old or too far away. Example: first
            // press at 0 ms, second at 300 ms within the threshold, count becomes 2; a press at
            // 600 ms resets and counts 1. After Reset, _lastTime is DateTime.MinValue, so the
            // first press always resets.
            if (now.Subtract(this._lastTime).TotalMilliseconds > DOUBLE_TAP_TIME || 
                !this.InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), this._lastPos, position))
            {
                this.Reset();
            }

            // Only the first press of a sequence sets the anchor, so the 500 ms window is measured
            // from it.
            if (this._tapCount == 0)
            {
                this._lastPos = GaldaZoEventArgs.GetPosition(e, _element);
                this._lastTime = DateTime.Now;
            }

            this._tapCount++;
        }

        private void OnTapUp(object sender, RoutedEventArgs e)
        {
            DateTime now = DateTime.Now;
            Point position = GaldaZoEventArgs.GetPosition(e, _element);
            // Applies the same time and distance test on release; a press held 700 ms before
            // release resets and raises nothing.
            if (now.Subtract(this._lastTime).TotalMilliseconds > DOUBLE_TAP_TIME ||
                !this.InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), this._lastPos, position))
            {
                this.Reset();
            }
            else
            {
                bool isHandled = GaldaZoEventArgs.GetIsHandled(e);
                if (!isHandled || this._handledEventsToo)
                {
                    // A third or later press within the window raises nothing until the sequence
                    // resets; DoubleTapped always reports isRightTapped as false.
                    if (this._tapCount == 1)
                    {
                        this.Tapped?.Invoke(this._element, new C1TappedEventArgs(this._element, e, this._isRightTapped, false));
                    }
                    else if (this._tapCount == 2)
                    {
                        this.DoubleTapped?.Invoke(this._element, new C1TappedEventArgs(this._element, e, false, false));
                    }
                }
            }
        }

        /// <summary>
        /// Clears the sequence; a MinValue time guarantees the next press fails the time test and
        /// re-anchors.
        /// </summary>
        private void Reset()
        {
            _tapCount = 0;
            _lastPos = new Point();
            _lastTime = DateTime.MinValue;
        }


        private void OnHolding(object sender, HoldingRoutedEventArgs e)
        {
            Holding?.Invoke(sender, new C1TappedEventArgs(_element, e, false, true));
        }


        /// <summary>
        /// Compares squared distances to avoid a square root; the radius comes from
        /// GetDefaultThreshold for the device type. Example: dx 3, dy 4 gives 25, inside when the
        /// threshold is 5, since the boundary counts as inside.
        /// </summary>
        private bool InsideTouchThreshold(C1PointerDeviceType deviceType, Point p1, Point p2)
        {
            double dx = p1.X - p2.X;
            double dy = p1.Y - p2.Y;

            double threshold = GaldaZoEventArgs.GetDefaultThreshold(deviceType);
            return (dx * dx + dy * dy <= threshold * threshold);
        }
    }
}
