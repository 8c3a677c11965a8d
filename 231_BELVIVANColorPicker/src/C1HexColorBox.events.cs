/*
 * Handlers that keep C1HexColorBox's text and Color in step: typed text is filtered, trimmed and
 * written back, a complete value becomes Color, and Color or option changes and focus loss rewrite
 * the text through FormatColor.
 */
using BELVIVAN.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    public partial class C1HexColorBox
    {
        /// <summary>
        /// Cut and copy are enabled only while text is selected; paste keeps its state.
        /// </summary>
        private void C1HexColorBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            (CutCommand as ContextMenuCommand).CanExecute = (CopyCommand as ContextMenuCommand).CanExecute = SelectionLength > 0;
        }

        private void C1HexColorBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = Text.Trim().ToUpper();
            var newText = "";

            bool first = true;
            foreach (var c in text.ToCharArray())
            {
                // '#' is kept only with the prefix on and before any other kept character, so
                // "1#2" becomes "12" and then "#12".
                if (c >= '0' && c <= '9' || c >= 'A' && c <= 'F' || c == '#' && ShowSharpPrefix && first)
                {
                    newText += c.ToString();
                    first = false;
                }
            }

            if (ShowSharpPrefix && !newText.StartsWith("#"))
            {
                newText = "#" + newText;
            }

            var maxTextLen = (ShowSharpPrefix ? 1 : 0) + (this.ShowAlphaChannel ? 8 : 6);
            if (newText.Length > maxTextLen) newText = newText.Substring(0, maxTextLen);

            if (Text != newText)
            {
                var sel = SelectionStart;
                if (ShowSharpPrefix && !Text.StartsWith("#"))
                    ++sel;
                // Assigning Text re-enters this handler. If cleaning dropped characters, as when
                // "G" is typed after "FF00", the last accepted text comes back; for lowercase
                // input or a missing '#' the cleaned text is used.
                if (Text.Length > newText.Length)
                {
                    Text = _lastText;
                }
                else
                {
                    Text = newText;
                }
                // The caret shifts right by one when a '#' was added, then is kept between the
                // prefix and the maximum length.
                SelectionStart = Math.Max(ShowSharpPrefix ? 1 : 0, Math.Min(maxTextLen, sel));
            }
            else
            {
                _lastText = Text;

                // Only a full-length text, such as 9 characters with prefix and alpha, sets Color,
                // passing the alpha kept from the last Color.
                if (Text.Length == maxTextLen && Color != WebColor.ToColor(Text, this._alpha))
                {
                    Color = WebColor.ToColor(Text, this._alpha);
                }
            }
        }

        private void UpdateText()
        {
            Text = FormatColor(Color, ShowSharpPrefix, ShowAlphaChannel);
        }

        private void C1HexColorBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateText();
        }

        /// <summary>
        /// Example: A=255, R=16, G=32, B=255 with both options gives "#FF1020FF".
        /// </summary>
        private static string FormatColor(Color color, bool showSharpPrefix, bool showAlphaChannel)
        {
            return (showSharpPrefix ? "#" : "") + (showAlphaChannel ? string.Format("{0:X2}", color.A) : "") + string.Format("{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        internal override void DoSelectOnFocus()
        {
            if (SelectOnFocus == BELVIVAN.Input.SelectOnFocusCondition.Always ||
                (SelectOnFocus == BELVIVAN.Input.SelectOnFocusCondition.OnEmpty && SelectionStart == 0 && SelectionLength == 0))
            {
                // workaround for empty textbox exception
                try
                {
                    Select(ShowSharpPrefix ? 1 : 0, Text.Length);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
