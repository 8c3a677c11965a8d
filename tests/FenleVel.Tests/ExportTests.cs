using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using C1.FenleVel;
using C1.Pdf.Reader;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The export of a document's pages to PDF (read back with the PDF library's reader) and RTF.</summary>
    public class ExportTests
    {
        /// <summary>Collects the text a PDF page shows, a line break where the text moves down.</summary>
        class PdfTextCollector : PdfPageParserBase
        {
            public readonly StringBuilder Text = new StringBuilder();

            public PdfTextCollector(PdfPage page) : base(page, 72, 72) { }

            protected override void ShowText(byte[] str)
            {
                Text.Append(GraphicsState.TextState.Tf.GetString(str));
            }

            protected override void T_MoveToNextLine(double tx, double ty)
            {
                if (ty != 0 && Text.Length > 0)
                    Text.Append('\n');
                base.T_MoveToNextLine(tx, ty);
            }
        }

        const string Words = "The quick brown fox jumps over the lazy dog";

        /// <summary>A heading, a paragraph long enough to go on to a second page, a table; the page header numbers the pages.</summary>
        static C1PrintDocument MakeDocument()
        {
            var doc = new C1PrintDocument();
            doc.PageLayouts.Default.PageHeader = new RenderText(doc) { Text = "Report page [PageNo] of [PageCount]" };
            var heading = new RenderText(doc) { Text = "Quarterly report" };
            heading.Style.Font = new Font("Arial", 16, FontStyle.Bold);
            doc.Body.Children.Add(heading);
            doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat(Words, 140)) });
            var table = new RenderTable(doc);
            table.Style.GridLines = LineDef.Default;
            table.Cells[0, 0].Text = "Region";
            table.Cells[0, 1].Text = "Sales";
            table.Cells[1, 0].Text = "North";
            table.Cells[1, 1].Text = "1200";
            doc.Body.Children.Add(table);
            return doc;
        }

        [Fact]
        public void PdfHasThePagesAndTheirText()
        {
            var doc = MakeDocument();
            Assert.Equal(2, doc.Pages.Count);
            var ms = new MemoryStream();
            doc.Export(ms, "pdf");
            var parser = new PdfParser();
            parser.Parse(new MemoryStream(ms.ToArray()));
            Assert.Equal(2, parser.Pages.Count);
            string[] text = parser.Pages.Select(p => { var c = new PdfTextCollector(p); c.Execute(); return c.Text.ToString(); }).ToArray();
            Assert.StartsWith("Report page 1 of 2\nQuarterly report\n" + Words, text[0]);
            Assert.StartsWith("Report page 2 of 2\n", text[1]);
            Assert.EndsWith("Region\nSales\nNorth\n1200", text[1]);
        }

        [Fact]
        public void RtfHasThePagesAndTheirText()
        {
            var doc = MakeDocument();
            var ms = new MemoryStream();
            doc.Export(ms, ".rtf");
            string rtf = Encoding.ASCII.GetString(ms.ToArray());
            Assert.StartsWith("{\\rtf1", rtf);
            int pageBreak = rtf.IndexOf("\\page\\par}");
            Assert.True(pageBreak > 0);
            Assert.Equal(-1, rtf.IndexOf("\\page\\par}", pageBreak + 1));
            Assert.True(rtf.IndexOf(" Report page 1 of 2\\par}") < pageBreak);
            Assert.True(rtf.IndexOf(" Report page 2 of 2\\par}") > pageBreak);
            Assert.Contains("\\b Quarterly report\\par}", rtf);
            Assert.Contains(" 1200\\par}", rtf);
        }

        [Fact]
        public void ExportToAnUnknownFormatLeavesNoFile()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "Hello" });
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx");

            Assert.Throws<System.ArgumentException>(() => doc.Export(path));
            Assert.False(File.Exists(path));
        }
    }
}
