/*
 * Text element for placeholder text, styled from the theme's Common section with no border or
 * padding and a margin of 3 in the normal, hot and disabled states. UpdateStyles replaces the
 * whole Style each time it runs and marks the element dirty.
 */
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
  internal class PlaceholderElement : TextElement
  {
    private TagEditorThemeProvider _themeProvider;

    public PlaceholderElement(TagEditorThemeProvider themeProvider)
    {
      _themeProvider = themeProvider;
      UpdateStyles();
    }

    public PlaceholderElement(string text, TagEditorThemeProvider themeProvider)
      : base(text)
    {
      _themeProvider = themeProvider;
      this.Text = text;
      UpdateStyles();
    }
    /// <summary>
    /// Rebuilds the style from the current theme, so calling it again after a theme change picks up
    /// the new values.
    /// </summary>
    public void UpdateStyles()
    {
      this.Style = GetStyle();
      this.Style.Font = this.Style.Font;
      this.Style.ForeColor = this.Style.ForeColor;
      this.SetDirty(true);
    }

    private TagEditorStyles Theme
    {
      get
      {
        return this._themeProvider.CurrentTheme as TagEditorStyles;
      }
    }

    /// <summary>
    /// Builds a new Style each call rather than changing the current one.
    /// </summary>
    private C1.Framework.Style GetStyle()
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
