/*
 * Narrows CurrentTheme to BaseC1FrameworkStyle. Setting a different non-null theme copies its
 * values into the existing theme object instead of replacing it, so references to that object stay
 * current. A null value goes to ApplyTheme.
 */
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Win.Input.MultiSelect.Localization;
using Themes = C1.Win.Themes;

namespace C1.Win.Input.Theme.MultiSelect
{
	internal abstract class BaseThemeProvider : Themes.BaseThemeProvider
	{
		public BaseThemeProvider(Control control) : base(control)
		{ }

		/// <summary>
		/// Gets the current theme.
		/// </summary>
		new public BaseC1FrameworkStyle CurrentTheme
		{
			get { return (BaseC1FrameworkStyle)base.CurrentTheme; }
			set 
			{
				if (value != null)
				{
					if (base.CurrentTheme != value)
						base.CurrentTheme.Copy(value);
				}
				else
					base.ApplyTheme(value);				
			}
		}
	}
}
