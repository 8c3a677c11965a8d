using System;
using System.Text;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Export;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The exporters on 217's own ComplexExporter (HTML, XLS): their options dialog's pagination choices.</summary>
    public class ComplexExporterTests
    {
        /// <summary>An HTML options form that notes what the exporter gave it, turns pagination on and closes with OK.</summary>
        public class PaginatingHtmlOptionsForm : HtmlOptionsForm
        {
            public static bool ReceivedPaginated;
            public static bool ReceivedFixedPositioning;

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                ReceivedPaginated = Paginated;
                ReceivedFixedPositioning = FixedPositioning;
                Paginated = true;
                DialogResult = DialogResult.OK;
            }
        }

        [Fact]
        public void HtmlOptionsDialogPaginationReachesTheExporter()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = "Hello" });
            var exporter = (HtmlExporter)ExportProviders.RegisteredProviders["htm"].NewExporter();
            exporter.Document = doc;
            exporter.FixedPositioning = true;
            exporter.OptionsFormClass = typeof(PaginatingHtmlOptionsForm);
            // A print document flows unpaginated until the form's choice is taken.
            Assert.False(exporter.Paginated);

            Assert.True(exporter.ShowOptionsDialog());

            Assert.False(PaginatingHtmlOptionsForm.ReceivedPaginated);
            Assert.True(PaginatingHtmlOptionsForm.ReceivedFixedPositioning);
            Assert.True(exporter.Paginated);
            Assert.True(exporter.FixedPositioning);
        }
    
        /// <summary>A document of two pages: a text on each (the second starts a new page), and a table on the first.</summary>
        static C1PrintDocument TwoPageDocument(out RenderText second, out RenderTable table)
        {
            var doc = new C1PrintDocument();
            table = new RenderTable(doc);
            table.Cols[0].Width = new Unit(2, UnitTypeEnum.Inch);
            table.Cols[1].Width = new Unit(1, UnitTypeEnum.Inch);
            table.Cells[0, 0].Text = "Region";
            table.Cells[0, 1].Text = "Sales";
            doc.Body.Children.Add(table);
            second = new RenderText(doc) { Text = "Second page", BreakBefore = BreakEnum.Page };
            doc.Body.Children.Add(second);
            Assert.Equal(2, doc.Pages.Count);
            return doc;
        }

        [Fact]
        public void PaginatedExportFindsAnObjectOnlyOnItsPage()
        {
            RenderText second;
            RenderTable table;
            var exporter = new HtmlExporter { Document = TwoPageDocument(out second, out table), Paginated = true };

            exporter.PageIndex = 0;
            Assert.False(exporter.InPage(second));
            Assert.True(exporter.InPage(table));
            exporter.PageIndex = 1;
            Assert.True(exporter.InPage(second));
        }

        [Fact]
        public void PaginatedExportFindsATableCellsContentOnItsTablesPage()
        {
            RenderText second;
            RenderTable table;
            var exporter = new HtmlExporter { Document = TwoPageDocument(out second, out table), Paginated = true };

            // A cell's content is laid out by its table's fragment (not as a child of it).
            exporter.PageIndex = 0;
            Assert.True(exporter.InPage(table.Cells[0, 1].RenderObject));
            exporter.PageIndex = 1;
            Assert.False(exporter.InPage(table.Cells[0, 1].RenderObject));
        }

        [Fact]
        public void TableCellBoundsAreInTheExportersUnit()
        {
            RenderText second;
            RenderTable table;
            var exporter = new HtmlExporter { Document = TwoPageDocument(out second, out table) };

            RectangleD bounds = exporter.GetTableCellBounds(table.Cells[0, 1]);
            Assert.Equal(144, bounds.X, 3);
            Assert.Equal(72, bounds.Width, 3);
            Assert.True(bounds.Height > 0);
        }

        [Fact]
        public void RenderBoundsAreInTheExportersUnit()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText(doc) { Text = "Hello", Width = new Unit(2, UnitTypeEnum.Inch) };
            doc.Body.Children.Add(text);
            Assert.Equal(1, doc.Pages.Count);
            var exporter = new HtmlExporter { Document = doc };

            // The layout's fragment bounds (points) are read in the document's resolved unit, then in the exporter's (points).
            RectangleD bounds = exporter.GetRenderBounds(text);
            Assert.Equal(144, bounds.Width, 3);
        }

        [Fact]
        public void PageTagsAreReplacedWithTheExportedPagesNumbers()
        {
            RenderText second;
            RenderTable table;
            var exporter = new HtmlExporter { Document = TwoPageDocument(out second, out table), PageIndex = 1 };

            var text = new StringBuilder("[PageNo] of [PageCount]");
            exporter.TextReplaces(text, null);
            Assert.Equal("2 of 2", text.ToString());
        }
    
        [Fact]
        public void GridLinesAreTheStylesGridLinesNotItsOtherValues()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText(doc) { Text = "Centered" };
            text.Style.TextAlignVert = AlignVertEnum.Center;
            Assert.False(ComplexExporter.IsGridLines(text.Style, null));
            var table = new RenderTable(doc);
            table.Style.GridLines = LineDef.Default;
            Assert.True(ComplexExporter.IsGridLines(table.Style, null));
        }
    }
}
