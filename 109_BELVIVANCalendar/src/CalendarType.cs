namespace BELVIVAN.Calendar
{
	/// <summary>
	/// Specifies calendar type.
	/// </summary>
	public enum CalendarType
	{
		/// <summary>
		/// Default calendar type based 
		/// on current CultureInfo.
		/// </summary>
		Default,
		/// <summary>
		/// Gregorian calendar.
		/// </summary>
		Gregorian,
		/// <summary>
		/// Japanese calendar.
		/// </summary>
		Japanese
	}
}
