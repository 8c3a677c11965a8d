/*
 * Contract for forms that apply a C1Theme and hold a ThemeHandler.
 */
namespace GardeRel
{
	using C1.Win.C1Themes;
	using GardeRel.Classes;

	public interface IPreviewForm
	{
		void ApplyTheme(C1Theme theme);

		ThemeHandler ThemeHandler { get; set; }
	}
}
