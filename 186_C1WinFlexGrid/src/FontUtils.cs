/*
 * Converts fonts between System.Drawing and the GrapeCity Excel IFont: name, size in points, bold,
 * italic, strikeout and underline map across, with any Excel underline type read as a plain
 * underline.
 */
using System;
using System.Drawing;
using GrapeCity.Documents.Excel;
using GrapeCity.Documents.Excel.Drawing;

namespace C1.Win.FlexGrid
{
    internal static class FontUtils
    {
        public static void ApplyFontPropertiesDotNetToXL(Font from, IFont to)
        {
            to.Name = from.Name;
            to.Bold = from.Bold;
            to.Italic = from.Italic;
            to.Strikethrough = from.Strikeout;
            to.Size = from.SizeInPoints;
            // Only a single underline is written; a non-underlined Font leaves the target's
            // Underline unchanged.
            if (from.Underline)
                to.Underline = UnderlineType.Single;
        }

        public static Font FontXLToDotNet(IFont from)
        {
            FontStyle style = 0;
            if (from.Bold)
                style |= FontStyle.Bold;
            if (from.Italic)
                style |= FontStyle.Italic;
            if (from.Strikethrough)
                style |= FontStyle.Strikeout;
            if (from.Underline != UnderlineType.None)
                style |= FontStyle.Underline;
            if (from.Bold)
                style |= FontStyle.Bold;

            return new Font(from.Name, Convert.ToSingle(from.Size), style, GraphicsUnit.Point);
        }
    }
}
