/*
 * Draws one navigation glyph: a vertical bar near one edge with a chevron beside it. The chevron
 * points toward that bar. The constructor flag picks the side, and the size comes from the content
 * rectangle on each render. The text passed to the base is a single space, so only these lines
 * show the element.
 */
using System.Drawing;
using System.Drawing.Design;

using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.Schedule;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
	/// <summary>
	/// Custom Element to display navigate buttons
	/// </summary>
	internal class NavigateArrow : ValueElement
	{
		bool _left;
		/// <summary>
		/// Constructor
		/// </summary>
		internal NavigateArrow(C1.Framework.Style style, bool left)
			: base(style, " ")
		{
			_left = left;
		}
		/// <summary>
		/// Draws the value.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="r">Contents rectangle.</param>
		public override void RenderContent(Graphics g, Rectangle r)
		{
			// Padding is removed first, and a collapsed rectangle draws nothing.
			r = Style.Deflate(r);
			if ((r.Width <= 0) || (r.Height <= 0))
				return;
			
			C1.Framework.Style style = RenderStyle;
			
			// A transparent fore color would draw invisible lines, so black is used instead.
			using (Pen pen = (style.ForeColor == Color.Transparent) ?
                       new Pen(Color.Black, 1) :
                       new Pen(style.ForeColor, 1))
			{
				// The chevron arm width is the smaller of width minus 5 and half of height minus
				// 2. For example, with a 20-by-30 rectangle, min_size is 15 and size is 14, so
				// both become 14 and offset is 1. The tip is at Left+5, Top+15, and the arms end
				// at Left+19, Top+1 and Top+29.
				var min_size = r.Width - 5;
				var size = (r.Height - 2) / 2;
				if(size > min_size) 
					size = min_size;
				else min_size = size;
				var offset = r.Height / 2 - size;                
				if (_left)
				{
					g.DrawLine(pen, r.Left + 2, r.Top, r.Left + 2, r.Bottom);
					var point = new System.Drawing.Point(r.Left + 5, r.Top + size + offset);
                    g.DrawLine(pen, r.Left + 5 + min_size, r.Top + offset, point.X, point.Y);
                    g.DrawLine(pen, point.X, point.Y, r.Left + 5 + min_size, r.Top + offset + 2 * size);
				}
				else
				{
					g.DrawLine(pen, r.Right - 2, r.Top, r.Right - 2, r.Bottom);
					var point = new System.Drawing.Point(r.Right - 5, r.Top + size + offset);
					g.DrawLine(pen, r.Right - 5 - min_size, r.Top + offset, point.X, point.Y);
					g.DrawLine(pen, point.X, point.Y, r.Right - 5 - min_size, r.Top + offset + 2 * size);
				}
			}
		}
	}
}
