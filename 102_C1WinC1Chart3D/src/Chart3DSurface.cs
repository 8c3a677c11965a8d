using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// The class that incapsulates data on the volcano chart's surface.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DSurface
	{
		/// <summary>
		/// Shared by every instance, because it is static.
		/// </summary>
		internal static float PixelSpread = 8f;

		internal int m_xMeshFilter;
		internal int m_yMeshFilter;

		internal Chart3DGroup m_owner;
		internal bool m_IsRowMeshShowing = true;
		internal bool m_IsColumnMeshShowing = true;

	
		internal Chart3DGroup Owner
		{
			set{ m_owner = value; }
		}
	
		internal Chart3DSurface()
		{
		}

		internal Chart3DSurface(Chart3DGroup owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Constructs an instance of <b>Chart3DSurface</b> giving the
		/// row and column mesh filters. 
		/// </summary>
		/// <param name="rowFilter">The mesh frequency. Draws one of this many row lines.</param>
		/// <param name="colFilter">The mesh frequency. Draws one of this many column lines.</param>	
		internal Chart3DSurface(int rowFilter, int colFilter)
		{
			// Column lines follow the X filter and row lines the Y filter, which is why the
			// arguments are swapped here.
			m_xMeshFilter = colFilter;
			m_yMeshFilter = rowFilter;
		}
		
		/// <summary>
		/// The mesh filter for top surface column mesh lines.
		/// </summary>
		[RefreshPropertiesAttribute(RefreshProperties.Repaint), 
			DefaultValue(0), XmlAttribute, C1Description("Gets or sets the frequency with which column mesh lines are drawn.")]
		public int ColumnMeshFilter
		{
			get
			{
				return m_xMeshFilter;
			}

			set
			{
				// Negative values are silently ignored rather than rejected with an exception.
				// Zero is the default.
				if(value < 0)
					return;

				// Recalculates and notifies only on a real change, which avoids redundant redraws.
				if( m_xMeshFilter != value)
				{
					m_xMeshFilter = value;
					if(m_owner != null)
						m_owner.RecalcView();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// The mesh filter for top surface row mesh lines.
		/// </summary>
		[RefreshPropertiesAttribute(RefreshProperties.Repaint),
			DefaultValue(0), XmlAttribute, C1Description("Gets or sets the frequency with which row mesh lines are drawn.")]
		public int RowMeshFilter
		{
			get
			{
				return m_yMeshFilter;
			}

			set
			{
				if(value < 0)
					return;

				if(m_yMeshFilter != value)
				{
					m_yMeshFilter = value;
					if(m_owner != null)
						m_owner.RecalcView();
					NotifyChanges();
				}
			}
		}

		[RefreshPropertiesAttribute(RefreshProperties.Repaint),
		 DefaultValue(true), XmlAttribute, C1Description("Gets or sets whether the row mesh lines are to appear.")]
		public bool IsRowMeshShowing
		{
			get{ return m_IsRowMeshShowing; }

			set
			{
				m_IsRowMeshShowing = value;
				NotifyChanges();
			}
		}


		[RefreshPropertiesAttribute(RefreshProperties.Repaint),
		DefaultValue(true), XmlAttribute, C1Description("Gets or sets whether the column mesh lines are to appear.")]
		public bool IsColumnMeshShowing
		{
			get{ return m_IsColumnMeshShowing; }

			set
			{
				m_IsColumnMeshShowing = value;
				NotifyChanges();
			}

		}

		private void NotifyChanges()
		{
			if(m_owner != null)
				m_owner.NotifyChanges();
		}

		/// <summary>
		/// True when every field holds its declared default. The property bag uses this kind of
		/// check to decide whether to write a value.
		/// </summary>
		internal bool IsDefault()
		{
			return 
			   ( m_xMeshFilter == 0 && m_yMeshFilter == 0 && 
				 m_IsRowMeshShowing == true && m_IsColumnMeshShowing == true);
		}

	}
}
