/*
 * Draws a small preview swatch for a ColorGeneration value in the designer's property grid.
 * PaintValue passes ColorGeneration values to the static PaintCGValue and ignores other value
 * types. PaintCGValue fills six side-by-side stripes from the matching Office palette, or for the
 * two custom values draws a centred "C" on white. Any exception thrown while painting is
 * swallowed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

using Office2007ColorPalette.Editor;
using C1.Util.Licensing;

namespace C1.Win.C1Chart
{
	/// <summary>
    /// The <see cref="ColorGenerationEditor"/> is a <see cref="UITypeEditor"/> 
    /// for the <see cref="ColorGeneration"/> type.
	/// </summary>
	/// <remarks>
    /// The <see cref="ColorGenerationEditor"/> provides support for
    /// design-time assignment of the <see cref="ColorGeneration"/> properties.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class ColorGenerationEditor : UITypeEditor
	{
		//----------------------------------------------------------------------------
		#region ** UITypeEditor overridings

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the property grid reserve a swatch area and call PaintValue to
			// draw it.
			return true;
		}

		public static void PaintCGValue(Graphics g, Rectangle bounds, ColorGeneration colorgen)
		{

			try
			{
				// The two custom values have no palette of their own, so they get the text marker
				// instead.
				if (colorgen != ColorGeneration.Custom && colorgen != ColorGeneration.CopyCurrentToCustom)
				{
					// The cast matches the two enums by their underlying values.
					Color[] ccs = ColorPalette.GetOfficeColors((Office2007Themes)colorgen);
					if (ccs != null)
					{
						// Integer division: bounds 20 pixels wide give stripes 3 pixels wide, and
						// the six stripes cover 18 pixels starting at Left + 1.
						int width = bounds.Width / 6;
						int height = bounds.Height;
						int left = bounds.Left + 1;
						int top = bounds.Top;
						// Palette entries 4 through 9 are shown, so ccs needs at least ten colors
						// or the indexer throws into the empty catch.
						for (int i = 4; i < 10; i++)
						{
							using (SolidBrush brush = new SolidBrush(ccs[i]))
							{
								g.FillRectangle(brush, left, top, width, height);
								left += width;
							}
						}
					}
				}
				else
				{
					string txt = "C";
					using (Font font = new Font("Arial", 8))
					{
						SizeF size = g.MeasureString(txt, font);
						PointF p = new PointF(bounds.Left + (bounds.Width - size.Width) / 2, bounds.Top + (bounds.Height - (int)size.Height) / 2);
						g.FillRectangle(Brushes.White, bounds);
						g.DrawString(txt, font, Brushes.Black, p);
					}
				}
			}
			catch { }
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is ColorGeneration)
			{
				PaintCGValue(e.Graphics, e.Bounds, (ColorGeneration)e.Value);
			}
		}

		#endregion
	}
}
