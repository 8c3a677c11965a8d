using System.Drawing;
using System.IO;
using C1.C1Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The cell formats the XLS export lays pages out with, in a saved .xls opened with NPOI.</summary>
    public class XlsCellFormatTests
    {
        [Fact]
        public void SavedBookHasTheSizesAlignmentFillBordersAndMergedCells()
        {
            var book = new C1XLBook();
            var sheet = book.Sheets[0];
            var style = new XLStyle(book)
            {
                AlignHorz = XLAlignHorzEnum.Center,
                AlignVert = XLAlignVertEnum.Top,
                WordWrap = true,
                ForeColor = Color.FromArgb(0, 0, 200),
                BackColor = Color.FromArgb(255, 255, 0),
                BorderBottom = XLLineStyleEnum.Medium,
                BorderColorBottom = Color.FromArgb(200, 0, 0),
            };
            sheet[1, 1].SetValue("Total", style);
            sheet[1, 2].Value = "plain";
            sheet.Rows[1].Height = 600;
            sheet.Columns[1].Width = 2100;
            sheet.MergedCells.Add(1, 1, 2, 1);

            var ms = new MemoryStream();
            book.Save(ms);
            var xls = new HSSFWorkbook(new MemoryStream(ms.ToArray()));
            var s = xls.GetSheetAt(0);
            Assert.Equal("Sheet1", xls.GetSheetName(0));
            Assert.Equal(30f, s.GetRow(1).HeightInPoints);
            Assert.Equal(2100 * 256 / 105, s.GetColumnWidth(1));
            var cell = s.GetRow(1).GetCell(1);
            Assert.Equal("Total", cell.StringCellValue);
            var cs = (HSSFCellStyle)cell.CellStyle;
            Assert.Equal(HorizontalAlignment.Center, cs.Alignment);
            Assert.Equal(VerticalAlignment.Top, cs.VerticalAlignment);
            Assert.True(cs.WrapText);
            Assert.Equal(FillPattern.SolidForeground, cs.FillPattern);
            var palette = xls.GetCustomPalette();
            Assert.Equal(new byte[] { 255, 255, 0 }, palette.GetColor(cs.FillForegroundColor).RGB);
            Assert.Equal(BorderStyle.Medium, cs.BorderBottom);
            Assert.Equal(new byte[] { 200, 0, 0 }, palette.GetColor(cs.BottomBorderColor).RGB);
            Assert.Equal(BorderStyle.None, cs.BorderTop);
            Assert.Equal(new byte[] { 0, 0, 200 }, palette.GetColor(cs.GetFont(xls).Color).RGB);
            // A cell without a style keeps the general alignment and no fill.
            var plain = (HSSFCellStyle)s.GetRow(1).GetCell(2).CellStyle;
            Assert.Equal(HorizontalAlignment.General, plain.Alignment);
            Assert.Equal(FillPattern.NoFill, plain.FillPattern);
            Assert.Equal(1, s.NumMergedRegions);
            var merged = s.GetMergedRegion(0);
            Assert.Equal(1, merged.FirstRow);
            Assert.Equal(2, merged.LastRow);
            Assert.Equal(1, merged.FirstColumn);
            Assert.Equal(1, merged.LastColumn);
        }

        [Fact]
        public void SavedBookHasThePicturesAnchoredAtTheirCells()
        {
            var book = new C1XLBook();
            var image = new Bitmap(40, 20);
            using (var g = Graphics.FromImage(image))
                g.Clear(Color.SteelBlue);
            // On the first sheet a shape from cell (1, 1), 300 twips right and 100 down, 600 x 300 twips; on a second
            // sheet a picture held by cell (2, 0).
            var sheet = book.Sheets[0];
            sheet[0, 0].Value = "Chart";
            sheet.Columns[1].Width = 1200;
            sheet.Rows[1].Height = 200;
            var shape = new XLPictureShape(image, 300, 100, 600, 300) { _row = 1, _col = 1 };
            sheet.Shapes.Add(shape);
            var second = new XLSheet(book);
            book.Sheets.Add(second);
            second[2, 0].Value = new XLPictureShape(image, 0, 0, 600, 300);

            var ms = new MemoryStream();
            book.Save(ms);
            var xls = new HSSFWorkbook(new MemoryStream(ms.ToArray()));
            Assert.Equal(2, xls.GetAllPictures().Count);
            Assert.Equal("image/png", ((HSSFPictureData)xls.GetAllPictures()[0]).MimeType);
            var picture = (HSSFPicture)((HSSFPatriarch)xls.GetSheetAt(0).DrawingPatriarch).Children[0];
            var anchor = (HSSFClientAnchor)picture.Anchor;
            Assert.Equal(1, anchor.Col1);
            Assert.Equal(300 * 1024 / 1200, anchor.Dx1);
            Assert.Equal(1, anchor.Row1);
            Assert.Equal(100 * 256 / 200, anchor.Dy1);
            // 300 + 600 twips end 900 twips into the 1200 twips wide column; 100 + 300 twips end 200 twips into the
            // next row, of the default height (255 twips).
            Assert.Equal(1, anchor.Col2);
            Assert.Equal(900 * 1024 / 1200, anchor.Dx2);
            Assert.Equal(2, anchor.Row2);
            Assert.Equal(200 * 256 / 255, anchor.Dy2);
            var other = (HSSFPicture)((HSSFPatriarch)xls.GetSheetAt(1).DrawingPatriarch).Children[0];
            Assert.Equal(2, ((HSSFClientAnchor)other.Anchor).Row1);
            Assert.Equal(2, other.PictureIndex);
        }
    }
}
