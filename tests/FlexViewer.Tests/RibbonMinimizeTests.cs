using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The ribbon minimized by itself (its own minimize button, its tab's double click, its Minimized) shows the tool
    /// bar meant for a minimized ribbon, whose expand button brings the ribbon back.
    /// </summary>
    public class RibbonMinimizeTests
    {
        internal static void Click(Control c, Point p, MouseButtons button = MouseButtons.Left)
        {
            foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(c, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
        }

        [Fact]
        public void RibbonMinimizedByItselfShowsTheToolBarWhoseExpandButtonRestoresIt()
        {
            var pointer = Cursor.Position;
            using (var form = new Form { ClientSize = new Size(800, 400), StartPosition = FormStartPosition.Manual,
                Location = new Point(pointer.X + 20, pointer.Y + 20) })
            using (var viewer = ReportViewerTests.Create(() => new SelbeVex()))
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                Application.DoEvents();
                Assert.False(viewer._tbPrintButton.Visible);

                // The ribbon's own minimize button (^).
                var ribbon = viewer._rpcRibbon;
                object xribbon = ribbon.GetType().GetProperty("XRibbon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ribbon);
                var arrow = (C1.Framework.Element)xribbon.GetType().GetProperty("ArrowButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(xribbon);
                Rectangle a = arrow.GetBounds(null);
                Click(ribbon, new Point(a.X + a.Width / 2, a.Y + a.Height / 2));
                Application.DoEvents();

                Assert.True(ribbon.Minimized);
                Assert.True(viewer._tbPrintButton.Visible);
                // The tool bar's items stand side by side, the expand button last, inside the ribbon.
                Rectangle r = ribbon.GetItemBounds(viewer._tbExpandRibbonButton);
                Assert.True(ribbon.GetItemBounds(viewer._tbPrintButton).Right <= r.X, r.ToString());
                Assert.True(ribbon.ClientRectangle.Contains(r), r.ToString());
                Click(ribbon, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));

                Assert.False(ribbon.Minimized);
                Assert.False(viewer._tbPrintButton.Visible);
            }
        }
    }
}
