/*
 * Makes the horizontal or vertical ruler of the preview pane a hot area with its own status text
 * and a floatie whose single button opens the rulers form. FenleVelPaneDesigner adds one instance
 * for each orientation.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design.Floaties;
using System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
    internal class RulerGlyph : PaneGlyphBase
    {
        private bool _vertical;

        public RulerGlyph(FenleVelDesignerBase designer, GlyphManager manager, bool vertical)
            : base(designer, manager)
        {
            _vertical = vertical;
        }

        public override string StatusText
        {
            get
            {
                return (!_vertical) ? DesignStrings.PreviewPane.HorizontalRulerStatus : DesignStrings.PreviewPane.VerticalRulerStatus;
            }
        }

        #region Areas

        /// <summary>
        /// Unless the control is missing, returns a one-element array holding the pane's ruler
        /// rectangle converted from client to adorner coordinates. This glyph does not override
        /// GetClipRect.
        /// </summary>
        protected override Rectangle[] GetAreas()
        {
            if (Control == null) return null;
            if (_vertical) return new Rectangle[] { ControlToAdornerWindow(Control.VertRulerArea) };
            return new Rectangle[] { ControlToAdornerWindow(Control.HorzRulerArea) };
        }

        #endregion

        #region Floatie

        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie floatie = new PopupFloatie(this);

            ToolStripButton btnRulers = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneRulers);
            btnRulers.ToolTipText = DesignStrings.PreviewPane.EnableRulersToolTip;  
            btnRulers.Click += new EventHandler(btnPreviewPaneRulers_Click);
            floatie.Items.Add(btnRulers);

            return floatie;
        }

        /// <summary>
        /// Opens the rulers form as a drop-down anchored to the clicked floatie button.
        /// </summary>
        void btnPreviewPaneRulers_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new PreviewPaneRulersForm());
        }

        #endregion
    }
}
