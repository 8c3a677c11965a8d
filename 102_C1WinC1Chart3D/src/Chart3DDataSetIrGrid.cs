/*
 * Holds a 3D surface on a grid whose column and row coordinates need not be evenly spaced. Each
 * axis is stored as an origin (m_minX, m_minY) plus an array of deltas: entry 0 is the offset of
 * the first line from the origin, and each later entry is the gap from the previous line. The
 * constructors turn their input into double arrays and pass it to CreateData, which sorts the
 * coordinates, derives the deltas and extents, copies the Z matrix and calls SyncPoints to build
 * the flat point array. The flags isPointsSync and IsSync mark the points and the view properties
 * as stale, so that SyncPoints and SyncProps recompute them only when needed.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Data;

using C1.Util;
using C1.Util.Localization;
using C1.Win;
using C1.Win.C1Chart3D;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Class represents irragular grid data set of points.
	/// Properties <see cref="ColumnDeltaArray"/> and <see cref="RowDeltaArray"/> allow to define
	/// positions of rest of the point.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DDataSetIrGrid : Chart3DDataSetGrid
	{
		#region Fields
		/// <summary>
		/// Per-column deltas; a column's coordinate is m_minX plus the sum of entries 0 through
		/// that column. They stay null until CreateData or CountX fills them.
		/// </summary>
		private double[] m_arDeltaX;
		private double[] m_arDeltaY;
		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of Chart3DDataSetIrGrid class.
		/// </summary>
		internal Chart3DDataSetIrGrid()
		{
			// Sets only the layout; the delta arrays stay null until data is created or the counts
			// are set.
			m_layout = DataLayoutEnum.IrGridData;
		}
		/// <summary>
		/// Initializes a new instance of Chart3DDataSetIrGrid class with specified parameters.
		/// </summary>
		/// <param name="xvalues">Coordinates of the data columns. </param>
		/// <param name="yvalues">Coordinates of the data rows. </param>
		/// <param name="zvalues">Data Z value matrix. </param>
		public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, double[,] zvalues)
		{
			m_layout = DataLayoutEnum.IrGridData;
			CreateData(xvalues, yvalues, zvalues);
		}

		/// <summary>
		/// Initializes a new instance of Chart3DDataSetIrGrid class with specified parameters.
		/// </summary>
		/// <param name="xvalues">Coordinates of the data columns. </param>
		/// <param name="yvalues">Coordinates of the data rows. </param>
		/// <param name="zvalues">Data Z value matrix. </param>
		public Chart3DDataSetIrGrid(float[] xvalues, float[] yvalues, float[,] zvalues)
		{
			m_layout = DataLayoutEnum.IrGridData;

			// If any argument is null, the instance is left without grid data or deltas.
			if(xvalues == null || yvalues == null || zvalues == null)
				return;
			int i,j;
			// coordinates for data columns
			double[] xv = (double[])Array.CreateInstance(typeof(double), xvalues.Length);
			for(i=0;i<xv.Length;i++)
				xv[i] = xvalues[i];

			// coordinates for data rows
			double[] yv = (double[])Array.CreateInstance(typeof(double), yvalues.Length);
			for(i=0;i<yv.Length;i++)
				yv[i] = yvalues[i];


			// Copies the float matrix element by element into a double matrix of the same shape,
			// [column, row].
			double[,] zv = (double[,])Array.CreateInstance(typeof(double), zvalues.GetLength(0), zvalues.GetLength(1));
			for(i=0;i<zvalues.GetLength(0);i++)
				for(j=0;j<zvalues.GetLength(1);j++)
				{
					zv[i,j]=zvalues[i,j];
				}

			CreateData(xv, yv, zv);
		}

		/// <summary>
		/// Initializes a new instance of Chart3DDataSetIrGrid class with specified parameters.
		/// </summary>
		/// <param name="xvalues">Coordinates of the data columns. </param>
		/// <param name="yvalues">Coordinates of the data rows. </param>
		/// <param name="zvalues">Object with data Z value matrix.  </param>
		public Chart3DDataSetIrGrid(double[] xvalues, double[] yvalues, 
			object zvalues)
		{
			m_layout = DataLayoutEnum.IrGridData;
			double[,] zv = null;
			
			// A rank-1 array is treated as jagged rows and padded into a rectangular matrix; a
			// rank-2 array is converted directly. Any other input leaves zv null, so CreateData
			// returns without building data.
			Array arr = zvalues as Array;
			if(arr !=null)
			{
				if( arr.Rank == 1 )
				{
					double[][] zvd = objToJaggedDouble(zvalues, true);
					if(zvd != null)
					{
						// The matrix width is the longest inner array. For example, inner lengths
						// 3 and 2 give a 2x3 matrix, and cell [1,2] becomes Hole, as does any
						// source value that IsHole reports.
						int rn = zvd.Length;
						// get the max length of row array
						int cln = 0;
						for(int i=0; i < rn; i++)
						{
							if(cln < zvd[i].Length)
								cln = zvd[i].Length;
						}
						zv = new double[rn, cln];
						for(int i=0; i < rn; i++)
						{
							int ln = zvd[i].Length;
							for(int j=0;j<cln;j++)
							{
								if(j<ln && !IsHole(zvd[i][j]))
									zv[i,j] = zvd[i][j];
								else
									zv[i,j] = Hole;
							}
						}
					}
				}
				else if(arr.Rank == 2)
					zv = objToRankedDouble(zvalues, true);
			}
			CreateData( xvalues, yvalues, zv);
		}

		#endregion

		#region ** data serialization

		/// <summary>
		/// Serializes the column deltas as a string. Setting it replaces the array without
		/// rebuilding the points or sending a notification.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string ColumnDeltaData
		{
			get { return Chart3DData.ArrayOfDoubleToString(m_arDeltaX); }
			set { m_arDeltaX = Chart3DData.StringToArrayOfDouble(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string RowDeltaData
		{
			get { return Chart3DData.ArrayOfDoubleToString(m_arDeltaY); }
			set { m_arDeltaY = Chart3DData.StringToArrayOfDouble(value); }
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the distance between data columns
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override double ColumnDelta
		{
			// Hidden from the designer, because the per-column array sets the real spacing. This
			// value is used only to fill a new second column when CountX grows from no deltas.
			get { return base.ColumnDelta; }
			set { base.ColumnDelta = value; }
		}

		/// <summary>
		/// Gets or sets the distance between data rows.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override double RowDelta
		{
			get { return base.RowDelta; }
			set { base.RowDelta = value; }
		}

		/// <summary>
		/// Gets or sets array of distances between data columns.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		[C1Description("Gets or set array of distances between data columns.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double[] ColumnDeltaArray
		{
			get { return m_arDeltaX; }
			set
			{
				// The new array must pass checkDeltaArray and keep the current length. It is
				// stored by reference, so later changes the caller makes to it take effect on the
				// next SyncPoints.
				if(!checkDeltaArray(value))
					throw new ArgumentException(C1Localizer.GetString("Array members must have positive values"));
				if(m_arDeltaX.Length == value.Length)
				{
					m_arDeltaX = value;
					isPointsSync = false;
					SyncPoints();
					NotifyChanges();
				}
				else
					throw new ArgumentException(C1Localizer.GetString("Array length must be ") + ColumnCount.ToString());
			}
		}

		/// <summary>
		/// Gets or set array of distances between data rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		[C1Description("Gets or set array of distances between data rows.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double[] RowDeltaArray
		{
			get { return m_arDeltaY; }
			set
			{
				if(!checkDeltaArray(value))
					throw new ArgumentException(C1Localizer.GetString("Array members must have positive values"));
				if(m_arDeltaY.Length == value.Length)
				{
					m_arDeltaY = value;
					isPointsSync = false;
					SyncPoints();
					NotifyChanges();
				}
				else
					throw new ArgumentException(C1Localizer.GetString("Array length must be ") + RowCount.ToString());
			}
		}

		protected internal override int CountX
		{
			get { return base.CountX;}
			set
			{
				// When resizing, existing deltas are kept up to the new length. New trailing
				// entries repeat the previous delta, and with no prior array entry 1 takes
				// ColumnDelta. For example, {0,2,3} grown to 5 becomes {0,2,3,3,3}. A count of
				// zero or less, or an unchanged count, leaves the array alone but still reaches
				// the base.
				if(value != CountX && value > 0)
				{
					double[] arrold = (double[])Array.CreateInstance(typeof(double), value);
					for(int i=0; i<arrold.Length; i++)
					{
						if(m_arDeltaX != null && i < m_arDeltaX.Length)
							arrold[i] = m_arDeltaX[i];
						else if(i > 0)
							arrold[i] = (i > 1) ? arrold[i-1] : ColumnDelta;
					}
					m_arDeltaX = arrold;
				}
				base.CountX = value;
			}
		}

		protected internal override int CountY
		{
			get { return base.CountY;}
			set
			{
				// Same resizing rule as CountX, applied to row deltas, with RowDelta as the seed
				// for entry 1.
				if(value != CountY && value > 0)
				{
					double[] arrold = (double[])Array.CreateInstance(typeof(double), value);
					for(int i=0; i<arrold.Length; i++)
					{
						if(m_arDeltaY != null && i < m_arDeltaY.Length)
							arrold[i] = m_arDeltaY[i];
						else if(i > 0)
							arrold[i] = (i > 1) ? arrold[i-1] : RowDelta;
					}
					m_arDeltaY = arrold;
				}
				base.CountY = value;
			}
		}
		/// <summary>
		/// Entry 0 is an offset and may be zero. Every later entry is a gap between lines and must
		/// be strictly positive, and no entry may be negative.
		/// </summary>
		private bool checkDeltaArray(double[] arr)
		{
			for(int i=0;i<arr.Length;i++)
			{
				if(arr[i]<0)
					return false;
				if(i!=0 && arr[i]==0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Gets row value for specific row.
		/// </summary>
		/// <param name="row">Row number.</param>
		/// <returns></returns>
		public double GetRowValue(int row)
		{
			// Returns the running sum of row deltas from the origin, or NaN when the row is out of
			// range.
			return GetRowValueInternal(row);
		}

		/// <summary>
		/// Gets column value for specific column.
		/// </summary>
		/// <param name="col">Column number.</param>
		/// <returns></returns>
		public double GetColumnValue(int col)
		{
			return GetColumnValueInternal(col);
		}
		#endregion

		#region internal routine

		protected internal override void Refresh()
		{
			// Builds the points on first use before the base refresh runs.
			if(m_pdata == null)
				SyncPoints();
			base.Refresh();
		}

		private double[] prepareArray(double[] arf)
		{
			// Array.Sort sorts in place, so the caller's coordinate array is reordered. Equal
			// neighbours after sorting mean duplicate coordinates, which are rejected.
			Array.Sort(arf);
			for(int i=1;i<arf.Length;i++)
				if(arf[i-1]==arf[i])
					throw new ArgumentException(C1Localizer.GetString("Array members must be different."));
			return arf;
		}

		internal void CreateData(double[] xgrid, double[] ygrid, double[,] values)
		{
			if(xgrid == null || ygrid == null || values == null)
				return;
			// Example: x {3,1,6} sorts to {1,3,6}, giving m_minX 1 and deltas {0,2,3}. That places
			// the columns at 1, 3 and 6, and calcMaxX yields 6.
			double [] xv = prepareArray(xgrid);
			double [] yv = prepareArray(ygrid);

			m_minX = xv[0];
			m_minY = yv[0];
			m_countX = xv.Length;
			m_countY = yv.Length;
			
			// initialize  delta X from grid
			m_arDeltaX = (double[])Array.CreateInstance(typeof(double), m_countX);
			m_arDeltaY = (double[])Array.CreateInstance(typeof(double), m_countY);

			for(int i=1; i<m_arDeltaX.Length; i++)
				m_arDeltaX[i] = xv[i] - xv[i-1];

			for(int i=1; i<m_arDeltaY.Length; i++)
				m_arDeltaY[i] = yv[i]-yv[i-1];
			
			calcMaxX();
			calcMaxY();

			// Z values are copied only when the matrix is [columns, rows] in size. Otherwise the
			// extents and deltas change but the previous grid data and points stay as they were.
			if(values.GetLength(0) == m_countX && values.GetLength(1) == m_countY)
			{
				m_gridData = (double[,])Array.CreateInstance(typeof(double), m_countX, m_countY);
				for(int x=0; x < m_countX;x++)
					for(int y=0; y < m_countY;y++)
						m_gridData[x,y] = values[x,y];

				isPointsSync = false;
				IsSync = false;
				SyncPoints();
			}
		}


		protected internal override void SyncPoints()
		{
			if(!isPointsSync)
			{
				// Point objects are reused when the array length still matches columns times rows.
				// Each point's Id is its index, column-major: column i, row j sits at i*countY+j.
				if(m_pdata == null || m_pdata.Length != m_countX*m_countY)
					m_pdata = (C1Chart3DPoint[])Array.CreateInstance(typeof(C1Chart3DPoint), m_countX*m_countY);
				double x = m_minX;
				for(int i=0; i<m_countX; i++)
				{
					// The delta is added before the point is placed, so column 0 lands at m_minX
					// plus m_arDeltaX[0].
					x += m_arDeltaX[i];
					double y = m_minY;
					for(int j=0; j<m_countY; j++)
					{
						if(m_pdata[i*m_countY+j] == null)
							m_pdata[i*m_countY+j] = new C1Chart3DPoint();
						y +=  m_arDeltaY[j];
						m_pdata[i*m_countY+j].X = x;
						m_pdata[i*m_countY+j].Y = y;
						if(m_gridData != null)
							m_pdata[i*m_countY+j].Z = m_gridData[i,j];
						m_pdata[i*m_countY+j].Id = i*m_countY+j;
					}
				}
				isPointsSync = true;
				// Resetting IsSync makes SyncProps recompute the extents from the new points.
				IsSync = false;  // invalidate view props, force to sync them
			}
		}

		protected internal override RectangleF GetRectById(int id)
		{
			// Splits the id back into column and row using the layout from SyncPoints.
			int x = baseChartUtils.IntDiv(id, m_countY);
			int y = id % m_countY;
			double left, right, bottom, top;
			if(x == 0)
				if(m_arDeltaX.Length == 1)
					if(m_arDeltaX[0] > 0)
					{
						right= m_arDeltaX[0];
						left  = m_arDeltaX[0];
					}
					else
					{
						right = 1;
						left = 1;
					}
				else
				{
					// The rectangle carries neighbour gaps rather than a position. Its X field
					// holds left, Y holds top, Width holds right and Height holds bottom. In the
					// middle, right is the gap to the previous line and left is the gap to the
					// next; for deltas {0,2,3,4} and column 1, right is 2 and left is 3. The first
					// line uses entry 1 on both sides and the last line uses its own entry. A
					// single line uses entry 0, or 1 when that entry is zero.
					right = m_arDeltaX[1];
					left = m_arDeltaX[1];
				}
			else if(x == CountX-1)
			{
				right = m_arDeltaX[x];
				left = m_arDeltaX[x];
			}
			else
			{
				right = m_arDeltaX[x];
				left = m_arDeltaX[x+1];
			}
			if(y == 0)
				if(m_arDeltaY.Length == 1)
					if(m_arDeltaY[0] > 0)
					{
						top = m_arDeltaY[0];
						bottom = m_arDeltaY[0];
					}
					else
					{
						top = 1;
						bottom = 1;
					}
				else
				{
					top = m_arDeltaY[1];
					bottom = m_arDeltaY[1];
				}
			else if(y == CountY-1)
			{
				top = m_arDeltaY[y];
				bottom = m_arDeltaY[y];
			}
			else
			{
				top = m_arDeltaY[y];
				bottom = m_arDeltaY[y+1];
			}

			return new RectangleF((float)left, (float)top, (float)right, (float)bottom);
		}

		protected internal override double GetRowValueInternal(int i)
		{
			if(i>=0 && i<CountY)
			{
				double y = m_minY;
				// Cost grows with the index, because the deltas are summed on each call.
				for(int j=0; j<=i; j++)
					y +=  m_arDeltaY[j];
				return y;
			}
			else return double.NaN;
		}

		protected internal override double GetColumnValueInternal(int j)
		{
			if(j>=0 && j<CountX)
			{
				double x = m_minX;
				for(int i=0; i<=j; i++)
					x += m_arDeltaX[i];
				return x;
			}
			else return double.NaN;
		}
		
		internal void calcMaxX()
		{
			// The maximum is the origin plus all deltas. With no delta array it equals the origin.
			m_maxX = m_minX;
			if(m_arDeltaX != null)
			{
				for(int i=0;i<m_arDeltaX.Length;i++)
					m_maxX += m_arDeltaX[i];
			}
		}

		internal void calcMaxY()
		{
			m_maxY = m_minY;
			if(m_arDeltaY != null)
			{
				for(int i=0;i<m_arDeltaY.Length;i++)
					m_maxY += m_arDeltaY[i];
			}
		}

		protected internal override void SyncProps()
		{
			if(!IsSync)
			{
				// The extents are recomputed after the base sync, and only while IsSync is false.
				base.SyncProps();
				calcMaxX();
				calcMaxY();
			}
		}

		#endregion

		public override double MinX
		{
			// Adds the first offset so that the reported minimum matches where SyncPoints places
			// column 0.
			get{return base.MinX + m_arDeltaX[0];}
		}

		public override double MinY
		{get{return base.MinY + m_arDeltaY[0];}}

		protected internal override double[] GetColumnValues()
		{
			double[] columns = (double[])Array.CreateInstance(typeof(double), ColumnCount);
			// Builds the same cumulative positions that SyncPoints uses. For deltas {0,2,3} and
			// origin 1 it returns {1,3,6}.
			columns[0] = m_minX + m_arDeltaX[0];
			for(int i=1;i<ColumnCount;i++)
				columns[i] = columns[i-1] + m_arDeltaX[i];
			return columns;
		}

		protected internal override double[] GetRowValues()
		{
			double[] rows = (double[])Array.CreateInstance(typeof(double), RowCount);
			// Row positions are built by the same running sum, starting from m_minY plus the first
			// row offset.
			rows[0] = m_minY + m_arDeltaY[0];
			for(int i=1;i<RowCount;i++)
				rows[i] = rows[i-1] + m_arDeltaY[i];
			return rows;
		}
	}
}
