// The metafile comment records of links, anchors and outlines, in no part, written from their callers
// (src/FenleVel/C1DocumentSource.cs: MetafileHyperlinksHelper reads the records its HyperlinksHelper writes) and from
// the record layouts the tree's writers and readers of those comments share (C1DocumentSource's encoders,
// MetafileConverterBase.EmfGdiComment, 062's PdfExportUtils, 116's PdfMetafileConverter): after a uint mark,
// 0x88880001 holds a report comment ("%PDFName|name" an anchor, "%PDFLink|target" a link, "%PDFHdr|level|title" an
// outline entry), 0x88880002 the start of a document link, each with the rectangle (left, top, right, bottom) and the
// UTF-16 text after its length in characters; 0x88880003 is the end of a document link (the mark alone). The page
// information C1MetafileInfo writes has no layout in any part: it is given the mark 0x88880004 here (the next unused
// one; 062 reads 0x88880005 as a form field), followed by the page size in millimetres and the resolution, four floats.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using C1.Util.Win;

namespace C1.FenleVel
{
    internal static partial class HyperlinksHelper
    {
        internal const uint c_ReportComment = 0x88880001;
        internal const uint c_DocumentLinkBegin = 0x88880002;
        internal const uint c_DocumentLinkEnd = 0x88880003;
        internal const uint c_MetafileInfo = 0x88880004;

        /// <summary>
        /// Reads a comment record of a metafile enumeration: an EMF comment (<paramref name="data"/> starts with the byte
        /// count of the comment) or an EMF+ comment (the comment's bytes). Returns false for a comment these helpers did not
        /// write; else the kind of the record, its text (the tag, or the page information as "widthMm|heightMm|dpiX|dpiY")
        /// and its rectangle (Rectangle.Empty when none was given).
        /// </summary>
        internal static bool ParseCommentRecord(IntPtr data, int dataSize, EmfPlusRecordType recordType,
            out CommentRecordTypeEnum recordTypeEnum, out string recordString, out Rectangle recordRectangle)
        {
            recordTypeEnum = CommentRecordTypeEnum.Unknown;
            recordString = null;
            recordRectangle = Rectangle.Empty;
            if (data == IntPtr.Zero || dataSize < 4)
                return false;
            byte[] bytes = new byte[dataSize];
            Marshal.Copy(data, bytes, 0, dataSize);
            int offset = 0;
            int size = dataSize;
            if (recordType == EmfPlusRecordType.EmfGdiComment)
            {
                size = Math.Min(BitConverter.ToInt32(bytes, 0), dataSize - 4);
                offset = 4;
            }
            else if (recordType != EmfPlusRecordType.Comment)
                return false;
            if (size < 4)
                return false;
            uint mark = BitConverter.ToUInt32(bytes, offset);
            int end = offset + size;
            offset += 4;
            switch (mark)
            {
                case c_DocumentLinkEnd:
                    recordTypeEnum = CommentRecordTypeEnum.C1DocumentLinkEnd;
                    return true;
                case c_MetafileInfo:
                    if (end - offset < 16)
                        return false;
                    recordTypeEnum = CommentRecordTypeEnum.C1MetafileInfo;
                    recordString = string.Join("|", new string[] {
                        BitConverter.ToSingle(bytes, offset).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        BitConverter.ToSingle(bytes, offset + 4).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        BitConverter.ToSingle(bytes, offset + 8).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        BitConverter.ToSingle(bytes, offset + 12).ToString(System.Globalization.CultureInfo.InvariantCulture) });
                    return true;
                case c_ReportComment:
                case c_DocumentLinkBegin:
                    {
                        if (end - offset < 20)
                            return false;
                        recordRectangle = Rectangle.FromLTRB(
                            BitConverter.ToInt32(bytes, offset), BitConverter.ToInt32(bytes, offset + 4),
                            BitConverter.ToInt32(bytes, offset + 8), BitConverter.ToInt32(bytes, offset + 12));
                        long length = BitConverter.ToUInt32(bytes, offset + 16) * 2L;
                        offset += 20;
                        if (length > end - offset)
                            return false;
                        recordString = Encoding.Unicode.GetString(bytes, offset, (int)length);
                        if (mark == c_DocumentLinkBegin)
                            recordTypeEnum = CommentRecordTypeEnum.C1DocumentLinkBegin;
                        else if (recordString.StartsWith("%PDFName|"))
                            recordTypeEnum = CommentRecordTypeEnum.C1ReportAnchor;
                        else if (recordString.StartsWith("%PDFLink|"))
                            recordTypeEnum = CommentRecordTypeEnum.C1ReportLink;
                        else if (recordString.StartsWith("%PDFHdr|"))
                            recordTypeEnum = CommentRecordTypeEnum.C1ReportOutline;
                        else
                            return false;
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// The bounds of a drawing record of a metafile enumeration (<paramref name="data"/>: the record after its type and
        /// size): the records that begin with their bounds (lines, curves, polygons, regions, bitmaps, text, gradients) or
        /// with the box they draw in (rectangles, ellipses, arcs, chords, pies). False for any other record.
        /// </summary>
        internal static bool GetEmfRecordRect(EmfPlusRecordType recordType, IntPtr data, ref Rectangle rect)
        {
            if (data == IntPtr.Zero)
                return false;
            switch (recordType)
            {
                case EmfPlusRecordType.EmfPolyBezier:
                case EmfPlusRecordType.EmfPolygon:
                case EmfPlusRecordType.EmfPolyline:
                case EmfPlusRecordType.EmfPolyBezierTo:
                case EmfPlusRecordType.EmfPolyLineTo:
                case EmfPlusRecordType.EmfPolyPolyline:
                case EmfPlusRecordType.EmfPolyPolygon:
                case EmfPlusRecordType.EmfEllipse:
                case EmfPlusRecordType.EmfRectangle:
                case EmfPlusRecordType.EmfRoundRect:
                case EmfPlusRecordType.EmfRoundArc: // EMR_ARC
                case EmfPlusRecordType.EmfChord:
                case EmfPlusRecordType.EmfPie:
                case EmfPlusRecordType.EmfPolyDraw:
                case EmfPlusRecordType.EmfFillRgn:
                case EmfPlusRecordType.EmfFrameRgn:
                case EmfPlusRecordType.EmfInvertRgn:
                case EmfPlusRecordType.EmfPaintRgn:
                case EmfPlusRecordType.EmfBitBlt:
                case EmfPlusRecordType.EmfStretchBlt:
                case EmfPlusRecordType.EmfMaskBlt:
                case EmfPlusRecordType.EmfPlgBlt:
                case EmfPlusRecordType.EmfSetDIBitsToDevice:
                case EmfPlusRecordType.EmfStretchDIBits:
                case EmfPlusRecordType.EmfExtTextOutA:
                case EmfPlusRecordType.EmfExtTextOutW:
                case EmfPlusRecordType.EmfPolyBezier16:
                case EmfPlusRecordType.EmfPolygon16:
                case EmfPlusRecordType.EmfPolyline16:
                case EmfPlusRecordType.EmfPolyBezierTo16:
                case EmfPlusRecordType.EmfPolylineTo16:
                case EmfPlusRecordType.EmfPolyPolyline16:
                case EmfPlusRecordType.EmfPolyPolygon16:
                case EmfPlusRecordType.EmfPolyDraw16:
                case EmfPlusRecordType.EmfAlphaBlend:
                case EmfPlusRecordType.EmfTransparentBlt:
                case EmfPlusRecordType.EmfGradientFill:
                    Win32.RECT bounds = (Win32.RECT)Marshal.PtrToStructure(data, typeof(Win32.RECT));
                    if (bounds.right < bounds.left || bounds.bottom < bounds.top)
                        return false;
                    rect = bounds.ToRectangle();
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>The page information record C1DocumentSource's helpers write into a page metafile.</summary>
    internal static class C1MetafileInfoWriting
    {
        private static byte[] Encode(C1MetafileInfo info)
        {
            byte[] bytes = new byte[20];
            BitConverter.GetBytes(HyperlinksHelper.c_MetafileInfo).CopyTo(bytes, 0);
            BitConverter.GetBytes(info.WidthMm).CopyTo(bytes, 4);
            BitConverter.GetBytes(info.HeightMm).CopyTo(bytes, 8);
            BitConverter.GetBytes(info.DpiX).CopyTo(bytes, 12);
            BitConverter.GetBytes(info.DpiY).CopyTo(bytes, 16);
            return bytes;
        }

        /// <summary>Writes the page information as a comment record into the metafile <paramref name="g"/> draws into.</summary>
        internal static void WriteToMetafile(this C1MetafileInfo info, Graphics g)
        {
            IntPtr hdc = g.GetHdc();
            try
            {
                WriteToMetafile(info, hdc);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>Writes the page information as a comment record into the metafile device context <paramref name="hdc"/>.</summary>
        internal static void WriteToMetafile(this C1MetafileInfo info, IntPtr hdc)
        {
            byte[] data = Encode(info);
            GCHandle pinned = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Win32.GdiComment(hdc, (uint)data.Length, pinned.AddrOfPinnedObject());
            }
            finally
            {
                pinned.Free();
            }
        }
    }
}
