/*
 * Grid of clickable color swatches with no scrollbars, filled from ColorHelper's custom colors by
 * default or from a given list. Swatches are laid out in a horizontal flow panel. Styling uses the
 * drop-down button style when available. Layout sizes the flow panel so one row holds
 * Consts.MaxColorColCount swatches.
 */
using C1.Framework;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using C1.Win.Util;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.ColorPicker
{
	class PaletteElement : ColorsElement<ColorElement>
	{
		private static readonly Size s_childSpacing = new Size(1, 1);
		private const int c_padding = 2;

		private int _colorSize;

		public PaletteElement()
			: this(ColorHelper.Instance.CustomColors)
		{
		}

		protected PaletteElement(IList<Color> colors)
		{
			ScrollBars = ScrollBars.None;
			ContentElement = new FlowPanel()
			{
				Style = new Framework.Style(),
				Orientation = Orientation.Horizontal
			};
			colors.ForEach(AddColor);
		}

		public override void ApplyStyle(BaseStyle style, int dpi)
		{
			// Layout depends on this value, so ApplyStyle must run first; until then _colorSize is
			// 0. Spacing and padding are reset to unscaled values before scaling.
			_colorSize = Consts.ColorSize.ScaleToDPI(dpi);
			ContentElement.Style.ChildSpacing = s_childSpacing;
			ContentElement.Style.Padding = new Thickness(0, c_padding, 0, c_padding);
			ContentElement.Style.ScaleToDPI( dpi);
			base.ApplyStyle(style, dpi);
		}

		protected override ButtonStyles GetItemStyle(BaseStyle style)
		{
			var colorPickerStyles = style as ColorPickerStyles;
			return colorPickerStyles?.DropDown.Button ?? base.GetItemStyle(style);
		}

		protected override ColorElement CreateColorElement(System.Drawing.Color color)
		{
			return new ColorElement(color, true);
		}

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				var spacing = ContentElement.Style.ChildSpacing;
				// The width fits MaxColorColCount swatches, with spacing only between them. For
				// example, swatch 16, spacing 1 and count 8 give 17 * 8 - 1 = 135. The style's
				// border, margin and padding widths are then added.
				ContentElement.Width = (_colorSize + spacing.Width) * Consts.MaxColorColCount - spacing.Width;
				var contentElement = ContentElement;
				var style = contentElement.Style;
				contentElement.Width += style.Border.Width + style.Margins.Width + style.Padding.Width;
				base.Layout(g);
			}
		}
	}
}
