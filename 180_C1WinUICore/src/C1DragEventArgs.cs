using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System.Numerics;
using Windows.Foundation;
using Windows.System;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Base for all drag event arguments. It keeps the raising helper so derived arguments can act
    /// on the drag, and passes the helper's element to the base as the event's element.
    /// </summary>
    public abstract class C1DragEventArgs : GaldaZoEventArgs
    {
        internal C1DragEventArgs(C1DragHelper dragHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
            : base(dragHelper._element, originalArgs, pointerType)
        {
            DragHelper = dragHelper;
        }

        internal C1DragHelper DragHelper
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Raised before a drag begins. Every property but Origin can be set by a handler, and Cancel
    /// starts as false.
    /// </summary>
    public class C1DragPreviewEventArgs : C1DragEventArgs
    {
        internal C1DragPreviewEventArgs(C1DragHelper helper, 
            RoutedEventArgs originalArgs, 
            C1PointerDeviceType pointerType,
            C1DragHelperMode mode,
            bool captureElementOnPointerPressed,
            double initialThreshold,
            bool startByHolding,
            Point originalTouch)
            : base(helper, originalArgs, pointerType)
        {
            Mode = mode;
            CaptureElementOnPointerPressed = captureElementOnPointerPressed;
            InitialThreshold = initialThreshold;
            StartByHolding = startByHolding;

            // Origin is read-only, so a handler can change how the drag starts but not where it
            // was first touched.
            Origin = originalTouch;
        }

        public bool StartByHolding
        {
            get; set;
        }

        /// <summary>
        /// Defines the drag event type generated when the basic object 
        /// suggests a drag operation. 
        /// </summary>
        public C1DragHelperMode Mode { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether input from a pointer 
        /// is directed to the element that processes drag manipulation events.
        /// </summary>
        public bool CaptureElementOnPointerPressed { get; set; }

        /// <summary>
        /// Gets or sets the initial minimum translation that must occur 
        /// before a drag is initiated. 
        /// </summary>
        public double InitialThreshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drag should be cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        public Point Origin { get; }
    }

    public class C1DragStartedEventArgs : C1DragEventArgs
    {
        internal C1DragStartedEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point origin, C1DragDirection direction)
            : base(helper, originalArgs, pointerType)
        {
            Origin = origin;
            Direction = direction;
        }

        public Point Origin
        {
            get; private set;
        }

        /// <summary>
        /// Internal, so the direction is not part of the public event data.
        /// </summary>
        internal C1DragDirection Direction
        {
            get; private set;
        }
    }

    public class C1DragDeltaEventArgs : C1DragEventArgs
    {
        internal C1DragDeltaEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point deltaTranslation, Point cumulativeTranslation, bool isInertial, Point velocities)
            : base(helper, originalArgs, pointerType)
        {
            DeltaTranslation = deltaTranslation;
            CumulativeTranslation = cumulativeTranslation;
            IsInertial = isInertial;
            Velocities = velocities;
        }

        /// <summary>
        /// The amount by which the drag has changed since the last DragDelta event.
        /// </summary>
        public Point DeltaTranslation
        {
            get; private set;
        }

        /// <summary>
        /// The amount by which the element has been dragged from the starting point of the drag operation.
        /// </summary>
        public Point CumulativeTranslation
        {
            get;private set;
        }

        /// <summary>
        /// Gets a value indicating whether the event was generated because of inertia.
        /// </summary>
        public bool IsInertial
        {
            get; private set;
        }

        /// <summary>
        /// A Point used as a pair of velocities, X along the horizontal axis and Y along the
        /// vertical one.
        /// </summary>
        public Point Velocities
        {
            get; private set;
        }

        /// <summary>
        /// Completes the drag operation.
        /// </summary>
        public void Complete()
        {
            // Forwards to the helper that raised this event, so it acts on that same drag rather
            // than on one the handler looks up.
            DragHelper.Complete();
        }
    }

    public class C1DragInertiaStartedEventArgs : C1DragEventArgs
    {
        internal C1DragInertiaStartedEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point finalVelocity, double desiredDeceleration)
            : base(helper, originalArgs, pointerType)
        {
            Velocity = finalVelocity;
            DesiredDeceleration = desiredDeceleration;
        }

        /// <summary>
        /// The final velocity when the drag operation ends.
        /// </summary>
        public Point Velocity
        {
            get; private set;
        }

        /// <summary>
        /// The desired rate of deceleration during inertia.
        /// </summary>
        public double DesiredDeceleration
        {
            // Unlike Velocity, this has a public setter, so a handler can change the deceleration
            // the event arrived with.
            get; set;
        }
    }

    public class C1DragCompletedEventArgs : C1DragEventArgs
    {
        internal C1DragCompletedEventArgs(C1DragHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point cumulativeTranslation, bool cancelled)
            : base(helper, originalArgs, pointerType)
        {
            Cancelled = cancelled;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// The cumulative translation at the end of a drag operation.
        /// </summary>
        public Point CumulativeTranslation
        {
            // The internal setter lets the library change this after the event is built, while
            // outside code can only read it.
            get; internal set;
        }

        /// <summary>
        /// Gets a value indicating whether the drag operation ended because it was cancelled. 
        /// </summary>
        public bool Cancelled
        {
            get; internal set;
        }
    }
}
