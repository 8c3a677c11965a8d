/*
 * Overrides the base class's AttributeTableHook to hand it toolbar type names as plain strings:
 * two Main calls, each followed by a run of Part, PartGeneric and NoBrowsable calls. What each
 * call records is decided by ProvideAttributeTableBase; this class only supplies the names and the
 * order they arrive in. The names are strings, so renaming a type elsewhere does not update them,
 * and each must be kept matching by hand.
 */
namespace BELVIVAN.RichTextBox.Toolbar.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// The body has no branching or state of its own, just a fixed sequence of base-class
        /// calls.
        /// </summary>
        protected override void AttributeTableHook()
        {
			// Opens the first group; every name up to the next Main call follows it in this
			// sequence.
			Main("C1RichTextBoxToolbar");
			Part("C1ButtonTool");
			Part("C1ChangeCaseTool");
			Part("C1ColorTool");
			// The backtick and digit are the reflection name of a generic type with one type
			// parameter, so this names the open generic definition rather than any constructed
			// form of it.
			PartGeneric("C1ComboTool`1");
			// Three names in this group go through NoBrowsable instead of Part, and which of these
			// calls a name goes through is the only distinction this method draws between them.
			NoBrowsable("C1FindAndReplace");
			Part("C1FindAndReplaceTool");
			NoBrowsable("C1HyperlinkDialog");
			Part("C1InsertSymbolTool");
			NoBrowsable("C1ThicknessPicker");
			Part("C1ThicknessTool");
			PartGeneric("C1ToggleButtonTool`1");
			Part("C1ZoomComboTool");
			Part("C1ZoomSliderTool");
			Part("C1InsertTableGridPanel");
			Part("C1InsertTableGrid");
			Part("C1LengthTool");
			Part("C1ColorPickerMenuItem");
			Part("C1InsertTableTool");
			Part("C1BorderTool");
			Part("C1ThicknessMenuItem");
			Part("C1SelectTableTool");
			Part("C1DeleteTableTool");
			Part("C1BoldTool");
			Part("C1BottomAlignTool");
			Part("C1BulletsTool");
			Part("C1CenterAlignTool");
			Part("C1DraftViewTool");
			Part("C1FontFamilyTool");
			Part("C1FontSizeTool");
			Part("C1LineNumberTool");
			Part("C1FormatPainterTool");
			Part("C1ImageDialog");
			Part("C1ItalicTool");
			Part("C1JustifyTool");
			Part("C1LeftAlignTool");
			Part("C1ListTool");
			Part("C1NumberingTool");
			Part("C1PrintViewTool");
			Part("C1RightAlignTool");
			Part("C1ShowGridlinesTool");
			Part("C1SubscriptTool");
			Part("C1SuperscriptTool");
			Part("C1TextWrappingTool");
			Part("C1TopAlignTool");
			Part("C1UnderlineTool");
			Part("C1VerticalCenterAlignTool");
			Part("C1DraftViewLargeTool");
			Part("C1PrintViewLargeTool");
			Part("C1OnePageTool");
			Part("C1TwoPagesTool");
			Part("C1FitWidthTool");
			Part("C1ZoomInTool");
			Part("C1ZoomOutTool");
			Part("C1Zoom100PercentTool");
			Part("C1StrikethroughTool");

			// Starts the second group, which has no NoBrowsable entries and repeats no name from
			// the first group.
			Main("C1SimplifiedRichTextBoxToolbar");
			Part("C1SimplifiedChangeCaseTool");
			Part("C1SimplifiedColorTool");
			Part("C1SimplifiedFindAndReplaceTool");
			Part("C1SimplifiedInsertSymbolTool");
			Part("C1SimplifiedThicknessTool");
			// This group's one generic name, again in backtick-arity form.
			PartGeneric("C1ToggleItemTool`1");
			Part("C1ListItemTool");
			Part("C1InsertImageItemTool");
			Part("C1SimplifiedBorderTool");
			Part("C1SimplifiedSelectTableTool");
			Part("C1SimpilfiedDeleteTableTool");
			Part("C1SimplifiedBoldTool");
			Part("C1SimplifiedBottomAlignTool");
			Part("C1SimplifiedBulletsTool");
			Part("C1SimplifiedCenterAlignTool");
			Part("C1SimplifiedDraftViewTool");
			Part("C1SimplifiedFormatPainterTool");
			Part("C1SimplifiedItalicTool");
			Part("C1SimplifiedJustifyTool");
			Part("C1SimplifiedLeftAlignTool");
			Part("C1SimplifiedNumberingTool");
			Part("C1SimplifiedPrintViewTool");
			Part("C1SimplifiedRightAlignTool");
			Part("C1SimplifiedShowGridlinesTool");
			Part("C1SimplifiedSubscriptTool");
			Part("C1SimplifiedSuperscriptTool");
			Part("C1SimplifiedTextWrappingTool");
			Part("C1SimplifiedTopAlignTool");
			Part("C1SimplifiedUnderlineTool");
			Part("C1SimplifiedVerticalCenterAlignTool");
			Part("C1SimplifiedOnePageTool");
			Part("C1SimplifiedTwoPagesTool");
			Part("C1SimplifiedFitWidthTool");
			Part("C1SimplifiedZoomInTool");
			Part("C1SimplifiedZoomOutTool");
			Part("C1SimplifiedZoom100PercentTool");
			Part("C1SimplifiedStrikethroughTool");
			Part("C1SimplifiedCopyTool");
			Part("C1SimplifiedCutTool");
			Part("C1SimplifiedDecreaseFontSizeTool");
			Part("C1SimplifiedIncreaseFontSizeTool");
			Part("C1SimplifiedInsertColumnsLeftTool");
			Part("C1SimplifiedInsertColumnsRightTool");
			Part("C1SimplifiedInsertHyperlinkTool");
			Part("C1SimplifiedInsertImageTool");
			Part("C1SimplifiedInsertRowsAboveTool");
			Part("C1SimplifiedInsertRowsBelowTool");
			Part("C1SimplifiedInsertTableTool");
			Part("C1SimplifiedMergeCellsTool");
			Part("C1SimplifiedPasteTool");
			Part("C1SimplifiedRedoTool");
			Part("C1SimplifiedRemoveHyperlinkTool");
			Part("C1SimplifiedSpellCheckTool");
			Part("C1SimplifiedUndoTool");
			Part("C1SimplifiedUnmergeCellTool");
		}
    }
}
