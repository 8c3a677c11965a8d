/*
 * Holds a chart border's color, style, thickness and four corner roundings in pixels, and edits
 * them through a BorderPickerForm. The Style setter loads these from a ChartStyle, converting
 * twips to pixels. A click copies them into the form and reads them back after it closes.
 * UpdateStyle then writes them back to a ChartStyle as twips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	class BorderPickerButton : DropDownButton
	{
		private Color _color;
		private ChartBorderStyle _borderStyle;
		private int _width;
		/// <summary>
		/// Both this and RoundMax are passed to SetLimits; being non-positive, they leave the
		/// form's own spinner maxima in place.
		/// </summary>
		private const int WidthMax = -1;		
		private int _round0, _round1, _round2, _round3;
		private const int RoundMax = -1;

		public ChartStyle Style
		{
			set
			{
				ChartBorder border = value.Border;
				_color = border.Color;
				_borderStyle = border.BorderStyle;
				_width = Utils.TwipsToPixels(border.Thickness);

				ChartRounding rounding = border.Rounding;
				_round0 = Utils.TwipsToPixels(rounding.LeftTop);
				_round1 = Utils.TwipsToPixels(rounding.RightTop);
				_round2 = Utils.TwipsToPixels(rounding.RightBottom);
				_round3 = Utils.TwipsToPixels(rounding.LeftBottom);

				this.Text = "Border: " + _borderStyle.ToString();
			}
		}

		/// <summary>
		/// Converts each pixel field to twips and assigns only the properties whose value differs,
		/// so unchanged ones are not touched.
		/// </summary>
		public void UpdateStyle(ChartStyle style)
		{
			ChartBorder b = style.Border;
			ChartRounding r = b.Rounding;
			if (b.Color != _color)
				b.Color = _color;
			if (b.BorderStyle != _borderStyle)
				b.BorderStyle = _borderStyle;
			if (b.Thickness != Utils.TwipsFromPixels(_width))
				b.Thickness = Utils.TwipsFromPixels(_width);

			if (r.LeftTop != Utils.TwipsFromPixels(_round0))
				r.LeftTop = Utils.TwipsFromPixels(_round0);
			if (r.RightTop != Utils.TwipsFromPixels(_round1))
				r.RightTop = Utils.TwipsFromPixels(_round1);
			if (r.RightBottom != Utils.TwipsFromPixels(_round2))
				r.RightBottom = Utils.TwipsFromPixels(_round2);
			if (r.LeftBottom != Utils.TwipsFromPixels(_round3))
				r.LeftBottom = Utils.TwipsFromPixels(_round3);
		}

		protected override void OnClick(EventArgs e)
		{
			// IsDialog stays true while the modal form is open and is reset only after the base
			// click handling has run.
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
			form.ShowDialog();

			// Values are read back whatever ShowDialog returns; with same rounding checked, the
			// form's R1, R2 and R3 all report R0.
			_color = form.Color;
			_borderStyle = form.BorderStyle;    
			_round0 = form.R0;
			_round1 = form.R1;
			_round2 = form.R2;
			_round3 = form.R3;
			_width = form.Thickness;
			this.Text = "Border: " + _borderStyle.ToString();

			base.OnClick(e);
			IsDialog = false;
		}
	}
}
