namespace BELVIVAN.Input
{
	/// <summary>
	/// Enumeration defining display mode for selected items.
	/// This enumeration is used by <see cref="C1CheckListBox"/> class.
	/// </summary>
	public enum DisplayMode
	{
		/// <summary>
		/// Display selected items as plain text.
		/// </summary>
		Text,

		/// <summary>
		/// Display selected items as removable tags.
		/// </summary>
		Tag
	}
}
