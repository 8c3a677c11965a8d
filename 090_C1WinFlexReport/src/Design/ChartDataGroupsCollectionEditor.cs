/*
 * Collection editor for chart data groups. It wraps the editor registered for
 * ChartObjectCollection<ChartDataGroup>. After the base edit, which toggles OnEditing, it calls
 * OnCollectionChanged on the returned ChartDataGroupsCollection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// Data groups collection editor.
	/// </summary>
	class ChartDataGroupsCollectionEditor : ChartCollectionEditor
	{
		public ChartDataGroupsCollectionEditor()
			: base(TypeDescriptor.GetEditor(typeof(ChartObjectCollection<ChartDataGroup>),
				typeof(UITypeEditor)) as UITypeEditor)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result = base.EditValue(context, provider, value);
			(result as ChartDataGroupsCollection).OnCollectionChanged();
			return result;
		}
	}
}
