/*
 * Defines the activation states and the read-only view of a license record, which reports its
 * product, status, trial and runtime flags, remaining days and a verification call.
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
        TrialExpired,
    }

    /// <summary>
    /// T is covariant, so license data for a derived product type can be passed wherever data for
    /// Product is expected.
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
