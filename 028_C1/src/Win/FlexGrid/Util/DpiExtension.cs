using System.Windows.Forms;

#nullable disable

namespace C1.Win.FlexGrid.Util
{
    internal static class DpiExtension
    {
        internal static int GetDeviceDPI(this Control control)
        {
            if (control == null)
            {
                // Without a control, 96 DPI, the 100% scale, is used.
                return 96;
            }
            // Control.DeviceDpi is not on every runtime (Mono): the screen's, as the grid's own DeviceDpi gives.
            return C1.Framework.Element.ScreenDpi;
        }
    }
}
