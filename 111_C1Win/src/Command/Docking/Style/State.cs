/*
 * Names the six states used to look up a tab style through the ITabsStyle indexer.
 */
namespace C1.Win.Command.Docking.Style
{
	public enum State
	{
		Normal,
		Hot,
		Selected,
		SelectedHot,
		Pressed,
		Disabled
	}
}
