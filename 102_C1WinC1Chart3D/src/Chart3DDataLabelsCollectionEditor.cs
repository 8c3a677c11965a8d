/*
 * Edits a data-labels collection: items are saved before the dialog and restored on cancel. When
 * the labels belong to chart groups on a non-web chart, changing_dt is raised for the dialog's
 * duration and lowered after it returns.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DDataLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DDataLabelsCollectionEditor(System.Type type)
			: base(type)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
            SaveItems(value);
            Chart3DDataLabelsCollection coll = value as Chart3DDataLabelsCollection;
            if (coll != null)
            {
                Chart3DGroups groups = coll.m_owner as Chart3DGroups;
                if (groups != null)
                {
                    baseChart chart = groups.chart;
                    // The counter is raised and lowered under the same m_isWeb test, so it ends
                    // where it started.
                    if (!chart.m_isWeb)
                        chart.changing_dt++;

                    object ret = base.EditValue(context, provider, value);
                    if (!chart.m_isWeb)
                        chart.changing_dt--;
                    return ret;
                }
            }
            return base.EditValue(context, provider, value);
		}

        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            RestoreItems(m_value);
        }
	}
	
}
