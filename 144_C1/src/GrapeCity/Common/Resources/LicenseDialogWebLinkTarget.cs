/*
 * Lists the web destinations a license dialog link can target, or None.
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
