using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGridLines
	{
		private Chart3DAxis m_axis;

		internal Chart3DGridLines(Chart3DAxis axis)
		{
			this.SetOwner(axis);
		}

		internal void SetOwner(Chart3DAxis axis)
		{
			m_axis = axis;
		}

		///<summary>
		/// The Style used to draw the grid lines.
		/// </summary>
		[C1Description("Grid line style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DLineStyle Style 
		{
			// Grid lines hold no state of their own. Every property reads and writes the owning
			// axis, which must be set before first use.
			get
			{
				return m_axis.GridStyle;
			}
			set
			{
				m_axis.GridStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the XY-plane.
		/// </summary>
		[C1Description("Gets or sets whether grid lines are to appear on the XY-plane.")]
		public bool IsOnXYPlane
		{
			get
			{
				// For each axis, the plane flag is the grid flag of the other axis in that plane.
				// For the X axis, the XY plane maps to GridY and the XZ plane to GridZ.
				if (m_axis.AxisType == AxisTypeEnum.AxisX)
				{
					return m_axis.GridY;
				}
				else if (m_axis.AxisType == AxisTypeEnum.AxisY)
				{
					return m_axis.GridX;
				}
				else
				{
					return m_axis.GridZ;
				}
			}
			set
			{
				// For the Z axis this setter writes nothing, although the getter returns GridZ.
				if (m_axis.AxisType == AxisTypeEnum.AxisX)
				{
					m_axis.GridY = value;
				}
				else if (m_axis.AxisType == AxisTypeEnum.AxisY)
				{
					m_axis.GridX = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the XZ-plane.
		/// </summary>
		[C1Description("Gets or sets whether grid lines are to appear on the XZ-plane.")]
		public bool IsOnXZPlane
		{
			get
			{
				if (m_axis.AxisType == AxisTypeEnum.AxisX)
				{
					return m_axis.GridZ;
				}
				else if (m_axis.AxisType == AxisTypeEnum.AxisZ)
				{
					return m_axis.GridX;
				}
				else
				{
					return m_axis.GridY;
				}
			}
			set
			{
				// For the Y axis this setter writes nothing, although the getter returns GridY.
				if (m_axis.AxisType == AxisTypeEnum.AxisX)
				{
					m_axis.GridZ = value;
				}
				else if (m_axis.AxisType == AxisTypeEnum.AxisZ)
				{
					m_axis.GridX = value;
				}

			}
		}

		/// <summary>
		/// Gets or sets whether grid lines are to appear on the YZ-plane.
		/// </summary>
		[C1Description("Gets or sets whether grid lines are to appear on the YZ-plane.")]
		public bool IsOnYZPlane
		{
			get
			{
				if (m_axis.AxisType == AxisTypeEnum.AxisY)
				{
					return m_axis.GridZ;
				}
				else if (m_axis.AxisType == AxisTypeEnum.AxisZ)
				{
					return m_axis.GridY;
				}
				else
				{
					return m_axis.GridX;
				}
			}
			set
			{
				// For the X axis this setter writes nothing, although the getter returns GridX.
				if (m_axis.AxisType == AxisTypeEnum.AxisY)
				{
					m_axis.GridZ = value;
				}
				else if (m_axis.AxisType == AxisTypeEnum.AxisZ)
				{
					m_axis.GridY = value;
				}

			}
		}
	}
}
