using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data for the pointer events (PointerMoved, PointerDown, PointerUp)
    /// </summary>
    public class PointerEventArgs : TouchRoutedEventArgs
    {
        private Message _wndMessage;
        private bool _handled;

        private PointerPointProperties _propertyValues;

        internal Message RawMessage { get { return _wndMessage; } private set { _wndMessage = value; } }

        private NativeMethods.PointerInfo _pointerInfo;
        /// <summary>
        /// Never set to true, so each read of Info calls GetPointerInfo again.
        /// </summary>
        private bool _getPointerInfoCompleted = false;

        internal NativeMethods.PointerInfo Info
        {
            get
            {
                if (!_getPointerInfoCompleted)
                {
                    // The return value is ignored; a failed call leaves the previous or default
                    // _pointerInfo.
                    NativeMethods.GetPointerInfo(this.ID, out _pointerInfo);
                }
                return _pointerInfo;
            }
        }

        internal PointerEventArgs(Message m)
        {
            this.RawMessage = m;
        }

        /// <summary>
        /// Set by handlers to tell the window procedure the message was consumed, so default
        /// processing is skipped.
        /// </summary>
        internal bool HandledForDefWproc
        {
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// Gets a unique identifier for the pointer.
        /// </summary>
        public uint ID
        {
            get
            {
                // The pointer id is packed in the low word of WParam.
                return (uint)NativeMethods.GET_POINTERID_WPARAM(RawMessage.WParam);
            }
        }

        /// <summary>
        /// Gets the pointer device type.
        /// </summary>
        public PointerDeviceType DeviceType
        {
            get
            {
                // Each read queries the system again; any type other than pen, mouse included, is
                // reported as Touch.
                NativeMethods.PointerInputType pointerType;
                NativeMethods.GetPointerType(ID, out pointerType);
                if (pointerType == NativeMethods.PointerInputType.PT_PEN)
                    return PointerDeviceType.Pen;
                else
                    return PointerDeviceType.Touch;
            }
        }

        /// <summary>
        /// Gets the coordinates of the pointer relative to the target control.
        /// </summary>
        public Point Position
        {
            get
            {
                // LParam holds screen coordinates, converted here to the target control's client
                // space.
                return NativeMethods.ScreenToClient(this.TargetControl, RawMessage.LParam);
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the event occurred when the pointing device touched the hardware surface.
        /// </summary>
        public bool IsInContact { get { return NativeMethods.IS_POINTER_INCONTACT_WPARAM(RawMessage.WParam); } }
        /// <summary>
        /// Gets a value that indicates whether the event occurred when the pointing device was within the detection range of the hardware surface.
        /// </summary>
        public bool IsInRange { get { return NativeMethods.IS_POINTER_INRANGE_WPARAM(RawMessage.WParam); } }

        /// <summary>
        /// Gets a <see cref="C1.Win.TouchToolKit.PointerPointProperties"/> object that provides additional information about the event, such as the status of the pen buttons.
        /// </summary>
        public PointerPointProperties Properties
        {
            get
            {
                if (_propertyValues == null)
                    _propertyValues = new PointerPointProperties(this);
                return _propertyValues;
            }
        }

        internal int PointerCount
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1.Win.TouchToolkit.PointerTouchComponent.Holding"/> event.
    /// </summary>
    /// <remarks>
    /// PointerDeviceType indicates the device type touched. Pointer point is identified in Position.
    /// </remarks>
    public class HoldingEventArgs : TouchRoutedEventArgs
    {
        /// <summary>
        /// Initializes a <see cref="HoldingEventArgs"/>.
        /// </summary>
        /// <param name="pointerDeviceType">The type of pointer device that produced this event.</param>
        /// <param name="pt">A <see cref="Point"/> object that contains position information.</param>
        /// <param name="holdingState">A <see cref="HoldingState"/> value that indicates the two stages (Started and Completed) of a holding operation for a given pen device.</param>
        internal HoldingEventArgs(PointerDeviceType pointerDeviceType, Point pt, HoldingState holdingState)
            : base()
        {
            this.PointerDeviceType = pointerDeviceType;
            this.Position = pt;
            this.HoldingState = holdingState;
        }
        /// <summary>
        /// Gets the type of pointer device that produced this event.
        /// </summary>
        public PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Gets a value that defines the position information.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// Gets the <see cref="C1.Win.TouchToolKit.HoldingState"/> used to capture the hold.
        /// </summary>
        public HoldingState HoldingState { get; private set; }
    }

    /// <summary>
    /// Properties of the <see cref="PointerEventArgs"/>
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class PointerPointProperties
    {
        private NativeMethods.PointerPenInfo _penInfo;
        private NativeMethods.PointerTouchInfo _touchInfo;
        private NativeMethods.PointerInfo _pointerInfo;

        private PointerEventArgs Owner { get; set; }

        internal PointerPointProperties(PointerEventArgs owner)
        {
            this.Owner = owner;
            // Pen and touch structures each embed the common PointerInfo, which is copied out so
            // the flag properties work for either type.
            if (owner.DeviceType == PointerDeviceType.Pen)
            {
                NativeMethods.GetPointerPenInfo(owner.ID, out _penInfo);
                this._pointerInfo = this._penInfo.PointerInfo;
            }
            else if (owner.DeviceType == PointerDeviceType.Touch)
            {
                NativeMethods.GetPointerTouchInfo(owner.ID, out this._touchInfo);
                this._pointerInfo = this._touchInfo.PointerInfo;
            }
            else
            {
                // Never reached while DeviceType returns only Pen or Touch.
                NativeMethods.GetPointerInfo(owner.ID, out this._pointerInfo);
            }
        }

        /// <summary>
        /// Gets the rectangle that encloses the point of contact with the touch display.
        /// </summary>
        public Rectangle ContactRect
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Touch)
                {
                    var rc = this._touchInfo.rcContact;
                    // A null control is passed, so the result does not depend on the target
                    // control.
                    return NativeMethods.ScreenToClient((Control)null, Rectangle.FromLTRB(rc.left, rc.top, rc.right, rc.bottom));
                }
                else
                {
                    // Non-touch pointers have no contact area; a zero-size rectangle at the
                    // pointer position stands in.
                    return NativeMethods.ScreenToClient((Control)null, new Rectangle(Owner.Position, Size.Empty));
                }
            }
        }

        /// <summary>
        /// Gets the rectangle that encloses the point of contact with the touch display before it was grouped.
        /// </summary>
        public Rectangle ContactRectRaw
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Touch)
                {
                    var rc = this._touchInfo.rcContactRaw;
                    return NativeMethods.ScreenToClient((Control)null, Rectangle.FromLTRB(rc.left, rc.top, rc.right, rc.bottom));
                }
                else
                {
                    return NativeMethods.ScreenToClient((Control)null, new Rectangle(Owner.Position, Size.Empty));
                }
            }
        }

        /// <summary>
        /// Gets a value to indicate whether the barrel button of the pen is being pressed.
        /// </summary>
        public bool IsBarrelButtonPressed { get { return Owner.DeviceType == PointerDeviceType.Pen && (_penInfo.penFlags & NativeMethods.PenFlags.PEN_FLAG_BARREL) != 0; } }

        /// <summary>
        /// Gets a value that indicates whether the pointer input message was aborted.
        /// </summary>
        public bool IsCanceled { get { return Owner.DeviceType == PointerDeviceType.Touch && (_pointerInfo.pointerFlags & NativeMethods.PointerFlags.POINTER_FLAG_CANCELED) != 0; } }
        /// <summary>
        /// Gets a value that indicates whether the input contacted the tablet with the tip of the pen or the eraser.
        /// </summary>
        public bool IsEraser { get { return Owner.DeviceType == PointerDeviceType.Pen && (_penInfo.penFlags & NativeMethods.PenFlags.PEN_FLAG_ERASER) != 0; } }
        /// <summary>
        /// Gets a value that indicates whether the pointing device is in range of the hardware.
        /// </summary>
        public bool IsInRange { get { return (_pointerInfo.pointerFlags & NativeMethods.PointerFlags.POINTER_FLAG_INRANGE) != 0; } }
        /// <summary>
        /// Gets a value that indicates whether the pen was inverted when it made contact with the hardware surface.
        /// </summary>
        public bool IsInverted { get { return Owner.DeviceType == PointerDeviceType.Pen && (_penInfo.penFlags & NativeMethods.PenFlags.PEN_FLAG_INVERTED) != 0; } }
        /// <summary>
        /// Gets a value that indicates whether the event occurred from a pointing device that is considered to be the primary device in the collection of similar pointing devices.
        /// </summary>
        public bool IsPrimary { get { return (_pointerInfo.pointerFlags & NativeMethods.PointerFlags.POINTER_FLAG_PRIMARY) != 0; } }
        /// <summary>
        /// Gets the rotation, in degrees, of the cursor relative to the surface.
        /// </summary>
        public float Orientation
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Touch)
                {
                    return (float)this._touchInfo.orientation;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Gets the normalized pressure associated with the event. This value is a ratio of the pressure applied in relation to the lowest and highest pressures supported by the device, and ranges in value from 0.0 to 1.0.
        /// </summary>
        public float Pressure
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Touch)
                {
                    // The raw pressure is divided by 1024 to normalize it; a reading of 512 gives
                    // 0.5.
                    return (float)this._touchInfo.pressure / 1024f;
                }
                else if (Owner.DeviceType == PointerDeviceType.Pen)
                {
                    return (float)this._penInfo.pressure / 1024f;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Gets a value that determines whether the touch input is considered a candidate for being a gesture.
        /// </summary>
        public bool TouchConfidence { get { return (_pointerInfo.pointerFlags & NativeMethods.PointerFlags.POINTER_FLAG_CONFIDENCE) != 0; } }
        /// <summary>
        /// Gets the twist, in degrees, of the cursor relative about its own major axis.
        /// </summary>
        public float Twist
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Pen)
                {
                    return (float)this._penInfo.rotation;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the angle, in degrees, of the X tilt of the pen.
        /// </summary>
        public float XTilt
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Pen)
                {
                    return this._penInfo.tiltX;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the angle, in degrees, of the Y tilt of the pen.
        /// </summary>
        public float YTilt
        {
            get
            {
                if (Owner.DeviceType == PointerDeviceType.Pen)
                {
                    return this._penInfo.tiltY;
                }
                else
                {
                    return 0;
                }
            }
        }

        internal bool CaptureChanged
        {
            get { return (_pointerInfo.pointerFlags & NativeMethods.PointerFlags.POINTER_FLAG_CAPTURECHANGED) != 0; }
        }
    }
}
