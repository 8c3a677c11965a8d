using System.Drawing;
using System.Reflection;
using C1.Win.FlexViewer;
using C1.Win.Ribbon;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>The status bar's label shows the pane's status text (search results, errors of the bars' actions).</summary>
    public class StatusBarTextTests
    {
        [Fact]
        public void SearchWithNoMatchesShowsItsStatusInTheStatusBar()
        {
            ContextMenuTests.WithReport(viewer =>
            {
                viewer._searchTextBox.Text = "zzzq";
                var searchBar = (C1StatusBar)typeof(SelbeVex).GetField("_searchBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
                searchBar.Refresh();
                Rectangle r = searchBar.GetItemBounds(viewer._searchNextButton);
                RibbonMinimizeTests.Click(searchBar, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                string noMatches = viewer.Pane.MiscStrings.NoMatchesFound;
                ContextMenuTests.Pump(() => viewer.Pane.StatusText == noMatches);

                Assert.Equal(noMatches, viewer.Pane.StatusText);
                Assert.Equal(viewer.Pane.StatusText, viewer._statusLabel.Text);
            });
        }
    }
}
