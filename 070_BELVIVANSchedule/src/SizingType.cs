namespace BELVIVAN.Schedule
{
	/// <summary>
	/// Represents the sizing type.
	/// </summary>
	public enum SizingType
	{
		/// <summary>
		/// Fixed type.
		/// </summary>
		Fixed,
		/// <summary>
		/// Proportional type.
		/// </summary>
		Proportional,
		/// <summary>
		/// Extended single type.
		/// </summary>
		ExtendedSingle
	}
}
