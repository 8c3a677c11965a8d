/*
 * Builds a border from an outer border and an inner border nested inside it, where the inner part
 * can itself be a BorderMulti, forming a chain of stripes. AddInner and AddOuter grow that chain
 * by pairing the existing part with the new one. Render draws Outer in the full rectangle, then
 * draws Inner in the rectangle Outer leaves inside itself. Groove, fillet and double styles are
 * fixed combinations built the same way.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class BorderMulti : BorderCompound
	{
		protected BorderMulti()
		{}

		public BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}

		public BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}

		/// <summary>
		/// Entries alternate: index 0 is the outer line, and each following pair is a gap width
		/// then a line width, so {2, 1, 3} gives a 2-pixel line, a 1-pixel gap and a 3-pixel line.
		/// </summary>
		public BorderMulti(Color color, int[] thickness)
		{
			if (thickness.Length < 3)
				throw new ArgumentException(Strings.Exception_BorderMulti);

			Outer = new Border(color, thickness[0]);
			for(int c = 1; c < thickness.Length - 1; c+= 2)
			{
				AddInner(new BorderEmpty(thickness[c]));
				AddInner(new Border(color, thickness[c+1]));
			}
		}


		protected void BuildMultiBorder(Color color, 
			int levels, 
			int thickness, 
			int spacing)
		{
			if (levels < 2)
				throw new ArgumentException(Strings.Exception_BuildMultiBorder);

			Outer = new Border(color, thickness);
			for(   ; levels > 1; levels--)
			{
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color,  thickness));
			}
		}

		public BorderMulti(Border outer, Border inner)
		{
			Outer = outer;
			Inner = inner;
		}


		public override void AddOuter(Border border)
		{
			Outer = Outer == null ? border : new BorderMulti(border, Outer);
		}
	
		/// <summary>
		/// The first border becomes Inner directly; later ones are paired with the current Inner,
		/// so the newest border ends up innermost.
		/// </summary>
		public override void AddInner(Border border)
		{
			Inner = Inner == null ? border : new BorderMulti(Inner, border);
		}

		public override Color Color
		{
			get { return Outer.Color; }
			set 
			{
				base.Color = value;
				Outer.Color = value;
				Inner.Color = value;
			}
		}

		/// <summary>
		/// Outer is marked as the outermost part before drawing, and Inner is drawn in the
		/// rectangle left inside Outer, so each nested part draws further in.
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

	internal class BorderGroove : BorderMulti
	{
		public BorderGroove()
		{
			Outer = new BorderInsetBevel();
			Inner = new BorderRaisedBevel();
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Groove;
		}

		public BorderGroove(Color color, int thickness)
		{
			Outer = new BorderInsetBevel(color, thickness);
			Inner = new BorderRaisedBevel(color, thickness);

			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Groove;
		}
	}

	internal class BorderFillet : BorderMulti
	{
		public BorderFillet()
		{
			Outer = new BorderRaisedBevel();
			Inner = new BorderInsetBevel();

			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Fillet;
		}

		public BorderFillet(Color color, int thickness)
		{
			Outer = new BorderRaisedBevel(color, thickness);
			Inner = new BorderInsetBevel(color, thickness);

			Color = color;

			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Fillet;
		}
	}

	internal class BorderDouble : BorderMulti
	{
		public BorderDouble(Color color, int thickness)
		{
			BuildMultiBorder(color, 2, thickness, thickness); 
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Double;
		}

		public BorderDouble(Color color, int thickness, int spacing)
		{
			BuildMultiBorder(color, 2, thickness, spacing); 
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Double;
		}
	}
}
