/*
 * Menu item that adds or removes a Bollinger Bands overlay and, once added, lets the user edit its
 * period and multiplier.
 */
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Chart.Toolbar;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Encapsulates <see cref="BollingerBands"/> settings.
	/// </summary>
    public class BollingerBandsMenuItem : OverlayMenuItem
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="BollingerBandsMenuItem"/> class.
		/// </summary>
		public BollingerBandsMenuItem() : base("Bollinger Bands")
        {
        }

		///<inheritdoc/>
		protected override FinancialSeries CreateOverlay()
        {
			return new BollingerBands();
        }

		///<inheritdoc/>
		protected override void InitProperties()
        {
			// Returns early while no overlay exists or when it is not a BollingerBands, leaving
			// only the base menu entries.
			var bollingerBands = overlay as BollingerBands;

			if(bollingerBands == null)
            {
				return;
            }

			AddNumericProperty("Period", bollingerBands.Period, (double val) => bollingerBands.Period = (int)val, 2.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());

			// The multiplier passes through an int cast, so an entry of 2.5 is stored as 2.
			AddNumericProperty("Multiplier", bollingerBands.Multiplier, (double val) => bollingerBands.Multiplier = (int)val, 1.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());
		}
	}
}
