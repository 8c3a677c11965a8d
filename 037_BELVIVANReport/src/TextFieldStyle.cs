/*
 * Style cache key for text fields. It adds the foreground colour and font to the base key: both
 * are applied when the style is built, and both take part in equality and hashing. Fields whose
 * keys are equal can therefore share one built style.
 */
using System;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using ColorEx = BELVIVAN.Core.ColorEx;

namespace BELVIVAN.Report
{
    partial class TextField : TextFieldBase
    {
        internal class TextStyleKey : TextStyleKeyBase
        {
            public System.Windows.Media.Color ForeColor;
            public Font Font;

            public override void BuildStyle(Document.Style style)
            {
                base.BuildStyle(style);
                style.ForeColor = ForeColor;

                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                TextStyleKey styleKey = obj as TextStyleKey;
                if (styleKey == null)
                    return false;
                // Colours are compared with ColorEx rather than ==, and fonts are compared with
                // Equals.
                return base.Equals(obj) && ColorEx.AreColorsEqual(ForeColor, styleKey.ForeColor) && Font.Equals(styleKey.Font);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^ ColorEx.ToArgb(ForeColor) ^ Font.GetHashCode();
            }
        }
    }
}
