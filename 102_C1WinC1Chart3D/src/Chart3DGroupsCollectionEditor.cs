/*
 * Opens the preordered read-only collection editor for a chart's groups, setting the base editor's
 * m_chart from the collection's parent before editing; any other value goes straight to the base
 * editor.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class Chart3DGroupsCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		public Chart3DGroupsCollectionEditor(System.Type type)
			: base(type)
		{
			
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is Chart3DGroupsCollection)
			{
				Chart3DGroupsCollection coll = (Chart3DGroupsCollection)value;
				base.m_chart = coll.Parent.chart;
			}
            return base.EditValue(context, provider, value);
		}
	}
	
}
