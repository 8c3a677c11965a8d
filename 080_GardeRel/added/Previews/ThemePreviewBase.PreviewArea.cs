// The preview area under a point of one of the preview's windows, which the preview message filter asks the current
// preview for by window handle (written from that caller): the control of that window, resolved to its themed
// preview area as a click on it is (074's GetPreviewArea); null for a window that is no control of this process.
using System;
using System.Windows.Forms;
using GardeRel.Classes;

namespace GardeRel.Controls.PreviewControls
{
    public partial class ThemePreviewBase
    {
        public PreviewArea GetPreviewArea(IntPtr hWnd, int x, int y)
        {
            Control control = Control.FromChildHandle(hWnd);
            return control == null ? null : GetPreviewArea(control, x, y);
        }
    }
}
