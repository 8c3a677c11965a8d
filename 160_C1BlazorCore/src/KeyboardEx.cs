/*
 * Gives keyboard and mouse handlers one way to read keys and modifiers from Blazor event
 * arguments. GetKey returns the physical Code for letter and digit keys, such as "KeyA" or
 * "Digit1". Shortcut checks against A, C, V and X therefore match whatever case or layout
 * character was typed. For every other key it returns the logical Key, which is what named
 * constants such as ArrowLeft, Enter and Tab are compared with.
 */
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Core
{
	internal static class KeyboardEx
	{
		public const string Left = "ArrowLeft";
		public const string Right = "ArrowRight";
		public const string Up = "ArrowUp";
		public const string Down = "ArrowDown";
		public const string F2 = "F2";
        public const string F5 = "F5";
		public const string Enter = "Enter";
		public const string Delete = "Delete";
		public const string Escape = "Escape";
		public const string Back = "Backspace";
		public const string A = "KeyA";
		public const string C = "KeyC";
		public const string V = "KeyV";
		public const string X = "KeyX";
		public const string Home = "Home";
		public const string End = "End";
		public const string PageUp = "PageUp";
		public const string PageDown = "PageDown";
		public const string Tab = "Tab";
		/// <summary>
		/// The DOM reports the space bar's Key as a single space character, so the constant is that
		/// character rather than a name.
		/// </summary>
		public const string SPACE = " ";

		public static string GetKey(this KeyboardEventArgs keyEvent)
		{
			return keyEvent.Code?.StartsWith("Digit") == true || keyEvent.Code?.StartsWith("Key") == true
				? keyEvent.Code
				: keyEvent.Key;
		}

		public static char GetChar(this KeyboardEventArgs keyEvent)
		{
			// Printable characters arrive as a one-character Key, while names such as "Enter" are
			// longer and yield '\0'.
			if (keyEvent.Key.Length == 1)
			{
				return keyEvent.Key[0];
			}
			return '\0';
		}

		public static bool IsCtrlPressed(this KeyboardEventArgs keyEvent)
		{
			return keyEvent.CtrlKey;
		}

		public static bool IsShiftPressed(this KeyboardEventArgs keyEvent)
		{
			return keyEvent.ShiftKey;
		}

		public static bool IsAltPressed(this KeyboardEventArgs keyEvent)
		{
			return keyEvent.AltKey;
		}

		/// <summary>
		/// This always reports false; no Command modifier is read from the event.
		/// </summary>
		public static bool IsCommandPressed(this KeyboardEventArgs keyEvent)
		{
			return false;
		}

		public static bool IsMouseShiftPressed(this MouseEventArgs mouseEvent)
		{
			return mouseEvent.ShiftKey;
		}

		public static bool IsMouseCtrlPressed(this MouseEventArgs mouseEvent)
		{
			return mouseEvent.CtrlKey;
		}
	}
}
