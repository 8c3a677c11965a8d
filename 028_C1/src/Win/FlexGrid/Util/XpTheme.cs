/*
 * Draws check boxes, tree glyphs, combo and push buttons, headers and borders with visual-style
 * renderers when the application renders with visual styles, and with ControlPaint or plain fills
 * otherwise; the glyph methods return null in the unthemed case. Glyph sizes are measured once and
 * kept in static fields. Each glyph call returns a new Bitmap that the caller owns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.FlexGrid.Util
{
	internal static class XpTheme
	{
		public static bool Enabled
		{
			get { return Application.RenderWithVisualStyles; }
		}

		public static System.Drawing.Image GetCheckboxGlyph(GlyphEnum state)
		{
			if (Enabled)
			{
				// 13x13 is set first, then replaced by the theme's glyph size measured on the
				// graphics of a throwaway 1x1 bitmap.
				if (_szCheck.Width < 0)
				{
					_szCheck = new Size(13, 13);
					if (Enabled)
					{
						using (Bitmap bmp = new Bitmap(1, 1))
						using (Graphics gr = Graphics.FromImage(bmp))
						{
							_szCheck = CheckBoxRenderer.GetGlyphSize(gr, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
						}
					}
				}
				Bitmap img = new Bitmap(_szCheck.Width, _szCheck.Height);

				using (Graphics gr = Graphics.FromImage(img))
				{
					// A state other than Checked, Unchecked or Grayed leaves the bitmap blank.
					switch (state)
					{
						case GlyphEnum.Checked:
							CheckBoxRenderer.DrawCheckBox(gr, Point.Empty, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
							break;
						case GlyphEnum.Unchecked:
							CheckBoxRenderer.DrawCheckBox(gr, Point.Empty, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
							break;
						case GlyphEnum.Grayed:
							CheckBoxRenderer.DrawCheckBox(gr, Point.Empty, System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
							break;
					}
				}
				return img;
			}
			return null;
		}
		public static System.Drawing.Image GetTreeGlyph(GlyphEnum state)
		{
			if (Enabled)
			{
				// Collapsed maps to the closed glyph and every other state to the opened one; null
				// is returned if the current theme lacks the element.
				VisualStyleElement ve = (state == GlyphEnum.Collapsed) ? VisualStyleElement.TreeView.Glyph.Closed : VisualStyleElement.TreeView.Glyph.Opened;
				if (VisualStyleRenderer.IsElementDefined(ve))
				{
					VisualStyleRenderer vr = new VisualStyleRenderer(ve);
					if (_szTree.Width < 0)
					{
						using (Bitmap bmp = new Bitmap(1, 1))
						using (Graphics gr = Graphics.FromImage(bmp))
						{
							Size sz = vr.GetPartSize(gr, ThemeSizeType.True);
							_szTree = new Size(sz.Width, sz.Height);
						}

					}
					Bitmap img = new Bitmap(_szTree.Width, _szTree.Height);
					using (Graphics gr = Graphics.FromImage(img))
					{
						Rectangle rc = new Rectangle(Point.Empty, _szTree);
						vr.DrawBackground(gr, rc, rc);
					}
					return img;
				}
			}
			return null;
		}

		public static void DrawComboButton(Graphics g, Rectangle rc, ButtonState state)
		{
			if (Enabled && ComboBoxRenderer.IsSupported)
			{
				// The themed path ignores state and draws the normal look.
				ComboBoxRenderer.DrawDropDownButton(g, rc, ComboBoxState.Normal);
			}
			else
			{
				ControlPaint.DrawComboButton(g, rc, state);
			}
		}

		public static void DrawButton(Graphics g, Rectangle rc, ButtonState state)
		{
			if (Enabled)
			{
				// As in DrawComboButton, state is ignored when themed.
				ButtonRenderer.DrawButton(g, rc, System.Windows.Forms.VisualStyles.PushButtonState.Default);
			}
			else
			{
				ControlPaint.DrawButton(g, rc, state);
			}
		}

		public static void DrawHeader(Graphics g, Rectangle rc, Brush br, Border3DStyle bs, int state, bool rtl, bool drawTopEdge = false)
		{
			// A negative state asks for a vertical header, and its absolute value picks the look:
			// 3 pressed, 2 hot, anything else normal.
			bool toVertical = false;
			if (state < 0)
			{
				toVertical = true;
				state = -state;
			}

			var os = Environment.OSVersion.Version;
			// On OS version 6.2 or later, a normal header also gets edge lines in the theme's edge
			// fill color.
			bool hasNewVersion = os >= new Version(6, 2);

			if (Enabled)
			{
				VisualStyleElement elem = state == 3 ? VisualStyleElement.Header.Item.Pressed : state == 2 ? VisualStyleElement.Header.Item.Hot : VisualStyleElement.Header.Item.Normal;
				if (VisualStyleRenderer.IsElementDefined(elem))
				{
					VisualStyleRenderer vr = new VisualStyleRenderer(elem);
					if (toVertical)
					{
						// The header is painted on a bitmap with width and height swapped, then
						// rotated with a flip, 90 degrees or 270 for right-to-left; e.g. a 20x100
						// cell is painted on a 100x20 bitmap that becomes 20x100 again.
						using (Bitmap bmp = new Bitmap(rc.Height, rc.Width))
						{
							using (Graphics grBmp = Graphics.FromImage(bmp))
							{
								vr.DrawBackground(grBmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
								if (elem == VisualStyleElement.Header.Item.Normal && hasNewVersion)
								{
									using (Pen pen = new Pen(vr.GetColor(System.Windows.Forms.VisualStyles.ColorProperty.EdgeFillColor)))
									{
										grBmp.DrawLine(pen, new Point(0, bmp.Height - 1), new Point(bmp.Width - 2, bmp.Height - 1));
										if (drawTopEdge)
											grBmp.DrawLine(pen, new Point(0, 0), new Point(0, bmp.Height - 1));
									}
								} 
							}
							bmp.RotateFlip(rtl ? RotateFlipType.Rotate270FlipX : RotateFlipType.Rotate90FlipX);
							g.DrawImage(bmp, rc.Location);
						}
					}
					else
					{
						vr.DrawBackground(g, rc, Rectangle.Truncate(g.ClipBounds));
						if (elem == VisualStyleElement.Header.Item.Normal && hasNewVersion)
						{
							using (Pen pen = new Pen(vr.GetColor(System.Windows.Forms.VisualStyles.ColorProperty.EdgeFillColor)))
							{
								g.DrawLine(pen, new Point(rc.X, rc.Y + rc.Height - 1), new Point(rc.X + rc.Width - 2, rc.Y + rc.Height - 1));
								if (drawTopEdge)
									g.DrawLine(pen, new Point(rc.X, rc.Y), new Point(rc.X + rc.Width - 2, rc.Y));
							}
						}
					}
				}
			}
			else
			{
				// Unthemed headers ignore state and rtl: a fill when a brush is given, then a 3D
				// border unless the style is Adjust or 0.
				if (br != null) g.FillRectangle(br, rc);
				if (bs != Border3DStyle.Adjust && bs != 0)
				{
					C1.Util.Win.Win32.DrawBorder3D(g, rc, bs);
				}
			}
		}

		public static void DrawBorder(Graphics g, Rectangle rc, bool enabled)
		{
			if (Enabled)
			{
				VisualStyleElement elem = enabled ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled;
				// Nothing is drawn when the theme lacks the element.
				if (VisualStyleRenderer.IsElementDefined(elem))
				{
					var vr = new VisualStyleRenderer(elem);
					Color clr = vr.GetColor(System.Windows.Forms.VisualStyles.ColorProperty.BorderColor);
					ControlPaint.DrawBorder(g, rc, clr, ButtonBorderStyle.Solid);
				}
			}
			else
			{
				ControlPaint.DrawBorder(g, rc, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
			}
		}

		/// <summary>
		/// Cached glyph sizes shared by all calls; a width of -1 marks a size as not yet measured.
		/// </summary>
		private static Size _szCheck = new Size(-1, -1);
		private static Size _szTree = new Size(-1, -1);
	}
}
