using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.Win.FlexGrid;
using Xunit;

public class ExcelTests
{
    static DataTable Products()
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Price", typeof(decimal));
        table.Rows.Add("Chai", 18m);
        table.Rows.Add("Chang", 19m);
        table.Rows.Add("Aniseed Syrup", 10m);
        return table;
    }

    [Fact]
    public void SavesAndLoadsWorkbook()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        try
        {
            var grid = Controls.Create(() => new C1FlexGrid());
            grid.DataSource = Products();
            // "Chang" is bold on yellow.
            var hot = grid.Styles.Add("Hot");
            hot.Font = new Font(grid.Font, FontStyle.Bold);
            hot.BackColor = Color.Yellow;
            grid.SetCellStyle(2, 1, hot);
            grid.SaveExcel(file);

            var loaded = Controls.Create(() => new C1FlexGrid());
            loaded.LoadExcel(file);
            Assert.Equal(4, loaded.Rows.Count);
            Assert.Equal(new object[] { "Chai", "Chang", "Aniseed Syrup" }, new[] { loaded[1, 1], loaded[2, 1], loaded[3, 1] });
            Assert.Equal(19.0, loaded[2, 2]);

            CellStyle style = loaded.GetCellStyle(2, 1);
            Assert.True(style.Font.Bold);
            Assert.Equal(Color.Yellow.ToArgb(), style.BackColor.ToArgb());
            Assert.False(loaded.GetCellStyle(1, 1).Font.Bold);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void SavesNamedSheetIntoExistingWorkbook()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        try
        {
            var grid = Controls.Create(() => new C1FlexGrid());
            grid.DataSource = Products();
            grid.SaveExcel(file, "Products");
            grid[1, 1] = "Tea";
            // A named sheet is added to the workbook already in the file; saving the same name
            // again replaces that sheet.
            grid.SaveExcel(file, "Changed");
            grid[1, 1] = "Green Tea";
            grid.SaveExcel(file, "Changed");

            Assert.Equal(new[] { "Products", "Changed" }, grid.LoadExcelSheetNames(file));
            var loaded = Controls.Create(() => new C1FlexGrid());
            loaded.LoadExcel(file, "Products");
            Assert.Equal("Chai", loaded[1, 1]);
            loaded.LoadExcel(file, "Changed");
            Assert.Equal("Green Tea", loaded[1, 1]);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ExcludeEmptyRowsKeepsRowsOfNumbers()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        try
        {
            var table = new DataTable();
            table.Columns.Add("Price", typeof(decimal));
            table.Rows.Add(18m);
            table.Rows.Add(DBNull.Value);
            table.Rows.Add(10m);
            var grid = Controls.Create(() => new C1FlexGrid());
            grid.DataSource = table;
            grid.SaveExcel(file, FileFlags.ExcludeEmptyRows);

            // Only the row without a value is left out.
            var loaded = Controls.Create(() => new C1FlexGrid());
            loaded.LoadExcel(file);
            Assert.Equal(3, loaded.Rows.Count);
            Assert.Equal(new object[] { 18.0, 10.0 }, new[] { loaded[1, 1], loaded[2, 1] });
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void PlainIntegerFormatKeepsOneDigit()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        try
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            var table = new DataTable();
            table.Columns.Add("Qty", typeof(int));
            table.Rows.Add(5);
            var grid = Controls.Create(() => new C1FlexGrid());
            grid.DataSource = table;
            grid.Cols["Qty"].Format = "D";
            grid.SaveExcel(file);

            // "D" shows 5 as "5", so the sheet gets "0", not the culture's two places ("00").
            using (var book = new ClosedXML.Excel.XLWorkbook(file))
                Assert.Equal("0", book.Worksheet(1).Cell(1, 1).Style.NumberFormat.Format);
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            File.Delete(file);
        }
    }

    [Fact]
    public void SavesCellImagesBesideMergedRanges()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        try
        {
            var grid = Controls.Create(() => new C1FlexGrid());
            grid.Rows.Count = 4;
            grid.Cols.Count = 4;
            grid.AllowMerging = AllowMergingEnum.Custom;
            grid[1, 1] = grid[1, 2] = "Merged";
            grid.MergedRanges.Add(1, 1, 1, 2);
            using (var image = new Bitmap(8, 8))
            {
                grid.SetCellImage(2, 2, image);
                grid.SaveExcel(file, FileFlags.SaveMergedRanges);
            }

            // The merged block is kept, and the image of the cell outside it too.
            using (var book = new ClosedXML.Excel.XLWorkbook(file))
            {
                var sheet = book.Worksheet(1);
                Assert.Equal("A1:B1", sheet.MergedRanges.Single().RangeAddress.ToString());
                Assert.Single(sheet.Pictures);
            }
        }
        finally
        {
            File.Delete(file);
        }
    }
}
