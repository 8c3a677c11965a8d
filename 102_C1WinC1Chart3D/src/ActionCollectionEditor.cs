/*
 * Edits an action collection in a designer dialog. The collection's serialized state is saved when
 * editing begins and reloaded if the user cancels, so a cancelled edit leaves the collection as it
 * was.
 */
using System;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ActionCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		private ActionCollection m_coll;
		private string m_saved;
		public ActionCollectionEditor(System.Type type)
			: base(type)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			m_coll = value as ActionCollection;
			if(m_coll != null)
			{
				m_saved = m_coll.Save();
			}
			return base.EditValue(context, provider, value);
		}

        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            if (m_coll != null && m_saved != null)
            {
                m_coll.Reset();
                m_coll.Load(m_saved);
            }
            // Clearing the snapshot makes a second cancel do nothing until EditValue saves again.
            m_saved = null;
        }
	}
	
}
