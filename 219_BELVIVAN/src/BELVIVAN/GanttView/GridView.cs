/*
 * Keeps a task-list grid in step with the Gantt chart beside it and with the view's column
 * definitions. Initialize sets the cell factory and wires the resize handlers. Resizing a row
 * copies its height to the matching chart row and to the task, and resizing a column writes the
 * width back to the view's column collection, where hidden columns have to be skipped over.
 * RebindGrid reloads the task model, renames columns from the model's property descriptors, then
 * calls RefreshColumns to apply formats, enum maps and widths, and UpdateRowHeights to size rows
 * from bar styles and fonts. The _columnReordering flag makes RebindGrid do nothing while a column
 * move edits the view's columns, and vertical scrolling is mirrored onto the chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Shapes;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the task list in the <see cref="RenvaLin"/> control.
    /// </summary>
    public class GridView : BaseView
    {
        /// <summary>
        /// The constructor does no setup; the cell factory, the resize handlers and the selection,
        /// header and zoom settings are applied by Initialize.
        /// </summary>
        public GridView()
        {
            
        }
        #region private fields
        /// <summary>
        /// True only while the body of RebindGrid runs; RebindGrid's finally block puts back
        /// whatever value it held before the call.
        /// </summary>
        internal bool RebindingGrid
        {
            get
            {
                return _rebindingGrid;
            }
        }

        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        internal bool AllowFireCommand
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Updating grid styles consists only of recomputing row heights; RebindGrid calls this
        /// after RefreshColumns.
        /// </summary>
        internal void UpdateGridStyles()
        {
            UpdateRowHeights();
        }

        /// <summary>
        /// The handlers are attached with +=, so each further call to Initialize adds another
        /// subscription and each resize event then runs the handler once per call.
        /// </summary>
        internal void Initialize()
        {
            CellFactory = new GridViewCellFactory();
            ResizedRow += new EventHandler<BELVIVAN.Grid.GridCellRangeEventArgs>(GridView_ResizedRow);
            ResizedColumn += new EventHandler<BELVIVAN.Grid.GridCellRangeEventArgs>(GridView_ResizedColumn);
            SelectionMode = Grid.GridSelectionMode.RowRange;
            HeadersVisibility = Grid.GridHeadersVisibility.All;
            Rows.DisableAnimations();
            ZoomMode = Grid.GridZoomMode.Disabled;
        }
        /// <summary>
        /// Registered without metadata, so the runtime default is the enum's zero value,
        /// VerticalAlignment.Top, which matches the DefaultValue attribute below.
        /// </summary>
        public static readonly DependencyProperty TextVerticalAlignmentProperty =
         DependencyProperty.Register("TextVerticalAlignment", typeof(VerticalAlignment), typeof(GridView));

        /// <summary>
        /// The attribute only informs designers and serializers; the value actually read comes from
        /// the dependency property registration above.
        /// </summary>
        [System.ComponentModel.DefaultValue(VerticalAlignment.Top)]
        public VerticalAlignment TextVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(TextVerticalAlignmentProperty); }
            set { SetValue(TextVerticalAlignmentProperty, value); }
        }

        /// <summary>
        /// Only the vertical offset is mirrored; the chart keeps its own X offset. For example,
        /// grid Y = -120 with the chart at (-40, 0) moves the chart to (-40, -120). The inequality
        /// check avoids reassigning the chart's position when the two already match.
        /// </summary>
        protected override void OnScrollPositionChanged(EventArgs e)
        {
            base.OnScrollPositionChanged(e);
            if (View.Chart.ScrollPosition.Y != this.ScrollPosition.Y)
            {
                View.Chart.ScrollPosition = new Point(View.Chart.ScrollPosition.X, this.ScrollPosition.Y);
            }
        }
        private void GridView_ResizedRow(object sender, BELVIVAN.Grid.GridCellRangeEventArgs e)
        {
            // A top-left resize means the column header row height changed, so the first header
            // row's actual height is copied to the chart's first header row.
            if (e.CellType == Grid.GridCellType.TopLeft)
            {
                double height = ColumnHeaders.Rows[0].ActualHeight;
                View.Chart.ColumnHeaders.Rows[0].Height = new GridLength(height);
                // The view's header height is updated only when the new height is below the
                // chart's own header height; taller headers are left as copied.
                if (height < View.Chart.GetHeaderHeight())
                {
                    View.UpdateHeaderHeight();
                }
            }
            else if (e.CellType == Grid.GridCellType.RowHeader || e.CellType == Grid.GridCellType.Cell)
            {
                // The grid and chart rows share indices, so the resized row's actual height goes
                // to the chart row with the same index.
                View.Chart.Rows[e.CellRange.Row].Height = new GridLength(this.Rows[e.CellRange.Row].ActualHeight);
                BaseTask t = Util.GetRowBaseTask(View.Chart.Rows[e.CellRange.Row]);
                if (t != null)
                {
                    // Storing the height on the task makes UpdateRowHeights keep it, because any
                    // RowHeight other than -1 overrides the computed height.
                    t.RowHeight = this.Rows[e.CellRange.Row].ActualHeight;
                }
                // The chart is refreshed after every row or cell resize, whether or not a task was
                // found for the row.
                View.Chart.Refresh();
            }
        }

        private void GridView_ResizedColumn(object sender, BELVIVAN.Grid.GridCellRangeEventArgs e)
        {
            // Only column header resizes are pushed back to the view; other cell types are
            // ignored.
            if (e.CellType == Grid.GridCellType.ColumnHeader)
            {
                this.UpdateColWidth(e.CellRange.Column);
            }
        }

        /// <summary>
        /// Grid column indices count only visible columns, while the view's collection also holds
        /// hidden ones. The loop bound grows each time a hidden column is passed, so it walks until
        /// the col-th visible column is reached. Example: view columns [A, B hidden, C] with grid
        /// column 1: i=0 A is visible, i=1 B is hidden so index becomes 2, i=2 C is visible, and C
        /// receives the width.
        /// </summary>
        private void UpdateColWidth(int col)
        {
            ColumnCollection cols = View.Columns;
            int index = col;
            for (int i = 0; i <= index; i++)
            {
                if (!cols[i].Visible)
                {
                    index++;
                }
            }
            cols[index].Width = this.Columns[col].Width.Value;
        }

        /// <summary>
        /// Records where the drag began, as a grid (visible-only) index, for
        /// GridView_DraggedColumn.
        /// </summary>
        private void GridView_DraggingColumn(object sender, BELVIVAN.Grid.GridCellRangeEventArgs e)
        {
            _draggingColumnIndex = e.CellRange.Column;
        }

        private void GridView_DraggedColumn(object sender, BELVIVAN.Grid.GridCellRangeEventArgs e)
        {
            // While this is set, RebindGrid returns at once, so the remove and insert below run
            // without a rebind in the middle.
            _columnReordering = true;
            ColumnCollection cols = View.Columns;
            int from = _draggingColumnIndex;
            int to = e.CellRange.Column;

            // Both indices are shifted past every hidden column at or before them, turning
            // visible-only positions into view-collection positions. Example: [A, B hidden, C, D]
            // dragging grid 0 to grid 2: at i=1, B is hidden and 1 <= to, so to becomes 3; from
            // stays 0. A is removed and reinserted at 3, giving [B, C, D, A].
            for (int i = 0; i < cols.Count; i++)
            {
                if (!cols[i].Visible)
                {
                    if (i <= from)
                    {
                        from++;
                    }
                    if (i <= to)
                    {
                        to++;
                    }
                }
            }

            BaseColumn col = cols[from];
            cols.RemoveAt(from);
            cols.Insert(to, col);
            _columnReordering = false;
        }

        /// <summary>
        /// Returns the first visible header row among chart header rows 0 and 1, and returns 2
        /// whenever both are hidden, without checking row 2.
        /// </summary>
        internal int FindTopColumnHeaderIndex()
        {
            if (View.Chart.ColumnHeaders.Rows[0].IsVisible)
            {
                return 0;
            }
            else if (View.Chart.ColumnHeaders.Rows[1].IsVisible)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        internal void RebindGrid(bool rebindChart)
        {
            // Skips the whole rebind while a column move is in progress or when there is no View.
            if (!_columnReordering && View != null)
            {
                // The previous flag value is kept so that a nested call restores the outer state
                // instead of clearing it.
                bool oldValue = _rebindingGrid;
                try
                {
                    TaskModel model = View.Project.TaskModel;
                    // The cursor range is captured before the items source is reset so that it can
                    // be put back afterwards.
                    var selection = CursorRange;                
                    _rebindingGrid = true;
                    // The source is cleared before being set again, so the grid goes through an
                    // unbind and a bind of the model.
                    ItemsSource = null;
                    ItemsSource = model;
                    // Each grid column whose Binding equals a descriptor name gets that
                    // descriptor's DisplayName as both Header and ColumnName. RefreshColumns
                    // matches view columns by ColumnName against Caption, so this renaming has to
                    // happen before it.
                    foreach (PropertyDescriptor desc in ((ITypedList)model).GetItemProperties(null))
                    {
                        foreach (BELVIVAN.Grid.GridColumn col in Columns)
                        {
                            if (col.Binding == desc.Name)
                            {
                                col.Header = col.ColumnName = desc.DisplayName;
                            }
                        }
                    }
                    // The chart gets the same model only when asked to, using the same
                    // clear-then-set sequence.
                    if (rebindChart)
                    {
                        GanttChartView view = View.Chart;
                        view.ItemsSource = null;
                        view.ItemsSource = model;
                    }
                    RefreshColumns();
                    UpdateGridStyles();
                    if (selection != null) 
                    {
                        // The old cursor is restored only if it still fits the new data; for
                        // example, a cursor on row 10 is dropped once the model has only 8 rows.
                        if (RenvaLin.RangeIsValid(selection) && selection.Row < Rows.Count && selection.Column < Columns.Count)
                        {
                            Select(selection.Row, selection.Column,false,false);
                            SetCursor(selection.Row, selection.Column);
                        }
                    }
                }
                finally
                {
                    _rebindingGrid = oldValue;
                }
            }
        }
        /// <summary>
        /// For each grid column, looks for the first visible view column whose Caption equals the
        /// grid column's ColumnName, applies a format or an enum data map from it, then copies its
        /// width. Each break inside the match ends the search over view columns.
        /// </summary>
        internal void RefreshColumns()
        {
            ColumnCollection cols = View.Columns;

            foreach (BELVIVAN.Grid.GridColumn col in Columns)
            {
                string n = col.ColumnName;
                BaseColumn bc = null;
                foreach (BaseColumn baseCol in cols)
                {
                    #region switch
                    if (baseCol.Visible && baseCol.Caption == n)
                    {
                        if (baseCol is TaskPropertyColumn)
                        {
                            TaskPropertyColumn c = (TaskPropertyColumn)baseCol;
                            // A TaskPropertyColumn whose Property is None leaves bc null, so
                            // neither a format nor a width is taken from it unless it is also a
                            // CustomFieldColumn.
                            if (c.Property != TaskProperty.None)
                            {
                                bc = baseCol;
                                if (c.Property == TaskProperty.Mode)
                                {
                                    // The same list feeds the value converter and the data map, so
                                    // cells show localized names while the stored value stays the
                                    // TaskMode value.
                                    List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();
                                    items.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Automatic", "Automatic"), Value = TaskMode.Automatic });
                                    items.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Manual", "Manual"), Value = TaskMode.Manual });
                                    col.ValueConverter = new Grid.ColumnValueConverter(items, "Value", "Name");
                                    col.DataMap = new Grid.GridDataMap { ItemsSource = items, SelectedValuePath = "Value", DisplayMemberPath = "Name" };
                                    break;
                                }
                                else if (c.Property == TaskProperty.Start || c.Property == TaskProperty.Finish || c.Property == TaskProperty.Deadline || c.Property == TaskProperty.ConstraintDate)
                                {
                                    // All four date properties share the schedule's grid date
                                    // format.
                                    col.Format = View.Schedule.GetGridDateFormat();
                                    break;
                                }
                                else if (c.Property == TaskProperty.DurationUnits)
                                {
                                    List<GanttViewEnumItem> units = new List<GanttViewEnumItem>();
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Minutes", "Minutes"), Value = DurationUnits.Minutes });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Hours", "Hours"), Value = DurationUnits.Hours });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Days", "Days"), Value = DurationUnits.Days });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Weeks", "Weeks"), Value = DurationUnits.Weeks });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Months", "Months"), Value = DurationUnits.Months });
                                    col.ValueConverter = new Grid.ColumnValueConverter(units, "Value", "Name");
                                    col.DataMap = new Grid.GridDataMap { ItemsSource = units, SelectedValuePath = "Value", DisplayMemberPath = "Name" };
                                    break;
                                }
                                else if(c.Property == TaskProperty.ConstraintType)
                                {
                                    List<GanttViewEnumItem> units = new List<GanttViewEnumItem>();
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames","ConstraintType_Default","Default"), Value = ConstraintType.Default });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_StartNoEarlierThan", "Start No Earlier Than"), Value = ConstraintType.StartNoEarlierThan });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_StartNoLaterThan", "Start No Later Than"), Value = ConstraintType.StartNoLaterThan });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_FinishNoEarlierThan", "Finish No Earlier Than"), Value = ConstraintType.FinishNoEarlierThan });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_FinishNoLaterThan", "Finish No Later Than"), Value = ConstraintType.FinishNoLaterThan });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_MustStartOn", "Must Start On"), Value = ConstraintType.MustStartOn });
                                    units.Add(new GanttViewEnumItem { Name = Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_MustFinishOn", "Must Finish On"), Value = ConstraintType.MustFinishOn });
                                    col.ValueConverter = new Grid.ColumnValueConverter(units, "Value", "Name");
                                    col.DataMap = new Grid.GridDataMap { ItemsSource = units, SelectedValuePath = "Value", DisplayMemberPath = "Name" };
                                    break;
                                }
                                else if (c.Property == TaskProperty.Duration || c.Property == TaskProperty.PercentComplete)
                                {
                                    // "n0" shows whole numbers with group separators, for example
                                    // 1234.6 as "1,235" under an English culture.
                                    col.Format = "n0";
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        // Custom field columns copy their own format; for an enum type every
                        // defined value is listed, named by ToString without localization.
                        if (baseCol is CustomFieldColumn)
                        {
                            CustomFieldColumn customCol = (CustomFieldColumn)baseCol;
                            col.Format = customCol.Format;
                            bc = baseCol;
                            Type dataType = customCol.DataType;
                            if (dataType.IsEnum)
                            {
                                List<GanttViewEnumItem> values = new List<GanttViewEnumItem>();
                                foreach (object value in Enum.GetValues(dataType))
                                {
                                    values.Add(new GanttViewEnumItem { Name = value.ToString(), Value = value });
                                }
                                col.ValueConverter = new Grid.ColumnValueConverter(values, "Value", "Name");
                                col.DataMap = new Grid.GridDataMap { ItemsSource = values, SelectedValuePath = "Value", DisplayMemberPath = "Name" };
                            }
                        }
                        // The search stops at the first visible column with a matching caption,
                        // even if that column was of neither known type.
                        break;
                    }
                    #endregion
                }
                // A stored width of zero or less leaves the grid column's width as it is.
                if (bc != null && bc.Width > 0.0)
                {
                    col.Width = new GridLength(bc.Width); 
                }
            }
        }

        /// <summary>
        /// The first pass computes a height for each row that has a task and tracks the largest.
        /// The second pass gives every row its task's stored RowHeight when that is not -1, and
        /// otherwise the largest computed height, so rows that were not resized share one height.
        /// Chart rows are copied only when the chart is visible.
        /// </summary>
        internal void UpdateRowHeights()
        {
            bool update = View.Chart.IsVisible;
            var rows = this.Rows;
  
            GanttChartView chart = View.Chart;

            double[] taskHeights = new double[rows.Count];
            double maxTaskHeight = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                BaseTask task = Util.GetRowBaseTask(this.Rows[i]);
                if (task != null)
                {
                    BarType type = task.IdentifyBarType();
                    BarStyle style = task.GetStyle(type);
                    int topText1 = style.TopText1_ID;
                    int bottomText1 = style.BottomText1_ID;
                    int leftText1 = style.LeftText1_ID;
                    int rightText1 = style.RightText1_ID;

                    double barHeight = style.BarHeight;
                    // A text ID of 0 means no text at that side; for the main bar types, sides
                    // still empty fall back to the Progress style's text IDs.
                    if (type == BarType.ManualTask || type == BarType.AutoTask || type == BarType.DurationOnly || type == BarType.SummaryTask || type == BarType.ProjectSummary)
                    {
                        style = task.GetStyle(BarType.Progress);
                        if (topText1 == 0)
                        {
                            topText1 = style.TopText1_ID;
                        }
                        if (bottomText1 == 0)
                        {
                            bottomText1 = style.BottomText1_ID;
                        }
                        if (leftText1 == 0)
                        {
                            leftText1 = style.LeftText1_ID;
                        }
                        if (rightText1 == 0)
                        {
                            rightText1 = style.RightText1_ID;
                        }
                    }
                    // A task with a deadline also fills any still-empty sides from the Deadline
                    // style. barHeight was read before style was replaced, so it always comes from
                    // the task's own bar type.
                    if (task.Deadline.HasValue)
                    {
                        style = task.GetStyle(BarType.Deadline);
                        if (topText1 == 0)
                        {
                            topText1 = style.TopText1_ID;
                        }
                        if (bottomText1 == 0)
                        {
                            bottomText1 = style.BottomText1_ID;
                        }
                        if (leftText1 == 0)
                        {
                            leftText1 = style.LeftText1_ID;
                        }
                        if (rightText1 == 0)
                        {
                            rightText1 = style.RightText1_ID;
                        }
                    }

                    // The base height is 28, or the bar height plus 17 when that is larger: a bar
                    // height of 11 gives 28, and one of 20 gives 37.
                    double c = Math.Max(28.0, barHeight + 28.0 - 11.0);
                    // Each field style's font can raise the height to the view's adaptive height
                    // for that font.
                    foreach (FieldStyle item in task.FieldStyles)
                    {
                        c = Math.Max(c, View.GetAdaptiveBarHeight(item.FontFamily, item.FontSize, item.FontWeight));
                    }
                    if (leftText1 != 0 || rightText1 != 0)
                    {
                        c = Math.Max(c, View.GetAdaptiveBarHeight(View.FontFamily, View.FontSize, View.FontWeight));
                    }
                    // Text above or below the bar adds 6 to the view's font height, then scales
                    // the result by 7/4 when only one of top or bottom has text and by 10/4 when
                    // both do. Example: c = 28 with an adaptive height of 20 keeps 28, giving 49
                    // for one side or 70 for both.
                    if (topText1 != 0 || bottomText1 != 0)
                    {
                        c = Math.Max(c, View.GetAdaptiveBarHeight(View.FontFamily, View.FontSize, View.FontWeight) + 6.0);
                        if (topText1 == 0 || bottomText1 == 0)
                        {
                            c = c * 7.0 / 4.0;
                        }
                        else
                        {
                            c = c * 10.0 / 4.0;
                        }
                    }
                    taskHeights[i] = c;
                    maxTaskHeight = Math.Max(maxTaskHeight, c);
                }
            }

            Grid.GridRowCollection chartRows = chart.Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                BaseTask t = Util.GetRowBaseTask(this.Rows[i]);
                // -1 marks a task with no height of its own; rows without a task also take the
                // shared maximum.
                rows[i].Height = new GridLength(t != null && t.RowHeight != -1 ? t.RowHeight : maxTaskHeight);
                if (update)
                {
                    if (i < rows.Count)
                    {
                        chartRows[i].Height = rows[i].Height;
                    }
                }
            }

            // The view's collapse status is updated once, after all row heights are set.
            View.UpdateCollapseStatus();
        }

        protected override void OnAutoGeneratingColumn(Grid.GridAutoGeneratingColumnEventArgs e)
        {
            base.OnAutoGeneratingColumn(e);
            // The exact type test replaces only plain GridColumn instances, leaving any subclass
            // chosen by the base call untouched.
            if (e.Column.GetType() == typeof(BELVIVAN.Grid.GridColumn))
            {
                e.Column = new GridViewColumn(e.Property);
            }
        }

        Grid.GridCellRange _dragTarget = new Grid.GridCellRange(-1, -1);
        /// <summary>
        /// Grid (visible-only) index of the column whose drag began; read by
        /// GridView_DraggedColumn.
        /// </summary>
        int _draggingColumnIndex;
        Core.C1DragHelper _dragHelper;
        Grid.GridHitTestInfo _htDragStarted;
        Rectangle _rcHighlight;
        Rectangle _rcInsert;
        /// <summary>
        /// Set only during GridView_DraggedColumn; RebindGrid checks it before doing any work.
        /// </summary>
        bool _columnReordering;
        /// <summary>
        /// Backing value for RebindingGrid, set true inside RebindGrid and restored in its finally
        /// block.
        /// </summary>
        bool _rebindingGrid;
        #endregion private fields
  
    }

    internal class GridViewColumn : Grid.GridColumn
    {
        public GridViewColumn(System.Reflection.PropertyInfo property) : base(property)
        {
        }

        public override string GetCellText(Grid.GridCellType cellType, Grid.GridRow row)
        {
            // A null cell value is shown as an empty string, and any other value uses the base
            // column's text.
            if (this.Grid.GetCellValue(cellType, row, this) == null)
            {
                return "";
            }
            return base.GetCellText(cellType, row);
        }
    }
}
