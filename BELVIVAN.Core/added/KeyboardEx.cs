// WPF edition of the core's modifier-key checks that the WPF controls call (180's KeyboardEx reads WinUI's
// virtual keys and key states).
using System.Windows.Input;

namespace BELVIVAN.Core
{
    internal static partial class KeyboardEx
    {
        /// <summary>
        /// The key of the event; for a key pressed with Alt (which WPF reports as Key.System), the key itself.
        /// </summary>
        public static Key GetKey(this KeyEventArgs keyEvent)
        {
            return keyEvent.Key == Key.System ? keyEvent.SystemKey : keyEvent.Key;
        }

        public static bool IsCtrlPressed(this KeyEventArgs keyEvent)
        {
            return (keyEvent.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0;
        }

        public static bool IsShiftPressed(this KeyEventArgs keyEvent)
        {
            return (keyEvent.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0;
        }

        public static bool IsAltPressed(this KeyEventArgs keyEvent)
        {
            return (keyEvent.KeyboardDevice.Modifiers & ModifierKeys.Alt) != 0;
        }
    }
}
