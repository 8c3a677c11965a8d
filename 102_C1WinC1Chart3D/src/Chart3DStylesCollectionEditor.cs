/*
 * Edits a styles collection. m_chart comes from the owning chart groups when the owner is a
 * Chart3DGroups, otherwise from the parent's chart if a parent exists. When neither applies,
 * m_chart is left unchanged.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DStylesCollectionEditor(System.Type type)
			: base(type)
		{
			
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is Chart3DStylesCollection)
			{
				Chart3DStylesCollection c = (Chart3DStylesCollection)value;
				Chart3DGroups groups = c.Owner as Chart3DGroups;
				if(groups != null)
				{
					m_chart = groups.chart;;
				}
				else if(c.Parent != null)
				{
					m_chart = c.Parent.chart;;
				}
			}
			return base.EditValue(context, provider, value);
		}
	}
	
}
