/*
 * Supplies the design-time designer for the navigator control and adds a smart-tag action list
 * after the base designer's lists. The nested action list reads the control back through its own
 * Component. It exposes a DataSource property and an EditItems method, which the designer surface
 * finds by the names given in the action items. Setting DataSource goes back through the
 * designer's SetPropertyValue, and EditItems opens the property editor for Items.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Input.DbNavigator.Localization;
using Microsoft.DotNet.DesignTools.Designers;
using SmartAssembly.Attributes;
using System.Collections.Generic;

namespace C1.Win.Input.DbNavigator.Design.Server.Designers
{
    // It needs to match the same namespace as when the control is hard-referenced.
    internal class C1DbNavigatorDesigner : C1ControlDesigner
    {
        private C1DbNavigator _navigator;

        public override void Initialize(IComponent component)
        {
            // The cast throws InvalidCastException for any component that is not the navigator,
            // before the base designer is initialized.
            _navigator = (C1DbNavigator)component;
            base.Initialize(component);
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // These regular actions list need to be added first.
                var actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                // A new action list wrapping this designer is created on every read of
                // ActionLists, so no list instance is shared between reads.
                actionLists.Add(new DbNavigatorActionList(this));
                return actionLists;
            }
        }

        internal class DbNavigatorActionList : DesignerActionList
        {
            private C1DbNavigatorDesigner _designer;

            public DbNavigatorActionList(C1DbNavigatorDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            //C1DbNavigator Control
            public C1DbNavigator Navigator
            {
                get { return (C1DbNavigator)Component; }
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection();

                // The strings "DataSource" and "EditItems" must match the property and method
                // names below, because the items are bound to those members by name.
                // RelatedComponent ties the property item to the navigator.
                items.Add(new DesignerActionPropertyItem(
                    "DataSource",
                    DesignStrings.StrChooseDataSource,
                    null,
                    null)
                { RelatedComponent = Navigator });
                items.Add(new DesignerActionMethodItem(this, "EditItems", DesignStrings.StrEditItems, "Behavior", true));

                return items;
            }

            // These members are invoked late-bound by name, so they must not be obfuscated.
            [Obfuscation(Exclude = true), DoNotObfuscate]
            public void EditItems()
            {
                _designer.EditItems(null, EventArgs.Empty);
            }

            [AttributeProvider(typeof(IListSource)), Obfuscation(Exclude = true), DoNotObfuscate]
            public object DataSource
            {
                get { return Navigator.DataSource; }
                set
                {
                    // Goes through the designer instead of assigning Navigator.DataSource
                    // directly, and passes a description string for the change.
                    _designer.SetPropertyValue(value, "DataSource", "Set DataSource");
                }
            }
        }

        public void EditItems(object sender, EventArgs e)
        {
            // Shared with the action list's EditItems, which calls it with null and
            // EventArgs.Empty.
            InvokePropertyEditor("Items");
        }
    }
}
