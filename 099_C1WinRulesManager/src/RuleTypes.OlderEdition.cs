/*
 * Flag set where All (0x03) equals Solid combined with Gradient.
 */
using System;
using C1.Win.RulesManager.Localization;

namespace C1.Win.RulesManager
{
	[Localizable(true)]
	[Flags]
	public enum RuleTypes
	{
		None = 0x00,
		Solid = 0x01,
		Gradient = 0x02,
		All = 0x03,
	}
}
