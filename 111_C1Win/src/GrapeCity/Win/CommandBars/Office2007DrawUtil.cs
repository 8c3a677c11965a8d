using System.Drawing;

#if GRAPECITY
namespace GrapeCity.Win.CommandBars
#else
namespace C1.Win.Command
#endif
{
	//
	//util class for office 2007 style-renderer
	//
	internal static class Office2007DrawUtil
	{
		/// <summary>
		/// DrawRoundRectBorder
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Drawing region</param>
		/// <param name="p">Pen</param>
		public static void DrawRoundRectBorder(Graphics g, Rectangle rc, Pen p, Color borderColor, bool drawCornerDots = true)
		{
			if (drawCornerDots && borderColor != Color.Transparent && borderColor != Color.Empty)
			{
				using (Bitmap bmpCorner = new Bitmap(1, 1))
				{
					bmpCorner.SetPixel(0, 0, Color.FromArgb(128, borderColor));

					g.DrawImageUnscaled(bmpCorner, rc.Left + 1, rc.Top + 1, 1, 1);
					g.DrawImageUnscaled(bmpCorner, rc.Right - 2, rc.Top + 1, 1, 1);
					g.DrawImageUnscaled(bmpCorner, rc.Right - 2, rc.Bottom - 2, 1, 1);
					g.DrawImageUnscaled(bmpCorner, rc.Left + 1, rc.Bottom - 2, 1, 1);
				}
			}

			g.DrawLine(p, rc.Left + 1, rc.Top, rc.Right - 2, rc.Top);
			g.DrawLine(p, rc.Right - 1, rc.Top + 1, rc.Right - 1, rc.Bottom - 2);
			g.DrawLine(p, rc.Left + 1, rc.Bottom - 1, rc.Right - 2, rc.Bottom - 1);
			g.DrawLine(p, rc.Left, rc.Top + 1, rc.Left, rc.Bottom - 2);
		}
		/// <summary>
		/// DrawNoTopBorder
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Drawing region</param>
		/// <param name="p">Pen</param>
		public static void DrawNoTopBorder(Graphics g, Rectangle rc, Pen p)
		{
			g.DrawLine(p, rc.Left, rc.Top, rc.Left, rc.Bottom - 1);
			g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
			g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
		}
		/// <summary>
		/// DrawTopBorder
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Drawing region</param>
		/// <param name="p">Pen</param>
		public static void DrawTopBorder(Graphics g, Rectangle rc, Pen p)
		{
			g.DrawLine(p, rc.Left, rc.Top, rc.Right - 1, rc.Top);
		}
		/// <summary>
		/// DrawBottomBorder
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Drawing rectangle</param>
		/// <param name="p">Pen</param>
		public static void DrawBottomBorder(Graphics g, Rectangle rc, Pen p)
		{
			g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
		}
		/// <summary>
		/// DrawLeftBorder
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Drawing rectangle</param>
		/// <param name="p">Pen</param>
		public static void DrawLeftBorder(Graphics g, Rectangle rc, Pen p)
		{
			g.DrawLine(p, rc.Left, rc.Top, rc.Left, rc.Bottom - 1);
		}
		/// <summary>
		/// DrawRightBorder
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">Drawing rectangle</param>
		/// <param name="p">Pen</param>
		public static void DrawRightBorder(Graphics g, Rectangle rc, Pen p)
		{
			g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
		}
	}
}
