/*
 * Accessibility object for the check list's inner tree control. It presents a flat list whose
 * children are an optional header object followed by one item object per entry in the tree's
 * Nodes. New child objects are created on every request.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
	internal class CheckListInnerAccessibleObject : Control.ControlAccessibleObject
	{
		private C1CheckList.C1TreeViewInternal _treeView;

		public CheckListInnerAccessibleObject(C1CheckList.C1TreeViewInternal treeView)
			: base(treeView)
		{
			_treeView = treeView;
		}

		public override AccessibleRole Role
		{
			get
			{
				// A role set explicitly on the control wins; otherwise the control is reported as
				// a List.
				AccessibleRole role = Owner.AccessibleRole;
				if (role != AccessibleRole.Default)
				{
					return role;
				}
				return AccessibleRole.List;
			}
		}

		public override string Name => "CheckListInner";

		public override AccessibleObject GetChild(int index)
		{
			if (_treeView != null)
			{
				// With column headers shown, index 0 is the header and node indexes shift by one,
				// so index 3 maps to nodes[2]. Indexes out of range, negative ones included,
				// return null.
				int itemIndex = index;
				if (_treeView.ShowColumnHeaders)
				{
					if (index == 0)
					{
						return GetHeaderAccessibleObject();
					}
					else
					{
						itemIndex--;
					}
				}
				C1TreeNodeCollection nodes = _treeView.Nodes;
				if (nodes != null && 0 <= itemIndex && itemIndex < nodes.Count)
				{
					return GetItemAccessibleObject(nodes[itemIndex]);
				}
			}
			return null;
		}

		public override int GetChildCount()
		{
			// The count is the number of nodes, plus one for the header when headers are shown. It
			// is zero when the tree or its Nodes is null, even if headers are on.
			int childCount = 0;
			C1TreeNodeCollection nodes = _treeView?.Nodes;
			if (nodes != null)
			{
				childCount = nodes.Count;
				if (_treeView.ShowColumnHeaders)
				{
					childCount++;
				}
			}
			return childCount;
		}

		private AccessibleObject GetHeaderAccessibleObject()
		{
			return new CheckListHeaderAccessibleObject(_treeView);
		}

		private AccessibleObject GetItemAccessibleObject(C1TreeNode node)
		{
			return new CheckListItemAccessibleObject(_treeView, node);
		}
	}
}
