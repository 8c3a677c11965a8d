/*
 * Edits a collection of contour styles, first setting the base editor's m_chart to the chart
 * reached from the collection's contour through its owner and parent, then leaving all editing to
 * the base collection editor.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DContourStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DContourStylesCollectionEditor(System.Type type)
			: base(type)
		{
			
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object obj)
		{
			if(obj is Chart3DContourStylesCollection)
			{
				Chart3DContourStylesCollection c = (Chart3DContourStylesCollection)obj;
				m_chart = c.m_contour.Owner.Parent.chart;
			}
			return base.EditValue(context, provider, obj);
		}
	}	
}
