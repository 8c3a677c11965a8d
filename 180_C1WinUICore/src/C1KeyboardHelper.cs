using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provides the static helper methods for keyboard events.
    /// </summary>
    public static class C1KeyboardHelper
    {
        // Defined by the platform-specific values.
        /// <summary>
        /// VirtualKey for 'Left'.
        /// </summary>
        public static VirtualKey Left => VirtualKey.Left;

        /// <summary>
        /// VirtualKey for 'Right'.
        /// </summary>
        public static VirtualKey Right => VirtualKey.Right;

        /// <summary>
        /// VirtualKey for 'Up'.
        /// </summary>
        public static VirtualKey Up => VirtualKey.Up;

        /// <summary>
        /// VirtualKey for 'Down'.
        /// </summary>
        public static VirtualKey Down => VirtualKey.Down;

        /// <summary>
        /// VirtualKey for 'F2' function button of keyboard.
        /// </summary>
        public static VirtualKey F2 => VirtualKey.F2;

        /// <summary>
        /// VirtualKey for 'F5' function button of keyboard.
        /// </summary>
        public static VirtualKey F5 => VirtualKey.F5;

        /// <summary>
        /// VirtualKey for 'Enter' button of keyboard.
        /// </summary>
        public static VirtualKey Enter => VirtualKey.Enter;

        /// <summary>
        /// VirtualKey for 'Delete' button of keyboard.
        /// </summary>
        public static VirtualKey Delete => VirtualKey.Delete;

        /// <summary>
        /// VirtualKey for 'Escape' button of keyboard.
        /// </summary>
        public static VirtualKey Escape => VirtualKey.Escape;

        /// <summary>
        /// VirtualKey for 'Back' (Backspace) button of keyboard.
        /// </summary>
        public static VirtualKey Back => VirtualKey.Back;

        /// <summary>
        /// VirtualKey for 'A' button of keyboard.
        /// </summary>
        public static VirtualKey A => VirtualKey.A;

        /// <summary>
        /// VirtualKey for 'C' button of keyboard.
        /// </summary>
        public static VirtualKey C => VirtualKey.C;

        /// <summary>
        /// VirtualKey for 'V' button of keyboard.
        /// </summary>
        public static VirtualKey V => VirtualKey.V;

        /// <summary>
        /// VirtualKey for 'X' button of keyboard.
        /// </summary>
        public static VirtualKey X => VirtualKey.X;

        /// <summary>
        /// VirtualKey for 'Home' button of keyboard.
        /// </summary>
        public static VirtualKey Home => VirtualKey.Home;

        /// <summary>
        /// VirtualKey for 'End' button of keyboard.
        /// </summary>
        public static VirtualKey End => VirtualKey.End;

        /// <summary>
        /// VirtualKey for 'PageUp' button of keyboard.
        /// </summary>
        public static VirtualKey PageUp => VirtualKey.PageUp;

        /// <summary>
        /// VirtualKey for 'PageDown' button of keyboard.
        /// </summary>
        public static VirtualKey PageDown => VirtualKey.PageDown;
        
        /// <summary>
        /// VirtualKey for 'Tab' button of keyboard.
        /// </summary>
        public static VirtualKey Tab => VirtualKey.Tab;

        /// <summary>
        /// VirtualKey for 'Menu' (ContextMenu, Application) button of keyboard.
        /// </summary>
        public static VirtualKey Menu => VirtualKey.Application;

        #region generic impl

        /// <summary>
        /// Returns whether Ctrl key is pressed or not.
        /// </summary>
        /// <param name="keyEvent">Keyboard event.</param>
        public static bool IsCtrlPressed(KeyRoutedEventArgs keyEvent)
        {
            // Thin wrapper: the answer for a given event comes entirely from KeyboardEx, so any
            // change to how the Ctrl state is read belongs there. Callers get a stable public
            // entry point.
            return KeyboardEx.IsCtrlPressed(keyEvent);
        }

        /// <summary>
        /// Returns whether Shift key is pressed or not.
        /// </summary>
        /// <param name="keyEvent">Keyboard event.</param>
        public static bool IsShiftPressed(KeyRoutedEventArgs keyEvent)
        {
            // Delegates to KeyboardEx like the other modifier checks, so the Shift, Ctrl, Alt and
            // Command checks stay consistent with one another.
            return KeyboardEx.IsShiftPressed(keyEvent);
        }

        /// <summary>
        /// Returns whether Alt key is pressed or not.
        /// </summary>
        /// <param name="keyEvent">Keyboard event.</param>
        public static bool IsAltPressed(KeyRoutedEventArgs keyEvent)
        {
            return KeyboardEx.IsAltPressed(keyEvent);
        }

        /// <summary>
        /// Returns whether Command (Win) key is pressed or not.
        /// </summary>
        /// <param name="keyEvent">Keyboard event.</param>
        public static bool IsCommandPressed(KeyRoutedEventArgs keyEvent)
        {
            // The Command check also goes through KeyboardEx, so code shared across platforms can
            // test it without knowing which key it maps to here.
            return KeyboardEx.IsCommandPressed(keyEvent);
        }      

        /// <summary>
        /// Gets key from keyboard event.
        /// </summary>
        /// <param name="keyEvent">Keyboard event.</param>
        public static VirtualKey GetKey(KeyRoutedEventArgs keyEvent)
        {
            // Read the key through this method rather than straight from the event args, so that
            // every control sees the same key as KeyboardEx reports it.
            return KeyboardEx.GetKey(keyEvent);
        }

        /// <summary>
        /// Gets character from keyboard event (Japanese keyboard only).
        /// </summary>
        /// <param name="keyEvent">Keyboard event.</param>
        public static char GetChar(KeyRoutedEventArgs keyEvent)
        {
            // Returns a char rather than a VirtualKey. Callers that need text input should use
            // this and not convert the result of GetKey.
            return KeyboardEx.GetChar(keyEvent);
        }

        #endregion generic impl
    }
}
