using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.DataFilter.Styles
{
    internal static class StyleExtensions
    {
        /// <summary>A new element style holding the theme style's values (the drawn view reads state colours from it).</summary>
        internal static Style GetStyle(this BaseC1FrameworkStyle themeStyle)
        {
            var style = new Style();
            themeStyle.ApplyToStyle(style);
            return style;
        }
    }
}
