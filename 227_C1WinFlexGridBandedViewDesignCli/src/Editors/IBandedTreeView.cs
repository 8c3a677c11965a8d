namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
	using System.Collections.Generic;
	using System.Windows.Forms;
	using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;
	using Design = C1.Win.Design.Protocol.Endpoints.FlexGrid;

	/// <summary>
	/// Tree contract used by the band editor; every added band is returned as its BandAspect.
	/// </summary>
	internal interface IBandedTreeView : Design.IBandLocalization
	{
		BandAspect[] Bands { get; }

		BandAspect AddBand();

		/// <summary>
		/// Returns null when the item's name already matches a node in the tree.
		/// </summary>
		BandAspect AddBand(ListViewItem item);

		BandAspect AddChildBand();

		void RemoveBand();

		void UpdateBands(IEnumerable<BandAspect> bands);

		void UpdateNode(PropertyValueChangedEventArgs e);
	}
}
