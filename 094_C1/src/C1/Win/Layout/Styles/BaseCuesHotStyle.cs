/*
 * Cue style for the hot state; it adds nothing to its base.
 */
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    public class BaseCuesHotStyle : BaseCuesStyle
    {
        public BaseCuesHotStyle()
        {
        }
    }
}
