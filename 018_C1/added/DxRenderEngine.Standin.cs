// Stand-in for the Direct2D render engine of RenderMode.DirectX: src/Win/Chart/DxRenderEngine.cs needs the
// maker's Direct2D/DXGI wrapper, served by no package and absent on Mono, so that mode draws through GDI+
// on the control's own Graphics with the chart's GDI+ engine.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Chart
{
    internal class DxRenderEngine : GraphicsRenderEngine
    {
        readonly Control _ctrl;
        Graphics _cg;
        bool _aa = true;

        public DxRenderEngine(Control ctrl)
        {
            _ctrl = ctrl;
        }

        public void BeginDraw(bool redrawAll, Color color)
        {
            _cg = _ctrl.CreateGraphics();
            if (redrawAll)
                _cg.Clear(color);
            SetGraphics(_cg);
            SetAAMode(_aa);
        }

        public void DrawImage(Image image, double w, double h, ImageLayout layout)
        {
            if (layout == ImageLayout.Stretch || layout == ImageLayout.Zoom)
                _cg.DrawImage(image, 0, 0, (float)w, (float)h);
            else
                _cg.DrawImage(image, 0, 0);
        }

        public void EndDraw()
        {
            if (_cg != null)
                _cg.Dispose();
            _cg = null;
        }

        public void SetAAMode(bool enable)
        {
            _aa = enable;
            if (_cg != null)
                _cg.SmoothingMode = enable ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
        }
    }
}
