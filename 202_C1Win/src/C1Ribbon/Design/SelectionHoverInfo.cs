namespace C1.Win.C1Ribbon.Design
{
	internal enum SelectionHoverInfo
	{
		/// <summary>
		/// None is zero, the default for any unset field of this type.
		/// </summary>
		None,
		// The glyphs name the plain hover over an item's body (no label, text or check mark) Inside.
		Inside = None,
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
