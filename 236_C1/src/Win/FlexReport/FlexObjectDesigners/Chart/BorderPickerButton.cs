/*
 * Keeps a button-side copy of a chart border's color, style, thickness and four corner roundings,
 * which a border editing panel works on. Assigning Style loads these values from a ChartStyle. A
 * click opens BorderPickerForm seeded with the values and reads every one back after the form
 * closes. UpdateStyle then writes them into a ChartStyle. Click is raised only after the
 * read-back, so a Click handler can call UpdateStyle and get the new values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using C1.Win.DX;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class BorderPickerButton : C1.Win.FlexReport.FlexObjectDesigners.Common.DropDownButton
    {
        private Color _color;
        private ChartBorderStyle _borderStyle;
        private int _width;
        /// <summary>
        /// Passed to SetLimits, which ignores any limit that is not above zero, so the thickness
        /// spinner keeps its own maximum.
        /// </summary>
        private const int WidthMax = -1;
        /// <summary>
        /// Corner roundings in the order left-top, right-top, right-bottom, left-bottom, matching
        /// R0 to R3 on the form.
        /// </summary>
        private int _round0;
        private int _round1;
        private int _round2;
        private int _round3;
        /// <summary>
        /// SetLimits ignores this value too, so each rounding spinner keeps its designer maximum of
        /// 20.
        /// </summary>
        private const int RoundMax = -1;

        /// <summary>
        /// Write-only. It converts thickness and roundings with Utils.TwipsToPixels into the
        /// integers the form's spinners edit, and puts the style name in the caption.
        /// </summary>
        public ChartStyle Style
        {
            set
            {
                ChartBorder b = value.Border;
                _color = b.Color;
                _borderStyle = b.BorderStyle;
                _width = Utils.TwipsToPixels(b.Thickness);
                _round0 = Utils.TwipsToPixels(b.Rounding.LeftTop);
                _round1 = Utils.TwipsToPixels(b.Rounding.RightTop);
                _round2 = Utils.TwipsToPixels(b.Rounding.RightBottom);
                _round3 = Utils.TwipsToPixels(b.Rounding.LeftBottom);
                this.Text = "Border: " + _borderStyle.ToString();
            }
        }

        /// <summary>
        /// Each border and rounding field is written only when its inequality test succeeds, and
        /// sizes are converted back with Utils.TwipsFromPixels.
        /// </summary>
        public void UpdateStyle(ChartStyle style)
        {
            ChartBorder b = style.Border;
            ChartRounding r = b.Rounding;

            // set the border
            if (b.Color != _color)
            {
                b.Color = _color;
            }
            if (b.BorderStyle != _borderStyle)
            {
                b.BorderStyle = _borderStyle;
            }
            if (b.Thickness != _width)
            {
                b.Thickness = Utils.TwipsFromPixels(_width);
            }

            // set the rounding
            if (r.LeftTop != _round0)
            {
                r.LeftTop = Utils.TwipsFromPixels(_round0);
            }
            if (r.RightTop != _round1)
            {
                r.RightTop = Utils.TwipsFromPixels(_round1);
            }
            if (r.RightBottom != _round2)
            {
                r.RightBottom = Utils.TwipsFromPixels(_round2);
            }
            if (r.LeftBottom != _round3)
            {
                r.LeftBottom = Utils.TwipsFromPixels(_round3);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Stays set while the panel is open and is cleared only after Click has been raised.
            IsDialog = true;
            
            BorderPickerForm form = new BorderPickerForm(this);
            form.Color = _color;
            form.BorderStyle = _borderStyle;
            form.Thickness = _width;
            form.R0 = _round0;
            form.R1 = _round1;
            form.R2 = _round2;
            form.R3 = _round3;

            form.SetLimits(WidthMax, RoundMax);

            // Blocks until the form closes. Escape, a click elsewhere and a click on the preview
            // all close it the same way, so whatever the controls hold at that moment is read
            // back.
            form.ShowDialog();

            _color = form.Color;
            _borderStyle = form.BorderStyle;
            _round0 = form.R0;
            _round1 = form.R1;
            _round2 = form.R2;
            _round3 = form.R3;
            _width = form.Thickness;

            this.Text = "Border: " + _borderStyle.ToString();

            // Raised after the fields and caption are updated, so Click handlers see the new
            // values.
            base.OnClick(e);

            IsDialog = false;
        }
    }
}
