using System;
using System.Drawing;
using System.IO;
using C1.C1Excel;
using NPOI.HSSF.UserModel;
using Xunit;

namespace FenleVel.Tests
{
    // A book saved as a whole .xls, opened with a served spreadsheet reader (NPOI).
    public class WorkbookTests
    {
        static HSSFWorkbook SaveAndOpen(C1XLBook book)
        {
            var ms = new MemoryStream();
            book.Save(ms);
            return new HSSFWorkbook(new MemoryStream(ms.ToArray()));
        }

        [Fact]
        public void SavedBookOpensWithValuesAndBoldFont()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            sheet.Name = "Orders";
            var bold = new XLStyle(book) { Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold) };
            var date = new XLStyle(book) { Format = "yyyy-mm-dd" };
            sheet[0, 0].SetValue("Item", bold);
            sheet[0, 1].SetValue("Price", bold);
            sheet[1, 0].Value = "Paper";
            sheet[1, 1].Value = 2.75;
            sheet[1, 2].Value = 12;
            sheet[1, 3].SetValue(new DateTime(2024, 2, 29), date);
            sheet[2, 0].Value = "Paper";
            sheet[2, 1].Hyperlink = "http://localhost/paper";

            var xls = SaveAndOpen(book);

            Assert.Equal(1, xls.NumberOfSheets);
            Assert.Equal("Orders", xls.GetSheetName(0));
            var s = xls.GetSheetAt(0);
            Assert.Equal("Item", s.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("Paper", s.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal("http://localhost/paper", s.GetRow(2).GetCell(1).Hyperlink.Address);
            Assert.Equal(2.75, s.GetRow(1).GetCell(1).NumericCellValue);
            Assert.Equal(12.0, s.GetRow(1).GetCell(2).NumericCellValue);
            var dateCell = s.GetRow(1).GetCell(3);
            Assert.Equal("yyyy-mm-dd", dateCell.CellStyle.GetDataFormatString());
            Assert.Equal(new DateTime(2024, 2, 29), dateCell.DateCellValue);
            var headerFont = s.GetRow(0).GetCell(1).CellStyle.GetFont(xls);
            Assert.True(headerFont.IsBold);
            Assert.Equal(12.0, headerFont.FontHeightInPoints);
            Assert.False(s.GetRow(1).GetCell(0).CellStyle.GetFont(xls).IsBold);
        }

        [Fact]
        public void LargeBookOfTwoSheetsOpensAndLoadsBack()
        {
            // Over 8 KB of shared strings (CONTINUE records) and a stream kept in regular sectors.
            var book = new C1XLBook();
            book.Sheets.Add(new XLSheet(book) { Name = "Second" });
            for (int r = 0; r < 1500; r++)
                book.Sheets[r % 2][r / 2, 0].Value = "Text number " + r;

            var xls = SaveAndOpen(book);

            Assert.Equal(new[] { "Sheet1", "Second" }, new[] { xls.GetSheetName(0), xls.GetSheetName(1) });
            Assert.Equal("Text number 1498", xls.GetSheetAt(0).GetRow(749).GetCell(0).StringCellValue);
            Assert.Equal("Text number 1499", xls.GetSheetAt(1).GetRow(749).GetCell(0).StringCellValue);
            var ms = new MemoryStream();
            book.Save(ms);
            var copy = new C1XLBook();
            copy.Load(new MemoryStream(ms.ToArray()));
            Assert.Equal("Text number 1499", copy.Sheets[1][749, 0].Value);
        }

        [Fact]
        public void SavedBookLoadsBack()
        {
            var book = new C1XLBook();
            book.Sheets[0].Name = "Prices";
            var bold = new XLStyle(book) { Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold) };
            book.Sheets[0][0, 0].SetValue("Total", bold);
            book.Sheets[0][0, 1].Value = 19.5;
            book.Sheets[0][1, 0].SetValue(new DateTime(2025, 7, 4), new XLStyle(book) { Format = "d-mmm-yy" });
            var ms = new MemoryStream();
            book.Save(ms);

            var copy = new C1XLBook();
            copy.Load(new MemoryStream(ms.ToArray()));

            var sheet = copy.Sheets[0];
            Assert.Equal("Prices", sheet.Name);
            Assert.Equal("Total", sheet[0, 0].Value);
            Assert.True(sheet[0, 0].Style.Font.Bold);
            Assert.Equal(19.5, sheet[0, 1].Value);
            Assert.Equal(new DateTime(2025, 7, 4), sheet[1, 0].Value);
        }

        [Fact]
        public void BookWrittenByAnotherProgramLoads()
        {
            // A shared string with formatting runs (rich text) before a plain one, and a date in
            // the built-in date format.
            var npoi = new HSSFWorkbook();
            var s = npoi.CreateSheet("Data");
            var rich = new HSSFRichTextString("Bold start");
            var font = npoi.CreateFont();
            font.IsBold = true;
            rich.ApplyFont(0, 4, font);
            s.CreateRow(0).CreateCell(0).SetCellValue(rich);
            s.GetRow(0).CreateCell(1).SetCellValue("plain");
            var dateStyle = npoi.CreateCellStyle();
            dateStyle.DataFormat = 14;
            var dateCell = s.CreateRow(1).CreateCell(0);
            dateCell.SetCellValue(new DateTime(2023, 12, 31));
            dateCell.CellStyle = dateStyle;
            var ms = new MemoryStream();
            npoi.Write(ms);

            var book = new C1XLBook();
            book.Load(new MemoryStream(ms.ToArray()));

            var sheet = book.Sheets[0];
            Assert.Equal("Data", sheet.Name);
            Assert.Equal("Bold start", sheet[0, 0].Value);
            Assert.Equal("plain", sheet[0, 1].Value);
            Assert.Equal(new DateTime(2023, 12, 31), sheet[1, 0].Value);
        }
    }
}
