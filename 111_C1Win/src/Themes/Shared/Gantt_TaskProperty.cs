/*
 * Names task fields one per member, None (zero) first, then name, mode, calendar, duration, dates,
 * progress, constraints, predecessors, resources and notes.
 */
namespace C1.Win.Themes.Shared
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_TaskProperty
	{
		None,
		Name,
		Mode,
		Calendar,
		Duration,
		DurationUnits,
		Start,
		Finish,
		PercentComplete,
		Deadline,
		ConstraintType,
		ConstraintDate,
		Predecessors,
		ResourceNames,
		Notes
	}
}
