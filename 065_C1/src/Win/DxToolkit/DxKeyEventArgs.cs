/*
 * Translates a Windows Forms key value into the toolkit's own key description: a base key, a
 * category flag and a set of modifiers. The constructor splits keyData into modifier bits and a
 * key code, then ConvertKey looks the code up in one switch that sets Key and KeyExInfo together.
 * A code the switch does not list leaves both at None, while KeyValue still holds the raw code.
 * Static helpers query the live toggle state of Insert, NumLock, CapsLock and Scroll Lock, and
 * SuppressKeyChar and Handled carry a handler's decision back out.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Key, KeyExInfo, KeyValue and the modifier set are fixed once the constructor has run; only
    /// SuppressKeyChar and Handled can change afterwards.
    /// </summary>
    internal class DxKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Raw key code with the modifier bits stripped; it lets a caller still tell codes apart
        /// when Key is None.
        /// </summary>
        private int _keyValue;
        /// <summary>
        /// Category flag set by ConvertKey; it separates keys that share one DxKeys value, such as
        /// top-row and keypad digits or the left and right Shift keys.
        /// </summary>
        private DxKeyExInfo _keyExInfo;
        private DxKeys _key;
        private DxKeys _keyModifiers;
        private bool _suppressKeyChar;
        private bool _handled;

        /// <summary>
        /// Example: Ctrl+Shift+A arrives as Keys.A | Keys.Control | Keys.Shift; the three tests
        /// below give Shift | Control, KeyValue becomes 65, and ConvertKey sets Key to DxKeys.A
        /// with KeyExInfo None.
        /// </summary>
        internal DxKeyEventArgs(Keys keyData)
        {
            // Each modifier is tested on its own, so any mix of Shift, Control and Alt is kept;
            // with none pressed KeyModifiers stays None and NoKeyModifiers is true.
            _keyModifiers = DxKeys.None;
            if ((keyData & Keys.Shift) != 0)
            {
                _keyModifiers |= DxKeys.Shift;
            }
            if ((keyData & Keys.Control) != 0)
            {
                _keyModifiers |= DxKeys.Control;
            }
            if ((keyData & Keys.Alt) != 0)
            {
                _keyModifiers |= DxKeys.Alt;
            }
            // Keys.KeyCode masks away the modifier bits, so the value handed to ConvertKey is the
            // bare key code the switch compares against.
            _keyValue = (int)(keyData & Keys.KeyCode);
            ConvertKey(_keyValue);
        }

        /// <summary>
        /// These helpers read the toggle state at the moment they are called, not the state when
        /// this event was created, and they need no instance.
        /// </summary>
        public static bool IsInsertLocked()
        {
            return System.Windows.Forms.Control.IsKeyLocked(Keys.Insert);
        }

        public static bool IsNumLocked()
        {
            return System.Windows.Forms.Control.IsKeyLocked(Keys.NumLock);
        }

        public static bool IsCapsLocked()
        {
            return System.Windows.Forms.Control.IsKeyLocked(Keys.CapsLock);
        }

        public static bool IsScrollLocked()
        {
            return System.Windows.Forms.Control.IsKeyLocked(Keys.Scroll);
        }

        /// <summary>
        /// The base key without modifiers; DxKeys.None when ConvertKey has no entry for KeyValue.
        /// </summary>
        public DxKeys Key
        {
            get { return _key; }
        }

        public DxKeyExInfo KeyExInfo
        {
            get { return _keyExInfo; }
        }

        public int KeyValue
        {
            get { return _keyValue; }
        }

        /// <summary>
        /// The base key ORed with the modifier flags, so one value can be compared with a key
        /// combination; for the Ctrl+Shift+A example it is DxKeys.A | DxKeys.Shift |
        /// DxKeys.Control.
        /// </summary>
        public DxKeys CombinedKey
        {
            get { return _key | _keyModifiers; }
        }

        public DxKeys KeyModifiers
        {
            get { return _keyModifiers; }
        }

        public bool NoKeyModifiers
        {
            get { return _keyModifiers == DxKeys.None; }
        }

        /// <summary>
        /// Shift, Control and Alt each test a single bit of the modifier set, so they can all be
        /// true together, as with Ctrl+Alt+Shift.
        /// </summary>
        public bool Shift
        {
            get { return (_keyModifiers & DxKeys.Shift) != 0; }
        }

        public bool Control
        {
            get { return (_keyModifiers & DxKeys.Control) != 0; }
        }

        public bool Alt
        {
            get { return (_keyModifiers & DxKeys.Alt) != 0; }
        }

        /// <summary>
        /// The setter writes the same value into Handled, so setting it to true also marks the
        /// event handled and setting it to false also clears Handled.
        /// </summary>
        public bool SuppressKeyChar
        {
            get { return _suppressKeyChar; }
            set
            {
                _suppressKeyChar = value;
                _handled = value;
            }
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// Maps a key code to a DxKeys value and a DxKeyExInfo category in one pass. Both locals
        /// start at None, so an unlisted code leaves Key and KeyExInfo as None. Several codes map
        /// to the same DxKeys value and differ only in exInfo, so code that must tell them apart
        /// has to test KeyExInfo as well as Key.
        /// </summary>
        private void ConvertKey(int keyValue)
        {
            DxKeys key = DxKeys.None;
            DxKeyExInfo exInfo = DxKeyExInfo.None;
            switch (keyValue)
            {
                // Mouse button codes map to button keys flagged DxKeyExInfo.Mouse, so a handler
                // can tell them from keyboard keys by category alone.
                case 1:
                    key = DxKeys.LeftButton;
                    exInfo = DxKeyExInfo.Mouse;
                    break;
                case 2:
                    key = DxKeys.RightButton;
                    exInfo = DxKeyExInfo.Mouse;
                    break;
                // Cancel sits among the mouse button codes but is not flagged Mouse, so its exInfo
                // stays None.
                case 3:
                    key = DxKeys.Cancel;
                    break;
                case 4:
                    key = DxKeys.MiddleButton;
                    exInfo = DxKeyExInfo.Mouse;
                    break;
                case 5:
                    key = DxKeys.XButton1;
                    exInfo = DxKeyExInfo.Mouse;
                    break;
                case 6:
                    key = DxKeys.XButton2;
                    exInfo = DxKeyExInfo.Mouse;
                    break;
                // Editing and control codes from Back to Enter map one to one and carry no
                // category flag.
                case 8:
                    key = DxKeys.Back;
                    break;
                case 9:
                    key = DxKeys.Tab;
                    break;
                case 10:
                    key = DxKeys.LineFeed;
                    break;
                case 12:
                    key = DxKeys.Clear;
                    break;
                case 13:
                    key = DxKeys.Enter;
                    break;
                // The generic Shift, Control and Menu codes carry no side; the sided codes further
                // down set Left or Right on these same DxKeys values.
                case 16:
                    key = DxKeys.Shift;
                    break;
                case 17:
                    key = DxKeys.Control;
                    break;
                // This code maps to DxKeys.Menu, a key value separate from the DxKeys.Alt flag
                // that the constructor puts into KeyModifiers.
                case 18:
                    key = DxKeys.Menu;
                    break;
                case 19:
                    key = DxKeys.Pause;
                    break;
                case 20:
                    key = DxKeys.CapsLock;
                    break;
                // The codes in this range are flagged DxKeyExInfo.IME, except Escape, which keeps
                // exInfo None.
                case 21:
                    key = DxKeys.Kana;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 23:
                    key = DxKeys.Junja;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 24:
                    key = DxKeys.Final;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 25:
                    key = DxKeys.Hanja;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 27:
                    key = DxKeys.Escape;
                    break;
                // Convert, NonConvert, Accept and ModeChange continue the IME-flagged run.
                case 28:
                    key = DxKeys.Convert;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 29:
                    key = DxKeys.NonConvert;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 30:
                    key = DxKeys.Accept;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 31:
                    key = DxKeys.ModeChange;
                    exInfo = DxKeyExInfo.IME;
                    break;
                // Space and the navigation and editing keys up to Help have no category flag.
                case 32:
                    key = DxKeys.Space;
                    break;
                case 33:
                    key = DxKeys.PageUp;
                    break;
                case 34:
                    key = DxKeys.PageDown;
                    break;
                case 35:
                    key = DxKeys.End;
                    break;
                case 36:
                    key = DxKeys.Home;
                    break;
                case 37:
                    key = DxKeys.Left;
                    break;
                case 38:
                    key = DxKeys.Up;
                    break;
                case 39:
                    key = DxKeys.Right;
                    break;
                case 40:
                    key = DxKeys.Down;
                    break;
                case 41:
                    key = DxKeys.Select;
                    break;
                case 42:
                    key = DxKeys.Print;
                    break;
                case 43:
                    key = DxKeys.Execute;
                    break;
                case 44:
                    key = DxKeys.PrintScreen;
                    break;
                case 45:
                    key = DxKeys.Insert;
                    break;
                case 46:
                    key = DxKeys.Delete;
                    break;
                case 47:
                    key = DxKeys.Help;
                    break;
                // Top-row digits leave exInfo at None; that is the only thing separating them from
                // the keypad digits mapped later to the same values.
                case 48:
                    key = DxKeys.Number0;
                    break;
                case 49:
                    key = DxKeys.Number1;
                    break;
                case 50:
                    key = DxKeys.Number2;
                    break;
                case 51:
                    key = DxKeys.Number3;
                    break;
                case 52:
                    key = DxKeys.Number4;
                    break;
                case 53:
                    key = DxKeys.Number5;
                    break;
                case 54:
                    key = DxKeys.Number6;
                    break;
                case 55:
                    key = DxKeys.Number7;
                    break;
                case 56:
                    key = DxKeys.Number8;
                    break;
                case 57:
                    key = DxKeys.Number9;
                    break;
                // Letters run without gaps from A to Z and carry no category flag.
                case 65:
                    key = DxKeys.A;
                    break;
                case 66:
                    key = DxKeys.B;
                    break;
                case 67:
                    key = DxKeys.C;
                    break;
                case 68:
                    key = DxKeys.D;
                    break;
                case 69:
                    key = DxKeys.E;
                    break;
                case 70:
                    key = DxKeys.F;
                    break;
                case 71:
                    key = DxKeys.G;
                    break;
                case 72:
                    key = DxKeys.H;
                    break;
                case 73:
                    key = DxKeys.I;
                    break;
                case 74:
                    key = DxKeys.J;
                    break;
                case 75:
                    key = DxKeys.K;
                    break;
                case 76:
                    key = DxKeys.L;
                    break;
                case 77:
                    key = DxKeys.M;
                    break;
                case 78:
                    key = DxKeys.N;
                    break;
                case 79:
                    key = DxKeys.O;
                    break;
                case 80:
                    key = DxKeys.P;
                    break;
                case 81:
                    key = DxKeys.Q;
                    break;
                case 82:
                    key = DxKeys.R;
                    break;
                case 83:
                    key = DxKeys.S;
                    break;
                case 84:
                    key = DxKeys.T;
                    break;
                case 85:
                    key = DxKeys.U;
                    break;
                case 86:
                    key = DxKeys.V;
                    break;
                case 87:
                    key = DxKeys.W;
                    break;
                case 88:
                    key = DxKeys.X;
                    break;
                case 89:
                    key = DxKeys.Y;
                    break;
                case 90:
                    key = DxKeys.Z;
                    break;
                // Both codes map to the single DxKeys.Windows value; only KeyExInfo Left or Right
                // tells them apart.
                case 91:
                    key = DxKeys.Windows;
                    exInfo = DxKeyExInfo.Left;
                    break;
                case 92:
                    key = DxKeys.Windows;
                    exInfo = DxKeyExInfo.Right;
                    break;
                case 93:
                    key = DxKeys.Apps;
                    break;
                case 95:
                    key = DxKeys.Sleep;
                    break;
                // Keypad digits reuse Number0 to Number9 with DxKeyExInfo.NumPad, so a test on Key
                // alone treats keypad 5 and top-row 5 the same, while a test that also checks
                // KeyExInfo separates them.
                case 96:
                    key = DxKeys.Number0;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 97:
                    key = DxKeys.Number1;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 98:
                    key = DxKeys.Number2;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 99:
                    key = DxKeys.Number3;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 100:
                    key = DxKeys.Number4;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 101:
                    key = DxKeys.Number5;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 102:
                    key = DxKeys.Number6;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 103:
                    key = DxKeys.Number7;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 104:
                    key = DxKeys.Number8;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 105:
                    key = DxKeys.Number9;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                // The keypad operators from Multiply to Divide are flagged NumPad as well, and
                // this switch has no other source for them.
                case 106:
                    key = DxKeys.Multiply;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 107:
                    key = DxKeys.Add;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 108:
                    key = DxKeys.Separator;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 109:
                    key = DxKeys.Subtract;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 110:
                    key = DxKeys.Decimal;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                case 111:
                    key = DxKeys.Divide;
                    exInfo = DxKeyExInfo.NumPad;
                    break;
                // Function keys F1 to F24 run without gaps and carry no category flag.
                case 112:
                    key = DxKeys.F1;
                    break;
                case 113:
                    key = DxKeys.F2;
                    break;
                case 114:
                    key = DxKeys.F3;
                    break;
                case 115:
                    key = DxKeys.F4;
                    break;
                case 116:
                    key = DxKeys.F5;
                    break;
                case 117:
                    key = DxKeys.F6;
                    break;
                case 118:
                    key = DxKeys.F7;
                    break;
                case 119:
                    key = DxKeys.F8;
                    break;
                case 120:
                    key = DxKeys.F9;
                    break;
                case 121:
                    key = DxKeys.F10;
                    break;
                case 122:
                    key = DxKeys.F11;
                    break;
                case 123:
                    key = DxKeys.F12;
                    break;
                case 124:
                    key = DxKeys.F13;
                    break;
                case 125:
                    key = DxKeys.F14;
                    break;
                case 126:
                    key = DxKeys.F15;
                    break;
                case 127:
                    key = DxKeys.F16;
                    break;
                case 128:
                    key = DxKeys.F17;
                    break;
                case 129:
                    key = DxKeys.F18;
                    break;
                case 130:
                    key = DxKeys.F19;
                    break;
                case 131:
                    key = DxKeys.F20;
                    break;
                case 132:
                    key = DxKeys.F21;
                    break;
                case 133:
                    key = DxKeys.F22;
                    break;
                case 134:
                    key = DxKeys.F23;
                    break;
                case 135:
                    key = DxKeys.F24;
                    break;
                // The NumLock and Scroll keys themselves are unflagged; their toggle state comes
                // from the static helpers above, not from this mapping.
                case 144:
                    key = DxKeys.NumLock;
                    break;
                case 145:
                    key = DxKeys.Scroll;
                    break;
                // Sided modifier codes give the same Shift, Control and Menu values as the generic
                // codes, with Left or Right in exInfo.
                case 160:
                    key = DxKeys.Shift;
                    exInfo = DxKeyExInfo.Left;
                    break;
                case 161:
                    key = DxKeys.Shift;
                    exInfo = DxKeyExInfo.Right;
                    break;
                case 162:
                    key = DxKeys.Control;
                    exInfo = DxKeyExInfo.Left;
                    break;
                case 163:
                    key = DxKeys.Control;
                    exInfo = DxKeyExInfo.Right;
                    break;
                case 164:
                    key = DxKeys.Menu;
                    exInfo = DxKeyExInfo.Left;
                    break;
                case 165:
                    key = DxKeys.Menu;
                    exInfo = DxKeyExInfo.Right;
                    break;
                // Navigation-style browser keys carry DxKeyExInfo.Browser.
                case 166:
                    key = DxKeys.GoBack;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                case 167:
                    key = DxKeys.GoForward;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                case 168:
                    key = DxKeys.Refresh;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                case 169:
                    key = DxKeys.Stop;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                case 170:
                    key = DxKeys.Search;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                case 171:
                    key = DxKeys.Favorites;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                case 172:
                    key = DxKeys.GoHome;
                    exInfo = DxKeyExInfo.Browser;
                    break;
                // Volume, media transport and launch keys all carry DxKeyExInfo.Media, including
                // LaunchMail, SelectMedia and both application launch keys.
                case 173:
                    key = DxKeys.VolumeMute;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 174:
                    key = DxKeys.VolumeDown;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 175:
                    key = DxKeys.VolumeUp;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 176:
                    key = DxKeys.MediaNextTrack;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 177:
                    key = DxKeys.MediaPreviousTrack;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 178:
                    key = DxKeys.MediaStop;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 179:
                    key = DxKeys.MediaPlayPause;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 180:
                    key = DxKeys.LaunchMail;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 181:
                    key = DxKeys.SelectMedia;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 182:
                    key = DxKeys.LaunchApplication1;
                    exInfo = DxKeyExInfo.Media;
                    break;
                case 183:
                    key = DxKeys.LaunchApplication2;
                    exInfo = DxKeyExInfo.Media;
                    break;
                // Punctuation and other OEM keys carry DxKeyExInfo.Oem; the group continues in
                // separate runs further down.
                case 186:
                    key = DxKeys.OemSemicolon;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 187:
                    key = DxKeys.OemPlus;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 188:
                    key = DxKeys.OemComma;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 189:
                    key = DxKeys.OemMinus;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 190:
                    key = DxKeys.OemPeriod;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 191:
                    key = DxKeys.OemQuestion;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 192:
                    key = DxKeys.OemTilde;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 193:
                    key = DxKeys.AbntC1;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 194:
                    key = DxKeys.AbntC2;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                // A second OEM run; codes between the two runs are not listed and therefore give
                // None.
                case 219:
                    key = DxKeys.OemOpenBrackets;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 220:
                    key = DxKeys.OemPipe;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 221:
                    key = DxKeys.OemCloseBrackets;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 222:
                    key = DxKeys.OemQuotes;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                case 223:
                    key = DxKeys.Oem8;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                // OemBackslash stands alone after the second OEM run and is also flagged Oem.
                case 226:
                    key = DxKeys.OemBackslash;
                    exInfo = DxKeyExInfo.Oem;
                    break;
                // ImeProcessed and the Dbe family are flagged IME like the earlier IME keys.
                case 229:
                    key = DxKeys.ImeProcessed;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 240:
                    key = DxKeys.DbeAlphanumeric;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 241:
                    key = DxKeys.DbeKatakana;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 242:
                    key = DxKeys.DbeHiragana;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 243:
                    key = DxKeys.DbeSbcsChar;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 244:
                    key = DxKeys.DbeDbcsChar;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 245:
                    key = DxKeys.DbeRoman;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 246:
                    key = DxKeys.DbeNoRoman;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 247:
                    key = DxKeys.DbeEnterWordRegisterMode;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 248:
                    key = DxKeys.DbeEnterImeConfigureMode;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 249:
                    key = DxKeys.DbeFlushString;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 250:
                    key = DxKeys.DbeCodeInput;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 251:
                    key = DxKeys.DbeNoCodeInput;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 252:
                    key = DxKeys.DbeDetermineString;
                    exInfo = DxKeyExInfo.IME;
                    break;
                case 253:
                    key = DxKeys.DbeEnterDialogConversionMode;
                    exInfo = DxKeyExInfo.IME;
                    break;
                // OemClear is the highest code listed; anything above it, and any code not listed,
                // falls through with key and exInfo still None.
                case 254:
                    key = DxKeys.OemClear;
                    exInfo = DxKeyExInfo.Oem;
                    break;
            }
            // Both fields are overwritten after the switch, so a call replaces any earlier mapping
            // instead of merging with it.
            _keyExInfo = exInfo;
            _key = key;
        }
    }
}
