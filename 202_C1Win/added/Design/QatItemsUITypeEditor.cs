// The editors of the quick access toolbar's Items and MenuItems (named by the RibbonQat attributes), in
// no part, written from their form (QatItemsEditorForm): the form lists the ribbon's items and groups
// beside the toolbar's; on OK the toolbar's list is replaced by the form's, in one designer transaction.
namespace C1.Win.C1Ribbon.Design
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal class QatItemsUITypeEditor : UITypeEditor
    {
        /// <summary>Whether the editor edits the toolbar's menu items (else its items).</summary>
        protected virtual bool ShowMenuItems
        {
            get { return false; }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            RibbonQat qat = context == null ? null : context.Instance as RibbonQat;
            IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (qat == null || edSvc == null)
            {
                return value;
            }
            using (QatItemsEditorForm form = new QatItemsEditorForm(qat, ShowMenuItems))
            {
                if (edSvc.ShowDialog(form) != DialogResult.OK)
                {
                    return value;
                }
                // The form hands out copies, taken before the toolbar's list is cleared.
                ArrayList list = form.QatList;
                IDesignerHost dh = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
                DesignerTransaction transaction = dh == null ? null : dh.CreateTransaction(form.Text);
                try
                {
                    if (context.OnComponentChanging())
                    {
                        RibbonQatItemCollection items = ShowMenuItems ? qat.MenuItems : qat.Items;
                        items.Clear();
                        foreach (object o in list)
                        {
                            RibbonGroup group = o as RibbonGroup;
                            if (group != null)
                            {
                                items.Add(group);
                            }
                            else
                            {
                                items.Add((RibbonItem)o);
                            }
                        }
                        context.OnComponentChanged();
                    }
                    if (transaction != null)
                    {
                        transaction.Commit();
                        transaction = null;
                    }
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Cancel();
                    }
                }
            }
            return value;
        }
    }

    internal class QatMenuItemsUITypeEditor : QatItemsUITypeEditor
    {
        protected override bool ShowMenuItems
        {
            get { return true; }
        }
    }
}
