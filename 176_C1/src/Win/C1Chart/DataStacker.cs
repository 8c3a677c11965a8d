using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	///	class to stack points in Bar/HBar and Area/HArea/StackedArea/StackedHArea charts
	/// </summary>
	internal class DataStacker
	{
		// private members
		private	interPolater	m_baseVals;
		/// <summary>
		/// Built lazily from m_baseVals and cleared by each StacksPoints call.
		/// </summary>
		private PointD[]		m_points;					// cumulative pointds (determined by prev or simply returning m_baseVals points)
		private PointD[]		m_previousPoints;			// current series pointds (before update to m_points)
		private bool[]			m_newFlags;					// flags on new x points so holes in y can be plotted on original points
		// state indicators
		private bool			m_cubic;
		private bool			m_extraLo;
		private bool			m_extraHi;
		private bool			m_discontinuous;
		private bool			m_prevDiscontinuous;
		private bool			m_prevCubic;
		
		// CURRENT PUBLIC ACCESS
		/// <summary>
		/// creates an empty stacker
		/// </summary>
		public DataStacker()
		{
			
		}

		/// <summary>
		/// generate interpolater from supplied points (allows passing the state of the chart/series
		///	</summary>
		public DataStacker(PointD[] pf, bool cubic)
		{
			// Overlapping stacked series accumulate in m_baseVals; each StacksPoints call replaces
			// it with the summed points.
			m_baseVals = new interPolater(pf, cubic);  // constructed for speed in stacking
			m_discontinuous = m_baseVals.isDiscontinuous;
			m_cubic = m_baseVals.isCubic;
		}

		/// <summary>
		/// returns the point array
		/// </summary>
		public PointD[] PointDs
		{
			get
			{
				if(m_points == null)
					m_points = m_baseVals.getPointDs();
				return m_points;
			}
		}

		public PointD[] PreviousPointDs
		{
			get {return m_previousPoints;}
		}

		public bool PreviousDiscontinuous
		{
			get{return m_prevDiscontinuous;}
		}

		public bool PreviousCubic
		{
			get {return m_prevCubic;}
		}

		public bool[] getNewPntFlags()
		{
			if(m_newFlags == null)
			{
				PointD[] pda = PointDs;
				if(pda != null)
				{
					int len = pda.Length;
					m_newFlags = (bool[])Array.CreateInstance(typeof(bool), len);
					for(int i = 0; i < len; i++)
						m_newFlags[i] = true;
				}
			}
			return m_newFlags;
		}

		/// <summary>
		/// Before any flags exist every point counts as new.
		/// </summary>
		public bool getNewFlag(int index)
		{
			if(m_newFlags == null)
				return true;
			return m_newFlags[index];
		}
		public bool Discontinuous
		{
			get{return m_discontinuous;}
		}
		/// <summary>
		/// Reverses only the cached array; m_points must already be built, for example by reading
		/// PointDs.
		/// </summary>
		public void ReversePointOrder()
		{
			int maxIndex = m_points.Length;
			PointD temp;
			for (int i = 0, j = maxIndex - 1; j > i; i++, j--)
			{
				temp = m_points[i];
				m_points[i] = m_points[j];
				m_points[j] = temp;
			}
		}
		// SET
		public void SavePoints()
		{
			// Copies the current stack top so the previous level can be drawn, for example as an
			// area's lower edge.
			m_previousPoints = (PointD[])m_points.Clone();
			m_prevCubic = m_cubic;
			m_prevDiscontinuous = m_discontinuous;
		}

		/// <summary>
		///	stack method to stack an overlapped series on top of _this_ (stacker) object
		/// </summary>
		public void StacksPoints( PointD[] newPoints, bool cubic)
		{
			StacksPoints(newPoints, cubic, (bool[])null);
		}

		// returns defval unless the index point is excluded
		private bool getNewPntFlagFromPntFlagOff(bool defval, bool[] flags, int index)
		{
			if(flags != null && flags[index])
				return false;
			return defval;
		}

		public void StacksPoints( PointD[] newPoints, bool cubic, bool[] newPntsOff)
		{
			double[] xBase, x;
			int i = 0, j = 0, k;
			int lenX, lenXBase;
 
			// Used as the lower layer; when no base exists, newPoints simply becomes the base.
			interPolater baseVals = m_baseVals;	// coming from end, assumed to be the newest points in included stack of overlapped points

			if(baseVals != null)
			{
				m_points = null;
				m_newFlags = null;
				interPolater itp= new interPolater(newPoints, cubic);
				x = itp.getXValues();
				xBase = baseVals.getXValues();
				i = 0; j = 0; k = 0;
				lenX = x.Length; lenXBase = xBase.Length;

				// determine whether base values and new x values need extra end points
				if(lenXBase > 0 && lenX > 0)
					m_extraLo = ( (x[0] < xBase[0]) && (baseVals.m_baseVal[0].Y != 0.0))
						|| ( (xBase[0] < x[0]) && (itp.m_baseVal[0].Y != 0.0) && (lenX != 1));
				else
					m_extraLo = false;
				if(lenXBase > 0 && lenX > 0)
					m_extraHi = ( (x[lenX - 1] > xBase[lenXBase - 1]) && (baseVals.m_baseVal[lenXBase - 1].Y != 0.0))
						|| ( (xBase[lenXBase - 1] > x[lenX - 1]) && (itp.m_baseVal[lenX - 1].Y != 0.0) && (lenX != 1));
				else
					m_extraHi = false;

				m_discontinuous = m_discontinuous || m_extraLo || m_extraHi || itp.isDiscontinuous;
				// An extra end point introduces duplicate x values, so cubic is turned off.
				cubic = cubic && !m_discontinuous;
				m_cubic = cubic;
						
				// count the x values common to both lists
				while(i < lenX && j < lenXBase)
				{
					if(x[i] < xBase[j])
						i++;
					else if(x[i] > xBase[j])
						j++;
					else
					{
						i++; j++; k++;
					}
				}
				// calculate input to new stack of x values to include possibility of extra end points (may double count end points)
				k = lenX + lenXBase - k;
				if(m_extraLo)
					k++;
				if(m_extraHi)
					k++;

				newPoints = (PointD[])Array.CreateInstance(typeof(PointD), k);
				m_newFlags = (bool[])Array.CreateInstance(typeof(bool), newPoints.Length);
				m_newFlags.Initialize();
				j = 0;	// index into old ones
				i = 0;	// index into new ones
				k = 0;	// index into new one to fill with stack
				
				if(m_extraLo)
				{
					if (x[0] < xBase[0])  // add new point to beginning of stack
					{
						while(i < lenX)
						{
							if(x[i] < xBase[0])  // new point before the base values
							{
								m_newFlags[k] = getNewPntFlagFromPntFlagOff(true, newPntsOff, i);
								newPoints[k] = new PointD(x[i], itp.m_baseVal[i].Y);
								k++;
								i++;
							}
							else
							{
								if(x[i] == xBase[0])
								{
									m_newFlags[k] = false;
									newPoints[k] = new PointD(x[i], itp.m_baseVal[i].Y);
									k++;
									break;
								}
								else	// insert a point at the first base x with the interpolated new value
								{
									m_newFlags[k] = false;
									// The step point on the first base x uses the new series'
									// interpolated value; Restart is needed because the cursor has
									// moved forward.
									newPoints[k] = new PointD(xBase[0], itp.YofX(xBase[0]));
									k++;
									itp.Restart();
									break;
								}
							}
						}
					}
					else	// (xBase[0] < x[0]), always includes  case of counting more than one point
					{
						while(j < lenXBase)
						{
							if(xBase[j] < x[0])
							{
								m_newFlags[k] = false;
								newPoints[k] = new PointD(xBase[j], baseVals.m_baseVal[j].Y);
								k++; 
								j++;
							}
							else
							{
								if(xBase[j] == x[0])
								{
									m_newFlags[k] = false;
									newPoints[k] = new PointD(xBase[j], baseVals.m_baseVal[j].Y);
									k++;
									break;
								}
								else
								{
									m_newFlags[k] = false;
									// Restart is needed because the YofX call moved the base
									// cursor, and later summing starts again from the lowest x.
									newPoints[k] = new PointD(x[0], baseVals.YofX(x[0]));
									k++;
									baseVals.Restart();
									break;
								}
							}
						}
									
					}
					m_extraLo = false;  // used
				}
				// The merged points keep Y as nopointd, presumably NaN, so the final loop fills in
				// the summed value.
				PointD pd = PointD.nopointd;
				while(j < lenXBase && i < lenX)
				{
					PointD	newpd = pd;
					bool useNewPnt = true;
					
					if(x[i] < xBase[j])
					{
						useNewPnt = getNewPntFlagFromPntFlagOff(true, newPntsOff, i);
						newpd.X = x[i];
						i++;
					}
					else if(x[i] > xBase[j])
					{
						newpd.X = xBase[j];
						// only passed  x
						useNewPnt = m_discontinuous && ( (j > 0) && (xBase[j - 1] == xBase[j]) && ( baseVals.m_baseVal[j - 1].Y < baseVals.m_baseVal[j].Y));
						j++;
					}
					else
					{
						newpd.X = x[i];
						useNewPnt = getNewPntFlagFromPntFlagOff(true, newPntsOff, i);
						// At a shared x that is the lower side of a base step, the point is marked
						// not new.
						if(useNewPnt && m_discontinuous && (j < (lenXBase - 1)) && (xBase[j] == xBase[j + 1]) && (baseVals.m_baseVal[j].Y < baseVals.m_baseVal[j + 1].Y))
							useNewPnt = false;
						i++;
						j++;
					}
					
					m_newFlags[k] = useNewPnt;
					newPoints[k] = newpd;
					k++;
				}

				if(i < lenX)  // exhausted xbase
				{
					if(m_extraHi)  // insert an extra point (old value at end)
					{
						double xx = xBase[lenXBase - 1];
						m_newFlags[k] = false;
						newPoints[k] = new PointD(xx, itp.YofX(xx));
						k++;
						itp.Restart();
						m_extraHi = false;
					}
					for(; i < lenX; i++)  // fill with new values
					{
						m_newFlags[k] = getNewPntFlagFromPntFlagOff(true, newPntsOff, i);
						newPoints[k] = itp.m_baseVal[i].getPointDData();
						k++;
					}
				}
				if(j < lenXBase)  // exhausted x
				{
					if(m_extraHi)  // insert an extra point
					{
						double xx = x[lenX - 1];
						m_newFlags[k] = false;
						newPoints[k] = new PointD(xx, baseVals.YofX(xx));
						k++;
						baseVals.Restart();
						m_extraHi = false;
					}
					for(; j < lenXBase; j++)
					{
						m_newFlags[k] = false;
						newPoints[k] = baseVals.m_baseVal[j].getPointDData();
						k++;
					}
				}
				//
				// ****************  now stack new points onto old
				//
				lenX = newPoints.Length;  // new length
				for(i = 0; i < lenX; i++)
				{
					double xx = newPoints[i].X;
					// Only placeholder points are summed; end and step points already hold their
					// single-series value.
					if(Double.IsNaN(newPoints[i].Y))  // NaN set to sum of Y values
						newPoints[i].Y = baseVals.YofX(xx) + itp.YofX(xx);
				}
			}

			// Every call ends with a new base. When baseVals was null, this is newPoints
			// unchanged.
			m_baseVals = new interPolater(newPoints, cubic);
			m_cubic = m_baseVals.isCubic;
			m_discontinuous = m_discontinuous || m_baseVals.isDiscontinuous;
		}
	}
}
