/*
 * Turns mouse-wheel input on one element into a started, delta and completed event sequence. Each
 * wheel notch either feeds a per-frame easing loop driven by CompositionTarget.Rendering or, when
 * continuous scrolling is off, raises one immediate delta and completes at once. _scrollStarted,
 * _targetScroll and _cumulativeScroll form the state shared by the wheel handler, the frame loop
 * and Complete. FinalizeHelper must be called to detach the wheel handler from the element.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;

namespace C1.WinUI.Core
{
    class C1ScrollHelper
    {
        /// <summary>
        /// All three events are raised with this element as the sender.
        /// </summary>
        private UIElement _element;
        private bool _scrollStarted;
        private bool _handleMouseWheel = true;
        private bool _continuousScroll = true;
        private C1PointerDeviceType _pointerType;
        private double _cumulativeScroll;
        /// <summary>
        /// The total wheel delta requested so far in continuous mode. The frame loop moves
        /// _cumulativeScroll toward it.
        /// </summary>
        private double _targetScroll;
        /// <summary>
        /// The args that started the current scroll, reused for every frame-driven delta event,
        /// because rendering frames have no routed args of their own.
        /// </summary>
        private RoutedEventArgs _firstEventArgs;
        private bool _avoidIfCtrlPressed = true;

        public C1ScrollHelper(UIElement element, bool avoidIfCtrlPressed = true, bool continuousScroll = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousScroll = continuousScroll;
            _avoidIfCtrlPressed = avoidIfCtrlPressed;

            InitializeScroll();
        }

        public event EventHandler<C1ScrollStartedEventArgs> ScrollStarted;
        public event EventHandler<C1ScrollDeltaEventArgs> ScrollDelta;
        public event EventHandler<C1ScrollCompletedEventArgs> ScrollCompleted;

        #region Init and Done
        private void InitializeScroll()
        {
            _scrollStarted = false;
            _element.PointerWheelChanged += OnPointerWheelChanged;
        }

        [Obsolete("Use FinalizeHelper method instead")]
        public void FinalizeScroll()
        {
            FinalizeHelper();
        }

        /// <summary>
        /// Deinitializes the helper and unsubscribes from the events. The control will stop reacting to helper events.
        /// </summary>
        public void FinalizeHelper()
        {
            // Only the wheel subscription is removed here. The Rendering subscription is removed
            // by Complete.
            _element.PointerWheelChanged -= OnPointerWheelChanged;
        }
        #endregion

        #region In-scroll event handlers
        private void Start(RoutedEventArgs originalArgs)
        {
            // Closes any scroll still in progress so that its completion event is raised before
            // the counters reset.
            if (_scrollStarted)
            {
                Complete(originalArgs);
            }
            _cumulativeScroll = 0;
            _targetScroll = 0;
            _scrollStarted = true;
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;

            RaiseScrollStarted(originalArgs);

            if (_continuousScroll)
            {
                CompositionTarget.Rendering += OnRendering;
            }
        }

        private void OnRendering(object sender, object e)
        {
            // Each frame covers a quarter of the remaining distance. For a target of 120 the
            // frames give deltas of 30, 22.5, 16.9 and so on, so the cumulative value runs 30,
            // 52.5 and onward, closing in on 120.
            var delta = (_targetScroll - _cumulativeScroll) / 4;
            _cumulativeScroll += delta;
            RaiseScrollDelta(_firstEventArgs, _cumulativeScroll, delta);

            // The loop stops once a frame's step falls below 0.1. A zero wheel delta therefore
            // completes on the first frame.
            if (Math.Abs(delta) < 0.1)
            {
                Complete(null);
            }
        }

        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            // The guard makes repeat calls harmless: only the first call detaches the frame loop
            // and raises ScrollCompleted. Calls from the frame loop or from the delta args pass
            // null args.
            if (_scrollStarted)
            {
                _scrollStarted = false;
                if (_continuousScroll)
                {
                    CompositionTarget.Rendering -= OnRendering;
                }
                RaiseScrollCompleted(originalArgs, _cumulativeScroll);
            }
        }

        private void OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
            // The wheel event is left untouched, neither scrolled nor handled, while Ctrl is
            // reported pressed.
            if (_avoidIfCtrlPressed && KeyboardEx.IsCtrlPressed(null))
            {
                return;
            }

            if (!_scrollStarted)
            {
                Start(e);
            }

            double mouseWheelDelta = e.GetCurrentPoint(null).Properties.MouseWheelDelta;
            if (_continuousScroll)
            {
                // Repeated notches during an easing run only move the target, so they extend the
                // same scroll instead of starting a new one.
                _targetScroll += mouseWheelDelta;
            }
            else
            {
                // Start reset the cumulative value, so each notch here is a full start, delta and
                // complete cycle whose cumulative equals that one notch's delta.
                _cumulativeScroll += mouseWheelDelta;
                RaiseScrollDelta(e, _cumulativeScroll, mouseWheelDelta);
                Complete(e);
            }

            if (_handleMouseWheel)
            {
                e.Handled = true;
            }
        }

        private void RaiseScrollStarted(RoutedEventArgs originalArgs)
        {
            if (ScrollStarted != null)
            {
                ScrollStarted(_element, new C1ScrollStartedEventArgs(this, originalArgs, _pointerType));
            }
        }

        private void RaiseScrollDelta(RoutedEventArgs originalArgs, double cumulativeScroll, double deltaScroll)
        {
            if (ScrollDelta != null)
            {
                ScrollDelta(_element, new C1ScrollDeltaEventArgs(this, originalArgs, _pointerType, deltaScroll, cumulativeScroll));
            }
        }

        private void RaiseScrollCompleted(RoutedEventArgs originalArgs, double cumulativeScroll)
        {
            if (ScrollCompleted != null)
            {
                ScrollCompleted(_element, new C1ScrollCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScroll));
            }
        }
        #endregion
    }

    abstract class C1ScrollEventArgs : GaldaZoEventArgs
    {
        internal C1ScrollEventArgs(C1ScrollHelper scrollHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
          : base(originalArgs, pointerType)
        {
            ScrollHelper = scrollHelper;
        }

        internal C1ScrollHelper ScrollHelper { get; private set; }
    }

    class C1ScrollStartedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollStartedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
          : base(helper, originalArgs, pointerType)
        {
        }
    }

    class C1ScrollDeltaEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollDeltaEventArgs(C1ScrollHelper helper,
          RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double deltaScroll, double cumulativeScroll)
          : base(helper, originalArgs, pointerType)
        {
            DeltaScroll = deltaScroll;
            CumulativeScroll = cumulativeScroll;
        }

        public double DeltaScroll { get; private set; }
        public double CumulativeScroll { get; private set; }

        /// <summary>
        /// Lets a ScrollDelta handler end the scroll early. This stops the frame loop and raises
        /// ScrollCompleted with null original args.
        /// </summary>
        public void Complete()
        {
            ScrollHelper.Complete(null);
        }
    }

    class C1ScrollCompletedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollCompletedEventArgs(C1ScrollHelper helper,
          RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double cumulativeScroll)
          : base(helper, originalArgs, pointerType)
        {
            CumulativeScroll = cumulativeScroll;
        }

        public double CumulativeScroll { get; private set; }  
    }
}
