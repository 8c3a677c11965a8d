/*
 * Supplies design-time metadata for the data grid, its column types and its row type by overriding
 * one hook inherited from ProvideAttributeTableBase. The hook first sorts 23 visual type names
 * into four kinds through the inherited Main, Part, NoBrowsable and BasicBlendOnly helpers. It
 * then attaches System.ComponentModel attributes to whole types or to single properties named by
 * string. Category attributes group properties in the property grid, BrowsableAttribute.No hides
 * them, and a later block adds DesignerSerializationVisibility.Hidden so that values are not
 * serialized. A final call attaches a FeatureAttribute that names
 * GenerateInlineColumnsContextMenuProvider to the grid type. Because almost every target is a
 * string, the compiler does not catch a renamed type or property in the control library.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility;

namespace BELVIVAN.DataGrid.Design
{
    /// <summary>
    /// Declares nothing of its own but the override below; Main, Part, NoBrowsable, BasicBlendOnly,
    /// AddCustomAttributes and Builder are called unqualified, so they come from the base class.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Runs as one flat sequence with no branches or loops, so every registration below is made
        /// on every call. Adding metadata means adding a call in the matching section: short type
        /// names such as "C1DataGrid" go to the AddCustomAttributes helper, and namespace-qualified
        /// names go to Builder.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // 1. Objects: component names
            Main("C1DataGrid");
            // Part receives seven presenter names: CellPresenter, ColumnHeaderPresenter,
            // FocusPresenter, GroupRowPresenter, NewRowPresenter, RowHeaderPresenter and
            // RowPresenter.
            Part("DataGridCellPresenter");
            // NoBrowsable receives ten panel, presenter and button names. They are interleaved
            // with the Part entries in near-alphabetical order rather than grouped by kind, so
            // check the helper name on each line when editing.
            NoBrowsable("DataGridCellsPanel");
            Part("DataGridColumnHeaderPresenter");
            NoBrowsable("DataGridColumnsHeaderPanel");
            // The general DataGridFilter goes to NoBrowsable, while the five specific filter types
            // that follow go to BasicBlendOnly.
            NoBrowsable("DataGridFilter");
            // BasicBlendOnly is used for exactly these five consecutive filter names and nowhere
            // else in the table.
            BasicBlendOnly("DataGridMultiValueFilter");
            BasicBlendOnly("DataGridCheckBoxFilter");
            BasicBlendOnly("DataGridDateTimeFilter");
            BasicBlendOnly("DataGridNumericFilter");
            BasicBlendOnly("DataGridTextFilter");
            NoBrowsable("DataGridDetailsPresenter");
            Part("DataGridFocusPresenter");
            NoBrowsable("DataGridGroupingPanel");
            NoBrowsable("DataGridGroupingPresenter");
            Part("DataGridGroupRowPresenter");
            NoBrowsable("DataGridRowsPanel");
            Part("DataGridNewRowPresenter");
            Part("DataGridRowHeaderPresenter");
            Part("DataGridRowPresenter");
            NoBrowsable("DataGridRowsHeaderPanel");
            NoBrowsable("DataGridToggleGroupButton");
            // Closes the kind list. These names carry no namespace, so they must match the simple
            // type names in the control library exactly.
            NoBrowsable("DataGridVerticalFreezingSeparatorPresenter");

            // 2. Classes: attribute lists accumulate per type and property
            AddCustomAttributes("C1DataGrid", 
                new DefaultBindingPropertyAttribute("ItemsSource"));
            // From here on, each call passes a type name, a property name and one or more
            // attributes. "Common Properties" is a literal category string, and CategoryAttribute
            // groups properties by their exact text, so a misspelling would put the property in a
            // separate category in the property grid.
            AddCustomAttributes("C1DataGrid", "AutoGenerateColumns",
                new CategoryAttribute("Common Properties"));
            // BrowsableAttribute.No keeps a property out of the property grid. On the grid it is
            // used for BodyRect, the Current* properties, Rows, the Selected* collections and
            // Selection, among others.
            AddCustomAttributes("C1DataGrid", "BodyRect",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "BottomRows",
                new CategoryAttribute("Common Properties"));
            // Behavior, Layout and Appearance are the framework's predefined CategoryAttribute
            // instances, whose display names are localized, unlike the literal "Common Properties"
            // and "Text" strings used elsewhere.
            AddCustomAttributes("C1DataGrid", "CanUserAddRows",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserEditRows",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserFilter",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserFreezeColumns",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserGroup",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserRemoveRows",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserReorderColumns",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserResizeColumns",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserResizeRows",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserSort",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "CanUserToggleDetails",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "ColumnHeaderClickAction",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "ColumnHeaderHeight",
                CategoryAttribute.Layout);
            // Columns is registered in two separate calls: this one sets the category, and the
            // next sets the addable item types.
            AddCustomAttributes("C1DataGrid", "Columns",
                new CategoryAttribute("Common Properties"));
            // NewItemTypesAttribute lists the types that the designer offers when the user adds
            // items to the Columns collection. The nine entries are namespace-qualified strings,
            // so moving or renaming a column type requires editing this list by hand, because the
            // compiler does not check them.
            AddCustomAttributes("C1DataGrid", "Columns",
                new NewItemTypesAttribute(
                "BELVIVAN.DataGrid.DataGridTextColumn",
                "BELVIVAN.DataGrid.DataGridNumericColumn",
                "BELVIVAN.DataGrid.DataGridTemplateColumn",
                "BELVIVAN.DataGrid.DataGridCheckBoxColumn",
                "BELVIVAN.DataGrid.DataGridDateTimeColumn",
                "BELVIVAN.DataGrid.DataGridComboBoxColumn",
                "BELVIVAN.DataGrid.DataGridBoundColumn",
                "BELVIVAN.DataGrid.DataGridHyperlinkColumn",
                "BELVIVAN.DataGrid.DataGridImageColumn"));
            // ColumnWidth, the Max/Min column and row sizes, and the row, header and indent
            // measures all share the Layout category.
            AddCustomAttributes("C1DataGrid", "ColumnWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "CurrentCell",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "CurrentColumn",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "CurrentRow",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "DataSourceView",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "FilteredColumns",
                BrowsableAttribute.No);
            // This call goes straight to Builder with the namespace-qualified grid name instead of
            // the short-name helper. If the grid moves to another namespace, this string and those
            // in the other Builder calls must change with it.
            Builder.AddCustomAttributes("BELVIVAN.DataGrid.C1DataGrid", "FluidMouseOverBrush",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "Focused",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "FrozenBottomRowsCount",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "FrozenColumnCount",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "FrozenTopRowsCount",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "GridLinesVisibility", 
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "GroupedColumns",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "GroupRowHeight",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "HeadersVisibility",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "HorizontalScrollBarVisibility",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "IndentWidth",
                CategoryAttribute.Layout);
            // The Is...Allowed properties are hidden, while the CanUser... properties above are
            // shown under Behavior.
            AddCustomAttributes("C1DataGrid", "IsAddingNewRowsAllowed",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "IsDetailsTogglingAllowed",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "IsEditingRowsAllowed",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "IsFilteringRowsAllowed",
                BrowsableAttribute.No);
            // IsLoading stays visible under Appearance, whereas IsMouseOver and Focused, which are
            // nearby, are hidden.
            AddCustomAttributes("C1DataGrid", "IsLoading",
                CategoryAttribute.Appearance);
            AddCustomAttributes("C1DataGrid", "IsMouseOver",
                BrowsableAttribute.No);
            // The grid's IsReadOnly is hidden here, but DataGridColumn.IsReadOnly below is shown
            // under Behavior.
            AddCustomAttributes("C1DataGrid", "IsReadOnly",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "IsRemovingRowsAllowed",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "IsSortingRowsAllowed",
                BrowsableAttribute.No);
            // ItemsSource is the same name passed to DefaultBindingPropertyAttribute at the top of
            // this section, and here it is placed in "Common Properties".
            AddCustomAttributes("C1DataGrid", "ItemsSource",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("C1DataGrid", "MaxColumnWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "MaxRowHeight",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "MinColumnWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "MinRowHeight",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "NewRowVisibility",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "RowDetailsVisibilityMode",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "RowHeaderWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "RowHeight",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "Rows",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "ScrollMode",
                CategoryAttribute.Behavior);
            // Like FluidMouseOverBrush, SelectedBrush is hidden through Builder with the full type
            // name.
            Builder.AddCustomAttributes("BELVIVAN.DataGrid.C1DataGrid", "SelectedBrush",
                BrowsableAttribute.No);
            // SelectedIndex is shown, while SelectedItem, SelectedItems and Selection right after
            // it are hidden.
            AddCustomAttributes("C1DataGrid", "SelectedIndex",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("C1DataGrid", "SelectedItem",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "SelectedItems",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "Selection",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "SelectionMode",
                CategoryAttribute.Behavior);
            AddCustomAttributes("C1DataGrid", "ShowFluidMouseOver",
                CategoryAttribute.Appearance);
            AddCustomAttributes("C1DataGrid", "ShowGroupingPanel",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "ShowValidationIndicators",
                CategoryAttribute.Appearance);
            AddCustomAttributes("C1DataGrid", "ShowVerticalFreezingSeparator",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "SortedColumns",
                BrowsableAttribute.No);
            AddCustomAttributes("C1DataGrid", "TopRows",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("C1DataGrid", "VerticalFreezingSeparatorWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "VerticalScrollBarVisibility",
                CategoryAttribute.Layout);
            AddCustomAttributes("C1DataGrid", "VerticalScrollStep",
                CategoryAttribute.Behavior);
            // The entries that follow name DataGridColumn. Specific column types come later and
            // register only their own properties, apart from the repeats in the Default region.
            AddCustomAttributes("DataGridColumn", "CanUserFilter",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "CanUserMove",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "CanUserResize",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "CanUserSort",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "CanUserGroup",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "CanUserResizeRows",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "DisplayIndex",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridColumn", "EditOnSelection",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "FilterMemberPath",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridColumn", "FilterState",
                new CategoryAttribute("Common Properties"));
            // GroupHeader gets a StringConverter, so the property grid converts its value to and
            // from text. It receives no category from this table.
            AddCustomAttributes("DataGridColumn", "GroupHeader",
                new TypeConverterAttribute(typeof(StringConverter)));
            // GroupState is hidden from the grid here and is also marked not to be serialized in
            // the Default region; SortState gets the same pair.
            AddCustomAttributes("DataGridColumn", "GroupState",
                BrowsableAttribute.No);
            AddCustomAttributes("DataGridColumn", "Header",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridColumn", "HorizontalAlignment",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridColumn", "IsReadOnly",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridColumn", "MaxWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridColumn", "MinWidth",
                CategoryAttribute.Layout);
            // Name is shown under "Common Properties" but is marked Hidden for serialization in
            // the Default region, so the user can see it in the grid, but its value is not written
            // out.
            AddCustomAttributes("DataGridColumn", "Name",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridColumn", "SortMemberPath",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridColumn", "SortState",
                BrowsableAttribute.No);
            AddCustomAttributes("DataGridColumn", "Tag",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridColumn", "VerticalAlignment",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridColumn", "Visibility",
                CategoryAttribute.Appearance);
            AddCustomAttributes("DataGridColumn", "Width",
                CategoryAttribute.Layout);
            // DataGridBoundColumn entries cover null handling, binding, format and text layout.
            AddCustomAttributes("DataGridBoundColumn", "AllowNull",
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridBoundColumn", "Binding",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridBoundColumn", "Format",
                new CategoryAttribute("Common Properties"));
            // TextWrapping and TextTrimming share the literal category "Text", which is used only
            // for these two properties.
            AddCustomAttributes("DataGridBoundColumn", "TextWrapping",
                new CategoryAttribute("Text"));
            AddCustomAttributes("DataGridBoundColumn", "TextTrimming",
                new CategoryAttribute("Text"));
            AddCustomAttributes("DataGridComboBoxColumn", "DisplayMemberPath",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridComboBoxColumn", "DropDownHeight",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridComboBoxColumn", "DropDownWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridComboBoxColumn", "ItemsSource",
                 new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridComboBoxColumn", "MaxDropDownHeight",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridComboBoxColumn", "MaxDropDownWidth",
                CategoryAttribute.Layout);
            AddCustomAttributes("DataGridComboBoxColumn", "SelectedValuePath",
                new CategoryAttribute("Common Properties"));
            // Every DataGridDateTimeColumn property listed here goes under "Common Properties";
            // FirstDayOfWeek and EditMode are also marked not to be serialized below.
            AddCustomAttributes("DataGridDateTimeColumn", "DateFormat",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridDateTimeColumn", "EditMode",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridDateTimeColumn", "FirstDayOfWeek",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridDateTimeColumn", "MaxDate",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridDateTimeColumn", "MinDate",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridDateTimeColumn", "TimeFormat",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridHyperlinkColumn", "ContentTemplate",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridHyperlinkColumn", "TargetName",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridImageColumn", "ImageNotFoundSource",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridImageColumn", "Stretch",
                new CategoryAttribute("Common Properties"));
            // For the numeric column, the key and button options go under Behavior, while Maximum
            // and Minimum go under "Common Properties".
            AddCustomAttributes("DataGridNumericColumn", "HandleUpDownKeys", 
                CategoryAttribute.Behavior);
            AddCustomAttributes("DataGridNumericColumn", "Maximum",
                new CategoryAttribute("Common Properties"));

            // Minimum pairs with Maximum above; both use the same literal category string.
            AddCustomAttributes("DataGridNumericColumn", "Minimum",
                new CategoryAttribute("Common Properties"));
            AddCustomAttributes("DataGridNumericColumn", "ShowButtons",
                CategoryAttribute.Behavior);

            #region Default 
            // From here on, most entries add DesignerSerializationVisibility.Hidden, which tells
            // the designer not to serialize the property's value. Properties that already have a
            // category above, such as DisplayIndex, stay visible but are not persisted.
            AddCustomAttributes("DataGridColumn", "DisplayIndex",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "EditOnSelection",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "Filter",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "GroupContentConverter",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "GroupConverter",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "GroupState",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // This is one of only three entries in this region that set something other than
            // serialization visibility; column IsSelectable is hidden from the grid but is not
            // marked for serialization.
            AddCustomAttributes("DataGridColumn", "IsSelectable",
                BrowsableAttribute.No);
            AddCustomAttributes("DataGridColumn", "Name",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // SortState ends up hidden from the grid and excluded from serialization, matching
            // GroupState.
            AddCustomAttributes("DataGridColumn", "SortState",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "HorizontalAlignment",
                 new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridColumn", "VerticalAlignment",
                 new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridBoundColumn", "Format",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridBoundColumn", "Binding",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridBoundColumn", "TextTrimming",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // EditOnSelection is marked again under the DataGridCheckBoxColumn name, in addition
            // to the DataGridColumn entry above.
            AddCustomAttributes("DataGridCheckBoxColumn", "EditOnSelection",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // Every ComboBox-column property categorized earlier, along with ItemNotFoundText,
            // ItemTemplate and ItemConverter, is excluded from serialization here.
            AddCustomAttributes("DataGridComboBoxColumn", "DisplayMemberPath",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "DropDownHeight",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "DropDownWidth",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "ItemNotFoundText",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "ItemTemplate",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "ItemConverter",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "MaxDropDownHeight",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "MaxDropDownWidth",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridComboBoxColumn", "SelectedValuePath",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridDateTimeColumn", "FirstDayOfWeek",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridDateTimeColumn", "EditMode",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridHyperlinkColumn", "ContentTemplate",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridHyperlinkColumn", "TargetName",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridImageColumn", "ImageNotFoundSource",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridImageColumn", "Stretch",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // Both template properties of DataGridTemplateColumn are excluded from serialization,
            // and neither one gets a category.
            AddCustomAttributes("DataGridTemplateColumn", "CellTemplate",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridTemplateColumn", "CellEditingTemplate",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // This is the only call that passes two attributes at once. MaxLength has no separate
            // category entry elsewhere, so its "Common Properties" category comes only from here.
            AddCustomAttributes("DataGridTextColumn", "MaxLength",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), 
                new CategoryAttribute("Common Properties"));
            // DataGridRow appears only in this region; all of its properties are excluded from
            // serialization.
            AddCustomAttributes("DataGridRow", "CanUserResize",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridRow", "CanUserToggleDetails",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridRow", "DetailsVisibility",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            // IsSelectable on DataGridRow gets two calls, serialization Hidden and then
            // BrowsableAttribute.No. Together they keep it out of both the grid and the serialized
            // output.
            AddCustomAttributes("DataGridRow", "IsSelectable",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
            AddCustomAttributes("DataGridRow", "IsSelectable",
                BrowsableAttribute.No);
            #endregion

            #region New 
            // Attaches a FeatureAttribute that names GenerateInlineColumnsContextMenuProvider to
            // the grid; this is the only entry in the New region. The typeof reference is checked
            // by the compiler, unlike the string names used elsewhere.
            Builder.AddCustomAttributes("BELVIVAN.DataGrid.C1DataGrid", 
                new FeatureAttribute(typeof(GenerateInlineColumnsContextMenuProvider)));
            #endregion
        }
    }
}
