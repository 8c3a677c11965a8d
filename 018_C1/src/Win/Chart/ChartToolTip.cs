using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Chart;
using C1.Win.Chart.Localization;
using System.Drawing;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a tooltip of <see cref="FlexChart"/>.
    /// </summary>
    /// <remarks>
    /// Setting the <see cref="Control.Visible"/> property to false doesn't hide the tooltip.
    /// </remarks>
    [ToolboxItem(false)]
    public class ChartToolTip : System.Windows.Forms.ToolTip
    {
        Size _sz;
        Point _loc;
        string _content = "";

        /// <summary>
        /// The chart argument isn't kept; the popup handler only records the size for Rect.
        /// </summary>
        internal ChartToolTip(FlexChartBase chart)
        {
            this.Popup += new PopupEventHandler(ChartToolTip_Popup);
        }

        void ChartToolTip_Popup(object sender, PopupEventArgs e)
        {
            _sz = e.ToolTipSize;
        }

        /// <summary>
        /// Gets or sets the content of chart tooltip.
        /// </summary>
        [C1Description("ChartToolTip.Content", "Gets or sets the content of chart tooltip.")]
        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                }
            }
        }

        internal void Display(string text, IWin32Window window, int x, int y)
        {
            _loc.X = x;
            _loc.Y = y;
            this.Show(text, window, x, y);
        }

        /// <summary>
        /// Bounds of the last shown tooltip grown by one pixel on every side; for example a tooltip
        /// shown at (10,20) with size 50x16 gives (9,19,52,18).
        /// </summary>
        internal Rectangle Rect
        {
            get
            {
                return new Rectangle(_loc.X - 1,
                    _loc.Y - 1,
                    _sz.Width + 2,
                    _sz.Height + 2);
            }
        }
    }
}
