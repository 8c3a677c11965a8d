/*
 * Holds an element's selection rectangle and draws it with eight square grab handles; Contains
 * hit-tests only ButtonRectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase.Designer
{
	#region ElementAdornment
	internal class ElementAdornment
	{
		Rectangle _rect = Rectangle.Empty;
		Rectangle _rbutton = Rectangle.Empty;

		public ElementAdornment()
		{

		}

		public Rectangle ButtonRectangle
		{
			get { return _rbutton; }
		}

		public Rectangle Rectangle
		{
			get { return _rect; }
			set
			{
				_rect = value;
			}
		}

		public bool Contains(Point p)
		{
			return _rbutton.Contains(p);
		}


		/// <summary>
		/// Draws each handle as a white 4x4 square centred on a corner or an edge midpoint; an
		/// empty rectangle draws nothing.
		/// </summary>
		public static void Paint(Graphics g, Rectangle rect)
		{
			if(!rect.IsEmpty)
			{
				Pen p = SystemPens.ControlText;
				g.DrawRectangle(p, rect);
				g.FillRectangle(Brushes.White, rect.Left - 2, rect.Top - 2, 4, 4);
				g.DrawRectangle(p, rect.Left - 2, rect.Top - 2, 4, 4);

				g.FillRectangle(Brushes.White, rect.Left - 2, rect.Bottom - 2, 4, 4);
				g.DrawRectangle(p, rect.Left - 2, rect.Bottom - 2, 4, 4);

				g.FillRectangle(Brushes.White, rect.Right - 2, rect.Bottom - 2, 4, 4);
				g.DrawRectangle(p, rect.Right - 2, rect.Bottom - 2, 4, 4);

				g.FillRectangle(Brushes.White, rect.Right - 2, rect.Top - 2, 4, 4);
				g.DrawRectangle(p, rect.Right - 2, rect.Top - 2, 4, 4);

				int cx = rect.X + rect.Width / 2;
				int cy = rect.Y + rect.Height / 2;

				g.FillRectangle(Brushes.White, rect.Left - 2, cy - 2, 4, 4);
				g.DrawRectangle(p, rect.Left - 2, cy - 2, 4, 4);

				g.FillRectangle(Brushes.White, cx - 2, rect.Top - 2, 4, 4);
				g.DrawRectangle(p, cx - 2, rect.Top - 2, 4, 4);

				g.FillRectangle(Brushes.White, rect.Right - 2, cy - 2, 4, 4);
				g.DrawRectangle(p, rect.Right - 2, cy - 2, 4, 4);

				g.FillRectangle(Brushes.White, cx - 2, rect.Bottom - 2, 4, 4);
				g.DrawRectangle(p, cx - 2, rect.Bottom - 2, 4, 4);
			}
		}
		/// <summary>
		/// Draws the stored Rectangle through the static overload.
		/// </summary>
		public void Paint(Graphics g, string txt)
		{
			Paint(g, _rect);
		}
	}
	#endregion
}
