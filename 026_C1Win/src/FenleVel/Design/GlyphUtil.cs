/*
 * Static helpers shared by the designer glyphs. They hold sizing constants for buttons, drop-down
 * arrows, crosses and handles, a cached border-width lookup for each BorderStyle, a loader for PNG
 * images embedded as assembly resources, and small GDI+ drawing routines. The painting helpers
 * draw only with the Graphics, brushes and pens they are given. DrawRoundRectangle restores the
 * caller's smoothing mode after its antialiased drawing. InflateForBorder adds a fixed 3-pixel
 * margin, which the glyphs use to cover selection handles around an area.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
	internal static class GlyphUtil
	{
		public const int c_ButtonImageSpacing = 2;
		public const int c_NoImageButtonWidth = 2;
		public const int c_NoImageButtonHeight = 23;
		public const int c_DropDownWidth = 12;
		public const int c_DropDownArrowHeight = 4;
		public const int c_DropDownArrowWidth = 7;
		public const int c_CrossWidth = 8;   // width of the cross (x) image in the button
		public const int c_CrossHeight = 7;  // height of the cross (x) image in the button
		public const int c_SmallRectHalfWidth = 2;
		public const int c_SmallRectHalfHeight = 2;
		public const int c_SmallRectWidth = 4;
		public const int c_SmallRectHeight = 4;

		#region Private static fields

		/// <summary>
		/// Built on first use and shared afterwards; it maps each BorderStyle to the border
		/// thickness on one side, in pixels.
		/// </summary>
		private static Dictionary<BorderStyle, Size> s_borderWidths;

		#endregion
		#region Control's specific helper functions
		static public Size GetBorderWidth(Control c)
		{
			Size result = Size.Empty;
			// A control without a public instance BorderStyle property of type BorderStyle gets
			// Size.Empty.
			PropertyInfo prop = c.GetType().GetProperty("BorderStyle", BindingFlags.Public | BindingFlags.Instance);
			if (prop == null || prop.PropertyType != typeof(BorderStyle))
				return result;

			if (s_borderWidths == null)
			{
				s_borderWidths = new Dictionary<BorderStyle,Size>(Enum.GetValues(typeof(BorderStyle)).Length);
				// The thickness is measured on a real 10-by-10 Panel hosted on a Form, not taken
				// from constants.
				Form form = new Form();
				Panel panel = new Panel();
				panel.Size = new Size(10,10);
				form.Controls.Add(panel);
				foreach(BorderStyle style in Enum.GetValues(typeof(BorderStyle)))
				{
					panel.BorderStyle = style;
					// Reading Handle creates the window, so ClientSize reflects the border that
					// the style actually draws.
					IntPtr h = panel.Handle;
					// Half the difference between the outer size and the client size gives the
					// thickness of one side. For example, a Width of 10 with a ClientSize.Width of
					// 6 gives 2.
					s_borderWidths[style] = new Size((panel.Width  - panel.ClientSize.Width ) >> 1,
						(panel.Height - panel.ClientSize.Height) >> 1);
				}
			}
			BorderStyle curStyle = (BorderStyle)prop.GetValue(c, null);
			return s_borderWidths[curStyle];
		}
		#endregion

		static public Image GetImage(string name)
		{
			Assembly assembly = Assembly.GetAssembly(typeof(GlyphBase));
			if (assembly == null)
				throw new InvalidOperationException();

			// The resource name is built from the namespace path, so the name "Arrow" looks up
			// ...Images.Arrow.png. A missing resource returns null rather than throwing.
			string names = string.Format("C1.Win.FenleVel.Resources.Images.{0}.png", name);
			Stream stream = assembly.GetManifestResourceStream(names);
			if (stream != null)
				return Image.FromStream(stream);
			return null;
		}


		#region Painting Helpers

		public static void DrawSmallRect(Graphics graphics, int x, int y, Brush brush, Pen pen)
		{
			// The 4-by-4 square is centred on (x, y). For example, (10, 10) gives a rectangle
			// starting at (8, 8), which DrawRectangle outlines as 5-by-5 pixels.
			Rectangle rect = new Rectangle(x - c_SmallRectHalfWidth, y - c_SmallRectHalfHeight, c_SmallRectWidth, c_SmallRectHeight);
			graphics.FillRectangle(brush, rect);
			graphics.DrawRectangle(pen, rect);
		}

		public static void DrawDropDownArrow(System.Drawing.Graphics graphics, int x, int y, int width, int height)
		{
			// Centres a downward triangle in the box, one row per pixel of arrow height. Each row
			// is 2 pixels narrower and starts 1 pixel further right: widths 7, 5, 3, 1. For
			// example, x=0 and width=12 give x2 = 0 + 6 - 3 = 3.
			int x2 = x + width / 2 - c_DropDownArrowWidth / 2;
			int y2 = y + height / 2 - c_DropDownArrowHeight / 2;
			int w = c_DropDownArrowWidth;
			for (int i = 0; i < c_DropDownArrowHeight; ++i)
			{
				graphics.FillRectangle(SystemBrushes.ControlText, x2, y2, w, 1);
				x2++; y2++; w -= 2;
			}
		}

		public static void DrawCross(Graphics graphics, int x, int y, Brush brush)
		{
			// Row i draws a 2-pixel stroke at x+i and another at x+6-i, forming the two diagonals
			// of a 7-row X that spans the 8 pixels of c_CrossWidth.
			for (int i = 0; i < c_CrossHeight; i++)
			{
				graphics.FillRectangle(brush, new Rectangle(x + i, y + i, 2, 1));
				graphics.FillRectangle(brush, new Rectangle(x + (c_CrossHeight - 1) - i, y + i, 2, 1));
			}
		}

		public static Color HiliteColor(Color color, float percent)
		{
			// percent is taken as a share of 255, added to each channel and clamped to 0..255;
			// alpha is kept. For example, 20 adds 51, so R=220 becomes 255. A negative percent
			// darkens the color.
			int iColor = (int)(255F * percent / 100F);

			int r = Math.Min(255, Math.Max(0, color.R + iColor));
			int g = Math.Min(255, Math.Max(0, color.G + iColor));
			int b = Math.Min(255, Math.Max(0, color.B + iColor));

			return Color.FromArgb(color.A, r, g, b);
		}

		public static Rectangle InflateForBorder(Rectangle rect)
		{
            // Grows the rectangle by 3 pixels on each side. For example, 100-by-50 at (10, 10)
            // becomes 106-by-56 at (7, 7).
            rect.Inflate(3, 3);
            return rect;
		}

		public static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen, RectangleF rect, int r)
		{
			using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
			{
				// The path runs clockwise from the top-left corner, alternating quarter-circle
				// arcs of radius r with straight edges.
				int twoRad = r * 2;

				// first arc
				gp.AddArc(rect.Left, rect.Top,
					twoRad, twoRad,
					180.0F, 90.0F);

				gp.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);

				gp.AddArc(rect.Right - twoRad, rect.Top,
					twoRad, twoRad,
					270.0F, 90.0F);

				gp.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);

				gp.AddArc(rect.Right - twoRad, rect.Bottom - twoRad,
					twoRad, twoRad,
					0.0F, 90.0F);

				gp.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
				gp.AddArc(rect.Left, rect.Bottom - twoRad,
					twoRad, twoRad,
					90.0F, 90.0F);

				gp.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);

				System.Drawing.Drawing2D.SmoothingMode old = g.SmoothingMode;
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				// A null brush skips the fill and a null pen skips the outline.
				if (brush != null)
					g.FillPath(brush, gp);
				if (pen != null)
					g.DrawPath(pen, gp);
				g.SmoothingMode = old;
			}
		}
		#endregion
	
	}
}
