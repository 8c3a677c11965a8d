/*
 * Text element styled from the Tag section of the current TagEditorStyles theme. UpdateStyle
 * writes the theme onto the existing Style object, creating one only when none is set.
 */
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
  internal class HeaderFormatElement : TextElement
  {
    private TagEditorThemeProvider _themeProvider;

    public HeaderFormatElement(string text, TagEditorThemeProvider themeProvider)
      : base(text)
    {
      _themeProvider = themeProvider;
      UpdateStyle();
    }

    private TagEditorStyles Theme
    {
      get
      {
        return this._themeProvider.CurrentTheme as TagEditorStyles;
      }
    }

    internal void UpdateStyle()
    {
      if (this.Style == null)
      {
        this.Style = new Style();

      }

      // Applied onto the existing Style, so settings the theme does not cover keep their previous
      // values.
      this.Theme.Tag.ApplyToStyle(this.Style);

      this.SetDirty(true);
    }
  }
}
