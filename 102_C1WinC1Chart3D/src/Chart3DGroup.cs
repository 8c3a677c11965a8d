using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// This class represents a chart chartGroup. 
	/// </summary>
  
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGroup : INotifyChanges
	{
		/// <summary>
		/// setOwner dereferences this, so the group needs a parent before it is bound.
		/// </summary>
		private Chart3DGroups m_parent;

    /// <summary>
    /// Default constructor.
    /// </summary>
    internal Chart3DGroup()
		{
		}

		/// <summary>
		/// Creates new chart group with the specified parameters.
		/// </summary>
		/// <param name="groups">Parent groups collection.</param>
		/// <param name="name">Chart chartGroup name.</param>
		internal Chart3DGroup(Chart3DGroups groups, string name)
		{
			// The parent must be set before setOwner, which reads m_parent.chart.
			m_parent = groups; 
			m_name = name;
			this.setOwner();
		}

		/// <summary>
		/// Sets owner component.
		/// </summary>
		internal void setOwner()
		{
			if (m_surface == null)
			{
				m_surface = new Chart3DSurface();
			}

			if (m_bar == null)
			{
				// The bar and the contour receive the data here and again below. A data object
				// replaced after construction still reaches them on the next call.
				m_bar = new Chart3DBar(this, m_data);
			}

			if (m_elevation == null)
			{
				m_elevation  = new Chart3DElevation(this);
			}

			if (m_contour == null)
			{
				m_contour = new Chart3DContour(this, m_data);
			}
			m_surface.Owner = this;
			m_bar.Owner = this;
			m_bar.Data = m_data;
			m_elevation.Owner = this;
			m_contour.Owner = this;
			m_contour.Data = m_data;

			// The data gets its chart control link before any change notice it raises.
			m_data.mCtrl = m_parent.chart;

			// The data raises a change notice only when a set is loaded and the chart keeps data
			// persistence.
			if(m_data.Set != null && !m_data.mCtrl.m_excludeDataPersistence)
			{
				m_data.NotifyChanges();
			}
		}

		/// <summary>
		/// Called by Chart ControlDesigner.
		/// </summary>
		internal Chart3DGroups Parent
		{
			get {return this.m_parent;} 
			set 
			{
				this.m_parent = value; 
				// Reparenting reruns setOwner, which rebinds every sub-object to this group and
				// its chart.
				this.setOwner();
			}
		}

		Chart3DSurface m_surface;
		/// <summary>
		/// Gets the surface object.
		/// </summary>
    [C1Description("Gets the surface object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DSurface Surface
		{
			get {return m_surface;}
			set {m_surface = value;}
		}

		/// <summary>
		/// Determines whether the Surface member should be serialized.
		/// </summary>
		/// <returns>true if should be serialized, otherwise, returns false.</returns>
		public bool ShouldSerializeSurface()
		{
			// The designer serializer calls this, so a surface in its default state is not
			// written.
			return (!this.m_surface.IsDefault());
		}

		Chart3DBar m_bar;
		/// <summary>
		/// Gets the bar object.
		/// </summary>
    [C1Description("Gets the bar object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DBar Bar
		{
			get { return m_bar; }
			set {m_bar = value;}
		}

		/// <summary>
		/// Determines whether the Bar member should be serialized.
		/// </summary>
		/// <returns>true if should be serialized, otherwise, returns false.</returns>
		public bool ShouldSerializeBar()
		{
			return (!this.m_bar.IsDefault());
		}

		Chart3DElevation m_elevation;
		/// <summary>
		/// Gets the elevation object.
		/// </summary>
    [C1Description("Gets the elevation object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DElevation Elevation
		{
			get { return m_elevation; }
			set {m_elevation = value;}
		}


		/// <summary>
		/// Determines whether the Elevation member should be serialized.
		/// </summary>
		/// <returns>true if should be serialized, otherwise, returns false.</returns>
		public bool ShouldSerializeElevation()
		{
			return (!this.m_elevation.IsDefault());
		}

		Chart3DContour m_contour;
		/// <summary>
		/// Gets the contour object.
		/// </summary>
    [C1Description("Gets the contour object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DContour Contour
		{
			get { return this.m_contour; }
			set {m_contour = value;}
		}

		/// <summary>
		/// Determines whether the Contour member should be serialized.
		/// </summary>
		/// <returns>true if should be serialized, otherwise, returns false.</returns>
		public bool ShouldSerializeContour()
		{
			return (!this.m_contour.IsDefault());
		}
 
		Chart3DTypeEnum m_chartType = Chart3DTypeEnum.Surface;
		/// <summary>
		/// Gets or sets type of chart.
		/// </summary>
    [C1Description("Gets or sets type of chart"), DefaultValue(Chart3DTypeEnum.Surface)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Chart3DTypeEnum ChartType
		{
			get { return this.m_chartType; }
			set 
			{
				// Assigning the same type does nothing, so no refresh or redraw happens.
				if(this.m_chartType != value)
				{
					this.m_chartType = value;
					// The data and the axes are refreshed before the redraw request, so the redraw
					// sees the new type.
					this.RefreshData();

					if(this.m_contour != null)
					{
						// While contours or zones are shown, the change is raised through the
						// contour instead of the group. The return keeps the group notice from
						// firing as well.
						if(this.m_contour.IsContoured || this.m_contour.IsZoned)
						{
							this.m_contour.NotifyChanges();
							return;
						}
					}

					this.NotifyChanges();
				}				
			}
		}

		/// <summary>
		/// Refreshes chart data.
		/// </summary>
		internal void RefreshData()
		{
			// The data set is refreshed first, so the axis parameters are then computed from the
			// new data. Setting bRecalc makes the view rebuild its matrices.
			if (this.ChartData != null && ChartData.Set != null)
			{
				this.ChartData.Set.Refresh();
			}
			if (this.m_parent != null && !m_parent.chart.m_excludeDataPersistence)
			{
				this.m_parent.chart.ChartArea.AxisX.calculateParameters();
				this.m_parent.chart.ChartArea.AxisY.calculateParameters();
				this.m_parent.chart.ChartArea.AxisZ.calculateParameters();
				this.m_parent.chart.ChartArea.View.bRecalc = true;
			}
		}

		/// <summary>
		/// Informs the kernel to recalc all the view matrixes.
		/// Called by anyone of the style property.
		/// </summary>
		internal void RecalcView()
		{
			// This only sets the recalculation flag and does not request a repaint. Any missing
			// link in the chain makes it a no-op.
			if (this.m_parent != null)
				if(this.m_parent.chart!=null)
					if(this.m_parent.chart.ChartArea!=null)
						if(this.m_parent.chart.ChartArea.View!=null)
							this.m_parent.chart.ChartArea.View.bRecalc = true;		
		}

		Chart3DData m_data = new Chart3DData();
		/// <summary>
		/// Gets the chart data object.
		/// </summary>
    [C1Description("Gets the chart data object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DData ChartData
		{
			get
			{
				// While the chart excludes data persistence, the data reads as null so that it is
				// not saved, and any incoming data is dropped.
				if(m_parent != null && m_parent.m_chart != null && m_parent.m_chart.m_excludeDataPersistence)
				{
					return null;
				}
				return this.m_data;
			}
			set
			{
				if(m_parent != null && m_parent.m_chart != null && m_parent.m_chart.m_excludeDataPersistence)
				{
					this.m_data = null;
					return;
				}
				this.m_data = value;
			}
		}

		/// <summary>
		/// Informs the chart control to refresh its data and redraw itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Change notices travel to the groups object, which repaints the chart. Without a
			// parent, nothing happens.
			if(this.m_parent != null) 
			{
				this.m_parent.NotifyChanges();
			}
		}

		private string m_name = "";
		/// <summary>
		/// String description of the object state:
		/// </summary>
		/// <returns>String description.</returns>
		public override string ToString()
		{
			return "Chart3DGroup";
		}
	}
}
