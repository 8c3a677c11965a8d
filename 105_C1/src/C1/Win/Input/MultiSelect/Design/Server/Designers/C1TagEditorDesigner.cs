/*
 * Design-time designer for the C1TagEditor control, following the same pattern as the multi-select
 * designer. Initialize stores the typed control, and InitializeNewComponent empties its Text once
 * base defaults have been set. ActionLists keeps the inherited smart-tag actions and adds one
 * command that opens the Tags property editor. The nested list keeps a reference to the designer
 * to reach InvokePropertyEditor.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using C1.Win.Input.MultiSelect.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Input.MultiSelect.Design.Server.Designers
{
    internal class C1TagEditorDesigner : C1ControlDesigner
    {
        internal C1TagEditor TagEditor { get; private set; }

        public override void Initialize(IComponent component)
        {
            // Throws on the cast when the component is not a C1TagEditor.
            TagEditor = (C1TagEditor)component;
            base.Initialize(component);
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // Yields null when the component has no Text property, which the check below handles.
            var textPropertyDescriptor = TypeDescriptor.GetProperties(Component)["Text"];
            // Text is only reset when it is a string, not read-only, and browsable; any other case
            // leaves the base value in place.
            if (textPropertyDescriptor != null && textPropertyDescriptor.PropertyType == typeof(string)
                                               && !textPropertyDescriptor.IsReadOnly
                                               && textPropertyDescriptor.IsBrowsable)
            {
                // Because this comes after the base call, the new control ends up with empty text
                // regardless of what the base set.
                textPropertyDescriptor.SetValue(Component, string.Empty);
            }
        }

        #region ** ActionLists
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Rebuilt on every access: inherited action lists come first, then the tag-editor
                // list.
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);
                list.Add(new TagEditorActionList(this));
                return list;
            }
        }

        internal class TagEditorActionList : DesignerActionList
        {
            C1TagEditorDesigner _designer;

            public TagEditorActionList(C1TagEditorDesigner designer) : base(designer.Component)
            {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection();
                // "EditTags" must match the method name below; the last argument also lists the
                // command as a designer verb.
                items.Add(new DesignerActionMethodItem(this, "EditTags", DesignStrings.EditTags, "Behavior", true));
                return items;
            }

            /// <summary>
            /// Invoked only by name from the action item above.
            /// </summary>
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate()]
            public void EditTags()
            {
                // Opens the editor for the control's Tags property.
                _designer.InvokePropertyEditor("Tags");
            }
        }
        #endregion

    }
}
