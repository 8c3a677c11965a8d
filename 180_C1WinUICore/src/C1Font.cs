using System;
using C1.Util.Licensing;
using Windows.UI.Text;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provides a font description.
    /// </summary>
    public class C1Font
    {
        /// <summary>
        /// Each getter is called on every property read, so the values can change over time without
        /// this instance being rebuilt.
        /// </summary>
        private Func<double> _getFontSize;
        private Func<Microsoft.UI.Xaml.Media.FontFamily> _getFontFamily;
        private Func<FontWeight> _getFontWeight;
        private Func<FontStyle> _getFontStyle;

        /// <summary>
        /// Creates a new instance of the <see cref="C1Font"/> class.
        /// </summary>
        /// <param name="getFontSize">A function that determines the font size.</param>
        /// <param name="getFontFamily">A function that determines the font family.</param>
        /// <param name="getFontWeight">A function that determines the font weight.</param>
        /// <param name="getFontStyle">A function that determines the font style.</param>
        public C1Font(
            Func<double> getFontSize, Func<Microsoft.UI.Xaml.Media.FontFamily> getFontFamily, Func<FontWeight> getFontWeight, Func<FontStyle> getFontStyle)
        {
            _getFontSize = getFontSize;
            _getFontFamily = getFontFamily;
            _getFontWeight = getFontWeight;
            _getFontStyle = getFontStyle;
        }

        /// <summary>
        /// Occurs when the font has changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Gets the font size.
        /// </summary>
        public double FontSize
        {
            get => _getFontSize();
        }

        /// <summary>
        /// Gets the font family.
        /// </summary>
        public string FontFamily
        {
            // Returns null when the family function returns null, which Cascade treats as "not
            // set" and skips.
            get => _getFontFamily()?.Source;
        }

        /// <summary>
        /// Gets whether the font is bold.
        /// </summary>
        public bool? IsBold
        {
            // Only SemiBold, Bold and ExtraBold count as bold; any other weight gives false. This
            // property is never null even though its type allows null, so in Cascade a font listed
            // earlier always decides boldness.
            get
            {
                var weight = _getFontWeight();
                return (weight.Equals(Microsoft.UI.Text.FontWeights.Bold) || weight.Equals(Microsoft.UI.Text.FontWeights.ExtraBold) || weight.Equals(Microsoft.UI.Text.FontWeights.SemiBold));
            }
        }

        /// <summary>
        /// Gets whether the font is italic.
        /// </summary>
        public bool? IsItalic
        {
            // Never null either, so in Cascade the first non-null font decides italics even if it
            // never set them.
            get => _getFontStyle() == FontStyle.Italic;
        }

        internal Microsoft.UI.Xaml.Media.FontFamily NativeFontFamily { get => _getFontFamily(); }
        internal FontStyle FontStyle { get => _getFontStyle(); }
        internal FontWeight FontWeight { get => _getFontWeight(); }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        protected internal virtual void OnChanged()
        {
            // The font never raises this by itself; a subclass or internal caller has to call it
            // after a value it depends on changes.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        #region Factory Members

        /// <summary>
        /// Creates a new instance of the <see cref="C1Font"/> class.
        /// </summary>
        /// <param name="fontSize">The font size.</param>
        /// <param name="fontFamily">The font family.</param>
        /// <param name="isBold">Whether the font is bold.</param>
        /// <param name="isItalic">Whether the font is italic.</param>
        /// <returns>A <see cref="C1Font"/> instance.</returns>
        public static C1Font Create(
            double? fontSize = null, string fontFamily = null, bool? isBold = null, bool? isItalic = null)
        {
            // A missing size turns into NaN, which the icons and Cascade treat as "no size". For
            // example, Create(isBold: true) has FontSize NaN, FontFamily null and IsBold true.
            return Create(
                getFontSize: () => fontSize != null ? fontSize.GetValueOrDefault() : Double.NaN,
                getFontFamily: () => (fontFamily),
                getIsBold: () => isBold,
                getIsItalic: () => isItalic);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Font"/> class.
        /// </summary>
        /// <param name="getFontSize">A function that determines the font size.</param>
        /// <param name="getFontFamily">A function that determines the font family.</param>
        /// <param name="getIsBold">A function that determines whether the font is bold.</param>
        /// <param name="getIsItalic">A function that determines whether the font is italic.</param>
        /// <returns>A <see cref="C1Font"/> instance.</returns>
        public static C1Font Create(
            Func<double> getFontSize = null, Func<string> getFontFamily = null, Func<bool?> getIsBold = null, Func<bool?> getIsItalic = null)
        {
            // A missing size function, or a null result, gives NaN. A null family gives a null
            // FontFamily, and a null or missing bold or italic value gives Normal.
            return new C1Font(
                () => getFontSize?.Invoke() ?? Double.NaN, () => {
                    var fontFamily = getFontFamily?.Invoke();
                    return fontFamily != null ? new Microsoft.UI.Xaml.Media.FontFamily(fontFamily) : default;
                }, () =>
                (getIsBold?.Invoke() ?? false) ? Microsoft.UI.Text.FontWeights.Bold : Microsoft.UI.Text.FontWeights.Normal,
                () =>
                (getIsItalic?.Invoke() ?? false) ? FontStyle.Italic : FontStyle.Normal);
        }

        /// <summary>
        /// Creates a font that cascades the values of all given fonts.
        /// </summary>
        /// <param name="fonts">Additional font to consider.</param>
        /// <returns>A <see cref="C1Font"/> instance.</returns>
        public static C1Font Cascade(params C1Font[] fonts)
        {
            return Create(
                getFontSize: () =>
                {
                    // The size is taken from the first font whose size is finite, so NaN and
                    // infinite sizes pass through to later fonts. For example, fonts with sizes
                    // NaN and 12 give 12.
                    foreach (var font in fonts)
                    {
                        var value = font?.FontSize;
                        if (value != null && DoubleEx.IsFinite(value.Value))
                        {
                            return value.GetValueOrDefault();
                        }
                    }

                    // NaN means no font gave a finite size.
                    return Double.NaN;
                },
                getFontFamily: () =>
                {
                    foreach (var font in fonts)
                    {
                        var value = font?.FontFamily;
                        if (value != null)
                        {
                            return value;
                        }
                    }

                    return null;
                },
                getIsBold: () =>
                {
                    // A font's IsBold is never null, so the first non-null font in the array
                    // decides. Normal weight from that font stops later fonts from making the
                    // result bold.
                    foreach (var font in fonts)
                    {
                        var value = font?.IsBold;
                        if (value != null)
                        {
                            return value.GetValueOrDefault();
                        }
                    }

                    // Reached only when the array is empty or holds only nulls. Create then maps
                    // this null to Normal weight.
                    return null;
                },
                getIsItalic: () =>
                {
                    foreach (var font in fonts)
                    {
                        var value = font?.IsItalic;
                        if (value != null)
                        {
                            return value.GetValueOrDefault();
                        }
                    }

                    return null;
                });
        }

        #endregion Factory Members
    }
}
