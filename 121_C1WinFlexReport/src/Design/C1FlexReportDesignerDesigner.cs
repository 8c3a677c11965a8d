/*
 * Adds an About verb to the designer's context menu, labelled with the component's type name;
 * choosing it calls the component's public ShowAboutBox method through reflection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms.Design;


namespace C1.Win.FlexReport.Design
{
	internal class C1FlexReportDesignerDesigner : ControlDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			string designerAboutText = string.Format(DesignStrings.C1FlexReport.AboutFmt, component.GetType().Name);
			Verbs.Add(new DesignerVerb(designerAboutText, new EventHandler(ShowAboutBox)));
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
            // Looked up by name only: if the component has no public ShowAboutBox the verb
            // silently does nothing, and Invoke passes no arguments.
            MethodInfo method = Component.GetType().GetMethod("ShowAboutBox");
            if (method != null)
			{
                method.Invoke(Component, null);
			}
		}
	}
}
