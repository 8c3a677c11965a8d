/*
 * Edits a string-array expressions property of a tree view through a modal ExpressionsForm.
 * EditValue finds the C1TreeView either as the context instance or, failing that, through a
 * Context property read by reflection from the top-level control of the editor service. It then
 * ensures the project references the expression editor assembly and attaches the tree model's
 * expressions before showing the dialog. Only an OK result replaces the value and raises a
 * component-changed notification.
 */
using System;
using System.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Reflection;
using C1.Win.TreeView.Design;
using System.Windows.Forms.Design;
using System.Reflection;

namespace C1.Win.TreeView.Design
{
    internal class ExpressionEditorUITypeEditor : UITypeEditor
    {
        private AssemblyLoader _loader;

        public ExpressionEditorUITypeEditor()
        {
            try
            {
                // Any exception while creating the loader is swallowed, so construction never
                // fails and _loader can stay null.
                _loader = new AssemblyLoader("C1.Win.ExpressionEditor", Assembly.GetExecutingAssembly());
            }
            catch (Exception)
            {
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return base.GetEditStyle(context);
            // Without a context or instance the base style is used, so no editor button is
            // offered.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
                return value;

            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null)
                return value;

            C1TreeView tree = context.Instance as C1TreeView;
            // When the instance is not the tree, for example a column, the tree has to be found
            // through the hosting window instead.
            if (tree == null)
            {
                // we'll try to get pointer to the C1TreeView that way 
                Control ctrl = edSvc as Control;
                if (ctrl != null)
                {
                    Control topLev = ctrl.TopLevelControl;
                    if (topLev != null)
                    {
                        // Non-public members are searched too, so an internal Context property on
                        // the top-level form is still found.
                        PropertyInfo pi = topLev.GetType().GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                        if (pi != null)
                        {
                            ITypeDescriptorContext td = pi.GetValue(topLev, null) as ITypeDescriptorContext;
                            if (td != null && td.Instance != null)
                            {
                                tree = td.Instance as C1TreeView;
                            }
                        }
                    }
                }
            }
            if (tree == null)
                return value;

            // ensure the designer has a reference to Editor assembly
            C1TreeViewDesigner.AddExpressionEditorReference(provider);
            tree.TreeModel.Expressions.Attach();

            // get the current expressions
            string[] expressions = value as string[];

            using (Win.TreeView.UI.ExpressionsForm dlg = new Win.TreeView.UI.ExpressionsForm(tree, expressions))
            {
                if (edSvc.ShowDialog(dlg) == DialogResult.OK)
                {
                    // update the expressions
                    string[] expr = dlg.Expressions;
                    // An empty array from the dialog, such as {}, becomes null, so "no
                    // expressions" is always stored as null.
                    if (expr != null && expr.Length == 0)
                        expr = null;
                    value = expr;
                    // On Cancel this is skipped and the original value is returned unchanged.
                    context.OnComponentChanged();
                }
            }

            return value;
        }
    }
}
