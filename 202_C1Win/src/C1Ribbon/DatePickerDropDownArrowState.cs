/*
 * Date picker arrow states, each repeated as a right-to-left variant.
 */
namespace C1.Win.C1Ribbon
{
    internal enum DatePickerDropDownArrowState
    {
        Normal,
        HotPressed,
        Disabled,
        NormalRtl,
        HotPressedRtl,
        DisabledRtl
    }
}
