using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using C1.Util.Localization;
using C1.Util.Styles;

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Represents label collection.
	/// </summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class Chart3DLabels
	{
		#region fields

		private C1Chart3D m_chart;
		private baseChartStyle m_defStyle = null;

		#endregion fields

		#region internal methods and properties

		internal Chart3DLabelsCollection m_labelsCollection = new Chart3DLabelsCollection();

		/// <summary>
		/// Detaches the handler before swapping the style and attaches it again afterwards, so it
		/// is never subscribed twice.
		/// </summary>
		internal void setDefaultStyle(C1.Util.Styles.Style defStyle)
		{
			if (m_defStyle != null) {
				m_defStyle.StyleChanged -= new baseChartStyleEventHandler(onDefStyleChanged);
				m_defStyle.setStyle(defStyle);
			} else {
				m_defStyle = new baseChartStyle(defStyle);
			}
			m_defStyle.StyleChanged += new baseChartStyleEventHandler(onDefStyleChanged);
		}

		#endregion internal methods and properties

		#region ctors & initialization

		/// <summary>
		/// This constructor leaves the chart null; setChart must be called before NotifyChanges is
		/// used or default styles are needed.
		/// </summary>
		internal Chart3DLabels()
		{
			m_labelsCollection.m_labels = this;
		}
		internal Chart3DLabels(C1Chart3D chart)
		{
			m_chart = chart;
			// default style
			m_defStyle = new baseChartStyle(m_chart.AddStyle("LabelStyleDefault", m_chart.baseStyle));
			m_defStyle.BackColor = Color.Transparent;
			m_defStyle.StyleChanged += new baseChartStyleEventHandler(onDefStyleChanged);
			m_labelsCollection.m_labels = this;
		}
		#endregion

		#region public methods and properties
		/// <summary>
		/// Create new label and add it to the collection.
		/// </summary>
		/// <returns></returns>
		public Chart3DLabel AddNewLabel()
		{
			return LabelsCollection.AddNewLabel();
		}

		/// <summary>
		/// Removes the specified label.
		/// </summary>
		/// <param name="label"></param>
		public void Remove(Chart3DLabel label)
		{
			LabelsCollection.Remove(label);
		}

		#endregion public methods and properties

		#region internal methods and properties
		/// <summary>
		/// Re-initialises existing labels, for example after deserialisation, so they pick up the
		/// chart, a style and a name.
		/// </summary>
		internal void setChart(C1Chart3D chart)
		{
			m_chart = chart;
			LabelsCollection.m_labels = this;
			foreach (Chart3DLabel l in LabelsCollection) {
				LabelsCollection._initLabel(l);
			}
		}
		internal C1Chart3D mChart
		{
			get { return m_chart; }
		}
		internal int Count
		{
			get { return m_labelsCollection.Count; }
		}

		/// <summary>
		/// Walks the labels from last to first, so the label drawn on top (drawn last) wins the hit
		/// test. Returns -1 and region code 0 when no visible label is hit.
		/// </summary>
		internal int getLabelAtCoord(int xCoord, int yCoord, out int regionCode)
		{
			int lnum = this.Count;
			if (lnum > 0) {
				for (int n = lnum - 1; n >= 0; --n) {
					Chart3DLabel label = this[n];
					if (label.Visible) {
						// does not matter if label processes mouse events,
						// we need to know exact in what area the mouse is located (covering with other elements)
						int regionCode1 = label.getRegionCode(xCoord, yCoord);
						// A region code of 0 means the point lies outside this label.
						if (regionCode1 != 0) {
							regionCode = regionCode1;
							return n;
						}
					}
				}
			}
			regionCode = 0;
			return -1;
		}
		/// <summary>
		/// Gets the region code of the label at the specified point.
		/// </summary>
		/// <param name="xCoord">The X coordinate in pixels.</param>
		/// <param name="yCoord">The Y coordinate in pixels.</param>
		/// <returns>Returns the region code, or 0 if no label was hit.</returns>
		internal int getRegionCode(int xCoord, int yCoord)
		{
			int regionCode;
			getLabelAtCoord(xCoord, yCoord, out regionCode);
			return regionCode;
		}

		/// <summary>
		/// Gets the label index from the specified point coordinates.
		/// </summary>
		/// <param name="x">The X coordinate in pixels.</param>
		/// <param name="y">The Y coordinate in pixels.</param>
		/// <param name="labelIndex">The label index.</param>
		/// <returns>True if a label was hit, otherwise returns false.</returns>
		public bool LabelFromCoord(int x, int y, ref int labelIndex)
		{
			int position;
			// The region code is discarded; only the index is reported.
			labelIndex = getLabelAtCoord(x, y, out position);
			return (labelIndex >= 0);
		}

		/// <summary>
		/// Labels are drawn in collection order, so later labels paint over earlier ones.
		/// </summary>
		internal void DrawLabels(Graphics g, Rectangle r)
		{
			int lnum = m_labelsCollection.Count;
			if (lnum > 0) {
				for (int i = 0; i < lnum; ++i) {
					Chart3DLabel lab = this[i];
					if (lab != null && lab.Visible) {
						lab.Draw(g, r);
					}
				}
			}
		}
 
		#endregion internal methods and properties

		#region public methods

		/// <summary>
		/// Notify changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Throws if no chart has been set.
			m_chart.Invalidate();
		}
		#endregion public methods

		#region event handlers

		private void onDefStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			NotifyChanges();
		}
		#endregion event handlers

		#region public properties

		/// <summary>
		/// Gets the default label style 
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		internal baseChartStyle DefaultLabelStyle
		{
			get { return m_defStyle; }
		}

		/// <summary>
		/// Gets the default label style 
		/// </summary>
		[
		C1Description("Gets the default label style"),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style DefaultStyle
		{
			get { return m_chart.DefaultLabelStyle; }
		}

		/// <summary>
		/// Gets label collection.
		/// </summary>
		[
		C1Description("Gets label collection"),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Chart3DLabelsCollection LabelsCollection
		{
			get { return m_labelsCollection; }
		}

		#region indexing

		/// <summary>
		/// Get or set a label by its index in the collection.
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get
			{
				return m_labelsCollection[index];
			}
			set
			{
				m_labelsCollection[index] = value;
			}
		}

		/// <summary>
		/// Get a label by its name.
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get
			{
				return m_labelsCollection[name];
			}
		}

		#endregion indexing

		public override string ToString()
		{
			return LabelsCollection.Count.ToString(CultureInfo.CurrentCulture) + " label(s)";
		}

		#endregion public properties
	}
}
