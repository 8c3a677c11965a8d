using System;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Define a font object that contains different information about how to style the text.
  /// </summary>
  public class C1Font
  {
    private Func<C1StyleFontSize?> _getFontSize;
    private Func<string> _getFontFamily;
    private Func<C1StyleFontWeight> _getFontWeight;
    private Func<C1StyleFontStyle> _getFontStyle;

    /// <summary>
    /// Create a new <see cref="C1Font"/> instance.
    /// </summary>
    /// <param name="getFontSize">The function to used to retrieve the font size.</param>
    /// <param name="getFontFamily">The function to used to retrieve the font family.</param>
    /// <param name="getFontWeight">The function to used to retrieve the font weigh.</param>
    /// <param name="getFontStyle">The function to used to retrieve the font style.</param>
    public C1Font(Func<C1StyleFontSize?> getFontSize, Func<string> getFontFamily, Func<C1StyleFontWeight> getFontWeight, Func<C1StyleFontStyle> getFontStyle)
    {
      _getFontSize = getFontSize;
      _getFontFamily = getFontFamily;
      _getFontWeight = getFontWeight;
      _getFontStyle = getFontStyle;
    }

    /// <summary>
    /// A event fires when font bound properties are updated.
    /// </summary>
    /// <remarks>
    /// Typically, the getter functions are bound to JS properties, thus if the JS properties changed.
    /// The script must raise the change event.
    /// </remarks>
    public event EventHandler Changed;

    #region Public Properties

    /// <summary>
    /// Gets the font size.
    /// </summary>
    public double FontSize => _getFontSize() is C1StyleFontSize size ? size.Length.Value : double.NaN;

    /// <summary>
    /// Gets the font family.
    /// </summary>
    public string FontFamily => _getFontFamily();

    /// <summary>
    /// Gets whether the font is bold.
    /// </summary>
    public bool? IsBold => _getFontWeight() == C1StyleFontWeight.Bold;

    /// <summary>
    /// Gets whether the font is italics.
    /// </summary>
    public bool? IsItalic => _getFontStyle() == C1StyleFontStyle.Italic;

    /// <summary>
    /// Exposes the raw nullable size, so callers can tell an absent size apart from the NaN that
    /// FontSize reports.
    /// </summary>
    internal C1StyleFontSize? NativeFontSize => _getFontSize();

    internal C1StyleFontStyle FontStyle => _getFontStyle();

    internal C1StyleFontWeight FontWeight => _getFontWeight();

    #endregion Public Properties

    #region Protected Methods

    /// <summary>
    /// Raises the <see cref="Changed"/> property.
    /// </summary>
    protected internal virtual void OnChanged()
    {
      // This is only raised when called explicitly. Nothing in this class detects changes in the
      // getter results.
      Changed?.Invoke(this, EventArgs.Empty);
    }

    #endregion Protected Methods

    #region Public Static Methods

    /// <summary>
    /// Create a simple <see cref="C1Font"/> instance with the specific font properties.
    /// </summary>
    /// <param name="fontSize">The font size.</param>
    /// <param name="fontFamily">The font family.</param>
    /// <param name="isBold">Whether the font is bold.</param>
    /// <param name="isItalic">Whether the font is italics.</param>
    public static C1Font Create(double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
    {
      // Both arguments are captured by value, so the resulting font never changes and never needs
      // to raise Changed. A null fontSize becomes NaN, which Cascade treats as unset.
      return Create(() => fontSize ?? double.NaN, () => fontFamily, () => isBold, () => isItalic);
    }

    /// <summary>
    /// Create a <see cref="C1Font"/> instance with many <see cref="Func{TResult}"/> functions which will be used when the font information is bound to the customized HTML or JavaScript elements.
    /// </summary>
    /// <param name="getFontSize">The specified function used to retrieve the font size.</param>
    /// <param name="getFontFamily">The specified function used to retrieve the font family.</param>
    /// <param name="getIsBold">The specified function used to retrieve whether the font is bold.</param>
    /// <param name="getIsItalic">The specified function used to retrieve wherher the font is italics.</param>
    /// <returns>A <see cref="C1Font"/> instance with the specified functions.</returns>
    public static C1Font Create(Func<double> getFontSize = null, Func<string> getFontFamily = null, Func<bool?> getIsBold = null, Func<bool?> getIsItalic = null)
    {
      // Null getters are allowed. A missing size yields NaN, a missing family yields null, and a
      // missing or null bold or italic flag collapses to Normal.
      return new C1Font(
        () => (C1StyleFontSize?)(getFontSize?.Invoke() ?? double.NaN),
        () => getFontFamily?.Invoke(),
        () => getIsBold?.Invoke() ?? false ? C1StyleFontWeight.Bold : C1StyleFontWeight.Normal,
        () => getIsItalic?.Invoke() ?? false ? C1StyleFontStyle.Italic : C1StyleFontStyle.Normal
      );
    }

    /// <summary>
    /// Create a new <see cref="C1Font" /> instance whose property values are taken from the specified <see cref="C1Font" /> instances.
    /// The fonts are considered in order: each property value is taken from the first font 
    /// whose value for that property is not null (or NaN).
    /// </summary>
    public static C1Font Cascade(params C1Font[] fonts)
    {
      // Each getter walks the fonts lazily on every read, so a later change in any source font is
      // seen without rebuilding. Example: Cascade(null, a, b) with a.FontSize NaN and b.FontSize
      // 12 gives 12.
      return Create
      (
        () =>
        {
          foreach (var font in fonts)
          {
            if (font != null)
            {
              var fs = font.FontSize;
              // NaN and infinities count as unset here, so the search moves on to the next font.
              if (DoubleEx.IsFinite(fs))
              {
                return fs;
              }
            }
          }
          // NaN means no font supplied a finite size.
          return double.NaN;
        },
        () =>
        {
          foreach (var font in fonts)
          {
            if (font != null)
            {
              var ff = font.FontFamily;
              if (ff != null)
              {
                return ff;
              }
            }
          }
          return null;
        },
        () =>
        {
          foreach (var font in fonts)
          {
            if (font != null)
            {
              // IsBold is computed with ==, so it is never null. The first non-null font therefore
              // always decides, even when its weight is simply Normal.
              var bold = font.IsBold;
              if (bold != null)
              {
                return bold;
              }
            }
          }
          return null;
        },
        () =>
        {
          foreach (var font in fonts)
          {
            if (font != null)
            {
              // As with bold, the first non-null font always decides italic.
              var italic = font.IsItalic;
              if (italic != null)
              {
                return italic;
              }
            }
          }
          return null;
        }
      );
    }

    #endregion Public Static Methods
  }
}
