/*
 * Menu item that adds or removes an Alligator overlay on the chart and, once it exists, exposes
 * its jaw, teeth and lips periods as numeric settings.
 */
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Chart.Toolbar;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Encapsulates alligator settings.
	/// </summary>
    public class AlligatorMenuItem : OverlayMenuItem
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="AlligatorMenuItem"/> class.
		/// </summary>
		public AlligatorMenuItem() : base("Alligator")
        {
        }

		///<inheritdoc/>
		protected override FinancialSeries CreateOverlay()
        {
			return new Alligator();
        }

		///<inheritdoc/>
		protected override void InitProperties()
        {
			// overlay stays null until the base Add action creates it; the cast also fails for any
			// other series type.
			var alligator = overlay as Alligator;

			if(alligator == null)
            {
				return;
            }

			// The setter casts the double to int, so fractional input is truncated, e.g. 13.8 sets
			// a period of 13.
			AddNumericProperty("Jaws Period", alligator.JawPeriod, (double val) => alligator.JawPeriod = (int)val, 1.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());

			AddNumericProperty("Teeth Period", alligator.TeethPeriod, (double val) => alligator.TeethPeriod = (int)val, 1.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());

			AddNumericProperty("Lips Period", alligator.LipsPeriod, (double val) => alligator.LipsPeriod = (int)val, 1.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());
		}
	}
}
