/*
 * Holds X, Y and Y2 ranges, each starting inverted (min MaxValue, max MinValue).
 */
namespace C1.Win.C1Chart
	{
	internal class axisCache
		{
		internal double m_xMin = double.MaxValue;
		internal double m_xMax = double.MinValue;
		internal double m_yMin = double.MaxValue;
		internal double m_yMax = double.MinValue;
		internal double m_y2Min = double.MaxValue;
		internal double m_y2Max = double.MinValue;

		public axisCache()
			{
			}
		}
	}
