/*
 * Builds the navigator's default look as a DbNavigatorStyles object. Its common, editor, button,
 * separator and label parts are filled with Windows system colors and a few fixed thickness
 * values. CreateEmptyTheme is the override that produces this object. The IThemeProvider members
 * only pass through to the base provider.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.DbNavigator.Styles;
using C1.Win.Input.DbNavigator.Util;
using C1.Win.Themes;

namespace C1.Win.Input.DbNavigator.Themes
{
    class DbNavigatorThemeProvider : BaseThemeProvider, IThemeProvider
    {
        public DbNavigatorThemeProvider(Control control) : base(control)
        {
        }

        /// <summary>
        /// Each call returns a new DbNavigatorStyles bound to this provider. Only the sizes and
        /// colors set below get values here; anything not assigned keeps the default of its style
        /// class.
        /// </summary>
        protected override BaseStyle CreateEmptyTheme()
        {
            DbNavigatorStyles styles = new DbNavigatorStyles(this);

            #region Common
            NavCommonStyle common = styles.Common;
            common.ChildSpacing = 2;
            common.Margins = Thickness.Empty;
            common.Padding = new Thickness(4, 2);
            common.Border = Thickness.Empty;
            common.Corners = Corners.Empty;
            common.BackColor = Color.Empty;
            common.ForeColor = SystemColors.ControlText;
            common.BorderColor = Color.Empty;
            #endregion

            #region Editor
            NavEditorStyle editor = styles.Editor;
            editor.Padding = new Thickness(3);
            editor.Margins = Thickness.Empty;
            editor.Border = new Thickness(1);
            editor.Corners = Corners.Empty;

            // styles
            NavStateStyle editorDefault = editor.Default;
            // The editor has four state styles, and Default is the only one given back, fore and
            // border colors. Hot and Focused set only their border color here.
            editorDefault.BackColor = SystemColors.Window;
            editorDefault.ForeColor = SystemColors.WindowText;
            editorDefault.BorderColor = Constants.DefaultTextBoxBorderColor;

            editor.Hot.BorderColor = Constants.HotTextBoxBorderColor;
            editor.Focused.BorderColor = SystemColors.Highlight;

            // The disabled editor gets its own full set of fore, back and border colors, so it
            // stands apart from the other states.
            NavStateStyle editorDisabled = editor.Disabled;
            editorDisabled.ForeColor = SystemColors.GrayText;
            editorDisabled.BackColor = SystemColors.Control;
            editorDisabled.BorderColor = Constants.DisabledTextBoxBorderColor;

            #endregion

            #region Button
            NavButtonStyle button = styles.Button;
            button.Padding = new Thickness(3);
            button.Margins = Thickness.Empty;
            button.Border = new Thickness(1);
            button.Corners = Corners.Empty;

            // styles
            button.Default.BorderColor = Color.Empty;

            // Hot, Pressed and HotPressed each get a back color and a border color. Pressed and
            // HotPressed use the same pair.
            NavStateStyle buttonHot = button.Hot;
            buttonHot.BackColor = SystemColors.GradientInactiveCaption;
            buttonHot.BorderColor = SystemColors.Highlight;

            NavStateStyle buttonPressed = button.Pressed;
            buttonPressed.BackColor = SystemColors.GradientActiveCaption;
            buttonPressed.BorderColor = SystemColors.HotTrack;

            NavStateStyle buttonHotPressed = button.HotPressed;
            buttonHotPressed.BackColor = SystemColors.GradientActiveCaption;
            buttonHotPressed.BorderColor = SystemColors.HotTrack;

            // Disabled buttons only get a different fore color. The built-in glyphs in Constants
            // are filled with the element's fore color, so this color also fills their icons.
            button.Disabled.ForeColor = SystemColors.ControlDark;
            #endregion

            #region Separator
            NavContentStyle separator = styles.Separator;
            separator.Padding = new Thickness(2, 0);
            separator.Margins = Thickness.Empty;
            separator.Border = Thickness.Empty;
            separator.Corners = Corners.Empty;
            // The separator is drawn from a glyph that takes its fill from this fore color.
            separator.ForeColor = SystemColors.WindowFrame;
            #endregion

            #region Label
            // Labels get layout values only; none of their colors are set here.
            NavContentStyle label = styles.Label;
            label.Padding = new Thickness(2, 0);
            label.Margins = Thickness.Empty;
            label.Border = Thickness.Empty;
            label.Corners = Corners.Empty;
            #endregion

            return styles;
        }

        /// <summary>
        /// These explicit interface members forward to the base class, so callers holding only an
        /// IThemeProvider see the base behavior.
        /// </summary>
        BaseStyle IThemeProvider.CurrentTheme
        {
            get { return base.CurrentTheme; }
        }

        BaseStyle IThemeProvider.DefaultTheme
        {
            get { return base.DefaultTheme; }
        }

        bool IThemeProvider.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        void IThemeProvider.ApplyTheme(object newTheme)
        {
            base.ApplyTheme(newTheme);
        }
    }
}
