/*
 * Design-time modal editor for a C1TreeView's check images, built so that derived editors can
 * reuse the dialog logic. The public EditValue checks the context, resolves the tree and the
 * editor service, and then delegates to the protected EditValue overload. That overload opens
 * CheckImageListForm inside a designer transaction named by the caller and commits it on OK or
 * cancels it otherwise. It also passes an owner control to the form. Here the owner is the tree
 * itself; a derived editor can pass the control that actually hosts the tree.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.TreeView;
using C1.Win.TreeView.Design;

namespace C1.Win.TreeView.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class CheckImageListEditor : UITypeEditor
    {
        public CheckImageListEditor() : base()
        {
        }

        /// <summary>
        /// Modal editing is offered only when an instance exists; with a null context or instance
        /// the base style is used.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            if (ctx == null || ctx.Instance == null)
            {
                return base.GetEditStyle(ctx);
            }
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            if (ctx == null || ctx.Instance == null || provider == null)
            {
                return value;
            }
            C1TreeView tree = ctx.Instance as C1TreeView;
            if (tree == null)
            {
                return value;
            }
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null)
            {
                return value;
            }
            IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                // The tree doubles as the owner control here, because it is both the edited
                // component and the control the dialog belongs to.
                EditValue(tree, host, edSvc, "Edit CheckImageListEditor", tree);
            }
            return value;
        }

        /// <summary>
        /// Shared dialog path: the caller supplies the tree whose check images are edited, the
        /// transaction name shown in undo history, and the owner control handed to the form. The
        /// host must be non-null, since its services and transaction are used directly.
        /// </summary>
        protected void EditValue(C1TreeView tree, IDesignerHost host, IWindowsFormsEditorService edSvc, string transactionName, Control owner)
        {
            IComponentChangeService componentChangeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
            using (DesignerTransaction trans = host.CreateTransaction(transactionName))
            {
                using (CheckImageListForm dlg = new CheckImageListForm(tree, componentChangeService, owner))
                {
                    if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                    {
                        trans.Commit();
                    }
                    else
                    {
                        // Any result other than OK cancels the transaction and undoes the dialog's
                        // changes made through the change service.
                        trans.Cancel();
                    }
                }
            }
        }
    }
}
