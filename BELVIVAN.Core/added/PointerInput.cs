// Written for the build: the pointer members the WPF grid (BELVIVAN.Grid, read from the WinUI grid 163/096) calls on
// the core's tap and drag helpers: the device type of a pointer event and its drag threshold, and the drag preview raised as the button goes
// down, whose handler may cancel the drag or change how it starts (mode, capture, threshold).
using System;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Core
{
    public partial class GaldaZoEventArgs
    {
        /// <summary>
        /// Gets the pointer device type.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType
        {
            get { return GetPointerType(OriginalEventArgs); }
        }

        /// <summary>
        /// Returns the distance the pointer must move before a press counts as a drag: 12 for touch, 6 for a pen,
        /// 3 for the mouse.
        /// </summary>
        public static double GetDefaultThreshold(C1PointerDeviceType deviceType)
        {
            switch (deviceType)
            {
                case C1PointerDeviceType.Touch:
                    return 12;
                case C1PointerDeviceType.Pen:
                    return 6;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// A stylus device of a touch tablet is touch, another stylus device a pen; events with no stylus device
        /// come from the mouse.
        /// </summary>
        public static C1PointerDeviceType GetPointerType(MouseEventArgs e)
        {
            if (e?.StylusDevice == null)
            {
                return C1PointerDeviceType.Mouse;
            }
            return e.StylusDevice.TabletDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch
                ? C1PointerDeviceType.Touch
                : C1PointerDeviceType.Pen;
        }
    }

    /// <summary>
    /// Provides data for the C1DragHelper's DragPreview event, raised when a drag may start.
    /// </summary>
    public class C1DragPreviewEventArgs : C1DragEventArgs
    {
        public C1DragPreviewEventArgs(UIElement element, MouseEventArgs originalArgs, C1DragHelperMode mode,
            bool captureElementOnPointerPressed, double initialThreshold, bool startByHolding, Point origin)
            : base(element, originalArgs)
        {
            Mode = mode;
            CaptureElementOnPointerPressed = captureElementOnPointerPressed;
            InitialThreshold = initialThreshold;
            StartByHolding = startByHolding;
            Origin = origin;
        }

        public bool StartByHolding { get; set; }

        public C1DragHelperMode Mode { get; set; }

        public bool CaptureElementOnPointerPressed { get; set; }

        public double InitialThreshold { get; set; }

        /// <summary>
        /// Gets the point where the button went down.
        /// </summary>
        public Point Origin { get; private set; }

        /// <summary>
        /// Gets or sets whether this press starts no drag.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public partial class C1DragHelper
    {
        public event EventHandler<C1DragPreviewEventArgs> DragPreview;

        /// <summary>
        /// Raises DragPreview and takes the handler's choices; false when the handler cancelled the drag.
        /// </summary>
        private bool RaiseDragPreview(MouseButtonEventArgs e)
        {
            var handler = DragPreview;
            if (handler == null)
                return true;
            var args = new C1DragPreviewEventArgs(_element, e, _mode, _captureOnPress, _threshold, false, e.GetPosition(_element));
            handler(this, args);
            if (args.Cancel)
                return false;
            _mode = args.Mode;
            _captureOnPress = args.CaptureElementOnPointerPressed;
            _threshold = args.InitialThreshold;
            return true;
        }
    }
}

namespace BELVIVAN.Core
{
    public partial class GaldaZoEventArgs
    {
        /// <summary>
        /// The args of a pointer event given as a routed event (the grid's hit tests take them so); they must be
        /// mouse event args.
        /// </summary>
        public GaldaZoEventArgs(UIElement element, RoutedEventArgs originalArgs)
            : this(element, (MouseEventArgs)originalArgs)
        {
        }
    }
}
