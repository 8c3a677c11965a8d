using System.Linq;
using C1.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>217's own text fragments (C1PrintDocument.Fragments.cs) building their text.</summary>
    public class TextFragmentTests
    {
        [Fact]
        public void TocItemTextEndsWithItsTargetsPageNumberAfterAFilledTab()
        {
            var doc = new C1PrintDocument();
            var toc = new RenderToc(doc);
            RenderTocItem item = toc.AddItem("Results", 1);
            item.Hyperlink = new C1Hyperlink(new C1LinkTargetPage(PageJumpTypeEnum.Absolute, 2), "to page 2");
            doc.Body.Children.Add(toc);
            for (int i = 1; i <= 80; i++)
                doc.Body.Children.Add(new RenderText(doc) { Text = "Line " + i });
            Assert.True(doc.Pages.Count > 1);

            var c1Text = new C1TextBase();
            new RenderTocItemFragment(item).InternalBuildC1Text(c1Text, true);

            Assert.Equal("Results\t2", c1Text.Text);
            var tab = c1Text.TabPositions.Single();
            Assert.Equal(TabAlignmentEnum.Right, tab.Alignment);
            Assert.Equal('.', tab.FillChar);
        }

        [Fact]
        public void TocItemWithoutAHyperlinkShowsNoPageNumber()
        {
            var doc = new C1PrintDocument();
            var toc = new RenderToc(doc);
            RenderTocItem item = toc.AddItem("Results", 1);
            doc.Body.Children.Add(toc);
            Assert.Equal(1, doc.Pages.Count);

            var c1Text = new C1TextBase();
            new RenderTocItemFragment(item).InternalBuildC1Text(c1Text, true);

            Assert.Equal("Results\t???", c1Text.Text);
        }
    }
}

namespace FenleVel.Tests
{
    /// <summary>217's own page actions (PageActions.cs) on the layout's generation state.</summary>
    public class PageActionTests
    {
        /// <summary>A text that runs the new-column action on the body as it is laid out.</summary>
        private sealed class ColumnBreakText : RenderText
        {
            public ColumnBreakText(C1PrintDocument doc, string text) : base(doc) { Text = text; }

            internal override RenderFragment InternalBuildFragment()
            {
                PageAreaBase area;
                PageActions.NewColumn[0].Execute(Document.Body, null, out area);
                return base.InternalBuildFragment();
            }
        }

        [Fact]
        public void NewColumnStartsTheNextPageUnlessTheColumnIsStillEmpty()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new ColumnBreakText(doc, "First"));
            doc.Body.Children.Add(new ColumnBreakText(doc, "Second"));

            Assert.Equal(2, doc.Pages.Count);
            Assert.Equal("First", doc.Pages[0].GetText().Single());
            Assert.Equal("Second", doc.Pages[1].GetText().Single());
        }
    }
}
