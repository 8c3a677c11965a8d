using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Chart.Toolbar;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Encapsulates <see cref="ZigZag"/> settings.
	/// </summary>
    public class ZigZagMenuItem : OverlayMenuItem
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ZigZagMenuItem"/> class.
		/// </summary>
		public ZigZagMenuItem() : base("Zig Zag")
        {
        }

		///<inheritdoc/>
		protected override FinancialSeries CreateOverlay()
        {
			return new ZigZag();
        }

		///<inheritdoc/>
		protected override void InitProperties()
        {
            var zigZag = overlay as ZigZag;

			if(zigZag == null)
            {
				return;
            }

			// Distance is truncated to int within the range 1 through 1000.
			AddNumericProperty("Distance", zigZag.Distance, (double val) => zigZag.Distance = (int)val, 1.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());
		}
	}
}
