/*
 * Supplies the default look of the expression editor panel, typed as ExpressionEditorPanelTheme.
 * CurrentTheme follows the same pattern as the editor's provider: reads cast the base theme,
 * non-null writes copy into the existing theme object, and null goes to ApplyTheme.
 * CreateEmptyTheme fills the panel theme's image button, button panel, description and operands
 * styles with system colors.
 */
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.Win.Themes;
using C1.Win.ExpressionEditor.UI;

namespace C1.Win.ExpressionEditor.UI
{
	internal class PanelThemeProvider : BaseThemeProvider
	{
		public PanelThemeProvider(Control control)
			: base(control)
		{ }

		public new ExpressionEditorPanelTheme CurrentTheme
		{
			get { return (ExpressionEditorPanelTheme)base.CurrentTheme; }
			set
			{
				if (value != null)
				{
					if (base.CurrentTheme != value)
						base.CurrentTheme.Copy(value);
				}
				else
					base.ApplyTheme(null);
			}
		}

		protected override C1.Win.Themes.BaseStyle CreateEmptyTheme()
		{
			// The ImageButtonStyle and OperandsStyle created by this constructor already build
			// their Hot, Pressed and HotPressed sub-styles, so the assignments on them below do
			// not meet null.
			var theme = new ExpressionEditorPanelTheme(this);

            var imageButton = theme.ImageButton;

			// An int is assigned to a Thickness property, which compiles through an implicit
			// conversion from int on Thickness.
			imageButton.Border = 1;
			imageButton.BackColor = SystemColors.Control;
			imageButton.BorderColor = SystemColors.ActiveBorder;
			imageButton.Padding = new Thickness(2);
			imageButton.Margins = Thickness.Empty;
			imageButton.ForeColor = Color.Black;

			// Hot and Pressed get only colors here because ImageButtonStyle.ApplyToStyle copies
			// the normal Padding, scaled Margins and Border onto them. For example, the Padding of
			// 2 set above is also used when the button is hot or pressed.
			imageButton.Hot.ForeColor = Color.Black;
			imageButton.Hot.BackColor = SystemColors.Control;
			imageButton.Hot.BorderColor = SystemColors.MenuHighlight;

			imageButton.Pressed.ForeColor = Color.Black;
			imageButton.Pressed.BackColor = SystemColors.ControlLight;
			imageButton.Pressed.BorderColor = SystemColors.MenuHighlight;

			// paneltheme.ButtonPanelStyle
            var buttonPanel = theme.ButtonPanel;

            buttonPanel.Border = 1;
            buttonPanel.BackColor = Color.Transparent;
            buttonPanel.BorderColor = SystemColors.ActiveBorder;
            buttonPanel.Padding = 10;
            buttonPanel.Margins = Thickness.Empty;
            buttonPanel.HorizontalAlignment = Alignment.Center;

			// paneltheme.DescriptionStyle
            var description = theme.Description;

            description.Border = 1;
            description.BackColor = Color.Transparent;
            description.BorderColor = SystemColors.ActiveBorder;
            description.Padding = new Thickness(2, 4);
            description.Margins = Thickness.Empty;
            description.ForeColor = SystemColors.WindowText;

			// paneltheme.OperandsStyle
            var operands = theme.Operands;

            operands.Border = new Thickness(1, 0);
            operands.BackColor = SystemColors.Window;
            operands.BorderColor = SystemColors.ActiveBorder;
            operands.Padding = new Thickness(4, 2);
            operands.Margins = Thickness.Empty;
            operands.ForeColor = SystemColors.WindowText;

            operands.Hot.BackColor = SystemColors.Highlight;
            operands.Hot.BorderColor = Color.Transparent;
            operands.Hot.ForeColor = SystemColors.HighlightText;

            operands.Pressed.BackColor = SystemColors.ActiveCaption;
            operands.Pressed.BorderColor = Color.Transparent;
            operands.Pressed.ForeColor = SystemColors.WindowText;

            operands.HotPressed.BackColor = SystemColors.HotTrack;
            operands.HotPressed.BorderColor = Color.Transparent;
            operands.HotPressed.ForeColor = SystemColors.HighlightText;

			return theme;
		}
	}
}
