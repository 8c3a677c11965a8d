/*
 * Which web page a license dialog link leads to, with None for no link.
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
