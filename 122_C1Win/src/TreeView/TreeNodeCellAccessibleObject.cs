/*
 * Presents one cell of a tree node row, identified by the row's NodePresenter and a column index.
 * Value reads and writes the node's value at that column. Bounds come from the presenter's child
 * element at the same index, and the default action starts editing in that cell presenter. State
 * reports Focused when the host's focused element lies inside this row, otherwise Selected from
 * the node, and otherwise None.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class TreeNodeCellAccessibleObject : AccessibleObject
	{
		private NodePresenter _nodeView;
		private int _index;

		public TreeNodeCellAccessibleObject(NodePresenter nodeView, int index)
		{
			_nodeView = nodeView;
			_index = index;
		}

		public override AccessibleObject Parent => _nodeView.AccessibleObject;

		public override string Name => string.Format("TreeNode cell {0}", _index);

		public override string Value
		{
			get
			{
				// Both getter and setter pass the column index, so each cell maps to one column
				// value; a null node reads as null and ignores writes.
				return _nodeView.Node?.GetValue(_index)?.ToString();
			}
			set
			{
				_nodeView.Node?.SetValue(value, _index);
			}
		}

		public override AccessibleRole Role => AccessibleRole.Cell;

		public override string DefaultAction
		{
			get
			{
				return "Edit";
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				if (_nodeView.IsVisible)
				{
					var treeView = _nodeView.HostControl as C1TreeView;
					// The presenter's children line up with columns, so child _index is this
					// cell's element; its bounds are mapped from control coordinates to the
					// screen.
					return treeView.RectangleToScreen(treeView.GetBounds(_nodeView.Children[_index]));
				}

				return Rectangle.Empty;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				var focusedElement = ((XView)_nodeView.HostControl).FocusedElement;
				// Focus is judged per row: any focused element whose NodePresenter ancestor is
				// this row marks every cell in it Focused, and Focused is returned alone, not
				// combined with Selected.
				if (focusedElement != null && _nodeView == focusedElement.GetParentOfType(typeof(NodePresenter)))
				{
					return AccessibleStates.Focused;
				}

				if (_nodeView.Node.Selected)
				{
					return AccessibleStates.Selected;
				}

				return AccessibleStates.None;
			}
		}

		public override void DoDefaultAction()
		{
			// The presenter's child at the column index is cast to NodeCellPresenter, and editing
			// starts in that cell.
			var cellPresenter = _nodeView.Children[_index] as NodeCellPresenter;
			cellPresenter.BeginEdit();
		}
	}
}
