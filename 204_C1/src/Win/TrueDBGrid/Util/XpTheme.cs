/*
 * Paints buttons, combo buttons, column headers and borders with visual style renderers when the
 * application renders with visual styles, and with ControlPaint or plain lines otherwise. Each
 * public method checks Enabled on every call, so a change in visual styles takes effect on the
 * next paint. In the unthemed path a header gets a brush fill plus a hand-drawn 3D border, which
 * DrawBorder3D builds from UpperCorner and LowerCorner edge pairs.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.TrueDBGrid.Util
{
	internal static class XpTheme
	{
		public static bool Enabled
		{
			get
			{
				return Application.RenderWithVisualStyles;
			}
		}

		public static void DrawComboButton(Graphics g, Rectangle rc, ButtonState state)
		{
			// The themed path always draws the Normal combo state; the ButtonState argument is
			// used only by the ControlPaint fallback.
			if (Enabled && ComboBoxRenderer.IsSupported)
				ComboBoxRenderer.DrawDropDownButton(g, rc, ComboBoxState.Normal);
			else
				ControlPaint.DrawComboButton(g, rc, state);
		}

		public static void DrawButton(Graphics g, Rectangle rc, ButtonState state)
		{
			// Themed buttons are always drawn in the Default push state, so state matters only
			// when visual styles are off.
			if (Enabled)
				ButtonRenderer.DrawButton(g, rc, PushButtonState.Default);
			else
				ControlPaint.DrawButton(g, rc, state);
		}

		public static void DrawHeader(Graphics g, Rectangle rc, Brush br, Border3DStyle bs, int state, bool rtl)
		{
			bool vert = false;
			// A negative state marks a vertical header; its absolute value then selects the look,
			// so -2 is a hot vertical header.
			if (state < 0)
			{
				vert = true;
				state = -state;
			}

			System.Windows.Forms.VisualStyles.VisualStyleElement vse;

			if (Enabled)
			{
				switch (state)
				{
					// State 3 maps to Pressed, 2 to Hot, and every other value to Normal.
					case 3: 
						vse = VisualStyleElement.Header.Item.Pressed;
						break; 

					case 2: 
						vse = VisualStyleElement.Header.Item.Hot;
						break;

					default: 
						vse = VisualStyleElement.Header.Item.Normal;
						break;
				}

				// If the theme does not define the element, nothing is drawn at all.
				if (VisualStyleRenderer.IsElementDefined(vse))
				{
					VisualStyleRenderer vsr = new VisualStyleRenderer(vse);
					if (vert)
					{
						// The header is painted into a bitmap with width and height swapped, then
						// rotated into place. A 20 by 100 rc uses a 100 by 20 bitmap that turns
						// back into 20 by 100, and right-to-left uses the opposite rotation.
						using (Bitmap bmp = new Bitmap(rc.Height, rc.Width))
						{
							using (Graphics gg = Graphics.FromImage(bmp))
								vsr.DrawBackground(gg, new Rectangle(0, 0, bmp.Width, bmp.Height));
							bmp.RotateFlip(rtl ? RotateFlipType.Rotate270FlipX : RotateFlipType.Rotate90FlipX); 
							g.DrawImage(bmp, rc.Location);
						}
					}
					else
						vsr.DrawBackground(g, rc, Rectangle.Truncate(g.ClipBounds));
				}
			}
			else
			{
				if (br != null)
					g.FillRectangle(br, rc);			
				// Adjust and the zero default value skip the 3D border; the brush fill still runs
				// when a brush is given.
				if (bs != Border3DStyle.Adjust && bs != 0)
					XpTheme.DrawBorder3D(g, rc, bs);
			}
		}

		public static void DrawBorder(Graphics g, Rectangle rc, bool enabled)
		{
			if (Enabled)
			{
				// The border is drawn as a solid line in the text box element's theme border
				// color, picking the Disabled element when enabled is false.
				System.Windows.Forms.VisualStyles.VisualStyleElement vse = enabled ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled;
				if (VisualStyleRenderer.IsElementDefined(vse))
				{
					VisualStyleRenderer vsr = new VisualStyleRenderer(vse);
					Color clr = vsr.GetColor(ColorProperty.BorderColor);
					ControlPaint.DrawBorder(g, rc, clr, ButtonBorderStyle.Solid);
				}
			}
			else
			{
				ControlPaint.DrawBorder(g, rc, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
			}
		}

		internal static void DrawBorder3D(Graphics g, Rectangle rc, Border3DStyle style)
		{
			Pen penControl = SystemPens.Control;
			Pen penControlLightLight = SystemPens.ControlLightLight;
			Pen penControlDark = SystemPens.ControlDark;
			Pen penControlDarkDark = SystemPens.ControlDarkDark;
			// Width and height shrink by one because lines are drawn through their end points. For
			// a 10-pixel-wide rc starting at 0, Right becomes 9, the last pixel inside the
			// rectangle.
			rc.Width--;
			rc.Height--;
			switch (style)
			{
				case Border3DStyle.Bump:
					XpTheme.UpperCorner(g, rc, penControl);
					XpTheme.LowerCorner(g, rc, penControlDarkDark); 
					// Two-ring styles draw the outer ring first, then inset by one pixel for the
					// inner ring.
					rc.Inflate(-1, -1);
					XpTheme.UpperCorner(g, rc, penControlDarkDark);
					XpTheme.LowerCorner(g, rc, penControl);
					break;

				case Border3DStyle.Etched: 
					XpTheme.UpperCorner(g, rc, penControlDark);
					XpTheme.LowerCorner(g, rc, penControlLightLight);
					rc.Inflate(-1, -1);
					XpTheme.UpperCorner(g, rc, penControlLightLight);
					XpTheme.LowerCorner(g, rc, penControlDark);
					break;

				case Border3DStyle.Raised: 
					XpTheme.UpperCorner(g, rc, penControl);
					XpTheme.LowerCorner(g, rc, penControlDarkDark);
					rc.Inflate(-1, -1);
					XpTheme.UpperCorner(g, rc, penControlLightLight);
					XpTheme.LowerCorner(g, rc, penControlDark);
					break;

				case Border3DStyle.RaisedInner: 
					XpTheme.UpperCorner(g, rc, penControlLightLight);
					XpTheme.LowerCorner(g, rc, penControlDark);
					break;

				case Border3DStyle.RaisedOuter: 
					XpTheme.UpperCorner(g, rc, penControl);
					XpTheme.LowerCorner(g, rc, penControlDarkDark);
					break;

				case Border3DStyle.Sunken: 
					XpTheme.UpperCorner(g, rc, penControlDark);
					XpTheme.LowerCorner(g, rc, penControlLightLight);
					rc.Inflate(-1, -1);
					XpTheme.UpperCorner(g, rc, penControlDarkDark);
					XpTheme.LowerCorner(g, rc, penControl);
					break;

				case Border3DStyle.SunkenInner: 
					XpTheme.UpperCorner(g, rc, penControlDarkDark);
					XpTheme.LowerCorner(g, rc, penControl);
					break;

				case Border3DStyle.SunkenOuter: 
					XpTheme.UpperCorner(g, rc, penControlDark);
					XpTheme.LowerCorner(g, rc, penControlLightLight);
					break;

				case Border3DStyle.Flat: 
					g.DrawRectangle(penControlDark, rc);
					rc.Inflate(-1, -1);
					g.DrawRectangle(penControl, rc);
					break;

				// Unlisted styles are drawn the same way as Flat.
				default: 
					g.DrawRectangle(penControlDark, rc);
					rc.Inflate(-1, -1);
					g.DrawRectangle(penControl, rc);
					break;
			}
		}
	
		private static void UpperCorner(Graphics g, Rectangle rc, Pen pen)
		{
			// Draws the left edge bottom to top, then the top edge left to right.
			g.DrawLine(pen, rc.Left, rc.Bottom, rc.Left, rc.Top);
			g.DrawLine(pen, rc.Left, rc.Top, rc.Right, rc.Top);
		}

		private static void LowerCorner(Graphics g, Rectangle rc, Pen pen)
		{
			// Draws the bottom edge, then the right edge bottom to top, closing the frame begun by
			// UpperCorner.
			g.DrawLine(pen, rc.Left, rc.Bottom, rc.Right, rc.Bottom);
			g.DrawLine(pen, rc.Right, rc.Bottom, rc.Right, rc.Top);
		}

		static private Size _szCheck = new Size(-1, -1);	// size of checkbox.
		static private Size _szTree = new Size(-1, -1);	// size of tree node glyph.
	}
}
