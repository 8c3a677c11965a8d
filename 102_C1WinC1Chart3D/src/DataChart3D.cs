using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{	
	/// <summary>
	/// These arguments carry no data.
	/// </summary>
	internal class Chart3DDataEventArgs : EventArgs
	{
		public Chart3DDataEventArgs() :base(){}
	}

	/// <summary>
	/// This class contains specified series of data for one chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGroups : INotifyChanges
	{
		
		/// <summary>
		/// Owner chart control.
		/// </summary>
		internal C1Chart3D m_chart;

		/// <summary>
		/// Data has been changed handler.
		/// </summary>
		internal event DataChangeEventHandler DataChanged;

		/// <summary>
		/// Data has been changed event.
		/// </summary>
		internal void OnDataChanged(Chart3DDataEventArgs e)
		{
			// Handlers run first, and then the chart is told to redraw.
			if(DataChanged != null)
			{
				this.DataChanged(this, e);
			}

			// Count is checked first, because indexing an empty collection would create a default
			// group as a side effect.
			if(ChartGroupsCollection.Count > 0)
			{
				if(m_groups[0].Contour.IsContoured || m_groups[0].Contour.IsZoned)
				{
					// While contours or zones are shown, the contour raises the change instead,
					// and the return skips the plain repaint.
					m_groups[0].Contour.NotifyChanges();
					return;
				}
			}
			this.NotifyChanges();
		}

		/// <summary>
		/// Groups collection.
		/// </summary>
		internal Chart3DGroupsCollection m_groups = new Chart3DGroupsCollection();
		internal Chart3DContourStyles m_conStyles = new Chart3DContourStyles();
		internal Chart3DDataLabelsCollection m_rowLabels = new Chart3DDataLabelsCollection();
		internal Chart3DDataLabelsCollection m_columnLabels = new Chart3DDataLabelsCollection();
		internal Chart3DStylesCollection m_styles = new Chart3DStylesCollection();

		/// <summary>
		/// Creates a new Chart3DGroups using specified owner chart.
		/// </summary>
		/// <param name="chart">Owner chart.</param>
		internal Chart3DGroups(C1Chart3D chart)
		{
			this.m_chart = chart;
			// The label and style collections are bound to this object, so their change notices
			// repaint this chart.
			this.m_groups.Parent = this;
			m_rowLabels.Owner = this;
			m_columnLabels.Owner = this;
			m_styles.Owner = this;
		}

		/// <summary>
		/// Owner chart control.
		/// </summary>
		internal C1Chart3D chart
		{
			get { return this.m_chart; }
			set { this.m_chart = value; }
		}

		/// <summary>
		/// Causes the chart object to be repainted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// This marks the chart dirty and queues a repaint. It does nothing while no chart is
			// attached.
			if(m_chart != null)
			{
				m_chart.Dirty =true;
				m_chart.Invalidate();
			}
		}

		internal void _setDefaultData()
		{
			// Indexing group 0 creates the default group if the collection is still empty.
			this.m_groups[0].ChartData.initDefaultData();
		}

		/// <summary>
		/// Gets chart groups collection.
		/// This object was introduced to handle the problem of serializing 
    /// the inner chart Chart3DGroups[].
		/// </summary>
		[C1Description("Gets chart groups collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DGroupsCollection ChartGroupsCollection
		{
			get { return m_groups; }
		}

		/// <summary>
		/// Gets the chart group object with the specified index.
		/// </summary>
		public Chart3DGroup this[int index]
		{
			get 	
			{ 
				return this.m_groups[index]; 
			}
			set 
			{
				this.m_groups[index] = value;
			}
		}

		/// <summary>
		/// Gets chart styles collection
		/// </summary>
		[C1Description("Gets contour styles collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DStylesCollection ChartStyles
		{
			get{return this.m_styles;}
		}

		/// <summary>
		/// Gets contour styles collection
		/// </summary>
		[C1Description("Gets contour styles collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DContourStyles ContourStyles
		{
			get{return this.m_conStyles;}
		}

		/// <summary>
		/// Gets rows labels collection.
		/// </summary>
		[C1Description("Gets row labels collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection RowLabels
		{
			get {return this.m_rowLabels;}
		}

		/// <summary>
		/// Gets columns labels collection.
		/// </summary>
		[C1Description("Gets column labels collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get {return this.m_columnLabels;}
		}

		/// <summary>
		/// Gets the chart group with the index of zero.
		/// </summary>
		[C1Description("Gets chart group")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DGroup Group0
		{
			get
			{
				// The first read creates the default group when none exists.
				return this[0];
			}
		}
	}
}
