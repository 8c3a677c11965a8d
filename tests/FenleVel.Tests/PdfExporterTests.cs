using System;
using System.IO;
using System.Linq;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.Export;
using C1.Pdf.Reader;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The library's own PDF exporter and its options form (src/FenleVel/Export/PDF.cs, PdfOptionsForm.cs).</summary>
    public class PdfExporterTests
    {
        /// <summary>A PDF options form that turns compression off and closes through its OK button.</summary>
        public class UncompressedPdfOptionsForm : PdfOptionsForm
        {
            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                UseCompression = false;
                m_btnOk.PerformClick();
            }
        }

        [Fact]
        public void OutlineEntriesBecomeBookmarks()
        {
            var doc = new C1PrintDocument();
            var heading = new RenderText(doc) { Text = "Summary" };
            doc.Body.Children.Add(heading);
            doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat("The quick brown fox jumps over the lazy dog", 200)) });
            var closing = new RenderText(doc) { Text = "Closing" };
            doc.Body.Children.Add(closing);
            doc.Outlines.Add(new OutlineNode("Summary", heading));
            doc.Outlines.Add(new OutlineNode("Closing", closing));
            Assert.True(doc.Pages.Count >= 2);

            var exporter = new PdfExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            var ms = new MemoryStream();
            exporter.Export(ms);

            var parser = new PdfParser();
            parser.Parse(new MemoryStream(ms.ToArray()));
            Assert.Equal(doc.Pages.Count, parser.Pages.Count);
            Assert.Equal(new[] { "Summary", "Closing" }, parser.Outlines.Select(o => o.Title).ToArray());
        }

        [Fact]
        public void CompressionTurnedOffInTheOptionsDialogLeavesThePageTextReadable()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "Hello" });
            var exporter = (PdfExporter)ExportProviders.RegisteredProviders["pdf"].NewExporter();
            exporter.Document = doc;
            exporter.EmbedTrueTypeFonts = false;
            exporter.OptionsFormClass = typeof(UncompressedPdfOptionsForm);
            exporter.ShowOptions = false;
            var ms = new MemoryStream();
            exporter.Export(ms);
            Assert.DoesNotContain("(Hello)", Encoding.ASCII.GetString(ms.ToArray()));

            Assert.True(exporter.ShowOptionsDialog());
            Assert.False(exporter.UseCompression);
            ms = new MemoryStream();
            exporter.Export(ms);
            Assert.Contains("(Hello)", Encoding.ASCII.GetString(ms.ToArray()));
        }
    }
}
