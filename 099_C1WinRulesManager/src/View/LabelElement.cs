/*
 * A caption element for the given text, styled with the theme's label string style.
 */
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class LabelElement : CaptionElement
    {
        public LabelElement(string text) : base(text, -1)
        {
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.Strings.Labels;
        }
    }
}
