using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.Pdf.Reader;
using C1.Win.Document;
using C1.Win.Document.Export;
using Xunit;

// The laid out document (LayoutTests' document) through the export filters: PDF read back with 116's reader, RTF read
// back with the Word model's reader, and page 1 as a PNG.
public class LayoutExportTests
{
    class TextCollector : PdfPageParserBase
    {
        public readonly StringBuilder Text = new StringBuilder();

        public TextCollector(C1.Pdf.Reader.PdfPage page) : base(page, 72, 72) { }

        protected override void ShowText(byte[] str)
        {
            Text.Append(GraphicsState.TextState.Tf.GetString(str));
        }
    }

    static string PageText(C1.Pdf.Reader.PdfPage page)
    {
        var collector = new TextCollector(page);
        collector.Execute();
        return collector.Text.ToString();
    }

    [Fact]
    public void PdfFilter_LaidOutDocument_ReadsBackPageByPage()
    {
        var ms = new MemoryStream();
        new C1DocumentLayout(LayoutDocument.Build()).Export(new C1PdfFilter { Stream = ms });

        var parser = new PdfParser();
        parser.Parse(new MemoryStream(ms.ToArray()));
        Assert.Equal(2, parser.Pages.Count);
        string first = PageText(parser.Pages[0]), second = PageText(parser.Pages[1]);
        Assert.Contains("Quarterly sales", first);
        Assert.Contains("In month 1 ", first);
        Assert.DoesNotContain("Region", first);
        Assert.Contains("Region", second);
        Assert.Contains("South", second);
    }

    [Fact]
    public void RtfFilter_LaidOutDocument_KeepsTextAndPicture()
    {
        var ms = new MemoryStream();
        new C1DocumentLayout(LayoutDocument.Build()).Export(new RtfFilter { Stream = ms });

        var rtf = new ElbeLioDocument();
        rtf.LoadFromRtf(new MemoryStream(ms.ToArray()));
        string text = Encoding.ASCII.GetString(ms.ToArray());
        Assert.Contains("Quarterly sales", text);
        Assert.Contains("In month 20 ", text);
        // The image fragment is drawn into a picture (the filter disposes the bitmap it draws on).
        Assert.Contains("\\pict", text);
    }

    [Fact]
    public void RtfFilter_LaidOutDocument_HasTheDocumentsPaper()
    {
        var ms = new MemoryStream();
        new C1DocumentLayout(LayoutDocument.Build()).Export(new RtfFilter { Stream = ms });

        // The document's page settings are letter (8.5 by 11 inches, in twips), as its pages and the PDF export are.
        Assert.Contains("\\paperw12240\\paperh15840", Encoding.ASCII.GetString(ms.ToArray()));
    }

    [Fact]
    public void RtfFilter_LaidOutDocument_WritesEachTextOnceAndTheTableAsRows()
    {
        var ms = new MemoryStream();
        new C1DocumentLayout(LayoutDocument.Build()).Export(new RtfFilter { Stream = ms });

        string rtf = Encoding.ASCII.GetString(ms.ToArray());
        // The paragraph over two pages: each page's part once; the page's paragraphs span the margins, one under
        // another as laid out (no space before, single lines).
        Assert.Single(Regex.Matches(rtf, "In month 1 every"));
        Assert.Single(Regex.Matches(rtf, "In month 20 every"));
        var doc = new ElbeLioDocument();
        doc.LoadFromRtf(new MemoryStream(ms.ToArray()));
        foreach (var paragraph in doc.MainSection.Content.OfType<RtfParagraph>())
        {
            Assert.Equal(0, paragraph.RightIndent);
            Assert.Equal(0, paragraph.SpacesBefore);
            Assert.True(paragraph.SpaceBetweenLines <= 12, paragraph.SpaceBetweenLines.ToString());
        }
        // The table: three rows of bordered cells, no shapes; no list style in the style sheet (a word
        // processor reads {\\lsN} there as a paragraph style and loses the table).
        Assert.Equal(3, Regex.Matches(rtf, "\\\\trowd").Count);
        Assert.Matches("Region}\\\\cell", rtf);
        Assert.Contains("\\clbrdrt\\brdrs", rtf);
        Assert.DoesNotContain("\\shp", rtf);
        Assert.DoesNotContain("NoList", rtf);
    }

    [Fact]
    public void RtfFilter_Paged_WritesEachPagesPartOfTheParagraph()
    {
        var ms = new MemoryStream();
        new C1DocumentLayout(LayoutDocument.Build()).Export(new RtfFilter { Stream = ms, Paged = true });

        string rtf = Encoding.ASCII.GetString(ms.ToArray());
        Assert.Single(Regex.Matches(rtf, "In month 1 every"));
        Assert.Single(Regex.Matches(rtf, "In month 20 every"));
    }

    [Theory]
    [InlineData("bmp")]
    [InlineData("gif")]
    public void BmpAndGifFilters_FirstPage_WriteTheImage(string extension)
    {
        string dir = Path.Combine(Path.GetTempPath(), "LayoutExportTests." + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            RasterImageFilter filter = extension == "bmp" ? (RasterImageFilter)new BmpFilter() : new GifFilter();
            filter.FileName = Path.Combine(dir, "out." + extension);
            filter.Range = new OutputRange(1, 1);
            filter.Resolution = 96;
            new C1DocumentLayout(LayoutDocument.Build()).Export(filter);

            string file = filter.OutputFiles[0];
            Assert.Equal("out_page1." + extension, Path.GetFileName(file));
            using (var bitmap = new Bitmap(file))
                Assert.Equal(new Size(816, 1056), bitmap.Size);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void PngFilter_FirstPage_DrawsTheImageWhereItIsLaidOut()
    {
        string dir = Path.Combine(Path.GetTempPath(), "LayoutExportTests." + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            var doc = LayoutDocument.Build();
            var layout = new C1DocumentLayout(doc);
            var filter = new PngFilter { FileName = Path.Combine(dir, "page.png"), Range = new OutputRange(1, 1), Resolution = 96 };
            layout.Export(filter);

            string file = Assert.Single(filter.OutputFiles);
            var image = LayoutDocument.FragmentsOf(layout.Pages[0], doc.Body.Sections[0].ChildObjects[1]).Single().GetPageBounds();
            using (var bitmap = new Bitmap(file))
            {
                Assert.Equal(new Size(816, 1056), bitmap.Size);
                Assert.Equal(Color.SteelBlue.ToArgb(), bitmap.GetPixel((int)image.X + 10, (int)image.Y + 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel((int)image.Right + 10, (int)image.Y + 10).ToArgb());
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // An export's page range is walked within the document's pages: a range past the last page adds none.
    [Fact]
    public void OutputRange_RangePastTheLastPage_AddsNoPages()
    {
        var range = new OutputRange("2-3, 8-9");
        var pages = new System.Collections.Generic.List<int>();
        using (var e = range.GetEnumerator(1, 5))
            while (e.MoveNext())
                pages.Add(e.Current);

        Assert.Equal(new[] { 2, 3 }, pages);
        Assert.Equal(2, range.GetPageCount(1, 5));
    }
}
