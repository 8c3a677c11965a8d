namespace BELVIVAN.Schedule
{
	/// <summary>
	/// Represents the view type.
	/// </summary>
	public enum ViewType
	{
		/// <summary>
		/// Represents Month view.
		/// </summary>
		Month,
		/// <summary>
		/// Represents Day view.
		/// </summary>
		Day,
		/// <summary>
		/// Represents WorkingWeek view.
		/// </summary>
		WorkingWeek,
		/// <summary>
		/// Represents Week view.
		/// </summary>
		Week,
		/// <summary>
		/// Represents Time line view.
		/// </summary>
		TimeLine,
		/// <summary>
		/// Reserved.
		/// </summary>
		Custom = 10
	}
}
