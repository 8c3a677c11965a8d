namespace C1.Win.RulesManager
{
	/// <summary>
	/// The way of appearance of popup list elements.
	/// </summary>
	public enum PopupPlacement
	{
		/// <summary>
		/// Elements appear in popup window.
		/// </summary>
		Default,

		/// <summary>
		/// Defines popup list presentation as website's drop-down list.
		/// </summary>
		DropDown,

		/// <summary>
		/// Defines popup list presentation as website's picker.
		/// </summary>
		Picker
	}
}
