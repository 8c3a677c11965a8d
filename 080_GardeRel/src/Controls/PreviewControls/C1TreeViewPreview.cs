/*
 * A preview of a tree view that is filled in code. The constructor adds ten columns, then a tree
 * three levels deep with three children at each level, then turns on check boxes. ApplyTheme
 * applies the theme straight to the tree view and does not call the base implementation. Caption
 * and Tooltip return localized text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.C1Themes;
using C1.Win.TreeView;
using GardeRel.Classes;

namespace GardeRel.Controls.PreviewControls
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class C1TreeViewPreview : ThemePreviewBase
	{
		private System.ComponentModel.IContainer components;
		private C1.Win.TreeView.C1TreeView _c1TreeView;

		public C1TreeViewPreview()
		{
			InitializeComponent();
			#region Populate TreeView

			// This adds ten columns, "Column 0" to "Column 9", with the same text passed as both
			// constructor arguments. AutoWidth is off, so each column keeps its own width.
			for (int colCount = 0; colCount < 10; colCount++)
			{
				C1TreeColumn column = new C1TreeColumn(String.Format("Column {0}", colCount), String.Format("Column {0}", colCount));
				column.AutoWidth = false;
				this._c1TreeView.Columns.Add(column);
			}

			// This makes 3 root nodes, 9 children and 27 grandchildren, 39 nodes in all. Each
			// label gives the node's path, so "Node 1 2 0" is the first child of "Node 1 2".
			for (int idxI = 0; idxI < 3; idxI++)
			{
				C1TreeNode node1 = this._c1TreeView.Nodes.Add(String.Format("Node {0}", idxI));
				for (int idxJ = 0; idxJ < 3; idxJ++)
				{
					C1TreeNode node2 = node1.Nodes.Add(String.Format("Node {0} {1}", idxI, idxJ));
					for (int idxK = 0; idxK < 3; idxK++)
					{
						C1TreeNode node3 = node2.Nodes.Add(String.Format("Node {0} {1} {2}", idxI, idxJ, idxK));
					}
				}
			}
			// Check boxes are turned on after all nodes are added, and apply to every node.
			this._c1TreeView.CheckBoxes = true;
			#endregion
		}

		override public void ApplyTheme()
		{
			this._c1TreeView.ThemeChanged(this.Theme);
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only when disposing is true; the base class
			// then disposes the tree view as a child control.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._c1TreeView = new C1.Win.TreeView.C1TreeView();
			this.SuspendLayout();
			// 
			// _c1TreeView
			// 
			this._c1TreeView.DataMember = null;
			this._c1TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._c1TreeView.KeyField = null;
			this._c1TreeView.Location = new System.Drawing.Point(0, 0);
			this._c1TreeView.Name = "c1TreeView1";
			this._c1TreeView.ParentKeyField = null;
			this._c1TreeView.Size = new System.Drawing.Size(561, 339);
			this._c1TreeView.TabIndex = 0;
			// 
			// C1TreeViewPreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._c1TreeView);
			this.Name = "C1TreeViewPreview";
			this.Size = new System.Drawing.Size(561, 339);
			this.ResumeLayout(false);

		}
		#endregion

		#region Strings
		/// <summary>
		/// Strings
		/// </summary>
		public static string Caption
		{
			get { return Strings.C1TreeViewPreview.Caption; }
		}
		public static string Tooltip
		{
			get { return Strings.C1TreeViewPreview.Tooltip; }
		}
		#endregion
	}
}
