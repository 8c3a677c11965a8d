namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Represents horizontal alignment for chart labels.
	/// </summary>
	public enum HorizontalAlignment
	{
		/// <summary>
		/// Align near.
		/// </summary>
		Left = 0,

		/// <summary>
		/// Align far.
		/// </summary>
		Right = 1,

		/// <summary>
		/// Align on center.
		/// </summary>
		Center = 2,
	}
}
