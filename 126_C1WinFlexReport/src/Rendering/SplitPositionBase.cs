/*
 * Holds a split offset and is created only through subclasses.
 */
namespace C1.Win.FlexReport.Rendering
{
	internal class SplitPositionBase
	{
		public double Position;

		protected SplitPositionBase()
		{
		}
	}
}
