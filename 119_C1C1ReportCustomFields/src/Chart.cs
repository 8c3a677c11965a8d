using System;
using System.Drawing;
using C1.FenleVel;

namespace C1.C1Report.CustomFields
{
    /// <summary>
    /// Represents a user-defined field.
    /// </summary>
    public partial class Chart : Field
    {
        /// <summary>
        /// Retrieves the contents to be rendered by the field during preview.
        /// </summary>
        /// <param name="value">The field's current unformatted text value.</param>
        /// <param name="img">The field's content, if it were an image.</param>
        /// <param name="designTime">True at design-time.</param>
        protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
        {
            if (designTime && _image != null)
            {
                // The cache is reused only while colours, font and pixel size still match the
                // chart's last settings.
                if (_chart.BackColor == Utils.FromWpfColor(BackColor) &&
                    _chart.ForeColor == Utils.FromWpfColor(ForeColor) && _chart.Font == (System.Drawing.Font)Font && _chart.Size == GetFieldSizePixels())
                {
                    img = _image;
                    return;
                }
            }
            // Build failures are swallowed, so img keeps whatever value it came in with.
            try { img = BuildChart(designTime); }
            catch (Exception) { }
            // Only design-time results are cached.
            if (designTime) _image = img;
        }
        

        /// <summary>
        /// Invokes OnPropertyChanged.
        /// </summary>
        public override void OnPropertyChanged()
        {
            // Clear the cache before notifying, so any redraw that follows builds a fresh image.
            _image = null;
            base.OnPropertyChanged();
        }

        private Size GetFieldSizePixels(Graphics g)
        {
            // Width and Height are in twips, 1440 per inch. For example, 2880 twips at 96 DPI
            // gives 192 pixels.
            var chartSizePixels = new Size((int)(Width / 1440d * g.DpiX), (int)(Height / 1440d * g.DpiY));
            // Clamp each side to at least one pixel so a zero-size or negative field still yields
            // a valid bitmap size.
            if (chartSizePixels.Width <= 0) chartSizePixels.Width = 1;
            if (chartSizePixels.Height <= 0) chartSizePixels.Height = 1;
            return chartSizePixels;
        }

        private Size GetFieldSizePixels()
        {
            // This uses the screen's device context (window handle zero) for the DPI and disposes
            // it after measuring.
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return GetFieldSizePixels(g);
            }
        }

        private System.Drawing.Color GetChartBackColor()
        {
            var clr = Utils.FromWpfColor(BackColor);
            // A transparent colour falls back first to the section's colour, then to white.
            if (clr == System.Drawing.Color.Transparent) clr = Utils.FromWpfColor(ParentSection.BackColor);
            if (clr == System.Drawing.Color.Transparent) clr = System.Drawing.Color.White;
            return clr;
        }

    }
}
