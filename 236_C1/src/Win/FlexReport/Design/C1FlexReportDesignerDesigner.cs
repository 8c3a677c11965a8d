using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// The designer for C1FlexReportDesigner.
	/// </summary>
    internal class C1FlexReportDesignerDesigner : ControlDesigner
    {
        #region Intializers

		/// <summary>
		/// This method is called when the designer is initialized.  Items
		/// such as the verbs are normally added here.
		/// </summary>
		/// <param name="component">The C1FlexReportDesigner object
		/// that is creating this designer.</param>
		public override void Initialize(IComponent component)
		{
			// The About verb calls ShowAboutBox through reflection, so any component type that has
			// a public parameterless ShowAboutBox works. It does nothing if there is none.
			base.Initialize (component);

			string aboutText = string.Format(DesignStrings.C1FlexReport.AboutFmt, component.GetType().Name);
			Verbs.Add(new DesignerVerb(aboutText, ShowAboutBox));
		}

		#endregion

		#region Event handlers

		void ShowAboutBox(object sender, EventArgs e)
		{
			MethodInfo mi = Component.GetType().GetMethod("ShowAboutBox");
			if(mi != null)
			{
				mi.Invoke(Component, null);
			}
		}

		#endregion
	}
}
