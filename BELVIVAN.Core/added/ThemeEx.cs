// WPF edition of the core's ThemeEx (180's reads WinUI theme dictionaries and the application's requested
// theme, which WPF has not): one instance per element, as the controls ask for it in their constructors.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Wraps a FrameworkElement to provide utilities that depend on the current theme.
    /// </summary>
    internal partial class ThemeEx
    {
        private FrameworkElement _context;

        internal static ThemeEx ApplicationTheme { get; private set; } = new ThemeEx();

        private static System.Runtime.CompilerServices.ConditionalWeakTable<FrameworkElement, ThemeEx> _themes = new System.Runtime.CompilerServices.ConditionalWeakTable<FrameworkElement, ThemeEx>();

        public ThemeEx()
        {
        }

        private ThemeEx(FrameworkElement context)
        {
            _context = context;
        }

        /// <summary>
        /// Gets the element whose resources the theme looks up, or null for the application.
        /// </summary>
        internal FrameworkElement Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Gets the text brush of the context's resources, or of the system colours.
        /// </summary>
        public Brush ForegroundBrush
        {
            get { return (_context?.TryFindResource(SystemColors.ControlTextBrushKey) as Brush) ?? SystemColors.ControlTextBrush; }
        }

        /// <summary>
        /// Gets the accent (highlight) brush of the context's resources, or of the system colours.
        /// </summary>
        public Brush AccentBackground
        {
            get { return (_context?.TryFindResource(SystemColors.HighlightBrushKey) as Brush) ?? SystemColors.HighlightBrush; }
        }

        /// <summary>
        /// Returns the cached instance for the element, creating it on first request.
        /// </summary>
        public static ThemeEx ForContext(FrameworkElement context)
        {
            if (context == null)
            {
                return ApplicationTheme;
            }
            return _themes.GetValue(context, c => new ThemeEx(c));
        }
    }
}
