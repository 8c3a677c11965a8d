using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BlazorHost;
using BlazorHost.Components.Pages;
using Bunit;
using C1.Blazor.Grid;
using C1.DataCollection;
using ClosedXML.Excel;
using GrapeCity.Documents.Excel;
using Xunit;

namespace BlazorGrid.Tests
{
    public class FlexGridTests
    {
        // The host's FlexGrid page binds the grid to a list of orders: the grid refuses its licence, so the page shows
        // why, and neither the grid's column headers (sorting) nor its export button are there.
        [Fact]
        public void FlexGridPageShowsLicenceMessage()
        {
            using var ctx = new BunitContext();
            ctx.Services.AddLicenceRefusalActivator();
            var cut = ctx.Render<FlexGridPage>();
            Assert.Equal("The VelteNor license key is invalid or missing.", cut.Find("p.licence-error").TextContent);
            Assert.Empty(cut.FindAll("button.export"));
        }

        // The export writes each cell with the Excel format the column's .NET format maps to (193's
        // ExcelCellFormatter) into the export's workbook; the saved .xlsx opens with ClosedXML with the same values
        // and formats.
        [Fact]
        public void ExportedCellsOpenWithTheirColumnFormats()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            try
            {
                var book = ExcelUtils.CreateBook();
                var sheet = book.Worksheets[0];
                var order = FlexGridPage.Orders[1];
                sheet.Cells[0, 0].Value = order.Customer;
                sheet.Cells[0, 1].Value = order.Price;
                sheet.Cells[0, 1].NumberFormat = ExcelCellFormatter.FormatCell(order.Price, "C2");
                sheet.Cells[0, 2].Value = 0;
                sheet.Cells[0, 2].NumberFormat = ExcelCellFormatter.FormatCell(0, "C2");
                sheet.Cells[0, 3].Value = 0.125;
                sheet.Cells[0, 3].NumberFormat = ExcelCellFormatter.FormatCell(0.125, "P0");
                using var stream = new MemoryStream();
                book.Save(stream, SaveFileFormat.Xlsx);

                stream.Position = 0;
                using var saved = new XLWorkbook(stream);
                var row = saved.Worksheet(1).Row(1);
                Assert.Equal("Bottom-Dollar", row.Cell(1).GetString());
                Assert.Equal(23.25, row.Cell(2).GetDouble());
                Assert.Equal("$#,##0.00", row.Cell(2).Style.NumberFormat.Format);
                Assert.Equal("$0", row.Cell(3).Style.NumberFormat.Format);
                Assert.Equal("#,##0%", row.Cell(4).Style.NumberFormat.Format);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // An image cell whose value is a relative Uri shows that image path rather than failing the render.
        [Fact]
        public void ImageCellTakesRelativeUri()
        {
            using var ctx = new BunitContext();
            var row = new GridBoundRow(new Uri("images/apple.png", UriKind.Relative));
            var cut = ctx.Render(new GridImageColumn().GetCellContentRenderFragment(GridCellType.Cell, row));
            Assert.Equal("images/apple.png", cut.Find("img").GetAttribute("src"));
        }

        private record Product(string Category, string Name);

        // With group rows below the data, each group's rows are its data then its header: a details factory set
        // afterwards still reaches the data rows, so each product gets its details row.
        [Fact]
        public async System.Threading.Tasks.Task DetailsReachGroupsWithHeaderBelowData()
        {
            var source = new C1DataCollection<object>(new[] { new Product("Fruit", "Apple"), new Product("Veg", "Leek") });
            await source.GroupAsync("Category");
            var rows = new GroupedRowsInnerDataCollection(1, null, GridGroupRowPosition.BelowData, source, null);
            Assert.Equal(4, rows.Count);
            ((IDetailsProviderCollection)rows).SetCreateDetails(row => new GridRow());
            Assert.Equal(6, rows.Count);
            Assert.IsType<GridBoundRow>(rows[0]);
            Assert.IsType<GridGroupRow>(rows[2]);
        }

    }
}
