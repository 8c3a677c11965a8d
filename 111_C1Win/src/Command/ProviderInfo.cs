using System;
using GrapeCity.Common;

namespace C1.Win.Command
{
	/// <summary>
	/// Provides information about licensing
	/// </summary>
	internal static class ProviderInfo
	{
		private static bool _isLicensed;

        /// <summary>
        /// Validate licensing
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="instance">instance</param>
		internal static void Validate(Type type, object instance)
		{
			// Once validation succeeds the result is kept for the AppDomain and later calls return
			// at once; failures retry on each call.
			if (_isLicensed)
				return;

			// validate here
			var data = C1.Util.Licensing.ProviderInfo.Validate(type, instance);
			_isLicensed |= data.IsValid;
		}
	}
}
