using System.Linq;
using C1.FenleVel;
using C1.FenleVel.Debug;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>217's own page areas (C1PrintDocument.PageAreas.cs) and DebugUtils over the generated pages.</summary>
    public class PageAreaTests
    {
        private static C1PrintDocument MakeDocument()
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
            doc.PageLayouts.Default.PageHeader = new RenderText(doc) { Text = "Header of page [PageNo]" };
            doc.PageLayouts.Default.PageFooter = new RenderText(doc) { Text = "Footer" };
            for (int i = 1; i <= 80; i++)
                doc.Body.Children.Add(new RenderText(doc) { Text = "Line " + i });
            return doc;
        }

        [Fact]
        public void ResolvedInfoGivesThePagesAreas()
        {
            var doc = MakeDocument();
            var info = new PageResolvedInfo(doc.Pages[1].ResolvedPage);

            Assert.Equal(2, info.Page.PageNo);
            Assert.Equal(612, info.PageSize.Width, 1);
            Assert.Equal(792, info.PageSize.Height, 1);
            Assert.Equal(72, info.PageMargins.Left, 1);
            Assert.Equal(36, info.PageMargins.Right, 1);
            Assert.Equal(54, info.PageMargins.Top, 1);
            Assert.Equal(18, info.PageMargins.Bottom, 1);
            Assert.Equal(1, info.ColumnCount);
            RectangleD column = info.ColumnBounds[0];
            Assert.True(info.PageHeaderBounds.Height > 0);
            Assert.Equal(info.PageHeaderBounds.Bottom, column.Top, 3);
            Assert.Equal(info.PageFooterBounds.Top, column.Bottom, 3);
            Assert.Equal(info.PageBounds.Bottom, info.PageFooterBounds.Bottom, 3);
        }

        [Fact]
        public void FragmentCaptionNamesThePageItIsPlacedOn()
        {
            var doc = MakeDocument();
            Assert.True(doc.Pages.Count > 1);
            var fragment = doc.Pages[1].Items.First().Fragment;

            string caption = DebugUtils.GetRenderFragmentCaption(fragment);

            Assert.Contains("Page: No: 2, X=1, Y=2", caption);
        }
    }
}
