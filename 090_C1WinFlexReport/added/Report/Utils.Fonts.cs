// The report's conversions of a GDI+ font style to the document style's font style, weight and text decoration
// (a check box field's style, Field.cs), in no part: italic, bold, underline and strike-out each go to their own
// document property.
using C1.Win.Document;
using FontStyle = System.Drawing.FontStyle;

namespace C1.Win.FlexReport
{
    static partial class Utils
    {
        public static C1FontStyle ConvertFontStyle(FontStyle fontStyle)
        {
            return (fontStyle & FontStyle.Italic) != 0 ? C1FontStyle.Italic : C1FontStyle.Normal;
        }

        public static C1FontWeight ConvertFontWeight(FontStyle fontStyle)
        {
            return (fontStyle & FontStyle.Bold) != 0 ? C1FontWeight.Bold : C1FontWeight.Normal;
        }

        public static C1TextDecoration ConvertTextDecoration(FontStyle fontStyle)
        {
            C1TextDecoration decoration = C1TextDecoration.None;
            if ((fontStyle & FontStyle.Underline) != 0)
                decoration |= C1TextDecoration.Underline;
            if ((fontStyle & FontStyle.Strikeout) != 0)
                decoration |= C1TextDecoration.Strikeout;
            return decoration;
        }
    }
}
