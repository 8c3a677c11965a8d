using System.Reflection;

#nullable disable
namespace BELVIVAN.Themes
{
    /// <summary>
    /// Defines the MaterialDark theme.  
    /// </summary>
    public class C1ThemeMaterialDark : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeMaterialDark"/> class.
        /// </summary>
        public C1ThemeMaterialDark() : this(null,string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeMaterialDark"/> class with Assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="overrides">The overrides.</param>
        public C1ThemeMaterialDark(Assembly assembly, string overrides)
            : base(typeof(C1ThemeMaterialDark).Assembly, "MaterialDark", assembly, overrides)
        {
            // Fallback list in WPF font-family syntax: Roboto is tried first, then each Noto Sans
            // CJK face covers Japanese, Korean and Chinese glyphs. The "./#" prefix resolves each
            // family relative to the theme's base location.
            DefaultFontFamily = "./#Roboto, ./#Noto Sans CJK JP, ./#Noto Sans CJK KR, ./#Noto Sans CJK SC, ./#Noto Sans CJK TC, ./#Noto Sans CJK HK";
            // Base size in device-independent units (1/96 inch), so 14 is about 10.5 points.
            FontSize = 14;
        }
    }
}
