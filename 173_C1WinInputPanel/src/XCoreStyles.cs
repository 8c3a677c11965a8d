/*
 * Style slots for shared content layouts, images, text variants, box elements and the drop-down
 * arrow.
 */
namespace C1.Win.InputPanel
{
    enum XCoreStyles
    {
		SpreadContents,
		MiddleAlignedContents,
		TopAlignedContents,
		ImageCell,
		ImageElement,
		ImageElementFlip,
		OuterText,
		NormalText,
		MenuText,
		HeaderText,
		MenuHeaderText,
		TextCell,
		BoxElement,
		BoxText,
		DropDownArrow
    }

}
