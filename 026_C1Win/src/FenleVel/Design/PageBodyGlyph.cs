/*
 * Marks the printable body of each visible preview page as a hot area of the preview pane, shows a
 * page body status text, and offers a floatie for layout, zoom and behavior settings. Control
 * comes from the owning FenleVelPaneDesigner through PaneGlyphBase. The areas are rebuilt from the
 * pane's current page list each time GetAreas is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
    internal class PageBodyGlyph : PaneGlyphBase
    {
        public PageBodyGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {

        }

        #region Floatie

        protected override PopupFloatie MakeFloatie()
        {
            PopupFloatie floatie = new PopupFloatie(this);

            ToolStripButton btnLayout = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneLayout);
            btnLayout.ToolTipText = DesignStrings.PreviewPane.LayoutAndZoomToolTip;
            btnLayout.Click += new EventHandler(btnPreviewPaneLayout_Click);
            floatie.Items.Add(btnLayout);

            ToolStripButton btnBehavior = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            btnBehavior.ToolTipText = DesignStrings.PreviewPane.BehaviorToolTip;
            btnBehavior.Click += new EventHandler(btnPreviewPaneBehavior_Click);
            floatie.Items.Add(btnBehavior);

            return floatie;
        }

        void btnPreviewPaneLayout_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new PreviewPaneLayoutForm());
        }

        void btnPreviewPaneBehavior_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new PreviewPaneBehaviorForm());
        }

        #endregion

        #region

        public override string StatusText
        {
            get
            {
                return DesignStrings.PreviewPane.PageBodyStatus;
            }
        }

        #endregion

        #region Areas

        /// <summary>
        /// Returns one adorner-window rectangle per visible page. The page body, given in document
        /// coordinates for page i, is mapped to client pixels with DocumentToClient and then to
        /// adorner coordinates. Rectangles that are empty or lie wholly outside the preview
        /// rectangle are dropped. A pane with no pages therefore yields an empty array, while a
        /// missing control yields null.
        /// </summary>
        protected override Rectangle[] GetAreas()
        {
            if (Control == null) return null;

            List<Rectangle> l = new List<Rectangle>();
            Rectangle r = ControlToAdornerWindow(Control.PreviewRectangle);
            for(int i = 0; i < Control.Pages.Count; i++)
            {
                if (!Control.IsPageVisible(i)) continue;
                RectangleF rc;
                Control.GetPageBody(i, out rc);
                Rectangle p = ControlToAdornerWindow(Control.DocumentToClient(i, rc));
                // A page only partly inside the preview area still passes this test; GetClipRect
                // supplies the preview rectangle that limits it.
                if(p.Width > 0 && p.Height > 0  && p.IntersectsWith(r))
                    l.Add(p);
            }
            return l.ToArray();
        }

        protected override Rectangle GetClipRect()
        {
            if (Control == null) return Rectangle.Empty;
            return ControlToAdornerWindow(Control.PreviewRectangle);
        }

        #endregion
    }
}
