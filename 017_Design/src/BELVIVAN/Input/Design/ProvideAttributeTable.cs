/*
 * Registers design-time metadata for the multi-select, check-list and tag-editor controls and for
 * their item and tag types. It names types through the base class helpers, tells the collection
 * editor which item type Items accepts, and groups properties into Common and Appearance
 * categories in the property grid. It also attaches DefaultInitializer subclasses through
 * FeatureAttribute, so the designer gives a newly created control a default size. All registration
 * happens in AttributeTableHook, an override of the base class; the nested initializers run only
 * when a control instance is created on the design surface.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows;
using System.Resources;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace BELVIVAN.Input.Design 
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Type and property names are plain strings, so renaming a property on a control means
        /// updating its entry here as well.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main("C1MultiSelect");
            Main("C1CheckList");
            Main("C1TagEditor");

            Part("C1CheckListItem");

            NoBrowsable("C1Tag");

            // Makes the collection editor for Items offer C1CheckListItem, named by its full type
            // name.
            AddCustomAttributes("C1MultiSelect", "Items", new NewItemTypesAttribute("BELVIVAN.Input.C1CheckListItem"));

            // Ties MultiSelectInitializer to the control, so new instances get the default size
            // set there.
            AddCustomAttributes("C1MultiSelect", new FeatureAttribute(typeof(MultiSelectInitializer)));

            // CategoryAttribute puts each property under the named group in the property grid:
            // Common holds binding, selection and text properties, and Appearance holds the visual
            // ones.
            AddCustomAttributes("C1MultiSelect", "DisplayMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "CheckedMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "DisabledMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedValuePath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedIndex", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedItem", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedItems", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedValue", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectionMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "DisplayMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectAllCaption", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "UnSelectAllCaption", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "MaxDropDownHeight", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "MaxDropDownWidth", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "MaxHeaderItems", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "PlaceHolder", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "Text", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "Separator", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "AutoCompleteMode", new CategoryAttribute("Common"));

            AddCustomAttributes("C1MultiSelect", "CaptionStyle", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1MultiSelect", "IsHeaderFormatVisible", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1MultiSelect", "ShowCheckBoxes", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1MultiSelect", "ShowSelectAll", new CategoryAttribute("Appearance"));

            // Uses the same item type as C1MultiSelect, and the check list then categorizes only a
            // subset of the multi-select's properties.
            AddCustomAttributes("C1CheckList", "Items", new NewItemTypesAttribute("BELVIVAN.Input.C1CheckListItem"));

            AddCustomAttributes("C1CheckList", new FeatureAttribute(typeof(CheckListInitilizer)));

            AddCustomAttributes("C1CheckList", "DisplayMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "CheckedMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "DisabledMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "SelectedItem", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "SelectedItems", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "SelectionMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "SelectAllCaption", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "UnSelectAllCaption", new CategoryAttribute("Common"));

            AddCustomAttributes("C1CheckList", "CaptionStyle", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1CheckList", "ShowCheckBoxes", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1CheckList", "ShowSelectAll", new CategoryAttribute("Appearance"));

            // The tag editor registers no Items item type, only its initializer and categories.
            AddCustomAttributes("C1TagEditor", new FeatureAttribute(typeof(TagEditorInitializer)));
            AddCustomAttributes("C1TagEditor", "DisplayMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "PlaceHolder", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "Separator", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "Text", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "Tag", new CategoryAttribute("Common"));

            AddCustomAttributes("C1TagEditor", "TagStyle", new CategoryAttribute("Appearance"));

            // C1Tag gets no initializer, only categories for its editability properties.
            AddCustomAttributes("C1Tag", "IsEditable", new CategoryAttribute("Common"));
            AddCustomAttributes("C1Tag", "IsEditable", new CategoryAttribute("Common"));
            AddCustomAttributes("C1Tag", "IsTagEditable", new CategoryAttribute("Common"));
        }

        /// <summary>
        /// Gives a new multi-select a size of 120 wide by 33 high, the same as the tag editor.
        /// </summary>
        private class MultiSelectInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                // The base defaults run first, so the Height and Width set afterwards are the
                // final values.
                base.InitializeDefaults(item);
                // The d suffix makes the boxed value a double, which matches WPF Height and Width;
                // an int literal would box as Int32.
                item.Properties["Height"].SetValue(33d);
                item.Properties["Width"].SetValue(120d);
            }
        }

        /// <summary>
        /// Sets a larger default than the other two controls, 200 wide by 100 high.
        /// </summary>
        private class CheckListInitilizer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].SetValue(100d);
                item.Properties["Width"].SetValue(200d);
            }
        }

        /// <summary>
        /// Uses the same 120 by 33 default as MultiSelectInitializer.
        /// </summary>
        private class TagEditorInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].SetValue(33d);
                item.Properties["Width"].SetValue(120d);
            }
        }
    }
}
