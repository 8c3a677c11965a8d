/*
 * Shows a tree node's leading cell, with a checkbox in an extra first column. The checkbox's width
 * follows the tree's checkbox size, and its visibility follows the model's CheckBoxes setting. A
 * click raises the model's NodeCheckBoxClick event, then copies the checkbox state to the node.
 * BeginSelection and SetCheckState set flags that stop that copy when the state was already set
 * during a selection.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class ExpandNodeCellPresenter : NodeCellPresenter
	{
		private CheckBoxElement _checkbox;
		private bool _updatedAfterPress = false;
		private bool _selecting = false;

		public ExpandNodeCellPresenter(C1TreeNode node, C1TreeColumn column) : base(node, column)
		{
		}

		protected override void Initilize()
		{
			// The column is added first, so that Columns[0] exists for the width and visibility
			// calls that follow.
			Columns.Add(new GridColumn());
			SetCheckBoxVisible(false);

			_checkbox = new CheckBoxElement(Node);
			_checkbox.CheckState = Node.CheckState;

			SetCheckBoxVisible(Node.TreeModel.CheckBoxes);
			_checkbox.Click += CheckBox_Click;
            // The checkbox sits in the first cell, which is the column that SetCheckBoxVisible
            // shows or hides.
            ContentRow[0].Element = _checkbox;

			base.Initilize();
		}

		/// <summary>
		/// The area scrolled into view is widened by the row's indentation plus one LevelWidth, so
		/// the expand button shows too. For example, with LevelWidth 17 at Level 1, that is 34 + 17
		/// = 51 pixels. Left to right, X moves left by 51; right to left, the width grows by 51.
		/// </summary>
		public override void SetFocus(bool needScroll = true)
		{
			var element = (Element)this.ContentPresenter;

			if (needScroll)
			{
				var host = (XView)HostControl;
				if (host != null)
				{
					var rc = host.GetBounds(element);
					var offsetLevel = ((TreeRow)GetParentOfType(typeof(TreeRow))).OffsetLevel();
					offsetLevel += ((TreePanel)GetParentOfType(typeof(TreePanel))).LevelWidth;

					if (RightToLeft)
					{
						rc.Width += offsetLevel;
					}
					else
					{
						rc.X -= offsetLevel;
					}

					host.ScrollIntoView(rc);
				}
			}

			element.Focus();
			var tree = HostControl as C1TreeView;
			if (tree != null)
			{
				tree.AccessibilityNotifyClientsFocusedCell(AccessibleEvents.Focus);
			}
		}

		public void SetCheckBoxVisible(bool visible)
		{
			UpdateCheckBoxWidth();
			Columns[0].Visible = visible;
		}

		/// <summary>
		/// When a selection is in progress, the flag tells the next CheckBox_Click not to overwrite
		/// the node with the checkbox state.
		/// </summary>
		public void SetCheckState(CheckState state)
		{
			_updatedAfterPress = false;
			_checkbox.CheckState = state;
			if(_selecting)
			{
				_updatedAfterPress = true;
			}
		}

		public void UpdateCheckBox()
		{
			UpdateCheckBoxWidth();
			_checkbox.SetDirty();
		}

		public void UnbindEvents()
		{
			if (_checkbox != null)
			{
				_checkbox.Click -= CheckBox_Click;
				_checkbox = null;
			}
		}

		/// <summary>
		/// At 100% scaling the column is 13 + 4 = 17 pixels wide. It is 0 when the presenter isn't
		/// attached to a tree.
		/// </summary>
		public void UpdateCheckBoxWidth()
		{
			if (Owner != null && Owner.Tree != null)
			{
				_checkbox.CheckboxImageElement.Width = Owner.Tree.CheckBoxSize;
				_checkbox.CheckboxImageElement.Height = Owner.Tree.CheckBoxSize;
				Columns[0].Width = Owner.Tree.CheckBoxSize + Owner.Tree.CheckBoxMargin;
			}
			else
			{
				Columns[0].Width = 0;
			}
		}

		public void BeginSelection()
		{
			_selecting = true;
		}

		private void CheckBox_Click(object sender, EventArgs e)
		{
			C1TreeViewCheckBoxEventArgs args = new C1TreeViewCheckBoxEventArgs();

			if (Node != null && Node.IsInTreeModel)
			{
				args.Node = Node;
				Node.TreeModel.RaiseNodeCheckBoxClick(args);
			}

			// The node takes the checkbox's new state only if no handler set Handled and no
			// SetCheckState came during the selection.
			if (!args.Handled && !_updatedAfterPress)
			{
				Node.CheckState = _checkbox.CheckState;
			}

			// The checkbox is synced back to the node in case the node kept a different state.
			if(Node.CheckState != _checkbox.CheckState)
			{
				_checkbox.CheckState = Node.CheckState;
			}

			// Both flags are reset, so the next click starts clean.
			_updatedAfterPress = false;
			_selecting = false;
		}
	}
}
