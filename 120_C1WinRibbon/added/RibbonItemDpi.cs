// Per-item DPI of the newer model: this part's views scale their 96-DPI sizes by the item
// (RibbonItem.LogicalToDeviceUnits(16)). 202's item model has no such member, so it is given here to every
// IRibbonItem, scaled to the screen of the control that shows the item.
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
    internal static class RibbonItemDpi
    {
        /// <summary>A 96-DPI length in the pixels of the screen of the item's ribbon control.</summary>
        public static int LogicalToDeviceUnits(this IRibbonItem item, int value)
        {
            Control control = item.RibbonControl as Control;
            if (control == null && item.ThisElement != null)
                control = item.ThisElement.HostControl;
            if (control == null)
                return (int)System.Math.Round(value * C1.Framework.Element.ScreenDpi / 96.0);
            return Win32.LogicalToDeviceUnits(control, value);
        }

        /// <summary>A 96-DPI size in the pixels of the screen of the item's ribbon control.</summary>
        public static Size LogicalToDeviceUnits(this IRibbonItem item, Size value)
        {
            return new Size(item.LogicalToDeviceUnits(value.Width), item.LogicalToDeviceUnits(value.Height));
        }
    }
}
