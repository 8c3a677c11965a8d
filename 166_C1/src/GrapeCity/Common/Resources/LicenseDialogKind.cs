namespace GrapeCity.Common.Resources {
	/// <summary>
	/// An enumeration type of the theme of license dialog.
	/// </summary>
	internal enum LicenseDialogKind {
		/// <summary>
		/// Product activated or trial is activated, and the dialog is just  a notification.
		/// </summary>
		Info,
		/// <summary>
		/// Trial or product license is expired.
		/// </summary>
		Warning,
		/// <summary>
		/// No license or invalid license.
		/// </summary>
		Error
	}
}
