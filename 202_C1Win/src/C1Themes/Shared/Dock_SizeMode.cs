namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Defines how dock items over the current docking direction will be sized.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Dock_SizeMode
	{
		/// <summary>
		/// Dock item will be stetched proporionatly to take an appropriate space only.
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Dock item will be stetched to fit all space of docking direction
		/// proporionally to its internal content.
		/// </summary>
		Fit,

		/// <summary>
		/// Dock item will be stetched to fill all space of docking direction.
		/// </summary>
		FillToEnd
	} ;
}
