/*
 * Defines the shared licensing vocabulary: the states a license can be in, a read-only view of a
 * checked license, and the dialog severity and web-link choices that the dialog text code picks
 * from.
 */
using System;

namespace GrapeCity.Common
{
    internal enum ActivationState
    {
        NoLicense = 0,
        InvalidLicense = 1,
        ProductActivated = 2,
        ProductExpired = 3,
        TrialActivated = 4,
        TrialExpired = 5,
    }

    /// <summary>
    /// The covariant T lets the data for a derived product be used where its base Product is
    /// expected; VerifyLicense reports its state and text through out parameters, not a return
    /// value.
    /// </summary>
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

namespace GrapeCity.Common.Resources
{
    internal enum LicenseDialogKind
    {
        Info = 0,
        Warning = 1,
        Error = 2,
    }

    internal enum LicenseDialogWebLinkTarget
    {
        None = 0,
        GotoWebFAQ = 1,
        GotoWebActivation = 2,
        GotoWebShop = 3,
        GotoHowToActivate = 4,
        GotoLicenseRenewal = 5,
    }
}
