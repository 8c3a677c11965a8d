/*
 * Style slots for combo box, text box, numeric box and date drop-down parts, including QS,
 * on-glass and right-to-left variants, numbered from zero.
 */
namespace C1.Win.C1Ribbon
{
    internal enum ComboTextStyles : int
    {
        ComboBoxInnerPanel,
        ComboBoxInnerPanelQS,
        ComboBoxOuterPanel,
        ComboEditBox,
        ComboEditBoxOuter,
        ComboText,
        DropDownArrow,
        DropDownButton,
        DropDownDateArrow,
        DropDownDateArrowRtl,
        MenuComboBox,
        MenuImageCell,
        NumericBoxOuterPanel,
        NumericBoxTextPanel,
        TextBoxInner,
        TextBoxInnerOnGlass,
        TextBoxPanel
    }
}
