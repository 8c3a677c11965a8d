#if !MOBILE
using C1.C1Schedule;
using C1.Win.C1Schedule;
using C1.Win.Localization.Design;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Collections;
using SmartAssembly.Attributes;

namespace C1.Win.C1Schedule.Design
{
    [DoNotPruneType]
    class C1TableViewDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        System.ComponentModel.Design.DesignerActionListCollection _actions;
        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new System.ComponentModel.Design.DesignerActionListCollection();
                    _actions.Add(new TableDesignerActionList(Control));
                    _actions.Add(new LocalizeActionList(Control, this));
                    _actions.Add(new AboutActionList(Control));
                }
                return _actions;
            }
        }

        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            base.PreFilterProperties(properties);
            new DesignPropertyFilter().RemoveSelectionMode(properties);
        }
    }
}
#endif
