using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The viewer control keeps its items' action elements per action: the enabled state the user sets on one element
    /// applies to every item of that action (the ribbon's and the tool bar's), and texts that are formats show the
    /// pane's state.
    /// </summary>
    public class ViewerTests
    {
        static SelbeVex CreateViewer()
        {
            // The pane makes an input panel for its parameters, whose licence check runs: the first check of a
            // process throws, later ones give the no-licence data and the control is made.
            try
            {
                return new SelbeVex();
            }
            catch (LicenseException)
            {
                return new SelbeVex();
            }
        }

        [Fact]
        public void DisablingAnActionDisablesItsItemsOnRibbonAndToolBar()
        {
            using (var viewer = CreateViewer())
            {
                var print = (BaseActionElement)viewer._printButton.Tag;

                print.Enabled = false;

                Assert.False(viewer._printButton.Enabled);
                Assert.False(viewer._tbPrintButton.Enabled);
                Assert.True(viewer._exportButton.Enabled);

                print.Enabled = true;

                Assert.True(viewer._tbPrintButton.Enabled);
            }
        }

        [Fact]
        public void ZoomLevelButtonShowsPaneZoomInItsFormat()
        {
            using (var viewer = CreateViewer())
            {
                // The status bar's format is "   {0}%" (its leading spaces are part of the text).
                Assert.Equal("   100%", viewer._sbZoomLevelButton.Text);

                viewer.Pane.ZoomFactor = 2f;

                Assert.Equal("   200%", viewer._sbZoomLevelButton.Text);
            }
        }

        static void Click(Control c, Point p)
        {
            foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        [Fact]
        public void RibbonItemClickDoesItsActionThroughThePaneUnlessCancelled()
        {
            // The form stands beside the pointer.
            var pointer = Cursor.Position;
            using (var form = new Form { ClientSize = new Size(800, 400), StartPosition = FormStartPosition.Manual,
                Location = new Point(pointer.X + 20, pointer.Y + 20) })
            using (var viewer = CreateViewer())
            {
                viewer.Dock = DockStyle.Fill;
                form.Controls.Add(viewer);
                form.Show();
                Application.DoEvents();
                Rectangle r = viewer._rpcRibbon.GetItemBounds(viewer._parametersButton);
                var center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                var actions = new System.Collections.Generic.List<FlexViewerAction>();
                viewer.UserFlexViewerAction += (s, e) => { actions.Add(e.Action); e.Cancel = actions.Count == 1; };

                Click(viewer._rpcRibbon, center);

                Assert.Equal(FlexViewerAction.Parameters, Assert.Single(actions));
                Assert.False(viewer.Pane.ShowParameters);
                Assert.False(viewer._parametersButton.Pressed);

                Click(viewer._rpcRibbon, center);

                Assert.True(viewer.Pane.ShowParameters);
                Assert.True(viewer._parametersButton.Pressed);
            }
        }
    }
}
