// The theme node types of the other products that ThemeSerializer registers by XML element name
// and that no part holds. The code uses only their names (the element each one reads and writes)
// and, for a few, their kind in `is` checks; their children are not defined anywhere in the tree,
// so each node keeps the children its theme XML holds (ThemeItemAttrs.None: read and written as
// they stand). Where the factory table shows one kind standing for another, the type derives from it.
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1CalendarViewArrowStylesPropBag : C1CalendarViewBaseArrowStylesPropBag { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1CalendarViewBaseArrowStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1CalendarViewBaseTitleStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1CalendarViewMonthTitleStylesPropBag : C1CalendarViewBaseTitleStylesPropBag { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1CalendarViewTitlesStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ChartStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1CheckListNodeStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardBaseContainerHeaderStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardBaseItemContainerStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardCommonStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardContainerHeaderStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardCueStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardCuesStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardItemContainerStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DashboardStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterButtonStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterCaptionGlyphStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterCaptionStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterCheckBoxGlyphStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterCheckBoxStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterEditorStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterElementStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterItemStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterSubItemStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1DataFilterTextStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorBaseItemStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorBaseStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorBaseTextStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorButtonPanelStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorImageButtonStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorOperandsStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorPanelStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorPopupItemStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorPopupStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorSyntaxStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1ExpressionEditorSyntaxTextStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorCombinationNodeStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorCommonStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorDropDownItemStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorDropDownListStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorDropDownStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorItemStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorNodeStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorOperationNodeStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorTextBoxStylePropBag : C1FilterEditorTextStylePropBag { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FilterEditorTextStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexGridGroupPanelBaseContentStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexGridGroupPanelBasePropStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexGridGroupPanelClearButtonStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexGridGroupPanelCommonStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexGridGroupPanelGroupStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexGridStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FlexPivotSlicerButtonStateStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FrameworkBorderPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FrameworkCornersPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FrameworkStateStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1FrameworkStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1MapButtonStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1MapLineStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1MapStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1MultiSelectBaseContentStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1MultiSelectBasePropStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1MultiSelectDropDownButtonStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerButtonsStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerCommonStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerDropDownsStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerListStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerPanelStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerRuleItemStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerStringsStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1RulesManagerTextBoxesStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TagEditorCommonStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TagEditorRemoveButtonStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TagEditorTagStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TreeViewColumnHeaderStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TreeViewNodeCellStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TreeViewStylesPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TrueDBGridBordersPropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class C1TrueDBGridStylePropBag : ThemeItem { }
    [EditorBrowsable(EditorBrowsableState.Never)] public class RenvaLinBarStylePropBag : ThemeItem { }
}
