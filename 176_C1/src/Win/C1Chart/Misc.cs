using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.C1ChartBase;
using C1.Util.Licensing;
using System.CodeDom;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents event arguments for <see cref="C1Chart"/> <see cref="C1Chart.Transforming"/> and <see cref="C1Chart.Transformed"/> events. 
	/// </summary>
	public class TransformEventArgs : EventArgs
	{
		/// <summary>
		/// The new range the transformation proposes for each axis. A handler may change these
		/// values, or set Cancel, before the range is applied.
		/// </summary>
		private double m_minx;
		private double m_miny;
		private double m_miny2;
		private double m_maxx;
		private double m_maxy;
		private double m_maxy2;

		private bool m_cancel;

		internal TransformEventArgs(double minx, double miny, double miny2, double maxx, double maxy, double maxy2)
		{
			m_minx = minx;
			m_miny = miny;
			m_miny2 = miny2;
			m_maxx = maxx;
			m_maxy = maxy;
			m_maxy2 = maxy2;
		}

		/// <summary>
		/// Gets or sets the new AxisX minimum.
		/// </summary>
		[C1Description("Gets or sets the new AxisX minimum.")]
		public double MinX
		{
			get
			{
				return m_minx;
			}
			set
			{
				m_minx = value;
			}
		}

		/// <summary>
		/// Gets or sets the new AxisY minimum.
		/// </summary>
		[C1Description("Gets or sets the new AxisY minimum.")]
		public double MinY
		{
			get
			{
				return m_miny;
			}
			set
			{
				m_miny = value;
			}

		}

		/// <summary>
		/// Gets or sets the new AxisY2 minimum.
		/// </summary>
		[C1Description("Gets or sets the new AxisY2 minimum.")]
		public double MinY2
		{
			get
			{
				return m_miny2;
			}
			set
			{
				m_miny2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the new AxisX maximum.
		/// </summary>
		[C1Description("Gets or sets the new AxisX maximum.")]
		public double MaxX
		{
			get
			{
				return m_maxx;
			}
			set
			{
				m_maxx = value;
			}
		}

		/// <summary>
		/// Gets or sets the new AxisY maximum.
		/// </summary>
		[C1Description("Gets or sets the new AxisY maximum.")]
		public double MaxY
		{
			get
			{
				return m_maxy;
			}
			set
			{
				m_maxy = value;
			}

		}

		/// <summary>
		/// Gets or sets the new AxisY2 maximum.
		/// </summary>
		[C1Description("Gets or sets the new AxisY2 maximum.")]
		public double MaxY2
		{
			get
			{
				return m_maxy2;
			}
			set
			{
				m_maxy2 = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the transformation should be canceled.
		/// </summary>
		[C1Description("Gets or sets a value indicating whether the transformation should be canceled.")]
		public bool Cancel
		{
			get
			{
				return m_cancel;
			}
			set
			{
				m_cancel = value;
			}
		}
	}

	/// <summary>
	/// Event arguments for <see cref="C1Chart"/> <see cref="C1Chart.DrawDataSeries"/> event.
	/// </summary>
	public class DrawDataSeriesEventArgs : EventArgs
	{
		private int m_si;
		private int m_gi;

		private Brush m_brush;
		/// <summary>
		/// By default the chart owns any brush or pen a handler assigns. Clear these flags when
		/// passing a shared or cached object, or Dispose will free it while it is still in use.
		/// </summary>
		private bool m_disposeBrush = true;

		private RectangleF m_rect = RectangleF.Empty;
		private bool m_isLegend;

		private Pen m_pen;
		private bool m_disposePen = true;

		internal DrawDataSeriesEventArgs(int groupIndex, int seriesIndex, RectangleF rf)
		{
			m_gi = groupIndex;
			m_si = seriesIndex;
			m_rect = rf;
		}

		internal DrawDataSeriesEventArgs(int groupIndex, int seriesIndex, RectangleF rf, bool legend)
		{
			m_gi = groupIndex;
			m_si = seriesIndex;
			m_rect = rf;
			m_isLegend = legend;
		}

		/// <summary>
		/// Gets index of chart group.
		/// </summary>
		[C1Description("Gets index of chart group.")]
		public int GroupIndex
		{
			get { return m_gi; }
		}

		/// <summary>
		/// Gets index of chart data series.
		/// </summary>
		[C1Description("Gets index of chart data series.")]
		public int SeriesIndex
		{
			get { return m_si; }
		}


		/// <summary>
		/// Gets or sets a brush that will be used for data plotting.
		/// </summary>
		/// <remarks>
		/// The brush will be disposed by chart automatically if the <see cref="DisposeBrush"/> property is set to <b>True</b>.
		/// </remarks>
		[C1Description("Gets or sets a brush that will be used for data plotting.")]
		public Brush Brush
		{
			get { return m_brush; }
			set { m_brush = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the brush should be disposed by chart.
		/// </summary>
		/// <remarks>
		/// If this property is set to <b>True</b> and the <see cref="Brush"/> property is not <b>null</b>, then the brush will be disposed by chart.
		/// </remarks>
		[C1Description("Gets or sets a value indicating whether the brush should be disposed by chart.")]
		public bool DisposeBrush
		{
			get { return m_disposeBrush; }
			set { m_disposeBrush = value; }
		}

		/// <summary>
		/// Gets or sets a pen that will be used for data plotting.
		/// </summary>
		/// <remarks>
		/// The pen will be disposed by chart automatically if the <see cref="DisposePen"/> property is set to <b>True</b>.
		/// </remarks>
		[C1Description("Gets or sets a pen that will be used for data plotting.")]
		public Pen Pen
		{
			get { return m_pen; }
			set { m_pen = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the pen should be disposed by chart.
		/// </summary>
		/// <remarks>
		/// If this property is set to <b>True</b> and the <see cref="Pen"/> property is not <b>null</b>, then the pen will be disposed by chart.
		/// </remarks>
		[C1Description("Gets or sets a value indicating whether the pen should be disposed by chart.")]
		public bool DisposePen
		{
			get { return m_disposePen; }
			set { m_disposePen = value; }
		}

		/// <summary>
		/// Gets bounds in that data series will be plotted.
		/// </summary>
		[C1Description("Gets bounds in that data series will be plotted.")]
		public RectangleF Bounds
		{
			get { return m_rect; }
		}

		/// <summary>
		/// Gets a value indicating whether the legend item is drawing.
		/// </summary>
		[C1Description("Gets a value indicating whether the legend item is drawing.")]
		public bool IsLegend
		{
			get { return m_isLegend; }
		}

		/// <summary>
		/// Disposes only the objects the flags say the chart owns. Null brushes and pens are
		/// skipped, so a handler that assigns nothing causes no error.
		/// </summary>
		internal void Dispose()
		{
			if (this.DisposeBrush && this.Brush != null)
			{
				this.Brush.Dispose();
			}
			if (this.DisposePen && this.Pen != null)
			{
				this.Pen.Dispose();
			}

		}
	}


	/// <summary>
	/// Specifies an attaching method of tick and axis label.
	/// </summary>
	[TypeConverter(typeof(AttachMethodData.TypeConverter))]
	public class AttachMethodData
	{
		/// <summary>
		/// The label notified when a property changes. With no owner the setters only store the
		/// value.
		/// </summary>
		private ChartLabel m_owner;
		internal void NotifyChanges()
		{
			if (m_owner != null)
				m_owner.NotifyChanges();
		}

		/// <summary>
		/// -1 means "not set" for both the indices and the coordinates. A real coordinate of -1.0
		/// therefore cannot be told apart from the unset value.
		/// </summary>
		private int m_group = -1;
		private int m_series = -1;
		private int m_index = -1;
		private double m_X = -1.0;
		private double m_Y = -1.0;

		/// <summary>
		/// Initializes a new instance of the <see cref="AttachMethodData"/> class.
		/// </summary>
		public AttachMethodData()
		{
		}

		internal AttachMethodData(ChartLabel owner)
		{
			m_owner = owner;
		}

		internal void setOwner(ChartLabel owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Copies only the attachment values. The owner stays unchanged, and no change notification
		/// is raised.
		/// </summary>
		internal void fromOther(AttachMethodData other)
		{
			m_group = other.m_group;
			m_series = other.m_series;
			m_index = other.m_index;
			m_X = other.m_X;
			m_Y = other.m_Y;
		}

		/// <summary>
		/// Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment.
		/// </summary>
		[C1Description("Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int GroupIndex
		{
			get { return m_group; }
			set
			{
				// Each setter stores the value and then notifies the owner label, so setting
				// several properties in a row raises one notification each.
				m_group = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment.
		/// </summary>
		[C1Description("Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int SeriesIndex
		{
			get { return m_series; }
			set
			{
				m_series = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment.
		/// </summary>
		[C1Description("Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int PointIndex
		{
			get { return m_index; }
			set
			{
				m_index = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment.
		/// </summary>
		[C1Description("Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double X
		{
			get { return m_X; }
			set
			{
				m_X = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment.
		/// </summary>
		[C1Description("Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Y
		{
			get { return m_Y; }
			set
			{
				m_Y = value;
				this.NotifyChanges();
			}
		}

		internal bool isEqual(AttachMethodData dc)
		{
			// Compares the doubles exactly and ignores the owner. Two instances holding the same
			// values on different labels count as equal.
			return (dc.m_X == m_X &&
							dc.m_Y == m_Y &&
							dc.m_index == m_index &&
							dc.m_series == m_series &&
							dc.m_group == m_group);
		}



		/// <summary>
		/// Converts <see cref="AttachMethodData"/> to a string and converts a string to 
		/// <see cref="AttachMethodData"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				// The context target is created before the base parser fills it in, so the string
				// is parsed into an AttachMethodData instance and not into some other type.
				object objTarget = CreateContextObject(obj, typeof(AttachMethodData));

				return base.ObjFromString(objTarget, str);
			}
		}
	}
}
