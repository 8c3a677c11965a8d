using System;
using System.Drawing;
using System.Text;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// depaints multiple borders
	/// </summary>
	internal class BorderMulti : BorderCompound
	{
		protected BorderMulti()
		{
		}

		/// <summary>
		/// builds a multiborder out of solid borders
		/// </summary>
		/// <param name="color"></param>
		/// <param name="levels"></param>
		/// <param name="thickness"></param>
		public BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}

		/// <summary>
		/// builds a multiborder out of solid borders
		/// </summary>
		/// <param name="color"></param>
		/// <param name="levels"></param>
		/// <param name="thickness"></param>
		public BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}

		/// <summary>
		/// builds a multiborder out of solid borders with specified thickness
		/// </summary>
		/// <param name="color">the outer-most border color</param>
		/// <param name="thickness">an array of at least three integer thickness values. every two values are either a line and an empty area in-between them. The minimum is a line, an empty, and a line.</param>
		public BorderMulti(Color color, int[] thickness)
		{
			// Each line after the first takes a spacing value and a line value, so {2,1,2} gives
			// outer line 2, gap 1, inner line 2; an even-length array leaves its last value
			// unused.
			if (thickness.Length < 3)
				throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("BorderMulti needs an array with at least three values."));

			m_Outer = new Border(color, thickness[0]);
			// Stops one short of the end so thickness[i + 1] is always in range.
			for (int i = 1; i < thickness.Length - 1; i += 2)
			{
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i + 1]));
			}

		}

		protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
		{
			// One level is the outer line alone; each extra level adds a gap and another line
			// inside it, so levels 3 gives three lines and two gaps.
			if (levels < 2)
				throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("BorderMulti needs at least two levels"));

			m_Outer = new Border(color, thickness);

			for (; levels > 1; levels--)
			{
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
			}
		}

		public BorderMulti(Border outer, Border inner)
		{
			m_Outer = outer;
			m_Inner = inner;
		}

		public override void AddOuter(Border b)
		{
			if (m_Outer == null)
			{
				m_Outer = b;

				return;
			}

			// else preserve the old m_Outer
			m_Outer = new BorderMulti(b, m_Outer);
		}

		public override void AddInner(Border b)
		{
			if (m_Inner == null)
			{
				m_Inner = b;

				return;
			}

			// else preserve the old m_Inner
			m_Inner = new BorderMulti(m_Inner, b);
		}

		public override Color Color
		{
			get
			{
				return m_Outer.Color;
			}
			set
			{
				// The setter writes both halves, so m_Outer and m_Inner must already be set before
				// Color is assigned.
				m_Color = value;
				m_Outer.Color = value;
				m_Inner.Color = value;
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			UpdateRadiuses();
			// Only the outer part is marked as outer; the inner part keeps its own flag.
			m_Outer.m_isOuter = true;
			m_Outer.Render(g, r);

			// The inner part is painted inside the area left after the outer border's insets.
			Rectangle newR = m_Outer.InnerRectInternal(r);

			m_Inner.Render(g, newR);
		}
	}


	/// <summary>
	/// paints bevel borders to resemble a groove frame
	/// </summary>
	internal class BorderGroove : BorderMulti
	{
		public BorderGroove()
		{
			// Inset outside and raised inside makes the groove; swapping them gives a fillet.
			m_Outer = new BorderInsetBevel();
			m_Inner = new BorderRaisedBevel();
			m_BorderStyle = BorderStyleEnum.Groove;
		}

		public BorderGroove(Color color, int thickness)
		{
			m_Outer = new BorderInsetBevel(color, thickness);
			m_Inner = new BorderRaisedBevel(color, thickness);
			m_BorderStyle = BorderStyleEnum.Groove;
		}
	}


	/// <summary>
	/// paints bevel borders to resemble a fillet frame
	/// </summary>
	internal class BorderFillet : BorderMulti
	{
		public BorderFillet()
		{
			m_Outer = new BorderRaisedBevel();
			m_Inner = new BorderInsetBevel();
			m_BorderStyle = BorderStyleEnum.Fillet;
		}

		public BorderFillet(Color color, int thickness)
		{
			m_Color = color;
			m_Outer = new BorderRaisedBevel(color, thickness);
			m_Inner = new BorderInsetBevel(color, thickness);
			m_BorderStyle = BorderStyleEnum.Fillet;
		}
	}


	/// <summary>
	/// paints two borders instead of one
	/// </summary>
	internal class BorderDouble : BorderMulti
	{
		public BorderDouble(Color color, int thickness)
		{
			// Two levels means outer line, one gap and one inner line, the gap as wide as a line.
			BuildMultiBorder(color, 2, thickness, thickness);
			m_BorderStyle = BorderStyleEnum.Double;
		}

		public BorderDouble(Color color, int thickness, int spacing)
		{
			BuildMultiBorder(color, 2, thickness, spacing);
			m_BorderStyle = BorderStyleEnum.Double;
		}
	}
}
