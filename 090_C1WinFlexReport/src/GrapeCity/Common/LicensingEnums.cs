/*
 * Defines internal enums with explicit zero-based values for license activation state, license
 * dialog severity and the web page a dialog links to.
 */
namespace GrapeCity.Common
{
	internal enum ActivationState
	{
		NoLicense = 0,
		InvalidLicense = 1,
		ProductActivated = 2,
		ProductExpired = 3,
		TrialActivated = 4,
		TrialExpired = 5
	}
}

namespace GrapeCity.Common.Resources
{
	internal enum LicenseDialogKind
	{
		Info = 0,
		Warning = 1,
		Error = 2
	}

	internal enum LicenseDialogWebLinkTarget
	{
		None = 0,
		GotoWebFAQ = 1,
		GotoWebActivation = 2,
		GotoWebShop = 3,
		GotoHowToActivate = 4,
		GotoLicenseRenewal = 5
	}
}
