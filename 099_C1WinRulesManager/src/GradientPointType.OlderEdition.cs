/*
 * Declares three gradient point kinds with explicit underlying values 0, 1 and 2.
 */
using C1.Win.RulesManager.Localization;

namespace C1.Win.RulesManager
{
	[Localizable(true)]
	public enum GradientPointType
	{
		MinValue = 0,
		Numeric = 1,
		MaxValue = 2
	}
}
