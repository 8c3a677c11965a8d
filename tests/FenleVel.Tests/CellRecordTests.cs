using System;
using System.IO;
using C1.C1Excel;
using Xunit;

namespace FenleVel.Tests
{
    public class CellRecordTests
    {
        // Writes the sheet's worksheet substream and loads it into a new sheet of the same book.
        static XLSheet RoundTrip(XLSheet sheet, out byte[] bytes)
        {
            var ms = new MemoryStream();
            sheet.Save(new BiffWriter(ms));
            bytes = ms.ToArray();
            var copy = new XLSheet(sheet.Book);
            sheet.Book.Sheets.Add(copy);
            copy.Load(new BiffReader(new MemoryStream(bytes)));
            return copy;
        }

        [Fact]
        public void SheetValuesSurviveSaveAndLoad()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            var dateStyle = new XLStyle(book) { Format = "m/d/yyyy" };
            sheet[0, 0].Value = "Name";
            sheet[0, 1].Value = 42;
            sheet[0, 2].Value = 2.5;
            sheet[0, 3].Value = true;
            sheet[1, 0].SetValue(new DateTime(2024, 2, 29), dateStyle);
            sheet[1, 1].Value = new Exception("#DIV/0!");
            sheet[1, 2].Value = double.NaN;
            sheet[2, 0].Value = 1; sheet[2, 1].Value = 2; sheet[2, 2].Value = 3;

            var copy = RoundTrip(sheet, out _);

            Assert.Equal("Name", copy[0, 0].Value);
            Assert.Equal(42.0, copy[0, 1].Value);
            Assert.Equal(2.5, copy[0, 2].Value);
            Assert.Equal(true, copy[0, 3].Value);
            Assert.Equal(new DateTime(2024, 2, 29), copy[1, 0].Value);
            Assert.Same(dateStyle, copy[1, 0].Style);
            Assert.Equal("#DIV/0!", ((Exception)copy[1, 1].Value).Message);
            Assert.Equal("#N/A!", ((Exception)copy[1, 2].Value).Message);
            Assert.Equal(new object[] { 1.0, 2.0, 3.0 }, new[] { copy[2, 0].Value, copy[2, 1].Value, copy[2, 2].Value });
        }

        [Fact]
        public void FormulaKeepsTokensAndCachedResult()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            var tokens = new byte[] { 0x1E, 0x02, 0x00, 0x1E, 0x03, 0x00, 0x03 }; // 2+3
            sheet[0, 0]._formula = new BiffFormula(sheet) { Data = tokens };
            sheet[0, 0].Value = 5.0;
            sheet[0, 1]._formula = new BiffFormula(sheet) { Data = tokens };
            sheet[0, 1].Value = "text";
            sheet[0, 2].Value = 7;

            var copy = RoundTrip(sheet, out _);

            Assert.Equal(tokens, copy[0, 0]._formula.Data);
            Assert.Equal(5.0, copy[0, 0].Value);
            Assert.Equal("text", copy[0, 1].Value);
            Assert.Equal(7.0, copy[0, 2].Value);
        }

        [Fact]
        public void LongTextIsSplitIntoContinueRecordsAndJoinedOnRead()
        {
            var book = new C1XLBook();
            string text = new string('x', 9000) + "\u0416";
            book.Sheets[0][0, 0].Value = text;
            byte[] bytes;
            var copy = RoundTrip(book.Sheets[0], out bytes);
            Assert.Equal(text, copy[0, 0].Value);
        }
    }
}
