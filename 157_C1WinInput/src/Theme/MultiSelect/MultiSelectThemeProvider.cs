/*
 * Theme provider for the multi-select control. It carries the TagEditorThemeProvider and the
 * C1CheckList that MultiSelectStyles reaches through its ThemeProvider, so both must be set before
 * the theme's TagEditor or CheckList members are used. CreateEmptyTheme builds the fallback theme,
 * filling in only the drop-down button. The normal state gets gray text, hot and pressed get
 * ControlText, and disabled gets InactiveCaptionText. Every state gets a Control background and a
 * one-unit border on one side.
 */
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.Input.Theme.MultiSelect;
using C1.Win.TreeView;

namespace C1.Win.Input.Theme.MultiSelect
{
    internal class MultiSelectThemeProvider : BaseThemeProvider
    {
        /// <summary>
        /// When this is null, MultiSelectStyles.TagEditor returns null and its setter does nothing.
        /// </summary>
        public TagEditorThemeProvider TagEditorThemeProvider { get; set; }
        public C1CheckList CheckList { get; set; }

        public MultiSelectThemeProvider(Control control) : base(control)
        {
        }

		protected override void CreateEmptyTheme()
		{
            // The MultiSelectStyles constructor already creates DropDownButton, so it is never
            // null below.
            MultiSelectStyles theme = new MultiSelectStyles(this);

            DropDownButtonStyle dropDownButton = theme.DropDownButton;
            dropDownButton.BackColor = System.Drawing.SystemColors.Control;
            dropDownButton.Border = new Framework.Thickness(1, 0, 0, 0);
            dropDownButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            dropDownButton.ForeColor = System.Drawing.Color.Gray;
            dropDownButton.Margins = Framework.Thickness.Empty;
            dropDownButton.Padding = new Framework.Thickness(2);
            dropDownButton.Corners = 0;
            dropDownButton.Image = null;

            // States get only colors and border here; Padding, Margins, Corners and Image come
            // from the parent style when it is applied.
            BaseDropDownButtonStyle hoverDropDownButton = dropDownButton.Hot;
            hoverDropDownButton.BackColor = System.Drawing.SystemColors.Control;
            hoverDropDownButton.Border = new Framework.Thickness(1, 0, 0, 0);
            hoverDropDownButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            hoverDropDownButton.ForeColor = System.Drawing.SystemColors.ControlText;

            BaseDropDownButtonStyle pressDropDownButton = dropDownButton.Pressed;
            pressDropDownButton.BackColor = System.Drawing.SystemColors.Control;
            pressDropDownButton.Border = new Framework.Thickness(1, 0, 0, 0);
            pressDropDownButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            pressDropDownButton.ForeColor = System.Drawing.SystemColors.ControlText;

            BaseDropDownButtonStyle hoverPressDropDownButton = dropDownButton.HotPressed;
            hoverPressDropDownButton.BackColor = System.Drawing.SystemColors.Control;
            hoverPressDropDownButton.Border = new Framework.Thickness(1, 0, 0, 0);
            hoverPressDropDownButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            hoverPressDropDownButton.ForeColor = System.Drawing.SystemColors.ControlText;

            BaseDropDownButtonStyle disabledDropDownButton = dropDownButton.Disabled;
            disabledDropDownButton.BackColor = System.Drawing.SystemColors.Control;
            disabledDropDownButton.Border = new Framework.Thickness(1, 0, 0, 0);
            disabledDropDownButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            disabledDropDownButton.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;

            // The empty theme is published only after every value is filled in.
            EmptyTheme = theme as C1Themes.BaseStyle;
        }
    }
}
