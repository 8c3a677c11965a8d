using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using C1.Pdf;
using C1.Pdf.Reader;
using Xunit;

namespace Pdf.Tests
{
    /// <summary>
    /// What the metafile converter draws a metafile's records with: GDI path brackets, links and named targets,
    /// and device-independent bitmaps.
    /// </summary>
    public class MetafileDrawingTests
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
        public void FillsAPathBuiltBetweenBeginAndEndPathAsOneFigure()
        {
            var doc = new C1PdfDocument();
            doc.BeginPath();
            // Lines that go on from where the path is continue its figure; fills inside the path add nothing.
            doc.DrawLine(null, new PointF(100, 100), new PointF(200, 100));
            doc.DrawLine(null, new PointF(200, 100), new PointF(200, 200));
            doc.FillRectangle(Brushes.Red, new RectangleF(0, 0, 50, 50));
            doc.CloseFigure();
            doc.EndPath();
            doc.SetResources(Brushes.Blue);
            doc.FillStroke(false, true, false);
            var collector = new PathCollector(Reread(doc).Pages[0]);
            collector.Execute();
            var path = collector.Paths.Single();
            Assert.Equal(PdfFillRule.EvenOdd, path.Value);
            var figure = path.Key.SubPaths.Single();
            Assert.True(figure.Closed);
            Assert.Equal(2, figure.Segments.Count);
        }

        [Fact]
        public void LinksGoToNamedTargetsAndUrls()
        {
            var doc = new C1PdfDocument();
            doc.NewPage();
            doc.AddTarget("page2", 1, new RectangleF(10, 92, 1, 1));
            doc.CurrentPage = 0;
            doc.AddLink("#page2", new RectangleF(72, 72, 100, 20));
            doc.AddLink("http://localhost/", new RectangleF(72, 120, 100, 20));
            var parser = Reread(doc);
            var links = new TextCollector(parser.Pages[0]).LoadAnnotations().Cast<PdfLink>().ToList();
            Assert.Same(parser.Pages[1], links[0].Dest.Page);
            Assert.Equal(700, links[0].Dest.Top);
            Assert.Equal(72, links[0].Rect.X);
            Assert.Equal("http://localhost/", ((PdfActionUri)links[1].Action).Uri);
        }

        [Fact]
        public void DecodesABottomUpDibThroughItsColourTable()
        {
            // A record's bytes after its 8-byte header: a BITMAPINFOHEADER of a 2x2 1-bit bitmap, a black and white
            // colour table, and its rows bottom-up, 4 bytes each: the bottom row white-black, the top black-white.
            var data = new byte[40 + 8 + 8];
            BitConverter.GetBytes(40).CopyTo(data, 0);
            BitConverter.GetBytes(2).CopyTo(data, 4);
            BitConverter.GetBytes(2).CopyTo(data, 8);
            BitConverter.GetBytes((short)1).CopyTo(data, 12);
            BitConverter.GetBytes((short)1).CopyTo(data, 14);
            data[44] = data[45] = data[46] = 255;
            data[48] = 0x80;
            data[52] = 0x40;
            var dib = new PdfImageDIB(null, data, 8, 48, 56, 8);
            Assert.True(dib.IsValid);
            var doc = new C1PdfDocument();
            doc.DrawImage(dib, new RectangleF(72, 72, 20, 20), RectangleF.Empty);
            var collector = new ImageCollector(Reread(doc).Pages[0]);
            collector.Execute();
            var pixels = collector.Images.Single().Colors;
            Assert.Equal(Color.Black.ToArgb(), pixels[0, 0].ToArgb());
            Assert.Equal(Color.White.ToArgb(), pixels[1, 0].ToArgb());
            Assert.Equal(Color.White.ToArgb(), pixels[0, 1].ToArgb());
        }
    }
}
