using System;
using System.ComponentModel;
using C1.Util;
using C1.Util.Localization;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid.MultiRow;
using System.Windows.Forms;
using System.Collections.Generic;

#pragma warning disable 1591

namespace C1.Win.FlexGrid
{

    /// <summary>
    /// Represents the base class for all C1.Win.FlexGrid.C1FlexGrid-like objects.
    /// </summary>
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        #region ** events

        /// <summary>
        /// Raises the <see cref="BeforeFreezeRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeFreezeRow(RowColEventArgs e)
        {
            // The delegate is copied to a local so a concurrent unsubscribe between the null check
            // and the call cannot cause a null invocation; the other raisers follow the same
            // pattern.
            RowColEventHandler eh = BeforeFreezeRow;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after rows are frozen by dragging the frozen row divider.
        /// </summary>
        [C1Description("AfterFreezeRow", "Fires after rows are frozen by dragging the frozen row divider.")]
        public event RowColEventHandler AfterFreezeRow;
        /// <summary>
        /// Raises the <see cref="AfterFreezeRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterFreezeRow(RowColEventArgs e)
        {
            RowColEventHandler eh = AfterFreezeRow;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before columns are frozen by dragging the frozen column divider.
        /// </summary>
        [C1Description("BeforeFreezeColumn", "Fires before columns are frozen by dragging the frozen column divider.")]
        public event RowColEventHandler BeforeFreezeColumn;
        /// <summary>
        /// Raises the <see cref="BeforeFreezeColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeFreezeColumn(RowColEventArgs e)
        {
            RowColEventHandler eh = BeforeFreezeColumn;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after columns are frozen by dragging the frozen column divider.
        /// </summary>
        [C1Description("AfterFreezeColumn", "Fires after columns are frozen by dragging the frozen column divider.")]
        public event RowColEventHandler AfterFreezeColumn;
        /// <summary>
        /// Raises the <see cref="AfterFreezeColumn"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterFreezeColumn(RowColEventArgs e)
        {
            RowColEventHandler eh = AfterFreezeColumn;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires when the mouse enters or leaves a cell.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [C1Description("MouseHoverCell", "Fires when the mouse enters or leaves a cell.")]
        [Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
        public event EventHandler MouseHoverCell;
        /// <summary>
        /// Raises the <see cref="MouseHoverCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
        protected internal virtual void OnMouseHoverCell(EventArgs e)
        {
            EventHandler eh = MouseHoverCell;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        ///  Fires when the mouse enters a cell.
        /// </summary>
        [C1Description("MouseEnterCell", "Fires when the mouse enters a cell.")]
        public event RowColEventHandler MouseEnterCell;
        /// <summary>
        /// Raises the <see cref="MouseEnterCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected virtual void OnMouseEnterCell(RowColEventArgs e)
        {
            RowColEventHandler eh = MouseEnterCell;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        ///  Fires when the mouse leaves a cell.
        /// </summary>
        [C1Description("MouseLeaveCell", "Fires when the mouse leaves a cell.")]
        public event RowColEventHandler MouseLeaveCell;
        /// <summary>
        /// Raises the <see cref="MouseLeaveCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected virtual void OnMouseLeaveCell(RowColEventArgs e)
        {
            RowColEventHandler eh = MouseLeaveCell;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the grid scrolls.
        /// </summary>
        [C1Description("BeforeScroll", "Fires before the grid scrolls.")]
        public event RangeEventHandler BeforeScroll;
        /// <summary>
        /// Raises the <see cref="BeforeScroll"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeScroll(RangeEventArgs e)
        {
            RangeEventHandler eh = BeforeScroll;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after the grid scrolls.
        /// </summary>
        [C1Description("AfterScroll", "Fires after the grid scrolls.")]
        public event RangeEventHandler AfterScroll;
        /// <summary>
        /// Raises the <see cref="AfterScroll"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterScroll(RangeEventArgs e)
        {
            RangeEventHandler eh = AfterScroll;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the vertical ScrollTip is displayed.
        /// </summary>
        [C1Description("ShowScrollTip", "Fires before the vertical ScrollTip is displayed.")]
        public event RowColToolTipEventHandler ShowScrollTip;
        /// <summary>
        /// Raises the <see cref="ShowScrollTip"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.ToolTipEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnShowScrollTip(ToolTipEventArgs e)
        {
            RowColToolTipEventHandler eh = ShowScrollTip;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the current cell changes (Row and Col properties).
        /// </summary>
        [C1Description("BeforeRowColChange", "Fires before the current cell changes (Row and Col properties).")]
        public event RangeEventHandler BeforeRowColChange;
        /// <summary>
        /// Raises the <see cref="BeforeRowColChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeRowColChange(RangeEventArgs e)
        {
            RangeEventHandler eh = BeforeRowColChange;
            // Both row/col change notifications are suppressed while _selModeChanging is set.
            if (eh != null && !_selModeChanging)
                eh(this, e);
        }
        /// <summary>
        /// Fires after the current cell changes (Row and Col properties).
        /// </summary>
        [C1Description("AfterRowColChange", "Fires after the current cell changes (Row and Col properties).")]
        public event RangeEventHandler AfterRowColChange;
        /// <summary>
        /// Raises the <see cref="AfterRowColChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterRowColChange(RangeEventArgs e)
        {
            RangeEventHandler eh = AfterRowColChange;
            if (eh != null && !_selModeChanging)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the selection changes (Row, Col, RowSel, ColSel properties).
        /// </summary>
        [C1Description("BeforeSelChange", "Fires before the selection changes (Row, Col, RowSel, ColSel properties).")]
        public event RangeEventHandler BeforeSelChange;
        /// <summary>
        /// Raises the <see cref="BeforeSelChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeSelChange(RangeEventArgs e)
        {
            // save the range to track changes in handlers
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;

            // fire the event
            RangeEventHandler eh = BeforeSelChange;
            // While the selection mode is changing, no handler is called, but the change flag
            // below is still recomputed.
            if (eh != null && !_selModeChanging)
                eh(this, e);

            // check whether user changed the selection
            _selChangedBeforeSelChanged = false;
            // The flag is reset on every call and set only when a handler moved any corner of the
            // selection; the calling code can read it to learn that the move was overridden.
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
                _selChangedBeforeSelChanged = true;
        }
                /// <summary>
        /// Fires after the selection changes (Row, Col, RowSel, ColSel properties).
        /// </summary>
        [C1Description("AfterSelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
        public event RangeEventHandler AfterSelChange;

        /// <summary>
        /// Raises the <see cref="AfterSelChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RangeEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterSelChange(RangeEventArgs e)        
        {
            // save range to track changes in handlers
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;

            // Row details are collapsed and expanded before AfterSelChange handlers run, so
            // handlers see the new detail state. The corners are captured just above, so this step
            // does not count as a handler change.
            HandleRowDetailsVisibilityMode(e.OldRange, e.NewRange);

            // fire the event
            RangeEventHandler eh = AfterSelChange;
            if (eh != null && !_selModeChanging)
                eh(this, e);

            // check whether user changed the selection
            _selChangedAfterSelChanged = false;
            // Same rule as in OnBeforeSelChange: the flag is true only if an AfterSelChange
            // handler moved the selection.
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
                _selChangedAfterSelChanged = true;
        }

        // while the user selects cells, change row detail visibility
        private void HandleRowDetailsVisibilityMode(CellRange oldRange, CellRange newRange)
        {
            // Only acts in SelectedRowOnlyAndReview mode with a detail provider; in every other
            // mode a selection move leaves details untouched.
            if (_rowDetailProvider != null && _rowDetailsVisibilityMode == RowDetailsVisibilityMode.SelectedRowOnlyAndReview)
            {
                // Collapsing and expanding in one update batch means rows shared by both ranges
                // end up expanded with a single repaint.
                BeginUpdate();
                // collapse old range
                ApplyRowDetailsState(oldRange, true);
                // expand new range
                ApplyRowDetailsState(newRange, false);
                EndUpdate();
            }
        }

        /// <summary>
        /// Sets Collapsed on the detail parent of each row in the range. Rows outside the
        /// scrollable range are ignored, so an empty or out-of-range CellRange does nothing.
        /// </summary>
        private void ApplyRowDetailsState(CellRange cellRange, bool collapsed)
        {
            var rows = Rows;
            if (rows != null)
            {
                for (int i = cellRange.TopRow; i <= cellRange.BottomRow; i++)
                {
                    // Fixed rows and indexes past the end are skipped, so a stale old range after
                    // rows were removed does not throw.
                    if (Rows.Fixed <= i && i < Rows.Count)
                    {
                        var row = rows[i];
                        if (row != null)
                        {
                            var parentRow = row as RowWithDetails;
                            if (parentRow == null)
                            {
                                // A detail row stands for its parent, so selecting it expands the
                                // parent. Rows of neither kind are left unchanged.
                                parentRow = (row as DetailRow)?.Parent;
                            }

                            if (parentRow != null)
                            {
                                parentRow.Collapsed = collapsed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires after the current cell changes (Row and Col properties).
        /// </summary>
        [C1Description("RowColChange", "Fires after the current cell changes (Row and Col properties).")]
        public event EventHandler RowColChange;
        /// <summary>
        /// Raises the <see cref="RowColChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected internal virtual void OnRowColChange(EventArgs e)
        {
            // save the range to track changes in handlers
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;

            // fire the event
            EventHandler eh = RowColChange;
            // RowColChange is also suppressed during a selection mode change; the change flag is
            // still recomputed.
            if (eh != null && !_selModeChanging)
                eh(this, e);

            // check whether user changed the selection
            _selChangedRowColChanged = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
                _selChangedRowColChanged = true;
        }

        /// <summary>
        /// Fires after the selection changes (Row, Col, RowSel, ColSel properties).
        /// </summary>
        [C1Description("SelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
        public event EventHandler SelChange;

        /// <summary>
        /// Raises the <see cref="SelChange"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected internal virtual void OnSelChange(EventArgs e)
        {
            EventHandler eh = SelChange;
            if (eh != null && !_selModeChanging)
                eh(this, e);
            // Accessibility clients get a Focus notice only when the grid holds focus; the
            // Selection notice is always sent, even when no handler is attached.
            if (ContainsFocus)
                AccessibilityNotifyClients(AccessibleEvents.Focus, Row, Col);
            AccessibilityNotifyClients(AccessibleEvents.Selection, Row, Col);
        }

        /// <summary>
        /// Fires before the current cell changes (Row and Col properties).
        /// </summary>
        [C1Description("LeaveCell", "Fires before the current cell changes (Row and Col properties).")]
        public event EventHandler LeaveCell;
        /// <summary>
        /// Raises the <see cref="LeaveCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected internal virtual void OnLeaveCell(EventArgs e)
        {
            // save the selection to track changes in handlers
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;

            // fire the event
            EventHandler eh = LeaveCell;
            // LeaveCell and EnterCell are not gated by _selModeChanging, unlike the selection
            // events.
            if (eh != null)
                eh(this, e);

            // check whether user changed the selection
            _selChangedLeaveCell = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
                _selChangedLeaveCell = true;
        }

        /// <summary>
        /// Fires after the current cell changes (Row and Col properties).
        /// </summary>
        [C1Description("EnterCell", "Fires after the current cell changes (Row and Col properties).")]
        public event EventHandler EnterCell;
        /// <summary>
        /// Raises the <see cref="EnterCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected internal virtual void OnEnterCell(EventArgs e)
        {
            // save the selection to track changes in handlers
            int c1 = Selection.c1, c2 = Selection.c2, r1 = Selection.r1, r2 = Selection.r2;

            // fire the event
            EventHandler eh = EnterCell;
            if (eh != null)
                eh(this, e);

            // check whether user changed the selection
            _selChangedEnterCell = false;
            if (c1 != Selection.c1 || c2 != Selection.c2 || r1 != Selection.r1 || r2 != Selection.r2)
                _selChangedEnterCell = true;
        }

        /// <summary>
        /// Fires after an editable cell is selected.
        /// </summary>
        [C1Description("BeforeEdit", "Fires after an editable cell is selected.")]
        public event RowColEventHandler BeforeEdit;
        /// <summary>
        /// Raises the <see cref="BeforeEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeEdit(RowColEventArgs e)
        {
            // The flag marks that BeforeEdit handlers are running, for code that must behave
            // differently when called from inside them.
            _inBeforeEdit = true;
            RowColEventHandler eh = BeforeEdit;
            if (eh != null)
                eh(this, e);
            _inBeforeEdit = false;
        }
        /// <summary>
        /// Fires before the control enters edit mode.
        /// </summary>
        [C1Description("StartEdit", "Fires before the control enters edit mode.")]
        public event RowColEventHandler StartEdit;
        /// <summary>
        /// Raises the <see cref="StartEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnStartEdit(RowColEventArgs e)
        {
            RowColEventHandler eh = StartEdit; 
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        ///  Fires after a cell has been edited.
        /// </summary>
        [C1Description("AfterEdit", "Fires after a cell has been edited.")]
        public event RowColEventHandler AfterEdit;
        /// <summary>
        /// Raises the <see cref="AfterEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterEdit(RowColEventArgs e)
        {
            RowColEventHandler eh = AfterEdit;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after the control leaves edit mode.
        /// </summary>
        [C1Description("LeaveEdit", "Fires after the control leaves edit mode.")]
        public event RowColEventHandler LeaveEdit;
        /// <summary>
        /// Raises the <see cref="LeaveEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnLeaveEdit(RowColEventArgs e)
        {
            // Editor validation state for the cell is cleared before LeaveEdit handlers run, so
            // they see a reset editor.
            ResetEditorValidation(e.Row, e.Col);
            RowColEventHandler eh = LeaveEdit;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after the user clicks a cell button.
        /// </summary>
        [C1Description("CellButtonClick", "Fires after the user clicks a cell button.")]
        public event RowColEventHandler CellButtonClick;
        /// <summary>
        /// Raises the <see cref="CellButtonClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellButtonClick(RowColEventArgs e)
        {
            RowColEventHandler eh = CellButtonClick;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after a cell editor has been initialized by the grid, to allow additional
        /// custom initialization.
        /// </summary>
        [C1Description("SetupEditor", "Fires after a cell editor has been initialized by the grid, to allow additional custom initialization.")]
        public event RowColEventHandler SetupEditor;
        /// <summary>
        /// Raises the <see cref="SetupEditor"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSetupEditor(RowColEventArgs e)
        {
            RowColEventHandler eh = SetupEditor;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the control exits cell edit mode, while the editor is still active.
        /// </summary>
        [C1Description("ValidateEdit", "Fires before the control exits cell edit mode, while the editor is still active.")]
        public event ValidateEditEventHandler ValidateEdit;

        /// <summary>
        /// Raises the <see cref="ValidateEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.ValidateEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnValidateEdit(ValidateEditEventArgs e)
        {
            // Handlers run only when _shouldValidateEdit is set. If none run, Cancel keeps its
            // initial value, and LeaveEdit follows only if that value is false.
            if (_shouldValidateEdit && ValidateEdit != null) ValidateEdit(this, e);
            if (!e.Cancel)
            {
                // LeaveEdit is raised from here after a validation that was not cancelled, so a
                // cancelled validation never produces LeaveEdit.
                OnLeaveEdit(new RowColEventArgs(e.Row, e.Col));
            }
        }

        /// <summary>
        /// Fires after a checkbox in a cell is checked or unchecked by the user.
        /// </summary>
        [C1Description("CellChecked", "Fires after a checkbox in a cell is checked or unchecked by the user.")]
        public event RowColEventHandler CellChecked;
        /// <summary>
        /// Raises the <see cref="CellChecked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellChecked(RowColEventArgs e)
        {
            RowColEventHandler eh = CellChecked;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires in edit mode, after the contents of the editor change.
        /// </summary>
        [C1Description("ChangeEdit", "Fires in edit mode, after the contents of the editor change.")]
        public event EventHandler ChangeEdit;
        /// <summary>
        /// Raises the <see cref="ChangeEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected internal virtual void OnChangeEdit(EventArgs e)
        {
            EventHandler eh = ChangeEdit;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires in edit mode, when the dropdown portion of an editor opens.
        /// </summary>
        [C1Description("ComboDropDown", "Fires in edit mode, when the dropdown portion of an editor opens.")]
        public event RowColEventHandler ComboDropDown;
        /// <summary>
        /// Raises the <see cref="ComboDropDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnComboDropDown(RowColEventArgs e)
        {
            RowColEventHandler eh = ComboDropDown;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires in edit mode, when the dropdown portion of an editor closes.
        /// </summary>
        [C1Description("ComboCloseUp", "Fires in edit mode, when the dropdown portion of an editor closes.")]
        public event RowColEventHandler ComboCloseUp;
        /// <summary>
        /// Raises the <see cref="ComboCloseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnComboCloseUp(RowColEventArgs e)
        {
            RowColEventHandler eh = ComboCloseUp;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Raises the <see cref="GridError"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.GridErrorEventArgs"/> that contains the event data.</param>
        public void RaiseGridError(GridErrorEventArgs e)
        {
            GridErrorEventHandler eh = GridError;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Fires in edit mode, when the user presses a key.
        /// </summary>
        [C1Description("KeyDownEdit", "Fires in edit mode, when the user presses a key.")]
        public event KeyEditEventHandler KeyDownEdit;
        /// <summary>
        /// Raises the <see cref="KeyDownEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.KeyEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnKeyDownEdit(KeyEditEventArgs e)
        {
            KeyEditEventHandler eh = KeyDownEdit;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires in edit mode, when the user releases a key.
        /// </summary>
        [C1Description("KeyUpEdit", "Fires in edit mode, when the user releases a key.")]
        public event KeyEditEventHandler KeyUpEdit;
        /// <summary>
        /// Raises the <see cref="KeyUpEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.KeyEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnKeyUpEdit(KeyEditEventArgs e)
        {
            KeyEditEventHandler eh = KeyUpEdit;
            if (eh != null)
                eh(this, e);

            // After KeyUpEdit handlers, the failed-validation mark on the edit handler is cleared,
            // so the next key starts without it.
            if (_editHandler != null)
                _editHandler._validateFailed = false;
        }
        /// <summary>
        /// Fires in edit mode, when the user presses a character key.
        /// </summary>
        [C1Description("KeyPressEdit", "Fires in edit mode, when the user presses a character key.")]
        public event KeyPressEditEventHandler KeyPressEdit;
        /// <summary>
        /// Raises the <see cref="KeyPressEdit"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.KeyPressEditEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnKeyPressEdit(KeyPressEditEventArgs e)
        {
            KeyPressEditEventHandler eh = KeyPressEdit;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after the contents of a cell have changed.
        /// </summary>
        [C1Description("CellChanged", "Fires after the contents of a cell have changed.")]
        public event RowColEventHandler CellChanged;
        /// <summary>
        /// Raises the <see cref="CellChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCellChanged(RowColEventArgs e)
        {
            // Editing a normal column re-evaluates the row's expressions before handlers see
            // CellChanged; a change to an expression column does not trigger this.
            if (!this.Cols[e.Col].IsExpressionColumn)
            {
                _gridModel.ExpressionHelper.Evaluate(e.Row);
            }
            CellChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Fires after any data source change notifications.
        /// </summary>
        [C1Description("AfterDataRefresh", "Fires after any data source change notifications.")]
        public event ListChangedEventHandler AfterDataRefresh;
        /// <summary>
        /// Raises the <see cref="AfterDataRefresh"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.ListChangedEventArgs">ListChangedEventArgs</see> that contains the event data.</param>
        protected internal virtual void OnDataRefresh(ListChangedEventArgs e)
        {
            // Groups, data-change handling, expression data and multi-row columns are all brought
            // up to date before AfterDataRefresh handlers read the grid.
            UpdateGroupsOnDataRefresh(e);
            OnDataChanged(e);
            _gridModel.ExpressionHelper.UpdateCalcData(e);
            MultiRow.UpdateMultiRowColumns();

            if (AfterDataRefresh!=null)
            {
                AfterDataRefresh(this, e);
            }
        }

        /// <summary>
        /// Fires after the data source reports an error condition.
        /// </summary>
        [C1Description("GridError", "Fires after the data source reports an error condition.")]
        public event GridErrorEventHandler GridError;
        /// <summary>
        /// Raises the <see cref="GridError"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.GridErrorEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGridError(GridErrorEventArgs e)
        {
            GridErrorEventHandler eh = GridError;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires when the grid needs to retrieve data for an unbound cell.
        /// </summary>
        [C1Description("GetUnboundValue", "Fires when the grid needs to retrieve data for an unbound cell.")]
        public event UnboundValueEventHandler GetUnboundValue;

        /// <summary>
        /// Raises the <see cref="GetUnboundValue"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.UnboundValueEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetUnboundValue(UnboundValueEventArgs e)
        {
            // Expression columns get their computed value first. Handlers run afterwards and can
            // still replace e.Value.
            if (_gridModel.ExpressionHelper.IsExpressionSupported)
            {
                var col = Cols[e.Col];
                if (col.IsExpressionColumn)
                {
                    e.Value = _gridModel.ExpressionHelper.GetCalcData(e.Row, col.Name);
                }
            }

            UnboundValueEventHandler eh = GetUnboundValue;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires when the grid needs to store data in an unbound cell.
        /// </summary>
        [C1Description("SetUnboundValue", "Fires when the grid needs to store data in an unbound cell.")]
        public event UnboundValueEventHandler SetUnboundValue;
        /// <summary>
        /// Raises the <see cref="SetUnboundValue"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.UnboundValueEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSetUnboundValue(UnboundValueEventArgs e)
        {
            UnboundValueEventHandler eh = SetUnboundValue;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        ///  Fires after a data-binding operation has finished.
        /// </summary>
        [C1Description("DataBindingComplete", "Fires after a data-binding operation has finished.")]
        public event EventHandler DataBindingComplete;
        /// <summary>
        /// Raises the <see cref="DataBindingComplete"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected virtual void OnDataBindingComplete(EventArgs e)
        {
            // Pending add-new state is reset on every finished binding, before handlers run.
            AddNewHandler.Reset();

            EventHandler eh = DataBindingComplete;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        ///  Fires when the value of the DataSource property changes.
        /// </summary>
        [C1Description("DataSourceChanged", "Fires when the value of the DataSource property changes.")]
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Raises the <see cref="DataSourceChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            // Expression data is rebound to the new source before DataSourceChanged handlers run;
            // the same ordering holds for DataMemberChanged.
            _gridModel.ExpressionHelper.UpdateSource();
            EventHandler eh = DataSourceChanged;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        ///  Fires when the value of the DataMember property changes.
        /// </summary>
        [C1Description("DataMemberChanged", "Fires when the value of the DataMember property changes.")]
        public event EventHandler DataMemberChanged;
        /// <summary>
        /// Raises the <see cref="DataMemberChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">EventArgs</see> that contains the event data.</param>
        protected virtual void OnDataMemberChanged(EventArgs e)
        {
            _gridModel.ExpressionHelper.UpdateDataMember();

            EventHandler eh = DataMemberChanged;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before a node row is collapsed or expanded.
        /// </summary>
        [C1Description("BeforeCollapse", "Fires before a node row is collapsed or expanded.")]
        public event RowColEventHandler BeforeCollapse;
        /// <summary>
        /// Raises the <see cref="BeforeCollapse"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeCollapse(RowColEventArgs e)
        {
            RowColEventHandler eh = BeforeCollapse;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires after a node row is collapsed or expanded.
        /// </summary>
        [C1Description("AfterCollapse", "Fires after a node row is collapsed or expanded.")]
        public event RowColEventHandler AfterCollapse;
        /// <summary>
        /// Raises the <see cref="AfterCollapse"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterCollapse(RowColEventArgs e)
        {
            RowColEventHandler eh = AfterCollapse;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.
        /// </summary>
        [C1Description("OwnerDrawCell", "Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.")]
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        /// <summary>
        /// Raises the <see cref="OwnerDrawCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.OwnerDrawCellEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            OwnerDrawCellEventHandler eh = OwnerDrawCell;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Raises the <see cref="OwnerDrawCell"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.OwnerDrawCellEventArgs"/> that contains the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RiseOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            // Public entry that lets outside code route drawing through the overridable
            // OnOwnerDrawCell.
            OnOwnerDrawCell(e);
        }
        /// <summary>
        /// Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.
        /// </summary>
        [C1Description("OwnerDrawOutlineButton", "Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.")]
        public event EventHandler<OwnerDrawOutlineButtonEventArgs> OwnerDrawOutlineButton;
        /// <summary>
        /// Raises the OwnerDrawOutlineButton event.
        /// </summary>
        /// <param name="e">A OwnerDrawOutlineButtonEventArgs that contains the event data.</param>
        protected virtual void OnOwnerDrawOutlineButton(OwnerDrawOutlineButtonEventArgs e)
        {
            OwnerDrawOutlineButton?.Invoke(this, e);
        }
        /// <summary>
        /// Fires while the control is being printed to provide control over page breaks.
        /// </summary>
        [C1Description("BeforePageBreak", "Fires while the control is being printed to provide control over page breaks.")]
        public event RowColEventHandler BeforePageBreak;
        /// <summary>
        /// Raises the <see cref="BeforePageBreak"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforePageBreak(RowColEventArgs e)
        {
            RowColEventHandler eh = BeforePageBreak;
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Fires before the grid starts printing.
        /// </summary>
        [C1Description("BeginPrint", "Fires before the grid starts printing.")]
        public event System.Drawing.Printing.PrintEventHandler BeginPrint;
        /// <summary>
        /// Raises the BeginPrint event.
        /// </summary>
        /// <param name="e">A PrintEventArgs that contains the event data.</param>
        protected internal virtual void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e)
        {
            if (BeginPrint != null) BeginPrint(this, e); 
        }
        /// <summary>
        /// Fires after the grid finishes printing.
        /// </summary>
        [C1Description("EndPrint", "Fires after the grid finishes printing.")]
        public event System.Drawing.Printing.PrintEventHandler EndPrint;
        /// <summary>
        /// Raises the EndPrint event.
        /// </summary>
        /// <param name="e">A PrintEventArgs that contains the event data.</param>
        protected internal virtual void OnEndPrint(System.Drawing.Printing.PrintEventArgs e)
        {
            if (EndPrint != null) EndPrint(this, e);
        }
        /// <summary>
        /// Fires after the grid finishes printing a page.
        /// </summary>
        [C1Description("PrintPage", "Fires after the grid finishes printing a page.")]
        public event System.Drawing.Printing.PrintPageEventHandler PrintPage;
        /// <summary>
        /// Raises the PrintPage event.
        /// </summary>
        /// <param name="e">A PrintPageEventArgs that contains the event data.</param>
        protected internal virtual void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (PrintPage != null) PrintPage(this, e);
        }
        /// <summary>
        /// Fires before the grid starts an automatic OLE drag operation.
        /// </summary>
        [C1Description("StartDrag", "Fires before the grid starts an automatic OLE drag operation.")]
        public event DragEventHandler StartDrag;
        /// <summary>
        /// Raises the StartDrag event.
        /// </summary>
        /// <param name="e">A DragEventArgs that contains the event data.</param>
        protected internal virtual void OnStartDrag(DragEventArgs e)
        {
            if (StartDrag != null) StartDrag(this, e);
        }


        /// <summary>
        /// Fires before a new row is added by the user.
        /// </summary>
        [C1Description("BeforeAddRow", "Fires before a new row is added by the user.")]
        public event RowColEventHandler BeforeAddRow;
        /// <summary>
        /// Raises the <see cref="BeforeAddRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeAddRow(RowColEventArgs e)
        {
            if (BeforeAddRow != null)
                BeforeAddRow(this, e);
        }

        /// <summary>
        /// Fires after a new row is added by the user.
        /// </summary>
        [C1Description("AfterAddRow", "Fires after a new row is added by the user.")]
        public event RowColEventHandler AfterAddRow;
        /// <summary>
        /// Raises the <see cref="AfterAddRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterAddRow(RowColEventArgs e)
        {
            if (AfterAddRow != null)
                AfterAddRow(this, e);
        }

        /// <summary>
        /// Fires when the cursor leaves the new row without making any changes to it.
        /// </summary>
        [C1Description("CancelAddRow", "Fires when the cursor leaves the new row without making any changes to it.")]
        public event RowColEventHandler CancelAddRow;
        /// <summary>
        /// Raises the <see cref="CancelAddRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnCancelAddRow(RowColEventArgs e)
        {
            if (CancelAddRow != null)
                CancelAddRow(this, e);
        }

        /// <summary>
        /// Fires before a row is deleted by the user.
        /// </summary>
        [C1Description("BeforeDeleteRow", "Fires before a row is deleted by the user.")]
        public event RowColEventHandler BeforeDeleteRow;
        /// <summary>
        /// Raises the <see cref="BeforeDeleteRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnBeforeDeleteRow(RowColEventArgs e)
        {
            if (BeforeDeleteRow != null)
                BeforeDeleteRow(this, e);
        }

        /// <summary>
        /// Fires after one or more rows are deleted by the user.
        /// </summary>
        [C1Description("AfterDeleteRow", "Fires after one or more rows are deleted by the user.")]
        public event RowColEventHandler AfterDeleteRow;
        /// <summary>
        /// Raises the <see cref="AfterDeleteRow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.RowColEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnAfterDeleteRow(RowColEventArgs e)
        {
            if (AfterDeleteRow != null)
                AfterDeleteRow(this, e);
        }

        /// <summary>
        /// Fires when ShowErrors is true and the control needs error information for a cell.
        /// </summary>
        [C1Description("GetCellErrorInfo", "Fires when ShowErrors is true and the control needs error information for a cell.")]
        public event GetErrorInfoEventHandler GetCellErrorInfo;
        /// <summary>
        /// Raises the <see cref="GetCellErrorInfo"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e)
        {
            if (GetCellErrorInfo != null)
                GetCellErrorInfo(this, e);
        }

        /// <summary>
        /// Fires when ShowErrors is true and the control needs error information for a row.
        /// </summary>
        [C1Description("GetRowErrorInfo", "Fires when ShowErrors is true and the control needs error information for a row.")]
        public event GetErrorInfoEventHandler GetRowErrorInfo;
        /// <summary>
        /// Raises the <see cref="GetRowErrorInfo"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e)
        {
            if (GetRowErrorInfo != null)
                GetRowErrorInfo(this, e);
        }

        /// <summary>
        /// Fires when ShowErrors is set to true and the editor validation failed.
        /// <para>
        /// This event allows to customize the error information for the editor.
        /// </para>
        /// </summary>
        [C1Description("GetEditorErrorInfo", "Fires when ShowErrors is set to true and the editor validation failed.")]
        public event EventHandler<GetErrorInfoEventArgs> GetEditorErrorInfo;

        /// <summary>
        /// Raises the <see cref="GetEditorErrorInfo"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.GetErrorInfoEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnGetEditorErrorInfo(GetErrorInfoEventArgs e)
        {
            if (GetEditorErrorInfo != null)
                GetEditorErrorInfo(this, e);
        }

        /// <summary>
        /// Fires before a subtotal row is added to the grid.
        /// </summary>
        [C1Description("BeforeSubtotal", "Fires before a subtotal row is added to the grid.")]
        public event SubtotalEventHandler BeforeSubtotal;
        internal protected void OnBeforeSubtotal(SubtotalEventArgs e)
        {
            if (BeforeSubtotal != null)
                BeforeSubtotal(this, e);
        }

        /// <summary>
        /// Fires after a subtotal row has been added to the grid.
        /// </summary>
        [C1Description("AfterSubtotal", "Fires after a subtotal row has been added to the grid.")]
        public event SubtotalEventHandler AfterSubtotal;
        internal protected void OnAfterSubtotal(SubtotalEventArgs e)
        {
            if (AfterSubtotal != null)
                AfterSubtotal(this, e);
        }


        /// <summary>
        /// Fires before creating value editor of condition filter.
        /// </summary>
        [C1Description("CustomizeFilterEditor", "Fires before creating value editor of condition filter.")]
        public event CustomizeFilterEditorEventHandler CustomizeFilterEditor;

        /// <summary>
        /// Raises the <see cref="CustomizeFilterEditor"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.FlexGrid.CustomizeFilterEditorEventArgs"/> that contains the event data.</param>
        protected virtual void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            CustomizeFilterEditor?.Invoke(this, e);
        }

        // make accessible from within FilterEditor
        internal void RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            // OnCustomizeFilterEditor is protected, so this internal wrapper lets the filter
            // editor raise the event.
            OnCustomizeFilterEditor(e);
        }

        /// <summary>
        /// Fires before the column filters are applied to the grid.
        /// </summary>
        [C1Description("BeforeFilter", "Fires before the column filters are applied to the grid.")]
        public event System.ComponentModel.CancelEventHandler BeforeFilter;

        /// <summary>
        /// Raises the <see cref="BeforeFilter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnBeforeFilter(System.ComponentModel.CancelEventArgs e)
        {
            BeforeFilter?.Invoke(this, e);
        }

        /// <summary>
        /// Fires after the column filters have been applied to the grid.
        /// </summary>
        [C1Description("AfterFilter", "Fires after the column filters have been applied to the grid.")]
        public event System.EventHandler AfterFilter;

        /// <summary>
        /// Raises the <see cref="AfterFilter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnAfterFilter(System.EventArgs e)
        {
            // Computed expression values are dropped after filtering, because the visible rows may
            // have changed.
            _gridModel.ExpressionHelper.ClearCalcData();

            AfterFilter?.Invoke(this, e);
        }

        /// <summary>
        /// Fires before the search operation.
        /// </summary>
        [C1Description("SearchApplying", "Fires before the search operation.")]
        public event System.EventHandler<SearchApplyingEventArgs> SearchApplying;

        /// <summary>
        /// Raises the <see cref="SearchApplying"/> event.
        /// </summary>
        /// <param name="e">A SearchApplyingEventArgs that contains the event data.</param>
        protected virtual void OnSearchApplying(SearchApplyingEventArgs e)
        {
            SearchApplying?.Invoke(this, e);
        }

        /// <summary>
        /// Fires after the search operation.
        /// </summary>
        [C1Description("SearchApplied", "Fires after the search operation.")]
        public event System.EventHandler<SearchAppliedEventArgs> SearchApplied;

        /// <summary>
        /// Raises the <see cref="SearchApplied"/> event.
        /// </summary>
        /// <param name="e">A SearchAppliedEventArgs that contains the event data.</param>
        protected virtual void OnSearchApplied(SearchAppliedEventArgs e)
        {
            SearchApplied?.Invoke(this, e);
        }
        
        /// <summary> 
        /// Fires before the column context menu opens.
        /// </summary>
        [C1Description("ColumnContextMenuOpening", "Fires before the column context menu opens.")]
        public event EventHandler<ColumnContextMenuOpeningEventArgs> ColumnContextMenuOpening;

        /// <summary> 
        /// Raises the <see cref="ColumnContextMenuOpening"/> event.
        /// </summary> 
        /// <param name="e">A <see cref="ColumnContextMenuOpeningEventArgs"/> that contains the event data.</param> 
        protected virtual void OnColumnContextMenuOpening(ColumnContextMenuOpeningEventArgs e)
        {
            ColumnContextMenuOpening?.Invoke(this, e);
        }

        /// <summary> 
        /// Fires after the column context menu opens.
        /// </summary>
        [C1Description("ColumnContextMenuOpened", "Fires after the column context menu opens.")]
        public event EventHandler<ColumnContextMenuOpenedEventArgs> ColumnContextMenuOpened;

        /// <summary> 
        /// Raises the <see cref="ColumnContextMenuOpened"/> event.
        /// </summary> 
        /// <param name="e">A <see cref="ColumnContextMenuOpenedEventArgs"/> that contains the event data.</param> 
        protected virtual void OnColumnContextMenuOpened(ColumnContextMenuOpenedEventArgs e)
        {
            ColumnContextMenuOpened?.Invoke(this, e);
        }

        /// <summary>
        /// Pre-change half of a selection move: compares the selection handler's old and new
        /// ranges, fires the "before" events in order, and records in SelHandler._selCancel whether
        /// any handler vetoed the move.
        /// </summary>
        internal void OnBeforeSelChange()
        {
            var old = SelHandler._oldRange;
            var sel = SelHandler._newRange;

            // The anchor cell (r1, c1) moving counts as a current-cell change, e.g. old
            // (2,3)-(5,3) to new (2,3)-(6,3) is not one, since only r2 differs.
            bool beforeRow = old.r1 != sel.r1 || old.c1 != sel.c1;
            // Any current-cell change is also a selection change; otherwise only a change of the
            // far corner (r2, c2) counts.
            bool beforeSelection = beforeRow || old.r2 != sel.r2 || old.c2 != sel.c2;

            // Row or column selection flags changed outside the range, so the selection counts as
            // changed even with identical corners. The flags are left set here; the after-change
            // half clears them.
            if (Rows._selChanged || Cols._selChanged)
            {
                beforeSelection = true;
            }

            // fire events
            SelHandler._selCancel = false;
            // LeaveCell and BeforeRowColChange fire only when the anchor cell moves, never for a
            // pure extension of the selection.
            if (beforeRow)
            {
                // let the world know
                OnLeaveCell(EventArgs.Empty);

                // fire RangeEvent that allows changes
                var e = new RangeEventArgs(old, sel);
                OnBeforeRowColChange(e);
                // Cancel from BeforeRowColChange is stored first. The row validation below can
                // overwrite it, but only runs when this value is false.
                SelHandler._selCancel = e.Cancel;

                // call RowValidating/RowValidated while that all goes on...
                if (!e.Cancel && old.r1 != sel.r1 && old.r1 > -1)
                {
                    var re = new RowColEventArgs(old.r1, old.c1);
                    OnRowValidating(re);
                    // A cancelled RowValidating vetoes the whole move, and RowValidated is then
                    // not raised.
                    SelHandler._selCancel = re.Cancel;
                    if (!re.Cancel)
                    {
                        OnRowValidated(re);
                    }
                }
            }

            // if RowValidating cancelled the Row change, then we must also cancel the
            // Selection change since no single cell can be selected while a row is being edited
            // in a self validating grid
            if (SelHandler._selCancel)
            {
                // Once cancelled, BeforeSelChange is not raised either, so handlers never see a
                // selection change that will not happen.
                return;
            }

            // fire GridEvent only if selection changed
            if (beforeRow || beforeSelection)
            {
                var e = new RangeEventArgs(old, sel);
                // update grid
                OnBeforeSelChange(e);
                // BeforeSelChange can also veto the move through e.Cancel.
                SelHandler._selCancel = e.Cancel;

                if (!SelHandler._selCancel && this is C1FlexGrid myGrid)
                {
                    var inAllowMerging = myGrid.AllowMerging != AllowMergingEnum.None && myGrid.AllowMerging != AllowMergingEnum.Default;
                    var inAllowMergingFixed = myGrid.AllowMergingFixed != AllowMergingEnum.None && myGrid.AllowMergingFixed != AllowMergingEnum.Default;

                    if ((inAllowMerging || inAllowMergingFixed) && (ScrollOptions & ScrollFlags.KeepMergedRangePosition) != 0)
                    {
                        var mr = myGrid.GetMergedRange(sel.r1, sel.c1);
                        // Normalizes so that IsSingleCell is tested on an ordered range.
                        mr.Normalize();
                        if (!mr.IsSingleCell)
                        {
                            _keepMergedRangeScrollingPosition = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Post-change half: uses the same old/new comparison as the pre-change half and fires the
        /// "after" events for whatever moved.
        /// </summary>
        internal void OnAfterSelChange()
        {
            // get old and new ranges
            var old = SelHandler._oldRange;
            var sel = SelHandler._newRange;

            // settle row selection state _before_ we fire events
            bool beforeRow = old.r1 != sel.r1 || old.c1 != sel.c1;
            bool beforeSelection = beforeRow || old.r2 != sel.r2 || old.c2 != sel.c2;

            // Row and column selection flags are cleared here, after the pre-change half has read
            // them, so the next move starts clean.
            if (Rows._selChanged || Cols._selChanged)
            {
                // no need to invalidate
                Rows._selChanged = Cols._selChanged = false;

                // row/column selection changed
                beforeSelection = true;
            }

            // fire events
            if (beforeRow)
            {
                // let the world know
                OnEnterCell(EventArgs.Empty);
                // Order is EnterCell, then RowColChange, then AfterRowColChange. Each records
                // whether its handlers moved the selection again.
                OnRowColChange(EventArgs.Empty);
                OnAfterRowColChange(new RangeEventArgs(old, sel));
                // The new-row watermark drawing depends on whether the current row is the new row.
                // When the cursor enters or leaves that row while the last row is visible, the
                // last row is repainted. Both ranges must be valid before Rows is indexed with
                // their r1.
                if (!string.IsNullOrEmpty(NewRowWatermark)
                    && old.IsValid && sel.IsValid
                    && Rows[old.r1].IsNew != Rows[sel.r1].IsNew
                    && BottomRow == Rows.Count - 1)
                {
                    Invalidate(Rows.Count - 1, -1);
                }
            }

            // fire SelChange events
            if (beforeSelection || beforeRow)
            {
                // get renderer
                var renderer = GetRenderer();
                bool tracksSelection = (renderer != null) ? renderer.TracksSelection : false;

                // invalidate header cells if necessary
                if (UpdateCount <= 0)
                {
                    // Column headers are repainted for both the old and the new range, so the
                    // highlight is drawn on the new headers and removed from the old ones.
                    if (Rows.Fixed > 0 && (_invColHeaders || tracksSelection))
                    {
                        Invalidate(GetHeaderRange(old, true));
                        Invalidate(GetHeaderRange(sel, true));
                    }
                    if (Cols.Fixed > 0 && (_invRowHeaders || tracksSelection))
                    {
                        Invalidate(GetHeaderRange(old, false));
                        Invalidate(GetHeaderRange(sel, false));
                    }
                }

                // SelChange fires before AfterSelChange, and both fire only when something moved.
                OnSelChange(EventArgs.Empty);
                OnAfterSelChange(new RangeEventArgs(old, sel));
            }
        }

        /// <summary>
        /// Gets the current selection as a list of CellRange objects.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<CellRange> SelectionRanges
        {
            get
            {
                // Returns the normalized selection ranges, with both flags true.
                return GetSelectionsNormalized(true, true);
            }
        }

        internal IList<CellRange> GetSelectionsNormalized()
        {
            // Same as SelectionRanges but with the second flag false.
            return GetSelectionsNormalized(true, false);
        }

        #endregion ** events


    }
}
#pragma warning restore 1591
