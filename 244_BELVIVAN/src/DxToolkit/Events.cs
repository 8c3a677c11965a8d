/*
 * Defines the argument objects for pointer, scroll and style-change events. Pointer arguments are
 * built either from a raw Win32 mouse message or from explicit device, coordinate and button
 * values. Every button and modifier query reads bits of one MK flag word. EventType, X, Y, Tag and
 * Handled start at their defaults, and consumers assign them after construction. Scroll arguments
 * pair a fixed old value with a writable new value. Style-change arguments fix the item type and
 * index, and the change action is assigned afterwards.
 */
namespace BELVIVAN.DxToolkit
{
    using System;
    using C1.Util.Interop;
    using C1.Util.DX;

    #region Pointer Event Args

    internal partial class DxPointerEventArgs : EventArgs
    {
        private long _timestamp;
        private DxPointerEventType _eventType;
        private DxPointerDeviceType _deviceType;
        private object _tag;
        /// <summary>
        /// Single bit set shared by the button and modifier properties, holding MK_* values from
        /// the message's WParam or built from booleans.
        /// </summary>
        private int _mkFlags;
        private int _deltaSign;
        private int _clientX;
        private int _clientY;
        private int _clicks;
        private float _x;
        private float _y;
        private bool _allowPressAndHold;
        private bool _handled;

        /// <summary>
        /// Builds arguments from a mouse message, treating the device as a mouse and taking the MK
        /// flags from the low word of WParam.
        /// </summary>
        internal DxPointerEventArgs(long tick, ref DxWin32.Message m)
        {
            _timestamp = tick;
            _deviceType = DxPointerDeviceType.Mouse;
            _mkFlags = DxWin32.LOWORD(m.WParam);
            if (m.Msg == (int)DxWin32.WMessages.WM_MOUSEWHEEL)
            {
                // Only the direction of the wheel movement is kept, so a delta of -120 yields -1
                // and +240 yields 1.
                _deltaSign = Math.Sign(DxWin32.GET_WHEEL_DELTA_WPARAM(m.WParam));

                // Wheel messages report screen coordinates in LParam, so the point is converted to
                // client coordinates of the message's window.
                Point2L pt = new Point2L { X = DxWin32.GET_X(m.LParam), Y = DxWin32.GET_Y(m.LParam) };
                DxWin32.PointToClient(m.HWnd, ref pt);
                _clientX = pt.X;
                _clientY = pt.Y;
            }
            else
            {
                // Non-wheel mouse messages already carry client coordinates in LParam; wheel
                // messages leave Clicks at 0.
                _clientX = DxWin32.GET_X(m.LParam);
                _clientY = DxWin32.GET_Y(m.LParam);
                _clicks = 1;
                // On a button-up message Win32 no longer reports the released button in WParam, so
                // its bit is ORed back in and LeftButton, RightButton or MiddleButton identifies
                // that button.
                if (m.Msg == (int)DxWin32.WMessages.WM_LBUTTONUP)
                    _mkFlags |= (int)DxWin32.MouseKeys.MK_LBUTTON;
                else if (m.Msg == (int)DxWin32.WMessages.WM_RBUTTONUP)
                    _mkFlags |= (int)DxWin32.MouseKeys.MK_RBUTTON;
                else if (m.Msg == (int)DxWin32.WMessages.WM_MBUTTONUP)
                    _mkFlags |= (int)DxWin32.MouseKeys.MK_MBUTTON;
            }
        }

        /// <summary>
        /// Builds arguments from explicit values. No shift, control or middle-button bit is ever
        /// set here, so NoKeyModifiers is true and MiddleButton is false. Clicks becomes 1 when
        /// either button is down, otherwise 0.
        /// </summary>
        internal DxPointerEventArgs(DxPointerDeviceType deviceType, int clientX, int clientY, long timestamp, bool leftButton, bool rightButton)
        {
            _timestamp = timestamp;
            _deviceType = deviceType;
            _mkFlags = 0;
            if (leftButton)
            {
                _mkFlags |= (int)DxWin32.MouseKeys.MK_LBUTTON;
                _clicks = 1;
            }
            if (rightButton)
            {
                _mkFlags |= (int)DxWin32.MouseKeys.MK_RBUTTON;
                _clicks = 1;
            }
            _clientX = clientX;
            _clientY = clientY;
        }

        public DxPointerEventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        public DxPointerDeviceType DeviceType
        {
            get { return _deviceType; }
        }

        public bool FromTouch
        {
            get { return _deviceType == DxPointerDeviceType.Touch; }
        }

        public bool FromPen
        {
            get { return _deviceType == DxPointerDeviceType.Pen; }
        }

        public bool FromMouse
        {
            get { return _deviceType == DxPointerDeviceType.Mouse; }
        }

        public bool ShiftModifier
        {
            get { return (_mkFlags & (int)DxWin32.MouseKeys.MK_SHIFT) != 0; }
        }

        public bool ControlModifier
        {
            get { return (_mkFlags & (int)DxWin32.MouseKeys.MK_CONTROL) != 0; }
        }

        /// <summary>
        /// Only shift and control are tested; other MK bits such as buttons don't affect the
        /// result.
        /// </summary>
        public bool NoKeyModifiers
        {
            get { return (_mkFlags & ((int)DxWin32.MouseKeys.MK_SHIFT | (int)DxWin32.MouseKeys.MK_CONTROL)) == 0; }
        }

        public long Timestamp
        {
            get { return _timestamp; }
        }

        public int DeltaSign
        {
            get { return _deltaSign; }
        }

        public int ClientX
        {
            get { return _clientX; }
        }

        public int ClientY
        {
            get { return _clientY; }
        }

        /// <summary>
        /// Unlike ClientX, this float coordinate isn't filled by either constructor and stays 0
        /// until assigned.
        /// </summary>
        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public bool AnyButton
        {
            get { return (_mkFlags & ((int)DxWin32.MouseKeys.MK_LBUTTON | (int)DxWin32.MouseKeys.MK_RBUTTON | (int)DxWin32.MouseKeys.MK_MBUTTON)) != 0; }
        }

        public bool LeftButton
        {
            get { return (_mkFlags & (int)DxWin32.MouseKeys.MK_LBUTTON) != 0; }
        }

        public bool RightButton
        {
            get { return (_mkFlags & (int)DxWin32.MouseKeys.MK_RBUTTON) != 0; }
        }

        public bool MiddleButton
        {
            get { return (_mkFlags & (int)DxWin32.MouseKeys.MK_MBUTTON) != 0; }
        }

        public bool AllowPressAndHold
        {
            get { return _allowPressAndHold; }
            set { _allowPressAndHold = value; }
        }

        /// <summary>
        /// Assigning replaces the whole flag word, changing every button and modifier property at
        /// once.
        /// </summary>
        public int MKFlags
        {
            get { return _mkFlags; }
            set { _mkFlags = value; }
        }

        public int Clicks
        {
            get { return _clicks; }
            internal set { _clicks = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }

    #endregion

    #region ScrollEventArgs

    internal class DxScrollEventArgs : EventArgs
    {
        private float _newValue;
        private float _oldValue;

        /// <summary>
        /// Parameters come old value first, new value second, the reverse of field declaration
        /// order.
        /// </summary>
        internal DxScrollEventArgs(float oldValue, float newValue)
        {
            _newValue = newValue;
            _oldValue = oldValue;
        }

        /// <summary>
        /// NewValue can be reassigned after construction, while OldValue stays as given to the
        /// constructor.
        /// </summary>
        public float NewValue
        {
            get { return _newValue; }
            set { _newValue = value; }
        }

        public float OldValue
        {
            get { return _oldValue; }
        }
    }

    #endregion

    #region StyleChangedEventArgs

    internal class DxStyleChangedEventArgs : EventArgs
    {
        private DxStyleItemType _itemType;
        private DxStyleChangeAction _changeAction;
        private int _itemIndex;

        /// <summary>
        /// ChangeAction isn't set here, so it holds the enum's zero value until assigned through
        /// the property.
        /// </summary>
        internal DxStyleChangedEventArgs(DxStyleItemType itemType, int itemIndex)
        {
            _itemType = itemType;
            _itemIndex = itemIndex;
        }

        public DxStyleItemType ItemType
        {
            get { return _itemType; }
        }

        public int ItemIndex
        {
            get { return _itemIndex; }
        }

        public DxStyleChangeAction ChangeAction
        {
            get { return _changeAction; }
            set { _changeAction = value; }
        }
    }

    #endregion
}
