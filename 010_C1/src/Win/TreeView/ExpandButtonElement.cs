using System;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing;
using C1.Framework;

using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Expand/collapse toggle built on a check box: Checked mirrors the owner node's Expanded
    /// state.
    /// </summary>
    internal class ExpandButtonElement : CheckBoxElement
	{
		public ExpandButtonElement(C1TreeNode owner, TreeRow row)
			: base(owner)
		{
			RowOwner = row;
		}

        /// <summary>
        /// Returns the image of the check box with the specifie state.
        /// </summary>
        /// <param name="state">
        /// A CheckBoxState object that presents the state of the expand button (checked or unchecked).
        /// </param>
        public override Image GetCheckboxImage(CheckBoxState state)
        {
            // The image comes from the tree model, so every expand button follows the tree's
            // current glyph settings.
            return Owner.TreeModel.GetCurrentImageExpandButton(state);
        }

        /// <summary>
        /// Processes Click event.
        /// </summary>
        protected override void OnClick()
        {
            // Setting Expanded can be refused, for example by a cancelled event, so Checked is
            // updated only when the node's state really changed.
            C1TreeNode node = Owner;
            bool oldExpanded = node.Expanded;
            node.Expanded = !this.Checked;
            if (node.Expanded != oldExpanded)
                this.Checked = node.Expanded;
        }

		/// <summary>
		/// Gets a value indicating whether the this element is interactively enabled.
		/// </summary>
        public override bool IsEnabled
        {
            get
            {
                // Ignores the node's Enabled flag and follows only this element and its parent
                // chain.
                return Enabled && (Parent == null || Parent.IsEnabled);
            }
        }

        /// <summary>
        /// Processes MouseEnter event.
        /// </summary>
        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Redraw on hover so the hot image state is shown or cleared.
            Invalidate();
        }

        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            Invalidate();
        }
        /// <summary>
        /// Returns associated row.
        /// </summary>
        public TreeRow RowOwner { get; private set; }

        /// <summary>
        /// Returns associeted node.
        /// </summary>
        public C1TreeNode Node { get { return Owner; } }

        /// <summary>
        /// Expand the node.
        /// </summary>
        public void Expand() { Owner.Expanded = true; }
	}
}
