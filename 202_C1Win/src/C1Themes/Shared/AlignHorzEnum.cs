namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Alignment type for GroupTabControl headers.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignHorzEnum
	{
		/// <summary>
		/// The alignment is set to default value.
		/// Use ItemAlignment.NotSet if you want to keep the default alignment for images
		/// and set CaptionAlignment.General if you want to keep the default alignment
		/// for captions.
		/// </summary>
		General = 0,

		/// <summary>
		/// Near
		/// </summary>
		Near = 1,

		/// <summary>
		/// Center
		/// </summary>
		Center = 2,

		/// <summary>
		/// Far
		/// </summary>
		Far = 3,

		/// <summary>
		/// Justify
		/// </summary>
		Justify = 4,
    }
}
