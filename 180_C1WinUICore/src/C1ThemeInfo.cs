/*
 * Exposes application-wide theme values, namely the dark flag and background, foreground and
 * accent brushes, through one lazily created shared instance that reads each value from a static
 * ThemeEx.
 */
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    public class C1ThemeInfo
    {
        private static C1ThemeInfo _applicationTheme;
        private static ThemeEx _applicationThemeEx;

        private C1ThemeInfo(ThemeEx themeEx = null)
        {
            // The field is static, so it is set only when ApplicationTheme creates its instance; a
            // null argument falls back to a fresh ThemeEx.
            _applicationThemeEx = themeEx ?? new ThemeEx();
        }

        public static C1ThemeInfo ApplicationTheme => _applicationTheme ?? (_applicationTheme = new C1ThemeInfo());

        public bool IsDark => _applicationThemeEx.IsDark;
        public Brush Background => _applicationThemeEx.BackgroundBrush;
        public Brush Foreground => _applicationThemeEx.ForegroundBrush;
        public Brush AccentBackground => _applicationThemeEx.AccentBackground;
        public Brush AccentForeground => _applicationThemeEx.AccentForeground;
    }
}
