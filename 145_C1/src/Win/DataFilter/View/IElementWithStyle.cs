/*
 * Lets an element change its look from a BaseStyle given in one call.
 */
using C1.Win.Themes;

namespace C1.Win.DataFilter.View
{
    internal interface IElementWithStyle
    {
        void ApplyStyle(BaseStyle baseTheme);
    }
}
