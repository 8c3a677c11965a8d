/*
 * A scale provider that inherits ScaleProviderBase behavior unchanged.
 */
namespace C1.Win.TouchToolKit
{
	internal class DefaultScaleProvider : ScaleProviderBase
	{
		public DefaultScaleProvider()
		{
		}
	}
}
