/*
 * Presents the header check box of a check list's inner tree view to accessibility clients. Value
 * and DefaultAction both return the first column's header text. State, bounds and focus come from
 * the first child element of the tree view's root element, which is taken to be the header. The
 * default action flips the HeaderCheckBox Checked flag. Apart from Parent, every member tolerates
 * a null tree view and returns empty or default values.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using static C1.Win.TreeView.C1CheckList;

namespace C1.Win.TreeView
{
	internal class CheckListHeaderAccessibleObject : AccessibleObject
	{
		private C1TreeViewInternal _treeView;

		public CheckListHeaderAccessibleObject(C1TreeViewInternal treeView)
		{
			_treeView = treeView;
		}

		public override string Name => "HeaderCheckBox";

		public override string Value
		{
			get
			{
				// With no columns or a null tree view, the comparison on a null count is false, so
				// an empty string is returned.
				return _treeView?.Columns?.Count > 0 ? _treeView?.Columns[0]?.HeaderText : string.Empty;
			}
		}

		public override AccessibleRole Role => AccessibleRole.CheckButton;

        public override AccessibleStates State
		{
			get
			{
				AccessibleStates result = AccessibleStates.Focusable;
				var cbInfo = _treeView?.HeaderCheckBox;
				// The header check box is optional, so a null check box simply leaves Checked out
				// of the state.
				if (cbInfo != null && cbInfo.Checked)
				{
					result |= AccessibleStates.Checked;
				}

				// GetHeaderElement returns null when the root has no children.
				if (GetHeaderElement()?.ContainsFocus == true)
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
				if (_treeView != null)
				{
					Element element = GetHeaderElement();
					// GetBounds gives coordinates relative to the control, so they are mapped to
					// the screen; Rectangle.Empty is returned when no header element exists yet.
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
				return _treeView?.Columns?.Count > 0 ? _treeView?.Columns[0]?.HeaderText : string.Empty;
			}
		}

        public override void DoDefaultAction()
		{
			var cbInfo = _treeView?.HeaderCheckBox;
			if (cbInfo != null)
			{
				// Toggling goes through the check box's own Checked property, so any logic behind
				// that setter runs as for a mouse click.
				cbInfo.Checked = !cbInfo.Checked;
			}
		}

		public override void Select(AccessibleSelection flags)
		{
			// Only TakeFocus is handled here, by focusing the header element; other flag
			// combinations go to the base implementation.
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				GetHeaderElement()?.Focus();
			}
			else
			{
				base.Select(flags);
			}
		}

		private Element GetHeaderElement()
		{
			if (_treeView?.Element != null)
			{
				// The root's first child is the header; the item accessible objects look for node
				// rows starting at child 1 for this reason.
				if (_treeView?.Element.Children?.Count > 0)
				{
					return _treeView.Element.Children[0];
				}
			}

            return null; // C1TreeViewInternal without columns
        }

        /// <summary>
        /// Walks two more levels down, the header's first child and then that child's first child,
        /// and returns null as soon as any level has no children.
        /// </summary>
        private Element GetHeaderGridRowElement()
        {
            var headerElement = GetHeaderElement();
            if (headerElement?.Children?.Count > 0)
            {
                var headerGridRow = headerElement.Children[0];
                if (headerGridRow?.Children?.Count > 0)
                {
                    var headerGridRowCell = headerGridRow.Children[0];
                    if (headerGridRowCell != null)
                    {
                        return headerGridRowCell;
                    }
                }
            }

            return null;
        }
    }
}
