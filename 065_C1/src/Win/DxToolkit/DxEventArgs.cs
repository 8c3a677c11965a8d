/*
 * Event argument carriers for character input, pointer input, scroll value changes and style
 * changes. DxPointerEventArgs is built either from raw device values or from a Windows Forms
 * MouseEventArgs. In the second case the button bits, the wheel direction and the current Shift,
 * Control and Alt state are copied into its own fields. Writable members such as Handled, Char,
 * NewValue, X, Y, EventType, Clicks and ChangeAction let the code that handles an instance change
 * what it carries.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Both Char and Handled are writable, so a handler can replace the typed character or mark it
    /// consumed.
    /// </summary>
    internal class DxKeyCharEventArgs : EventArgs
    {
        private char _char;
        private bool _handled;

        internal DxKeyCharEventArgs(char c)
        {
            _char = c;
        }

        public char Char
        {
            get { return _char; }
            set { _char = value; }
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }

    internal partial class DxPointerEventArgs : EventArgs
    {
        private DxPointerEventType _eventType;
        private DxPointerDeviceType _deviceType;
        private DxKeys _keyModifiers;
        private long _timestamp;
        private object _tag;
        /// <summary>
        /// A float position kept apart from the integer client coordinates; neither constructor
        /// sets it, so X and Y read 0 until assigned.
        /// </summary>
        private float _x;
        private float _y;
        private int _deltaSign;
        private int _clientX;
        private int _clientY;
        private int _clicks;
        private bool _leftButton;
        private bool _rightButton;
        private bool _middleButton;
        private bool _handled;

        /// <summary>
        /// Raw-device constructor: the modifiers stay None, the middle button flag stays false, and
        /// EventType, X and Y keep their defaults; Clicks starts at 1.
        /// </summary>
        internal DxPointerEventArgs(DxPointerDeviceType deviceType, int clientX, int clientY, long timestamp, bool leftButton, bool rightButton)
        {
            _deviceType = deviceType;
            _timestamp = timestamp;
            _leftButton = leftButton;
            _rightButton = rightButton;
            _clientX = clientX;
            _clientY = clientY;
            _clicks = 1;
        }

        internal DxPointerEventArgs(long tick, MouseEventArgs me)
        {
            _deviceType = DxPointerDeviceType.Mouse;
            _timestamp = tick;
            // Modifier state is read from the keyboard at the moment this object is built, not
            // taken from the mouse message, so it reflects the keys held at construction time.
            Keys modifiers = Control.ModifierKeys;
            _keyModifiers = DxKeys.None;
            if ((modifiers & Keys.Shift) != 0)
            {
                _keyModifiers |= DxKeys.Shift;
            }
            if ((modifiers & Keys.Control) != 0)
            {
                _keyModifiers |= DxKeys.Control;
            }
            if ((modifiers & Keys.Alt) != 0)
            {
                _keyModifiers |= DxKeys.Alt;
            }
            // Only the wheel direction is kept: a Delta of -240 gives -1, 120 gives 1, and a
            // message with Delta 0 gives 0.
            _deltaSign = Math.Sign(me.Delta);
            _clientX = me.X;
            _clientY = me.Y;
            UpdateButtons(me.Button);
            // Clicks is set to 1 whatever me.Clicks holds; a caller that counts repeated clicks
            // must assign it afterwards.
            _clicks = 1;
        }

        /// <summary>
        /// Replaces all three button flags from the given mask, so a button missing from the mask
        /// is cleared and MouseButtons.None clears all three.
        /// </summary>
        internal void UpdateButtons(MouseButtons mb)
        {
            _leftButton = (mb & MouseButtons.Left) != 0;
            _rightButton = (mb & MouseButtons.Right) != 0;
            _middleButton = (mb & MouseButtons.Middle) != 0;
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

        public DxKeys KeyModifiers
        {
            get { return _keyModifiers; }
        }

        public bool NoKeyModifiers
        {
            get { return _keyModifiers == DxKeys.None; }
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

        public int Clicks
        {
            get { return _clicks; }
            set { _clicks = value; }
        }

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

        /// <summary>
        /// True when at least one of left, right or middle is down; the X buttons are not tracked
        /// in this class.
        /// </summary>
        public bool AnyButton
        {
            get { return _leftButton | _rightButton | _middleButton; }
        }

        public bool LeftButton
        {
            get { return _leftButton; }
        }

        public bool RightButton
        {
            get { return _rightButton; }
        }

        public bool MiddleButton
        {
            get { return _middleButton; }
        }

        public bool AllowPressAndHold
        {
            get { return _middleButton; }
            set { _middleButton = value; }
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

    /// <summary>
    /// OldValue is fixed at construction while NewValue stays writable, so a handler can replace
    /// the proposed value.
    /// </summary>
    internal class DxScrollEventArgs : EventArgs
    {
        private float _newValue;
        private float _oldValue;

        internal DxScrollEventArgs(float oldValue, float newValue)
        {
            _newValue = newValue;
            _oldValue = oldValue;
        }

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

    /// <summary>
    /// ChangeAction is not set by the constructor and holds the default value of
    /// DxStyleChangeAction until assigned.
    /// </summary>
    internal class DxStyleChangedEventArgs : EventArgs
    {
        private DxStyleItemType _itemType;
        private DxStyleChangeAction _changeAction;
        private int _itemIndex;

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
}
