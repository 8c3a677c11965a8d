using C1.DataCollection;
using C1.WinUI.Core;
using C1.WinUI.GridControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Windows.System;
using Windows.UI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;


namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a column in a <see cref="FlexGrid"/> control.
    /// </summary>
    /// <remarks>
    /// You can use the <see cref="GridColumn"/> class to bind to a specific property on an item source.
    /// Additionally, use it to configure the appearance of the items in that column and adjust the editor for that column.
    /// </remarks>
    public partial class GridColumn : GridRowCol
    {
        #region Static Members

        internal static double DEFAULT_COLUMN_WIDTH = 150.0;
        internal const double DEFAULT_COLUMN_MINWIDTH = 0.0;
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;

        private static InputScope DefaultInputType = null;

        #endregion Static Members

        #region Fields

        private String _columnName;
        private Type _dataType;
        private PropertyInfo _propertyInfo;
        private Func<Object, Object> _valueGetter;
        private Action<Object, Object> _valueSetter;

        private IDataCollection<Object> _sortDataCollection;
        private IDataCollection<Object> _filterDataCollection;
        private IDataCollection<Object> _groupDataCollection;

        private Brush _backgroundColor;
        private Brush _textColor;
        private Brush _headerBackgroundColor;
        private Brush _headerTextColor;
        private Boolean _isVisible = true;
        private String _binding = "";
        private String _sortMemberPath = "";
        private String _filterMemberPath = "";
        private String _groupMemberPath = "";
        private GridLength _width = GridLengthEx.Default;
        private GridColumnOptionsMenuVisibility? _optionsMenuVisibility;

        #endregion Fields
    }

    public partial class GridColumn
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class.
        /// </summary>
        public GridColumn()
        {
            ValueConverter = new DefaultValueConverter();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumn"/> class based on the property passed as parameter.
        /// </summary>
        /// <param name="property">The property this column is based on.</param>
        public GridColumn(PropertyInfo property) : this()
        {
            // set binding
            Binding = property.Name;
            // A property without a setter makes the column read-only from the start.
            IsReadOnly = !property.CanWrite;

            // check property type
            Type propertyType = property.PropertyType.GetNonNullableType();

            // process string
            if (propertyType == typeof(String))
            {
                // Each branch returns early, so only the first matching type applies; enums are
                // tested last.
                Width = new GridLength(180);
                return;
            }

            // process numbers
            if (propertyType.IsNumericIntegral())
            {
                InputType = new InputScope
                {
                    Names = { new InputScopeName { NameValue = InputScopeNameValue.Number } }
                };
                Width = new GridLength(100);
                // "n0" shows whole numbers with group separators and no decimals, for example
                // 12345 as "12,345" in an English culture.
                Format = "n0";
                HorizontalAlignment = HorizontalAlignmentEx.Right;
                return;
            }

            // process doubles
            if (propertyType.IsNumericNonIntegral())
            {
                InputType = new InputScope
                {
                    Names = { new InputScopeName { NameValue = InputScopeNameValue.Number } }
                };
                Width = new GridLength(100);
                // "n2" keeps two decimals, for example 3.14159 as "3.14".
                Format = "n2";
                HorizontalAlignment = HorizontalAlignmentEx.Right;
                return;
            }

            // process booleans
            if (propertyType == typeof(Boolean))
            {
                Width = new GridLength(70);
                HorizontalAlignment = HorizontalAlignmentEx.Center;
                return;
            }

            // process dates
            if (propertyType == typeof(DateTime))
            {
                Format = "d";
                return;
            }

            // process URLs
            if (propertyType == typeof(Uri))
            {
                InputType = new InputScope
                {
                    Names = { new InputScopeName { NameValue = InputScopeNameValue.Url } }
                };
                return;
            }

            // map enums by default
            if (propertyType.GetTypeInfo().IsEnum)
            {
                // Enum columns get a data map of all enum values, which gives them a drop-down
                // editor.
                DataMap = new GridDataMap()
                {
                    ItemsSource = Enum.GetValues(propertyType),
                };
            }
        }

        #endregion Constructors
    }

    // properties
    partial class GridColumn
    {
        #region Public Properties

        /// <summary>
        /// Gets the <see cref="FlexGrid"/> that contains this column.
        /// </summary>
        public FlexGrid Grid => Columns?.Grid;

        /// <summary>
        /// Gets the <see cref="GridColumnCollection"/> that contains this column.
        /// </summary>
        protected internal GridColumnCollection Columns { get; internal set; }

        /// <summary>
        /// Gets or sets a string that uniquely identifies the column.
        /// </summary>
        /// <remarks>
        /// The <see cref="ColumnName"/> defaults to the <see cref="Binding"/> property
        /// string, but you can set it to any unique value.
        /// </remarks>
        public String ColumnName
        {
            // A null, empty or whitespace name falls back to Binding, so two unnamed columns with
            // the same binding share a name.
            get => !String.IsNullOrWhiteSpace(_columnName) ? _columnName : Binding;
            set => _columnName = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can sort values in this column.
        /// </summary>
        public Boolean AllowSorting { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the user can filter values in this column.
        /// </summary>
        public Boolean AllowFiltering { get; set; } = true;

        /// <summary>
        /// Gets or sets the minimum width of the column.
        /// </summary>
        public double MinWidth { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the maximum width of the column.
        /// </summary>
        public double MaxWidth { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the horizontal alignment of the cells in this column.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets the horizontal alignment of the column header.
        /// </summary>
        public HorizontalAlignment HeaderHorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        /// <summary>
        /// Gets or sets the input scope used by the text editor of this column.
        /// </summary>
        public InputScope InputType { get; set; } = DefaultInputType;

        /// <summary>
        /// Gets or sets a value indicating whether the user can resize this column.
        /// </summary>
        public Boolean AllowResizing { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag this column.
        /// </summary>
        public Boolean AllowDragging { get; set; } = true;

        /// <summary>
        /// Gets or sets the brush used to paint the background of cells in
        /// this column, other than the column header.
        /// </summary>
        public Brush Background
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
                InvalidateColumnStyle();
                OnPropertyChanged(nameof(Background));
            }
        }

        /// <summary>
        /// Gets or sets the brush used to paint the foreground of cells in
        /// this column, other than the column header.
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
                InvalidateColumnStyle();
                OnPropertyChanged(nameof(Foreground));
            }
        }

        /// <summary>
        /// Gets or sets the brush used to paint the background of cells
        /// in this column header.
        /// </summary>
        public Brush HeaderBackground
        {
            get
            {
                return _headerBackgroundColor;
            }
            set
            {
                _headerBackgroundColor = value;
                InvalidateColumnHeaderStyle();
                OnPropertyChanged(nameof(HeaderBackground));
            }
        }

        /// <summary>
        /// Gets or sets the brush used to paint the foreground of cells
        /// in this column header.
        /// </summary>
        public Brush HeaderForeground
        {
            get
            {
                return _headerTextColor;
            }
            set
            {
                _headerTextColor = value;
                InvalidateColumnHeaderStyle();
                OnPropertyChanged(nameof(HeaderForeground));
            }
        }

        /// <summary>
        /// Gets or sets the text displayed in the column header.
        /// </summary>
        /// <remarks>
        /// If the <see cref="Header"/> property is not set, the header text is obtained
        /// from the <see cref="Binding"/> property by inserting spaces between camel
        /// case words. For example, if <see cref="Binding"/> is set to "CountryRegion",
        /// the header would be "Country Region".
        /// </remarks>
        public String Header { get; set; }

        /// <summary>
        /// Gets or sets a .NET format string that converts the values in the column to strings.
        /// </summary>
        public String Format { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can edit values in the column.
        /// </summary>
        public Boolean IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the column is visible.
        /// </summary>
        /// <remarks>
        /// The <see cref="IsVisible"/> property is <c>true</c>
        /// by default, you can change it to <c>false</c> to make the
        /// column disappear.
        /// </remarks>
        public Boolean IsVisible
        {
            get => _isVisible;
            set
            {
                // Setting the same value does nothing, so no layout notice or animation is raised.
                if (_isVisible != value)
                {
                    OnIsVisibleChanging();
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property this column is bound to.
        /// </summary>
        /// <remarks>
        /// This property has no meaning when the column is not bound to
        /// a <see cref="FlexGrid.ItemsSource"/> (for example, if the column
        /// is in the <see cref="FlexGrid.TopRows"/> region).
        /// </remarks>
        public String Binding
        {
            get => _binding;
            set
            {
                // Changing the binding clears the cached type and accessors and restyles the cells
                // and header, since the cell view type may now differ.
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
        /// Gets or sets a value indicating whether the column participates in row
        /// grouping when there is a <see cref="GroupDescription"/> in the <see cref="FlexGrid.GroupDescriptions"/>
        /// and <see cref="FlexGrid.AllowGrouping"/> is enabled.
        /// </summary>
        public Boolean AllowGrouping { get; set; } = false;

        /// <summary>
        /// Gets or sets the property name the <see cref="FlexGrid"/> uses for sorting
        /// the items in the column.
        /// </summary>
        /// <remarks>
        /// If not set, the <see cref="FlexGrid"/> sorts by the <see cref="Binding"/> property name.
        /// </remarks>
        public String SortMemberPath
        {
            get => _sortMemberPath;
            set
            {
                if (_sortMemberPath != value)
                {
                    _sortMemberPath = value;
                    // Clearing the scoped collection makes it be rebuilt with the new path on next
                    // use; filter and group paths below do the same.
                    _sortDataCollection = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the property name the <see cref="FlexGrid"/> uses for filtering
        /// the items in the column.
        /// </summary>
        /// <remarks>
        /// If not set, the <see cref="FlexGrid"/> filters by the <see cref="Binding"/> property name.
        /// </remarks>
        public String FilterMemberPath
        {
            get => _filterMemberPath;
            set
            {
                if (_filterMemberPath != value)
                {
                    _filterMemberPath = value;
                    _filterDataCollection = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the property name the <see cref="FlexGrid"/> uses for grouping
        /// the items in the column.
        /// </summary>
        /// <remarks>
        /// If not set, the <see cref="FlexGrid"/> groups by the <see cref="Binding"/> property name.
        /// </remarks>
        public String GroupMemberPath
        {
            get => _groupMemberPath;
            set
            {
                if (_groupMemberPath != value)
                {
                    _groupMemberPath = value;
                    _groupDataCollection = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the column in pixels.
        /// </summary>
        /// <remarks>
        /// The default value for this property is <see cref="GridLengthEx.Default"/>,
        /// which makes the actual width depend on the context.
        /// </remarks>
        public GridLength Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Only a real change notifies the cell factory, so setting an equal length does
                // not relayout the grid.
                if (!GridLengthEx.IsSame(_width, value))
                {
                    _width = value;
                    Grid?.CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(IsHeader, Index));
                    OnPropertyChanged(nameof(Width));
                }
            }
        }

        /// <summary>
        /// Gets or sets a Boolean value determining whether cells can span more than one column.
        /// </summary>
        public bool AllowMerging { get; set; } = false;

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> for this column.
        /// </summary>
        /// <remarks>
        /// If not set the standard appearance of the column will be used.
        /// </remarks>
        public DataTemplate CellTemplate { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that will be displayed
        /// as the editor for items in this column.
        /// </summary>
        public DataTemplate CellEditingTemplate { get; set; }

        /// <summary>
        /// Gets or sets the summary function at the bottom of the column.
        /// </summary>
        /// <remarks>
        /// To activate <see cref="GridAggregate"/>, <see cref="FlexGrid.BottomRowsBindingSourceType"/> must be set to <see cref="FlexGridBottomRowsBindingSourceType.Aggregates"/>.
        /// </remarks>
        public GridAggregate Aggregate { get; set; }

        /// <summary>
        /// Gets the data type of the cells in this column.
        /// </summary>
        /// <remarks>
        /// The data type is calculated from the items source
        /// and the <see cref="Binding"/>.
        /// </remarks>
        public Type DataType
        {
            get
            {
                CacheDataType();
                return _dataType ?? typeof(Object);
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Reflection.PropertyInfo"/> for this column.
        /// </summary>
        public PropertyInfo PropertyInfo
        {
            get
            {
                CacheDataType();
                return _propertyInfo;
            }
        }

        /// <summary>
        /// Gets or sets an <see cref="IValueConverter"/> that converts the items from
        /// the underlying <see cref="DataType"/> to strings for display on the column.
        /// </summary>
        /// <remarks>
        /// By setting the <see cref="ValueConverter"/> property you can control how the data is
        /// presented to the user. You can use the <see cref="C1.WinUI.Core.DefaultValueConverter"/>
        /// in the <see cref="C1.WinUI.Core"/> namespace as a base class for your converter.
        /// </remarks>
        public IValueConverter ValueConverter { get; set; }

        /// <summary>
        /// Gets or sets a collection of values and labels that are used to map the 
        /// values shown in the column.
        /// </summary>
        /// <remarks>
        /// You can use this property when you want to map the actual values stored in
        /// the items source (which are often represented as integers)
        /// to values that are more meaningful to the users (such as strings or images).
        /// </remarks>
        public GridDataMap DataMap { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the text in this column wraps onto multiple lines when necessary.
        /// </summary>
        public bool WordWrap { get; set; }

        /// <summary>
        /// Gets the current sort indicator for this column.
        /// </summary>
        public SortDirection? SortDirection =>
            Grid != null && SortDataCollection.CanSort(ActualSortMemberPath) && SortDataCollection.GetSortDescriptions()?.FirstOrDefault() is SortDescription description
            ? description.Direction
            : default(SortDirection?);

        public GridColumnOptionsMenuVisibility? OptionsMenuVisibility
        {
            get => _optionsMenuVisibility;
            set
            {
                if (_optionsMenuVisibility != value)
                {
                    _optionsMenuVisibility = value;
                    // Only this column's header cells are refreshed, from row 0 through the header
                    // row count.
                    Grid?.Refresh(GridCellType.ColumnHeader, new GridCellRange(0, Index, Grid.CellFactory.ColumnHeaderRowsCount, Index));
                    OnPropertyChanged(nameof(OptionsMenuVisibility));
                }
            }
        }
        #endregion Public Properties
    }

    // cell creation
    public partial class GridColumn
    {
        #region Methods

        /// <summary>
        /// Gets the merged range of cells for a given cell type, range, and row.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of cells.</param>
        /// <param name="row">The row of cells.</param>
        /// <returns>The merged range of cells.</returns>
        protected internal virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridRow row)
        {
            return range;
        }

        /// <summary>
        /// Prepares a cell for a given cell type.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="row">The row to prepare the cell for.</param>
        /// <param name="cell">The cell to prepare.</param>
        /// <param name="internalBorders">The internal borders of the cell.</param>
        protected internal virtual void PrepareCell(GridCellType cellType, GridRow row, GridCellView cell, Thickness internalBorders)
        {
            if (cellType == GridCellType.Cell && Background != null)
            {
                cell.Background = Background;
            }

            if (cellType == GridCellType.ColumnHeader)
            {
                if (HeaderBackground != null)
                {
                    cell.Background = HeaderBackground;
                }
                if (HeaderForeground != null)
                {
                    cell.Foreground = HeaderForeground;
                }
            }
        }

        /// <summary>
        /// Gets the cell content type for the specified cell type and row.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="row">The row.</param>
        /// <returns>The cell content type.</returns>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return typeof(GridColumnHeaderCell);
            }

            if (cellType == GridCellType.Cell)
            {
                if (CellTemplate != null)
                {
                    return CellTemplate;
                }
                else if ((DataType.GetNonNullableType() == typeof(bool)))
                {
                    return typeof(CheckBox);
                }
            }
            return typeof(TextBlock);
        }

        /// <summary>
        /// Creates the cell content for the specified cell type and row.
        /// </summary>
        /// <param name="cellType">The cell type.</param>
        /// <param name="cellContentType">The cell content type.</param>
        /// <param name="row">The row.</param>
        /// <returns>The created cell content.</returns>
        protected internal virtual FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return new GridColumnHeaderCell()
                {
                    OutlineBorderColor = Grid.ColumnHeaderGridLinesBrush ?? Grid.GridLinesBrush,
                    OutlineBorderWidth = Grid.GridLinesWidth,
                };
            }

            if (cellType == GridCellType.Cell)
            {
                if (CellTemplate != null)
                {
                    return DataTemplateEx.CreateContent(CellTemplate) as FrameworkElement;
                }
                else if ((DataType.GetNonNullableType() == typeof(bool)))
                {
                    var checkBox = new CheckBox()
                    {
                        MinWidth = 20,
                        Width = 20,
                        Margin = new Thickness(6, 0, 6, 0),
                        HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center,
                        HorizontalContentAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center,
                        IsTabStop = false,
                    };
                    checkBox.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
                    return checkBox;
                }
            }

            return new TextBlock();
        }

        /// <summary>
        /// Binds the cell content to the specified row and cell type.
        /// </summary>
        /// <param name="cellContent">The cell content to bind.</param>
        /// <param name="cellType">The cell type.</param>
        /// <param name="row">The row to bind to.</param>
        protected internal virtual void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                (cellContent as GridColumnHeaderCell).Title = Grid.GetCellText(cellType, row, this) ?? "";
                var headerCell = (cellContent as GridColumnHeaderCell);
                headerCell.TitlePadding = Grid.CellPadding;
                headerCell.TitleAlignment = HeaderHorizontalAlignment;
                headerCell.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                headerCell.OutlineBorderWidth = Grid.ColumnHeaderGridLinesVisibility.HasFlag(GridLinesVisibility.Vertical) ? Grid.GridLinesWidth : 0;
                headerCell.ShowSort = Grid.ShowSort;
                headerCell.SortState = Grid.ShowSort ? SortDirection : default;
                headerCell.SortAscendingIconTemplate = Grid.SortAscendingIconTemplate;
                headerCell.SortDescendingIconTemplate = Grid.SortDescendingIconTemplate;
                headerCell.SortIndeterminateIconTemplate = Grid.SortIndeterminateIconTemplate;
                headerCell.SortIconPosition = Grid.SortIconPosition;
                headerCell.OutlineColor = Grid.Foreground;
                // Only the first column shows the outline bar, with one level more than the
                // deepest group; -1 hides it.
                headerCell.MaxOutline = Index == 0 && Grid.ShowOutlineBar ? Grid.MaxGroupLevel + 1 : -1;
                // The handler is added on every bind; UnbindCellContent removes it so recycled
                // header cells hold only one subscription.
                headerCell.OutlineTapped += OnOutlineTapped;
            }

            if (cellType == GridCellType.Cell)
            {
                var item = row.DataItem;

                // data template
                if (CellTemplate != null && cellContent != null)
                {
                    cellContent.SetDataContext(item);
                    return;
                }

                // checkbox
                if (cellContent is CheckBox)
                {
                    var checkBox = cellContent as CheckBox;
                    var isChecked = Grid.GetCellValue(cellType, row, this) as Boolean?;
                    checkBox.IsChecked = isChecked;
                    checkBox.IsEnabled = !ActualIsReadOnly;
                    // The row is kept in Tag because the checked handler receives only the check
                    // box.
                    checkBox.Tag = row;
                    // The listener is attached on each bind and removed in UnbindCellContent, so a
                    // reused check box does not fire for an earlier row.
                    checkBox.AddCheckedListener(OnCheckBoxChecked);
                    return;
                }
            }

            // default presentation
            if (cellContent is TextBlock)
            {
                var tb = cellContent as TextBlock;
                tb.SetText(Grid.GetCellText(cellType, row, this) ?? "");
                tb.SetMargin(Grid.CellPadding);
                if (cellType == GridCellType.RowHeader)
                {
                    tb.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                    tb.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
                }
                else if (cellType == GridCellType.ColumnHeader)
                {
                    tb.SetAlignments(HeaderHorizontalAlignment, VerticalAlignmentEx.Center);
                }
                else if (cellType == GridCellType.Cell)
                {
                    tb.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                    tb.SetAlignments(
                        cellType == GridCellType.ColumnHeader ? HeaderHorizontalAlignment : HorizontalAlignment,
                        VerticalAlignmentEx.Center);
                    // A custom foreground is applied only when it is not the default brush;
                    // UnbindCellContent clears it under the same test so recycled text blocks
                    // return to the theme colour.
                    if (!Foreground.IsDefaultBrush())
                    {
                        tb.SetForeground(Foreground);
                    }
                }
            }
        }

        /// <summary>
        /// Unbinds the cell content for the specified row and cell type.
        /// </summary>
        /// <param name="cellContent">The cell content to unbind.</param>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="row">The row to unbind the cell content from.</param>
        protected internal virtual void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var headerCell = (cellContent as GridColumnHeaderCell);
                if (headerCell != null)
                {
                    headerCell.OutlineTapped -= OnOutlineTapped;
                }
            }

            if (cellType == GridCellType.Cell && CellTemplate != null && cellContent != null)
            {
                cellContent.SetDataContext(null);
                return;
            }

            if (cellContent is CheckBox)
            {
                var checkBox = cellContent as CheckBox;
                checkBox.RemoveCheckedListener(OnCheckBoxChecked);
                return;
            }

            if (cellContent is TextBlock)
            {
                var tb = cellContent as TextBlock;
                if (cellType == GridCellType.ColumnHeader)
                {
                    if (!HeaderForeground.IsDefaultBrush())
                    {
                        tb.SetForeground(null);
                    }
                }
                else if (cellType == GridCellType.Cell)
                {
                    if (!Foreground.IsDefaultBrush())
                    {
                        tb.SetForeground(null);
                    }
                }
            }
        }

        private async void OnCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var isChecked = checkBox.IsChecked;
            var row = (GridRow)checkBox.Tag;
            // The clicked cell is selected first so that the edit started next targets this row
            // and column.
            Grid.Select(new GridCellRange(row.Index, Index), false, false);
            // The state is read before editing starts and pushed into the active editor, so the
            // click is not lost when the editor check box replaces the cell.
            if (await Grid.StartEditingAsync(row, this, false, true))
            {
                var editor = Grid.ActiveEditor as CheckBox;
                if (editor != null)
                {
                    editor.IsChecked = isChecked;
                }
            }
        }

        private void OnOutlineTapped(object sender, GridOutlineEventArgs e)
        {
            Grid.CollapseGroups(e.Level);
        }

        #endregion Methods
    }

    // editing cells
    public partial class GridColumn
    {
        #region Methods

        /// <summary>
        /// Determines whether a cell is editable in a specified row.
        /// </summary>
        /// <param name="row">The row to check.</param>
        /// <returns><c>true</c> if the cell is editable; otherwise, <c>false</c>.</returns>
        protected internal virtual Boolean AllowEditing(GridRow row)
        {
            return !IsReadOnly;
        }

        /// <summary>
        /// Creates an editor for a cell in the specified row.
        /// </summary>
        /// <param name="row">The row for which the editor is created.</param>
        /// <returns>A <see cref="FrameworkElement"/> representing the editor for the cell.</returns>
        protected internal virtual FrameworkElement CreateCellEditor(GridRow row)
        {
            // get value
            var value = row.DataItem;

            // apply content template
            if (CellEditingTemplate != null)
            {
                var uiElement = DataTemplateEx.CreateContent(CellEditingTemplate) as FrameworkElement;
                uiElement.SetDataContext(value);
                return uiElement;
            }

            // checkbox
            if (DataType.GetNonNullableType() == typeof(bool))
            {
                // set up checkbox
                var cb = new CheckBox
                {
                    MinWidth = 20,
                    Width = 20,
                    Margin = new Thickness(6, 0, 6, 0),
                    HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center,
                    HorizontalContentAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center,
                };
                cb.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);

                // The editor check box allows the indeterminate state only when the bound type is
                // nullable, so null can be written back.
                cb.IsThreeState = DataType.IsNullableType();

                // set bound value
                if (Grid[row, this] is Boolean b)
                {
                    cb.IsChecked = b;
                }

                // OK
                return cb;
            }

            // list of options
            if (DataMap != null)
            {
                // map display to value
                var keys = DataMap.KeyValues as IReadOnlyList<Object>;
                var values = DataMap.DisplayValues as IReadOnlyList<String>;
                var value2 = Grid[row, this];
                // IndexOf returns -1 when the current value is not among the keys, which leaves
                // the drop-down with no selection.
                var index = keys.IndexOf(value2);

                var picker = new ComboBox();
                picker.SetBackground(Grid.EditorBackground);
                picker.SetForeground(Grid.EditorForeground);
                foreach (var v in values)
                {
                    picker.Items.Add(v);
                }
                picker.SelectedIndex = index;
                picker.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
                picker.VerticalContentAlignment = VerticalAlignment.Center;
                picker.BorderThickness = ThicknessEx.Create(0);
                picker.CornerRadius = CornerRadiusEx.Create(0);
                // The list is opened once it is loaded, so one tap starts editing and shows the
                // choices.
                picker.Loaded += (s, e) => picker.IsDropDownOpen = true;

                // OK
                return picker;
            }

            // default editor (text)
            var editor = new TextBox
            {
                TextAlignment = HorizontalAlignmentEx.ToTextAlignment(HorizontalAlignment),
                Padding = Grid.CellPadding,
                Background = Grid.EditorBackground ?? Grid.Theme.EditorBackgroundBrush,
                Foreground = Grid.EditorForeground ?? Grid.Theme.EditorForegroundBrush,
                CornerRadius = CornerRadiusEx.Create(0),
                InputScope = InputType.Copy(),
                BorderThickness = new Thickness(0),
            };
            editor.KeyUp += (s, e) =>
            {
                if (e.Key == VirtualKey.Enter)
                {
                    Grid.FinishEditing(false);
                }
            };

            // set edit text
            var value3 = Grid[row, this];
            editor.Text = value3?.ToString() ?? "";

            // OK
            return editor;
        }

        /// <summary>
        /// Gets the value of the editor associated with a specified row.
        /// </summary>
        /// <param name="row">The row for which to retrieve the editor value.</param>
        /// <param name="editor">The editor associated with the row.</param>
        /// <returns>The value of the editor.</returns>
        protected internal virtual Object GetEditorValue(GridRow row, FrameworkElement editor)
        {
            if (editor is CheckBox)
            {
                return (editor as CheckBox).IsChecked;
            }
            if (DataMap != null)
            {
                var map = DataMap.KeyValues as IReadOnlyList<object>;
                var index = (editor as ComboBox).SelectedIndex;
                // The selected index maps straight back into KeyValues, so it relies on the
                // editor's items being built in the same order as the keys.
                return map[index];
            }
            if (editor is TextBox)
            {
                return (editor as TextBox).GetText();
            }
            return null;
        }

        /// <summary>
        /// Called when editting of a <see cref="GridCell"/> has ended.
        /// </summary>
        /// <param name="range">The range of cells being edited.</param>
        /// <param name="row">The row being edited.</param>
        /// <param name="editor">The element in editting mode.</param>
        /// <param name="editCancelled">True if the edit was cancelled, False otherwise.</param>
        protected internal virtual void OnEditEnded(GridCellRange range, GridRow row, FrameworkElement editor, bool editCancelled)
        {
            // if there's a custom editing template, the column has nothing to do here; give up
            if (CellEditingTemplate != null)
            {
                return;
            }
            // retrieve editor value and pass it to Grid
            if (!editCancelled)
            {
                try
                {
                    // Conversion or setter errors from the typed value are swallowed, so a
                    // rejected entry leaves the cell value unchanged and editing still ends.
                    var value = row.GetEditorValue(this, editor);
                    Grid.SetCellValue(GridCellType.Cell, range, value);
                }
                catch
                {

                }
            }
        }

        #endregion Methods
    }

    // cell values
    public partial class GridColumn
    {
        #region Public Methods

        /// <summary>
        /// Gets the value of a specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="row">The row containing the cell.</param>
        /// <returns>The value of the cell.</returns>
        /// <remarks>
        /// You can override this method to calculate and return cell values.
        /// </remarks>
        public virtual Object GetCellValue(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
            {
                // Rows whose item is a column-keyed dictionary store values per column instead of
                // in properties.
                Dictionary<GridColumn, object> dict = row.DataItem as Dictionary<GridColumn, object>;
                if (dict != null)
                {
                    Object result = null;
                    if (dict.TryGetValue(this, out result))
                    {
                        return result;
                    }
                }

                // A stored dictionary value wins over the header text; only when there is none and
                // the header is non-empty is ActualHeader used.
                if (cellType == GridCellType.ColumnHeader && ActualHeader != null && ActualHeader.Length > 0)
                {
                    return ActualHeader;
                }

                // For a dictionary row a missing key yields null and never falls through to the
                // bound property getter.
                return dict == null ? GetCellValue(row.DataItem) : null;
            }

            // Row-header and other cell types read from the row's unbound values, which are keyed
            // by column.
            Dictionary<GridColumn, object> unboundValues = row.UnboundValues;
            if (unboundValues != null)
            {
                unboundValues.TryGetValue(this, out var unboundValue);
                return unboundValue;
            }

            return null;
        }

        /// <summary>
        /// Gets the formatted text of a specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="row">The row containing the cell.</param>
        /// <returns>The formatted text of the cell.</returns>
        public virtual String GetCellText(GridCellType cellType, GridRow row)
        {
            var value = Grid.GetCellValue(cellType, row, this);
            if (cellType == GridCellType.Cell)
            {
                return GetFormattedString(value);
            }
            else
            {
                return value != null ? value.ToString() : "";
            }
        }

        internal String GetFormattedString(Object value)
        {
            return GetFormattedString(value, DataMap, ValueConverter, Format);
        }

        internal static String GetFormattedString(Object value, GridDataMap dataMap, IValueConverter valueConverter, String format)
        {
            // apply column mapping
            if (dataMap != null)
            {
                value = dataMap.GetDisplayValue(value);
            }

            // apply converter
            String newValue = null;
            if (valueConverter != null)
            {
                newValue = valueConverter.Convert(value, typeof(String), format, null) as String;
            }

            // When the converter returns no string, ToString is called on the value itself, so a
            // null value with no converter result throws here.
            return newValue != null ? newValue : value.ToString();
        }

        /// <summary>
        /// Sets the value of the cell content for a specific cell type and row.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="row">The row.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>
        /// You can override this method to handle updates of cell value based on custom rules or
        /// update a remote data source.
        /// </remarks>
        public virtual void SetCellValue(GridCellType cellType, GridRow row, object value)
        {
            if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
            {
                var dict = row.DataItem as Dictionary<GridColumn, object>;
                if (dict != null)
                {
                    dict[this] = value;
                }
                else
                {
                    SetCellValue(row.DataItem, value);
                }
            }
            else
            {
                Dictionary<GridColumn, object> unboundValues = row.UnboundValues;
                if (unboundValues != null)
                {
                    unboundValues[this] = value;
                }
            }
        }

        /// <summary>
        /// Gets the value of the cell for a given item.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        /// <returns>The value of the cell.</returns>
        /// <remarks>
        /// Most client code should not call this method directly.
        /// Use GridRow[GridColumn] instead, which takes care of looking up rows and columns
        /// in a reliable way.
        /// </remarks>
        public object GetCellValue(object dataItem)
        {
            CacheDataType();

            if (_valueGetter != null)
            {
                // The getter calls CacheDataType first, so the first read after a binding change
                // rebuilds the accessors.
                return _valueGetter(dataItem);
            }
            return null;
        }

        /// <summary>
        /// Sets the value of a cell in the grid.
        /// </summary>
        /// <param name="dataItem">The data item associated with the cell.</param>
        /// <param name="value">The value to set in the cell.</param>
        /// <remarks>
        /// Some client code may call this method directly,
        /// but normally it uses GridRow[GridColumn] instead, which takes care of looking up rows and columns
        /// in a reliable way.
        /// </remarks>
        public void SetCellValue(object dataItem, object value)
        {
            CacheDataType();

            if (_valueSetter != null && dataItem != null)
            {
                if (DataMap != null)
                {
                    value = DataMap.GetKeyValue(value);
                }

                // converts from display values. when reading resources, this may convert strings to numbers.
                if (_dataType != value?.GetType() && ValueConverter != null)
                {
                    value = ValueConverter.ConvertBack(value, _dataType, null, null);
                }

                _valueSetter(dataItem, value);
            }
        }

        #endregion Public Methods
    }

    // internal properties and methods
    public partial class GridColumn
    {
        #region Internal Properties

        /// <summary>
        /// Gets the header for this column.
        /// </summary>
        public String ActualHeader => Header ?? Binding.SplitCamel(true);

        internal bool ActualAllowResizing => Grid.AllowResizing.HasFlag(GridAllowResizing.Columns) && AllowResizing;

        internal bool ActualAllowDragging => Grid.AllowDragging.HasFlag(GridAllowDragging.Columns) && AllowDragging;
        /// <summary>
        /// A blank or whitespace sort path falls back to Binding; filtering and grouping paths
        /// below follow the same rule.
        /// </summary>
        internal string ActualSortMemberPath => string.IsNullOrWhiteSpace(SortMemberPath) ? Binding : SortMemberPath;

        /// <summary>
        /// Gets a value indicating whether the user can sort values in this column.
        /// If the underlying <see cref="IDataCollection{Object}"/> is <see cref="IC1ScopedDataCollection{Object}"/>,
        /// the scope is the <see cref="ActualSortMemberPath"/>.
        /// </summary>
        internal bool ActualAllowSorting => AllowSorting && Grid.AllowSorting && SortDataCollection.CanSort(ActualSortMemberPath);

        /// <summary>
        /// Gets the member path the <see cref="FlexGrid"/> uses for filtering.
        /// </summary>
        /// <remarks>
        /// If the filterMemberPath is empty the filtering works inline
        /// as sorting, but relies on the <see cref="IC1ScopedDataCollection{Object}"/> interface.
        /// </remarks>
        internal String ActualFilterMemberPath => !String.IsNullOrWhiteSpace(FilterMemberPath) ? FilterMemberPath : Binding;

        /// <summary>
        /// Gets the member path the <see cref="FlexGrid"/> uses for grouping.
        /// </summary>
        internal String ActualGroupMemberPath => !String.IsNullOrWhiteSpace(GroupMemberPath) ? GroupMemberPath : Binding;

        /// <summary>
        /// Gets a value indicating whether the user can filter values in this column.
        /// This setting also depends on the implementation of the <see cref="IDataCollection{Object}"/>
        /// interface. If the <see cref="IDataCollection{Object}"/> is an <see cref="IC1ScopedDataCollection{Object}"/>,
        /// the scope is the <see cref="ActualFilterMemberPath"/>.
        /// </summary>
        internal bool ActualAllowFiltering => AllowFiltering && Grid.AllowFiltering && FilterDataCollection.CanFilter();

        /// <summary>
        /// Gets a value indicating whether the user can group values by values in this column.
        /// This setting also depends on the implementation of the <see cref="IDataCollection{Object}"/>
        /// interface. If the <see cref="IDataCollection{Object}"/> is <see cref="IC1ScopedDataCollection{Object}"/>, the scope
        /// is the <see cref="ActualGroupMemberPath"/>.
        /// </summary>
        internal bool ActualAllowGrouping => AllowGrouping && Grid.AllowGrouping && GroupDataCollection.CanGroup(ActualGroupMemberPath);

        /// <summary>
        /// A negative or NaN MinWidth fails the &gt;= 0 test, so the collection's minimum applies;
        /// MaxWidth below works the same way.
        /// </summary>
        internal double ActualMinWidth => MinWidth >= 0 ? MinWidth : Columns.ActualMinWidth;

        internal double ActualMaxWidth => MaxWidth >= 0 ? MaxWidth : Columns.ActualMaxWidth;

        /// <summary>
        /// The column width is used unless it is the default length, in which case the collection's
        /// default size is used.
        /// </summary>
        internal virtual GridLength ActualDefaultWidth => GridLengthEx.Cascade(
            () => Width,
            () => Columns.ActualDefaultSize
           );

        internal bool ActualIsReadOnly => IsReadOnly || Grid.IsReadOnly;

        /// <summary>
        /// Gets the actual width of the cells in this column.
        /// </summary>
        public double ActualWidth
        {
            get
            {
                if (Grid == null)
                {
                    return 0;
                }

                // Columns that are not the grid's main column collection are looked up as
                // row-derived columns in the cell factory.
                bool isFromRows = Columns != Grid.Columns;

                return Grid.CellFactory.GetColumnInfo(isFromRows, Index).RenderWidth;
            }
        }
        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Caches the data type of the column.
        /// </summary>
        private void CacheDataType()
        {
            // if already cached, do nothing.
            if (_dataType != null)
            {
                // The cache key is _dataType alone; InvalidateDataType clears it together with the
                // getter and setter so all three are rebuilt in one pass.
                return;
            }

            // handle missing binding and unbound columns
            if (String.IsNullOrWhiteSpace(Binding) && !IsAutoGenerated)
            {
                // Unbound columns pass the data item through unchanged and ignore writes; the type
                // is cached here, so this path never reaches Grid.
                _dataType = typeof(object);
                _valueGetter = o => o;
                _valueSetter = (o, value) => { };
                return;
            }

            // get the datacollection and the item type (may be null before grid is populated)
            IDataCollection<Object> dcl = Grid.DataCollection;

            // With no data collection yet, nothing is cached and the next access tries again, so
            // DataType reads as Object until the grid has data.
            if (dcl != null)
            {
                // Any failure while building the accessors falls back to type Object, a getter
                // that always returns null and a setter that does nothing, so the column still
                // renders and the fallback is cached until the binding changes.
                try
                {
                    // create internal getter/setter functions (resolving indirect bindings)
                    var type = dcl.GetItemType();

                    ParameterExpression dataItemExpression = Expression.Parameter(typeof(object), "dataItem");
                    // Expression.Convert casts the untyped item to the collection's item type, so
                    // the compiled getter and setter accept any object, while a row of another
                    // type throws inside the call.
                    UnaryExpression typedItemExpression = Expression.Convert(dataItemExpression, type);
                    var path = ExpressionEx.GetPropertyPathExpression(typedItemExpression, Binding, true);

                    if (path is MemberExpression me)
                    {
                        _propertyInfo = me.Member as PropertyInfo;
                    }
                    // data type
                    _dataType = path.Type;

                    // getter
                    var getExpression = Expression.Lambda<Func<object, object>>(
                        Expression.TryCatch(
                            Expression.Convert(path, typeof(Object)),
                            Expression.Catch(typeof(Exception), Expression.Constant(null))
                        ),
                        dataItemExpression
                    );

                    // The getter wraps the property path in a try/catch returning null, so a
                    // failing property (or a null link in an indirect path such as "A.B") reads as
                    // an empty cell instead of throwing while the grid renders.
                    _valueGetter = getExpression.Compile();

                    // setter

                    ParameterExpression valueExpression = Expression.Parameter(typeof(Object), "value");
                    var setProperty = ExpressionEx.GetPropertyPathSetterExpression(typedItemExpression, Binding, valueExpression);

                    // A null setter expression means the path is not writable; _valueSetter then
                    // stays null and SetCellValue(object, object) writes nothing.
                    if (setProperty != null)
                    {
                        var setExpression = Expression.Lambda<Action<Object, Object>>(
                        setProperty,
                        dataItemExpression,
                        valueExpression
                        );

                        _valueSetter = setExpression.Compile();
                    }
                }
                catch
                {
                    if (_dataType == null)
                    {
                        _dataType = typeof(Object);
                    }

                    if (_valueGetter == null)
                    {
                        _valueGetter = o => null;
                    }

                    if (_valueSetter == null)
                    {
                        _valueSetter = (o, value) => { };
                    }
                }
            }
        }

        protected static Func<Object, Object> CreateBindingFunction(Type itemType, String bindingPath)
        {
            return ExpressionEx.CreateBindingFunction(itemType, bindingPath);
        }

        /// <summary>
        /// Invalidates the data type and related cached values of the <see cref="GridColumn"/>.
        /// </summary>
        internal void InvalidateDataType()
        {
            _dataType = null;
            _valueGetter = null;
            _valueSetter = null;
            // The group collection is not cleared here, so it keeps its earlier scope until
            // GroupMemberPath changes.
            _filterDataCollection = null;
            _sortDataCollection = null;
        }

        /// <summary>
        /// Header columns are those in the grid's row-header collection; cell factory notices use
        /// this to pick the right region.
        /// </summary>
        private bool IsHeader => Columns == Grid.RowHeaderColumns;

        private void OnIsVisibleChanging()
        {
            // The change notice is sent before and after the flag flips, giving the factory the
            // target state both times, so animations know the from and to visibility.
            Grid?.CellFactory.OnColumnsChanging(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, !IsVisible, Columns.AnimationsEnabled));
            OnPropertyChanging(nameof(IsVisible));
        }

        private void OnIsVisibleChanged()
        {
            Grid?.CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, IsVisible, Columns.AnimationsEnabled));
            OnPropertyChanged(nameof(IsVisible));
        }

        private void InvalidateColumnStyle()
        {
            Grid?.Refresh(GridCellType.Cell, new GridCellRange(0, Index, Grid.CellFactory.CellsRowsCount, Index));
        }

        private void InvalidateColumnHeaderStyle()
        {
            Grid?.Refresh(GridCellType.ColumnHeader, new GridCellRange(0, Index, Grid.CellFactory.ColumnHeaderRowsCount, Index));
        }

        /// <summary>
        /// Each scoped collection is built once per member path and dropped when that path or
        /// Binding changes, so sort state is queried in the scope of this column's member.
        /// </summary>
        internal IDataCollection<Object> SortDataCollection => _sortDataCollection ??= new C1ScopedDataCollection<object>(Grid.DataCollection, ActualSortMemberPath);

        internal IDataCollection<Object> FilterDataCollection => _filterDataCollection ??= new C1ScopedDataCollection<object>(Grid.DataCollection, ActualFilterMemberPath);

        internal IDataCollection<Object> GroupDataCollection => _groupDataCollection ??= new C1ScopedDataCollection<object>(Grid.DataCollection, ActualGroupMemberPath);

        #endregion Internal Methods
    }
}
