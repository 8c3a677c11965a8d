using System;
using System.Collections;

namespace C1.Win.C1Chart
{
	/// <summary>
	///	PointLists is a collection of lists of pointds
	///		each member is PointD[];
	///		structure breaks lists of points into segments separated by holes
	///		holes are breaks of the list signified by values of hole (m_hole, Hole property)
	///		if ExcludeHoles is true then all hole markers are removed from the lists
	///		if saveIndices is true then the oridinal indices of points will be saved for retrieval (getDataIndices())
	/// </summary>
	internal class PointLists: ArrayList
	{
		// m_refpoints allows extra access to the original list, this is protected
		private PointD[]	m_refPoints;
		
		// hole designator support
		private	bool		m_excludeHoles;
		private bool		m_zeroHolesEx;
		private bool		m_zeroHoles;
		//
		private ArrayList	m_indices;	// if not null then save list of indices otherwise no list
		private ArrayList	m_holeFlags; // if not null then save ArrayList else not

		internal bool isHole(double x)
		{
            // NaN and infinities are always holes, whatever the value of m_hole.
            return Double.IsNaN(x) || Double.IsInfinity(x) || x == m_hole;
        }
		/// <summary>
		/// Set this flag to save the original point indices for retrieval using getDataIndices(PointD[] pa)
		/// this method sets/unsets the saving of indices and affects any following parsing (used when constructing list only)
		/// </summary>
		internal bool WithIndex
		{
			// Takes effect only for later makeLists calls; clearing it discards any saved indices.
			set
			{
				if(value && m_indices == null)
				{
					m_indices = new ArrayList();
					return;
				}
				if(!value && m_indices != null)
				{
					m_indices = null;
					return;
				}
			}
			get
			{
				return  m_indices != null;
			}
		}

		internal bool FlagHoles
		{
			set
			{
				if(value && m_holeFlags == null)	// constructing
				{
					m_holeFlags = new ArrayList();
					return;
				}
				if(!value && m_holeFlags != null)
				{
					m_holeFlags = null;
					return;
				}
			}
			get
			{
				return m_holeFlags != null;
			}
		}

		/// <summary>
		/// array access
		/// </summary>
		public new PointD[] this[int index]
		{
			get
			{
				return (PointD[])(base[index]);
			}
		}

		/// <summary>
		/// AddPList routine adds a list of points to the collection
		/// </summary>
		/// <param name="ista">start of interval</param>
		/// <param name="iend">end of interval +1</param>
		/// <param name="pts">Point List</param>
		internal void _addPList(int ista, int iend, PointD[] pts)
		{
			int len = iend - ista, i;
			PointD[] pa = (PointD[])Array.CreateInstance(typeof(PointD), len);

			bool[] pntFlags = null;

			// flag holes if chart requires
			if(m_holeFlags != null)
			{
				pntFlags = (bool[])Array.CreateInstance(typeof(bool), len);
				pntFlags.Initialize();  // all false
			}
			
			if(this.WithIndex)
			{
				int[] indexA = (int[])Array.CreateInstance(typeof(int), len);
				for(i = 0; i < len; i++)
				{
					indexA[i] = ista + i;
					pa[i] = pts[ista + i];
					if(m_zeroHoles)
					{
						if(isHole(pa[i].Y))
						{
							// Y is set to 0 in a copy; pts is not modified when PointD is a value
							// type.
							pa[i].Y = 0;
							if(pntFlags != null)  // hole must be marked
								pntFlags[i] = true;
						}
					}
				}
				m_indices.Add(indexA);
			}
			else
			{
				for(i = 0; i < len; i++)
				{
					pa[i] = pts[ista + i];
					if(m_zeroHoles)
					{
						if(isHole(pa[i].Y))
						{
							pa[i].Y = 0;
							if(pntFlags != null)  // hole must be marked
								pntFlags[i] = true;
						}
					}
				}
			}
			this.Add(pa);
			if(m_holeFlags != null)
				m_holeFlags.Add(pntFlags);
		}
		

		/// <summary>
		/// The parse routine looks for holes where either X or Y is IsNaN()
		/// it can include NaN or also exceed the list length.
		///	The parser is called either on Addition of the data or when the ExcludeHoles property is set
		///	Properties setting the hole value, etc., do not redo the list
		/// </summary>
		internal void makeLists()
		{
			PointD[] refPoints = m_refPoints;
			if(refPoints == null)
				return;
			int refPointsLen = refPoints.Length;
			int lastHoleEnd = 0;
			int i;
			if(refPointsLen == 0)
				return;

			//
			//	exclusion of holes is defined by existence or absence of a valid hole designator
			//	if no hole designator exists then the standard multi-list segregation into segments takes place
			//	otherwise, all list elements with a hole designator are removed from the consideration
			//	elements with holes other than the designator remain - here they are Nan or ...Infinity (which?)
			//	and are considered part of the list
			//
			if(m_excludeHoles || m_zeroHolesEx)
			{
				// A point with a hole in X is always dropped. A hole in Y is dropped only when
				// ZeroHolesEx is off; otherwise Y is set to 0 and the point is flagged.
				int np = refPointsLen;
				for(i = 0; i < refPointsLen; i++)
				{
					if(isHole(refPoints[i].X) || !m_zeroHolesEx && isHole(refPoints[i].Y))
						np--;		// if Hole => decrease num of points by 1
				}
				int ng = 0;
				PointD[] pa = (PointD[])Array.CreateInstance(typeof(PointD), np);

				bool[] pntFlags = null;

				// flag holes if chart requires
				if(m_holeFlags != null)
				{
					pntFlags = (bool[])Array.CreateInstance(typeof(bool), np);
					pntFlags.Initialize();  // all false
				}

				if(this.WithIndex)
				{
					int[] ia = (int[])Array.CreateInstance(typeof(Int32), np);
					for(i = 0; i < refPointsLen; i++)
					{
						if(!isHole(refPoints[i].X) && (m_zeroHolesEx|| !isHole(refPoints[i].Y)))
						{
							ia[ng] = i;
							pa[ng] = refPoints[i];
							if(m_zeroHolesEx)
							{
								if(isHole(pa[ng].Y))	// change to 0 so as not to logarithm err
								{
									pa[ng].Y = 0;
									if(pntFlags != null)  // hole must be marked
										pntFlags[ng] = true;
								}
							}
							ng++;
						}
					}
					m_indices.Add(ia);
				}
				else
				{
					for(i = 0; i < refPointsLen; i++)
					{
						if(!isHole(refPoints[i].X) && (m_zeroHolesEx || !isHole(refPoints[i].Y)))
						{
							pa[ng] = refPoints[i];
							if(m_zeroHolesEx)
							{
								if(isHole(pa[ng].Y))	// change to 0 so as not to logarithm err
								{
									pa[ng].Y = 0;
									if(pntFlags != null)  // hole must be marked
										pntFlags[ng] = true;
								}
							}
							ng++;
						}
					}
				}
				this.Add(pa);
				if(m_holeFlags != null)
					m_holeFlags.Add(pntFlags);
			}
			else		// no list exclusion -append components broken up by holes into their own list
			{
				for(i = 0; i < refPointsLen; i++)
				{
					if(isHole(refPoints[i].X) || (isHole(refPoints[i].Y) && !m_zeroHoles))
					{
						// Consecutive holes, or a hole at the start, create no empty segment; the
						// segment start just moves past them.
						if(i <= lastHoleEnd)
							lastHoleEnd++;
						else 
						{
							if(i > lastHoleEnd)
							{
								this._addPList(lastHoleEnd, i, refPoints);
								lastHoleEnd = i + 1;
							}
						}
					}
				}
				// Appends the trailing segment; a list ending in a hole adds nothing more.
				if(i > lastHoleEnd && lastHoleEnd < refPointsLen)
					this._addPList(lastHoleEnd, i, refPoints);
			}
		}
		private double m_hole = Double.NaN;
		/// <summary>
		/// This constructor leaves the collection empty until makeLists is called, which allows
		/// flags to be set first.
		/// </summary>
		internal PointLists(double hole, PointD[] points)
		{
			m_hole = hole;
			m_refPoints = points;
		}
		internal PointLists(double hole, PointD[] points, bool excludeHoles)
		{
			m_hole = hole;
			m_refPoints = points;
			m_excludeHoles = excludeHoles;
			makeLists();
		}
		/// <summary>
		/// PointLists make the list of line segments
		/// </summary>
		/// <param name="hole">system hole indicator</param>
		/// <param name="points">source ptd</param>
		/// <param name="excludeHoles">exclude from resulting list</param>
		/// <param name="saveIndices">save list of indices</param>
		internal PointLists(double hole, PointD[] points, bool excludeHoles, bool saveIndices)
		{
			m_hole = hole;
			m_refPoints = points;
			m_excludeHoles = excludeHoles;
			m_indices = (saveIndices) ? new ArrayList() : null;
			makeLists();
		}

		/// <summary>
		/// returns the original indices of the pointlist segment specified
		/// </summary>
		/// <param name="pa">point list segment</param>
		/// <returns></returns>
		internal int[] getDataIndices(PointD[] pa)
		{
			// IndexOf matches by reference, so pa must be one of this collection's own arrays, and
			// WithIndex must have been on during makeLists.
			int at = this.IndexOf(pa);
			return (int[])(m_indices[at]);
		}
		
		/// <summary>
		/// return original chart point array index in specified pointd segment
		/// </summary>
		/// <param name="pa"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		internal int getDataIndex(PointD[] pa, int offset)
		{
			return getDataIndices(pa)[offset];
		}

		/// <summary>
		/// return hole flags for index point array
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		internal bool[] getHoleFlags(int index)
		{
			if(m_holeFlags != null)
				return (bool[])m_holeFlags[index];
			return null;
		}

		// PROPERTIES
		internal bool ExcludeHoles
		{
			get
			{
				return m_excludeHoles;
			}
			set
			{
				m_excludeHoles = value;
			}
		}
		internal bool ZeroHoles
		{
			get
			{
				return m_zeroHoles;
			}
			set
			{
				m_zeroHoles = value;
			}
		}
		internal bool ZeroHolesEx
		{
			get
			{
				return m_zeroHolesEx;
			}
			set
			{
				m_zeroHolesEx = value;
			}
		}
		internal double Hole
		{
			get
			{
				return m_hole;
			}
			set
			{
				m_hole = value;
			}
		}
	}
}
