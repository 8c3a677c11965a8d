using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexViewer;
using C1.Win.Ribbon;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The search bar's Next brings the current match into view: at 100% the third "category" of the report (the second
    /// group's heading) lies below what the pane shows of page 1, and Next scrolls the pane to it.
    /// </summary>
    public class SearchScrollTests
    {
        [Fact]
        public void SearchNextScrollsTheCurrentMatchIntoView()
        {
            C1FlexReport report = ReportViewerTests.Create(() => new C1FlexReport());
            report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            report.DataSource.Recordset = ReportViewerTests.Sales();
            report.Render();
            using (var form = new Form { ClientSize = new Size(800, 560) })
            using (var viewer = ReportViewerTests.Create(() => new SelbeVex()))
            using (report)
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                SelbeVexPane pane = viewer.Pane;
                pane.DocumentSource = report;
                Pump(() => pane.PageCount == report.PageCount);

                viewer._searchTextBox.Text = "category";
                var searchBar = viewer.Controls.OfType<C1StatusBar>().First(b => b.LeftPaneItems.Contains(viewer._searchNextButton));
                Rectangle r = searchBar.GetItemBounds(viewer._searchNextButton);
                var center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                // The first click starts the search (the title's match), the next two step to the second group's heading.
                var search = pane.TextSearchManager;
                for (int i = 0; i < 3; i++)
                {
                    var before = search.ActiveFoundPosition;
                    foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(searchBar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, center.X, center.Y, 0) });
                    // The clicks stand further apart than a double click.
                    var apart = DateTime.Now.AddMilliseconds(2 * SystemInformation.DoubleClickTime);
                    Pump(() => search.ActiveFoundPosition != before && !search.IsSearching() && DateTime.Now > apart);
                }

                // The pane as the screen shows it holds the current match's highlight.
                Assert.True(Pump(() =>
                {
                    using (var shot = new Bitmap(pane.Width, pane.Height))
                    {
                        using (var g = Graphics.FromImage(shot))
                            g.CopyFromScreen(pane.PointToScreen(Point.Empty), Point.Empty, pane.Size);
                        int n = 0;
                        for (int y = 0; y < shot.Height; y++)
                            for (int x = 0; x < shot.Width; x++)
                                if (shot.GetPixel(x, y).ToArgb() == pane.ActiveFindMatchHighlightColor.ToArgb())
                                    n++;
                        return n > 100;
                    }
                }), "the current match is out of view");
            }
        }

        static bool Pump(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                if (done())
                    return true;
            }
            return false;
        }
    }
}
