/*
 * Link items are drawable segments of a dependency link between task bars, and each keeps the
 * Predecessor it belongs to, a start point and a colour. Every Draw override adds scrollPos to the
 * stored coordinates, so the points are held unscrolled and shifted only when painted. LinkTurn
 * paints one pixel, LinkLine a straight line and LinkArrow a preset arrow bitmap tinted with the
 * link colour. Coinsides tells whether two items have the same kind and geometry.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System;
using C1.Win.FlexGrid;

namespace C1.Win.GanttView
{
	internal abstract class LinkItem
	{
		#region Data Members
		private int _x;
		private int _y;
		private Color _c;
		private Predecessor _predecessor;


		#endregion

		#region Constructor
		internal LinkItem(Predecessor predecessor, int x, int y)
		{
			_x = x;
			_y = y;
			_predecessor = predecessor;
		}
		#endregion

		#region Properties

		public Predecessor Predecessor
		{
			get
			{
				return _predecessor;
			}
		}
		internal int X
		{
			set
			{
				_x = value;
			}
			get
			{
				return _x;
			}
		}
		internal int Y
		{
			set
			{
				_y = value;
			}
			get
			{
				return _y;
			}
		}

		internal Color Color
		{
			set
			{
				_c = value;
			}
			get
			{
				return _c;
			}
		}

		#endregion

		#region Abstract methods

		internal abstract void Draw(Graphics g, Point scrollPos);

		#endregion

		#region Object overrides

		/// <summary>
		/// Compares only the start point and casts obj without a check. Each subclass tests the
		/// runtime type first and then adds its own fields to the comparison.
		/// </summary>
		public virtual bool Coinsides(object obj)
		{
			return ((LinkItem)obj).X == this.X && ((LinkItem)obj).Y == this.Y;
		}
		#endregion
    }

	internal class LinkTurn : LinkItem
	{
		internal LinkTurn(Predecessor predecessor, Color c, int x, int y): base(predecessor, x, y)
		{
			Color = Util.PrepareLinkColor(c);
		}

		internal override void Draw(Graphics g, Point scrollPos)
		{
			// The 1x1 rectangle fills exactly the one pixel at the scrolled point.
			SolidBrush b = new SolidBrush(Color);
			g.FillRectangle(b, scrollPos.X + X, scrollPos.Y + Y, 1, 1);
			b.Dispose();
		}

		public override bool Coinsides(object obj)
		{
			return obj is LinkTurn && base.Coinsides(obj);
		}
	}

	internal class LinkLine : LinkItem
	{
		#region Data Members
		private int _x2;
		private int _y2;
		#endregion

		#region Constructor

		internal LinkLine(Predecessor predecessor, Color c, int x, int y, int x2, int y2): 
			base(predecessor, x, y)
		{
			Color = Util.PrepareLinkColor(c);
			_x2 = x2;
			_y2 = y2;
		}
		#endregion

		#region Properties

		internal int X2
		{
			set
			{
				_x2 = value;
			}
			get
			{
				return _x2;
			}
		}

		internal int Y2
		{
			set
			{
				_y2 = value;
			}
			get
			{
				return _y2;
			}
		}

		#endregion

		internal override void Draw(Graphics g, Point scrollPos)
		{
			Pen p = new Pen(Color);
			g.DrawLine(p, scrollPos.X + X, scrollPos.Y + Y, scrollPos.X + X2, scrollPos.Y + Y2);
			p.Dispose();
		}

		#region Object overrides

		public override bool Coinsides(object obj)
		{
			return obj is LinkLine && base.Coinsides(obj) && ((LinkLine)obj).X2 == this.X2 && ((LinkLine)obj).Y2 == this.Y2;
		}
		#endregion
	}

	internal class LinkArrow: LinkItem
	{
		#region Data Members

		private LinkArrowDirection _direction;

		#endregion

		#region Constructor

		internal LinkArrow(Predecessor predecessor, Color c, int x, int y, LinkArrowDirection direction): base(predecessor, x, y)
		{
			_direction = direction;
			// The colour is stored as given, while LinkTurn and LinkLine first pass theirs through
			// Util.PrepareLinkColor.
			Color = c;
		}
		#endregion

		#region Properties

		internal LinkArrowDirection Direction
		{
			set
			{
				_direction = value;
			}
			get
			{
				return _direction;
			}
		}

		#endregion

		internal override void Draw(Graphics g, Point scrollPos)
		{
			Bitmap bArr = null;
			int xRect = scrollPos.X + X;
			int yRect = scrollPos.Y + Y;
			int width = 0;
			int height = 0;

			// Each direction picks a preset and places the bitmap so that its edge lies on the
			// point: the bottom edge for Down, the top edge for Up, the right edge for Right and
			// the left edge for Left, centred across the arrow's width. For example, with width 9,
			// depth 5, point (100,50) and direction Down, the bitmap's corner is at (100-4, 50-5)
			// = (96,45).
			switch (_direction)
			{
				case LinkArrowDirection.Down:
					bArr = Preset.LinkArrDown;
					width = Preset.LinkArrowWidth;
					height = Preset.LinkArrowDepth;
					xRect = xRect - (width >> 1);
					yRect = yRect - height;
					break;

				case LinkArrowDirection.Up:
					bArr = Preset.LinkArrUp;
					width = Preset.LinkArrowWidth;
					height = Preset.LinkArrowDepth;
					xRect = xRect - (width >> 1);
					break;

				case LinkArrowDirection.Right:
					bArr = Preset.LinkArrRight;
					width = Preset.LinkArrowDepth;
					height = Preset.LinkArrowWidth;
					yRect = yRect - (height >> 1);
					xRect = xRect - width;
					break;

				case LinkArrowDirection.Left:
					bArr = Preset.LinkArrLeft;
					width = Preset.LinkArrowDepth;
					height = Preset.LinkArrowWidth;
					yRect = yRect - (height >> 1);
					break;
			}
			// The temporary bitmap is cleared to the link colour before the preset is drawn over
			// it, so the colour shows wherever the preset has transparent pixels. The result is
			// then given to Util.MagentaToTransparent together with the preset before it is
			// painted.
			Bitmap b = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			Graphics g1 = Graphics.FromImage(b);
			g1.Clear(Color);
			g1.DrawImage(bArr, 0, 0);
			g1.Dispose();
			Util.MagentaToTransparent(b, bArr);
			g.DrawImage(b, xRect, yRect);
			b.Dispose();
		}

		public override bool Coinsides(object obj)
		{
			return obj is LinkArrow && base.Coinsides(obj) && Direction == ((LinkArrow)obj).Direction;
		}
	}
	
	/// <summary>
	/// LinkLineTurn class crosses with LinkItem and LinkLine by overriding Coinsides method.
	/// </summary>
	internal class LinkLineTurn : LinkLine
	{
		internal LinkLineTurn(Predecessor predecessor, Color c, int x, int y, int x2, int y2) : 
			base(predecessor, c, x,y,x2,y2)
		{ 
		}

		/// <summary>
		/// LinkLine.Coinsides also accepts a LinkLineTurn argument, but this override matches only
		/// another LinkLineTurn with the same endpoints.
		/// </summary>
		public override bool Coinsides(object obj)
		{
			return obj is LinkLineTurn && base.Coinsides(obj);
		}
    }
}
