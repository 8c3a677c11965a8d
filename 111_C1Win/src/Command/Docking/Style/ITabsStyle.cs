/*
 * Holds one tab style per State value, looked up through the indexer, plus spacing and text
 * alignment shared by the tabs.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Command.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface ITabsStyle
	{
		ITabStyle this[State state] { get; }

		int Spacing { get; set; }

		StringAlignment TextAlignment { get; set; }
	}
}
