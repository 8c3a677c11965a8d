using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The viewer shows a rendered report (examples/FlexReport/Sales.flxr over a dozen rows, two pages): the pane takes
    /// the report's page count, moves to the next page and lays its pages out at the zoom it is given. The test also lays
    /// the pane out as a frame would and checks its page model.
    /// </summary>
    public class ReportViewerTests
    {
        internal static T Create<T>(Func<T> create)
        {
            // The first licence check of a process throws; later ones give the no-licence data and the object is made.
            try
            {
                return create();
            }
            catch (LicenseException)
            {
                return create();
            }
        }

        internal static DataTable Sales()
        {
            var table = new DataTable("Sales");
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Amount", typeof(int));
            string[] categories = { "Beverages", "Condiments", "Produce" };
            for (int i = 0; i < 12; i++)
                table.Rows.Add(categories[i % 3], "Product " + (i + 1), 10 * (i + 1));
            return table;
        }

        [Fact]
        public void ViewerShowsRenderedReport_NextPageAndZoomChangeWhatIsShown()
        {
            C1FlexReport report = Create(() => new C1FlexReport());
            report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            report.DataSource.Recordset = Sales();
            report.Render();

            // The form stands beside the pointer.
            var pointer = Cursor.Position;
            using (var form = new Form { ClientSize = new System.Drawing.Size(800, 600), StartPosition = FormStartPosition.Manual,
                Location = new System.Drawing.Point(pointer.X + 20, pointer.Y + 20) })
            using (var viewer = Create(() => new SelbeVex()))
            using (report)
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                SelbeVexPane pane = viewer.Pane;
                pane.DocumentSource = report;
                Pump(() => { LayOut(pane); return pane.PageCount == report.PageCount; });

                Assert.Equal(2, pane.PageCount);
                Assert.Equal(0, pane.PageIndex);

                pane.PageIndex = 1;
                Pump(() => { LayOut(pane); return pane.PageIndex == 1; });

                Assert.Equal(1, pane.PageIndex);

                // The pages laid out at twice the zoom take twice the pixels to scroll through.
                float height = pane.PageViewer.PixelExtentHeight;
                pane.ZoomMode = FlexViewerZoomMode.Custom;
                pane.ZoomFactor = 2f;
                Pump(() => { LayOut(pane); return pane.PageViewer.PixelExtentHeight != height; });

                Assert.Equal(2f, pane.ZoomFactor);
                Assert.Equal(2.0, pane.PageViewer.PixelExtentHeight / height, 2);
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
