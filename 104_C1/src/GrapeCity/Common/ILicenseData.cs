/*
 * Read-only view of license data for a product type T; ShouldNag is the only property with a
 * setter.
 */
namespace GrapeCity.Common
{
    using System;

    /// <summary>
    /// T is covariant, so data for a derived product fits where the base Product is expected.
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
        /// <summary>
        /// Reports state and text through out parameters rather than a return value.
        /// </summary>
        void VerifyLicense(out ActivationState state, out string licenseText);
    }
}
