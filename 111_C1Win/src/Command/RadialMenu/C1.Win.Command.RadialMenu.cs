/*
 * Describes one node of a radial menu tree. Each node has a settable parent link and read-only
 * display data. Its children are reached through ItemsCount and GetItem, and it handles clicks and
 * merges styles with a given item style.
 */
using System.Drawing;

namespace C1.Win.Command.RadialMenu
{
	internal interface IMenuProvider
	{
		IMenuProvider Parent { get; set; }

		string Name { get; }

		string Text { get; }

		string ToolTip { get; }

		Image Image { get; }

		bool Checked { get; }

		bool Enabled { get; }

		int ItemsCount { get; }

		bool CanHandleClick { get; }

		object UserItem { get; }

		IMenuProvider GetItem(int index);

		void HandleClick();

		XItemStyle MergeStyle(XItemStyle menuItemStyle);
	}
}
