/*
 * Declares a band settings editor that receives grid columns and the current BandAspect and
 * exposes a field list. It reports checked-field changes and property edits through two events,
 * and Init hands it a service provider.
 */
namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
	using System;
	using System.Collections;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;
	using Design = C1.Win.Design.Protocol.Endpoints.FlexGrid;

	internal interface ISettingsPrimitive : Design.IBandLocalization
	{
		event ItemCheckedEventHandler FieldsChanged;
		event PropertyValueChangedEventHandler PropertyChanged;

		Design.GridColumn[] GridColumns { get; set; }
		BandAspect Band { get; set; }
		IList Fields { get; }

		void Init(IServiceProvider provider);
	}
}
