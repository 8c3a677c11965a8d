using C1.Util.Licensing;
using C1.Win.Chart.Toolbar;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Encapsulates indicator settings.
	/// </summary>
	public abstract class OverlayMenuItem : FinancialChartMenuItemBase
    {
		/// <summary>
		/// The managed <see cref="FinancialSeries"/>.
		/// </summary>
		protected FinancialSeries overlay;

		/// <summary>
		/// Defines <see cref="FinancialSeries"/> to be managed by <see cref="OverlayMenuItem"/>.
		/// </summary>
		/// <returns>A <see cref="FinancialSeries"/> object.</returns>
		protected abstract FinancialSeries CreateOverlay();

		/// <summary>
		/// Initializes overlay/chart settings menu items.
		/// </summary>
		protected abstract void InitProperties();

		/// <summary>
		/// Initializes a new instance of the <see cref="OverlayMenuItem"/> class.
		/// </summary>
		/// <param name="text">Menu content.</param>
		public OverlayMenuItem(string text) : base(null, text)
		{
		}

		///<inheritdoc/>
		protected override void Init()
        {
			// Init rebuilds the whole drop-down each time, so the Add and Remove handlers call it
			// to switch between their two states.
			DropDownItems.Clear();

			if (Chart == null)
            {
				return;
            }

			// With no overlay only Add is shown; otherwise the subclass properties are listed,
			// followed by Remove.
			if (overlay == null)
			{
				DropDownItems.Add("Add", null, (o, e) => 
				{
					// A new series is created on every Add, so earlier settings are not kept after
					// Remove.
					overlay = CreateOverlay();

					Chart.Series.Add(overlay);

					Init();
				});

                return;
            }
			else
            {
				InitProperties();
            }

            DropDownItems.Add("Remove", null, (o, e) => 
			{
				// The field is cleared after removal so the next Init shows Add again.
				Chart.Series.Remove(overlay);

				overlay = null;

				Init();
			});
		}
	}
}
