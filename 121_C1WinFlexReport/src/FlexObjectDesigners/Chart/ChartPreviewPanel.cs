/*
 * Panel with double buffering and a full repaint on each resize, for flicker-free chart previews.
 */
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class ChartPreviewPanel : System.Windows.Forms.Panel
    {
        public ChartPreviewPanel()
        {
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }
    }
}
