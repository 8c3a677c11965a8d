/*
 * Provides a modal property-grid editor for a 3D view. It opens the chart wizard on tab index 2
 * for the view's chart, then collapses the grid entry and restores the chart's Repaint setting.
 * The original value is always returned.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class Chart3DViewEditor : UITypeEditor
    {
        IWindowsFormsEditorService edSvc = null;
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context instance, a provider, the forms editor service, or a view whose
            // area and chart are set, the value comes back untouched.
            if (context != null && context.Instance != null && provider != null)
            {

                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    Chart3DView v = null;
                    if (value is Chart3DView)
                        v = (Chart3DView)value;
                    if (v != null && v.m_area != null && v.m_area.mChart != null)
                    {
                        // Saved before the wizard runs and written back afterwards, whatever the
                        // dialog result.
                        bool old_rep = v.m_area.mChart.Repaint;
                        DialogResult res = edSvc.ShowDialog(ChartDesigner.CreateWizard(v.m_area.mChart, 2));
                        c1PreorderedReadOnlyCollectionEditor.CollapseGridEntry(context);

                        v.m_area.mChart.Repaint = old_rep;
                    }
                }
            }
            return value;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
