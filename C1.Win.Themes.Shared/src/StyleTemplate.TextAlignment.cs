// The accordion's default theme (066_C1WinAccordion/src/C1/Win/Themes/BaseThemeProperties.cs) builds its style
// templates with a text alignment and trimming in place of padding and margins; no part's StyleTemplate has
// that constructor, so it is joined here to the one StyleTemplate (225's file, built by this project).
using System.Drawing;
using C1.Framework;

namespace C1.Win.Themes
{
    partial class StyleTemplate
    {
        public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, TextAlignment textAlignment, StringTrimming trimming,
            StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
            : this(bbp, borderColor, foreColor, 0, 0, hot, pressed, hotPressed, disabled)
        {
            TextAlignment = textAlignment;
            Trimming = trimming;
        }

        public TextAlignment TextAlignment { get; private set; }
        public StringTrimming Trimming { get; private set; }
    }
}
