using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using C1.Win.C1Chart;

namespace C1.Win.C1ChartBase
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public abstract class baseChartArea : baseChartRect
	{
		/// <summary>
		/// New plot areas align their text to the top and dock west. When there is a chart style,
		/// it is marked as the default style.
		/// </summary>
		internal baseChartArea(baseChartStyle c1Style, iChartRect ctrl) : base(c1Style, ctrl)
		{
			if (Style != null)
			{
				Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
			}
			m_compass = CompassEnum.West;
			m_visible = true;
			m_regionCode = 5;
			if(m_ChartStyle != null)
				m_ChartStyle.setAsDefaultStyle();
		}

		internal C1.Util.Styles.Style AddStyle(string sname)
		{
			return m_ChartStyle.utilStyle().GetContext().AddStyle(sname, m_ChartStyle.utilStyle());		
		}

		[ Browsable(false), EditorBrowsable(EditorBrowsableState.Never) ]
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			int cx = SizeDefault.Width;
			int cy = SizeDefault.Height;
			int left = LocationDefault.X;
			int top = LocationDefault.Y;

			if (left > 0)
				left = (int)(left*DrawFactor.Width);
			if (cx > 0)
				cx = (int)(cx*DrawFactor.Width);
			if (top > 0)
				top = (int)(top*DrawFactor.Height);
			if (cy > 0)
				cy = (int)(cy*DrawFactor.Height);
			
			int m = _calculateRectMargin(r.Width, r.Height);

            if (cx < 0 || cy < 0) // if one of the sizes (width or height) is not specified or is a negative value
            {
                if (cx < 0)  // width is not specified, get it automatically
                    cx = r.Width - (2 * m);
                if (cy < 0) // height is not specified, get it automatically
                    cy = r.Height - (2 * m);
            }
            if (left < 0 || top < 0) //if one of x or y coordinates is not specified
            {
                if (left < 0)
                    left = r.Left + m;
                if (top < 0)
                    top = r.Top + m;
            }

			m_location.X = left;
			m_location.Y = top;
			m_size.Width = cx;
			m_size.Height = cy;
		}
	}
}
