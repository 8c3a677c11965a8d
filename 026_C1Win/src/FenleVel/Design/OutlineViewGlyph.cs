/*
 * Gives the outline view part its design-time glyph: a status line text and a popup floatie whose
 * two buttons each open an editing form as a drop-down. FenleVelOutlineViewDesigner attaches the
 * glyph when it adds its glyphs, and the Manager passed in here is what later shows those forms.
 */
using System;
using C1.Util.Design.Floaties;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
	internal class OutlineViewGlyph : CustomizableControlGlyph
    {
        public OutlineViewGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {

        }

        public override string StatusText
        {
            get
            {
                return DesignStrings.Outline.StatusText;
            }
        }

        /// <summary>
        /// The base glyph calls this to build the floatie. Both buttons reuse the preview pane's
        /// shared appearance and behavior images from FenleVelDesignerBase rather than images of
        /// their own.
        /// </summary>
        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie floatie = new PopupFloatie(this);

            ToolStripButton btnAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            btnAppearance.Click += new EventHandler(btnOutlineViewAppearance_Click);
            btnAppearance.ToolTipText = DesignStrings.Outline.AppearanceToolTip;
            floatie.Items.Add(btnAppearance);

            ToolStripButton btnBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            btnBehavior.Click += new EventHandler(btnOutlineViewBehavior_Click);
            btnBehavior.ToolTipText = DesignStrings.Outline.BehaviorToolTip;
            floatie.Items.Add(btnBehavior);

            return floatie;
        }

        void btnOutlineViewAppearance_Click(object sender, EventArgs e)
        {
            // The sender is the clicked button, so the form drops down anchored to it inside this
            // glyph's floatie; the behavior handler below works the same way.
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new OutlineViewAppearanceForm());
        }

        void btnOutlineViewBehavior_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new OutlineViewBehaviorForm());
        }
    }
}
