/*
 * Names the web page a license dialog link can point to; None, the zero value, means no link.
 */
namespace GrapeCity.Common.Resources
{
	internal enum LicenseDialogWebLinkTarget
	{
		None,
		GotoWebFAQ,
		GotoWebActivation,
		GotoWebShop,
		GotoHowToActivate,
		GotoLicenseRenewal
	}
}
