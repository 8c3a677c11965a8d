/*
 * Forms implementing this accept a theme and report whether they are themeable.
 */
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Forms
{
	public interface IDesignerForm
	{
		void SetDesignerTheme(C1Theme theme);
		bool Themeable { get; }
	}
}
