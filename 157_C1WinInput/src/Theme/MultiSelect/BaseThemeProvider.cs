/*
 * Theme provider base that retypes CurrentTheme as BaseTheme. Setting null calls ApplyTheme(null).
 * Setting a different theme copies its values into the existing current theme and keeps the same
 * instance.
 */
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace C1.Win.Input.Theme.MultiSelect
{
    internal abstract class BaseThemeProvider : C1Themes.BaseThemeProvider
    {

		public BaseThemeProvider(Control control) : base(control)
		{
		}

        /// <summary>
        /// Gets the currently active C1.Win.Input.Theme.MultiSelect.BaseTheme.
        /// </summary>
        public new BaseTheme CurrentTheme
        {
            get
            {
				// This throws if the underlying theme is not a BaseTheme.
				return (BaseTheme)base.CurrentTheme;
			}

            set
            {
                if (value == null)
                {
                    ApplyTheme(null);
                }
                else if (base.CurrentTheme != value)
                {
					// Copying in place keeps every reference to CurrentTheme valid.
					if (value is BaseTheme)
						base.CurrentTheme.Copy(value as BaseTheme);
                }
            }
        }
    }
}
