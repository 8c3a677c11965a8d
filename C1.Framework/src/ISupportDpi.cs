// The DPI scaling the ribbon's style set and views ask of their control ((ISupportDpi)control).LogicalToDeviceUnits(...),
// written from those callers; every element view (XViewLight and XView) answers it.
using System.Drawing;
using C1.Util.Win;

namespace C1.Framework
{
    /// <summary>
    /// A control that scales 96-DPI lengths, sizes and thicknesses to the pixels of its screen.
    /// </summary>
    public interface ISupportDpi
    {
        int LogicalToDeviceUnits(int value);
        Size LogicalToDeviceUnits(Size value);
        Thickness LogicalToDeviceUnits(int left, int top, int right, int bottom);
    }

    public partial class XViewLight : ISupportDpi
    {
        int ISupportDpi.LogicalToDeviceUnits(int value) => Win32.LogicalToDeviceUnits(this, value);

        Size ISupportDpi.LogicalToDeviceUnits(Size value)
            => new Size(Win32.LogicalToDeviceUnits(this, value.Width), Win32.LogicalToDeviceUnits(this, value.Height));

        Thickness ISupportDpi.LogicalToDeviceUnits(int left, int top, int right, int bottom)
            => new Thickness(Win32.LogicalToDeviceUnits(this, left), Win32.LogicalToDeviceUnits(this, top),
                Win32.LogicalToDeviceUnits(this, right), Win32.LogicalToDeviceUnits(this, bottom));
    }
}
