// The newer model's items scale by DPI themselves (IconElementWithStates casts its item to ISupportDpi);
// 202's items do not, so here an item scales to the screen of the control that shows it (RibbonItemDpi).
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon
{
    public abstract partial class RibbonItem : ISupportDpi
    {
        int ISupportDpi.LogicalToDeviceUnits(int value)
        {
            return RibbonItemDpi.LogicalToDeviceUnits(this, value);
        }

        Size ISupportDpi.LogicalToDeviceUnits(Size value)
        {
            return RibbonItemDpi.LogicalToDeviceUnits(this, value);
        }

        Thickness ISupportDpi.LogicalToDeviceUnits(int left, int top, int right, int bottom)
        {
            return new Thickness(RibbonItemDpi.LogicalToDeviceUnits(this, left), RibbonItemDpi.LogicalToDeviceUnits(this, top),
                RibbonItemDpi.LogicalToDeviceUnits(this, right), RibbonItemDpi.LogicalToDeviceUnits(this, bottom));
        }
    }
}
