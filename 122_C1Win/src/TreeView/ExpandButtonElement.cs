/*
 * Uses a check box element as a node's expand/collapse button. The tree model supplies the image
 * for each check box state, and clicking flips the owning node's Expanded flag. Hovering repaints
 * the button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView
{
    class ExpandButtonElement : CheckBoxElement
    {
        public ExpandButtonElement(C1TreeNode owner, TreeRow row)
            : base(owner)
        {
            this.RowOwner = row;
        }

        public override Image GetCheckboxImage(CheckBoxState state)
        {
            return Owner.TreeModel.GetCurrentImageExpandButton(state);
        }

        /// <summary>
        /// The new expansion is the opposite of Checked. Checked is updated only when Expanded
        /// actually changed, so an expansion that does not take effect leaves the button's state as
        /// it was.
        /// </summary>
        protected override void OnClick()
        {
            C1TreeNode node = this.Owner;
            bool origin = node.Expanded;
            node.Expanded = !this.Checked;
            if (node.Expanded != origin)
                this.Checked = node.Expanded;
        }
        /// <summary>
        /// Unlike the text presenter, this looks only at its own Enabled flag and its parent's, not
        /// at the node's Enabled flag.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return Enabled && (this.Parent == null || this.Parent.IsEnabled);
            }
        }

        /// <summary>
        /// Repaints so that the hover state of the button image shows up at once, here and on mouse
        /// leave.
        /// </summary>
        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Invalidate();
        }
        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        public TreeRow RowOwner { get; private set; }
        public C1TreeNode Node { get { return this.Owner; } }

        /// <summary>
        /// Sets Expanded directly without touching Checked.
        /// </summary>
        public void Expand()
        {
            this.Node.Expanded = true;
        }
    }
}
