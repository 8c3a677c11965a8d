/*
 * Six license activation states, which LicenseResource maps to dialog kinds and texts.
 */
namespace GrapeCity.Common {

    internal enum ActivationState {
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired,
    }
}
