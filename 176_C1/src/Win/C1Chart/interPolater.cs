using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Interpolates y for a query x from a set of base points, linear or natural cubic spline, with
	/// a forward-moving cursor for queries made in rising x order.
	/// </summary>
	internal class interPolater
	{
		/// <summary>
		///	class to enable attribution of source points to stacked point pairs
		/// </summary>
		internal class cPointD : IComparable
		{
			public double X;
			public double Y;
			/// <summary>
			/// Original input position; set only for linear data, so sorting keeps input order
			/// among points that share an X.
			/// </summary>
			private int index;

			public cPointD( double x, double y )
			{
				X = x;
				Y = y;
			}
			
			public cPointD(double x, double y, int ind)
			{
				X = x;
				Y = y;
				index = ind;
			}

			public cPointD( PointD	pd )
			{
				X = pd.X;
				Y = pd.Y;
			}
			
			public cPointD(PointD pd, int ind )
			{
				X = pd.X;
				Y = pd.Y;
				index = ind;
			}

			/// <summary>
			/// X comparision is primary, but when equal index is compared.
			/// when index is equal the Y is compared.
			/// </summary>
			/// <param name="o">interPolater.cPointD to be compared</param>
			/// <returns></returns>
			public int CompareTo(object o)
			{
				// Sort order is X, then index, then Y. Cubic points all carry index 0, so ties on
				// X fall through to Y.
				int result = 0;
				interPolater.cPointD pd = (interPolater.cPointD)o;

				if( X < pd.X )
					result =  -1;
				else if( X > pd.X )
					result = 1;
				else if( index == pd.index )
				{
					if( Y < pd.Y )
						result =  -1;
					else if( Y > pd.Y )
						result = 1;
				}
				else if(index < pd.index)
					result = -1;
				else if(index > pd.index)
					result = 1;
				return result;
				
			}

			public PointD getPointDData()
			{
				return new PointD(X, Y);
			}
		}
		internal cPointD[] m_baseVal;
		internal bool m_cubic;
		internal bool m_discontinuous;
		internal bool m_extrapolate;
		internal double[] m_ypp;
		
		// efficiency in browser/dispersion of YofX queries
		// next outer-x expected defaults to 1st point in array
		// no extrapolation before then
		private int m_lo = -1;		

		internal interPolater(PointD[] baseVals)
		{
			init(baseVals);
		}

		internal interPolater(PointD[] baseVals, bool cubic)
		{
			m_cubic = cubic;
			init(baseVals);
		}

		internal interPolater(PointD[] baseVals, bool cubic, bool extrapolate)
		{
			m_cubic = cubic;
			init(baseVals);
			m_extrapolate = extrapolate;
		}

		internal bool isCubic
		{
			get
			{
				return m_cubic;
			}
		}
		internal bool isDiscontinuous
		{
			get
			{
				return m_discontinuous;
			}
		}

		/// <summary>
		/// returns the sorted x values
		/// </summary>
		/// <returns></returns>
		internal double[] getXValues()
		{
			int baseValsLen = m_baseVal.Length;
			double[] xVals = (double[])Array.CreateInstance(typeof(double), baseValsLen);
			for (int i = 0; i < baseValsLen; i++)
			{
				xVals[i] = m_baseVal[i].X;
			}
			return xVals;
		}

		internal PointD[] getPointDs()
		{
			int len = m_baseVal.Length;
			PointD[] pa = (PointD[])Array.CreateInstance(typeof(PointD), len);
			for(int i = 0; i < len; i++)
			{
				pa[i] = m_baseVal[i].getPointDData();
			}
			return pa;
		}

		internal void Restart()
		{
			m_lo = -1;
		}

		internal void Reset()
		{
			m_lo = -1;
			m_ypp = null;
		}

		internal void init(PointD[] baseVals)
		{
			int lengthBaseVals = baseVals.Length;
			int i = 0;
			m_baseVal = (cPointD[])Array.CreateInstance(typeof(cPointD), lengthBaseVals);


			// first calculate discontinuous
			m_discontinuous = ( (lengthBaseVals <= 1) || (baseVals[0].X == baseVals[1].X) ) ? true : false;
			if( !m_discontinuous )	// now check for increasing or decreasing
			{
				i = 2;
				if( baseVals[0].X < baseVals[1].X )	// increasing x
				{
					for(i = 2; i < lengthBaseVals; i++)
					{
						if( baseVals[i - 1].X >= baseVals[i].X )
							break;
					}
				}
				else
				{		// decreasing x
					for(i = 2; i < lengthBaseVals; i++)
					{
						if( baseVals[i - 1].X <= baseVals[i].X )
							break;
					}
				}
				// Discontinuous means x is not strictly monotonic; decreasing input stays
				// continuous and is sorted into increasing order below.
				m_discontinuous = (i == lengthBaseVals) ? false : true;
			}
			// A spline needs distinct, ordered knots, so discontinuous data falls back to linear.
			if( m_cubic && m_discontinuous )
				m_cubic = false;

			if( m_cubic )
			{
				for(i = 0; i < lengthBaseVals; i++)
				{
					m_baseVal[i] = new cPointD(baseVals[i]);
				}
			}
			else
			{
				for(i = 0; i < lengthBaseVals; i++)
				{
					m_baseVal[i] = new cPointD(baseVals[i], i);
				}
			}
			// After sorting, every lookup assumes ascending X.
			Array.Sort(m_baseVal);
		}
		
		/// <summary>
		/// return slope (m) and intercept (b) for line connecting points
		/// </summary>
		/// <param name="p0"></param>
		/// <param name="p1"></param>
		/// <param name="m"></param>
		/// <param name="b"></param>
		private void getSlopeIntercept(cPointD	p0, cPointD	p1, out double m, out double b)
		{
			// Equal X values give a zero denominator, so the slope comes out infinite or NaN.
			m = (p1.Y - p0.Y)/(p1.X - p0.X);	// y = mx + b
			b = p0.Y - m * p0.X;
		}

		/// <summary>
		/// simple linear interpolation
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private double getLinearYofX(double x)
		{
			if (m_baseVal.Length == 0)
				return 0;

			int maxPts = m_baseVal.Length;
			if (maxPts == 1)
			{
				if (x == m_baseVal[0].X)
					return m_baseVal[0].Y;
			}
			// A single point yields its Y only at its own X and 0 everywhere else.
			if (maxPts < 2)
				return 0;

			double m = 1;
			double b = 0;
			if (m_lo == -1)			// fresh, find first xpt on base line
			{
				if (x <= m_baseVal[0].X)			
				{
					if (x == m_baseVal[0].X)			
					{
						m_lo = 0;
						return m_baseVal[0].Y;
					}
					else
					{
						if (!m_extrapolate)
							return 0;
						// Below the first point with extrapolation on, the first segment's line is
						// used and the cursor stays at -1.
						getSlopeIntercept(m_baseVal[0], m_baseVal[1], out m, out b);
					}
				}
				else
					m_lo = 0;
			}
			if (m_lo >= 0)
			{
				// look for bounding var (x value)
				while(m_lo < maxPts - 2 && m_baseVal[m_lo + 1].X <= x)
				{
					// Returns at once when x lands on the next knot, except near the end of the
					// array.
					if ( (x == m_baseVal[m_lo + 1].X) && (m_lo < maxPts - 3) && x == m_baseVal[m_lo + 1].X)
					{ 
						m_lo++;
						return m_baseVal[m_lo].Y;
					}
					m_lo++;
				}
				if (x == m_baseVal[m_lo].X)			// exact
					return m_baseVal[m_lo].Y;
		
				int ptx = m_lo;
				if (x > m_baseVal[maxPts - 1].X)
				{
					// Past the last point, 0 is returned unless extrapolation extends the final
					// segment.
					if (!m_extrapolate)
						return 0;
					ptx = maxPts - 2;
				}
				getSlopeIntercept(m_baseVal[ptx], m_baseVal[ptx + 1], out m, out b);
                
			}
			// With m = 1 and b = 0 still in place, x itself is returned; this happens only when
			// m_lo was below -1.
			return m * x + b;
		}
		
		private double getCubicYofX(double x)
		{
			int maxPts = 0;
			int i = 0;

			if (m_ypp == null && m_baseVal.Length > 0)
			{
				maxPts = m_baseVal.Length;

				// Three or fewer points use linear interpolation and leave m_ypp null.
				if (maxPts <= 3)
					return getLinearYofX(x);

				// Tridiagonal solve for second derivatives with natural end conditions (Y2 is 0 at
				// both ends); Y2 is cached in m_ypp until Reset.
				double[] v = (double[]) Array.CreateInstance(typeof(double), maxPts - 1);
				double[] Y2 = (double[]) Array.CreateInstance(typeof(double), maxPts);
				cPointD[] points = m_baseVal;
				v[0] = 0;
				Y2[0] = 0;
				Y2[maxPts - 1] = 0;
				for (i = 1; i < (maxPts - 1); i++)
				{
					double dx0 = points[i].X - points[i - 1].X;
					double dy0 = points[i].Y - points[i - 1].Y;
					double dx1 = points[i + 1].X - points[i].X;
					double dy1 = points[i + 1].Y - points[i].Y;
					double dxt = dx1 + dx0;
					double fflo = dx0 / dxt;
					double tmp = fflo * Y2[i - 1] + 2;
					Y2[i] = (fflo - 1) / tmp;
					v[i] = ((6 * (dy1 / dx1 - dy0 / dx0) / dxt - fflo * v[i - 1]) / tmp);
				}
				for (i = maxPts - 2; i >= 0; i--)
				{
					// Back substitution; v[maxPts - 1] is never read, which is why v is one entry
					// shorter than Y2.
					Y2[i] = Y2[i] * Y2[i + 1] + v[i];
				}
				m_ypp = Y2;
				points = null;
				Y2 = null;
			}

			if (m_ypp != null)
			{
				if (m_lo == -1)			// fresh, find first xpt on base line
				{
					if (x < m_baseVal[0].X)			
					{
						return getLinearYofX(x);
					}
					else
						m_lo = 0;
				}

				maxPts = m_baseVal.Length;
				while (m_lo < maxPts - 1 && m_baseVal[m_lo + 1].X <= x)
				{
					m_lo++;
				}
				
				// At or past the last knot, evaluation is linear, not by the spline.
				if (m_lo >= maxPts - 1)
					return getLinearYofX(x);

				int ptx0 = m_lo;
				int ptx1 = m_lo + 1;
				double Dx = m_baseVal[ptx1].X - m_baseVal[ptx0].X;
				// Ax and Bx are the fractional distances to the right and left knots. For example,
				// knots at 2 and 4 with x = 3 give Ax = Bx = 0.5.
				double Ax = (m_baseVal[ptx1].X - x) / Dx;
				double Bx = (x - m_baseVal[ptx0].X) / Dx;
				return Ax * m_baseVal[ptx0].Y + Bx * m_baseVal[ptx1].Y 
					+ ((Ax * Ax * Ax - Ax) * m_ypp[ptx0] + (Bx * Bx * Bx - Bx) * m_ypp[ptx1]) * (Dx * Dx)/ 6;
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the interpolated or extrapolated y value of x based on the base points
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public double YofX(double x)
		{
			double result;
			if (m_cubic)
				result = getCubicYofX(x);
			else
				result = getLinearYofX(x);
			return result;
		}
	}
}
