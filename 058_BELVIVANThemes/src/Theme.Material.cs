using System.Reflection;
using System.Xaml;

namespace BELVIVAN.Themes
{
    /// <summary>
    /// Material theme.
    /// </summary>
    public class C1ThemeMaterial : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeMaterial"/> class.
        /// </summary>
        public C1ThemeMaterial() : this(null, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeMaterial"/> class.
        /// </summary>
        /// <param name="assembly">
        /// The <see cref="Assembly"/> where <see cref="C1ThemeMaterial"/> is declared.
        /// </param>
        /// <param name="overrides">
        /// Any valid XAML markup extension expression.
        /// </param>
        public C1ThemeMaterial(Assembly assembly, string overrides)
            : base(typeof(C1ThemeMaterial).Assembly, "Material", assembly, overrides)
        {
            // Comma-separated fallback list in WPF font-family syntax: Roboto renders Latin text,
            // and characters it lacks fall through to the Noto CJK families in the listed order
            // (JP, KR, SC, TC, HK). The "./#" prefix looks up each family relative to the theme's
            // base location.
            DefaultFontFamily ="./#Roboto, ./#Noto Sans CJK JP, ./#Noto Sans CJK KR, ./#Noto Sans CJK SC, ./#Noto Sans CJK TC, ./#Noto Sans CJK HK";

            // Material theme default FontSize - 14
            FontSize = 14;
        }
    }
}
