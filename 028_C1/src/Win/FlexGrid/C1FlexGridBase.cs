using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.ColumnPicker;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Util.Localization;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using C1.Util.Licensing;
using System.Windows.Automation;


#region -- C1FlexGridBase --

namespace C1.Win.FlexGrid
{
    using C1.Win.FlexGrid.Util.BaseControls;

    [ComplexBindingProperties("DataSource", "DataMember")]
    public abstract partial class C1FlexGridBase : ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, System.ComponentModel.ISupportInitialize
	{ 

		#region Overrides of control members (public)
        #region Support for accessibility


        /// <summary>
        /// Supplies the MSAA object tree. The UI Automation root is handled separately in WndProc.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new GridAccessibleObject(this);
        }

        protected override AccessibleObject GetAccessibilityObjectById(int objectId)
        {
            // The MSAA object id is treated as a child index of the grid's accessible object.
            return this.AccessibilityObject.GetChild(objectId);
        }
        #endregion

        #region Support for UIAutomation


        private GridUiaElement _gridUiaElement;


        #endregion
        #endregion


        #region Declarations


        /// <summary>Glyph images have this additional padding, left and right.</summary>
        private const int _glyphHorizontalPadding = 4;


        /// <summary>Dimension, in pixels, of the smallest glyph image.</summary>
        private const int c_minimumGlyphImageSize = 12;

        private const string _defaultSearchDefinition = "<SearchDefinition />";


		/// <summary>Left/Top offset for error indicator icon.</summary>
		private const int c_editorErrorIconOffset = 4;

        private Image _columnPickerToolIcon = null;
        /// <summary>
        /// UTC tick count of the last column picker close. Zero means it has never closed, so the
        /// first open always passes the interval check.
        /// </summary>
        private long _columnPickerClosedTicks = 0;
        /// <summary>
        /// Measured in DateTime ticks of 100 ns each, so 1,000,000 ticks is a 0.1 second guard
        /// after the column picker closes.
        /// </summary>
        private const int COLUMN_PICKER_CLOSE_INTERVAL = 1000000;

        #region Fields
        // Mark this object as disposed.
        private bool _disposed;

		#region Services
		private Util.ImageWorkerService _imageWorker;
		#endregion

		#region Model
		/// <summary>Grid model and supporting data all stored in one place.</summary>
		private GridModel _gridModel;
		#endregion
		#region Event handling

		/// <summary>Event handler for mouse events.</summary>
		private GridMouseHandler _mouseHandler;

		/// <summary>Event handler for key events.</summary>
		internal GridKbdHandler _kbdHandler;

		/// <summary>Event handler for edit events.</summary>
		internal GridEditHandler _editHandler;
		internal GridDropHandler _dropHandler;
		internal GridDragHandler _dragHandler;
		internal GridFilterHandler _filterHandler;
		#endregion

		#region Printing
		/// <summary>All things having to do with printing.</summary>
		internal GridPrinter _printer;
		#endregion

		#region Viewport
		/// <summary>Object used to implement caching scheme for ViewRange property.</summary>
		private CellRange _viewRange;
		#endregion

		#region Lookup properties

		/// <summary>Type of highlighting done on user selections.</summary>
		internal HighLightEnum _highlight;
		/// <summary>Type of focus rectangle drawn around current cell.</summary>
		internal FocusRectEnum _focusRect;
		/// <summary>Type of interactive resizing available to the user.</summary>
		internal AllowResizingEnum _allowResizing;

		/// <summary>Cell types available for freezing.</summary>
		internal AllowFreezingEnum _allowFreezing;
		/// <summary>Type of interactive dragging available to the user.</summary>
		internal AllowDraggingEnum _allowDragging;

		/// <summary>Type of interactive sorting available to the user.</summary>
		internal AllowSortingEnum _allowSorting;

        private AllowPinning _allowPinning;

        /// <summary>Method used to do custom drawing.</summary>
        internal DrawModeEnum _drawMode;
		/// <summary>Namely, when to display combobox buttons.</summary>
		internal ShowButtonsEnum _showButtons;
		#endregion

		#region Boolean properties
		/// <summary>Indicate focus cell.</summary>
		internal bool _showCursor;
		/// <summary>Attach error provider instance for editing?</summary>
		internal bool _showErrors;
		/// <summary>Allow user editing?</summary>
		internal bool _allowEditing;
		/// <summary>Copy/Paste when user hits Ctrl-C or Ctrl-V?</summary>
		internal bool _autoClipboard;
		/// <summary>Automatically resize columns when grid is sized?</summary>
		internal bool _autoResize;
		/// <summary>Extend last visible column to end.</summary>
		internal bool _extendLastCol;
		/// <summary>Flat appearance for grid and combobox buttons.</summary>
		internal bool _flatStyle;
		/// <summary>Guard against recursive OnOwnerDraw calls.</summary>
		internal bool _inOwnerDraw;
		/// <summary>Guard against recursive calls to OnBeforeEdit event.</summary>
		internal bool _inBeforeEdit;
		/// <summary>Have initialization playing a role in outcome of settings?</summary>
		private bool _initializing;
		
		/// <summary>
		/// True by default, so edits are validated unless something turns this off.
		/// </summary>
		private bool _shouldValidateEdit = true;

		internal ShowSortPositionEnum _sortGlyphPos;

        #endregion

        public C1FlexGridBase()
        {
            // The sort column index list is created here rather than in Initialize, so it exists
            // before any derived constructor runs.
            _sortColumnIndexes = new SortGroupColumnIndexList(this);
        }

		#region Columns
		/// <summary>New columns are created when grid is bound.</summary>
		internal bool _autoGenColumns;
		#endregion

		#region Caption
		/// <summary>Owner-drawn cell label for truncated text.</summary>
		internal CellLabelControl _cellLabelControl;
		#endregion

		#region Serializer
		/// <summary>State information serializer.</summary>
		internal GridXmlSerializer _xmlSerializer;
		#endregion

		#region Styles
		/// <summary>Show normal style headers as Themed in Windows XP and later</summary>
		internal ShowThemedHeadersEnum _themedHeaders;
		internal bool _themedRowHeaders;
		internal bool _themedColHeaders;

		/// <summary>Show column header colors switched on scroll</summary>
		internal bool _invColHeaders;
		internal bool _invRowHeaders;



        internal ScrollFlags _scrollOptions;

		/// <summary>Default set of styles for grid.</summary>
		private static string _defaultStyles;

		#endregion

		#region User-draw renderer property
		#endregion

		#region Caption

		#endregion

		#region NullEmptyString
		private bool _emptyAsNull;
		#endregion

		#region Column serialization property
		/// <summary>Save column layout for later serialization.</summary>
		private string _columnInfo;
		#endregion

		#region Style list property
		/// <summary>Save style list for later serialization.</summary>
		private string _styleInfo;
		#endregion

		#region Support for Language property

		private Language _language;

		#endregion // Support for Language property

		#region Support for row details

		private RowDetailProvider _rowDetailProvider;

		#endregion

		#region Public API implementation

		#region DragDropClipboard Properties
		private int _cellLabelDelay;
		#endregion DragDropClipboard Properties		

		private FilterIconVisibility _showFilterIcon;

        #region Support for locking the column/rows order

        #endregion
        #region Support for grouping

        private IList<GroupDescription> _groups;
        private IList<GroupDescription> _groupsOld;
        private bool _hideGroupedCols;
        private bool _hideGroupedColsOld;
        private bool _updatingGroups;
        private bool _updatingFooters;
        private bool _selModeChanging;
        #endregion Support for groupping

        #region Private members

        /// <summary>Reason why editor validation failed.</summary>
        private EditorValidationFailedReason _editorValidationFailedReason;
        private bool _updatingViewRange;
        private C1FlexGridBase.SortGroupColumnIndexList _sortColumnIndexes;
        #endregion Private members

		#endregion Public API implementation

		#region Private fields

		internal bool _selChangedBeforeSelChanged;
		internal bool _selChangedRowColChanged;
		internal bool _selChangedAfterSelChanged;
        internal bool _selChangedEnterCell;
        internal bool _selChangedLeaveCell;

        private bool _waitingForBindingContext;
        private MouseEventArgs _previousMouseMoveArgs;

		private bool _onStartEdit;
		private bool _inError;

        private bool _preserveEditMode;
        private bool _keepMergedRangeScrollingPosition = false;
        private SearchCriterion _searchCriterion;
        private RangeEventArgs _rangeEventArgs;

        private C1.Win.FlexGrid.ColumnPicker.IColumnPickerView _columnPickerView;
        private Color? _dBCursorColor;
        private Dictionary<GridCursors, Cursor> _customCursors;
        private string _newRowWatermark;
        private ClipboardCopyModeEnum _clipboardCopyMode;
        private EventHandler<ItemFormattingEventArgs> _itemFormatting;
        private ListChangedEventHandler _dataChanged;

        #endregion

        #endregion Fields
        #endregion Declarations

        #region Private methods

		/// <summary>Dispose of our nonstandard resources.</summary>
		/// <param name="disposing">Whether or not we are disposing.</param>
		protected override void Dispose(bool disposing)
		{
            // Dispose may be called more than once. The flag makes the second call a no-op, so
            // handlers and the model are not disposed twice.
            if (_disposed)
            {
                return;
            }

			if (disposing)
			{

                if (_editHandler != null)
                {
                    _editHandler.Dispose();
                }

                if (_kbdHandler != null)
                {
                    _kbdHandler.Dispose();
                }

                if (_mouseHandler != null)
                {
                    _mouseHandler.Dispose();
                }

                if (_printer != null)
                {
                    _printer.Dispose();
                }
                if (ColumnContextMenuStrip != null)
                {
                    // The Closed handler is detached before the strip is disposed, so no callback
                    // reaches the grid during or after teardown.
                    ColumnContextMenuStrip.Closed -= ColumnContextMenuStrip_Closed;
                    ColumnContextMenuStrip.Dispose();
                }
                if (_gridModel != null)
                {
                    // OnGridChanged is unhooked before the model is disposed, so changes raised
                    // during model disposal do not call back into a half-disposed grid.
                    _gridModel.GridChanged -= OnGridChanged;
                    _gridModel.Dispose();
                }
                (ColumnPickerView as Control)?.Dispose();
			}

            // The flag is set even when disposing is false, so a later explicit Dispose skips the
            // managed cleanup.
            _disposed = true;
			base.Dispose(disposing);
		}

		#region Memento for editing support
		/// <summary>Perform initialization common to both constructors.</summary>
		internal void Initialize()
		{
			// While _initializing is true, property setters can tell they are part of setup.
			// Initialized stays false until every default below has been applied.
			_initializing = true;
            Initialized = false;

			// Create services
			_imageWorker = new Util.ImageWorkerService();
			// It seems silly to create this all at once when we'd benefit by lazy evaluation
			// when the grid is small, but we have far less to gain when the grid is large.
			_gridModel = new GridModel(this, 50, 10, 1, 1);

			_mouseHandler = new GridMouseHandler(this);
			_kbdHandler = new GridKbdHandler(this);
			_editHandler = new GridEditHandler(this);
			_dropHandler = new GridDropHandler(this);
			_dragHandler = new GridDragHandler(this);
			_filterHandler = new GridFilterHandler(this);
			_printer = new GridPrinter(this);
			_xmlSerializer = new GridXmlSerializer(this);
			Footers = new Footers(this);
			ColumnPickerInfo = new ColumnPickerInfo();
			CreateColumnPickerListView();
            
			// The default font must go to the styles before UpdateDefaultSizes, since default row
			// height follows from the font.
			Styles.SetDefaultFont(Font);
			UpdateDefaultSizes();

            var c = Styles.Normal;
            // The control colors follow the Normal style. Each is assigned only when it differs,
            // to avoid a change notification and repaint.
            if (BackColor != c.BackColor)
				BackColor = c.BackColor;
            if (ForeColor != c.ForeColor)
				ForeColor = c.ForeColor;
			_flatStyle = true;
			
			// user properties
			AllowEditing = true;
			AllowSorting = AllowSortingEnum.Auto;
			AllowResizing = AllowResizingEnum.Columns;
			AllowDragging = AllowDraggingEnum.Columns;
			AutoResize = false;
			AutoClipboard = false;
			HighLight = HighLightEnum.Always;
			FocusRect = FocusRectEnum.Light;
			DrawMode = DrawModeEnum.Normal;
			ShowButtons = ShowButtonsEnum.WithFocus;
			ShowCursor = false;
			ShowSortPosition = ShowSortPositionEnum.Auto;
			AutoGenerateColumns = true;
			ShowThemedHeaders = ShowThemedHeadersEnum.Auto;
			UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
			NullEmptyString = "(null);(empty)";
			// The default style string is built once and cached in a static field shared by all
			// grids.
			if (_defaultStyles == null)
				_defaultStyles = Styles.BuildString(true);

			// The handler is hooked only after the defaults are set, so setting the defaults
			// raises no GridChanged handling.
			_gridModel.GridChanged += OnGridChanged;

            _initializing = false;
            Initialized = true;
		}

		internal void CreateColumnPickerListView()
		{
#if COLUMN_PICKER // the column picker UI (ColumnPicker/); the project defines COLUMN_PICKER
			SetColumnPickerView(new C1.Win.FlexGrid.ColumnPicker.ColumnPickerListView(this));
#endif
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		public virtual void BeginInit()
		{
			// Designer-generated code calls BeginInit before setting properties, so setters can
			// defer work until EndInit.
			_initializing = true;
            Initialized = false;
		}

		public virtual void EndInit()
		{
			// Column layout saved by the designer is applied once and then dropped, so a later
			// EndInit does not parse it again.
			if (_columnInfo != null)
			{
				Cols.ParseString(this, _columnInfo);
				_columnInfo = null;
			}

			// Selects the first scrollable cell, but only when there is at least one data row and
			// one data column.
			if (Rows.Count > Rows.Fixed && Cols.Count > Cols.Fixed)
				Select(Rows.Fixed, Cols.Fixed);

			if (DataSource != null)
			{
				// Binding needs a BindingContext, which may not exist yet at EndInit. The data
				// source is loaded later by OnBindingContextChanged.
				_waitingForBindingContext = true;
			}

		    // _initializing is cleared before StyleInfo is applied, so the style setter takes
		    // effect instead of just storing the string again.
		    _initializing = false;
            if (_styleInfo != null)
                StyleInfo = _styleInfo;

            if (AllowAddNew)
                AddNewHandler.UpdateAddRow();

            // Footers, scroll size and expressions are recomputed after the layout and styles
            // above, because they depend on both.
            UpdateFooters();
			UpdateScrollSize();
			_gridModel.ExpressionHelper.UpdateExpressions();
			_gridModel.ExpressionHelper.UpdateAliases();

			// Initialized is set only after all deferred work has finished.
			Initialized = true;
		}

		/// <summary>Trigger update for pending DataSource, if any.</summary>
		internal void UpdatePendingDataSource()
		{
			// The flag is cleared first, so a nested binding context change during the refresh
			// does not start this load again.
			_waitingForBindingContext = false;

			// don't regenerate columns if AutoGenerateColumns is temporarily false
			// eg, when setup in VS property window
			bool oldInit = _initializing;
			// Setting _initializing while refreshing keeps RefreshData from regenerating columns
			// when AutoGenerateColumns is temporarily false. The previous value is restored, not
			// forced to false.
			_initializing = true;
			_gridModel.RefreshData(this, true);
			_initializing = oldInit;

			if (AutoResize)
				AutoSizeCols();

            // The add-new row and the scroll size are updated only outside BeginUpdate/EndUpdate,
            // where UpdateCount is zero or less.
            if(UpdateCount <= 0 && AddNewHandler != null)
            {
                GridAddNewHandler newRowHandler = AddNewHandler;
                newRowHandler.UpdateAddRow();
                UpdateScrollSize();
                Invalidate();
            }
            _gridModel.ExpressionHelper.UpdateExpressions();
			_gridModel.ExpressionHelper.UpdateAliases();
		}
		#endregion

		#region Overrides of ScrollableControl

		/// <summary>Updates a pending data source or refreshes the bound data.</summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// Binding changes during setup, or before Initialize has created the model, are
			// ignored. EndInit and UpdatePendingDataSource load the data instead.
			if (_initializing || _gridModel == null)
				return;
			base.OnBindingContextChanged(e);
			// defer to pending
			if (_waitingForBindingContext)
				UpdatePendingDataSource();
			else
				if (DataSource != null && BindingContext != null && !DesignMode)
				_gridModel.RefreshData(this, false);
		}

		/// <summary>Size of default grid.</summary>
		protected override Size DefaultSize
		{
			get
			{ 
                return new Size(240, 150);
			}
		}

		#endregion

		#region Localization

		#region ICustomLocalizer Members

		Language ICustomLocalizer.GetLanguage()
		{
			return this.Language;
		}

		string ICustomLocalizer.GetLocalizedString(string value, string componentName, Control parent, Component component)
		{
			GetLocalizedStringEventArgs e = new GetLocalizedStringEventArgs(value, componentName, parent, component);
			// Handlers may replace e.Value. The default is the value passed in, so with no handler
			// the string is returned unchanged.
			this.OnGetLocalizedString( e );
			return e.Value;
		}

		#endregion

        #region ** events

        /// <summary>
        /// Occurs when the grid or its contents change.
        /// </summary>
        [C1Description("GridChanged", "Fires when the grid or its contents change.")]
        public event GridChangedEventHandler GridChanged;

		/// <summary>
		/// Occurs when localization is performed.
		/// </summary>
        [C1Description("GetLocalizedString", "Fires when a string needs to be localized before being displayed.")]
        public event GetLocalizedStringEventHandler GetLocalizedString;
		
		/// <summary>
		/// Raises the <see cref="GetLocalizedString"/> event. 
		/// </summary>
		/// <param name="e">A <see cref="GetLocalizedStringEventArgs"/> that contains the event data.</param>
		protected virtual void OnGetLocalizedString(GetLocalizedStringEventArgs e)
		{
			if (GetLocalizedString != null)
				GetLocalizedString(this, e);
		}
        #endregion  ** events
        #endregion Localization

        #region Mouse cursor changes by CTRL modifier

        private Point _hotTrack = new Point(-1, -1);

        #endregion Mouse cursor changes by CTRL modifier


        #endregion Private methods

        #region Context menu

        /// <summary>
        /// Determines whether the user is allowed to change the state of the checkbox in a grid node.
        /// </summary>
        [C1Description("AllowNodeCellCheck", "Determines whether the user is allowed to change the state of the checkbox in a grid node.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool AllowNodeCellCheck { get; set; } = true;

        /// <summary>
        /// Use this member to access base column picker context menu.
        /// </summary>
        internal ColumnContextMenuStrip ColumnContextMenuStrip { get; set; } = new ColumnContextMenuStrip();
        internal MouseButtons Buttons
        {
            get
            {
                return _buttons;
            }
            set
            {
                _buttons = value;
            }
        }
        internal int ContextMenuColumnIndex
        {
            get
            {
                return _contextMenuColumnIndex;
            }
            set
            {
                _contextMenuColumnIndex = value;
            }
        }
        internal void SortAscendingMenuItemClick(object sender, EventArgs e)
        {
            SortAscendingMenuItem_Click(sender, e);
        }

        internal void SortDescendingMenuItemClick(object sender, EventArgs e)
        {
            SortDescendingMenuItem_Click(sender, e);
        }
        internal void UserSortInternal(int col, bool controlKeyPressed, SortFlags order)
        {
            UserSort(col, controlKeyPressed, order);
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_GETOBJECT = 0x003D;
            const int WM_CONTEXTMENU = 0x007B;
            const int UiaRootObjectId = -25;

            // UI Automation asks for the root provider by sending WM_GETOBJECT with lParam equal
            // to UiaRootObjectId (-25). Other WM_GETOBJECT requests fall through to the base,
            // which serves MSAA through CreateAccessibilityInstance.
            if (m.Msg == WM_GETOBJECT && unchecked((int)(long)m.LParam) == UiaRootObjectId && SupportsUiaProviders)
            {
                GridUiaElement element = this.GridUiaElement;
                if (element != null)
                {
                    // When the provider is returned here, the base handler must not run as well,
                    // so the method returns. If GridUiaElement is null, the message falls through
                    // to the base handler.
                    m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, element);
                    return;
                }
            }
            if (m.Msg == WM_CONTEXTMENU && ColumnContextMenuEnabled)
            {
                HitTestInfo hitTest = HitTest();
                int col = hitTest.Column;
                int row = hitTest.Row;
                // The column menu applies only to fixed header rows. A right-click on a data cell
                // or outside any cell (negative row or column) gets the default context menu
                // handling.
                if (col < 0 || row < 0 || row >= Rows.Fixed)
                {
                    base.WndProc(ref m);
                    return;
                }
                // The hit position is stored before the menu is built, because
                // FillContextMenuItems and every click handler read these fields rather than the
                // mouse position.
                _contextMenuRowIndex = row;
                _contextMenuColumnIndex = col;
                FillContextMenuItems();
                ShowColumnContextMenu();
                // The message is consumed, so a ContextMenuStrip assigned to the control does not
                // also open.
                return;
            }
            base.WndProc(ref m);
        }

        private void FillContextMenuItems()
        {
            ColumnCollection cols = Cols;
            ToolStripItemCollection items = ColumnContextMenuStrip.Items;
            // The items are rebuilt on every open, so the menu always reflects the current
            // grouping, column visibility and picker settings.
            items.Clear();
            // The map is cleared together with the items, so stale menu items never resolve to
            // columns.
            _contextMenuColumns.Clear();
            // The handler is removed before it is added, so it stays subscribed only once however
            // often the menu is filled.
            ColumnContextMenuStrip.Closed -= ColumnContextMenuStrip_Closed;
            ColumnContextMenuStrip.Closed += ColumnContextMenuStrip_Closed;
            int fixedCols = cols.Fixed;
            // A right-click on a fixed (row header) column shows the column visibility list
            // instead of the sort and group commands.
            if (_contextMenuColumnIndex < fixedCols)
            {
                if (GroupDescriptions != null)
                {
                    var clearGroupingItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.ClearGrouping);
                    clearGroupingItem.Click += ClearGroupingColumnMenuItem_Click;
                    items.Add(clearGroupingItem);
                    items.Add(new ToolStripSeparator());
                }
                // Only scrollable columns are listed. Fixed columns cannot be hidden from this
                // menu.
                for (int i = fixedCols; i < cols.Count; i++)
                {
                    Column column = cols[i];
                    var columnItem = new ToolStripMenuItem(column.Caption) { CheckOnClick = true, Checked = column.Visible };
                    columnItem.CheckedChanged += ColumnVisibleMenuItem_CheckedChanged;
                    items.Add(columnItem);
                    // Maps each check item to its column, so CheckedChanged can find the column
                    // without depending on the item's position or caption. Captions may repeat.
                    _contextMenuColumns.Add(columnItem, column);
                }
                return;
            }

            var sortAscendingItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.SortAscending);
            sortAscendingItem.Click += SortAscendingMenuItem_Click;
            items.Add(sortAscendingItem);

            var sortDescendingItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.SortDescending);
            sortDescendingItem.Click += SortDescendingMenuItem_Click;
            items.Add(sortDescendingItem);

            items.Add(new ToolStripSeparator());
            AddGroupMenuItems(items);

            var hideColumnItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.HideThisColumn);
            hideColumnItem.Click += HideThisColumnMenuItem_Click;
            items.Add(hideColumnItem);

            var autoSizeItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.AutoSize);
            autoSizeItem.Click += AutoSizeMenuItem_Click;
            items.Add(autoSizeItem);

            var autoSizeAllItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.AutoSizeAllColumns);
            autoSizeAllItem.Click += AutoSizeAllColumnsMenuItem_Click;
            items.Add(autoSizeAllItem);

            if (ColumnPickerInfo.ShowColumnMenuItem)
            {
                var columnPickerItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.OpenColumnPicker);
                columnPickerItem.Click += OpenColumnPickerMenuItem_Click;
                items.Add(columnPickerItem);
            }
        }

        private void OpenColumnPickerMenuItem_Click(object sender, EventArgs e)
        {
            ShowColumnPicker();
        }

        internal virtual void ShowColumnPicker()
        {
            ShowColumnPicker(null);
        }

        internal void ShowColumnPicker(object theme)
        {
            // The picker opens only if more than COLUMN_PICKER_CLOSE_INTERVAL ticks have passed
            // since it last closed. A tick is 100 ns, so 1,000,000 ticks is 0.1 s. A click that
            // closes the picker form therefore does not reopen it at once through the same menu
            // item or button.
            if (DateTime.UtcNow.Ticks - _columnPickerClosedTicks > COLUMN_PICKER_CLOSE_INTERVAL)
            {
#if COLUMN_PICKER // the column picker UI (ColumnPicker/); the project defines COLUMN_PICKER
                var owner = new C1.Win.FlexGrid.ColumnPicker.ColumnPickerOwner();
                owner.Initialize(this, ColumnPickerView, theme);
                owner.ColumnPickerFormClosed += (o, e) =>
                {
                    _columnPickerClosedTicks = DateTime.UtcNow.Ticks;
                };
                owner.Show();
#endif
            }
        }

        private void AddGroupMenuItems(ToolStripItemCollection contextMenuItems)
        {
            ColumnCollection cols = Cols;
            if (cols == null)
                return;
            if (_contextMenuColumnIndex < 0 || _contextMenuColumnIndex >= cols.Count)
                return;
            Column column = cols[_contextMenuColumnIndex];
            if (column == null)
                return;
            string columnName = column.Name;
            // Grouping works by property name, so an unnamed column gets neither a group item nor
            // an ungroup item.
            if (string.IsNullOrEmpty(columnName))
                return;

            IList<GroupDescription> groups = GroupDescriptions;
            // A column counts as grouped only through a GroupDescription that is not a
            // MouseSortGroupDescription. A column that only has a mouse-sort entry still offers
            // "Group by this column".
            if (groups == null || !groups.Any(gd => gd.PropertyName == columnName && !(gd is MouseSortGroupDescription)))
            {
                var groupItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.GroupByThisColumn);
                groupItem.Click += GroupByThisColumnMenuItem_Click;
                contextMenuItems.Add(groupItem);
                return;
            }
            var unGroupItem = new ToolStripMenuItem(RuntimeStrings.ContextMenu.UnGroup);
            unGroupItem.Click += UnGroupMenuItem_Click;
            contextMenuItems.Add(unGroupItem);
        }

        private void ShowColumnContextMenu()
        {
            var openingArgs = new ColumnContextMenuOpeningEventArgs(ColumnContextMenuStrip, _contextMenuColumnIndex);
            OnColumnContextMenuOpening(openingArgs);
            // A handler can cancel in the Opening event to suppress the menu. The Opened event
            // then does not fire either.
            if (openingArgs.Cancel)
                return;
            // The menu is placed at the current cursor position, not at the message coordinates,
            // converted to client space.
            Point location = PointToClient(MousePosition);
            ColumnContextMenuStrip.Show(this, location);
            var openedArgs = new ColumnContextMenuOpenedEventArgs(ColumnContextMenuStrip, _contextMenuColumnIndex);
            OnColumnContextMenuOpened(openedArgs);
        }

        private void ClearGroupingColumnMenuItem_Click(object sender, EventArgs e)
        {
            GroupDescriptions = null;
        }

        private void ColumnVisibleMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null)
                return;
            if (Cols == null)
                return;
            Column column;
            if (!_contextMenuColumns.TryGetValue(item, out column))
                return;
            column.Visible = item.Checked;
            // The map is cleared after the first change. A second toggle in the same open menu
            // finds no entry and does nothing until the menu is filled again.
            _contextMenuColumns.Clear();
        }

        private void SortAscendingMenuItem_Click(object sender, EventArgs e)
        {
            UserSort(_contextMenuColumnIndex, SortFlags.Ascending);
        }

        private void SortDescendingMenuItem_Click(object sender, EventArgs e)
        {
            UserSort(_contextMenuColumnIndex, SortFlags.Descending);
        }

        private void GroupByThisColumnMenuItem_Click(object sender, EventArgs e)
        {
            ColumnCollection cols = Cols;
            if (cols == null)
                return;
            if (_contextMenuColumnIndex < 0 || _contextMenuColumnIndex >= cols.Count)
                return;
            Column column = cols[_contextMenuColumnIndex];
            if (column == null)
                return;
            string name = column.Name;
            // In multi-row layout, one column index can hold several fields across header rows.
            // The field under the clicked header row is used in place of the column name when one
            // exists.
            if (this.MultiRow.MultiRowEnabled && _contextMenuRowIndex >= 0 && _contextMenuRowIndex < Rows.Fixed)
            {
                string fieldName = this.MultiRow.GetFieldNameByPos(_contextMenuRowIndex, _contextMenuColumnIndex);
                if (!string.IsNullOrEmpty(fieldName))
                    name = fieldName;
            }
            if (string.IsNullOrEmpty(name))
                return;

            // A copy is taken, and GroupDescriptions is assigned a new list instead of mutating
            // the existing one, so the setter runs and regroups the grid.
            IList<GroupDescription> groups = GroupDescriptions?.ToList();
            if (groups == null)
                groups = new List<GroupDescription>();
            // A new group is appended last, so it nests inside any existing groups and is sorted
            // ascending.
            groups.Add(new GroupDescription(name, ListSortDirection.Ascending, true));
            GroupDescriptions = groups;
        }

        private void UnGroupMenuItem_Click(object sender, EventArgs e)
        {
            ColumnCollection cols = Cols;
            if (cols == null)
                return;
            if (_contextMenuColumnIndex < 0 || _contextMenuColumnIndex >= cols.Count)
                return;
            Column column = cols[_contextMenuColumnIndex];
            if (column == null)
                return;
            string columnName = column.Name;
            if (string.IsNullOrEmpty(columnName))
                return;

            IList<GroupDescription> groups = GroupDescriptions?.ToList();
            if (groups == null)
                return;
            // Only the first non-mouse-sort group on that name is removed. Mouse-sort entries for
            // the column stay.
            GroupDescription group = groups.FirstOrDefault(gd => gd.PropertyName == columnName && !(gd is MouseSortGroupDescription));
            if (group != null)
                groups.Remove(group);
            // An empty list is stored as null, the same state that "Clear grouping" sets, so both
            // paths leave the grid ungrouped in one way.
            if (groups.Count == 0)
                groups = null;
            GroupDescriptions = groups;
        }

        private void HideThisColumnMenuItem_Click(object sender, EventArgs e)
        {
            ColumnCollection cols = Cols;
            if (cols == null)
                return;
            // Guards against an index left at -1 or a column removed since the menu was filled.
            if (_contextMenuColumnIndex < 0 || cols.Count <= _contextMenuColumnIndex)
                return;
            cols[_contextMenuColumnIndex].Visible = false;
        }

        private void AutoSizeMenuItem_Click(object sender, EventArgs e)
        {
            AutoSizeCol(_contextMenuColumnIndex);
        }

        private void AutoSizeAllColumnsMenuItem_Click(object sender, EventArgs e)
        {
            AutoSizeCols();
        }

        private MouseButtons _buttons;
        /// <summary>
        /// -1 until a header is right-clicked. Handlers that index columns check the range before
        /// using it.
        /// </summary>
        private int _contextMenuColumnIndex = -1;
        private int _contextMenuRowIndex = -1;
        private Dictionary<ToolStripMenuItem, Column> _contextMenuColumns = new Dictionary<ToolStripMenuItem, Column>();
        private object _thisLock = new object();
		private int _lastScrollTrackPos = -1;
        /// <summary>
        /// The group header text uses named placeholders: {name}, {value} and {count}.
        /// </summary>
        private string _groupHeaderFormat = "{name}: {value} ({count} items)";
        private RowDetailsVisibilityMode _rowDetailsVisibilityMode = RowDetailsVisibilityMode.Collapsed;
        private bool _areRowDetailsFrozen=true;
		private string _searchDefinition = _defaultSearchDefinition;
		#endregion

		#region ** New API
		//-------------    - New API

		#region ** drag options
		#endregion ** drag options

		#region ** dragging events

		/// <summary>
		/// Occurs when the user starts dragging a row.
		/// </summary>
        [C1Description("BeforeDragRow", "Fires when the user starts dragging a row.")]
        public event DragRowColEventHandler BeforeDragRow;

		/// <summary>
		/// Occurs as the user drags a row to a new position.
		/// </summary>
        [C1Description("DraggingRow", "Fires as the user drags a row to a new position.")]
        public event DragRowColEventHandler DraggingRow;

		/// <summary>
		/// Occurs after the user finishes dragging a row.
		/// </summary>
        [C1Description("AfterDragRow", "Fires after the user finishes dragging a row.")]
        public event DragRowColEventHandler AfterDragRow;

		/// <summary>
		/// Occurs when the user starts dragging a column.
		/// </summary>
        [C1Description("BeforeDragColumn", "Fires when the user starts dragging a column.")]
        public event DragRowColEventHandler BeforeDragColumn;

		/// <summary>
		/// Occurs as the user drags a column to a new position.
		/// </summary>
        [C1Description("DraggingColumn", "Fires as the user drags a column to a new position.")]
        public event DragRowColEventHandler DraggingColumn;

		/// <summary>
		/// Occurs after the user finishes dragging a column.
		/// </summary>
        [C1Description("AfterDragColumn", "Fires after the user finishes dragging a column.")]
        public event DragRowColEventHandler AfterDragColumn;

		#endregion

		#region Raise events methods

		#region ** RaiseBefore... hiding protected methods
		#endregion Raise...

		#region ** RaiseAfter... hiding protected methods
		#endregion ** RaiseAfter... hiding protected methods

		/// <summary>
		/// Raises the <see cref="BeforeDragRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragRowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeDragRow(DragRowColEventArgs e)
		{
			if (BeforeDragRow != null)
				BeforeDragRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DraggingRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragRowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDraggingRow(DragRowColEventArgs e)
		{
			if (DraggingRow != null)
				DraggingRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="AfterDragRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragRowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterDragRow(DragRowColEventArgs e)
		{
			if (AfterDragRow != null)
				AfterDragRow(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BeforeDragColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragRowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeDragColumn(DragRowColEventArgs e)
		{
			if (BeforeDragColumn != null)
				BeforeDragColumn(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DraggingColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragRowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDraggingColumn(DragRowColEventArgs e)
		{
			if (DraggingColumn != null)
				DraggingColumn(this, e);
		}

		/// <summary>
		/// Raises the <see cref="AfterDragColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragRowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterDragColumn(DragRowColEventArgs e)
		{
			if (AfterDragColumn != null)
				AfterDragColumn(this, e);
		}
		#endregion

		#region ** sorting option


		#endregion

		#region ** sorting events

		/// <summary>
		/// Occurs before a column is sorted by a click on a column header. 
		/// </summary>
		/// <remarks>
		/// <para>This happens when the property <see cref="AllowSorting"/> is set to true 
		/// and the user presses the mouse button on a column header.</para>
		/// </remarks>
        [C1Description("BeforeSort", "Fires before a column is sorted by a click on a column header.")]
        public event SortColEventHandler BeforeSort;

		/// <summary>
		/// Occurs after a column is sorted by a click on a column header.
		/// </summary>
		/// <remarks>
		/// <para>The <see cref="AfterSort"/> event doesn't fire if the sort was cancelled in the
		/// <see cref="BeforeSort"/> event, or in response to a call to <see cref="UserSort"/>.</para>
		/// </remarks>
        [C1Description("AfterSort", "Fires after a column is sorted by a click on a column header.")]
        public event SortColEventHandler AfterSort;
		#endregion

		#region ** events for raise
		/// <summary>
		/// Raises the <see cref="BeforeSort"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SortColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeSort(SortColEventArgs e)
		{
			if (BeforeSort != null)
				BeforeSort(this, e);
		}

		/// <summary>
		/// Raises the <see cref="AfterSort"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SortColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterSort(SortColEventArgs e)
		{
			// Sorting reorders rows, so cached expression results from the old order are cleared
			// before handlers see the sorted grid.
			_gridModel.ExpressionHelper.ClearCalcData();
			if (AfterSort != null)
				AfterSort(this, e);
		}
		#endregion

		#region Resizing options


		#endregion

		#region ** resizing events

		/// <summary>
		/// Occurs before a row is automatically resized by a double-click on a row header. 
		/// </summary>
		/// <remarks>
		/// <para>Use the <see cref="RowColEventArgs"/> object's <see cref="RowColEventArgs.Cancel"/> 
		/// property to prevent autoresizing.</para>
		/// </remarks>
        [C1Description("BeforeAutosizeRow", "Fires before a row is automatically resized by a double-click on a row header.")]
        public event RowColEventHandler BeforeAutosizeRow;

        /// <summary>
        /// Occurs before a column is automatically resized by a double-click on a column header. 
        /// </summary>
        /// <remarks>
        /// <para>Use the <see cref="RowColEventArgs"/> object's <see cref="RowColEventArgs.Cancel"/> 
        /// property to prevent autoresizing.</para>
        /// </remarks>
        [C1Description("BeforeAutosizeColumn", "Fires before a column is automatically resized by a double-click on a column header.")]
        public event RowColEventHandler BeforeAutosizeColumn;

        /// <summary>
		/// Occurs before a row is resized by dragging the row header. 
		/// </summary>
		/// <remarks>
		/// <para>Use the <see cref="RowColEventArgs"/> object's <see cref="RowColEventArgs.Cancel"/> 
		/// property to prevent resizing.</para>
		/// </remarks>
        [C1Description("BeforeResizeRow", "Fires before a row is resized by dragging the row header.")]
        public event RowColEventHandler BeforeResizeRow;

		/// <summary>
		/// Occurs after a row is resized by dragging the row header. 
		/// </summary>
        [C1Description("AfterResizeRow", "Fires after a row is resized by dragging the row header.")]
        public event RowColEventHandler AfterResizeRow;

		/// <summary>
		/// Occurs before a column is resized by dragging the column header. 
		/// </summary>
		/// <remarks>
		/// <para>Use the <see cref="RowColEventArgs"/> object's <see cref="RowColEventArgs.Cancel"/> 
		/// property to prevent resizing.</para>
		/// </remarks>
        [C1Description("BeforeResizeColumn", "Fires before a column is resized by dragging the column header.")]
        public event RowColEventHandler BeforeResizeColumn;

		/// <summary>
		/// Occurs after a column is resized by dragging the column header. 
		/// </summary>
        [C1Description("AfterResizeColumn", "Fires after a column is resized by dragging the column header.")]
        public event RowColEventHandler AfterResizeColumn;

		/// <summary>
		/// Occurs before rows are frozen by dragging the frozen row divider.
		/// </summary>
		/// <remarks>
		/// <para>Use the <see cref="RowColEventArgs"/> object's <see cref="RowColEventArgs.Cancel"/> 
		/// property to prevent freezing.</para>
		/// </remarks>
        [C1Description("BeforeFreezeRow", "Fires before rows are frozen by dragging the frozen row divider.")]
        public event RowColEventHandler BeforeFreezeRow;

		#endregion

		#region ** events for raise
		/// <summary>
		/// Raises the <see cref="BeforeAutosizeRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeAutosizeRow(RowColEventArgs e)
		{
			if (BeforeAutosizeRow != null)
				BeforeAutosizeRow(this, e);
		}

        /// <summary>
        /// Raises the <see cref="BeforeAutosizeColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeAutosizeColumn(RowColEventArgs e)
        {
            if (BeforeAutosizeColumn != null)
                BeforeAutosizeColumn(this, e);
        }


        /// <summary>
        /// Raises the <see cref="BeforeResizeRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeResizeRow(RowColEventArgs e)
        {
            if (BeforeResizeRow != null)
                BeforeResizeRow(this, e);
        }

        /// <summary>
        /// Raises the <see cref="AfterResizeRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterResizeRow(RowColEventArgs e)
        {
            if (AfterResizeRow != null)
                AfterResizeRow(this, e);
        }

        /// <summary>
        /// Raises the <see cref="BeforeResizeColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeResizeColumn(RowColEventArgs e)
        {
            if (BeforeResizeColumn != null)
                BeforeResizeColumn(this, e);
        }

        /// <summary>
        /// Raises the <see cref="AfterResizeColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterResizeColumn(RowColEventArgs e)
        {
            if (AfterResizeColumn != null)
                AfterResizeColumn(this, e);
        }
		#endregion

		#region ** mouse event
		/// <summary>
		/// Occurs before the MouseDown event is handled by the grid.
		/// </summary>
        [C1Description("BeforeMouseDown", "Fires before the MouseDown event is handled by the grid.")]
        public event BeforeMouseDownEventHandler BeforeMouseDown;

		#endregion

		#region ** click event
	
		/// <summary>
		/// Occurs before the DoubleClick event is handled by the grid.
		/// </summary>
        [C1Description("BeforeDoubleClick", "Fires before the DoubleClick event is handled by the grid.")]
        public event BeforeMouseDownEventHandler BeforeDoubleClick;

		#endregion

		#region ** events for raise

		/// <summary>
		/// Raises the <see cref="BeforeMouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BeforeMouseDownEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeMouseDown(BeforeMouseDownEventArgs e)
		{
			if (BeforeMouseDown != null)
				BeforeMouseDown(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BeforeDoubleClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BeforeMouseDownEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeDoubleClick(BeforeMouseDownEventArgs e)
		{
			if (BeforeDoubleClick != null)
				BeforeDoubleClick(this, e);
		}
		#endregion **** events

        
		#endregion ** new event api
    }
}
#endregion
