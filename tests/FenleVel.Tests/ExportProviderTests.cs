using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.Export;
using C1.FenleVel.Forms;
using C1.Pdf.Reader;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The library's own export providers and exporters (src/FenleVel/Export) and the page range they export.</summary>
    public class ExportProviderTests
    {
        class PdfTextCollector : PdfPageParserBase
        {
            public readonly StringBuilder Text = new StringBuilder();

            public PdfTextCollector(PdfPage page) : base(page, 72, 72) { }

            protected override void ShowText(byte[] str)
            {
                Text.Append(GraphicsState.TextState.Tf.GetString(str));
            }
        }

        /// <summary>A paragraph long enough for three or more pages; the page header numbers the pages.</summary>
        static C1PrintDocument ThreePageDocument()
        {
            var doc = new C1PrintDocument();
            doc.PageLayouts.Default.PageHeader = new RenderText(doc) { Text = "Page [PageNo] of [PageCount]" };
            doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat("The quick brown fox jumps over the lazy dog", 300)) });
            return doc;
        }

        [Fact]
        public void PdfProviderExportsOnlyThePagesOfTheRange()
        {
            var doc = ThreePageDocument();
            int pageCount = doc.Pages.Count;
            Assert.True(pageCount >= 3);
            Exporter exporter = ExportProviders.RegisteredProviders["pdf"].NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            exporter.Range = new OutputRange("3, 2");
            var ms = new MemoryStream();
            exporter.Export(ms);

            var parser = new PdfParser();
            parser.Parse(new MemoryStream(ms.ToArray()));
            Assert.Equal(2, parser.Pages.Count);
            string[] text = parser.Pages.Select(p => { var c = new PdfTextCollector(p); c.Execute(); return c.Text.ToString(); }).ToArray();
            Assert.StartsWith("Page 2 of " + pageCount, text[0]);
            Assert.StartsWith("Page 3 of " + pageCount, text[1]);
        }

        [Fact]
        public void HtmlProviderWritesEachPageWithItsText()
        {
            var doc = ThreePageDocument();
            Exporter exporter = ExportProviders.RegisteredProviders["htm"].NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            var ms = new MemoryStream();
            exporter.Export(ms);

            string html = Encoding.UTF8.GetString(ms.ToArray());
            string[] pages = html.Split(new[] { "<div class=\"page\"" }, System.StringSplitOptions.None);
            Assert.Equal(doc.Pages.Count + 1, pages.Length);
            Assert.Contains(">Page 2 of " + doc.Pages.Count + "</span>", pages[2]);
        }

        [Fact]
        public void PageListIsParsedAndWalkedInvertedUpToTheLastPage()
        {
            var range = new OutputRange("4, 1-2");
            Assert.Equal(OutputRangeTypeEnum.PageList, range.Type);
            Assert.Equal("1-2, 4", range.ToString());
            Assert.Equal(new[] { 1, 2, 4 }, range.ToArray());
            range.Inverted = true;
            range.MaxPageNumber = 3;
            Assert.Equal(new[] { 2, 1 }, range.ToArray());
            Assert.Null(OutputRange.ParseString("2-x"));
        }

        [Fact]
        public void RangeDialogTakesPagesPastTheSpinnersFirstMaximum()
        {
            var range = new OutputRange(150, 200) { MaxPageNumber = 300 };
            using (var form = new OutputRangeForm())
            {
                form.SetOutputRange(range);
                OutputRange built = form.BuildOutputRange();
                Assert.Equal(150, built.FromPage);
                Assert.Equal(200, built.ToPage);
            }
        }
    }
}
