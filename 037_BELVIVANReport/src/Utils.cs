/*
 * Conversion helpers between report settings and document or layout values, sharing no state. They
 * convert twips, 1440 to the inch, to and from device units. They map report picture and field
 * alignments onto document, image and barcode alignment enums, and build an ImageAlign from a
 * scale mode plus an alignment. They also parse colors from text. The alignment mappers throw
 * InvalidOperationException on values they do not list, and PicturePropsToImageAlign passes that
 * on.
 */
using BELVIVAN.Document;
using BELVIVAN.Core;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;
using System.Windows;

namespace BELVIVAN.Report
{
    internal static partial class Utils
    {
        /// <summary>
        /// Loads an image embedded in the assembly that holds FlexReport; imageName is appended to
        /// the BELVIVAN.Report.Resources. prefix, so Logo.png is looked up as
        /// BELVIVAN.Report.Resources.Logo.png.
        /// </summary>
        public static C1ImageHelper GetImageEmbeddedResource(string imageName)
        {
            return Document.Utils.GetImageHelperEmbeddedResource(typeof(FlexReport).Assembly, "BELVIVAN.Report.Resources." + imageName);
        }

        /// <summary>
        /// One inch is 1440 twips, so 720 twips at 96 dpi gives 720 / 1440 * 96 = 48 device units.
        /// </summary>
        public static double FromTwips(double valueTw, double dpi)
        {
            return valueTw / 1440 * dpi;
        }

        /// <summary>
        /// Converts pixels to twips through the image's own resolution. A 300-pixel-wide image at
        /// 150 dpi is 2 inches wide, so Width becomes 2 * 1440 = 2880.
        /// </summary>
        public static Size GetImageSize(C1ImageHelper image)
        {
            return new Size(
                (double)(image.Width / image.HorizontalResolution * 1440), 
                (double)(image.Height / image.VerticalResolution * 1440));
        }

        /// <summary>
        /// Splits a nine-position picture alignment into separate horizontal and vertical document
        /// alignments, with the Middle row mapping to Center vertically. Any other value throws, so
        /// callers must pass one of the nine listed positions.
        /// </summary>
        public static void PictureAlignToDocAlign(PictureAlignEnum pa, out ImageAlignHorzEnum h, out ImageAlignVertEnum v)
        {
            switch (pa)
            {
                case PictureAlignEnum.LeftTop:
                    h = ImageAlignHorzEnum.Left;
                    v = ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.CenterTop:
                    h = ImageAlignHorzEnum.Center;
                    v = ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.RightTop:
                    h = ImageAlignHorzEnum.Right;
                    v = ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.LeftMiddle:
                    h = ImageAlignHorzEnum.Left;
                    v = ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    h = ImageAlignHorzEnum.Center;
                    v = ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.RightMiddle:
                    h = ImageAlignHorzEnum.Right;
                    v = ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.LeftBottom:
                    h = ImageAlignHorzEnum.Left;
                    v = ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.CenterBottom:
                    h = ImageAlignHorzEnum.Center;
                    v = ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.RightBottom:
                    h = ImageAlignHorzEnum.Right;
                    v = ImageAlignVertEnum.Bottom;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Maps a field alignment to text alignment. Each named case is fixed, with Just giving
        /// Justified and Middle giving Center vertically, and unlisted values throw.
        /// </summary>
        public static void FieldAlignEnumToDocAlign(FieldAlignEnum align, object value, out AlignHorzEnum horz, out AlignVertEnum vert)
        {
            switch(align)
            {
                // General depends on the value: numbers, as judged by Document.Utils.IsNumber, are
                // right-aligned and anything else left-aligned, both at the top. So 12.5 goes
                // right and the text Total goes left.
                case FieldAlignEnum.General:
                    if (Document.Utils.IsNumber(value))
                        horz = AlignHorzEnum.Right;
                    else
                        horz = AlignHorzEnum.Left;
                    vert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.CenterBottom:
                    horz = AlignHorzEnum.Center;
                    vert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.CenterMiddle:
                    horz = AlignHorzEnum.Center;
                    vert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.CenterTop:
                    horz = AlignHorzEnum.Center;
                    vert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.JustBottom:
                    horz = AlignHorzEnum.Justified;
                    vert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.JustMiddle:
                    horz = AlignHorzEnum.Justified;
                    vert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.JustTop:
                    horz = AlignHorzEnum.Justified;
                    vert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.LeftBottom:
                    horz = AlignHorzEnum.Left;
                    vert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.LeftMiddle:
                    horz = AlignHorzEnum.Left;
                    vert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.LeftTop:
                    horz = AlignHorzEnum.Left;
                    vert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.RightBottom:
                    horz = AlignHorzEnum.Right;
                    vert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.RightMiddle:
                    horz = AlignHorzEnum.Right;
                    vert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.RightTop:
                    horz = AlignHorzEnum.Right;
                    vert = AlignVertEnum.Top;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// One enum serves both axes. Left and Top map to Near, Center and Middle to Center, and
        /// Right and Bottom to Far, so RightTop gives h = Far and v = Near. Unlisted values throw.
        /// </summary>
        public static void PictureAlignToBarCodeAlign(PictureAlignEnum pa, out BarcodeAlign h, out BarcodeAlign v)
        {
            switch (pa)
            {
                case PictureAlignEnum.CenterBottom:
                    h = BarcodeAlign.Center;
                    v = BarcodeAlign.Far;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    h = BarcodeAlign.Center;
                    v = BarcodeAlign.Center;
                    break;
                case PictureAlignEnum.CenterTop:
                    h = BarcodeAlign.Center;
                    v = BarcodeAlign.Near;
                    break;
                case PictureAlignEnum.LeftBottom:
                    h = BarcodeAlign.Near;
                    v = BarcodeAlign.Far;
                    break;
                case PictureAlignEnum.LeftMiddle:
                    h = BarcodeAlign.Near;
                    v = BarcodeAlign.Center;
                    break;
                case PictureAlignEnum.LeftTop:
                    h = BarcodeAlign.Near;
                    v = BarcodeAlign.Near;
                    break;
                case PictureAlignEnum.RightBottom:
                    h = BarcodeAlign.Far;
                    v = BarcodeAlign.Far;
                    break;
                case PictureAlignEnum.RightMiddle:
                    h = BarcodeAlign.Far;
                    v = BarcodeAlign.Center;
                    break;
                case PictureAlignEnum.RightTop:
                    h = BarcodeAlign.Far;
                    v = BarcodeAlign.Near;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Scale flags are set per mode, then the alignment comes from PictureAlignToDocAlign. An
        /// unlisted alignment therefore throws only after the flags are set.
        /// </summary>
        public static ImageAlign PicturePropsToImageAlign(PictureScaleEnum ps, PictureAlignEnum pa)
        {
            ImageAlign res = new ImageAlign();
            switch (ps)
            {
                // Clip draws at natural size with no stretching or tiling; KeepAspectRatio is set,
                // but nothing is resized.
                case PictureScaleEnum.Clip:
                    res.StretchHorz = false;
                    res.StretchVert = false;
                    res.KeepAspectRatio = true;
                    res.TileHorz = false;
                    res.TileVert = false;
                    break;
                // Stretch fills both directions independently, so the image can be distorted to
                // the box's proportions.
                case PictureScaleEnum.Stretch:
                    res.StretchHorz = true;
                    res.StretchVert = true;
                    res.KeepAspectRatio = false;
                    res.TileHorz = false;
                    res.TileVert = false;
                    break;
                // Scale also fills both directions but keeps the aspect ratio, so the image grows
                // or shrinks until it fits the box.
                case PictureScaleEnum.Scale:
                    res.StretchHorz = true;
                    res.StretchVert = true;
                    res.KeepAspectRatio = true;
                    res.TileHorz = false;
                    res.TileVert = false;
                    break;
                // Tile repeats the image both ways at natural size. A scale value not listed here
                // leaves the flags as a new ImageAlign has them.
                case PictureScaleEnum.Tile:
                    res.StretchHorz = false;
                    res.StretchVert = false;
                    res.KeepAspectRatio = true;
                    res.TileHorz = true;
                    res.TileVert = true;
                    break;
            }
            ImageAlignHorzEnum horz;
            ImageAlignVertEnum vert;
            PictureAlignToDocAlign(pa, out horz, out vert);
            res.AlignHorz = horz;
            res.AlignVert = vert;
            return res;
        }

        /// <summary>
        /// Tries the text forms in a fixed order and stops at the first that fits: empty, color
        /// name, list of numbers, quoted name, then hex code. On false, v is default(Color), except
        /// after a failed quoted-name lookup, where v is whatever TryGetColorByName left.
        /// </summary>
        public static bool TryColorFromString(string s, CultureInfo culture, out Color v)
        {
            Color color;
            v = default(Color);
            // Null or empty text is accepted as transparent rather than rejected.
            if (string.IsNullOrEmpty(s))
            {
                v = ColorEx.Transparent;
                return true;
            }

            // named colors?
            if (ColorEx.TryGetColorByName(s, out color))
            {
                v = color;
                return true;
            }

            // The separator comes from the culture. So 255,0,0 splits under a culture whose list
            // separator is a comma, while a culture using a semicolon needs 255;0;0.
            string listSeparator = culture.TextInfo.ListSeparator;
            string[] parts;
            byte r, g, b, a;

            // RGB colors: R,G,B or R,G,B,A
            if (s.IndexOf(listSeparator) > 0)
            {
                // Reached only when the separator is not the first character. All parts are kept,
                // empty ones included, and only 2 to 4 parts go on. Each must parse as an int or
                // the method returns false.
                parts = s.Split(new string[] { listSeparator }, int.MaxValue, StringSplitOptions.None);
                if (parts.Length < 2 || parts.Length > 4)
                    return false;

                int[] values = new int[parts.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    if (!int.TryParse(parts[i], out values[i]))
                        return false;
                }
                // Three parts give an opaque RGB color, for example 255,128,0 is orange; four
                // parts go to ColorEx.FromArgb in the order written.
                switch (values.Length)
                {
                    case 3:
                        v = ColorEx.FromRgb((byte)values[0], (byte)values[1], (byte)values[2]);
                        return true;
                    case 4:
                        v = ColorEx.FromArgb((byte)values[0], (byte)values[1], (byte)values[2], (byte)values[3]);
                        return true;
                    default:
                        v = ColorEx.FromRgb(values[0]);
                        return true;
                }
            }

            // HTML colors: 'colorname' or #RRGGBB
            if (s.Length > 2)
            {
                // For a quoted name, the first and last characters are dropped before the lookup,
                // so 'Red' looks up Red.
                if (s[0] == '\'' || s[0] == '\"')
                    return ColorEx.TryGetColorByName(s.Substring(1, s.Length - 2), out v);
            }

            // colors are presented in HTML as FF00FF or #FF00FF
            int offset; // offset to first color byte
            // A # prefix with 6 or 8 hex digits starts reading at offset 1. A 0x or &h prefix,
            // either case, with 6 or 8 digits starts at offset 2. Any other length fails, and the
            // digit count then decides whether alpha is present.
            if ((s.Length == 7 || s.Length == 9) && s[0] == '#')
            {
                offset = 1;
            }
            else if ((s.Length == 8 || s.Length == 10) && s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                || (s.Length == 8 || s.Length == 10) && s.StartsWith("&h", StringComparison.OrdinalIgnoreCase))
            {
                offset = 2;
            }
            else
            {
                return false;
            }
            // A
            if (s.Length - offset == 6)
            {
                // Six digits mean RRGGBB; eight mean AARRGGBB, with alpha read first. For
                // #80FF0000, offset 1 leaves 8 digits, so a = 0x80 = 128, then r = 255, g = 0 and
                // b = 0.
                a = 255; // totaly opaque
            }
            else
            {
                // Each pair is parsed as hex and offset moves on by two. A pair that is not hex,
                // such as ZZ, returns false.
                if (!byte.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, culture, out a))
                    return false;
                offset += 2;
            }
            // R
            if (!byte.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, culture, out r))
                return false;
            offset += 2;
            // G
            if (!byte.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, culture, out g))
                return false;
            offset += 2;
            // B
            if (!byte.TryParse(s.Substring(offset, 2), System.Globalization.NumberStyles.HexNumber, culture, out b))
                return false;
            // For 0xFF00FF, the alpha is the default 255, and r = 255, g = 0, b = 255.
            v = ColorEx.FromArgb(a, r, g, b);
            return true;
        }
    }
}
