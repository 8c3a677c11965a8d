using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// Collection editor that snapshots the items on open and restores them on Cancel.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class BarColorCollectionEditor : c1CollectionEditor
	{
		public BarColorCollectionEditor(System.Type type)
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
            // NotifyChanges is looked up by reflection. If the removed item's type has no such
            // method, GetMethod returns null and Invoke throws.
            t.GetMethod("NotifyChanges", flags).Invoke(inst, null);
		}
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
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
