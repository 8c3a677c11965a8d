// Dark-theme icon drawing of the newer model, as IconElementWithStates reads it: whether a style is dark,
// and the switches (for all styles, and for this one) that draw item bitmaps monochrome on dark styles.
namespace C1.Win.Ribbon
{
    public partial class RibbonStyle
    {
        /// <summary>Item bitmaps are drawn monochrome on dark styles (for every style).</summary>
        internal static bool ApplyMonochromeIconForDarkTheme { get; set; } = true;

        /// <summary>Item bitmaps are drawn monochrome when this style is dark.</summary>
        internal bool ApplyMonochromeIconDarkTheme { get; set; } = true;

        /// <summary>True when the style's form background is dark.</summary>
        internal bool IsDarkTheme
        {
            get
            {
                System.Drawing.Color back = ColorSet[StyleColor.FormBackground];
                return back.A != 0 && back.GetBrightness() < 0.5f;
            }
        }
    }
}
