/*
 * Paints a small preview of a ChartColorGeneration value in the property grid.
 */
using System.Drawing.Design;
using System.Drawing;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// ChartModel color generation custom editor.
	/// </summary>
	class ChartColorGenerationEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is ChartColorGeneration)
				PaintItemValue(e.Graphics, e.Bounds, (ChartColorGeneration)e.Value);
		}

		static private void PaintItemValue(Graphics g, Rectangle bounds, ChartColorGeneration colorgen)
		{
			// Built-in palettes show six swatches taken from palette entries 4 through 9, so the
			// palette needs at least ten colors. The two custom modes have no fixed palette and
			// show a centered "C" on white. When GetColors returns null, nothing is painted.
			if (colorgen != ChartColorGeneration.CustomByDataColor && colorgen != ChartColorGeneration.CustomByPalette)
			{
				Color[] colors = ColorPalette.GetColors(colorgen);
				if (colors != null)
				{
					// Each swatch is a sixth of the width, rounded down, starting one pixel in.
					// For example, a width of 20 gives 3-pixel swatches covering 18 pixels from
					// Left+1.
					int w = bounds.Width / 6, h = bounds.Height;
					int x = bounds.Left + 1, y = bounds.Top;
					for (int i = 4; i < 10; i++)
					{
						using (SolidBrush brush = new SolidBrush(colors[i]))
						{
							g.FillRectangle(brush, x, y, w, h);
							x += w;
						}
					}
					return;
				}
			}
			else
			{
				using (Font f = new Font("Arial", 8))
				{
					SizeF sz = g.MeasureString("C", f);
					PointF pt = new PointF(bounds.Left + (bounds.Width - sz.Width) / 2, bounds.Top + ((int)bounds.Height - (int)sz.Height) / 2);
					g.FillRectangle(System.Drawing.Brushes.White, bounds);
					g.DrawString("C", f, Brushes.Black, pt);
				}
			}
		}
	}
}
