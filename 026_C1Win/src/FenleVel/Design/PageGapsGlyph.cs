/*
 * Covers the padding strips between preview pages as hot areas, along one axis per instance, each
 * with its own status text and an appearance floatie. FenleVelPaneDesigner creates two of these,
 * one with vertical set to true and one with it set to false, so both gap directions are covered.
 */
using System;
using C1.Util.Design.Floaties;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
    internal class PageGapsGlyph : PaneGlyphBase
    {
        /// <summary>
        /// Set once in the constructor, this flag picks both the status string and which gaps the
        /// pane reports.
        /// </summary>
        private bool _vertical;

        public PageGapsGlyph(FenleVelDesignerBase designer, GlyphManager manager, bool vertical)
            : base(designer, manager)
        {
            _vertical = vertical;
        }

        #region Floatie

        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie floatie = new PopupFloatie(this);

            ToolStripButton btnAppearance = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            btnAppearance.Click += new EventHandler(btnPreviewPaneAppearance_Click);
            btnAppearance.ToolTipText = DesignStrings.PreviewPane.AppearanceToolTip;
            floatie.Items.Add(btnAppearance);

            return floatie;
        }

        void btnPreviewPaneAppearance_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new PreviewPaneAppearanceForm());
        }

        #endregion

        #region Text

        public override string StatusText
        {
            get
            {
                return (!_vertical) ? DesignStrings.PreviewPane.HorizontalPagePaddingStatus : DesignStrings.PreviewPane.VerticalPagePaddingStatus;
            }
        }

        #endregion

        #region  Areas

        /// <summary>
        /// Limits the gap areas to the pane's preview rectangle, in adorner coordinates.
        /// </summary>
        protected override Rectangle GetClipRect()
        {
            if (Control == null) return Rectangle.Empty;
            return ControlToAdornerWindow(Control.PreviewRectangle);
        }

        /// <summary>
        /// Maps each gap rectangle from pane client coordinates to the adorner window one for one,
        /// so three gaps give three areas. No gaps, or no control, give null rather than an empty
        /// array.
        /// </summary>
        protected override Rectangle[] GetAreas()
        {
            if (Control == null) return null;
            Rectangle[] rs = Control.GetPageGaps(_vertical);
            if (rs == null || rs.Length == 0) return null;
            Rectangle[] res = new Rectangle[rs.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = ControlToAdornerWindow(rs[i]);
            }
            return res;
        }

        #endregion
    }
}
