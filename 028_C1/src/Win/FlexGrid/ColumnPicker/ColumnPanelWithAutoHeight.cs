/*
 * Vertical panel that sizes its scroll area so that the optional search panel and the scroll area
 * together fill the view's fixed default height, less one border width at the top and one at the
 * bottom.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using System.Drawing;

    internal class ColumnPanelWithAutoHeight : ColumnPanel
    {
        internal ScrollBarPanel ScrollPanel;
        internal ColumnPickerSearch SearchPanel;
        internal Size ViewDefaultSize;
        internal int ViewBorderWidth;

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                // The search panel is laid out first so that its Height is current when it is
                // subtracted below.
                if (SearchPanel != null)
                    SearchPanel.Layout(g);

                ScrollPanel.Height =
                    ViewDefaultSize.Height - (ViewBorderWidth * 2) - (SearchPanel != null ? SearchPanel.Height : 0);
            }
            base.Layout(g);
        }
    }
}
