using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The pane's frames run on the stand-in's device and present through its GDI+ swap chain: what the pane shows on
    /// the screen is the rendered report's page (examples/FlexReport/Sales.flxr over a dozen rows, two pages).
    /// </summary>
    public class PaneFrameTests
    {
        [Fact]
        public void PaneDrawsTheFirstPage()
        {
            WithShownReport((pane, shot) =>
                Assert.True(Pump(() => ShowsPage(shot())), "no page drawn in the pane"));
        }

        [Fact]
        public void NextPageDrawsTheSecondPage()
        {
            WithShownReport((pane, shot) =>
            {
                Pump(() => ShowsPage(shot()));
                Bitmap first = shot();
                pane.PageIndex = 1;
                Assert.True(Pump(() => pane.PageIndex == 1 && CountChanged(first, shot()) > 50), "the pane still shows the first page");
            });
        }

        [Fact]
        public void ThumbnailsDrawPagePreviewsWithTheirNumbers()
        {
            WithShownReport((pane, shot) =>
            {
                Pump(() => ShowsPage(shot()));
                pane.ShowThumbnails = true;
                // Each thumbnail's number box (the pane's ThumbPageNumBackColor) with a white page preview beside it.
                Assert.True(Pump(() => { var b = shot(); return Count(b, pane.ThumbPageNumBackColor) > 500 && Count(b, Color.White) > 5000; }),
                    "no thumbnails drawn");
                // The preview drawn for the first page is drawn again from the bitmap it keeps.
                var holder = ((ThumbElement)(object)pane.ThumbPanel.Elements[0]).PageHolder;
                var dc = ((C1.Win.DxToolkit.IDxHostControl)pane).DeviceContext;
                Assert.True(Pump(() => { using (var preview = holder.GetD2DBitmap(dc)) return preview != null; }), "no preview kept");
            });
        }

        static void WithShownReport(Action<SelbeVexPane, Func<Bitmap>> check)
        {
            C1FlexReport report = ReportViewerTests.Create(() => new C1FlexReport());
            report.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr"), "SalesByCategory");
            report.DataSource.Recordset = ReportViewerTests.Sales();
            report.Render();
            using (var form = new Form { ClientSize = new Size(600, 500) })
            using (var viewer = ReportViewerTests.Create(() => new SelbeVex()))
            using (report)
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                SelbeVexPane pane = viewer.Pane;
                pane.DocumentSource = report;
                // The pane's pixels as the screen shows them.
                check(pane, () =>
                {
                    var bitmap = new Bitmap(pane.Width, pane.Height);
                    using (var g = Graphics.FromImage(bitmap))
                        g.CopyFromScreen(pane.PointToScreen(Point.Empty), Point.Empty, pane.Size);
                    return bitmap;
                });
            }
        }

        /// <summary>Mostly white paper (the page is wider than the pane) with some dark text on it.</summary>
        static bool ShowsPage(Bitmap bitmap)
        {
            int white = 0, dark = 0;
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                {
                    var c = bitmap.GetPixel(x, y);
                    if (c.ToArgb() == Color.White.ToArgb())
                        white++;
                    else if (c.R < 64 && c.G < 64 && c.B < 64)
                        dark++;
                }
            return white > bitmap.Width * bitmap.Height / 2 && dark > 50;
        }

        static int Count(Bitmap bitmap, Color color)
        {
            int n = 0;
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }

        static int CountChanged(Bitmap a, Bitmap b)
        {
            int n = 0;
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        n++;
            return n;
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
