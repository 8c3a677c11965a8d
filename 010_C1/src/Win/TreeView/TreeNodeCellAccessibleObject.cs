/*
 * Accessibility object for one column cell of a tree node presenter. The column index selects both
 * the node value that is read or written and the presenter child whose bounds are reported. The
 * parent is the presenter's own accessible object.
 */
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
	internal class TreeNodeCellAccessibleObject : AccessibleObject
	{
		private NodePresenter _nodeView;
		/// <summary>
		/// Column position, used as the node's value index and as the index into the presenter's
		/// Children.
		/// </summary>
		private int _index;

		public TreeNodeCellAccessibleObject(NodePresenter nodeView, int index)
		{
			_nodeView = nodeView;
			_index = index;
		}

		public override AccessibleObject Parent
		{
			get
			{
				return _nodeView.AccessibleObject;
			}
		}

		public override string Name
		{
			get
			{
				return string.Format("TreeNode cell {0}", _index);
			}
		}

		public override string Value
		{
			get
			{
				// Without a node, the getter returns null and the setter does nothing.
				return _nodeView.Node?.GetValue(_index)?.ToString();
			}

			set
			{
				_nodeView.Node?.SetValue(value, _index);
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.Cell;
			}
		}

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
				// Like the node object, a hidden presenter reports Rectangle.Empty. Otherwise the
				// bounds of the child at this column are converted to screen coordinates.
				if (_nodeView.IsVisible)
				{
					var tree = _nodeView.HostControl as C1TreeView;
					return tree.RectangleToScreen(tree.GetBounds(_nodeView.Children[_index]));
				}
				else
				{
					return Rectangle.Empty;
				}
			}
		}

		public override AccessibleStates State
		{
			get
			{
				// Focused takes precedence over Selected. Focus is tested against the whole
				// presenter, so when any element inside this node's presenter has focus, every
				// cell of that node reports Focused.
				var focus = (_nodeView.HostControl as XView).FocusedElement;
				if (focus != null && _nodeView == focus.GetParentOfType(typeof(NodePresenter)))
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
			// Starts editing through the cell presenter at this column, which must be a
			// NodeCellPresenter.
			var cellpresenter = _nodeView.Children[_index] as NodeCellPresenter;
			cellpresenter.BeginEdit();
		}
	}
}
