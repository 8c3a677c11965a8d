// The point-data set of the 3D chart (DataLayoutEnum.PointData), in no file: written from its callers
// (the point series and their collection, the data loader and saver, the area's scatter drawing, the legend).
using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Data set that holds the chart data as series of X, Y, Z points (used by scatter charts).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataSetPoint : Chart3DDataSet
	{
		private Chart3DPointSeriesCollection m_series;

		/// <summary>
		/// True while series are being added in bulk; the series collection does not rebuild the
		/// points then.
		/// </summary>
		internal bool inserting;

		/// <summary>
		/// Creates an empty point data set.
		/// </summary>
		public Chart3DDataSetPoint() : base(DataLayoutEnum.PointData)
		{
			m_series = new Chart3DPointSeriesCollection();
			m_series.m_set = this;
			m_pdata = new C1Chart3DPoint[0];
		}

		/// <summary>
		/// Creates a point data set with one series for each array of points.
		/// </summary>
		public Chart3DDataSetPoint(Chart3DPoint[][] points) : this()
		{
			if (points != null)
				foreach (Chart3DPoint[] p in points)
					AddSeries(p);
		}

		/// <summary>
		/// Gets the collection of point series.
		/// </summary>
		[C1Description("Gets the collection of point series.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DPointSeriesCollection SeriesCollection
		{
			get { return m_series; }
		}

		/// <summary>
		/// Adds a series made of the given points and returns its index.
		/// </summary>
		public int AddSeries(Chart3DPoint[] points)
		{
			Chart3DPointSeries series = new Chart3DPointSeries();
			series.m_points = points == null ? new Chart3DPoint[0] : points;
			return m_series.Add(series);
		}

		/// <summary>
		/// Gets a number that is unique for the point num of series id within this set.
		/// </summary>
		internal int GetPointHash(int id, int num)
		{
			if (id >= 0 && id < m_series.Count)
				return m_series[id].offset + num;
			return -1;
		}

		/// <summary>
		/// Rebuilds the flat point array from the points of all series; each point keeps its series
		/// index as Id and its place in the series as Num.
		/// </summary>
		internal void rebuildFromSeries()
		{
			int total = 0;
			for (int i = 0; i < m_series.Count; i++)
			{
				Chart3DPointSeries s = m_series[i];
				s.m_set = this;
				s.offset = total;
				total += s.npoints;
			}
			C1Chart3DPoint[] data = new C1Chart3DPoint[total];
			int curr = 0;
			for (int i = 0; i < m_series.Count; i++)
			{
				Chart3DPointSeries s = m_series[i];
				for (int j = 0; j < s.npoints; j++)
				{
					Chart3DPoint p = s.m_points[j];
					C1Chart3DPoint cp = new C1Chart3DPoint();
					cp.Setup(p.X, p.Y, p.Z);
					cp.Id = i;
					cp.Num = j;
					data[curr++] = cp;
				}
			}
			m_pdata = data;
			IsSync = false;
		}

		protected internal override void SyncProps()
		{
			if (!IsSync)
			{
				if (m_pdata == null)
					rebuildFromSeries();
				m_minX = m_minY = m_minZ = Double.NaN;
				m_maxX = m_maxY = m_maxZ = Double.NaN;
				foreach (C1Chart3DPoint p in m_pdata)
				{
					// A point with a hole in any coordinate takes no part in the ranges.
					if (IsHole(p.X) || IsHole(p.Y) || IsHole(p.Z))
						continue;
					setMinMax(p.X, ref m_minX, ref m_maxX);
					setMinMax(p.Y, ref m_minY, ref m_maxY);
					setMinMax(p.Z, ref m_minZ, ref m_maxZ);
				}
				IsSync = true;
			}
		}

		protected internal override void Refresh()
		{
			base.Refresh();
			rebuildFromSeries();
		}

		protected internal override int GetColumnByPointIndex(int pointIndex)
		{
			if (m_pdata == null || pointIndex < 0 || pointIndex >= m_pdata.Length)
				return -1;
			return m_pdata[pointIndex].Id;
		}

		protected internal override int GetRowByPointIndex(int pointIndex)
		{
			if (m_pdata == null || pointIndex < 0 || pointIndex >= m_pdata.Length)
				return -1;
			return m_pdata[pointIndex].Num;
		}

		/// <summary>
		/// Gets point j of series i, or null if there is none. The drawing sorts the flat array by
		/// depth, so the point is looked for when it is not at its series offset.
		/// </summary>
		protected internal override object GetPointInternal(int i, int j)
		{
			if (i < 0 || i >= m_series.Count || j < 0 || j >= m_series[i].npoints || m_pdata == null)
				return null;
			int index = m_series[i].offset + j;
			if (index < m_pdata.Length && m_pdata[index].Id == i && m_pdata[index].Num == j)
				return m_pdata[index];
			foreach (C1Chart3DPoint p in m_pdata)
				if (p.Id == i && p.Num == j)
					return p;
			return null;
		}
	}
}
