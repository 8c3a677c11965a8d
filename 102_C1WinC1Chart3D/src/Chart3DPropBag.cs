/*
 * Bridges a C1Chart3D and its saved XML form, working in two modes. A bag built with an owner
 * chart acts as a live view: most getters return the chart's own axes, view, collections and
 * flags, and the ShouldSerialize methods leave out parts that are still at their defaults. A bag
 * built without an owner starts with empty containers that a deserializer fills. initChart then
 * runs on the owner-bound bag and copies the filled bag's fields into the chart inside one batch
 * update. endLoad resets the chart's batch counter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using C1.Win.C1ChartBase;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	[System.ComponentModel.Browsable( false )]
	internal class Chart3DPropBag : baseChartPropBag
	{
		/// <summary>
		/// Only the owner and the named-style collection are set here; the axis, view and
		/// collection fields stay null, so every getter must take the owner branch while m_owner is
		/// set.
		/// </summary>
		public Chart3DPropBag( C1Chart3D owner ) : base()
		{
			m_owner = owner;
			m_namedStyles = new NamedStyleCollection(owner);
		}

		/// <summary>
		/// Builds the deserialization target: each container exists, so loaded XML has somewhere to
		/// go, and initChart later reads these fields directly from this bag.
		/// </summary>
		public Chart3DPropBag() : base()
		{
			m_axisX = new Chart3DAxis();
			m_axisY = new Chart3DAxis();
			m_axisZ = new Chart3DAxis();

			m_view = new Chart3DView();
			m_conStyles = new Chart3DContourStyles();
			m_groups = new Chart3DGroupsCollectionSerializer();
			m_labels = new Chart3DLabelsCollection();
			m_styles = new Chart3DStylesCollection();
			m_rowLabels = new Chart3DDataLabelsCollection();
			m_columnLabels = new Chart3DDataLabelsCollection();
			m_namedStyles = new NamedStyleCollection();
		}

		/// <summary>
		/// Sets the serializer's TargetTypes to a fixed string before it is used.
		/// </summary>
		public override void adjustSerializer( C1.Win.C1ChartBase.Serializer sz )
		{
			sz.TargetTypes = "C1.Win.C1Chart";
		}

		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue("")]
		public string Version
		{
			// With an owner this reports the chart's assembly file version and ignores any set
			// value; without one it returns what was read from XML, or empty if the attribute was
			// absent.
			get { 
					if(m_owner != null)
					{
						return m_owner.getAssemblyFileVersionString();
					}
					return m_version;
			}

			set	{ m_version = value; }
		}

		#region Axis serialization

		/// <summary>
		/// Same pattern as every axis, view and collection property below: the owner branch returns
		/// the chart's live object, and the other branch returns the copy filled during loading.
		/// </summary>
		public Chart3DAxis AxisX
		{
			get	{
					if(m_owner != null)
						return m_owner.ChartArea.AxisX;

					return m_axisX;
				}

			set	{ m_axisX = value; }
		}

		/// <summary>
		/// Standard ShouldSerialize pattern: the axis is left out of the output while it still has
		/// its default settings.
		/// </summary>
		public bool ShouldSerializeAxisX( )
		{
			return (AxisX.IsDefault() !=  true);
		}

		public Chart3DAxis AxisY
		{
			get	{
					if(m_owner != null)
						return m_owner.ChartArea.AxisY;

					return m_axisY;
				}

			set	{ m_axisY = value; }
		}

		public bool ShouldSerializeAxisY( )
		{
			return (AxisY.IsDefault() !=  true);
		}

		public Chart3DAxis AxisZ
		{
			get	{ 
					if(m_owner != null)
						return m_owner.ChartArea.AxisZ;

					return m_axisZ;
				}

			set	{ m_axisZ = value; }
		}

		public bool ShouldSerializeAxisZ( )
		{
			return (AxisZ.IsDefault() !=  true);
		}

		#endregion

		#region View serialization

		public Chart3DView View
		{
			get	{ 
					if(m_owner != null)
						return m_owner.ChartArea.View;

					return m_view;
				}
			
				set	{ m_view = value; }
		}

		[DefaultValue("")]
		public string ViewRect
		{
			// Writes View.m_view2d as four invariant-culture numbers separated by single spaces,
			// e.g. X=10, Y=20, W=300.5, H=200 gives "10 20 300.5 200"; it is empty when the view
			// reports nothing to save.
			get { 
				if(View.ShouldSerializeViewRect())
				{
					RectangleF rView = View.m_view2d;
					return string.Join(" ", new string[] {rView.X.ToString(CultureInfo.InvariantCulture), rView.Y.ToString(CultureInfo.InvariantCulture),
															  rView.Width.ToString(CultureInfo.InvariantCulture), rView.Height.ToString(CultureInfo.InvariantCulture)} );
				}

				return string.Empty;
			}
			// Null or empty input is ignored.
			set{
				if(value != null && value.Length > 0)
				{
					// Splitting on a single space means a doubled space yields an empty token; any
					// count other than four leaves the view unchanged, while a non-numeric token
					// makes float.Parse throw.
					string[] tok = value.Split(new char[]{' '});

					if(tok.Length == 4)
					{
						float x = float.Parse(tok[0], CultureInfo.InvariantCulture);
						float y = float.Parse(tok[1], CultureInfo.InvariantCulture);

						float w = float.Parse(tok[2], CultureInfo.InvariantCulture);
						float h = float.Parse(tok[3], CultureInfo.InvariantCulture);

						// Without an owner this writes into the m_view created by the
						// parameterless constructor, so ViewRect must be read after View has been
						// filled.
						View.m_view2d = new System.Drawing.RectangleF(x, y, w, h);
					}
				}
			}
		}

		#endregion

		
		#region Groups Serialization

		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content), 
		 CollectionElementType(typeof(Chart3DGroup))]
		public Chart3DGroupsCollectionSerializer ChartGroupsCollection
		{
			// Keeps a separate serializer collection that mirrors the chart's groups. It takes the
			// chart collection's Parent and is refilled when its first element is not the chart's
			// first group. For example, an empty cache and three chart groups give all three added
			// in order.
			get{
				if(m_owner != null)
				{
					Chart3DGroupsCollection owner_groups = m_owner.ChartGroups.ChartGroupsCollection;
					
					if(m_groups == null)
						m_groups = new Chart3DGroupsCollectionSerializer();

					if(m_groups.Parent != owner_groups.Parent)
						m_groups.Parent = owner_groups.Parent;

					// Only the first elements are compared, so a cache whose first group still
					// matches is returned unchanged.
					if(m_groups.Count > 0 && owner_groups.Count > 0 && !m_groups[0].Equals(owner_groups[0]))
						m_groups.Clear();

					if(m_groups.Count == 0)
					{
						foreach (Chart3DGroup g in owner_groups)
							m_groups.Add(g);
					}
				}

				return m_groups;
			}

			set{ 
				m_groups = value; 
			}
		}


		#endregion

		#region Chart styles

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content), 
		 CollectionElementType(typeof(Chart3DStyle))]
		public Chart3DStylesCollection ChartStyles
		{
			get {
				if(m_owner != null)
					return m_owner.ChartGroups.ChartStyles;
				return m_styles;
			}
			
			set { m_styles = value; }
		}

		#endregion
		#region ContourStyles Serialization

		/// <summary>
		/// ContourStyles is written only when it differs from its default state, as checked by
		/// ShouldSerializeContourStyles below.
		/// </summary>
		public Chart3DContourStyles ContourStyles
		{
			get	{
					if(m_owner != null)
						return m_owner.ChartGroups.ContourStyles;
					return m_conStyles;
				}

			set	{ m_conStyles =	value; }
		}

		public bool ShouldSerializeContourStyles()
		{
			return  !this.ContourStyles.IsDefault();
		}

		#endregion

		#region Chart labels

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content), 
		 CollectionElementType(typeof(Chart3DLabel))]
		public Chart3DLabelsCollection LabelsCollection
		{
			get	{
					if(m_owner != null)
						return m_owner.ChartLabels.LabelsCollection;

					return m_labels;
				}
				
			set{ m_labels = value; }
		}

		#endregion

		#region Row/Column labels Serialization

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content), 
		 CollectionElementType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection RowLabels
		{
			get	{
					if(m_owner != null)
						return m_owner.ChartGroups.RowLabels ;
					return m_rowLabels ;
				}

			set	{ m_rowLabels = value; }
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content), 
		 CollectionElementType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get{
					if(m_owner != null)
						return m_owner.ChartGroups.ColumnLabels;
					return m_columnLabels;
				}

			set{ m_columnLabels = value; }
		}

		#endregion

		#region Styles serialization

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content), 
		 CollectionElementType(typeof(NamedStyle))]
		public NamedStyleCollection StyleCollection
		{
			get	{ 
				// SetStyles refreshes the collection each time it is read. There is no setter, so
				// loading adds entries into the collection created by a constructor.
				m_namedStyles.SetStyles();
				return m_namedStyles; 
			}
		}

		#endregion

		#region Chart rectangles serialization

		public LegendData LegendData
		{
			// With an owner, the reused data object is overwritten from the live legend on every
			// read; the footer, header and area properties work the same way.
			get{ 
				if(m_owner != null)
					m_legendData.fromRect(m_owner.Legend);
				return m_legendData; 
			}
			
			set{ m_legendData = value; }
		}

		public ChartRectData FooterData
		{
			get{
					if(m_owner != null)
						m_footerData.fromRect(m_owner.Footer.baseTitle);

					return m_footerData; 
				}

			set{ m_footerData = value; }
		}

		public ChartRectData HeaderData
		{
			get	{ 
					if(m_owner != null)
						m_headerData.fromRect(m_owner.Header.baseTitle);

					return m_headerData; 
				}

			set	{ m_headerData = value; }
		}

		public AreaData AreaData
		{
			get	{
					if(m_owner != null)
						m_areaData.fromRect(m_owner.ChartArea);
					
					return m_areaData; 
				}

			set	{ m_areaData = value; }
		}
		
		/// <summary>
		/// The area layout is written only when it differs from the defaults.
		/// </summary>
		public bool ShouldSerializeAreaData()
		{
			return  ! (this.AreaData.IsDefault());
		}

		#endregion

		#region Drawing Options

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(false)]
		public bool UseAntiAliasedGraphics
		{
			// The drawing flags follow the same pattern: the owner's live value is returned, and
			// the stored field is what initChart later applies.
			get{ 
				if(m_owner != null)
					return m_owner.UseAntiAliasedGraphics;

				return m_useAntiAliasedGraphics; 
			}

			set{ m_useAntiAliasedGraphics = value; }
		}

	
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(false)]
		public bool UseAntiAliasedText
		{
			get{ 
				if(m_owner != null)
					return m_owner.UseAntiAliasedText;

				return m_useAntiAliasedText;
			}

			set { m_useAntiAliasedText = value; }
		}


		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(false)]
		public bool UseGrayscale
		{
			get{ 
				if(m_owner != null)
					return m_owner.UseGrayscale;
				return m_useGrayscale;
			}

			set{ m_useGrayscale = value; }
		}

		#endregion

		/// <summary>
		/// Runs on the owner-bound bag: b is the filled bag, and its raw fields are pushed into
		/// m_owner.
		/// </summary>
		protected override void initChart(baseChartPropBag b)
		{
			Chart3DPropBag pb = null;
			if(b is Chart3DPropBag)
				pb = (Chart3DPropBag)b;
			
			// A bag of any other type returns before StartBatchUpdate, so the batch calls stay
			// paired.
			if(pb == null) return;

			m_owner.StartBatchUpdate();

			//set parameters to the chart
			m_owner.UseAntiAliasedText = pb.m_useAntiAliasedText;
			m_owner.UseAntiAliasedGraphics = pb.m_useAntiAliasedGraphics;
			m_owner.UseGrayscale = pb.m_useGrayscale;

			// The loaded styles collection is used by reference and given ChartGroups as its
			// parent.
			m_owner.ChartGroups.m_styles = pb.m_styles;
			m_owner.ChartGroups.m_styles.Parent = m_owner.ChartGroups;

			m_owner.ChartGroups.m_conStyles = pb.m_conStyles;
			// An empty loaded contour-style set is recalculated, so contours have styles to draw
			// with.
			if(m_owner.ChartGroups.ContourStyles.Styles.Count == 0)
				m_owner.ChartGroups.ContourStyles.Styles.calcStyles();

			//Charts
			m_owner.ChartGroups.ChartGroupsCollection.Clear();
			m_owner.ChartGroups.ChartGroupsCollection.Parent = m_owner.ChartGroups;

			foreach(Chart3DGroup g in pb.m_groups)
				m_owner.ChartGroups.m_groups.Add(g);

			if(m_owner.ChartGroups.ChartGroupsCollection.Count == 0)
				m_owner.ChartGroups._setDefaultData();

			m_owner.ChartGroups[0].RefreshData();

			// InteractionData is saved before SetView and written back after it, so the loaded
			// view cannot change it.
			string interactionData = m_owner.InteractionData;
			m_owner.ChartArea.SetView(pb.m_view);

			//set axis here to avoid rewritting values on axis
			m_owner.InteractionData = interactionData;

			// Each loaded axis is tagged with its role before SetAxis takes all three.
			pb.m_axisX.AxisType = AxisTypeEnum.AxisX;
			pb.m_axisY.AxisType = AxisTypeEnum.AxisY;
			pb.m_axisZ.AxisType = AxisTypeEnum.AxisZ;
			m_owner.ChartArea.Axes.SetAxis(pb.m_axisX, pb.m_axisY, pb.m_axisZ);
			
			// The row and column label collections are adopted and given ChartGroups as their
			// owner.
			m_owner.ChartGroups.m_columnLabels = pb.m_columnLabels;
			m_owner.ChartGroups.m_columnLabels.Owner = m_owner.ChartGroups;
			
			m_owner.ChartGroups.m_rowLabels = pb.m_rowLabels;
			m_owner.ChartGroups.m_rowLabels.Owner = m_owner.ChartGroups;
			
			m_owner.ChartLabels.m_labelsCollection = pb.m_labels;
			// The named styles become the chart's style context before the labels are bound to the
			// chart.
			m_owner.StyleContext = pb.m_namedStyles.GetStyles();
			m_owner.ChartLabels.setChart(m_owner);

			m_owner.ChartGroups[0].Contour.NotifyChanges();

			// Layout rectangles are applied after groups, axes and styles are in place.
			pb.FooterData.toRect(m_owner.Footer.baseTitle);
			pb.HeaderData.toRect(m_owner.Header.baseTitle);
			pb.LegendData.toRect(m_owner.Legend);
			pb.AreaData.toRect(m_owner.ChartArea);

			if (pb.LegendData.Visible)
			{
				m_owner.Legend.Visible = true;				
			}
			else
			{
				m_owner.Legend.Visible = false;
			}
				
			// A loaded empty or null format string keeps the legend's current format.
			if (!string.IsNullOrEmpty(pb.LegendData.FormatString))
			{
				m_owner.Legend.FormatString = pb.LegendData.FormatString;
			}

			// The control's BackColor, ForeColor and Font are brought in line with the style just
			// loaded; each one is set only when it differs.
			if (m_owner.BackColor != m_owner.Style.BackColor)
				m_owner.BackColor = m_owner.Style.BackColor;
			if (m_owner.ForeColor != m_owner.Style.ForeColor)
				m_owner.ForeColor = m_owner.Style.ForeColor;
			if (m_owner.Font != m_owner.Style.Font)
				m_owner.Font = m_owner.Style.Font;

			// Closes the batch opened above, so the chart updates once for the whole load.
			m_owner.EndBatchUpdate();
		}

		/// <summary>
		/// The counter is set to zero rather than decremented, which clears any batch nesting still
		/// open when loading ends.
		/// </summary>
		protected override void endLoad()
		{
			if(m_owner != null) 
				m_owner.m_batchUpdateCount = 0;
		}

		#region private vars

		/// <summary>
		/// Null in a bag built for deserialization; the getters and initChart depend on which
		/// constructor set it.
		/// </summary>
		private C1Chart3D m_owner;

		private string m_version = string.Empty;

		private Chart3DAxis m_axisX;
		private Chart3DAxis m_axisY;
		private Chart3DAxis m_axisZ;
		private Chart3DView m_view;

		/// <summary>
		/// These are created at declaration, so fromRect and toRect have targets in both modes.
		/// </summary>
		private LegendData m_legendData = new LegendData();
		private ChartRectData m_headerData = new ChartRectData();
		private ChartRectData m_footerData = new ChartRectData();
		private AreaData m_areaData = new AreaData();

		private Chart3DContourStyles m_conStyles;

		private Chart3DGroupsCollectionSerializer m_groups;

		private Chart3DLabelsCollection m_labels;

		private Chart3DStylesCollection m_styles;
		
		private Chart3DDataLabelsCollection m_rowLabels;

		private Chart3DDataLabelsCollection m_columnLabels;

		private NamedStyleCollection m_namedStyles;

		private bool m_useAntiAliasedText;
		private bool m_useAntiAliasedGraphics;
		private bool m_useGrayscale;
		#endregion
	}
}
