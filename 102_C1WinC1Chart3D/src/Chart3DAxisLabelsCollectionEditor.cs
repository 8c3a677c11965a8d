using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// Axis labels editor: removed items get NotifyChanges through reflection, and Cancel restores
    /// the snapshot taken on open.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DAxisLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DAxisLabelsCollectionEditor(System.Type type)
			: base(type)
		{
		}
		
		protected override void DestroyInstance(object inst)
		{
            base.DestroyInstance(inst);
            // try to notify object that it's changed so that it would reset its state
            // we don't want to add an interface just for this case
            Type t = inst.GetType();
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic;
            // Needs a NotifyChanges method on each removed item type, or Invoke is called on null
            // and throws.
            t.GetMethod("NotifyChanges", flags).Invoke(inst, null);
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            SaveItems(value);
            return base.EditValue(context, provider, value);
		}
        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            RestoreItems(m_value);
        }
	}
	
}
