/*
 * Hit-testable row panel that passes mouse presses to its owning ribbon element. A left press goes
 * to the owner's mouse-down handling; a right click is prepared on press and performed on release.
 */
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class HitTestableTextPanel : C1.Framework.RowPanel
    {
        private XRibbonElement _owner;

        internal HitTestableTextPanel(XRibbonElement owner)
        {
            _owner = owner;
            HitTestable = true;
        }

        /// <summary>
        /// Other buttons are ignored, and the base handler is never called.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                _owner.HandleMouseDown();
            else if (e.Button == MouseButtons.Right)
                _owner.PrepareRightClick(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                _owner.PerformRightClick(e);
        }
    }
}
