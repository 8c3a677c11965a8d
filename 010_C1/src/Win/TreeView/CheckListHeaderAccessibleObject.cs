/*
 * Exposes the check list's header check box to accessibility clients. The name and role are fixed,
 * and Value and DefaultAction both report the first column's header text. State and Bounds come
 * from the header element, taken as the first child of the tree's root element. The default action
 * toggles HeaderCheckBox. CheckListInnerAccessibleObject creates a new instance whenever child 0
 * is requested while headers are shown.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class CheckListHeaderAccessibleObject : AccessibleObject
	{
		private C1CheckList.C1TreeViewInternal _treeView;

		public CheckListHeaderAccessibleObject(C1CheckList.C1TreeViewInternal treeView)
		{
			_treeView = treeView;
		}

		public override string Name => "HeaderCheckBox";

		/// <summary>
		/// Returns an empty string when there is no tree or no columns, and null when the first
		/// column entry is null.
		/// </summary>
		public override string Value
		{
			get
			{
				C1TreeColumnCollection columns = _treeView?.Columns;
				if (columns != null && columns.Count > 0)
				{
					return columns[0]?.HeaderText;
				}
				return string.Empty;
			}
		}
		public override AccessibleRole Role => AccessibleRole.CheckButton;

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates states = AccessibleStates.Default;
				CheckBoxInfo checkBox = _treeView?.HeaderCheckBox;
				if (checkBox != null && checkBox.Checked)
				{
					states |= AccessibleStates.Checked;
				}
				// The tree may have no header element; with no children it is null.
				if (GetHeaderElement()?.ContainsFocus == true)
				{
					states |= AccessibleStates.Focused;
				}
				return states;
			}
		}

		/// <summary>
		/// Converts the element's control-relative bounds to screen coordinates, which is what
		/// accessibility clients use. Without a header element it returns Rectangle.Empty.
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				if (_treeView != null)
				{
					Element e = GetHeaderElement();
					if (e != null)
					{
						return _treeView.RectangleToScreen(_treeView.GetBounds(e));
					}
				}
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// Requires a non-null tree, unlike the members around it.
		/// </summary>
		public override AccessibleObject Parent
		{
			get
			{
				return _treeView.AccessibilityObject;
			}
		}

		/// <summary>
		/// Computed the same way as Value, so it yields the header text.
		/// </summary>
		public override string DefaultAction
		{
			get
			{
				C1TreeColumnCollection columns = _treeView?.Columns;
				if (columns != null && columns.Count > 0)
				{
					return columns[0]?.HeaderText;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Flips the header check box's Checked value. It does nothing when the tree has no header
		/// check box.
		/// </summary>
		public override void DoDefaultAction()
		{
			CheckBoxInfo checkBox = _treeView?.HeaderCheckBox;
			if (checkBox != null)
			{
				checkBox.Checked = !checkBox.Checked;
			}
		}

		/// <summary>
		/// Only TakeFocus is handled here, by focusing the header element. Other flags sent along
		/// with it are not passed on, while requests without TakeFocus go to the base
		/// implementation.
		/// </summary>
		public override void Select(AccessibleSelection flags)
		{
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
			{
				Element headerElement = GetHeaderElement();
				if (headerElement != null)
				{
					headerElement.Focus();
				}
				return;
			}

			base.Select(flags);
		}

		/// <summary>
		/// The header is taken to be child 0 of the root element. CheckListItemAccessibleObject
		/// relies on the same layout when it offsets node elements by one.
		/// </summary>
		private Element GetHeaderElement()
		{
			Element treeViewElement = _treeView?.Element;
			if (treeViewElement != null)
			{
				if (treeViewElement.Children?.Count > 0)
				{
					return treeViewElement.Children[0];
				}
			}
			return null;
		}

		/// <summary>
		/// Descends two more levels, taking the first child each time, to reach the header's first
		/// row element. Returns null if any level is empty.
		/// </summary>
		private Element GetHeaderGridRowElement()
		{
			Element headerElement = GetHeaderElement();
			if (headerElement != null)
			{
				if (headerElement.Children?.Count > 0)
				{
					Element sfgird = headerElement.Children[0];
					if (sfgird != null && sfgird.Children?.Count > 0)
					{
						Element sfgirdRow = sfgird.Children[0];
						if (sfgirdRow != null)
						{
							return sfgirdRow;
						}
					}
				}
			}
			return null;
		}
	}
}
