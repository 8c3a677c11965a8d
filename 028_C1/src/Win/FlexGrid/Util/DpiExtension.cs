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
            return control.DeviceDpi;
        }
    }
}
