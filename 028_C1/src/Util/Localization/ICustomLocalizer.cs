using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Resources;


#region Localization

namespace C1.Util.Localization
{
	/// <summary>
	/// This interface implemented by all components that support localization.
	/// </summary>
	internal interface ICustomLocalizer
	{
		/// <summary>
		/// Creates the localizable resource entries for the given grouping when the resource set is
		/// built.
		/// </summary>
		void OnCreateResource( C1ResourceInfoCollection resources, string grouping );
		/// <summary>
		/// Loads resources for the grouping, with the flag telling design time from run time.
		/// </summary>
		void OnGetResources( bool designtime, C1Localizer localizer, string grouping );
	}
}
#endregion Localization
