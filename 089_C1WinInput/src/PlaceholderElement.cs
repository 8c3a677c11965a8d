/*
 * Text element for placeholder text, styled from the common part of the current tag editor theme.
 */
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
    internal class PlaceholderElement : TextElement
    {
        TagEditorThemeProvider _themeProvider;
        /// <summary>
        /// The provider is stored before UpdateStyles runs, because GetStyle reads the theme
        /// through it.
        /// </summary>
        public PlaceholderElement(TagEditorThemeProvider themeProvider)
            : base()
        {
            _themeProvider = themeProvider;
            UpdateStyles();
        }

        public PlaceholderElement(string text, TagEditorThemeProvider themeProvider)
            : base(text)
        {
            _themeProvider = themeProvider;
            Text = text;
            UpdateStyles();
        }

        /// <summary>
        /// Replaces the style with a new one on each call and marks the element dirty, so call it
        /// again after the theme changes.
        /// </summary>
        public void UpdateStyles()
        {
            Style = GetStyle();
            Style.Font = Style.Font;
            Style.ForeColor = Style.ForeColor;
            SetDirty();
        }

        private TagEditorStyles Theme
        {
            get { return _themeProvider.CurrentTheme as TagEditorStyles; }
        }

        /// <summary>
        /// Starts from the theme's common style, then removes borders and padding and sets 3-pixel
        /// margins for the normal, hot and disabled states, matching the editor element.
        /// </summary>
        private Style GetStyle()
        {
            Style style = new Style();
            this.Theme.Common.ApplyToStyle(style);
            style.Border = Thickness.Empty;
            style.Padding = Thickness.Empty;
            style.Margins = new Thickness(3);
            style.Hot.Border = Thickness.Empty;
            style.Hot.Padding = Thickness.Empty;
            style.Hot.Margins = new Thickness(3);
            style.Disabled.Border = Thickness.Empty;
            style.Disabled.Padding = Thickness.Empty;
            style.Disabled.Margins = new Thickness(3);
            return style;
        }


    }
}
