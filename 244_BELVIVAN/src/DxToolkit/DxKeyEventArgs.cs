/*
 * Translates a WPF KeyEventArgs and a separate ModifierKeys value into toolkit terms. The
 * constructor turns Shift, Control and Alt into DxKeys flags. It resolves the wrapper keys
 * (System, ImeProcessed, DeadCharProcessed) to the key they stand for and keeps that key's raw
 * integer. ConvertKey then maps it to a DxKeys value plus a DxKeyExInfo category that records what
 * the DxKeys value alone loses: numpad origin, left or right side, or an IME, browser, media or
 * OEM group. Static helpers read the current lock-key toggle states straight from the WPF Keyboard
 * class, independent of any event instance.
 */
using System;
using System.Windows.Input;
using InputKey = System.Windows.Input.Key;

namespace BELVIVAN.DxToolkit
{
  internal class DxKeyEventArgs : EventArgs
  {
    /// <summary>
    /// Integer value of the resolved WPF Key, not of a DxKeys value; a key ConvertKey does not list
    /// still has a value here while Key is None.
    /// </summary>
    private int _keyValue;
    /// <summary>
    /// None for plain keys; otherwise tells which group or side the key came from.
    /// </summary>
    private DxKeyExInfo _keyExInfo;
    private DxKeys _key;
    /// <summary>
    /// Holds only the Shift, Control and Alt bits, taken from the mk argument rather than from the
    /// event.
    /// </summary>
    private DxKeys _keyModifiers;
    private bool _handled;

    internal DxKeyEventArgs(KeyEventArgs e, ModifierKeys mk)
    {
      // ModifierKeys.Windows has no mapping here, so a held Windows key never shows up in
      // KeyModifiers.
      _keyModifiers = DxKeys.None;
      if ((mk & ModifierKeys.Shift) != 0)
      {
        _keyModifiers |= DxKeys.Shift;
      }
      if ((mk & ModifierKeys.Control) != 0)
      {
        _keyModifiers |= DxKeys.Control;
      }
      if ((mk & ModifierKeys.Alt) != 0)
      {
        _keyModifiers |= DxKeys.Alt;
      }
      // WPF reports Key.System when Alt or F10 routes the key as a system key, Key.ImeProcessed
      // when an IME consumed it and Key.DeadCharProcessed for dead-key composition; in each case
      // the real key is in the matching property. Example: Alt+F4 arrives as Key.System with
      // SystemKey F4, and mk contains Alt, so Key becomes F4, KeyModifiers becomes Alt and
      // KeyValue is the value of Key.F4.
      InputKey key = e.Key;
      if (key == InputKey.System)
      {
        key = e.SystemKey;
      }
      else if (key == InputKey.ImeProcessed)
      {
        key = e.ImeProcessedKey;
      }
      else if (key == InputKey.DeadCharProcessed)
      {
        key = e.DeadCharProcessedKey;
      }
      // Taken after resolution, so KeyValue never holds the value of Key.System, Key.ImeProcessed
      // or Key.DeadCharProcessed unless the matching property itself returned that value.
      _keyValue = (int)key;
      ConvertKey(key);
    }

    public static bool IsInsertLocked()
    {
      // Tests only the Toggled flag, so it stays true while the key is also held down,
      // when the state includes Down as well.
      return (Keyboard.GetKeyStates(InputKey.Insert) & KeyStates.Toggled) != 0;
    }

    public static bool IsNumLocked() 
    {
      // Tests only the Toggled bit, so the result gives the lock state whether or not NumLock is
      // being held down.
      return (Keyboard.GetKeyStates(InputKey.NumLock) & KeyStates.Toggled) != 0;
    }

    public static bool IsCapsLocked()
    {
      return (Keyboard.GetKeyStates(InputKey.CapsLock) & KeyStates.Toggled) != 0;
    }

    public static bool IsScrollLocked()
    {
      return (Keyboard.GetKeyStates(InputKey.Scroll) & KeyStates.Toggled) != 0;
    }
    #region Properties

    /// <summary>
    /// DxKeys.None for any WPF key that ConvertKey has no case for.
    /// </summary>
    public DxKeys Key { get { return _key; } }

    public DxKeyExInfo KeyExInfo { get { return _keyExInfo; } }

    public int KeyValue { get { return _keyValue; } }

    /// <summary>
    /// ORs the key with the modifier flags. Ctrl+Shift+S gives DxKeys.S | DxKeys.Control |
    /// DxKeys.Shift, so handlers can compare one value against a whole shortcut.
    /// </summary>
    public DxKeys CombinedKey { get { return _key | _keyModifiers; } }

    public DxKeys KeyModifiers { get { return _keyModifiers; } }

    /// <summary>
    /// True only when mk had none of Shift, Control or Alt; other modifier bits in mk do not count.
    /// </summary>
    public bool NoKeyModifiers { get { return _keyModifiers == DxKeys.None; } }

    public bool Shift { get { return (_keyModifiers & DxKeys.Shift) != 0; } }

    public bool Control { get { return (_keyModifiers & DxKeys.Control) != 0; } }

    public bool Alt { get { return (_keyModifiers & DxKeys.Alt) != 0; } }

    public bool Handled
    {
      get { return _handled; }
      set { _handled = value; }
    }

    #endregion

    #region Members

    void ConvertKey(InputKey key)
    {
      // Both defaults stay in place for keys no case matches; Key.None, for example, ends as
      // DxKeys.None with DxKeyExInfo.None.
      DxKeys vkey = DxKeys.None;
      DxKeyExInfo kex = DxKeyExInfo.None;

      switch (key)
      {
        case InputKey.Cancel:
          vkey = DxKeys.Cancel;
          break;
        case InputKey.Back:
          vkey = DxKeys.Back;
          break;
        case InputKey.Tab:
          vkey = DxKeys.Tab;
          break;
        case InputKey.LineFeed:
          vkey = DxKeys.LineFeed;
          break;
        case InputKey.Clear:
          vkey = DxKeys.Clear;
          break;
        // In WPF, Key.Return and Key.Enter are the same value, so this one case covers both names.
        case InputKey.Return:
          vkey = DxKeys.Enter;
          break;
        case InputKey.Pause:
          vkey = DxKeys.Pause;
          break;
        // Key.Capital is the WPF alias of Key.CapsLock.
        case InputKey.Capital:
          vkey = DxKeys.CapsLock;
          break;
        // IME mode-switch keys keep their own DxKeys value and are also tagged IME, so handlers
        // can skip all IME keys with one check.
        case InputKey.KanaMode:
          vkey = DxKeys.Kana;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.JunjaMode:
          vkey = DxKeys.Junja;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.FinalMode:
          vkey = DxKeys.Final;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.HanjaMode:
          vkey = DxKeys.Hanja;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.Escape:
          vkey = DxKeys.Escape;
          break;
        case InputKey.ImeConvert:
          vkey = DxKeys.Convert;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.ImeNonConvert:
          vkey = DxKeys.NonConvert;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.ImeAccept:
          vkey = DxKeys.Accept;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.ImeModeChange:
          vkey = DxKeys.ModeChange;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.Space:
          vkey = DxKeys.Space;
          break;
        // Prior and Next are the WPF aliases of PageUp and PageDown.
        case InputKey.Prior:
          vkey = DxKeys.PageUp;
          break;
        case InputKey.Next:
          vkey = DxKeys.PageDown;
          break;
        case InputKey.End:
          vkey = DxKeys.End;
          break;
        case InputKey.Home:
          vkey = DxKeys.Home;
          break;
        case InputKey.Left:
          vkey = DxKeys.Left;
          break;
        case InputKey.Up:
          vkey = DxKeys.Up;
          break;
        case InputKey.Right:
          vkey = DxKeys.Right;
          break;
        case InputKey.Down:
          vkey = DxKeys.Down;
          break;
        case InputKey.Select:
          vkey = DxKeys.Select;
          break;
        case InputKey.Print:
          vkey = DxKeys.Print;
          break;
        case InputKey.Execute:
          vkey = DxKeys.Execute;
          break;
        // Snapshot is the WPF alias of PrintScreen.
        case InputKey.Snapshot:
          vkey = DxKeys.PrintScreen;
          break;
        case InputKey.Insert:
          vkey = DxKeys.Insert;
          break;
        case InputKey.Delete:
          vkey = DxKeys.Delete;
          break;
        case InputKey.Help:
          vkey = DxKeys.Help;
          break;
        // Top-row digits map to Number0–Number9 with no extra info; the numpad digits further down
        // map to the same DxKeys values but are tagged NumPad, so only KeyExInfo tells the two
        // rows apart.
        case InputKey.D0:
          vkey = DxKeys.Number0;
          break;
        case InputKey.D1:
          vkey = DxKeys.Number1;
          break;
        case InputKey.D2:
          vkey = DxKeys.Number2;
          break;
        case InputKey.D3:
          vkey = DxKeys.Number3;
          break;
        case InputKey.D4:
          vkey = DxKeys.Number4;
          break;
        case InputKey.D5:
          vkey = DxKeys.Number5;
          break;
        case InputKey.D6:
          vkey = DxKeys.Number6;
          break;
        case InputKey.D7:
          vkey = DxKeys.Number7;
          break;
        case InputKey.D8:
          vkey = DxKeys.Number8;
          break;
        case InputKey.D9:
          vkey = DxKeys.Number9;
          break;
        case InputKey.A:
          vkey = DxKeys.A;
          break;
        case InputKey.B:
          vkey = DxKeys.B;
          break;
        case InputKey.C:
          vkey = DxKeys.C;
          break;
        case InputKey.D:
          vkey = DxKeys.D;
          break;
        case InputKey.E:
          vkey = DxKeys.E;
          break;
        case InputKey.F:
          vkey = DxKeys.F;
          break;
        case InputKey.G:
          vkey = DxKeys.G;
          break;
        case InputKey.H:
          vkey = DxKeys.H;
          break;
        case InputKey.I:
          vkey = DxKeys.I;
          break;
        case InputKey.J:
          vkey = DxKeys.J;
          break;
        case InputKey.K:
          vkey = DxKeys.K;
          break;
        case InputKey.L:
          vkey = DxKeys.L;
          break;
        case InputKey.M:
          vkey = DxKeys.M;
          break;
        case InputKey.N:
          vkey = DxKeys.N;
          break;
        case InputKey.O:
          vkey = DxKeys.O;
          break;
        case InputKey.P:
          vkey = DxKeys.P;
          break;
        case InputKey.Q:
          vkey = DxKeys.Q;
          break;
        case InputKey.R:
          vkey = DxKeys.R;
          break;
        case InputKey.S:
          vkey = DxKeys.S;
          break;
        case InputKey.T:
          vkey = DxKeys.T;
          break;
        case InputKey.U:
          vkey = DxKeys.U;
          break;
        case InputKey.V:
          vkey = DxKeys.V;
          break;
        case InputKey.W:
          vkey = DxKeys.W;
          break;
        case InputKey.X:
          vkey = DxKeys.X;
          break;
        case InputKey.Y:
          vkey = DxKeys.Y;
          break;
        case InputKey.Z:
          vkey = DxKeys.Z;
          break;
        // Both Windows keys collapse to DxKeys.Windows; the side survives only in KeyExInfo.
        case InputKey.LWin:
          vkey = DxKeys.Windows;
          kex = DxKeyExInfo.Left;
          break;
        case InputKey.RWin:
          vkey = DxKeys.Windows;
          kex = DxKeyExInfo.Right;
          break;
        case InputKey.Apps:
          vkey = DxKeys.Apps;
          break;
        case InputKey.Sleep:
          vkey = DxKeys.Sleep;
          break;
        // NumPad0 gives Key = Number0 and KeyExInfo = NumPad, while D0 gives Key = Number0 and
        // KeyExInfo = None.
        case InputKey.NumPad0:
          vkey = DxKeys.Number0;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad1:
          vkey = DxKeys.Number1;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad2:
          vkey = DxKeys.Number2;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad3:
          vkey = DxKeys.Number3;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad4:
          vkey = DxKeys.Number4;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad5:
          vkey = DxKeys.Number5;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad6:
          vkey = DxKeys.Number6;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad7:
          vkey = DxKeys.Number7;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad8:
          vkey = DxKeys.Number8;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.NumPad9:
          vkey = DxKeys.Number9;
          kex = DxKeyExInfo.NumPad;
          break;
        // Numpad operator keys are tagged NumPad; the main-keyboard plus and minus arrive as
        // OemPlus and OemMinus and are tagged Oem.
        case InputKey.Multiply:
          vkey = DxKeys.Multiply;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.Add:
          vkey = DxKeys.Add;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.Separator:
          vkey = DxKeys.Separator;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.Subtract:
          vkey = DxKeys.Subtract;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.Decimal:
          vkey = DxKeys.Decimal;
          kex = DxKeyExInfo.NumPad;
          break;
        case InputKey.Divide:
          vkey = DxKeys.Divide;
          kex = DxKeyExInfo.NumPad;
          break;
        // Function keys F1–F24 map one to one and carry no extra info.
        case InputKey.F1:
          vkey = DxKeys.F1;
          break;
        case InputKey.F2:
          vkey = DxKeys.F2;
          break;
        case InputKey.F3:
          vkey = DxKeys.F3;
          break;
        case InputKey.F4:
          vkey = DxKeys.F4;
          break;
        case InputKey.F5:
          vkey = DxKeys.F5;
          break;
        case InputKey.F6:
          vkey = DxKeys.F6;
          break;
        case InputKey.F7:
          vkey = DxKeys.F7;
          break;
        case InputKey.F8:
          vkey = DxKeys.F8;
          break;
        case InputKey.F9:
          vkey = DxKeys.F9;
          break;
        case InputKey.F10:
          vkey = DxKeys.F10;
          break;
        case InputKey.F11:
          vkey = DxKeys.F11;
          break;
        case InputKey.F12:
          vkey = DxKeys.F12;
          break;
        case InputKey.F13:
          vkey = DxKeys.F13;
          break;
        case InputKey.F14:
          vkey = DxKeys.F14;
          break;
        case InputKey.F15:
          vkey = DxKeys.F15;
          break;
        case InputKey.F16:
          vkey = DxKeys.F16;
          break;
        case InputKey.F17:
          vkey = DxKeys.F17;
          break;
        case InputKey.F18:
          vkey = DxKeys.F18;
          break;
        case InputKey.F19:
          vkey = DxKeys.F19;
          break;
        case InputKey.F20:
          vkey = DxKeys.F20;
          break;
        case InputKey.F21:
          vkey = DxKeys.F21;
          break;
        case InputKey.F22:
          vkey = DxKeys.F22;
          break;
        case InputKey.F23:
          vkey = DxKeys.F23;
          break;
        case InputKey.F24:
          vkey = DxKeys.F24;
          break;
        // The lock keys map directly; whether a lock is on comes from the static Is…Locked
        // helpers, not from this event.
        case InputKey.NumLock:
          vkey = DxKeys.NumLock;
          break;
        case InputKey.Scroll:
          vkey = DxKeys.Scroll;
          break;
        // Pressing LeftShift alone gives Key = Shift and KeyExInfo = Left, while KeyModifiers
        // depends only on what mk reports for that event.
        case InputKey.LeftShift:
          vkey = DxKeys.Shift;
          kex = DxKeyExInfo.Left;
          break;
        case InputKey.RightShift:
          vkey = DxKeys.Shift;
          kex = DxKeyExInfo.Right;
          break;
        case InputKey.LeftCtrl:
          vkey = DxKeys.Control;
          kex = DxKeyExInfo.Left;
          break;
        case InputKey.RightCtrl:
          vkey = DxKeys.Control;
          kex = DxKeyExInfo.Right;
          break;
        // Both Alt keys map to DxKeys.Menu, never to DxKeys.Alt; in this class DxKeys.Alt appears
        // only as a modifier flag set by the constructor.
        case InputKey.LeftAlt:
          vkey = DxKeys.Menu;
          kex = DxKeyExInfo.Left;
          break;
        case InputKey.RightAlt:
          vkey = DxKeys.Menu;
          kex = DxKeyExInfo.Right;
          break;
        // Browser navigation keys are grouped under DxKeyExInfo.Browser.
        case InputKey.BrowserBack:
          vkey = DxKeys.GoBack;
          kex = DxKeyExInfo.Browser;
          break;
        case InputKey.BrowserForward:
          vkey = DxKeys.GoForward;
          kex = DxKeyExInfo.Browser;
          break;
        case InputKey.BrowserRefresh:
          vkey = DxKeys.Refresh;
          kex = DxKeyExInfo.Browser;
          break;
        case InputKey.BrowserStop:
          vkey = DxKeys.Stop;
          kex = DxKeyExInfo.Browser;
          break;
        case InputKey.BrowserSearch:
          vkey = DxKeys.Search;
          kex = DxKeyExInfo.Browser;
          break;
        case InputKey.BrowserFavorites:
          vkey = DxKeys.Favorites;
          kex = DxKeyExInfo.Browser;
          break;
        case InputKey.BrowserHome:
          vkey = DxKeys.GoHome;
          kex = DxKeyExInfo.Browser;
          break;
        // Volume, media-transport and launch keys all share the Media tag.
        case InputKey.VolumeMute:
          vkey = DxKeys.VolumeMute;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.VolumeDown:
          vkey = DxKeys.VolumeDown;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.VolumeUp:
          vkey = DxKeys.VolumeUp;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.MediaNextTrack:
          vkey = DxKeys.MediaNextTrack;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.MediaPreviousTrack:
          vkey = DxKeys.MediaPreviousTrack;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.MediaStop:
          vkey = DxKeys.MediaStop;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.MediaPlayPause:
          vkey = DxKeys.MediaPlayPause;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.LaunchMail:
          vkey = DxKeys.LaunchMail;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.SelectMedia:
          vkey = DxKeys.SelectMedia;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.LaunchApplication1:
          vkey = DxKeys.LaunchApplication1;
          kex = DxKeyExInfo.Media;
          break;
        case InputKey.LaunchApplication2:
          vkey = DxKeys.LaunchApplication2;
          kex = DxKeyExInfo.Media;
          break;
        // Oem1 through Oem7 and Oem102 are WPF aliases of the named punctuation keys (semicolon,
        // question, tilde, brackets, pipe, quotes, backslash), and this mapping uses those names.
        case InputKey.Oem1:
          vkey = DxKeys.OemSemicolon;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.OemPlus:
          vkey = DxKeys.OemPlus;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.OemComma:
          vkey = DxKeys.OemComma;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.OemMinus:
          vkey = DxKeys.OemMinus;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.OemPeriod:
          vkey = DxKeys.OemPeriod;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem2:
          vkey = DxKeys.OemQuestion;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem3:
          vkey = DxKeys.OemTilde;
          kex = DxKeyExInfo.Oem;
          break;
        // These two keys keep their own DxKeys names and are tagged Oem like the punctuation keys.
        case InputKey.AbntC1:
          vkey = DxKeys.AbntC1;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.AbntC2:
          vkey = DxKeys.AbntC2;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem4:
          vkey = DxKeys.OemOpenBrackets;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem5:
          vkey = DxKeys.OemPipe;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem6:
          vkey = DxKeys.OemCloseBrackets;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem7:
          vkey = DxKeys.OemQuotes;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem8:
          vkey = DxKeys.Oem8;
          kex = DxKeyExInfo.Oem;
          break;
        case InputKey.Oem102:
          vkey = DxKeys.OemBackslash;
          kex = DxKeyExInfo.Oem;
          break;
        // The Dbe* conversion keys are all tagged IME, like the IME mode keys earlier in the
        // switch.
        case InputKey.DbeAlphanumeric:
          vkey = DxKeys.DbeAlphanumeric;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeKatakana:
          vkey = DxKeys.DbeKatakana;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeHiragana:
          vkey = DxKeys.DbeHiragana;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeSbcsChar:
          vkey = DxKeys.DbeSbcsChar;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeDbcsChar:
          vkey = DxKeys.DbeDbcsChar;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeRoman:
          vkey = DxKeys.DbeRoman;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeNoRoman:
          vkey = DxKeys.DbeNoRoman;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeEnterWordRegisterMode:
          vkey = DxKeys.DbeEnterWordRegisterMode;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeEnterImeConfigureMode:
          vkey = DxKeys.DbeEnterImeConfigureMode;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeFlushString:
          vkey = DxKeys.DbeFlushString;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeCodeInput:
          vkey = DxKeys.DbeCodeInput;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeNoCodeInput:
          vkey = DxKeys.DbeNoCodeInput;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeDetermineString:
          vkey = DxKeys.DbeDetermineString;
          kex = DxKeyExInfo.IME;
          break;
        case InputKey.DbeEnterDialogConversionMode:
          vkey = DxKeys.DbeEnterDialogConversionMode;
          kex = DxKeyExInfo.IME;
          break;
        // OemClear is tagged Oem like the other OEM keys.
        case InputKey.OemClear:
          vkey = DxKeys.OemClear;
          kex = DxKeyExInfo.Oem;
          break;
      }

      // Both fields are written only here, once, after the switch, so each instance holds one
      // consistent key and category pair.
      _keyExInfo = kex;
      _key = vkey;
    }

    #endregion
  }
}
