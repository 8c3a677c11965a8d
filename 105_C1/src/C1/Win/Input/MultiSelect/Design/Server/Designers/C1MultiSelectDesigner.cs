/*
 * Design-time designer for the C1MultiSelect control. Initialize keeps a typed reference to the
 * control, and InitializeNewComponent clears its Text after the base defaults are applied, so a
 * newly dropped control starts with no text. ActionLists adds a smart-tag command after the
 * inherited actions, and that command opens the property editor for Items. The nested action list
 * holds the designer so its command can call back into the designer's InvokePropertyEditor.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Framework;
using C1.Win;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Input.MultiSelect.Design;
using C1.Win.Input.MultiSelect.Localization;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using SmartAssembly.Attributes;

namespace C1.Win.Input.MultiSelect.Design.Server.Designers
{
    internal class C1MultiSelectDesigner : C1ControlDesigner
    {
        internal C1MultiSelect MultiSelect { get; private set; }

        public override void Initialize(IComponent component)
        {
            // The cast throws if the designer is attached to anything other than a C1MultiSelect.
            MultiSelect = (C1MultiSelect)component;
            base.Initialize(component);
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // The lookup by name returns null when the component has no property called Text.
            var textPropertyDescriptor = TypeDescriptor.GetProperties(Component)["Text"];
            // Text is cleared only when it is a writable string property shown in the property
            // grid; otherwise the value from base initialization stays.
            if (textPropertyDescriptor != null && textPropertyDescriptor.PropertyType == typeof(string)
                                               && !textPropertyDescriptor.IsReadOnly
                                               && textPropertyDescriptor.IsBrowsable)
            {
                // Runs after base.InitializeNewComponent, so it replaces any Text value that base
                // initialization assigned.
                textPropertyDescriptor.SetValue(Component, string.Empty);
            }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection is built on each read, with the inherited lists first and this
                // designer's list appended after them.
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new MultiSelectActionList(this));
                return list;
            }
        }

        internal class MultiSelectActionList : DesignerActionList
        {
            C1MultiSelectDesigner _designer;

            public MultiSelectActionList(C1MultiSelectDesigner designer) : base(designer.Component)
            {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection();
                // The "EditItems" member name must match the method below, which is looked up by
                // name; the final true also exposes the command as a designer verb.
                items.Add(new DesignerActionMethodItem(this, "EditItems", DesignStrings.EditItems, "Behavior", true));
                return items;
            }

            /// <summary>
            /// Called only by name through the action item, so it has no direct callers in code.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void EditItems()
            {
                // Opens the designer's editor for the control's Items property.
                _designer.InvokePropertyEditor("Items");
            }
        }
    }
}
