/*
 * Design-time base for the toolkit's components. Initialize adds a designer verb labelled with the
 * component's type name; the verb calls the component's public AboutBox method through reflection.
 * The ActionLists getter appends a plain DesignerActionList for the component to the base lists.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit.Design
{
    /// <summary>
    /// BaseDesigner's designer action specifically.
    /// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BaseDesigner : ComponentDesigner
	{
        /// <summary>
        /// Initialize the component.
        /// </summary>
        /// <param name="component"></param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
            string text = string.Format(DesignStrings.About, component.GetType().Name);
            this.Verbs.Add(new DesignerVerb(text, ShowAboutBox));
        }

	    private void ShowAboutBox(object sender, EventArgs e)
	    {
	        try
	        {
                // Any failure is swallowed, so the verb then does nothing. This includes a
                // component without a parameterless AboutBox, where GetMethod returns null.
                this.Component.GetType().GetMethod("AboutBox").Invoke(this.Component, null);
	        }
	        catch
	        { }	        
	    }

	    /// <summary>
    /// Gets the collection of DesignerActionList objects for the current component.
    /// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = base.ActionLists;
				actionLists.Add(new DesignerActionList(this.Component));
				return actionLists;
			}
		}
	}
}
