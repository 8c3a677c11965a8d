/*
 * Design-time control designer that, after base initialization, adds one designer verb whose
 * handler opens an about box for the designed component.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1ReportDesigner;
using C1.Win.C1ReportDesigner.Design;
using C1.Util.Licensing;

namespace  C1.Win.C1ReportDesigner.Design
{
	public class ReportDesignerDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize (component);

            // Runs after base.Initialize so that Component is already set when the verb's handler
            // uses it.
            this.Verbs.Add(new DesignerVerb(Strings.ReportDesignerDesigner.About, new EventHandler(this.ShowAboutBox)));
        }

        void ShowAboutBox(object sender, EventArgs e)
        {
            ProviderInfo.ShowAboutBox(this.Component);
        }
    }
}
