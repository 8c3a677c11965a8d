/*
 * Builds the tag editor's default theme. CreateEmptyTheme creates a TagEditorStyles tied to this
 * provider and fills in three parts: the common style, the tag style and the remove-button style,
 * each with its state sub-styles. It uses system colors and fixed spacing, and only then assigns
 * the finished object to EmptyTheme.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.Input.Theme.MultiSelect
{
	internal class TagEditorThemeProvider : BaseThemeProvider
	{
		public TagEditorThemeProvider(System.Windows.Forms.Control control)
			: base(control)
		{}

		protected override void CreateEmptyTheme()
		{
			// Passing this provider ties the new styles to it, so GetThemeProvider on them returns
			// this instance.
			TagEditorStyles result = new TagEditorStyles(this);

			{
				TagEditorCommonStyle Common = result.Common;
				Common.BackColor = SystemColors.Window;
				Common.Border = 1;
				Common.BorderColor = SystemColors.ActiveBorder;
				Common.ForeColor = SystemColors.ControlText;
				Common.Margins = Thickness.Empty;
				// Thickness(1) gives one unit of padding on every side.
				Common.Padding = new Thickness(1);
				{
					BaseTagEditorCommonStyle H = Common.Hot;
					H.BackColor = SystemColors.Window;
					H.Border = 1;
					H.BorderColor = SystemColors.ActiveBorder;
					H.ForeColor = SystemColors.ControlText;
				}
				{
					BaseTagEditorCommonStyle D = Common.Disabled;
					D.BackColor = SystemColors.Control;
					D.Border = 1;
					D.BorderColor = SystemColors.ActiveBorder;
					// Only the disabled state differs here: it uses the Control back color and
					// InactiveCaptionText for text.
					D.ForeColor = SystemColors.InactiveCaptionText;
				}
			}

			{
				TagStyle Tag = result.Tag;
				Tag.BackColor = SystemColors.Window;
				Tag.Border = 1;
				Tag.BorderColor = SystemColors.ActiveBorder;
				Tag.ForeColor = SystemColors.ControlText;
				Tag.Corners = 0;
				// The four-value Thickness gives unequal spacing per side, unlike the single-value
				// form used for the common padding.
				Tag.Margins = new Thickness(1, 1, 2, 2);
				Tag.Padding = new Thickness(4, 1, 2, 1);
				{
					BaseTagStyle H = Tag.Hot;
					H.BackColor = SystemColors.Window;
					H.Border = 1;
					H.BorderColor = SystemColors.ActiveBorder;
					H.ForeColor = SystemColors.ControlText;
				}
				{
					BaseTagStyle P = Tag.Pressed;
					P.BackColor = SystemColors.Window;
					P.Border = 1;
					P.BorderColor = SystemColors.ActiveBorder;
					P.ForeColor = SystemColors.ControlText;
				}
				{
					BaseTagStyle D = Tag.Disabled;
					D.BackColor = SystemColors.Control;
					D.Border = 1;
					D.BorderColor = SystemColors.InactiveBorder;
					D.ForeColor = SystemColors.InactiveCaptionText;
				}
			}

			{
				RemoveButtonStyle RemoveButton = result.RemoveButton;
				RemoveButton.BackColor = Color.Transparent;
				// Unlike the tag and common styles, which use a border of 1, the remove button
				// gets an empty border, so it draws no frame.
				RemoveButton.Border = Thickness.Empty;
				RemoveButton.BorderColor = SystemColors.ActiveBorder;
				RemoveButton.ForeColor = SystemColors.ControlText;
				RemoveButton.Margins = new Thickness(3, 1, 1, 1);
				RemoveButton.Padding = Thickness.Empty;
				RemoveButton.Corners = 0;
				// No default image; the remove button starts with an empty BackImage.
				RemoveButton.Image = null;
				{
					BaseRemoveButtonStyle H = RemoveButton.Hot;
					H.BackColor = Color.Transparent;
					H.Border = Thickness.Empty;
					H.BorderColor = SystemColors.ActiveBorder;
					H.ForeColor = SystemColors.ControlText;
				}
				{
					BaseRemoveButtonStyle D = RemoveButton.Disabled;
					D.BackColor = Color.Transparent;
					D.Border = Thickness.Empty;
					D.BorderColor = SystemColors.InactiveBorder;
					D.ForeColor = SystemColors.InactiveCaptionText;
				}
			}

			// EmptyTheme is assigned only after every part and state has been filled in.
			base.EmptyTheme = result;
		}
	}
}
