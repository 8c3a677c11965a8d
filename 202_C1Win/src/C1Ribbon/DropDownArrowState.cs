/*
 * Drop-down arrow states, with separate members for toolbar, Qat, collapsed and combo box use.
 */
namespace C1.Win.C1Ribbon
{
    internal enum DropDownArrowState
    {
        Normal,
        HotPressed,
        HotPressedOnToolBar,
        SplitButtonHotOnQat,
        Disabled,
        CollapsedNormal,
        CollapsedHot,
        CollapsedPressed,
        ComboBoxHotPressed
    }
}
