namespace C1.Win.RulesManager
{
	/// <summary>
	/// Specifies the types of rules that are allowed.
	/// </summary>
	public enum RuleTypes
	{
		/// <summary>
		/// Disables rules of all types
		/// </summary>
		None = 0x0,
		/// <summary>
		/// Enables solid style rules.
		/// </summary>
		Solid = 0x1,
		/// <summary>
		/// Enables gradient style rules.
		/// </summary>
		Gradient = 0x2,
		/// <summary>
		/// Enables rules of all types.
		/// </summary>
		All = 0xFFFF
	}
}
