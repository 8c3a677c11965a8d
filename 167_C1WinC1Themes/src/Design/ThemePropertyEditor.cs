/*
 * UITypeEditor that edits a theme-name string property through a resizable drop-down holding
 * ThemePropertyEditorControl. Before showing the list, it asks the DTE wrapper for the active
 * project and, if the project is valid, refreshes the design-time themes from it. The list is then
 * filled with those themes, and the chosen name is returned when the drop-down closes.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes.Design
{
	public class ThemePropertyEditor : System.Drawing.Design.UITypeEditor
	{
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}

		public override bool IsDropDownResizable
		{
			get { return true; }
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a provider or an editor service, the drop-down cannot be shown, so the value
			// is returned unchanged.
			if (provider == null) return value;

			// VS-specific
			//
			System.Windows.Forms.Design.IWindowsFormsEditorService service = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
			if (service == null) return value;


			C1.Design.DTE env = default(C1.Design.DTE);
			if (C1.Design.DTE.Initialize(provider, ref env))
			{
				C1.Design.Project proj = env.ActiveProject;
				if (proj.IsValid)
				{
					C1ThemeControllerDesigner.RefreshDesignTimeThemes(proj);
				}
			}
			// end of VS-specific

			using (ThemePropertyEditorControl control = new ThemePropertyEditorControl())
			{
				// The "(default)" entry is hidden only for a property named ApplicationTheme;
				// every other property offers it.
				if (context.PropertyDescriptor != null && context.PropertyDescriptor.Name == "ApplicationTheme")
				{
					control.ShowDefaultTheme = false;
				}
				else
				{
					control.ShowDefaultTheme = true;
				}

				control.EditorService = service;
				control.Value = value as string;

				// DropDownControl blocks until the drop-down closes, for example on a click in the
				// list, so Value then holds the selection.
				service.DropDownControl(control);
				return control.Value;
			}
		}
	}
}
