/*
 * Styles the area holding the tabs: its back color, the spacing between tabs, and read-only button
 * styles.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Command.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ITabAreaStyle
	{
		Color BackColor { get; set; }

		int TabsSpacing { get; set; }

		IButtonStyles Button { get; }
	}
}
