/*
 * Design-time modal editor for a column's DisplayFieldName that opens DisplayFieldNameForm for one
 * column of one tree. The edited instance is normally the column, so the owning tree is not
 * available from the context. The editor recovers it by reflecting into the top-level form that
 * hosts the editor service and reading that form's Context property. The dialog runs only when
 * both a column and a tree are found. It runs inside a designer transaction named after the
 * column, committed on OK and cancelled otherwise. The value is returned unchanged on every path.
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
    internal class DisplayFieldNameEditor : UITypeEditor 
    {
        public DisplayFieldNameEditor() : base()
        {
        }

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
            // The editor service is fetched before the tree is resolved, because the fallback
            // lookup below needs it as a control.
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null)
            {
                return value;
            }
            C1TreeView tree = ctx.Instance as C1TreeView;
            // The column and the tree are both read from the same instance. When the instance is a
            // column, the tree is null and has to be found through the hosting form.
            C1TreeColumn col = ctx.Instance as C1TreeColumn;
            if(tree == null)
            {
                // The fallback works only when the editor service is itself a Windows Forms
                // control, for example a collection-editor dialog. Its top-level form then carries
                // the outer property context.
                var ctrl = edSvc as System.Windows.Forms.Control;
                if(ctrl != null)
                {
                    var topCtrl = ctrl.TopLevelControl;
                    if(topCtrl != null)
                    {
                        // The Context property is looked up by name, public or non-public, so it
                        // is found whatever its accessibility. If the form has no such property,
                        // the tree stays null and editing is abandoned.
                        var prop = topCtrl.GetType().GetProperty("Context", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                        if (prop != null)
                        {
                            var contextDesigner = prop.GetValue(topCtrl, null) as ITypeDescriptorContext;
                            if (contextDesigner != null)
                            {
                                if (contextDesigner.Instance != null)
                                {
                                    // The outer context's instance must itself be a C1TreeView;
                                    // any other component leaves the tree null.
                                    tree = contextDesigner.Instance as C1.Win.TreeView.C1TreeView; 
                                }
                            }
                        }
                    }
                }
            }
            if (tree == null)
            {
                return value;
            }
            // A column is required as well, so the dialog opens only when the instance is a column
            // and the tree was found through the hosting form.
            if (col == null)
            {
                return value;
            }
            IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                IComponentChangeService componentChangeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                // The transaction name includes the column's name, so each column's edit shows as
                // a separate, identifiable undo step.
                using (DesignerTransaction trans = host.CreateTransaction("Edit DisplayFieldName of " + col.Name))
                {
                    using (DisplayFieldNameForm dlg = new DisplayFieldNameForm(tree, col, componentChangeService))
                    {
                        if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                        {
                            trans.Commit();
                        }
                        else
                        {
                            // A dismissed dialog cancels the transaction, undoing whatever the
                            // dialog changed through the change service.
                            trans.Cancel();
                        }
                    }
                }
            }
            return value;
        }
    }
}
