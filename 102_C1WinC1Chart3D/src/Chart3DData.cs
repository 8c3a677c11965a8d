/*
 * Holds the active 3D chart dataset (a regular grid, an irregular grid or point series) together
 * with optional contour values, and reports each change to the owning control's chart groups
 * through NotifyChanges. The Set setter is the one place where datasets are swapped and
 * re-parented. Layout, the SetGrid, SetIrGrid and SetPoint views, and the file loaders all pass
 * through it. Contour values are kept as a 2D array, but during deserialization they can arrive as
 * a flat string that is only shaped to the grid's dimensions when ContourData is next read. The
 * coordinate methods use the control's view matrices to map between data space, screen pixels and
 * dataset indexes, and the nested OldDataReader reads and writes a whitespace-separated text
 * format through a shared static token list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// Data contains data set for internal chart3d object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Chart3DData : INotifyChanges, IMemberTypeEncoder
    {
        /// <summary>
        /// Region code that the control's getRegionFromCoord returns for pixels inside the plot
        /// area; every screen conversion below succeeds only when the region equals this value.
        /// </summary>
        private const int ChartAreaRegion = 5;

        /// <summary>
        /// Current dataset; the Set setter keeps its Parent pointing back to this object and
        /// detaches the previous one.
        /// </summary>
        private Chart3DDataSet m_set;
        /// <summary>
        /// Contour values indexed like the grid's Z data. When this is null, GetMinContour and
        /// GetMaxContour fall back to the Z axis range.
        /// </summary>
        private double[,] m_contourData;
        /// <summary>
        /// Flat contour values stored by the ContourDataString setter until setContourData can
        /// reshape them to the current grid; cleared once they have been used.
        /// </summary>
        private double[] m_contourData1d;
        /// <summary>
        /// Owning control. It may be null, in which case NotifyChanges does nothing.
        /// </summary>
        private C1Chart3D m_ctrl;


        /// <summary>
        /// Maps a dataset instance to the type name used by the custom serializer; StringToType is
        /// the inverse. The irregular grid test comes before the regular grid test because this
        /// class treats irregular grids as grid datasets elsewhere (the ContourData setter and
        /// getNumSeries cast them to the grid type), so the order keeps them from being named as
        /// plain grids. Any other object gives an empty string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string TypeToString(object member)
        {
            if (member is Chart3DDataSetIrGrid)
                return "Chart3DDataSetIrGrid";
            if (member is Chart3DDataSetGrid)
                return "Chart3DDataSetGrid";
            if (member is Chart3DDataSetPoint)
                return "Chart3DDataSetPoint";
            return string.Empty;
        }
        /// <summary>
        /// Inverse of TypeToString; a name it does not recognise yields null rather than an
        /// exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Type StringToType(string member)
        {
            switch (member)
            {
                case "Chart3DDataSetIrGrid":
                    return typeof(Chart3DDataSetIrGrid);
                case "Chart3DDataSetGrid":
                    return typeof(Chart3DDataSetGrid);
                case "Chart3DDataSetPoint":
                    return typeof(Chart3DDataSetPoint);
                default:
                    return null;
            }
        }


		/// <summary>
		/// Assigned by the owning control; Layout, NotifyChanges, GetMin/GetMax and the coordinate
		/// conversions read it.
		/// </summary>
		internal C1Chart3D mCtrl
		{
			set {m_ctrl = value;}
			get {return m_ctrl;}
		}
		

		/// <summary>
		/// Creates an empty holder; at design time, reading Layout later fills in the default
		/// sample grid.
		/// </summary>
		internal Chart3DData() {

		}
		
		/// <summary>
		/// Assigning through Set re-parents the dataset; the change notification is a no-op here
		/// because no control is attached yet.
		/// </summary>
		internal Chart3DData(Chart3DDataSet dset) {
			Set = dset;
		}

		[C1Description("Gets or set data layout.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataLayoutEnum Layout {
			get {
				// At design time a missing dataset is replaced by the default sample grid, so the
				// designer always has a surface to show.
				if(Set == null && m_ctrl != null && m_ctrl.IsDesign) initDefaultData();
				// With no dataset at all, the layout reports GridData.
				if(Set == null) return DataLayoutEnum.GridData;
				return Set.DataLayout;
			}
			set {
				// Switching layout discards the current data, so nothing happens when there is no
				// dataset or when the value matches the current layout.
				if(m_set != null && value != Set.DataLayout) {
					bool ok = false;					
					// With warnings enabled, the switch happens only if the user answers Yes; with
					// warnings off it happens without asking.
					if(mCtrl.ShowWarningBox) {
						DialogResult r = System.Windows.Forms.MessageBox.Show(C1Localizer.GetString("Current data will be lost. Continue?"),
							C1Localizer.GetString("Warning"),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning);
					
						if(r == DialogResult.Yes) ok = true;
					}
					else ok = true;
					
					if(ok) {
						   // The point layout starts from an empty point dataset.
						   if(value == DataLayoutEnum.PointData) {
							   Chart3DDataSetPoint p = new Chart3DDataSetPoint();
							   Set = p;
						   }
						   if(value == DataLayoutEnum.GridData) {
							   // initDefaultData builds data only when m_set is null, so the field
							   // has to be cleared first for the sample grid to replace the
							   // current set.
							   m_set = null;
							   initDefaultData();
						   }
						   // When the current set is a regular grid, initDefaultDataIrGrid carries
						   // its axes and values over; otherwise it builds a zero-filled grid.
						   if(value == DataLayoutEnum.IrGridData) initDefaultDataIrGrid();
					 }
				}	
			}
		}
		

		/// <summary>
		/// Gets or set data array for contour(4D-chart).
		/// </summary>
		[C1Description("Gets or set data array for contour(4D-chart).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		TypeConverterAttribute(typeof(System.ComponentModel.TypeConverter))]
		public double [,] ContourData {
			set {
				// Contours need a grid, so the assignment is ignored when there is no dataset or
				// the dataset holds point data.
				if(m_set == null || m_set.DataLayout == DataLayoutEnum.PointData) return;
				Chart3DDataSetGrid grid = (Chart3DDataSetGrid) m_set;
				// A null clears the contours. A 2D array is kept only if its total element count
				// equals CountX*CountY (121 for an 11 x 11 grid). Any other size leaves the
				// previous contours in place, but a change is still signalled.
				if(value == null)
				{
					m_contourData = null;
				}else if((value.Rank == 2) && (value.Length == grid.CountX * grid.CountY))
				{
					m_contourData = value;
				}else if((value.Rank == 1) && (value.Length == grid.CountX))
				{
					SetJaggedContourData(value);
				}
				NotifyChanges();
			}
			get {
				// Any flat values pending from deserialization are shaped into the grid before the
				// array is returned.
				setContourData();
				return m_contourData;
			}
		}

		/// <summary>
		/// Copies the contour array into a new array of rows, one double[] per first-dimension
		/// index, each as long as the second dimension; returns null when no contours are set.
		/// </summary>
		public object GetJaggedContourData() {
			if(m_contourData == null) return null;
			int i, j;
			int rows = m_contourData.GetLength(0);
			int columns = m_contourData.GetLength(1);
			double[][] res = new double[m_contourData.GetLength(0)][];
			for(i=0; i<rows; i++)
			{
				res[i] = new double[columns];
				for(j=0; j<columns; j++) res[i][j] = m_contourData[i,j];
			}
			return res;
		}

		/// <summary>
		/// Accepts either a one-dimensional array of rows or a 2D array and converts it through the
		/// dataset's objToJaggedDouble or objToRankedDouble helpers, so m_set must exist. Null,
		/// non-array input, failed conversions and all-empty rows leave the contours unchanged and
		/// raise no notification.
		/// </summary>
		public void SetJaggedContourData(object z)
		{
			if((z != null) && (z is System.Array))
			{
				System.Array zz = (System.Array)z;
				if(zz.Rank == 1)
				{
					double[][] val1 = m_set.objToJaggedDouble(z, false);
					if((val1 != null) && (val1.Length != 0))
					{
						int rows = val1.Length;
						// The resulting array is as wide as the longest row.
						int columns = 0;
						for(int i=0; i<rows; i++)
							if(columns < val1[i].Length) columns = val1[i].Length;

						// If every row is empty, columns stays 0 and nothing is stored.
						if(rows > 0 && columns > 0)
						{
							double[,] res = new double[rows, columns];
							for(int i=0; i<rows; i++)
							{
								int len = val1[i].Length;
								for(int j=0; j<columns; j++)
								{
									// Short rows are padded by repeating their last value, and an
									// empty row becomes zeros; for example, rows {1,2,3} and {4}
									// become {1,2,3} and {4,4,4}.
									if(j < len) res[i,j] = val1[i][j];
									else res[i,j] = j > 0 ? res[i,j-1] : 0;
								}
							}
							m_contourData = res;
							NotifyChanges();
							return;
						}
					}
				}
				else
				if(zz.Rank == 2)
				{
					double[,] val2 = m_set.objToRankedDouble(z, false);
					if(val2 != null)
					{
						m_contourData = val2;
						NotifyChanges();
					}
				}
			}
		}

        /// <summary>
        /// After this, GetMinContour and GetMaxContour report the Z axis range again.
        /// </summary>
        public void ResetContourData()
        {
            m_contourData = null;
            NotifyChanges();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue("")]
        public virtual string ContourDataString
        {
            // Only the flat values are kept here, because the grid shape may not be known yet
            // while deserializing; setContourData reshapes them on the next read of ContourData.
            // An empty string changes nothing.
            set { if (value != "") m_contourData1d = StringToArrayOfDouble(value); }
            get
            {
                // Reading ContourData first folds in any pending flat values, so the string always
                // reflects the shaped array.
                if (ContourData == null) return "";
                double[] z = (double[])Array.CreateInstance(typeof(double), m_contourData.Length);
                int ind = 0;
                // Flattens with the first index outer and the second inner, the same order
                // setContourData uses to read the values back.
                for (int i = 0; i < m_contourData.GetLength(0); i++)
                    for (int j = 0; j < m_contourData.GetLength(1); j++)
                    {
                        z[ind] = m_contourData[i, j];
                        ind++;
                    }

                return ArrayOfDoubleToString(z);
            }
        }


		/// <summary>
		/// Rebuilds the 2D contour array from pending flat values, using the grid's ColumnCount x
		/// RowCount shape and filling in the same first-index-outer order. Extra values are ignored
		/// and missing ones stay zero; for example, six values on a 2 x 2 grid use only the first
		/// four.
		/// </summary>
		internal void setContourData() {
			if(m_contourData1d != null) {
				// While there is no grid to size against, the values stay pending for a later
				// call.
				if(m_set == null || m_set.DataLayout == DataLayoutEnum.PointData) return;
				Chart3DDataSetGrid grid = (Chart3DDataSetGrid)m_set;

				m_contourData = (double[,])Array.CreateInstance(typeof(double), grid.ColumnCount, grid.RowCount);

				int ind = 0;
				for(int i=0;i<m_contourData.GetLength(0);i++)
					for(int j=0;j<m_contourData.GetLength(1);j++) {
						if(ind >= m_contourData1d.Length) break;
						m_contourData[i,j] = m_contourData1d[ind];
						ind++;
					}

				// Cleared so the reshape runs only once per set of incoming values.
				m_contourData1d = null;

				// The first chart group's contour object is notified of the new values.
				if(m_ctrl != null)
					m_ctrl.ChartGroups[0].Contour.NotifyChanges();
			}
		}

		/// <summary>
		/// Builds the default 11 x 11 sample grid with origin 0 and unit deltas, but only when no
		/// dataset exists.
		/// </summary>
		internal void initDefaultData() {
			if(m_set == null) {
				Chart3DDataSetGrid g = new Chart3DDataSetGrid();
				double rOrigin = 0.0;
				double cOrigin = 0.0;
                g.CreateData(rOrigin,cOrigin, 1,1, 11,11);
				for(int i=0; i< g.CountX; i++) {
					for(int j=0; j< g.CountY; j++) {

						// Subtracting 5 centres the sample on zero, so x and y run from -5 to 5
						// across the eleven unit steps.
						double x = rOrigin + i * g.RowDelta - 5;
						double y = cOrigin + j * g.ColumnDelta - 5;

						// Saddle-shaped sample surface: at (x,y) = (-5,0), z = 0.1*25 + 12 = 14.5,
						// and at (0,5), z = -0.4*25 + 12 = 2.
						double z = 0.1f*x*x - 0.4f*y*y + 12;
						g.SetValue(i,j,z);
						
					}
				}
				Set = g;
			}
		}

		/// <summary>
		/// Builds an irregular-grid dataset. When converting from a regular grid, each axis value
		/// is origin + i*delta (ColumnOrigin 0 with ColumnDelta 0.5 gives x = 0, 0.5, 1, …) and the
		/// Z values carry over; otherwise the result is an 11 x 11 grid of zeros on axes 0 through
		/// 10.
		/// </summary>
		internal void initDefaultDataIrGrid() {
			double [] xvalues = {0,1,2,3,4,5,6,7,8,9,10};
			double [] yvalues = {0,1,2,3,4,5,6,7,8,9,10};
			double [,] zvalues = null;

			// Layout reads the layout of the still-current set, so this branch runs only when the
			// existing data is a regular grid.
			if(m_set != null && Layout == DataLayoutEnum.GridData) {
				xvalues = (double[])Array.CreateInstance(typeof(double), SetGrid.CountX);
				yvalues = (double[])Array.CreateInstance(typeof(double), SetGrid.CountY);

				for(int i=0;i<xvalues.Length;i++) xvalues[i] = SetGrid.ColumnOrigin + i*SetGrid.ColumnDelta;
				for(int i=0;i<yvalues.Length;i++) yvalues[i] = SetGrid.RowOrigin + i*SetGrid.RowDelta;
				 zvalues = SetGrid.GridData;
			}
			else zvalues = (double[,])Array.CreateInstance(typeof(double), xvalues.Length, yvalues.Length);

			Chart3DDataSetIrGrid grid = new Chart3DDataSetIrGrid(xvalues, yvalues, zvalues);
			Set = grid;
		}

        /// <summary>
        /// Gets or set dataset
        /// </summary>
        [C1Description("Gets or set dataset")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeSerialization(TypeSerialization.Custom)]
        public Chart3DDataSet Set {
            get { return m_set; }
            set {
                // Only a different dataset is re-parented: the new one gets this object as its
                // Parent, the old one is detached, and a change is raised.
                if (!Object.Equals(m_set, value)) {
                    Chart3DDataSet oldValue = m_set;
                    m_set = value; 
                    if (m_set != null) m_set.Parent = this;
                    if (oldValue != null) oldValue.Parent = null;
                    NotifyChanges();
                }
                // A point dataset is rebuilt from its series and notified on every assignment,
                // even when the same instance is assigned again.
                if (m_set is Chart3DDataSetPoint) {
                    ((Chart3DDataSetPoint)m_set).rebuildFromSeries();
                    m_set.NotifyChanges();
                }
            }
        }

		/// <summary>
		/// Gets or set regular grid dataset
		/// </summary>
		[C1Description("Gets or set regular grid dataset")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Chart3DDataSetGrid SetGrid {
			get {
                // Returns the dataset only when its layout is GridData, so an irregular grid gives
                // null here even though other members cast it to the grid type.
                if (m_set.DataLayout == DataLayoutEnum.GridData) return ((Chart3DDataSetGrid)m_set); 
                else return null; 
            }
			// Each of these typed setters goes through Set, so re-parenting and notification
			// behave the same way.
			set { Set = value; }
		}

		/// <summary>
		/// Gets or set irregular grid dataset
		/// </summary>
		[C1Description("Gets or set irregular grid dataset")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Chart3DDataSetIrGrid SetIrGrid {
            // Null unless the current dataset is an irregular grid.
            get { if (m_set is Chart3DDataSetIrGrid) return (Chart3DDataSetIrGrid)m_set; else return null; }
			set { Set=value;}
		}

		/// <summary>
		/// Gets or set point dataset
		/// </summary>
		[C1Description("Gets or set point dataset")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Chart3DDataSetPoint SetPoint {
			get { 
				// Null unless the current dataset holds point series.
				if(m_set is Chart3DDataSetPoint) return (Chart3DDataSetPoint)m_set; 
				else return null; }
			set { Set = value; }
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges() {
			// Raises DataChanged on the control's chart groups; with no control attached, nothing
			// is broadcast.
			if(m_ctrl != null) {
				Chart3DDataEventArgs e = new Chart3DDataEventArgs();
				m_ctrl.ChartGroups.OnDataChanged(e);
	        }
		}

		/// <summary>
		/// Gets the min value for specified axis type.
		/// </summary>
		/// <param name="axisType">Specified axis type.</param>
		/// <returns>Returns the min value of specified axis.</returns>
		public double GetMin(AxisTypeEnum axisType) {
			// With no dataset, every axis reports 0. X and Y come straight from the dataset. For
			// Z, a bar chart widens the range to include the bar origin, so Z data from 3 to 8
			// with origin 0 gives a minimum of 0.
			if(Set == null) return 0.0;
			if(axisType == AxisTypeEnum.AxisX) return m_set.MinX;
			if(axisType == AxisTypeEnum.AxisY) return m_set.MinY;
			if(mCtrl != null && mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar) 
				return Math.Min(mCtrl.ChartGroups[0].Bar.Origin, m_set.MinZ);
			return m_set.MinZ;
		}

		/// <summary>
		/// Gets the max value for specified axis type.
		/// </summary>
		/// <param name="axisType">Specified axis type.</param>
		/// <returns>Returns the max value of specified axis.</returns>
		public double GetMax(AxisTypeEnum axisType) {
			// Mirrors GetMin: for a bar chart with Z data from -4 to -1 and origin 0, the maximum
			// becomes 0.
			if(Set == null) return 0.0;
			if(axisType == AxisTypeEnum.AxisX) return m_set.MaxX;
			if(axisType == AxisTypeEnum.AxisY) return m_set.MaxY;
			if(mCtrl != null && mCtrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar) 
				return Math.Max(mCtrl.ChartGroups[0].Bar.Origin, m_set.MaxZ);
			return m_set.MaxZ;
		}

		internal double GetMaxContour() {
			// Without contours, the Z axis maximum (bar origin included) is used instead.
			if(m_contourData == null) return GetMax(AxisTypeEnum.AxisZ);
			// Seeded with double.MinValue so that the first element replaces it; an array with no
			// elements returns that seed.
			double m = double.MinValue;
			double[,] z = m_contourData;
			int maj = z.GetUpperBound(0), min = z.GetUpperBound(1);
			for(int j=z.GetLowerBound(0); j<=maj; j++)
				for(int i=z.GetLowerBound(1); i<=min; i++) 
				{
					double a = z[j,i];
					if(a > m) m = a;
				}
			return m;
		}

		internal double GetMinContour() {
			// Counterpart of GetMaxContour, seeded with double.MaxValue and falling back to the Z
			// axis minimum.
			if(m_contourData == null) return GetMin(AxisTypeEnum.AxisZ);
			double m = double.MaxValue;
			double[,] z = m_contourData;
			int maj = z.GetUpperBound(0), min = z.GetUpperBound(1);
			for(int j=z.GetLowerBound(0); j<=maj; j++)
				for(int i=z.GetLowerBound(1); i<=min; i++) 
				{
					double a = z[j,i];
					if(a < m) m = a;
				}
			return m;
		}

		internal int getNumSeries() {
			// Grid datasets, regular or irregular, count as one series, and so does a missing
			// dataset; point datasets report their series count.
			if(Set == null || Set is Chart3DDataSetGrid) return 1;
			return ((Chart3DDataSetPoint)Set).SeriesCollection.Count;
		}	


        /// <summary>
        /// Converts xyz-coords to screen coords.
        /// </summary>
		/// <param name="x">Data x coord.</param>
		/// <param name="y">Data y coord.</param>
		/// <param name="z">Data z coord.</param>
		/// <param name="sx">Returns x screen coord.</param>
		/// <param name="sy">Returns y screen coord.</param>
		/// <returns>Returns true if specified coords in chart area.</returns>
        public bool DataCoordToCoord(float x, float y, float z, ref int sx, ref int sy)
        {
            // Widens to double and defers to the double overload.
            return DataCoordToCoord((double)x, (double)y, (double)z, ref sx, ref sy);
        }

        /// <summary>
        /// Converts xyz-coords to screen coords.
        /// </summary>
        /// <param name="x">Data x coord.</param>
        /// <param name="y">Data y coord.</param>
        /// <param name="z">Data z coord.</param>
        /// <param name="sx">Returns x screen coord.</param>
        /// <param name="sy">Returns y screen coord.</param>
        /// <returns>Returns true if specified coords in chart area.</returns>
        public bool DataCoordToCoord(double x, double y, double z, ref int sx, ref int sy)
        {
            // Points outside the axis cube are rejected before any projection is done.
            if (!m_ctrl.ChartArea.isInCube(x, y, z)) return false;
            c1Chart3DVector p = new c1Chart3DVector(x, y, z);
            // The point goes through the view's total 3D transform, and then the 2D matrix scales
            // and offsets it into pixels: sx = px*M11 + Dx and sy = Dy + py*M22, using Elements 0,
            // 3, 4 and 5. The rotation and shear terms are not applied.
            p.Multiply(m_ctrl.ChartArea.View.m_MatTotal);
            Matrix m = m_ctrl.ChartArea.View.m_Mat2d;
            sx = (int)(p.x * m.Elements[0] + m.Elements[4]);
            sy = (int)(m.Elements[5] + p.y * m.Elements[3]);
            // Succeeds only when the projected pixel lands in the plot area region.
            return m_ctrl.getRegionFromCoord(sx, sy) == ChartAreaRegion;
        }


        /// <summary>
        /// Maps a pixel back to projected coordinates with the inverse 2D matrix, then finds the
        /// nearest rendered element. Surface and bar charts ask their renderers, which may return
        /// -1. Other chart types do a linear search over PointData by squared distance in projected
        /// space, and an empty PointData yields 0.
        /// </summary>
        private int getClosestPoint(int xCoord, int yCoord)
        {
            Matrix inverse = m_ctrl.ChartArea.View.m_Mat2dInv;
            float srchX = xCoord * inverse.Elements[0] + inverse.Elements[4];
            float srchY = inverse.Elements[5] + yCoord * inverse.Elements[3];

            if (m_ctrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Surface)
                return m_ctrl.ChartArea.m_surfaceDraw.findClosePoint(srchX, srchY);
            if (m_ctrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
                return m_ctrl.ChartArea.m_barDraw.findClosePoint(srchX, srchY);

            float minDist = float.MaxValue;
            int index = 0;
            for (int i = 0; i < Set.PointData.Length; i++)
            {
                float dx = Set.PointData[i].SX - srchX;
                float dy = Set.PointData[i].SY - srchY;
                float sqrdist = dx * dx + dy * dy;
                // The strict comparison keeps the earliest point when distances tie.
                if (sqrdist < minDist)
                {
                    minDist = sqrdist;
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// Converts screen coords to xyz-coords.
        /// </summary>
        /// <param name="sx">X screen coord.</param>
        /// <param name="sy">Y screen coord.</param>
        /// <param name="x">Returns data x coord.</param>
        /// <param name="y">Returns data y coord.</param>
        /// <param name="z">Returns data z coord.</param>
        /// <returns>Returns true if specified screen coords in chart area.</returns>
        public bool CoordToDataCoord(int sx, int sy, ref float x, ref float y, ref float z)
        {
            // The incoming ref values are passed through at double precision and copied back
            // narrowed to float.
            double rx = x;
            double ry = y;
            double rz = z;
            bool res = CoordToDataCoord(sx, sy, ref rx, ref ry, ref rz);
            x = (float)rx;
            y = (float)ry;
            z = (float)rz;
            return res;
        }
        /// <summary>
        /// Converts screen coords to xyz-coords.
        /// </summary>
        /// <param name="sx">X screen coord.</param>
        /// <param name="sy">Y screen coord.</param>
        /// <param name="x">Returns data x coord.</param>
        /// <param name="y">Returns data y coord.</param>
        /// <param name="z">Returns data z coord.</param>
        /// <returns>Returns true if specified screen coords in chart area.</returns>
        public bool CoordToDataCoord(int sx, int sy, ref double x, ref double y, ref double z)
        {
            // Outside the plot area, all three outputs are zeroed.
            if (m_ctrl.getRegionFromCoord(sx, sy) != ChartAreaRegion)
            {
                x = 0; y = 0; z = 0;
                return false;
            }

            int index = getClosestPoint(sx, sy);
            // A -1 means no element was found; the outputs are then left as they came in.
            if (index == -1) return false;

            if (m_ctrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
            {
                Chart3DDataSetGrid ds = (Chart3DDataSetGrid)Set;
                // Bar indexes are column-major, with index = column*RowCount + row; for example,
                // with RowCount 4, index 9 gives row 1 and column 2.
                int rIndex = index % ds.RowCount;
                int cIndex = baseChartUtils.IntDiv(index, ds.RowCount);
                x = ds.GetColumnValueInternal(cIndex);
                y = ds.GetRowValueInternal(rIndex);
                z = ds.GetValue(cIndex, rIndex);
            }
            else
            {
                // Every other chart type reads the data coordinates of the matched point.
                x = Set.PointData[index].X;
                y = Set.PointData[index].Y;
                z = Set.PointData[index].Z;
            }
            return true;
        }

        /// <summary>
        /// Converts screen coords to data (column, row) indexes.
        /// </summary>
        /// <param name="sx">X screen coord.</param>
        /// <param name="sy">Y screen coord.</param>
        /// <param name="columnIndex">Returns data column index.</param>
        /// <param name="rowIndex">Returns data row index.</param>
        /// <returns>Returns true if specified screen coords in chart area.</returns>
        public bool CoordToDataIndex(int sx, int sy, ref int columnIndex, ref int rowIndex)
        {
            // Outside the plot area, both indexes become -1.
            if (m_ctrl.getRegionFromCoord(sx, sy) != ChartAreaRegion)
            {
                rowIndex = -1; columnIndex = -1; return false;
            }

            int index = getClosestPoint(sx, sy);
            if (index == -1) return false;


            if (m_ctrl.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
            {
                Chart3DDataSetGrid ds = (Chart3DDataSetGrid)Set;
                // Same column-major split as in CoordToDataCoord: with RowCount 4, index 9 gives
                // row 1 and column 2.
                rowIndex = index % ds.RowCount;
                columnIndex = baseChartUtils.IntDiv(index, ds.RowCount);
            }
            else if (Layout == DataLayoutEnum.PointData)
            {  // OUTER INNER (X,Y,Z)
                // For point data, the dataset's row lookup feeds columnIndex and its column lookup
                // feeds rowIndex; the grid branch below keeps them in the other order.
                columnIndex = Set.GetRowByPointIndex(index);
                rowIndex = Set.GetColumnByPointIndex(index);
            }
            else
            {  // INNER OUTER (X,Y,Z)
                rowIndex = Set.GetRowByPointIndex(index);
                columnIndex = Set.GetColumnByPointIndex(index);
            }
            return true;
        }

        /// <summary>
        /// Converts index data coords to screen coords.
        /// </summary>
        /// <param name="columnIndex">Data column index.</param>
        /// <param name="rowIndex">Data row index.</param>
        /// <param name="sx">Returns x screen coord.</param>
        /// <param name="sy">Returns y screen coord.</param>
        /// <returns>Returns true if index coords in chart area.</returns>
        public bool DataIndexToCoord(int columnIndex, int rowIndex, ref int sx, ref int sy)
        {
            // Missing points, points whose Id is -1, and holes all give (-1,-1) and false.
            C1Chart3DPoint p = Set.getPoint(columnIndex, rowIndex);
            if (p == null || p.Id == -1 || IsHole(p))
            {
                sx = -1;
                sy = -1;
                return false;
            }

            // SX and SY already hold projected coordinates, so only the 2D scale-and-offset
            // mapping is applied, the same one DataCoordToCoord uses.
            Matrix m = m_ctrl.ChartArea.View.m_Mat2d;
            sx = (int)(p.SX * m.Elements[0] + m.Elements[4]);
            sy = (int)(m.Elements[5] + p.SY * m.Elements[3]);

            return m_ctrl.getRegionFromCoord(sx, sy) == ChartAreaRegion;
        }

        /// <summary>
        /// Hole tests compare against the dataset's own hole value.
        /// </summary>
        private bool IsHole(C1Chart3DPoint p)
        {
            // return if Z == Hole;
            if (Set.IsHole(p.Z)) return true;

            // for point data, X or Y may be a hole too
            if (Set.DataLayout == DataLayoutEnum.PointData)
                if (Set.IsHole(p.X) || Set.IsHole(p.Y)) return true;
            return false;
        }

        /// <summary>
        /// Returns an array of points, sorted by screen-z-order.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Array GetZSortedScreenPoints()
        {
            // Only scatter and bar charts produce output; every other chart type returns null.
            Array res = null;
            switch (m_ctrl.ChartGroups[0].ChartType)
            {
                case Chart3DTypeEnum.Scatter:
                    res = getZSortedScreenPointsScatter();
                    break;
                case Chart3DTypeEnum.Bar:
                    res = getZSortedScreenPointsBar();
                    break;
            }
            return res;
        }  

        /// <summary>
        /// Each slot holds three Points: the top-left corner of the marker box, its width and
        /// height, and the data indexes. Slots for holes and hidden series stay null, so the result
        /// stays aligned index-for-index with PointData. With no points, null is returned.
        /// </summary>
        private Array getZSortedScreenPointsScatter()
        {
            if (Set == null || Set.PointData == null || Set.PointData.Length == 0)
                return null;

            Array res = Array.CreateInstance(typeof(Point[]), Set.PointData.Length);
            Hashtable ht = null;

            // With depth cueing, marker sizes come from the renderer's size cache; otherwise they
            // come from the series style.
            if (m_ctrl.ChartGroups[0].Elevation.DepthCue)
                ht = m_ctrl.ChartArea.m_size3dCache;

            for (int i = 0; i < Set.PointData.Length; i++)
            {
                Point[] p3 = (Point[])Array.CreateInstance(typeof(Point), 3);
                C1Chart3DPoint pi = Set.PointData[i];
                bool isHole = Set.IsHole(pi.X) || Set.IsHole(pi.Y) || Set.IsHole(pi.Z);
                bool visible = true;
                // In point data, a point is hidden when its series is not visible or its Id is
                // beyond the series count.
                if (Layout == DataLayoutEnum.PointData)
                    visible = pi.Id < SetPoint.SeriesCollection.Count && SetPoint.SeriesCollection[pi.Id].Visible;
                if (!isHole && visible)
                {
                    Matrix m = m_ctrl.ChartArea.View.m_Mat2d;
                    int sx = (int)(pi.SX * m.Elements[0] + m.Elements[4]);
                    int sy = (int)(m.Elements[5] + pi.SY * m.Elements[3]);

                    int size = 0;
                    if (ht != null)
                    {
                        int hash;
                        if (SetPoint != null)
                            hash = SetPoint.GetPointHash(pi.Id, pi.Num);
                        else
                            hash = pi.Id;

                        object o = ht[hash];
                        // A point missing from the size cache gets a zero-size box.
                        if (o != null) size = (int)o;
                    }
                    else
                    {
                        size = Set.GetSStyleByHash(pi.Id).Size;
                    }

                    // The box is centred on the projected pixel with integer halving: size 7 at
                    // (100,50) gives the corner (97,47).
                    p3[0].X = sx - size / 2;
                    p3[0].Y = sy - size / 2;
                    p3[1].X = size;
                    p3[1].Y = size;
                    if (Layout == DataLayoutEnum.PointData)
                    {
                        // Point data stores the row lookup in X and the column lookup in Y; grid
                        // data decodes the Id through setupId.
                        p3[2].Y = Set.GetColumnByPointIndex(i);
                        p3[2].X = Set.GetRowByPointIndex(i);
                    }
                    else p3[2] = setupId(pi.Id);

                    res.SetValue(p3, i);
                }
            }
            return res;
        }

        /// <summary>
        /// Applies the same scale-and-offset mapping as the coordinate methods to a point that has
        /// already been projected.
        /// </summary>
        private Point convert(PointF p)
        {
            Matrix m = m_ctrl.ChartArea.View.m_Mat2d;
            int sx = (int)(p.X * m.Elements[0] + m.Elements[4]);
            int sy = (int)(m.Elements[5] + p.Y * m.Elements[3]);
            return new Point(sx, sy);
        }

        /// <summary>
        /// Splits a grid Id into (id / CountY, id % CountY); with CountY 11, Id 25 gives (2, 3).
        /// Non-grid datasets give (-1, -1).
        /// </summary>
        private Point setupId(int id)
        {
            int row = -1, column = -1;

            if (Set is Chart3DDataSetGrid)
            {
                Chart3DDataSetGrid grid = (Chart3DDataSetGrid)Set;
                row = baseChartUtils.IntDiv(id, grid.CountY);
                column = id % grid.CountY;
            }
            return new Point(row, column);
        }

        /// <summary>
        /// Returns null unless the bars are meshed, shaded, contoured or zoned, or when the
        /// renderer has no cached faces. Each slot holds the four screen corners of a cached bar
        /// face followed by its decoded grid indexes. Faces whose depth d equals float.MaxValue
        /// leave their slot null.
        /// </summary>
        private Array getZSortedScreenPointsBar()
        {
            Array res = null;

            Chart3DElevation elev = m_ctrl.ChartGroups.Group0.Elevation;
            Chart3DContour contour = m_ctrl.ChartGroups.Group0.Contour;

            if (!elev.IsMeshed && !elev.IsShaded && !contour.IsContoured && !contour.IsZoned)
                return res;

            Face[] bar_faces = m_ctrl.ChartArea.m_barDraw.Cache;

            if (bar_faces != null)
            {
                int num_obj = m_ctrl.ChartArea.m_barDraw.CacheLen;

                res = Array.CreateInstance(typeof(Point[]), num_obj);

                for (int i = 0; i < num_obj; i++)
                {
                    if (bar_faces[i].d != float.MaxValue)
                    {
                        Point[] p5 = (Point[])Array.CreateInstance(typeof(Point), 5);
                        for (int j = 0; j < 4; j++)
                            p5[j] = this.convert(bar_faces[i].points[j]);

                        p5[4] = setupId(bar_faces[i].id);

                        res.SetValue(p5, i);
                    }
                }
            }
            return res;
        }

        // XML to/from  -=  -=  -=  -=  -=  -=  -=  

        private void LoadFromXml(string FileName)
        {
            // The file is read in full and replayed through a memory stream for the serializer.
            StreamReader sw = File.OpenText(FileName);
            string str = sw.ReadToEnd();
            sw.Close();

            MemoryStream sr = new MemoryStream();
            StreamWriter mw = new StreamWriter(sr);
            mw.Write(str);
            mw.Flush();
            sr.Seek(0, SeekOrigin.Begin);
            
            Serializer ser = new C1.Win.C1ChartBase.Serializer();
            // Deserializes into a separate instance, so only its dataset and contours are taken
            // over.
            Chart3DData tmpData = (Chart3DData)ser.Deserialize(sr, GetType());

            mw.Close();
            sr.Close();

            // The dataset is assigned before the contours because the ContourData setter checks
            // against the current grid and ignores point data.
            Set = tmpData.Set;
            ContourData = tmpData.ContourData;
        }

        /// <summary>
        /// Serializes this object with two-space indentation into memory, then writes the resulting
        /// text to the file, replacing any existing content.
        /// </summary>
        private void SaveToXml(string FileName)
        {
            MemoryStream sr = new MemoryStream();
            Serializer ser = new C1.Win.C1ChartBase.Serializer();
            ser.Formatting = Formatting.Indented;
            ser.Indentation = 2;
            XmlTextWriter writer;
            string str = "";

            ser.Serialize(sr, this, null, out writer);

            sr.Seek(0, SeekOrigin.Begin);
            StreamReader mr = new StreamReader(sr);
            str = mr.ReadToEnd();
            mr.Close();

            writer.Close();

            StreamWriter mw = File.CreateText(FileName);
            mw.Write(str);
            mw.Close();
        }
        /// <summary>
        /// Loads the data set from a file in chart7 or xml format.
        /// </summary>
		/// <param name="filename">File name.</param>
		public void LoadDataFromFile(string filename) {
            // Only the exact lowercase extension ".dat" selects the legacy text format; every
            // other name, including ".DAT", is read as XML.
            if (Path.GetExtension(filename) == ".dat")
                LoadDataFromFile(filename, DataFormatEnum.Chart7);
            else
                LoadDataFromFile(filename, DataFormatEnum.Xml);
		}

        /// <summary>
        /// Loads the data set from a file with specified format.
        /// </summary>
        /// <param name="filename">File name.</param>
        /// <param name="dataFormat">Data format enum.</param>
        public void LoadDataFromFile(string filename, DataFormatEnum dataFormat)
        {
            if (dataFormat == DataFormatEnum.Chart7)
            {
                // A null result leaves the current data in place; otherwise the new set replaces
                // it and any contours are cleared.
                Chart3DDataSet d = OldDataReader.LoadOldDataSet(filename);
                if (d != null)
                {
                    Set = d;
                    ContourData = null;
                }
            }
            else
            {
                LoadFromXml(filename);
            }
        }

        /// <summary>
        /// Saves the data set to a file in chart7 or xml format.
        /// </summary>
		/// <param name="filename">File name.</param>
		public void SaveDataToFile(string filename) {
            // Uses the same case-sensitive ".dat" rule as LoadDataFromFile.
            if (Path.GetExtension(filename) == ".dat")
                SaveDataToFile(filename, DataFormatEnum.Chart7);
            else
                SaveDataToFile(filename, DataFormatEnum.Xml);
		}

        /// <summary>
        /// Saves the data set to a file with specified format.
        /// </summary>
        /// <param name="filename">File name.</param>
        /// <param name="dataFormat">Data format enum.</param>
        public void SaveDataToFile(string filename, DataFormatEnum dataFormat)
        {
            if (dataFormat == DataFormatEnum.Chart7)
            {
                Chart3DData.OldDataReader.SaveOldDataSet(Set, filename);
            }
            else
            {
                SaveToXml(filename);
            }
        }

		//
        // converter helper
        //
        internal static string ArrayOfFloatToString(float[] arr)
        {
            // Values are space-separated and written with the "r" round-trip format specifier.
            return baseChartUtils.FloatArrayToString(arr, ' ', "r");
        }
        internal static string ArrayOfDoubleToString(double[] arr)
        {
            return baseChartUtils.DoubleArrayToString(arr, ' ', "r");
        }
        /// <summary>
        /// The parsing counterparts split on single spaces.
        /// </summary>
        internal static float[] StringToArrayOfFloat(string str)
        {
            return baseChartUtils.StringToFloatArray(str, ' ');
        }
        internal static double[] StringToArrayOfDouble(string str)
        {
            return baseChartUtils.StringToDoubleArray(str, ' ');
        }
		
		/// <summary>
		/// Reads and writes the legacy text format: a layout keyword, then counts, the hole value,
		/// axis data and Z values, all as whitespace-separated tokens. Reading and writing both
		/// stage tokens in the static list, which each entry point clears when it is done.
		/// </summary>
		internal class OldDataReader {
		
		/// <summary>
		/// Space, newline, tab, '|' and '!' all separate tokens.
		/// </summary>
		private static char [] separator = {' ', '\n', '|', '!', '\t'};
		private static string ExceptionInfo = C1Localizer.GetString("Invalid data file.");
		private static string strPoint="POINT", strGrid="GRID", strIrGrid="IRGRID";

		/// <summary>
		/// Sets how many tokens writeList puts on each output line.
		/// </summary>
		private static int NumPerLine = 10;
		private static ArrayList list = new ArrayList();
        
		/// <summary>
		/// Matches the keyword case-insensitively with the invariant culture; any other first token
		/// raises an IOException carrying the invalid-file message.
		/// </summary>
		internal static DataLayoutEnum getLayout(string s) {
			if(String.Compare(s, strGrid ,true, System.Globalization.CultureInfo.InvariantCulture) == 0) return DataLayoutEnum.GridData;
			if(String.Compare(s, strIrGrid,true, System.Globalization.CultureInfo.InvariantCulture) == 0) return DataLayoutEnum.IrGridData;
            if (String.Compare(s, strPoint, true, System.Globalization.CultureInfo.InvariantCulture) == 0) return DataLayoutEnum.PointData;
			throw new IOException(ExceptionInfo);
		}

		/// <summary>
		/// Tokenizes every line of the file, skipping blank lines and lines whose first character
		/// is '!' or '#'; empty tokens produced by repeated separators are dropped.
		/// </summary>
		private static void read(string FileName) {
			list.Clear();
			StreamReader r = File.OpenText(FileName);
			while(true)	{
				string s = r.ReadLine();
				if(s == null) break;
				s.Trim();   
				if(s.Length == 0) continue;
				if(s.IndexOf('!') == 0) continue;
				if(s.IndexOf('#') == 0) continue;

				string [] strs = s.Split(separator);
				foreach(string ss in strs) {
					// Tokens are kept as written and later parsed with the invariant culture.
					if(ss.Length > 0) list.Add(ss);
				}
			}
			r.Close();
		}

		/// <summary>
		/// Token layout: keyword, series count, hole, then for each series a point count followed
		/// by X Y Z triples. For example, "POINT 1 0 2 1 2 3 4 5 6" gives one series with the
		/// points (1,2,3) and (4,5,6).
		/// </summary>
		private static Chart3DDataSetPoint parsePoint() {
			Chart3DDataSetPoint ps = new Chart3DDataSetPoint();

			int ns = int.Parse(list[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			double hole = double.Parse(list[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			int ind = 3;
			for(int i=0;i<ns;i++) {
				int np = int.Parse(list[ind].ToString(), System.Globalization.CultureInfo.InvariantCulture);
		
				ind ++;

                Chart3DPoint[] p = (Chart3DPoint[])Array.CreateInstance(typeof(Chart3DPoint), np);

                for(int j=0;j<np;j++) { 
					// Triples that would run past the last token are not read.
					if(ind + j*3 + 2 < list.Count) {
						p[j].X = double.Parse(list[ind + j*3].ToString(), 
                            System.Globalization.CultureInfo.InvariantCulture);
						p[j].Y = double.Parse(list[ind + j*3 + 1].ToString(), 
                            System.Globalization.CultureInfo.InvariantCulture);
						p[j].Z = double.Parse(list[ind + j*3 + 2].ToString(),
                            System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				ps.AddSeries(p);
				// Moves past this series' triples to the next series' point count.
				ind += np * 3;
			}
			ps.Hole = hole;
			return ps;
		}


		/// <summary>
		/// Token layout: keyword, nx, ny, hole, two deltas, two origins, then nx*ny Z values with
		/// the second index varying fastest. Z values missing at the end of the file become holes.
		/// </summary>
		private static Chart3DDataSetGrid parseGrid() {
			Chart3DDataSetGrid ps = new Chart3DDataSetGrid();

			int nx = int.Parse(list[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			int ny = int.Parse(list[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			double hole = double.Parse(list[3].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			double yDelta = double.Parse(list[4].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			double xDelta = double.Parse(list[5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			
			double yOrigin = float.Parse(list[6].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			double xOrigin = float.Parse(list[7].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			// The first delta and origin correspond to what saveGrid writes as RowDelta and
			// RowOrigin.
			ps.CreateData(yOrigin, xOrigin, yDelta, xDelta, nx, ny);

			double[,] zz = (double[,])Array.CreateInstance(typeof(double), nx, ny);
			
			for(int i=0;i<nx;i++) {
				for(int j=0;j<ny;j++) {
					// Z values start at token 8; with ny 11, value (2,3) is token 2*11 + 3 + 8 =
					// 33.
					int ind = i*ny + j + 8;
					if(ind < list.Count) {
						double z = double.Parse(list[ind].ToString(), System.Globalization.CultureInfo.InvariantCulture);
						zz[i,j] = z;
					} else {
						zz[i,j] = hole;
					}
				}
			}
			ps.Hole = hole;
			ps.GridData = zz;
			return ps;
		}

		/// <summary>
		/// Token layout: keyword, nx, ny, hole, nx X values, ny Y values, then Z values starting at
		/// token 4+nx+ny. For example, nx 3 and ny 2 place Z at tokens 9 through 14, and any Z
		/// values missing at the end become holes.
		/// </summary>
		private static Chart3DDataSetIrGrid parseIrGrid() {
			Chart3DDataSetIrGrid ps = new Chart3DDataSetIrGrid();

			int nx = int.Parse(list[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			int ny = int.Parse(list[2].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			double hole = double.Parse(list[3].ToString(), System.Globalization.CultureInfo.InvariantCulture);

			double[] xx = (double[])Array.CreateInstance(typeof(double), nx);

			for(int i=0;i<nx;i++) {
				xx[i] = double.Parse(list[4+i].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}

			double[] yy = (double[])Array.CreateInstance(typeof(double), ny);

			for(int i=0;i<ny;i++) {
				yy[i] = double.Parse(list[4+nx+i].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}

			double[,] zz = (double[,])Array.CreateInstance(typeof(double), nx, ny);
			
			int start = 4 + nx + ny;

			for(int i=0;i<nx;i++) {
				for(int j=0;j<ny;j++) {
					int ind = i*ny + j + start;
					if(ind < list.Count) {
						double z = double.Parse(list[ind].ToString(), System.Globalization.CultureInfo.InvariantCulture);
						zz[i,j] = z;
					} else {
						zz[i,j] = hole;
					}
				}
			}
			ps.Hole = hole;
			ps.CreateData(xx, yy, zz);
			return ps;
		}

		/// <summary>
		/// Tokenizes the file, builds a dataset for the layout named by the first token, and clears
		/// the shared list afterwards. An empty file has no first token, so indexing the list
		/// throws.
		/// </summary>
		public static Chart3DDataSet LoadOldDataSet(string FileName) {
			Chart3DDataSet ret = null;
			read(FileName);
			DataLayoutEnum layout = getLayout(list[0].ToString());

			switch(layout) {
					case DataLayoutEnum.PointData:
						ret = parsePoint();
						break;
					case DataLayoutEnum.GridData:
						ret = parseGrid();
						break;
					case DataLayoutEnum.IrGridData:
						ret = parseIrGrid();
						break;
			}

			list.Clear();
			return ret;
		}

        /// <summary>
        /// Writes the legacy format into memory and returns it as a string.
        /// </summary>
        public static string SaveDataSetToString(Chart3DDataSet dataset)
        {
            MemoryStream mem = new MemoryStream();
            StreamWriter s = new StreamWriter(mem);

            SaveDataSet(dataset, s);
            // Flushing the writer leaves mem open for the read that follows.
            s.Flush();

            // Rewinds so that the reader starts at the first byte written.
            mem.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(mem);
            string res = sr.ReadToEnd();
            sr.Close();

            return res;
        }

		/// <summary>
		/// Creates or truncates the file and writes the legacy format to it.
		/// </summary>
		public static void SaveOldDataSet(Chart3DDataSet dataset, string FileName) {
			StreamWriter sw = File.CreateText(FileName);
			SaveDataSet(dataset, sw);
			sw.Close();
		}

		/// <summary>
		/// Picks the writer for the dataset's layout; each writer casts to the matching dataset
		/// type.
		/// </summary>
		private static void SaveDataSet(Chart3DDataSet dataset, StreamWriter sw) {
			switch(dataset.DataLayout) {
				case DataLayoutEnum.PointData:
					savePoint((Chart3DDataSetPoint)dataset, sw);
					break;
				case DataLayoutEnum.GridData:
					saveGrid((Chart3DDataSetGrid)dataset, sw);
					break;
				case DataLayoutEnum.IrGridData:
					saveIrGrid((Chart3DDataSetIrGrid)dataset, sw);
					break;
			}
		}

		private static void writeList(StreamWriter sw) {
			int j=0;
			int i=0;
			for(;i<list.Count;i++) {
				j = i % NumPerLine;
				if(j==0 && i!=0) { 
					sw.WriteLine(list[i]);
				}
				else {
					sw.Write(list[i]);
					sw.Write("\t");
				}
			}
			if((i-1) % NumPerLine != 0)
				sw.WriteLine();

			list.Clear();
		}

		/// <summary>
		/// Writes the keyword with the series count, the hole, and then for each series its point
		/// count followed by one "X Y Z" line per point, in the order parsePoint reads back.
		/// </summary>
		private static void savePoint(Chart3DDataSetPoint pset, StreamWriter sw) {
			int ns = pset.SeriesCollection.Count;
			sw.WriteLine("{0} {1}",strPoint, ns);
			sw.WriteLine(pset.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));

			for(int i=0;i<ns;i++) {
			int np = pset.SeriesCollection[i].Count;
				sw.WriteLine(np);
				for(int j=0;j<np;j++) {
					C1Chart3DPoint p = pset.getPoint(i,j);
					sw.WriteLine("{0} {1} {2}", p.X.ToString(System.Globalization.CultureInfo.InvariantCulture), p.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), p.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			}

		}

		/// <summary>
		/// Header lines hold the counts, hole, deltas and origins in the order parseGrid expects;
		/// the Z values follow with the second index varying fastest.
		/// </summary>
		private static void saveGrid(Chart3DDataSetGrid grset, StreamWriter sw) {
			sw.WriteLine("{0} {1} {2}", strGrid, grset.CountX, grset.CountY);
			sw.WriteLine(grset.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sw.WriteLine("{0} {1}", grset.RowDelta.ToString(System.Globalization.CultureInfo.InvariantCulture), grset.ColumnDelta.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sw.WriteLine("{0} {1}", grset.RowOrigin.ToString(System.Globalization.CultureInfo.InvariantCulture), 
				grset.ColumnOrigin.ToString(System.Globalization.CultureInfo.InvariantCulture));

			for(int i=0;i<grset.CountX;i++) 
				for(int j=0;j<grset.CountY;j++) 
					list.Add(grset.GridData[i,j].ToString(System.Globalization.CultureInfo.InvariantCulture));

			writeList(sw);
		}

		/// <summary>
		/// Axis values are rebuilt as running sums of the delta arrays, so deltas 1, 2, 3 are
		/// written as 1, 3, 6. The X axis, the Y axis and the Z block are each passed through
		/// writeList separately.
		/// </summary>
		private static void saveIrGrid(Chart3DDataSetIrGrid irgrset, StreamWriter sw) {
			sw.WriteLine("{0} {1} {2}", strIrGrid, irgrset.CountX, irgrset.CountY);
			sw.WriteLine(irgrset.Hole.ToString(System.Globalization.CultureInfo.InvariantCulture));
			double val = 0;

			int i;
			
			for(i=0;i<irgrset.CountX;i++) {
				val += irgrset.ColumnDeltaArray[i];
				list.Add(val.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}	
			writeList(sw);
			

			val = 0;
			for(i=0;i<irgrset.CountY;i++) {
				val += irgrset.RowDeltaArray[i];
				list.Add(val.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
				
			writeList(sw);
			
			for(i=0;i<irgrset.CountX;i++) 
				for(int j=0;j<irgrset.CountY;j++) 
					list.Add(irgrset.GridData[i,j].ToString(System.Globalization.CultureInfo.InvariantCulture));

			writeList(sw);
		}
	}
	}
}
