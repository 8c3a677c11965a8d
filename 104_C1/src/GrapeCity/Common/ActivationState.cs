/*
 * License states: absent, invalid, or a product or trial that is activated or expired.
 */
namespace GrapeCity.Common
{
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
