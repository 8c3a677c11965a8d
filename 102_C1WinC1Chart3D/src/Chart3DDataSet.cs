using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Drawing.Design;
using C1.Win.C1Chart3D.MD;
using System.Runtime.InteropServices;
using C1.Win.C1ChartBase;
using System.Drawing.Imaging;
using Chart3DSerializer;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	#region Chart3DDataSet
	/// <summary>
	/// <para>The Chart3DDataSet base class represents a class
	/// that is used to store chart data. An object of this class is
	/// stored in the DataSet property of the
	/// corresponding ChartData object.</para>
	/// <para>The object of this class is not constructed or destructed
	/// automatically when switching between Chart3DDataLayout modes.
	/// It must always be replaced by the specific type:
	/// 2D data are stored in the DataSetList,
	/// 3D data are stored in the GridData,
	/// Fn data are stored in the Function.</para>
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class Chart3DDataSet : INotifyChanges
	{
		#region internal variables 
		internal double m_minX;
		internal double m_minY;
		internal double m_minZ;
		internal double m_maxX;
		internal double m_maxY;
		internal double m_maxZ;
		internal Chart3DData m_parent;
		#endregion

		#region Constructor
		internal Chart3DDataSet(DataLayoutEnum layout)
		{
			m_layout = layout;
			IsSync = false;
		}
		/// <summary>
		/// The hole marker defaults to Single.MaxValue, so float input holding float.MaxValue
		/// converts to exactly this value.
		/// </summary>
		internal double m_hole = Single.MaxValue;
		#endregion Constructor

		internal virtual Chart3DData Parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		/// <summary>
		/// Flattened point cache filled by SyncPoints in derived classes; read it through PointData
		/// so it is refreshed first.
		/// </summary>
		internal C1Chart3DPoint[] m_pdata;
		protected internal virtual void SyncPoints()
		{ }

		internal C1Chart3DPoint[] PointData
		{
			get
			{
				SyncPoints();
				return m_pdata;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// Without a parent, nothing is synced or redrawn; the cached ranges stay stale until
			// the set is attached and notified.
			if (m_parent != null)
			{
				// Recomputes the ranges before the parent redraws, so the chart reads current
				// min/max values.
				SyncProps();
				m_parent.NotifyChanges();
			}
		}

		internal DataLayoutEnum m_layout;
		internal DataLayoutEnum DataLayout
		{
			get { return m_layout; }
		}

		internal bool IsSync; // true after sync

		#region internal properties

		/// <summary>
		/// Gets the symbol style from the first ChartStyle object.
		/// </summary>
		internal Chart3DSymbolStyle SymbolStyle
		{
			// Throws if there is no parent or no style at index 0; only the first chart style is
			// ever consulted.
			get { return ((Chart3DData)m_parent).mCtrl.ChartGroups.ChartStyles.GetStyle(0).SymbolStyle; }
		}

		#endregion internal properties

		#region Public properties and methods

		/// <summary>
		/// Gets the minimum X value of the chart data.
		/// </summary>
		[C1Description("Gets the minimum X value of the chart data.")]
		public virtual double MinX
		{
			get { return m_minX; }
		}
		/// <summary>
		/// Gets the minimum Y value of the chart data.
		/// </summary>
		[C1Description("Gets the minimum Y value of the chart data.")]
		public virtual double MinY
		{
			get { return m_minY; }
		}

		/// <summary>
		/// Gets the minimum Z value of the chart data.
		/// </summary>
		[C1Description("Gets the minimum Z value of the chart data.")]
		public virtual double MinZ
		{
			get { return m_minZ; }
		}

		/// <summary>
		/// Gets the maximum X value of the chart data.
		/// </summary>
		[C1Description("Gets the maximum X value of the chart data.")]
		public virtual double MaxX
		{
			get { return m_maxX; }
		}

		/// <summary>
		/// Gets the maximum Y value of the chart data.
		/// </summary>
		[C1Description("Gets the maximum Y value of the chart data.")]
		public virtual double MaxY
		{
			get { return m_maxY; }
		}

		/// <summary>
		/// Gets the maximum Z value of the chart data.
		/// </summary>
		[C1Description("Gets the maximum Z value of the chart data.")]
		public virtual double MaxZ
		{
			get { return m_maxZ; }
		}

		public bool IsHole(double x)
		{
			// NaN and both infinities always count as holes, whatever Hole is set to; setting Hole
			// to NaN therefore leaves only those as holes.
			return (Double.IsNaN(x) || Double.IsInfinity(x) || x == m_hole);
		}

		/// <summary>
		/// Holes are skipped. A NaN or hole bound is treated as "unset" and replaced by the first
		/// real value, so callers start with NaN bounds.
		/// </summary>
		internal void setMinMax(double v, ref double _min, ref double _max)
		{
			if (!IsHole(v))
			{
				if (IsHole(_min))
					_min = v;
				else if (v < _min)
					_min = v;

				if (IsHole(_max))
					_max = v;
				else if (v > _max)
					_max = v;
			}
		}

		/// <summary>
		/// Refresh: destroy all precalculated values (points array).
		/// </summary>
		protected internal virtual void Refresh()
		{
			IsSync = false;
		}

		/// <summary>
		/// Synchronizes current precalculated values with DataSet content.
		/// </summary>
		protected internal virtual void SyncProps()
		{ }

		#region temp functions for serializer //


		/// <summary>
		/// Gets the Chart3DSymbolStyle from the first Chart3DStyle object.
		/// </summary>
		protected internal virtual Chart3DSymbolStyle GetSStyleByHash(int hashvalue)
		{
			// Any failure, such as a missing parent or style, yields null; the hash argument is
			// not used.
			try
			{
				return m_parent.mCtrl.ChartGroups.ChartStyles.GetStyle(0).SymbolStyle;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the Chart3DLineStyle from the first Chart3DStyle object.
		/// </summary>
		protected internal virtual Chart3DLineStyle GetLStyleByHash(int hashvalue)
		{
			try
			{
				return m_parent.mCtrl.ChartGroups.ChartStyles.GetStyle(0).LineStyle;
			}
			catch
			{
				return null;
			}
		}

		#endregion temp functions for serializer
		#endregion interface

		/// <summary>
		/// Gets the column index of the point at the given index.
		/// -1 if no such column.
		/// </summary>
		protected internal virtual int GetColumnByPointIndex(int pointIndex)
		{
			return -1;
		}

		/// <summary>
		/// Gets the row index of the point at the given index.
		/// -1 if no such row.
		/// </summary>
		protected internal virtual int GetRowByPointIndex(int pointIndex)
		{
			return -1;
		}

		internal C1Chart3DPoint getPoint(int i, int j)
		{
			return (C1Chart3DPoint)this.GetPointInternal(i, j);
		}

		/// <summary>
		/// Gets the chart point at the specified column and row,
		/// or null if there is no such point.
		/// </summary>
		protected internal virtual object GetPointInternal(int i, int j)
		{
			return null;
		}

		/// <summary>
		/// Gets or sets the value that represents a missing data value (a hole in the chart).
		/// By default, Single.MaxValue (3.4028234663852885981170418348452E+38) is used.
		/// So if one of the points of the surface has a Single.MaxValue z-value,
		/// this point will be displayed as a hole in the surface, but other z-values will be taken
		/// into account when calculating min/max values for the Z-axis.
		/// If you set the Hole property to double.NaN, any z-value can be used.
		/// In this case, the holes are not allowed.
		/// </summary>
		/// <remarks>
		/// Note, when using "Hole" property you can use values from the following sub-ranges:
		/// <para> 1. Between Double.NegativeInfinity and Double.NaN </para>
		/// <para> 2. Between Double.NaN and Double.PositiveInfinity </para>
		/// <para> Values equal to Double.PositiveInfinity, Double.NegativeInfinity or Double.NaN </para>
		/// <para> always will be interpreted as missing data points </para>
		/// </remarks>
		[XmlAttribute]
		[C1Description("The value representing a missing data value (a hole in the chart).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual double Hole
		{
			get
			{
				return m_hole;
			}
			set
			{
				m_hole = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the value of a cell in the data grid. The grid data of the control are shared.
		/// </summary>
		/// <param name="col">The column of the data grid.</param>
		/// <param name="row">The row of the data grid.</param>
		/// <remarks>
		/// The grid data of the control are shared. Alternatively use the <b>GridData</b> property.
		/// </remarks>
		/// <seealso cref="Chart3DDataSetGrid.GridData"/>
		/// <returns></returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Chart3DPoint this[int col, int row]
		{
			get
			{
				C1Chart3DPoint p = getPoint(col, row);
				// Throws NullReferenceException when getPoint returns null for out-of-range
				// indices. The setter ignores assigned values.
				return new Chart3DPoint(p.X, p.Y, p.Z);
			}
			set
			{ }
		}

		/// <summary>
		/// Converts the double[][] array or jagged array of objects
		/// containing int, Int32, float, Single or double data to double[][] array.
		/// If the useHole parameter is set to true, all "NaN", "Infinity" and other "holed" values
		/// will be converted to the Hole property value
		/// </summary>
		internal double[][] objToJaggedDouble(object o, bool useHole)
		{
			double[][] jag = null;
			// A double[][] is returned as the same instance, not copied, and no hole conversion is
			// done even when useHole is true.
			if (o.GetType().Equals(typeof(System.Double[][])))
			{
				jag = (double[][])o;
				return jag;
			}

			if ((o as System.Array) != null && (o as System.Array).Rank == 1)
			{
				int count0 = ((System.Array)o).Length;
				// Int values cannot be NaN or infinite, so they are converted without any hole
				// check.
				if (o.GetType().Equals(typeof(System.Int32[][])))
				{
					int[][] r = (int[][])o;
					jag = new double[count0][];
					for (int i = 0; i < count0; i++)
					{
						int count1 = r[i].Length;
						jag[i] = new double[count1];
						for (int j = 0; j < count1; j++)
							jag[i][j] = (double)r[i][j];
					}
				}
				else if (o.GetType().Equals(typeof(System.Single[][])))
				{
					float[][] r = (float[][])o;
					jag = new double[count0][];
					for (int i = 0; i < count0; i++)
					{
						int count1 = r[i].Length;
						jag[i] = new double[count1];
						for (int j = 0; j < count1; j++)
						{
							// The float is widened to double before comparison, so float.MaxValue
							// matches the default Hole exactly.
							if (useHole && (IsHole(r[i][j]) || Double.IsNaN(r[i][j]) || Double.IsInfinity(r[i][j])))
								jag[i][j] = Hole;
							else
								jag[i][j] = (double)r[i][j];
						}
					}
				}
			}
			// Returns null for element types other than double, int and float, and for arrays that
			// are not one-dimensional.
			return jag;
		}

		/// <summary> 
		/// Converts the array of objects containing int[,], Int32[,], float[,], Single[,], double[,] data to double[,] array.
		/// If the useHole parameter is set to true, all "NaN", "Infinity" and other "holed" values
		/// will be converted to the Hole property value
		/// </summary>
		internal double[,] objToRankedDouble(object o, bool useHole)
		{
			double[,] ranked = null;
			// A double[,] is returned uncopied and without hole conversion; other element types
			// give null.
			if (o.GetType().Equals(typeof(System.Double[,])))
			{
				ranked = (double[,])o;
				return ranked;
			}

			if ((o as System.Array) != null && (o as System.Array).Rank == 2)
			{
				int count0 = ((System.Array)o).GetLength(0);
				int count1 = ((System.Array)o).GetLength(1);
				if (o.GetType().Equals(typeof(System.Int32[,])))
				{
					int[,] r = (int[,])o;
					ranked = new double[count0, count1];
					for (int i = 0; i < count0; i++)
						for (int j = 0; j < count1; j++)
							ranked[i, j] = (double)r[i, j];
				}
				else if (o.GetType().Equals(typeof(System.Single[,])))
				{
					float[,] r = (float[,])o;
					ranked = new double[count0, count1];
					for (int i = 0; i < count0; i++)
						for (int j = 0; j < count1; j++)
						{
							if (useHole && (IsHole(r[i, j]) || Single.IsNaN(r[i, j]) || Single.IsInfinity(r[i, j])))
								ranked[i, j] = Hole;
							else
								ranked[i, j] = (double)r[i, j];
						}
				}
			}
			return ranked;
		}
	}
	#endregion

}
