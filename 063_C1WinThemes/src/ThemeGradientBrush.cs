/*
 * Gradient brush base whose rendered brush depends on the target rectangle.
 */
using System.ComponentModel;

namespace C1.Win.Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeGradientBrush : ThemeBrushBase
	{
		public override bool DependOnRect()
		{
			return true;
		}
	}
}
