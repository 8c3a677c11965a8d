// The style set (read from 120's XStyleSet) scales thicknesses through its control; this edition's IRibbonControl
// has no such member, so it is an extension that scales through the control's DPI support (ISupportDpi).
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal static class RibbonControlDpi
    {
        /// <summary>A 96-DPI thickness in the pixels of the control's screen.</summary>
        internal static Thickness LogicalToDeviceThickness(this IRibbonControl control, Thickness value)
            => ((ISupportDpi)control).LogicalToDeviceUnits(value.Left, value.Top, value.Right, value.Bottom);
    }
}
