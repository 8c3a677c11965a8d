/*
 * Edits a contour colors collection. Before the dialog, m_chart is set to the chart reached
 * through the collection's styles and the contour's owner. When the dialog returns a colors
 * collection, its styles are recalculated so color edits take effect.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DColorsCollectionEditor : c1CollectionEditor
	{
		public Chart3DColorsCollectionEditor(System.Type type)
			: base(type)
		{
			
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object obj)
		{
			if(obj is Chart3DColorsCollection)
			{
				Chart3DColorsCollection c = (Chart3DColorsCollection)obj;
				m_chart = c.m_styles.m_contour.Owner.Parent.chart;
			}
			object newValue = base.EditValue(context, provider, obj);

			Chart3DColorsCollection newColors = null;
			if(newValue is Chart3DColorsCollection)
				newColors = (Chart3DColorsCollection)newValue;
            if (newColors != null)
                newColors.m_styles.calcStyles();
            return newValue;
		}
	}
	
}
