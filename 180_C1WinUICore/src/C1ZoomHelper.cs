/*
 * Turns manipulation gestures and mouse-wheel input on one UIElement into ZoomStarted, ZoomDelta
 * and ZoomCompleted events with per-step and cumulative scale and translation. For a manipulation,
 * the zoom starts at the first delta whose scale differs from 1. Scales are multiplied and
 * translations summed until the manipulation completes or a new one starts. Each wheel notch
 * either multiplies a target scale that OnRendering eases toward frame by frame (continuous mouse
 * zoom), or applies one delta and completes at once. The event args keep a reference to the
 * helper, so a ZoomDelta handler can end the session, and FinalizeHelper detaches the handlers the
 * constructor attached.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Helper that enables easily subscribe for zoom events (zoom-started, delta, zoom-completed)
    /// on any UIElements that support manipulation zoom events.
    /// </summary>
    public class C1ZoomHelper
    {
        /// <summary>
        /// Internal so C1ZoomEventArgs can pass it to its base as the event's element.
        /// </summary>
        internal UIElement _element;

        /// <summary>
        /// When true, wheel events used for zooming are marked Handled, so later handlers that skip
        /// handled events do not also act on them.
        /// </summary>
        bool _handleMouseWheel = true;

        public event EventHandler<C1ZoomStartedEventArgs> ZoomStarted;
        public event EventHandler<C1ZoomDeltaEventArgs> ZoomDelta;
        public event EventHandler<C1ZoomCompletedEventArgs> ZoomCompleted;

        /// <summary>
        /// Creates a new instance of the C1ZoomHelper class.
        /// </summary>
        public C1ZoomHelper(UIElement element, bool ctrlRequired = true, bool continuousZoom = true, bool handleMouseWheel = true)
        {
            // Options are stored before InitializeZoom attaches the handlers that read them.
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousZoom = continuousZoom;
            _ctrlRequired = ctrlRequired;
            InitializeZoom();
        }
        /// <summary>
        /// Continuous mode animates wheel zoom over rendering frames; otherwise each notch is
        /// applied immediately as its own session.
        /// </summary>
        bool _continuousZoom = true;
        /// <summary>
        /// When true, the wheel zooms only while Ctrl is reported pressed.
        /// </summary>
        bool _ctrlRequired = true;


        /// <summary>
        /// Product of all delta scales since Start; (1,1) means unzoomed.
        /// </summary>
        Point _cumulativeZoom = new Point(1, 1);

        /// <summary>
        /// True from Start until Complete; guards every raise so each ZoomStarted is matched by
        /// exactly one ZoomCompleted.
        /// </summary>
        bool _zoomStarted;
        /// <summary>
        /// Captured at Start and sent with every event of the session.
        /// </summary>
        C1PointerDeviceType _pointerType;
        /// <summary>
        /// Sum of manipulation delta translations since Start; wheel zoom never changes it.
        /// </summary>
        Point _cumulativeTranslation;

        private void InitializeZoom()
        {
            this._zoomStarted = false;
            this._element.PointerWheelChanged += OnPointerWheelChanged;
            this._element.ManipulationInertiaStarting += OnManipulationInertiaStarting;
            this._element.ManipulationStarted += OnManipulationStarted;
            this._element.ManipulationDelta += OnManipulationDelta;
            this._element.ManipulationCompleted += OnManipulationCompleted;
        }

        /// <summary>
        /// Removes all event handlers and perform other needed operations.
        /// </summary>
        public void FinalizeHelper()
        {
            this._element.PointerWheelChanged -= OnPointerWheelChanged;
            this._element.ManipulationInertiaStarting -= OnManipulationInertiaStarting;
            this._element.ManipulationStarted -= OnManipulationStarted;
            this._element.ManipulationDelta -= OnManipulationDelta;
            this._element.ManipulationCompleted -= OnManipulationCompleted;
        }



        private void Start(RoutedEventArgs originalArgs)
        {
            // Ends a running session first, so listeners see ZoomCompleted before the next
            // ZoomStarted.
            if (this._zoomStarted)
                this.Complete(originalArgs);

            this._cumulativeZoom = new Point(1, 1);
            this._targetZoom = new Point(1, 1);
            this._cumulativeTranslation = new Point();
            this._zoomStarted = true;
            this._pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);

            // Saved because OnRendering has no routed args of its own and reuses these for each
            // animated ZoomDelta.
            _firstEventArgs = originalArgs;
            this.RaiseZoomStarted(originalArgs);

            // The frame animation runs only for continuous zoom driven by a mouse.
            if (this._continuousZoom && this._pointerType == C1PointerDeviceType.Mouse)
            {
                C1RenderThread.Rendering += OnRendering;
            }
        }

        /// <summary>
        /// Scale the wheel has asked for; OnRendering moves _cumulativeZoom toward it, and Start
        /// resets it to (1,1).
        /// </summary>
        Point _targetZoom;


        RoutedEventArgs _firstEventArgs;

        private void OnRendering(object sender, EventArgs e)
        {
            // Each frame covers one tenth of the remaining distance in log2 scale. Example: target
            // 2, cumulative 1, log2 is 1, so step 2^0.1 ≈ 1.072. The remaining log shrinks by a
            // factor of 0.9 per frame.
            double sx = Math.Pow(2, Math.Log(_targetZoom.X / _cumulativeZoom.X, 2) / 10);
            double sy = Math.Pow(2, Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2) / 10);
            Point deltaScale = new Point(sx, sy);
            _cumulativeZoom = new Point(_cumulativeZoom.X * deltaScale.X, _cumulativeZoom.Y * deltaScale.Y);

            this.RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, deltaScale, _cumulativeTranslation, new Point());


            // Stops once both axes are within 0.1 in log2 (about 7%) of the target; from 1 toward
            // 2 that takes 22 frames, because 0.9^22 ≈ 0.098.
            if (Math.Abs(Math.Log(_targetZoom.X / _cumulativeZoom.X, 2)) < 0.1 && Math.Abs(Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2)) < 0.1)
            {
                // Completion from the animation has no routed event, so ZoomCompleted gets null
                // original args.
                Complete(null);
            }
        }

        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            // Does nothing when no session runs, so repeated calls raise ZoomCompleted only once.
            if (this._zoomStarted)
            {
                this._zoomStarted = false;

                if (this._continuousZoom)
                {
                    C1RenderThread.Rendering -= OnRendering;
                }

                // Listeners receive the final totals before they are reset to identity.
                this.RaiseZoomCompleted(originalArgs, this._cumulativeZoom, this._cumulativeTranslation);
                this._cumulativeZoom = new Point(1, 1);
                this._cumulativeTranslation = new Point(0, 0);
            }
        }

        private void OnManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            // A new manipulation ends any session still running, such as an unfinished wheel
            // animation.
            this.OnDown(e);
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            this.OnMove(e);
        }

        private void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
        {
            this.RaiseZoomInertiaStarted(e, e.Velocities.Linear);
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            this.OnUp(e);
        }

        private void OnDown(RoutedEventArgs e)
        {
            if (this._zoomStarted)
                this.Complete(e);
        }

        private void OnMove(RoutedEventArgs e)
        {
            // Scale change reported by this manipulation step, per axis.
            Point deltaScale = GaldaZoEventArgs.GetDeltaScale(e);

            // Pure panning before any scale change raises nothing; after the zoom starts, every
            // delta, including pure translation, raises ZoomDelta.
            if (!this._zoomStarted && (deltaScale.X != 1 || deltaScale.Y != 1))
            {
                this.Start(e);
            }

            if (this._zoomStarted)
            {
                // Scales compound by multiplication: steps 1.1 and 1.2 give cumulative 1.32.
                this._cumulativeZoom = new Point(_cumulativeZoom.X * deltaScale.X, _cumulativeZoom.Y * deltaScale.Y);
                Point p = GaldaZoEventArgs.GetDeltaTranslation(e);
                this._cumulativeTranslation = new Point(this._cumulativeTranslation.X + p.X, this._cumulativeTranslation.Y + p.Y);
                this.RaiseZoomDelta(e, this._cumulativeZoom, deltaScale, this._cumulativeTranslation, p);
            }
        }

        private void OnUp(RoutedEventArgs e)
        {
            if (this._zoomStarted)
                this.Complete(e);
        }

        private void OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
            if (!this._ctrlRequired || KeyboardEx.IsCtrlPressed(null))
            {
                if (!_zoomStarted)
                    Start(e);

                // Wheel zoom starts a session on the first qualifying notch and keeps it open
                // while continuous animation runs.
                var ppp = e.GetCurrentPoint(null);

                // A standard notch of 120 gives 2^0.5 ≈ 1.414, −120 gives ≈ 0.707, and two notches
                // together give 2.
                double delta = Math.Pow(2, ppp.Properties.MouseWheelDelta / (120.0 * 2));

                if (this._continuousZoom)
                {
                    // Notches during an animation compound into the target, and OnRendering keeps
                    // easing toward the new value.
                    this._targetZoom = new Point(this._targetZoom.X * delta, this._targetZoom.Y * delta);
                }
                else
                {
                    // Immediate mode: one delta with zero translation, then Complete, so each
                    // notch is a full Started/Delta/Completed sequence.
                    Point deltaScale = new Point(delta, delta);
                    this._cumulativeZoom = new Point(_cumulativeZoom.X * deltaScale.X, _cumulativeZoom.Y * deltaScale.Y);

                    var p = ppp.Position;

                    this.RaiseZoomDelta(e, this._cumulativeZoom, deltaScale, new Point(), new Point());

                    this.Complete(e);
                }

                if (_handleMouseWheel)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Pops the two newest entries (consuming them) and returns displacement per second,
        /// because a tick is 1e-7 s. Returns zero when fewer than two entries exist, the interval
        /// is not positive, or the newest entry is 100 ms old or older. Example: 20 px over 100000
        /// ticks (10 ms) gives 2000 px/s.
        /// </summary>
        private Point GetFinalVelocities()
        {
            // estimaet final velocity from the last two points in the stack:
            if (this._points.Count >= 2)
            {
                var p2 = this._points.Pop();
                var p1 = this._points.Pop();

                DateTime t2 = p2.Key;
                DateTime t1 = p1.Key;

                long dt = (t2 - t1).Ticks;
                if (dt > 0 && DateTime.Now - t2 < TimeSpan.FromMilliseconds(100))
                {

                    // calculate example translate value:
                    Point value2 = p2.Value;
                    Point value1 = p1.Value;

                    return new Point((value2.X - value1.X) * 1e7 / dt, (value2.Y - value1.Y) * 1e7 / dt);
                }
            }

            return new Point();
        }


        /// <summary>
        /// Time-stamped points read by GetFinalVelocities, newest on top.
        /// </summary>
        Stack<KeyValuePair<DateTime, Point>> _points = new Stack<KeyValuePair<DateTime, Point>>();

        private void RaiseZoomStarted(RoutedEventArgs originalArgs)
        {
            if (ZoomStarted != null)
            {
                ZoomStarted(_element, new C1ZoomStartedEventArgs(this, originalArgs, this._pointerType));
            }
        }

        private void RaiseZoomDelta(RoutedEventArgs originalArgs, Point cumulativeScale, Point deltaScale, Point cumulativeTranslation, Point deltaTranslation)
        {
            if (ZoomDelta != null)
            {
                // The constructor takes the deltas before the cumulative values, the reverse of
                // this method's parameter order.
                ZoomDelta(_element, new C1ZoomDeltaEventArgs(this, originalArgs, this._pointerType, deltaScale, cumulativeScale, deltaTranslation, cumulativeTranslation));
            }
        }


        private void RaiseZoomInertiaStarted(RoutedEventArgs originalArgs, Point velocity)
        {
        }

        private void RaiseZoomCompleted(RoutedEventArgs originalArgs, Point cumulativeScale, Point cumulativeTranslation)
        {
            if (ZoomCompleted != null)
            {
                ZoomCompleted(_element, new C1ZoomCompletedEventArgs(this, originalArgs, this._pointerType, cumulativeScale, cumulativeTranslation));
            }
        }
    }



    /// <summary>
    /// Base class for ZoomStarted,ZoomDelta,ZoomCompleted event args.
    /// </summary>
    public abstract class C1ZoomEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// The element for the base args comes from the helper, so every zoom event refers to the
        /// helper's element.
        /// </summary>
        internal C1ZoomEventArgs(C1ZoomHelper zoomHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
            : base(zoomHelper._element, originalArgs, pointerType)
        {
            this.ZoomHelper = zoomHelper;
        }
        /// <summary>
        /// Kept so C1ZoomDeltaEventArgs.Complete can end the session it belongs to.
        /// </summary>
        internal C1ZoomHelper ZoomHelper { get; private set; }
    }

    public class C1ZoomStartedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomStartedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
            : base(helper, originalArgs, pointerType)
        {
        }
    }

    public class C1ZoomDeltaEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomDeltaEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType,
            Point deltaScale, Point cumulativeScale, Point deltaTranslation, Point cumulativeTranslation)
            : base(helper, originalArgs, pointerType)
        {
            this.DeltaScale = deltaScale;
            this.CumulativeScale = cumulativeScale;
            this.DeltaTranslation = deltaTranslation;
            this.CumulativeTranslation = cumulativeTranslation;
        }

        public Point DeltaScale { get; private set; }
        public Point CumulativeScale { get; private set; }
        /// <summary>
        /// Uses the larger axis: (1.2, 0.9) gives 1.2, and (0.8, 0.9) gives 0.9.
        /// </summary>
        public double UniformDeltaScale { get { return Math.Max(this.DeltaScale.X, this.DeltaScale.Y); } }
        public double UniformCumulativeScale { get { return Math.Max(this.CumulativeScale.X, this.CumulativeScale.Y); } }
        public Point DeltaTranslation { get; private set; }
        public Point CumulativeTranslation { get; private set; }

        /// <summary>
        /// Lets a ZoomDelta handler end the session early; ZoomCompleted is raised with null
        /// original args, and any wheel animation stops.
        /// </summary>
        public void Complete()
        {
            this.ZoomHelper.Complete();
        }
    }

    public class C1ZoomCompletedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomCompletedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType,
            Point cumulativeScale, Point cumulativeTranslation)
            : base(helper, originalArgs, pointerType)
        {
            this.CumulativeScale = cumulativeScale;
            this.CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Unlike in C1ZoomDeltaEventArgs, this property has a public setter.
        /// </summary>
        public Point CumulativeScale { get; set; }
        public double UniformCumulativeScale { get { return Math.Max(this.CumulativeScale.X, this.CumulativeScale.Y); } }
        public Point CumulativeTranslation { get; private set; }
    }
}
