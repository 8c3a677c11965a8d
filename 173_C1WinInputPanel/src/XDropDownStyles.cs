/*
 * Style slots for drop-down parts: vertical and horizontal scroll bar pieces, combo grip areas and
 * the panel.
 */
namespace C1.Win.InputPanel
{
    enum XDropDownStyles
    {
		VScrollArrow,
		VScrollBar,
		VScrollBarButton,
		VScrollBarThumb,
		VScrollBarPage,
		HScrollArrow,
		HScrollBar,
		HScrollBarButton,
		HScrollBarThumb,
		HScrollBarPage,
		ComboGripPanel,
		ComboGripTopPanel,
		ComboGripHandle,
		Panel,
    }

}
