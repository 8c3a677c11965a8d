using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// On page 2 of the Sales report in continuous view, the ribbon's single page view shows page 2's set, not page 1.
    /// </summary>
    public class ViewModeKeepsPageTests
    {
        [Fact]
        public void SinglePageViewFromContinuousKeepsThePage()
        {
            C1FlexReport report = ReportViewerTests.Create(() => new C1FlexReport());
            report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            report.DataSource.Recordset = ReportViewerTests.Sales();
            report.Render();

            // The form stands beside the pointer, wide enough for the ribbon's Zoom group to show its items.
            var pointer = Cursor.Position;
            using (var form = new Form { ClientSize = new Size(1250, 600), StartPosition = FormStartPosition.Manual,
                Location = new Point(pointer.X + 20, pointer.Y + 20) })
            using (var viewer = ReportViewerTests.Create(() => new SelbeVex()))
            using (report)
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                SelbeVexPane pane = viewer.Pane;
                pane.DocumentSource = report;
                Pump(() => { LayOut(pane); return pane.PageCount == 2; });
                pane.PageIndex = 1;
                Pump(() => { LayOut(pane); return pane.PageIndex == 1; });
                Assert.True(pane.Continuous);
                Assert.Equal(1, pane.PageIndex);

                Rectangle r = viewer._rpcRibbon.GetItemBounds(viewer._singlePageButton);
                foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewer._rpcRibbon,
                        new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
                LayOut(pane);

                Assert.False(pane.Continuous);
                Assert.Equal(1, pane.PageIndex);
                Assert.Equal(1, pane.PageSetIndex);
            }
        }

        /// <summary>Lays the pane's elements out and tells the pane, as a frame does.</summary>
        static void LayOut(SelbeVexPane pane)
        {
            var root = pane.RootElement;
            for (int iteration = 0; iteration < 3; iteration++)
            {
                float w = pane.Width, h = pane.Height;
                if (root.PixelWidth == w && root.PixelHeight == h)
                    root.Layout(1f);
                else
                {
                    root.Layout(ref w, ref h, 1f);
                    root.Bounds = new C1.Util.DX.RectF(w, h);
                }
                if (root.LayoutCompleted())
                    pane.NotifyLayoutCompleted(iteration);
            }
        }

        static void Pump(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < until)
                Application.DoEvents();
        }
    }
}
