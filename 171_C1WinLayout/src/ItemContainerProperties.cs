using System.Windows.Forms;

namespace C1.Win.Layout
{
	/// <summary>
	/// Provides information for the C1DashboardLayout.ItemContainerCreated event that occurs when an item container (DashboardItem) is created.
	/// </summary>
	public class ItemContainerProperties
	{
		/// <summary>
		/// Gets or sets the item container caption.
		/// </summary>
		public string Caption { get; set; }
	}
}
