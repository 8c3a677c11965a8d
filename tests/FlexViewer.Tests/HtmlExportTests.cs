using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using C1.Win.Document.Export;
using C1.Win.FlexReport;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The viewer's Export to HTML: the report's HTML provider writes its pages with the export's style sheets
    /// and scripts (embedded resources of C1.Win.Document), here paged, with the page navigator and the table of contents
    /// of the outline its group headers give.
    /// </summary>
    public class HtmlExportTests
    {
        static string ExportSalesWithOutline(string file = null, bool singleFile = true)
        {
            C1FlexReport report = ReportViewerTests.Create(() => new C1FlexReport());
            report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            report.DataSource.Recordset = ReportViewerTests.Sales();
            ((TextField)report.Fields["CategoryName"]).OutlineLabel = "=Category";
            file = file ?? Path.Combine(Path.GetTempPath(), "HtmlExportTests.html");
            using (report)
            {
                report.Render();
                // As the viewer's Export does: the source's HTML provider makes the filter, which exports to the file.
                var exporter = (HtmlFilter)report.SupportedExportProviders.First(p => p.DefaultExtension == "html").NewExporter();
                exporter.FileName = file;
                exporter.ShowOptions = false;
                exporter.Paged = true;
                exporter.SingleFile = singleFile;
                report.Export(exporter);
                exporter.Dispose();
            }
            return File.ReadAllText(file);
        }

        [Fact]
        public void HtmlExportOfAPagedReport_WritesItsPagesWithTheNavigatorsStylesAndScripts()
        {
            string html = ExportSalesWithOutline();

            Assert.Contains("id=\"page2\"", html);
            string scripts = string.Join("\n", Regex.Matches(html, "data:text/javascript;base64,([^\"]+)").Cast<Match>()
                .Select(m => Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value))));
            Assert.Contains("function navigate(", scripts);
            Assert.Contains("function navNext(", scripts);
            Assert.Contains("function toggleTocChildren(", scripts);
            Assert.Contains("#navPageNum", html);
            Assert.Contains("url(data:image/gif;base64,", html);
        }

        [Fact]
        public void HtmlExportOfAnOutlineEntry_ItsBookmarkTargetHidesNoText()
        {
            string html = ExportSalesWithOutline();

            // The invisible rectangle that carries the group header's bookmark lies over the header's text.
            Match target = Regex.Match(html, "<rect [^>]*id=\"@FLXR@1\"[^>]*>");
            Assert.True(target.Success, html);
            Assert.Contains("fill:transparent;", target.Value);
        }

        [Fact]
        public void HtmlExportToSeveralFiles_WritesTheImageFolderBesideTheHtmlFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "HtmlExportTests");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            string html = ExportSalesWithOutline(Path.Combine(folder, "out.html"), false);

            // The table of contents' line images, which the style sheet finds by a URL relative to the HTML file.
            Assert.True(File.Exists(Path.Combine(Path.Combine(folder, "out_images"), "dotted.gif")));
            Assert.Contains("url(\"out_images/dotted.gif\")", html);
        }
    }
}
