#if !GRIDVIEW
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.FlexGrid.MultiRow;
using System.Data;
using C1.Win.FlexGrid.ColumnPicker;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using C1.Util.Win;

using System.Collections;

using C1.Win.FlexGrid.Util.BaseControls;

namespace C1.Win.FlexGrid
{
        public abstract partial class C1FlexGridBase : Util.BaseControls.ScrollableControl, IFlexGridMultiRow
        {
            internal IList<CellRange> GetSelectionsNormalized(bool includeCurrent, bool onlyMultiRange)
            {
                if (SelectionMode == SelectionModeEnum.MultiRange)
                {
                    var ranges = SelHandler.GetRanges().ToList();

                    for (int i = 0; i < ranges.Count; i++)
                    {
                        var range = ranges[i];
                        range.Normalize();
                        ranges[i] = range;
                    }
                    
                    if (includeCurrent && SelHandler._isSelecting)
                    {
                        var currentRange = SelHandler.GetRange();
                        currentRange.Normalize();
                        if (ranges.Count == 0 || (currentRange != ranges.Last()))
                        {
                            ranges.Add(currentRange); 
                        }
                    }

                    return ranges;
                }
                else if (!onlyMultiRange)
                {
                    return new List<CellRange>() { Selection };
                }

                return new List<CellRange>();
            }

            internal IList<CellRange> GetSelections()
            {
                return (SelectionMode == SelectionModeEnum.MultiRange) ? SelHandler.GetRanges() : new List<CellRange>() { SelHandler.GetRange() };
            }

            private CellRange GetHeaderRange(CellRange rg, bool columnHeaders)
            {
                if (columnHeaders)
                {
                    rg.r1 = 0;
                    rg.r2 = Rows.Fixed - 1;
                }
                else
                {
                    rg.c1 = 0;
                    rg.c2 = Cols.Fixed - 1;

                    if (SelectionMode == SelectionModeEnum.ListBox)
                    {
                        rg.r1 = Rows.Fixed;
                        rg.r2 = Rows.Count - 1;
                    }
                }

                return rg;
            }

            internal bool CanStartEdit(int row, int col)
            {
                if (!IsEditingAllowed(row, col))
                    return false;
                RowColEventArgs e = new RowColEventArgs(row, col);
                OnBeforeEdit(e);
                return !e.Cancel;
            }

            internal bool IsEditingAllowed(int rowIndex, int columnIndex)
            {
                if (!AllowEditing || _gridModel.IsBadRowCol(rowIndex, columnIndex))
                    return false;

                if (!Cols[columnIndex].AllowEditing)
                    return false;

                if (_editHandler.GetEditorType(rowIndex, columnIndex) == EditorTypeEnum.Checkbox && Rows[rowIndex].IsNode)
                {
                    if (!this.AllowNodeCellCheck)
                        return false;
                }
                else
                {
                    if (!Rows[rowIndex].AllowEditing)
                        return false;
                }

                return true;
            }

            internal void ResetEditorValidation(int rowIndex, int columnIndex)
            {
                if (_editorValidationFailedReason != EditorValidationFailedReason.None)
                {
                    _editorValidationFailedReason = EditorValidationFailedReason.None;
                    Invalidate(rowIndex, columnIndex);
                }
            }

            /// <summary>
            /// Returns true if the edit was cancelled.
            /// </summary>
            internal bool OnValidateEdit(int row, int col, bool valid)
            {
                CheckEnum val = GetNextCheckValue(row, col);
                var e = new ValidateEditEventArgs(row, col, val);

                _shouldValidateEdit = true;
                var focused = Win32.GetFocusedControl();
                if(focused != null)
				{
                    var form = focused.FindForm();
                    if(ReferenceEquals(this.FindForm(), form) && !focused.CausesValidation)
					{
                        var current = focused;
                        while (!ReferenceEquals(current, this) && !ReferenceEquals(current, form))
                            current = current.Parent;
                        if (ReferenceEquals(current, form))
                            _shouldValidateEdit = false;
                    }
                }

                e.Cancel = !valid;
                var old = e.FailedReason;
                ValidateEditor(e, col);
                OnValidateEdit(e);

                if (!e.Cancel)
                {
                    _editorValidationFailedReason = EditorValidationFailedReason.None;
                }
                else
                {
                    _editorValidationFailedReason = e.FailedReason;
                }

                if (old != _editorValidationFailedReason)
                    Invalidate(row, col);

                return e.Cancel;
            }

            private void ValidateEditor(ValidateEditEventArgs e, int columnIndex)
            {
                if (e.Cancel)
                    return;

                IEmbeddedEditor embeddedEditor = Editor as IEmbeddedEditor;
                if (embeddedEditor == null)
                    return;

                IC1EmbeddedEditor c1Editor = Editor as IC1EmbeddedEditor;

                if (c1Editor == null)
                    return;

                ValidationRuleCollection rules = (Cols[columnIndex])?.EditorValidation;
                if (rules == null)
                    return;

                object val = embeddedEditor?.GetValue();

                if (c1Editor != null)
                    val = c1Editor.C1EditorGetValue();

                foreach (ValidationRule rule in rules)
                {
                    EditorValidationFailedReason validationFailedReason = rule.Validate(val);
                    if (validationFailedReason != EditorValidationFailedReason.None)
                    {
                        e.Cancel = true;
                        e.FailedReason = validationFailedReason;
                        return;
                    }
                }
            }

            internal bool OnStartAndValidateEdit(RowColEventArgs e, CheckEnum check)
            {
                OnStartEditInternal(e);

                if (e.Cancel)
                    return false;

                ValidateEditEventArgs e2 = new ValidateEditEventArgs(e.Row, e.Col, check);
                OnValidateEdit(e2);
                if (e2.Cancel)
                    return false;
                return true;
            }

            internal bool OnStartAndValidateEdit(RowColEventArgs e)
            {
                CheckEnum check = GetNextCheckValue(e.Row, e.Col);
                return OnStartAndValidateEdit(e, check);
            }

            internal void OnStartEditInternal(RowColEventArgs e)
            {
                try
                {
                    _onStartEdit = true;
                    OnStartEdit(e);
                }
                finally
                {
                    _onStartEdit = false;
                }
            }

            /// <summary>
            /// Verifies that there is a GridError handler and if so, raises the event;
            ///  if the error isn't handled then the exception is rethrown.
            /// </summary>
            /// <param name="row">Row index of the cell where the error occurred.</param>
            /// <param name="col">Col index of the cell where the error occurred.</param>
            /// <param name="exception">Exception that caused the error.</param>
            /// <param name="handled">Whether or not exception is handled.</param>
            internal void OnGridError(int row, int col, Exception exception, bool handled)
            {
                if (GridError != null && !_inError)
                {
                    _inError = true;
                    GridErrorEventArgs evt = new GridErrorEventArgs(row, col, exception, handled);
                    OnGridError(evt);
                    handled = evt.Handled;
                    _inError = false;
                }
                if (!handled)
                    throw exception;
            }

            internal void OnStartDrag(IDataObject data, ref DragDropEffects allowedEffects)
            {
                Point pt = Control.MousePosition;
                DragEventArgs args = new DragEventArgs(data,
                    (int)Control.ModifierKeys, pt.X, pt.Y,
                    allowedEffects, allowedEffects);
                OnStartDrag(args);
                allowedEffects = args.Effect;
            }

            public object this[int row, int col]
            {
                get { return this.GetData(row, col); }
                set { this.SetData(row, col, value); }
            }

            public object this[int row, string colName]
            {
                get { return this.GetData(row, this.Cols.IndexOf(colName, true)); }
                set { this.SetData(row, this.Cols.IndexOf(colName, true), value); }
            }

#region Unexposed Properties
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Text
            {
                get { return base.Text; }
                set { base.Text = value; }
            }
#endregion
#region Modified Properties
            /// <summary>
            /// Retrieves a style object used to specify the
            /// appearance details of the specified cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <returns>A CellStyle object, or null if the cell has no custom styles assigned to it.</returns>
            public CellStyle GetCellStyle(int row, string colName)
            {
                return GetCellStyle(row, Cols.IndexOf(colName, true));
            }
            /// <summary>
            /// Retrieves a style object used to specify the
            /// appearance details of the specified cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <returns>A CellStyle object, or null if the cell has no custom styles assigned to it.</returns>
            public CellStyle GetCellStyle(int row, int col)
            {
                Style style = _gridModel.GetCellStyle(row, col);
                if (style == null)
                    return null;
                return new CellStyle(style);
            }
            /// <summary>
            /// Assigns a style object to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <param name="newStyle">Style object to be assigned to the cell,
            /// or null to assign no custom style.</param>
            public void SetCellStyle(int row, string colName, CellStyle newStyle)
            {
                SetCellStyle(row, Cols.IndexOf(colName, true), newStyle);
            }
            /// <summary>
            /// Assigns a style object to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="newStyle">Style object to be assigned to the cell,
            /// or null to assign no custom style.</param>
            public void SetCellStyle(int row, int col, CellStyle newStyle)
            {
                Style st = (newStyle == null) ? null : newStyle._style;
                SetCellStyle(row, col, st);
            }
            /// <summary>
            /// Assigns a style object to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="newStyle">Style object to be assigned to the cell,
            /// or null to assign no custom style.</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected void SetCellStyle(int row, int col, Style newStyle)
            {
                _gridModel.SetCellStyle(row, col, newStyle);
            }
            /// <summary>
            /// Assigns the style with a given name to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="styleName">Name of the style.</param>
            public void SetCellStyle(int row, int col, string styleName)
            {
                SetCellStyle(row, col, Styles[styleName]);
            }
            /// <summary>
            /// Gets the final style of a cell (even if it's not visible).
            /// </summary>
            /// <param name="row">Row index of the cell.</param>
            /// <param name="col">Col index of the cell.</param>
            /// <returns>Style of the cell.</returns>
            public CellStyle GetCellStyleDisplay(int row, int col)
            {
                return new CellStyle(GetStyleDisplay(row, col));
            }
#endregion
#region Modified Properties
            /// <summary>
            /// Gets the cell image.
            /// </summary>
            /// <param name="row">Row index of the cell.</param>
            /// <param name="colName">Column name of the cell.</param>
            /// <returns>A cell image.</returns>
            public Image GetCellImage(int row, string colName)
            {
                return _gridModel.GetCellImage(row, Cols.IndexOf(colName, true));
            }
            /// <summary>
            /// Gets the cell image.
            /// </summary>
            /// <param name="row">Row index of the cell.</param>
            /// <param name="col">Column index of the cell.</param>
            /// <returns>A cell image.</returns>
            public Image GetCellImage(int row, int col)
            {
                return _gridModel.GetCellImage(row, col);
            }
            /// <summary>
            /// Sets the cell image of the specified cell.
            /// </summary>
            /// <param name="row">Row index of the cell.</param>
            /// <param name="colName">Column name of the cell.</param>
            /// <param name="newImage">New cell image.</param>
            public void SetCellImage(int row, string colName, Image newImage)
            {
                _gridModel.SetCellImage(row, Cols.IndexOf(colName, true), newImage);
            }
            /// <summary>
            /// Sets the cell image of the specified cell.
            /// </summary>
            /// <param name="row">Row index of the cell.</param>
            /// <param name="col">Column index of the cell.</param>
            /// <param name="newImage">New cell image.</param>
            public void SetCellImage(int row, int col, Image newImage)
            {
                _gridModel.SetCellImage(row, col, newImage);
            }
#endregion

#region ** grid Properties
            [C1Description("AllowResizing", "Gets or sets whether the user is allowed to resize rows and columns with the mouse.")]
            [DefaultValue(AllowResizingEnum.Columns)]
            [C1Category("Behavior")]
            public AllowResizingEnum AllowResizing
            {
                get
                {
                    return _allowResizing;
                }
                set
                {
                    if (value != _allowResizing)
                    {
                        _allowResizing = value;
                        Cols.SetDirty();
                        Invalidate();
                    }
                }
            }

            [C1Description("AllowFreezing", "Gets or sets whether the user is allowed to freeze rows and columns with the mouse.")]
            [DefaultValue(AllowFreezingEnum.None)]
            [C1Category("Behavior")]
            public AllowFreezingEnum AllowFreezing
            {
                get
                {
                    return _allowFreezing;
                }
                set
                {
                    _allowFreezing = value;
                }
            }

            [C1Description("AllowDragging", "Gets or sets whether the user is allowed to drag rows and columns with the mouse.")]
            [DefaultValue(AllowDraggingEnum.Columns)]
            [C1Category("Behavior")]
            public AllowDraggingEnum AllowDragging
            {
                get
                {
                    return _allowDragging;
                }
                set
                {
                    _allowDragging = value;
                }
            }

            [C1Description("HighLight", "Gets or sets when to highlight selected cells.")]
            [DefaultValue(HighLightEnum.Always)]
            [C1Category("Appearance")]
            public HighLightEnum HighLight
            {
                get
                {
                    return _highlight;
                }
                set
                {
                    if (_highlight != value)
                    {
                        _highlight = value;
                        Invalidate();
                    }
                }
            }

            [C1Description("FocusRect", "Gets or sets the type of focus rectangle to display.")]
            [DefaultValue(FocusRectEnum.Light)]
            [C1Category("Appearance")]
            public FocusRectEnum FocusRect
            {
                get
                {
                    return _focusRect;
                }
                set
                {
                    if (_focusRect != value)
                    {
                        _focusRect = value;
                        Invalidate(SelHandler.GetCursor());
                    }
                }
            }            

            [C1Description("AllowEditing", "Gets or sets whether the user is allowed to edit grid contents.")]
            [DefaultValue(true)]
            [C1Category("Behavior")]
            public bool AllowEditing
            {
                get
                {
                    return _allowEditing;
                }
                set
                {
                    if (_allowEditing != value)
                    {
                        _allowEditing = value;
                        Invalidate();
                    }
                }
            }

            [C1Description("ShowButtons", "Gets or sets when to display combo buttons in cells.")]
            [DefaultValue(ShowButtonsEnum.WithFocus)]
            [C1Category("Appearance")]
            public ShowButtonsEnum ShowButtons
            {
                get
                {
                    return _showButtons;
                }

                set
                {
                    _showButtons = value;
                    Invalidate();
                }
            }

            [C1Description("ShowCursor", "Gets or sets whether the grid displays a record selector image on the first fixed column.")]
            [DefaultValue(false)]
            [C1Category("Appearance")]
            public bool ShowCursor
            {
                get
                {
                    return _showCursor;
                }
                set
                {
                    _showCursor = value;
                    Invalidate();
                }
            }

            [Obsolete("Please use the ShowSortPosition property instead.")]
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public bool ShowSort
            {
                get
                {
                    return (ShowSortPosition) != ShowSortPositionEnum.None;
                }
                set
                {
                    ShowSortPosition =  value ? ShowSortPositionEnum.Both : ShowSortPositionEnum.None;
                    Invalidate();
                }
            }

            [C1Category("Data")]
            [C1Description("ColumnPickerInfo", "Describes the Column picker info.")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ColumnPickerInfo ColumnPickerInfo
            {
                get;
                private set;
            }

            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public IColumnPickerView ColumnPickerView
            {
                get
                {
                    return _columnPickerView;
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetColumnPickerView(Control columnPickerView)
            {
                if (columnPickerView == null)
                {
                    throw new ArgumentException("Column picker view cannot be null.");
                }

                if (!(columnPickerView is IColumnPickerView))
                {
                    throw new ArgumentException("Column picker view must implement IColumnPickerView.");
                }

                _columnPickerView = (IColumnPickerView)columnPickerView;
            }

            internal Image ColumnPickerToolIcon
            {
                get
                {
                    if (_columnPickerToolIcon == null)
                    {
                        _columnPickerToolIcon = CreateColumnPickerToolIcon(SystemColors.WindowText);
                    }
                    return _columnPickerToolIcon;
                }
            }

            private protected void UpdateColumnPickerToolIcon(Color iconColor)
            {
                _columnPickerToolIcon = CreateColumnPickerToolIcon(iconColor);
            }

            private Image CreateColumnPickerToolIcon(Color iconColor)
            {
                var pathIcon = new C1.Framework.C1PathIcon() { Data = C1.Framework.C1IconTemplate.ColumnPickerToolIcon, AllowSmoothing = true, Size = new Size(16, 16) };
                var iconRenderer = new C1.Framework.PathIconRenderer(pathIcon, this.GetDeviceDPI());
                iconRenderer.Color = iconColor;
                return iconRenderer.GetImage();
            }

            [C1Description("ShowSort", "Gets or sets a value that determines the position of the sort glyphs within column header cells.")]
            [DefaultValue(ShowSortPositionEnum.Auto)]
            [C1Category("Appearance")]
            public ShowSortPositionEnum ShowSortPosition
            {
                get
                {
                    return _sortGlyphPos;
                }
                set
                {
                    _sortGlyphPos = value;
                    Invalidate();
                }
            }

            [C1Description("ShowErrors", "Gets or sets whether the grid should display error information in cells and rows.")]
            [DefaultValue(false)]
            [C1Category("Data")]
            public bool ShowErrors
            {
                get
                {
                    return _showErrors;
                }
                set
                {
                    _showErrors = value;
                    Invalidate();
                }
            }

            [C1Description("ShowCellLabels", "Gets or sets whether the grid should display labels over cells whose contents are partially hidden.")]
            [DefaultValue(false)]
            [C1Category("Behavior")]
            public bool ShowCellLabels
            {
                get
                {
                    return _cellLabelControl != null;
                }
                set
                {
                    Form parentForm = (TopLevelControl as Form);
                    bool parentFormActive = parentForm != null && parentForm.ContainsFocus && Form.ActiveForm == parentForm;
                    Control activeControl = parentForm?.ActiveControl;

                    if (value && _cellLabelControl == null)
                    {
                        _cellLabelControl = new CellLabelControl(this);
                        _cellLabelControl.CellLabelDelay = CellLabelDelay;
                    }
                    if (!value && _cellLabelControl != null)
                    {
                        _cellLabelControl.Visible = false;
                        _cellLabelControl.Dispose();
                        _cellLabelControl = null;
                    }

                    if (parentFormActive && parentForm != null)
                    {
                        parentForm.Activate();
                        if (activeControl != null && !activeControl.IsDisposed)
                            activeControl.Focus();
                    }

                    if (value && _cellLabelControl != null)
                        _cellLabelControl.ShowCellLabel();
                }
            }

            [C1Description("CellLabelDelay", "Represents the period of time, in milliseconds, that the mouse pointer remains over a cell whose contents are partially hidden, before the tooltip label is displayed.")]
            [DefaultValue(0)]
            [C1Category("Behavior")]
            public int CellLabelDelay
            {
                get
                {
                    return _cellLabelDelay;
                }
                set
                {
                    if (value != _cellLabelDelay)
                    {
                        _cellLabelDelay = value;
                        if (ShowCellLabels)
                        {
                            if (_cellLabelControl == null)
                            {
                                _cellLabelControl = new CellLabelControl(this);
                            }
                            _cellLabelControl.CellLabelDelay = _cellLabelDelay;
                        }
                    }
                }
            }

            [C1Description("AllowSorting", "Gets or sets whether the user is allowed to sort columns using the mouse.")]
            [DefaultValue(AllowSortingEnum.Auto)]
            [C1Category("Behavior")]
            public AllowSortingEnum AllowSorting
            {
                get
                {
                    return _allowSorting;
                }

                set
                {
                    _allowSorting = value;
                    Invalidate();
                }
             }

            [C1Description("ExtendLastCol", "Gets or sets whether the last column should be extended to fill the control.")]
            [DefaultValue(false)]
            [C1Category("Layout")]
            public bool ExtendLastCol
            {
                get
                {
                    return _extendLastCol;
                }

                set
                {
                    if (_extendLastCol != value)
                    {
                        _extendLastCol = value;
                        Invalidate();
                    }
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int Row
            {
                get
                {
                    return SelHandler != null ? SelHandler._range.r1 : -1;
                }

                set
                {
                    if (value != Row)
                        Select(value, Col);
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int Col
            {
                get
                {
                    return SelHandler != null ? SelHandler._range.c1 : -1;
                    
                }
                set
                {
                    if (value != Col)
                        Select(Row, value);
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int RowSel
            {
                get
                {
                    return SelHandler._range.r2;
                }
                set
                {
                    SelHandler.ExtendLastRange(value, ColSel);
                    ExtendSelection(value, ColSel, false);
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int ColSel
            {
                get
                {
                    return SelHandler._range.c2;
                }
                set
                {
                    SelHandler.ExtendLastRange(RowSel, value);
                    ExtendSelection(RowSel, value, false);
                }
            }

            [C1Description("Rows", "Gets the collection of Rows in the grid.")]
            [C1Category("Layout")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public RowCollection Rows
            {
                get { return _gridModel._rows; }
            }
            [C1Description("Cols", "Gets the collection of Columns in the grid.")]
            [C1Category("Layout")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public ColumnCollection Cols
            {
                get
                {
                    return _gridModel == null ? null : _gridModel._cols;
                }
                set
                {
                    throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly);
                }
            }

            [Localizable(true)]
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [RefreshProperties(RefreshProperties.All)]
            [DefaultValue("1,0,0,0,0,-1,Columns:")]
            public string ColumnInfo
            {
                get
                {
                    return Cols.BuildString(false);
                }
                set
                {
                    if (_initializing)
                    {
                        _columnInfo = value;
                    }
                    else
                    {
                        Cols.ParseString(this, value);
                    }
                }
            }

            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int LeftCol
            {
                get
                {
                    if (!_viewRange.IsValid)
                        UpdateViewRange();
                    return _viewRange.c1;
                }
                set
                {
                    int upd = UpdateCount;
                    UpdateCount = 0;
                    if (!Visible || upd > 0)
                        UpdateScrollSize();


                    int cmin = Cols.Fixed + Cols.Frozen;
                    if (value < cmin)
                        value = cmin;
                    if (value >= Cols.Count)
                        value = Cols.Count - 1;

                    if (value >= cmin)
                    {
                        int ofs = Cols[value].Left - Cols[cmin].Left;
                        int sz = ScrollSize.Width;
                        if (ofs > sz)
                            ofs = sz;
                        ScrollPosition = new Point(-ofs, ScrollPosition.Y);
                    }

                    UpdateCount = upd;
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int TopRow
            {
                get
                {
                    if (!_viewRange.IsValid)
                        UpdateViewRange();
                    return _viewRange.r1;
                }
                set
                {
                    int upd = UpdateCount;
                    UpdateCount = 0;
                    if (!Visible || upd > 0)
                        UpdateScrollSize();

                    int rmin = Rows.Fixed + Rows.Frozen;
                    if (value < rmin)
                        value = rmin;
                    if (value >= Rows.Count)
                        value = Rows.Count - 1;

                    if (value >= rmin)
                    {
                        int ofs = Rows[value].Top - Rows[rmin].Top;
                        int sz = ScrollSize.Height;
                        if (ofs > sz)
                            ofs = sz;
                        ScrollPosition = new Point(ScrollPosition.X, -ofs);
                    }

                    UpdateCount = upd;
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int RightCol
            {
                get
                {
                    if (!_viewRange.IsValid)
                        UpdateViewRange();
                    return _viewRange.c2;
                }
            }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int BottomRow
            {
                get
                {
                    if (!_viewRange.IsValid)
                        UpdateViewRange();
                    return _viewRange.r2;
                }
            }
#endregion

#region public Methods
            /// <summary>
            /// Assigns a value to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="value">Value to be assigned to the cell.</param>
            /// <param name="coerce">Whether the value should be converted to the data type of the column.</param>
            /// <returns>A boolean indicating whether the value was valid.</returns>
            public virtual bool SetData(int row, int col, object value, bool coerce)
            {
                return SetDataInternal(row, col, value, coerce);
            }
            /// <summary>
            /// Assigns a value to all cells in a range.
            /// </summary>
            /// <param name="rg">Range indicating where the value is to be assigned.</param>
            /// <param name="value">Value to be assigned to the range.</param>
            /// <param name="coerce">Whether the value should be converted to the data type of the col.</param>
            /// <returns>A boolean indicating whether all the values were valid.</returns>
            public virtual bool SetData(CellRange rg, object value, bool coerce)
            {
                bool valid = true;
                rg.Normalize();
                if (rg.IsSingleCell)
                {
                    valid = SetDataInternal(rg.r1, rg.c1, value, coerce);
                }
                else
                {
                    BeginUpdate();
                    //if the sorting happend during setting data, the rg could contain row members that were shifted outside of the initial row range.
                    //That's why we need this additional row container: in order to set the data to all the row members within the initial range and avoid
                    //setting data to the previously unselected rows.
                    List<Row> origRowsInfoInRange = new List<Row>();
                    for (int row = rg.r1; row <= rg.r2; ++row)
                        origRowsInfoInRange.Add(Rows[row]);

                    for (int i = 0; i < origRowsInfoInRange.Count; ++i)
                    {
                        for (int col = rg.c1; col <= rg.c2; ++col)
                        {
                            if (!SetDataInternal(origRowsInfoInRange[i].Index, col, value, coerce))
                                valid = false;
                        }
                    }
                    if (_gridModel.IsDataBound())
                        _gridModel.DataSource.OnLostFocus(); // break edit mode

                    EndUpdate();
                }
                return valid;
            }
            /// <summary>
            /// Assigns a value to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="value">Value to be assigned to the cell.</param>
            /// <returns>A boolean indicating whether the value was valid.</returns>
            public virtual bool SetData(int row, int col, object value)
            {
                return SetData(row, col, value, true);
            }
            /// <summary>
            /// Assigns a value to all cells in a range.
            /// </summary>
            /// <param name="rg">Range indicating where the value is to be assigned.</param>
            /// <param name="value">Value to be assigned to the range.</param>
            /// <returns>A boolean indicating whether all the values were valid.</returns>
            public virtual bool SetData(CellRange rg, object value)
            {
                return SetData(rg, value, true);
            }
            /// <summary>
            /// Assigns a value to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <param name="value">Value to be assigned to the cell.</param>
            /// <param name="coerce">Whether the value should be converted to the data type of the column.</param>
            /// <returns>A boolean indicating whether the value was valid.</returns>
            public virtual bool SetData(int row, string colName, object value, bool coerce)
            {
                return SetData(row, Cols.IndexOf(colName, true), value, coerce);
            }
            /// <summary>
            /// Assigns a value to a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <param name="value">Value to be assigned to the cell.</param>
            /// <returns>A boolean indicating whether the value was valid.</returns>
            public virtual bool SetData(int row, string colName, object value)
            {
                return SetData(row, Cols.IndexOf(colName, true), value);
            }

            /// <summary>
            /// Assigns a value to a cell after editing.
            /// It is called by the editor, when user finishes editing the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="data">The value that the cell should contain.</param>
            /// <param name="coerce">Whether the value should be converted to 
            /// the data type of the column.</param>
            protected internal virtual bool SetDataEdit(int row, int col,
                object data, bool coerce)
            {
                data = HandleEmptyAsNull(data);
                return SetData(row, col, data, coerce);
            }

            internal object HandleEmptyAsNull(object data)
            {
                if (_emptyAsNull && data is string s && s.Length == 0)
                    return null;

                return data;
            }

            /// <summary>
            /// Returns the value stored in the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <returns>Value stored in the cell.</returns>
            public virtual object GetData(int row, int col)
            {
                return _gridModel.GetData(row, col);
            }
            /// <summary>
            /// Returns the value stored in the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="getCheck">Whether to retrieve the check property 
            /// of checkboxes, instead of the cell value.</param>
            /// <returns>Value stored in the cell.</returns>
            public virtual object GetData(int row, int col, bool getCheck)
            {
                return _gridModel.GetData(row, col, getCheck);
            }
            /// <summary>
            /// Returns the value stored in the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <returns>Value stored in the cell.</returns>
            public virtual object GetData(int row, string colName)
            {
                return GetData(row, Cols.IndexOf(colName, true));
            }

            /// <summary>
            /// Returns user data associated with the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <returns>User data associated with the cell.</returns>
            public virtual object GetUserData(int row, int col)
            {
                return _gridModel.GetCellUserData(row, col);
            }
            /// <summary>
            /// Returns user data associated with the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <returns>User data associated with the cell.</returns>
            public virtual object GetUserData(int row, string colName)
            {
                return GetUserData(row, Cols.IndexOf(colName, true));
            }

            /// <summary>
            /// Assigns user data to the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="data">User data to be assigned to the cell.</param>
            public virtual void SetUserData(int row, int col, object data)
            {
                _gridModel.SetCellUserData(row, col, data);
            }
            /// <summary>
            /// Assigns user data to the cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <param name="data">User data to be assigned to the cell.</param>
            public virtual void SetUserData(int row, string colName, object data)
            {
                SetUserData(row, Cols.IndexOf(colName, true), data);
            }
            /// <summary>
            /// Returns the text displayed in a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <returns>Value displayed in the cell.</returns>
            public virtual String GetDataDisplay(int row, int col)
            {
                return _gridModel.GetDataDisplay(row, col);
            }
            /// <summary>
            /// Returns the text displayed in a cell.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <returns>String representation of the value stored in the cell.</returns>
            public virtual String GetDataDisplay(int row, string colName)
            {
                return _gridModel.GetDataDisplay(row, Cols.IndexOf(colName, true));
            }
            /// <summary>
            /// Returns the text displayed in a cell and the cell's image and check state if any.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="img">Out parameter that returns the image and left part of cell display.</param>
            /// <param name="chk">Out parameter that returns checkbox state.</param>
            /// <returns>Value displayed on right part of Cell.</returns>
            public virtual String GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
            {
                return _gridModel.GetDataDisplay(row, col, out img, out chk);
            }
            /// <summary>
            /// Returns the text displayed in a cell and the cell's image and check state if any.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="colName">Name of the column that contains the cell.</param>
            /// <param name="img">Out parameter that returns the image and left part of cell display.</param>
            /// <param name="chk">Out parameter that returns checkbox state.</param>
            /// <returns>Value displayed on right part of Cell.</returns>
            public virtual String GetDataDisplay(int row, string colName, out Image img, out CheckEnum chk)
            {
                return _gridModel.GetDataDisplay(row, Cols.IndexOf(colName, true), out img, out chk);
            }

#endregion
#region Properties
            [C1Description("SelectionMode", "Gets or sets the grid selection mode.")]
            [DefaultValue(SelectionModeEnum.Default)]
            [C1Category("Behavior")]
            public SelectionModeEnum SelectionMode
            {
                get
                {
                    return SelHandler.SelectionMode;
                }

                set
                {
                    if (value != SelectionMode)
                    {
                        _selModeChanging = true;
                        try
                        {
                            SelHandler.SelectionMode = value;
                            Select(Row, Col, RowSel, ColSel, false); // adjust selection
                        }
                        finally
                        {
                            _selModeChanging = false;
                        }
                    }
                }
            }
#endregion
#region Selection
            /// <summary>
            /// Selects a range of data in the control.
            /// </summary>
            /// <param name="rg">A Cellr object with the new selection.</param>
            /// <param name="show">If set to true, the new selection is scrolled into view.</param>
            public void Select(CellRange rg, bool show)
            {
                SelHandler.Select(this, rg, show, false);
            }
            /// <summary>
            /// Selects a list of ranges in the control. Selection mode should be set to 
            /// SelectionModeEnum.MultiRange before calling the method.
            /// </summary>
            /// <param name="ranges">The list of ranges to select.</param>
            /// <param name="show">If set to true, the new selection is scrolled into view.</param>
            public void Select(IList<CellRange> ranges, bool show)
            {
                if (SelectionMode != SelectionModeEnum.MultiRange)
                {
                    throw new InvalidOperationException(RuntimeStrings.Errors.SelectionModeIsNotMultiRange);
                }

                SelHandler.Select(this, ranges, show, false);
            }

            /// <summary>
            /// Selects a range of data in the control.
            /// </summary>
            /// <param name="rg">A Cellr object with the new selection.</param>
            public void Select(CellRange rg)
            {
                Select(rg, true);
            }
            /// <summary>
            /// Selects a list of ranges in the control. Selection mode should be set to 
            /// SelectionModeEnum.MultiRange before calling the method.
            /// </summary>
            /// <param name="ranges">The list of ranges to select.</param>
            public void Select(IList<CellRange> ranges)
            {
                Select(ranges, true);
            }

            /// <summary>
            /// Selects a range of data in the control.
            /// </summary>
            /// <param name="row">The index of the Row that contains the cell at the top left corner of the range.</param>
            /// <param name="col">The index of the Column that contains the cell at the top left corner of the range.</param>
            /// <param name="rowSel">The index of the Row that contains the cell at the bottom right corner of the range.</param>
            /// <param name="colSel">The index of the Column that contains the cell at the bottom right corner of the range.</param>
            /// <param name="show">Whether the new selection should be scrolled into view.</param>
            public void Select(int row, int col, int rowSel, int colSel, bool show)
            {
                Select(new CellRange(_gridModel, row, col, rowSel, colSel), show);
            }
            /// <summary>
            /// Selects a range of data in the control.
            /// </summary>
            /// <param name="row">The index of the Row that contains the cell at the top left corner of the range.</param>
            /// <param name="col">The index of the Column that contains the cell at the top left corner of the range.</param>
            /// <param name="rowSel">The index of the Row that contains the cell at the bottom right corner of the range.</param>
            /// <param name="colSel">The index of the Column that contains the cell at the bottom right corner of the range.</param>
            public void Select(int row, int col, int rowSel, int colSel)
            {
                Select(row, col, rowSel, colSel, true);
            }
            /// <summary>
            /// Selects a range of data in the control.
            /// </summary>
            /// <param name="row">The index of the Row that contains the cell at the top left corner of the range.</param>
            /// <param name="col">The index of the Column that contains the cell at the top left corner of the range.</param>
            /// <param name="show">Whether the new selection should be scrolled into view.</param>
            public void Select(int row, int col, bool show)
            {
                Select(row, col, row, col, show);
            }
            /// <summary>
            /// Selects a range of data in the control.
            /// </summary>
            /// <param name="row">The index of the Row that contains the cell at the top left corner of the range.</param>
            /// <param name="col">The index of the Column that contains the cell at the top left corner of the range.</param>
            public void Select(int row, int col)
            {
                Select(row, col, true);
            }
            internal void Select(Point pt, bool show)
            {
                Select(pt.Y, pt.X, show);
            }
            /// <summary>
            /// Extends the current selection to include the specified cell.
            /// </summary>
            /// <param name="row">The index of the Row that contains the cell to be included in the selection.</param>
            /// <param name="col">The index of the Column that contains the cell to be included in the selection.</param>
            /// <param name="show">Whether the new selection should be scrolled into view.</param>
            internal void ExtendSelection(int row, int col, bool show)
            {
                var range = SelHandler.GetRange();
                if (range.r2 != row || range.c2 != col)
                {
                    Select(range.r1, range.c1, row, col, show);
                }
            }
            /// <summary>
            /// Extends the current selection to include the specified cell.
            /// </summary>
            /// <param name="cell">The cell to be included in the selection (X is the column index, Y is the row index).</param>
            /// <param name="show">Whether the new selection should be scrolled into view.</param>
            internal void ExtendSelection(Point cell, bool show)
            {
                ExtendSelection(cell.Y, cell.X, show);
            }

            internal void SelectList(int row, int col, bool select, RowCollection selRows)
            {
                SelHandler.SelectList(this, row, col, select, selRows);
            }

            internal bool HasCursor()
            {
                return SelHandler.HasCursor();
            }
#endregion
#region Sorting
            /// <summary>
            /// Sorts a column (or a pair of columns) in the grid using the current sort flags (this excludes fixed or frozen rows).
            /// </summary>
            /// <param name="order">The sort flags indicating sort order and comparison type (numeric or alphabetical).</param>
            /// <param name="col">The index of the Column to sort.</param>
            public virtual void Sort(SortFlags order, int col)
            {
                Sort(order, col, col);
            }
            /// <summary>
            /// Sorts a column (or a pair of columns) in the grid using the current sort flags (this excludes fixed or frozen rows).
            /// </summary>
            /// <param name="order">The sort flags indicating sort order and comparison type (numeric or alphabetical).</param>
            /// <param name="col1">The index of the Column to sort.</param>
            /// <param name="col2">The index of the second column used to sort when two rows have the same value in the first column.</param>
            public virtual void Sort(SortFlags order, int col1, int col2)
            {
                Sort(order, new CellRange(_gridModel, Rows.Fixed, col1, Rows.Count - 1, col2));
            }
            /// <summary>
            /// Sorts a column (or a pair of columns) in the grid using the current sort flags (this excludes fixed or frozen rows).
            /// </summary>
            /// <param name="order">The sort flags indicating sort order and comparison type (numeric or alphabetical).</param>
            /// <param name="rg">Range indicating which columns should be used to sort the grid.</param>
            public virtual void Sort(SortFlags order, CellRange rg)
            {
                var c1 = Math.Max(rg.c1, 0);
                var c2 = Math.Min(rg.c2, Cols.Count - 1);
                var columns = Enumerable.Range(c1, c2 - c1 + 1).ToList();
                _sortColumnIndexes.Update(columns, order);

                Sort(order, rg.r1, rg.r2, columns, true);
            }
            /// <summary>
            /// Sorts the grid using a custom comparer.
            /// </summary>
            /// <param name="rowStart">The index of the row to start sorting from.</param>
            /// <param name="rowCount">The number of rows to sort on.</param>
            /// <param name="comparer">The comparer used to determine the sort order.</param>
            public virtual void Sort(int rowStart, int rowCount, System.Collections.IComparer comparer)
            {
                _gridModel.Sort(rowStart, rowCount, comparer);
                ShowSortAt(SortFlags.None, -1);
            }
            /// <summary>
            /// Sorts the grid using a custom comparer.
            /// </summary>
            /// <param name="comparer">The comparer used to determine the sort order.</param>
            public virtual void Sort(IComparer comparer)
            {
                _gridModel.Sort(Rows.Fixed, Rows.Count - Rows.Fixed, comparer);
                ShowSortAt(SortFlags.None, -1);
            }
#endregion
        }
}
#endif
