/*
 * Overrides GetScale to report a fixed scale of 0.9999999.
 */
namespace C1.Win.TouchToolKit
{
	internal class NearOneScaleProvider : ScaleProviderBase
	{
		public override double GetScale()
		{
			return 0.9999999;
		}

		public NearOneScaleProvider()
		{
		}
	}
}
