// The form 122's ButtonImageListEditor opens, which no part holds: ImageListForm (which edits ButtonImageList by
// default) with the write-back and preview nodes its check-image subclass has.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView.Design
{
    internal class ButtonImageListForm : ImageListForm
    {
        public ButtonImageListForm(C1TreeView tv, IComponentChangeService cs)
            : base(tv, cs)
        {
        }

        protected override void InitilizeNumeric()
        {
            this.ImageSize.Value = this.OwnerTree.ButtonImageList.ImageSize.Width;
        }

        protected override void ClosedForm(IComponentChangeService cs)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                PropertyDescriptor sdesc = TypeDescriptor.GetProperties(this.OwnerTree)["ButtonImageList"];
                cs.OnComponentChanging(this.OwnerTree, sdesc);

                this.OwnerTree.BeginUpdate();
                this.OwnerTree.ButtonImageList.ImageSize = this.DisplayImageList.ImageSize;
                this.OwnerTree.ButtonImageList.Images.Clear();
                foreach (string key in this.DisplayImageList.Images.Keys)
                {
                    this.OwnerTree.ButtonImageList.Images.Add(key, this.DisplayImageList.Images[key]);
                }
                this.OwnerTree.EndUpdate();
                cs.OnComponentChanged(this.OwnerTree, sdesc, this.OwnerTree.ButtonImageList, this.DisplayImageList);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.DisplayTree.Columns[0].HeaderText = "ButtonImageList images";
            // The second node is expanded once in the tree, so the form's Expanded handler renames it.
            for (int i = 0; i < 2; i++)
            {
                C1TreeNode node = new C1TreeNode("Node - Collapsed");
                node.Nodes.Add("Child node");
                this.DisplayTree.Nodes.Add(node);
                node.Expanded = i == 1;
            }

            this.ChooseTree.Columns[0].CustomContentPresenter = new ChooseButtonImageNodeView();
            this.ChooseTree.SelectionMode = C1TreeViewSelectionMode.None;
            // The tree looks a button image up by an Unchecked/Checked state's name read as Collapsed/Expanded.
            foreach (string name in Enum.GetNames(typeof(CheckBoxState)).Take(8))
            {
                this.ChooseTree.Nodes.Add(name.Replace("Unchecked", "Collapsed").Replace("Checked", "Expanded"));
            }
        }

        private class ChooseButtonImageNodeView : ChooseImageNodeView
        {
            protected override ImageList ImageList
            {
                get
                {
                    return this.Owner.ButtonImageList;
                }
            }
        }
    }
}
