/*
 * Reads and writes theme trees as XML, and brings documents saved in older formats up to the
 * current one once they have loaded. A static type table pairs each XML element name with a theme
 * item type and a factory, and the base Serializer uses it. In ResolveReferences, older documents
 * first have their BackgroundProp children collected. Base reference resolution then runs, and
 * afterwards each collected prop is turned into a single background value or reference. A loaded
 * C1Theme is then merged with C1Theme.Template so its products and properties match it, and older
 * documents also go through the ribbon conversion table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.IO;
using C1.Win.C1Themes.Utils;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.C1Themes.Serialization
{
    /// <summary>
    /// Use this class if you need to perform working with theme serialization
    ///     to/from XML file.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeSerializer : Serializer
    {
        /// <summary>
        /// One table shared by every serializer instance. The static constructor fills it once, and
        /// both TypeInfoTable and DefaultTypeInfoTable return this same object, so a registration
        /// added here affects every load and save.
        /// </summary>
        protected static readonly TypeInfoTable s_TypeInfoTable; 
        /// <summary>
        /// Stays null until the RibbonTable getter first reads the embedded conversion table. After
        /// that it holds the parsed list for the life of the process.
        /// </summary>
        private static ThemeActionList s_RibbonTable;
        /// <summary>
        /// Resource name fragment that LoadThemeTemplate matches against manifest resource names.
        /// It finds the base file by "ThemeTemplate.BaseThemeProperties.xml" and every other
        /// template part by ".ThemeTemplate.".
        /// </summary>
        private const string c_themeTemplatePath = "ThemeTemplate";
        
        /// <summary>
        /// The static constructor finishes before any member of the class is used, so the table is
        /// complete before the first document is read or written. Each Register call pairs a CLR
        /// type with the element name written to XML and a factory that makes an empty instance.
        /// Renaming a string here would stop documents that use the old name from loading.
        /// </summary>
        static ThemeSerializer()
        {
            s_TypeInfoTable = new TypeInfoTable();
            // Plain theme tree nodes and the container bags (font, style, base theme properties,
            // product) come first. "Node" and "ProductNode" are the element names stored in files
            // for ThemeItem and ProductPropBag.
            s_TypeInfoTable.Register(typeof(ThemeItem), "Node", () => { return new ThemeItem(); });
            s_TypeInfoTable.Register(typeof(FontProp), "Font", () => { return new FontProp(); });
            s_TypeInfoTable.Register(typeof(StylePropBag), "Style", () => { return new StylePropBag(); });
            s_TypeInfoTable.Register(typeof(BaseThemePropertiesPropBag), "BaseThemeProperties", () => { return new BaseThemePropertiesPropBag(); });
            s_TypeInfoTable.Register(typeof(ProductPropBag), "ProductNode", () => { return new ProductPropBag(); });

            // Scalar property kinds. Each factory returns an empty prop, and the deserializer then
            // fills in its value.
            s_TypeInfoTable.Register(typeof(IntProp), "Int", () => { return new IntProp(); });
            s_TypeInfoTable.Register(typeof(DoubleProp), "Double", () => { return new DoubleProp(); });
            s_TypeInfoTable.Register(typeof(ColorProp), "Color", () => { return new ColorProp(); });
            s_TypeInfoTable.Register(typeof(BoolProp), "Bool", () => { return new BoolProp(); });
            s_TypeInfoTable.Register(typeof(StringProp), "String", () => { return new StringProp(); });
            s_TypeInfoTable.Register(typeof(ImageProp), "Image", () => { return new ImageProp(); });
            // EnumProp<> is registered as an open generic with a null factory. One parameterless
            // lambda cannot build every closed EnumProp<T>, so this entry gives only the
            // name-to-type mapping.
            s_TypeInfoTable.Register(typeof(EnumProp<>), "Enum", null);
            s_TypeInfoTable.Register(typeof(GradientCenterProp), "GradientCenter", () => { return new GradientCenterProp(); });
            s_TypeInfoTable.Register(typeof(ThicknessProp), "Thickness", () => { return new ThicknessProp(); });
            s_TypeInfoTable.Register(typeof(FontSizeProp), "FontSize", () => { return new FontSizeProp(); });
            s_TypeInfoTable.Register(typeof(FontNameProp), "FontName", () => { return new FontNameProp(); });
            s_TypeInfoTable.Register(typeof(BackgroundProp), "Background", () => { return new BackgroundProp(); });

            // Image, blend and color-blend types. Each of them has an item, a container and a
            // property wrapper, registered under separate element names.
            s_TypeInfoTable.Register(typeof(ThemeImage), "ThemeImage", () => { return new ThemeImage(); });
            s_TypeInfoTable.Register(typeof(ThemeBlendItem), "BlendItem", () => { return new ThemeBlendItem(); });
            s_TypeInfoTable.Register(typeof(ThemeBlend), "ThemeBlend", () => { return new ThemeBlend(); });
            s_TypeInfoTable.Register(typeof(BlendProp), "Blend", () => { return new BlendProp(); });
            s_TypeInfoTable.Register(typeof(ThemeColorBlendItem), "ColorBlendItem", () => { return new ThemeColorBlendItem(); });
            s_TypeInfoTable.Register(typeof(ThemeColorBlend), "ThemeColorBlend", () => { return new ThemeColorBlend(); });
            s_TypeInfoTable.Register(typeof(ColorBlendProp), "ColorBlend", () => { return new ColorBlendProp(); });

            // Element style bags shared by several style trees.
            s_TypeInfoTable.Register(typeof(StateElementStylePropBag), "StateElementStyle", () => { return new StateElementStylePropBag(); });
            s_TypeInfoTable.Register(typeof(TextBoxElementStylePropBag), "TextBoxElementStyle", () => { return new TextBoxElementStylePropBag(); });
            s_TypeInfoTable.Register(typeof(TextElementStylePropBag), "TextElementStyle", () => { return new TextElementStylePropBag(); });
            s_TypeInfoTable.Register(typeof(ClickableElementStylePropBag), "ClickableElementStyle", () => { return new ClickableElementStylePropBag(); });

            // Per-control style bags follow. Each group lists the top-level bag first, then its
            // nested parts.
            s_TypeInfoTable.Register(typeof(C1TrueDBGridStylePropBag), "C1TrueDBGridStyle", () => { return new C1TrueDBGridStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1TrueDBGridBordersPropBag), "C1TrueDBGridBorders", () => { return new C1TrueDBGridBordersPropBag(); });

            s_TypeInfoTable.Register(typeof(C1FrameworkStylePropBag), "C1FrameworkStyle", () => { return new C1FrameworkStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FrameworkStateStylePropBag), "C1FrameworkStateStyle", () => { return new C1FrameworkStateStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FrameworkBorderPropBag), "C1FrameworkBorder", () => { return new C1FrameworkBorderPropBag(); });
            s_TypeInfoTable.Register(typeof(C1FrameworkCornersPropBag), "C1FrameworkCorners", () => { return new C1FrameworkCornersPropBag(); });

            s_TypeInfoTable.Register(typeof(C1FlexGridStylePropBag), "C1FlexGridStyle", () => { return new C1FlexGridStylePropBag(); });

            s_TypeInfoTable.Register(typeof(RenvaLinBarStylePropBag), "RenvaLinBarStyle", () => { return new RenvaLinBarStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1TreeViewStylesPropBag), "C1TreeViewStyles", () => { return new C1TreeViewStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1TreeViewColumnHeaderStylePropBag), "C1TreeViewColumnHeaderStyle", () => { return new C1TreeViewColumnHeaderStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1TreeViewNodeCellStylePropBag), "C1TreeViewNodeCellStyle", () => { return new C1TreeViewNodeCellStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1CalendarViewStylesPropBag), "C1CalendarViewStyles", () => { return new C1CalendarViewStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewCommonStylesPropBag), "C1CalendarViewCommonStyles", () => { return new C1CalendarViewCommonStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewDayStylesPropBag), "C1CalendarViewDayStyles", () => { return new C1CalendarViewDayStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewDaysStylesPropBag), "C1CalendarViewDaysStyles", () => { return new C1CalendarViewDaysStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewNavigationButtonsStylesPropBag), "C1CalendarViewNavigationButtonsStyles", () => { return new C1CalendarViewNavigationButtonsStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewArrowStylesPropBag), "C1CalendarViewArrowStyles", () => { return new C1CalendarViewArrowStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewBaseArrowStylesPropBag), "C1CalendarViewBaseArrowStyles", () => { return new C1CalendarViewBaseArrowStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewTitlesStylesPropBag), "C1CalendarViewTitlesStyles", () => { return new C1CalendarViewTitlesStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewMonthTitleStylesPropBag), "C1CalendarViewMonthTitleStyles", () => { return new C1CalendarViewMonthTitleStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CalendarViewBaseTitleStylesPropBag), "C1CalendarViewBaseTitleStyles", () => { return new C1CalendarViewBaseTitleStylesPropBag(); });

            s_TypeInfoTable.Register(typeof(C1ExpressionEditorPanelStylesPropBag), "C1ExpressionEditorPanelStyles", () => { return new C1ExpressionEditorPanelStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorOperandsStylesPropBag), "C1ExpressionEditorOperandsStyles", () => { return new C1ExpressionEditorOperandsStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorBaseTextStylesPropBag), "C1ExpressionEditorBaseTextStyles", () => { return new C1ExpressionEditorBaseTextStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorButtonPanelStylesPropBag), "C1ExpressionEditorButtonPanelStyles", () => { return new C1ExpressionEditorButtonPanelStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorImageButtonStylesPropBag), "C1ExpressionEditorImageButtonStyles", () => { return new C1ExpressionEditorImageButtonStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorBaseStylesPropBag), "C1ExpressionEditorBaseStyles", () => { return new C1ExpressionEditorBaseStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorBaseItemStylesPropBag), "C1ExpressionEditorBaseItemStyles", () => { return new C1ExpressionEditorBaseItemStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorPopupItemStylesPropBag), "C1ExpressionEditorPopupItemStyles", () => { return new C1ExpressionEditorPopupItemStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorStylesPropBag), "C1ExpressionEditorStyles", () => { return new C1ExpressionEditorStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorSyntaxStylesPropBag), "C1ExpressionEditorSyntaxStyles", () => { return new C1ExpressionEditorSyntaxStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorPopupStylesPropBag), "C1ExpressionEditorPopupStyles", () => { return new C1ExpressionEditorPopupStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1ExpressionEditorSyntaxTextStylesPropBag), "C1ExpressionEditorSyntaxTextStyles", () => { return new C1ExpressionEditorSyntaxTextStylesPropBag(); });

            s_TypeInfoTable.Register(typeof(C1MultiSelectDropDownButtonStylesPropBag), "C1MultiSelectDropDownButtonStyles", () => { return new C1MultiSelectDropDownButtonStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1CheckListNodeStylesPropBag), "C1CheckListNodeStyles", () => { return new C1CheckListNodeStylesPropBag(); });
            
            // In this group and the next few, the element names end in "Style" while the type
            // names end in "StylesPropBag". Only the string is written to files, so the two can
            // differ, but the string must stay as it is for existing documents to load.
            s_TypeInfoTable.Register(typeof(C1TagEditorCommonStylesPropBag), "C1TagEditorCommonStyle", () => { return new C1TagEditorCommonStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1TagEditorTagStylesPropBag), "C1TagEditorTagStyle", () => { return new C1TagEditorTagStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1TagEditorRemoveButtonStylesPropBag), "C1TagEditorRemoveButtonStyle", () => { return new C1TagEditorRemoveButtonStylesPropBag(); });

            s_TypeInfoTable.Register(typeof(C1MultiSelectBaseContentStylesPropBag), "C1MultiSelectBaseContentStyle", () => { return new C1MultiSelectBaseContentStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1MultiSelectBasePropStylesPropBag), "C1MultiSelectBasePropStyle", () => { return new C1MultiSelectBasePropStylesPropBag(); });

            s_TypeInfoTable.Register(typeof(C1FlexGridGroupPanelCommonStylesPropBag), "C1FlexGridGroupPanelCommonStyle", () => { return new C1FlexGridGroupPanelCommonStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1FlexGridGroupPanelGroupStylesPropBag), "C1FlexGridGroupPanelGroupStyle", () => { return new C1FlexGridGroupPanelGroupStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1FlexGridGroupPanelClearButtonStylesPropBag), "C1FlexGridGroupPanelClearButtonStyle", () => { return new C1FlexGridGroupPanelClearButtonStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1FlexGridGroupPanelBaseContentStylesPropBag), "C1FlexGridGroupPanelBaseContentStyle", () => { return new C1FlexGridGroupPanelBaseContentStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1FlexGridGroupPanelBasePropStylesPropBag), "C1FlexGridGroupPanelBasePropStyle", () => { return new C1FlexGridGroupPanelBasePropStylesPropBag(); });

            s_TypeInfoTable.Register(typeof(C1DashboardStylesPropBag), "C1DashboardStyles", () => { return new C1DashboardStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardCueStylePropBag), "C1DashboardCueStyle", () => { return new C1DashboardCueStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardCuesStylePropBag), "C1DashboardCuesStyle", () => { return new C1DashboardCuesStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardCommonStylePropBag), "C1DashboardCommonStyle", () => { return new C1DashboardCommonStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardItemContainerStylePropBag), "C1DashboardItemContainerStyle", () => { return new C1DashboardItemContainerStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardBaseItemContainerStylePropBag), "C1DashboardBaseItemContainerStyle", () => { return new C1DashboardBaseItemContainerStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardContainerHeaderStylePropBag), "C1DashboardContainerHeaderStyle", () => { return new C1DashboardContainerHeaderStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DashboardBaseContainerHeaderStylePropBag), "C1DashboardBaseContainerHeaderStyle", () => { return new C1DashboardBaseContainerHeaderStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1DataFilterStylesPropBag), "C1DataFilterStyles", () => { return new C1DataFilterStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterCaptionStylePropBag), "C1DataFilterCaptionStyle", () => { return new C1DataFilterCaptionStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterCaptionGlyphStylePropBag), "C1DataFilterCaptionGlyphStyle", () => { return new C1DataFilterCaptionGlyphStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterCheckBoxStylePropBag), "C1DataFilterCheckBoxStyle", () => { return new C1DataFilterCheckBoxStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterCheckBoxGlyphStylePropBag), "C1DataFilterCheckBoxGlyphStyle", () => { return new C1DataFilterCheckBoxGlyphStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterButtonStylePropBag), "C1DataFilterButtonStyle", () => { return new C1DataFilterButtonStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterEditorStylePropBag), "C1DataFilterEditorStyle", () => { return new C1DataFilterEditorStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterTextStylePropBag), "C1DataFilterTextStyle", () => { return new C1DataFilterTextStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterElementStylePropBag), "C1DataFilterElementStyle", () => { return new C1DataFilterElementStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterItemStylePropBag), "C1DataFilterItemStyle", () => { return new C1DataFilterItemStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1DataFilterSubItemStylePropBag), "C1DataFilterSubItemStyle", () => { return new C1DataFilterSubItemStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1FilterEditorStylesPropBag), "C1FilterEditorStyles", () => { return new C1FilterEditorStylesPropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorCommonStylePropBag), "C1FilterEditorCommonStyle", () => { return new C1FilterEditorCommonStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorCombinationNodeStylePropBag), "C1FilterEditorCombinationNodeStyle", () => { return new C1FilterEditorCombinationNodeStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorOperationNodeStylePropBag), "C1FilterEditorOperationNodeStyle", () => { return new C1FilterEditorOperationNodeStylePropBag(); });
            // The "C1FilterEditorTextStyle" factory creates the registered
            // C1FilterEditorTextStylePropBag type.
            s_TypeInfoTable.Register(typeof(C1FilterEditorTextStylePropBag), "C1FilterEditorTextStyle", () => { return new C1FilterEditorTextStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorTextBoxStylePropBag), "C1FilterEditorTextBoxStyle", () => { return new C1FilterEditorTextBoxStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorDropDownListStylePropBag), "C1FilterEditorDropDownListStyle", () => { return new C1FilterEditorDropDownListStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorDropDownItemStylePropBag), "C1FilterEditorDropDownItemStyle", () => { return new C1FilterEditorDropDownItemStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorNodeStylePropBag), "C1FilterEditorNodeStyle", () => { return new C1FilterEditorNodeStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorItemStylePropBag), "C1FilterEditorItemStyle", () => { return new C1FilterEditorItemStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1FilterEditorDropDownStylePropBag), "C1FilterEditorDropDownStyle", () => { return new C1FilterEditorDropDownStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1BulletGraphStylePropBag), "C1BulletGraphStyle", () => { return new C1BulletGraphStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphRangesStylePropBag), "C1BulletGraphRangesStyle", () => { return new C1BulletGraphRangesStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphMarksStylePropBag), "C1BulletGraphMarksStyle", () => { return new C1BulletGraphMarksStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphLabelsStylePropBag), "C1BulletGraphLabelsStyle", () => { return new C1BulletGraphLabelsStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphCommonStylePropBag), "C1BulletGraphCommonStyle", () => { return new C1BulletGraphCommonStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphLabelStylePropBag), "C1BulletGraphLabelStyle", () => { return new C1BulletGraphLabelStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphMarkStylePropBag), "C1BulletGraphMarkStyle", () => { return new C1BulletGraphMarkStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphShapeStylePropBag), "C1BulletGraphShapeStyle", () => { return new C1BulletGraphShapeStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1BulletGraphBorderStylePropBag), "C1BulletGraphBorderStyle", () => { return new C1BulletGraphBorderStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1FlexPivotSlicerButtonStateStylesPropBag), "C1FlexPivotSlicerButtonStateStyles", () => { return new C1FlexPivotSlicerButtonStateStylesPropBag(); });

            s_TypeInfoTable.Register(typeof(C1RulesManagerStylePropBag), "C1RulesManagerStyle", () => { return new C1RulesManagerStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerCommonStylePropBag), "C1RulesManagerCommonStyle", () => { return new C1RulesManagerCommonStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerTextBoxesStylePropBag), "C1RulesManagerTextBoxesStyle", () => { return new C1RulesManagerTextBoxesStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerButtonsStylePropBag), "C1RulesManagerButtonsStyle", () => { return new C1RulesManagerButtonsStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerRuleItemStylePropBag), "C1RulesManagerRuleItemStyle", () => { return new C1RulesManagerRuleItemStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerStringsStylePropBag), "C1RulesManagerStringsStyle", () => { return new C1RulesManagerStringsStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerDropDownsStylePropBag), "C1RulesManagerDropDownsStyle", () => { return new C1RulesManagerDropDownsStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerListStylePropBag), "C1RulesManagerListStyle", () => { return new C1RulesManagerListStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1RulesManagerPanelStylePropBag), "C1RulesManagerPanelStyle", () => { return new C1RulesManagerPanelStylePropBag(); });

            s_TypeInfoTable.Register(typeof(C1MapLineStylePropBag), "C1MapLineStyle", () => { return new C1MapLineStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1MapButtonStylePropBag), "C1MapButtonStyle", () => { return new C1MapButtonStylePropBag(); });
            s_TypeInfoTable.Register(typeof(C1MapStylePropBag), "C1MapStyle", () => { return new C1MapStylePropBag(); });

            // Brush types, named in XML by their own type names.
            s_TypeInfoTable.Register(typeof(ThemeSolidBrush), "ThemeSolidBrush", () => { return new ThemeSolidBrush(); });
            s_TypeInfoTable.Register(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush", () => { return new ThemeTwoColorLinearBrush(); });
            s_TypeInfoTable.Register(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush", () => { return new ThemeMultiColorLinearBrush(); });
            s_TypeInfoTable.Register(typeof(ThemeTwoColorRadialBrush), "ThemeTwoColorRadialBrush", () => { return new ThemeTwoColorRadialBrush(); });
            s_TypeInfoTable.Register(typeof(ThemeMultiColorRadialBrush), "ThemeMultiColorRadialBrush", () => { return new ThemeMultiColorRadialBrush(); });

            // The two background variants are stored under the short names "Solid" and "Gradient".
            // ConvertBackgroundValue builds instances of both types when it converts old-format
            // backgrounds.
            s_TypeInfoTable.Register(typeof(ThemeSolidBackground), "Solid", () => { return new ThemeSolidBackground(); });
            s_TypeInfoTable.Register(typeof(ThemeGradientBackground), "Gradient", () => { return new ThemeGradientBackground(); });

            // The parts of a gradient background. TwoColorGradient and MultiColorGradient supply
            // the colors, and LinearGradient and RadialGradient supply the geometry.
            // ConvertBackgroundValue combines one of each.
            s_TypeInfoTable.Register(typeof(TwoColorGradient), "TwoColorGradient", () => { return new TwoColorGradient(); });
            s_TypeInfoTable.Register(typeof(MultiColorGradient), "MultiColorGradient", () => { return new MultiColorGradient(); });
            s_TypeInfoTable.Register(typeof(LinearGradient), "LinearGradient", () => { return new LinearGradient(); });
            s_TypeInfoTable.Register(typeof(RadialGradient), "RadialGradient", () => { return new RadialGradient(); });

            // Value wrappers used inside backgrounds and gradients.
            s_TypeInfoTable.Register(typeof(ThemeFloatValue), "FloatValue", () => { return new ThemeFloatValue(); });
            s_TypeInfoTable.Register(typeof(ThemeDoubleValue), "DoubleValue", () => { return new ThemeDoubleValue(); });
            s_TypeInfoTable.Register(typeof(ThemeColorValue), "ColorValue", () => { return new ThemeColorValue(); });
            // Like EnumProp<>, the open generic ThemeEnumValue<> is registered with a null
            // factory, because no single lambda can produce every closed type.
            s_TypeInfoTable.Register(typeof(ThemeEnumValue<>), "EnumValue", null);
            s_TypeInfoTable.Register(typeof(ThemeGradientCenterValue), "GradientCenterValue", () => { return new ThemeGradientCenterValue(); });
            s_TypeInfoTable.Register(typeof(ThemeBlendValue), "BlendValue", () => { return new ThemeBlendValue(); });
            s_TypeInfoTable.Register(typeof(ThemeColorBlendValue), "ColorBlendValue", () => { return new ThemeColorBlendValue(); });

            s_TypeInfoTable.Register(typeof(C1ChartStylePropBag), "C1ChartStyle", () => { return new C1ChartStylePropBag(); });
        }

        /// <summary>
        /// Collects the linked items of ti into a new list through ThemeItem.GetLinkedItems with
        /// both flags true. MergeThemeItem uses the returned count only to decide whether a child
        /// whose type differs gets replaced.
        /// </summary>
        private List<ThemeItem> GetLinkedItems(ThemeItem ti)
        {
            var plis = new List<ThemeItem>();
            ti.GetLinkedItems(plis, true, true);
            return plis;
        }

        /// <summary>
        /// Recursively makes dest's subtree follow builtin's, and returns true if anything in dest
        /// changed. Children are matched by Name, not by position. When removeIfNotExistsInBuiltin
        /// is true, extra dest children are dropped and children whose type differs are replaced by
        /// clones. When it is false, extras are kept. In both modes the template's attributes are
        /// copied onto matched children, and children missing from dest are inserted as clones.
        /// </summary>
        private bool MergeThemeItem(ThemeItem dest, ThemeItem builtin, bool removeIfNotExistsInBuiltin)
        {
            // If dest has no children, it takes clones of all of builtin's children and returns at
            // once. When both sides are empty, control falls through, both loops below do nothing,
            // and the result is false.
            if (!dest.HasChildren)
            {
                if (builtin.HasChildren)
                {
                    foreach (var bi in builtin.Children)
                    {
                        dest.Children.AddInt(bi.Clone());
                    }
                    return true;
                }
            }
            else
            {
                // If builtin has no children but dest does, dest is cleared only in removing mode.
                // Otherwise the loop below keeps every dest child, because none of them is found
                // in builtin.
                if (!builtin.HasChildren)
                {
                    if (removeIfNotExistsInBuiltin)
                    {
                        dest.Children.ClearInt();
                        return true;
                    }
                }
            }
            bool changed = false;

            // Remove properties that does not exist in builtin
            int i = 0;
            // A manual index is used because RemoveAtInt shifts later children down. After a
            // removal i stays the same, so the child that moved into slot i is checked next.
            while (i < dest.Children.Count)
            {
                ThemeItem destChild = dest.Children[i];
                // The match is by name, so reordered children still pair up. For example, dest [B,
                // A] and builtin [A, B] match B with B and A with A.
                ThemeItem builtinChild = builtin.Children.GetItemByPath(destChild.Name);

                if (builtinChild == null)
                {
                    if (removeIfNotExistsInBuiltin)
                    {
                        dest.Children.RemoveAtInt(i);
                        changed = true;
                    }
                    else
                        i++;

                    // A child kept because it is absent from builtin skips the attribute copy and
                    // the recursive merge below. It stays exactly as it was loaded.
                    continue;
                }

                // The comparison is on exact runtime types, so a subclass and its base class count
                // as a mismatch.
                if (!destChild.GetType().Equals(builtinChild.GetType()))
                {
                    // In removing mode (product bags), a child whose type differs is replaced by a
                    // clone of the template child, and its loaded value and subtree are discarded.
                    if (removeIfNotExistsInBuiltin)
                    {
                        dest.Children.SetInt(i, builtinChild.Clone());
                        changed = true;
                        i++;
                        continue;
                    }

                    // In non-removing mode, replacement depends on linked items. dli is gathered
                    // from the dest child and bli from builtin. If bli is empty, the child keeps
                    // its own type and goes on to the attribute copy and recursive merge below.
                    var dli = GetLinkedItems(destChild);
                    var bli = GetLinkedItems(builtin);
                    
                    if (bli.Count > 0)
                    {
                        if (dli.Count > 0)
                        {
                            // Both sides have linked items, so the type change is logged as a
                            // warning before the replacement. The else branch replaces the child
                            // in the same way without logging.
                            AddLog(
                                c_SLC_Warnings,
                                destChild.FullName,
                                "Type of item [{0}] differs from same item in theme template and both items has linked items, type of item was changed from [{1}] to [{2}].",
                                new object[] { destChild.FullName, destChild.GetType().FullName, builtinChild.GetType().FullName }); 

                            dest.Children.SetInt(i, builtinChild.Clone());
                            changed = true;
                            i++;
                            continue;
                        }
                        else
                        {
                            dest.Children.SetInt(i, builtinChild.Clone());
                            changed = true;
                            i++;
                            continue;
                        }
                    }
                }

                // When the template hides a child that the document still shows, the document's
                // value is emptied before the template's attributes are copied over it.
                if (!destChild.Hidden && builtinChild.Hidden)
                {
                    // Hard reference must be removed
                    destChild.MakeEmpty();
                }

                // Template attributes are applied before the recursion, so the template's settings
                // win at every level. The loaded value itself is kept unless MakeEmpty ran just
                // above.
                destChild.AssignAttrsFrom(builtinChild);
                // The |= means a change anywhere in a descendant marks the whole merge as changed.
                changed |= MergeThemeItem(destChild, builtinChild, removeIfNotExistsInBuiltin);

                i++;
            }

            // Add properties that does not exist in dest
            for (int bii = 0; bii < builtin.Children.Count; bii++)
            {
                // This second pass adds template children that dest lacks. It looks them up by
                // name in the list as it stands after the first pass.
                ThemeItem builtinChild = builtin.Children[bii];
                ThemeItem destChild = dest.Children.GetItemByPath(builtinChild.Name);

                if (destChild == null)
                {
                    // A missing child is inserted at its template index. For example, builtin [A,
                    // B, C] and dest [A, C] give B at bii = 1, so dest becomes [A, B, C]. Where
                    // dest kept extra children in non-removing mode, those extras shift the
                    // positions.
                    dest.Children.InsertInt(bii, builtinChild.Clone());
                    changed = true;
                    continue;
                }
            }

            return changed;
        }

        /// <summary>
        /// The base theme properties keep children the template does not have, because
        /// removeIfNotExistsInBuiltin is false. Type mismatches are replaced only when linked items
        /// call for it.
        /// </summary>
        private bool MergeBaseThemePropertiesPropBag(BaseThemePropertiesPropBag dest, BaseThemePropertiesPropBag builtin)
        {
            bool changed = MergeThemeItem(dest, builtin, false);
            return changed;
        }

        /// <summary>
        /// Product attributes are copied from the template first. The strict merge then drops
        /// unknown children and replaces every child whose type differs.
        /// </summary>
        private bool MergeProductPropBag(ProductPropBag dest, ProductPropBag builtin)
        {
            dest.AssignAttrsFrom(builtin);

            bool changed = MergeThemeItem(dest, builtin, true);
            return changed;
        }

        /// <summary>
        /// Merges a loaded theme with the template and returns whether anything changed.
        /// ResolveReferences stores that result in ChangedAfterLoading. Base theme properties are
        /// handled first, then every product. Products are removed, merged or added so that the set
        /// matches the template exactly.
        /// </summary>
        private bool MergeTheme(C1Theme dest, C1Theme builtin)
        {
            bool changed = false;

            // Both sides locate the base theme properties bag by type, not by name.
            BaseThemePropertiesPropBag destBTP = dest.Children.GetItemByType(typeof(BaseThemePropertiesPropBag)) as BaseThemePropertiesPropBag;
            BaseThemePropertiesPropBag builtinBTP = builtin.Children.GetItemByType(typeof(BaseThemePropertiesPropBag)) as BaseThemePropertiesPropBag;

            if (destBTP == null)
            {
                if (builtinBTP != null)
                {
                    // A document without base theme properties receives a full clone of the
                    // template's bag.
                    dest.Children.InsertInt(0, builtinBTP.Clone());
                    changed = true;
                }
            }
            else
            {
                if (builtinBTP != null)
                {
                    // changed is still false at this point, so plain assignment loses nothing.
                    changed = MergeBaseThemePropertiesPropBag(destBTP, builtinBTP);
                }
            }

            // Update Products
            int i = 0;
            // This loop walks the document's children. Anything that is not a ProductPropBag, such
            // as the base theme properties bag, is skipped.
            while (i < dest.Children.Count)
            {
                ProductPropBag destPB = dest.Children[i] as ProductPropBag;
                if (destPB == null)
                {
                    i++;
                    continue;
                }
                // A product is matched by name, and the result is null when the template has no
                // product with that name or the match is not a ProductPropBag.
                ProductPropBag builtinPB = builtin.Children.GetItemByPath(destPB.Name) as ProductPropBag;

                if (builtinPB == null)
                {
                    // A product that the template lacks is removed from the loaded theme. i is not
                    // advanced, because the next child has moved into this slot.
                    dest.Children.RemoveAtInt(i);
                    changed = true;
                    continue;
                }

                changed |= MergeProductPropBag(destPB, builtinPB);
                i++;
            }

            // Add products that does not exist in dest
            for (int bii = 0; bii < builtin.Children.Count; bii++)
            {
                // Non-product template children are skipped, because the base theme properties
                // were handled above.
                ProductPropBag builtinPB = builtin.Children[bii] as ProductPropBag;
                if (builtinPB == null)
                {
                    continue;
                }

                ProductPropBag destPB = dest.Children.GetItemByPath(builtinPB.Name) as ProductPropBag;
                if (destPB == null)
                {
                    // A template product that is missing from the document is cloned in at its
                    // template index. The sort below fixes the final order either way.
                    dest.Children.InsertInt(bii, builtinPB.Clone());
                    changed = true;
                }
            }

            // Both calls run only after every insertion and replacement, so they see the final
            // child set. Sorting by name means products end up in name order, whatever indexes
            // were used above.
            dest.RedirectReferences(dest);
            dest.Children.SortByName();
            return changed;
        }

        /// <summary>
        /// Supplies C1Theme.c_InitialThemeVersion to the base Serializer as the default document
        /// version.
        /// </summary>
        protected override C1ThemeVersion GetDefDocVersion()
        {
            return C1Theme.c_InitialThemeVersion;
        }

        /// <summary>
        /// Documents outside the supported format range are rejected. A FormatVersion above the
        /// current one fails with ThemeXmlUnsupported, and one below the minimum fails with
        /// ThemeXmlTooOld. The two bounds themselves are accepted.
        /// </summary>
        protected override void CheckDocVersion()
        {
            if (DocVersion.FormatVersion > C1Theme.c_CurrentThemeVersion.FormatVersion)
                throw new SerializerException(String.Format(Strings.C1Theme.ThemeXmlUnsupported, C1ThemeController.CurrentAssemblyName, DocVersion.AssemblyVersion));

            if (DocVersion.FormatVersion < C1Theme.c_MinThemeVersion.FormatVersion)
                throw new SerializerException(Strings.C1Theme.ThemeXmlTooOld);
        }

        /// <summary>
        /// This is the root that reference paths are resolved against. It is the deserialized
        /// object when that object is a ThemeItem, and null otherwise. Subclasses can override it
        /// to pick a different root.
        /// </summary>
        protected virtual ThemeItem GetTopParentThemeItem()
        {
            return Obj as ThemeItem;
        }

        /// <summary>
        /// A reference is stored as the target's FullName. Any value that is not a ThemeItem is
        /// written as an empty path.
        /// </summary>
        protected override string GetReferencePath(object refValue)
        {
            ThemeItem ti = refValue as ThemeItem;
            if (ti == null)
                return String.Empty;

            return ti.FullName;
        }

        /// <summary>
        /// This is the inverse of GetReferencePath. A null or empty path, a missing root or a root
        /// without children gives null. Otherwise the path is looked up among the children of the
        /// root item.
        /// </summary>
        protected override object GetReferenceValue(string refPath)
        {
            if (String.IsNullOrEmpty(refPath))
                return null;

            ThemeItem top = GetTopParentThemeItem();
            if (top == null)
                return null;

            if (!top.HasChildren)
                return null;

            return top.Children.GetItemByPath(refPath);
        }

        /// <summary>
        /// Holds the conversion result for one legacy BackgroundProp. Convert applies Reference as
        /// the prop's Ref and applies Value only when it is not null. When both are null, the prop
        /// ends up empty.
        /// </summary>
        private class BackgroundPropValue
        {
            public BackgroundProp Prop;
            public ThemeBackground Value;
            public ThemeItem Reference;
        }

        /// <summary>
        /// Converts old-format BackgroundProp nodes, whose settings were spread over ten child
        /// properties, into one background value or reference per prop. BuildBackgrounds must run
        /// first, because Convert only processes what it collected. ResolveReferences calls the two
        /// around base reference resolution, so Convert reads Ref values that are already resolved.
        /// </summary>
        internal class BackgroundPropConverter
        {
            /// <summary>
            /// Filled by BuildBackgrounds in tree iteration order. Convert processes the entries in
            /// that same order.
            /// </summary>
            private List<BackgroundPropValue> Backgrounds = new List<BackgroundPropValue>();
            
            /// <summary>
            /// These names are used both to find children under a legacy BackgroundProp and to find
            /// the same-named image properties on the style item that owns it.
            /// </summary>
            public const string c_propBackColor = "BackColor";
            public const string c_propGradientMode = "GradientMode";
            public const string c_propBackColor2 = "BackColor2";
            public const string c_propBlend = "Blend";
            public const string c_propInterpolationColors = "InterpolationColors";
            public const string c_propGradientCenter = "GradientCenter";
            public const string c_propGammaCorrection = "GammaCorrection";
            public const string c_propBackImage = "BackImage";
            public const string c_propBackImageAlignment = "BackImageAlignment";
            public const string c_propBackImageScaling = "BackImageScaling";

            /// <summary>
            /// Serializer receives every AddLog message. TopParent is the root whose children
            /// BuildBackgrounds and UpdateReference walk.
            /// </summary>
            public ThemeSerializer Serializer;
            public ThemeItem TopParent;

            /// <summary>
            /// Moves the image settings from a grid style's BackgroundProp onto the style item
            /// itself. The image is copied into the style's BackImage. Alignment and scaling are
            /// folded into one BackImageLayout value, with alignment taking priority. For example,
            /// alignment CenterCenter with scaling Stretch gives CenterCenter, while no alignment
            /// with scaling Tile gives Tile.
            /// </summary>
            private void ConvertFlexGridImageProps(ImageProp backImageProp, EnumProp<ImageAlignment> backImageAlignmentProp, EnumProp<ImageScaling> backimageScalingProp)
            {
                // backImageProp.Parent is the BackgroundProp, so Parent.Parent is the style item
                // that receives the copy.
                backImageProp.Parent.Parent.Children[c_propBackImage].AssignFrom(backImageProp);

                // LeftTop is the result when neither alignment nor scaling supplies a value that
                // maps.
                Flex_ImageAlignEnum backImageLayoutValue = Flex_ImageAlignEnum.LeftTop;

                ImageAlignment backImageAlignmentValue;
                bool backImageAlignmentAvailable = backImageAlignmentProp.TryGetValue(out backImageAlignmentValue);

                if (backImageAlignmentAvailable)
                {
                    switch (backImageAlignmentValue)
                    {
                        case ImageAlignment.LeftTop:
                            backImageLayoutValue = Flex_ImageAlignEnum.LeftTop;
                            break;

                        case ImageAlignment.CenterTop:
                            backImageLayoutValue = Flex_ImageAlignEnum.CenterTop;
                            break;

                        case ImageAlignment.RightTop:
                            backImageLayoutValue = Flex_ImageAlignEnum.RightTop;
                            break;

                        case ImageAlignment.LeftCenter:
                            backImageLayoutValue = Flex_ImageAlignEnum.LeftCenter;
                            break;

                        case ImageAlignment.CenterCenter:
                            backImageLayoutValue = Flex_ImageAlignEnum.CenterCenter;
                            break;

                        case ImageAlignment.RightCenter:
                            backImageLayoutValue = Flex_ImageAlignEnum.RightCenter;
                            break;

                        case ImageAlignment.LeftBottom:
                            backImageLayoutValue = Flex_ImageAlignEnum.LeftBottom;
                            break;

                        case ImageAlignment.CenterBottom:
                            backImageLayoutValue = Flex_ImageAlignEnum.CenterBottom;
                            break;

                        case ImageAlignment.RightBottom:
                            backImageLayoutValue = Flex_ImageAlignEnum.RightBottom;
                            break;

                        // An alignment outside the nine listed cases counts as unavailable, so the
                        // scaling value can still decide the layout.
                        default:
                            backImageAlignmentAvailable = false;
                            break;
                    }
                }

                ImageScaling backimageScalingValue;
                bool backimageScalingAvailable = backimageScalingProp.TryGetValue(out backimageScalingValue);

                // Scaling is consulted only when alignment gave nothing. Scaling values not listed
                // below leave the LeftTop default.
                if (!backImageAlignmentAvailable && backimageScalingAvailable)
                {
                    switch (backimageScalingValue)
                    {
                        case ImageScaling.Stretch:
                            backImageLayoutValue = Flex_ImageAlignEnum.Stretch;
                            break;

                        case ImageScaling.Tile:
                            backImageLayoutValue = Flex_ImageAlignEnum.Tile;
                            break;

                        case ImageScaling.TileStretch:
                            backImageLayoutValue = Flex_ImageAlignEnum.TileStretch;
                            break;

                        // All five of these scaling modes map to Hide.
                        case ImageScaling.Clip:
                        case ImageScaling.Scale:
                        case ImageScaling.TileStretchHorizontal:
                        case ImageScaling.TileStretchVertical:
                        case ImageScaling.Hide:
                            backImageLayoutValue = Flex_ImageAlignEnum.Hide;
                            break;
                    }
                }

                ((EnumProp<Flex_ImageAlignEnum>)backImageProp.Parent.Parent.Children["BackImageLayout"]).Value = backImageLayoutValue;
            }

            /// <summary>
            /// Moves the image settings for a TrueDBGrid style. Alignment is not read here.
            /// BackImageDrawMode is set only when scaling has a value, so without one the draw mode
            /// keeps whatever the style item already had.
            /// </summary>
            private void ConvertTrueDBGridImageProps(ImageProp backImageProp, EnumProp<ImageAlignment> backImageAlignmentProp, EnumProp<ImageScaling> backimageScalingProp)
            {
                backImageProp.Parent.Parent.Children[c_propBackImage].AssignFrom(backImageProp);

                ImageScaling backImageScaling;
                if (backimageScalingProp.TryGetValue(out backImageScaling))
                {
                    // Every branch of the switch assigns the mode, so this starting value is
                    // overwritten in all cases.
                    BackgroundPictureDrawModeEnum backImageDrawMode = BackgroundPictureDrawModeEnum.Center;
                    switch (backImageScaling)
                    {
                        case ImageScaling.Stretch:
                            backImageDrawMode = BackgroundPictureDrawModeEnum.Stretch;
                            break;

                        case ImageScaling.Tile:
                            backImageDrawMode = BackgroundPictureDrawModeEnum.Tile;
                            break;

                        case ImageScaling.Scale:
                            backImageDrawMode = BackgroundPictureDrawModeEnum.Fill;
                            break;

                        default:
                            backImageDrawMode = BackgroundPictureDrawModeEnum.Center;
                            break;
                    }

                    ((EnumProp<BackgroundPictureDrawModeEnum>)backImageProp.Parent.Parent.Children["BackImageDrawMode"]).Value = backImageDrawMode;
                }
            }

            /// <summary>
            /// Copies one image-related child of a BackgroundProp onto the same-named property of
            /// its owning style item. A missing counterpart is logged unless the prop is hidden or
            /// the owner's path matches one of the exclusions below. A type mismatch is logged and
            /// nothing is copied. A successful copy also syncs Hidden.
            /// </summary>
            private void ConvertImageProp(ThemePropBase imageProp)
            {
                ThemeItem pti = imageProp.Parent.Parent.Children.GetItemByPath(imageProp.Name);
                if (pti == null)
                {
                    if (!imageProp.Hidden)
                    {
                        string parentFN = imageProp.Parent.Parent.FullName;
                        // Owners at these paths are skipped without a log entry when they have no
                        // matching image property.
                        if (parentFN == @"CalviNix\CalviNixMenu\Bar\SideCaption")
                            return;

                        if (parentFN.StartsWith("BaseThemeProperties"))
                            return;
                        if( parentFN.StartsWith(@"CalviNix\C1RadialMenu") )
                            return;
                        
                        Serializer.AddLog(
                            "Background convertion",
                            imageProp.Parent.FullName,
                            "Parent of BackgroundProp has no image property [{0}]",
                            new object[] { imageProp.Name });
                    }

                    return;
                }

                // Exact runtime types must match, because AssignFrom is called across the two
                // props.
                if (imageProp.GetType() != pti.GetType())
                {
                    Serializer.AddLog(
                        "Background convertion",
                        imageProp.Parent.FullName,
                        "Type of image property [{0}] in parent of BackgroundProp does not match type of this property in BackgroundProp",
                        new object[] { imageProp.Name });
                    return;
                }

                pti.AssignFrom(imageProp);

                // Hidden is copied only when it differs, and the owning item is then asked to
                // update its visible and hidden child lists.
                if (pti.Hidden != imageProp.Hidden)
                {
                    pti.Hidden = imageProp.Hidden;

                    imageProp.Parent.Parent.UpdateVisibleHiddenChildren(Serializer);
                }
            }

            /// <summary>
            /// Chooses the solid color in this order: BackColor first, which can come back
            /// Transparent through TryGetColor, then the first interpolation color. When neither
            /// source has a value it returns null.
            /// </summary>
            private ThemeBackground BuildSolidBackground(BackgroundProp backgroundProp, ColorProp backColorProp, ColorBlendProp interpolationColorsProp)
            {
                Color c;
                if (TryGetColor(backColorProp, out c))
                {
                    return new ThemeSolidBackground(c);
                }

                ThemeColorBlend cb;
                // The blend must have a value, be non-null and report Valid before its first entry
                // is read.
                if (interpolationColorsProp.TryGetValue(out cb) && cb != null && cb.Valid)
                {
                    // When there is no BackColor, the first interpolation color becomes the solid
                    // color. Returns null and logs when neither source has a value.
                    c = cb[0].Color.Value;
                    return new ThemeSolidBackground(c);
                }

                Serializer.AddLog(
                    "Background convertion",
                    backgroundProp.FullName,
                    "Can not build solid background");

                return null;
            }

            /// <summary>
            /// Returns the prop's own color when it has one. If it has none but sits under a
            /// C1FrameworkStateStylePropBag, it still succeeds with Color.Transparent. For example,
            /// an empty BackColor in a state style yields Transparent instead of failing.
            /// </summary>
            private bool TryGetColor(ColorProp cp, out Color color)
            {
                if (cp.TryGetValue(out color))
                {
                    return true;
                }

                if (!(cp.Parent.Parent is C1FrameworkStateStylePropBag)) return false;

                color = Color.Transparent;
                return true;
            }

            /// <summary>
            /// Decides what one legacy BackgroundProp becomes: a reference to another item
            /// (Reference), a newly built solid or gradient background (Value), or nothing. First
            /// the image settings are moved to the owning style item. Then a whole-background
            /// reference is tried, then a single color reference, and finally a value is built from
            /// the child props.
            /// </summary>
            private void ConvertBackgroundValue(BackgroundPropValue bpv)
            {
                // BuildBackgroundChildren adds any child missing by name, but the lookups use
                // "as". A child that already existed with another type comes back null, and
                // Debug.Assert checks for that only in debug builds.
                ColorProp backColorProp = bpv.Prop.Children.GetItemByPath(c_propBackColor) as ColorProp;
                System.Diagnostics.Debug.Assert(backColorProp != null);

                EnumProp<GradientMode> gradientModeProp = bpv.Prop.Children.GetItemByPath(c_propGradientMode) as EnumProp<GradientMode>;
                System.Diagnostics.Debug.Assert(gradientModeProp != null);

                ColorProp backColor2Prop = bpv.Prop.Children.GetItemByPath(c_propBackColor2) as ColorProp;
                System.Diagnostics.Debug.Assert(backColor2Prop != null);

                BlendProp blendProp = bpv.Prop.Children.GetItemByPath(c_propBlend) as BlendProp;
                System.Diagnostics.Debug.Assert(blendProp != null);

                ColorBlendProp interpolationColorsProp = bpv.Prop.Children.GetItemByPath(c_propInterpolationColors) as ColorBlendProp;
                System.Diagnostics.Debug.Assert(interpolationColorsProp != null);

                GradientCenterProp gradientCenterProp = bpv.Prop.Children.GetItemByPath(c_propGradientCenter) as GradientCenterProp;
                System.Diagnostics.Debug.Assert(gradientCenterProp != null);

                BoolProp gammaCorrectionProp = bpv.Prop.Children.GetItemByPath(c_propGammaCorrection) as BoolProp;
                System.Diagnostics.Debug.Assert(gammaCorrectionProp != null);

                ImageProp backImageProp = bpv.Prop.Children.GetItemByPath(c_propBackImage) as ImageProp;
                System.Diagnostics.Debug.Assert(backImageProp != null);

                EnumProp<ImageAlignment> backImageAlignmentProp = bpv.Prop.Children.GetItemByPath(c_propBackImageAlignment) as EnumProp<ImageAlignment>;
                System.Diagnostics.Debug.Assert(backImageAlignmentProp != null);

                EnumProp<ImageScaling> backImageScalingProp = bpv.Prop.Children.GetItemByPath(c_propBackImageScaling) as EnumProp<ImageScaling>;
                System.Diagnostics.Debug.Assert(backImageScalingProp != null);

                // Compute AllowedTypes
                bpv.Prop._visibleChildren = null;
                bpv.Prop._hiddenChildren = null;
                // AllowedTypes starts at All and loses Multi when the interpolation colors are
                // hidden, and Gradient when the gradient mode is hidden. With both hidden, only
                // the remaining flags of All stay set.
                bpv.Prop.AllowedTypes = ThemeBackgroundType.All;
                if (interpolationColorsProp.Hidden)
                {
                    bpv.Prop.AllowedTypes &= ~ThemeBackgroundType.Multi;
                }
                if (gradientModeProp.Hidden)
                {
                    bpv.Prop.AllowedTypes &= ~ThemeBackgroundType.Gradient;
                }

                // Compute flags
                bpv.Prop.Flags = BackgroundFlags.None;
                // Whether the background may be transparent is taken from the BackColor child,
                // which is about to be discarded.
                if (backColorProp.AllowTransparent)
                {
                    bpv.Prop.Flags |= BackgroundFlags.AllowTransparent;
                }

                // Create background prop containing image props from parent
                if (bpv.Prop.Parent is C1FlexGridStylePropBag)
                {
                    // The image settings are routed by owner type before any reference or value
                    // decision. That way they reach the style item even when the background below
                    // turns into a reference or stays empty.
                    ConvertFlexGridImageProps(backImageProp, backImageAlignmentProp, backImageScalingProp);
                }
                else if ( bpv.Prop.Parent is C1TrueDBGridStylePropBag )
                {
                    ConvertTrueDBGridImageProps(backImageProp, backImageAlignmentProp, backImageScalingProp);
                }
                else
                {
                    if (bpv.Prop.Parent.FullName == @"C1ReportDesigner\TopLeft")
                    {
                        // C1ReportDesigner doesn't have these properties, but can consume a converted theme
                        bpv.Prop.Parent.Children.AddInt(backImageProp.Clone());
                        // The clones are appended to the owner, so the report designer's TopLeft
                        // item receives the image, alignment and scaling props as new children.
                        bpv.Prop.Parent.Children.AddInt(backImageAlignmentProp.Clone());
                        bpv.Prop.Parent.Children.AddInt(backImageScalingProp.Clone());
                    }
                    else
                    {
                        // Each of the three props is copied onto an existing same-named property
                        // of the owner through ConvertImageProp.
                        ConvertImageProp(backImageProp);
                        ConvertImageProp(backImageAlignmentProp);
                        ConvertImageProp(backImageScalingProp);
                    }
                }

                // If the BackgroundProp itself references another item, that reference is kept
                // only when its children agree with it.
                RefInfo ri = bpv.Prop.GetReference();
                if (ri.Reference != null)
                {
                    bool useReference = true;
                    // Every non-image child must be non-constant and must reference a child of the
                    // same target. For example, if the prop refers to X, BackColor refers to
                    // X\BackColor and GradientMode to X\GradientMode, then X is used. A single
                    // constant child, or a child pointing elsewhere, cancels the reference.
                    foreach (ThemePropBase p in bpv.Prop.Children)
                    {
                        if (p == backImageProp || p == backImageAlignmentProp || p == backImageScalingProp)
                            continue;

                        if (p.IsValueConst)
                        {
                            useReference = false;
                            break;
                        }

                        RefInfo pRi = p.GetReference();
                        if (pRi.Reference == null || ri.Reference != pRi.Reference.Parent)
                        {
                            useReference = false;
                            break;
                        }
                    }

                    if (useReference)
                    {
                        if (ri.Type == RefType.ParentRef)
                        {
                            // we can't use sub-property as reference since its parent reffered to its parent
                            // consider it as new child with its value
                            return;
                        }

                        // The whole background becomes a reference to the target, and no value is
                        // built.
                        bpv.Reference = ri.Reference;
                        return;
                    }
                }
                else
                {
                    // If all children are empty, then this background prop is empty
                    bool emptyIfHavingChildren = true;
                    // With no reference, the prop counts as empty when all its non-image children
                    // are empty. The image children are skipped because they were already moved to
                    // the owner.
                    foreach (ThemePropBase p in bpv.Prop.Children)
                    {
                        if (p == backImageProp || p == backImageAlignmentProp || p == backImageScalingProp)
                            continue;

                        if (!p.IsEmpty)
                        {
                            emptyIfHavingChildren = false;
                            break;
                        }
                    }

                    if (emptyIfHavingChildren)
                    {
                        // Both Reference and Value stay null, so Convert leaves this prop empty.
                        return;
                    }
                }

                // Precondition: reference does not exists, or exists but have different children

                // Create prop using BackgroundProp props
                if (!backColorProp.Hidden &&
                    gradientModeProp.Hidden &&
                    backColor2Prop.Hidden &&
                    blendProp.Hidden &&
                    interpolationColorsProp.Hidden &&
                    gammaCorrectionProp.Hidden &&
                    gradientCenterProp.Hidden &&
                    backColorProp.Ref != null)
                {
                    // Only BackColor is visible and it references something. If the referenced
                    // color lives inside another BackgroundProp, this background refers to that
                    // whole BackgroundProp, which becomes a background itself. Otherwise it refers
                    // directly to the color prop.
                    if (backColorProp.Ref.Parent is BackgroundProp)
                    {
                        bpv.Reference = backColorProp.Ref.Parent;
                        return;
                    }

                    bpv.Reference = backColorProp.Ref;
                    return;
                }

                // A hidden gradient mode means the owner only supports solid backgrounds, so no
                // gradient is attempted.
                if (gradientModeProp.Hidden)
                {
                    // Build solid background value
                    bpv.Value = BuildSolidBackground(bpv.Prop, backColorProp, interpolationColorsProp);
                    return;
                }

                GradientMode gm;
                // A gradient mode without a value is treated as None, which also leads to a solid
                // background.
                if (!gradientModeProp.TryGetValue(out gm))
                {
                    gm = GradientMode.None;
                }

                if (gm == GradientMode.None)
                {
                    bpv.Value = BuildSolidBackground(bpv.Prop, backColorProp, interpolationColorsProp);
                    return;
                }

                // The blend and the interpolation colors are used only when present, non-null and
                // Valid. Otherwise each stays null and the code falls back below.
                Blend blend = null;
                ThemeBlend tb;
                if (blendProp.TryGetValue(out tb) && tb != null && tb.Valid)
                {
                    blend = tb.ToBlend();
                }

                ColorBlend sc = null;
                ThemeColorBlend tsc;
                if (interpolationColorsProp.TryGetValue(out tsc) && tsc != null && tsc.Valid)
                {
                    sc = tsc.ToColorBlend();
                }

                Color solidColor;
                Color gradientColor1;
                Color gradientColor2;
                // Sources for the colors. With BackColor and BackColor2 both set, those are the
                // gradient ends and BackColor is the solid color. With BackColor only, the ends
                // come from the first and last interpolation stops. With neither, the stops supply
                // the ends and the first stop becomes the solid color.
                if (TryGetColor(backColorProp, out gradientColor1))
                {
                    solidColor = gradientColor1;
                    if (!TryGetColor(backColor2Prop, out gradientColor2))
                    {
                        if (sc != null)
                        {
                            gradientColor1 = sc.Colors[0];
                            gradientColor2 = sc.Colors[sc.Colors.Length - 1];
                        }
                        else
                        {
                            Serializer.AddLog(
                                "Background convertion",
                                bpv.Prop.FullName,
                                "Can not get gradient colors");
                            // No second color and no interpolation colors: the failure is logged
                            // and the method returns with Reference and Value null, so the prop is
                            // emptied.
                            return;
                        }
                    }
                }
                else if (sc != null)
                {
                    // For a blend with stops [Red, Green, Blue], the ends become Red and Blue and
                    // the solid color is Red.
                    gradientColor1 = sc.Colors[0];
                    gradientColor2 = sc.Colors[sc.Colors.Length - 1];
                    solidColor = gradientColor1;
                }
                else
                {
                    Serializer.AddLog(
                        "Background convertion",
                        bpv.Prop.FullName,
                        "Can not get gradient colors");
                    return;
                }

                GradientColors gradientColors;
                // Visible interpolation colors produce a multi-color gradient. Otherwise a
                // two-color gradient is built from the two ends, with the blend if one exists or
                // ThemeBlendValue.Default if not.
                if (sc!= null && !interpolationColorsProp.Hidden)
                {
                    // A Transparent solid color, which TryGetColor can produce for state styles,
                    // is replaced by the first stop, so it does not trigger the mismatch log
                    // below.
                    if (solidColor == Color.Transparent)
                    {
                        solidColor = sc.Colors[0];
                    }

                    // A mismatch is only logged. The solid color is kept as it is and is not
                    // replaced by the first stop.
                    if (solidColor != sc.Colors[0])
                    {
                        Serializer.AddLog(
                            "Background convertion",
                            bpv.Prop.FullName,
                            "Solid color does not match first interpolation color");
                    }

                    gradientColors = new MultiColorGradient(new ThemeColorBlendValue((ThemeColorBlend)sc));
                }
                else
                {
                    if (solidColor != gradientColor1)
                    {
                        Serializer.AddLog(
                            "Background convertion",
                            bpv.Prop.FullName,
                            "Solid color does not match first gradient color");
                    }
                    // The two ends are the colors chosen above, which may have come from the
                    // interpolation stops when BackColor2 had no value.
                    gradientColors = new TwoColorGradient(new ThemeColorValue(gradientColor1),
                        new ThemeColorValue(gradientColor2), blend == null ? ThemeBlendValue.Default : new ThemeBlendValue((ThemeBlend)blend));
                }

                GradientModeBase gb;
                // A radial gradient takes its center from the GradientCenter prop when that has a
                // value, and uses RadialGradient.Default otherwise.
                if (gm == GradientMode.Radial)
                {
                    Point radialGradientCenter;
                    if (gradientCenterProp.TryGetValue(out radialGradientCenter))
                    {
                        gb = new RadialGradient(new ThemeGradientCenterValue(radialGradientCenter));
                    }
                    else
                    {
                        gb = RadialGradient.Default;
                    }
                }
                else
                {
                    // The cast keeps the numeric value, so this mapping depends on GradientMode's
                    // non-radial members lining up numerically with LinearGradientMode's.
                    gb = new LinearGradient(new ThemeEnumValue<LinearGradientMode>((LinearGradientMode)gm));
                }

                bpv.Value = new ThemeGradientBackground(new ThemeColorValue(solidColor), gradientColors, gb);
            }

            /// <summary>
            /// An IterateItems callback that returns true in every branch. It retargets references
            /// from ordinary items into the children of a BackgroundProp, because Convert clears
            /// those children afterwards. BackColor references point to the background itself,
            /// image references point to the owner's visible same-named prop, and anything else
            /// becomes a constant copy of the referenced value.
            /// </summary>
            private bool UpdateReference(ThemeItem ti, object callback)
            {
                // Children of a BackgroundProp are skipped, because they are cleared in Convert
                // anyway.
                if (ti.Parent is BackgroundProp)
                {
                    // this is children of backgroundprop. Backgroundprop already has reference to itself, dont touch
                    return true;
                }

                if (ti.Ref == null)
                {
                    // this is normal prop. Just skip it.
                    return true;
                }

                if (!(ti.Ref.Parent is BackgroundProp))
                {
                    // this is normal prop referenced another item 
                    return true;
                }

                // A ColorProp that referenced a background's BackColor now references the whole
                // BackgroundProp, which carries the converted solid or gradient value.
                ColorProp pp = ti as ColorProp;
                if (pp != null && pp.Ref.Name == c_propBackColor)
                {
                    pp.Ref = (BackgroundProp)pp.Ref.Parent;
                    return true;
                }

                // Image references are moved to the owner's same-named property, where
                // ConvertImageProp or the grid converters put the value. This happens only if that
                // property exists and is visible.
                if (ti.Ref.Name == c_propBackImage || ti.Ref.Name == c_propBackImageAlignment || ti.Ref.Name == c_propBackImageScaling)
                {
                    ThemePropBase brthp = ti.Ref.Parent.Parent.Children.GetItemByPath(ti.Ref.Name) as ThemePropBase;
                    if (brthp != null && !brthp.Hidden)
                    {
                        ti.Ref = brthp;
                        return true;
                    }
                }

                // There is no suitable retarget, so the item takes the referenced prop's current
                // value as a constant. The value is read from the reference before ti is emptied
                // and then given that value.
                Serializer.AddLog(
                    "Background convertion",
                    ti.FullName,
                    "Reference to property [{0}] within BackgroundProp was replaced with constant vaue",
                    new object[] { ti.Ref.Name });

                if (((ThemePropBase)ti.Ref).HasValue)
                {
                    object v = ((ThemePropBase)ti.Ref).Value;
                    ti.MakeEmpty();
                    ((ThemePropBase)ti).Value = v;
                }
                else
                {
                    // The referenced prop has no value, so the item is left empty and holds
                    // neither reference nor value.
                    ti.MakeEmpty();
                }

                return true;
            }

            /// <summary>
            /// An IterateItems callback. Items that are not BackgroundProp are skipped. Each
            /// BackgroundProp gets its full set of ten children before it is recorded, so
            /// ConvertBackgroundValue can look up every child by name.
            /// </summary>
            private bool BuildBackgrounds(ThemeItem themeItem, object callback)
            {
                BackgroundProp bp = themeItem as BackgroundProp;
                if (bp == null)
                {
                    return true;
                }

                BuildBackgroundChildren(bp);

                Backgrounds.Add(new BackgroundPropValue() { Prop = bp });

                return true;
            }

            /// <summary>
            /// Walks TopParent's children, not TopParent itself, so a BackgroundProp at the root is
            /// never collected.
            /// </summary>
            public void BuildBackgrounds()
            {
                TopParent.Children.IterateItems<object>(BuildBackgrounds, null);
            }

            /// <summary>
            /// The three steps must run in this order. First every value is built while the child
            /// props still exist. Then outside references are retargeted, which still reads those
            /// children. Only after that is each BackgroundProp emptied, given its result and
            /// stripped of children. Clearing earlier would lose the values that UpdateReference
            /// copies.
            /// </summary>
            public void Convert()
            {
                foreach (BackgroundPropValue bpv in Backgrounds)
                {
                    ConvertBackgroundValue(bpv);
                }

                TopParent.Children.IterateItems<object>(UpdateReference, null);

                foreach (BackgroundPropValue bpv in Backgrounds)
                {
                    // MakeEmpty comes first, so a prop with neither Reference nor Value ends up
                    // empty and keeps nothing from before.
                    bpv.Prop.MakeEmpty();
                    // Reference holds either an item that ConvertBackgroundValue took from a Ref
                    // or a BackgroundProp, so the cast to ThemePropBase applies. A null Reference
                    // simply clears Ref.
                    bpv.Prop.Ref = (ThemePropBase)bpv.Reference;
                    if (bpv.Value != null)
                    {
                        bpv.Prop.Value = bpv.Value;
                    }
                    bpv.Prop.ClearChildren();
                }
            }

            /// <summary>
            /// Adds each of the ten legacy child props that is missing by name, giving it its fixed
            /// type. Children that already exist are kept, whatever their type. UpdateHidden then
            /// runs on the completed set.
            /// </summary>
            public static void BuildBackgroundChildren(BackgroundProp bp)
            {
                if (!bp.Children.Contains(c_propBackColor))
                {
                    bp.Children.AddInt(new ColorProp() { Name = c_propBackColor });
                }

                if (!bp.Children.Contains(c_propBackColor2))
                {
                    bp.Children.AddInt(new ColorProp() { Name = c_propBackColor2 });
                }

                if (!bp.Children.Contains(c_propBackImage))
                {
                    bp.Children.AddInt(new ImageProp() { Name = c_propBackImage });
                }

                if (!bp.Children.Contains(c_propBackImageAlignment))
                {
                    bp.Children.AddInt(new EnumProp<ImageAlignment>() { Name = c_propBackImageAlignment });
                }

                if (!bp.Children.Contains(c_propBackImageScaling))
                {
                    bp.Children.AddInt(new EnumProp<ImageScaling>() { Name = c_propBackImageScaling });
                }

                if (!bp.Children.Contains(c_propBlend))
                {
                    bp.Children.AddInt(new BlendProp() { Name = c_propBlend });
                }

                if (!bp.Children.Contains(c_propGammaCorrection))
                {
                    bp.Children.AddInt(new BoolProp() { Name = c_propGammaCorrection });
                }

                if (!bp.Children.Contains(c_propGradientCenter))
                {
                    bp.Children.AddInt(new GradientCenterProp() { Name = c_propGradientCenter });
                }

                if (!bp.Children.Contains(c_propGradientMode))
                {
                    bp.Children.AddInt(new EnumProp<GradientMode>() { Name = c_propGradientMode });
                }

                if (!bp.Children.Contains(c_propInterpolationColors))
                {
                    bp.Children.AddInt(new ColorBlendProp() { Name = c_propInterpolationColors });
                }

                bp.UpdateHidden();
            }
        }

        /// <summary>
        /// Documents saved before the C1-prefix-removal format have their stored type names
        /// rewritten before lookup. This happens only when the current format is at or past that
        /// version. For example, "C1.Win.C1Themes.X" becomes "C1.Win.Themes.X". Replace rewrites
        /// every occurrence in the name.
        /// </summary>
        public override Type GetTypeByTypeName(string typeName)
        {
            if ( C1Theme.c_CurrentThemeVersion.FormatVersion >= C1Theme.c_C1PrefixRemovedThemeVersion.FormatVersion &&
                DocVersion.FormatVersion < C1Theme.c_C1PrefixRemovedThemeVersion.FormatVersion &&
                !string.IsNullOrEmpty(typeName))
            {
                typeName = typeName.Replace("C1.Win.C1", "C1.Win.");
            }

            return base.GetTypeByTypeName(typeName);
        }

        /// <summary>
        /// Runs the post-load steps in order. For old documents, backgrounds are collected, then
        /// the base references are resolved, then the backgrounds are converted. A loaded C1Theme
        /// is then merged with the template and, if old enough, run through the ribbon table.
        /// Finally the version it was read with is recorded.
        /// </summary>
        protected override void ResolveReferences()
        {
            ThemeItem top = GetTopParentThemeItem();
            BackgroundPropConverter bpc = null;

            if (top != null)
            {
                // Background conversion applies only to documents older than the new-backgrounds
                // format, and only when the root has children. Otherwise bpc stays null and both
                // conversion steps are skipped.
                if (DocVersion.FormatVersion < C1Theme.c_NewBackgroundsThemeVersion.FormatVersion)
                {
                    if (top.HasChildren)
                    {
                        bpc = new BackgroundPropConverter() { Serializer = this, TopParent = top };
                        bpc.BuildBackgrounds();
                    }
                }
            }

            // Base reference resolution must come between the two conversion phases, so that
            // BuildBackgrounds has added child props before resolution and Convert then sees the
            // resolved references.
            base.ResolveReferences();

            if (bpc != null)
            {
                bpc.Convert();
            }

            // builtin is a clone of the theme taken before MergeTheme changes it. It is set only
            // when a template exists and the document is older than the current format. Otherwise
            // it stays null when passed to RibbonTable.Do.
            C1Theme builtin = null;
            C1Theme destTheme = top as C1Theme;
            if (destTheme != null)
            {
                if (C1Theme.Template != null)
                {
                    if (DocVersion.FormatVersion < C1Theme.c_CurrentThemeVersion.FormatVersion)
                    {
                        builtin = (C1Theme)destTheme.Clone();
                    }
                    // The merge runs for every loaded C1Theme whenever a template exists, even for
                    // current-format documents. Its result tells callers that the in-memory theme
                    // differs from the file.
                    destTheme.ChangedAfterLoading = MergeTheme(destTheme, C1Theme.Template);
                }

                // The ribbon conversion runs after the template merge, on the merged theme, and
                // only for documents older than the new-ribbon format.
                if (DocVersion.FormatVersion < C1Theme.c_NewRibbonThemeVersion.FormatVersion)
                {
                    RibbonTable.Do(builtin, destTheme);
                }

                if (destTheme != null)
                {
                    // The version the document was read with is stored on the theme, even after
                    // the merge and conversions have changed it.
                    destTheme.OriginalThemeVersion = DocVersion;
                }
            }
        }

        /// <summary>
        /// Same table as DefaultTypeInfoTable.
        /// </summary>
        public override TypeInfoTable TypeInfoTable
        {
            get
            {
                return s_TypeInfoTable;
            }
        }

        /// <summary>
        /// Static access to the same table, for callers without a serializer instance.
        /// </summary>
        public static TypeInfoTable DefaultTypeInfoTable
        {
            get
            {
                return s_TypeInfoTable;
            }
        }

        /// <summary>
        /// Builds the template theme from embedded resources. It writes an in-memory document with
        /// a C1Theme root stamped with C1Theme.ThemeVersion and named "Template". The base theme
        /// properties resource goes into its Children element first, followed by every other
        /// ThemeTemplate resource. The stream is then loaded into a new C1Theme. A missing base
        /// resource throws before anything is loaded.
        /// </summary>
        internal static C1Theme LoadThemeTemplate()
        {

            using (MemoryStream m = new MemoryStream())
            {
                using (XmlWriter xw = CreateXmlWriter(m))
                {
                    xw.WriteStartDocument();
                    xw.WriteStartElement(typeof(C1Theme).Name);
                    // The stamp is C1Theme.ThemeVersion, which CheckDocVersion and
                    // ResolveReferences then compare against their format thresholds when the
                    // template is loaded.
                    xw.WriteAttributeString(c_DocVersionAttrName,
                        C1Theme.ThemeVersion.ToString());
                    xw.WriteAttributeString(c_NameAttrName, "Template");
                    xw.WriteStartElement("Children");

                    // Find we the BaseThemeProperties file
                    string[] resourceManifest = typeof(C1Theme).Assembly.GetManifestResourceNames();
                    // The first manifest name containing "ThemeTemplate.BaseThemeProperties.xml"
                    // is taken. Find returns null when nothing matches, which leads to the
                    // exception below.
                    string bthemePath = (new List<string>(resourceManifest)).Find(delegate(string c) { return c.Contains(c_themeTemplatePath + ".BaseThemeProperties.xml"); });
                    if (string.IsNullOrEmpty(bthemePath))
                    {
                        throw new Exception(String.Format("Can not find '{0}.BaseThemeProperties.xml' resource.", c_themeTemplatePath));
                    }

                    // write base theme
                    AddProduct(xw, bthemePath);

                    // write all other resources
                    foreach (string s in resourceManifest)
                    {
                        if (s == bthemePath) continue;
                        // The base resource was already written, so it is skipped here. Any other
                        // resource is included only if its name contains ".ThemeTemplate.".
                        if (!s.Contains("." + c_themeTemplatePath + ".")) continue;
                        // WriteRaw inserts the resource text without escaping or checking it. Each
                        // resource must therefore hold markup that is valid inside Children, and
                        // malformed content only shows up when Load parses the stream.
                        AddProduct(xw, s);
                    }

                    // Finish
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                    // Flushing moves buffered XML into the MemoryStream. Without it, Load could
                    // read a truncated document.
                    xw.Flush();
                    
                    // The stream is rewound so Load reads the document from its start.
                    m.Seek(0, System.IO.SeekOrigin.Begin);

                    try
                    {
                        C1Theme template = new C1Theme();
                        template.Load(m);
                        return template;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the ribbon conversion table from its embedded resource on first access, then
        /// returns the cached list on every later call.
        /// </summary>
        internal static ThemeActionList RibbonTable
        {
            get
            {
                if (s_RibbonTable == null)
                {
                    s_RibbonTable = ThemeActionList.Read("C1.Win.C1Themes.Serialization.ConvertionTables.RibbonTable.xml");
                }
                return s_RibbonTable;
            }
        }

        /// <summary>
        /// Reads the whole named resource as text and writes it unchanged into the template
        /// document.
        /// </summary>
        private static void AddProduct(XmlWriter xw, string resourceName)
        {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(typeof(C1Theme).Assembly.GetManifestResourceStream(resourceName)))
            {
                var s = sr.ReadToEnd();
                xw.WriteRaw(s);
            }
        }
    }
}
