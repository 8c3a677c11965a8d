/*
 * Edits a chart's label collection. New labels are created through the collection's AddNewLabel
 * rather than the default constructor. Removed labels are notified, disposed and have their Name
 * blanked. The collection is flagged with m_useEditorClearBehavior both when editing starts and
 * whenever the edited object changes.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DLabelsCollectionEditor(System.Type type)
			: base(type)
		{
		}
		
		protected override void DestroyInstance(object inst)
		{
            base.DestroyInstance(inst);
            // try to notify object that it's changed so that it would reset its state
            // we don't want to add an interface just for this case
            Type t = inst.GetType();
            // Non-public members are included so NotifyChanges and Name are found even when not
            // public; Dispose is looked up with the default public binding.
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic;
            t.GetMethod("NotifyChanges", flags).Invoke(inst, null);
            t.GetMethod("Dispose").Invoke(inst, null);
            t.GetProperty("Name", flags).SetValue(inst, "", null);
		}
        protected override object CreateInstance(Type type)
        {
            // While a collection is being edited, the label is created by that collection;
            // otherwise the base editor builds the instance.
            if (type.Equals(typeof(Chart3DLabel)) && m_value != null)
            {
                Chart3DLabelsCollection coll = m_value as Chart3DLabelsCollection;
                if (coll != null)
                {
                    return coll.AddNewLabel();
                }
            }
            return base.CreateInstance(type);
        }
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if(value is Chart3DLabelsCollection)
			{
				Chart3DLabelsCollection coll = (Chart3DLabelsCollection)value;
                coll.m_useEditorClearBehavior = true;
                m_chart = coll.mChart;
			}
			return base.EditValue(context, provider, value);
		}
        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is Chart3DLabelsCollection)
            {
                ((Chart3DLabelsCollection)value).m_useEditorClearBehavior = true;
            }
            base.OnEditObjectChanged(value);
        }
	}
}
