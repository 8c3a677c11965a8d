/*
 * Defines a grid column component that registers itself with a cascaded column collection. It
 * resolves its Binding path into compiled getter and setter delegates against the item type of the
 * grid's DataCollection, and uses them to read, format and write cell values. Rendering hooks
 * build the header cell, the data cell content and the in-place editor, choosing a checkbox, combo
 * box or text box from the resolved data type and DataMap. Sorting, filtering and grouping go
 * through three lazily created scoped views over the grid's DataCollection, which the header
 * options dropdown drives. Changing Binding or a member path drops cached type data and scoped
 * views so they are rebuilt on next use, and style and width setters ask the grid to refresh the
 * affected cells.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.Blazor.DataFilter;
using C1.Blazor.Menu;
using Microsoft.AspNetCore.Components;
using C1.Blazor.Grid.Resources;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the width and the column header text of a column in a <see cref="FlexGrid"/> control.
    /// </summary>
    public class GridColumn : GridRowCol
    {
        internal static double DEFAULT_COLUMN_WIDTH = 150;
        internal const double DEFAULT_COLUMN_MINWIDTH = 0;
        /// <summary>
        /// A maximum of positive infinity places no upper limit on the width.
        /// </summary>
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;
        /// <summary>
        /// Backing field for ColumnName; a null, empty or whitespace value makes the getter fall
        /// back to Binding.
        /// </summary>
        private string _columnName;

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to sort using this column.
        /// </summary>
        [Parameter]
        public bool AllowSorting { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to filter using this column.
        /// </summary>
        [Parameter]
        public bool AllowFiltering { get; set; } = true;

        /// <summary>
        /// Gets or sets the minimal width of the column. A value that is not positive or zero uses the columns collection's setting.
        /// </summary>
        [Parameter]
        public double MinWidth { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the maximum width of the column. A value that is not positive or zero uses the columns collection's setting.
        /// </summary>
        [Parameter]
        public double MaxWidth { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the horizontal alignment of the content in data cells of the column.
        /// </summary>
        [Parameter]
        public C1HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets the horizontal alignment of the content in the column header cells.
        /// </summary>
        [Parameter]
        public C1HorizontalAlignment HeaderHorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets the input type of the text editor used in the column.
        /// </summary>
        [Parameter]
        public TextBoxType InputType { get; set; } = DefaultInputType;

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to resize this column.
        /// </summary>
        [Parameter]
        public bool AllowResizing { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to drag this column.
        /// </summary>
        [Parameter]
        public bool AllowDragging { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class.
        /// </summary>
        public GridColumn()
        {
            // Every column starts with a DefaultValueConverter. GetFormattedString uses it to turn
            // values into text, and SetCellValue uses it to convert edited values back to the
            // bound type. Setting ValueConverter to null skips both conversions.
            ValueConverter = new DefaultValueConverter();
        }

        /// <summary>
        /// Static field read by the InputType property initializer; static fields are initialized
        /// before any instance is constructed, so each new column starts with Text.
        /// </summary>
        private static TextBoxType DefaultInputType = TextBoxType.Text;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class.
        /// </summary>
        /// <param name="property">The data item property the column is bound to.</param>
        public GridColumn(PropertyInfo property)
            : this()
        {
            // Defaults are inferred from the property type after Nullable is stripped, so an int?
            // property is handled like int. Integral types get a Number editor, width 100, format
            // "n0" and right alignment; non-integral numeric types get the same but with "n2".
            // Strings get width 180, bools width 70 centred, DateTime the short date format "d",
            // Uri a Url input and enums a DataMap. Any other type keeps the parameterless
            // defaults.
            Binding = property.Name;
            // A property without a setter yields a read-only column, which AllowEditing then
            // reports as not editable.
            IsReadOnly = !property.CanWrite;
            var generalType = property.PropertyType.GetNonNullableType();
            if (generalType == typeof(string))
            {
                // The column is not in a collection yet, so Grid is null here and the Width setter
                // only stores the value; its null-conditional notification call is skipped along
                // with its arguments.
                Width = 180;
            }
            else if (generalType.IsNumericIntegral())
            {
                InputType = TextBoxType.Number;
                Width = 100;
                Format = "n0";
                HorizontalAlignment = HorizontalAlignmentEx.Right;
            }
            else if (generalType.IsNumericNonIntegral())
            {
                InputType = TextBoxType.Number;
                Width = 100;
                Format = "n2";
                HorizontalAlignment = HorizontalAlignmentEx.Right;
            }
            else if (generalType == typeof(bool))
            {
                Width = 70;
                HorizontalAlignment = HorizontalAlignmentEx.Center;
            }
            else if (generalType == typeof(DateTime))
            {
                Format = "d";
            }
            else if(generalType == typeof(Uri))
            {
                InputType = TextBoxType.Url;
            }
            else if(generalType.GetTypeInfo().IsEnum)
            {
                // Enum columns get a DataMap over every enum value, so cells display through the
                // map, the editor becomes a combo box and the filter becomes a checklist.
                DataMap = new GridDataMap() { ItemsSource = Enum.GetValues(generalType) };
            }
        }

        /// <summary>Gets the <see cref="FlexGrid"/> that contains this column.</summary>
        public FlexGrid Grid
        {
            get
            {
                // Null until Columns is assigned. Members that dereference Grid without a null
                // check may only run once the column belongs to a grid's collection.
                return Columns?.Grid;
            }
        }

        /// <summary>Gets the columns collection owning this object.</summary>
        protected internal GridColumnCollection? Columns { get; internal set; }

        /// <summary>Gets or sets a string identifying the column.</summary>
        public string? ColumnName
        {
            get
            {
                // Example: with _columnName "  " and Binding "Customer.Name", the getter returns
                // "Customer.Name".
                if (string.IsNullOrWhiteSpace(_columnName))
                {
                    return Binding;
                }
                return _columnName;
            }
            set
            {
                _columnName = value;
            }
        }
        /// <inheritdoc />
        [CascadingParameter]
        private GridColumnCollection Collection { get; set; }

        /// <summary>
        /// Registers the column with the collection cascaded from the parent component when the
        /// component initializes. Dispose removes it again, so membership follows the component's
        /// lifetime.
        /// </summary>
        protected override void OnInitialized()
        {
            Collection.Add(this);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Collection.Remove(this);
        }

        /// <summary>
        /// Gets or sets the value which determines how to display each cell in the column.
        /// </summary>
        [Parameter]
        public RenderFragment<object>? CellTemplate { get; set; }

        private C1.Blazor.Core.C1Color _backgroundColor;
        /// <summary>
        /// Gets or sets a color used for an interior area of a <see cref="FlexGrid"/> control in data cells
        /// in the current column.
        /// </summary>
        public C1.Blazor.Core.C1Color Background
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                // Refreshes only this column's data-cell rows, which is where PrepareCellStyle
                // applies Background; header cells are left alone.
                InvalidateColumnStyle();
                OnPropertyChanged(nameof(Background));
            }
        }

        private C1.Blazor.Core.C1Color _textColor;
        /// <summary>
        /// Gets or sets a color of the content in data cells in the current column.
        /// </summary>
        public C1.Blazor.Core.C1Color Foreground
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                InvalidateColumnStyle();
                OnPropertyChanged(nameof(Foreground));
            }
        }

        private C1.Blazor.Core.C1Color _headerBackgroundColor;
        /// <summary>
        /// Gets or sets a color used for an interior area of a <see cref="FlexGrid"/> control in column header cells
        /// in the current column.
        /// </summary>
        public C1.Blazor.Core.C1Color HeaderBackground
        {
            get { return _headerBackgroundColor; }
            set
            {
                _headerBackgroundColor = value;
                // Header colors refresh only this column's header rows, where PrepareCellStyle and
                // the header cell fragment read them.
                InvalidateColumnHeaderStyle();
                OnPropertyChanged(nameof(HeaderBackground));
            }
        }

        private C1.Blazor.Core.C1Color _headerTextColor;
        /// <summary>
        /// Gets or sets a color of the content in column header cells in the current column.
        /// </summary>
        public C1.Blazor.Core.C1Color HeaderForeground
        {
            get { return _headerTextColor; }
            set
            {
                _headerTextColor = value;
                InvalidateColumnHeaderStyle();
                OnPropertyChanged(nameof(HeaderForeground));
            }
        }

        /// <summary>
        /// Gets or sets the column header text.
        /// </summary>
        [Parameter]
        public string? Header { get; set; }
        /// <summary>
        /// Gets or sets the format string used to convert cell values to strings 
        /// (for example: "n2", "c", "p0", etc). 
        /// </summary>
        [Parameter]
        public string? Format { get; set; }
        /// <summary>Gets or sets a value indicating whether this column is read-only.</summary>
        [Parameter]
        public bool IsReadOnly { get; set; }

        private bool _isVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this column is visible.
        /// </summary>
        [Parameter]
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Only a real change notifies anyone. OnIsVisibleChanging runs while the old value
                // is still stored and OnIsVisibleChanged runs after the new value is stored, so
                // the cell factory sees both sides of the change.
                if (_isVisible != value)
                {
                    OnIsVisibleChanging();
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        private string _binding = "";
        /// <summary>
        /// Gets or sets the binding for cells in the column.
        /// </summary>
        [Parameter]
        public string Binding
        {
            get { return _binding; }
            set
            {
                // CacheDataType resolves the type and accessors from this path, so a new binding
                // must drop the cached type, getter, setter and the sort and filter scoped views.
                // Data and header cells are then refreshed, because both formatting and
                // ActualHeader can derive from Binding.
                if (_binding != value)
                {
                    _binding = value;
                    InvalidateDataType();
                    InvalidateColumnStyle();
                    InvalidateColumnHeaderStyle();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to group using this column.
        /// </summary>
        [Parameter]
        public bool AllowGrouping { get; set; }

        private string _sortMemberPath = "";
        /// <summary>
        /// Gets or sets the name of the property that the collection view uses for sorting data.
        /// </summary>
        [Parameter]
        public string SortMemberPath
        {
            get { return _sortMemberPath; }
            set
            {
                if (_sortMemberPath != value)
                {
                    _sortMemberPath = value;
                    // Dropping the cached view makes SortDataCollection build a new one over the
                    // new ActualSortMemberPath on its next access.
                    _sortDataCollection = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that the collection view uses for filtering data.
        /// </summary>
        [Parameter]
        public string FilterMemberPath
        {
            get { return _filterMemberPath; }
            set
            {
                if (_filterMemberPath != value)
                {
                    _filterMemberPath = value;
                    // The filter view is rebuilt over the new ActualFilterMemberPath on its next
                    // access.
                    _filterDataCollection = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that the collection view uses for grouping data.
        /// </summary>
        [Parameter]
        public string GroupMemberPath
        {
            get { return _groupMemberPath; }
            set
            {
                if (_groupMemberPath != value)
                {
                    _groupMemberPath = value;
                    // The group view is rebuilt over the new ActualGroupMemberPath on its next
                    // access.
                    _groupDataCollection = null;
                }
            }
        }

        private string _filterMemberPath = "";
        private string _groupMemberPath = "";
        private GridLength _width = GridLengthEx.Default;
        /// <summary>
        ///  Gets or sets the width of a column.
        /// </summary>
        [Parameter]
        public GridLength Width
        {
            get { return _width; }

            set
            {
                // Equal widths are ignored. A change tells the cell factory that the dimension at
                // Index changed, among row-header columns when IsHeader is true and among data
                // columns otherwise.
                if (!GridLengthEx.IsSame(_width, value))
                {
                    _width = value;
                    Grid?.CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(IsHeader, Index));
                    OnPropertyChanged(nameof(Width));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this column allows merging cells of the same content.
        /// </summary>
        [Parameter]
        public bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets the aggregate function to apply to the column.
        /// </summary>
        [Parameter]
        public GridAggregate Aggregate { get; set; }

        /// <summary>Gets value data type.</summary>
        public Type DataType
        {
            get
            {
                // The type is resolved lazily. While none could be resolved, for example because
                // the grid has no DataCollection yet, this reports object.
                CacheDataType();
                return _dataType ?? typeof(object);
            }
        }

        /// <summary>Gets data item property info.</summary>
        public PropertyInfo PropertyInfo
        {
            get
            {
                CacheDataType();
                // Null when the binding does not end in a property member, such as a blank binding
                // or a path that could not be resolved.
                return _propertyInfo;
            }
        }

        /// <summary>
        /// Gets or sets the converter to use when binding.
        /// </summary>
        [Parameter]
        public IValueConverter ValueConverter { get; set; }

        /// <summary>
        /// Gets or sets the items source of the column which value of a cell is displayed based on.
        /// </summary>
        [Parameter]
        public GridDataMap DataMap { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether column's cell content should wrap within the cell.
        /// </summary>
        [Parameter]
        public bool WordWrap { get; set; }

        /// <summary>
        /// Gets the sorting direction of the column. Returns null if the sorting is not enabled
        /// or there is no active sorting on the column. 
        /// </summary>
        public SortDirection? SortDirection
        {
            get
            {
                // Without a grid there is no data collection to ask, so the column reports no
                // sort.
                if (Grid == null)
                    return null;
                if (SortDataCollection.CanSort(ActualSortMemberPath))
                {
                    // Reads the direction of the first sort description reported by this column's
                    // scoped sort view; a null or empty description list gives null.
                    var desc = SortDataCollection.GetSortDescriptions()?.FirstOrDefault();
                    if (desc != null)
                        return desc.Direction;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets default display options of <see cref="FlexGrid"/> options menu in this <see cref="GridColumn"/>.
        /// If not set, the value of <see cref="FlexGrid.ColumnOptionsMenuVisibility" />
        /// property is used, and when that is not set either, the default behavior applies.
        /// Default value is null.
        /// </summary>
        [Parameter]
        public GridColumnOptionsMenuVisibility? OptionsMenuVisibility
        {
            get
            {
                return _optionsMenuVisibility;
            }
            set
            {
                if (_optionsMenuVisibility != value)
                {
                    _optionsMenuVisibility = value;
                    // Refreshes only this column's header rows, from row 0 to the header row
                    // count, so the options button is re-rendered with the new visibility.
                    Grid?.Refresh(GridCellType.ColumnHeader,
                        new GridCellRange(0, Index, Grid.CellFactory.ColumnHeaderRowsCount, Index));
                    OnPropertyChanged(nameof(OptionsMenuVisibility));
                }
            }
        }

        private GridColumnOptionsMenuVisibility? _optionsMenuVisibility;

        /// <inheritdoc />
        protected internal virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridRow row)
        {
            // Base columns never merge, so the range comes back unchanged; overrides can return a
            // wider range.
            return range;
        }

        /// <inheritdoc />
        protected internal virtual void PrepareCellStyle(GridCellType cellType, GridRow row, C1.Blazor.Core.C1Style style,
            C1.Blazor.Core.C1Thickness internalBorders)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                // Header padding is zeroed because the header cell component receives
                // Grid.CellPadding separately as TitlePadding.
                style.Padding = new C1.Blazor.Core.C1Thickness(0);
                // Default colors are skipped so that any background already placed in the style
                // stays in effect.
                if (!HeaderBackground.IsDefaultColor())
                    style.BackgroundColor = HeaderBackground;
            }
            if (cellType == GridCellType.Cell)
            {
                style.Padding = Grid.CellPadding;
                style.JustifyContent = HorizontalAlignment.ToJustifyContent();
                if (!Background.IsDefaultColor())
                    style.BackgroundColor = Background;
                // Assigning null when WordWrap is off clears any white-space setting already in
                // the style.
                style.WhiteSpace = WordWrap ? C1.Blazor.Core.C1StyleWhiteSpace.PreWrap : null;
                // Wrapped text is stretched vertically only when no vertical alignment has been
                // chosen yet, so an alignment set earlier is kept.
                if (style.AlignItems == null && WordWrap)
                {
                    style.AlignItems = C1StyleAlignItems.Stretch;
                }
            }
        }

        /// <inheritdoc />
        protected internal virtual RenderFragment? GetCellContentRenderFragment(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return (builder) =>
                {
                    // The header text color is taken from the column's HeaderForeground, then the
                    // grid's ColumnHeaderForeground, then the grid's Foreground, in that order.
                    var foreground = C1.Blazor.Core.ColorEx.Cascade(new Func<C1.Blazor.Core.C1Color>[] { () => HeaderForeground,
                        () => Grid.ColumnHeaderForeground, () => Grid.Foreground });
                    builder.OpenComponent<GridColumnHeaderCell>(0);
                    // The title goes through Grid.GetCellText, so header text follows the same
                    // path as other header values, which GetCellValue normally resolves to
                    // ActualHeader.
                    builder.AddAttribute(1, "Title", Grid.GetCellText(cellType, row, this) ?? "");
                    builder.AddAttribute(2, "TitlePadding", Grid.CellPadding);
                    builder.AddAttribute(3, "TitleAlignment", HeaderHorizontalAlignment);
                    builder.AddAttribute(4, "Style", new C1.Blazor.Core.C1Style { Color = foreground });
                    // SortState is null when ShowSort is off, which hides the indicator even on a
                    // sorted column.
                    builder.AddAttribute(5, "SortState", Grid.ShowSort ? SortDirection : null);
                    builder.AddAttribute(7, "SortAscendingIconTemplate", Grid.SortAscendingIconTemplate);
                    builder.AddAttribute(8, "SortDescendingIconTemplate", Grid.SortDescendingIconTemplate);
                    builder.AddAttribute(9, "SortIconPosition", Grid.SortIconPosition);
                    // Only the column at index 0 draws the outline bar, and only when it is
                    // enabled. With MaxGroupLevel 2 it gets 3 levels, while every other column
                    // gets -1.
                    builder.AddAttribute(10, "MaxOutline", (Index == 0 && Grid.ShowOutlineBar) ? Grid.MaxGroupLevel + 1 : -1);
                    // Falls back to the general grid line brush when the header brush is default.
                    // The border width is zero unless vertical header grid lines are shown.
                    builder.AddAttribute(12, "OutlineBorderColor", Grid.ColumnHeaderGridLinesBrush.IsDefaultColor() ? Grid.GridLinesBrush : Grid.ColumnHeaderGridLinesBrush);
                    builder.AddAttribute(13, "OutlineBorderWidth", Grid.ColumnHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical) ? Grid.GridLinesWidth : 0);
                    // Tapping an outline level is routed to OnOutlineTapped; opening or closing
                    // the options dropdown is routed to OnOptionsDropDownOpenChanged.
                    builder.AddAttribute<GridOutlineEventArgs>(14, "OutlineTapped", EventCallback.Factory.Create<GridOutlineEventArgs>(Grid, OnOutlineTapped));
                    builder.AddAttribute(15, "ShowSort", Grid.ShowSort);
                    builder.AddAttribute(16, "SortIndeterminateIconTemplate", Grid.SortIndeterminateIconTemplate);
                    builder.AddAttribute(17, "IsOptionsDropDownOpenChanged", new EventHandler<PropertyChangedEventArgs<bool>>(OnOptionsDropDownOpenChanged));
                    builder.AddAttribute(18, "OptionsMenuVisibility", ActualOptionsMenuVisibility);
                    // The options icon becomes a funnel, or the grid's FilterIconTemplate, while
                    // filtering is allowed and the scoped filter view has a filter expression.
                    // Otherwise it is the grid's ColumnOptionsIconTemplate or the three-dots icon.
                    builder.AddAttribute(19, "OptionsIconTemplate", (ActualAllowFiltering && FilterDataCollection.GetFilterExpression() != null)
                        ? (Grid.FilterIconTemplate ?? C1IconTemplate.Funnel) : Grid.ColumnOptionsIconTemplate ?? C1IconTemplate.ThreeDotsHorizontal);
                    builder.CloseComponent();
                };
            }
            else
            {
                if (CellTemplate != null)
                {
                    // The template is invoked right away with the value read now, whereas the
                    // other fragments read the value when they render.
                    var value = Grid.GetCellValue(cellType, row, this);
                    return CellTemplate(value);
                }
                else if (TypeEx.GetNonNullableType(DataType) == typeof(bool))
                {
                    // bool and bool? columns show a checkbox; a value of any other runtime type
                    // renders nothing in the cell.
                    return (builder) =>
                    {
                        var value = Grid.GetCellValue(cellType, row, this);
                        if (value == null || value is bool)
                        {
                            builder.OpenComponent<C1CheckBox>(0);
                            builder.AddAttribute(1, "Checked", (Action)null);
                            builder.AddAttribute(2, "IsChecked", (bool?)value);
                            builder.AddAttribute(3, "IsReadOnly", ActualIsReadOnly);
                            // The row travels in Tag so that OnCheckBoxChecked can tell which row
                            // was toggled.
                            builder.AddAttribute(4, "Tag", row);
                            builder.AddAttribute(5, "Checked", new EventHandler(OnCheckBoxChecked));
                            builder.CloseComponent();
                        }
                    };
                }
                else
                {
                    return (builder) =>
                    {
                        // All remaining types render the formatted text from GetCellText.
                        builder.AddContent(0, GetCellText(cellType, row));
                    };
                }
            }
        }

        /// <summary>
        /// Turns a click on a display checkbox into a real edit. The cell is selected, editing is
        /// started, and then the method waits for layout and yields once so the editor checkbox
        /// exists before the clicked state is copied into it. If editing does not start, the toggle
        /// is not written anywhere here.
        /// </summary>
        private async void OnCheckBoxChecked(object sender, EventArgs e)
        {
            var cb = sender as C1.Blazor.Core.C1CheckBox;
            // The clicked state is read before editing starts, because starting the edit creates a
            // separate editor checkbox.
            var state = cb!.IsChecked;
            var row = (GridRow)(object)cb.Tag;
            Grid.Select(new GridCellRange(row.Index, this.Index));
            var editSucceed = await Grid.StartEditingAsync(row, this, false, true);
            if (editSucceed)
            {
                await Grid.WaitForLayoutComplete();
                await Task.Yield();
                var editor = Grid.ActiveEditor as C1.Blazor.Core.C1CheckBox;
                if (editor != null)
                {
                    editor.IsChecked = state;
                }
            }
        }

        private void OnOutlineTapped(GridOutlineEventArgs e)
        {
            // Collapses the grid's groups to the outline level that was tapped.
            Grid!.CollapseGroups(e.Level);
        }

        /// <inheritdoc />
        protected internal virtual bool AllowEditing(GridRow row)
        {
            // Only the column's own flag counts here; Grid.IsReadOnly is combined in
            // ActualIsReadOnly, which the display checkbox uses.
            return !IsReadOnly;
        }

        /// <inheritdoc />
        protected internal virtual RenderFragment? GetCellEditorFragment(GridRow row, Action<ComponentBase> editorCreated)
        {
            // The editor is chosen in this order: bool type first, then DataMap, then a text box.
            // GetEditorValue reads values back with matching checks.
            if (TypeEx.GetNonNullableType(DataType) == typeof(bool))
            {
                return (builder) =>
                {
                    var value = Grid[row, this];
                    builder.OpenComponent<EditorCheckBox>(0);
                    builder.AddAttribute(1, "Style", new C1.Blazor.Core.C1Style(Grid.EditorStyle)
                    {
                        TextAlign = HorizontalAlignment.ToTextAlignment()
                    });
                    // Nullable bool columns get a three-state editor so that the null state can be
                    // chosen.
                    builder.AddAttribute(2, "IsThreeState", DataType.IsNullableType());
                    builder.AddAttribute(3, "IsChecked", value as bool?);
                    // The captured component is handed to editorCreated, so the caller receives
                    // the live editor instance.
                    builder.AddComponentReferenceCapture(4, (r) =>
                    {
                        editorCreated((r as C1.Blazor.Core.C1CheckBox)!);
                    });
                    builder.CloseComponent();
                };
            }
            else if(DataMap != null)
            {
                return (builder) =>
                {
                    var keys = DataMap.KeyValues;
                    var value = Grid[row, this];
                    // The selected index is the position of the cell's key among
                    // DataMap.KeyValues; GetEditorValue maps the chosen index back through the
                    // same list.
                    var selectedIndex = keys.IndexOf(value);
                    builder.OpenComponent<C1.Blazor.Input.C1ComboBox<object>>(0);
                    builder.AddAttribute(1, "Style", new C1.Blazor.Core.C1Style(Grid.EditorStyle)
                    {
                        Width = C1.Blazor.Core.C1StyleLength.FitParent,
                        Height = C1.Blazor.Core.C1StyleLength.FitParent, 
                        BorderWidth = new C1.Blazor.Core.C1Thickness(0),
                        BorderRadius = new C1.Blazor.Core.C1CornerRadius(0),
                        Padding = Grid.CellPadding,
                        TextAlign = HorizontalAlignment.ToTextAlignment()
                    });
                    builder.AddAttribute(2, "ValueMemberPath", DataMap.SelectedValuePath);
                    builder.AddAttribute(3, "DisplayMemberPath", DataMap.DisplayMemberPath);
                    builder.AddAttribute(4, "ItemsSource", DataMap.DataCollection);
                    builder.AddAttribute(5, "SelectedIndex", selectedIndex);
                    builder.AddAttribute(6, "IsEditable", true);
                    builder.AddComponentReferenceCapture(7, (r) =>
                    {
                        editorCreated((r as C1.Blazor.Input.C1ComboBox<object>)!);
                    });
                    builder.CloseComponent();
                };
            }
            else
            {
                return (builder) =>
                {
                    builder.OpenComponent<C1.Blazor.Input.C1TextBox>(0);
                    builder.AddAttribute(1, "Style", new C1.Blazor.Core.C1Style(Grid.EditorStyle)
                    {
                        Width = C1.Blazor.Core.C1StyleLength.FitParent,
                        Height = C1.Blazor.Core.C1StyleLength.FitParent,
                        BorderWidth = new C1.Blazor.Core.C1Thickness(0),
                        BorderRadius = new C1.Blazor.Core.C1CornerRadius(0),
                        Padding = Grid.CellPadding,
                        TextAlign = HorizontalAlignment.ToTextAlignment()
                    });
                    // The text box starts with the raw value's ToString rather than the formatted
                    // text, so a format such as "n2" does not apply while editing.
                    builder.AddAttribute(2, "Text", Grid[row, this]?.ToString() ?? "");
                    builder.AddAttribute(3, "Type", InputType);
                    // Step Any lets number inputs accept fractional values.
                    builder.AddAttribute(4, "Step", TextBoxStep.Any);
                    builder.AddComponentReferenceCapture(5, (r) =>
                    {
                        editorCreated((r as C1.Blazor.Input.C1TextBox)!);
                    });
                    builder.CloseComponent();
                };
            }
        }

        protected internal virtual object? GetEditorValue(GridRow row, ComponentBase editor)
        {
            if (editor is C1.Blazor.Core.C1CheckBox)
            {
                // Returns the checkbox state as a nullable bool, so a three-state editor can yield
                // null.
                return (editor as C1.Blazor.Core.C1CheckBox)!.IsChecked;
            }
            else if (DataMap != null)
            {
                var keys = DataMap.KeyValues;
                // Example: with KeyValues [10, 20, 30] and SelectedIndex 1, the returned value is
                // 20.
                var selectedIndex = (editor as C1.Blazor.Input.C1ComboBox<object>)!.SelectedIndex;
                return keys[selectedIndex];
            }
            else if (editor is C1.Blazor.Input.C1TextBox)
            {
                // The text is returned as entered; SetCellValue converts it to the bound type
                // later through ValueConverter.ConvertBack.
                return (editor as C1.Blazor.Input.C1TextBox)!.GetText();
            }
            return null;
        }

        /// <inheritdoc />
        protected internal virtual void OnEditEnded(GridCellRange range, GridRow row, ComponentBase editor, bool editCancelled)
        {
            // Cancelled edits write nothing. Otherwise the value is read through the row for this
            // column and editor and then written with Grid.SetCellValue over the edited range. Any
            // exception from reading or writing is caught and discarded, so it is not reported.
            if (!editCancelled)
            {
                try
                {
                    var value = row.GetEditorValue(this, editor);
                    Grid.SetCellValue(GridCellType.Cell, range, value);
                }
                catch 
                {

                }
            }
        }

        /// <summary>
        /// Gets the cell value from data item.
        /// </summary>
        /// <param name="cellType">Type of the cell to get value for.</param>
        /// <param name="row">Determines the row to get the value from.</param>
        /// <returns>Value for specified cell.</returns>
        public virtual object? GetCellValue(GridCellType cellType, GridRow row)
        {
            // Data and header cells read from the data item; every other cell type reads from the
            // row's UnboundValues, keyed by column.
            if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
            {
                // Rows whose DataItem is a Dictionary<GridColumn, object> hold one value per
                // column, and a found entry wins even for header cells.
                var itemColDict = row.DataItem as Dictionary<GridColumn, object>;
                if (itemColDict != null)
                {
                    object? result = null;
                    if (itemColDict.TryGetValue(this, out result))
                        return result;
                }

                // Header cells show ActualHeader when it is non-empty. In a dictionary row a data
                // cell with no entry falls through to null rather than to the compiled getter.
                if(cellType == GridCellType.ColumnHeader 
                    && ActualHeader != null && ActualHeader.Length > 0)
                {
                    return ActualHeader;
                }
                else if (itemColDict == null)
                {
                    return GetCellValue(row.DataItem);
                }
            }
            else
            {
                var unbound = row.UnboundValues;
                if (unbound != null)
                {
                    // A missing entry leaves result null.
                    unbound.TryGetValue(this, out var result);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the string to be rendered inside the cell for specified value.
        /// </summary>
        /// <param name="cellType">Type of the cell to get text for.</param>
        /// <param name="row">Determines the row to get the string for.</param>
        public virtual string GetCellText(GridCellType cellType, GridRow row)
        {
            // The value comes through Grid.GetCellValue, and only data cells get column
            // formatting; other cell types use plain ToString.
            var value = Grid.GetCellValue(cellType, row, this);
            if (cellType == GridCellType.Cell)
            {
                return GetFormattedString(value);
            }
            else
            {
                return value?.ToString() ?? "";
            }
        }

        /// <summary>
        /// Gets the the string representation according to formatting rules for the column.
        /// </summary>
        /// <param name="value">Value to convert to formatted string.</param>
        internal string GetFormattedString(object? value)
        {
            return GetFormattedString(value, DataMap, ValueConverter, Format);
        }

        /// <summary>
        /// Gets the the string representation according to formatting rules.
        /// </summary>
        /// <param name="value">Value to convert to formatted string.</param>
        /// <param name="dataMap">The data map to convert the value to display value with.</param>
        /// <param name="valueConverter">The value converter to use.</param>
        /// <param name="format">The format string to use.</param>
        internal static string GetFormattedString(object? value, GridDataMap? dataMap, IValueConverter? valueConverter, string? format)
        {
            // The DataMap turns the key into its display value first, and the converter then
            // formats that display value with Format. For example, with a map whose display value
            // for key 2 is "Two", the converter receives "Two", not 2.
            if (dataMap != null)
            {
                value = dataMap.GetDisplayValue(value);
            }
            string? text = null;
            if (valueConverter != null)
            {
                text = valueConverter.Convert(value, typeof(string), format, null) as string;
            }
            // With no converter, or a converter result that is not a string, the value's ToString
            // is used, and a null value becomes "".
            return text ?? value?.ToString() ?? "";
        }

        /// <summary>
        /// Sets the cell value to data item.
        /// </summary>
        /// <param name="cellType">Type of the cell to set value for.</param>
        /// <param name="row">Determines the row to set the value.</param>
        /// <param name="value">Value to set.</param>
        public virtual void SetCellValue(GridCellType cellType, GridRow row, object value)
        {
            if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
            {
                var itemColDict = row.DataItem as Dictionary<GridColumn, object>;
                if (itemColDict != null)
                {
                    // The dictionary indexer adds or replaces this column's entry.
                    itemColDict[this] = value;
                }
                else
                {
                    // Plain data items are written through the compiled setter, which handles
                    // DataMap lookup and type conversion.
                    SetCellValue(row.DataItem, value);
                }
            }
            else
            {
                var unbound = row.UnboundValues;
                // Without UnboundValues the value is dropped.
                if (unbound != null)
                    unbound[this] = value;
            }
        }

        /// <summary>
        /// Gets the cell value from specified data item.
        /// </summary>
        /// <param name="dataItem">Determines the data item to get the value from.</param>
        /// <returns>Value for specified data item.</returns>
        public object? GetCellValue(object dataItem)
        {
            CacheDataType();
            // Null when no getter has been compiled, for example before the grid has a
            // DataCollection.
            if (_valueGetter != null)
            {
                return _valueGetter(dataItem);
            }
            return null;
        }

        /// <summary>
        /// Sets the cell value to specified data item.
        /// </summary>
        /// <param name="dataItem">Determines the data item to set the value to.</param>
        /// <param name="value">Value to set.</param>
        public void SetCellValue(object dataItem, object? value)
        {
            CacheDataType();
            // A null item, or a column without a compiled setter, leaves the item untouched.
            if (_valueSetter != null && dataItem != null)
            {
                if(DataMap != null)
                {
                    // Maps a display value chosen in the editor back to its key before any type
                    // conversion.
                    value = DataMap.GetKeyValue(value);
                }
                // Conversion runs whenever the runtime type differs from the bound type. Text "42"
                // for an int column goes through ConvertBack, and so does a null value. An int
                // written to an int? column is also converted, because GetType reports int.
                if (_dataType != value?.GetType() && ValueConverter != null)
                {
                    value = ValueConverter.ConvertBack(value, _dataType!, null, null);
                }
                _valueSetter(dataItem, value);
            }
        }

        /// <summary>
        /// Gets actual header of this <see cref="GridColumn"/>
        /// </summary>
        public string? ActualHeader
        {
            get
            {
                // An explicit Header wins even when it is empty, in which case GetCellValue treats
                // the header as absent; otherwise the text comes from Binding through
                // StringEx.SplitCamel.
                return Header ?? StringEx.SplitCamel(Binding, true);
            }
        }

        /// <summary>
        /// Gets actual value of resizing allowance, taking into account internal logic for calculation.
        /// </summary>
        internal bool ActualAllowResizing
        {
            get
            {
                // Both the grid's Columns flag and the column's own flag must be set; a grid that
                // resizes only rows disables column resizing whatever AllowResizing says.
                return (Grid.AllowResizing & GridAllowResizing.Columns) == GridAllowResizing.Columns && AllowResizing;

            }
        }

        /// <summary>
        /// Gets actual value of dragging allowance, taking into account internal logic for calculation.
        /// </summary>
        internal bool ActualAllowDragging
        {
            get
            {
                // Dragging follows the same rule: the grid's Columns flag and the column flag must
                // both be set.
                return (Grid.AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns
                    && AllowDragging;
            }
        }

        /// <summary>
        /// Gets actual SortMemberPath value, which is the binding itself in case the SortMemberPath is not set on the column itself.
        /// </summary>
        internal string ActualSortMemberPath
        {
            get
            {
                // A blank path falls back to Binding; for example, SortMemberPath "" with Binding
                // "Price" sorts by "Price".
                if (!string.IsNullOrWhiteSpace(SortMemberPath))
                {
                    return SortMemberPath;
                }
                return Binding;
            }
        }

        /// <summary>
        /// Gets a value determining whether columns can be sorted by clicking the column header or using API.
        /// </summary>
        internal bool ActualAllowSorting
        {
            get
            {
                // The column flag, the grid flag and the scoped view's ability to sort by the path
                // must all hold.
                return AllowSorting && Grid.AllowSorting && SortDataCollection.CanSort(ActualSortMemberPath);
            }
        }

        /// <summary>
        /// Gets actual FilterMemberPath value, which is the binding itself in case the FilterMemberPath is not set on the column itself.
        /// </summary>
        internal string ActualFilterMemberPath
        {
            get
            {
                // A blank FilterMemberPath falls back to Binding, in the same way as the sort
                // path.
                if (!string.IsNullOrWhiteSpace(FilterMemberPath))
                {
                    return FilterMemberPath;
                }
                return Binding;
            }
        }

        /// <summary>
        /// Gets actual groupMemberPath value, which is the binding itself in case the GroupMemberPath is not set on the column itself.
        /// </summary>
        internal string ActualGroupMemberPath
        {
            get
            {
                // A blank GroupMemberPath falls back to Binding, in the same way as the sort path.
                if (!string.IsNullOrWhiteSpace(GroupMemberPath))
                {
                    return GroupMemberPath;
                }
                return Binding;
            }
        }

        /// <summary>
        /// Gets a value determining whether columns can be filtered by using API.
        /// </summary>
        internal bool ActualAllowFiltering
        {
            get
            {
                // Filtering needs the column flag, the grid flag and a scoped filter view that can
                // filter.
                return AllowFiltering && Grid.AllowFiltering && FilterDataCollection.CanFilter();
            }
        }

        /// <summary>
        /// Gets a value determining whether groups can be created by using API.
        /// </summary>
        internal bool ActualAllowGrouping
        {
            get
            {
                // Grouping is off by default at column level and also needs the grid flag and a
                // scoped view that can group by the path.
                return AllowGrouping && Grid.AllowGrouping && GroupDataCollection.CanGroup(ActualGroupMemberPath);
            }
        }

        /// <summary>
        /// Gets actual minimal column width.
        /// </summary>
        internal double ActualMinWidth
        {
            get
            {
                // NaN, the default, and negative values fail the comparison and fall back to the
                // collection, while 0 counts as explicit. So MinWidth NaN gives
                // Columns.ActualMinWidth and MinWidth 0 gives 0.
                if (MinWidth >= 0)
                    return MinWidth;
                return Columns.ActualMinWidth;
            }
        }
        /// <summary>
        /// Gets actual maximum column width.
        /// </summary>
        internal double ActualMaxWidth
        {
            get
            {
                // Same rule as the minimum: NaN or a negative value defers to the collection's
                // maximum.
                if (MaxWidth >= 0)
                    return MaxWidth;
                return Columns.ActualMaxWidth;
            }
        }
        /// <summary>
        /// Gets actual default column width.
        /// </summary>
        internal virtual GridLength ActualDefaultWidth
        {
            get
            {
                // Width is offered first and the collection's ActualDefaultSize second to
                // GridLengthEx.Cascade.
                return GridLengthEx.Cascade(() => Width, () => Columns.ActualDefaultSize);
            }
        }

        /// <summary>
        /// Gets actual value whether this column is read-only.
        /// </summary>
        internal bool ActualIsReadOnly
        {
            get
            {
                // Either the column or the whole grid being read-only makes the column read-only.
                return IsReadOnly || Grid.IsReadOnly;
            }
        }
        /// <summary>
        /// Gets the current width of the column.
        /// </summary>
        public double ActualWidth
        {
            get
            {
                if (Grid == null)
                    return 0;
                // A collection other than the grid's main Columns marks a row-header column; the
                // cell factory keeps separate layout info for each, and RenderWidth is the
                // laid-out width.
                var rowHeader = Columns != Grid.Columns;
                return Grid.CellFactory.GetColumnInfo(rowHeader, Index).RenderWidth;
            }
        }

        #region private implementation

        private void CacheDataType()
        {
            // Resolves once and then reuses the result while _dataType stays set;
            // InvalidateDataType clears it to force a rebuild.
            if (_dataType == null)
            {
                if (string.IsNullOrWhiteSpace(Binding) && !IsAutoGenerated)
                {
                    _dataType = typeof(object);
                    _valueGetter = (o) => o;
                    _valueSetter = (o, value) => { };
                    return;
                }
                // With no DataCollection nothing is cached, so the next call tries again.
                var dc = this.Grid.DataCollection;
                if (dc != null)
                {
                    System.Diagnostics.Debug.Assert(dc.Count > 0, "Trying to get a cell item property from data item of empty data collection is asked.");

                    try
                    {
                        var itemType = dc.GetItemType()!;

                        System.Diagnostics.Debug.Assert(itemType != null, "Collection item type is unknown.");
                        // Builds (object dataItem) => (object)((ItemType)dataItem).<Binding path>,
                        // compiled once and reused for every row.
                        var param = System.Linq.Expressions.Expression.Parameter(typeof(object), "dataItem");
                        var converted = System.Linq.Expressions.Expression.Convert(param, itemType);
                        var bindingExpr = ExpressionEx.GetPropertyPathExpression(converted, Binding, true);

                        if (bindingExpr is System.Linq.Expressions.MemberExpression m)
                        {
                            // _propertyInfo is set only when the last step of the path is a
                            // property member; other expression shapes leave it null.
                            _propertyInfo = m.Member as PropertyInfo;
                        }
                        _dataType = bindingExpr.Type;

                        // The getter body is wrapped in a try/catch that returns null, so any
                        // exception while walking the path at read time yields a null cell value
                        // instead of propagating.
                        var getValueLambdaNew = System.Linq.Expressions.Expression
                            .Lambda<Func<object, object?>>(
                            System.Linq.Expressions.Expression.TryCatch(
                                System.Linq.Expressions.Expression.Convert(bindingExpr,typeof(object)), 
                                    System.Linq.Expressions.Expression.Catch(typeof(Exception), 
                                    System.Linq.Expressions.Expression.Constant(null))), param);
                        _valueGetter = getValueLambdaNew.Compile();

                        var param2 = System.Linq.Expressions.Expression.Parameter(typeof(object), "value");
                        // When ExpressionEx returns no setter expression, _valueSetter stays null
                        // and SetCellValue(object, object) does nothing.
                        var bindingSetterExpr = ExpressionEx.GetPropertyPathSetterExpression(converted, Binding, param2);
                        if (bindingSetterExpr != null)
                        {
                            var setValueLambdaNew = System.Linq.Expressions.Expression
                                .Lambda<Action<object, object?>>(bindingSetterExpr, param, param2);
                            _valueSetter = setValueLambdaNew.Compile();
                        }
                    }
                    catch
                    {
                        // A failure while building keeps whatever was assigned before it and fills
                        // in only the rest: object as the type, a getter returning null and a
                        // setter that ignores writes.
                        if (_dataType == null)
                            _dataType = typeof(object);
                        if (_valueGetter == null)
                            _valueGetter = (o) => null;
                        if (_valueSetter == null)
                            _valueSetter = (o, value) => { };
                    }
                }
            }
        }

        /// <summary>
        /// Creates a function that reads the value at the binding path from an item of the given type.
        /// </summary>
        protected static Func<object, object?>? CreateBindingFunction(Type itemType, string bindingPath)
        {
            // Delegates to ExpressionEx for callers that need a reader for a path other than this
            // column's Binding.
            return ExpressionEx.CreateBindingFunction(itemType, bindingPath);
        }

        internal void InvalidateDataType()
        {
            // Clearing _dataType is what makes CacheDataType rebuild. The getter, setter and the
            // sort and filter views are cleared along with it, so none stay paired with the old
            // binding.
            _dataType = null;
            _valueGetter = null;
            _valueSetter = null;
            _filterDataCollection = null;
            _sortDataCollection = null;
        }

        private bool IsHeader
        {
            get
            {
                // True when the column lives in the grid's RowHeaderColumns; the cell factory uses
                // it to tell row-header columns from data columns.
                return Columns == Grid.RowHeaderColumns;
            }
        }

        private void OnIsVisibleChanging()
        {
            // Runs before _isVisible changes, so !IsVisible is the upcoming value; hiding a
            // visible column passes false here and false again in OnIsVisibleChanged.
            Grid?.CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, !IsVisible, Columns!.AnimationsEnabled));
            OnPropertyChanging(nameof(IsVisible));
        }

        private void OnIsVisibleChanged()
        {
            Grid?.CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, IsVisible, Columns!.AnimationsEnabled));
            OnPropertyChanged(nameof(IsVisible));
        }

        private Type? _dataType;
        private System.Reflection.PropertyInfo? _propertyInfo;
        private Func<object, object?>? _valueGetter;
        private Action<object, object?>? _valueSetter;

        /// <summary>
        /// Invalidates CellStyles for cell, type of which is <see cref="GridCellType.Cell"/>.
        /// </summary>
        private void InvalidateColumnStyle()
        {
            // The range covers rows 0 through CellsRowsCount in this column only.
            Grid?.Refresh(GridCellType.Cell,
                new GridCellRange(0, Index, Grid.CellFactory.CellsRowsCount, Index));
        }

        /// <summary>
        /// Invalidates CellStyles for cell, type of which is <see cref="GridCellType.ColumnHeader"/>.
        /// </summary>
        private void InvalidateColumnHeaderStyle()
        {
            Grid?.Refresh(GridCellType.ColumnHeader,
                new GridCellRange(0, Index, Grid.CellFactory.ColumnHeaderRowsCount, Index));
        }

        private IDataCollection<object>? _sortDataCollection;
        /// <summary>
        /// Created on first access over the grid's DataCollection and scoped to
        /// ActualSortMemberPath, so a grid must be attached by then. SortMemberPath or Binding
        /// changes drop it.
        /// </summary>
        internal IDataCollection<object> SortDataCollection
        {
            get
            {
                if (_sortDataCollection == null)
                {
                    _sortDataCollection = new C1.DataCollection.C1ScopedDataCollection<object>(this.Grid.DataCollection, ActualSortMemberPath);
                }
                return _sortDataCollection;
            }
        }

        private IDataCollection<object>? _filterDataCollection;
        internal IDataCollection<object> FilterDataCollection
        {
            get
            {
                if (_filterDataCollection == null)
                {
                    // Scoped to ActualFilterMemberPath; dropped when FilterMemberPath or Binding
                    // changes.
                    _filterDataCollection = new C1.DataCollection.C1ScopedDataCollection<object>(this.Grid.DataCollection, ActualFilterMemberPath);
                }
                return _filterDataCollection;
            }
        }

        private IDataCollection<object>? _groupDataCollection;
        internal IDataCollection<object> GroupDataCollection
        {
            get
            {
                if (_groupDataCollection == null)
                {
                    // Scoped to ActualGroupMemberPath; dropped when GroupMemberPath changes.
                    _groupDataCollection = new C1.DataCollection.C1ScopedDataCollection<object>(this.Grid.DataCollection, ActualGroupMemberPath);
                }
                return _groupDataCollection;
            }
        }

        /// <summary>
        /// The column setting comes first, then the grid setting, then a computed value: Collapsed
        /// when IsOptionsMenuVisible is false, Visible when filtering is allowed and a filter is
        /// active, and Auto otherwise. For example, with no setting on column or grid, sorting
        /// allowed and no filter, the result is Auto.
        /// </summary>
        private GridColumnOptionsMenuVisibility ActualOptionsMenuVisibility
        {
            get
            {
                var result = GridColumnOptionsMenuVisibility.Auto;
                if (OptionsMenuVisibility != null)
                {
                    result = (GridColumnOptionsMenuVisibility)OptionsMenuVisibility;
                }
                else if (Grid?.ColumnOptionsMenuVisibility != null)
                {
                    result = (GridColumnOptionsMenuVisibility)Grid.ColumnOptionsMenuVisibility;
                }
                else
                {
                    if (!IsOptionsMenuVisible())
                    {
                        result = GridColumnOptionsMenuVisibility.Collapsed;
                    }
                    else
                    {
                        if(ActualAllowFiltering && FilterDataCollection.GetFilterExpression() != null)
                        {
                            result = GridColumnOptionsMenuVisibility.Visible;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Occurs when column header menu is about to be opened.
        /// Handling this event allows to provide a custom filtering UI.
        /// </summary>
        [Parameter]
        public EventHandler<GridColumnFilterLoadingEventArgs> FilterLoading { get; set; }
        /// <summary>
        /// Occurs when column header menu is about to be opened.
        /// Handling this event allows to modify the column header menu content.
        /// </summary>
        [Parameter]
        public EventHandler<GridColumnOptionsLoadingEventArgs>? OptionsLoading { get; set; }

        /// <summary>
        /// Determines if options menu should be displayed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if options menu should be displayed.
        /// </returns>
        protected virtual bool IsOptionsMenuVisible()
        {
            // Any one of sorting, grouping, resizing or filtering being allowed is enough to show
            // the menu; overrides can change this.
            return ActualAllowSorting || ActualAllowGrouping || ActualAllowResizing || ActualAllowFiltering;
        }

        private void OnOptionsDropDownOpenChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            // On opening, FinishRowEditing(false) is called on the grid before the menu is built.
            if (e.NewValue)
            {
                Grid.FinishRowEditing(false);
                var cell = sender as GridColumnHeaderCell;
                // closeAction closes the dropdown and invalidates the header cell; every menu
                // action calls it once it is done.
                Action closeAction = () =>
                {
                    cell!.IsOptionsDropDownOpen = false;
                    cell.Invalidate();
                };
                RenderFragment? menu = null;

                // The factory builds the items and the menu fragment; its task completes only
                // after the C1MenuList component has been captured and has finished layout.
                var loadingArgs = new GridColumnOptionsLoadingEventArgs(true, this, () =>
                {
                    var result = new TaskCompletionSource<C1MenuList>();

#pragma warning disable IDE0028 // Simplify collection initialization
                    List<C1MenuItem> items = new List<C1MenuItem>();
#pragma warning restore IDE0028 // Simplify collection initialization
                    PrepareOptionsMenu(items, closeAction, out var dataFilter );
                    menu = (builder) =>
                        {
                            builder.OpenComponent<C1MenuList>(9);
                            builder.AddAttribute(10, "Class", "grid-column-options-menu");
                            builder.AddAttribute(11, "OpenOnClick", true);
                            builder.AddAttribute(12, "Orientation", Orientation.Vertical);
                            builder.AddAttribute(13, "ItemsSource", items);
                            builder.AddComponentReferenceCapture(14, async (r) =>
                            {
                                var menu = (C1MenuList)r;
                                if (dataFilter != null)
                                {
                                    // The base PrepareOptionsMenu adds the filter item last. Once
                                    // the filter component is ready, an empty filter set removes
                                    // that last item, and otherwise, when other items exist, a
                                    // separator is inserted before it.
                                    if ((await dataFilter).Filters.Count > 0)
                                    {
                                        if (menu.MenuItems.Count > 1)
                                        {
                                            menu.MenuItems.Insert(menu.MenuItems.Count - 1, new C1MenuSeparator());
                                            menu.Refresh();
                                        }
                                    }
                                    else
                                    {
                                        menu.MenuItems.RemoveAt(menu.MenuItems.Count - 1);
                                        menu.Refresh();
                                    }
                                }
                                await menu.WaitForLayoutComplete();
                                result.TrySetResult(menu);
                            });
                            builder.CloseComponent();
                        };
                    return result.Task;
                }, closeAction);
                // Menu is read and the result is discarded. menu is assigned only inside the
                // factory, so the fragment handed to the cell below exists only if this read or a
                // handler ran the factory.
                _ = loadingArgs.Menu;
                // The column's handler runs first, then the grid-level OnColumnOptionsLoading, and
                // both see the same arguments before the menu is attached.
                OptionsLoading?.Invoke(this, loadingArgs);
                Grid.OnColumnOptionsLoading(loadingArgs);
                cell!.OptionsDropDownContent = menu;
            }
            else
            {
                (sender as GridColumnHeaderCell)!.OptionsDropDownContent = null;
            }
        }

        /// <summary>
        /// Prepares the options menu.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="closeAction">The close action to use when filtering functionality is active.</param>
        /// <param name="dataFilter">The data filter to await, or null when filtering is not allowed.</param>
        protected virtual void PrepareOptionsMenu(List<C1MenuItem> items, Action closeAction, out Task<C1DataFilter>? dataFilter)
        {
            // Each section adds a separator only when earlier items exist, so the menu never
            // starts with one.
            if (ActualAllowSorting)
            {
                if (items.Count > 0)
                    items.Add(new C1MenuSeparator());

                var item1 = new C1MenuItem();
                item1.Header = Resources.Resources.SortAscending;
                item1.IconTemplate = C1.Blazor.Core.C1IconTemplate.CreatePathIconTemplate("M10.082 5.629L9.664 7H8.598l1.789-5.332h1.234L13.402 7h-1.12l-.419-1.371h-1.781zm1.57-.785L11 2.687h-.047l-.652 2.157h1.351z M12.96 14H9.028v-.691l2.579-3.72v-.054H9.098v-.867h3.785v.691l-2.567 3.72v.054h2.645V14zM4.5 2.5a.5.5 0 0 0-1 0v9.793l-1.146-1.147a.5.5 0 0 0-.708.708l2 1.999.007.007a.497.497 0 0 0 .7-.006l2-2a.5.5 0 0 0-.707-.708L4.5 12.293V2.5z",
                    new C1.Blazor.Core.C1Rect(0, 0, 16, 16));
                // Ascending is disabled while the column is already sorted ascending, and
                // Descending below follows the same rule.
                item1.IsEnabled = SortDirection != C1.DataCollection.SortDirection.Ascending;
                var sortDescItem = item1;
                sortDescItem.Click += 
                    async (s, e) =>
                        {
                            try
                            {
                                // Sorts through the scoped view by ActualSortMemberPath; the
                                // finally block closes the dropdown even if sorting throws.
                                await SortDataCollection.SortAsync(ActualSortMemberPath, C1.DataCollection.SortDirection.Ascending);
                            }
                            finally
                            {
                                closeAction();
                            }
                        };
                items.Add(sortDescItem);

                var item2 = new C1MenuItem();
                item2.Header = Resources.Resources.SortDescending;
                item2.IconTemplate = C1.Blazor.Core.C1IconTemplate.CreatePathIconTemplate("M10.082 12.629L9.664 14H8.598l1.789-5.332h1.234L13.402 14h-1.12l-.419-1.371h-1.781zm1.57-.785L11 9.688h-.047l-.652 2.156h1.351z M4.5 13.5a.5.5 0 0 1-1 0V3.707L2.354 4.854a.5.5 0 1 1-.708-.708l2-1.999.007-.007a.498.498 0 0 1 .7.006l2 2a.5.5 0 1 1-.707.708L4.5 3.707V13.5z M12.96 7H9.028v-.691l2.579-3.72v-.054H9.098v-.867h3.785v.691l-2.567 3.72v.054h2.645V7z",
                    new C1.Blazor.Core.C1Rect(0, 0, 16, 16));
                item2.IsEnabled = SortDirection != C1.DataCollection.SortDirection.Descending;
                var sortItem = item2;
                sortItem.Click +=
                    async (s, e) =>
                        {
                            try
                            {
                                await SortDataCollection.SortAsync(ActualSortMemberPath, C1.DataCollection.SortDirection.Descending);
                            }
                            finally
                            {
                                closeAction();
                            }
                        };
                items.Add(sortItem);

                // Remove sort appears only while the column reports a sort direction, and it
                // clears sorting by passing an empty description array.
                if (SortDirection != null)
                {
                    var item = new C1MenuItem();
                    item.Header = Resources.Resources.RemoveSort;
                    item.IconTemplate = C1.Blazor.Core.C1IconTemplate.Close;
                    var clearItem = item;
                    clearItem.Click +=
                        async (s, e) =>
                        {
                            try
                            {
                                await SortDataCollection.SortAsync(Array.Empty<SortDescription>());
                            }
                            finally
                            {
                                closeAction();
                            }
                        };
                    items.Add(clearItem);
                }
            }

            if (ActualAllowGrouping)
            {
                if (items.Count > 0)
                    items.Add(new C1MenuSeparator());

                var item = new C1MenuItem();
                item.Header  = Resources.Resources.GroupByColumn;
                item.IconTemplate = C1.Blazor.Core.C1IconTemplate.CreatePathIconTemplate("M4,2A2,2 0 0,0 2,4V14H4V4H14V2H4M8,6A2,2 0 0,0 6,8V18H8V8H18V6H8M20,12V20H12V12H20M20,10H12A2,2 0 0,0 10,12V20A2,2 0 0,0 12,22H20A2,2 0 0,0 22,20V12A2,2 0 0,0 20,10Z",
                    new C1.Blazor.Core.C1Rect(0, 0, 24, 24));
                var item1 = item;
                item1.Click +=
                    async (s, e) =>
                        {
                            try
                            {
                                await GroupDataCollection.GroupAsync(ActualGroupMemberPath);
                            }
                            finally
                            {
                                closeAction();
                            }
                        };
                // Group by is enabled only while the group view has no group descriptions; Remove
                // grouping appears when any exist and clears them with an empty path array.
                item1.IsEnabled = GroupDataCollection.GetGroupDescriptions()!.Count == 0;
                items.Add(item1);

                if (GroupDataCollection.GetGroupDescriptions()!.Count > 0)
                {
                    var item2 = new C1MenuItem();
                    item2.Header = Resources.Resources.RemoveGrouping;
                    item2.IconTemplate = C1.Blazor.Core.C1IconTemplate.Close;
                    var item3 = item2;
                    item3.Click +=
                        async (s, e) =>
                            {
                                try
                                {
                                    await GroupDataCollection.GroupAsync(Array.Empty<string>());
                                }
                                finally
                                {
                                    closeAction();
                                }
                            };
                    items.Add(item3);
                }
            }

            if (ActualAllowResizing)
            {
                // Expand is offered when any data column already uses star width or
                // ScrollableWidth is negative; it sets this column's Width to star.
                if (this.Grid.Columns.Any(c => c.Width.IsStar) || this.Grid.ScrollableWidth < 0)
                {
                    if (items.Count > 0)
                        items.Add(new C1MenuSeparator());

                    var item = new C1MenuItem();
                    item.Header = Resources.Resources.ExpandColumn;
                    item.IconTemplate = C1.Blazor.Core.C1IconTemplate.CreatePathIconTemplate("M9,11H15V8L19,12L15,16V13H9V16L5,12L9,8V11M2,20V4H4V20H2M20,20V4H22V20H20Z",
                        new C1.Blazor.Core.C1Rect(0, 0, 24, 24));
                    var sizeItem = item;
                    sizeItem.Click +=
                        (s, e) =>
                            {
                                Width = GridLengthEx.Star;
                                closeAction();
                            };
                    items.Add(sizeItem);
                }
            }
            if (ActualAllowFiltering)
            {
                // The filter arguments come from GetFilter, which supplies the C1DataFilter
                // fragment and lets FilterLoading handlers adjust it.
                GridColumnFilterLoadingEventArgs filterCreator = GetFilter();

                RenderFragment renderFragment = (builder) =>
                {
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "grid-filter-cell-dropdown-content");
                    // Mouse over and out events inside the filter content stop propagating to the
                    // surrounding menu.
                    builder.AddEventStopPropagationAttribute(8, "onmouseover", true);
                    builder.AddEventStopPropagationAttribute(10, "onmouseout", true);
                    builder.AddContent(23, filterCreator.DataFilterRenderFragment!);

                    if (filterCreator.ShowApplyButton || filterCreator.ShowClearButton)
                    {
                        builder.OpenElement(30, "div");
                        builder.AddAttribute(31, "style", "text-align: right; padding-right: 13px; padding-bottom: 16px;");
                        Func<Task> func;
                        if (filterCreator.ShowApplyButton)
                        {
                            builder.OpenComponent<C1.Blazor.Core.C1Button>(40);
                            builder.AddAttribute(41, "Class", "btn btn-default");
                            builder.AddAttribute(42, "Click", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this,
                                    func = async () =>
                                    {
                                        try
                                        {
                                            // Apply waits for the filter component to be ready,
                                            // then applies its filter; the dropdown closes even if
                                            // that throws.
                                            await (await filterCreator.DataFilter!).ApplyFilterAsync();
                                        }
                                        finally
                                        {
                                            closeAction();
                                        }
                                    }
                                    ));
                            builder.AddAttribute(43, "ChildContent", (RenderFragment)((builder) =>
                            {
                                builder.AddContent(0, Resources.Resources.Apply);
                            }));
                            builder.AddAttribute(44, "Style",
                                new C1.Blazor.Core.C1Style()
                                {
                                    Display = C1.Blazor.Core.C1StyleDisplay.Block,
                                    Padding = new C1.Blazor.Core.C1Thickness(16, 0, 16, 0)
                                });
                            builder.CloseComponent();
                        }
                        if (filterCreator.ShowClearButton)
                        {
                            builder.OpenComponent<C1.Blazor.Core.C1Button>(50);
                            builder.AddAttribute(51, "Class", "btn btn-default");
                            builder.AddAttribute(52, "Style",
                                new C1.Blazor.Core.C1Style("margin-left: 8px;")
                                {
                                    Display = C1.Blazor.Core.C1StyleDisplay.Block,
                                    Padding = new C1.Blazor.Core.C1Thickness(16, 0, 16, 0)
                                });
                            builder.AddAttribute(53, "Click", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, func =
                            async () =>
                            {
                                try
                                {
                                    // Clear removes the filter from this column's scoped filter
                                    // view and then closes the dropdown.
                                    await this.FilterDataCollection.RemoveFilterAsync();
                                }
                                finally
                                {
                                    closeAction();
                                }
                            }));
                            builder.AddAttribute(54, "ChildContent", (RenderFragment)((builder) =>
                            {
                                builder.AddContent(0, Resources.Resources.Clear);
                            }));
                            builder.CloseComponent();
                        }

                        builder.CloseElement();
                    }
                    builder.CloseElement();
                };

                // ClickToCloseMenu is false so the menu stays open while the user works inside the
                // filter.
                items.Add(new C1MenuItem()
                {
                    HeaderTemplate = renderFragment,
                    ClickToCloseMenu = false
                });

                // The filter task is handed back so that the menu capture can check for filters;
                // it is null when filtering is not allowed.
                dataFilter = filterCreator.DataFilter;
            }
            else
            {
                dataFilter = null;
            }
        }

        internal GridColumnFilterLoadingEventArgs GetFilter()
        {
            // result is declared before the factory so the fragment can read ShowApplyButton at
            // render time, after the arguments exist and FilterLoading handlers have run.
            GridColumnFilterLoadingEventArgs? result = null;

            RenderFragment? dataFilterFragment = null;            

            // The factory creates a task source and the C1DataFilter fragment; the task completes
            // after the filter component is captured and has finished layout.
            Func<Task<C1DataFilter>> dataFilter = () =>
            {
                var awaiter = new TaskCompletionSource<C1DataFilter>();
                dataFilterFragment = (builder) =>
                {
                    builder.OpenComponent<C1DataFilter>(0);

                    builder.AddAttribute(10, "ChecklistEmptyFilterBehavior", EmptyFilterBehavior.All);

                    builder.AddAttribute(11, "ItemsSource", FilterDataCollection);
                    builder.AddAttribute(12, "HeaderStyle", 
                        new Core.C1Style("display:none;"));
                    builder.AddAttribute(13, "ItemStyle",
                        new Core.C1Style());
                    bool autoGenerateFilters = false;
                    var columnFilterMemberPath = ActualFilterMemberPath;

                    if (DataMap != null)
                    {
                        builder.AddAttribute(20, "DataFilters", (RenderFragment)((b) =>
                        {
                            b.OpenComponent<ChecklistFilter>(21);
                            b.AddAttribute(22, "PropertyName", columnFilterMemberPath);
                            b.AddAttribute(23, "HeaderText", this.Header);


                            b.AddAttribute(24, "ItemsSource", DataMap.ItemsSource);
                            b.AddAttribute(25, "DisplayMemberPath", DataMap.DisplayMemberPath);
                            b.AddAttribute(26, "ValueMemberPath", DataMap.SelectedValuePath);
                            b.CloseComponent();
                        }));
                    }
                    else
                    {
                        if (TypeEx.GetNonNullableType(DataType) == typeof(bool))
                        {
                            builder.AddAttribute(20, "DataFilters", (RenderFragment)((b) =>
                            {
                                b.OpenComponent<ThreeStateFilter>(21);
                                b.AddAttribute(22, "PropertyName", columnFilterMemberPath);
                                b.AddAttribute(23, "HeaderText", this.Header);

                                // Nullable bool columns get a third state in the filter, matching
                                // the three-state editor.
                                b.AddAttribute(24, "IsThreeState", DataType.IsNullableType());
                                b.CloseComponent();
                            }));
                        }
                        else if (TypeEx.GetNonNullableType(DataType) == typeof(string))
                        {
                            // Virtualizing collections get a TextFilter, which also receives a
                            // header; other collections get a FullTextFilter.
                            if (FilterDataCollection.IsVirtualizing())
                            {
                                builder.AddAttribute(20, "DataFilters", (RenderFragment)((b) =>
                                {
                                    b.OpenComponent<TextFilter>(21);
                                    b.AddAttribute(22, "PropertyName", columnFilterMemberPath);
                                    b.AddAttribute(23, "HeaderText", this.Header);
                                    b.CloseComponent();
                                }));
                            }
                            else
                            {
                                builder.AddAttribute(20, "DataFilters", (RenderFragment)((b) =>
                                {
                                    b.OpenComponent<FullTextFilter>(21);
                                    b.AddAttribute(22, "PropertyName", columnFilterMemberPath);
                                    b.CloseComponent();
                                }));
                            }
                        }
                        else if (DataType.GetNonNullableType().IsNumeric())
                        {
                            builder.AddAttribute(20, "DataFilters", (RenderFragment)((b) =>
                            {
                                b.OpenComponent<NumericFilter>(21);
                                b.AddAttribute(22, "PropertyName", columnFilterMemberPath);
                                b.AddAttribute(23, "HeaderText", this.Header);
                                b.AddAttribute(24, "Format", this.Format);
                                // The filter's bounds are the minimum and maximum values of the
                                // bound type.
                                b.AddAttribute(25, "Minimum", DataType.GetMinValue());
                                b.AddAttribute(26, "Maximum", DataType.GetMaxValue());
                                b.CloseComponent();
                            }));
                        }
                        else if (TypeEx.GetNonNullableType(DataType) == typeof(DateTime))
                        {
                            builder.AddAttribute(20, "DataFilters", (RenderFragment)((b) =>
                            {
                                b.OpenComponent<DateFilter>(21);
                                b.AddAttribute(22, "PropertyName", columnFilterMemberPath);
                                b.AddAttribute(23, "HeaderText", this.Header);
                                b.AddAttribute(24, "Format", this.Format);
                                b.CloseComponent();
                            }));
                        }
                        else
                        {
                            autoGenerateFilters = true;
                            builder.AddAttribute(20, "FilterAutoGenerating",
                                new EventHandler<FilterAutoGeneratingEventArgs>((object sender, FilterAutoGeneratingEventArgs args) =>
                                {
                                    // Auto-generation is cancelled for every property whose name
                                    // differs from the column's filter member path, so at most one
                                    // filter is produced.
                                    args.Cancel = args.Property.Name != columnFilterMemberPath;                                    
                                })
                            );
                        }
                    }
                    builder.AddAttribute(30, "AutoGenerateFilters", autoGenerateFilters);
                    // AutoApply is on unless the Apply button is shown.
                    builder.AddAttribute(31, "AutoApply", !(result!.ShowApplyButton == true));

                    builder.AddComponentReferenceCapture(32, async (r) =>
                    {
                        var df = (C1DataFilter)r;
                        await df.WaitForLayoutComplete();
                        // The task from the factory completes here, once the component exists and
                        // is laid out.
                        awaiter.TrySetResult(df);
                    });

                    builder.CloseComponent();
                    
                };
                return awaiter.Task;
            };

            result = new GridColumnFilterLoadingEventArgs(false, this, dataFilter);

            // DataFilter is read and the result discarded; dataFilterFragment is assigned only
            // inside the factory, so the fragment copied below is null unless this read ran it.
            _ = result.DataFilter;

            result.DataFilterRenderFragment = dataFilterFragment;
            // FilterLoading handlers get the arguments after the default fragment is attached and
            // can replace it before the menu renders.
            FilterLoading?.Invoke(this, result);
            return result;
        }
        #endregion
    }
}
