/*
 * Presents one node of a check list's inner tree view to accessibility clients. The role is
 * CheckButton when CheckBoxes is on and ListItem otherwise. State combines the node's Checked and
 * Selected flags with focus on its row element. The row element is found from the node's position
 * in Nodes plus one, because child 0 of the root element is the header. That element supplies both
 * bounds and focus. The default action toggles Selected, and its text names the action the toggle
 * will perform.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using static C1.Win.TreeView.C1CheckList;

namespace C1.Win.TreeView
{
	internal class CheckListItemAccessibleObject : AccessibleObject
	{
		private C1TreeViewInternal _treeView;
        private C1TreeNode _node;

		public CheckListItemAccessibleObject(C1TreeViewInternal treeView, C1TreeNode node)
		{
			_treeView = treeView;
            _node = node;
		}

		public override string Name => "CheckListItem";

		/// <summary>
		/// GetValue with no column argument supplies the displayed value; null when the node or its
		/// value is null.
		/// </summary>
		public override string Value => _node?.GetValue()?.ToString();

        public override AccessibleRole Role => _treeView.CheckBoxes ? AccessibleRole.CheckButton : AccessibleRole.ListItem;

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates result = AccessibleStates.Focusable;
				if (_node.Checked)
				{
					result |= AccessibleStates.Checked;
				}

                if (_node.Selected)
                {
                    result |= AccessibleStates.Selected;
                }

                // GetNodeElement returns null when the node is not found or has no row element.
                if (GetNodeElement()?.ContainsFocus == true)
                {
                    result |= AccessibleStates.Focused;
                }

                return result;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				if (_treeView != null && _node != null)
				{
					Element element = GetNodeElement();
					// The element rectangle is relative to the tree view and is mapped to screen
					// coordinates; missing nodes or rows give Rectangle.Empty.
					return element != null ? _treeView.RectangleToScreen(_treeView.GetBounds(element)) : Rectangle.Empty;
				}

				return Rectangle.Empty;
			}
		}

        public override AccessibleObject Parent => _treeView.AccessibilityObject;

        public override string DefaultAction
        {
            get
            {
                if (_node != null)
                {
                    // The text matches what DoDefaultAction will do: an unselected node offers
                    // Select and a selected one offers Unselect.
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

        public override void DoDefaultAction()
        {
            if (_node != null)
            {
                // Only Selected is toggled here; Checked is left unchanged by the default action.
                _node.Selected = !_node.Selected;
            }
        }

		public override void Select(AccessibleSelection flags)
		{
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				// Only TakeFocus is handled, by focusing the row element if one exists; other
				// flags go to the base implementation.
				GetNodeElement()?.Focus();
			}
			else
			{
				base.Select(flags);
			}
		}

		private Element GetNodeElement()
		{
			var items = _treeView?.Nodes;
            if (items != null && _node != null)
            {
				// IndexOf returns -1 when the node is not in this collection, and in that case no
				// element is returned.
				var itemIndex = items.IndexOf(_node);
				if(itemIndex > -1)
				{
					// Example: Nodes[2] maps to Children[3], because the header occupies child 0;
					// the offset is added whether or not headers are shown.
					var rowIndex = 1 + itemIndex;
                    var elementChildren = _treeView?.Element?.Children;
                    // The count must exceed rowIndex, so a node whose row element has not been
                    // built yet gives null.
                    if (elementChildren != null && elementChildren.Count > rowIndex)
                    {
                        return _treeView.Element.Children[rowIndex];
                    }
                }
            }

			return null;
        }
    }
}
