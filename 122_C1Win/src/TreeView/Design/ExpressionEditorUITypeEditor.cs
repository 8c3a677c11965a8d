/*
 * Opens a modal dialog for a C1TreeView property that holds an array of expression strings, and
 * returns the edited array. EditValue takes the tree from the edited instance or, when the
 * instance is not a tree, from a Context property on the top-level window of the editor service.
 * Without a context, instance, editor service or tree, it returns the value unchanged. On OK it
 * stores the dialog's expressions and notifies the context.
 */
namespace C1.Win.TreeView.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Reflection;
    using C1.Reflection;
    using C1.Win.TreeView;

    internal class ExpressionEditorUITypeEditor : UITypeEditor
    {
        AssemblyLoader _loader;

        public ExpressionEditorUITypeEditor()
        {
            try
            {
                // A failed load is ignored and leaves _loader null.
                _loader = new AssemblyLoader("C1.Win.ExpressionEditor", System.Reflection.Assembly.GetExecutingAssembly());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Modal editing is offered only when there is an instance to edit.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
            {
                return base.GetEditStyle(context);
            }
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
            {
                return value;
            }

            IWindowsFormsEditorService editor_service = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            if (editor_service == null)
            {
                return value;            	
            }


            C1TreeView tv = context.Instance as C1TreeView;
            // When the edited object is not the tree itself, its hosting window is searched by
            // reflection for a Context property whose instance is the tree.
            if (tv == null && editor_service is System.Windows.Forms.Control)
            {
                System.Windows.Forms.Control c = (System.Windows.Forms.Control)editor_service;
                System.Windows.Forms.Control top = c.TopLevelControl;
                if(top != null)
                {
                    PropertyInfo pi = top.GetType().GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    if (pi != null)
                    {
                        var controlContext = pi.GetValue(top, null) as ITypeDescriptorContext;
                        if (controlContext != null && controlContext.Instance != null)
                            tv = controlContext.Instance as C1TreeView;
                    }                    
                }
            }

            if(tv == null)
                return value;

            using (C1.Win.TreeView.UI.ExpressionsForm f = new C1.Win.TreeView.UI.ExpressionsForm(tv, value as string[]))
            {
                if (editor_service.ShowDialog(f) == System.Windows.Forms.DialogResult.OK)
                {
                    string[] expressions = f.Expressions;
                    // An empty result is stored as null rather than as an empty array.
                    if (expressions != null && expressions.Length == 0)
                        expressions = null;
                    value = expressions;
                    // Notifies the designer that the component changed, so the new value is
                    // recorded.
                    context.OnComponentChanged();
                }
            }

            return value;
        }
    }
}
