/*
 * Alternating solid lines and empty gaps of one color, built with repeated AddInner calls, so the
 * first line added is outermost. The level count is the number of solid lines and must be at least
 * two.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.TrueDBGrid.Styles.Borders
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

		public BorderMulti(Color color, int[] thickness) 
		{
			if (thickness.Length < 3)
				throw new System.ArgumentException(C1.Win.TrueDBGrid.Localization.Strings.BorderMultiNeedsArrayWithAtLeastThreeValues);

			m_Outer = new Border(color, thickness[0]);
			for (int i = 1; i < thickness.Length - 1; i+=2) 
			{
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i+1]));
			}
		}

		/// <summary>
		/// For example, levels 3 gives: line, gap, line, gap, line, from outside in.
		/// </summary>
		protected void BuildMultiBorder(Color color, 
			int levels, int thickness, int spacing) 
		{
			if (levels < 2)
				throw new System.ArgumentException(C1.Win.TrueDBGrid.Localization.Strings.BorderMultiNeedsAtLeastTwoLevels);

			m_Outer = new Border(color, thickness);
			
			while(levels > 1) 
			{
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
				levels--;
			}
		}
	} // BorderMulti
}// namespace
