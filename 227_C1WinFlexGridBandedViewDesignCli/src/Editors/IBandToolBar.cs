/*
 * Declares the band toolbar contract: four command events, each paired with an Allow flag, image
 * scaling and reset for DPI changes, and band text localization through the base interface.
 */
namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
	using System;
	using Design = C1.Win.Design.Protocol.Endpoints.FlexGrid;

	internal interface IBandToolBar : Design.IBandLocalization
	{
		event EventHandler Add;
		event EventHandler AddChild;
		event EventHandler AddParent;
		event EventHandler Remove;

		bool AllowAdd { get; set; }
		bool AllowAddChild { get; set; }
		bool AllowAddParent { get; set; }
		bool AllowRemove { get; set; }

		void ScaleImages();
		void ResetImages();
	}
}
