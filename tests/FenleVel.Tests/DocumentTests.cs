using System;
using System.Drawing;
using System.Linq;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>The print document engine of C1.FenleVel (204's engine files read under this namespace).</summary>
    public class DocumentTests
    {
        [Fact]
        public void TableRowsFlowIntoPagesWithTheirHeader()
        {
            var doc = new C1PrintDocument();
            var table = new RenderTable(doc);
            table.Cells[0, 0].Text = "No";
            table.Cells[0, 1].Text = "Item";
            for (int r = 1; r <= 120; r++)
            {
                table.Cells[r, 0].Text = r.ToString();
                table.Cells[r, 1].Text = "item " + r;
            }
            table.RowGroups[0, 1].Header = TableHeaderEnum.All;
            doc.Body.Children.Add(table);
            Assert.True(doc.Pages.Count > 1);
            Assert.All(doc.Pages, p => Assert.Equal(new[] { "No", "Item" }, p.GetText().Take(2)));
            var numbers = doc.Pages.SelectMany(p => p.GetText().Skip(2).Where((t, i) => i % 2 == 0)).Select(int.Parse);
            Assert.Equal(Enumerable.Range(1, 120), numbers);
        }

        [Fact]
        public void ParagraphLinesFillTheColumnWidth()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat("The quick brown fox jumps over the lazy dog.", 20)) };
            doc.Body.Children.Add(text);
            var fragment = (RenderTextFragment)doc.Pages[0].Items[0].Fragment;

            // The first line with the next line's first word (measured in points) is wider than the column.
            string longer = fragment.Lines[0] + " " + fragment.Lines[1].Split(' ')[0];
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
                Assert.True(g.MeasureString(longer, text.Style.Font, PointF.Empty, StringFormat.GenericTypographic).Width * 72f / g.DpiX > fragment.Width);
        }

        [Fact]
        public void ChildHeightInPercentIsOfItsFixedHeightParent()
        {
            var doc = new C1PrintDocument();
            var area = new RenderArea(doc) { Height = "2in" };
            area.Children.Add(new RenderText(doc) { Text = "Half", Height = "50%" });
            doc.Body.Children.Add(area);

            RenderFragment child = doc.Pages[0].Items[0].Fragment.Children[0];
            Assert.Equal(72f, child.Height, 2);
        }

        [Fact]
        public void ObjectBelowATableStartsBelowItsBottomGridLine()
        {
            var doc = new C1PrintDocument();
            var table = new RenderTable(doc);
            table.Style.GridLines = LineDef.Default;
            table.Cells[0, 0].Text = "North";
            doc.Body.Children.Add(table);
            doc.Body.Children.Add(new RenderImage(new Bitmap(20, 10)));

            var items = doc.Pages[0].Items;
            var tableFragment = (RenderTableFragment)items[0].Fragment;
            // The grid line is centred on the last row's bottom: its lower half is the table's too.
            float lineBottom = items[0].Location.Y + tableFragment.RowHeights.Sum() + RenderFragment.GetPenWidth(LineDef.Default) / 2;
            Assert.True(items[1].Location.Y >= lineBottom - 0.01f);
        }

        [Fact]
        public void PageDrawsTextAsWideAsItIsMeasured()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText(doc) { Text = "The quick brown fox jumps over the lazy dog." };
            doc.Body.Children.Add(text);
            var item = doc.Pages[0].Items[0];

            float width, right = 0;
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
                width = g.MeasureString(text.Text, text.Style.Font, PointF.Empty, StringFormat.GenericTypographic).Width * 72f / g.DpiX;
            // At 72 dpi a pixel is a point.
            using (var page = doc.Pages[0].ToBitmap(72))
                for (int y = (int)item.Location.Y; y < item.Location.Y + 12; y++)
                    for (int x = (int)item.Location.X; x < page.Width; x++)
                        if (page.GetPixel(x, y).R < 128)
                            right = Math.Max(right, x);
            Assert.InRange(right - item.Location.X, width * 0.9f, width * 1.1f);
        }
    }
}
