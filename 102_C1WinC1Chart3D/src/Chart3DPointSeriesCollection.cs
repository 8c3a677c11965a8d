using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using C1.Util.Localization;
using C1.Win.C1Chart3D;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Class represents series of points of the 3D dataset.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DPointSeries
	{
		internal int m_index = -1;
		internal string m_label = "";
		internal Chart3DPoint[] m_points = (Chart3DPoint[])Array.CreateInstance(typeof(Chart3DPoint), 0);
		internal bool m_visible = true;
		internal int m_styleIndex = -1;
		internal int offset;
		internal Chart3DDataSetPoint m_set;
		internal bool m_connected;

		internal Chart3DStyle m_style;

		#region ** Constructors
		/// <summary>
		/// Initializes a new instance of Chart3DPointSeries class.
		/// </summary>
		public Chart3DPointSeries(){}

		internal Chart3DPointSeries(Chart3DDataSetPoint _set)
		{
			m_set = _set;
			// The series is not in the collection yet at this point, so IndexOf gives -1 here.
			// Index fills the value in later.
			m_index = m_set.SeriesCollection.IndexOf(this);
		}
		#endregion
		
		void NotifyChanges()
		{
			if(m_set != null)
				m_set.NotifyChanges();
		}

		public override string ToString()
		{ return m_label; }

		#region ** Series properties
		/// <summary>
		/// Gets the series point number.
		/// </summary>
		[C1Description("Gets the series point number.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.Xml.Serialization.XmlAttribute]
		public int Count
		{get{return npoints;}}

		/// <summary>
		/// Gets or sets the series label.
		/// </summary>
		[C1Description("Gets or sets the series label.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.Xml.Serialization.XmlAttribute]
		public string Label
		{
			get{return m_label;}
			set
			{
					m_label = value;
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the series style.
		/// </summary>
		[C1Description("Gets the series style.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DStyle Style
		{

			get
			{
				// Attached series read their style from the chart's shared style collection. A
				// detached series keeps a private style, which AddRange moves into the shared
				// collection.
				if (m_set != null && m_set.m_parent != null)
				{
					updateStyle();
					return m_set.m_parent.mCtrl.ChartGroups.ChartStyles.GetStyle(m_styleIndex);
				}
				else
				{
					if (m_style == null)
						m_style = new Chart3DStyle();
					return m_style;
				}
			}
		}
		/// <summary>
		/// Gets or sets the series visibility.
		/// </summary>
		[C1Description("Gets or sets the series visibility.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[System.Xml.Serialization.XmlAttribute]
		public bool Visible
		{
			get{return m_visible;}
			set
			{
				if(m_visible != value)
				{
					m_visible = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the series points are connected with lines.
		/// </summary>
		[C1Description("Gets or sets whether the series points are connected with lines.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[System.Xml.Serialization.XmlAttribute]
		public bool Connected
		{
			get{return m_connected;}
			set
			{
				if(m_connected != value)
				{
					m_connected = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets the series points.
		/// </summary>
		[C1Description("Gets the series points.")]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DPoint[] Points
		{
			get{return m_points;}
			set
				{
					m_points = value;
					if(m_set != null)
					{
						// The owning set rebuilds its flat point data from all of its series after
						// any change to points.
						m_set.rebuildFromSeries();
						m_set.NotifyChanges();
					}
				}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DPoint this[int i]
		{
			get{return m_points[i];}
			set 
			{
				// Assigning one element replaces the reference and triggers a full rebuild.
				// Changing a point's fields without assigning it back does not.
				m_points[i]=value;
				if(m_set != null)
				{
					m_set.rebuildFromSeries();
					m_set.NotifyChanges();
				}
			}
		}

		#endregion
		
		#region ** internal routine
		/// <summary>
		/// Gets real property, not copied for chart's series
		/// </summary>
		internal int npoints
		{
			get
			{
				if(m_points == null)
					return 0;
				return m_points.Length;
			}
		}

		internal int Index
		{
			get
			{
				if(m_index == -1 && m_set != null)
					// getting first property
					m_index = m_set.SeriesCollection.IndexOf(this);
				// A series that has been removed has m_set cleared by OnRemove, so its index is
				// reset to -1.
				if(m_set == null)			// if series is collected, def property will be -1
					m_index = -1;
				return m_index;
			}
		}

		[System.Xml.Serialization.XmlAttribute]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int StyleIndex
		{
			get{ return m_styleIndex;}
			set
			{
				m_styleIndex = value;
			}
		}

		internal Chart3DSymbolStyle SymbolStyle
		{
			get
			{
				updateStyle();
				// Assumes the series is attached to a set that has a parent control. A detached
				// series throws here.
				return m_set.m_parent.mCtrl.ChartGroups.ChartStyles.GetStyle(m_styleIndex).SymbolStyle;
			}
		}

		internal Chart3DLineStyle LineStyle
		{
			get
			{
				updateStyle();
				return m_set.m_parent.mCtrl.ChartGroups.ChartStyles.GetStyle(m_styleIndex).LineStyle;
			}
		}




		/// <summary>
		/// Update must be done by parent
		/// </summary>
		internal void updateStyle()
		{
			// Picks the lowest style index not used by any other series in the set. If every style
			// is taken, the next index past the end is used.
			if(m_styleIndex == -1)
			{
				Chart3DStylesCollection styles = null;
				if (m_set != null && m_set.m_parent != null && m_set.m_parent.mCtrl != null)
					styles = m_set.m_parent.mCtrl.ChartGroups.ChartStyles;
				if(styles != null)
				{
					for(int i=0;i<styles.Count;i++)
					{
						bool found=false;
						foreach(Chart3DPointSeries series in m_set.SeriesCollection)
						{
							if(series.m_styleIndex == i)
							{
								found = true;
								break;
							}
						}
						if(!found)
						{
							m_styleIndex = i;
							break;
						}
					}
				}
				if(m_styleIndex == -1 && styles != null)
					m_styleIndex = m_set.m_parent.mCtrl.ChartGroups.ChartStyles.Count;
			}
		}
		#endregion
	}

	/// <summary>
	/// Represents collection of Chart3DPointSeries class objects.
	/// </summary>
	[Editor(typeof(Chart3DPointSeriesCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DPointSeriesCollection : System.Collections.CollectionBase
	{
		internal Chart3DDataSetPoint m_set;
		internal Chart3DPointSeriesCollection(){}

		/// <summary>
		/// Gets Chart3DPointSeries at zero-based index.
		/// </summary>
		public Chart3DPointSeries this[int i]
		{get{return (Chart3DPointSeries)InnerList[i];}}

		/// <summary>
		/// Gets index of specific Chart3DPointSeries, in collection.
		/// </summary>
		/// <param name="series"></param>
		/// <returns></returns>
			public int IndexOf(Chart3DPointSeries series)
		{return List.IndexOf(series);}

		/// <summary>
		/// Adds a new instance of Chart3DPointSeries to the collection.
		/// </summary> 
		/// <param name="series">An instance of Chart3DPointSeries. </param>
		public int Add(Chart3DPointSeries series)
		{
			int ind = List.Add(series);
			_initSeries(series, ind);
			return ind;
		}

		/// <summary>
		/// Adds a new instance of Chart3DPointSeries to the collection in specified position
		/// </summary> 
		/// <param name="index">Zero-based position to insert. </param>
		/// <param name="series">An instance of Chart3DPointSeries. </param>
		public void Insert(int index, Chart3DPointSeries series)
		{
			List.Insert(index, series);
			_initSeries(series, index);
		}

		/// <summary>
		/// Determines if collection contains specific Chart3DPointSeries
		/// </summary>
		/// <param name="series"></param>
		/// <returns></returns>
		public bool Contains(Chart3DPointSeries series)
		{ return List.Contains(series); }

		/// <summary>
		/// Copies elements of the collection to the array, starting with index
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Chart3DPointSeries[] array, int index)
		{ List.CopyTo(array, index); }

		/// <summary>
		/// Removes specific Chart3DPointSeries from collection.
		/// </summary>
		/// <param name="series"></param>
		public void Remove(Chart3DPointSeries series)
		{ List.Remove(series); }

		/// <summary>
		/// Adds array of Chart3DPointSeries to the collection
		/// </summary>
		/// <param name="series"></param>
		public void AddRange(Chart3DPointSeries[] series)
		{
			int cnt = series == null ? 0 : series.Length;
			if(series == null || cnt == 0)
				return;
			// These items go straight into InnerList, so the OnInsert hooks never run. m_set and
			// the styles are therefore attached by hand below.
			InnerList.AddRange(series);
			// While the set is inserting, no rebuild happens. Series added during that time keep a
			// null m_set.
			if(m_set != null && !m_set.inserting)
			{
				for(int i=0;i<cnt;i++)
				{
					Chart3DPointSeries s = series[i];
					s.m_set = m_set;
					if( s.m_style != null && m_set.m_parent != null )
					{
						Chart3DStylesCollection styles = m_set.m_parent.mCtrl.ChartGroups.ChartStyles;
						// A style already in the shared collection is reused by its index.
						// Otherwise it is added, and the private copy is dropped.
						s.m_styleIndex = styles.IndexOf(s.m_style);
						if(s.m_styleIndex == -1)
							s.m_styleIndex = styles.Add(s.m_style);
						s.m_style = null;
					}
				}
				m_set.rebuildFromSeries();
				m_set.NotifyChanges();
			}
		}

		public void RemoveRange(int index, int count)
		{
			InnerList.RemoveRange(index, count);
			if(m_set != null && !m_set.inserting)
			{
				m_set.rebuildFromSeries();
				m_set.NotifyChanges();
			}
		}

		private string GetNewName()
		{
			string name = "";
			int ind = 0;
			while(true)
			{
				string n = "series " + ind.ToString();
				bool found = true;
				for(int i=0;i<Count;i++)
				{
					if(this[i]!= null && this[i].Label == n )
					{

						found = false;
						break;
					}
				}
				// Finds the first label "series N" not already in use. The search stops at
				// short.MaxValue, even if that label is taken, so the loop always ends.
				if(found || ind >= short.MaxValue)
				{
					name = n;
					break;
				}
				ind++;
			}
			return name;
		}

		private void _initSeries(Chart3DPointSeries s,  int n)
		{
			if(s.m_label.Length == 0)
			{
				s.m_label = GetNewName();
			}
		}

		protected override void OnInsert(int index, object value)
		{
			Chart3DPointSeries s = null;
			if (value is Chart3DPointSeries)
			{
				s = (Chart3DPointSeries)value;
				s.m_set = m_set;
			}
			// Runs for both Add and Insert, so unlabeled series get their name before the insert
			// completes.
			_initSeries(s, index);
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if(m_set != null && !m_set.inserting)
			{
				m_set.rebuildFromSeries();
				m_set.NotifyChanges();
			}
		}

		protected override void OnRemove(int index, object value)
		{
			if(value is Chart3DPointSeries)
				((Chart3DPointSeries)value).m_set = null;
			base.OnRemove (index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if(m_set != null && !m_set.inserting)
			{
				m_set.rebuildFromSeries();
				m_set.NotifyChanges();
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// Clearing clears the legend's series info and rebuilds the set's data.
			if(m_set != null && m_set.m_parent != null && m_set.m_parent.mCtrl != null)
			{
				if(m_set.m_parent.mCtrl.m_legend != null )
					m_set.m_parent.mCtrl.m_legend.clearSeriesInfo();
			}
			if(m_set != null && !m_set.inserting)
			{
				m_set.rebuildFromSeries();
				m_set.NotifyChanges();
			}
		}
	}
}
