using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Win.C1Chart3D
{
	/// <summary>	
	/// This class is a container for projection data. It stores information for
	/// displaying the volcano chart projected on one of the three surfaces:
	/// back, left, or floor.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DProjection : Notifier
	{
		internal bool m_isContoured;
		internal bool m_isZoned;

		internal Chart3DProjection( INotifyChanges owner ) : base(owner)
		{}
		
		internal Chart3DProjection() : base(null)
		{}

		[DefaultValue(false), XmlAttribute, 
		 C1Description("Gets or sets whether projected contours are to be drawn.")]
		public bool IsContoured
		{
			get{ return m_isContoured; }
			set{ m_isContoured = value;	NotifyChanges(); }
		}

		[DefaultValue(false), XmlAttribute, 
		 C1Description("Gets or sets whether the chart is zoned.")]
		public bool IsZoned
		{
			get{ return m_isZoned; }
			set{ m_isZoned = value;	NotifyChanges(); }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override void NotifyChanges()
		{
			// Assumes the owner is a Chart3DArea; any other non-null owner makes the cast throw.
			// Changes are routed to the first group's contour, so that group must exist.
			Chart3DArea area = (Chart3DArea)m_owner;
			
			if(area != null)
				area.m_groups[0].Contour.NotifyChanges();
		}

		/// <summary>
		/// True when either projected contours or zones are on.
		/// </summary>
		internal bool isComplex
		{
			get
			{ 
				return m_isContoured || m_isZoned; 
			}
		}

		/// <summary>
		/// Provides a type converter to convert Projection object to and from various 
		/// type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal class Converter : c1ChartToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				object ctx = CreateContextObject(obj, typeof(Chart3DProjection));
				return base.ObjFromString(ctx, str);
			}
		}
	}
}
