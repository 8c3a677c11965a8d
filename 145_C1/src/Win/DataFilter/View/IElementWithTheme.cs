/*
 * Lets an element change its look from a BaseThemeProvider given in one call.
 */
using C1.Win.Themes;

namespace C1.Win.DataFilter.View
{
    internal interface IElementWithTheme
    {
        void ApplyTheme(BaseThemeProvider provider);
    }
}
