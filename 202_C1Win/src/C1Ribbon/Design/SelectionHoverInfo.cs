namespace C1.Win.C1Ribbon.Design
{
	internal enum SelectionHoverInfo
	{
		/// <summary>
		/// None is zero, the default for any unset field of this type.
		/// </summary>
		None,
		TabLabel,
		GroupLabel,
		TabGroupLabel,
		ItemLabel,
		ItemText,
		CheckMark,
		LeftPane,
		RightPane
	}
}
