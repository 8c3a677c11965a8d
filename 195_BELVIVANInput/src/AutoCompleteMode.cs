namespace BELVIVAN.Input
{
	/// <summary>
	/// The AutoCompleteMode enumeration is used to determine
	/// what action the auto complete should take when the user
	/// is typing into the text portion of the combo box.
	/// <para>The available actions are:</para>
	/// </summary>
	public enum AutoCompleteMode
	{
		/// <summary>
		/// no auto complete.
		/// </summary>
		None = 0,
        /// <summary>
        /// auto append the first matched item.
        /// </summary>
        Append = 1,
        /// <summary>
        /// drop down the matched items.
        /// </summary>
        Suggest = 16,
        /// <summary>
        /// a combination of <seealso cref="Append"/> and <seealso cref="Suggest"/>
        /// </summary>
        SuggestAppend = 17
	}
}
