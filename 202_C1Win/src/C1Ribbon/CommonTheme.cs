/*
 * Copies the values of a C1Themes theme into a RibbonStyle. UpdateRibbonStyle first reads a
 * palette color and lightness and refreshes the style with them. It then makes a long run of load
 * calls inside one BeginUpdate/EndUpdate pair. Each call builds a theme key path by joining the
 * path constants declared below with Tokens members. A small helper for each kind of value (font,
 * color, color taken from a solid brush, brush, integer, flag, glyph) writes into the matching set
 * of the style, but only when the theme holds that path. Settings the theme lacks keep whatever
 * the style held after the refresh.
 */
using System.Drawing;
using C1.Win.C1Themes.Shared;


namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Holds the theme-to-style mapping with static members only. The path constants are
    /// compile-time strings and nothing is kept between calls, so calling UpdateRibbonStyle again
    /// with another theme simply applies the mapping again to the style it is given.
    /// </summary>
    internal static class CommonTheme
    {
        /// <summary>
        /// Applies theme tp to style rs in place and returns nothing. Both arguments are
        /// dereferenced at once with no null check, so both must be non-null. Results go straight
        /// into the ColorSet, BrushSet, FontSet, ConstSet, FlagSet and GlyphSet of rs. A key
        /// missing from the theme is skipped rather than reset, so the final style is the state
        /// Refresh leaves, overlaid with exactly the keys the theme supplies.
        /// </summary>
        internal static void UpdateRibbonStyle(RibbonStyle rs, C1ThemeProxy tp)
        {
            // The color key is sRoot + "Palette\\" + Tokens.ThemeColor. ThemeColor.Blue here and
            // ThemeLightness.LightGray below are the default arguments given to GetEnum. Only
            // these two values reach Refresh; nothing else in this method reads the palette path.
            ThemeColor themeColor = tp.GetEnum<ThemeColor>(
                sMainPalette + Tokens.ThemeColor, ThemeColor.Blue);
            ThemeLightness themeLightness = tp.GetEnum<ThemeLightness>(
                sMainPalette + Tokens.ThemeLightness, ThemeLightness.LightGray);
            // BeginUpdate opens a batch around all the writes below. The finally block pairs it
            // with EndUpdate, so the batch is closed even when a theme lookup, font read or brush
            // creation throws partway through the list.
            rs.BeginUpdate();
            try
            {
                // Refresh runs before every Load call. The loads that follow change only the
                // entries whose paths exist in the theme, so theme values are layered over the
                // state Refresh leaves and not the other way round.
                rs.Refresh(themeColor, themeLightness, false);

                // Form section. FormBackground is a color entry, but the theme stores a background
                // brush at this key. LoadColorFromBackground keeps a color only when that brush is
                // solid; any other brush kind at this key leaves the entry untouched.
                LoadColorFromBackground(tp, rs, StyleColor.FormBackground, sForm + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormActiveBorder, sForm + Tokens.ActiveBorderColor);
                LoadColor(tp, rs, StyleColor.FormInactiveBorder, sForm + Tokens.InactiveBorderColor);

                // The title background goes through LoadBackground, which stores the whole theme
                // brush. The form background above is reduced to one color instead.
                LoadBackground(tp, rs, StyleBrush.FormTitle, sFormTitle + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormActiveTitleText, sFormTitle + Tokens.ActiveTextColor);
                LoadColor(tp, rs, StyleColor.FormActiveAppMenuTitleText, sFormTitle + Tokens.ActiveAppMenuTextColor);
                LoadColor(tp, rs, StyleColor.FormInactiveTitleText, sFormTitle + Tokens.InactiveTextColor);
                LoadColor(tp, rs, StyleColor.FormInactiveAppMenuTitleText, sFormTitle + Tokens.InactiveAppMenuTextColor);
                LoadFont(tp, rs, StyleFont.FormTitle, sFormTitle + Tokens.Font);
                LoadColor(tp, rs, StyleColor.FormTitleLine, sFormTitle + Tokens.HorizontalLineColor);
                // Title offsets and height pass scale true, so the raw theme integer goes through
                // Util.Scale before it is stored. For example, a theme IconOffsetX of 4 is stored
                // as Util.Scale(4), not as 4.
                LoadInt(tp, rs, StyleConst.FormIconOffsetX, sFormTitle + Tokens.IconOffsetX, true);
                LoadInt(tp, rs, StyleConst.FormIconOffsetY, sFormTitle + Tokens.IconOffsetY, true);
                LoadInt(tp, rs, StyleConst.FormTextOffsetX, sFormTitle + Tokens.TextOffsetX, true);
                LoadInt(tp, rs, StyleConst.FormTextOffsetY, sFormTitle + Tokens.TextOffsetY, true);
                LoadInt(tp, rs, StyleConst.FormTitleHeight, sFormTitle + Tokens.TitleHeight, true);

                // Caption buttons. The app-menu button and the ordinary caption buttons read
                // separate keys, AppMenu* states and plain states. In both groups the theme's
                // HotPressed state supplies the style's Pressed button brush and Pressed glyph
                // color, and Hot supplies the Hot pair.
                LoadColor(tp, rs, StyleColor.FormAppMenuActiveGlyph, sFormButtons + Tokens.AppMenuDefault + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.FormAppMenuInactiveGlyph, sFormButtons + Tokens.AppMenuInactive + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.FormAppMenuDisabledGlyph, sFormButtons + Tokens.AppMenuDisabled + Tokens.GlyphColor);
                LoadBackground(tp, rs, StyleBrush.FormAppMenuHotButton, sFormButtons + Tokens.AppMenuHot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormAppMenuHotGlyph, sFormButtons + Tokens.AppMenuHot + Tokens.GlyphColor);
                LoadBackground(tp, rs, StyleBrush.FormAppMenuPressedButton, sFormButtons + Tokens.AppMenuHotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormAppMenuPressedGlyph, sFormButtons + Tokens.AppMenuHotPressed + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.FormActiveGlyph, sFormButtons + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.FormInactiveGlyph, sFormButtons + Tokens.Inactive + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.FormDisabledGlyph, sFormButtons + Tokens.Disabled + Tokens.GlyphColor);
                LoadBackground(tp, rs, StyleBrush.FormHotButton, sFormButtons + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormHotGlyph, sFormButtons + Tokens.Hot + Tokens.GlyphColor);
                LoadBackground(tp, rs, StyleBrush.FormPressedButton, sFormButtons + Tokens.HotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormPressedGlyph, sFormButtons + Tokens.HotPressed + Tokens.GlyphColor);
                // Button offset, widths and height are all scaled; MdiChildButtonWidth is read
                // from the same Buttons path as the form buttons.
                LoadInt(tp, rs, StyleConst.FormButtonOffsetY, sFormButtons + Tokens.ButtonOffsetY, true);
                LoadInt(tp, rs, StyleConst.FormButtonWidth, sFormButtons + Tokens.ButtonWidth, true);
                LoadInt(tp, rs, StyleConst.MdiChildButtonWidth, sFormButtons + Tokens.MdiChildButtonWidth, true);
                LoadInt(tp, rs, StyleConst.FormButtonHeight, sFormButtons + Tokens.ButtonHeight, true);
                // The images for the help, minimize, maximize, restore and close buttons are read
                // from image keys under the same Buttons path. LoadGlyph passes each one to
                // GlyphSet.Update.
                LoadGlyph(tp, rs, StyleGlyph.HelpButton, sFormButtons + Tokens.HelpGlyph);
                LoadGlyph(tp, rs, StyleGlyph.MinimizeButton, sFormButtons + Tokens.MinimizeGlyph);
                LoadGlyph(tp, rs, StyleGlyph.MaximizeButton, sFormButtons + Tokens.MaximizeGlyph);
                LoadGlyph(tp, rs, StyleGlyph.RestoreButton, sFormButtons + Tokens.RestoreGlyph);
                LoadGlyph(tp, rs, StyleGlyph.CloseButton, sFormButtons + Tokens.CloseGlyph);

                // Quick-access toolbar section. Its default background fills FormBackground2. The
                // menu drop-down arrow colors, MenuDropDownArrow and its disabled variant, are
                // also taken from this Qat section's PopupArrowColor keys and not from the
                // DropDowns section.
                LoadBackground(tp, rs, StyleBrush.FormBackground2, sFormQat + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.FormItemText, sFormQat + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.FormDropDownArrow, sFormQat + Tokens.Default + Tokens.ArrowColor);
                LoadColor(tp, rs, StyleColor.MenuDropDownArrow, sFormQat + Tokens.Default + Tokens.PopupArrowColor);
                LoadColor(tp, rs, StyleColor.FormItemImageRecolor, sFormQat + Tokens.Default + Tokens.ImageRecolor);
                LoadColor(tp, rs, StyleColor.FormItemDisabledText, sFormQat + Tokens.Disabled + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.FormDropDownArrowDisabled, sFormQat + Tokens.Disabled + Tokens.ArrowColor);
                LoadColor(tp, rs, StyleColor.MenuDropDownArrowDisabled, sFormQat + Tokens.Disabled + Tokens.PopupArrowColor);
                // The customize arrow and chevron images come from Qat keys; the indent and item
                // height below are scaled.
                LoadGlyph(tp, rs, StyleGlyph.CustomizeQatArrow, sFormQat + Tokens.CustomizeQatGlyph);
                LoadGlyph(tp, rs, StyleGlyph.QatChevron, sFormQat + Tokens.QatChevronGlyph);
                LoadInt(tp, rs, StyleConst.QatIndent, sFormQat + Tokens.QatIndent, true);
                LoadInt(tp, rs, StyleConst.QatItemHeight, sFormQat + Tokens.QatItemHeight, true);

                // The KeyTip background is another color-only read: a non-solid brush at this key
                // is skipped and the entry keeps its current value.
                LoadColorFromBackground(tp, rs, StyleColor.KeyTipBackground, sFormMisc + Tokens.KeyTipBackground);
                LoadColor(tp, rs, StyleColor.KeyTipText, sFormMisc + Tokens.KeyTipTextColor);
                // WatermarkOpacity passes scale false, so the theme integer is stored exactly as
                // read. For example, 60 in the theme stays 60, whereas a scaled key would store
                // Util.Scale(60).
                LoadInt(tp, rs, StyleConst.WatermarkOpacity, sFormMisc + Tokens.WatermarkOpacity, false);

                // Application button. Each state pairs a brush with a text color. Here the theme's
                // Pressed state maps straight to the AppButtonPressed entries, unlike the content
                // and toolbar sections, where Pressed maps to a toggled entry.
                LoadBackground(tp, rs, StyleBrush.AppButton, sAppButton + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.AppButtonText, sAppButton + Tokens.Default + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.AppButtonDisabled, sAppButton + Tokens.Disabled + Tokens.Background);
                LoadColor(tp, rs, StyleColor.AppButtonDisabledText, sAppButton + Tokens.Disabled + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.AppButtonHot, sAppButton + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.AppButtonHotText, sAppButton + Tokens.Hot + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.AppButtonPressed, sAppButton + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.AppButtonPressedText, sAppButton + Tokens.Pressed + Tokens.TextColor);
                // The font and its FontPadding flag form a pair that recurs for tabs, tab groups,
                // groups, elements, the menu header and bold menu items. Each flag is written only
                // when its own key exists, independently of the font.
                LoadFont(tp, rs, StyleFont.AppButtonText, sAppButton + Tokens.Font);
                LoadBool(tp, rs, StyleFlag.AppButtonTextFontPadding, sAppButton + Tokens.FontPadding);

                // App menu items and their submenu arrows use the Default/Disabled/Hot/Pressed key
                // pattern. Pressed feeds the Pressed entries directly, and the arrow keys live one
                // level below the items path.
                LoadColor(tp, rs, StyleColor.AppMenuItemText, sAppMenuItems + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.AppMenuItemDisabledText, sAppMenuItems + Tokens.Disabled + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.AppMenuHotItem, sAppMenuItems + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.AppMenuItemHotText, sAppMenuItems + Tokens.Hot + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.AppMenuPressedItem, sAppMenuItems + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.AppMenuItemPressedText, sAppMenuItems + Tokens.Pressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.AppMenuSubmenuArrow, sAppMenuSubmenuArrow + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.AppMenuDisabledSubmenuArrow, sAppMenuSubmenuArrow + Tokens.Disabled + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.AppMenuHotSubmenuArrow, sAppMenuSubmenuArrow + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.AppMenuPressedSubmenuArrow, sAppMenuSubmenuArrow + Tokens.Pressed + Tokens.GlyphColor);

                // Tabs. The theme's Hot and Pressed backgrounds are each reduced to one color. The
                // Pressed state supplies the selected tab's background, text and border
                // (TabBackground, SelectedTabText, TabBorder); Hot supplies HotTabBackground and
                // HotTabText.
                LoadColor(tp, rs, StyleColor.TabText, sTabs + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.DisabledTabText, sTabs + Tokens.Disabled + Tokens.TextColor);
                LoadColorFromBackground(tp, rs, StyleColor.HotTabBackground, sTabs + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.HotTabText, sTabs + Tokens.Hot + Tokens.TextColor);
                LoadColorFromBackground(tp, rs, StyleColor.TabBackground, sTabs + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.SelectedTabText, sTabs + Tokens.Pressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.TabBorder, sTabs + Tokens.Pressed + Tokens.BorderColor);
                LoadFont(tp, rs, StyleFont.TabText, sTabs + Tokens.Font);
                LoadBool(tp, rs, StyleFlag.TabTextFontPadding, sTabs + Tokens.FontPadding);
                // The tab area height is scaled like the other pixel sizes in this method.
                LoadInt(tp, rs, StyleConst.TabAreaHeight, sTabs + Tokens.TabAreaHeight, true);

                // Contextual tab groups come in seven color blocks (Blue, Cyan, Green, Orange,
                // Red, Violet, Yellow). Each block reads Background, TextColor,
                // SelectedTabTextColor and LineColor from its own sub-path into the matching
                // _Color entries. A block missing from the theme leaves that color's entries as
                // Refresh left them.
                LoadBackground(tp, rs, StyleBrush.TabGroup_Blue, sCT_Blue + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Blue, sCT_Blue + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Blue, sCT_Blue + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Blue, sCT_Blue + Tokens.LineColor);

                LoadBackground(tp, rs, StyleBrush.TabGroup_Cyan, sCT_Cyan + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Cyan, sCT_Cyan + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Cyan, sCT_Cyan + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Cyan, sCT_Cyan + Tokens.LineColor);

                LoadBackground(tp, rs, StyleBrush.TabGroup_Green, sCT_Green + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Green, sCT_Green + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Green, sCT_Green + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Green, sCT_Green + Tokens.LineColor);

                LoadBackground(tp, rs, StyleBrush.TabGroup_Orange, sCT_Orange + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Orange, sCT_Orange + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Orange, sCT_Orange + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Orange, sCT_Orange + Tokens.LineColor);

                LoadBackground(tp, rs, StyleBrush.TabGroup_Red, sCT_Red + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Red, sCT_Red + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Red, sCT_Red + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Red, sCT_Red + Tokens.LineColor);

                LoadBackground(tp, rs, StyleBrush.TabGroup_Violet, sCT_Violet + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Violet, sCT_Violet + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Violet, sCT_Violet + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Violet, sCT_Violet + Tokens.LineColor);

                LoadBackground(tp, rs, StyleBrush.TabGroup_Yellow, sCT_Yellow + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TabGroupText_Yellow, sCT_Yellow + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.SelectedTabText_Yellow, sCT_Yellow + Tokens.SelectedTabTextColor);
                LoadColor(tp, rs, StyleColor.TabGroupLine_Yellow, sCT_Yellow + Tokens.LineColor);

                // Settings shared by all tab group colors live directly under the TabGroups path,
                // not under a color sub-path. The top line height and bottom padding are scaled.
                LoadColor(tp, rs, StyleColor.TabGroupTabText, sTabGroups + Tokens.TabTextColor);
                LoadFont(tp, rs, StyleFont.TabGroup, sTabGroups + Tokens.TabGroupFont);
                LoadBool(tp, rs, StyleFlag.TabGroupFontPadding, sTabGroups + Tokens.TabGroupFontPadding);
                LoadInt(tp, rs, StyleConst.TabGroupTopLineHeight, sTabGroups + Tokens.TopLineHeight, true);
                LoadInt(tp, rs, StyleConst.TabGroupBottomPadding, sTabGroups + Tokens.BottomPadding, true);

                // Group captions, separators and dialog launcher glyph colors. For the launcher,
                // HotPressed feeds GlyphPressed, and the launcher image itself is read last.
                LoadColor(tp, rs, StyleColor.GroupCaptionText, sGroups + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.GroupCaptionDisabledText, sGroups + Tokens.DisabledTextColor);
                LoadColor(tp, rs, StyleColor.GroupSeparator, sGroups + Tokens.SeparatorColor);
                LoadColor(tp, rs, StyleColor.Glyph, sDialogLauncher + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.GlyphDisabled, sDialogLauncher + Tokens.Disabled + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.GlyphHot, sDialogLauncher + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.GlyphPressed, sDialogLauncher + Tokens.HotPressed + Tokens.GlyphColor);
                LoadGlyph(tp, rs, StyleGlyph.DialogLauncher, sDialogLauncher + Tokens.Glyph);

                // Collapsed group button: three state brushes, plus a box with its own brush,
                // border color and scaled size.
                LoadBackground(tp, rs, StyleBrush.GroupButton, sGroupButton + Tokens.Default + Tokens.Background);
                LoadBackground(tp, rs, StyleBrush.GroupButtonHot, sGroupButton + Tokens.Hot + Tokens.Background);
                LoadBackground(tp, rs, StyleBrush.GroupButtonPressed, sGroupButton + Tokens.Pressed + Tokens.Background);
                LoadBackground(tp, rs, StyleBrush.GroupButtonBox, sGroupButton + Tokens.BoxBackground);
                LoadColor(tp, rs, StyleColor.GroupButtonBoxBorder, sGroupButton + Tokens.BoxBorderColor);
                LoadInt(tp, rs, StyleConst.GroupButtonBoxSize, sGroupButton + Tokens.BoxSize, true);

                // The group popup background keeps the full brush, while its border is a plain
                // color.
                LoadBackground(tp, rs, StyleBrush.GroupPopupBackground, sGroupPopup + Tokens.Background);
                LoadColor(tp, rs, StyleColor.GroupPopupBorder, sGroupPopup + Tokens.BorderColor);

                // The group font and padding flag are read after the popup settings. This call is
                // the only one that writes StyleFont.GroupText, so its place in the sequence does
                // not change the result.
                LoadFont(tp, rs, StyleFont.GroupText, sGroups + Tokens.Font);
                LoadBool(tp, rs, StyleFlag.GroupTextFontPadding, sGroups + Tokens.FontPadding);

                // Toolbar items use three press-related keys. HotPressed feeds the ToolBarPressed
                // entries, Pressed feeds the ToolBarToggled entries, and HotToggled supplies only
                // a border color.
                LoadColor(tp, rs, StyleColor.ToolBarText, sToolBar + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.ToolBarArrow, sToolBar + Tokens.Default + Tokens.ArrowColor);
                LoadColor(tp, rs, StyleColor.ToolBarDisabledText, sToolBar + Tokens.Disabled + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.ToolBarArrowDisabled, sToolBar + Tokens.Disabled + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.ToolBarHot, sToolBar + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ToolBarHotText, sToolBar + Tokens.Hot + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.ToolBarArrowHot, sToolBar + Tokens.Hot + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.ToolBarPressed, sToolBar + Tokens.HotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ToolBarPressedText, sToolBar + Tokens.HotPressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.ToolBarArrowPressed, sToolBar + Tokens.HotPressed + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.ToolBarToggled, sToolBar + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ToolBarToggledText, sToolBar + Tokens.Pressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.ToolBarHotToggledBorder, sToolBar + Tokens.HotToggled + Tokens.BorderColor);

                // Content area items follow the toolbar mapping: theme HotPressed goes to
                // StyleBrush.Pressed, PressedText and DropDownArrowPressed, and theme Pressed goes
                // to Toggled and ToggledText. The default background fills
                // StyleBrush.TabBackground2.
                LoadBackground(tp, rs, StyleBrush.TabBackground2, sContent + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.Text, sContent + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.DropDownArrow, sContent + Tokens.Default + Tokens.ArrowColor);
                LoadColor(tp, rs, StyleColor.RibbonItemImageRecolor, sContent + Tokens.Default + Tokens.ImageRecolor);
                LoadColor(tp, rs, StyleColor.DisabledText, sContent + Tokens.Disabled + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.DropDownArrowDisabled, sContent + Tokens.Disabled + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.Hot, sContent + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.HotText, sContent + Tokens.Hot + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.DropDownArrowHot, sContent + Tokens.Hot + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.Pressed, sContent + Tokens.HotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.PressedText, sContent + Tokens.HotPressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.DropDownArrowPressed, sContent + Tokens.HotPressed + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.Toggled, sContent + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ToggledText, sContent + Tokens.Pressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.HotToggledBorder, sContent + Tokens.HotToggled + Tokens.BorderColor);

                // Content area height and small and large item heights are scaled.
                LoadInt(tp, rs, StyleConst.ContentAreaHeight, sContent + Tokens.ContentAreaHeight, true);
                LoadInt(tp, rs, StyleConst.SmallItemHeight, sContent + Tokens.SmallItemHeight, true);
                LoadInt(tp, rs, StyleConst.LargeItemHeight, sContent + Tokens.LargeItemHeight, true);

                // Check box frame with Default, Disabled and Hot states; Hot supplies only a
                // border color. CheckBoxSize is scaled.
                LoadBackground(tp, rs, StyleBrush.CheckBox, sCheckBoxBox + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.CheckBoxBorder, sCheckBoxBox + Tokens.Default + Tokens.BorderColor);
                LoadBackground(tp, rs, StyleBrush.CheckBoxDisabled, sCheckBoxBox + Tokens.Disabled + Tokens.Background);
                LoadColor(tp, rs, StyleColor.CheckBoxDisabledBorder, sCheckBoxBox + Tokens.Disabled + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.CheckBoxHotBorder, sCheckBoxBox + Tokens.Hot + Tokens.BorderColor);
                LoadInt(tp, rs, StyleConst.CheckBoxSize, sCheckBoxBox + Tokens.Size, true);

                // Check mark colors per state, with HotPressed feeding CheckMarkPressed, followed
                // by the mark image.
                LoadColor(tp, rs, StyleColor.CheckMark, sCheckMark + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.CheckMarkDisabled, sCheckMark + Tokens.Disabled + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.CheckMarkHot, sCheckMark + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.CheckMarkPressed, sCheckMark + Tokens.HotPressed + Tokens.GlyphColor);
                LoadGlyph(tp, rs, StyleGlyph.CheckMark, sCheckMark + Tokens.Glyph);

                // Edit box backgrounds for the default and disabled states are color-only reads
                // through LoadColorFromBackground; borders, text and arrow colors are plain
                // colors.
                LoadColorFromBackground(tp, rs, StyleColor.BoxBackground, sEditBox + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.BoxText, sEditBox + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.BoxBorder, sEditBox + Tokens.Default + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.BoxDropDownArrow, sEditBox + Tokens.Default + Tokens.ArrowColor);
                LoadColorFromBackground(tp, rs, StyleColor.BoxDisabledBackground, sEditBox + Tokens.Disabled + Tokens.Background);
                LoadColor(tp, rs, StyleColor.BoxDisabledText, sEditBox + Tokens.Disabled + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.BoxDisabledBorder, sEditBox + Tokens.Disabled + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.BoxDropDownArrowDisabled, sEditBox + Tokens.Disabled + Tokens.ArrowColor);
                LoadColor(tp, rs, StyleColor.BoxHotBorder, sEditBox + Tokens.Hot + Tokens.BorderColor);

                // Ribbon and status bar progress bars read the same keys from sibling paths,
                // ProgressBar+Ribbon and ProgressBar+StatusBar. Their shared padding is read once
                // from the ProgressBar path and scaled.
                LoadBackground(tp, rs, StyleBrush.RibbonProgress, sRibbonProgress + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.RibbonProgressBorder, sRibbonProgress + Tokens.Default + Tokens.BorderColor);
                LoadBackground(tp, rs, StyleBrush.RibbonDisabledProgress, sRibbonProgress + Tokens.Disabled + Tokens.Background);
                LoadColor(tp, rs, StyleColor.RibbonProgressDisabledBorder, sRibbonProgress + Tokens.Disabled + Tokens.BorderColor);

                LoadBackground(tp, rs, StyleBrush.StatusProgress, sStatusProgress + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.StatusProgressBorder, sStatusProgress + Tokens.Default + Tokens.BorderColor);
                LoadBackground(tp, rs, StyleBrush.StatusDisabledProgress, sStatusProgress + Tokens.Disabled + Tokens.Background);
                LoadColor(tp, rs, StyleColor.StatusProgressDisabledBorder, sStatusProgress + Tokens.Disabled + Tokens.BorderColor);

                LoadInt(tp, rs, StyleConst.ProgressBarPadding, sProgressBar + Tokens.Padding, true);

                // Track bars come in ribbon and status variants. For each, only the Default and
                // Disabled states have a SliderColor key, while Hot and HotPressed color the glyph
                // only.
                LoadColor(tp, rs, StyleColor.RibbonTrackBar, sRibbonTrack + Tokens.Default + Tokens.SliderColor);
                LoadColor(tp, rs, StyleColor.RibbonTrackBarGlyph, sRibbonTrack + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.RibbonTrackBarDisabled, sRibbonTrack + Tokens.Disabled + Tokens.SliderColor);
                LoadColor(tp, rs, StyleColor.RibbonTrackBarDisabledGlyph, sRibbonTrack + Tokens.Disabled + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.RibbonTrackBarHotGlyph, sRibbonTrack + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.RibbonTrackBarPressedGlyph, sRibbonTrack + Tokens.HotPressed + Tokens.GlyphColor);

                LoadColor(tp, rs, StyleColor.StatusTrackBar, sStatusTrack + Tokens.Default + Tokens.SliderColor);
                LoadColor(tp, rs, StyleColor.StatusTrackBarGlyph, sStatusTrack + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.StatusTrackBarDisabled, sStatusTrack + Tokens.Disabled + Tokens.SliderColor);
                LoadColor(tp, rs, StyleColor.StatusTrackBarDisabledGlyph, sStatusTrack + Tokens.Disabled + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.StatusTrackBarHotGlyph, sStatusTrack + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.StatusTrackBarPressedGlyph, sStatusTrack + Tokens.HotPressed + Tokens.GlyphColor);

                // The plus and minus images and the thumb and tick sizes are shared by both track
                // bar variants and are read from the TrackBar path itself; all four sizes are
                // scaled.
                LoadGlyph(tp, rs, StyleGlyph.MinusButton, sTrackBar + Tokens.MinusGlyph);
                LoadGlyph(tp, rs, StyleGlyph.PlusButton, sTrackBar + Tokens.PlusGlyph);

                LoadInt(tp, rs, StyleConst.TrackBarThumbWidth, sTrackBar + Tokens.ThumbWidth, true);
                LoadInt(tp, rs, StyleConst.TrackBarThumbHeight, sTrackBar + Tokens.ThumbHeight, true);
                LoadInt(tp, rs, StyleConst.TrackBarTickWidth, sTrackBar + Tokens.TickWidth, true);
                LoadInt(tp, rs, StyleConst.TrackBarTickHeight, sTrackBar + Tokens.TickHeight, true);

                // Miscellaneous element settings: separator color, scaled separator width, and the
                // small up and down arrow images.
                LoadColor(tp, rs, StyleColor.ItemSeparator, sElemMisc + Tokens.SeparatorColor);
                LoadInt(tp, rs, StyleConst.ItemSeparatorWidth, sElemMisc + Tokens.SeparatorWidth, true);
                LoadGlyph(tp, rs, StyleGlyph.SmallArrowUp, sElemMisc + Tokens.ArrowUpGlyph);
                LoadGlyph(tp, rs, StyleGlyph.SmallArrowDown, sElemMisc + Tokens.ArrowDownGlyph);

                // The general element font and its padding flag sit directly under the Elements
                // path.
                LoadFont(tp, rs, StyleFont.Text, sElements + Tokens.Font);
                LoadBool(tp, rs, StyleFlag.TextFontPadding, sElements + Tokens.FontPadding);

                // The drop-down background is color-only, like the form background: a non-solid
                // brush here is ignored.
                LoadColorFromBackground(tp, rs, StyleColor.DropDownBackground, sDropDowns + Tokens.Background);
                LoadColor(tp, rs, StyleColor.DropDownBorder, sDropDowns + Tokens.BorderColor);

                LoadBackground(tp, rs, StyleBrush.MenuHeader, sMenuHeader + Tokens.Background);
                LoadColor(tp, rs, StyleColor.MenuHeaderText, sMenuHeader + Tokens.TextColor);
                LoadFont(tp, rs, StyleFont.MenuHeader, sMenuHeader + Tokens.Font);
                LoadBool(tp, rs, StyleFlag.MenuHeaderFontPadding, sMenuHeader + Tokens.FontPadding);

                // Menu items. Pressed maps straight to the DropDownPressed entries; the bold text
                // color, bold font and its padding flag sit under the same MenuItems path.
                LoadColor(tp, rs, StyleColor.DropDownText, sMenuItems + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.MenuBoldText, sMenuItems + Tokens.Default + Tokens.BoldTextColor);
                LoadColor(tp, rs, StyleColor.DropDownImageRecolor, sMenuItems + Tokens.Default + Tokens.ImageRecolor); 
                LoadColor(tp, rs, StyleColor.DropDownDisabledText, sMenuItems + Tokens.Disabled + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.DropDownHotItem, sMenuItems + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.DropDownHotText, sMenuItems + Tokens.Hot + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.DropDownPressedItem, sMenuItems + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.DropDownPressedText, sMenuItems + Tokens.Pressed + Tokens.TextColor);
                LoadFont(tp, rs, StyleFont.MenuBold, sMenuItems + Tokens.BoldFont);
                LoadBool(tp, rs, StyleFlag.MenuBoldFontPadding, sMenuItems + Tokens.BoldFontPadding);

                // The menu check box has no state variants here: its background, border, mark
                // color and mark image are each read once.
                LoadBackground(tp, rs, StyleBrush.MenuCheckBox, sMenuCheck + Tokens.Background);
                LoadColor(tp, rs, StyleColor.MenuCheckBoxBorder, sMenuCheck + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.MenuCheckMark, sMenuCheck + Tokens.GlyphColor);
                LoadGlyph(tp, rs, StyleGlyph.MenuCheckMark, sMenuCheck + Tokens.CheckMarkGlyph);

                LoadColor(tp, rs, StyleColor.SubmenuArrow, sSubmenuArrow + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.DisabledSubmenuArrow, sSubmenuArrow + Tokens.Disabled + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.HotSubmenuArrow, sSubmenuArrow + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.PressedSubmenuArrow, sSubmenuArrow + Tokens.Pressed + Tokens.GlyphColor);
                LoadGlyph(tp, rs, StyleGlyph.SubmenuArrow, sSubmenuArrow + Tokens.Glyph);

                // Button boxes also color the stack scroll arrows, using the Default and Hot
                // GlyphColor keys. HotPressed supplies only a border color, and
                // StackScrollButtonHeight is scaled.
                LoadColor(tp, rs, StyleColor.ButtonBoxBorder, sButtonBox + Tokens.Default + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.StackScrollArrow, sButtonBox + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.ButtonBoxDisabledBorder, sButtonBox + Tokens.Disabled + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.ButtonBoxHotBorder, sButtonBox + Tokens.Hot + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.StackScrollHotArrow, sButtonBox + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.ButtonBoxPressedBorder, sButtonBox + Tokens.HotPressed + Tokens.BorderColor);
                LoadInt(tp, rs, StyleConst.StackScrollButtonHeight, sButtonBox + Tokens.StackScrollHeight, true);

                // Gallery items: HotPressed feeds the Pressed entries. The gripper color and
                // images and the three gallery sizes are read from the Gallery path one level up,
                // and all the sizes are scaled.
                LoadBackground(tp, rs, StyleBrush.GalleryItem, sGalleryItem + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.GalleryItemText, sGalleryItem + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.GalleryItemImageRecolor, sGalleryItem + Tokens.Default + Tokens.ImageRecolor);
                LoadBackground(tp, rs, StyleBrush.GalleryItemHot, sGalleryItem + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.GalleryItemHotText, sGalleryItem + Tokens.Hot + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.GalleryItemPressed, sGalleryItem + Tokens.HotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.GalleryItemPressedText, sGalleryItem + Tokens.HotPressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.GalleryResizeGripper, sGallery + Tokens.ResizeGripperColor);
                LoadGlyph(tp, rs, StyleGlyph.GalleryBottomGripper, sGallery + Tokens.BottomGripperGlyph);
                LoadGlyph(tp, rs, StyleGlyph.GalleryTopGripper, sGallery + Tokens.TopGripperGlyph);
                LoadInt(tp, rs, StyleConst.ExpandedGalleryHeight, sGallery + Tokens.ExpandedGalleryHeight, true);
                LoadInt(tp, rs, StyleConst.ExpandedGalleryPadding, sGallery + Tokens.ExpandedGalleryPadding, true);
                LoadInt(tp, rs, StyleConst.GalleryButtonWidth, sGallery + Tokens.GalleryButtonWidth, true);

                // Calendar header. The four navigation images share the three arrow glyph colors
                // read just before them.
                LoadBackground(tp, rs, StyleBrush.CalendarHeader, sCalendarHeader + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.CalendarHeaderText, sCalendarHeader + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyph, sCalendarHeader + Tokens.Default + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyphHot, sCalendarHeader + Tokens.Hot + Tokens.GlyphColor);
                LoadColor(tp, rs, StyleColor.CalendarArrowGlyphPressed, sCalendarHeader + Tokens.HotPressed + Tokens.GlyphColor);
                LoadGlyph(tp, rs, StyleGlyph.PrevMonthArrow, sCalendarHeader + Tokens.PrevMonthGlyph);
                LoadGlyph(tp, rs, StyleGlyph.NextMonthArrow, sCalendarHeader + Tokens.NextMonthGlyph);
                LoadGlyph(tp, rs, StyleGlyph.PrevYearArrow, sCalendarHeader + Tokens.PrevYearGlyph);
                LoadGlyph(tp, rs, StyleGlyph.NextYearArrow, sCalendarHeader + Tokens.NextYearGlyph);

                // Calendar days: HotPressed feeds CalendarPressedDay and Pressed feeds
                // CalendarToggledDay, matching the content mapping. The today border and the
                // drop-down image have no state segment.
                LoadColor(tp, rs, StyleColor.CalendarText, sCalendar + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.CalendarTextInactive, sCalendar + Tokens.Inactive + Tokens.TextColor);
                LoadBackground(tp, rs, StyleBrush.CalendarHotDay, sCalendar + Tokens.Hot + Tokens.Background);
                LoadBackground(tp, rs, StyleBrush.CalendarPressedDay, sCalendar + Tokens.HotPressed + Tokens.Background);
                LoadBackground(tp, rs, StyleBrush.CalendarToggledDay, sCalendar + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.CalendarHotToggledBorder, sCalendar + Tokens.HotToggled + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.DayTodayBorder, sCalendar + Tokens.TodayBorderColor);
                LoadGlyph(tp, rs, StyleGlyph.CalendarDropDown, sCalendar + Tokens.DropDownGlyph);

                // Color palette cells: Hot supplies both an outer and an inner border color;
                // Pressed supplies the outer one only.
                LoadColor(tp, rs, StyleColor.ColorBorder, sPaletteColor + Tokens.Default + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.ColorHotBorder, sPaletteColor + Tokens.Hot + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.ColorInnerHotBorder, sPaletteColor + Tokens.Hot + Tokens.InnerBorderColor);
                LoadColor(tp, rs, StyleColor.ColorPressedBorder, sPaletteColor + Tokens.Pressed + Tokens.BorderColor);

                // The menu separator color comes from the MenuItems path, but its two left
                // paddings come from the drop-down Miscellaneous path. Both paddings pass scale
                // false and are stored exactly as read, unlike most sizes here.
                LoadColor(tp, rs, StyleColor.DropDownItemSeparator, sMenuItems + Tokens.SeparatorColor);
                LoadInt(tp, rs, StyleConst.MenuSeparatorLeftPadding, sDropMisc + Tokens.ItemSeparatorLeftPadding, false);
                LoadInt(tp, rs, StyleConst.LargeMenuSeparatorLeftPadding, sDropMisc + Tokens.LargeItemSeparatorLeftPadding, false);

                // Popup resize gripper color and image and the scaled grip panel height. The font
                // sample font is also read from the drop-down Miscellaneous path.
                LoadColor(tp, rs, StyleColor.MenuResizeGripper, sDropMisc + Tokens.ResizeGripperColor);
                LoadGlyph(tp, rs, StyleGlyph.PopupResizeGripper, sDropMisc + Tokens.ResizeGripperGlyph);
                LoadInt(tp, rs, StyleConst.GripPanelHeight, sDropMisc + Tokens.GripPanelHeight, true);
                LoadFont(tp, rs, StyleFont.FontSample, sDropMisc + Tokens.FontSampleFont);

                // Scroll bars. Only the track brush has no state; buttons and thumb have Default,
                // Hot and HotPressed keys, with HotPressed feeding the Pressed entries.
                LoadBackground(tp, rs, StyleBrush.ScrollBarTrack, sScrollBars + Tokens.TrackBackground);
                
                LoadBackground(tp, rs, StyleBrush.ScrollBarButton, sSB_Buttons + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ScrollBarButtonBorder, sSB_Buttons + Tokens.Default + Tokens.BorderColor);
                LoadColor(tp, rs, StyleColor.ScrollBarArrow, sSB_Buttons + Tokens.Default + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonHot, sSB_Buttons + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ScrollBarButtonHotBorder, sSB_Buttons + Tokens.Hot + Tokens.BorderColor);
                LoadBackground(tp, rs, StyleBrush.ScrollBarButtonPressed, sSB_Buttons + Tokens.HotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ScrollBarButtonPressedBorder, sSB_Buttons + Tokens.HotPressed + Tokens.BorderColor);
                // The four scroll arrow images are read from the buttons path, not from the
                // element arrows read earlier.
                LoadGlyph(tp, rs, StyleGlyph.ArrowUp, sSB_Buttons + Tokens.ArrowUpGlyph);
                LoadGlyph(tp, rs, StyleGlyph.ArrowDown, sSB_Buttons + Tokens.ArrowDownGlyph);
                LoadGlyph(tp, rs, StyleGlyph.ArrowLeft, sSB_Buttons + Tokens.ArrowLeftGlyph);
                LoadGlyph(tp, rs, StyleGlyph.ArrowRight, sSB_Buttons + Tokens.ArrowRightGlyph);

                LoadBackground(tp, rs, StyleBrush.ScrollBarThumb, sSB_Thumb + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ScrollBarThumbBorder, sSB_Thumb + Tokens.Default + Tokens.BorderColor);
                LoadBackground(tp, rs, StyleBrush.ScrollBarThumbHot, sSB_Thumb + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ScrollBarThumbHotBorder, sSB_Thumb + Tokens.Hot + Tokens.BorderColor);
                LoadBackground(tp, rs, StyleBrush.ScrollBarThumbPressed, sSB_Thumb + Tokens.HotPressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.ScrollBarThumbPressedBorder, sSB_Thumb + Tokens.HotPressed + Tokens.BorderColor);

                // Status bar items: Pressed maps straight to the StatusBarPressed entries and to
                // StatusDropDownArrowPressed, in contrast to the content mapping.
                LoadBackground(tp, rs, StyleBrush.StatusBar, sStatusBar + Tokens.Default + Tokens.Background);
                LoadColor(tp, rs, StyleColor.StatusBarText, sStatusBar + Tokens.Default + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.StatusDropDownArrow, sStatusBar + Tokens.Default + Tokens.ArrowColor);
                LoadColor(tp, rs, StyleColor.StatusBarImageRecolor, sStatusBar + Tokens.Default + Tokens.ImageRecolor);
                LoadColor(tp, rs, StyleColor.StatusBarDisabledText, sStatusBar + Tokens.Disabled + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.StatusDropDownArrowDisabled, sStatusBar + Tokens.Disabled + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.StatusBarHotItem, sStatusBar + Tokens.Hot + Tokens.Background);
                LoadColor(tp, rs, StyleColor.StatusBarHotText, sStatusBar + Tokens.Hot + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.StatusDropDownArrowHot, sStatusBar + Tokens.Hot + Tokens.ArrowColor);
                LoadBackground(tp, rs, StyleBrush.StatusBarPressedItem, sStatusBar + Tokens.Pressed + Tokens.Background);
                LoadColor(tp, rs, StyleColor.StatusBarPressedText, sStatusBar + Tokens.Pressed + Tokens.TextColor);
                LoadColor(tp, rs, StyleColor.StatusDropDownArrowPressed, sStatusBar + Tokens.Pressed + Tokens.ArrowColor);

                // Status bar separator color, followed by the scaled separator, padding and grip
                // sizes and the bar height.
                LoadColor(tp, rs, StyleColor.StatusBarSeparator, sStatusBar + Tokens.SeparatorColor);
                LoadInt(tp, rs, StyleConst.StatusBarAreaSeparatorWidth, sStatusBar + Tokens.AreaSeparatorWidth, true);
                LoadInt(tp, rs, StyleConst.StatusBarSeparatorWidth, sStatusBar + Tokens.SeparatorWidth, true);
                LoadInt(tp, rs, StyleConst.StatusBarSeparatorHorizontalPadding, sStatusBar + Tokens.SeparatorHorizontalPadding, true);
                LoadInt(tp, rs, StyleConst.StatusBarSeparatorVerticalPadding, sStatusBar + Tokens.SeparatorVerticalPadding, true);
                LoadInt(tp, rs, StyleConst.SizingGripAreaWidth, sStatusBar + Tokens.SizingGripAreaWidth, true);
                LoadInt(tp, rs, StyleConst.StatusBarHeight, sStatusBar + Tokens.StatusBarHeight, true);

                // Tooltip look is read from a sub-path of the Tooltips path. The background is
                // color-only, and the text color comes from the ForeColor token rather than
                // TextColor.
                LoadFont(tp, rs, StyleFont.Tooltip, sTooltipStyle + Tokens.Font);
                LoadColorFromBackground(tp, rs, StyleColor.TooltipBackground, sTooltipStyle + Tokens.Background);
                LoadColor(tp, rs, StyleColor.TooltipText, sTooltipStyle + Tokens.ForeColor);
                LoadColor(tp, rs, StyleColor.TooltipBorder, sTooltipStyle + Tokens.BorderColor);

                // Unlike every Load helper, this write has no HasValue guard. TooltipGradient is
                // written on every call with whatever GetEnum returns for the key, with
                // ToolTipGradient.None as the default argument, and the enum is cast to int for
                // ConstSet.
                rs.ConstSet[StyleConst.TooltipGradient] = (int)tp.GetEnum<ToolTipGradient>(sTooltips + Tokens.BackgroundGradient,
                    ToolTipGradient.None);

                // The four tooltip flags are read from the Tooltips path itself, not from the
                // style sub-path used above.
                LoadBool(tp, rs, StyleFlag.TooltipShadow, sTooltips + Tokens.Shadow);
                LoadBool(tp, rs, StyleFlag.TooltipBorder, sTooltips + Tokens.Border);
                LoadBool(tp, rs, StyleFlag.TooltipRoundedCorners, sTooltips + Tokens.RoundedCorners);
                LoadBool(tp, rs, StyleFlag.TooltipUseFading, sTooltips + Tokens.UseFading);

            }
            finally
            {
                // Runs on normal completion and on exceptions alike, so the BeginUpdate above
                // always gets its matching EndUpdate.
                rs.EndUpdate();
            }
        }

        #region States
        /// <summary>
        /// State segments, each ending in a backslash so it can be appended directly as one path
        /// level.
        /// </summary>
        private const string sDefault = "Default\\";
        private const string sInactive = "Inactive\\";
        private const string sDisabled = "Disabled\\";
        private const string sHot = "Hot\\";
        private const string sHotPressed = "HotPressed\\";
        private const string sPressed = "Pressed\\";
        private const string sHotToggled = "HotToggled\\";
        #endregion

        #region MainPalette
        /// <summary>
        /// Root of every path built here. Because it is internal, other code in the assembly can
        /// address keys under the same root. The C# escape makes its value C1Ribbon followed by a
        /// single backslash.
        /// </summary>
        internal const string sRoot = "C1Ribbon\\";

        /// <summary>
        /// Palette path; UpdateRibbonStyle appends Tokens.ThemeColor and Tokens.ThemeLightness to
        /// it.
        /// </summary>
        private const string sMainPalette = sRoot + "Palette\\";
        #endregion

        #region Form
        /// <summary>
        /// Base form path, used for the background and border keys.
        /// </summary>
        private const string sForm = sRoot + "Form\\";

        /// <summary>
        /// These three sub-paths, and sFormMisc below, spell "Form\\" again instead of building on
        /// sForm, so editing sForm alone does not move them.
        /// </summary>
        private const string sFormTitle = sRoot + "Form\\Title\\";
        private const string sFormButtons = sRoot + "Form\\Buttons\\";
        private const string sFormQat = sRoot + "Form\\Qat\\";
        /// <summary>
        /// Internal, so code outside this class can build keys under the form Miscellaneous path.
        /// </summary>
        internal const string sFormMisc = sRoot + "Form\\Miscellaneous\\";
        #endregion

        #region AppButton
        private const string sAppButton = sRoot + "AppButton\\";
        private const string sAppMenuItems = sRoot + "AppMenuItems\\";
        /// <summary>
        /// Built by appending Tokens.SubmenuArrow to the app-menu items path. Unlike the literal
        /// paths here, no backslash is added after the token.
        /// </summary>
        private const string sAppMenuSubmenuArrow = sAppMenuItems + Tokens.SubmenuArrow;
        #endregion

        #region Tabs
        private const string sTabs = sRoot + "Tabs\\";
        #endregion

        #region TabGroups
        private const string sTabGroups = sRoot + "TabGroups\\";

        /// <summary>
        /// Blue is written as the literal "Blue\\", while the other six colors use Tokens names
        /// plus a backslash. Changing the Tokens color names therefore leaves the Blue path as it
        /// is.
        /// </summary>
        private const string sCT_Blue = sTabGroups + "Blue\\";
        private const string sCT_Cyan = sTabGroups + Tokens.Cyan + "\\";
        private const string sCT_Green = sTabGroups + Tokens.Green + "\\";
        private const string sCT_Orange = sTabGroups + Tokens.Orange + "\\";
        private const string sCT_Red = sTabGroups + Tokens.Red + "\\";
        private const string sCT_Violet = sTabGroups + Tokens.Violet + "\\";
        private const string sCT_Yellow = sTabGroups + Tokens.Yellow + "\\";
        #endregion

        #region Groups
        private const string sGroups = sRoot + "Groups\\";

        /// <summary>
        /// The group sub-paths append a token to sGroups with no separator of their own.
        /// </summary>
        private const string sDialogLauncher = sGroups + Tokens.DialogLauncher;
        private const string sGroupButton = sGroups + Tokens.GroupButton;
        private const string sGroupPopup = sGroups + Tokens.GroupPopup;
        #endregion

        #region ToolBar
        private const string sToolBar = sRoot + "ToolBar\\";
        #endregion

        #region Content
        private const string sContent = sRoot + "Content\\";
        #endregion

        #region RibbonElements
        private const string sElements = sRoot + "Elements\\";

        /// <summary>
        /// Element paths nest by concatenation: the box and mark paths both extend the check box
        /// path.
        /// </summary>
        private const string sCheckBox = sElements + Tokens.CheckBox;
        private const string sCheckBoxBox = sCheckBox + Tokens.Box;
        private const string sCheckMark = sCheckBox + Tokens.Mark;

        private const string sEditBox = sElements + Tokens.EditBox;

        private const string sProgressBar = sElements + Tokens.ProgressBar;
        /// <summary>
        /// The ribbon and status variants of the progress bar, and of the track bar below, differ
        /// only in their last token.
        /// </summary>
        private const string sRibbonProgress = sProgressBar + Tokens.Ribbon;
        private const string sStatusProgress = sProgressBar + Tokens.StatusBar;

        private const string sTrackBar = sElements + Tokens.TrackBar;
        private const string sRibbonTrack = sTrackBar + Tokens.Ribbon;
        private const string sStatusTrack = sTrackBar + Tokens.StatusBar;

        private const string sElemMisc = sElements + Tokens.Miscellaneous;
        #endregion

        #region DropDowns
        private const string sDropDowns = sRoot + "DropDowns\\";

        /// <summary>
        /// Drop-down children hang off sDropDowns; the gallery item and calendar header paths nest
        /// one level deeper under their parents.
        /// </summary>
        private const string sMenuHeader = sDropDowns + Tokens.MenuHeader;
        private const string sMenuItems = sDropDowns + Tokens.MenuItems;
        private const string sMenuCheck = sDropDowns + Tokens.MenuCheck;
        private const string sSubmenuArrow = sDropDowns + Tokens.SubmenuArrow;
        private const string sButtonBox = sDropDowns + Tokens.ButtonBox;
        private const string sGallery = sDropDowns + Tokens.Gallery;
        private const string sGalleryItem = sGallery + Tokens.Item;
        private const string sCalendar = sDropDowns + Tokens.Calendar;
        private const string sCalendarHeader = sCalendar + Tokens.Header;
        private const string sPaletteColor = sDropDowns + Tokens.PaletteColor;
        private const string sDropMisc = sDropDowns + Tokens.Miscellaneous;
        #endregion

        #region ScrollBars
        private const string sScrollBars = sRoot + "ScrollBars\\";

        /// <summary>
        /// Buttons and thumb sit below the scroll bar path, while the track background key is
        /// appended to sScrollBars directly.
        /// </summary>
        private const string sSB_Buttons = sScrollBars + Tokens.Buttons;
        private const string sSB_Thumb = sScrollBars + Tokens.Thumb;
        #endregion

        #region StatusBar
        /// <summary>
        /// Status bar path, used for item states, separators and sizes.
        /// </summary>
        private const string sStatusBar = sRoot + "StatusBar\\";
        #endregion

        #region Tooltips
        private const string sTooltips = sRoot + "Tooltips\\";

        /// <summary>
        /// A backslash is appended after Tokens.TooltipStyle, which the token-based sub-paths in
        /// the Elements and DropDowns regions do not do.
        /// </summary>
        private const string sTooltipStyle = sTooltips + Tokens.TooltipStyle + "\\";
        #endregion

        /// <summary>
        /// Sets SpecificFont on the existing FontSet entry instead of replacing the entry. With no
        /// key, the entry keeps its current font.
        /// </summary>
        private static void LoadFont(C1ThemeProxy tp, RibbonStyle rs, StyleFont styleFont, string path)
        {
            if (tp.HasValue(path))
                rs.FontSet[styleFont].SpecificFont = tp.GetFont(path);
        }

        /// <summary>
        /// Copies the theme color as is, with no opacity change, unlike LoadColorFromBackground.
        /// </summary>
        private static void LoadColor(C1ThemeProxy tp, RibbonStyle rs, StyleColor styleColor, string path)
        {
            if (tp.HasValue(path))
                rs.ColorSet[styleColor] = tp.GetColor(path);
        }

        /// <summary>
        /// Reads a brush definition where the style needs one color. The brush is built through
        /// ThemeBrushHelper, and the as cast yields null both for a non-solid brush and for a null
        /// result; in those cases nothing is written. A solid brush's color goes through
        /// Util.MakeOpaque before it is stored.
        /// </summary>
        private static void LoadColorFromBackground(C1ThemeProxy tp, RibbonStyle rs, StyleColor styleColor, string path)
        {
            if (tp.HasValue(path))
            {
                var brush = ThemeBrushHelper.CreateThemeBrush(tp, path) as ThemeSolidBrush;
                if (brush != null)
                    rs.ColorSet[styleColor] = Util.MakeOpaque(brush.Color);
            }
        }

        /// <summary>
        /// Stores the theme brush object through BrushSet.SetThemeBrush, so brush kinds other than
        /// solid are kept. A null brush from ThemeBrushHelper is skipped.
        /// </summary>
        private static void LoadBackground(C1ThemeProxy tp, RibbonStyle rs, StyleBrush styleBrush, string path)
        {
            if (tp.HasValue(path))
            {
                var themeBrush = ThemeBrushHelper.CreateThemeBrush(tp, path);
                if (themeBrush != null)
                    rs.BrushSet.SetThemeBrush(styleBrush, themeBrush);
            }
        }

        /// <summary>
        /// With scale true the theme integer goes through Util.Scale; with false it is stored
        /// unchanged. For example, a theme value of 20 is stored as Util.Scale(20) for a height,
        /// but as 20 for WatermarkOpacity. GetInt is called only after HasValue succeeds.
        /// </summary>
        private static void LoadInt(C1ThemeProxy tp, RibbonStyle rs, StyleConst styleConst, string path, bool scale)
        {
            if (tp.HasValue(path))
            {
                if (scale)
                    rs.ConstSet[styleConst] = Util.Scale(tp.GetInt(path));
                else
                    rs.ConstSet[styleConst] = tp.GetInt(path);
            }
        }

        /// <summary>
        /// Copies a flag; an absent key leaves the flag as it was.
        /// </summary>
        private static void LoadBool(C1ThemeProxy tp, RibbonStyle rs, StyleFlag styleFlag, string path)
        {
            if (tp.HasValue(path))
                rs.FlagSet[styleFlag] = tp.GetBool(path);
        }

        /// <summary>
        /// Passes the theme image to GlyphSet.Update with false as the third argument. An absent
        /// key leaves the current glyph in place.
        /// </summary>
        private static void LoadGlyph(C1ThemeProxy tp, RibbonStyle rs, StyleGlyph styleGlyph, string path)
        {
            if (tp.HasValue(path))
                rs.GlyphSet.Update(styleGlyph, tp.GetImage(path), false);
        }
    }
}
