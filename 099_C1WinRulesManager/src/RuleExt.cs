/*
 * Classifies a rule as Gradient when its gradient has background points, histogram points with a
 * set histogram color, or icon points with an icon list other than None; otherwise Solid, and None
 * for a null rule.
 */
namespace C1.Win.RulesManager
{
	internal static class RuleExt
	{
		internal static RuleTypes GetRuleType(this IRule rule)
		{
			if (rule == null)
				return RuleTypes.None;

			// A missing style or gradient still counts as a solid rule, not None.
			if (rule.Style == null || rule.Style.Gradient == null)
				return RuleTypes.Solid;

			GradientSettings gradient = rule.Style.Gradient;
			if (gradient.BackgroundPoints != null && gradient.BackgroundPoints.Length > 0)
				return RuleTypes.Gradient;

			if (!gradient.HistogramColor.IsEmpty && gradient.HistogramPoints != null && gradient.HistogramPoints.Length > 0)
				return RuleTypes.Gradient;
			
			if (gradient.IconList != IconListKey.None && gradient.IconPoints != null && gradient.IconPoints.Length > 0)
				return RuleTypes.Gradient;

			return RuleTypes.Solid;
		}
	}
}
