/*
 * The theme provider for the multi-select control. MultiSelectStyles reads its
 * TagEditorThemeProvider and CheckList through a cast of ThemeProvider, so both must be assigned
 * before TagEditor or CheckList styles are used. CreateEmptyTheme builds a MultiSelectStyles and
 * fills in drop-down button defaults made from system colors.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;
using C1.Win.TreeView;
using Themes = C1.Win.Themes;

namespace C1.Win.Input.Theme.MultiSelect
{
    internal class MultiSelectThemeProvider : BaseThemeProvider
	{
		public TagEditorThemeProvider TagEditorThemeProvider { get; set; }
		public C1CheckList CheckList { get; set; } 
		public MultiSelectThemeProvider(Control control) : base(control) { }

		protected override BaseStyle CreateEmptyTheme()
		{
			var theme = new MultiSelectStyles(this);

			var ddbs = theme.DropDownButton;
			ddbs.BackColor = SystemColors.Control;
			// The thickness is nonzero only in its first side argument.
			ddbs.Border = new Thickness(1, 0, 0, 0);
			ddbs.BorderColor = SystemColors.ActiveBorder;
			// The normal state is gray, hot and pressed use ControlText, and disabled uses
			// InactiveCaptionText.
			ddbs.ForeColor = Color.Gray;
			ddbs.Margins = Thickness.Empty;
			ddbs.Padding = new Thickness(2);
			ddbs.Corners = 0;
			ddbs.Image = null;

			// Each state sets its own back and border values again, because ApplyToStyle applies
			// the state substyle over the normal look.
			var ds = ddbs.Hot;
			ds.BackColor = SystemColors.Control;
			ds.Border = new Thickness(1, 0, 0, 0);
			ds.BorderColor = SystemColors.ActiveBorder;
			ds.ForeColor = SystemColors.ControlText;

			ds = ddbs.Pressed;
			ds.BackColor = SystemColors.Control;
			ds.Border = new Thickness(1, 0, 0, 0);
			ds.BorderColor = SystemColors.ActiveBorder;
			ds.ForeColor = SystemColors.ControlText;

			ds = ddbs.HotPressed;
			ds.BackColor = SystemColors.Control;
			ds.Border = new Thickness(1, 0, 0, 0);
			ds.BorderColor = SystemColors.ActiveBorder;
			ds.ForeColor = SystemColors.ControlText;

			ds = ddbs.Disabled;
			ds.BackColor = SystemColors.Control;
			ds.Border = new Thickness(1, 0, 0, 0);
			ds.BorderColor = SystemColors.ActiveBorder;
			ds.ForeColor = SystemColors.InactiveCaptionText;

            return theme;
		}
	}
}
