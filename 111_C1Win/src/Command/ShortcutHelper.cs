/*
 * Converts key presses to Windows Forms Shortcut values and formats shortcuts for display.
 * KeyToShortcut renames the key to the spelling used in Shortcut member names, prefixes the
 * modifiers, and lets the Shortcut TypeConverter parse the result. ShortcutToString inserts '+'
 * after modifier names, and GetShortcutText chooses between a command's own text and that
 * formatting.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace C1.Win.Command
{
    internal class ShortcutHelper
    {
        static KeysConverter sKeysConverter = new KeysConverter();
        /// <summary>
        /// Matches each Alt, Ctrl or Shift that has at least one character after it; replacing with
        /// "$&amp;+" turns CtrlShiftS into Ctrl+Shift+S and leaves None unchanged.
        /// </summary>
        static Regex s_splitter = new Regex(@"(Alt|Ctrl|Shift)(?=.)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        static TypeConverter s_shortcutConverter = TypeDescriptor.GetConverter(typeof(Shortcut));

        private static string ShortcutToString(Shortcut sc)
        {
            return s_splitter.Replace(sc.ToString(), "$&+");
        }

        public static string InvariantShortcutToString(Shortcut sc)
        {
            return ShortcutToString(sc);
        }

        public static string GetShortcutText(C1.Win.Command.CalviNix command)
        {
            // With no ShortcutText, the formatted Shortcut is used. Custom text is shown only when
            // a Shortcut is also set; text with Shortcut.None gives an empty string.
            if (string.IsNullOrEmpty(command.ShortcutText))
                return ShortcutToString(command.Shortcut);

            if (command.Shortcut != Shortcut.None)
                return command.ShortcutText;

            return string.Empty;
        }

        /// <summary>
        /// Example: vk for Keys.D5 with only Ctrl held yields "D5", then "5", then "Ctrl5", which
        /// the converter parses to Shortcut.Ctrl5.
        /// </summary>
        public static Shortcut KeyToShortcut(int vk, bool alt, bool ctrl, bool shift)
        {
            Keys key = (Keys)vk;
            string str = key.ToString();
            // Digit keys are named D0..D9 in Keys but plain 0..9 inside Shortcut names. Delete,
            // Insert, Back and the arrows are likewise renamed to their Shortcut spellings.
            if(str.CompareTo("D0") >= 0 && str.CompareTo("D9") <= 0)
            {
                str = str.Substring(1);
            }
            else if(str == "Delete")
            {
                str = "Del";
            }
            else if(str == "Insert")
            {
                str = "Ins";
            }
            else if(str == "Back")
            {
                str = "Bksp";
            }
                /* mind that there are no such things as arrowkeys in resourcestrings
                */
            else if(str == "Left")
            {
                str = "LeftArrow";
            }
            else if(str == "Right")
            {
                str = "RightArrow";
            }
            else if(str == "Down")
            {
                str = "DownArrow";
            }
            else if(str == "Up")
            {
                str = "UpArrow";
            }

            // Prepending in the order Shift, Ctrl, Alt makes the string read Alt, Ctrl, Shift,
            // key, the order of names such as CtrlShiftS.
            if(shift)
                str = "Shift" + str;
            if(ctrl)
                str = "Ctrl" + str;
            if(alt)
                str = "Alt" + str;

			// A combination with no Shortcut member fails IsValid and gives Shortcut.None.
			if(s_shortcutConverter.IsValid(str))
				return (Shortcut)s_shortcutConverter.ConvertFromInvariantString(str);

			return Shortcut.None;
		}
	}
}
