/*
 * Collection editor for chart data series. It wraps the editor registered for
 * ChartObjectCollection<ChartDataSeries>. After the base edit, which toggles OnEditing, it calls
 * OnCollectionChanged on the returned ChartDataSeriesCollection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// Data series collection editor.
	/// </summary>
	class ChartDataSeriesCollectionEditor : ChartCollectionEditor
	{
		public ChartDataSeriesCollectionEditor()
			: base(TypeDescriptor.GetEditor(typeof(ChartObjectCollection<ChartDataSeries>),
				typeof(UITypeEditor)) as UITypeEditor)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result = base.EditValue(context, provider, value);
			(result as ChartDataSeriesCollection).OnCollectionChanged();
			return result;
		}
	}
}
