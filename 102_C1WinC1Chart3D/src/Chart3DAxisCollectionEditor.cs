/*
 * Opens the preordered read-only collection editor for a chart's axes, first pointing the base
 * editor's m_chart at the chart that owns the axes' area; other values pass to the base editor
 * unchanged.
 */
using System.ComponentModel;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class Chart3DAxisCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		public Chart3DAxisCollectionEditor(System.Type type)
			: base(type)
		{
			
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if(value is Chart3DAxisCollection)
			{
				Chart3DAxisCollection coll = (Chart3DAxisCollection)value;
				m_chart = coll.m_area.m_chart;
			}
			return base.EditValue(context, provider, value);
		}
	}
	
}
