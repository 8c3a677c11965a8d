/*
 * A panel that draws double-buffered and repaints completely on resize.
 */
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class ChartPreviewPanel : Panel
	{
		public ChartPreviewPanel()
		{
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;
		}
	}
}
