/*
 * Accessibility object for one node presenter in a C1TreeView. It reads node state through the
 * presenter's Node and reports the node as an outline item that expands and collapses. It exposes
 * one TreeNodeCellAccessibleObject child per tree column, each created fresh on request.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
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
		/// Null when the presenter's host is not a C1TreeView. Bounds and Parent allow for that
		/// case; GetChildCount does not.
		/// </summary>
		protected C1TreeView Tree
		{
			get
			{
				return _nodeView.HostControl as C1TreeView;
			}
		}

		protected C1TreeNode Node
		{
			get
			{
				return _nodeView.Node;
			}
		}

		/// <summary>
		/// Combines depth with position in the parent collection; for example, Level 1 and position
		/// 0 give "TreeNode level 1 index 0".
		/// </summary>
		public override string Name => string.Format("TreeNode level {0} index {1}", Node.Level, Node.ParentCollection.IndexOf(Node));

		public override AccessibleRole Role => AccessibleRole.OutlineItem;

		public override AccessibleStates State
		{
			get
			{
				// Every node reports either Expanded or Collapsed, even one without children, with
				// Checked and Selected added on top.
				AccessibleStates state = Node.Expanded ? AccessibleStates.Expanded : AccessibleStates.Collapsed;
				if (Node.Checked)
				{
					state |= AccessibleStates.Checked;
				}
				if (Node.Selected)
				{
					state |= AccessibleStates.Selected;
				}

				return state;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				// A hidden presenter reports Rectangle.Empty. Otherwise the presenter's
				// tree-relative bounds are converted to screen coordinates.
				if (Tree != null && _nodeView.IsVisible)
				{
					return Tree.RectangleToScreen(Tree.GetBounds(_nodeView));
				}
				else
				{
					return Rectangle.Empty;
				}
			}
		}

		public override AccessibleObject Parent => Tree?.AccessibilityObject;

		public override string DefaultAction
		{
			get
			{
				if (Node.Expanded)
				{
					return "Collapse";
				}
				else
				{
					return "Expand";
				}
			}
		}

		/// <summary>
		/// Toggles expansion, matching the text DefaultAction reports, and passes false to both
		/// Collapse and Expand.
		/// </summary>
		public override void DoDefaultAction()
		{
			C1TreeNode node = Node;
			if (node.Expanded)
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
			// Returns a new cell object for indexes below the column count and null at or above
			// it.
			if (index < GetChildCount())
			{
				return new TreeNodeCellAccessibleObject(_nodeView, index);
			}
			else
			{
				return null;
			}
		}

		public override int GetChildCount()
		{
			return Tree.Columns.Count;
		}

		/// <summary>
		/// Only FirstChild and LastChild are answered, with new cells for column 0 and the last
		/// column; every other direction gets null. With zero columns, LastChild asks for index -1.
		/// </summary>
		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			AccessibleObject accessibleObject = null;
			if (navdir == AccessibleNavigation.FirstChild || navdir == AccessibleNavigation.LastChild)
			{
				if (navdir == AccessibleNavigation.FirstChild)
				{
					accessibleObject = new TreeNodeCellAccessibleObject(_nodeView, 0);
				}
				else
				{
					accessibleObject = new TreeNodeCellAccessibleObject(_nodeView, GetChildCount() - 1);
				}
			}

			return accessibleObject;
		}

		public override void Select(AccessibleSelection flags)
		{
			// TakeFocus focuses the presenter and ignores other flags; other requests go to the
			// base implementation.
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				_nodeView.Focus();
				return;
			}

			base.Select(flags);
		}
	}
}
