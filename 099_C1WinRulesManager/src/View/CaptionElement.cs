/*
 * Shows caption text using the font of the theme's title style when that style defines one.
 * Otherwise it builds a font DefaultFontSizeIcrement points larger than the element's inherited
 * font, and keeps that font so it can be disposed when the next theme is applied.
 */
using System.Drawing;
using C1.Framework;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View;

internal class CaptionElement : BaseTextElement
{
    private Font _storedFont;

    public CaptionElement(string text, int fontIncrement = 1)
        : base(text)
    {
        DefaultFontSizeIcrement = fontIncrement;
    }

    public int DefaultFontSizeIcrement { get; private set; }

    public override void ApplyStyle(RulesManagerStyles theme)
    {
        base.ApplyStyle(theme);
        Font styleFont = GetStyleFont(theme);
        if (styleFont == null)
        {
            // Style.Font is cleared first so GetFont returns the inherited font and not the
            // previous derived one. That derived font is then disposed and replaced. For example,
            // an inherited 9pt font with the default increment of 1 gives a 10pt caption.
            Style.Font = null;
            _storedFont?.Dispose();
            var font = Element.GetFont(this);
            Style.Font = _storedFont = new Font(font.FontFamily, font.Size + DefaultFontSizeIcrement);
        }
        else
        {
            Style.Font = styleFont;
        }
    }

    protected virtual Font GetStyleFont(RulesManagerStyles theme)
    {
        return ((TextStyle)GetBaseStyle(theme))?.Font;
    }

    protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
    {
        return theme?.Strings.Titles;
    }
}
