/*
 * Groups four integer corner settings, for tabs, unpinned tabs, buttons and captions, that a
 * property grid can edit as one expandable property.
 */
using System.ComponentModel;

namespace C1.Win.Command.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ICorners
	{
		int Tab { get; set; }

		int Unpinned { get; set; }

		int Button { get; set; }

		int Caption { get; set; }
	}
}
