// The chart editor's fill button (FillPickerButton, in no part): written from its callers (the legacy chart field's
// series style, data label and simple 2D pages). It holds a fill of the report's chart (two colours, a gradient or
// hatch, opacity), draws a swatch of it, and a click opens the 2D chart's fill picker (176's FillPickerDialog) on it;
// Click handlers then read the chosen fill. The picker names the gradients by the chart's GradientStyleEnum, the report
// by ChartGradientStyle: the same names.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FillPickerDialog = C1.Win.C1Chart.FillPickerDialog;
using C1.Win.FlexReport.Chart;
using ChartHatchStyle = C1.Win.C1Chart.HatchStyleEnum;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    /// <summary>Button holding a chart fill, edited through the chart's fill picker.</summary>
    internal class FillPickerButton : C1.Win.FlexReport.FlexObjectDesigners.Common.DropDownButton
    {
        private Color _color1 = Color.Red;
        private Color _color2 = Color.Red;
        private ChartGradientStyle _gradientStyle = ChartGradientStyle.None;
        private ChartHatchStyle _hatchStyle = ChartHatchStyle.None;
        private bool _opaque = true;
        private Color _defColor = Color.Black;
        private ChartFillStyle _fillStyle;

        /// <summary>The colour drawn for a transparent (automatic) main colour.</summary>
        internal Color DefColor
        {
            set { _defColor = value; }
        }

        /// <summary>The series' fill the button edits; with one, opacity is not edited.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartFillStyle FillStyle
        {
            get { return _fillStyle; }
            set { _fillStyle = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color1
        {
            get { return _color1; }
            set { _color1 = value; Invalidate(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color2
        {
            get { return _color2; }
            set { _color2 = value; Invalidate(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartGradientStyle GradientStyle
        {
            get { return _gradientStyle; }
            set { _gradientStyle = value; Invalidate(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartHatchStyle HatchStyle
        {
            get { return _hatchStyle; }
            set { _hatchStyle = value; Invalidate(); }
        }

        /// <summary>Takes the fill of a chart style (its background colours, gradient, hatch and opacity).</summary>
        public ChartStyle Style
        {
            set
            {
                _color1 = value.BackColor;
                _color2 = value.BackColor2;
                _gradientStyle = value.GradientStyle;
                _hatchStyle = value.HatchStyle;
                _opaque = value.Opaque;
                Text = _opaque ? "Fill" : "No fill";
                Invalidate();
            }
        }

        /// <summary>Writes the fill into a chart style; values that are the same are left untouched.</summary>
        public void UpdateStyle(ChartStyle style)
        {
            if (style.BackColor != _color1)
                style.BackColor = _color1;
            if (style.BackColor2 != _color2)
                style.BackColor2 = _color2;
            if (style.GradientStyle != _gradientStyle)
                style.GradientStyle = _gradientStyle;
            if (style.HatchStyle != _hatchStyle)
                style.HatchStyle = _hatchStyle;
            if (style.Opaque != _opaque)
                style.Opaque = _opaque;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_opaque)
                return;
            Rectangle r = new Rectangle(ClientRectangle.Right - 53, ClientRectangle.Top + 5, 30, Math.Max(ClientRectangle.Height - 10, 1));
            Color color1 = _color1 == Color.Transparent ? _defColor : _color1;
            Brush brush;
            // A gradient is drawn before a hatch; with neither, the main colour.
            if (_gradientStyle != ChartGradientStyle.None)
                brush = new LinearGradientBrush(r, color1, _color2, GradientAngle(_gradientStyle));
            else if (_hatchStyle != ChartHatchStyle.None)
                brush = new HatchBrush((System.Drawing.Drawing2D.HatchStyle)_hatchStyle, _color2, color1);
            else
                brush = new SolidBrush(color1);
            using (brush)
                e.Graphics.FillRectangle(brush, r);
        }

        private static float GradientAngle(ChartGradientStyle style)
        {
            switch (style)
            {
                case ChartGradientStyle.Vertical:
                case ChartGradientStyle.VerticalCenter:
                    return 90f;
                case ChartGradientStyle.Diagonal:
                case ChartGradientStyle.DiagonalCenter:
                    return 45f;
                case ChartGradientStyle.DiagonalBack:
                case ChartGradientStyle.DiagonalBackCenter:
                    return 135f;
                default:
                    return 0f;
            }
        }

        // The value of an enum of type T that bears the given name.
        private static T ByName<T>(T of, string name)
        {
            return (T)Enum.Parse(typeof(T), name);
        }

        protected override void OnClick(EventArgs e)
        {
            IsDialog = true;
            C1.Win.C1Chart.GradientStyleEnum gradientStyle = default(C1.Win.C1Chart.GradientStyleEnum);
            gradientStyle = ByName(gradientStyle, _gradientStyle.ToString());
            // A series' fill is always drawn: its opacity is not edited; a texture is none of the picker's modes.
            FillPickerDialog.Show(this, ref _color1, ref _color2, ref gradientStyle, ref _hatchStyle, ref _opaque,
                _fillStyle == null, _fillStyle != null && _fillStyle.FillType == ChartFillType.Texture);
            _gradientStyle = ByName(_gradientStyle, gradientStyle.ToString());
            Text = _opaque ? "Fill" : "No fill";

            // Click handlers read the chosen fill.
            base.OnClick(e);

            Invalidate();
            IsDialog = false;
        }
    }
}
