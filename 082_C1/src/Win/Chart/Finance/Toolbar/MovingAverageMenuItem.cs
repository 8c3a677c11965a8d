using System;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Chart.Toolbar;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Encapsulates <see cref="MovingAverage"/> settings.
	/// </summary>
	public class MovingAverageMenuItem : OverlayMenuItem
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="MovingAverageMenuItem"/> class.
		/// </summary>
		public MovingAverageMenuItem() : base("Moving Average")
        {
        }

		///<inheritdoc/>
		protected override FinancialSeries CreateOverlay()
        {
			return new MovingAverage();
        }

		///<inheritdoc/>
		protected override void InitProperties()
        {
			var ma = overlay as MovingAverage;

			if(ma == null)
            {
				return;
            }

			// The moving average type choices come from that enum's values.
			MenuItemFromEnum(ma.Type, (t) => ma.Type = t);
			DropDownItems.Add(new ToolStripSeparator());

			// Period is limited to 1 through 1000 with no decimals and is truncated to int.
			AddNumericProperty("Period", ma.Period, (double val) => ma.Period = (int)val, 1.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());
		}
	}
}
