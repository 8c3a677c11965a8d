namespace C1.Win.C1Themes.Shared
{
    /// <summary>
	/// Defines enumeration colors generation algorithm types.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_ColorGeneration
	{
		/// <summary>
		/// Special value copies Current enumeration to Custom enumeration.
		/// </summary>
		CopyCurrentToCustom = -2, 
		/// <summary>
		/// Special value used when Custom palette is displayed.
		/// </summary>
		Custom = -1,
		/// <summary>
		/// Default theme.
		/// </summary>
		Standard = 0,
		/// <summary>
		/// Theme used by similar controls from Microsoft Office
		/// </summary>
		Office = 1,
		/// <summary>
		/// Gray color palette.
		/// </summary>
		GrayScale = 2,
		/// <summary>
		/// Apex theme.
		/// </summary>
		Apex = 3,
		/// <summary>
		/// Aspect theme.
		/// </summary>
		Aspect = 4,
		/// <summary>
		/// Civic theme.
		/// </summary>
		Civic = 5,
		/// <summary>
		/// Concourse theme.
		/// </summary>
		Concourse = 6,
		/// <summary>
		/// Equity theme.
		/// </summary>
		Equity = 7,
		/// <summary>
		/// Flow theme.
		/// </summary>
		Flow = 8,
		/// <summary>
		/// Foundry theme.
		/// </summary>
		Foundry = 9,
		/// <summary>
		/// Median theme.
		/// </summary>
		Median = 10,
		/// <summary>
		/// Metro theme.
		/// </summary>
		Metro = 11,
		/// <summary>
		/// Module theme.
		/// </summary>
		Module = 12,
		/// <summary>
		/// Opulent theme.
		/// </summary>
		Opulent = 13,
		/// <summary>
		/// Oriel theme.
		/// </summary>
		Oriel = 14,
		/// <summary>
		/// Origin theme.
		/// </summary>
		Origin = 15,
		/// <summary>
		/// Paper theme.
		/// </summary>
		Paper = 16,
		/// <summary>
		/// Solstice theme.
		/// </summary>
		Solstice = 17,
		/// <summary>
		/// Technic theme.
		/// </summary>
		Technic = 18,
		/// <summary>
		/// Trek theme.
		/// </summary>
		Trek = 19,
		/// <summary>
		/// Urban theme.
		/// </summary>
		Urban = 20,
		/// <summary>
		/// Verve theme.
		/// </summary>
		Verve = 21,
	} ;
}
