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
	/// Encapsulates rounding information for the border.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Rounding
	{
		/// <summary>
		/// Only the constructor sets this style, so every property reads and writes the base border
		/// of that style.
		/// </summary>
		C1.Win.C1ChartBase.baseChartStyle m_style;
		internal Rounding( C1.Win.C1ChartBase.baseChartStyle style )
		{
			m_style = style;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the radius of rounding for all corners of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets the radius of rounding for all corners of rectangle.")]
		public int All
		{
			get
			{
				// Setting All writes RadAll on the base border; how that affects the four corners
				// is decided there, and RefreshProperties.All makes the grid reread the corner
				// values.
				return m_style.Border.RadAll;
			}
			set
			{
				m_style.Border.RadAll = value;
			}
		}
		/// <summary>
		/// Gets or sets the radius of rounding for left top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets the radius of rounding for left top corner of rectangle.")]
		public int LeftTop
		{
			get
			{
				return m_style.Border.RadLeftTop;
			}
			set
			{
				m_style.Border.RadLeftTop = value;
			}
		}
		/// <summary>
		/// Gets or sets the radius of rounding for left bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets the radius of rounding for left bottom corner of rectangle.")]
		public int LeftBottom
		{
			get
			{
				return m_style.Border.RadLeftBottom;
			}
			set
			{
				m_style.Border.RadLeftBottom = value;
			}
		}
		/// <summary>
		/// Gets or sets the radius of rounding for right top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets the radius of rounding for right top corner of rectangle.")]
		public int RightTop
		{
			get
			{
				return m_style.Border.RadRightTop;
			}
			set
			{
				m_style.Border.RadRightTop = value;
			}
		}
		/// <summary>
		/// Gets or sets the radius of rounding for right bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets or sets the radius of rounding for right bottom corner of rectangle.")]
		public int RightBottom
		{
			get
			{
				return m_style.Border.RadRightBottom;
			}
			set
			{
				m_style.Border.RadRightBottom = value;
			}
		}

		/// <summary>
		/// Return rounding radius in format "LeftTop, RightTop, RightBottom, LeftBottom".
		/// </summary>
		public override string ToString()
		{
			// Values are listed clockwise from the top left corner, separated by commas without
			// spaces, for example "5,0,5,0".
			return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);
		}
		#endregion
	}
}
