namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Specifies the sizes a ribbon group supports when it is resized.
	/// </summary>
	public enum SupportedGroupSizing
	{
		/// <summary>
		/// Any size is supported.
		/// </summary>
		Any = 0,

		/// <summary>
		/// The item text stays visible in every size.
		/// </summary>
		TextAlwaysVisible = 1,

		/// <summary>
		/// Only the large image size is supported.
		/// </summary>
		LargeImageOnly = 2,
		// Names views give to Any (the item follows every sizing of its group).
		Regular = Any,
		AllowAll = Any,
		SmallImageAndLargeImage = Any,
	}
}
