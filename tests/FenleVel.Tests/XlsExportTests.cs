using System.Drawing;
using System.IO;
using System.Linq;
using C1.FenleVel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The export of a document's pages to XLS, opened with a served spreadsheet reader (NPOI).</summary>
    public class XlsExportTests
    {
        /// <summary>The document of the PDF and RTF export tests: a heading, a paragraph over two pages, a table, a page header.</summary>
        static C1PrintDocument MakeDocument()
        {
            var doc = new C1PrintDocument();
            doc.PageLayouts.Default.PageHeader = new RenderText(doc) { Text = "Report page [PageNo] of [PageCount]" };
            var heading = new RenderText(doc) { Text = "Quarterly report" };
            heading.Style.Font = new Font("Arial", 16, FontStyle.Bold);
            doc.Body.Children.Add(heading);
            doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat("The quick brown fox jumps over the lazy dog", 140)) });
            var table = new RenderTable(doc);
            table.Style.GridLines = LineDef.Default;
            table.Cells[0, 0].Text = "Region";
            table.Cells[0, 1].Text = "Sales";
            table.Cells[1, 0].Text = "North";
            table.Cells[1, 1].Text = "1200";
            doc.Body.Children.Add(table);
            return doc;
        }

        static ICell Find(ISheet sheet, string text)
        {
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                    continue;
                foreach (ICell cell in row.Cells)
                    if (cell.CellType == CellType.String && cell.StringCellValue == text)
                        return cell;
            }
            return null;
        }

        [Fact]
        public void XlsHasASheetPerPageWithTheTextInCellsByPosition()
        {
            var doc = MakeDocument();
            doc.DocumentInfo.Author = "Sales office";
            var ms = new MemoryStream();
            doc.Export(ms, "xls");
            var book = new HSSFWorkbook(new MemoryStream(ms.ToArray()));

            Assert.Equal(2, book.NumberOfSheets);
            Assert.Equal("Sales office", book.SummaryInformation.Author);
            ISheet first = book.GetSheetAt(0), second = book.GetSheetAt(1);
            ICell header = Find(first, "Report page 1 of 2");
            ICell heading = Find(first, "Quarterly report");
            Assert.NotNull(header);
            Assert.NotNull(heading);
            Assert.True(heading.CellStyle.GetFont(book).IsBold);
            // Below the header, in the column of the body's left edge.
            Assert.True(heading.RowIndex > header.RowIndex);
            Assert.Equal(header.ColumnIndex, heading.ColumnIndex);
            Assert.NotNull(Find(second, "Report page 2 of 2"));
            // The table keeps its grid: a row's cells side by side, the next row right below.
            ICell region = Find(second, "Region"), sales = Find(second, "Sales"), north = Find(second, "North"), amount = Find(second, "1200");
            Assert.Equal(region.RowIndex, sales.RowIndex);
            Assert.Equal(region.ColumnIndex + 1, sales.ColumnIndex);
            Assert.Equal(north.RowIndex, amount.RowIndex);
            Assert.Equal(region.RowIndex + 1, north.RowIndex);
            Assert.Equal(region.ColumnIndex, north.ColumnIndex);
            Assert.Equal(sales.ColumnIndex, amount.ColumnIndex);
            // The table's grid lines are the borders of its cells; the text has none.
            Assert.Equal(BorderStyle.Thin, north.CellStyle.BorderTop);
            Assert.Equal(BorderStyle.Thin, north.CellStyle.BorderLeft);
            Assert.Equal(BorderStyle.Thin, amount.CellStyle.BorderLeft);
            Assert.Equal(BorderStyle.None, heading.CellStyle.BorderTop);
            // Rows as high as the gaps between the texts: the heading's row is taller than a body line's.
            Assert.True(first.GetRow(heading.RowIndex).HeightInPoints > first.GetRow(heading.RowIndex + 1).HeightInPoints);
        }
    }
}
