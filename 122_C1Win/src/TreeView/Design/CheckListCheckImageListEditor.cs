/*
 * Check-image editor for a C1CheckList. It resolves the tree inside the check list and then reuses
 * the base class's transaction-and-dialog routine, passing the check list as the owner control. As
 * with the base editor, the property value is always returned unchanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.TreeView;
using C1.Win.TreeView.Design;

namespace C1.Win.TreeView.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class CheckListCheckImageListEditor : CheckImageListEditor
    {
        public CheckListCheckImageListEditor() : base()
        {
        }
        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            if (ctx == null || ctx.Instance == null || provider == null)
            {
                return value;
            }
            // The edited instance must be a C1CheckList; any other instance, or a missing one,
            // leaves the value untouched.
            C1CheckList ccol = ctx.Instance as C1CheckList;
            if (ccol == null)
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
                // The check list's TreeView is cast explicitly, so a tree that is not a C1TreeView
                // throws here rather than being skipped. The transaction name distinguishes this
                // edit from the plain tree editor in undo history.
                EditValue((C1TreeView)ccol.TreeView, host, edSvc, "Edit CheckListCheckImageListEditor", ccol);
            }
            return value;
        }
    }
}
