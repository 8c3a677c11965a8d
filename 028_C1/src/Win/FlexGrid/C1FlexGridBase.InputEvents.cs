using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel.Design.Data;
using System.Data.Common;
using System.Windows.Forms.Design;
using System.Reflection.Emit;
using System.Security.Principal;
using System.Resources;
using System.Diagnostics.CodeAnalysis;

using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;

using IndexedDictionary = System.Collections.Generic.Dictionary<int, System.IComparable>;
using C1.Win.FlexGrid.Util.BaseControls;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Base for present and future members of the C1FlexGrid family.
    /// </summary>
    public abstract partial class C1FlexGridBase
        : Util.BaseControls.ScrollableControl, MultiRow.IFlexGridMultiRow
        , C1.Util.Localization.ICustomLocalizer
        , C1.Win.CoditionalFormatting.IFormattableView
        , IFlexDataGrid
        , ISupportInitialize
    {
        #region Internal methods

        /// <summary>
        /// Measures the height that the cell's content needs at the current column width. Returns
        /// -1 when there is no column, when the column is hidden and skipHidden is set, or when
        /// there is nothing to draw. symbolRight is 0 unless the style measurement sets it.
        /// </summary>
        int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden, bool measureSymbol, out int symbolRight)
        {
            symbolRight = 0;
            int colsCount = Cols.Count;
            // A grid with no columns, or an index past the last column, has no width to measure
            // against.
            if (colsCount == 0 || col >= colsCount)
                return -1;
            if (skipHidden && Cols[col].WidthDisplay == 0)
                return -1;

            Image imageDisplay;
            var checkEnum = CheckEnum.None;
            string text = GetDataDisplay(row, col, out imageDisplay, out checkEnum);
            Util.Styles.Style style = GetStyleDisplay(row, col);
            // Owner-draw handlers and a custom renderer can replace the text, image and style, so
            // measuring must see the same values that painting will use.
            bool shouldDraw = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;
            if (shouldDraw || IsCellFormatting)
            {
                var cellStyle = new CellStyle(style);
                var e = new OwnerDrawCellEventArgs(this, g, row, col, cellStyle, Rectangle.Empty, text, imageDisplay);
                if (shouldDraw)
                    OnOwnerDrawCellInternal(e);
                // CellFormatting is raised only when an owner-draw handler has not set Handled,
                // which matches the order used when painting.
                if (IsCellFormatting && !e.Handled)
                    OnCellFormatting(e);
                text = e.Text;
                imageDisplay = e.Image;
                style = e.StyleDisplay;
            }
            // When no image is supplied, a check box cell is measured as its check image with no
            // text, so the height follows the glyph and not a Boolean string.
            if (imageDisplay == null)
            {
                if (checkEnum != CheckEnum.None && IsCellCheckBox(row, col))
                {
                    imageDisplay = GetCheckImage(checkEnum, style);
                    text = null;
                }
            }
            // A cell with neither an image nor text returns -1, so callers can skip it when they
            // look for the tallest cell.
            if (imageDisplay == null)
            {
                if (text == null || text.Length == 0)
                    return -1;
            }
            // The tree indent takes space from the cell's width, so the text wraps in the narrower
            // area. Footer rows are drawn without the indent and measure with the full width.
            int colIndent = Rows[row].IsFooter ? 0 : Tree.TreeWidth(col);
            int width = Cols[col].WidthDisplay - colIndent;
            return style.GetHeight(g, width, text, imageDisplay, measureSymbol, out symbolRight);
        }

        /// <summary>
        /// Returns the column sorted by the user. Returns null if the grid isn't sorted.
        /// </summary>
        [Browsable(false)]
        public Column SortColumn
        {
            get { return _gridModel != null && _gridModel.LastSortedColumns != null && _gridModel.LastSortedColumns.Count > 0 ? _gridModel.LastSortedColumns[0] : null; }
        }

        /// <summary>
        /// Gets or sets whether the control should use Xp themes for displaying row or column headers.
        /// </summary>
        [C1Description("ShowThemedHeaders", "Gets or sets whether the control should use Xp themes for displaying row or column headers.")]
        [DefaultValue(ShowThemedHeadersEnum.Auto)]
        [C1Category("Appearance")]
        public ShowThemedHeadersEnum ShowThemedHeaders
        {
            get { return _themedHeaders; }
            set
            {
                if (_themedHeaders != value)
                {
                    _themedHeaders = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Event handlers

        protected override void OnHandleDestroyed(EventArgs e)
        {
            FinishEditing();
            base.OnHandleDestroyed(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (HighLight == HighLightEnum.WithFocus)
                Invalidate();
            else if (!IsScrolling)
                Invalidate(SelHandler.GetCursor());

            base.OnGotFocus(e);

            AccessibilityNotifyClients(AccessibleEvents.Focus, Row, Col);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (DesignMode && !_gridModel._designerActive)
            {
                base.OnLostFocus(e);
                return;
            }

            if (Capture)
                Capture = false;
            ResetMouseOperation();

            if (Editor != null && Editor.Focused)
                return;

            if (HighLight == HighLightEnum.WithFocus)
                Invalidate();
            else if (!IsScrolling)
                Invalidate(SelHandler.GetCursor());

            if (_gridModel.IsDataBound())
                _gridModel.DataSource.OnLostFocus();

            base.OnLostFocus(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (_kbdHandler.IsInputKey(keyData))
                return true;

            return base.IsInputKey(keyData);
        }

        protected override bool IsInputChar(char charCode)
        {
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (_mouseHandler != null && e.KeyCode != Keys.ControlKey)
            {
                _mouseHandler.CancelDragResize();
            }

            base.OnKeyDown(e);

            if (e.Handled)
                return;

            if (_kbdHandler != null)
            {
                _kbdHandler.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (Editor == null)
                base.OnKeyPress(e);

            if (!e.Handled)
            {
                if (_kbdHandler != null)
                {
                    if (_kbdHandler.OnKeyPress(e))
                        e.Handled = true;
                }
            }
        }

        internal Point HotTrack
        {
            get { return _hotTrack; }
            // The order matters here. The old cell is invalidated and gets its leave event while
            // _hotTrack still holds the old point, and the new point is stored only after the
            // enter event. Handlers therefore see the previous cell during leave and the current
            // one after it.
            set
            {
                if (value == _hotTrack)
                    return;

                InvalidateHotTrack();
                // -1 on either axis means that no cell is hot, so no leave or enter event is
                // raised for it.
                if (_hotTrack.X > -1 && _hotTrack.Y > -1)
                {
                    if (_cellLabelControl != null)
                        _cellLabelControl.Hide();
                    OnMouseLeaveCell(new RowColEventArgs(_hotTrack.Y, _hotTrack.X));
                }
                OnMouseHoverCell(EventArgs.Empty);
                if (value.X > -1 && value.Y > -1)
                {
                    OnMouseEnterCell(new RowColEventArgs(value.Y, value.X));
                }
                _hotTrack = value;
                InvalidateHotTrack();

                // The cell label is shown only once the new hot cell is stored, so ShowCellLabel
                // reads the current cell.
                if (_cellLabelControl != null && _hotTrack.X > -1 && _hotTrack.Y > -1)
                    _cellLabelControl.ShowCellLabel();
            }
        }

        /// <summary>
        /// Invalidate hotTracked cell. Or field in header and there
        /// is Xp rendering, or field in filter row if there is filter icon.
        /// </summary>
        void InvalidateHotTrack()
        {
            // A hot-tracked cell is repainted only when something draws it differently. That is a
            // renderer that tracks the mouse, a themed fixed header, or a fixed row over a column
            // that has a filter icon. Other cells are left alone to avoid repainting on every
            // mouse move.
            C1FlexGridRenderer r = GetRenderer();
            bool hotTrack = r != null && r.TracksMouse;
            if (!hotTrack)
            {
                if (_hotTrack.X < Cols.Fixed || _hotTrack.Y < Rows.Fixed)
                {
                    if (_themedColHeaders && _hotTrack.Y < Rows.Fixed ||
                        _themedRowHeaders && _hotTrack.X < Cols.Fixed)
                        hotTrack = true;
                }
            }
            if (!hotTrack)
            {
                if (_hotTrack.Y < Rows.Fixed &&
                    _filterHandler.GetColumnFilter(_hotTrack.X) != null)
                    hotTrack = true;
            }
            if (hotTrack)
                Invalidate(_hotTrack);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            HotTrack = new Point(-1, -1);
            if (_cellLabelControl != null && _cellLabelControl.Visible)
                _cellLabelControl.Hide();

            _previousMouseMoveArgs = null;

            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Windows can send WM_MOUSEMOVE again with nothing changed, for example after a cursor
            // or focus change. Repeats with the same position, clicks and delta are dropped, so
            // drag and hot-track logic runs once per real move.
            bool isMouseMoved =
                _previousMouseMoveArgs == null ||
                _previousMouseMoveArgs.Clicks != e.Clicks ||
                _previousMouseMoveArgs.Delta != e.Delta ||
                _previousMouseMoveArgs.Location != e.Location ||
                _previousMouseMoveArgs.X != e.X ||
                _previousMouseMoveArgs.Y != e.Y;

            if (isMouseMoved || _previousMouseMoveArgs.Button != e.Button)
            {
                // A change of button alone is passed to the handler only when the previous event
                // had a button down. It is always raised to MouseMove subscribers and recorded.
                if (isMouseMoved || _previousMouseMoveArgs.Button != MouseButtons.None)
                    _mouseHandler.HandleMove(e);
                base.OnMouseMove(e);
                _previousMouseMoveArgs = e;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The buttons are saved here because OnDoubleClick gets no mouse data and reads this
            // field to decide which button was double-clicked.
            _buttons = Control.MouseButtons;

            BeforeMouseDownEventArgs bm = new BeforeMouseDownEventArgs(e);
            OnBeforeMouseDown(bm);
            // A cancelled BeforeMouseDown clears the saved buttons, so a double-click that follows
            // is ignored as well.
            if (bm.Cancel)
            {
                _buttons = MouseButtons.None;
                return;
            }

            if (_cellLabelControl != null)
                _cellLabelControl.Hide();

            // If the pending edit fails validation, the click is dropped so the selection cannot
            // move away from the invalid value.
            if (!FinishEditing())
                return;
            if (_kbdHandler != null && _kbdHandler.IsSearching())
                _kbdHandler.ResetSearch();

            if (e.Clicks == 1 && (e.Button & MouseButtons.Left) != 0)
            {
                if (!Focused)
                    Focus();

                // Do not process clicks until the focus is gained.
                // E.g. if user clicked in another application and then switched back,
                // first click shouldn't work.
                if (!Focused)
                    return;
            }
            if (_mouseHandler != null)
                _mouseHandler.HandleDown(e);

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the mouse clears the failed-validation flag, so the next edit attempt is
            // validated again and not blocked by the earlier failure.
            if (_editHandler != null)
                _editHandler._validateFailed = false;

            if (_mouseHandler != null)
                _mouseHandler.HandleUp(e);

            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // A double-click is passed to the mouse handler only for the left button. Its location
            // is read from the current cursor position because EventArgs carries no coordinates.
            if (_buttons == MouseButtons.Left || _buttons == MouseButtons.Right)
            {
                BeforeMouseDownEventArgs bm = new BeforeMouseDownEventArgs(this, _buttons, 2);
                OnBeforeDoubleClick(bm);
                if (bm.Cancel)
                {
                    _buttons = MouseButtons.None;
                    return;
                }
            }

            if (_buttons == MouseButtons.Left)
            {
                Point location = PointToClient(Control.MousePosition);
                MouseEventArgs ea = new MouseEventArgs(_buttons, 1, location.X, location.Y, 0);
                _mouseHandler.HandleDblClick(ea);
            }

            base.OnDoubleClick(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            UpdateScrollSize();
        }

        internal override void OnBeforeScroll(CancelEventArgs e)
        {
            // This flag is set when ScrollPosition is reset to keep a merged range in place. That
            // reset would raise a scroll of its own, so this one is cancelled once and the flag is
            // cleared.
            if (_keepMergedRangeScrollingPosition)
            {
                // Avoid scrolling due to automatic synchronization of scroll position outside the merged range
                // caused by resetting this.ScrollPosition.
                e.Cancel = true;
                _keepMergedRangeScrollingPosition = false;
                return;
            }
            CellRange oldRange = _viewRange;
            // The view range is computed from the scroll position that is about to apply.
            // BeforeScroll handlers can then compare the old and new visible cells and cancel.
            CellRange newRange = CalculateViewRangeFromScrollPosition(SupposedScrollPosition);
            // The same args object is kept for OnAfterScroll, so both events report the same pair
            // of ranges.
            _rangeEventArgs = new RangeEventArgs(oldRange, newRange);
            OnBeforeScroll(_rangeEventArgs);
            e.Cancel = _rangeEventArgs.Cancel;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnScroll(ScrollBars sb)
        {
            UpdateViewRange();
            if (Focused)
            {
                // Scrolling moves the content under a still cursor, so the hot cell is recomputed
                // from the current mouse position.
                HitTestInfo hi = HitTest();
                HotTrack = new Point(hi.Column, hi.Row);
            }

            if (UseScrollWindow)
            {
                var cursor = SelHandler.GetCursor();

                if (Editor == null)
                    Invalidate(cursor);
                else
                {
                    // With ScrollWindow the pixels are moved by a blit. An active editor is a
                    // child window and does not move with them, so the area around it must be
                    // repainted at the old, the current and the shifted positions.
                    int horDelta = LastScrollPosition.X - ScrollPosition.X;
                    int vertDelta = LastScrollPosition.Y - ScrollPosition.Y;
                    var invalidRect = GetCellRectDisplay(cursor.Y, cursor.X);
                    var editorBounds = Editor.Bounds;
                    // Grow the editor bounds by one pixel on the top and left so its border line
                    // is included in the repaint.
                    editorBounds.X--;
                    editorBounds.Y--;
                    editorBounds.Width++;
                    editorBounds.Height++;
                    invalidRect = Rectangle.Union(invalidRect, editorBounds);

                    // On a vertical scroll the area is extended by one editor height on each side
                    // to cover the rows that slid under the editor.
                    if (vertDelta != 0)
                        invalidRect.Inflate(0, Editor.Bounds.Height);

                    base.Invalidate(invalidRect);
                    
                    var newCellRect = invalidRect;
                    newCellRect.Offset(horDelta, vertDelta);
                    SetDirty(newCellRect);
                    
                    var oldCellRect = invalidRect;
                    oldCellRect.Offset(-horDelta, -vertDelta);
                    SetDirty(oldCellRect);
                }
            }

            if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
            {
                // The watermark on the new row or footer is drawn relative to the visible width,
                // so a horizontal blit leaves a stale copy. The last row is repainted when it is
                // in view.
                if (UseScrollWindow && !string.IsNullOrEmpty(NewRowWatermark))
                {
                    int lastRow = Rows.Count - 1;
                    if (lastRow >= 0 && BottomRow == lastRow)
                    {
                        if (Rows[lastRow].IsNew || Rows[lastRow].IsFooter)
                            Invalidate(lastRow, -1);
                    }
                }
            }
        }

        internal override void OnAfterScroll(CancelEventArgs e)
        {
            OnAfterScroll(_rangeEventArgs);
        }

        protected override void OnScrollTip(int newValue)
        {
            // There is no scroll tip when there are no scrollable rows.
            if (Rows.Count <= Rows.Fixed)
                return;

            int topRow = Rows.Fixed + Rows.Frozen;
            if (topRow >= Rows.Count)
                return;

            // newValue is a scroll offset. Adding it to the middle of the first scrollable row
            // gives the row that will sit at the top. For example, a top row spanning y 40 to 60
            // with newValue 300 looks up y = 350.
            int y = (Rows[topRow].Top + Rows[topRow].Bottom)/2 + newValue;

            int row = Rows.GetItemAt(y);
            // Hidden rows are skipped so the tip names a visible row. The search stops at the last
            // row.
            while (row < Rows.Count - 1 && Rows[row].HeightDisplay == 0)
                ++row;

            ToolTipEventArgs e = new ToolTipEventArgs(row, LeftCol, ScrollTipTextInternal);

            OnShowScrollTip(e);

            // A cancelled tip stores null, so no tip text is shown.
            ScrollTipTextInternal = e.Cancel ? null : e.ToolTipText;
        }

        internal GroupDescription FindGroupDescription(int col)
        {
            return FindGroupDescription(Cols[col]?.Name);
        }

        internal GroupDescription FindGroupDescription(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var groups = GroupDescriptions;
            if (groups == null || groups.Count() == 0)
                return null;
            return groups.FirstOrDefault(g => g.PropertyName == name);
        }

        void MergeWithOldGroups()
        {
            var oldGroups = _groupsOld;
            if (oldGroups == null)
                return;
            foreach (var groupOld in oldGroups)
            {
                // Only groups created by mouse sorting are carried over, and only when no current
                // group already uses the same property. Explicit groups are never duplicated.
                if (groupOld is MouseSortGroupDescription mgroup && FindGroupDescription(mgroup.PropertyName) == null)
                {
                    if (_groups == null)
                        _groups = new List<GroupDescription>();
                    GroupDescriptions.Add(mgroup);
                }
            }
        }

        /// <summary>
        /// Removes the indexes of the columns whose groups are outdated from the sort column indexes.
        /// </summary>
        public void RemoveOutdatedGroups()
        {
            var groupsOld = _groupsOld;
            if (groupsOld == null)
                return;
            var groups = GroupDescriptions;
            // When GroupDescriptions is null, every old group whose Group flag is set counts as
            // outdated. Otherwise an old group is outdated when no current group has the same
            // property name. Cols.IndexOf may return -1 for a name with no column.
            IEnumerable<int> columnIndexesOutdated = (
                groups == null ?
                    groupsOld.Where(g => g.Group) :
                    groupsOld.Where(go => !groups.Any(g => g.PropertyName == go.PropertyName))
            ).Select(g => Cols.IndexOf(g.PropertyName));
            _sortColumnIndexes.Remove(columnIndexesOutdated);
        }

        private bool HasRealGroups()
        {
            var groups = GroupDescriptions;
            if (groups == null || groups.Count() == 0)
                return false;
            // Mouse-sort groups are excluded, so true means that at least one group was added
            // explicitly.
            return groups.Any(group => !(group is MouseSortGroupDescription));
        }

        /// <summary>
        /// Init groups with sort columns without traces (if they not exists in GroupDescriptions already)
        /// </summary>
        void FirstGrouping()
        {
            var listView = GetBindingList() as System.ComponentModel.IBindingListView;
            var cm = GetCurrencyManager();
            // With an advanced-sorting view, the groups come from the list's own sort
            // descriptions. A property is kept only when it exists in the item properties and has
            // a column.
            if (listView != null && listView.SupportsAdvancedSorting && cm != null)
            {
                var props = cm.GetItemProperties();
                foreach (ListSortDescription sortBy in listView.SortDescriptions)
                    {
                    var propertyName = sortBy.PropertyDescriptor.Name;
                    if (props.Find(propertyName, false) != null && Cols.IndexOf(propertyName) >= 0 && FindGroupDescription(propertyName) == null)
                        _groups.Add(new MouseSortGroupDescription(propertyName, sortBy.SortDirection));
                }
                return;
            }
            // For other bound sources there is no sort order to build groups from.
            if (_gridModel.IsDataBound())
                return;
            // use _sortColumnIndexes because it stores indexes of the columns in the sort order.
            foreach (var index in _sortColumnIndexes)
            {
                var col = Cols[index];
                if(col != null)
                {
                    var propertyName = col.Name;
                    if (!string.IsNullOrEmpty(propertyName) && FindGroupDescription(propertyName) == null)
                    {
                        ListSortDirection dir;
                        // Columns with no ascending or descending sort flag add no group.
                        switch (col.Sort)
                        {
                            case SortFlags.Descending:
                                dir = ListSortDirection.Descending;
                                break;
                            case SortFlags.Ascending:
                                dir = ListSortDirection.Ascending;
                                break;
                            default:
                                continue;
                        }
                        _groups.Add(new MouseSortGroupDescription(propertyName, dir));
                    }
                }
            }
        }
        #endregion

        #region Drag and Drop support

        protected override void OnDragEnter(DragEventArgs e)
        {
            if (!DesignMode)
                _dropHandler.OnDragEnter(e);
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            if (!DesignMode)
                _dropHandler.OnDragOver(e);
            base.OnDragOver(e);
        }

        /// <summary>
        /// Unlike drag enter and drag over, the drop handler here also runs in design mode, while
        /// the base DragDrop event is raised only at run time.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            if (!DesignMode)
                base.OnDragDrop(e);
            _dropHandler.OnDragDrop(e);
        }

        #endregion

        #region Cursors

        private Cursor _saveCursor;

        /// <summary>
        /// Saves the cursor that was in place before the first non-default temporary cursor.
        /// GridCursors.Default restores it, and a second temporary cursor does not overwrite the
        /// saved one. In design mode only Cursor.Current is set, so the Cursor property the
        /// designer uses is not changed.
        /// </summary>
        internal void SetTempCursor(GridCursors cursor)
        {
            if (base.DesignMode)
            {
                Cursor.Current = GetCursor(cursor);
            }
            else
            {
                if (cursor == GridCursors.Default)
                {
                    if (_saveCursor != null)
                    {
                        Cursor = _saveCursor;
                        _saveCursor = null;
                    }
                }
                else
                {
                    if (_saveCursor == null)
                        _saveCursor = Cursor;
                    Cursor = GetCursor(cursor);
                }
            }
        }

        /// <summary>
        /// The cursors are loaded from resources once, on first use, and reused after that.
        /// </summary>
        Cursor GetCursor(GridCursors cursor)
        {
            if (_customCursors == null)
            {
                _customCursors = new Dictionary<GridCursors, Cursor>();
                _customCursors[GridCursors.Default] = Cursors.Default;
                _customCursors[GridCursors.OleDrag] = new Cursor(GridModel.GetResourceStream("OleDrag.cur"));
                _customCursors[GridCursors.FreezeCol] = new Cursor(GridModel.GetResourceStream("FreezeCol.cur"));
                _customCursors[GridCursors.FreezeRow] = new Cursor(GridModel.GetResourceStream("FreezeRow.cur"));
                _customCursors[GridCursors.ResizeCol] = new Cursor(GridModel.GetResourceStream("VSplit.cur"));
                _customCursors[GridCursors.ResizeRow] = new Cursor(GridModel.GetResourceStream("HSplit.cur"));
                _customCursors[GridCursors.SizeNS] = new Cursor(GridModel.GetResourceStream("SizeNS.cur"));
                _customCursors[GridCursors.SizeWE] = new Cursor(GridModel.GetResourceStream("SizeWE.cur"));
            }
            return _customCursors[cursor];
        }

        #endregion

        #region Old event stuff - replaced by ...Internal-event calling public method(s)

        #region BeforeScrollTip

        /// <summary>
        /// This event is fired when flex is about to show a scroll tip near the scroll bar thumb.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the ShowScrollTip event instead.")]
        public event RowColEventHandler BeforeScrollTip;

        /// <summary>
        /// Obsolete. Use the <see cref="ShowScrollTip"/> event instead.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data. </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the ShowScrollTip event instead.")]
        protected internal virtual void OnBeforeScrollTip(
            RowColEventArgs e)
        {
            if (BeforeScrollTip != null)
                BeforeScrollTip(this, e);
        }

        #endregion

        #endregion

        private C1FlexGridRenderer _userRenderer;

        /// <summary>
        /// Gets or sets the <see cref="C1FlexGridRenderer" /> for painting the grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGridRenderer Renderer
        {
            get
            {
                return _userRenderer;
            }
            set
            {
                // The comparison is done on object references so that an equality operator defined
                // on the renderer type cannot affect it.
                if ((object)_userRenderer != (object)value)
                {
                    _userRenderer = value;
                    Invalidate();
                }
            }
        }

        public C1FlexGridRenderer GetRenderer()
        {
            return _userRenderer;
        }

        /// <summary>
        /// Gets or sets a string that is displayed over the new row template.
        /// </summary>
        [C1Description("NewRowWatermark", "Gets or sets a string that is displayed over the new row template.")]
        [C1Category("Data")]
        [DefaultValue((string)null)]
        public string NewRowWatermark
        {
            get { return _newRowWatermark; }
            set
            {
                if (value != NewRowWatermark)
                {
                    _newRowWatermark = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets what parts of the grid are copied to the clipboard.
        /// </summary>
        [C1Description("ClipboardCopyMode", "Gets or sets what parts of the grid are copied to the clipboard.")]
        [C1Category("Behavior")]
        [DefaultValue(ClipboardCopyModeEnum.DataOnly)]
        public ClipboardCopyModeEnum ClipboardCopyMode
        {
            get { return _clipboardCopyMode; }
            set { _clipboardCopyMode = value; }
        }

        /// <summary>
        /// Copies the selected cells to the Clipboard.
        /// </summary>
        public void Copy()
        {
            // Selected rows take priority over cell ranges when building the text. A line break is
            // appended to the end.
            Clipboard.SetDataObject(((Rows != null && Rows.Selected.Count > 0) ? _gridModel.GetClipSelRows(ClipboardCopyMode, true) : _gridModel.GetClipRange(GetSelections(), ClipboardCopyMode, true, false)) + "\r\n");
        }

        /// <summary>
        /// Moves the currently selected range to the Clipboard.
        /// </summary>
        public void Cut()
        {
            // More than one selected range is not cut, and nothing is copied in that case.
            if (GetSelections().Count > 1)
                return; // don't support cutting multi-selected ranges
            Copy();
            Selection.ClearDataContent();
        }

        /// <summary>
        /// Inserts the contents of the Clipboard into the currently selected cells and overwrites the existing data.
        /// </summary>
        public void Paste()
        {
            IDataObject data = Clipboard.GetDataObject();
            if (data.GetDataPresent(typeof(string)))
            {
                string s = (string)data.GetData(typeof(string));
                // Copy appends a trailing line break. It is removed here so that it does not paste
                // as an extra empty row.
                if (s.EndsWith("\r\n"))
                    s = s.Substring(0, s.Length - 2);
                // base paste range on current selection (defaults to fixed/scrollable area)
                CellRange paste = GetCellRange(Row, Col, Rows.Count - 1, Cols.Count - 1);
                Size pastedSize = SetClipRange(paste, s, true, false, false, false);
                // make selection equal pasted range size
                int selRow2 = Math.Min(Rows.Count - 1, Row + (pastedSize.Height > 0 ? pastedSize.Height - 1 : 0));
                int selCol2 = Math.Min(Cols.Count - 1, Col + (pastedSize.Width > 0 ? pastedSize.Width - 1 : 0));
                Select(Row, Col, selRow2, selCol2, false);
            }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to filter the data.
        /// </summary>
        [C1Description("AllowFiltering", "Gets or sets whether the user is allowed to filter the data.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AllowFiltering
        {
            get { return _filterHandler.AllowFiltering; }
            set { _filterHandler.AllowFiltering = value; }
        }

        /// <summary>
        /// Gets or sets whether the filter should ignore diacritics (accents).
        /// </summary>
        [C1Description("IgnoreDiacritics", "Gets or sets whether the filter should ignore diacritics (accents).")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool IgnoreDiacritics
        {
            get { return _filterHandler.IgnoreDiacritics; }
            set { _filterHandler.IgnoreDiacritics = value; }
        }

        /// <summary>
        /// Represents an XML string containing the current search state.
        /// </summary>
        [C1Description("SearchDefinition", "Represents an XML string containing the current search state.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string SearchDefinition
        {
            get
            {
                return this._searchDefinition;
            }
            set
            {
                if (value != _searchDefinition)
                    this.SetSearchDefinition(value);
            }
        }

        /// <summary>
        /// Gets or sets an XML string containing the current filter state.
        /// </summary>
        [C1Description("FilterDefinition", "Gets or sets an XML string containing the current filter state.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string FilterDefinition
        {
            get { return _filterHandler.GetFilterDefinition(); }
            set
            { _filterHandler.SetFilterDefinition(value); }
        }

        /// <summary>
        /// Updates the data filter after making changes to column <see cref="Column.Filter"/> objects.
        /// Note: Use <see cref="AllowFiltering"/> to enable filtering by the user.
        /// </summary>
        public void ApplyFilters()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnBeforeFilter(e);
            if (!e.Cancel)
            {
                _gridModel.ApplyFilters(this.AllowFiltering, IgnoreDiacritics);
                OnAfterFilter(EventArgs.Empty);
            }
            // The grid is repainted even when BeforeFilter cancels.
            this.Invalidate();
        }

        /// <summary>
        /// Activates the editor for the specified column's filter.
        /// </summary>
        /// <param name="col">Column index to edit.</param>
        public void EditFilter(int col)
        {
            // Row -1 scrolls only horizontally, so the column's filter icon comes into view before
            // the click is simulated on it.
            ShowCell(-1, col);
            HitTestInfo hit = new HitTestInfo(0, 0, 0, col, HitTestTypeEnum.FilterIcon, false);
            _filterHandler.HandleClick(hit);
        }

        /// <summary>
        /// Activates the editor for the specified column's filter.
        /// </summary>
        /// <param name="col">Column objects to edit.</param>
        public void EditFilter(Column col)
        {
            EditFilter(col.Index);
        }

        /// <summary>
        /// Removes the filter set on the specified column, then calls <see cref="ApplyFilters"/>.
        /// </summary>
        /// <param name="col">Column index to clear.</param>
        public void ClearFilter(int col)
        {
            ClearFilter(Cols[col]);
        }

        /// <summary>
        /// Removes the filter set on the specified column, then calls <see cref="ApplyFilters"/>.
        /// </summary>
        /// <param name="col">Column to clear.</param>
        public void ClearFilter(Column col)
        {
            col.Filter.Reset();
            ApplyFilters();
        }

        /// <summary>
        /// Removes the filters set on all columns, then calls <see cref="ApplyFilters"/>.
        /// </summary>
        public void ClearFilter()
        {
            foreach (Column col in Cols)
                col.Filter.Reset();
            ApplyFilters();
        }

        /// <summary>
        /// Highlights rows and/or filters the ones that contain the specified search string.
        /// </summary>
        /// <param name="search">An expression to search for which can be followed by a condition
        /// that applies to that expression.
        /// For example, the following expression finds text that begins with "West":
        /// C1FlexGrid1.ApplySearch("West");
        /// The following expression finds empty cells:
        /// C1FlexGrid1.ApplySearch("isnull");
        /// The following expression finds numeric values less than 500:
        /// C1FlexGrid1.ApplySearch("&lt;500");
        /// </param>
        /// <param name="highlight">Whether to highlight text that matches the search string.</param>
        /// <param name="filter">Whether to filter to show only the rows that match the search string.</param>
        /// <param name="onlyVisibleColumns">Whether to show only columns that are visible when filtering rows.</param>
        /// <param name="onlyVisibleRows">Whether to search only the rows that are visible.</param>
        /// <example>
        /// This example shows how to search using the <see cref="ApplySearch"/> method based on user
        /// input in a text box:
        /// <code>
        /// private void textBox1_TextChanged(object sender, System.EventArgs e)
        /// {
        ///     flexData.ApplySearch(textBox1.Text, checkBox1.Checked, checkBox2.Checked);
        /// }
        /// </code>
        /// <code>
        /// Private Sub textBox1_TextChanged(ByVal sender As System.Object, ByVal e As System.EventArgs)
        ///     flexData.ApplySearch(TextBox1.Text, CheckBox1.Checked, CheckBox2.Checked)
        /// End Sub
        /// </code>
        /// </example>
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            SearchApplyingEventArgs e = new SearchApplyingEventArgs(search, highlight, filter, onlyVisibleColumns, onlyVisibleRows);
            OnSearchApplying(e);
            if (!e.Cancel)
            {
                // The definition string is stored before the search is applied, so
                // SearchDefinition matches the search being run.
                _searchDefinition = GetSearchDefinition(search, highlight, filter, onlyVisibleColumns, onlyVisibleRows);
                _searchCriterion = _gridModel.ApplySearch(search, highlight, filter, onlyVisibleColumns, onlyVisibleRows);
                SearchAppliedEventArgs e2 = new SearchAppliedEventArgs(search, highlight, filter, onlyVisibleColumns, onlyVisibleRows);
                OnSearchApplied(e2);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Highlights rows and/or filters the ones that contain the specified search string.
        /// </summary>
        /// <param name="search">An expression to search for which can be followed by a condition
        /// that applies to that expression.
        /// For example, the following expression finds text that begins with "West":
        /// C1FlexGrid1.ApplySearch("West");
        /// The following expression finds empty cells:
        /// C1FlexGrid1.ApplySearch("isnull");
        /// The following expression finds numeric values less than 500:
        /// C1FlexGrid1.ApplySearch("&lt;500");
        /// </param>
        /// <param name="highlight">Whether to highlight text that matches the search string.</param>
        /// <param name="filter">Whether to filter to show only the rows that match the search string.</param>
        /// <param name="onlyVisibleColumns">Whether to show only columns that are visible when filtering rows.</param>
        /// <example>
        /// This example shows how to search using the <see cref="ApplySearch"/> method based on user
        /// input in a text box:
        /// <code>
        /// private void textBox1_TextChanged(object sender, System.EventArgs e)
        /// {
        ///     flexData.ApplySearch(textBox1.Text, checkBox1.Checked, checkBox2.Checked);
        /// }
        /// </code>
        /// <code>
        /// Private Sub textBox1_TextChanged(ByVal sender As System.Object, ByVal e As System.EventArgs)
        ///     flexData.ApplySearch(TextBox1.Text, CheckBox1.Checked, CheckBox2.Checked)
        /// End Sub
        /// </code>
        /// </example>
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns)
        {
            ApplySearch(search, highlight, filter, onlyVisibleColumns, false);
        }

        /// <summary>
        /// Highlights rows and/or filters the ones that contain the specified search string.
        /// </summary>
        /// <param name="search">An expression to search for which can be followed by a condition
        /// that applies to that expression.
        /// For example, the following expression finds text that begins with "West":
        /// C1FlexGrid1.ApplySearch("West");
        /// The following expression finds empty cells:
        /// C1FlexGrid1.ApplySearch("isnull");
        /// The following expression finds numeric values less than 500:
        /// C1FlexGrid1.ApplySearch("&lt;500");
        /// </param>
        /// <param name="highlight">Whether to highlight text that matches the search string.</param>
        /// <param name="filter">Whether to filter to show only the rows that match the search string.</param>
        /// <example>
        /// This example shows how to search using the <see cref="ApplySearch"/> method based on user
        /// input in a text box and checkboxes:
        /// <code>
        /// private void textBox1_TextChanged(object sender, System.EventArgs e)
        /// {
        ///     flexData.ApplySearch(textBox1.Text, checkBox1.Checked, checkBox2.Checked);
        /// }
        /// </code>
        /// <code>
        /// Private Sub textBox1_TextChanged(ByVal sender As System.Object, ByVal e As System.EventArgs)
        ///     flexData.ApplySearch(TextBox1.Text, CheckBox1.Checked, CheckBox2.Checked)
        /// End Sub
        /// </code>
        /// </example>
        public void ApplySearch(string search, bool highlight, bool filter)
        {
            ApplySearch(search, highlight, filter, false);
        }

        /// <summary>
        /// Highlights rows that contain the specified search string.
        /// </summary>
        /// <param name="search">An expression to search for which can be followed by a condition
        /// that applies to that expression.
        /// For example, the following expression finds text that begins with "West":
        /// C1FlexGrid1.ApplySearch("West");
        /// The following expression finds empty cells:
        /// C1FlexGrid1.ApplySearch("isnull");
        /// The following expression finds numeric values less than 500:
        /// C1FlexGrid1.ApplySearch("&lt;500");
        /// </param>
        /// <example>
        /// This example shows how to search using the <see cref="ApplySearch"/> method based on user
        /// input in a text box:
        /// <code>
        /// private void textBox1_TextChanged(object sender, System.EventArgs e)
        /// {
        ///     flexData.ApplySearch(textBox1.Text, checkBox1.Checked, checkBox2.Checked);
        /// }
        /// </code>
        /// <code>
        /// Private Sub textBox1_TextChanged(ByVal sender As System.Object, ByVal e As System.EventArgs)
        ///     flexData.ApplySearch(TextBox1.Text, CheckBox1.Checked, CheckBox2.Checked)
        /// End Sub
        /// </code>
        /// </example>
        public void ApplySearch(string search)
        {
            ApplySearch(search, true, true);
        }

        internal SearchCriterion SearchCriterion { get { return _searchCriterion; } }

        /// <summary>
        /// Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how
        /// the pin buttons behave.
        /// </summary>
        [C1Description("AllowPinning", "Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how the pin buttons behave.")]
        [DefaultValue(FlexGrid.AllowPinning.None)]
        [C1Category("Behavior")]
        public AllowPinning AllowPinning { get { return _allowPinning; } set {
                if (_allowPinning == value)
                    return;
                _allowPinning = value;
                Invalidate();
            } }

        /// <summary>
        /// Gets or sets the language to use when localizing the column filters.
        /// </summary>
        [DefaultValue(C1.Util.Localization.Language.Default)]
        [C1Description("Language", "Gets or sets the language to use when localizing the column filters.")]
        [C1Category("Behavior")]
        public C1.Util.Localization.Language Language { get { return _language; } set { _language = value; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DesignerActive { get { return _gridModel._designerActive; } set { _gridModel._designerActive = value; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowHiddenColumns { get { return _gridModel.ShowHiddenColumns; } set { _gridModel.ShowHiddenColumns = value; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Control GetControl(C1FlexGridBase flex, string ctlName)
        {
            // Lookups run against the model's view grid, not the instance passed in.
            flex = flex._gridModel.View;
            // The "(default)" name means no custom control, so it returns null.
            if (ctlName == "(default)")
                return null;
            foreach (Control ctl in GetControls(flex))
            {
                if (ctl.Name == ctlName)
                    return ctl;
            }
            if (flex.Site != null)
            {
                IReferenceService refSvc = (IReferenceService)(flex.Site.GetService(typeof(IReferenceService)));
                if (refSvc != null)
                {
                    // documented way to get controls
                    return refSvc.GetReference(ctlName) as Control;
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IList GetControls(C1FlexGridBase flex)
        {
            ArrayList list = new ArrayList();
            flex = flex._gridModel.View;

            if (flex.Site != null)
            {
                IReferenceService refSvc = (IReferenceService)(flex.Site.GetService(typeof(IReferenceService)));
                if (refSvc != null)
                {
                    // ToolStrip's Items are returned as separate items by this method
                    // so we filter them out
                    foreach (object ctl in refSvc.GetReferences())
                    {
                        if (IsGridEditor(ctl, list))
                            list.Add((Control)ctl);
                    }
                    return list;
                }
            }

            // fallback: search all controls in the same panel
            Control panel = flex.Parent;
            IContainer container = flex.Container;
            // The walk goes up to the nearest Form and remembers the top-most container on the
            // way. The container is used only when there is no Form among the parents.
            while (panel != null && !(panel is Form))
            {
                if (panel.Container != null)
                    container = panel.Container;
                panel = panel.Parent;
            }
            if (panel != null)
            {
                AddControls(panel, list);
            }
            else if (container != null)
            {
                AddControls(container, list);
            }
            return list;
        }

        /// <summary>
        /// A control is added only when none of its descendants was added, so the deepest matching
        /// editors are kept and their hosts are left out.
        /// </summary>
        static private bool AddControls(Control ctl, ArrayList list)
        {
            // in grandchildren or children or self
            bool found = false;
            if (ctl.Controls != null && ctl.Controls.Count > 0)
            {
                foreach (Control child in ctl.Controls)
                    found |= AddControls(child, list);
            }
            if (!found && IsGridEditor(ctl, list))
            {
                list.Add(ctl);
                found = true;
            }
            return found;
        }
        static private void AddControls(IContainer container, ArrayList list)
        {
            ArrayList temp = new ArrayList();
            AddControls(container, list, temp);
        }
    }
}
