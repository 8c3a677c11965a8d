using System.Drawing;
using System.IO;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.Export;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>217's own RTF exporter writing the document's objects itself (no drawing canvas).</summary>
    public class OwnRtfExporterTests
    {
        [Fact]
        public void WithoutTheCanvasTheObjectsAreWrittenAsParagraphs()
        {
            var doc = new C1PrintDocument();
            var heading = new RenderText(doc) { Text = "Quarterly report" };
            heading.Style.Font = new Font("Arial", 16, FontStyle.Bold);
            doc.Body.Children.Add(heading);
            var table = new RenderTable(doc);
            table.Cells[0, 0].Text = "North";
            table.Cells[0, 1].Text = "1200";
            doc.Body.Children.Add(table);
            var exporter = (RtfExporter)ExportProviders.RtfExportProvider.NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            exporter.UseDrawingCanvas = false;
            var ms = new MemoryStream();
            exporter.Export(ms);
            string rtf = Encoding.ASCII.GetString(ms.ToArray());
            Assert.StartsWith("{\\rtf1", rtf);
            Assert.Contains("Quarterly report", rtf);
            Assert.Contains("\\trowd", rtf);
            Assert.Contains("1200", rtf);
        }
    }
}
