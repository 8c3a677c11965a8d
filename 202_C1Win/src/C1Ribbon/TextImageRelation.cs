namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Specifies the position of the image relative to the text.
	/// </summary>
	public enum TextImageRelation
	{
		/// <summary>
		/// The position is chosen automatically.
		/// </summary>
		Automatic = 0,

		/// <summary>
		/// The image is placed above the text.
		/// </summary>
		ImageAboveText = 1,

		/// <summary>
		/// The image is placed before the text.
		/// </summary>
		ImageBeforeText = 2,

		// Names the views test for: the image drawn over the text, and text only.
		Overlay = 3,

		Text = 4
	}
}
