/*
 * Draws a break-even analysis from the series' sales price, variable cost and fixed cost. Price
 * minus variable cost is the margin, and fixed cost over margin is the break-even quantity.
 * GetValues samples ten quantities and revenues up to 1.3 times that point. Render uses these
 * samples to fill the profit, loss and safety-margin triangles and draw the revenue, cost, margin
 * and break-even lines, each only when its named style exists. The legend methods expose the same
 * nine parts in SeriesName order.
 */
using System;
using System.Text;

namespace C1.Chart
{
	internal class BreakEvenHelper
	{
		private IBreakEven _series;		

		public BreakEvenHelper(IBreakEven series)
		{
			_series = series;
		}

		public static string SeriesName = "Profit Area,Loss Area,Safety Margin,Sales Revenue,Total Cost,Fixed Cost,Variable Cost,Marginal Profit,Break Even";
		/// <summary>
		/// These values exceed int.MaxValue, so they are stored as int through an unchecked cast.
		/// </summary>
		public static int ProfitAreaColor = unchecked((int)0xFF008000);
		public static int LossAreaColor = unchecked((int)0x80FF0000);
		public static int SafetyMarginColor = unchecked((int)0xFF90EE90);
		public static int SalesRevenueColor = unchecked((int)0xFF00008B);
		public static int TotalCostColor = unchecked((int)0xFFFF0000);
		public static int FixedCostColor = unchecked((int)0xFF808080);
		public static int VariableCostColor = unchecked((int)0xFFA9A9A9);
		public static int MarginalProfitColor = unchecked((int)0xFF006400);
		public static int BreakEvenColor = unchecked((int)0xFFB0C4DE);

		/// <summary>
		/// Returns null when the margin is zero or negative. Example: price 10, variable cost 6 and
		/// fixed cost 400 give margin 4, break-even 100 and max 130. Dim 1 yields 0, 13, …, 117 and
		/// dim 0 yields 0, 130, …, 1170. The loop stops at i = 9, so the last sample is 0.9 × max.
		/// Any other dim gives all zeros.
		/// </summary>
		public double[] GetValues(int dim)
		{
			double mp = _series.SalesPrice - _series.VariableCost;
			if (mp <= 0)
				return null;

			double x = _series.FixedCost / mp;
			double max = x * 1.3;
			double[] values = new double[10];
			for (int i = 0; i < 10; i++)
			{
				if (dim == 0)
					values[i] = i * max / 10 * _series.SalesPrice;
				else if (dim == 1)
					values[i] = i * max / 10;
			}
			return values;
		}

		public void Render(IRenderEngine eng)
		{
			IChart chart = _series.Chart;
			_Rect r = chart.GetPlotRect();
			IAxis xaxis = chart.AxisX;
			IAxis yaxis = chart.AxisY;

			// draw break even area
			double[] x = GetValues(1);
			double[] y = GetValues(0);
			// With a non-positive margin nothing is drawn and the clip is never set.
			if (x == null || y == null)
				return;

			double mp = _series.SalesPrice - _series.VariableCost;
			double px = _series.FixedCost / mp;
			// This is the total cost at the last sample: with the example, 400 + 1170 − 4 × 117 =
			// 1102, which equals 400 + 6 × 117.
			double py = _series.FixedCost + y[y.Length - 1] - mp * x[x.Length - 1];

			eng.SetClipRect(r);

			// Fills the triangle between the revenue and total-cost lines, from the break-even
			// point to the last sample.
			_Style profitStyle = _series.GetStyle(null);
			if (profitStyle != null && profitStyle.Fill != null)
			{
				eng.SetFill(profitStyle.Fill);
				eng.DrawPolygon(
					new double[] { xaxis.Convert(x[x.Length - 1]), xaxis.Convert(px), xaxis.Convert(x[x.Length - 1]) },
					new double[] { yaxis.Convert(y[y.Length - 1]), yaxis.Convert(px * _series.SalesPrice), yaxis.Convert(py) });
				eng.SetFill(null);
			}

			_Style lossStyle = _series.GetStyle("AltStyle");
			if (lossStyle != null && lossStyle.Fill != null)
			{
				eng.SetFill(lossStyle.Fill);
				eng.DrawPolygon(
					new double[] { xaxis.Convert(x[0]), xaxis.Convert(px), xaxis.Convert(x[0]) },
					new double[] { yaxis.Convert(0), yaxis.Convert(px * _series.SalesPrice), yaxis.Convert(_series.FixedCost) });
				eng.SetFill(null);
			}

			// The margin and fixed-cost lines meet at the break-even quantity, because px × mp
			// equals the fixed cost.
			_Style smStyle = _series.GetStyle("SafetyMargin");
			if (smStyle != null && smStyle.Fill != null)
			{
				eng.SetFill(smStyle.Fill);
				eng.DrawPolygon(
					new double[] { xaxis.Convert(x[x.Length - 1]), xaxis.Convert(px), xaxis.Convert(x[x.Length - 1]) },
					new double[] { yaxis.Convert(x[x.Length - 1] * mp), yaxis.Convert(_series.FixedCost), yaxis.Convert(_series.FixedCost) });
				eng.SetFill(null);
			}

			// draw break even lines
			_Style srStyle = _series.GetStyle("SalesRevenue");
			if (srStyle != null)
			{
				_setStyle(eng, srStyle);
				eng.DrawLine(xaxis.Convert(0), yaxis.Convert(0), xaxis.Convert(x[x.Length - 1]), yaxis.Convert(y[y.Length - 1]));
			}

			_Style tcStyle = _series.GetStyle("TotalCost");
			if (tcStyle != null)
			{
				_setStyle(eng, tcStyle);
				eng.DrawLine(xaxis.Convert(x[0]), yaxis.Convert(_series.FixedCost), xaxis.Convert(x[x.Length - 1]), yaxis.Convert(py));
			}

			_Style fcStyle = _series.GetStyle("FixedCost");
			if (fcStyle != null)
			{
				_setStyle(eng, fcStyle);
				eng.DrawLine(xaxis.Convert(x[0]), yaxis.Convert(_series.FixedCost), xaxis.Convert(x[x.Length - 1]), yaxis.Convert(_series.FixedCost));
			}

			_Style vcStyle = _series.GetStyle("VariableCost");
			if (vcStyle != null)
			{
				_setStyle(eng, vcStyle);
				eng.DrawLine(xaxis.Convert(x[0]), yaxis.Convert(0), xaxis.Convert(x[x.Length - 1]), yaxis.Convert(x[x.Length - 1] * _series.VariableCost));
			}

			_Style mpStyle = _series.GetStyle("MarginalProfit");
			if (mpStyle != null)
			{
				_setStyle(eng, mpStyle);
				eng.DrawLine(xaxis.Convert(x[0]), yaxis.Convert(0), xaxis.Convert(x[x.Length - 1]), yaxis.Convert(x[x.Length - 1] * mp));
			}

			_Style beStyle = _series.GetStyle("BreakEven");
			if (beStyle != null)
			{
				_setStyle(eng, beStyle);
				// Draws a vertical drop from the break-even point to the x axis, then a horizontal
				// line back to the y axis.
				eng.DrawLine(xaxis.Convert(px), yaxis.Convert(0), xaxis.Convert(px), yaxis.Convert(px * _series.SalesPrice));
				eng.DrawLine(xaxis.Convert(0), yaxis.Convert(px * _series.SalesPrice), xaxis.Convert(px), yaxis.Convert(px * _series.SalesPrice));
			}

			// Clears the clip so later drawing is not confined to the plot rect.
			eng.SetClipRect(null);
		}

		/// <summary>
		/// Sets only the stroke and its thickness, using 3 when the style's thickness is zero or
		/// negative.
		/// </summary>
		private void _setStyle(IRenderEngine eng, _Style style)
		{
			eng.SetStroke(style.Stroke);
			eng.SetStrokeThickness((style.StrokeThickness > 0) ? style.StrokeThickness : 3);
		}

		public int GetLegendItemLength()
		{
			return 9;
		}

		/// <summary>
		/// A comma-separated name gives one trimmed part per index, and an index past the last part
		/// yields null. A name without commas is returned for every index.
		/// </summary>
		public string GetLegendItemName(int i)
		{
			string name = null;
			if(!string.IsNullOrEmpty(_series.Name))
			{
				if (_series.Name.IndexOf(",") >= 0)
				{
					string[] names = _series.Name.Split(',');
					if (names != null && names.Length - 1 >= i)
						name = names[i].Trim();
				}
				else
				{
					name = _series.Name;
				}
			}
			return name;
		}

		public _Style GetLegendItemStyle(int index)
		{
			switch (index) {
				case 0:
					return _series.GetStyle(null);
				case 1:
					return _series.GetStyle("AltStyle");
				case 2:
					return _series.GetStyle("SafetyMargin");
				case 3:
					return _series.GetStyle("SalesRevenue");
				case 4:
					return _series.GetStyle("TotalCost");
				case 5:
					return _series.GetStyle("FixedCost");
				case 6:
					return _series.GetStyle("VariableCost");
				case 7:
					return _series.GetStyle("MarginalProfit");
				case 8:
					return _series.GetStyle("BreakEven");
				default:
					return null;
			}
		}

		/// <summary>
		/// Indices 0–2 are the filled areas and the rest are lines.
		/// </summary>
		public ChartType GetLegendItemChartType(int index)
		{
			if (index >= 3)
				return ChartType.Line;
			return ChartType.Area;
		}
	}
}
