/*
 * Menu item that adds or removes an Envelopes overlay and, once added, offers its envelope type,
 * period and size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Chart.Toolbar;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Encapsulates <see cref="Envelopes"/> settings.
	/// </summary>
    public class EnvelopesMenuItem : OverlayMenuItem
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="EnvelopesMenuItem"/> class.
		/// </summary>
		public EnvelopesMenuItem() : base("Envelopes")
        {
        }

		///<inheritdoc/>
		protected override FinancialSeries CreateOverlay()
        {
			return new Envelopes();
        }

		///<inheritdoc/>
		protected override void InitProperties()
        {
			var envelopes = overlay as Envelopes;

			if(envelopes == null)
            {
				return;
            }

			// Builds choices from the envelope type enum, marked from the current type; picking
			// one writes it straight to the overlay.
			MenuItemFromEnum(envelopes.Type, (t) => envelopes.Type = t);
			DropDownItems.Add(new ToolStripSeparator());

			AddNumericProperty("Period", envelopes.Period, (double val) => envelopes.Period = (int)val, 2.0, 1000.0, 0);
			DropDownItems.Add(new ToolStripSeparator());

			// Size is stored as a fraction but shown as a percent: a stored 0.025 displays as 2.5,
			// and entering 5 stores 0.05.
			AddNumericProperty("Size(%)", envelopes.Size*100, (double val) => envelopes.Size = 0.01 * val, 1.0, 100.0, 1);
			DropDownItems.Add(new ToolStripSeparator());
		}
	}
}
