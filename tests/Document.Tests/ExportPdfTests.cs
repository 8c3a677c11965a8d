using System.Drawing;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Text;
using C1.Pdf;
using C1.Pdf.Reader;
using C1.Win.Document;
using C1.Win.Document.Util;
using Xunit;
using Rect = C1.Win.Interop.Rect;

// Pages exported to PDF through the PDF graphics back end (C1PdfGraphics) into 116's writer, read back with 116's reader.
public class ExportPdfTests
{
    // The text the page parser shows, in the order it is drawn.
    class TextCollector : PdfPageParserBase
    {
        public readonly StringBuilder Text = new StringBuilder();

        public TextCollector(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            Text.Append(GraphicsState.TextState.Tf.GetString(str));
        }
    }

    // The device rectangle (points from the top-left corner of the page) of each image the page draws.
    class ImagePlaces : PdfPageParserBase
    {
        public readonly System.Collections.Generic.List<RectangleF> Places = new System.Collections.Generic.List<RectangleF>();

        public ImagePlaces(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void ProcessImage(C1.Pdf.PdfObject imageObject)
        {
            // An image fills the unit square of its user space.
            var m = GraphicsState.Matrix;
            var a = m.Transform(0, 0);
            var b = m.Transform(1, 1);
            Places.Add(RectangleF.FromLTRB((float)System.Math.Min(a.X, b.X), (float)System.Math.Min(a.Y, b.Y), (float)System.Math.Max(a.X, b.X), (float)System.Math.Max(a.Y, b.Y)));
        }
    }

    // The paths the page strokes, in the page content's own space.
    class StrokedPaths : PdfPageParserBase
    {
        public readonly System.Collections.Generic.List<PdfPath> Paths = new System.Collections.Generic.List<PdfPath>();

        public StrokedPaths(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
        {
            if (stroke)
                Paths.Add(path.Clone());
        }
    }

    // Where the first text shown starts (its baseline origin), in points from the top-left corner of the page.
    class TextOrigin : PdfPageParserBase
    {
        public PointF? Origin;

        public TextOrigin(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            if (Origin != null)
                return;
            var p = GraphicsState.Matrix.Transform(GraphicsState.TextState.Tm.OffsetX, GraphicsState.TextState.Tm.OffsetY);
            Origin = new PointF((float)p.X, (float)p.Y);
        }
    }

    static C1Page NewPage(string text)
    {
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var paragraph = new RenderParagraph();
        paragraph.Content.Add(new RenderParagraphText { Text = text });
        paragraph.Style.FontSize = 12;
        paragraph.Style.ForeColor = Color.Black;
        section.ChildObjects.Add(paragraph);
        // A letter page in device-independent pixels (the document's units), the paragraph 3 by 2 inches at 1 inch.
        var page = new C1Page(doc) { FullWidth = 816, FullHeight = 1056 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 816, 1056) };
        page.Fragments.Add(sectionFragment);
        sectionFragment.ChildFragments.Add(new RenderParagraphFragment(paragraph) { Bounds = new Rect(96, 96, 288, 192), Length = -1 });
        return page;
    }

    // What the PDF filter does for a page: a scale from the document's units to points around the page's drawing.
    static byte[] Export(C1Page page)
    {
        var pdf = new C1PdfDocument();
        pdf.PageSize = new SizeF(612, 792);
        double scale = 612.0 / 816;
        pdf.Write("q\r\n{0} 0 0 {1} 0 {2} cm\r\n", scale.ToString(CultureInfo.InvariantCulture), scale.ToString(CultureInfo.InvariantCulture),
            (792 * (1 - scale)).ToString(CultureInfo.InvariantCulture));
        using (var graphics = new C1PdfGraphics(pdf))
        {
            graphics.PageScale(scale, scale);
            graphics.Reset();
            page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);
        }
        pdf.Write("Q\r\n");
        var ms = new MemoryStream();
        pdf.Save(ms);
        return ms.ToArray();
    }

    [Fact]
    public void PdfGraphics_PageWithParagraph_TextReadsBack()
    {
        byte[] file = Export(NewPage("The quick brown fox jumps over the lazy dog."));
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(file));
        Assert.Equal(1, parser.Pages.Count);
        var collector = new TextCollector(parser.Pages[0]);
        collector.Execute();
        Assert.Contains("The quick brown fox", collector.Text.ToString());
    }

    [Fact]
    public void PdfGraphics_Text_StandsOnItsLinesBaseline()
    {
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(Export(NewPage("Baseline"))));
        var origin = new TextOrigin(parser.Pages[0]);
        origin.Execute();
        // The paragraph's top is 1 inch (72 points) down and its type 12 points: the first baseline is the ascent below it.
        Assert.InRange(origin.Origin.Value.Y, 72 + 12 * 0.6, 72 + 12 * 1.3);
    }

    [Fact]
    public void PdfGraphics_ImageFragment_LandsOnItsBoundsInPoints()
    {
        var page = NewPage("Chart");
        var image = new RenderImage();
        using (var bitmap = new Bitmap(48, 32))
        {
            using (var g = Graphics.FromImage(bitmap))
                g.Clear(Color.SteelBlue);
            image.Image = new C1Image(bitmap.Clone(new Rectangle(0, 0, 48, 32), bitmap.PixelFormat));
        }
        page.Document.Body.Sections[0].ChildObjects.Add(image);
        // The image at its own size (half by a third of an inch) at (1, 2.83) inches: in points 36 by 24 at (72, 204).
        page.Fragments[0].ChildFragments.Add(new RenderImageFragment(image) { Bounds = new Rect(96, 272, 48, 32) });

        var parser = new PdfParser();
        parser.Parse(new MemoryStream(Export(page)));
        var places = new ImagePlaces(parser.Pages[0]);
        places.Execute();
        var place = Assert.Single(places.Places);
        Assert.Equal(72, place.X, 1);
        Assert.Equal(204, place.Y, 1);
        Assert.Equal(36, place.Width, 1);
        Assert.Equal(24, place.Height, 1);
    }

    [Fact]
    public void PdfGraphics_ClockwiseArc_PassesOverTheTop()
    {
        var pdf = new C1PdfDocument();
        pdf.PageSize = new SizeF(612, 792);
        using (var graphics = new C1PdfGraphics(pdf))
        using (var path = graphics.CreatePath())
        {
            using (var sink = path.Open())
            {
                // A half circle of radius 50 from (150, 200) to (250, 200), clockwise on the page (y down): over the top.
                sink.BeginFigure(new C1.Win.Interop.Point(150, 200), FigureBegin.Hollow);
                sink.AddArc(new ArcSegment { Point = new C1.Win.Interop.Point(250, 200), Size = new C1.Win.Interop.Size(50, 50), SweepDirection = SweepDirection.Clockwise, ArcSize = ArcSize.Small });
                sink.EndFigure(FigureEnd.Open);
                sink.Close();
            }
            graphics.DrawPath(path, Color.Black, 1, DashStyle.Solid);
        }
        var ms = new MemoryStream();
        pdf.Save(ms);
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(ms.ToArray()));
        var strokes = new StrokedPaths(parser.Pages[0]);
        strokes.Execute();
        var curves = Assert.Single(strokes.Paths).SubPaths[0].Segments.OfType<PdfBezierSubPathSegment>().ToList();
        // Two quarter turns; y is turned over about the page height (792): the top of the circle, y 150, is at 642.
        Assert.Equal(2, curves.Count);
        Assert.Equal(200, curves[0].X3, 1);
        Assert.Equal(642, curves[0].Y3, 1);
        Assert.Equal(250, curves[1].X3, 1);
        Assert.Equal(592, curves[1].Y3, 1);
    }
}
