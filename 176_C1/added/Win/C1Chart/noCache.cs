// noCache: the plot-cache base class (and its iPlotCache interface) that xyCache, pieCache and
// polarCache derive from and no file holds. Written from the subclasses and callers: the point of a
// series in data and client coordinates, stacked points, per-X sums and area paths.
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal interface iPlotCache
	{
		bool IsInPlotRange(double x, double y);
		Point getCoordFromDataCoord(double x, double y);
		PointD getDataCoordFromCoord(int x, int y);
		PointD getChartDataPoint(int seriesIndex, int pointIndex);
		Point getChartDataPointPosition(int seriesIndex, int pointIndex);
		RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex);
		PointD getUnitRadialOffsets(int seriesIndex, int pointIndex);
		PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex);
		bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance);
		bool getNearestDataSeries(int x, int y, ref int seriesIndex, out int distance);
	}

	internal class noCache : iPlotCache
	{
		internal static readonly Point nopoint = PointD.nopoint;
		internal static readonly PointD nopointd = PointD.nopointd;

		protected ChartPlot m_plotarea;
		protected ChartGroup m_group;
		internal ArrayList m_stacks;
		internal Hashtable sumAtPointValue;
		internal ArrayList pathPointsList;
		internal ArrayList areaPointsList;
		internal ChartAxis m_axisX, m_axisY;

		/// <summary>A stacked point of series s at its stacked position (X, Y).</summary>
		internal class stackedPoint
		{
			public int s;
			public double X, Y;

			public stackedPoint(int s, PointD p)
			{
				this.s = s;
				X = p.X;
				Y = p.Y;
			}
		}

		/// <summary>The outline of a filled area of series SeriesIndex, in client coordinates.</summary>
		internal class pathPoints
		{
			public int SeriesIndex;
			public PointF[] PathPoints;

			public pathPoints(int seriesIndex, PointF[] points)
			{
				SeriesIndex = seriesIndex;
				PathPoints = points;
			}
		}

		internal noCache(ChartPlot plotarea, ChartGroup group)
		{
			m_plotarea = plotarea;
			m_group = group;
			m_axisX = plotarea._chartarea.AxisX;
			m_axisY = group == group.ChartData._chart.ChartGroups.Group1 ? plotarea._chartarea.AxisY2 : plotarea._chartarea.AxisY;
		}

		internal ChartData _data { get { return m_group.ChartData; } }
		internal ChartDataSeriesCollection _seriesList { get { return m_group.ChartData.SeriesList; } }

		internal double MathLogWithBaseX(double x) { return m_axisX.MathLogWithBase(x); }
		internal double MathLogWithBaseY(double y) { return m_axisY.MathLogWithBase(y); }
		internal double MathPowWithBaseX(double x) { return m_axisX.MathPowWithBase(x); }
		internal double MathPowWithBaseY(double y) { return m_axisY.MathPowWithBase(y); }

		internal static int asInt(double v) { return (int)v; }
		internal static int intDiv(int num, int dvr) { return C1.Win.C1ChartBase.baseChartUtils.IntDiv(num, dvr); }

		/// <summary>Distance from (px, py) to the segment (x1, y1)-(x2, y2).</summary>
		internal static double minDistanceToSegment(double x1, double y1, double x2, double y2, double px, double py)
		{
			double dx = x2 - x1, dy = y2 - y1;
			double len2 = dx * dx + dy * dy;
			double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((px - x1) * dx + (py - y1) * dy) / len2));
			double ex = x1 + t * dx - px, ey = y1 + t * dy - py;
			return Math.Sqrt(ex * ex + ey * ey);
		}

		internal bool isStacked { get { return m_group != null && m_group.m_stacked; } }

		internal static bool isPoint(PointD p) { return PointD.isPoint(p); }
		internal static bool isPoint(Point p) { return PointD.isPoint(p); }

		internal ChartDataSeries getChartSeries(int seriesIndex)
		{
			ChartDataSeriesCollection list = m_group.ChartData.SeriesList;
			return seriesIndex >= 0 && seriesIndex < list.Count ? list[seriesIndex] : null;
		}

		internal static bool isDisplayedSeries(ChartDataSeries s)
		{
			return s != null && s.Display != SeriesDisplayEnum.Exclude && s.Display != SeriesDisplayEnum.Hide;
		}

		internal void addStackedPoint(int seriesIndex, PointD p)
		{
			if (m_stacks == null)
				m_stacks = new ArrayList();
			m_stacks.Add(new stackedPoint(seriesIndex, p));
		}

		internal void addToSumAtPointValue(double x, double y)
		{
			if (sumAtPointValue == null)
				sumAtPointValue = new Hashtable();
			object o = sumAtPointValue[x];
			sumAtPointValue[x] = (o == null ? 0.0 : (double)o) + y;
		}

		internal double getSumAtPointValue(double x)
		{
			object o = sumAtPointValue == null ? null : sumAtPointValue[x];
			return o == null ? 0.0 : (double)o;
		}

		/// <summary>The unit vector pointing from (x2, y2) toward (x1, y1); nopointd when they coincide.</summary>
		internal static PointD getUnitOffsets(double x1, double y1, double x2, double y2)
		{
			double dx = x1 - x2, dy = y1 - y2;
			double len = Math.Sqrt(dx * dx + dy * dy);
			if (len == 0 || double.IsNaN(len))
				return nopointd;
			return new PointD(dx / len, dy / len);
		}

		public virtual bool IsInPlotRange(double x, double y)
		{
			return true;
		}

		public virtual Point getCoordFromDataCoord(double x, double y)
		{
			return nopoint;
		}

		public virtual PointD getDataCoordFromCoord(int x, int y)
		{
			return nopointd;
		}

		/// <summary>The X and Y data values of the point; nopointd for a hidden series or a hole.</summary>
		public virtual PointD getChartDataPoint(int seriesIndex, int pointIndex)
		{
			ChartDataSeries s = getChartSeries(seriesIndex);
			if (isDisplayedSeries(s) && pointIndex >= 0 && pointIndex < s.Length)
			{
				double[] v = s.getExtendedPointData(pointIndex);
				if (!s.IsHole(v[0]) && !s.IsHole(v[1]))
					return new PointD(v[0], v[1]);
			}
			return nopointd;
		}

		public virtual Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			PointD p = getChartDataPoint(seriesIndex, pointIndex);
			return isPoint(p) ? getCoordFromDataCoord(p.X, p.Y) : nopoint;
		}

		internal PointD getChartDataPointPositionD(int seriesIndex, int pointIndex)
		{
			Point p = getChartDataPointPosition(seriesIndex, pointIndex);
			return isPoint(p) ? new PointD(p.X, p.Y) : nopointd;
		}

		/// <summary>The symbol-sized square centred on the point's position; empty when it is not drawn.</summary>
		public virtual RectangleF getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Point p = getChartDataPointPosition(seriesIndex, pointIndex);
			if (!isPoint(p))
				return RectangleF.Empty;
			float sz = getChartSeries(seriesIndex).SymbolStyle.Size;
			return new RectangleF(p.X - sz / 2, p.Y - sz / 2, sz, sz);
		}

		public virtual PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			return nopointd;
		}

		public virtual PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return nopointd;
		}

		public virtual bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance)
		{
			pointIndex = -1;
			distance = int.MaxValue;
			return false;
		}

		public virtual bool getNearestDataSeries(int x, int y, ref int seriesIndex, out int distance)
		{
			distance = int.MaxValue;
			return false;
		}

		public virtual int get3DPolyCount() { return 0; }
		public virtual Point get3DPolyDataIndex(int i) { return nopoint; }
		public virtual PointF[] get3DPoly(int i) { return null; }
		public virtual int getAreaArrayCount(int iser) { return 0; }
		public virtual double[] getAreaX(int iser, int iarr) { return null; }
		public virtual double[] getAreaY(int iser, int iarr) { return null; }
	}
}
