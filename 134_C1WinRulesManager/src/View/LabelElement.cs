/*
 * Caption for plain label text, such as the "&" between range editors, styled with the theme's
 * label string style.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal class LabelElement : CaptionElement
    {
        public LabelElement(string text)
            : base(text, -1)
        {
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            if (theme != null)
                return theme.Strings.Labels;
            return null;
        }
    }
}
