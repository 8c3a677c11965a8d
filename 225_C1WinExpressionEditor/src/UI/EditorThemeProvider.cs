/*
 * Supplies the expression editor's default look and exposes its theme as ExpressionEditorTheme.
 * Reading CurrentTheme casts the base provider's theme. Writing a non-null theme copies it into
 * the existing theme object, and writing null passes null to ApplyTheme. CreateEmptyTheme builds
 * the starting theme from system colors for the editor box, error bar, tooltip, popup list and
 * syntax highlighting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.Win.Themes;
using C1.Win.ExpressionEditor.UI;

namespace C1.Win.ExpressionEditor.UI
{
	internal partial class EditorThemeProvider : BaseThemeProvider
	{
		public EditorThemeProvider(Control control)
			: base(control)
		{ }

		/// <summary>
		/// Hides the base property so callers get the editor's theme type without a cast; the
		/// getter throws InvalidCastException if the base theme is of another type.
		/// </summary>
		public new ExpressionEditorTheme CurrentTheme
		{
			get { return (ExpressionEditorTheme)base.CurrentTheme; }
			set
			{
				if (value != null)
				{
					// The base provider keeps the same theme instance, and Copy is called on it
					// with value. The call is skipped when value is that same instance.
					if (base.CurrentTheme != value)
						base.CurrentTheme.Copy(value);
				}
				else
					base.ApplyTheme(null);
			}
		}

		protected override C1.Win.Themes.BaseStyle CreateEmptyTheme()
		{
			// Each sub-style below is read from a property of the new theme and changed in place,
			// so those getters must return objects the theme has already created.
			var theme = new ExpressionEditorTheme(this);

			// theme.EditorStyle
			var editorStyle = theme.Editor;
			editorStyle.Border = new Thickness(1);
			editorStyle.BackColor = SystemColors.Window;
			editorStyle.BorderColor = SystemColors.ActiveBorder;
			editorStyle.Padding = new Thickness(2, 4);
			editorStyle.Margins = Thickness.Empty;
			editorStyle.ForeColor = SystemColors.WindowText;

			// theme.ErrorStyle
			var errorStyle = theme.ErrorBar;
			errorStyle.Border = new Thickness(1, 0, 1, 1);
			errorStyle.BackColor = SystemColors.Window;
			errorStyle.BorderColor = SystemColors.ActiveBorder;
			errorStyle.Padding = new Thickness(2, 4);
			errorStyle.Margins = Thickness.Empty;
			errorStyle.ForeColor = Color.Red;

			// theme.Tooltip
			var tooltipStyle = theme.Tooltip;
			tooltipStyle.Border = new Thickness(1);
			tooltipStyle.BackColor = SystemColors.Window;
			tooltipStyle.BorderColor = SystemColors.ActiveBorder;
			tooltipStyle.Padding = new Thickness(2, 4);
			tooltipStyle.Margins = Thickness.Empty;
			tooltipStyle.ForeColor = SystemColors.WindowText;

			// theme.Popup
			var popupStyle = theme.Popup;
			popupStyle.Border = new Thickness(1);
			popupStyle.BackColor = SystemColors.Window;
			popupStyle.BorderColor = SystemColors.ActiveBorder;
			popupStyle.Padding = new Thickness(4, 2);

			// theme.PopupItem
			var popupItemStyle = theme.PopupItem;
			popupItemStyle.Border = new Thickness(0);
			popupItemStyle.BackColor = SystemColors.Window;
			popupItemStyle.BorderColor = Color.Transparent;
			popupItemStyle.Padding = new Thickness(4, 2);
			popupItemStyle.Margins = Thickness.Empty;
			popupItemStyle.ForeColor = SystemColors.WindowText;

			// popupItemStyle.Hot
			popupItemStyle.Hot.BackColor = SystemColors.ActiveCaption;
			popupItemStyle.Hot.BorderColor = Color.Transparent;
			popupItemStyle.Hot.ForeColor = SystemColors.WindowText;

			// popupItemStyle.Selected
			var selected = popupItemStyle.Selected;
			selected.BackColor = SystemColors.Highlight;
			selected.BorderColor = Color.Transparent;
			selected.ForeColor = SystemColors.HighlightText;

			// theme.SyntaxStyles
			var syntaxStyles = theme.SyntaxStyles;
			syntaxStyles.Underline = Color.Red;

			// Color.Empty leaves a token kind without a color of its own; Operator has neither a
			// fore nor a back color here.
			var constant = syntaxStyles.Constant;
			constant.ForeColor = Color.Gray;
			constant.BackColor = Color.Empty;

			var field = syntaxStyles.Field;
			field.ForeColor = Color.Purple;
			field.BackColor = Color.Empty;

			var function = syntaxStyles.Function;
			function.ForeColor = Color.Green;
			function.BackColor = Color.Empty;

			var integer = syntaxStyles.Integer;
			integer.ForeColor = Color.Blue;
			integer.BackColor = Color.Empty;

			var oper = syntaxStyles.Operator;
			oper.ForeColor = Color.Empty;
			oper.BackColor = Color.Empty;

			var @string = syntaxStyles.String;
			@string.ForeColor = Color.Red;
			@string.BackColor = Color.Empty;

			return theme;
		}
	}
}
