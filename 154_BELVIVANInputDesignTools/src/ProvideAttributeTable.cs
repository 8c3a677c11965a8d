/*
 * Registers design-time metadata for the Input controls with the Visual Studio designer
 * extensibility API: property categories, property grid visibility, value editors and feature
 * providers. ProvideAttributeTable's hook fills the Builder it inherits, keying every entry by
 * full type name and property name strings. The classes after it are the feature providers that
 * the FeatureAttribute entries name. When the designer creates one of these controls, its
 * initializer lets DefaultInitializer apply the base defaults and then sets or clears size and
 * content. The combo box parent adapter decides which dropped child types a C1ComboBox accepts.
 */
namespace BELVIVAN.Input.DesignTools
{
	#region namespace
    using System.ComponentModel;
    using System.Windows;
    using BELVIVAN.Core.DesignTools;
    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
    using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;

    #endregion

    /// <summary>
    /// Provides design-time support for GaldaZo controls.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Each registration is looked up by string, so a misspelled or renamed type or property is
        /// not caught by the compiler. Calls for the same type can appear in several places, as
        /// C1ComboBox does here and again near the end, and all of them add to the same Builder.
        /// </summary>
        protected override void AttributeTableHook()
        {
            //BELVIVAN.Input.C1TextBoxBase
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TextBoxBase", "Placeholder",
                CategoryAttributeEx.Text, PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)));

            //BELVIVAN.Input.C1MaskedTextBox
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", "Value", ReadOnlyAttribute.Yes);
            // Mask, PromptChar and TextMaskFormat go under the standard Format category so the
            // property grid shows them together. The grid's read-only Value entry above still
            // leaves Value settable in markup.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", "Mask", CategoryAttribute.Format);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", "PromptChar", CategoryAttribute.Format);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", "TextMaskFormat", CategoryAttribute.Format);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", "Placeholder", CategoryAttributeEx.Text);

            // BELVIVAN.Input.C1NumericBox
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", new FeatureAttribute(typeof(InputInitializer)));

            // BrowsableAttribute.No only hides these selection properties from the property grid.
            // They remain ordinary properties that markup or code can set.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "SelectionStart",
                BrowsableAttribute.No);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "SelectionLength",
                BrowsableAttribute.No);

            // The repeat timing settings and the arrow-key option are grouped under the standard
            // Behavior category.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Delay", CategoryAttribute.Behavior);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "HandleUpDownKeys", CategoryAttribute.Behavior);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Interval", CategoryAttribute.Behavior);

            // CategoryAttributeEx.Text comes from the shared core design tools, so these entries
            // sit in a category defined there rather than one of the built-in
            // System.ComponentModel categories.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Format", CategoryAttributeEx.Text);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "IsReadOnly", CategoryAttributeEx.Text);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "TextAlignment", CategoryAttributeEx.Text);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Placeholder", CategoryAttributeEx.Text,
                PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)));

            // The nullability, step, range, validation mode and current value are grouped under
            // Data, next to each other in the grid.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "AllowNull", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Increment", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Minimum", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Maximum", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "RangeValidationMode", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "Value", CategoryAttribute.Data);

            // ShowButtons is the only C1NumericBox entry placed under Appearance.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", "ShowButtons", CategoryAttribute.Appearance);

            // BELVIVAN.Input.C1FilePicker
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", new FeatureAttribute(typeof(InputInitializer)));

            // The current selection and focus state are hidden from the property grid.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "SelectedFile", BrowsableAttribute.No);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "SelectedFiles", BrowsableAttribute.No);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "IsFocused", BrowsableAttribute.No);

            // Multiselect, Filter and FilterIndex sit together under Behavior.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "Multiselect", CategoryAttribute.Behavior);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "Filter", CategoryAttribute.Behavior);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "FilterIndex", CategoryAttribute.Behavior);

            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "TextAlignment", CategoryAttributeEx.Text);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "Placeholder", CategoryAttributeEx.Text,
                PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)));

            // BrowseContent uses the same string editor as the Placeholder entries and is filed
            // under Appearance rather than Text.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "BrowseContent", CategoryAttribute.Appearance,
                PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1FilePicker", "CornerRadius", CategoryAttribute.Appearance);

            // BELVIVAN.Input.C1RangeSlider
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", new FeatureAttribute(typeof(InputInitializer)));

            // Delay and Interval use the same Behavior grouping that C1NumericBox uses for its
            // matching properties.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "Delay", CategoryAttribute.Behavior);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "Interval", CategoryAttribute.Behavior);

            // The range bounds, both thumb values and ValueChange are grouped under Data.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "LowerValue", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "Minimum", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "Maximum", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "UpperValue", CategoryAttribute.Data);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "ValueChange", CategoryAttribute.Data);

            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1RangeSlider", "Orientation", CategoryAttribute.Layout);

            // BELVIVAN.Input.C1DropDown
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1DropDown", new FeatureAttribute(typeof(DropDownInitializer)));

            // C1SplitButton and C1DropDownButton share DropDownInitializer with C1DropDown. New
            // instances of all three therefore start at 23 by 120 with no Content.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1SplitButton", new FeatureAttribute(typeof(DropDownInitializer)));

            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1DropDownButton", new FeatureAttribute(typeof(DropDownInitializer)));

            // Only C1DropDown gets these Layout category entries. The two button types get only
            // the initializer here.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1DropDown", "DropDownDirection", CategoryAttribute.Layout);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1DropDown", "DropDownHeight", CategoryAttribute.Layout);
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1DropDown", "DropDownWidth", CategoryAttribute.Layout);

            // BELVIVAN.Input.C1ComboBox
            // Workaround for ModelProperty.IsVisible problem:
            // The Combobox items are children elements, but are hidden because of property visibility
            // because C1ComboBox.ItemsSource is of type object, that is not supported to be shown inline
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1ComboBox", new FeatureAttribute(typeof(ComboBoxParentAdapter)));
            // The combo box also gets InputInitializer, so a new one starts at 23 by 120 like the
            // other single-line inputs.
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1ComboBox", new FeatureAttribute(typeof(InputInitializer)));
            // This initializer is attached to the item type, not the combo box, so it runs for
            // each C1ComboBoxItem the designer creates.
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1ComboBoxItem", new FeatureAttribute(typeof(ComboBoxItemInitializer)));
            // NewItemTypesAttribute limits the collection editor's add list to C1ComboBoxItem, the
            // same type that ComboBoxParentAdapter accepts as a child.
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1ComboBox", "Items", BrowsableAttribute.Yes, CategoryAttribute.Data,
                new NewItemTypesAttribute("BELVIVAN.Input.C1ComboBoxItem"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1ComboBox", "Placeholder", CategoryAttributeEx.Text,
                PropertyValueEditor.CreateEditorAttribute(typeof(UntypedStringEditor)));

            // TagEditorInitializer gives a new tag editor a larger default size than the
            // single-line inputs.
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1TagEditor", new FeatureAttribute(typeof(TagEditorInitializer)));

            // These categories are built from the name "Common" instead of a static
            // CategoryAttribute member, so they match any other category created with that exact
            // string.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", "DisplayMode", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", "PlaceHolder", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", "Separator", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", "Text", new CategoryAttribute("Common"));

            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", "Tag", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", "TagStyle", new CategoryAttribute("Appearance"));

            // Tags is hidden in several ways at once. It is left out of the property grid, it is
            // not design-time visible, DesignerSerializationVisibility.Hidden keeps the designer
            // from writing it into markup, and EditorBrowsableState.Never keeps it out of code
            // completion.
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1TagEditor", "Tags", BrowsableAttribute.No, new DesignTimeVisibleAttribute(false),
                DesignerSerializationVisibilityAttribute.Hidden, BrowsableAttribute.No,
                new EditorBrowsableAttribute(EditorBrowsableState.Never));


            // C1Tag has no initializer or feature entries here; only its editability properties
            // are grouped under Common.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1Tag", "IsEditable", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1Tag", "IsEditable", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1Tag", "IsTagEditable", new CategoryAttribute("Common"));

            // MultiSelectInitializer gives C1MultiSelect the same 40 by 160 starting size as the
            // tag editor.
            this.Builder.AddCustomAttributes(
                "BELVIVAN.Input.C1MultiSelect", new FeatureAttribute(typeof(MultiSelectInitializer)));

            // Most C1MultiSelect properties share the single Common category, from binding paths
            // and selection through captions, sizes and text.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "DisplayMemberPath", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "CheckedMemberPath", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "DisabledMemberPath", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectedValuePath", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectedIndex", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectedItem", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectedItems", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectedValue", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectionMode", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "DisplayMode", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "SelectAllCaption", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "UnSelectAllCaption", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "MaxDropDownHeight", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "MaxDropDownWidth", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "MaxHeaderItems", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "PlaceHolder", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "Text", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "Separator", new CategoryAttribute("Common"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "AutoCompleteMode", new CategoryAttribute("Common"));

            // The remaining visual switches and the caption style go under Appearance.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "CaptionStyle", new CategoryAttribute("Appearance"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "IsHeaderFormatVisible", new CategoryAttribute("Appearance"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "ShowCheckBoxes", new CategoryAttribute("Appearance"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MultiSelect", "ShowSelectAll", new CategoryAttribute("Appearance"));

            // Two separate suggested-action providers are registered for C1ComboBox alongside its
            // parent adapter and initializer. Each DocumentationAttribute attaches a help page to
            // its control type.
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1ComboBox", new FeatureAttribute(typeof(ComboBoxBindingSuggestedActionProvider)));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1ComboBox", new FeatureAttribute(typeof(ComboBoxSuggestedActionProvider)));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1ComboBox", new DocumentationAttribute("https://docs.example/wpf/input/combobox.html"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", new FeatureAttribute(typeof(NumericBoxSuggestedActionProvider)));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1NumericBox", new DocumentationAttribute("https://docs.example/wpf/input/numericbox.html"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", new FeatureAttribute(typeof(MaskedTextBoxSuggestedActionProvider)));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1MaskedTextBox", new DocumentationAttribute("https://docs.example/wpf/input/maskedtextbox.html"));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", new FeatureAttribute(typeof(TagEditorSuggestedActionProvider)));
            this.Builder.AddCustomAttributes("BELVIVAN.Input.C1TagEditor", new DocumentationAttribute("https://docs.example/wpf/input/tageditor.html"));
        }
    }

    //BELVIVAN.Input.C1ComboBox
    class ComboBoxParentAdapter : ItemsControlParentAdapter
    {
        /// <summary>
        /// Returns true only when the child identifier is a TypeDefinition whose full name is
        /// exactly C1ComboBoxItem. Any other identifier kind returns false because the cast yields
        /// null. Types derived from C1ComboBoxItem also return false, since only the full name
        /// string is compared.
        /// </summary>
        public override bool CanParent(
            ModelItem parent, TypeIdentifier childType)
        {
            var td = childType as TypeDefinition;
            return td != null && td.FullName == "BELVIVAN.Input.C1ComboBoxItem";
        }
    }

    /// <summary>
    /// Designer initializer for C1ComboBoxItem that strips explicit size and alignment, so items
    /// added in the designer fit the combo box layout.
    /// </summary>
    class ComboBoxItemInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // Base defaults run first and the four clears follow. In the reverse order, anything
            // the base applied to these properties would survive.
            base.InitializeDefaults(item);
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }

    /// <summary>
    /// Shared initializer for the single-line inputs (numeric box, file picker, range slider, combo
    /// box) and the base of DropDownInitializer.
    /// </summary>
    class InputInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            // The literals are doubles because SetValue takes an object, and an int literal would
            // box as Int32 rather than the double that WPF Height and Width hold.
            item.Properties["Height"].SetValue(23d);
            item.Properties["Width"].SetValue(120d);
        }
    }

    /// <summary>
    /// Reuses the 23 by 120 sizing from InputInitializer, then empties Content.
    /// </summary>
    class DropDownInitializer : InputInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // The base call must come first so the size is applied. The Content clear then runs on
            // the fully initialized item.
            base.InitializeDefaults(item);

            // Clearing removes any local Content value, so a new drop-down, split button or
            // drop-down button starts without content set in markup.
            item.Properties["Content"].ClearValue();
        }
    }

    class TagEditorInitializer : DefaultInitializer
    {
        /// <summary>
        /// Gives a new C1TagEditor a 40 by 160 starting size after the base defaults.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            item.Properties["Height"].SetValue(40d);
            item.Properties["Width"].SetValue(160d);
        }
    }

    class MultiSelectInitializer : DefaultInitializer
    {
        /// <summary>
        /// Same sizing as TagEditorInitializer, kept as a separate class so each control type
        /// registers its own feature type.
        /// </summary>
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);

            item.Properties["Height"].SetValue(40d);
            item.Properties["Width"].SetValue(160d);
        }
    }
}
