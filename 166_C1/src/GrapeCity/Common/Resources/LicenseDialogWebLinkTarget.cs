namespace GrapeCity.Common.Resources {
	/// <summary>
	/// An enumeration type of the target web page.
	/// </summary>
	internal enum LicenseDialogWebLinkTarget {
		/// <summary>
		/// No link. GetDialogWebLinkText throws for this value.
		/// </summary>
		None,
		/// <summary>
		/// FAQ web page.
		/// </summary>
		GotoWebFAQ,
		/// <summary>
		/// Activation web page.
		/// </summary>
		GotoWebActivation,
		/// <summary>
		/// Online shop web site.
		/// </summary>
		GotoWebShop,
		/// <summary>
		/// Online shop page describing 'how to activate' web page.
		/// </summary>
		GotoHowToActivate,
		/// <summary>
		/// Online shop licensing renewal web page.
		/// </summary>
		GotoLicenseRenewal,
	}
}
