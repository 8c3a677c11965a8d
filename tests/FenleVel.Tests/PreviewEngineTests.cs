using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.Export;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>
    /// The engine classes the print preview (C1.Win.FenleVel) reads pages, links, print ranges and copied text by
    /// (217's added/Preview) and 217's own PrintingUtil built on them.
    /// </summary>
    public class PreviewEngineTests
    {
        const string Words = "The quick brown fox jumps over the lazy dog";

        [Fact]
        public void PageTextLinesAreTheLinesShownEachBelowTheOther()
        {
            var doc = new C1PrintDocument();
            var heading = new RenderText(doc) { Text = "Quarterly report" };
            heading.Style.TextAlignHorz = AlignHorzEnum.Center;
            doc.Body.Children.Add(heading);
            doc.Body.Children.Add(new RenderText(doc) { Text = string.Join(" ", Enumerable.Repeat(Words, 12)) });
            Page page = doc.Pages[0];

            var lines = page.GetTextLines();
            Assert.Equal(page.GetText().Where(t => t.Length > 0), lines.Select(l => l.Text));
            Assert.Equal(StringAlignment.Center, lines[0].Alignment);
            for (int i = 1; i < lines.Count; i++)
                Assert.True(lines[i].Box.Top >= lines[i - 1].Box.Bottom - 0.01f, "line " + i + " starts above the end of the line before");
            Assert.All(lines, l => Assert.True(new RectangleF(PointF.Empty, page.Size).Contains(l.Box)));
        }

        [Fact]
        public void HyperlinkIsFoundOnItsPageOnlyAndTheLastAddedWinsWhereAreasOverlap()
        {
            var first = new C1HyperlinkInfo(new C1Hyperlink("first"));
            first.AddArea(0, new RectangleD(10, 10, 100, 20));
            var second = new C1HyperlinkInfo(new C1Hyperlink("second"));
            second.AddArea(0, new RectangleD(50, 15, 100, 20));
            second.AddArea(1, new RectangleD(0, 0, 10, 10));
            var map = new C1HyperlinkInfoCollection { first, second };

            Assert.Same(first, map.FindHyperlink(0, new PointD(20, 12)));
            Assert.Same(second, map.FindHyperlink(0, new PointD(60, 20)));
            Assert.Same(second, map.FindHyperlink(1, new PointD(5, 5)));
            Assert.Null(map.FindHyperlink(1, new PointD(20, 12)));
            Assert.Null(map.FindHyperlink(0, new PointD(110, 12)));
        }

        [Fact]
        public void OutputRangeWalksItsPagesInOrderAndEndsWithZero()
        {
            var fromTo = new OutputRange(5, 3);
            Assert.Equal(3, fromTo.PageCount);
            Assert.Equal(new[] { 3, 4, 5 }, Walk(fromTo));

            var selected = new OutputRange(new[] { 7, 2, 7, 0, 4 });
            Assert.Equal(3, selected.PageCount);
            Assert.Equal(new[] { 2, 4, 7 }, Walk(selected));

            Assert.Equal(0, new OutputRange(new int[0]).GetFirstPage());
        }

        static int[] Walk(OutputRange range)
        {
            var pages = new System.Collections.Generic.List<int>();
            for (int p = range.GetFirstPage(); p != 0; p = range.GetNextPage(p))
                pages.Add(p);
            return pages.ToArray();
        }

        [Fact]
        public void ClipboardHtmlOffsetsCountUtf8Bytes()
        {
            var ms = new MemoryStream();
            new EmfTextToHtmlExporter(new[] { new[] { "Größe <1>" }, new[] { "Seite 2" } }).Export(ms);
            string html = Encoding.UTF8.GetString(ms.ToArray());
            Assert.Contains("<p>Größe &lt;1&gt;</p><hr><p>Seite 2</p>", html);

            string clip = ClipboardFormatter.HtmlToClipboard(html);
            byte[] bytes = Encoding.UTF8.GetBytes(clip);
            int Offset(string name) => int.Parse(clip.Split('\n').First(l => l.StartsWith(name + ":")).Substring(name.Length + 1).Trim());
            string Slice(int from, int to) => Encoding.UTF8.GetString(bytes, from, to - from);

            Assert.StartsWith("<html>", Slice(Offset("StartHTML"), Offset("EndHTML")));
            Assert.Equal(bytes.Length, Offset("EndHTML"));
            Assert.Equal("<p>Größe &lt;1&gt;</p><hr><p>Seite 2</p>", Slice(Offset("StartFragment"), Offset("EndFragment")));
        }

        [Fact]
        public void DocumentEndedIsRaisedOnceWhenGenerationEnds()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(doc) { Text = Words });
            int ended = 0;
            bool generatingWhenEnded = true;
            doc.DocumentEnded += (s, e) => { ended++; generatingWhenEnded = doc.IsGenerating; };
            doc.GeneratePages();
            Assert.Equal(1, ended);
            Assert.False(generatingWhenEnded);
        }

        [Fact]
        public void PrintingUtilLaysOutAGeneratedPageByItsPageSettings()
        {
            var doc = new C1PrintDocument();
            doc.PageLayout.PageSettings = new C1PageSettings
            {
                Width = new Unit(8.5, UnitTypeEnum.Inch),
                Height = new Unit(11, UnitTypeEnum.Inch),
                LeftMargin = new Unit(1, UnitTypeEnum.Inch),
                RightMargin = new Unit(0.5, UnitTypeEnum.Inch),
                TopMargin = new Unit(0.75, UnitTypeEnum.Inch),
                BottomMargin = new Unit(0.25, UnitTypeEnum.Inch),
            };
            doc.Body.Children.Add(new RenderText(doc) { Text = Words });

            PrintingUtil.LayoutPage(doc.Pages[0].ResolvedPage, UnitTypeEnum.InHs, 0, 0, out SizeF pageSize, out RectangleF content);
            Assert.Equal(850, pageSize.Width, 1);
            Assert.Equal(1100, pageSize.Height, 1);
            Assert.Equal(100, content.X, 1);
            Assert.Equal(75, content.Y, 1);
            Assert.Equal(700, content.Width, 1);
            Assert.Equal(1000, content.Height, 1);
        }

        [Fact]
        public void ScaledPageCentredOnThePaperStaysInsideThePrintableArea()
        {
            // A square page on letter paper is centred lower down; the printer cannot print the last 1.75 inches.
            var area = new RectangleF(25, 25, 800, 900);
            PrintingUtil.LayoutPrintPage(new SizeF(850, 1100), area, 90, new SizeF(850, 850), new RectangleF(0, 0, 850, 850),
                new C1PrintOptions { PageScaling = PageScalingEnum.Auto, AutoRotate = false },
                out PointF location, out double zoom, out bool rotate);
            Assert.True(location.Y + 850 * zoom <= area.Bottom + 0.01, (location.Y + 850 * zoom).ToString());
            Assert.True(location.X >= area.Left - 0.01);
        }

        [Fact]
        public void PercentOfParentHeightTakesThatShareOfTheBody()
        {
            var doc = new C1PrintDocument();
            doc.PageLayout.PageSettings = new C1PageSettings
            {
                Width = new Unit(8.5, UnitTypeEnum.Inch),
                Height = new Unit(11, UnitTypeEnum.Inch),
                LeftMargin = new Unit(1, UnitTypeEnum.Inch),
                RightMargin = new Unit(1, UnitTypeEnum.Inch),
                TopMargin = new Unit(1, UnitTypeEnum.Inch),
                BottomMargin = new Unit(1, UnitTypeEnum.Inch),
            };
            // The preview's design-time sample document sizes its watermark text so ("100%parent").
            doc.Body.Children.Add(new RenderText(doc) { Text = "half", Height = "50%parent" });
            doc.Body.Children.Add(new RenderText(doc) { Text = "below" });

            var lines = doc.Pages[0].GetTextLines();
            Assert.Equal(72, lines[0].Box.Top, 1);
            Assert.Equal(72 + 9 * 72 / 2, lines[1].Box.Top, 1);
        }
    }
}
