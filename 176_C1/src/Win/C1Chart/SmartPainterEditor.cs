/*
 * Opens the modal SmartPainterForm, either from the property grid for a SmartPainter value or
 * directly for a chart through the static ShowDialog. EditValue hands the form the painter's _sp
 * object and the chart from GetChart. It then returns the same value object, so any change must be
 * made to that object in place rather than by replacing the value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.VisualEffects;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Chart
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class SmartPainterEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc = null;

		/// <summary>
		/// Returns null unless the instance is a C1Chart; being virtual, it lets derived editors
		/// map other instances to their chart.
		/// </summary>
		protected virtual C1Chart GetChart(object obj)
		{
			if (obj is C1Chart)
				return (C1Chart)obj;
			return null;
		}

        // Edit value (mouse clicked on ...-button)
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
			// see whether we have all the necessary parameters
			if(context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
				{
					SmartPainter sp = value as SmartPainter;
					if (sp != null)
					{
						SmartPainterForm frmSP = new SmartPainterForm(sp._sp, context, this.GetChart(context.Instance));
						edSvc.ShowDialog(frmSP);
						frmSP.Dispose();
						// Raised after every close of the dialog, whatever its result, so the
						// designer records a change.
						context.OnComponentChanged();
					}
				}
			}

			return value;
        }

        // Indicates whether the UITypeEditor provides a form-based (modal) dialog, 
        // drop down dialog, or no UI dialog. 
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            else
                return base.GetEditStyle(context);
        }

		public static DialogResult ShowDialog(object parent, C1Chart chart)
		{
			DialogResult dr;
			// Without a chart no form is shown and Ignore is returned.
			if (chart != null)
			{
				using (SmartPainterForm frmSP = new SmartPainterForm(chart.SmartPainterEngine, chart))
				{
					dr = frmSP.ShowDialog();
				}
			}
			else
				return DialogResult.Ignore;
			return dr;
		}
	}
}
