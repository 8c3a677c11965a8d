using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexReport;
using C1.Win.FlexViewer;
using C1.Win.Ribbon;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// A right click on a page shows the pane's context menu (the viewer's context menu items, shown by its ribbon), and
    /// its items do their actions.
    /// </summary>
    public class ContextMenuTests
    {
        /// <summary>Shows a viewer on the rendered Sales report, laid out at its first page, and gives it to the test.</summary>
        internal static void WithReport(Action<SelbeVex> test)
        {
            C1FlexReport report = ReportViewerTests.Create(() => new C1FlexReport());
            report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            report.DataSource.Recordset = ReportViewerTests.Sales();
            report.Render();
            // The form stands beside the pointer.
            var pointer = Cursor.Position;
            using (var form = new Form { ClientSize = new Size(800, 600), StartPosition = FormStartPosition.Manual,
                Location = new Point(pointer.X + 20, pointer.Y + 20) })
            using (var viewer = ReportViewerTests.Create(() => new SelbeVex()))
            using (report)
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                SelbeVexPane pane = viewer.Pane;
                pane.DocumentSource = report;
                Pump(() => { LayOut(pane); return pane.PageCount == report.PageCount; });
                test(viewer);
            }
        }

        /// <summary>Lays the pane's elements out and tells the pane, as a frame does.</summary>
        internal static void LayOut(SelbeVexPane pane)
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

        internal static void Pump(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < until)
                Application.DoEvents();
        }

        [Fact]
        public void RightClickOnAPageShowsTheContextMenuWhoseZoomInZooms()
        {
            WithReport(viewer =>
            {
                SelbeVexPane pane = viewer.Pane;
                float zoom = pane.ZoomFactor;
                var actions = new System.Collections.Generic.List<FlexViewerAction>();
                viewer.UserFlexViewerAction += (s, e) => actions.Add(e.Action);

                // A right click as WinForms sends it: press, click, release.
                var args = new MouseEventArgs(MouseButtons.Right, 1, pane.Width / 2, pane.Height / 2, 0);
                foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseClick", "OnMouseUp" })
                    typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pane, new object[] { args });
                Application.DoEvents();

                // The Zoom In item stands in a shown menu; a click on it zooms in once.
                var item = (Element)typeof(RibbonItem).GetField("_xElement", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer._ctxZoomInButton);
                var button = (Element)item.GetType().GetProperty("Button", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
                Control menu = button.HostControl;
                Assert.True(menu != null && menu.Visible, "no context menu");
                Rectangle r = button.GetBounds(null);
                RibbonMinimizeTests.Click(menu, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                Pump(() => { LayOut(pane); return pane.ZoomFactor != zoom; });

                Assert.Equal(FlexViewerAction.ZoomIn, Assert.Single(actions));
                Assert.True(pane.ZoomFactor > zoom);
            });
        }
    }
}
