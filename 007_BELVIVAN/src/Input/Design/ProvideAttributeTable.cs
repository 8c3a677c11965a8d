/*
 * Builds the design-time metadata that the WPF designer reads for the multi-select, check-list and
 * tag-editor controls. AttributeTableHook overrides a base-class hook. It first passes each
 * control type to the base class's registration helpers, then attaches attributes. These
 * attributes give the item type offered for the Items collections, a feature attribute linking
 * each top-level control to a nested initializer, and a category for each listed property so the
 * property grid groups it. The three nested initializers run when the designer creates a new
 * instance and give it a starting Height and Width.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BELVIVAN.Controls.Design;

enum HostType
{
    Expression,
    VisualStudio,
}

namespace BELVIVAN.Input.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1MultiSelect>();
            Main<C1CheckList>();
            Main<C1TagEditor>();
            Part<C1CheckListItem>();
            NoBrowsable<C1Tag>();

            // NewItemTypesAttribute makes the designer's collection editor for Items offer
            // C1CheckListItem as the type to add, so items authored in the designer become
            // check-list items.
            AddCustomAttributes<C1MultiSelect>(
                 x => x.Items, new NewItemTypesAttribute(typeof(C1CheckListItem)));

            // FeatureAttribute links the initializer type to C1MultiSelect, so the designer runs
            // MultiSelectInitializer when it creates a new instance of that control.
            AddCustomAttributes<C1MultiSelect>(
                new FeatureAttribute(typeof(MultiSelectInitializer)));


            // CategoryAttribute only changes where the property is grouped in the property grid.
            // Properties that share the exact same category string appear together, which is why
            // "Common" and "Appearance" are spelled identically for every control here.
            AddCustomAttributes<C1MultiSelect>(x => x.DisplayMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.CheckedMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.DisabledMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedValuePath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedIndex, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedItem, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedItems, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedValue, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectionMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.DisplayMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.UnSelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.MaxDropDownHeight, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.MaxDropDownWidth, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.MaxHeaderItems, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.PlaceHolder, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.Text, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.Separator, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.AutoCompleteMode, new CategoryAttribute("Common"));
            // The visual options of this control go under the Appearance category rather than
            // Common.
            AddCustomAttributes<C1MultiSelect>(x => x.CaptionStyle, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1MultiSelect>(x => x.IsHeaderFormatVisible, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1MultiSelect>(x => x.ShowCheckBoxes, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1MultiSelect>(x => x.ShowSelectAll, new CategoryAttribute("Appearance"));

            // C1CheckList gets the same item-type and category treatment as C1MultiSelect, but for
            // a smaller set of properties.
            AddCustomAttributes<C1CheckList>(
                x => x.Items, new NewItemTypesAttribute(typeof(C1CheckListItem)));

            // The type name is used exactly as the nested class below spells it; renaming one
            // without the other breaks the build.
            AddCustomAttributes<C1CheckList>(
                new FeatureAttribute(typeof(CheckListInitilizer)));

            AddCustomAttributes<C1CheckList>(x => x.DisplayMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.CheckedMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.DisabledMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectedItem, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectedItems, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectionMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.UnSelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.CaptionStyle, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1CheckList>(x => x.ShowCheckBoxes, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1CheckList>(x => x.ShowSelectAll, new CategoryAttribute("Appearance"));

            // C1TagEditor has no Items attribute here, only an initializer and categories.
            AddCustomAttributes<C1TagEditor>(
                new FeatureAttribute(typeof(TagEditorInitializer)));

            AddCustomAttributes<C1TagEditor>(x => x.DisplayMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.PlaceHolder, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.Separator, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.Text, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.Tag, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.TagStyle, new CategoryAttribute("Appearance"));

            // The editability properties of C1Tag are grouped under Common.
            AddCustomAttributes<C1Tag>(x => x.IsEditable, new CategoryAttribute("Common"));
            AddCustomAttributes<C1Tag>(x => x.IsEditable, new CategoryAttribute("Common"));
            AddCustomAttributes<C1Tag>(x => x.IsTagEditable, new CategoryAttribute("Common"));
        }

        /// <summary>
        /// Gives a newly created C1MultiSelect a starting size of 120 wide by 33 high.
        /// </summary>
        class MultiSelectInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                // The base defaults are applied first, so the size set afterwards wins over any
                // Height or Width the base initializer sets.
                base.InitializeDefaults(item);
                // The d suffix boxes the value as a double, which matches the double type of the
                // framework Height and Width properties.
                item.Properties["Height"].SetValue(33d);
                item.Properties["Width"].SetValue(120d);
            }
        }


        /// <summary>
        /// A newly created C1CheckList starts at 200 wide by 100 high, larger than the other two
        /// controls.
        /// </summary>
        class CheckListInitilizer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].SetValue(100d);
                item.Properties["Width"].SetValue(200d);
            }
        }

        /// <summary>
        /// A newly created C1TagEditor starts at the same 120 by 33 size as C1MultiSelect.
        /// </summary>
        class TagEditorInitializer : DefaultInitializer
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
