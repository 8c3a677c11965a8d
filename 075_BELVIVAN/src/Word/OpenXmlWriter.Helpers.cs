/*
 * Helper members of the Open XML writer that turn document model values into WordprocessingML
 * text: border blocks for cells, rows and tables, enum-to-keyword mappings, number text in points,
 * eighths and twips, and color, relationship, time and image-extension strings, plus zip entry
 * insertion. WriteBorders is the only method here that writes XML, and it calls
 * GetBorderStyleText, GetColorText and ToText for each edge it emits. The mapping methods are
 * static and stateless, and they fall back to a fixed keyword or an empty string for values they
 * do not list, so callers always get a string back. Most numeric text is formatted with the
 * invariant culture, so decimal separators do not follow the machine's locale.
 */
using System;
using System.Text;
using System.Windows;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Windows.Media;
using System.Drawing.Imaging;
using C1.Zip;
using BELVIVAN.Document;
using BELVIVAN.Word.Objects;
using BELVIVAN.Word.Canvas;

namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        #region Fields

        /// <summary>
        /// Bit flags whose composite members combine single flags: Set is Word, Markup and
        /// Relationships; Document holds every single flag except SchemaLibrary; Settings is
        /// Office, Math, Word, Markup, SchemaLibrary and Relationships.
        /// </summary>
        [Flags]
        enum AtributePart
        {
            Office = 0x0001,
            Drawing = 0x0004,
            Math = 0x0008,
            Vml = 0x0010,
            Word = 0x0020,
            Group = 0x0040,
            Ink = 0x0080,
            ML = 0x0100,
            Shape = 0x0200,
            Canvas = 0x0400,
            Markup = 0x0800,
            SchemaLibrary = 0x1000,
            Relationships = 0x2000,
            Set = Word | Markup | Relationships,
            Document = Office | Drawing | Math | Vml | Word | Group | Ink | ML | Shape | Canvas | Markup | Relationships,
            Settings = Office | Math | Word | Markup | SchemaLibrary | Relationships
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the border container element named by name, with one child per outer edge plus
        /// inside-grid and diagonal lines. For a cell, an edge the cell does not set is taken from
        /// its row, or from the table only where that edge lies on the table's outer side. With nil
        /// true every outer edge is written, as val nil when no width applies.
        /// </summary>
        private void WriteBorders(XmlWriter writer, string name, RtfBorderObject cbo, bool nil)
        {
            RtfCell cell = cbo as RtfCell;
            // Unless nil is set, an object with no outer border width writes nothing. A non-cell
            // returns at once, and a cell returns only when its row and table also have no outer
            // width. Grid and diagonal widths are not checked here, so on their own they never
            // cause output for a non-cell object.
            if (!nil && cbo.TopBorderWidth <= 0f &&
                cbo.BottomBorderWidth <= 0f &&
                cbo.LeftBorderWidth <= 0f &&
                cbo.RightBorderWidth <= 0f)
            {
                if (cell == null) return;
                if (!nil && cell.Row.TopBorderWidth <= 0f &&
                    cell.Row.BottomBorderWidth <= 0f &&
                    cell.Row.LeftBorderWidth <= 0f &&
                    cell.Row.RightBorderWidth <= 0f &&
                    cell.Table.TopBorderWidth <= 0f &&
                    cell.Table.BottomBorderWidth <= 0f &&
                    cell.Table.LeftBorderWidth <= 0f &&
                    cell.Table.RightBorderWidth <= 0f) return;
            }

            // Past this point the container is always opened and closed, even if no child
            // qualifies, e.g. a middle-row cell with no borders of its own whose table sets only a
            // bottom edge.
            writer.WriteStartElement(name, _nsMain);
            float val;
            RtfBorderObject bcbo;

            bcbo = cbo;
            // Top fallback: a cell without its own top width uses the row's top border when set,
            // else the table's top border only on the first row (Index 0); lower rows keep the
            // cell itself, whose zero width suppresses the edge.
            if (bcbo.TopBorderWidth == 0f && cell != null)
                bcbo = cell.Row.TopBorderWidth > 0f ? (RtfBorderObject)cell.Row : cell.Row.Index == 0 ? cell.Table : bcbo;
            if (nil || bcbo.TopBorderWidth > 0f)
            {
                writer.WriteStartElement("top", _nsMain);
                if (bcbo.TopBorderWidth > 0f)
                {
                    // Widths are scaled by 8 into eighths of a point for sz, so a width of 1.5
                    // becomes 12. Space uses the same factor but goes through ToText, so 0.5
                    // becomes "4".
                    val = 8 * bcbo.TopBorderWidth;
                    writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(bcbo.TopBorderStyle));
                    writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("w", "space", _nsMain, ToText(8 * bcbo.TopSpace));
                    // Opaque black is passed as the auto color, so a black border is written as
                    // auto instead of going through ElbeLioDocument.GetColorText.
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(bcbo.TopBorderColor, Color.FromArgb(255, 0, 0, 0)));
                }
                else
                {
                    // Reached only when nil is true and no width was found, giving an explicit
                    // empty edge.
                    writer.WriteAttributeString("w", "val", _nsMain, "nil");
                }
                writer.WriteEndElement();

            }

            bcbo = cbo;
            // Bottom fallback mirrors the top: the row first, then the table only for the last row
            // (Index equal to Rows.Count - 1), otherwise the cell's zero width.
            if (bcbo.BottomBorderWidth == 0f && cell != null)
                bcbo = cell.Row.BottomBorderWidth > 0f ? (RtfBorderObject)cell.Row : cell == null || cell.Row.Index == cell.Table.Rows.Count - 1 ? cell.Table : bcbo;
            if (nil || bcbo.BottomBorderWidth > 0f)
            {
                writer.WriteStartElement("bottom", _nsMain);
                if (bcbo.BottomBorderWidth > 0f)
                {
                    val = 8 * bcbo.BottomBorderWidth;
                    writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(bcbo.BottomBorderStyle));
                    writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("w", "space", _nsMain, ToText(8 * bcbo.BottomSpace));
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(bcbo.BottomBorderColor, Color.FromArgb(255, 0, 0, 0)));
                }
                else
                {
                    writer.WriteAttributeString("w", "val", _nsMain, "nil");
                }
                writer.WriteEndElement();
            }

            bcbo = cbo;
            // Left fallback applies only to the first cell in its row: the row's left border when
            // set, otherwise the table's even if that is zero. Inner cells keep their own zero
            // width.
            if (bcbo.LeftBorderWidth == 0f && cell != null && cell.Index == 0)
                bcbo = cell.Row.LeftBorderWidth > 0f ? (RtfBorderObject)cell.Row : cell.Table;
            if (nil || bcbo.LeftBorderWidth > 0f)
            {
                writer.WriteStartElement("left", _nsMain);
                if (bcbo.LeftBorderWidth > 0f)
                {
                    val = 8 * bcbo.LeftBorderWidth;
                    writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(bcbo.LeftBorderStyle));
                    writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("w", "space", _nsMain, ToText(8 * bcbo.LeftSpace));
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(bcbo.LeftBorderColor, Color.FromArgb(255, 0, 0, 0)));
                }
                else
                {
                    writer.WriteAttributeString("w", "val", _nsMain, "nil");
                }
                writer.WriteEndElement();
            }

            bcbo = cbo;
            // Right fallback likewise applies only to the last cell of the row (Index equal to
            // Cells.Count - 1).
            if (bcbo.RightBorderWidth == 0f && cell != null && cell.Index == cell.Row.Cells.Count - 1)
                bcbo = cell.Row.RightBorderWidth > 0f ? (RtfBorderObject)cell.Row : cell.Table;
            if (nil || bcbo.RightBorderWidth > 0f)
            {
                writer.WriteStartElement("right", _nsMain);
                if (bcbo.RightBorderWidth > 0f)
                {
                    val = 8 * bcbo.RightBorderWidth;
                    writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(bcbo.RightBorderStyle));
                    writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("w", "space", _nsMain, ToText(8 * bcbo.RightSpace));
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(bcbo.RightBorderColor, Color.FromArgb(255, 0, 0, 0)));
                }
                else
                {
                    writer.WriteAttributeString("w", "val", _nsMain, "nil");
                }
                writer.WriteEndElement();
            }

            // Inside horizontal grid: the object's own width first, then for a cell the row's and
            // otherwise the table's. Unlike the outer edges this does not depend on cell position
            // and is never written as nil.
            bcbo = cbo.HorizontalGridWidth > 0f ? cbo : cell == null ? cbo : cell.Row.HorizontalGridWidth > 0f ? (RtfBorderObject)cell.Row : cell.Table;
            if (bcbo.HorizontalGridWidth > 0f)
            {
                writer.WriteStartElement("insideH", _nsMain);
                val = 8 * bcbo.HorizontalGridWidth;
                writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(bcbo.HorizontalGridStyle));
                writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                // Grid and diagonal lines always get zero spacing.
                writer.WriteAttributeString("w", "space", _nsMain, "0");
                writer.WriteAttributeString("w", "color", _nsMain, GetColorText(bcbo.HorizontalGridColor, Color.FromArgb(255, 0, 0, 0)));
                writer.WriteEndElement();
            }

            bcbo = cbo.VerticalGridWidth > 0f ? cbo : cell == null ? cbo : cell.Row.VerticalGridWidth > 0f ? (RtfBorderObject)cell.Row : cell.Table;
            if (bcbo.VerticalGridWidth > 0f)
            {
                writer.WriteStartElement("insideV", _nsMain);
                val = 8 * bcbo.VerticalGridWidth;
                writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(bcbo.VerticalGridStyle));
                writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("w", "space", _nsMain, "0");
                writer.WriteAttributeString("w", "color", _nsMain, GetColorText(bcbo.VerticalGridColor, Color.FromArgb(255, 0, 0, 0)));
                writer.WriteEndElement();
            }

            // Diagonals are written only when the object itself is an RtfDiagonalObject, using the
            // same object, row, table order as the inside grid.
            if (cbo is RtfDiagonalObject)
            {
                RtfDiagonalObject dcbo;

                dcbo = (RtfDiagonalObject)cbo;
                dcbo = dcbo.ForwardDiagonalWidth > 0f ? dcbo : cell == null ? dcbo : cell.Row.ForwardDiagonalWidth > 0f ? (RtfDiagonalObject)cell.Row : cell.Table;
                if (dcbo.ForwardDiagonalWidth > 0f)
                {
                    // The forward diagonal is written as tr2bl (top right to bottom left); the
                    // backward one below is written as tl2br.
                    writer.WriteStartElement("tr2bl", _nsMain);
                    val = 8 * dcbo.ForwardDiagonalWidth;
                    writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(dcbo.ForwardDiagonalStyle));
                    writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("w", "space", _nsMain, "0");
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(dcbo.ForwardDiagonalColor, Color.FromArgb(255, 0, 0, 0)));
                    writer.WriteEndElement();
                }

                dcbo = (RtfDiagonalObject)cbo;
                dcbo = dcbo.BackwardDiagonalWidth > 0f ? dcbo : cell == null ? dcbo : cell.Row.BackwardDiagonalWidth > 0f ? (RtfDiagonalObject)cell.Row : cell.Table;
                if (dcbo.BackwardDiagonalWidth > 0f)
                {
                    writer.WriteStartElement("tl2br", _nsMain);
                    val = 8 * dcbo.BackwardDiagonalWidth;
                    writer.WriteAttributeString("w", "val", _nsMain, GetBorderStyleText(dcbo.BackwardDiagonalStyle));
                    writer.WriteAttributeString("w", "sz", _nsMain, val.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("w", "space", _nsMain, "0");
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(dcbo.BackwardDiagonalColor, Color.FromArgb(255, 0, 0, 0)));
                    writer.WriteEndElement();
                }
            }
            // Closes the container opened before the edges.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Sets the stream's Position to position (3 unless given) and then adds the stream to the
        /// zip entries under entryName, so the stream must support seeking.
        /// </summary>
        private static void AddEntry(C1ZipFile zip, Stream zs, string entryName, int position = 3)
        {
            zs.Position = position;
            zip.Entries.Add(zs, entryName);
        }

        /// <summary>
        /// Maps a shape line style to its compound line keyword; unlisted values give an empty
        /// string.
        /// </summary>
        private static string GetShapeLineText(ShapeLineStyle lineStyle)
        {
            switch (lineStyle)
            {
                case ShapeLineStyle.Simple: return "sng";
                case ShapeLineStyle.Double: return "dbl";
                case ShapeLineStyle.ThickThin: return "thickThin";
                case ShapeLineStyle.ThinThick: return "thinThick";
                case ShapeLineStyle.Triple: return "tri";
                default: return "";
            }
        }

        /// <summary>
        /// Maps a dash style to a DrawingML preset dash name. The names cross over: Dash and Dot
        /// map to the sys-prefixed presets, while ShortDash maps to dash and SquareDot maps to dot.
        /// </summary>
        private static string GetShapeDashedLineText(ShapeDashedLineStyle lineStyle)
        {
            switch (lineStyle)
            {
                case ShapeDashedLineStyle.Solid: return "solid";
                case ShapeDashedLineStyle.Dash: return "sysDash";
                case ShapeDashedLineStyle.Dot: return "sysDot";
                case ShapeDashedLineStyle.DashDot: return "sysDashDot";
                case ShapeDashedLineStyle.DashDotDot: return "sysDashDotDot";
                case ShapeDashedLineStyle.SquareDot: return "dot";
                case ShapeDashedLineStyle.ShortDash: return "dash";
                case ShapeDashedLineStyle.LongDash: return "lgDash";
                case ShapeDashedLineStyle.ShortDashDot: return "dashDot";
                case ShapeDashedLineStyle.LongDashDot: return "lgDashDot";
                case ShapeDashedLineStyle.LongDashDotDot: return "lgDashDotDot";
                default: return "";
            }
        }

        /// <summary>
        /// Gives the same dash styles as space-separated dash and gap lengths, e.g. DashDot gives
        /// "3 1 1 1": dash 3, gap 1, dot 1, gap 1. Solid and unlisted values give an empty string,
        /// with no pattern.
        /// </summary>
        private static string GetShapeLineDashed(ShapeDashedLineStyle lineStyle)
        {
            switch (lineStyle)
            {
                case ShapeDashedLineStyle.Solid: return "";
                case ShapeDashedLineStyle.Dash: return "3 1";
                case ShapeDashedLineStyle.Dot: return "1 1";
                case ShapeDashedLineStyle.DashDot: return "3 1 1 1";
                case ShapeDashedLineStyle.DashDotDot: return "3 1 1 1 1 1";
                case ShapeDashedLineStyle.SquareDot: return "2 2";
                case ShapeDashedLineStyle.ShortDash: return "2 1";
                case ShapeDashedLineStyle.LongDash: return "4 1";
                case ShapeDashedLineStyle.ShortDashDot: return "2 1 1 1";
                case ShapeDashedLineStyle.LongDashDot: return "4 1 1 1";
                case ShapeDashedLineStyle.LongDashDotDot: return "4 1 1 1 1 1";
                default: return "";
            }
        }

        /// <summary>
        /// Formats a number with two decimals in the invariant culture and trims it; exact zero
        /// returns "0" before any formatting.
        /// </summary>
        private static string ToText(float value)
        {
            if (value == 0) return "0";
            String text = value.ToString("F2", CultureInfo.InvariantCulture);
            // A leading zero is dropped: 0.5 gives ".50" and -0.25 gives "-.25". Whole numbers
            // lose ".00", so 12 gives "12", but 12.5 stays "12.50". A nonzero value that rounds to
            // zero, such as 0.001, gives ".00".
            if (text.StartsWith("0.")) text = text.Substring(1);
            else if (text.StartsWith("-0.")) text = "-" + text.Substring(2);
            else if (text.EndsWith(".00")) text = text.Substring(0, text.Length - 3);
            return text;
        }

        /// <summary>
        /// Appends pt to the ToText output, so 1.5 gives "1.50pt"; zero is written as a bare "0"
        /// with no unit.
        /// </summary>
        private static string PointToText(float value)
        {
            if (value == 0) return "0";
            return string.Format("{0}pt", ToText(value));
        }

        /// <summary>
        /// Converts points to twips by multiplying by 20 and rounding with Math.Round's default
        /// round-half-to-even rule, so 12.3 gives 246. Unlike ToText, no explicit culture is passed
        /// to the integer formatting.
        /// </summary>
        private static string PointToTwips(float value)
        {
            return ((Int32)Math.Round(value * 20)).ToString();
        }

        /// <summary>
        /// Maps a list numbering type to its number-format keyword. The four zero-padded Arabic
        /// variants all give decimalZero, and None or unknown types give none.
        /// </summary>
        private static string GetListTypeText(RtfListType listType)
        {
            switch (listType)
            {
                case RtfListType.ArabicNumeral: return "decimal";
                case RtfListType.Bullet: return "bullet";
                case RtfListType.LowerLetter: return "lowerLetter";
                case RtfListType.UpperLetter: return "upperLetter";
                case RtfListType.LowerRomanNumeral: return "lowerRoman";
                case RtfListType.UpperRomanNumeral: return "upperRoman";
                case RtfListType.EnclosedCircle: return "decimalEnclosedCircle";
                case RtfListType.FullWidthBullet: return "aiueoFullWidth";
                case RtfListType.OrdinalNumber: return "ordinal";
                case RtfListType.OrdinalTextNumber: return "ordinalText";
                case RtfListType.CardinalTextNumber: return "cardinalText";
                case RtfListType.ZeroArabicNumeral:
                case RtfListType.Zero2ArabicNumeral:
                case RtfListType.Zero3ArabicNumeral:
                case RtfListType.Zero4ArabicNumeral: return "decimalZero";
                case RtfListType.None: return "none";
                default: return "none";
            }
        }

        /// <summary>
        /// Justify maps to both; Undefined and unknown values give none.
        /// </summary>
        private static string GetAlignmentText(RtfHorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case RtfHorizontalAlignment.Undefined: return "none";
                case RtfHorizontalAlignment.Left: return "left";
                case RtfHorizontalAlignment.Right: return "right";
                case RtfHorizontalAlignment.Center: return "center";
                case RtfHorizontalAlignment.Justify: return "both";
                default: return "none";
            }
        }

        /// <summary>
        /// Maps underline styles to keywords. The heavy dash-dot names reorder their words:
        /// DotDashHeavy gives dashDotHeavy and DotDotDashHeavy gives dashDotDotHeavy.
        /// </summary>
        private static string GetUnderlineText(RtfUnderlineStyle underline)
        {
            switch (underline)
            {
                case RtfUnderlineStyle.None: return "none";
                case RtfUnderlineStyle.Single: return "single";
                case RtfUnderlineStyle.ByWord: return "words";
                case RtfUnderlineStyle.Double: return "double";
                case RtfUnderlineStyle.Dotted: return "dotted";
                case RtfUnderlineStyle.Hidden: return "hidden";
                case RtfUnderlineStyle.Thick: return "thick";
                case RtfUnderlineStyle.Dash: return "dash";
                case RtfUnderlineStyle.DashedHeavy: return "dashedHeavy";
                case RtfUnderlineStyle.DashLong: return "dashLong";
                case RtfUnderlineStyle.DashLongHeavy: return "dashLongHeavy";
                case RtfUnderlineStyle.Dot: return "dot";
                case RtfUnderlineStyle.DotDash: return "dotDash";
                case RtfUnderlineStyle.DotDashHeavy: return "dashDotHeavy";
                case RtfUnderlineStyle.DotDotDash: return "dotDotDash";
                case RtfUnderlineStyle.DotDotDashHeavy: return "dashDotDotHeavy";
                case RtfUnderlineStyle.Wave: return "wave";
                case RtfUnderlineStyle.WavyDouble: return "wavyDouble";
                case RtfUnderlineStyle.WavyHeavy: return "wavyHeavy";
                default: return "none";
            }
        }

        /// <summary>
        /// Undefined falls through to single, so an edge that has a width but no style is still
        /// drawn as a single line. Unknown styles give none.
        /// </summary>
        private static string GetBorderStyleText(RtfBorderStyle borderStyle)
        {
            switch (borderStyle)
            {
                case RtfBorderStyle.Undefined:
                case RtfBorderStyle.Single: return "single";
                case RtfBorderStyle.DoubleThick: return "doubleThick";
                case RtfBorderStyle.Shadowed: return "shadowed";
                case RtfBorderStyle.Dotted: return "dotted";
                case RtfBorderStyle.Dashed: return "dashed";
                case RtfBorderStyle.DashSmall: return "dashSmallGap";
                case RtfBorderStyle.Hairline: return "hairline";
                case RtfBorderStyle.Triple: return "triple";
                case RtfBorderStyle.Double: return "double";
                case RtfBorderStyle.DotDash: return "dotDash";
                case RtfBorderStyle.DotDotDash: return "dotDotDash";
                case RtfBorderStyle.ThickThin: return "thickThinSmallGap";
                case RtfBorderStyle.ThinThick: return "thinThickSmallGap";
                case RtfBorderStyle.ThinThickThin: return "thinThickThinSmallGap";
                case RtfBorderStyle.ThickThinMedium: return "thickThinMediumGap";
                case RtfBorderStyle.ThinThickMedium: return "thinThickMediumGap";
                case RtfBorderStyle.ThinThickThinMedium: return "thinThickThinMediumGap";
                case RtfBorderStyle.ThickThinLarge: return "thickThinLargeGap";
                case RtfBorderStyle.ThinThickLarge: return "thinThickLargeGap";
                case RtfBorderStyle.ThinThickThinLarge: return "thinThickThinLargeGap";
                case RtfBorderStyle.Wavy: return "wave";
                case RtfBorderStyle.DoubleWavy: return "doubleWave";
                case RtfBorderStyle.DashDotStroked: return "dashDotStroked";
                case RtfBorderStyle.Emboss: return "threeDEmboss";
                case RtfBorderStyle.Engrave: return "threeDEngrave";
                default: return "none";
            }
        }

        /// <summary>
        /// Forward diagonals map to the reverse stripe keywords and backward diagonals to the plain
        /// ones. Half-step percentages are truncated: Percent12_5 gives pct12 and Percent2_5 gives
        /// pct2. Automatic and unknown values give clear.
        /// </summary>
        private static string GetPatternText(RtfPatternType pattern)
        {
            switch (pattern)
            {
                case RtfPatternType.Automatic: return "clear";
                case RtfPatternType.Solid: return "solid";
                case RtfPatternType.DarkHorizontal: return "horzStripe";
                case RtfPatternType.DarkVertical: return "vertStripe";
                case RtfPatternType.DarkForwardDiagonal: return "reverseDiagStripe";
                case RtfPatternType.DarkBackwardDiagonal: return "diagStripe";
                case RtfPatternType.DarkCross: return "horzCross";
                case RtfPatternType.DarkDiagonalCross: return "diagCross";
                case RtfPatternType.Horizontal: return "thinHorzStripe";
                case RtfPatternType.Vertical: return "thinVertStripe";
                case RtfPatternType.ForwardDiagonal: return "thinReverseDiagStripe";
                case RtfPatternType.BackwardDiagonal: return "thinDiagStripe";
                case RtfPatternType.Cross: return "thinHorzCross";
                case RtfPatternType.DiagonalCross: return "thinDiagCross";
                case RtfPatternType.Percent10: return "pct10";
                case RtfPatternType.Percent12_5: return "pct12";
                case RtfPatternType.Percent15: return "pct15";
                case RtfPatternType.Percent17_5: return "pct17";
                case RtfPatternType.Percent2_5: return "pct2";
                case RtfPatternType.Percent20: return "pct20";
                case RtfPatternType.Percent22_5: return "pct22";
                case RtfPatternType.Percent25: return "pct25";
                case RtfPatternType.Percent27_5: return "pct27";
                case RtfPatternType.Percent30: return "pct30";
                case RtfPatternType.Percent32_5: return "pct32";
                case RtfPatternType.Percent35: return "pct35";
                case RtfPatternType.Percent37_5: return "pct37";
                case RtfPatternType.Percent40: return "pct40";
                case RtfPatternType.Percent42_5: return "pct42";
                case RtfPatternType.Percent45: return "pct45";
                case RtfPatternType.Percent47_5: return "pct47";
                case RtfPatternType.Percent5: return "pct5";
                case RtfPatternType.Percent50: return "pct50";
                case RtfPatternType.Percent52_5: return "pct52";
                case RtfPatternType.Percent55: return "pct55";
                case RtfPatternType.Percent57_5: return "pct57";
                case RtfPatternType.Percent60: return "pct60";
                case RtfPatternType.Percent62_5: return "pct62";
                case RtfPatternType.Percent65: return "pct65";
                case RtfPatternType.Percent67_5: return "pct67";
                case RtfPatternType.Percent7_5: return "pct7";
                case RtfPatternType.Percent70: return "pct70";
                case RtfPatternType.Percent72_5: return "pct72";
                case RtfPatternType.Percent75: return "pct75";
                case RtfPatternType.Percent77_5: return "pct77";
                case RtfPatternType.Percent80: return "pct80";
                case RtfPatternType.Percent82_5: return "pct82";
                case RtfPatternType.Percent85: return "pct85";
                case RtfPatternType.Percent87_5: return "pct87";
                case RtfPatternType.Percent90: return "pct90";
                case RtfPatternType.Percent92_5: return "pct92";
                case RtfPatternType.Percent95: return "pct95";
                case RtfPatternType.Percent97_5: return "pct97";
                default: return "clear";
            }
        }

        /// <summary>
        /// Only Around, Through and Tight have keywords, with Around written as square; every other
        /// value gives default.
        /// </summary>
        private static string GetWrapText(ShapeWrapType wrapType)
        {
            switch (wrapType)
            {
                case ShapeWrapType.Around: return "square";
                case ShapeWrapType.Through: return "through";
                case ShapeWrapType.Tight: return "tight";
                default: return "default";
            }
        }

        /// <summary>
        /// Picture, ShadeScale and Solid have fixed keywords. Background and any other value use
        /// the enum name in lower case, so Background gives background.
        /// </summary>
        private static string GetFillTypeText(FillType fillType)
        {
            switch (fillType)
            {
                case FillType.Picture: return "frame";
                case FillType.ShadeScale: return "gradient";
                case FillType.Solid: return "solid";
                case FillType.Background:
                default: return fillType.ToString().ToLower();
            }
        }

        /// <summary>
        /// Returns auto when all four ARGB channels equal clrAuto, alpha included, so a
        /// semi-transparent black is not auto. Otherwise formatting is delegated to
        /// ElbeLioDocument.GetColorText.
        /// </summary>
        private static string GetColorText(Color clr, Color clrAuto)
        {
            if (clr.A == clrAuto.A && clr.B == clrAuto.B && clr.G == clrAuto.G && clr.R == clrAuto.R) return "auto";
            return ElbeLioDocument.GetColorText(clr);
        }

        /// <summary>
        /// Formats a number in the invariant culture with no fixed decimals and drops a leading
        /// zero, so 0.25 gives ".25". Negative values keep theirs (-0.25 stays "-0.25"), and zero
        /// stays "0".
        /// </summary>
        private static string GetFloatText(float value)
        {
            string text = value.ToString(CultureInfo.InvariantCulture);
            if (text.StartsWith("0.")) return text.Substring(1);
            return text;
        }

        /// <summary>
        /// Derives a relationship type from a target path. For media paths or .xml names it keeps
        /// the last path segment up to its first digit or dot: media/image12.png gives image,
        /// header1.xml gives header, and word/theme/theme1.xml gives theme. Any other target is
        /// treated as a hyperlink.
        /// </summary>
        private static string GetRelationType(string relation)
        {
            if (relation.StartsWith("media") || relation.EndsWith(".xml"))
            {
                StringBuilder sb = new StringBuilder();

                foreach (char c in relation)
                {
                    // Each slash or backslash clears what has been collected, so only the last
                    // segment survives.
                    if (c == '/' || c == '\\') sb.Remove(0, sb.Length);
                    else if (Char.IsDigit(c) || c == '.') break;
                    else sb.Append(c);
                }
                return sb.ToString();
            }
            return "hyperlink";
        }

        /// <summary>
        /// Converts to UTC, formats with the sortable universal pattern yyyy-MM-dd HH:mm:ssZ, and
        /// replaces the space with T to give yyyy-MM-ddTHH:mm:ssZ. ToUniversalTime treats a value
        /// of Unspecified kind as local time.
        /// </summary>
        private static string GetUniversalTime(DateTime dt)
        {
            StringBuilder res = new StringBuilder(dt.ToUniversalTime().ToString("u"));
            res.Replace(' ', 'T');
            return res.ToString();
        }

        /// <summary>
        /// Normalizes the format with RtfPicture.GetBaseImageFormat, then returns the extension for
        /// JPEG, PNG, GIF or BMP; any other format falls back to png.
        /// </summary>
        private static string GetImageExt(ImageFormat format)
        {
            format = RtfPicture.GetBaseImageFormat(format);
            if (format == ImageFormat.Jpeg) return "jpeg";
            if (format == ImageFormat.Png) return "png";
            if (format == ImageFormat.Gif) return "gif";
            if (format == ImageFormat.Bmp) return "bmp";
            return "png";
        }
        #endregion
    }
}
