/*
 * Design-time modal editor that lets the user edit a C1TreeView's button images through
 * ButtonImageListForm. EditValue opens the dialog only when the edited instance is a C1TreeView
 * and the editor service and designer host are both available; otherwise it shows nothing. The
 * dialog runs inside a designer transaction that is committed on OK and cancelled on any other
 * result. The property value is always returned unchanged. Any edit is therefore made by the
 * dialog on the tree it is given, and the component change service it receives lets the designer
 * track those changes.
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
    /// <summary>
    /// An editor for ButtonImageList of C1TreeView 
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ButtonImageListEditor : UITypeEditor
    {
        public ButtonImageListEditor() : base()
        {
        }

        /// <summary>
        /// Offers the modal "..." button only when there is a concrete instance to edit; without
        /// one it falls back to the base style.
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
            // Without the Windows Forms editor service there is no way to show a modal dialog, so
            // the value is handed back untouched.
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null)
            {
                return value;
            }
            IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                IComponentChangeService componentChangeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                // The transaction groups everything the dialog changes into one undoable designer
                // action named after this editor.
                using (DesignerTransaction trans = host.CreateTransaction("Edit ButtonImageListEditor"))
                {
                    using (ButtonImageListForm dlg = new ButtonImageListForm(tree, componentChangeService))
                    {
                        if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                        {
                            trans.Commit();
                        }
                        else
                        {
                            // Cancelling rolls back any changes the dialog already made through
                            // the change service, so a dismissed dialog leaves the tree as it was.
                            trans.Cancel();
                        }
                    }
                }
            }
            // The same object is returned on every path, so the property grid sees no new value;
            // the effect of editing lies in the dialog's changes to the tree.
            return value;
        }
    }
}
