/*
 * Design-time modal editor for a C1TreeView's nodes. The edited instance must be a C1TreeView, and
 * the editor service and designer host must both be available. TreeNodesForm then opens with the
 * tree and the component change service, so its edits on the tree are tracked by the designer. All
 * of those edits fall inside one "Edit Nodes" transaction that is committed on OK and rolled back
 * otherwise. The property value itself is always returned as it came in.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.TreeView;
using C1.Win.TreeView.Design;

namespace C1.Win.TreeView.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TreeNodesCollectionEditor : UITypeEditor
    {
        public TreeNodesCollectionEditor()
        {
        }

        /// <summary>
        /// Returns the modal style only for a real instance; with no context or instance the base
        /// style applies.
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
            // Without a designer host no transaction can be created, so the dialog is never shown
            // and the value passes through unchanged.
            IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                IComponentChangeService componentChangeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                using (DesignerTransaction trans = host.CreateTransaction("Edit Nodes"))
                {
                    using (TreeNodesForm dlg = new TreeNodesForm(tree, componentChangeService))
                    {
                        if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                        {
                            trans.Commit();
                        }
                        else
                        {
                            // Cancelling the transaction undoes node changes the dialog already
                            // applied through the change service.
                            trans.Cancel();
                        }
                    }
                }
            }
            return value;
        }
    }
}
