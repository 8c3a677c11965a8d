using System.Drawing;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.DxToolkit;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The toolkit's host control DxControl routes the mouse to its elements. Its frames (layout and drawing) run on
    /// a presentation thread (the control is not shown here), so the test lays the root out as a frame would and then
    /// moves and turns the wheel over the control.
    /// </summary>
    public class DxControlTests
    {
        [Fact]
        public void WheelOverHotElementScrollsItsScrollViewer()
        {
            using (var control = new MouseControl())
            {
                control.Size = new Size(200, 100);
                var page = new DxElement();
                page.TargetWidth = 180;
                page.TargetHeight = 1000;
                var viewer = new DxScrollViewer();
                viewer.SmoothScrolling = false;
                viewer.Content = page;
                var root = control.RootElement;
                root.Content = viewer;
                float w = 200, h = 100;
                root.Layout(ref w, ref h, 1f);
                root.Bounds = new RectF(w, h);

                control.Move(50, 50);
                var wheel = control.Wheel(50, 50, -120);

                Assert.True(wheel.Handled);
                Assert.True(viewer.PixelVerticalOffset > 0, "the wheel did not scroll the viewer");
            }
        }

        sealed class MouseControl : DxControl
        {
            public void Move(int x, int y)
            {
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            }

            public HandledMouseEventArgs Wheel(int x, int y, int delta)
            {
                var e = new HandledMouseEventArgs(MouseButtons.None, 0, x, y, delta);
                OnMouseWheel(e);
                return e;
            }
        }
    }
}
