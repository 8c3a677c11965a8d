using Microsoft.UI.Xaml;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provides static and utility methods for the VerticalAlignment enum.
    /// </summary>
    internal static class VerticalAlignmentEx
    {
        /// <summary>
        /// Each field holds the VerticalAlignment member of the same name.
        /// </summary>
        public static VerticalAlignment Center = VerticalAlignment.Center;
        public static VerticalAlignment Stretch = VerticalAlignment.Stretch;
        public static VerticalAlignment Bottom = VerticalAlignment.Bottom;
        public static VerticalAlignment Top = VerticalAlignment.Top;
    }
}
