/*
 * Bevel borders derived from one base color. A lighter shade adds 96 and a darker shade subtracts
 * 96 from each RGB channel, clamped to 0..255, and alpha is kept. Raised puts the light shade on
 * the left and top and the dark shade on the right and bottom; BorderInsetBevel swaps them. The
 * outer part always holds the right and bottom sides and the inner part the left and top, and both
 * draw on the same rectangle.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid.Styles.Borders
{
	internal class BorderRaisedBevel : BorderCompound
	{
		/// <summary>
		/// Leaves both parts null. BorderInsetBevel constructors run this implicitly and then
		/// assign the parts and the type.
		/// </summary>
		public BorderRaisedBevel()
		{
			m_borderType = BorderTypeEnum.RaisedBevel;
		}
		public BorderRaisedBevel(Color color, int left, int right, int top, int bottom)
		{
			// The brush keeps the base color, so GetColor returns it rather than either shade.
			m_Brush = new SolidBrush(color);
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Outer= new BorderBevel(dark, 0, right, 0, bottom);
			m_Inner = new BorderBevel(light, left, 0, top, 0);
			m_borderType = BorderTypeEnum.RaisedBevel;
		}

		public BorderRaisedBevel(Color color, int thickness)
		{
			m_Brush = new SolidBrush(color);
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Outer = new BorderBevel(dark, 0, thickness, 0, thickness);
			m_Inner = new BorderBevel(light, thickness, 0, thickness, 0);
			m_borderType = BorderTypeEnum.RaisedBevel;
		}

		private int _adjustColorByte(int b)
		{
			if (b < 0)
				return 0;
			if (b > 255)
				return 255;
			return b;
		}

		private Color _adjustedColor(Color c, int adjustment)
		{
			return Color.FromArgb(
				(int)c.A,
				_adjustColorByte(c.R + adjustment),
				_adjustColorByte(c.G + adjustment),
				_adjustColorByte(c.B + adjustment));
		}

		/// <summary>
		/// Color.Empty selects the system light and dark colors. For example, (100,150,200) gives
		/// light (196,246,255) and dark (4,54,104).
		/// </summary>
		protected void getLightAndDark(Color c,
			  out Color light, out Color dark)
		{
			light = c == Color.Empty ? 
				SystemColors.ControlLightLight :
				_adjustedColor(c, 96);
			
			dark = c == Color.Empty ?
				SystemColors.ControlDark:
				_adjustedColor(c, -96);

		}

		/// <summary>
		/// Unlike BorderCompound, both parts get the full rectangle, because their insets are on
		/// opposite sides and do not overlap.
		/// </summary>
		public override void Render(Graphics g, Rectangle r) 
		{
			m_Outer.Render(g, r);
			m_Inner.Render(g, r);
		}

		/// <summary>
		/// Recomputes both shades from the new base color, keeping which side is light.
		/// </summary>
		protected internal override void SetColor(Color color)
		{
			m_Brush = new SolidBrush(color);
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Outer.SetColor(dark);
			m_Inner.SetColor(light);
		}
	}

	/// <summary>
	/// The same bevel with the shades swapped: light on the right and bottom, dark on the left and
	/// top.
	/// </summary>
	internal class BorderInsetBevel : BorderRaisedBevel
	{

		public BorderInsetBevel(Color color, int left, int right, int top, int bottom)
		{
			m_Brush = new SolidBrush(color);
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Outer = new BorderBevel(light, 0, right, 0, bottom);
			m_Inner = new BorderBevel(dark, left, 0, top, 0);
			m_borderType = BorderTypeEnum.InsetBevel;
		}

		public BorderInsetBevel(Color color, int thickness)
		{
			m_Brush = new SolidBrush(color);
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Outer = new BorderBevel(light, 0, thickness, 0, thickness);
			m_Inner = new BorderBevel(dark, thickness, 0, thickness, 0);
			m_borderType = BorderTypeEnum.InsetBevel;
		}

		protected internal override void SetColor(Color color)
		{
			m_Brush = new SolidBrush(color);
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Outer.SetColor(light);
			m_Inner.SetColor(dark);
		}
	}
}
