using System;

	/// <summary>
	/// Contains version number information.
	/// </summary>
	class VersionInfo {
		/// <summary>
		/// Version number.
		/// </summary>
		internal const string Version = "20223.777";
	}
