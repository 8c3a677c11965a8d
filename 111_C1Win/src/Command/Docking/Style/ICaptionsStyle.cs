/*
 * Describes caption styling as one style per caption state, plus Windows Forms padding and margin,
 * shown as an expandable property.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Command.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ICaptionsStyle
	{
		ICaptionStyle this[CaptionState state] { get; }

		Padding Padding { get; set; }

		Padding Margin { get; set; }
	}
}
