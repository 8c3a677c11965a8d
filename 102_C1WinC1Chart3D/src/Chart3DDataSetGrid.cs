using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Chart3D.MD;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	#region ChartDataSetGrid

	/// <summary>
	/// The Chart3DDataSetGrid class exposes '3D' chart data that can be displayed
	/// by ChartDataView. ChartDataSetGrid represents a special mode of a chart data
	/// where chart data are defined by points set which are stored in the grid.
	/// This grid is defined by the following properties: colOrigin, rowOrigin,
	/// colDelta, rowDelta, colCount and rowCount. These properties can not be
	/// altered after the data grid is created.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetGrid : Chart3DDataSet
	{
		#region internal variables

		/// <summary>
		/// The spacing defaults to 1 so that an empty grid still yields finite coordinates.
		/// </summary>
		internal double m_deltaX = 1.0;
		internal double m_deltaY = 1.0;
		internal int m_countX;
		internal int m_countY;

		internal double[,] m_gridData; // preallocated grid data

		#endregion

		#region constructors

		internal Chart3DDataSetGrid() :
			base(DataLayoutEnum.GridData)
		{
		}

		/// <summary>
		/// Constructs a Chart3DDataSetGrid from a flat array of values
		/// stored row by row.
		/// </summary>
		internal Chart3DDataSetGrid(double rowOrigin, double colOrigin, double rowDelta, double colDelta, int rowCount, int colCount, double[] data) :
			base(DataLayoutEnum.GridData)
		{
			// The parameters are passed reordered to init, which takes column values first.
			init(colOrigin, rowOrigin, colDelta, rowDelta, colCount, rowCount);
			int index = 0;
			// The flat data is row-major: the column index i varies fastest. Example: with 3
			// columns, data[4] goes to [1,1]. data must hold at least rowCount*colCount values.
			for (int j = 0; j < this.CountY; j++)
				for (int i = 0; i < this.CountX; i++)
				{
					m_gridData[i, j] = data[index];
					index++;
				}
		}

		/// <summary>
		/// Constructs a Chart3DDataSetGrid.
		/// The colOrigin and rowOrigin parameters define the location of the
		/// upper left corner of 3D surface.
		/// Three dimensional chart data that are arranged in a data grid are
		/// stored in C1.Chart3DGrid.Chart3DDataSetGrid. The corresponding
		/// drawing is constructed mainly by selected ChartStyle. This class provides
		/// more efficient means to export chart data compared to various kinds
		/// of drawings that implement interface Chart3DData. The data can
		/// be iterated and used outside of the control (export) or they can be
		/// used to set up chart data for the control from outside of the control
		/// (import). If the array of z values is array of floats, the "Hole" parameter
		/// is applied to the new created chart data set.
		/// </summary>
		/// <param name="colOrigin">Column origin value</param>
		/// <param name="rowOrigin">Row origin value</param>
		/// <param name="colDelta">Columns interval</param>
		/// <param name="rowDelta">Rows interval</param>
		/// <param name="z">Array of grid data</param>
		public Chart3DDataSetGrid(float colOrigin, float rowOrigin, float colDelta, float rowDelta, float[,] z) :
			base(DataLayoutEnum.GridData)
		{
			// The first dimension of z is the column count (X) and the second is the row count
			// (Y).
			init(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));
			for (int j = 0; j < this.CountY; j++)
				for (int i = 0; i < this.CountX; i++)
				{
					m_gridData[i, j] = z[i, j];
				}
		}

		/// <summary>
		/// Constructs a Chart3DDataSetGrid.
		/// The colOrigin and rowOrigin parameters define the location of the
		/// upper left corner of 3D surface.
		/// Three dimensional chart data that are arranged in a data grid are
		/// stored in C1.Chart3DGrid.Chart3DDataSetGrid. The corresponding
		/// drawing is constructed mainly by selected ChartStyle. This class provides
		/// more efficient means to export chart data compared to various kinds
		/// of drawings that implement interface Chart3DData. The data can
		/// be iterated and used outside of the control (export) or they can be
		/// used to set up chart data for the control from outside of the control
		/// (import).
		/// </summary>
		/// <param name="colOrigin">Column origin value</param>
		/// <param name="rowOrigin">Row origin value</param>
		/// <param name="colDelta">Columns interval</param>
		/// <param name="rowDelta">Rows interval</param>
		/// <param name="z">Array of grid data</param>		
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, double[,] z) :
			base(DataLayoutEnum.GridData)
		{
			init(colOrigin, rowOrigin, colDelta, rowDelta, z.GetLength(0), z.GetLength(1));
			for (int j = 0; j < this.CountY; j++)
				for (int i = 0; i < this.CountX; i++)
				{
					m_gridData[i, j] = z[i, j];
				}
		}

		/// <summary>
		/// Constructs a Chart3DDataSetGrid.
		/// The colOrigin and rowOrigin parameters define the location of the
		/// upper left corner of 3D surface.
		/// Three dimensional chart data that are arranged in a data grid are
		/// stored in C1.Chart3DGrid.Chart3DDataSetGrid. The corresponding
		/// drawing is constructed mainly by selected ChartStyle. This class provides
		/// more efficient means to export chart data compared to various kinds
		/// of drawings that implement interface Chart3DData. The data can
		/// be iterated and used outside of the control (export) or they can be
		/// used to set up chart data for the control from outside of the control
		/// (import).
		/// </summary>
		/// <param name="colOrigin">Column origin value</param>
		/// <param name="rowOrigin">Row origin value</param>
		/// <param name="colDelta">Columns interval</param>
		/// <param name="rowDelta">Rows interval</param>
		/// <param name="z">Array of grid data which can be either ranked or jagged</param>
		public Chart3DDataSetGrid(double colOrigin, double rowOrigin, double colDelta, double rowDelta, Object z) :
			base(DataLayoutEnum.GridData)
		{
			System.Array arr = z as System.Array;
			if (arr != null)
			{
				if (arr.Rank == 1)
				{
					double[][] jag = objToJaggedDouble(z, true);
					if (jag != null)
					{
						int countX = jag.Length;
						// Ragged input is padded to the longest inner array; cells past a shorter
						// row become Hole.
						int countY = 0; //the amount of the longest row in the assay
						for (int i = 0; i < countX; i++)
							if (countY < jag[i].Length)
								countY = jag[i].Length;
						// If the conversion returns null, init is never called and the grid stays
						// unallocated.
						init(colOrigin, rowOrigin, colDelta, rowDelta, countX, countY);
						for (int i = 0; i < CountX; i++)
						{
							countY = jag[i].Length;
							for (int j = 0; j < CountY; j++)
								if (j < countY && !IsHole(jag[i][j]))
									m_gridData[i, j] = jag[i][j];
								else
									m_gridData[i, j] = Hole;
						}
					}
				}
				else
					if (arr.Rank == 2)
					{
						// A null result from an unsupported element type makes GetLength throw
						// here.
						double[,] ranked = objToRankedDouble(z, true);
						init(colOrigin, rowOrigin, colDelta, rowDelta, ranked.GetLength(0), ranked.GetLength(1));
						for (int j = 0; j < this.CountY; j++)
							for (int i = 0; i < this.CountX; i++)
							{
								m_gridData[i, j] = ranked[i, j];
							}
					}
			}
		}

		/// <summary>
		/// This method initializes ChartDataSetGrid values. The colOrigin and rowOrigin
		/// parameters define the location of the upper left corner of 3D surface.
		/// </summary>
		/// <param name="colOrigin">Column origin value</param>
		/// <param name="rowOrigin">Row origin value</param>
		/// <param name="colDelta">Columns interval</param>
		/// <param name="rowDelta">Rows interval</param>
		/// <param name="cntX">The amount of the columns</param>
		/// <param name="cntY">The amount of the rows</param>
		private void init(double colOrigin, double rowOrigin, double colDelta, double rowDelta, int cntX, int cntY)
		{
			m_minX = colOrigin;
			m_minY = rowOrigin;
			m_deltaX = colDelta;
			m_deltaY = rowDelta;
			m_countX = cntX;
			m_countY = cntY;
			// Allocates a zero-filled grid, so cells not written afterwards read as 0, not as
			// Hole.
			m_gridData = new double[m_countX, m_countY];
			IsSync = false;
			// Both cache flags are cleared so the next access rebuilds the points and the ranges.
			isPointsSync = false;
		}

		#endregion

		/// <summary>
		/// Gets the rows count.
		/// </summary>
		[XmlAttribute]
		[C1Description("Number of data rows.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int RowCount
		{
			get
			{
				return CountY;
			}
			set
			{
				CountY = value;
			}
		}


		/// <summary>
		/// Gets the columns count.
		/// </summary>
		[XmlAttribute]
		[C1Description("Number of data columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ColumnCount
		{
			get { return CountX; }
			set { CountX = value; }
		}

		protected internal virtual int CountX
		{
			get { return m_countX; }
			set
			{
				// Zero, negative or unchanged counts are ignored.
				if (value != m_countX && value > 0)
				{
					this.resizeGrid(value, m_countY);
					NotifyChanges();
				}
			}
		}

		protected internal virtual int CountY
		{
			get { return m_countY; }
			set
			{
				if (value != m_countY && value > 0)
				{
					this.resizeGrid(m_countX, value);
					NotifyChanges();
				}
			}
		}


		internal void resizeGrid(int countX, int countY)
		{
			// resize grid for given length
			if (countX > 0 && countY > 0)
			{
				double[,] newGrid;
				if (m_gridData == null
					|| countX != m_gridData.GetLength(0)
					|| countY != m_gridData.GetLength(1))
				{
					newGrid = new double[countX, countY];
				}
				else
					newGrid = m_gridData;

				for (int i = 0; i < countX; i++)
				{
					for (int j = 0; j < countY; j++)
					{
						// Existing cells keep their values; cells in newly added rows or columns
						// are filled with Hole.
						if (i < m_countX && j < m_countY && m_gridData != null)
							newGrid[i, j] = m_gridData[i, j];
						else
							newGrid[i, j] = Hole;
					}
				}
				m_gridData = newGrid;
				IsSync = false;
				isPointsSync = false;
			}
			m_countX = countX;
			m_countY = countY;
		}

		/// <summary>
		/// Indicates space between neighbor rows
		/// </summary>
		[XmlAttribute]
		[C1Description("Indicates space between neighbor rows")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual double RowDelta
		{
			get { return m_deltaY; }
			set
			{
				// Spacing must exceed Single.Epsilon; zero, negative or unchanged values are
				// ignored.
				if (m_deltaY != value && value > Single.Epsilon)
				{
					m_deltaY = value;
					IsSync = false;
					isPointsSync = false;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Indicates space between neighbor columns.
		/// </summary>
		[XmlAttribute]
		[C1Description("Indicates space between neighbor columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual double ColumnDelta
		{
			get { return m_deltaX; }
			set
			{
				if (m_deltaX != value && value > Single.Epsilon)
				{
					m_deltaX = value;
					IsSync = false;
					isPointsSync = false;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// The origin of grid data.
		/// </summary>
		[XmlAttribute]
		[C1Description("The origin of grid data.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double RowOrigin
		{
			get { return m_minY; }
			set
			{
				m_minY = value;
				IsSync = false;
				isPointsSync = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// The origin of grid data.
		/// </summary>
		[XmlAttribute]
		[C1Description("The origin of grid data.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double ColumnOrigin
		{
			get { return m_minX; }
			set
			{
				m_minX = value;
				IsSync = false;
				isPointsSync = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets an array of the chart data points.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Array of z-value data.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		public virtual double[,] GridData
		{
			get { return m_gridData; }
			set
			{
				// A double[,] always has rank 2, so the jagged branch is unreachable through this
				// setter. A null value throws here.
				if (value.Rank == 2)
					this.setGridData(value);
				else if (value.Rank == 1)
					this.SetJaggedGridData(value);
				// Notifies even when the data is the same; setGridData itself raises no
				// notification.
				NotifyChanges();
			}
		}

		/// <summary>
		/// Sets grid data.
		/// </summary>
		internal void setGridData(double[,] data)
		{
			int countX = data.GetLength(0);
			int countY = data.GetLength(1);
			double[,] newGrid;
			if (m_gridData == null
				|| countX != m_gridData.GetLength(0)
				|| countY != m_gridData.GetLength(1))
			{
				newGrid = new double[countX, countY];
			}
			else
				newGrid = m_gridData;

			for (int i = 0; i < countX; i++)
			{
				for (int j = 0; j < countY; j++)
				{
					newGrid[i, j] = data[i, j];
				}
			}
			m_gridData = newGrid;
			m_countX = countX;
			m_countY = countY;
			IsSync = false;
			isPointsSync = false;
		}

		/// <summary>
		/// Returns grid data as jagged (double[][])
		/// </summary>
		/// <returns></returns>
		public object GetJaggedGridData()
		{
			if (m_gridData == null)
				return null;
			int c0 = m_gridData.GetLength(0);
			int c1 = m_gridData.GetLength(1);
			double[][] jagged = new double[m_gridData.GetLength(0)][];
			for (int i = 0; i < c0; i++)
			{
				jagged[i] = new double[c1];
				for (int j = 0; j < c1; j++)
					jagged[i][j] = m_gridData[i, j];
			}

			return jagged;
		}

		/// <summary>
		/// Sets grid data from jagged (double[][]) array of data.
		/// </summary>
		/// <param name="z"></param>
		public void SetJaggedGridData(Object z)
		{
			if (z != null && z is System.Array)
			{
				System.Array zz = (System.Array)z;
				if (zz.Rank == 1)
				{
					double[][] jagged = objToJaggedDouble(z, true);
					// An empty outer array leaves the current grid unchanged and raises no
					// notification.
					if (jagged != null && jagged.Length > 0)
					{
						int countX = jagged.Length;
						int countY = 0; //the amount of the longest row in the assay
						for (int i = 0; i < countX; i++)
							if (countY < jagged[i].Length)
								countY = jagged[i].Length;
						if (countX > 0 && countY > 0)
						{
							double[,] grid = new double[countX, countY];

							for (int i = 0; i < countX; i++)
							{
								int length = jagged[i].Length;
								for (int j = 0; j < countY; j++)
									if (j < length && !IsHole(jagged[i][j]))
										grid[i, j] = jagged[i][j];
									else
										grid[i, j] = Hole;
							}
							this.setGridData(grid);
							NotifyChanges();
						}
					}
				}
				else
					if (zz.Rank == 2)
					{
						double[,] ranked = objToRankedDouble(z, true);
						if (ranked != null)
						{
							this.setGridData(ranked);
							NotifyChanges();
						}
					}
			}
		}


		/// <summary>
		/// Create new array of grid data ans sets the specified values
		/// </summary>
		/// <param name="minX"></param>
		/// <param name="minY"></param>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		/// <param name="countX"></param>
		/// <param name="countY"></param>
		internal void CreateData(
			double minX,
			double minY,
			double deltaX,
			double deltaY,
			int countX,
			int countY
		   )
		{
			m_minX = minX;
			m_minY = minY;
			m_deltaX = deltaX;
			m_deltaY = deltaY;
			m_countX = countX;
			m_countY = countY;
			m_gridData = new double[countX, countY];
			IsSync = false;
			isPointsSync = false;
		}

		protected internal override void SyncProps()
		{
			if (!IsSync)
			{
				isPointsSync = false; // redraw points
				this.SyncPoints();
				// NaN acts as "unset" for setMinMax; if every cell is a hole, MinZ and MaxZ stay
				// NaN.
				m_minZ = Double.NaN;
				m_maxZ = Double.NaN;
				foreach (C1Chart3DPoint p in m_pdata)
				{
					setMinMax(p.Z, ref m_minZ, ref m_maxZ);
				}
				IsSync = true;
				// The last grid coordinate. Example: origin 0, delta 0.5, 5 columns gives MaxX = 0
				// + 0.5*4 = 2. One column gives MaxX = MinX.
				m_maxX = m_minX + (m_deltaX * (m_countX - 1));
				m_maxY = m_minY + (m_deltaY * (m_countY - 1));
			}
		}

		internal bool isPointsSync;
		protected internal override void SyncPoints()
		{
			if (!isPointsSync)
			{
				// Reallocates only when the cell count changes. Existing point objects are reused
				// and overwritten, so references handed out earlier see the new values.
				if (m_pdata == null || m_pdata.Length != m_gridData.Length)
					m_pdata = new C1Chart3DPoint[m_gridData.Length];
				int curr = 0;
				for (int i = 0; i < m_countX; i++)
					for (int j = 0; j < m_countY; j++)
					{
						if (m_pdata[curr] == null) m_pdata[curr] = new C1Chart3DPoint();
						m_pdata[curr].X = this.m_minX + (i * m_deltaX);
						m_pdata[curr].Y = this.m_minY + (j * m_deltaY);
						m_pdata[curr].Z = m_gridData[i, j];
						// The points are ordered column-major, so Id equals the array position
						// i*countY + j; the row and column lookups decode this Id.
						m_pdata[curr].Id = i * m_countY + j;
						curr++;
					}
				isPointsSync = true;
				// Rebuilt points invalidate the Z range, so SyncProps must recompute it.
				IsSync = false;
			}
		}

		protected internal override void Refresh()
		{
			base.Refresh();
			isPointsSync = false;
		}

		/// <summary>
		/// Gets the Y value at the specified location.
		/// </summary>
		/// <param name="i">The column of the data grid.</param>
		/// <param name="j">The row of the data grid.</param>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double this[int i, int j]
		{
			get { return m_gridData[i, j]; }
			set
			{
				m_gridData[i, j] = value;
				IsSync = false;
				isPointsSync = false;
				NotifyChanges();
			}
		}

		protected internal override object GetPointInternal(int i, int j)
		{
			// Out-of-range indices give null instead of throwing.
			if (i < 0 || i >= m_countX || j < 0 || j >= m_countY)
				return null;
			this.SyncPoints();
			int index = i * m_countY + j;

			// Id normally equals the position; the linear scan is only a fallback in case that
			// does not hold.
			if (m_pdata[index].Id == index)
				return m_pdata[index];

			foreach (C1Chart3DPoint p in m_pdata)
			{
				if (p.Id == index)
					return p;
			}
			throw (new IndexOutOfRangeException());
		}

		#region Serializer's active properties
		/// <summary>
		/// Gets or sets an array of the chart data points.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual string Data
		{
			get
			{
				// Serialization yields an empty string for a grid with no parent.
				if (m_parent == null)
					return string.Empty;
				else
					return Chart3DData.ArrayOfDoubleToString(getData());
			}
			set
			{
				double[] data = Chart3DData.StringToArrayOfDouble(value);
				setData(data);
			}
		}

		internal double[] getData()
		{
			double[] data = new double[m_gridData.Length];
			int index = 0;
			// The serialized order is row-major, with the column index varying fastest, the same
			// as the flat-array constructor and setData.
			for (int j = 0; j < CountY; j++)
				for (int i = 0; i < CountX; i++)
				{
					data[index] = m_gridData[i, j];
					index++;
				}
			return data;
		}

		internal void setData(double[] data)
		{
			if(m_gridData == null)
				m_gridData = new double[m_countX, m_countY];

			int index = 0;
			for (int j = 0; j < CountY; j++)
				for (int i = 0; i < CountX; i++)
				{
					// A shorter input fills only the leading cells and leaves the rest as they
					// were; extra values are ignored. No cache flags are cleared and no
					// notification is sent.
					if (index < data.Length)
					{
						m_gridData[i, j] = data[index];
						index++;
					}
				}
		}
		#endregion

		#region Public properties and methods

		/// <summary>
		/// Gets the minimum z value of the chart data.
		/// </summary>
		public override double MinZ
		{
			get
			{
				SyncProps();
				return m_minZ;
			}
		}

		/// <summary>
		/// Gets the maximum z value of the chart data.
		/// </summary>
		public override double MaxZ
		{
			get
			{
				SyncProps();
				return m_maxZ;
			}
		}

		internal bool isBar()
		{
			// Only the type of the first chart group is checked.
			return m_parent != null && (object)m_parent.mCtrl != null && m_parent.mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar;
		}

		/// <summary>
		/// Gets the minimum column value of the chart data.
		/// </summary>
		public override double MinX
		{
			get
			{
				SyncProps();
				if (isBar())
					return base.MinX - m_deltaX / 2;
				return m_minX;
			}
		}

		/// <summary>
		/// Gets the maximum column value of the chart data.
		/// </summary>
		public override double MaxX
		{
			get
			{
				SyncProps();
				if (isBar())
					return base.MaxX + m_deltaX / 2;
				return m_maxX;
			}
		}

		/// <summary>
		/// Gets the minimum row value of the chart data.
		/// </summary>
		public override double MinY
		{
			get
			{
				SyncProps();
				if (isBar())
					return base.MinY - m_deltaY / 2;
				return m_minY;
			}
		}

		/// <summary>
		/// Gets the maximum row value of the chart data.
		/// </summary>
		public override double MaxY
		{
			get
			{
				SyncProps();
				if (isBar())
					return base.MaxY + m_deltaY / 2;
				return m_maxY;
			}
		}
		#endregion

		/// <summary>SetValue method is designed for scripting language.
		/// SetValue method sets the value at the specified column / row in
		/// the grid data member of ChartDataSetGrid.</summary>
		/// <param name="column">The column in the grid data member.</param>
		/// <param name="row">The row in the grid data member.</param>
		/// <param name="value">The value to set.</param>
		public void SetValue(int column, int row, double value)
		{
			m_gridData[column, row] = value;
			IsSync = false;
			isPointsSync = false;
			NotifyChanges();
		}

		/// <summary>GetValue method is designed for scripting language.</summary>
		/// <param name="column">Column index in the grid data member.</param>
		/// <param name="row">Row index in the grid data member.</param>
		/// <returns>The value of grid at specified position.</returns>
		public double GetValue(int column, int row)
		{
			return m_gridData[column, row];
		}

		protected internal virtual double[] GetColumnValues()
		{
			double[] tmp = new double[ColumnCount];
			for (int i = 0; i < ColumnCount; i++)
				tmp[i] = this.ColumnOrigin + (i * this.ColumnDelta);
			return tmp;
		}

		protected internal virtual double[] GetRowValues()
		{
			double[] tmp = new double[RowCount];
			for (int j = 0; j < RowCount; j++)
				tmp[j] = this.RowOrigin + (j * this.RowDelta);
			return tmp;
		}

		protected internal virtual RectangleF GetRectById(int id)
		{
			// The rectangle depends only on the deltas; id is ignored, and the position fields
			// also hold the deltas.
			return new RectangleF((float)this.m_deltaX, (float)this.m_deltaY, (float)this.m_deltaX, (float)this.m_deltaY);
		}


		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			// Decodes the row from the column-major Id (Id = column*countY + row). Example: countY
			// 4, Id 9 gives row 1.
			int row = this.PointData[pointIndex].Id % this.m_countY;
			if (row >= 0 && row < this.CountY)
				return row;
			return -1;
		}

		protected internal override int GetColumnByPointIndex(int pointIndex)
		{
			// Example: countY 4, Id 9 gives column 2.
			int column = baseChartUtils.IntDiv(this.PointData[pointIndex].Id, this.m_countY);
			if (column >= 0 && column < this.CountX)
				return column;
			return -1;
		}

		protected internal virtual double GetColumnValueInternal(int i)
		{
			if (i >= 0 && i < this.CountX)
				return this.m_minX + i * this.m_deltaX;
			return Double.NaN;
		}

		protected internal virtual double GetRowValueInternal(int j)
		{
			if (j >= 0 && j < this.CountY)
				return this.m_minY + j * this.m_deltaY;
			return Double.NaN;
		}
	}
	#endregion ChartDataSetGrid
}
