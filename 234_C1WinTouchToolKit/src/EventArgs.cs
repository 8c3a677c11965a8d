using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Represents a base class for pointer and gesture events.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class TouchRoutedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the UIElement that was targeted by the events.
		/// </summary>
		[Browsable(false)]
		public Control TargetControl { get; internal set; }

		/// <summary>
		/// Gets or sets a value that indicates whether a pointer event has 
		/// been handled by the class to which the event was routed.
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// Gets the Control where the event originally occurred before any editing.
		/// </summary>
		[Browsable(false)]
		public Control OriginalSource { get; internal set; }
	}

	/// <summary>
	/// Provides data for the pointer events, which are the individual pointer down, move and up routed events.
	/// </summary>
	public class PointerEventArgs : TouchRoutedEventArgs
	{
		User32.POINTER_INFO _info;
		bool _infoValid = false;
		PointerPointProperties _properties;

		internal Message M { get; private set; }

		/// <summary>
		/// _infoValid is never set to true, so each read queries the pointer info again instead of
		/// using a cached value.
		/// </summary>
		internal User32.POINTER_INFO Info
		{
			get
			{
				if (!_infoValid)
					User32.GetPointerInfo(ID, out _info);
				return _info;
			}
		}

		/// <summary>
		/// Every pointer value is read from this message, so the values reflect the message and not
		/// the current device state.
		/// </summary>
		internal PointerEventArgs(Message m)
			: base()
		{
			M = m;
		}

		internal bool HandledForDefWproc { get; set; }

		/// <summary>
		/// Gets the unique pointer ID for pointer events. 
		/// WM_POINTER messages contain pointer IDs that are unique for each new pointer appearing and disappearing from the screen.
		/// </summary>
		public uint ID
		{
			// The pointer ID comes from the low part of WParam, so it is only meaningful for
			// WM_POINTER messages.
			get { return (uint)User32.GetPointerID(M.WParam); }
		}

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType DeviceType
		{
			get
			{
				// Any pointer type other than Pen is reported as Touch, so this getter never
				// returns another device type.
				User32.PointerType result;
				User32.GetPointerType(ID, out result);
				if (result == User32.PointerType.Pen)
					return PointerDeviceType.Pen;
				else
					return PointerDeviceType.Touch;
			}
		}

		/// <summary>
		/// Get the x, y coordinates(pixels) of the pointer in client coordinates of the window that generated the event.
		/// </summary>
		public Point Position
		{
			// LParam holds the location; TargetControl must be set first for the conversion to
			// client coordinates.
			get { return User32.GetPointerLocation(TargetControl, M.LParam); }
		}

		/// <summary>
		/// Whether the pointer is in contact with the surface of Touch or Pen input device.
		/// </summary>
		public bool IsInContact
		{ get { return User32.IS_POINTER_INCONTACT_WPARAM(M.WParam); } }

		/// <summary>
		/// Whether the pointer is within detectable range of the digitizing surface of Touch or Pen input device and there is no contact with the surface.
		/// </summary>
		public bool IsInRange
		{ get { return User32.IS_POINTER_INRANGE_WPARAM(M.WParam); } }

		/// <summary>
		/// Provides extended data about this event.
		/// </summary>
		public PointerPointProperties Properties
		{
			get
			{
				// Created on first use, which queries the device info once; later reads on the
				// same event share that snapshot.
				if (_properties == null)
					_properties = new PointerPointProperties(this);
				return _properties;
			}
		}

		/// <summary>
		/// The number of pointers that are active or were present when the event was raised.
		/// </summary>
		internal int PointerCount { get; set; }
	}

	/// <summary>
	/// Provides data for the Holding event.
	/// </summary>
	public class HoldingEventArgs : TouchRoutedEventArgs
	{
		internal HoldingEventArgs(
			PointerDeviceType pointerDeviceType,
			Point position,
			HoldingState holdingState)
		{
			PointerDeviceType = pointerDeviceType;
			Position = position;
			HoldingState = holdingState;
		}

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType PointerDeviceType { get; private set; }

		/// <summary>
		/// Gets the position of the pointer, which is reported in coordinates relative to the element where the Holding event is handled.
		/// </summary>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets the Holding state.
		/// </summary>
		/// <remarks>
		/// Holding state are Started, Completed, Canceled.
		/// They are somewhat corresponding with pointer state.
		/// </remarks>
		public HoldingState HoldingState { get; private set; }
	}

	/// <summary>
	/// Provides and controls data about a pointer in a PointerEventArgs.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PointerPointProperties
	{
		private PointerEventArgs Owner { get; set; }

		/// <summary>
		/// Pen and touch fill their own structs and copy the common pointer info; the last branch
		/// only runs if DeviceType can return something else.
		/// </summary>
		internal PointerPointProperties(PointerEventArgs owner)
		{
			Owner = owner;
			// Each DeviceType read calls into the system again; the device is queried twice here.
			if (owner.DeviceType == PointerDeviceType.Pen)
			{
				User32.GetPointerPenInfo(owner.ID, out _penInfo);
				_info = _penInfo.pointerInfo;
			}
			else if (owner.DeviceType == PointerDeviceType.Touch)
			{
				User32.GetPointerTouchInfo(owner.ID, out _touchInfo);
				_info = _touchInfo.pointerInfo;
			}
			else
			{
				User32.GetPointerInfo(owner.ID, out _info);
			}
		}

		User32.POINTER_PEN_INFO _penInfo;
		User32.POINTER_TOUCH_INFO _touchInfo;
		User32.POINTER_INFO _info;

		/// <summary>
		/// Gets the bounding box of the contact area associated with the touch pointer in client coordinates. 
		/// Empty for other input devices.
		/// </summary>
		public Rectangle ContactRect
		{
			get
			{
				if (Owner.DeviceType == PointerDeviceType.Touch)
				{
					// Contact rectangles come from the touch snapshot taken at construction and
					// are scaled for DPI.
					var tmp = _touchInfo.rcContact;
					return User32.GetRectByDPI(null, Rectangle.FromLTRB(tmp.left, tmp.top, tmp.right, tmp.bottom));
				}
				// For devices other than touch, the result is a zero-size rectangle at the pointer
				// position, still scaled for DPI.
				return User32.GetRectByDPI(null, new Rectangle(Owner.Position, Size.Empty));
			}
		}

		/// <summary>
		/// Gets the expanded bounding box of the contact area associated with the touch pointer in client coordinates. 
		/// Empty for the input devices that are not touch based.
		/// </summary>
		public Rectangle ContactRectRaw
		{
			get
			{
				if (Owner.DeviceType == PointerDeviceType.Touch)
				{
					var tmp = _touchInfo.rcContactRaw;
					return User32.GetRectByDPI(null, Rectangle.FromLTRB(tmp.left, tmp.top, tmp.right, tmp.bottom));
				}
				return User32.GetRectByDPI(null, new Rectangle(Owner.Position, Size.Empty));
			}
		}

		/// <summary>
		/// Gets a value indicating whether the barrel button is pressed. 
		/// This is a pen-specific modifier.
		/// </summary>
		public bool IsBarrelButtonPressed
		{
			get { return Owner.DeviceType == PointerDeviceType.Pen ? (_penInfo.penFlags & User32.PEN_FLAGS.PEN_FLAG_BARREL) != 0 : false; }
		}

		/// <summary>
		/// Gets a value indicating whether this pointer has been canceled by the system, in which a pending press, move, or release 
		/// has been terminated through some system event and will not be reintroduced.
		/// Not an applicable pen-specific modifier.
		/// </summary>
		public bool IsCanceled
		{
			// For touch, a pointer counts as canceled when the system canceled flag (0x8000) is set; pen
			// always returns false.
			get { return Owner.DeviceType == PointerDeviceType.Touch ? (_info.pointerFlags & (User32.PointerFlags)0x8000) != 0 : false; }
		}

		/// <summary>
		/// Gets a value indicating whether the eraser button is pressed. 
		/// This is a pen-specific modifier.
		/// </summary>
		public bool IsEraser
		{
			get { return Owner.DeviceType == PointerDeviceType.Pen ? (_penInfo.penFlags & User32.PEN_FLAGS.PEN_FLAG_ERASER) != 0 : false; }
		}

		/// <summary>
		/// Gets a value indicating whether the hardware device that generated this pointer input is detectable.
		/// Not an applicable pen-specific modifier.
		/// </summary>
		public bool IsInRange
		{
			// Read from the shared pointer info, so it works for both pen and touch.
			get { return (_info.pointerFlags & User32.PointerFlags.POINTER_FLAG_INRANGE) != 0; }
		}

		/// <summary>
		/// Gets a value that indicates whether the pen end of the pen is on the hardware device that generated this pointer input. 
		/// This is a pen-specific modifier.
		/// </summary>
		public bool IsInverted
		{
			get { return Owner.DeviceType == PointerDeviceType.Pen ? (_penInfo.penFlags & User32.PEN_FLAGS.PEN_FLAG_INVERTED) != 0 : false; }
		}

		/// <summary>
		/// Gets a value indicating whether this pointer represents primary pointer amongst multiple concurrent pointers. 
		/// The first finger to make contact is primary for single touch.
		/// </summary>
		public bool IsPrimary
		{
			get { return (_info.pointerFlags & User32.PointerFlags.POINTER_FLAG_PRIMARY) != 0; }
		}

		/// <summary>
		/// Gets the angle in radians of a touch input device contact area.
		/// </summary>
		public float Orientation
		{
			get { return Owner.DeviceType == PointerDeviceType.Touch ? _touchInfo.orientation : 0; }
		}

		/// <summary>
		/// Gets the normalized pressure applied to a pointer contact area.
		/// Not an applicable mode-specific pointer property.
		/// </summary>
		/// <remarks>
		/// Normalized values are integers in the range of 0 to 1024; where 512 is the default pressure 
		/// applied when the input device doesn't support pressure. There is no 0 normal pressure 
		/// value because the pointer is no longer in contact when no pressure is applied.
		/// </remarks>
		public float Pressure
		{
			get
			{
				// Raw pressure is divided by 1024; e.g. the default 512 becomes 0.5. Other devices
				// return 0.
				if (Owner.DeviceType == PointerDeviceType.Touch) return ((float)_touchInfo.pressure) / 1024;
				if (Owner.DeviceType == PointerDeviceType.Pen) return ((float)_penInfo.pressure) / 1024;
				return 0;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether a touch I/O hardware device is sure that the current 
		/// input is intended for the device to process.
		/// </summary>
		public bool TouchConfidence
		{
			get { return (_info.pointerFlags & User32.PointerFlags.POINTER_FLAG_CONFIDENCE) != 0; }
		}

		/// <summary>
		/// Gets the counterclockwise rotation in degrees (0 to 359) of a pen around its own major axis. 
		/// This is a pen-specific modifier.
		/// </summary>
		public float Twist
		{
			get { return Owner.DeviceType == PointerDeviceType.Pen ? _penInfo.rotation : 0; }
		}

		/// <summary>
		/// Gets the x (horizontal) coordinate of the pen tilt, in the range of –64 to +64 degrees. 
		/// A positive value indicates the pen is tilted to the right.
		/// This is a pen-specific modifier.
		/// </summary>
		public float XTilt
		{
			get { return (Owner.DeviceType == PointerDeviceType.Pen) ? _penInfo.tiltX : 0; }
		}

		/// <summary>
		/// Gets the y (vertical) coordinate of the pen tilt, in the range of –64 to +64 degrees. 
		/// A positive value indicates the pen is tilted toward the user.
		/// This is a pen-specific modifier.
		/// </summary>
		public float YTilt
		{
			get { return (Owner.DeviceType == PointerDeviceType.Pen) ? _penInfo.tiltY : 0; }
		}

		/// <summary>
		/// Gets a value indicating whether mouse or pen capture changed between pointer messages.
		/// Not an applicable mode-specific pointer property.
		/// </summary>
		internal bool CaptureChanged
		{
			get { return (_info.pointerFlags & User32.PointerFlags.POINTER_FLAG_CAPTURECHANGED) != 0; }
		}
	}
}
