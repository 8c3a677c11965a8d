/*
 * Design-time floatie owner for a ribbon group: it decides when the cursor is over the group's
 * content and inserts new items where the floatie was opened. GetFloatiePosition stores the cursor
 * position, which AppendItem reuses, so it must run first.
 */
using C1.Util.Design.Floaties;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon.Design
{
	internal class GroupFloatieOwner : GroupBaseFloatieOwner
	{
		Point _position;

		internal GroupFloatieOwner(RibbonGroup group)
			: base(group)
		{
		}

		internal override bool IsCursorInsideElement()
		{
			XRibbonGroup el = _group.XRibbonGroup;

			if (_sh.Hovering != _group || !_sh.IsSelected(_group) || _sh.IsCursorInSomeGlyph() || _sh.TestForGroupButton(el) is XRibbonGroupButton)
				return false;
			return _sh.IsCursorInElement(el.ContentArea);
		}

		internal override Point GetFloatiePosition()
		{
			_position = System.Windows.Forms.Cursor.Position;
			return new Point(_position.X, _position.Y);
		}

		/// <summary>
		/// Inserts after the last item that starts at or left of the cursor (relative to the
		/// content area) and ends before it horizontally or vertically. For items at X 0 and 40,
		/// each 40 wide, and x 50, item 0 matches and the insert goes to index 1; with no match, to
		/// index 0.
		/// </summary>
		internal override bool AppendItem(RibbonItem item)
		{
			Point pt = _sh.XView.PointToClient(_position);
			Rectangle contentAreBounds = _group.XRibbonGroup.ContentArea.GetBounds(_sh.XView.Element);
			int x = pt.X - contentAreBounds.X;
			int y = pt.Y - contentAreBounds.Y;

			RibbonItemCollection items = _group.Items;
			int insertIdx = -1;
			for (int i = 0; i < items.Count; i++)
			{
				Rectangle elBounds = items[i].XRibbonElement.Bounds;

				if (elBounds.X <= x)
				{
					if (elBounds.Right < x || elBounds.Bottom < y)
						insertIdx = i;
				}
			}

			return InsertItem(insertIdx + 1, item);
		}

		bool InsertItem(int index, RibbonItem item)
		{
			item.InitializeNew(_group.Items);
			if (!_sh.Changing(_group, _pd))
				return false;
			_group.Items.Insert(index, item);
			_sh.Changed(_group, _pd);
			return true;
		}
	}
}
