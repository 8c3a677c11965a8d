namespace BELVIVAN.Input
{
	/// <summary>
	/// The SuggestMode enumeration is used to determine
	/// what matching strategy the <see cref="BELVIVAN.Input.C1AutoComplete"/> should use when 
	/// suggest/auto append item to combo box in text portion.
	/// </summary>
	public enum SuggestMode
	{
		/// <summary>
		/// Matching items starting with the user's input.
		/// </summary>
		StartWith,
        /// <summary>
        /// Matching items containing the user's input.
        /// </summary>
		Contains,
        /// <summary>
        /// No matching.
        /// </summary>
        None
	}
}
