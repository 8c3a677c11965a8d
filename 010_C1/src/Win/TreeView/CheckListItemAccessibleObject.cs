/*
 * Accessibility object for one node of the check list, holding the tree and node it was created
 * with. It reports the node's value and its checked and selected state. It locates the node's
 * visual element by the node's index in Nodes plus one for the header row, and Bounds, State and
 * Select use that element.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class CheckListItemAccessibleObject : AccessibleObject
	{
		private C1CheckList.C1TreeViewInternal _treeView;
		private C1TreeNode _node;

		public CheckListItemAccessibleObject(C1CheckList.C1TreeViewInternal treeView, C1TreeNode node)
		{
			_treeView = treeView;
			_node = node;
		}

		public override string Name => "CheckListItem";

		/// <summary>
		/// Null when there is no node or the node's value is null.
		/// </summary>
		public override string Value => _node?.GetValue()?.ToString();

		public override AccessibleRole Role
		{
			get
			{
				// The role follows the tree's CheckBoxes setting: CheckButton when check boxes are
				// shown, ListItem otherwise.
				if (!_treeView.CheckBoxes)
				{
					return AccessibleRole.ListItem;
				}
				else
				{
					return AccessibleRole.CheckButton;
				}
			}
		}
		public override AccessibleStates State
		{
			get
			{
				AccessibleStates states = AccessibleStates.Default;
				// Checked and Selected are read straight from the node, so this needs a non-null
				// node, unlike Bounds.
				if (_node.Checked)
				{
					states |= AccessibleStates.Checked;
				}
				if (_node.Selected)
				{
					states |= AccessibleStates.Selected;
				}
				// The node's element may not be found; like Bounds, this checks for null.
				if (GetNodeElement()?.ContainsFocus == true)
				{
					states |= AccessibleStates.Focused;
				}
				return states;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				if (_treeView != null && _node != null)
				{
					Element element = GetNodeElement();
					if (element != null)
					{
						return _treeView.RectangleToScreen(_treeView.GetBounds(element));
					}
				}
				return Rectangle.Empty;
			}
		}

		public override AccessibleObject Parent => _treeView.AccessibilityObject;

		public override string DefaultAction
		{
			get
			{
				// The default action concerns selection, not checking: "Select" for an unselected
				// node, "Unselect" for a selected one, and an empty string without a node.
				if (_node != null)
				{
					if (!_node.Selected)
					{
						return "Select";
					}
					else
					{
						return "Unselect";
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Toggles Selected, matching the text that DefaultAction reports.
		/// </summary>
		public override void DoDefaultAction()
		{
			if (_node != null)
			{
				_node.Selected = !_node.Selected;
			}
		}

		public override void Select(AccessibleSelection flags)
		{
			// TakeFocus focuses the node's element and ignores other flags; requests without it go
			// to the base implementation.
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				Element element = GetNodeElement();
				if (element != null)
				{
					element.Focus();
				}
				return;
			}

			base.Select(flags);
		}

		/// <summary>
		/// Finds the element by position. A node at index 2 in Nodes maps to child 3 of the root
		/// element, because child 0 is the header row. Returns null if the node is no longer in the
		/// collection or the root has too few children.
		/// </summary>
		private Element GetNodeElement()
		{
			C1TreeNodeCollection nodes = _treeView?.Nodes;
			if (nodes != null && _node != null)
			{
				int index = nodes.IndexOf(_node);
				if (index > -1)
				{
					Element treeViewElement = _treeView.Element;
					int nodeindex = index + 1; // as headerrow at 0 index
					if (treeViewElement != null)
					{
						if (treeViewElement.Children?.Count > nodeindex)
						{
							return treeViewElement.Children[nodeindex];
						}
					}
				}
			}
			return null;
		}
	}
}
