/*
 * Builds the default tag editor theme. CreateEmptyTheme creates a TagEditorStyles tied to this
 * provider and fills its common, tag and remove-button groups, including their state sub-styles,
 * with system colors and fixed borders, margins and padding.
 */
using C1.Framework;
using C1.Win.Themes;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Input.Theme.MultiSelect
{
    internal class TagEditorThemeProvider : BaseThemeProvider
    {
        /// <summary>
        /// Passes the host control straight to the base provider.
        /// </summary>
        public TagEditorThemeProvider(Control control)
            : base(control)
        { }

        /// <summary>
        /// Relies on the style constructors having created every state sub-style, since it writes
        /// into common.Hot, tag.Pressed and the others directly. Normal, Hot and Pressed states
        /// share the same colors. The Disabled states switch to SystemColors.Control backgrounds
        /// and InactiveCaptionText text, and the tag and remove-button Disabled borders use
        /// InactiveBorder.
        /// </summary>
        protected override BaseStyle CreateEmptyTheme()
        {
            TagEditorStyles rs = new TagEditorStyles(this);
            TagEditorCommonStyle common = rs.Common;
            common.BackColor = SystemColors.Window;
            common.Border = 1;
            common.BorderColor = SystemColors.ActiveBorder;
            common.ForeColor = SystemColors.ControlText;
            common.Margins = Thickness.Empty;
            // Common padding is a uniform Thickness(1) while margins stay empty.
            common.Padding = new Thickness(1);
            
            BaseTagEditorCommonStyle hotCommon = common.Hot;
            hotCommon.BackColor = SystemColors.Window;
            hotCommon.Border = 1;
            hotCommon.BorderColor = SystemColors.ActiveBorder;
            hotCommon.ForeColor = SystemColors.ControlText;


            BaseTagEditorCommonStyle disabledCommon = common.Disabled;
            disabledCommon.BackColor = SystemColors.Control;
            disabledCommon.Border = 1;
            disabledCommon.BorderColor = SystemColors.ActiveBorder;
            disabledCommon.ForeColor = SystemColors.InactiveCaptionText;


            TagStyle tag = rs.Tag;
            tag.BackColor = SystemColors.Window;
            tag.Border = 1;
            tag.BorderColor = SystemColors.ActiveBorder;
            tag.ForeColor = SystemColors.ControlText;
            tag.Corners = 0;
            // Tag spacing uses four-value thicknesses, unlike the uniform padding of the common
            // group.
            tag.Margins = new Thickness(1, 1, 2, 2);
            tag.Padding = new Thickness(4, 1, 2, 1);

            BaseTagStyle hotTag = tag.Hot;
            hotTag.BackColor = SystemColors.Window;
            hotTag.Border = 1;
            hotTag.BorderColor = SystemColors.ActiveBorder;
            hotTag.ForeColor = SystemColors.ControlText;

            BaseTagStyle pressedTag = tag.Pressed;
            pressedTag.BackColor = SystemColors.Window;
            pressedTag.Border = 1;
            pressedTag.BorderColor = SystemColors.ActiveBorder;
            pressedTag.ForeColor = SystemColors.ControlText;

            // Disabled tags differ from the normal state in background, border color and text
            // color; the border width stays 1.
            BaseTagStyle disabledTag = tag.Disabled;
            disabledTag.BackColor = SystemColors.Control;
            disabledTag.Border = 1;
            disabledTag.BorderColor = SystemColors.InactiveBorder;
            disabledTag.ForeColor = SystemColors.InactiveCaptionText;


            // The remove button gets a transparent background and an empty border in every state,
            // and Image starts null.
            RemoveButtonStyle removeButton = rs.RemoveButton;
            removeButton.BackColor = Color.Transparent;
            removeButton.Border = Thickness.Empty;
            removeButton.BorderColor = SystemColors.ActiveBorder;
            removeButton.ForeColor = SystemColors.ControlText;
            removeButton.Margins = new Thickness(3, 1, 1, 1);
            removeButton.Padding = Thickness.Empty;
            removeButton.Corners = 0;
            removeButton.Image = null;

            BaseRemoveButtonStyle hotRemoveButton = removeButton.Hot;
            hotRemoveButton.BackColor = Color.Transparent;
            hotRemoveButton.Border = Thickness.Empty;
            hotRemoveButton.BorderColor = SystemColors.ActiveBorder;
            hotRemoveButton.ForeColor = SystemColors.ControlText;

            BaseRemoveButtonStyle disabledRemoveButton = removeButton.Disabled;
            disabledRemoveButton.BackColor = Color.Transparent;
            disabledRemoveButton.Border = Thickness.Empty;
            disabledRemoveButton.BorderColor = SystemColors.InactiveBorder;
            disabledRemoveButton.ForeColor = SystemColors.InactiveCaptionText;

            return rs;
        }
    }
}
