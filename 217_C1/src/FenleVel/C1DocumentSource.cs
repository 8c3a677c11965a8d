/*
 * Embeds hyperlink and anchor markers into a device context as GDI comment records while drawing,
 * and reads them back by enumerating a metafile's records. The writers in HyperlinksHelper
 * serialise a marker value, a rectangle in device pixels and a UTF-16 tag, then pass the bytes to
 * GdiComment on the native context. MetafileHyperlinksHelper walks the records with one callback
 * that keeps state in fields across calls. A link or anchor tag without a rectangle stays pending
 * until a later drawing record supplies its bounds. Results go into collections handed in per
 * call, scaled from the metafile's resolution to the requested dpi.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using C1.Util.Win;

namespace C1.FenleVel
{
    #region ** MetafileHyperlinksHelper

    internal static partial class HyperlinksHelper
    {
        /// <summary>
        /// Indexes passed to GetDeviceCaps to read the device's logical pixels per inch,
        /// horizontally and vertically.
        /// </summary>
        const int LOGPIXELSX = 88;
        const int LOGPIXELSY = 90;

        /// <summary>
        /// Classification produced by ParseCommentRecord. The reading callback switches on it, and
        /// Unknown and C1MetafileInfo match no case there, so such records cause no action.
        /// </summary>
        public enum CommentRecordTypeEnum
        {
            /// <summary>
            /// Comment is not comment of C1Report.
            /// </summary>
            Unknown,
            /// <summary>
            /// Comment spcifies start of C1Report link.
            /// </summary>
            C1ReportLink,
            /// <summary>
            /// Comemnt specifies anchor of C1Report.
            /// </summary>
            C1ReportAnchor,
            /// <summary>
            /// Comment specifies starting of C1Report outline.
            /// </summary>
            C1ReportOutline,
            /// <summary>
            /// Comment specifies start of document link (C1.Document.C1Hyperlink class).
            /// </summary>
            C1DocumentLinkBegin,
            /// <summary>
            /// Comment specifies end of document link (C1.Document.C1Hyperlink class).
            /// </summary>
            C1DocumentLinkEnd,
            /// <summary>
            /// Comment specifies information of the metafile.
            /// </summary>
            C1MetafileInfo
        }

        #region ** writing

        /// <summary>
        /// Layout is a uint marker, then the rectangle's Left, Top, Right and Bottom as four ints,
        /// then the tag length in UTF-16 characters, then the raw tag bytes. The byte payload is
        /// twice the length, so a 5-character tag gives 4 + 16 + 4 + 10 = 34 bytes. An empty
        /// rectangle is written as four zeros, which the reading callback treats as no area.
        /// </summary>
        static byte[] EncodeStartOfHyperlink(C1Hyperlink hyperlink, C1LinkTarget linkTarget, Rectangle hyperlinkMetafileRect, float dpiX, float dpiY)
        {
            // The reading side rebuilds the link from this tag with C1Hyperlink.FromMetafileTag in
            // CreateHyperlinkFromBeginTag.
            string tag = hyperlink.ToMetafileTag(linkTarget);
            byte[] unicodeTagData = Encoding.Unicode.GetBytes(tag);

            MemoryStream mem = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(mem);

            // The marker separates this start record from the anchor record (0x88880001) and the
            // end record (0x88880003) written in this class.
            writer.Write(0x88880002u);
            writer.Write(hyperlinkMetafileRect.Left);
            writer.Write(hyperlinkMetafileRect.Top);
            writer.Write(hyperlinkMetafileRect.Right);
            writer.Write(hyperlinkMetafileRect.Bottom);
            writer.Write((uint)tag.Length);
            writer.Write(unicodeTagData);
            // Flush pushes the writer's buffered bytes into the stream before ToArray copies them
            // out.
            writer.Flush();

            return mem.ToArray();
        }

        /// <summary>
        /// Only the 4-byte marker is written; the record closes the link opened by the most recent
        /// start record.
        /// </summary>
        static byte[] EncodeEndOfHyperlink()
        {
            MemoryStream mem = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(mem);

            writer.Write(0x88880003u);
            writer.Flush();

            return mem.ToArray();
        }

        /// <summary>
        /// Each component is converted on its own, so Width and Height are scaled directly rather
        /// than derived from converted edges. Truncation of each value can therefore leave the far
        /// edge a pixel off from converting Right directly.
        /// </summary>
        static Rectangle ConvertFromCoord(RectangleF graphicsRect, float dpiX, float dpiY, GraphicsUnit unit)
        {
            return new Rectangle(
                ConvertFromCoord(graphicsRect.X, dpiX, unit),
                ConvertFromCoord(graphicsRect.Y, dpiY, unit),
                ConvertFromCoord(graphicsRect.Width, dpiX, unit),
                ConvertFromCoord(graphicsRect.Height, dpiY, unit));
        }

        /// <summary>
        /// Converts to pixels with Display taken as 1/75 inch, Document as 1/300, Point as 1/72 and
        /// Millimeter as 1/25.4 inch; Pixel passes through. The cast truncates toward zero, so 10
        /// mm at 96 dpi is 37.79 and becomes 37. World and any other unit throw.
        /// </summary>
        static int ConvertFromCoord(float coord, float dpi, GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Display:
                    return (int)(coord * dpi / 75f);
                case GraphicsUnit.Document:
                    return (int)(coord * dpi / 300f);
                case GraphicsUnit.Inch:
                    return (int)(coord * dpi);
                case GraphicsUnit.Millimeter:
                    return (int)(coord * dpi / 25.4f);
                case GraphicsUnit.Pixel:
                    return (int)(coord);
                case GraphicsUnit.Point:
                    return (int)(coord * dpi / 72f);
            }

            throw new Exception("Cannot draw hyperlink on this Graphics.");
        }

        /// <summary>
        /// Inverse of ConvertFromCoord, returning a float so no precision is lost: 96 px at 96 dpi
        /// in Point gives 72. The division is float division because dpi is a float.
        /// </summary>
        static float ConvertToCoord(int coordPx, float dpi, GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Display:
                    return (coordPx / dpi) * 75f;
                case GraphicsUnit.Document:
                    return (coordPx / dpi) * 300f;
                case GraphicsUnit.Inch:
                    return (coordPx / dpi);
                case GraphicsUnit.Millimeter:
                    return (coordPx / dpi) * 25.4f;
                case GraphicsUnit.Pixel:
                    return (coordPx);
                case GraphicsUnit.Point:
                    return (coordPx / dpi) * 72f;
            }

            throw new Exception("Cannot draw hyperlink on this Graphics.");
        }

        #endregion ** writing

        #region ** reading

        /// <summary>
        /// Anchor tags are "%PDFName|" followed by the name, the form EncodeAnchor writes, and the
        /// 9-character prefix is cut off: "%PDFName|top" yields anchor "top". Any other tag gives
        /// null, which the callback skips.
        /// </summary>
        internal static C1Anchor CreateAnchorFromTag(string tag)
        {
            if (tag.StartsWith("%PDFName|"))
            {
                return new C1Anchor(tag.Substring(9));
            }

            return null;
        }

        /// <summary>
        /// Link tags start with "%PDFLink|", and the text after that separator is the target. A
        /// target starting with '#' is passed to C1Hyperlink as a string. Any other target is
        /// wrapped in C1LinkTargetFile, so "%PDFLink|#sec" and "%PDFLink|a.pdf" take different
        /// constructors.
        /// </summary>
        internal static C1Hyperlink CreateHyperlinkFromLinkTag(string tag)
        {
            if (!tag.StartsWith("%PDFLink|"))
            {
                return null;
            }

            string[] tags = tag.Split('|');
            if (tags.Length < 1)
            {
                return null;
            }

            if (tags[1].StartsWith("#"))
            {
                return new C1Hyperlink(tags[1]);
            }

            return new C1Hyperlink(new C1LinkTargetFile(tags[1]));
        }

        /// <summary>
        /// Any exception from parsing becomes null. A malformed begin tag is then skipped by the
        /// callback instead of stopping the enumeration.
        /// </summary>
        internal static C1Hyperlink CreateHyperlinkFromBeginTag(string tag)
        {
            try
            {
                return C1Hyperlink.FromMetafileTag(tag);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion ** reading

        #region ** public methods: write

        /// <summary>
        /// With no rectangle the start record carries Rectangle.Empty. The reader then takes the
        /// link's area from the drawing records that follow.
        /// </summary>
        public static void BeginWriteHyperlinkToMetafile(Graphics graphics, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
        {
            BeginWriteHyperlinkToMetafile(graphics, hyperlink, linkTarget, Rectangle.Empty);
        }

        /// <summary>
        /// The rectangle is in the Graphics page unit and is converted to device pixels with the
        /// Graphics dpi before encoding.
        /// </summary>
        public static void BeginWriteHyperlinkToMetafile(Graphics graphics, C1Hyperlink hyperlink, C1LinkTarget linkTarget, RectangleF hyperlinkGraphicsRect)
        {
            Rectangle hyperlinkMetafileRect = ConvertFromCoord(hyperlinkGraphicsRect, graphics.DpiX, graphics.DpiY, graphics.PageUnit);
            BeginWriteHyperlinkToMetafile(graphics, hyperlink, linkTarget, hyperlinkMetafileRect);
        }

        /// <summary>
        /// This rectangle is already in device pixels. GetHdc must be paired with ReleaseHdc, and
        /// the Graphics cannot draw between the two calls.
        /// </summary>
        public static void BeginWriteHyperlinkToMetafile(Graphics graphics, C1Hyperlink hyperlink, C1LinkTarget linkTarget, Rectangle hyperlinkMetafileRect)
        {
            IntPtr hdc = graphics.GetHdc();
            BeginWriteHyperlinkToMetafile(hdc, hyperlink, linkTarget, hyperlinkMetafileRect);
            graphics.ReleaseHdc(hdc);
        }

        public static void BeginWriteHyperlinkToMetafile(IntPtr hdc, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
        {
            BeginWriteHyperlinkToMetafile(hdc, hyperlink, linkTarget, Rectangle.Empty);
        }

        /// <summary>
        /// The byte array is pinned with fixed so GdiComment receives a pointer the garbage
        /// collector cannot move during the call.
        /// </summary>
        public static unsafe void BeginWriteHyperlinkToMetafile(IntPtr hdc, C1Hyperlink hyperlink, C1LinkTarget linkTarget, Rectangle hyperlinkMetafileRect)
        {
            int dpiX = Win32.GetDeviceCaps(hdc, LOGPIXELSX);
            int dpiY = Win32.GetDeviceCaps(hdc, LOGPIXELSY);

            byte[] data = EncodeStartOfHyperlink(hyperlink, linkTarget, hyperlinkMetafileRect, dpiX, dpiY);

            fixed (byte* pdata = data)
            {
                Win32.GdiComment(hdc, (uint)data.Length, (IntPtr)pdata);
            }
        }

        /// <summary>
        /// Call after drawing the link's content, so the content records lie between the start and
        /// end records.
        /// </summary>
        public static void EndWriteHyperlinkToMetafile(Graphics graphics)
        {
            IntPtr hdc = graphics.GetHdc();
            EndWriteHyperlinkToMetafile(hdc);
            graphics.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Writes the closing record that pairs with a start record from
        /// BeginWriteHyperlinkToMetafile, using the same pinning as the start writer.
        /// </summary>
        public static unsafe void EndWriteHyperlinkToMetafile(IntPtr hdc)
        {
            byte[] endTag = EncodeEndOfHyperlink();
            fixed (byte* pendTag = endTag)
            {
                Win32.GdiComment(hdc, (uint)endTag.Length, (IntPtr)pendTag);
            }
        }

        #endregion ** public methods: write
		
        #region ** public methods: write anchor

        /// <summary>
        /// Same layout as a hyperlink start record, but with marker 0x88880001 and the tag
        /// "%PDFName|" plus the name, which CreateAnchorFromTag strips off again.
        /// </summary>
        static byte[] EncodeAnchor(string anchorName, Rectangle anchorMetafileRect)
        {
            string tag = "%PDFName|" + anchorName;
            byte[] unicodeTagData = Encoding.Unicode.GetBytes(tag);

            var mem = new MemoryStream();
            var writer = new BinaryWriter(mem);

            writer.Write(0x88880001u);
            writer.Write(anchorMetafileRect.Left);
            writer.Write(anchorMetafileRect.Top);
            writer.Write(anchorMetafileRect.Right);
            writer.Write(anchorMetafileRect.Bottom);
            writer.Write((uint)tag.Length);
            writer.Write(unicodeTagData);
            writer.Flush();

            return mem.ToArray();
        }

        /// <summary>
        /// The page-unit rectangle is converted to device pixels. The reader keeps only its scaled
        /// top-left as the anchor location.
        /// </summary>
        public static void WriteAnchorToMetafile(Graphics graphics, string anchorName, RectangleF anchorGraphicsRect)
        {
            Rectangle anchorMetafileRect = ConvertFromCoord(anchorGraphicsRect, graphics.DpiX, graphics.DpiY, graphics.PageUnit);
            WriteAnchorToMetafile(graphics, anchorName, anchorMetafileRect);
        }

        /// <summary>
        /// With no rectangle, the reader places the anchor at the top-left of the next text-output
        /// record.
        /// </summary>
        public static void WriteAnchorToMetafile(Graphics graphics, string anchorName)
        {
            WriteAnchorToMetafile(graphics, anchorName, Rectangle.Empty);
        }

        public static void WriteAnchorToMetafile(Graphics graphics, string anchorName, Rectangle anchorMetafileRect)
        {
            IntPtr hdc = graphics.GetHdc();
            WriteAnchorToMetafile(hdc, anchorName, anchorMetafileRect);
            graphics.ReleaseHdc(hdc);
        }

        public static void WriteAnchorToMetafile(IntPtr hdc, string anchorName)
        {
            WriteAnchorToMetafile(hdc, anchorName, Rectangle.Empty);
        }

        public static unsafe void WriteAnchorToMetafile(IntPtr hdc, string anchorName, Rectangle anchorMetafileRect)
        {
            byte[] data = EncodeAnchor(anchorName, anchorMetafileRect);

            fixed (byte* pdata = data)
            {
                Win32.GdiComment(hdc, (uint)data.Length, (IntPtr)pdata);
            }
        }

        #endregion ** public methods: write anchor

        #region ** public methods: draw

        /// <summary>
        /// Draws on the raw HDC through GDI, so the ExtTextOut output lands between the link's
        /// start and end comments. The start carries no rectangle, so the reader takes the link
        /// area from the bounds of the drawn text. The position is converted to pixels, a GDI font
        /// built from the Font is selected and the color is set. The measured extent is then
        /// converted back to the page unit: a 14-pixel height at 96 dpi in Point units returns
        /// 10.5.
        /// </summary>
        public static unsafe SizeF DrawHyperlinkText(Graphics graphics, string text, Font font, Color textColor,
            float x, float y, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
        {
            int ix = ConvertFromCoord(x, graphics.DpiX, graphics.PageUnit);
            int iy = ConvertFromCoord(y, graphics.DpiY, graphics.PageUnit);

            Win32.LOGFONT lf = new Win32.LOGFONT();
            GraphicsUtils.ToLogFont(font, lf);
            IntPtr hdc = graphics.GetHdc();
            IntPtr fontHandle = Win32.CreateFontIndirect(lf);
            IntPtr prevFontHandle = Win32.SelectObject(hdc, fontHandle);
            int prevColor = Win32.GetTextColor(hdc);
            Win32.SetTextColor(hdc, ColorTranslator.ToWin32(textColor));

            // The start comment must precede ExtTextOut so that the text record falls inside the
            // link.
            BeginWriteHyperlinkToMetafile(hdc, hyperlink, linkTarget);

            Win32.ExtTextOut(hdc, ix, iy, 0, null, text, text.Length, null);

            EndWriteHyperlinkToMetafile(hdc);

            Size size = new Size();
            // Measured with the same selected font as the drawing, so the returned size matches
            // the drawn text.
            Win32.GetTextExtentPoint32(hdc, text, text.Length, ref size);

            // The previous color and font are restored before DeleteObject, because a font still
            // selected into a DC must not be deleted.
            Win32.SetTextColor(hdc, prevColor);
            Win32.SelectObject(hdc, prevFontHandle);
            Win32.DeleteObject(fontHandle);
            graphics.ReleaseHdc(hdc);

            return new SizeF(ConvertToCoord(size.Width, graphics.DpiX, graphics.PageUnit),
                ConvertToCoord(size.Height, graphics.DpiY, graphics.PageUnit));
        }

        /// <summary>
        /// Optionally advances y by the drawn height so consecutive calls stack lines: y 100 with
        /// height 10.5 leaves y at 110.5.
        /// </summary>
        public static SizeF DrawHyperlinkText(Graphics graphics, string text, Font font, Color textColor,
            float x, ref float y, C1Hyperlink hyperlink, C1LinkTarget linkTarget, bool incY)
        {
            SizeF size = DrawHyperlinkText(graphics, text, font, textColor, x, y, hyperlink, linkTarget);
            if (incY)
            {
                y += size.Height;
            }
            return size;
        }

        /// <summary>
        /// Measures with the same GDI font and unit conversion as DrawHyperlinkText but draws
        /// nothing and writes no comments, so sizes computed here match those returned when
        /// drawing.
        /// </summary>
        public static SizeF CalcHyperlinkText(Graphics graphics, string text, Font font)
        {
            Win32.LOGFONT lf = new Win32.LOGFONT();
            GraphicsUtils.ToLogFont(font, lf);
            IntPtr hdc = graphics.GetHdc();
            IntPtr fontHandle = Win32.CreateFontIndirect(lf);
            IntPtr prevFontHandle = Win32.SelectObject(hdc, fontHandle);
            var size = new Size();
            Win32.GetTextExtentPoint32(hdc, text, text.Length, ref size);
            Win32.SelectObject(hdc, prevFontHandle);
            Win32.DeleteObject(fontHandle);
            graphics.ReleaseHdc(hdc);

            return new SizeF(ConvertToCoord(size.Width, graphics.DpiX, graphics.PageUnit),
                ConvertToCoord(size.Height, graphics.DpiY, graphics.PageUnit));
        }

        #endregion ** public methods: draw

        #region ** C1MetafileInfo

        /// <summary>
        /// Builds a C1MetafileInfo from the page size in millimetres and the dpi and lets it write
        /// itself to the Graphics.
        /// </summary>
        public static void WriteMetafileInfo(Graphics g, float widthMm, float heightMm, float dpiX, float dpiY)
        {
            var info = new C1MetafileInfo(widthMm, heightMm, dpiX, dpiY);
            info.WriteToMetafile(g);
        }

        public static void WriteMetafileInfo(IntPtr hdc, float widthMm, float heightMm, float dpiX, float dpiY)
        {
            var info = new C1MetafileInfo(widthMm, heightMm, dpiX, dpiY);
            info.WriteToMetafile(hdc);
        }

        #endregion ** C1MetafileInfo
    }

    /// <summary>
    /// The instance keeps per-call state in fields that the callback reads and changes, so one
    /// instance cannot serve two enumerations at the same time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MetafileHyperlinksHelper
    {
        /// <summary>
        /// None means nothing is pending. The two VS states wait for one drawing record to place an
        /// untagged report link or anchor. C1HyperlinkStarted collects areas until the end comment.
        /// </summary>
        internal enum EnumMetafileStateEnum
        {
            None,
            VSLinkStarted,
            VSAnchorStarted,
            C1HyperlinkStarted
        }


        Metafile _metafile;
        EnumMetafileStateEnum _state;
        C1HyperlinkInfo _hyperlinkInfo;
        C1AnchorInfo _anchorInfo;
        /// <summary>
        /// True when the current tag carried its own rectangle, which stops later drawing records
        /// from adding areas.
        /// </summary>
        bool _areaSpecified;
        int _pageIndex;
        C1HyperlinkInfoCollection _hyperlinks;
        C1AnchorInfoCollection _anchors;
        List<EmfOutlineHeader> _outlines;
        /// <summary>
        /// Factors from metafile pixels to the caller's dpi, set by CalcKoeffs before each walk.
        /// </summary>
        float _koefX;
        float _koefY;

        /// <summary>
        /// Reads _metafile, so _metafile must be set first. When GraphicsUtils judges the metafile
        /// resolution not to be the real screen resolution, coordinates scale by target dpi over
        /// metafile resolution: a 600 dpi metafile read for 96 dpi gives 0.16, so x 600 becomes 96.
        /// Otherwise both factors are 1.
        /// </summary>
        void CalcKoeffs(float dpiX, float dpiY)
        {
            if (!GraphicsUtils.IsScreenRealResolution(_metafile.HorizontalResolution, _metafile.VerticalResolution))
            {
                _koefX = dpiX / _metafile.HorizontalResolution;
                _koefY = dpiY / _metafile.VerticalResolution;
            }
            else
            {
                _koefX = _koefY = 1;
            }
        }

        /// <summary>
        /// Scales position and size separately by the same factors, rounding each through
        /// Utils.Round.
        /// </summary>
        Rectangle ScaleRect(Rectangle rect)
        {
            return new Rectangle(
                Utils.Round(((float)rect.X) * _koefX),
                Utils.Round(((float)rect.Y) * _koefY),
                Utils.Round(((float)rect.Width) * _koefX),
                Utils.Round(((float)rect.Height) * _koefY));
        }

        Point ScalePoint(Point point)
        {
            return new Point(
                Utils.Round(((float)point.X) * _koefX),
                Utils.Round(((float)point.Y) * _koefY));
        }

        /// <summary>
        /// EnumerateMetafile calls this for each record in order. Comment records open, place or
        /// close links and anchors and add outline entries. Text-output and other drawing records
        /// give a pending link or anchor its area. It always returns true, so the walk continues
        /// through every record.
        /// </summary>
        unsafe bool EnumMetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
        {
            // track links and anchors
            if (recordType == EmfPlusRecordType.EmfGdiComment || recordType == EmfPlusRecordType.Comment)
            {
                HyperlinksHelper.CommentRecordTypeEnum recordTypeEnum;
                string recordString;
                Rectangle recordRectangle;
                // Comment records that ParseCommentRecord does not accept are ignored.
                if (HyperlinksHelper.ParseCommentRecord(data, dataSize, recordType, out recordTypeEnum, out recordString, out recordRectangle))
                {
                    switch (recordTypeEnum)
                    {
                        case HyperlinksHelper.CommentRecordTypeEnum.C1ReportAnchor:
                            {
                                // A null collection means the current call did not ask for
                                // anchors, as in GetOutlines, so the record is skipped.
                                if (_anchors == null)
                                    break;

                                _areaSpecified = recordRectangle != Rectangle.Empty;
                                var anchor = HyperlinksHelper.CreateAnchorFromTag(recordString);
                                if (anchor == null)
                                    break;

                                // With a rectangle, the anchor is complete at once at its scaled
                                // top-left. Without one, it waits in _anchorInfo at (0,0) for the
                                // next text record.
                                if (_areaSpecified)
                                {
                                    _anchorInfo = new C1AnchorInfo(anchor, _pageIndex, (PointD)ScalePoint(recordRectangle.Location));
                                    _anchors.Add(_anchorInfo);
                                    _anchorInfo = null;
                                }
                                else
                                {
                                    _anchorInfo = new C1AnchorInfo(anchor, _pageIndex, (PointD)Point.Empty);
                                    _state = EnumMetafileStateEnum.VSAnchorStarted;
                                }
                                break;
                            }
                        case HyperlinksHelper.CommentRecordTypeEnum.C1ReportLink:
                            {
                                if (_hyperlinks == null)
                                    break;

                                _areaSpecified = recordRectangle != Rectangle.Empty;
                                var hyperlink = HyperlinksHelper.CreateHyperlinkFromLinkTag(recordString);
                                if (hyperlink == null)
                                    break;

                                // A link with its own rectangle is added at once with that single
                                // area. Without one, it waits for the next text or bounded drawing
                                // record.
                                if (_areaSpecified)
                                {
                                    _hyperlinkInfo = new C1HyperlinkInfo(hyperlink, hyperlink.LinkTarget);
                                    _hyperlinkInfo.Areas.Add(new C1HyperlinkInfo.Area(_pageIndex, ScaleRect(recordRectangle)));
                                    _hyperlinks.Add(_hyperlinkInfo);
                                    _hyperlinkInfo = null;
                                }
                                else
                                {
                                    _hyperlinkInfo = new C1HyperlinkInfo(hyperlink, hyperlink.LinkTarget);
                                    _state = EnumMetafileStateEnum.VSLinkStarted;
                                }
                                break;
                            }
                        case HyperlinksHelper.CommentRecordTypeEnum.C1DocumentLinkBegin:
                            {
                                if (_hyperlinks == null)
                                    break;

                                _areaSpecified = recordRectangle != Rectangle.Empty;
                                var hyperlink = HyperlinksHelper.CreateHyperlinkFromBeginTag(recordString);
                                if (hyperlink == null)
                                    break;

                                // Unlike report links, a document link stays open after its start
                                // even when it has a rectangle, and is added only on the end
                                // record. With a rectangle, _areaSpecified keeps drawing records
                                // from adding more areas. Without one, each bounded drawing record
                                // until the end adds an area.
                                _hyperlinkInfo = new C1HyperlinkInfo(hyperlink, hyperlink.LinkTarget);
                                if (_areaSpecified)
                                {
                                    _hyperlinkInfo.Areas.Add(new C1HyperlinkInfo.Area(_pageIndex, ScaleRect(recordRectangle)));
                                }
                                _state = EnumMetafileStateEnum.C1HyperlinkStarted;
                                break;
                            }
                        case HyperlinksHelper.CommentRecordTypeEnum.C1DocumentLinkEnd:
                            {
                                if (_hyperlinks == null)
                                    break;

                                // A link that gathered no areas, such as a start with no rectangle
                                // followed by no bounded drawing, is dropped here.
                                if (_hyperlinkInfo != null && _hyperlinkInfo.Areas.Count > 0)
                                {
                                    _hyperlinks.Add(_hyperlinkInfo);
                                }

                                _state = EnumMetafileStateEnum.None;
                                _areaSpecified = false;
                                _hyperlinkInfo = null;
                                break;
                            }
                        case HyperlinksHelper.CommentRecordTypeEnum.C1ReportOutline:
                            {
                                if (_outlines == null)
                                    break;

                                // The first 8 characters are dropped and the rest is split at the
                                // first '|' only, so "2|Intro|A" gives "2" and "Intro|A".
                                // int.Parse throws FormatException if the first part is not an
                                // integer. The rectangle is stored unscaled, unlike link and
                                // anchor positions.
                                string[] parts = recordString.Substring(8).Split(new char[] {'|'}, 2);
                                if (parts.Length < 2)
                                    break;

                                _outlines.Add(new EmfOutlineHeader(_pageIndex, int.Parse(parts[0]), parts[1], recordRectangle));
                                break;
                            }
                    }
                }
            }
            else if (recordType == EmfPlusRecordType.EmfExtTextOutW)
            {
                // text out
                if (_state != EnumMetafileStateEnum.None)
                {
                    // Only a tag without a rectangle takes the text record's rclBounds as its area
                    // or location.
                    if (!_areaSpecified)
                    {
                        Win32.EMREXTTEXTOUTW* pText = (Win32.EMREXTTEXTOUTW*)data.ToPointer();
                        if (_hyperlinkInfo != null)
                        {
                            _hyperlinkInfo.Areas.Add(new C1HyperlinkInfo.Area(
                                _pageIndex,
                                ScaleRect(pText->rclBounds.ToRectangle())));
                        }
                        else if (_anchorInfo != null)
                        {
                            // C1AnchorInfo is rebuilt rather than changed. Page number, page
                            // index, units and dpi are kept, and the location becomes the scaled
                            // top-left of the text bounds with an empty size.
                            var newAnchorInfo = new C1AnchorInfo(
                                _anchorInfo.Anchor,
                                new DocumentLocation(
                                    _anchorInfo.DocumentLocation.PageNo,
                                    _anchorInfo.DocumentLocation.PageIndex,
                                    new RectangleD((PointD)ScalePoint(new Point(pText->rclBounds.left, pText->rclBounds.top)), SizeD.Empty),
                                    _anchorInfo.DocumentLocation.Units,
                                    _anchorInfo.DocumentLocation.Dpi));
                            _anchorInfo = newAnchorInfo;
                        }
                    }

                    // Report links and anchors close after the first text record; document links
                    // stay open until their end comment.
                    if (_state == EnumMetafileStateEnum.VSLinkStarted)
                    {
                        // _hyperlinkInfo is non-null here because VSLinkStarted is only set
                        // together with it.
                        if (_hyperlinkInfo.Areas.Count > 0)
                        {
                            _hyperlinks.Add(_hyperlinkInfo);
                        }

                        _state = EnumMetafileStateEnum.None;
                        _areaSpecified = false;
                        _hyperlinkInfo = null;
                    }
                    else if (_state == EnumMetafileStateEnum.VSAnchorStarted)
                    {
                        _anchors.Add(_anchorInfo);
                        _state = EnumMetafileStateEnum.None;
                        _areaSpecified = false;
                        _anchorInfo = null;
                    }
                }
            }
            else
            {
                // other
                if (_state != EnumMetafileStateEnum.None)
                {
                    // Other records count only if GetEmfRecordRect finds bounds in them. A pending
                    // anchor is not placed by these records, only by text output.
                    if (!_areaSpecified)
                    {
                        Rectangle rect = Rectangle.Empty;
                        if (_hyperlinkInfo != null && HyperlinksHelper.GetEmfRecordRect(recordType, data, ref rect))
                        {
                            _hyperlinkInfo.Areas.Add(new C1HyperlinkInfo.Area(_pageIndex, ScaleRect(rect)));
                            // A report link closes on the first bounded record, while a document
                            // link keeps collecting areas.
                            if (_state == EnumMetafileStateEnum.VSLinkStarted)
                            {
                                _hyperlinks.Add(_hyperlinkInfo);

                                _state = EnumMetafileStateEnum.None;
                                _hyperlinkInfo = null;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The 1x1 bitmap only supplies a Graphics to run the enumeration on; nothing is drawn to
        /// it. The fields are cleared afterwards so later calls do not add to stale collections.
        /// _state is reset here as well.
        /// </summary>
        public void GetHyperlinksAndAnchors(Metafile metafile, int pageIndex, C1HyperlinkInfoCollection hyperlinks, C1AnchorInfoCollection anchors, float dpiX, float dpiY)
        {
            // The fields are set before EnumerateMetafile because the callback reads them.
            // CalcKoeffs must come after the _metafile assignment, since it reads the metafile's
            // resolution.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                _hyperlinks = hyperlinks;
                _anchors = anchors;
                _pageIndex = pageIndex;
                _metafile = metafile;
                CalcKoeffs(dpiX, dpiY);

                g.EnumerateMetafile(_metafile, PointF.Empty, EnumMetafileCallback);

                _hyperlinks = null;
                _anchors = null;
                _metafile = null;
                // A link or anchor still pending when the records run out is discarded here rather
                // than added.
                _hyperlinkInfo = null;
                _anchorInfo = null;
                _areaSpecified = false;
                _state = EnumMetafileStateEnum.None;
            }
        }

        /// <summary>
        /// Runs the same callback with only _outlines set. _hyperlinks and _anchors are null at
        /// start and after GetHyperlinksAndAnchors, so link and anchor comments are skipped. Only
        /// outline entries are gathered, into a fresh list that is returned even when empty.
        /// </summary>
        public List<EmfOutlineHeader> GetOutlines(Metafile metafile, int pageIndex, float dpiX, float dpiY)
        {
            List<EmfOutlineHeader> list = new List<EmfOutlineHeader>();
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                _outlines = list;
                _metafile = metafile;
                _pageIndex = pageIndex;
                CalcKoeffs(dpiX, dpiY);
                g.EnumerateMetafile(_metafile, PointF.Empty, EnumMetafileCallback);
                _outlines = null;
                _metafile = null;
            }

            return list;
        }
    }

    #endregion ** MetafileHyperlinksHelper

}
