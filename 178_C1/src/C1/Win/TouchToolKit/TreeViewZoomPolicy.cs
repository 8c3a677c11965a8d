/*
 * Zooms a TreeView's node fonts, item height and indent. ZoomFont walks every node recursively and
 * rescales each node font that is set. ZoomBounds scales an explicitly set item height and the
 * indent. The unrounded height is kept per tree, so repeated zooms start from it rather than from
 * the even value given to the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	public class TreeViewZoomPolicy : ControlZoomPolicy
	{
		Dictionary<TreeView, int> trees = new Dictionary<TreeView, int>();

		public TreeViewZoomPolicy()
		{
		}

		public override Type TargetType
		{
			get { return typeof(TreeView); }
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
			TreeView tv = control as TreeView;
			if (tv.Nodes == null)
				return;
			Zoom(tv, infos);
			base.ZoomFont(control, infos);
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			TreeView tv = control as TreeView;
			if (System.ComponentModel.TypeDescriptor.GetProperties(typeof(TreeView))["ItemHeight"].ShouldSerializeValue(control))
			{
				int original = GetItemHeight(tv);
				SetItemHeight(tv, infos.Zoom(original));
			}
			tv.Indent = infos.Zoom(tv.Indent);
			base.ZoomBounds(control, infos);
		}

		private void SetItemHeight(TreeView tv, int height)
		{
			trees[tv] = height;
			// Odd heights become even: 17 gives 2*Round(8.5)=18, while 16 stays; the stored 17 is
			// what the next zoom reads.
			tv.ItemHeight = height % 2 == 0 ? height : 2 * (int)Math.Round(height / 2.0, MidpointRounding.AwayFromZero);
		}

		private int GetItemHeight(TreeView tv)
		{
			int value;
			if (trees.TryGetValue(tv, out value))
				return value;
			// On first sight of a tree its current height is stored and Disposed is hooked so the
			// entry goes with the tree.
			trees.Add(tv, tv.ItemHeight);
			tv.Disposed += new EventHandler(treeView_Disposed);
			return tv.ItemHeight;
		}

		private void treeView_Disposed(object sender, EventArgs e)
		{
			trees.Remove(sender as TreeView);
			(sender as TreeView).Disposed -= new EventHandler(treeView_Disposed);
		}

		private void Zoom(TreeView tv, ZoomFontInfo infos)
		{
			tv.SuspendLayout();
			foreach (TreeNode tn in tv.Nodes)
			{
				// Root nodes get the font change only; the text reset is applied to child nodes.
				if (tn.NodeFont != null)
					tn.NodeFont = infos.Zoom(tn.NodeFont);
				Zoom(tn, infos);
			}
			tv.ResumeLayout(true);
		}

		private void Zoom(TreeNode tn, ZoomFontInfo infos)
		{
			if (tn.Nodes != null)
			{
				foreach (TreeNode child in tn.Nodes)
				{
					if (child.NodeFont != null)
					{
						child.NodeFont = infos.Zoom(child.NodeFont);
						// NOTICE: TreeNode will not change visual size, when only change NodeFont.
						string text = child.Text;
						child.Text = string.Empty;
						child.Text = text;
					}
					Zoom(child, infos);
				}
			}
		}
	}
}
