namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Task properties used for setting timeline bar content.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_TaskProperty
	{
		/// <summary>
		/// No property.
		/// </summary>
		None,
		/// <summary>
		/// Name of the task.
		/// </summary>
		Name,
		/// <summary>
		/// TaskMode of the task.
		/// </summary>
		Mode,
		/// <summary>
		/// Calendar of the task.
		/// </summary>
		Calendar,
		/// <summary>
		/// Duration of the task.
		/// </summary>
		Duration,
		/// <summary>
		/// Duration units of the task.
		/// </summary>
		DurationUnits,
		/// <summary>
		/// Start of the task.
		/// </summary>
		Start,
		/// <summary>
		/// Finish date of the task.
		/// </summary>
		Finish,
		/// <summary>
		/// Percent completed of the task.
		/// </summary>
		PercentComplete,
		/// <summary>
		/// Deadline of the task.
		/// </summary>
		Deadline,
		/// <summary>
		/// Constraint type of the task.
		/// </summary>
		ConstraintType,
		/// <summary>
		/// Constraint date of the task.
		/// </summary>
		ConstraintDate,
		/// <summary>
		/// Predecessor list of the task.
		/// </summary>
		Predecessors,
		/// <summary>
		/// Resource names of the task.
		/// </summary>
		ResourceNames,
		/// <summary>
		/// Notes of the task.
		/// </summary>
		Notes
	}
}
