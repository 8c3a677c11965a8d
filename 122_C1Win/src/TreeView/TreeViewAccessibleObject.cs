/*
 * Acts as the root accessibility object of a C1TreeView, with its children taken from the
 * TreePresenter rows. Row 0 is skipped, so child i is row i + 1. Only rows that are NodePresenter
 * instances expose an object, and the row's own object is returned. Name falls back from
 * AccessibleName to the control's Name and then to a fixed text. The selection reports the first
 * selected node's object.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
	internal class TreeViewAccessibleObject : Control.ControlAccessibleObject
	{
		public TreeViewAccessibleObject(C1TreeView treeView) : base(treeView)
		{
			_treeView = treeView;
		}

		private C1TreeView _treeView;

		/// <summary>
		/// Owner.Bounds is relative to the parent control, so it is mapped through the parent;
		/// without a parent the result is Rectangle.Empty.
		/// </summary>
		public override Rectangle Bounds => Owner.Parent?.RectangleToScreen(Owner.Bounds) ?? Rectangle.Empty;

		public override AccessibleRole Role
		{
			get
			{
				var result = Owner.AccessibleRole;
				return result != AccessibleRole.Default ? result : AccessibleRole.Outline;
			}
		}

		public override string Name
		{
			get
			{
				var result = Owner.AccessibleName;
				if (string.IsNullOrEmpty(result))
				{
					// Setting Name writes AccessibleName, so a value set here takes precedence
					// over the control's Name on later reads.
					result = ((C1TreeView)Owner).Name;
				}

				return !string.IsNullOrEmpty(result) ? result : "TreeView";
			}

            set
			{
				Owner.AccessibleName = value;
			}
		}

		public override AccessibleObject GetChild(int index)
		{
			TreeRowCollection rows = _treeView.TreePresenter.Rows;
			// Example: with 5 rows, valid indexes are 0 to 3 and they map to rows 1 to 4; rows
			// that are not NodePresenter instances give null.
			if (rows != null && index >= 0 && index < rows.Count - 1)
			{
				if (rows[index + 1] is NodePresenter node)
				{
					return node.AccessibleObject;
				}
			}

			return null;
		}

		public override int GetChildCount()
		{
			return _treeView.TreePresenter.Rows.Count - 1;
		}

		public override AccessibleObject GetSelected()
		{
			if (_treeView.SelectedNodes.Length != 0)
			{
				// Only the first selected node is reported; if Find does not locate its presenter,
				// the result is null.
				return _treeView.TreePresenter.Find(_treeView.SelectedNodes[0])?.AccessibleObject;
			}

			return null;
		}
	}
}
