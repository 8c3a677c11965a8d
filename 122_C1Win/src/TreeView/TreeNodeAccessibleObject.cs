/*
 * Presents one row of a C1TreeView to accessibility clients by wrapping its NodePresenter. The
 * node and the tree are read from the presenter on each access. State reports Expanded or
 * Collapsed, plus Checked and Selected. The default action toggles expansion. Children are one
 * cell object per tree column, created on demand. Navigate handles only first and last child, and
 * focus requests go to the presenter.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class TreeNodeAccessibleObject : AccessibleObject
	{
		private NodePresenter _nodeView;

		public TreeNodeAccessibleObject(NodePresenter nodeView)
		{
			_nodeView = nodeView;
		}

		/// <summary>
		/// Null when the host control is not a C1TreeView; Bounds and Parent check for that case.
		/// </summary>
		protected C1TreeView Tree => _nodeView.HostControl as C1TreeView;

		protected C1TreeNode Node => _nodeView.Node;

		public override string Name
		{
			get
			{
				// Example: a node at level 1 that is the third entry of its parent collection is
				// named "TreeNode level 1 index 2".
				return string.Format("TreeNode level {0} index {1}", Node.Level, Node.ParentCollection.IndexOf(Node));
			}
		}

		public override AccessibleRole Role => AccessibleRole.OutlineItem;

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates result = Node.Expanded ? AccessibleStates.Expanded : AccessibleStates.Collapsed;
				if (Node.Checked)
				{
					result |= AccessibleStates.Checked;
				}

				if (Node.Selected)
				{
					result |= AccessibleStates.Selected;
				}

				return result;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				// Rows that are scrolled or collapsed out of view (not IsVisible) report an empty
				// rectangle.
				if (Tree != null && _nodeView.IsVisible)
				{
					return Tree.RectangleToScreen(Tree.GetBounds(_nodeView));
				}

				return Rectangle.Empty;
			}
		}

		public override AccessibleObject Parent => Tree?.AccessibilityObject;

		public override string DefaultAction
		{
			// The text names what DoDefaultAction will do next, so it is the opposite of the
			// current expansion state.
			get { return Node.Expanded ? "Collapse" : "Expand"; }
		}

		public override void DoDefaultAction()
		{
			C1TreeNode node = Node;
			if (node .Expanded)
			{
				node.Collapse(false);
			}
			else
			{
				node.Expand(false);
			}
		}

		public override AccessibleObject GetChild(int index)
		{
			// Indexes below the column count get a new cell object each call; larger indexes
			// return null.
			if (index < GetChildCount())
			{
				return new TreeNodeCellAccessibleObject(_nodeView, index);
			}

			return null;
		}

		public override int GetChildCount()
		{
			return Tree.Columns.Count;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			AccessibleObject result = null;
			// Any other navigation direction returns null, including next and previous sibling.
			if (navdir == AccessibleNavigation.FirstChild || navdir == AccessibleNavigation.LastChild)
			{
				if (navdir == AccessibleNavigation.FirstChild)
				{
					result = new TreeNodeCellAccessibleObject(_nodeView, 0);
				}
				else
				{
					result = new TreeNodeCellAccessibleObject(_nodeView, GetChildCount() - 1);
				}
			}

			return result;
		}

		public override void Select(AccessibleSelection flags)
		{
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				// Focus goes to the row presenter as a whole, not to a particular cell.
				_nodeView.Focus();
			}
			else
			{
				base.Select(flags);
			}
		}
	}
}
