using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.Gauge.Design
{
    /// <summary>
    /// Provides a list of the links for the Smart Tag menu of the component in the designer.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    class C1BulletGraphActionList : DesignerActionList
    {
        private DesignerActionUIService _designerActionUIservice = null;
		private C1BulletGraphDesigner _designer;
		private C1BulletGraph _graph;
        private DesignerActionItemCollection _actions;

		/// <summary>
		/// Initializes a new instance of the C1BulletGraphActionList class.
		/// </summary>
		/// <param name="designer"></param>
        public C1BulletGraphActionList(C1BulletGraphDesigner designer) : base(designer.Component)
		{
            _designer = designer;
            _graph = designer.Component as C1BulletGraph;
            // Taken here but never read in this class.
            _designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }

        /// <summary>
        /// Value Property
        /// </summary>
        public double Value
        {
            // Reads straight from the control, so the panel shows the current value.
            get
            {
                return _graph.Value;
            }
            set
            {
                // Routed through the designer instead of assigning _graph.Value, so the edit is
                // tracked for undo and saved; if no change service is present, the value is left
                // as it was.
                _designer.SetProperty("Value", value);
            }
        }

        /// <summary>
        /// Show About Dialog
        /// </summary>
        public void ShowAboutBox()
        {
            _graph.ShowAboutBox();
        }

        /// <summary>
        /// Returns the collection of DesignerActionItem objects stored in the list.
        /// </summary>
        /// <returns></returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();

                // The name "Value" must match the Value property of this class, because the panel
                // finds it by reflection; "Data" is the category the item is grouped under.
                _actions.Add(new DesignerActionPropertyItem("Value", C1.Win.Gauge.Localization.DesignStrings.Action.BulletGraph.Value,
                    "Data", C1.Win.Gauge.Localization.DesignStrings.Action.BulletGraph.ValueDescription));

                // "ShowAboutBox" must match the public method above, which is found by reflection;
                // the caption matches the designer verb.
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1BulletGraphDesigner.GetAboutVerbCaption(_graph.GetType().Name)));
            }
            return _actions;
        }
    }

}
