/*
 * Text element whose style follows the tag part of the current tag editor theme.
 */
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
    internal class HeaderFormatElement : C1.Framework.TextElement
    {
        TagEditorThemeProvider _themeProvider;
        public HeaderFormatElement(string text, TagEditorThemeProvider themeProvider)
            : base(text)
        {
            _themeProvider = themeProvider;
            UpdateStyle();
        }

        private TagEditorStyles Theme
        {
            get { return this._themeProvider.CurrentTheme as TagEditorStyles; }
        }


        /// <summary>
        /// Creates a style only when none exists, so the theme is applied onto the existing style,
        /// then marks the element dirty; call it again after the theme changes.
        /// </summary>
        internal void UpdateStyle()
        {
            if (base.Style == null)
                base.Style = new Style();
            this.Theme.Tag.ApplyToStyle(base.Style);
            SetDirty();
        }
    }
}
