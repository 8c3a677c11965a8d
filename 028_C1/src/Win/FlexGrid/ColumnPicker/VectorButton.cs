/*
 * Builds a button element whose only child is a smoothed vector path icon, 16 by 16 unless another
 * size is given, and keeps the icon's margin in step with DPI changes.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.FlexGrid.ColumnPicker
{
    internal class VectorButton : ButtonElement
    {
        private int _defaultMargins;
        private PathIconElement _icon;
        
        internal VectorButton(string iconTemplate, Size iconSize = default(Size))
        {
            // An omitted size is default(Size), which equals Size.Empty and so selects 16 by 16.
            var size = (iconSize != Size.Empty) ? iconSize : new Size(16, 16);
            var icon = new C1PathIcon()
            {
                Data = iconTemplate,
                AllowSmoothing = true,
                Size = size,
            };

            // The margin fills the gap to a 16-pixel width: a 12-wide icon gets 4, while a 16-wide
            // icon would get 0 and is given 1 instead.
            _defaultMargins = (16 - size.Width) == 0 ? 1 : (16 - size.Width);

            _icon = new PathIconElement(icon)
            {
                Style = new Style
                {
                    Margins = new Thickness(_defaultMargins),
                }
            };
            Children.Add(_icon);
        }

        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            // Scales from the unscaled margin each time, so repeated DPI changes do not compound.
            _icon.Style.Margins = (Thickness)ScaleToDeviceDPI(_defaultMargins);
        }

        protected override void FinalizeUI()
        {
            _icon.Style?.Dispose();
            base.FinalizeUI();
        }
    }
}
