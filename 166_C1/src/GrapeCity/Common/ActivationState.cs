/*
 * Lists the possible license outcomes: none, invalid, and an activated or expired product or
 * trial.
 */
namespace GrapeCity.Common {
    internal enum ActivationState {
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired
    }
}
