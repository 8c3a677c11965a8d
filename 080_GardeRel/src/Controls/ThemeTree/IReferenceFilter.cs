/*
 * Contract that decides whether a given theme item may be referenced.
 */
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree
{
	public interface IReferenceFilter
	{
		bool CanBeReferenced(ThemeItem themeItem);
	}
}
