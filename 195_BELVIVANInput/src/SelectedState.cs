namespace BELVIVAN.Input
{
	/// <summary>
	/// This enumerator defines the current select all state.
	/// This enumerator is used by <see cref="BELVIVAN.Input.C1CheckListBox"/> class.
	/// </summary>
    internal enum SelectedState
    {
      /// <summary>
      /// Represents that all items are selected.
      /// </summary>
      SelectedAll,
      /// <summary>
      /// Represents that all items are unselected.
      /// </summary>
      UnSelectedAll,
      /// <summary>
      /// Represents not specified.
      /// </summary>
      None
   }
}
