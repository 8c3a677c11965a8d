/*
 * Builds chart borders by composition and draws them into a rectangle. A BorderMulti pairs an
 * Outer and an Inner border. Render draws Outer first, shrinks the rectangle to what Outer leaves
 * inside, then draws Inner there; nesting BorderMulti inside Inner stacks any number of bands.
 * BorderPen strokes a single pen whose width sets equal insets on all four sides. AnyBorder maps a
 * ChartBorderStyle to one of these classes and can carry corner radii over from an existing
 * border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class BorderMulti : BorderCompound
	{
		protected BorderMulti()
		{
		}
		public BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}
		public BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}
		/// <summary>
		/// The array alternates band and gap widths: [0] is the outer band, then each pair adds a
		/// gap and a band. {2,1,2,1,2} gives band 2, gap 1, band 2, gap 1, band 2. With an even
		/// length such as {2,1,2,5}, the loop stops at i=3, so 5 is not used.
		/// </summary>
		public BorderMulti(Color color, int[] thickness)
		{
			if (thickness.Length < 3)
				throw new ArgumentException(Strings.Exception_BorderMulti);

			Outer = new Border(color, thickness[0]);
			for (int i = 1; i < thickness.Length - 1; i += 2)
			{
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i + 1]));
			}
		}
		/// <summary>
		/// levels counts the coloured bands. With levels=3, the pre-decrement runs the loop for 2
		/// and 1 and then stops at 0, adding two gap and band pairs after the outer band.
		/// </summary>
		protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
		{
			if (levels < 2)
				throw new ArgumentException(Strings.Exception_BuildMultiBorder);

			Outer = new Border(color, thickness);
			while (--levels > 0)
			{
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
			}
		}
		public BorderMulti(Border outer, Border inner)
		{
			Outer = outer;
			Inner = inner;
		}
		/// <summary>
		/// The new border takes the outermost place: Outer becomes a BorderMulti whose outer is the
		/// new border and whose inner is the previous Outer.
		/// </summary>
		public override void AddOuter(Border border)
		{
			Outer = Outer == null ? border : new BorderMulti(border, Outer);
		}
		/// <summary>
		/// Repeated calls nest, so each new border ends up innermost: the existing Inner stays
		/// outside it in a new BorderMulti.
		/// </summary>
		public override void AddInner(Border border)
		{
			Inner = Inner == null ? border : new BorderMulti(Inner, border);
		}

		/// <summary>
		/// Reading the colour reports only Outer's colour. Setting it pushes the value into both
		/// parts, so Outer and Inner must both be set first.
		/// </summary>
		public override Color Color
		{
			get
			{
				return Outer.Color;
			}
			set
			{
				base.Color = value;
				Outer.Color = value;
				Inner.Color = value;
			}
		}

		/// <summary>
		/// IsOuter is set on Outer only. Inner is drawn in the rectangle Outer leaves free, so the
		/// bands never overlap.
		/// </summary>
		public override void Render(Graphics g, Rectangle rect)
		{
			UpdateRadiuses();

			Outer.IsOuter = true;
			Outer.Render(g, rect);
			rect = Outer.InnerRectInternal(rect);
			Inner.Render(g, rect);
		}
	}

	/// <summary>
	/// The groove is an inset bevel outside a raised bevel; BorderFillet uses the reverse order.
	/// </summary>
	internal class BorderGroove : BorderMulti
	{
		public BorderGroove()
		{
			Outer = new BorderInsetBevel();
			Inner = new BorderRaisedBevel();
			BorderStyle = ChartBorderStyle.Groove;
		}
		public BorderGroove(Color color, int thickness)
		{
			Outer = new BorderInsetBevel(color, thickness);
			Inner = new BorderRaisedBevel(color, thickness);
			BorderStyle = ChartBorderStyle.Groove;
		}
	}
	internal class BorderFillet : BorderMulti
	{
		public BorderFillet()
		{
			Outer = new BorderRaisedBevel();
			Inner = new BorderInsetBevel();
			BorderStyle = ChartBorderStyle.Fillet;
		}
		public BorderFillet(Color color, int thickness)
		{
			Outer = new BorderRaisedBevel(color, thickness);
			Inner = new BorderInsetBevel(color, thickness);
			base.Color = color;
			BorderStyle = ChartBorderStyle.Fillet;
		}
	}
	internal class BorderDouble : BorderMulti
	{
		public BorderDouble(Color color, int thickness)
		{
			BuildMultiBorder(color, 2, thickness, thickness);
			BorderStyle = ChartBorderStyle.Double;
		}
		public BorderDouble(Color color, int thickness, int spacing)
		{
			BuildMultiBorder(color, 2, thickness, spacing);
			BorderStyle = ChartBorderStyle.Double;
		}
	}

	/// <summary>
	/// The border is drawn with one owned pen. Setting the pen disposes the previous one.
	/// </summary>
	internal class BorderPen : Border
	{
		private Pen _pen;

		protected BorderPen()
		{
		}
		public BorderPen(Pen pen)
		{
			SetPen(pen);
		}

		/// <summary>
		/// _pen is cleared after disposal, so a second call does not dispose it again.
		/// </summary>
		public void Dispose()
		{
			base.Dispose();
			if (_pen != null)
			{
				_pen.Dispose();
				_pen = null;
			}
		}

		protected void SetPen(Pen pen)
		{
			if (_pen != null)
				_pen.Dispose();
			_pen = pen;
			int t = (int)_pen.Width;
			// Insets equal the pen width cut to an integer on every side; the non-rounded drawing
			// in Render relies on them.
			Insets = new Margins(t, t, t, t);
		}

		public override bool IsOpaque()
		{
			return false;
		}
		public override int Thickness
		{
			get
			{
				return (int)_pen.Width;
			}
			set
			{
				// A width of zero or less becomes 1, and the insets are updated to match.
				if (value <= 0) value = 1;
				int t = value;
				_pen.Width = t;
				Insets = new Margins(t, t, t, t);
			}
		}
		public override Color Color
		{
			get
			{
				return _pen.Color;
			}
			set
			{
				_pen.Color = value;
			}
		}
		public override void Render(Graphics g, Rectangle r)
		{
			if (IsRounded)
			{
				GraphicsPath path = CreatePath(r);
				path.CloseFigure();
				// Inset alignment keeps the stroke inside the rounded path. The alignment is then
				// set back to Center, which the rectangle branch depends on.
				_pen.Alignment = PenAlignment.Inset;
				using (new Smoother(g))
				{
					g.DrawPath(_pen, path);
				}
				_pen.Alignment = PenAlignment.Center;
				path.Dispose();
			}
			else
			{
				// DrawRectangle centres the stroke on the rectangle's edge, so the rectangle is
				// pulled in by half the width. An odd width also loses one pixel in width and
				// height, keeping the stroke within the insets.
				bool odd = (Insets.Left & 1) != 0;
				int halfd = IntDiv(Insets.Left, 2);
				r.Inflate(-halfd, -halfd);
				if (odd)
				{
					--r.Height;
					--r.Width;
				}
				// If the rectangle is too small after shrinking, nothing is drawn.
				if (r.Width <= 0 || r.Height <= 0)
					return;
				g.DrawRectangle(_pen, r);
			}
		}
	}

	internal class BorderDashed : BorderPen
	{
		/// <summary>
		/// This constructor always uses a dotted pen; the other one takes the dash style as given.
		/// </summary>
		public BorderDashed(Color color, int thickness)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = DashStyle.Dot;
			SetPen(p);
			BorderStyle = ChartBorderStyle.Dashed;
		}
		public BorderDashed(Color color, int thickness, DashStyle style)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = style;
			SetPen(p);
			BorderStyle = ChartBorderStyle.Dashed;
		}
	}

	internal class AnyBorder
	{
		/// <summary>
		/// None is drawn as Single. Any style not listed falls back to a plain Border.
		/// </summary>
		public static Border Create(ChartBorderStyle style, Color color, int thickness)
		{
			switch (style)
			{
				case ChartBorderStyle.None:
				case ChartBorderStyle.Single: return new Border(ChartBorderStyle.Single, color, thickness);
				case ChartBorderStyle.Empty: return new BorderEmpty(color, thickness);
				case ChartBorderStyle.Opaque: return new Border(color, thickness);
				case ChartBorderStyle.Raised: return new BorderRaised(color, thickness);
				case ChartBorderStyle.Inset: return new BorderInset(color, thickness);
				case ChartBorderStyle.RaisedBevel: return new BorderRaisedBevel(color, thickness);
				case ChartBorderStyle.InsetBevel: return new BorderInsetBevel(color, thickness);
				case ChartBorderStyle.Groove: return new BorderGroove(color, thickness);
				case ChartBorderStyle.Fillet: return new BorderFillet(color, thickness);
				case ChartBorderStyle.Double: return new BorderDouble(color, thickness);
				case ChartBorderStyle.Dashed: return new BorderDashed(color, thickness);
				case ChartBorderStyle.DropShadow: return new Border(ChartBorderStyle.DropShadow, color, thickness);
				default: return new Border(color, thickness);
			}
		}
		/// <summary>
		/// Switching style keeps the old colour, thickness and all four corner radii, so only the
		/// look of the border changes.
		/// </summary>
		public static Border NewStyleFromOldStyle(ChartBorderStyle bs, Border oldBorder)
		{
			Border br = Create(bs, oldBorder.Color, oldBorder.Thickness);
			br.Rad0 = oldBorder.Rad0;
			br.Rad1 = oldBorder.Rad1;
			br.Rad2 = oldBorder.Rad2;
			br.Rad3 = oldBorder.Rad3;
			return br;
		}
		public static Border Create(ChartBorderStyle style, Color color, int thickness, int rad0, int rad1, int rad2, int rad3)
		{
			Border br = Create(style, color, thickness);
			br.Rad0 = rad0;
			br.Rad1 = rad1;
			br.Rad2 = rad2;
			br.Rad3 = rad3;
			return br;
		}
	}
}
