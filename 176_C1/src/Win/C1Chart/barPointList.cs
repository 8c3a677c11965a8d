/*
 * Groups the points of the non-excluded series by distinct X value, in ascending order, for bar
 * drawing. The constructor counts displayed series, then merges each series' X-sorted points into
 * m_x, inserting an xSpec for each new X. Each xSpec collects pSpec entries holding the value, the
 * series position, the index in sorted order and a duplicate-X flag. stackValues then turns each
 * X's values into running totals, optionally keeping negatives apart or taking absolute values for
 * 100% mode.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal class barPointList
	{
		internal class pSpec
		{
			internal double yval = 0;
			internal int series = 0;
			internal int point = 0;
			/// <summary>
			/// True when the previous sorted point of the same series has the same X.
			/// </summary>
			internal bool dupl = false;
			internal RectangleF crect = RectangleF.Empty;
			internal pSpec (double y, int s, int p, bool d)
			{
				yval = y;
				series = s;
				point = p;
				dupl = d;
			}
		}

		internal class xSpec
		{
			internal double X = 0;
			/// <summary>
			/// Entries are in the order series were added, which is SeriesList order.
			/// </summary>
			internal ArrayList paSpec;
			internal xSpec (double xx, int nSeries)
			{
				X = xx;
				paSpec = new ArrayList(nSeries);
			}
			internal pSpec[] _pSpec()
			{
				pSpec[] pa = (pSpec[])Array.CreateInstance(typeof(pSpec), paSpec.Count);
				paSpec.CopyTo(pa);
				return pa;
			}
			internal pSpec getSeriesPSpec(int series)
			{
				foreach (pSpec ps in paSpec)
					if (ps.series == series)
						return ps;
				return null;
			}
			/// <summary>
			/// Running sum in place. Example: [2,3,-1] becomes [2,5,4].
			/// </summary>
			internal void stackValues()
			{
				int iSeries = paSpec.Count;
				if (iSeries > 1)
				{
					pSpec prev = (pSpec)paSpec[0];
					for (int iSeriesCount=1; iSeriesCount<iSeries; iSeriesCount++)
					{
						pSpec p = (pSpec)paSpec[iSeriesCount];
						p.yval += prev.yval;
						prev = p;
					}
				}
			}
			private void stackValueList(System.Collections.Generic.List<pSpec> vals)
			{
				if (vals.Count > 0)
				{
					pSpec prev = vals[0];
					for (int i = 1; i < vals.Count; i++)
					{
						pSpec p = vals[i];
						p.yval += prev.yval;
						prev = p;
					}
				}
			}
			/// <summary>
			/// In 100% mode the absolute values are summed, so [2,-3,1] becomes [2,5,6]. With mixed
			/// values, negatives and positives are stacked apart and negatives are moved first:
			/// [2,-3,4,-1] becomes [-3,-4,2,6]. Otherwise this is a plain running sum.
			/// </summary>
			internal void stackValues(bool allowMixedValues, bool is100Percent)
			{
				int iSeries = paSpec.Count;
				if (is100Percent)
				{
					if (iSeries > 0)
					{
						pSpec prev = (pSpec)paSpec[0];
						// only take into account positive values in 100% mode
						if (prev.yval < 0)
							prev.yval = -prev.yval;
						for (int i = 1; i < iSeries; i++)
						{
							pSpec p = (pSpec)paSpec[i];
							if (p.yval < 0)
								p.yval = -p.yval;

							p.yval += prev.yval;
							prev = p;
						}
					}
				}
				else
				{
					System.Collections.Generic.List<pSpec> negvals = new System.Collections.Generic.List<pSpec>();
					System.Collections.Generic.List<pSpec> posvals = new System.Collections.Generic.List<pSpec>();
					for (int i = 0; i < iSeries; i++)
					{
						pSpec p = (pSpec)paSpec[i];
						if (p.yval >= 0 || !allowMixedValues)
							posvals.Add(p);
						else
							negvals.Add(p);
					}
					stackValueList(negvals);
					stackValueList(posvals);
					if (negvals.Count > 0)
					{
						ArrayList vals = new ArrayList();
						vals.AddRange(negvals);
						vals.AddRange(posvals);
						paSpec = vals;
					}
				}
			}
		}

		private ArrayList m_x = new ArrayList();
		private ChartData m_data;
		private int m_nSeries;

		/// <summary>
		/// m_nSeries is counted before adding and used as list capacity. s counts excluded series
		/// as well, so pSpec.series matches SeriesList positions.
		/// </summary>
		internal barPointList(ChartData data)
		{
			m_data = data;
			m_nSeries = 0;
			foreach (ChartDataSeries cds in data.SeriesList)
				if (cds.Display !=  SeriesDisplayEnum.Exclude)
					m_nSeries ++;
			int s = 0;
			foreach (ChartDataSeries cds in data.SeriesList)
			{
				if (cds.Display != SeriesDisplayEnum.Exclude)
					addSeriesData(s, cds);
				s ++;
			}
		}

		private xSpec _x(int i)
		{
			return (xSpec)m_x[i];
		}

		internal xSpec _xSpec(int p)
		{
			return _x(p);
		}

		internal int Count
		{
			get
			{
				return m_x.Count;
			}
		}

		internal int getSeriesCount()
		{
			return m_nSeries;
		}

		/// <summary>
		/// Smallest positive gap between neighbouring X values, for example 1 for X values 1, 2 and
		/// 4. It is 2 when no positive gap exists.
		/// </summary>
		internal double getMinDX()
		{
			double minDX = double.MaxValue;
			int count = m_x.Count;
			for (int i = 1; i < count; i ++)
			{
				double d = _x(i).X - _x(i-1).X;
				if (d < minDX && d > 0)
					minDX = d;
			}
			if (minDX == double.MaxValue)
				return 2;
			return minDX;
		}				

		// returns null if the value not found
		internal xSpec getSpecWithValue(double x)
		{
			// Since m_x is ascending, the scan stops at the first X not below x.
			int count = m_x.Count;
			for (int i = 0; i < count; i ++)
			{
				xSpec xs = _x(i);
				if (xs.X >= x)
				{
					if (xs.X != x)
						break;
					else
						return xs;
				}
			}
			return null;
		}

		private void addSeriesData(int s, ChartDataSeries ser)
		{
			PointD[] sortedSer = ser.getXSortedPoints();
			// Float X data is rounded to float significance so that equal float values merge into
			// one xSpec.
			if ((sortedSer != null) && (ser.X.DataType == typeof(float)))
			{
				int n1 = sortedSer.Length;
				for (int i1 = 0; i1 < n1; i1 ++)
				{
					if (!ser.IsHole(sortedSer[i1].X))
					{
						sortedSer[i1].X =
							C1ChartDataConverter.RoundDoubleToFloatSignificance(sortedSer[i1].X);
					}
				}
			}

			xSpec xs = null;
			int nPoints = 0;
			if (sortedSer != null)
				nPoints = sortedSer.Length;
			int xUpTo = 0;
			int xsCount = 0;
			if (m_x != null)
				xsCount = m_x.Count;				
			bool firstpoint = true;
			double xprev = 0;
			bool dupl = false;
			// dupl is updated before the hole checks, so skipped points still set xprev.
			for (int i = 0; i < nPoints; i ++)
			{
				if (firstpoint)
				{
					firstpoint = false;
					xprev = sortedSer[i].X;
				}
				else
				{
					if (xprev == sortedSer[i].X)
						dupl = true;
					else
						dupl = false;

					xprev = sortedSer[i].X;
				}

				if (ser.IsHole(sortedSer[i].X)) // hole in x data
					continue;

				if ((ser.Display == SeriesDisplayEnum.ExcludeHoles) &&
					// hole in y data
					ser.IsHole(sortedSer[i].Y))
					continue;

				//  Find the position of the x value in the sorted list
				while (xUpTo < xsCount && _x(xUpTo).X < sortedSer[i].X)
					xUpTo ++;

				//  Insert a new entry if the x value is not in the list yet
				if (xUpTo < xsCount)
				{
					// xUpTo never moves back, which is valid because both lists are ascending, so
					// each series merges in one pass.
					if (_x(xUpTo).X != sortedSer[i].X)
	                {
						xs = new xSpec (sortedSer[i].X, m_nSeries);
		                m_x.Insert(xUpTo, xs);
		                xsCount = m_x.Count;
	                }
		            else
			            xs = _x(xUpTo);
				}
				else
				{
					xs = new xSpec (sortedSer[i].X, m_nSeries);
					m_x.Add(xs);
	                xsCount = m_x.Count;
				}

				// The rounded Y is only used for the hole test. The original Y is stored, with i
				// as the index in the sorted array.
				double d = C1ChartDataConverter._roundTripDouble(sortedSer[i].Y,
					ser.Y.DataType);
				if (!ser.IsHole(d))
					xs.paSpec.Add(new pSpec(sortedSer[i].Y, s, i, dupl));
			}
		}

		internal void stackValues()
		{
			stackValues(false, false);
		}

		internal void stackValues(bool allowMixedValues) 
		{
			stackValues(allowMixedValues, false);
		}

		internal void stackValues(bool allowMixedValues, bool is100Percent)
		{
			foreach (xSpec xs in m_x)
				xs.stackValues(allowMixedValues, is100Percent);
		}

		/// <summary>
		/// Writes every X and its entries to debug output.
		/// </summary>
		internal void dumpSeriesData()
		{
			foreach (xSpec xs in m_x)
			{
				System.Diagnostics.Debug.WriteLine("x = " + xs.X);
				foreach (pSpec ps in xs.paSpec)
				{
					System.Diagnostics.Debug.WriteLine("  " +
						"[" + ps.series + "," + ps.point + "] " +
						ps.yval);
				}
			}
		}
	}

	
}
