using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using C1.Pdf;
using C1.Pdf.Reader;
using Xunit;

namespace Pdf.Tests
{
    /// <summary>
    /// Keeps the pixels of the images a page draws.
    /// </summary>
    class ImageCollector : PdfPageParserBase
    {
        public class Pixels : IPdfImage
        {
            public Color[,] Colors;
            public void SetPixel(int x, int y, Color color) { Colors[x, y] = color; }
            public void Inverse() { }
            public void SetMask(IPdfImage mask) { }
            public void Dispose() { }
        }

        public readonly System.Collections.Generic.List<Pixels> Images = new System.Collections.Generic.List<Pixels>();

        public ImageCollector(PdfPage page) : base(page, 72, 72) { }

        protected override IPdfImage CreateImage(int width, int height, Color? maskColor)
        {
            return new Pixels { Colors = new Color[width, height] };
        }

        protected override void ProcessImage(C1.Pdf.PdfObject imageObject)
        {
            Images.Add((Pixels)CreateImage(imageObject));
        }
    }

    /// <summary>
    /// Keeps the fill color of each filled path.
    /// </summary>
    class FillCollector : PdfPageParserBase
    {
        public readonly System.Collections.Generic.List<Color> Fills = new System.Collections.Generic.List<Color>();

        public FillCollector(PdfPage page) : base(page, 72, 72) { }

        protected override void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
        {
            if (fillRule.HasValue)
                Fills.Add(GraphicsState.FillColor.Color);
        }
    }

    public class WriterTests
    {
        static PdfParser Reread(C1PdfDocument doc)
        {
            var ms = new MemoryStream();
            doc.Save(ms);
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(ms.ToArray()));
            return parser;
        }

        [Fact]
        public void SavesTextRectangleAndBookmarkTheReaderReadsBack()
        {
            var doc = new C1PdfDocument();
            doc.DocumentInfo.Title = "Report";
            using (var font = new Font("Arial", 12))
            {
                doc.DrawString("Hello PDF", font, Brushes.Black, new PointF(72, 72));
                doc.DrawRectangle(Pens.Blue, new RectangleF(72, 100, 200, 50));
                doc.AddBookmark("Start", 0, 72);
                doc.NewPage();
                // Wrapped in the rectangle: one word per line.
                doc.DrawString("Café au lait", font, Brushes.Red, new RectangleF(72, 72, 30, 200));
                doc.AddBookmark("Second page", 0, 0);
            }
            var parser = Reread(doc);
            Assert.Equal(2, parser.Pages.Count);
            Assert.Equal(792, parser.Pages[0].PageRectangle.Height);
            Assert.Equal("Hello PDF", ReaderTests.PageText(parser.Pages[0]));
            Assert.Equal("Café\nau\nlait", ReaderTests.PageText(parser.Pages[1]));
            Assert.Equal(new[] { "Start", "Second page" }, parser.Outlines.Select(o => o.Title).ToArray());
            Assert.Equal("Report", parser.Info.GetString("/Title"));
        }

        [Fact]
        public void StoresImagesTheReaderDecodes()
        {
            var doc = new C1PdfDocument();
            using (var bmp = new Bitmap(2, 1))
            {
                bmp.SetPixel(0, 0, Color.Red);
                bmp.SetPixel(1, 0, Color.FromArgb(255, 0, 0, 253));
                doc.DrawImage(bmp, new RectangleF(72, 72, 20, 10));
            }
            var collector = new ImageCollector(Reread(doc).Pages[0]);
            collector.Execute();
            var pixels = collector.Images.Single().Colors;
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), pixels[0, 0].ToArgb());
            // Channels are stored rounded to multiples of 5.
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), pixels[1, 0].ToArgb());
        }
    
        [Fact]
        public void StoresBlackAndWhiteImagesUncompressed()
        {
            var doc = new C1PdfDocument { Compression = CompressionLevel.NoCompression };
            using (var mono = new Bitmap(8, 1, PixelFormat.Format1bppIndexed))
            {
                // Black, white, black, ... with the palette black, white.
                var data = mono.LockBits(new Rectangle(0, 0, 8, 1), ImageLockMode.WriteOnly, mono.PixelFormat);
                System.Runtime.InteropServices.Marshal.WriteByte(data.Scan0, 0x55);
                mono.UnlockBits(data);
                doc.DrawImage(mono, new RectangleF(72, 72, 80, 10));
            }
            var collector = new ImageCollector(Reread(doc).Pages[0]);
            collector.Execute();
            Assert.Equal(new[] { 0, 255, 0, 255 }, Enumerable.Range(0, 4).Select(x => (int)collector.Images.Single().Colors[x, 0].R).ToArray());
        }

        [Fact]
        public void WritesTransparentColorsAsGraphicsStates()
        {
            var doc = new C1PdfDocument();
            using (var brush = new SolidBrush(Color.FromArgb(128, 255, 0, 0)))
                doc.FillRectangle(brush, new RectangleF(72, 72, 100, 50));
            doc.FillRectangle(Brushes.Blue, new RectangleF(72, 200, 100, 50));
            var collector = new FillCollector(Reread(doc).Pages[0]);
            collector.Execute();
            // The first fill gets its alpha from the graphics state's /ca; the second is opaque.
            Assert.Equal(new byte[] { 128, 255 }, collector.Fills.Select(c => c.A).ToArray());
            Assert.Equal(255, collector.Fills[0].R);
        }
    
        [Fact]
        public void WritesNotesAsAnnotationsWithTheirAppearance()
        {
            var doc = new C1PdfDocument();
            doc.AddNote(new PdfSquareNote { Contents = "Check", FillColor = Color.Yellow }, new RectangleF(72, 72, 100, 50));
            doc.AddNote(new PdfTextNote { Contents = "Hello note" }, new RectangleF(72, 200, 200, 40));
            var annots = Reread(doc).Pages[0].PdfObject.GetList("/Annots").Cast<C1.Pdf.PdfObject>().ToList();

            Assert.Equal("/Square", annots[0].GetString("/Subtype"));
            Assert.Equal("Check", annots[0].GetString("/Contents"));
            // The rectangle is in PDF page space: 792 - 122 = 670 at the bottom.
            Assert.Equal(670, annots[0].TryGetRect("/Rect").Value.Y);
            string square = Appearance(annots[0]);
            // Inset by about 1 point, filled and stroked.
            Assert.Contains("73 671 97.999 47.999 re\r\nB", square);

            Assert.Equal("/FreeText", annots[1].GetString("/Subtype"));
            Assert.Contains("(Hello note) Tj", Appearance(annots[1]));
        }

        static string Appearance(C1.Pdf.PdfObject annot)
        {
            var normal = (C1.Pdf.PdfObject)annot.GetDictionary("/AP")["/N"];
            return System.Text.Encoding.ASCII.GetString(normal.GetStreamData());
        }
    }
}
