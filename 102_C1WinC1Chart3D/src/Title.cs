using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1ChartBase;
using C1.Win.C1Chart3D;
using C1.Util.Styles;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Encapsulates the data about a title.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Title
	{
		private C1.Win.C1ChartBase.baseChartTitle m_title;
		/// <summary>
		/// Created on first access to Style and then reused, so the wrapper stays the same object
		/// for the designer.
		/// </summary>
		private C1.Win.C1Chart3D.Style l_style;
		internal Title( C1.Win.C1ChartBase.baseChartTitle title )
		{
			m_title = title;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the CompassStye indicating the general positioning of the title.
		/// </summary>
		[C1Description("Gets or sets the general positioning of the object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.C1ChartBase.CompassEnum Compass
		{
			get
			{
				// The two compass enums are cast by numeric value and must stay aligned.
				return (CompassEnum)m_title.Compass;
			}
			set
			{
				m_title.Compass = (C1.Win.C1ChartBase.CompassEnum)value;
			}
		}
		/// <summary>
		/// Gets or sets the location of this title in chart control client coordinates.  Modifying this value
		/// will change LocationDefault.
		/// </summary>
		[C1Description("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Point Location
		{
			get
			{
				return m_title.Location;
			}
			set
			{
				m_title.Location = value;
			}
		}
		/// <summary>
		/// Gets or sets the size of this title in chart control client coordinates.  Modifying this value
		/// will change SizeDefault.
		/// </summary>
		[C1Description("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Size Size
		{
			get
			{
				return m_title.Size;
			}
			set
			{
				m_title.Size = value;
			}
		}
		/// <summary>
		/// Gets or sets a default fixed location for this title.  (-1,-1) indicates no set default location.
		/// </summary>
		[C1Description("Gets or sets the default location of the object.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Point LocationDefault
		{
			get
			{
				return m_title.LocationDefault;
			}
			set
			{
				m_title.LocationDefault = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if LocationDefault property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeLocationDefault()
		{
			// (-1,-1) marks no default location, so only other points are serialized.
			return (LocationDefault != new Point(-1,-1));
		}
		/// <summary>
		/// Gets or sets a default fixed size for this title, or (-1,-1) if not set.
		/// </summary>
		[C1Description("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Size SizeDefault
		{
			get
			{
				return m_title.SizeDefault;
			}
			set
			{
				m_title.SizeDefault = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if SizeDefault property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeSizeDefault()
		{
			// (-1,-1) marks no default size; any other value is written out.
			return SizeDefault != new Size(-1,-1);
		}
		/// <summary>
		/// Gets or sets the primary text of this title.
		/// </summary>
		[C1Description("Gets or sets the primary text of the object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.String Text
		{
			get
			{
				return m_title.Text;
			}
			set
			{
				m_title.Text = value;
			}
		}
		/// <summary>
		/// Gets the Style for this title.
		/// </summary>
		[C1Description("Gets the object style.  A object's style usually inherits from its parent object ")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public C1.Win.C1Chart3D.Style Style
		{
			get
			{
				// A null result from newStyleFromBaseStyle is not cached, so it is retried on each
				// access.
				if( l_style == null )
				{
					l_style = C1.Win.C1Chart3D.Style.newStyleFromBaseStyle(m_title.Style);
				}
				return l_style;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if Style property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeStyle()
		{
			// Reads the base style directly, so this does not create the lazy wrapper.
			return m_title.Style.isSpecialized();
		}
		/// <summary>
		/// Resets Style to it default value.
		/// </summary>
		public void ResetStyle()
		{
			// Clears the base style's own values; the cached wrapper still points to the same base
			// style.
			m_title.Style.clearSpecialization();
		}
		/// <summary>
		/// Gets or sets whether this title is drawn.
		/// </summary>
		[C1Description("Gets or sets the object visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get
			{
				return m_title.Visible;
			}
			set
			{
				m_title.Visible = value;
			}
		}
		#endregion

		/// <summary>
		/// Direct access to m_title.  Use with extreme caution.
		/// </summary>
		internal C1.Win.C1ChartBase.baseChartTitle baseTitle
		{
			get{ return m_title; }
		}
	}
}
