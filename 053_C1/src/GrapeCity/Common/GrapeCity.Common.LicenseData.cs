/*
 * Declares the license data contract returned by the license lookups, and the activation states a
 * license can report. The interface is covariant in its product type, so data for a derived
 * product can be used where base-product data is expected.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;


namespace GrapeCity.Common
{
    internal interface ILicenseData<out T>
        where T : Product, new()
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

    /// <summary>
    /// LicenseManager classifies licenses by the prefix of LicenseText, not by these values.
    /// </summary>
    internal enum ActivationState
    {
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired
    }
}
