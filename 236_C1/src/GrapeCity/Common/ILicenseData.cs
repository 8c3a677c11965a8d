/*
 * Defines the six outcomes a license check can have, and a read-only view of one product's
 * license. VerifyLicense reports both a state and the license text through out parameters, and
 * LicenseResource turns these states into dialog text.
 */
using System;

namespace GrapeCity.Common
{
	internal enum ActivationState
	{
		NoLicense,
		InvalidLicense,
		ProductActivated,
		ProductExpired,
		TrialActivated,
		TrialExpired
	}

	internal interface ILicenseData<out T> where T : Product, new()
	{
		T Product { get; }
		ActivationState State { get; }
		string LicenseText { get; }
		bool Trial { get; }
		string Edition { get; }
		string Features { get; }
		string Domains { get; }
		string SerialKey { get; }
		string MachineName { get; }
		bool IsRuntime { get; }
		bool ShouldNag { get; set; }
		bool IsValid { get; }
		DateTime BaseDate { get; }

		int GetLeftDays();
		void VerifyLicense(out ActivationState state, out string licenseText);
	}
}
