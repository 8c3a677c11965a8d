/*
 * Builds inline CSS text from grid styles and brushes, and sets up, wires and tears down the
 * grid's row, column and panel model. The CSS helpers each return or append one declaration, such
 * as a color, background, border, padding, width or text alignment, for callers that assemble the
 * final markup. The constructor resolves the theme, creates three header fonts and then runs
 * InitializeModel, which builds the four row and column collections and the four panels that pair
 * them. Dispose runs FinalizeModel once to unhook and release that model. Most public properties
 * wrap dependency-property values, and their change handlers copy the new value into a matching
 * Actual property before invalidating row or column sizes.
 */
using C1.WinUI.Core;
using C1.WinUI.Grid.Automation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Interop;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Streams;
using Windows.UI.Text;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a control that displays data in a customizable grid.
    /// </summary>
    public partial class FlexGrid : C1GridControl, IComponent, IDisposable
    {
        #region methods

        #region string builders

        /// <summary>
        /// Looks up the family, size, weight and style of the font on the given style and appends
        /// one CSS declaration per line for each value that is present. Missing or blank values are
        /// skipped, so a style with no font setters adds nothing to the builder.
        /// </summary>
        private void AppendFont(StringBuilder sb, Style style)
        {
            string fontFamilyName = null;
            double? fontSize = null;
            string fontWeight = null;
            string fontStyle = null;

            // Get values
            fontFamilyName = (style.GetValue(Control.FontFamilyProperty) as Microsoft.UI.Xaml.Media.FontFamily)?.Source;
            fontSize = style.GetValue(Control.FontSizeProperty) as double?;
            // The weight is written as its number, so a bold weight of 700 becomes
            // "font-weight:700;". A missing weight becomes an empty string, which the check below
            // skips.
            fontWeight = (style.GetValue(Control.FontWeightProperty) as FontWeight?)?.Weight.ToString() ?? "";
            // Only italic is mapped. Normal and oblique both produce an empty string, so no
            // font-style declaration is written for them.
            fontStyle = (style.GetValue(Control.FontStyleProperty) as Windows.UI.Text.FontStyle?) == FontStyleEx.Italic ? "italic" : "";

            // Validate values and apply
            if (!string.IsNullOrWhiteSpace(fontFamilyName))
            {
                sb.AppendLine($"font-family:{fontFamilyName};");
            }

            if (fontSize.HasValue)
            {
                double wPFtSize = fontSize.Value;
                // Converts device-independent pixels, at 96 per inch, to points, at 72 per inch.
                // For example, 16 becomes 12 and 13 becomes 9.75.
                double dFtSize = (wPFtSize / 96.0) * 72.0;
                // The "0.##" format keeps at most two decimals, as in 11.25pt for a size of 15.
                // Invariant formatting keeps the decimal separator a period in every culture, as
                // CSS requires.
                sb.AppendLine(FormattableString.Invariant($"font-size:{dFtSize:0.##}pt;"));
            }

            if (!string.IsNullOrWhiteSpace(fontWeight))
            {
                sb.AppendLine($"font-weight:{fontWeight};");
            }

            if (!string.IsNullOrWhiteSpace(fontStyle))
            {
                sb.AppendLine($"font-style:{fontStyle};");
            }
        }

        /// <summary>
        /// Appends a background declaration only when the style sets a brush that differs from the
        /// theme's background brush, so the default background never repeats in the output.
        /// </summary>
        private void AppendBackground(StringBuilder sb, Style style)
        {
            Brush styleBackground = style.GetBackground();
            if (styleBackground != null && styleBackground != Theme.BackgroundBrush)
            {
                sb.AppendLine(GetCSSBackgroundOrImage(styleBackground) + ";");
            }
        }

        /// <summary>
        /// Mirrors AppendBackground for text color. A missing brush, or one equal to the theme's
        /// foreground brush, writes nothing.
        /// </summary>
        private void AppendForeground(StringBuilder sb, Style style)
        {
            Brush styleForeground = style.GetForeground();
            if (styleForeground != null && styleForeground != Theme.ForegroundBrush)
            {
                sb.AppendLine(GetCSSColor(styleForeground) + ";");
            }
        }

        /// <summary>
        /// The cast truncates toward zero, so a width of 120.7 becomes "width:120px".
        /// </summary>
        private static string GetCSSWidth(double length)
        {
            return $"width:{(int)length}px";
        }

        /// <summary>
        /// Returns null for any alignment other than center, right or left, such as stretch, so
        /// callers must handle a null result.
        /// </summary>
        private static string GetCSSTextAlign(HorizontalAlignment alignment)
        {
            if (alignment == HorizontalAlignmentEx.Center)
            {
                return "text-align:center";
            }
            else if (alignment == HorizontalAlignmentEx.Right)
            {
                return "text-align:right";
            }
            else if (alignment == HorizontalAlignmentEx.Left)
            {
                return "text-align:left";
            }
            return null;
        }

        /// <summary>
        /// Returns declarations without a trailing semicolon, so the caller adds it. The brush is
        /// converted before the switch, so it must be non-null even when visibility is None. For
        /// width 1 and Both the result is "border: 1px solid" followed by the hex color. Horizontal
        /// and Vertical each join two side declarations with a semicolon.
        /// </summary>
        private string GetCSSBorder(GridLinesVisibility visibility, Brush brush, double width)
        {
            string color = brush.ToHexString();
            switch (visibility)
            {
                case GridLinesVisibility.None:
                    break;
                case GridLinesVisibility.Horizontal:
                    return $"border-top: {width}px solid {color};" + $"border-bottom: {width}px solid {color}";
                case GridLinesVisibility.Vertical:
                    return $"border-left: {width}px solid {color};" + $"border-right: {width}px solid {color}";
                case GridLinesVisibility.Both:
                    return $"border: {width}px solid {color}";
            }
            return "";
        }

        /// <summary>
        /// Produces the CSS text color from the brush's hex form, for example "color: " followed by
        /// the hex value.
        /// </summary>
        private string GetCSSColor(Brush brush)
        {
            return "color: " + brush.ToHexString();
        }

        /// <summary>
        /// Chooses the CSS form by brush type. A solid brush becomes background-color, and linear
        /// or radial gradients become background-image. Any other brush type yields an empty
        /// string.
        /// </summary>
        private string GetCSSBackgroundOrImage(Brush brush)
        {
            if (brush is SolidColorBrush scb)
                return GetCSSBackground(scb);
            if (brush is LinearGradientBrush lgb)
            {
                var backgroundImage = GetLinearGradient(lgb);
                return GetCSSBackgroundImage(backgroundImage);
            }
            if (brush is RadialGradientBrush rgb)
            {
                var backgroundImage = GetRadialGradient(rgb);
                return GetCSSBackgroundImage(backgroundImage);
            }
            return "";
        }

        private string GetLinearGradient(LinearGradientBrush linearGradient)
        {
            // Atan2 gives the direction from StartPoint to EndPoint, with 0 degrees pointing
            // right. CSS gradients measure 0deg as pointing up, so 90 is added. For example, start
            // (0,0) and end (1,0) give 0 + 90 = 90deg, which runs left to right. End (0,1) gives
            // 90 + 90 = 180deg, which runs top to bottom. Because Atan2 lies in (-180, 180], the
            // result lies in (-90, 270].
            var angle = (FlexGrid.ConvertRadiansToDegrees(Math.Atan2(linearGradient.EndPoint.Y - linearGradient.StartPoint.Y, linearGradient.EndPoint.X - linearGradient.StartPoint.X)) + 90) % 360;
            // Each stop becomes its hex color followed by its offset as a whole percent. For
            // example, an offset of 0.5 is written as 50% under an en-US culture.
            var stops = string.Join(",", linearGradient.GradientStops.Select(gs => $"{gs.Color.ToHexString()} {gs.Offset:P0}"));
            return $"linear-gradient({angle}deg,{stops});";
        }

        /// <summary>
        /// Multiplies by 180/π, so π radians gives 180 degrees and π/2 gives 90.
        /// </summary>
        internal static double ConvertRadiansToDegrees(double radians)
        {
            double degrees = (180.0 / Math.PI) * radians;
            return degrees;
        }

        /// <summary>
        /// Places the CSS gradient center at the brush's GradientOrigin, written as percentages,
        /// and extends it to the farthest side. An origin of (0.5, 0.5) gives "at 50% 50%" under an
        /// en-US culture.
        /// </summary>
        private string GetRadialGradient(RadialGradientBrush radialGradient)
        {
            var stops = string.Join(",", radialGradient.GradientStops.Select(gs => $"{gs.Color.ToHexString()} {gs.Offset:P0}"));
            return $"radial-gradient(farthest-side at {radialGradient.GradientOrigin.X:P0} {radialGradient.GradientOrigin.Y:P0}, {stops});";
        }

        /// <summary>
        /// Accepts any brush and writes its hex form. GetCSSBackgroundOrImage calls it only for
        /// solid color brushes.
        /// </summary>
        private string GetCSSBackground(Brush background)
        {
            return "background-color: " + background.ToHexString();
        }

        private string GetCSSBackgroundImage(string backgroundImage)
        {
            return "background-image: " + backgroundImage;
        }

        /// <summary>
        /// CSS shorthand order is top, right, bottom, left, which differs from the left, top,
        /// right, bottom order of Thickness. For example, Thickness(4,2,6,8) becomes "padding: 2px
        /// 6px 8px 4px".
        /// </summary>
        private string GetCSSPadding(Thickness padding)
        {
            return $"padding: {padding.Top}px {padding.Right}px {padding.Bottom}px {padding.Left}px";
        }

        private static string HtmlEncode(string s)
        {
            // Null and empty input both return an empty string, so callers never receive null.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            // "&" must be replaced first. Otherwise the "&" inside the "&lt;" and "&gt;" produced
            // below would be escaped again into "&amp;lt;". Quotes are not escaped, so the result
            // is only suitable for element text and not for attribute values.
            s = s.Replace("&", "&amp;");
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }

        #endregion

        #region accessibility

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created on the first request while automation is enabled and cached in
            // _peer for later calls. When AutomationEnabled is false, null is returned and the
            // cached peer, if any, is left in place for later reuse.
            return AutomationEnabled ? _peer ??= new FlexGridAutomationPeer(this) : null;
        }

        #endregion

        #region others

        /// <summary>
        /// Forwards the details-row factory to the content row collection. It needs the model from
        /// InitializeModel and must not be called after Dispose, because FinalizeModel sets _rows
        /// to null.
        /// </summary>
        internal void SetCreateDetails(Func<GridRow, GridRow> createDetails)
        {
            _rows.SetCreateDetails(createDetails);
        }

        #endregion

        #endregion

        #region fields

        /// <summary>
        /// False until OnApplyTemplate first completes. It gates license validation to the first
        /// template application and is reset to false by Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; } = false;

        /// <summary>
        /// Resolved in the constructor. AppendBackground and AppendForeground compare against its
        /// brushes so that theme defaults are left out of the CSS.
        /// </summary>
        internal Core.ThemeEx Theme { get; set; }

        /// <summary>
        /// The Actual values are written only by the change handlers below. Their starting values
        /// equal the initializers of the matching dependency-property fields, so they hold sensible
        /// values before any property is changed.
        /// </summary>
        internal GridLength ActualDefaultColumnWidth { get; private set; } = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

        internal GridLength ActualDefaultRowHeight { get; private set; } = new GridLength(40);

        internal GridLength ActualDefaultColumnHeaderRowHeight { get; private set; } = new GridLength(40);

        internal GridLength ActualDefaultRowHeaderColumnWidth { get; private set; } = new GridLength(40);

        /// <summary>
        /// Both maximums start at positive infinity, matching the MaxColumnWidth and MaxRowHeight
        /// field initializers.
        /// </summary>
        internal double ActualMaxColumnWidth { get; private set; } = double.PositiveInfinity;

        internal double ActualMaxRowHeight { get; private set; } = double.PositiveInfinity;

        internal GridAutoSizeMode ActualAutoSizeMode { get; private set; } = GridAutoSizeMode.Both;

        internal GridLength ActualDefaultGroupRowHeight { get; private set; } = new GridLength(40);

        #endregion

        #region properties

        #region layout

        /// <summary>
        /// Each field marked this way backs a dependency property of the same name without the
        /// underscore, and a Property suffix names its registration, as in
        /// AutoGenerateColumnsProperty. OnChangedCallback names the method run after a change.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _autoGenerateColumns = true;

        [C1.CodeGeneration.C1DependencyProperty]
        private double _maxColumnWidth = double.PositiveInfinity;

        [C1.CodeGeneration.C1DependencyProperty]
        private double _maxRowHeight = double.PositiveInfinity;

        [C1.CodeGeneration.C1DependencyProperty]
        private GridLength _defaultColumnWidth = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);

        [C1.CodeGeneration.C1DependencyProperty]
        private GridLength _defaultRowHeight = new GridLength(40);

        [C1.CodeGeneration.C1DependencyProperty]
        private GridLength _defaultColumnHeaderRowHeight = new GridLength(40);

        [C1.CodeGeneration.C1DependencyProperty]
        private GridLength _defaultRowHeaderColumnWidth = new GridLength(40);

        /// <summary>
        /// This is the only property here with both a changing and a changed callback.
        /// ActualHeadersVisibility starts at Column, matching this field.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty(
            OnChangingCallback = nameof(OnHeadersVisibilityChanging),
            OnChangedCallback = nameof(OnHeadersVisibilityChanged)
        )]
        private GridHeadersVisibility _headersVisibility = GridHeadersVisibility.Column;

        /// <summary>
        /// The column header, row header and top-left header grid line visibilities each default to
        /// Horizontal, and any change calls Refresh.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private GridLinesVisibility _columnHeaderGridLinesVisibility = GridLinesVisibility.Horizontal;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private GridLinesVisibility _rowHeaderGridLinesVisibility = GridLinesVisibility.Horizontal;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private GridLinesVisibility _topLeftHeaderGridLinesVisibility = GridLinesVisibility.Horizontal;

        internal GridHeadersVisibility ActualHeadersVisibility { get; private set; } = GridHeadersVisibility.Column;

        [C1.CodeGeneration.C1DependencyProperty]
        private GridAutoSizeMode _autoSizeMode = GridAutoSizeMode.Both;

        #endregion

        #region grouped rows

        /// <summary>
        /// The format contains {value} and {count:n0} placeholders. A change calls Refresh.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private string _groupHeaderFormat = "{value} ({count:n0} items)";

        #endregion

        #region behaviors

        /// <summary>
        /// Among the behavior flags, only ShowSort declares a change callback. The three Allow
        /// flags declare none here.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _allowSorting = true;

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _allowFiltering = true;

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _allowGrouping = true;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private bool _showSort = true;

        #endregion

        #region appearance

        /// <summary>
        /// The field defaults to DefaultTreeIndent, while InitializeModel separately sets
        /// ActualTreeIndent to 14.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private double _treeIndent = DefaultTreeIndent;

        [C1.CodeGeneration.C1DependencyProperty]
        private Style _groupRowStyle = DEFAULT_GROUP_ROW_STYLE;

        [C1.CodeGeneration.C1DependencyProperty]
        private GridLength _defaultGroupRowHeight = new GridLength(40);

        /// <summary>
        /// The sort icon position and each icon template declare Refresh as their change callback.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private GridSortIconPosition _sortIconPosition = GridSortIconPosition.Inline;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private DataTemplate _groupExpandedIconTemplate = C1IconTemplate.ChevronDown;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private DataTemplate _editIconTemplate = C1IconTemplate.Edit;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private DataTemplate _newRowIconTemplate = C1IconTemplate.Asterisk;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private DataTemplate _filterIconTemplate = C1IconTemplate.Funnel;

        [C1.CodeGeneration.C1DependencyProperty(
            OnChangedCallback = nameof(Refresh)
        )]
        private DataTemplate _columnOptionsIconTemplate = C1IconTemplate.ThreeDotsHorizontal;

        #endregion

        #region default selection menu

        /// <summary>
        /// No change callback is declared for this flag.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _showSelectionMenu = true;

        #endregion

        #endregion

        #region model

        #region fields

        /// <summary>
        /// Starts at -1, an index no row can have.
        /// </summary>
        private int _editingRow = -1;
        private List<int> _removingRows = new List<int>();
        /// <summary>
        /// The semaphore is created with one free slot, so the first Wait succeeds at once and a
        /// second Wait blocks until Release is called.
        /// </summary>
        private SemaphoreSlim _editingRowSemaphore = new SemaphoreSlim(1);

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGrid"/> class.
        /// </summary>
        public FlexGrid()
        {
            // The theme is resolved before anything else so that later steps can read Theme.
            // DefaultStyleKey selects the FlexGrid control template.
            Theme = Core.ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(FlexGrid);

            // Initialize fonts
            _columnHeaderFont = new C1.WinUI.Core.C1Font(() => { return ColumnHeaderFontSize; }, () => { return ColumnHeaderFontFamily; }, () => { return ColumnHeaderFontWeight; }, () => { return ColumnHeaderFontStyle; });
            _rowHeaderFont = new C1.WinUI.Core.C1Font(() => { return RowHeaderFontSize; }, () => { return RowHeaderFontFamily; }, () => { return RowHeaderFontWeight; }, () => { return RowHeaderFontStyle; });
            _groupRowFont = new C1.WinUI.Core.C1Font(() => { return GroupRowFontSize; }, () => { return GroupRowFontFamily; }, () => { return GroupRowFontWeight; }, () => { return GroupRowFontStyle; });

            // Runs last, after the theme and fonts exist.
            InitializeModel();            
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Validation runs only when the template is applied for the first time. Later
            // re-templating skips it until Dispose resets the flag.
            if (!IsUIInitialized)
            {
                C1.Util.Licensing.LicenseHelper.Validate(typeof(FlexGrid), this);
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;            
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Gets a value indicating whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the component is disposed by a call to the System.ComponentModel.Component.Dispose()
        /// method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases all resources used by the <see cref="FlexGrid"/>.
        /// </summary>
        public void Dispose()
        {
            // A repeated Dispose call returns here, so FinalizeModel never runs twice.
            if (IsDisposed)
            {
                return;
            }
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            // FinalizeModel nulls the collections and panels and then calls Dispose on them. A
            // second Dispose call therefore returns early, because IsDisposed is set here.
            FinalizeModel();
            IsDisposed = true;
            // Raised only after IsDisposed is true, with this grid as the sender.
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region model initialization

        /// <summary>
        /// Creates the four collections and then four panels that pair them. Cells pairs Rows with
        /// Columns, ColumnHeaders pairs ColumnHeaderRows with Columns, RowHeaders pairs Rows with
        /// RowHeaderColumns, and TopLeftCells pairs ColumnHeaderRows with RowHeaderColumns. Each
        /// collection is therefore shared by two panels. The collections must exist before the
        /// panels, which read them through the Rows, Columns, ColumnHeaderRows and RowHeaderColumns
        /// properties.
        /// </summary>
        private void InitializeModel()
        {
            _columns = new GridColumnCollection(this);
            _rows = new GridContentRowCollection(this);
            _columnHeaderRows = new GridRowCollection(this);
            _rowHeaderColumns = new GridColumnCollection(this);
            // Adds one column header row, with merging allowed but resizing and dragging off, and
            // one row header column by default.
            _columnHeaderRows.Add(new GridRow() { AllowResizing = false, AllowDragging = false, AllowMerging = true });
            _rowHeaderColumns.Add(new GridRowHeaderColumn());

            Cells = new GridPanel(this, GridCellType.Cell, Rows, Columns);
            ColumnHeaders = new GridPanel(this, GridCellType.ColumnHeader, ColumnHeaderRows, Columns);
            RowHeaders = new GridPanel(this, GridCellType.RowHeader, Rows, RowHeaderColumns);
            TopLeftCells = new GridPanel(this, GridCellType.TopLeft, ColumnHeaderRows, RowHeaderColumns);
            CellFactory = new GridCellFactory();
            MergeManager = new GridMergeManager();
            KeyboardHandler = new GridKeyboardHandler();
            DefaultGroupHeaderConverter = new GroupHeaderConverter(this);

            // Both row collections share OnRowsChanging and OnRowsChanged, and both column
            // collections share the column handlers. Only the content rows also report
            // PropertyChanged.
            _columns.CollectionChanging += OnColumnsChanging;
            _columns.CollectionChanged += OnColumnsChanged;
            _rows.CollectionChanging += OnRowsChanging;
            _rows.CollectionChanged += OnRowsChanged;
            _columnHeaderRows.CollectionChanging += OnRowsChanging;
            _columnHeaderRows.CollectionChanged += OnRowsChanged;
            _rowHeaderColumns.CollectionChanging += OnColumnsChanging;
            _rowHeaderColumns.CollectionChanged += OnColumnsChanged;
            _rows.PropertyChanged += OnRowsPropertyChanged;

            ActualTreeIndent = 14;

            // Each cached value wraps the method that computes its effective style.
            _actualRowStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetRowStyle);
            _actualAlternatingRowStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetAlternatingRowStyle);
            _actualNewRowStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetNewRowStyle);
            _actualGroupRowStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetGroupRowStyle);
            _actualColumnHeaderStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetColumnHeaderStyle);
            _actualRowHeaderStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetRowHeaderStyle);
            _actualTopLeftHeaderStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetTopLeftHeaderStyle);
            _actualColumnHeaderSelectedStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetColumnHeaderSelectedStyle);
            _actualRowHeaderSelectedStyle = new C1.WinUI.Core.CachedValue<Microsoft.UI.Xaml.Style>(GetRowHeaderSelectedStyle);
        }

        /// <summary>
        /// Undoes InitializeModel by removing every handler it added. Of the collections only _rows
        /// is disposed, and all four are then set to null. Each panel is disposed and then set to
        /// null.
        /// </summary>
        private void FinalizeModel()
        {
            _columns.CollectionChanging -= OnColumnsChanging;
            _columns.CollectionChanged -= OnColumnsChanged;
            _rows.CollectionChanging -= OnRowsChanging;
            _rows.CollectionChanged -= OnRowsChanged;
            _rows.PropertyChanged -= OnRowsPropertyChanged;
            _rows.Dispose();
            _columnHeaderRows.CollectionChanging -= OnRowsChanging;
            _columnHeaderRows.CollectionChanged -= OnRowsChanged;
            _rowHeaderColumns.CollectionChanging -= OnColumnsChanging;
            _rowHeaderColumns.CollectionChanged -= OnColumnsChanged;
            _columns = null;
            _rows = null;
            _columnHeaderRows = null;
            _rowHeaderColumns = null;

            Cells.Dispose();
            Cells = null;
            ColumnHeaders.Dispose();
            ColumnHeaders = null;
            RowHeaders.Dispose();
            RowHeaders = null;
            TopLeftCells.Dispose();
            TopLeftCells = null;

            // The converter is detached only when it is a GroupHeaderConverter bound to this grid,
            // so a converter of another type is left untouched.
            if (DefaultGroupHeaderConverter is GroupHeaderConverter gh && gh.Grid == this)
            {
                gh.Grid = null;
                DefaultGroupHeaderConverter = null;
            }
        }
        #endregion

        #region layout

        #region data source

        /// <summary>
        /// Gets or sets a value that specifies the item source.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        #endregion

        #region auto generate columns

        /// <summary>
        /// Gets or sets a value specifying whether columns are automatically generated for all the properties
        /// of the items in the <see cref="FlexGrid.ItemsSource"/>.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get
            {
                return (bool)GetValue(AutoGenerateColumnsProperty);
            }
            set
            {
                SetValue(AutoGenerateColumnsProperty, value);
            }
        }

        /// <summary>
        /// Regenerates columns on any change of AutoGenerateColumns, whether it is turned on or
        /// off.
        /// </summary>
        private void OnAutoGenerateColumnsChanged()
        {
            GenerateColumns();
        }

        #endregion

        #region width

        /// <summary>
        /// Gets or sets the minimum width, in pixels, of the columns in the grid.
        /// </summary>
        public double MinColumnWidth
        {
            get
            {
                return (double)GetValue(MinColumnWidthProperty);
            }
            set
            {
                SetValue(MinColumnWidthProperty, value);
            }
        }

        private void OnMinColumnWidthChanged()
        {
            // The Actual value is updated before invalidating so that the re-measure sees the new
            // limit.
            ActualMinColumnWidth = MinColumnWidth;
            InvalidateAllColumnsDimensions();
        }

        /// <summary>
        /// Gets or sets the maximum width, in pixels, of the columns in the grid.
        /// </summary>
        public double MaxColumnWidth
        {
            get
            {
                return (double)GetValue(MaxColumnWidthProperty);
            }
            set
            {
                SetValue(MaxColumnWidthProperty, value);
            }
        }

        private void OnMaxColumnWidthChanged()
        {
            // Same pattern as the minimum: store the Actual value, then invalidate all column
            // sizes.
            ActualMaxColumnWidth = MaxColumnWidth;
            InvalidateAllColumnsDimensions();
        }

        #endregion

        #region height

        /// <summary>
        /// Gets or sets the minimum height, in pixels, of the rows in the grid.
        /// </summary>
        public double MinRowHeight
        {
            get
            {
                return (double)GetValue(MinRowHeightProperty);
            }
            set
            {
                SetValue(MinRowHeightProperty, value);
            }
        }

        private void OnMinRowHeightChanged()
        {
            // Rows follow the same order as columns: store the Actual value, then invalidate all
            // row sizes.
            ActualMinRowHeight = MinRowHeight;
            InvalidateAllRowsDimensions();
        }

        /// <summary>
        /// Gets or sets the maximum height, in pixels, of the rows in the grid.
        /// </summary>
        public double MaxRowHeight
        {
            get
            {
                return (double)GetValue(MaxRowHeightProperty);
            }
            set
            {
                SetValue(MaxRowHeightProperty, value);
            }
        }

        private void OnMaxRowHeightChanged()
        {
            // Stores the new row maximum in ActualMaxRowHeight and then invalidates all row sizes.
            ActualMaxRowHeight = MaxRowHeight;
            InvalidateAllRowsDimensions();
        }

        #endregion

        #region default column width

        /// <summary>
        /// Gets or sets a <see cref="GridLength"/> that specify the default width of columns
        /// that do not have an explicit width set.
        /// </summary>
        public GridLength DefaultColumnWidth
        {
            get
            {
                return (GridLength)GetValue(DefaultColumnWidthProperty);
            }
            set
            {
                SetValue(DefaultColumnWidthProperty, value);
            }
        }

        private void OnDefaultColumnWidthChanged()
        {
            // Columns without an explicit width take this default, so every column is invalidated.
            ActualDefaultColumnWidth = DefaultColumnWidth;
            InvalidateAllColumnsDimensions();
        }

        #endregion

        #region default row height

        /// <summary>
        /// Gets or sets a <see cref="GridLength"/> that specify the default height of rows
        /// that do not have an explicit height set.
        /// </summary>
        public GridLength DefaultRowHeight
        {
            get
            {
                return (GridLength)GetValue(DefaultRowHeightProperty);
            }
            set
            {
                SetValue(DefaultRowHeightProperty, value);
            }
        }

        private void OnDefaultRowHeightChanged()
        {
            // Rows without an explicit height take this default, so every row is invalidated.
            ActualDefaultRowHeight = DefaultRowHeight;
            InvalidateAllRowsDimensions();
        }

        #endregion

        #region default header dimensions

        /// <summary>
        /// Gets or sets a <see cref="GridLength"/> that specify the default height of <see cref="ColumnHeaderRows"/>.
        /// </summary>
        public GridLength DefaultColumnHeaderRowHeight
        {
            get
            {
                return (GridLength)GetValue(DefaultColumnHeaderRowHeightProperty);
            }
            set
            {
                SetValue(DefaultColumnHeaderRowHeightProperty, value);
            }
        }

        private void OnDefaultColumnHeaderRowHeightChanged()
        {
            // Column header rows are rows, so this change invalidates row sizes and not column
            // sizes.
            ActualDefaultColumnHeaderRowHeight = DefaultColumnHeaderRowHeight;
            InvalidateAllRowsDimensions();
        }

        /// <summary>
        /// Gets or sets a <see cref="GridLength"/> that specify the default width of <see cref="RowHeaderColumns"/>.
        /// </summary>
        public GridLength DefaultRowHeaderColumnWidth
        {
            get
            {
                return (GridLength)GetValue(DefaultRowHeaderColumnWidthProperty);
            }
            set
            {
                SetValue(DefaultRowHeaderColumnWidthProperty, value);
            }
        }

        private void OnDefaultRowHeaderColumnWidthChanged()
        {
            // Row header columns are columns, so this change invalidates column sizes.
            ActualDefaultRowHeaderColumnWidth = DefaultRowHeaderColumnWidth;
            InvalidateAllColumnsDimensions();
        }

        #endregion

        #region headers visibility

        /// <summary>
        /// Gets or sets a value that specifies whether the headers are hidden, displayed, or
        /// generated automatically when <see cref="ColumnHeaders"/> or <see cref="RowHeaders"/>
        /// is empty.
        /// </summary>
        public GridHeadersVisibility HeadersVisibility
        {
            get
            {
                // Change handling is set on the backing field through its changing and changed
                // callbacks.
                return (GridHeadersVisibility)GetValue(HeadersVisibilityProperty);
            }
            set
            {
                SetValue(HeadersVisibilityProperty, value);
            }
        }

        #endregion

        #region grid lines visibility

        /// <summary>
        /// Gets or sets a value that specifies whether grid lines are displayed in the column headers of the grid.
        /// </summary>
        public GridLinesVisibility ColumnHeaderGridLinesVisibility
        {
            get
            {
                // Each grid lines visibility property triggers Refresh through the callback
                // declared on its backing field.
                return (GridLinesVisibility)GetValue(ColumnHeaderGridLinesVisibilityProperty);
            }
            set
            {
                SetValue(ColumnHeaderGridLinesVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether grid lines are displayed in the row headers of the grid.
        /// </summary>
        public GridLinesVisibility RowHeaderGridLinesVisibility
        {
            get
            {
                return (GridLinesVisibility)GetValue(RowHeaderGridLinesVisibilityProperty);
            }
            set
            {
                SetValue(RowHeaderGridLinesVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether grid lines are displayed in the top-left header of the grid.
        /// </summary>
        public GridLinesVisibility TopLeftHeaderGridLinesVisibility
        {
            get
            {
                return (GridLinesVisibility)GetValue(TopLeftHeaderGridLinesVisibilityProperty);
            }
            set
            {
                SetValue(TopLeftHeaderGridLinesVisibilityProperty, value);
            }
        }

        #endregion

        #region grid lines brush

        /// <summary>
        /// Gets or sets the brush used to draw grid lines in the column headers.
        /// </summary>
        public Brush ColumnHeaderGridLinesBrush
        {
            get
            {
                // The grid lines brushes are plain dependency-property wrappers, with no change
                // callback declared in this code.
                return (Brush)GetValue(ColumnHeaderGridLinesBrushProperty);
            }
            set
            {
                SetValue(ColumnHeaderGridLinesBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the brush used to draw grid lines in the row headers.
        /// </summary>
        public Brush RowHeaderGridLinesBrush
        {
            get
            {
                return (Brush)GetValue(RowHeaderGridLinesBrushProperty);
            }
            set
            {
                SetValue(RowHeaderGridLinesBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the brush used to draw grid lines in the top-left header.
        /// </summary>
        public Brush TopLeftHeaderGridLinesBrush
        {
            get
            {
                return (Brush)GetValue(TopLeftHeaderGridLinesBrushProperty);
            }
            set
            {
                SetValue(TopLeftHeaderGridLinesBrushProperty, value);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
