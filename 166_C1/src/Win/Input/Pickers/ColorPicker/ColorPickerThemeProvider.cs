/*
 * Builds the color picker's default theme as a tree of styles, each set per state (Default, Hot,
 * Pressed, HotPressed, Focused, Readonly, Disabled). The tree covers the text box part, its edit
 * button, and the drop-down panel with its items, buttons, tabs and a nested editor that has its
 * own button. Most colors are system colors, so they follow the Windows color scheme, while text
 * box border colors come from shared Consts. CreateEmptyTheme overrides the base provider's
 * factory and returns the filled style object.
 */
namespace C1.Win.Input.Pickers.ColorPicker
{
    #region ControlThemeProvider

    /// <summary>
    /// Subclasses the shared theme provider only to supply the color picker's own default style
    /// tree.
    /// </summary>
    internal class ColorPickerThemeProvider : C1.Win.Themes.BaseThemeProvider
    {
        #region ctor

        /// <summary>
        /// Creates a new ColorPickerStyles on each call and fills it through the sub-style objects
        /// it exposes, so callers never share one tree.
        /// </summary>
        protected override Themes.BaseStyle CreateEmptyTheme()
        {
            // The styles get this provider as owner, and their constructor already creates the
            // ColorPickerDropDownStyle that the drop-down blocks below fill in.
            var cpStyle = new C1.Win.Input.Pickers.ColorPicker.Styles.ColorPickerStyles(this);

            // Spacing and border of the text box part; the drop-down editor below repeats these
            // same values and the same red empty mark, so both editors look alike.
            cpStyle.Padding = new C1.Framework.Thickness(3);
            cpStyle.Margins = new C1.Framework.Thickness(3);
            cpStyle.Border = new C1.Framework.Thickness(1);
            cpStyle.MarkEmptyColor = System.Drawing.Color.Red;

            // Only Default sets back and fore colors here; Hot and Focused set just BorderColor
            // and Readonly just BackColor, leaving their other values unset.
            var defStyle = cpStyle.Default;
            defStyle.BackColor = System.Drawing.SystemColors.Window;
            defStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            // Text box borders use the shared default, hot and disabled constants rather than
            // system colors, and the drop-down editor uses the same three.
            defStyle.BorderColor = Consts.DefaultTextBoxBorderColor;
            cpStyle.Hot.BorderColor = Consts.HotTextBoxBorderColor;
            cpStyle.Focused.BorderColor = System.Drawing.SystemColors.Highlight;
            cpStyle.Readonly.BackColor = System.Drawing.SystemColors.Control;

            // Disabled overrides all three colors, giving gray text on the control background.
            var disabledStyle = cpStyle.Disabled;
            disabledStyle.ForeColor = System.Drawing.SystemColors.GrayText;
            disabledStyle.BackColor = System.Drawing.SystemColors.Control;
            disabledStyle.BorderColor = Consts.DisabledTextBoxBorderColor;

            // The edit button's Default state uses Window for both background and border, so it
            // blends into the text box until hovered; Pressed and HotPressed are identical.
            var edButton = cpStyle.Button;
            var edButtonDef = edButton.Default;
            edButtonDef.BackColor = System.Drawing.SystemColors.Window;
            edButtonDef.ForeColor = System.Drawing.SystemColors.WindowText;
            edButtonDef.BorderColor = System.Drawing.SystemColors.Window;
            var edButtonHot = edButton.Hot;
            edButtonHot.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            edButtonHot.BorderColor = System.Drawing.SystemColors.HotTrack;
            var edButtonPr = edButton.Pressed;
            edButtonPr.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            edButtonPr.BorderColor = System.Drawing.SystemColors.HotTrack;
            var edButtonHotPr = edButton.HotPressed;
            edButtonHotPr.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            edButtonHotPr.BorderColor = System.Drawing.SystemColors.HotTrack;
            var edButtonDis = edButton.Disabled;
            // Disabled buttons use ScrollBar text on a ControlDark background, the reverse of the
            // disabled item and drop-down button pairs below.
            edButtonDis.ForeColor = System.Drawing.SystemColors.ScrollBar;
            edButtonDis.BackColor = System.Drawing.SystemColors.ControlDark;
            edButtonDis.BorderColor = System.Drawing.SystemColors.ActiveBorder;

            // Border is a Thickness, so assigning the integer 1 relies on an implicit conversion
            // from int; the same applies to the item's integer values below.
            var dropDown = cpStyle.DropDown;
            dropDown.ForeColor = System.Drawing.SystemColors.ControlText;
            dropDown.BackColor = System.Drawing.SystemColors.Control;
            dropDown.BorderColor = System.Drawing.SystemColors.WindowFrame;
            dropDown.Border = 1;
            dropDown.Padding = new C1.Framework.Thickness(2);

            // Items have no border, corners or margins and padding 2; Hot, Pressed and HotPressed
            // all use the same MenuHighlight and HighlightText pair.
            var dropDownItem = dropDown.Item;
            dropDownItem.Border = 0;
            dropDownItem.Padding = 2;
            dropDownItem.Corners = 0;
            dropDownItem.Margins = 0;
            var dropDownItemDef = dropDownItem.Default;
            dropDownItemDef.BackColor = System.Drawing.SystemColors.Window;
            dropDownItemDef.ForeColor = System.Drawing.SystemColors.WindowText;
            // Color.Empty leaves the default item without an assigned border color.
            dropDownItemDef.BorderColor = System.Drawing.Color.Empty;
            var dropDownItemHot = dropDownItem.Hot;
            dropDownItemHot.BackColor = System.Drawing.SystemColors.MenuHighlight;
            dropDownItemHot.ForeColor = System.Drawing.SystemColors.HighlightText;
            var dropDownItemPr = dropDownItem.Pressed;
            dropDownItemPr.BackColor = System.Drawing.SystemColors.MenuHighlight;
            dropDownItemPr.ForeColor = System.Drawing.SystemColors.HighlightText;
            var dropDownItemHotPr = dropDownItem.HotPressed;
            dropDownItemHotPr.BackColor = System.Drawing.SystemColors.MenuHighlight;
            dropDownItemHotPr.ForeColor = System.Drawing.SystemColors.HighlightText;
            var dropDownItemDis = dropDownItem.Disabled;
            dropDownItemDis.BackColor = System.Drawing.SystemColors.ScrollBar;
            dropDownItemDis.ForeColor = System.Drawing.SystemColors.ControlDark;

            // Drop-down buttons change their border from ActiveBorder to Highlight on hover and to
            // HotTrack when pressed.
            var dropDownButton = dropDown.Button;
            dropDownButton.Padding = new C1.Framework.Thickness(3);
            dropDownButton.Margins = C1.Framework.Thickness.Empty;
            dropDownButton.Border = new C1.Framework.Thickness(1);
            dropDownButton.Corners = C1.Framework.Corners.Empty;
            var dropDownButtonDefault = dropDownButton.Default;
            dropDownButtonDefault.ForeColor = System.Drawing.SystemColors.ControlText;
            dropDownButtonDefault.BackColor = System.Drawing.SystemColors.Control;
            dropDownButtonDefault.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            var dropDownButtonHot = dropDownButton.Hot;
            dropDownButtonHot.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            dropDownButtonHot.BorderColor = System.Drawing.SystemColors.Highlight;
            var dropDownButtonPr = dropDownButton.Pressed;
            dropDownButtonPr.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dropDownButtonPr.BorderColor = System.Drawing.SystemColors.HotTrack;
            var dropDownButtonHotPr = dropDownButton.HotPressed;
            dropDownButtonHotPr.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dropDownButtonHotPr.BorderColor = System.Drawing.SystemColors.HotTrack;
            var dropDownButtonDis = dropDownButton.Disabled;
            dropDownButtonDis.ForeColor = System.Drawing.SystemColors.ControlDark;
            // As with items, disabled drop-down buttons use ControlDark text on ScrollBar, and no
            // disabled border color is set.
            dropDownButtonDis.BackColor = System.Drawing.SystemColors.ScrollBar;

            var dropDownTab = dropDown.Tab;
            dropDownTab.Padding = new C1.Framework.Thickness(3);
            dropDownTab.Margins = C1.Framework.Thickness.Empty;
            // The four-value Thickness leaves one side of each tab without a border, while the
            // other three get 1.
            dropDownTab.Border = new C1.Framework.Thickness(1, 1, 1, 0);
            dropDownTab.Corners = C1.Framework.Corners.Empty;
            var dropDownTabDefault = dropDownTab.Default;
            dropDownTabDefault.ForeColor = System.Drawing.SystemColors.ControlText;
            // The default tab has empty back and border colors; Pressed and HotPressed add the
            // Control background and ActiveBorder border, and HotPressed also keeps Hot's HotTrack
            // text.
            dropDownTabDefault.BackColor = System.Drawing.Color.Empty;
            dropDownTabDefault.BorderColor = System.Drawing.Color.Empty;
            var dropDownTabHot = dropDownTab.Hot;
            dropDownTabHot.ForeColor = System.Drawing.SystemColors.HotTrack;
            var dropDownTabPr = dropDownTab.Pressed;
            dropDownTabPr.BackColor = System.Drawing.SystemColors.Control;
            dropDownTabPr.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            var dropDownTabHotPr = dropDownTab.HotPressed;
            dropDownTabHotPr.BackColor = System.Drawing.SystemColors.Control;
            dropDownTabHotPr.ForeColor = System.Drawing.SystemColors.HotTrack;
            dropDownTabHotPr.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            var dropDownTabDis = dropDownTab.Disabled;
            dropDownTabDis.ForeColor = System.Drawing.SystemColors.ControlDark;

            // The editor inside the drop-down copies the main text box style value for value, so a
            // change to one should usually be made to both.
            var dropDownEditor = dropDown.Editor;
            dropDownEditor.Padding = new C1.Framework.Thickness(3);
            dropDownEditor.Margins = new C1.Framework.Thickness(3);
            dropDownEditor.Border = new C1.Framework.Thickness(1);
            dropDownEditor.MarkEmptyColor = System.Drawing.Color.Red;
            var dropDownEditorDef = dropDownEditor.Default;
            dropDownEditorDef.BackColor = System.Drawing.SystemColors.Window;
            dropDownEditorDef.ForeColor = System.Drawing.SystemColors.WindowText;
            dropDownEditorDef.BorderColor = Consts.DefaultTextBoxBorderColor;
            dropDownEditor.Hot.BorderColor = Consts.HotTextBoxBorderColor;
            dropDownEditor.Focused.BorderColor = System.Drawing.SystemColors.Highlight;
            dropDownEditor.Readonly.BackColor = System.Drawing.SystemColors.Control;
            var dropDownEditorDis = dropDownEditor.Disabled;
            dropDownEditorDis.ForeColor = System.Drawing.SystemColors.GrayText;
            dropDownEditorDis.BackColor = System.Drawing.SystemColors.Control;
            dropDownEditorDis.BorderColor = Consts.DisabledTextBoxBorderColor;

            // The drop-down editor's button uses exactly the same colors per state as the main
            // edit button set earlier; changing only one makes the two buttons differ.
            var edButtonDumpDef = dropDownEditor.Button;
            var edButtonDumpDefDef = edButtonDumpDef.Default;
            edButtonDumpDefDef.BackColor = System.Drawing.SystemColors.Window;
            edButtonDumpDefDef.ForeColor = System.Drawing.SystemColors.WindowText;
            edButtonDumpDefDef.BorderColor = System.Drawing.SystemColors.Window;
            var edButtonDumpDefHot = edButtonDumpDef.Hot;
            edButtonDumpDefHot.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            edButtonDumpDefHot.BorderColor = System.Drawing.SystemColors.HotTrack;
            var edButtonDumpDefPr = edButtonDumpDef.Pressed;
            edButtonDumpDefPr.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            edButtonDumpDefPr.BorderColor = System.Drawing.SystemColors.HotTrack;
            var edButtonDumpDefHotPr = edButtonDumpDef.HotPressed;
            edButtonDumpDefHotPr.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            edButtonDumpDefHotPr.BorderColor = System.Drawing.SystemColors.HotTrack;
            var edButtonDumpDefDis = edButtonDumpDef.Disabled;
            edButtonDumpDefDis.ForeColor = System.Drawing.SystemColors.ScrollBar;
            edButtonDumpDefDis.BackColor = System.Drawing.SystemColors.ControlDark;
            edButtonDumpDefDis.BorderColor = System.Drawing.SystemColors.ActiveBorder;

            // Properties not set above keep whatever defaults the style classes define.
            return cpStyle;
        }
        #endregion
    }
    #endregion
}
