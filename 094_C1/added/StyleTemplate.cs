using System.Drawing;
using C1.Framework;

namespace C1.Win.Themes
{
    /// <summary>
    /// One visual state's values of the default theme (BaseThemeProperties); the variants stay null when not given.
    /// </summary>
    internal class StyleTemplate
    {
        BackgroundBrushProvider _background;

        public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, int padding, int margins,
            StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
        {
            _background = bbp;
            ForeColor = foreColor;
            Padding = padding;
            Margins = margins;
            Hot = hot;
        }

        // A clone on every read, so changes to the result never reach the shared template.
        public BackgroundBrushProvider Background => _background?.Clone();
        public Color BackColor => _background != null ? _background.BackColor : Color.Transparent;
        public Color ForeColor { get; }
        public int Padding { get; }
        public int Margins { get; }
        public StyleTemplate Hot { get; }
    }
}
