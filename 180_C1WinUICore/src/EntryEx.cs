/*
 * Thin extension wrappers over TextBox for text, foreground, padding, alignment and selection.
 */
namespace C1.WinUI.Core
{
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Media;

    internal static class EntryEx
    {
        public static string GetText(this TextBox entry)
            => entry.Text;

        public static void SetText(this TextBox entry, string text)
            => entry.Text = text;

        /// <summary>
        /// Builds a new SolidColorBrush on each call, replacing any brush set earlier.
        /// </summary>
        public static void SetForeground(this TextBox entry, global::Windows.UI.Color color)
            => entry.Foreground = new SolidColorBrush(color);

        /// <summary>
        /// The brush overload passes the work to ViewEx.SetForeground rather than assigning
        /// Foreground here, so its effect is whatever that method does.
        /// </summary>
        public static void SetForeground(this TextBox entry, Brush brush)
            => ViewEx.SetForeground(entry, brush);

        internal static void SetPadding(this TextBox entry, Thickness padding)
            => entry.Padding = padding;

        public static void SetTextAlignment(this TextBox entry, Microsoft.UI.Xaml.TextAlignment textAlignment)
            => entry.TextAlignment = textAlignment;

        public static void SelectAll(this TextBox entry)
            => entry.SelectAll();
    }
}
