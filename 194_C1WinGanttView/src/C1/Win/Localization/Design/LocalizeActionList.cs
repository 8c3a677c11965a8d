using System.ComponentModel.Design;

namespace C1.Win.Localization.Design
{
    /// <summary>
    /// Provides communication between designers of components and the application when it is in design mode.
    /// List of design actions to be handled by the designer (your component).
    /// </summary>
    public class LocalizeActionList : System.ComponentModel.Design.DesignerActionList
    {
        private System.ComponentModel.Design.ComponentDesigner _designer;
        /// <summary>
        /// The base constructor ties this action list to the component whose smart tag shows it.
        /// </summary>
        public LocalizeActionList(System.ComponentModel.IComponent component, ComponentDesigner designer) : base(component)
		{
            this._designer = designer;
		}

		/// <summary>
		/// Defines the items in the smart tag header of the control
		/// </summary>
		/// <returns>DesignerActionItemCollection containing the menu items</returns>
        public override System.ComponentModel.Design.DesignerActionItemCollection GetSortedActionItems()
        {
			DesignerActionItemCollection items = new DesignerActionItemCollection();

            // Add a simple designeractionmethod item to the list of items to return
            items.Add(new DesignerActionMethodItem(
                        this, 	// DesignerActionList
                        "Localize", // Name of the method to call on execution of the menu item
                        DesignLocalizationStrings.Localizer.DesignActionCaption,	// Display text for the menu item
                        true));	// indicator on whether the refresh designer after the method call.


            return items;
        }

        /// <summary>
        /// Handles the Localize designer action.
        /// </summary>
        public void Localize()
        {
        }

        /// <summary>
        /// Handles the Localize designer action.
        /// </summary>
        /// <param name="designer"></param>
        public static void Localize(System.ComponentModel.Design.ComponentDesigner designer)
        {
        }
    }
}
