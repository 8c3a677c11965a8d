// The form 122's TreeNodesCollectionEditor opens, which no part holds. Like ImageListForm it edits copies: a tree of
// the nodes (values edited in place), buttons to add a root or child node and remove one, the selected node's
// properties, and on OK the tree's nodes replaced by the copies, announced through the change service.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView.Design
{
    internal class TreeNodesForm : Form
    {
        private C1TreeView _tv;
        private IComponentChangeService _cs;
        private C1TreeView tvNodes = new C1TreeView();
        private PropertyGrid pgNode = new PropertyGrid();

        public TreeNodesForm(C1TreeView tv, IComponentChangeService cs)
        {
            this._tv = tv;
            this._cs = cs;
            this.Text = "C1TreeView Nodes Editor";
            this.ClientSize = new Size(600, 400);
            this.StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.AddRange(new Control[] { cancel, ok,
                NewButton("Remove", () => Selected?.ParentCollection.Remove(Selected)),
                NewButton("Add child", () => Add(Selected == null ? tvNodes.Nodes : Selected.Nodes)),
                NewButton("Add root", () => Add(tvNodes.Nodes)) });
            this.AcceptButton = ok;
            this.CancelButton = cancel;

            this.tvNodes.Dock = DockStyle.Fill;
            this.tvNodes.AllowEditing = true;
            this.tvNodes.SelectionChanged += (s, e) => this.pgNode.SelectedObject = Selected;
            this.pgNode.Dock = DockStyle.Right;
            this.pgNode.Width = 260;
            this.Controls.AddRange(new Control[] { this.tvNodes, this.pgNode, buttons });
            Copy(tv.Nodes, this.tvNodes.Nodes);
        }

        private C1TreeNode Selected
        {
            get { return this.tvNodes.SelectedNodes.Length > 0 ? this.tvNodes.SelectedNodes[0] : null; }
        }

        private Button NewButton(string text, Action click)
        {
            Button button = new Button() { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            return button;
        }

        private void Add(C1TreeNodeCollection nodes)
        {
            nodes.Add(DesignStrings.NewNodeName);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult == DialogResult.OK)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(this._tv)["Nodes"];
                this._cs.OnComponentChanging(this._tv, pd);
                this._tv.BeginUpdate();
                this._tv.Nodes.Clear();
                Copy(this.tvNodes.Nodes, this._tv.Nodes);
                this._tv.EndUpdate();
                this._cs.OnComponentChanged(this._tv, pd, null, null);
            }
        }

        private static void Copy(C1TreeNodeCollection src, C1TreeNodeCollection dst)
        {
            foreach (C1TreeNode node in src)
            {
                C1TreeNode clone = (C1TreeNode)((ICloneable)node).Clone();
                dst.Add(clone);
                Copy(node.Nodes, clone.Nodes);
            }
        }
    }
}
