/*
 * A drag image used as a column drop marker. Its top edge sits at the location's Y rather than
 * being centred on it, it sets up no translucency matrix, and it can test for overlap with another
 * drag image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util.Win;
		
namespace C1.Win.TrueDBGrid.Util
{
	internal class ColumnIndicator : DragImage
	{
		public ColumnIndicator(Bitmap bmp, Point p, Control parent) : base(bmp, p,parent)
		{
		}
		internal bool WillMove(Point pt)
		{
			return !pt.Equals(m_location);
		}
		internal override int yPos()
		{
			Point p = m_location;
			return p.Y;
		}
		internal override void setTransparency()
		{
		}
		internal bool InterSects(DragImage d)
		{
			Rectangle rc = new Rectangle(xPos(), yPos(), Width, Height);
			Rectangle rd = new Rectangle(d.xPos(), d.yPos(), d.Width, d.Height);
			return rc.IntersectsWith(rd);
		}
	}
}
