/*
 * Overrides the attribute table hook, passing two pane names to Main and three toolbar names to
 * NoBrowsable.
 */
using System.Windows;

namespace BELVIVAN.FlexViewer.Design
{
	///<exclude/>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			// FlexViewer.
			Main("SelbeVex");
			Main("SelbeVexPane");

			NoBrowsable("MainToolbar");
			NoBrowsable("NotificationBar");
			NoBrowsable("SearchToolbar");
		}
	}
}
