/*
 * A glyph button with the default button type whose look comes from the theme's text-box button
 * style rather than the image-button style.
 */
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class TextBoxGlyphElement : GlyphElement
    {
        public TextBoxGlyphElement(C1Icon icon) : base(icon)
        {
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.TextBoxes.Button;
        }
    }
}
