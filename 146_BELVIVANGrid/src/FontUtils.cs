/*
 * Copies WPF font settings onto GrapeCity Excel fonts: family name, bold, italic and size.
 * ApplyFontPropertiesDotNetToXL writes to a given font and SetRangeFont writes to a range's font.
 * Both share ResolveFamilyName, which picks a localized family name for fonts that have a BaseUri.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BELVIVAN.Core;
using XLS = GrapeCity.Documents.Excel;

namespace BELVIVAN.Grid;

internal static class FontUtils
{
    public static void ApplyFontPropertiesDotNetToXL(
        FontFamily fromFontFamily,
        FontStyle fromStyle,
        FontWeight fromWeight,
        double fromSize,
        ref XLS.IFont toFont)
    {
        ResolveFamilyName(fromFontFamily, toFont);

        // Equals compares weight values, and DemiBold equals SemiBold while UltraBold equals
        // ExtraBold. Only weights 600, 700 and 800 therefore count as bold; Medium and Black do
        // not.
        toFont.Bold = fromWeight.Equals(FontWeights.Bold)
            || fromWeight.Equals(FontWeights.SemiBold)
            || fromWeight.Equals(FontWeights.ExtraBold)
            || fromWeight.Equals(FontWeights.DemiBold)
            || fromWeight.Equals(FontWeights.UltraBold);

        // Oblique is not treated as italic.
        toFont.Italic = fromStyle.Equals(FontStyles.Italic);

        // A size that DoubleEx.IsFinite rejects leaves the font's size unchanged.
        if (DoubleEx.IsFinite(fromSize))
        {
            toFont.Size = fromSize;
        }
    }

    public static void SetRangeFont(XLS.IRange range, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, double fontSize)
    {
        if (DoubleEx.IsFinite(fontSize))
        {
            range.Font.Size = fontSize;
        }

        XLS.IFont font = range.Font;
        ResolveFamilyName(fontFamily, font);
        if (fontFamily != null && fontFamily.BaseUri == null)
        {
            font.Name = fontFamily?.Source;
        }
        font.Bold = fontWeight.Equals(FontWeights.Bold)
            || fontWeight.Equals(FontWeights.SemiBold)
            || fontWeight.Equals(FontWeights.ExtraBold)
            || fontWeight.Equals(FontWeights.DemiBold)
            || fontWeight.Equals(FontWeights.UltraBold);
        font.Italic = fontStyle.Equals(FontStyles.Italic);
    }

    /// <summary>
    /// Fonts without a BaseUri use Source. Others look up FamilyNames by the current culture's IETF
    /// tag, compared in lower case, so "de-DE" matches key "de-de", and fall back to the first
    /// entry. With no family or no names, the target keeps its name.
    /// </summary>
    static void ResolveFamilyName(FontFamily fontFamily, XLS.IFont to)
    {
        if (fontFamily != null)
        {
            if (fontFamily.BaseUri == null)
            {
                to.Name = fontFamily.Source;
                return;
            }
            LanguageSpecificStringDictionary lssd = fontFamily.FamilyNames;
            List<string> langs = lssd.Keys.Select(x => x.IetfLanguageTag.ToLowerInvariant()).ToList();
            string tag = System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag;
            if (lssd != null && langs.Count > 0)
            {
                int found = langs.IndexOf(tag.ToLowerInvariant());
                if (found >= 0)
                {
                    to.Name = lssd.Values.ToList()[found];
                    return;
                }

                to.Name = lssd.Values.ToList()[0];
            }
        }
    }
}
