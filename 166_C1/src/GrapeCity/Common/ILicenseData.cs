/*
 * Describes license data for a product type T: its state, license text, trial flag, serial key,
 * machine, base date and days left. VerifyLicense returns the state and text through out
 * parameters. T is covariant, so data for a derived product fits where a base Product type is
 * expected.
 */
using System;

namespace GrapeCity.Common {
    internal interface ILicenseData<out T> where T : Product, new() {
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
