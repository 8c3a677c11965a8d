/*
 * Extends IBoxStyle for a single tab with a font, button styles, two extra border colors, a
 * default back color and a point-valued tab margin.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Command.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ITabStyle : IBoxStyle
	{
		Font Font { get; set; }

		IButtonStyles Button { get; }

		Color BorderColor2 { get; set; }

		Color BorderColor3 { get; set; }

		Color DefaultBackColor { get; set; }

		Point TabMargin { get; set; }
	}
}
