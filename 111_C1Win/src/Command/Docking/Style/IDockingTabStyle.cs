/*
 * Gathers the style of a docking tab control. The tab area, tabs, unpinned tabs, captions, border
 * colors and corners are read-only sub-style objects. Back color, size mode and size can be set
 * directly.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Command.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface IDockingTabStyle
	{
		ITabAreaStyle TabArea { get; }

		ITabsStyle Tab { get; }

		ITabsStyle Unpinned { get; }

		ICaptionsStyle Caption { get; }

		IBorderColors BorderColor { get; }

		Color BackColor { get; set; }

		ICorners Corners { get; }

		TabSizeModeEnum SizeMode { get; set; }

		Size Size { get; set; }
	}
}
