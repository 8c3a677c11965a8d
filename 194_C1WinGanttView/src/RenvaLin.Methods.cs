/*
 * Gathers the gantt control's public grouping, sorting, filtering, Microsoft Project XML and undo
 * operations with the WinForms overrides that pass font and colors on to the inner grid and chart.
 * It also holds the helpers that open modal dialogs, find task rows, scroll the chart, size the
 * header, apply visual style colors and track the zoom factor. Grouping calls rewrite
 * GroupDefinition and then call RefreshTaskModel. A comparer sort is bracketed by BeginSort and
 * EndSort, which share _sorting and _selectedIndexBeforeSort, so grid rebinding is skipped during
 * the sort and a row is selected afterwards. The zoom factor is recomputed through
 * MarkZoomFactorAsDirty or ResumeZoomFactorChanged, which both call UpdateZoomFactor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.FlexGrid;
using C1.Win.GanttView.Localization;
using MsProjectXml;
using System.Globalization;
using C1.Win.Themes.Shared;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Provides a graphical diagram of schedule that helps in project management tasks.
    /// </summary>
    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, IC1ThemeControl
    {
        /// <summary>
        /// Reads through to the task model of the current project, so it reflects whatever _project
        /// holds at the time of the call.
        /// </summary>
        internal TaskModel TaskModel
        {
            get { return _project.TaskModel; }
        }

        #region Member functions
        /// <summary>
        /// Change group mode of the gantt view.
        /// </summary>
        /// <param name="groupModel">The new group mode.</param>
        public void Group(BaseGroup groupModel)
        {
            // Sets the chart's IgnoreScrollingAdjust flag before the rows change;
            // IgnoreChartScrollingAdjust does nothing while the control is initializing.
            IgnoreChartScrollingAdjust();
            // Clearing first makes the given model the only grouping level: existing levels are
            // replaced, not merged.
            GroupDefinition.Items.Clear();
            GroupDefinition.Items.Add(groupModel);
            // Only this call rebuilds the task model, so the new grouping stays invisible until it
            // runs.
            RefreshTaskModel();
        }

        /// <summary>
        /// Change group mode of the gantt view.
        /// </summary>
        /// <param name="groupModels">The new group mode.</param>
        public void Group(GroupModelCollection groupModels)
        {
            IgnoreChartScrollingAdjust();
            GroupDefinition.Items.Clear();
            // Same sequence as the single-model overload, but every model in the collection is
            // added after the clear.
            GroupDefinition.AddRange(groupModels);
            RefreshTaskModel();
        }

        /// <summary>
        /// Clears grouping result.
        /// </summary>
        public void ClearGroup()
        {
            // With an empty GroupDefinition, RefreshTaskModel rebuilds the view without grouping.
            IgnoreChartScrollingAdjust();
            GroupDefinition.Items.Clear();
            RefreshTaskModel();
        }

        /// <summary>
        /// Sorts the tasks by specified <see cref="PropertyDescriptor" />.
        /// </summary>
        /// <param name="prop">The <see cref="PropertyDescriptor" /> to sort by.</param>
        /// <param name="direction">One of the <see cref="ListSortDirection" /> values.</param>
        public void SortTasks(PropertyDescriptor prop, ListSortDirection direction)
        {
            // Unlike the comparer overload, this overload is not wrapped in BeginSort/EndSort, so
            // it does not suppress rebinding and does not move the selected row.
            Tasks.Sort(prop, direction);
            UpdateSortCheckMark();
        }
        
        /// <summary>
        /// Sorts the tasks using the specified comparer.
        /// </summary>
        /// <param name="comparer">The comparer to use when comparing tasks.</param>
        public void SortTasks(IComparer<Task> comparer)
        {
            // The finally block makes EndSort run even if the comparer throws; otherwise _sorting
            // would stay true and RebindGrid would skip every later rebind.
            try
            {
                // BeginSort suspends updates and stores the current grid row in
                // _selectedIndexBeforeSort, so EndSort falls back to the same row index when no
                // selected task is found.
                BeginSort();
                // Keeps the selected task so the selection follows it to its new row after
                // sorting: EndSort moves the grid to the row kept here.
                int rowIndex = _grid.Row;
                BaseTask previousSelectedItem = null;
                // A negative row means nothing is selected, so no task is tracked and the stored
                // row index is kept.
                if (rowIndex >= 0)
                    previousSelectedItem = _grid.Rows[rowIndex].DataSource as BaseTask;
                Tasks.Sort(comparer);
                // IndexOfTask searches from row 1 by task ID and returns 0 when there is no match.
                // For example, if the task's ID is found at row 7, EndSort sets _grid.Row to 7.
                if (previousSelectedItem != null)
                    _selectedIndexBeforeSort = IndexOfTask(previousSelectedItem);
            }
            finally
            {
                EndSort();
                UpdateSortCheckMark();
            }
        }

        /// <summary>
        /// Removes the current sort, restoring the order of tasks to the state prior to the sort.
        /// </summary>
        public void RemoveSort()
        {
            // The sort check mark is refreshed after every sort change so the menu matches the
            // task list's current sort state.
            Tasks.RemoveSort();
            UpdateSortCheckMark();
        }

        /// <summary>
        /// Applies the specified filter.
        /// </summary>
        /// <param name="filter">The filter to apply.</param>
        public void ApplyFilter(BaseTaskFilter filter)
        {
            // The BeforeFilter handlers can cancel through this args object before anything is
            // changed.
            var args = new CancelEventArgs();
            OnBeforeFilter(args);
            // On cancel, CurrentFilter is left untouched and only the check mark is refreshed, so
            // the menu again shows the filter that is still active.
            if (args.Cancel)
            {
                UpdateFilterCheckMark();
                return;
            }
            // The filter is stored first because Filter.ApplyFilter reads
            // FilterDefinition.CurrentFilter; AfterFilter is raised only on this path, never after
            // a cancel.
            FilterDefinition.CurrentFilter = filter;
            Filter.ApplyFilter();
            RaiseAfterFilter();
        }

        /// <summary>
        /// Clears the current filter, restoring the unfiltered view.
        /// </summary>
        public void ClearFilters()
        {
            // A null CurrentFilter shows all tasks. Unlike ApplyFilter, this path raises neither
            // BeforeFilter nor AfterFilter.
            FilterDefinition.CurrentFilter = null;
            Filter.ApplyFilter();
        }

        /// <summary>
        /// Creates a gantt view from a Microsoft Project XML file.
        /// </summary>
        /// <param name="fileName">The name of file.</param>
        /// <param name="roundToDurationUnit">Rounds the file's durations to duration units of the RenvaLin instance.</param>
        public void ImportFromMsProjectXml(string fileName, bool roundToDurationUnit = true)
        {
            // All file parsing happens in MsProjectXml.Project, with this control as the target
            // that receives the imported project.
            MsProjectXml.Project.ImportFromMsProjectXml(fileName, this, roundToDurationUnit);
        }

        /// <summary>
        /// Saves current gantt view to a Microsoft Project XML file.
        /// </summary>
        /// <param name="fileName">The name of file.</param>
        public void ExportToMsProjectXml(string fileName)
        {
            // The export reads the project from this control and writes it through
            // MsProjectXml.Project.
            MsProjectXml.Project.ExportToMsProjectXml(fileName, this);
        }

        /// <summary>
        /// Clears the undo command stack.
        /// </summary>
        public void ClearUndoRedo()
        {
            // Both stacks are disposed as well as emptied. The toolbar buttons are then disabled
            // to match the now empty stacks.
            _undoCommands.ClearAndDispose();
            _redoCommands.ClearAndDispose();
            tsbUndo.Enabled = false;
            tsbRedo.Enabled = false;
        }

        /// <summary>
        /// Overridden. 
        /// See <see cref="Control.CreateParams"/> for more information.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // we need this because we render the grid in background color
                cp.Style |= NativeMethods.WS_CLIPCHILDREN | NativeMethods.WS_CLIPSIBLINGS;
                // For a Fixed3D border, the heavy sunken client edge is swapped for the thinner
                // Win32 static edge.
                if (this.BorderStyle == BorderStyle.Fixed3D)
                {
                    cp.ExStyle &= ~NativeMethods.WS_EX_CLIENTEDGE;
                    cp.ExStyle |= NativeMethods.WS_EX_STATICEDGE;
                }
                return cp;
            }
        }

        /// <summary>
        /// Overridden. 
        /// See <see cref="Control.OnFontChanged"/> for more information.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            // The row height is recomputed first because UpdateDefaultRowHeight also pushes the
            // font into grid and chart and updates the header height that the rebind then uses.
            base.OnFontChanged(e);
            UpdateDefaultRowHeight();
            InvalidateHeader(true);
            RebindGrid(false);
        }

        /// <summary>
        /// Overridden. 
        /// See <see cref="Control.OnVisibleChanged"/> for more information.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // control gets the Handle while inside a hidden container then appears second time.
            // update the control's contents
            if (Visible)
                _allowRebinding = true;
        }

        /// <summary>
        /// Overridden. 
        /// Note: This is a container property, it will not take any effect. <see cref="GridView"/> and <see cref="ChartView"/> will use <see cref="RenvaLin.ForeColor"/> and <see cref="RenvaLin.BackColor"/> by default.
        /// You can set <see cref="GridView.ForeColor"/> and <see cref="GridView.BackColor"/> or <see cref="ChartView.ForeColor"/> and <see cref="ChartView.BackColor"/> to override them.
        /// Setting <see cref="ChartView.OddRows"/> property can overwrite the <see cref="ChartView.BackColor"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetBackColor()
        {
            // Resets to the system Window color. OnBackColorChanged then copies it to the grid and
            // chart.
            BackColor = Color.FromKnownColor(KnownColor.Window);
        }

        /// <summary>
        /// Overridden. 
        /// Note: This is a container property, it will not take any effect. <see cref="GridView"/> and <see cref="ChartView"/> will use <see cref="RenvaLin.ForeColor"/> and <see cref="RenvaLin.BackColor"/> by default.
        /// You can set <see cref="GridView.ForeColor"/> and <see cref="GridView.BackColor"/> or <see cref="ChartView.ForeColor"/> and <see cref="ChartView.BackColor"/> to override them.
        /// Setting <see cref="ChartView.OddRows"/> property can overwrite the <see cref="ChartView.BackColor"/> property.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The back color is copied to both children unconditionally; the fore color, in
            // contrast, only goes to a child whose stored color is empty.
            Color backColor = this.BackColor;

            _grid.BackColor = backColor;
            _chart.BackColor = backColor;

            // The base call comes last so BackColorChanged subscribers already see the updated
            // children.
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Overridden. 
        /// Note: This is a container property, it will not take any effect. <see cref="GridView"/> and <see cref="ChartView"/> will use <see cref="RenvaLin.ForeColor"/> and <see cref="RenvaLin.BackColor"/> by default.
        /// You can set <see cref="GridView.ForeColor"/> and <see cref="GridView.BackColor"/> or <see cref="ChartView.ForeColor"/> and <see cref="ChartView.BackColor"/> to override them.
        /// Setting <see cref="ChartView.OddRows"/> property can overwrite the <see cref="ChartView.BackColor"/> property.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            var fore = ForeColor;
            // A non-empty _gridForeColor or _barTextForeColor holds a separately stored color, so
            // only children whose stored value is Color.Empty follow this control's fore color.
            if (_gridForeColor.IsEmpty)
                _grid.ForeColor = fore;
            if (_barTextForeColor.IsEmpty)
                _chart.ForeColor = fore;
            
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Overridden. 
        /// Note: This is a container property, it will not take any effect. <see cref="GridView"/> and <see cref="ChartView"/> will use <see cref="RenvaLin.ForeColor"/> and <see cref="RenvaLin.BackColor"/> by default.
        /// You can set <see cref="GridView.ForeColor"/> and <see cref="GridView.BackColor"/> or <see cref="ChartView.ForeColor"/> and <see cref="ChartView.BackColor"/> to override them.
        /// Setting <see cref="ChartView.OddRows"/> property can overwrite the <see cref="ChartView.BackColor"/> property.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Reparenting can happen during disposal, when the child controls may no longer be
            // usable.
            if (Disposing || IsDisposed)
            {
                return;
            }

            // _ssForeColor is invoked on this control with no arguments and its result is read as
            // a bool. When it is null or returns false, the current ForeColor is pushed to the
            // children that have no stored color of their own.
            if (_ssForeColor == null || !(bool)_ssForeColor.Invoke(this, null))
            {
                var fore = ForeColor;
                if (_gridForeColor.IsEmpty)
                    _grid.ForeColor = fore;
                if (_barTextForeColor.IsEmpty)
                    _chart.ForeColor = fore;
            }
        }
        #endregion Member Functions

        #region Internal functions

        /// <summary>
        /// The dialog helpers below all create the form, bind it to this view, show it modally and
        /// dispose it. The explicit Dispose is needed because WinForms does not dispose a form
        /// shown with ShowDialog when it closes.
        /// </summary>
        internal void ShowProjectForm()
        {
            var d = new ProjectForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }
        internal void ShowFormatBarForm()
        {
            var d = new FormatBarForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        /// <summary>
        /// ShowDialog handlers may replace e.Dialog with their own form, or set it to null to show
        /// nothing. The method returns true only when the shown dialog closes with OK.
        /// </summary>
        internal bool ShowTaskForm(EditTaskMode editMode)
        {
            var defaultForm = new TaskForm();
            bool result = false;
            var e = new ShowDialogEventArgs(DialogType.TaskInfo, defaultForm);
            OnShowDialog(e);
            Form d = e.Dialog;
            if (d != null)
            {
                bool canShow = true;
                var taskForm = d as TaskForm;
                if (taskForm != null)
                    canShow = taskForm.AssignView(this, editMode, !CanEditTask(SelectedTask));
                if (canShow)
                    result = d.ShowDialog() == DialogResult.OK;
                // A replacement form is disposed here. The default form is disposed below on every
                // path, so this check keeps it from being disposed twice.
                if (d != defaultForm)
                    d.Dispose();
            }
            defaultForm.Dispose();
            return result;
        }

        /// <summary>
        /// Same flow as ShowTaskForm, but the event args also carry the predecessor link so
        /// handlers can tell which link is being edited.
        /// </summary>
        internal bool ShowLinkForm(Predecessor predecessor)
        {
            var defaultForm = new LinkForm();
            bool result = false;
            ShowDialogEventArgs e = new ShowLinkDialogEventArgs(DialogType.LinkInfo, defaultForm, predecessor);
            OnShowDialog(e);
            Form d = e.Dialog;
            if (d != null)
            {
                bool canShow = true;
                var linkForm = d as LinkForm;
                // The link dialog is editable only if both the owning task and the predecessor
                // task can be edited.
                if (linkForm != null)
                    canShow = linkForm.AssignView(this, predecessor,
                        !(CanEditTask(predecessor.OwnerTask) && CanEditTask(predecessor.PredecessorTask)));
                if (canShow)
                    result = d.ShowDialog() == DialogResult.OK;
                if (d != defaultForm)
                    d.Dispose();
            }
            defaultForm.Dispose();
            return result;
        }

        internal void ShowColumnsForm()
        {
            var d = new ColumnsForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal void ShowTimescaleForm()
        {
            var d = new TimescaleForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal void ShowWorkTimeForm()
        {
            var d = new WorkTimeForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal void ShowResourcesForm()
        {
            var d = new ResourcesForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal void ShowProgressLineForm()
        {
            var d = new ProgressLineForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal void ShowZoomForm()
        {
            var d = new ZoomForm();
            d.AssignView(this);
            d.ShowDialog();
            d.Dispose();
        }

        /// <summary>
        /// GroupForm and SortForm receive the view through their constructors instead of
        /// AssignView.
        /// </summary>
        internal void ShowGroupForm()
        {
            var d = new GroupForm(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal void ShowSortDialog()
        {
            var d = new SortForm(this);
            d.ShowDialog();
            d.Dispose();
        }

        internal GridView Grid
        {
            get { return _grid; }
        }

        internal bool ChartVisible
        {
            get { return _chartVisible; }
        }

        internal ChartView Chart
        {
            get { return _chart; }
        }

        internal bool SplitterMovingMode
        {
            get { return _spMoving; }
        }

        internal bool DeadlineMode
        {
            get { return _deadlineMode; }
        }

        internal bool Inserting
        {
            get { return _inserting; }
            set { _inserting = value; }
        }

        /// <summary>
        /// True only between BeginSort and EndSort; RebindGrid checks it to skip rebinding
        /// mid-sort.
        /// </summary>
        internal bool Sorting
        {
            get { return _sorting; }
        }

        /// <summary>
        /// The handler is created lazily on first access, so the Filtered event is subscribed
        /// exactly once.
        /// </summary>
        internal TaskFilterHandler Filter
        {
            get
            {
                if (_filter == null)
                {
                    _filter = new TaskFilterHandler(this);
                    _filter.Filtered += Filter_Filtered;
                }
                return _filter;
            }
        }

        /// <summary>
        /// Starts at row 1 because row 0 is the header row.
        /// </summary>
        private int IndexOfTask(BaseTask task)
        {
            return IndexOfTask(task, 1);
        }

        /// <summary>
        /// Matches by ID rather than by reference, so any BaseTask row object with the same ID
        /// counts. Rows whose DataSource is not a BaseTask are skipped. A result of 0 means not
        /// found, since row 0 is the header.
        /// </summary>
        private int IndexOfTask(BaseTask task, int offsetIndex)
        {
            var rows = _grid.Rows;
            int index = 0;
            for (int i = offsetIndex; i < rows.Count; i++)
            {
                var t = rows[i].DataSource as BaseTask;
                if (t != null && t.ID == task.ID)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Matches by reference, either against the row's task itself or against the task wrapped
        /// by a TaskWrapper row. As with IndexOfTask, 0 means the task is not in the grid.
        /// </summary>
        private int IndexOfRegularTask(Task task)
        {
            var rows = _grid.Rows;
            int index = 0;
            for (int i = 1; i < rows.Count; i++)
            {
                var t = rows[i].DataSource as BaseTask;
                if (task == t)
                {
                    index = i;
                    break;
                }
                var tw = t as TaskWrapper;
                if (tw != null && tw.WrappedTask == task)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private void ScrollChartToTask(BaseTask task, Row row, bool scrollToBeginning)
        {
            if (_chartVisible && task != null && !task.HideBar)
            {
                // A task with NaN duration has no bar position when it is automatic, or when it is
                // manual and has neither a start nor a finish.
                if (double.IsNaN(task.Duration) && (task.Mode != TaskMode.Manual || (!task.Start.HasValue && !task.Finish.HasValue)))
                    return; // no need to scroll if the task is unscheduled

                var barType = task.IdentifyBarType();
                var r = Chart.GetTaskRect(row, task, barType, task.GetStyle(barType));
                var sp = Chart.ScrollPosition;
                // ScrollPosition.X is zero or negative, so subtracting it turns r.X into a
                // position measured from the start of the chart content.
                r.X -= sp.X;
                int w = Chart.ClientRectangle.Width;
                // Example with chart width 800 and a bar at content X 1000: a 200-wide bar fits
                // since 800 > 240, so sp.X = min(0, 300 - 1000) = -700 and the bar is centered. A
                // 900-wide bar gives min(0, 200 - 1000) = -800, which puts it at a quarter width.
                // Math.Min keeps the scroll from going past the chart start.
                if (scrollToBeginning)
                    sp.X = -r.X;
                else if (w > r.Width + 40)
                    sp.X = Math.Min(0, (((w - r.Width) >> 1) - r.X));
                else
                    sp.X = Math.Min(0, ((w >> 2) - r.X));
                Chart.ScrollPosition = sp;
            }
        }

        private void ScrollChartToTime(DateTime leftDate)
        {
            if (_chartVisible)
            {
                var sp = Chart.ScrollPosition;
                // Negating the date's X coordinate scrolls the chart so that leftDate sits at the
                // left edge.
                sp.X = -Chart.GetDateX(leftDate);
                Chart.ScrollPosition = sp;
            }
        }

        internal string FormatDateTime(DateTime v, string format)
        {
            // Dates are formatted with this control's culture and fiscal year settings, so fiscal
            // formats follow FirstMonthOfFY and UseStartingYearForFY.
            return Util.FormatDateTime(v, format, CultureInfo, FirstMonthOfFY, UseStartingYearForFY);
        }

        internal int DefaultRowHeight
        {
            get { return _defaultRowHeight; }
        }

        internal void UpdateDefaultRowHeight()
        {
            var font = this.Font;
            _grid.Font = font;
            _grid.Styles[CellStyleEnum.Normal].Font = font;
            _chart.Font = font;
            _chart.Styles[CellStyleEnum.Normal].Font = font;
            // Adds 6 pixels of padding to the font height; for example, a 15-pixel font gives
            // 21-pixel rows.
            _defaultRowHeight = font.Height + 6;
            // Called last because the header height is floored at _defaultRowHeight.
            UpdateHeaderHeight();
        }

        internal void InvalidateHeader(bool dirtyGrid)
        {
            _chart.InvalidateHeader(dirtyGrid);
        }

        internal void UpdateHeaderHeight()
        {
            // Skipped during initialization. The header takes the chart's computed height, raised
            // to at least the default row height.
            if (Initializing)
                return;
            int headerHeight = _chart.UpdateHeaderHeight();
            if (headerHeight < _defaultRowHeight)
                headerHeight = _defaultRowHeight;
            // Both row 0s get the same height so the grid and chart header rows line up.
            _chart.Rows[0].Height = headerHeight;
            _grid.Rows[0].Height = headerHeight;
        }

        internal void UpdateView()
        {
            if (UpdatingSuppressed)
                return;
            _chart.Invalidate();
        }

        internal void RebindGrid(bool rebindChart)
        {
            // Rebinding is skipped until _allowRebinding has been set, while updates are
            // suppressed, and while a comparer sort is running.
            if (_allowRebinding && !UpdatingSuppressed && !_sorting)
            {
                _grid.RebindGrid(rebindChart);
                _chart.InvalidateHeader(false);

                // SelectedIndexChanged is raised only when the index differs from the last raised
                // value, so rebinds that keep the same selection raise nothing.
                if (_lastSelectedIndex != SelectedTaskIndex)
                {
                    _lastSelectedIndex = SelectedTaskIndex;
                    RaiseSelectedIndexChanged();
                }
            }
        }

        internal void SetChartToolTip(string text)
        {
            // Repeated calls with the same text leave the ToolTip component untouched.
            if (text != _lastToolTip)
            {
                _lastToolTip = text;
                chartToolTip.SetToolTip(_chart, text);
            }
        }

        internal void ShowChart(bool visible)
        {
            // Only a real change does any work. _chartVisibleIsChanging is set for the duration
            // and cleared in finally even if the layout change throws.
            if (_chartVisible != visible)
            {
                try
                {
                    _chartVisibleIsChanging = true;
                    _chartVisible = visible;
                    ddbZoom.Enabled = visible;
                    tsbZoomEntireProject.Enabled = visible;
                    tsbZoomSelectedTask.Enabled = visible;
                    if (visible)
                    {
                        _grid.ScrollBars = ScrollBars.Horizontal;
                        _grid.Dock = DockStyle.Left;
                        _grid.Width = _gridWidth;
                        _splitter.Visible = true;
                        _chart.Visible = true;
                        // The add order matters because WinForms docks controls starting from the
                        // end of the Controls collection, so the toolstrip is placed first and the
                        // chart last.
                        Controls.Clear();
                        Controls.Add(_chart);
                        Controls.Add(_splitter);
                        Controls.Add(_grid);
                        Controls.Add(_borderLabel);
                        Controls.Add(_toolStrip);
                        tsbScrollToTask.Enabled = true;
                        gmScrollToTask.Enabled = true;
                    }
                    else
                    {
                        _chart.Visible = _splitter.Visible = false;
                        Controls.RemoveAt(0); // use Controls.RemoveAt(n), Controls.Clear() will invoke OnVisibleChanged repeatly
                        // After the first RemoveAt the splitter has moved to index 0, so these two
                        // calls remove the chart and then the splitter, given the order set when
                        // the chart was shown.
                        Controls.RemoveAt(0);
                        _grid.Dock = DockStyle.Fill;
                        _grid.ScrollBars = ScrollBars.Both;
                        tsbScrollToTask.Enabled = false;
                        gmScrollToTask.Enabled = false;
                    }
                }
                finally
                {
                    _chartVisibleIsChanging = false;
                }
            }
        }

        internal void IgnoreChartScrollingAdjust()
        {
            // Left unset during initialization.
            if(!_initializing)
                _chart.IgnoreScrollingAdjust = true;
        }

        internal void BeginSort()
        {
            // The current row is stored as a fallback, which SortTasks may overwrite with the
            // selected task's new row.
            BeginUpdate(true);
            _sorting = true;
            _selectedIndexBeforeSort = _grid.Row;
        }

        internal void EndSort()
        {
            // EndUpdate runs while _sorting is still true, so any RebindGrid call made during it
            // returns without rebinding. The stored row is selected only after sorting ends.
            EndUpdate();
            _sorting = false;
            _grid.Row = _selectedIndexBeforeSort;
        }

        private void RefreshVisualStyle()
        {
            // Custom reapplies the stored color fields. Because ApplyColors overwrites those
            // fields, switching from a preset to Custom keeps the preset's colors until they are
            // changed.
            switch (VisualStyle)
            {
                case VisualStyle.Custom:
                    ApplyColors(
                        _toolbarBackColor,
                        _splitterColor,
                        _cellBorderColor,
                        _fixedBackColor,
                        _fixedForeColor,
                        _fixedCellBorderColor,
                        _highlightBackColor,
                        _highlightForeColor);
                    break;
                case VisualStyle.Office2007Black:
                    ApplyColors(
                        Color.FromArgb(237, 237, 237),
                        Color.FromArgb(167, 167, 167),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(237, 237, 237),
                        Color.Black,
                        Color.FromArgb(182, 182, 182),
                        Color.FromArgb(234, 236, 245),
                        Color.Black);
                    break;
                case VisualStyle.Office2007Blue:
                    ApplyColors(
                        Color.FromArgb(228, 236, 247),
                        Color.FromArgb(158, 182, 206),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(228, 236, 247),
                        Color.Black,
                        Color.FromArgb(158, 182, 206),
                        Color.FromArgb(234, 236, 245),
                        Color.Black);
                    break;
                case VisualStyle.Office2007Silver:
                    ApplyColors(
                        Color.FromArgb(231, 231, 231),
                        Color.FromArgb(144, 145, 146),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(231, 231, 231),
                        Color.Black,
                        Color.FromArgb(144, 145, 146),
                        Color.FromArgb(234, 236, 245),
                        Color.Black);
                    break;
                case VisualStyle.Office2010Black:
                    ApplyColors(
                        Color.FromArgb(220, 220, 220),
                        Color.FromArgb(80, 80, 80),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(106, 106, 106),
                        Color.FromArgb(226, 226, 226),
                        Color.FromArgb(68, 68, 68),
                        Color.FromArgb(183, 219, 255),
                        Color.Black);
                    break;
                case VisualStyle.Office2010Blue:
                    ApplyColors(
                        Color.FromArgb(218, 231, 244),
                        Color.FromArgb(160, 176, 199),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(218, 231, 244),
                        Color.Black,
                        Color.FromArgb(160, 176, 199),
                        Color.FromArgb(183, 219, 255),
                        Color.Black);
                    break;
                case VisualStyle.Office2010Silver:
                    ApplyColors(
                        Color.FromArgb(223, 227, 232),
                        Color.FromArgb(177, 181, 186),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(223, 227, 232),
                        Color.Black,
                        Color.FromArgb(177, 181, 186),
                        Color.FromArgb(183, 219, 255),
                        Color.Black);
                    break;
                case VisualStyle.Windows7:
                    ApplyColors(
                        Color.FromArgb(241, 242, 244),
                        Color.FromArgb(213, 213, 213),
                        Color.FromArgb(240, 240, 240),
                        Color.FromArgb(247, 248, 250),
                        Color.Black,
                        Color.FromArgb(213, 213, 213),
                        Color.FromArgb(51, 153, 255),
                        Color.White);
                    break;
            }
        }

        /// <summary>
        /// Each color is both stored in its field and applied to the controls, so
        /// RefreshVisualStyle can later reapply it. The cell border color goes to the grid's Normal
        /// and Highlight styles but only to the chart's Normal style.
        /// </summary>
        private void ApplyColors(Color toolbar, Color splitter, Color cellBorder,
            Color fixedBack, Color fixedFore, Color fixedCellBorder, Color highlightBack, Color highlightFore)
        {
            _toolbarBackColor = toolbar;
            _toolStrip.BackColor = toolbar;

            _splitterColor = splitter;
            _splitter.BackColor = splitter;

            _cellBorderColor = cellBorder;
            _grid.Styles.Normal.Border.Color = cellBorder;
            _grid.Styles.Highlight.Border.Color = cellBorder;
            _chart.Styles.Normal.Border.Color = cellBorder;

            _fixedBackColor = fixedBack;
            _grid.Styles.Fixed.BackColor = fixedBack;
            _chart.Styles.Fixed.BackColor = fixedBack;

            _fixedForeColor = fixedFore;
            _grid.Styles.Fixed.ForeColor = fixedFore;
            _chart.Styles.Fixed.ForeColor = fixedFore;

            _fixedCellBorderColor = fixedCellBorder;
            _grid.Styles.Fixed.Border.Color = fixedCellBorder;
            _chart.Styles.Fixed.Border.Color = fixedCellBorder;

            _highlightBackColor = highlightBack;
            _grid.Styles.Highlight.BackColor = highlightBack;
            _chart.Styles.Highlight.BackColor = highlightBack;

            _highlightForeColor = highlightFore;
            _grid.Styles.Highlight.ForeColor = highlightFore;
            _chart.Styles.Highlight.ForeColor = highlightFore;
        }

        /// <summary>
        /// New tasks get a localized default name.
        /// </summary>
        private Task CreateNewRegularTask()
        {
            var newTask = new Task();
            newTask.Name = Strings.GanttView.NewTaskName;
            return newTask;
        }

        /// <summary>
        /// A new summary task is created in automatic mode with the localized summary task name.
        /// </summary>
        private Task CreateNewSummaryTask()
        {
            var newTask = new Task();
            newTask.Name = Strings.GanttView.NewSummaryTaskName;
            newTask.Summary = true;
            newTask.Mode = TaskMode.Automatic;
            return newTask;
        }

        private void AddTask(int rowIndex, Task newTask)
        {
            var rows = _grid.Rows;

            Task selTask = null;

            // Row 0 is the header, so only data rows whose DataSource is a Task give an insertion
            // point.
            if (rowIndex > 0 && rowIndex < rows.Count)
                selTask = rows[rowIndex].DataSource as Task;

            TaskCollection list = this.Project.Tasks;
            // The new task takes the selected task's place in Project.Tasks, found by ID, and
            // pushes it down. With no usable selection it goes to position 0.
            int newTaskID = selTask == null ? 0 : list.IndexOf(selTask.ID);
            list.Insert(newTaskID, newTask);
        }

        private bool CanInsertTask(int rowIndex)
        {
            // -1 means no row is selected, which always allows insertion. Any other index is read
            // from _grid.Rows directly, so it must be a valid row.
            if (rowIndex == -1)
                return true;
            var task = _grid.Rows[rowIndex].DataSource as BaseTask;
            // The project summary row cannot receive an inserted task; an error box is shown and
            // false is returned.
            if (task != null && task == _project.ProjectSummary)
            {
                MessageBox.Show(Strings.GanttView.CannotInsertTask, "RenvaLin",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        internal BarStyle GetBarStyle(BarType barType)
        {
            BarStyleCollection bss = BarStyles;
            BarStyle bs = bss.Search(barType);

            // When the collection has no style for this bar type, the predefined one is added to
            // it, so BarStyles is changed and later lookups find the same instance.
            if (bs == null)
            {
                bs = GetPredefinedBarStyle(barType);
                bss.Add(bs);
            }

            return bs;
        }
        #endregion Internal functions

        #region Zoom factor methods
        internal void SuspendZoomFactorChanged()
        {
            // While this flag is set, MarkZoomFactorAsDirty only marks the factor dirty and raises
            // nothing.
            _ignoreZoomFactorChanged = true;
        }

        internal void ResumeZoomFactorChanged()
        {
            _ignoreZoomFactorChanged = false;
            // Recomputes once for all the changes made while suspended, and raises
            // ZoomFactorChanged only if the value changed and updates are not suppressed.
            if (_isZoomFactorDirty && UpdateZoomFactor() && !UpdatingSuppressed)
                RaiseZoomFactorChanged();
        }

        internal bool UpdateZoomFactor()
        {
            bool result = false;
            var tier = Timescale.GetLowestVisibleTier();
            // 11 is the upper bound. It is also the result when the tier's day width exceeds every
            // zoom level's width.
            float zoomFactor = 11f;
            // Without a visible tier, _zoomFactor is kept and false is returned, but the dirty
            // flag is still cleared.
            if (tier != null)
            {
                var tierLayer = this.Timescale.GetTierLayer(tier);
                double totalDays = Util.TsToTimeSpan(tier.Units, tier.Count).TotalDays;
                // The tier's minimum width divided by the days it spans gives pixels per day, the
                // same unit as Util.GetDayWidth.
                double activeLevelWidth = tier.MinWidth / totalDays;
                ZoomLevel[] zoomLevels = Util.GetZoomLevelFromTier(tierLayer, CultureInfo);
                float factor;
                for (int i = 1; i < zoomLevels.Length; i++)
                {
                    var nextZoomLevel = zoomLevels[i];
                    double nextZoomLevelWidth = Util.GetDayWidth(nextZoomLevel.Units, nextZoomLevel.Count,
                        nextZoomLevel.Format, this.Font, this.CultureInfo);
                    // Finds the first zoom level at least as wide per day as the tier and
                    // interpolates between it and the level before. For example, with level widths
                    // 2, 10 and 40 and an active width of 25, i = 2 gives factor (25 - 10) / (40 -
                    // 10) = 0.5, so zoomFactor = 1.5.
                    if (activeLevelWidth <= nextZoomLevelWidth)
                    {
                        var activeZoomLevel = zoomLevels[i - 1];
                        double activeZoomLevelWidth = Util.GetDayWidth(activeZoomLevel.Units, activeZoomLevel.Count,
                            activeZoomLevel.Format, this.Font, CultureInfo);
                        factor = (float)((activeLevelWidth - activeZoomLevelWidth) / (nextZoomLevelWidth - activeZoomLevelWidth));
                        // When both levels have the same width as the tier, factor is 0/0 = NaN,
                        // which is treated as 0. The result is then clamped to 0 through 11.
                        zoomFactor = i - 1 + (float.IsNaN(factor) ? 0 : factor);
                        zoomFactor = Math.Max(zoomFactor, 0f);
                        zoomFactor = Math.Min(zoomFactor, 11f);
                        break;
                    }
                }

                // BeforeZoomFactorChange is raised here only on a real change. The matching
                // ZoomFactorChanged event is left to callers, which use the returned flag.
                if (zoomFactor != _zoomFactor)
                {
                    if (!_ignoreZoomFactorChanged && !UpdatingSuppressed)
                        RaiseBeforeZoomFactorChange();
                    _zoomFactor = zoomFactor;
                    // Marks the stored factor as derived from the timescale rather than assigned
                    // through the setter.
                    _isZoomFactorAssignBySetMethod = false;
                    result = true;
                }
            }
            _isZoomFactorDirty = false;
            return result;
        }

        internal void MarkZoomFactorAsDirty()
        {
            _isZoomFactorDirty = true;
            // Recomputes at once unless suspended or updates are suppressed. Otherwise the dirty
            // flag waits for ResumeZoomFactorChanged.
            if (!_ignoreZoomFactorChanged && !UpdatingSuppressed && UpdateZoomFactor())
                RaiseZoomFactorChanged();
        }
        #endregion

        #region Scroll functions
        internal void CheckSelectedTask()
        {
            if (DesignMode || UpdatingSuppressed)
                return;
            var gridRows = _grid.Rows;
            var chartRows = _chart.Rows;
            int selectedRow = _grid.Row;
            // When no row is current or the current row is hidden, the first visible data row that
            // also exists in the chart is selected, in both grid and chart so they stay in step.
            if (selectedRow < 0 || !gridRows[selectedRow].Visible)
            {
                for (int i = 1; i < gridRows.Count; i++) // skip the header
                {
                    if (gridRows[i].Visible && i < chartRows.Count)
                    {
                        _grid.Row = _chart.Row = i;
                        break;
                    }
                }
            }
            // Toolbar states are refreshed even when the selection did not change.
            UpdateToolStripItemState();
        }
        #endregion

        internal void EnablePrintButton(bool enable)
        {
            // Only the toolbar print button is affected.
            tsbPrint.Enabled = enable;
        }
    }
}
