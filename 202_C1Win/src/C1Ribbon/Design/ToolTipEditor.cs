/*
 * Modal property editor that opens ToolTipEditorForm for an IRibbonItem whose RibbonControl is
 * set. While the dialog is open, the editor exposes the item's RibbonControl and the type
 * descriptor context through its properties, which the form reads. Both are reset to null when the
 * dialog ends. Without a designer host the dialog runs directly. With a host, the edit is wrapped
 * in a designer transaction that is committed on OK and cancelled otherwise, and editing is
 * refused while DesignUtil reports debug mode.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;
using C1.Win.C1Ribbon.Classes;
using C1.Win.C1Ribbon.Localization;
using C1.Win.SuperTooltip;
using C1.Win.SuperTooltip.Design;
using C1.Win.Design;

namespace C1.Win.C1Ribbon.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class ToolTipEditor : UITypeEditor
    {
        private ITypeDescriptorContext _context = null;
        private IRibbonControl _ribbonControl = null;

        internal ITypeDescriptorContext Context
        {
            get { return _context; }
        }

        internal IRibbonControl RibbonControl
        {
            get { return _ribbonControl; }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null)
            {
                return value;
            }

            // The value comes back unchanged when the instance is not a ribbon item or is not
            // attached to a ribbon control.
            IRibbonItem ribbonItem = context.Instance as IRibbonItem;
            if (ribbonItem == null || ribbonItem.RibbonControl == null)
            {
                return value;
            }
            Component component = (Component)ribbonItem;

            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            IDesignerHost dh = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            // Falls back to the component's site when the provider offers no designer host.
            if (dh == null && component.Site != null)
            {
                dh = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            // No designer host was found, so the dialog runs without a transaction, and the form's
            // value is taken only on OK.
            if (dh == null && edSvc != null)
            {
                _ribbonControl = ribbonItem.RibbonControl;
                _context = context;

                using (ToolTipEditorForm form = new ToolTipEditorForm(this))
                {
                    form.EditValue = value;
                    if (edSvc.ShowDialog(form) == DialogResult.OK)
                    {
                        value = form.EditValue;
                    }
                    form.EditValue = null;
                }

                _ribbonControl = null;
                _context = null;
                return value;
            }

            if (edSvc == null)
            {
                return value;
            }
            if (DesignUtil.InDebugMode(dh))
            {
                MessageBox.Show(DesignStrings.MiscStrings.UnableToModifyToolTip, DesignStrings.MiscStrings.ToolTipEditor);
                return value;
            }

            DesignerTransaction t = null;
            try
            {
                // The transaction is named by formatting the component's site name into the
                // localized string. If the user cancels the checkout, the value is returned
                // unchanged. Any other CheckoutException is rethrown.
                t = dh.CreateTransaction(string.Format(DesignStrings.MiscStrings.ModifyToolTip, component.Site.Name));
            }
            catch (CheckoutException ex)
            {
                if (ex != CheckoutException.Canceled)
                {
                    throw ex;
                }
                return value;
            }

            ToolTipEditorForm form1 = null;

            try
            {
                _ribbonControl = ribbonItem.RibbonControl;
                _context = context;

                form1 = new ToolTipEditorForm(this);
                form1.EditValue = value;
                if (edSvc.ShowDialog(form1) == DialogResult.OK)
                {
                    value = form1.EditValue;
                    t.Commit();
                    // Nulling t after Commit keeps the finally block from cancelling a transaction
                    // that has already been committed.
                    t = null;
                }
            }
            finally
            {
                if (form1 != null)
                {
                    form1.EditValue = null;
                    form1.Dispose();
                }
                _ribbonControl = null;
                _context = null;
                // Reached after Cancel or an exception, and cancels the transaction so changes
                // made while the dialog was open are discarded.
                if (t != null)
                {
                    t.Cancel();
                }
            }
            return value;
        }
    }
}
