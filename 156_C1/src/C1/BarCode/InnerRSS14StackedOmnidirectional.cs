/*
 * Sizes and draws a two-row stacked bar symbol from the element widths in gc, with optional
 * composite separator bars above the first row. CalculateAutoModuleSize picks the module width
 * first. OnCalculateSize then fixes the symbol width, the vertical module m_yModule and MinHeight,
 * which OnRender reads. OnRender draws row one, the separator rows, then row two, stacking the
 * rows downward.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
	internal class InnerRSS14StackedOmnidirectional : InnerRSS14
	{
		double GetElementCount()
		{
			// Element count across the symbol, seven more when a composite is present (no composite is
			// GS1CompositeType.None in this edition's enum).
			return GS1CompositeType == GS1CompositeType.None ? 50 : 57;
		}

		/// <summary>
		/// Starts at 250, passes that through ConvertModuleSize when a DPI is set, then takes the
		/// larger of that floor and the clip width spread over the element count.
		/// </summary>
		protected override void CalculateAutoModuleSize()
		{
			var elementCount = GetElementCount();
			InnerModuleSize = 250;

			if (DpiX != -1)
				ConvertModuleSize();
			double m;
			var w = ClipSize.Width;
			if (w < 0)
				w = 0;
			// The *10 and /10 cancel, so m is width / elementCount; a width of 500 over 50
			// elements gives 10. A width of exactly -1 means no clip, and any other negative width
			// becomes 0, so the floor applies.
			if (ClipSize.Width != -1)
				m = (w * 10 / elementCount) / 10;
			else
				m = InnerModuleSize;

			if (m < InnerModuleSize)
				m = InnerModuleSize;

			InnerModuleSize = m;
		}

		/// <summary>
		/// With module 2, no DPI and no composite: width 50*2 = 100, yModule 2, MinHeight 66,
		/// height 66*2 + 2*3 = 138.
		/// </summary>
		protected override Size OnCalculateSize()
		{
			var elementCount = GetElementCount();
			var compositeBarHeight = GS1CompositeType == GS1CompositeType.None ? 0 : 1;
			m_DataWidth = elementCount * InnerModuleSize;
			var dataWidth = m_DataWidth;

			m_yModule = InnerModuleSize;
			// Scales the vertical module by the DPI aspect ratio so bars keep their proportions on
			// non-square pixels.
			if (DpiX != -1)
				m_yModule = m_yModule * DpiY / DpiX;
			if (m_yModule < 1)
				m_yModule = 1;

			if (MinHeight == -1)
				MinHeight = m_yModule * 33;
			// Caps how short a row may be at ten vertical modules, even when a smaller MinHeight
			// was set.
			if (MinHeight < m_yModule * 10)
				MinHeight = m_yModule * 10;

			// Two bar rows plus three separator modules, plus one more when a composite separator
			// sits on top.
			var dataHeight = MinHeight * 2 + m_yModule * 3 + compositeBarHeight * m_yModule;

			return new Size((int)dataWidth, (int)dataHeight);
		}

		protected override void OnRender(IDrawingDevice dc, Color fillColor)
		{
			var yModule = m_yModule;

			// A composite shifts every row down one module to leave room for its separator bars.
			var compositeStartHeight = GS1CompositeType == GS1CompositeType.None ? 0 : InnerModuleSize;
			var x = InnerModuleSize;

			var y = 0.0;
			DrawBar(dc, fillColor, x, y + compositeStartHeight, x + CalcBarRatio(InnerModuleSize), MinHeight + compositeStartHeight);
			x += InnerModuleSize;

			var space = false;
			// The sum of the first row's widths is passed to each composite separator bar along
			// with that bar's starting module offset.
			var checkSum = gc.Take(21).Sum(module => module);
			var gsum = 0;
			for (int i = 0; i < 21; i++)
			{
				var m = gc[i];
				// Odd elements are bars in the row. The even elements are gaps, and the separator
				// row under each gap is filled in.
				if (space)
				{
					DrawBar(dc, fillColor, x, y + compositeStartHeight, x + CalcBarRatio(InnerModuleSize * gc[i]), y + MinHeight + compositeStartHeight);
				}
				else
				{
					const int highCompositeValue = 2;
					const int lowCompositeValue = 3;
					int t = 0, r = 0;
					var lm = 0.0;
					var rm = 0.0;
					if (i < 8)
					{
						lm = x;
						t = gsum;
						rm = x + InnerModuleSize * m;
						r = gsum + m;

						// Fill below the gaps is clipped to start no earlier than module 4; a
						// segment lying wholly left of that is dropped.
						if (lm < InnerModuleSize * 4)
						{
							lm = InnerModuleSize * 4;
							t = 2;
						}
						if (rm <= lm)
						{
							lm = 0;
							t = 0;
						}
					}
					else if (i < 11)
					{
						// Elements 8 to 10 get alternating one-module bars instead of a solid
						// fill.
						var px = x;
						for (int j = 0; j < m; j += 2)
						{
							DrawBar(dc, fillColor, px, y + MinHeight + compositeStartHeight, px + InnerModuleSize, y + MinHeight + yModule + compositeStartHeight);
							if (GS1CompositeType != GS1CompositeType.None)
							{
								DrawCompositeSeperatorBar(dc, fillColor,
									px, y + compositeStartHeight - CalcBarRatio(InnerModuleSize),
									px + InnerModuleSize, y + compositeStartHeight,
									checkSum, gsum + j, 1, highCompositeValue, lowCompositeValue);
							}
							px += InnerModuleSize * 2;
						}
					}
					else
					{
						lm = x;
						t = gsum;
						rm = x + InnerModuleSize * m;
						r = gsum + m;
						if (rm > InnerModuleSize * 46)
						{
							rm = InnerModuleSize * 46;
							r = 44;
						}
						if (rm <= lm)
						{
							lm = 0;
							t = 0;
						}
					}
					// lm of 0 marks a dropped segment, and it is always 0 for the alternating
					// elements, so nothing more is drawn for them.
					if (lm != 0)
					{
						DrawBar(dc, fillColor, lm, y + MinHeight + compositeStartHeight, rm, y + MinHeight + yModule + compositeStartHeight);
						if (GS1CompositeType != GS1CompositeType.None)
						{
							DrawCompositeSeperatorBar(dc, fillColor,
								lm, y + compositeStartHeight - CalcBarRatio(InnerModuleSize),
								rm, y + compositeStartHeight,
								checkSum, t, r - t + 1, highCompositeValue, lowCompositeValue);
						}
					}
				}
				x += InnerModuleSize * m;
				gsum += m;
				space = !space;
			}
			DrawBar(dc, fillColor, x, y + compositeStartHeight, x + CalcBarRatio(InnerModuleSize), y + MinHeight + compositeStartHeight);

			// Middle separator: 21 one-module bars, one every other module, from module 5 to
			// module 45.
			x = InnerModuleSize * 5;
			y = MinHeight + InnerModuleSize;
			for (int j = 4; j < 46; j += 2)
			{
				DrawBar(dc, fillColor, x, y + compositeStartHeight, x + InnerModuleSize, y + yModule + compositeStartHeight);
				x += InnerModuleSize * 2;
			}

			x = 0;
			// Row two starts two modules below the middle separator.
			y += InnerModuleSize * 2;
			DrawBar(dc, fillColor, x, y + compositeStartHeight, x + CalcBarRatio(InnerModuleSize), y + MinHeight + compositeStartHeight);
			x += InnerModuleSize * 2;

			// space is true on entry because row one toggled it 21 times, so element 21 draws a
			// bar.
			for (int i = 21; i < 42; i++)
			{
				if (space)
				{
					DrawBar(dc, fillColor, x, y + compositeStartHeight, x + CalcBarRatio(InnerModuleSize * gc[i]), y + MinHeight + compositeStartHeight);
				}
				else
				{
					var lm = 0.0;
					var rm = 0.0;
					if (i < 31)
					{
						lm = x;
						rm = x + InnerModuleSize * gc[i];
						if (lm < InnerModuleSize * 4)
							lm = InnerModuleSize * 4;
						if (rm <= lm)
						{
							lm = 0;
						}
					}
					else if (i < 34)
					{
						var px = x;
						for (int j = 0; j < gc[i]; j += 2)
						{
							// In row two the fill is drawn in the separator row above it, with
							// alternating bars for elements 31 to 33.
							DrawBar(dc, fillColor, px, y - yModule + compositeStartHeight, px + InnerModuleSize, y + compositeStartHeight);
							px += InnerModuleSize * 2;
						}
					}
					else
					{
						lm = x;
						rm = x + InnerModuleSize * gc[i];
						if (rm > InnerModuleSize * 46)
							rm = InnerModuleSize * 46;
						if (rm <= lm)
						{
							lm = 0;
						}
					}
					if (lm != 0)
					{
						DrawBar(dc, fillColor, lm, y - yModule + compositeStartHeight, rm, y + compositeStartHeight);
					}
				}
				x += InnerModuleSize * gc[i];
				space = !space;
			}
			// Row two's right guard sits one module further right than the end of its last
			// element.
			x += InnerModuleSize;
			DrawBar(dc, fillColor, x, y + compositeStartHeight, x + CalcBarRatio(InnerModuleSize), y + MinHeight + compositeStartHeight);
		}

	}
}
