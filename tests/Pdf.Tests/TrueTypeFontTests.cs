using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using C1.Pdf;
using C1.Pdf.Reader;
using C1.Pdf.Reader.Font;
using Xunit;

namespace Pdf.Tests
{
    /// <summary>
    /// Collects the text the page parser shows and the fonts it is shown in.
    /// </summary>
    class FontCollector : PdfPageParserBase
    {
        public readonly StringBuilder Text = new StringBuilder();
        public readonly List<FontBase> Fonts = new List<FontBase>();

        public FontCollector(PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            Fonts.Add(GraphicsState.TextState.Tf);
            Text.Append(GraphicsState.TextState.Tf.GetString(str));
        }
    }

    /// <summary>
    /// Text in an installed TrueType font: DejaVu Sans, which fontconfig (and so libgdiplus, which the CI installs)
    /// depends on (fonts-dejavu-core).
    /// </summary>
    public class TrueTypeFontTests
    {
        const string FontPath = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        static FontCollector Reread(C1PdfDocument doc)
        {
            var ms = new MemoryStream();
            doc.Save(ms);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(ms.ToArray()));
            var collector = new FontCollector(parser.Pages[0]);
            collector.Execute();
            return collector;
        }

        [Fact]
        public void EmbedsASubsetOfAnInstalledTrueTypeFontTheReaderReadsTextWith()
        {
            var doc = new C1PdfDocument { FontType = PdfFontType.Embedded };
            using (var font = new Font("DejaVu Sans", 14))
                doc.DrawString("Hello TrueType", font, Brushes.Black, new PointF(72, 72));
            FontCollector page = Reread(doc);

            Assert.Equal("Hello TrueType", page.Text.ToString());
            var trueType = Assert.IsType<TrueTypeFont>(page.Fonts[0]);
            Assert.EndsWith("+DejaVuSans", trueType.BaseFont);
            Assert.Equal(EmbeddedDataFormat.TrueType, trueType.Descriptor.EmbeddedDataFormat);
            // A subset: far smaller than the installed file, with the outlines of the text's glyphs and none of the
            // glyphs outside the font's codes (Greek omega).
            Assert.True(trueType.Descriptor.EmbeddedData.Length < new FileInfo(FontPath).Length / 4);
            var program = (OpenTypeSourceParser)trueType.Descriptor.Parser;
            ushort h = (ushort)trueType.GetGlyphId((byte)'H');
            Assert.NotEqual(0, h);
            Assert.NotEmpty(program.GetGlyphOutlines(h, 14).Figures);
            ushort omega = program.Cmap.GetCMap(C1.Pdf.Reader.Font.OpenType.PlatformID.Windows, 1).GetGlyphId('\u03A9');
            Assert.NotEqual(0, omega);
            Assert.Empty(program.GetGlyphOutlines(omega, 14).Figures);
        }

        [Fact]
        public void FindsAnAccentedCodeInAMacRomanCmapByItsGlyphName()
        {
            byte[] data = File.ReadAllBytes(FontPath);
            ushort eacute = new OpenTypeSourceParser(data).Cmap.GetCMap(C1.Pdf.Reader.Font.OpenType.PlatformID.Windows, 1).GetGlyphId('\u00E9');
            // Only the Mac Roman cmap is left: the other records of the cmap table get platform 9.
            int record = 12;
            while (data[record] != 'c' || data[record + 1] != 'm' || data[record + 2] != 'a' || data[record + 3] != 'p')
                record += 16;
            int cmap = data[record + 9] << 16 | data[record + 10] << 8 | data[record + 11];
            for (int i = 0; i < data[cmap + 3]; i++)
                if (data[cmap + 5 + 8 * i] != 1)
                    data[cmap + 5 + 8 * i] = 9;
            var parser = ReaderTests.Open("hello.pdf");
            var file = new C1.Pdf.PdfObject(parser, 2, 0) { Content = new Dictionary<string, object>(), _streamData = data };
            var descriptor = new Dictionary<string, object> { { "/Flags", "32" }, { "/ItalicAngle", "0" }, { "/FontFile2", file } };
            var font = new TrueTypeFont(new C1.Pdf.PdfObject(parser, 1, 0) { Content = new Dictionary<string, object> { { "/FontDescriptor", descriptor }, { "/Encoding", "/WinAnsiEncoding" } } });

            // WinAnsi's 0xE9 is eacute, which is 0x8E in Mac Roman.
            Assert.Equal(eacute, (ushort)font.GetGlyphId(0xE9));
        }

        [Fact]
        public void StartsAContourThatBeginsOffTheCurveAtItsLastOnCurvePoint()
        {
            var contour = new[]
            {
                new C1.Pdf.Reader.Font.OpenType.PointRec { Point = new C1.Win.Interop.Point(0, 10) },
                new C1.Pdf.Reader.Font.OpenType.PointRec { Point = new C1.Win.Interop.Point(10, 10), OnCurve = true },
                new C1.Pdf.Reader.Font.OpenType.PointRec { Point = new C1.Win.Interop.Point(10, 0), OnCurve = true },
            };
            // At size 1000 of 1000 units one unit is one pixel, y turned down.
            var figure = PathHelper.ContoursToPathData(new List<C1.Pdf.Reader.Font.OpenType.PointRec[]> { contour }, 1000, 1000, C1.Pdf.Reader.Font.Shape.C1FillRule.Nonzero).Figures[0];
            Assert.Equal(new[] { 10.0, 0.0 }, new[] { figure.StartPoint.X, figure.StartPoint.Y });
            var curve = Assert.IsType<C1.Pdf.Reader.Font.Shape.C1QuadraticBezierSegment>(figure.Segments[0]);
            Assert.Equal(new[] { 0.0, -10.0, 10.0, -10.0 }, new[] { curve.Point1.X, curve.Point1.Y, curve.Point2.X, curve.Point2.Y });
        }

        [Fact]
        public void WritesTrueTypeFontsWithoutTheirFileUnlessEmbeddedAndStandardFontsAsBefore()
        {
            var doc = new C1PdfDocument { FontType = PdfFontType.TrueType };
            using (var font = new Font("DejaVu Sans", 14))
            {
                doc.DrawString("Wide", font, Brushes.Black, new PointF(72, 72));
                // Measured with the font's own widths: DejaVu Sans' W is 988/1000 of the em (2025 of 2048 units), Helvetica's 944.
                Assert.Equal(988 * 14 / 1000f, doc.MeasureString("W", font).Width, 2);
            }
            using (var font = new Font("Arial", 14))
                doc.DrawString("Arial", font, Brushes.Black, new PointF(72, 100));
            FontCollector page = Reread(doc);

            Assert.Equal("WideArial", page.Text.ToString());
            var trueType = Assert.IsType<TrueTypeFont>(page.Fonts[0]);
            Assert.Equal("/DejaVuSans", trueType.BaseFont);
            Assert.Null(trueType.Descriptor.EmbeddedData);
            Assert.Equal("/Helvetica", page.Fonts[1].BaseFont);
        }
    }
}
