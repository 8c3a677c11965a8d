using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The link and anchor marks of page metafiles: the comment records and the hyperlink's tag in them.</summary>
    public class MetafileCommentTests
    {
        // An EMF comment record's data as a metafile enumeration hands it: the byte count, the mark, the rectangle
        // (left, top, right, bottom), the text's length in characters and the UTF-16 text.
        static byte[] Comment(uint mark, Rectangle rect, string text)
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            w.Write(mark);
            w.Write(rect.Left); w.Write(rect.Top); w.Write(rect.Right); w.Write(rect.Bottom);
            w.Write((uint)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
            var record = new MemoryStream();
            new BinaryWriter(record).Write((int)body.Length);
            body.WriteTo(record);
            return record.ToArray();
        }

        static bool Parse(byte[] data, out HyperlinksHelper.CommentRecordTypeEnum kind, out string text, out Rectangle rect)
        {
            GCHandle pinned = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return HyperlinksHelper.ParseCommentRecord(pinned.AddrOfPinnedObject(), data.Length, EmfPlusRecordType.EmfGdiComment, out kind, out text, out rect);
            }
            finally
            {
                pinned.Free();
            }
        }

        [Fact]
        public void DocumentLinkRecordGivesBackItsHyperlinkAndArea()
        {
            var link = new C1Hyperlink(new C1LinkTargetPage(PageJumpTypeEnum.Absolute, 3), "to page 3");
            var area = new Rectangle(10, 20, 100, 12);

            Assert.True(Parse(Comment(0x88880002, area, link.ToMetafileTag(null)), out var kind, out var text, out var rect));
            Assert.Equal(HyperlinksHelper.CommentRecordTypeEnum.C1DocumentLinkBegin, kind);
            Assert.Equal(area, rect);
            var back = HyperlinksHelper.CreateHyperlinkFromBeginTag(text);
            Assert.Equal("to page 3", back.StatusText);
            Assert.Equal(3, Assert.IsType<C1LinkTargetPage>(back.LinkTarget).PageNo);
        }

        [Fact]
        public void ReportCommentsAreToldApartByTheirTextAndOthersAreNotTaken()
        {
            Assert.True(Parse(Comment(0x88880001, Rectangle.Empty, "%PDFHdr|1|Totals"), out var kind, out var text, out var rect));
            Assert.Equal(HyperlinksHelper.CommentRecordTypeEnum.C1ReportOutline, kind);
            Assert.Equal(Rectangle.Empty, rect);
            Assert.False(Parse(Comment(0x88880001, Rectangle.Empty, "some other comment"), out kind, out text, out rect));
            Assert.False(Parse(Comment(0x12345678, Rectangle.Empty, "%PDFName|top"), out kind, out text, out rect));
        }
    }
}
