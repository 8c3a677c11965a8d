using System;
using System.Diagnostics.CodeAnalysis;
using Windows.System;
using Windows.UI.Core;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Input;
using Windows.UI;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Defines a set of extension methods for working with the keyboard.
    /// </summary>
    internal static class KeyboardEx
    {
        #region Key constants

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Left or Key.Left.
        /// </summary>
        public const VirtualKey Left = VirtualKey.Left;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Right or Key.Right.
        /// </summary>
        public const VirtualKey Right = VirtualKey.Right;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Up or Key.Up.
        /// </summary>
        public const VirtualKey Up = VirtualKey.Up;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Down or Key.Down.
        /// </summary>
        public const VirtualKey Down = VirtualKey.Down;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.F2 or Key.F2.
        /// </summary>
        public const VirtualKey F2 = VirtualKey.F2;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.F5 or Key.F5.
        /// </summary>
        public const VirtualKey F5 = VirtualKey.F5;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Enter or Key.Enter.
        /// </summary>
        public const VirtualKey Enter = VirtualKey.Enter;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Delete or Key.Delete.
        /// </summary>
        public const VirtualKey Delete = VirtualKey.Delete;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Escape or Key.Escape.
        /// </summary>
        public const VirtualKey Escape = VirtualKey.Escape;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Back or Key.Back.
        /// </summary>
        public const VirtualKey Back = VirtualKey.Back;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.A or Key.A.
        /// </summary>
        public const VirtualKey A = VirtualKey.A;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.C or Key.C.
        /// </summary>
        public const VirtualKey C = VirtualKey.C;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.V or Key.V.
        /// </summary>
        public const VirtualKey V = VirtualKey.V;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.X or Key.X.
        /// </summary>
        public const VirtualKey X = VirtualKey.X;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Home or Key.Home.
        /// </summary>
        public const VirtualKey Home = VirtualKey.Home;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.End or Key.End.
        /// </summary>
        public const VirtualKey End = VirtualKey.End;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.PageUp or Key.PageUp.
        /// </summary>
        public const VirtualKey PageUp = VirtualKey.PageUp;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.PageDown or Key.PageDown.
        /// </summary>
        public const VirtualKey PageDown = VirtualKey.PageDown;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Tab or Key.Tab.
        /// </summary>
        public const VirtualKey Tab = VirtualKey.Tab;

        /// <summary>
        /// This constant is defined to shorten a code.
        /// In code, you can use either GlobalNamespace.Key.Menu or Key.Menu.
        /// </summary>
        public const VirtualKey Menu = VirtualKey.Application;

        #endregion

        /// <summary>
        /// Gets the pressed key by the keyboard action evnet.
        /// </summary>
        /// <param name="keyEvent">The keyboard action event.</param>
        /// <returns>The key.</returns>
        public static VirtualKey GetKey(this KeyRoutedEventArgs keyEvent)
        {
            return keyEvent.Key;
        }

        /// <summary>
        /// Returns char.MaxValue for any key outside A–Z and 0–9.
        /// </summary>
        public static char GetChar(this KeyRoutedEventArgs keyEvent)
        {
            if (((int)keyEvent.Key < (int)VirtualKey.A || (int)keyEvent.Key > (int)VirtualKey.Z) &&
                ((int)keyEvent.Key < (int)VirtualKey.Number0 || (int)keyEvent.Key > (int)VirtualKey.Number9))
            {
                return char.MaxValue;
            }
            // Letter and digit key codes equal their ASCII codes, so the cast gives 'A'..'Z' or
            // '0'..'9'. For example, VirtualKey.A (65) gives 'A', which becomes 'a' unless Shift
            // is down. Digits are returned unchanged whether Shift is down or not.
            var ch = (char) keyEvent.Key;
            return keyEvent.IsShiftPressed() ? ch : char.ToLower(ch);
        }

        /// <summary>
        /// Determine if a control key (CTRL) is pressed.
        /// </summary>
        /// <param name="keyEvent">The key event data.</param>
        /// <returns>True if the control key is pressed, otherwise False.</returns>
        public static bool IsCtrlPressed(this KeyRoutedEventArgs keyEvent)
        {
            // The argument is never read. The state comes from the current thread's keyboard, so
            // null may be passed, as the mouse helpers do. Only the Down flag is tested, because
            // the state can also carry Locked.
            return InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control).HasFlag(CoreVirtualKeyStates.Down);
        }

        /// <summary>
        /// Determine if a shift key is pressed.
        /// </summary>
        /// <param name="keyEvent">The key event data.</param>
        /// <returns>True if the shift key is pressed, otherwise False.</returns>
        public static bool IsShiftPressed(this KeyRoutedEventArgs keyEvent)
        {
            return InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).HasFlag(CoreVirtualKeyStates.Down);
        }

        /// <summary>
        /// Determine if an Alt key is pressed.
        /// </summary>
        /// <param name="keyEvent">The key event data.</param>
        /// <returns>True if the Alt key is pressed, otherwise False.</returns>
        public static bool IsAltPressed(this KeyRoutedEventArgs keyEvent)
        {
            // VirtualKey.Menu is the Alt key. This is unrelated to the Menu constant above, which
            // maps to VirtualKey.Application.
            return InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Menu).HasFlag(CoreVirtualKeyStates.Down);
        }

        /// <summary>
        /// Determine if an CMD key is pressed.
        /// </summary>
        /// <param name="keyEvent">The key event data.</param>
        /// <returns>Always returns False in UWP/WinUI.</returns>
        public static bool IsCommandPressed(this KeyRoutedEventArgs keyEvent) => false;

        /// <summary>
        /// Determine if a shift key is pressed.
        /// </summary>
        /// <param name="mouseEvent">The mouse event data.</param>
        /// <returns>True if the shift key is pressed, otherwise False.</returns>
        public static bool IsMouseShiftPressed(this RoutedEventArgs mouseEvent)
        {
            // Pointer events carry the modifiers captured with the event, so those are preferred.
            // Other routed events fall back to the live keyboard state.
            if (mouseEvent is PointerRoutedEventArgs pointerEvent)
            {
                return pointerEvent.KeyModifiers.HasFlag(VirtualKeyModifiers.Shift);
            }

            // Passing null is allowed because IsShiftPressed never reads its argument.
            return IsShiftPressed(null);
        }

        /// <summary>
        /// Determine if a control key is pressed.
        /// </summary>
        /// <param name="mouseEvent">The mouse event data.</param>
        /// <returns>True if the control key is pressed, otherwise False.</returns>
        public static bool IsMouseCtrlPressed(this RoutedEventArgs mouseEvent)
        {
            if (mouseEvent is PointerRoutedEventArgs pointerEvent)
            {
                return pointerEvent.KeyModifiers.HasFlag(VirtualKeyModifiers.Control);
            }

            // Passing null is allowed because IsCtrlPressed never reads its argument.
            return IsCtrlPressed(null);
        }
    }
}
