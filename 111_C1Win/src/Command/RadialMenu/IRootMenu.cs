/*
 * Lets the top of a radial menu receive the click made on an IMenuProvider item.
 */
namespace C1.Win.Command.RadialMenu
{
	internal interface IRootMenu
	{
		void HandleItemClick(IMenuProvider item);
	}
}
