using System;
using System.Collections.Generic;
using System.IO;
using C1.C1Excel;
using Xunit;

namespace FenleVel.Tests
{
    public class CellRuleTests
    {
        static XLSheet RoundTrip(XLSheet sheet, List<BiffCode> codes = null)
        {
            var ms = new MemoryStream();
            sheet.Save(new BiffWriter(ms));
            if (codes != null)
            {
                var br = new BiffReader(new MemoryStream(ms.ToArray()));
                do { br.Read(); codes.Add(br.Code); } while (br.Code != BiffCode.EOF);
            }
            var copy = new XLSheet(sheet.Book);
            copy.Load(new BiffReader(new MemoryStream(ms.ToArray())));
            return copy;
        }

        [Fact]
        public void NumbersKeepTheirValueWhicheverRecordFormIsChosen()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            object[] values = { -5, 1 << 30, 0.1f, 1e300, 7m };
            for (int i = 0; i < values.Length; i++) sheet[i, 0].Value = values[i];
            var codes = new List<BiffCode>();
            var copy = RoundTrip(sheet, codes);
            Assert.Equal(new object[] { -5.0, (double)(1 << 30), 0.1, 1e300, 7.0 },
                new[] { copy[0, 0].Value, copy[1, 0].Value, copy[2, 0].Value, copy[3, 0].Value, copy[4, 0].Value });
            Assert.Equal(new[] { BiffCode.BOF, BiffCode.DIMENSIONS, BiffCode.RK, BiffCode.NUMBER, BiffCode.NUMBER, BiffCode.NUMBER, BiffCode.RK, BiffCode.WINDOW2, BiffCode.EOF }, codes.ToArray());
            // RK forms written by the spreadsheet program: integer/100 and a double's high word.
            Assert.Equal(0.02, BiffReader.ToRK(0x0B));
            Assert.Equal(3.5, BiffReader.ToRK(0x400C0000));
        }

        [Fact]
        public void RunsOfCellsShareOneRecordWithTheirLastColumn()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            var style = new XLStyle(book) { Format = "0.00" };
            sheet[0, 0].Value = 1; sheet[0, 1].Value = 2; sheet[0, 2].Value = 3;
            sheet[1, 0].Style = style; sheet[1, 1].Style = style; sheet[1, 2].Style = style;
            var codes = new List<BiffCode>();
            var copy = RoundTrip(sheet, codes);
            Assert.Equal(new[] { BiffCode.BOF, BiffCode.DIMENSIONS, BiffCode.MULRK, BiffCode.MULBLANK, BiffCode.WINDOW2, BiffCode.EOF }, codes.ToArray());
            Assert.Equal(3.0, copy[0, 2].Value);
            Assert.Same(style, copy[1, 2].Style);
            Assert.Null(copy.GetCell(2, 0));
        }

        [Fact]
        public void OnlyDateFormatsTurnNumbersIntoDates()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            string[] formats = { "0.00", "[Red]0.00", "\"Day\" 0", "h:mm AM/PM", "d-mmm-yy" };
            for (int i = 0; i < formats.Length; i++)
                sheet[i, 0].SetValue(45000.25, new XLStyle(book) { Format = formats[i] });
            var copy = RoundTrip(sheet);
            Assert.Equal(45000.25, copy[0, 0].Value);
            Assert.Equal(45000.25, copy[1, 0].Value);
            Assert.Equal(45000.25, copy[2, 0].Value);
            Assert.Equal(new DateTime(2023, 3, 15, 6, 0, 0), copy[3, 0].Value);
            Assert.Equal(new DateTime(2023, 3, 15, 6, 0, 0), copy[4, 0].Value);
        }

        [Fact]
        public void SerialsBeforeMarch1900SkipTheMissingLeapDay()
        {
            Assert.Equal(59.0, XLCell.ToExcelDate(new DateTime(1900, 2, 28)));
            Assert.Equal(61.0, XLCell.ToExcelDate(new DateTime(1900, 3, 1)));
            Assert.Equal(new DateTime(1900, 2, 28), XLCell.FromExcelDate(59, false));
            Assert.Equal(new DateTime(1900, 3, 1), XLCell.FromExcelDate(61, false));
        }

        [Fact]
        public void NeighbouringCellsWithOneLinkWriteOneLinkBlock()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            for (int r = 0; r < 2; r++)
                for (int c = 0; c < 2; c++)
                    sheet[r, c].Hyperlink = "http://localhost/";
            sheet[2, 0].Hyperlink = "http://localhost/";
            var ms = new MemoryStream();
            sheet.Save(new BiffWriter(ms));
            var blocks = new List<string>();
            var br = new BiffReader(new MemoryStream(ms.ToArray()));
            for (br.Read(); br.Code != BiffCode.EOF; br.Read())
                if (br.Code == BiffCode.HLINK)
                    blocks.Add(string.Join(",", br.ReadUInt16(), br.ReadUInt16(), br.ReadUInt16(), br.ReadUInt16()));
            // Row 2 matches only one of the two columns, so it gets its own block.
            Assert.Equal(new[] { "0,1,0,1", "2,2,0,0" }, blocks);
        }

        [Fact]
        public void OverlappingMergesAreClippedOrDropped()
        {
            var book = new C1XLBook();
            var merged = book.Sheets[0].MergedCells;
            var a = merged.Add(0, 0, 2, 4);   // rows 0-1, columns 0-3
            var b = merged.Add(0, 2, 2, 4);   // rows 0-1, columns 2-5: a keeps columns 0-1
            Assert.Equal(new[] { 0, 1 }, new[] { a.ColumnFrom, a.ColumnTo });
            var c = merged.Add(0, 0, 2, 2);   // covers what is left of a
            Assert.Equal(2, merged.Count);
            Assert.Same(b, merged[0]);
            Assert.Same(c, merged[1]);
            Assert.Null(merged.Add(0, 0, 0, 3));
        }

        [Fact]
        public void MergeInsertedFirstReplacesALaterMergeItCovers()
        {
            var book = new C1XLBook();
            var merged = book.Sheets[0].MergedCells;
            var a = merged.Add(0, 0, 2, 2);   // rows 0-1
            merged.Add(4, 0, 2, 2);           // rows 4-5, covered by c
            var c = merged.Insert(0, new XLCellRange(4, 6, 0, 1));
            Assert.Equal(2, merged.Count);
            Assert.Same(c, merged[0]);
            Assert.Same(a, merged[1]);
        }
    }
}
