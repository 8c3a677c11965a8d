/*
 * Implements the task table half of a Gantt view as a grid bound to the project's task model, with
 * columns, row styles, row heights and outline glyphs that follow the view's column list and the
 * chart beside it. RebindGrid resets the data source, RefreshColumns matches each grid column to a
 * visible view column by caption, and UpdateGridStyles assigns row styles before UpdateRowHeights
 * sizes the rows, copies the heights to the chart and restores the scroll position that RebindGrid
 * backed up. Edits, selection changes and column resizes record a target cell in _scRow and
 * _scCol, and the next OnOwnerDrawCell call selects it or scrolls to it. Grid column indices
 * become view column indices by dropping grid column 0 and skipping hidden view columns;
 * FillGridStyle, UpdateColWidth and OnAfterDragColumn each repeat this step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid;
using C1.Win.GanttView.Localization;
using System.Drawing.Printing;

namespace C1.Win.GanttView
{
	internal class GridView : BaseView
	{
        #region ** Constructor

        public GridView()
        {
        }

        internal override void AttachGanttView(RenvaLin view)
        {
            base.AttachGanttView(view);
            // Restricting merges to rows means a cell merges with its neighbours only within the
            // same row, and only in columns whose AllowMerging is set from the matched view column
            // in RefreshColumns.
            AllowMerging = AllowMergingEnum.RestrictRows;
        }

        #endregion

        #region ** Fields

        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Set only while OnAfterDragColumn moves a view column, so any RebindGrid call made during
        /// the move returns at once.
        /// </summary>
        private bool _columnReordering = false;
        /// <summary>
        /// Target cell recorded by edits, selection changes and column resizes, and consumed by
        /// OnOnwerDrawCell-time selection and scrolling; the row starts at -1, meaning no cell
        /// recorded yet.
        /// </summary>
        private int _scCol = 0;
        private int _scRow = -1;
        /// <summary>
        /// When true, the next owner-drawn cell re-selects the target cell; OnAfterRowColChange
        /// leaves the target alone while this is pending.
        /// </summary>
        private bool _scrollToEdit = false;
        /// <summary>
        /// When true, the next owner-drawn cell scrolls the target cell into view; both flags are
        /// cleared there after a single use.
        /// </summary>
        private bool _needToScroll = false;
        private bool _rebindingGrid = false;
        private Font _actualGroupFont;
        private Font _actualSummaryFont;
        /// <summary>
        /// Cache of row heights keyed by Font instance, filled by GetFontHeight, so two equal fonts
        /// held in different objects get separate entries.
        /// </summary>
        private Hashtable _fontHeights = new Hashtable();
        /// <summary>
        /// Widths of the other selected columns captured before a column resize, keyed by grid
        /// column index, and scaled in OnAfterResizeColumn.
        /// </summary>
        private Dictionary<int, int> _tempWidths = new Dictionary<int, int>();
        private Point _oldScrollPosition;
        /// <summary>
        /// Set by RebindGrid and cleared by UpdateRowHeights after it restores _oldScrollPosition
        /// and the old target cell.
        /// </summary>
        private bool _scrollPositionIsBackedUp = false;
        private int _oldScRow;
        private int _oldScCol;
        private bool _allowFireCommand = false;
        private readonly Image _taskCompletedImage = ResourceLoader.GetImage(typeof(GridView).Assembly, @"TaskCompleted.png");

        #endregion

        internal bool ScrollToEdit { get { return _scrollToEdit; } }
        internal bool RebindingGrid { get { return _rebindingGrid; } }

        internal bool AllowFireCommand { get { return _allowFireCommand; } }

        internal void RebindGrid(bool rebindChart)
        {
            // A rebind during column reordering would rebuild the columns from a view column list
            // that is halfway through a remove and insert.
            if (_columnReordering)
                return;

            if (View == null)
                return;

            // The previous value is restored in the finally block, so a nested rebind leaves the
            // flag as the outer call set it.
            bool oldRebindingGrid = _rebindingGrid;

            _oldScRow = _scRow;
            _oldScCol = _scCol;

            _oldScrollPosition = ScrollPosition;
            _scrollPositionIsBackedUp = true;

            try
            {
                TaskModel taskModel = View.Project.TaskModel;
                CellRange currentSelection = Selection;

                // Pending edits are committed before the data source is detached, so a value being
                // typed is not lost with the old bindings.
                FinishEditing();

                _rebindingGrid = true;

                BeginUpdate();
                // Clearing the source first makes the grid rebuild its rows and columns even when
                // the same task model object is assigned again.
                DataSource = null;
                DataSource = taskModel;

                if (rebindChart)
                {
                    ChartView c = View.Chart;
                    c.DataSource = null;
                    c.DataSource = taskModel;
                }

                // Columns are configured after the rebind because resetting the data source
                // regenerates them; UpdateGridStyles then runs UpdateRowHeights, which uses the
                // scroll backup taken above.
                RefreshColumns();
                UpdateGridStyles();
                EndUpdate();

                // The old selection is restored only if both corner cells still exist in the
                // rebuilt grid, for example when the row count has shrunk.
                if (IsCellValid(currentSelection.r1, currentSelection.c1) && IsCellValid(currentSelection.r2, currentSelection.c2))
                    Select(currentSelection);
            }
            finally
            {
                _rebindingGrid = oldRebindingGrid;
            }
        }

        /// <summary>
        /// Copies format, data map, button style, alignment, width and merging from the view's
        /// columns onto the bound grid columns, matching a grid column's Name to the Caption of the
        /// first visible view column.
        /// </summary>
        internal void RefreshColumns()
        {
            ColumnCollection columns = View.Columns;
			foreach (Column column in this.Cols)
			{
                string columnName = column.Name;
                // A nameless column has no view column to match, as with the row number column
                // drawn in OnOwnerDrawCell, so it is centered and made read-only.
                if (columnName.Length == 0)
                {
                    column.TextAlign = TextAlignEnum.CenterTop;
                    column.AllowEditing = false;
                    continue;
                }

                BaseColumn c = null;

                foreach (BaseColumn bc in columns)
                {
                    if (!bc.Visible || bc.Caption != columnName)
                        continue;
                    TaskPropertyColumn tpc = bc as TaskPropertyColumn;
                    if (tpc != null && tpc.Property != TaskProperty.None)
                    {
                        c = tpc;
                        if (tpc.Property == TaskProperty.Mode)
                        {
                            // Data maps show localized text in place of the enum values stored in
                            // the task.
                            Dictionary<TaskMode, string> dict = new Dictionary<TaskMode, string>();
                            dict.Add(TaskMode.Automatic, Strings.Common.Auto);
                            dict.Add(TaskMode.Manual, Strings.Common.Manual);
                            column.DataMap = dict;
                        }
                        else if (tpc.Property == TaskProperty.Start || tpc.Property == TaskProperty.Finish || tpc.Property == TaskProperty.ConstraintDate || tpc.Property == TaskProperty.Deadline)
                        {
                            // Date columns take the schedule's grid date format, which an explicit
                            // view column Format below replaces.
                            column.Format = View.Schedule.GetGridDateFormat();
                        }
                        else if (tpc.Property == TaskProperty.DurationUnits)
                        {
                            Dictionary<DurationUnits, string> dict = new Dictionary<DurationUnits, string>();
                            dict.Add(DurationUnits.Minutes, Strings.Task.DurationUnits_Minutes);
                            dict.Add(DurationUnits.Hours, Strings.Task.DurationUnits_Hours);
                            dict.Add(DurationUnits.Days, Strings.Task.DurationUnits_Days);
                            dict.Add(DurationUnits.Weeks, Strings.Task.DurationUnits_Weeks);
                            dict.Add(DurationUnits.Months, Strings.Task.DurationUnits_Months);
                            column.DataMap = dict;
                        }
                        else if (tpc.Property == TaskProperty.ConstraintType)
                        {
                            Dictionary<ConstraintType, string> dict = new Dictionary<ConstraintType, string>();
                            dict.Add(ConstraintType.Default, Strings.Common.Default);
                            dict.Add(ConstraintType.StartNoEarlierThan, Strings.Task.ConstraintType_StartNoEarlier);
                            dict.Add(ConstraintType.StartNoLaterThan, Strings.Task.ConstraintType_StartNoLater);
                            dict.Add(ConstraintType.FinishNoEarlierThan, Strings.Task.ConstraintType_FinishNoEarlier);
                            dict.Add(ConstraintType.FinishNoLaterThan, Strings.Task.ConstraintType_FinishNoLater);
                            dict.Add(ConstraintType.MustStartOn, Strings.Task.ConstraintType_MustStartOn);
                            dict.Add(ConstraintType.MustFinishOn, Strings.Task.ConstraintType_MustFinishOn);
                            column.DataMap = dict;
                        }
                        else if (tpc.Property == TaskProperty.Predecessors || tpc.Property == TaskProperty.ResourceNames || tpc.Property == TaskProperty.Calendar)
                            column.ComboList = "...";
                        else if (tpc.Property == TaskProperty.Notes)
                            column.ComboList = "|...";
                        // With no explicit format the break keeps the data map or date format
                        // chosen above; otherwise the view column's Format overrides it.
                        if (string.IsNullOrEmpty(bc.Format))
                            break;
                        column.Format = bc.Format;
                    }
                    else if (bc is CustomFieldColumn)
                    {
                        column.Format = ((CustomFieldColumn)bc).Format;
                        c = bc;
                    }
                    // Only the first visible view column with a matching caption is used, even
                    // when it is neither kind handled above, in which case c stays null.
                    break;
                }

                column.StyleDisplay.ImageAlign = ImageAlignEnum.LeftTop;
                column.StyleDisplay.WordWrap = true;
                column.StyleDisplay.Trimming = System.Drawing.StringTrimming.EllipsisWord;
                column.StyleFixedDisplay.WordWrap = true;
                column.StyleFixedDisplay.Trimming = System.Drawing.StringTrimming.EllipsisWord;
                column.AllowSorting = false;
                if (c != null)
                {
                    // Boolean custom fields render as check images, which are centered.
                    if ((c is CustomFieldColumn) && ((CustomFieldColumn)c).DataType == typeof(bool))
                        column.ImageAlign = ImageAlignEnum.CenterTop;

                    switch (c.TextAlign)
                    {
                        case System.Windows.Forms.HorizontalAlignment.Left:
                            column.TextAlign = TextAlignEnum.LeftTop;
                            break;

                        case System.Windows.Forms.HorizontalAlignment.Center:
                            column.TextAlign = TextAlignEnum.CenterTop;
                            break;

                        case System.Windows.Forms.HorizontalAlignment.Right:
                            column.TextAlign = TextAlignEnum.RightTop;
                            break;

                        default:
                            break;
                    }
                    column.Width = c.Width;
                    column.AllowMerging = c.AllowMerging;
                }
            }
        }

        /// <summary>
        /// Gives every data row the tallest height any task needs, unless the task stores its own
        /// RowHeight, and mirrors the heights onto the chart rows.
        /// </summary>
        internal void UpdateRowHeights()
		{
			int maxHeight = 0;
			bool chartIsVisible = this.View.ChartVisible;
			RowCollection gridRows = this.Rows;
			ChartView chart = this.View.Chart;
			int[] heights = new int[gridRows.Count];
			RowCollection chartRows = chart.Rows;
			int chartRowsCount = chartRows.Count;
			for (int i = 1; i < gridRows.Count; ++i)
			{
				Row gridRow = gridRows[i];
				BaseTask task = gridRow.DataSource as BaseTask;
				if (task == null)
					continue;

				BarType barType = task.IdentifyBarType();
				BarStyle barStyle = task.GetStyle(barType);
				// A text ID of 0 means no bar text at that position; empty positions borrow from
				// the Progress style and then from the Deadline style.
				int barTextTop1 = barStyle.TopText1_ID;
				int barTextBottom1 = barStyle.BottomText1_ID;
				int barTextLeft1 = barStyle.LeftText1_ID;
				int barTextRight1 = barStyle.RightText1_ID;
				int barTextCenter1 = barStyle.CenterText1_ID;
				int barHeight = barStyle.BarHeight;
				if (barType == BarType.ManualTask || barType == BarType.AutoTask || barType == BarType.DurationOnly || barType == BarType.SummaryTask || barType == BarType.ProjectSummary)
				{
					BarStyle progress = task.GetStyle(BarType.Progress);
					if (barTextTop1 == 0)
						barTextTop1 = progress.TopText1_ID;
					if (barTextBottom1 == 0)
						barTextBottom1 = progress.BottomText1_ID;
					if (barTextLeft1 == 0)
						barTextLeft1 = progress.LeftText1_ID;
					if (barTextRight1 == 0)
						barTextRight1 = progress.RightText1_ID;
					if (barTextCenter1 == 0)
						barTextCenter1 = progress.CenterText1_ID;
				}
				if (task.Deadline != null)
				{
					BarStyle deadline = task.GetStyle(BarType.Deadline);
					if (barTextTop1 == 0)
						barTextTop1 = deadline.TopText1_ID;
					if (barTextBottom1 == 0)
						barTextBottom1 = deadline.BottomText1_ID;
					if (barTextLeft1 == 0)
						barTextLeft1 = deadline.LeftText1_ID;
					if (barTextRight1 == 0)
						barTextRight1 = deadline.RightText1_ID;
					if (barTextCenter1 == 0)
						barTextCenter1 = deadline.CenterText1_ID;
				}
				// Base height is 19, growing by whatever the bar height exceeds 11: a bar height
				// of 15 gives 19 + 15 - 11 = 23.
				int height = 19;
				height = Math.Max(height, 19 + barHeight - 11);
				// A row style's font is preferred; otherwise the display style's font is used.
				height = Math.Max(height, this.GetFontHeight(gridRow.Style != null ? gridRow.Style.Font : gridRow.StyleDisplay.Font));

				foreach (FieldStyle aditionalStyle in task.FieldStyles)
					height = Math.Max(height, GetFontHeight(aditionalStyle.Font));

				if (barTextLeft1 != 0 || barTextRight1 != 0 || barTextCenter1 != 0)
				{
					if (View.BarTextFont != null)
						height = Math.Max(height, View.BarTextFont.Height);
				}
				// Text above or below the bar needs the bar text font plus 6, then a scale-up in
				// integer arithmetic: a height of 24 becomes 24 * 7 / 4 = 42 with text on one
				// side, or 24 * 10 / 4 = 60 with text on both.
				if (barTextTop1 != 0 || barTextBottom1 != 0)
				{
					if (View.BarTextFont != null)
						height = Math.Max(height, View.BarTextFont.Height + 6);	
					if (barTextTop1 == 0 || barTextBottom1 == 0)
						height = height * 7 / 4;
					else
						height = height * 10 / 4;
				}
				heights[i] = height;
				maxHeight = Math.Max(maxHeight, height);
			}
			this.BeginUpdate();
			chart.BeginUpdate();
			for (int i = 1; i < gridRows.Count; ++i)
			{
				BaseTask b = gridRows[i].DataSource as BaseTask;
				// A stored RowHeight of -1 means none was stored, so the shared maximum is used; a
				// height set by a row resize wins.
				gridRows[i].HeightDisplay = b != null && b.RowHeight != -1 ? b.RowHeight : maxHeight;
				// Chart rows are updated only up to the chart's row count and only while the chart
				// is shown.
				if (chartIsVisible && i < chartRowsCount)
					chartRows[i].HeightDisplay = gridRows[i].HeightDisplay;
			}
			this.EndUpdate();
			chart.EndUpdate();
			View.UpdateCollapseStatus();
			// ShowCell brings the old target cell into view first, then the exact scroll offset is
			// restored; the chart takes the same vertical offset and keeps its own horizontal one.
			if (_scrollPositionIsBackedUp)
			{
				if (IsCellValid(_oldScRow, _oldScCol))
				{
					ShowCell(_oldScRow, _oldScCol);
					this.ScrollPosition = _oldScrollPosition;
					chart.ScrollPosition = new Point(chart.ScrollPosition.X, _oldScrollPosition.Y);
				}
				_scrollPositionIsBackedUp = false;
			}
		}

        /// <summary>
        /// Result is the font height plus the Normal style's top and bottom margins plus 4: a font
        /// height of 15 with margins of 1 and 1 gives 21, stored in _fontHeights on first use.
        /// </summary>
        private int GetFontHeight(Font appliedFont)
        {
            int? res = (int?)_fontHeights[appliedFont];
            if (res == null)
            {
                res = appliedFont.Height + Styles.Normal.Margins.Top + Styles.Normal.Margins.Bottom + 4;
                _fontHeights[appliedFont] = res.Value;
            }
            return res.Value;
        }

        /// <summary>
        /// Builds a rectangle the size of the cell at the row's top, with X left at 0, and returns
        /// only the first of the three images GetCellGlyphs reports.
        /// </summary>
        internal Image GetErrorIndicators(int row, int col)
        {
            Image img = null;
            Image img2 = null;
            Image img3 = null;
            Rectangle rc = Rectangle.Empty;
            rc.Width = this.Cols[col].WidthDisplay;
            rc.Height = this.Rows[row].HeightDisplay;
            rc.Y = this.Rows[row].Top;
            this.GetCellGlyphs(row, col, rc, out img, out img2, out img3);
            return img;
        }

        /// <summary>
        /// Rows of group tasks get the group style, summary tasks and the project summary get the
        /// summary style or its inactive variant, inactive tasks get the grey style, and all others
        /// get no row style; rows without a task are left untouched.
        /// </summary>
        internal void UpdateGridStyles()
		{
			RowCollection gridRows = this.Rows;

			CellStyle groupStyle = GetGroupStyle();
			CellStyle summaryStyle = this.GetSummaryStyle();
			Task projectSummary = this.View.ProjectSummary;

			foreach (Row row in gridRows)
			{
				BaseTask task = row.DataSource as BaseTask;
				if (task == null)
					continue;

				if (task is GroupTask)
					row.Style = groupStyle;
				else if (task.Summary || task == projectSummary)
					row.Style = task.Inactive ? GetSummaryInactiveStyle() : summaryStyle;
				else
					row.Style = task.Inactive ? GetInactiveStyle() : null;
			}

			UpdateRowHeights();
		}

        /// <summary>
        /// Creates the group style on first use; UpdateGroupStyle rebuilds it later when group font
        /// or color change.
        /// </summary>
        internal CellStyle GetGroupStyle()
        {
            return Styles["GroupStyle"] ?? UpdateGroupStyle();
        }

        internal CellStyle GetSummaryStyle()
        {
            return Styles["SummaryStyle"] ?? UpdateSummaryStyle();
        }

        /// <summary>
        /// Based on Normal with a dark grey text color, created once and reused afterwards.
        /// </summary>
        internal CellStyle GetInactiveStyle()
        {
            CellStyle s = Styles["InactiveStyle"];
            if(s == null)
            {
                s = Styles.Add("InactiveStyle", "Normal");
                s.ForeColor = Color.DarkGray;
            }
            return s;
        }

        internal CellStyle GetSummaryInactiveStyle()
        {
            CellStyle s = Styles["SummaryInactiveStyle"];
            if (s == null)
            {
                // Derived from the summary style as it is when first requested, then only its text
                // color is changed.
                s = Styles.Add("SummaryInactiveStyle", GetSummaryStyle());
                s.ForeColor = Color.DarkGray;
            }
            return s;
        }

        /// <summary>
        /// Each call builds a fresh bold copy of the group font, or of the grid font when none is
        /// set; the previous copy is first unhooked from the style and then disposed, as this class
        /// created it.
        /// </summary>
        internal CellStyle UpdateGroupStyle()
        {
            CellStyle s = Styles["GroupStyle"];
            if (s == null)
                s = Styles.Add("GroupStyle");
            else if (_actualGroupFont != null)
            {
                s.Font = null;
                _actualGroupFont.Dispose();
                _actualGroupFont = null;
            }
            // FontStyle.Bold is combined with the source style, so italic or underline in the
            // group font are kept.
            Font font = View.GroupFont ?? this.Font;
            _actualGroupFont = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
            s.Font = _actualGroupFont;
            s.BackColor = View.GroupBackColor;
            return s;
        }

        /// <summary>
        /// Same rebuild as UpdateGroupStyle for the summary font, without a back color.
        /// </summary>
        internal CellStyle UpdateSummaryStyle()
        {
            CellStyle s = Styles["SummaryStyle"];
            if (s == null)
                s = Styles.Add("SummaryStyle");
            else if (_actualSummaryFont != null)
            {
                s.Font = null;
                _actualSummaryFont.Dispose();
                _actualSummaryFont = null;
            }
            Font font = View.SummaryFont ?? this.Font;
            _actualSummaryFont = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
            s.Font = _actualSummaryFont;
            return s;
        }

        /// <summary>
        /// True if the given row or any later row holds an initialized task, so row numbers are
        /// blank only in the trailing run of rows with no initialized task.
        /// </summary>
        internal bool FindInitialized(int rowIndex)
        {
            bool res = false;
            RowCollection rows = Rows;
            for (int i = rowIndex; i < rows.Count; i++)
            {
                BaseTask task = rows[i].DataSource as BaseTask;
                if (task != null && task.Initialized)
                {
                    res = true;
                    break;
                }
            }
            return res;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Character 27 is Escape, which cancels task splitting mode.
            if(e.KeyChar == 27)
            {
                View.SplittingTask = false;
            }
        }

        protected override int DrawCell(PaintEventArgs e, int row, int col)
        {
            object item = Rows[row].DataSource;

            // Field styles are applied to the cell just before the base class paints it.
            FillGridStyle(row, col);			

            return base.DrawCell(e, row, col);
        }

        /// <summary>
        /// Applies the task's field style for the view column behind a grid cell, falling back to
        /// the style for all fields when the column has none.
        /// </summary>
        internal void FillGridStyle(int row, int col)
        {
            BaseTask task = Rows[row].DataSource as BaseTask;
            if (task != null)
            {
                FieldStyleCollection styles = task.FieldStyles;
                if (styles.Count > 0)
                {
                    ColumnCollection columns = this.View.Columns;
                    int columnIndex = col - 1; // exclude first column collapsing feature column
                    // The bound grows as hidden columns are skipped, so later columns are checked
                    // too: with view columns hidden, visible, hidden, visible, grid column 2 gives
                    // 1, then 2, then 3, the second visible view column.
                    for (int i = 0; i <= columnIndex; i++)
                        if (!columns[i].Visible)
                            columnIndex++;										
                    if (columnIndex >= 0)
                    {
                        BaseColumn column = columns[columnIndex];
                        FieldStyle style = null;
                        if (column is TaskPropertyColumn)
                        {
                            // The task property is converted to a style field by its numeric
                            // value.
                            StyleField field = (StyleField)(column as TaskPropertyColumn).Property;
                            style = styles[field, null];
                        }
                        else if (column is CustomFieldColumn)
                        {
                            string columnName = (column as CustomFieldColumn).Name;
                            style = styles[StyleField.CustomField, columnName];
                        }
                        if (style == null)
                            style = styles[StyleField.All, null];
                        if (style != null)
                            SetCellStyle(row, col, style.Style);
                    }
                }
            }
        }

		/// <summary>
		/// Re-exposes the base methods as internal so other classes of this assembly can call them.
		/// </summary>
		internal new Rectangle GetScrollableRectangle(bool excludeFrozen)
		{
			return base.GetScrollableRectangle(excludeFrozen);
		}

		internal new Rectangle GetCellRectDisplay(int row, int col)
		{
			return base.GetCellRectDisplay(row, col);
		}

		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			// Pending selection and scroll from an edit, resize or selection change are applied
			// here, at paint time, and then cleared.
			if(_scrollToEdit)
			{
				Select(_scRow, _scCol);
			}
			if(_needToScroll)
			{
				ShowCell(_scRow, _scCol);
			}
			_scrollToEdit = false;
			_needToScroll = false;

            // Column 0 shows 1-based row numbers, with a completed-task image when PercentComplete
            // is exactly 1.
            if(e.Col == 0 && e.Row >= 1)
            {
                bool isInitialized = this.FindInitialized(e.Row);
                string text = string.Empty;
                if(isInitialized)
                {
                    BaseTask task = this.Rows[e.Row].DataSource as BaseTask;
                    int number = this.GetRowNumber(task);
                    if(number != -1)
                    {
                        text = number.ToString();
                        if(task != null && task.PercentComplete == 1)
                        {
                            e.Image = _taskCompletedImage;
                        }
                    }
                }

                e.Text = text;
            }
            // Header cells in data columns show the column caption.
            if(e.Row == 0 && e.Col > 0)
            {
                e.Text = this.Cols[e.Col].Caption;
            }

			BaseTask t = this.Rows[e.Row].DataSource as BaseTask;

            // The grid can draw a cell (its cell label) before it is attached to the view.
            if (this.View != null && this.IsTaskNameColumn(e.Col, t) && e.Row != 0)
            {
                if (t != null && t.Initialized)
                {
                    int level = t.OutlineLevel;
                    // Without a project summary row or grouping, outline level 1 is the top, so it
                    // is reduced to draw top-level tasks flush: with an indent of 16 and level 3
                    // the left margin is 32.
                    if ((!this.View.ShowProjectSummary) && (!this.View.Grouping))
                    {
                        level--;
                    }

                    // Calculate correct image position depending on outline level:
                    e.Style.Margins.Left = Tree.Indent * level;
                    
                    // Summary tasks show a collapsed or expanded glyph; HandleOutlineActions
                    // rebuilds the same rectangle to detect clicks on it.
                    if (t.Summary)
                    {
                        GlyphEnum im = t.IsCollapsed ? GlyphEnum.Collapsed : GlyphEnum.Expanded;
                        e.Image = this.Glyphs.GetIconImage(im, this.GetCellStyleDisplay(e.Row, e.Col));
                    }

                    if (t is GroupTask)
                    {
                        e.Text = t.Name;
                    }
                }
            }
            else
            {
                // Other cells reset the left margin so an indent set on a shared style does not
                // carry over.
                e.Style.Margins.Left = 0;
            }
            base.OnOwnerDrawCell(e);
		}

		protected override void OnAfterEdit(RowColEventArgs e)
		{
			base.OnAfterEdit(e);
			// The edited cell becomes the target for both selection and scrolling on the next
			// paint.
			_scCol = e.Col;
			_scRow = e.Row;
			_scrollToEdit = true;
			_needToScroll = true;
		}

		protected override void OnAfterRowColChange(RangeEventArgs e)
		{
			base.OnAfterRowColChange(e);
            // While an edit's target is pending, later row and column changes do not replace it.
            if (_scrollToEdit) 
                return;
            int r = e.NewRange.r1;
            int c = e.NewRange.c1;
            _needToScroll = false;
            // Only cells in the data area are recorded; during a rebind the cell is recorded but
            // not scrolled to.
            if (c > 0 && r > 0)
            {
                if (!_rebindingGrid)
                {
                    _needToScroll = true;
                }
                _scCol = c;
                _scRow = r;
            }
		}

		protected override void OnBeforeResizeColumn(RowColEventArgs e)
		{
			base.OnBeforeResizeColumn(e);
			this._tempWidths.Clear();
			// Column 0 is never resized along with the others; the other widths are captured only
			// when the resized column lies inside the selection.
			int minCol = this.Selection.LeftCol == 0 ? 1 : this.Selection.LeftCol;
			if (minCol <= e.Col && e.Col <= this.Selection.RightCol)
			{
				for (int i = minCol; i <= this.Selection.RightCol; i++)
				{
					if (i != e.Col)
					{
						_tempWidths.Add(i, this.Cols[i].Width);
					}
				}
			}
		}

		/// <summary>
		/// Resizing one selected column scales the others by the same ratio: 100 to 150 gives a
		/// ratio of 1.5, so a selected column 80 wide becomes 120.
		/// </summary>
		protected override void OnAfterResizeColumn(RowColEventArgs e)
		{
			int width = this.Cols[e.Col].Width;
			base.OnAfterResizeColumn(e);
			if (e.Col > 0)
			{
				float coeff = UpdateColWidth(e.Col);
				foreach (KeyValuePair<int, int> col in _tempWidths)
				{
					this.Cols[col.Key].Width = (int)(col.Value * coeff);
					UpdateColWidth(col.Key);
				}
				_scCol = e.Col;
				_scRow = this.Row;
				// The resized column becomes the target cell, in the current row, to be
				// re-selected on the next paint.
				_scrollToEdit = true;
			}
		}

		protected override void OnAfterResizeRow(RowColEventArgs e)
		{
			// A resize inside the selection is repeated for every selected row, and each task
			// keeps the height in RowHeight so UpdateRowHeights keeps it later.
			if (this.Selection.TopRow <= e.Row && e.Row <= this.Selection.BottomRow)
			{
                int minRow = this.Selection.TopRow;
                for (int i = minRow; i <= this.Selection.BottomRow; i++)
                {
                    RowColEventArgs args = new RowColEventArgs(i, e.Col);
                    base.OnAfterResizeRow(args);

                    if (Rows[i].DataSource is BaseTask)
                    {
                        (Rows[i].DataSource as BaseTask).RowHeight
                            = (Rows[i].Visible) ?
                            this.Rows[i].HeightDisplay : this.Rows[i].Height;
                    }
                }
			} 
			else
			{
				base.OnAfterResizeRow(e);
                if (Rows[e.Row].DataSource is BaseTask)
                {
                    (Rows[e.Row].DataSource as BaseTask).RowHeight
                        = (Rows[e.Row].Visible) ?
                        this.Rows[e.Row].HeightDisplay : this.Rows[e.Row].Height;
                }
			}
			// Row heights can change the chart's header height, so it is recalculated after both
			// paths.
			View.Chart.UpdateHeaderHeight();
		}

		/// <summary>
		/// Moves the matching view column to the dropped position; both indices drop grid column 0
		/// and then skip hidden view columns, as in FillGridStyle.
		/// </summary>
		protected override void OnAfterDragColumn(DragRowColEventArgs e)
		{
			base.OnAfterDragColumn(e);
			_columnReordering = true;
			ColumnCollection columns = View.Columns;
			int col = e.Col - 1; // exclude first column collapsing feature column
			int position = e.Position - 1;			
			for (int i = 0; i < columns.Count; i++)
				if (!columns[i].Visible)
				{
					if (i <= col)
						col++;
					if (i <= position)
						position++;
				}
			BaseColumn c = columns[col];
			// The column is removed and then inserted at the position computed against the list
			// before removal.
			columns.RemoveAt(col);
			columns.Insert(position, c);
			_columnReordering = false;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			// While the chart is shown and the splitter is not being dragged, the grid width
			// follows the view's GridWidth.
			if (this.View != null && this.View.ChartVisible && !this.View.SplitterMovingMode)
				this.Width = this.View.GridWidth;
		}
		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Mouse wheel messages are decoded and sent to OnMouseWheel with the wheel delta, and
			// are not passed to the base window procedure.
			if (m.Msg == WM_MOUSEWHEEL)
			{
				int xPos = Win32.GET_X_LPARAM(m.LParam);
				int yPos = Win32.GET_Y_LPARAM(m.LParam);			
				int zDelta = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
				this.OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, xPos, yPos, zDelta));
				return;
			}
			base.WndProc(ref m);
		}

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // A click over column 0 extends the selection to start at column 0, keeping the
            // current row as the anchor whether the selection runs up or down.
            if (HitTest().Column == 0)
            {
                CellRange range = Selection;
                if (range.r1 == Row)
                    Select(range.r1, 0, range.r2, range.c2, false);
                else
                    Select(range.r2, 0, range.r1, range.c2, false);
            }
        }

        protected override void OnCellButtonClick(RowColEventArgs e)
		{
			base.OnCellButtonClick(e);
			string columnName = Cols[e.Col].Name;
			if (columnName.Length > 0)
			{
				// Only the first visible view column with a matching caption is checked; the four
				// button properties open the matching task form page.
				foreach (BaseColumn c in this.View.Columns)
					if (c.Visible && c.Caption == columnName)
					{
						TaskPropertyColumn baseColumn = c as TaskPropertyColumn;
						if (baseColumn != null)
						{							
							if (baseColumn.Property == TaskProperty.ResourceNames)
							{
								this.View.ShowTaskForm(EditTaskMode.Resources);
								break;
							}
							if (baseColumn.Property == TaskProperty.Predecessors)
							{
								this.View.ShowTaskForm(EditTaskMode.Predecessors);
								break;
							}
							if (baseColumn.Property == TaskProperty.Calendar)
							{
								this.View.ShowTaskForm(EditTaskMode.Calendar);
								break;
							}
							if (baseColumn.Property == TaskProperty.Notes)
							{
								this.View.ShowTaskForm(EditTaskMode.Notes);
								break;
							}
						}
						break;
					}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
            base.OnMouseDown(e);
            // Outline clicks are handled first, then any splitting mode is cancelled.
            this.HandleOutlineActions(e);
            this.View.SplittingTask = false;
		}

		protected override bool SetDataEdit(int row, int col, object data, bool coerce)
		{
			// AllowFireCommand reads true only while the base class stores an edited value, so
			// other code can tell grid edits apart.
			_allowFireCommand = true;
			var res = base.SetDataEdit(row, col, data, coerce);
			_allowFireCommand = false;
			return res;
		}

        protected override void OnStartEdit(RowColEventArgs e)
        {
            base.OnStartEdit(e);

            BaseTask task = this.Rows[e.Row].DataSource as BaseTask;
            if (task != null)
            {
                if (IsTaskColumn(e.Col, TaskProperty.Duration))
                {
                    // Duration cells get the task's own edit mask each time editing starts.
                    this.GetCellRange(e.Row, e.Col).StyleNew.EditMask = task.DurationEditMask;
                }
            }
        }

        /// <summary>
        /// Copies a grid column's width to its view column and returns new width over old: a view
        /// column 100 wide resized to 150 returns 1.5.
        /// </summary>
        private float UpdateColWidth(int col)
		{
			ColumnCollection columns = this.View.Columns;
			int columnIndex = col - 1; // exclude first column collapsing feature column
			for (int i = 0; i <= columnIndex; i++)
				if (!columns[i].Visible)
					columnIndex++;
			float coeff = (float)this.Cols[col].Width / (float)columns[columnIndex].Width;
			columns[columnIndex].Width = this.Cols[col].Width;
			return coeff;
		}

        /// <summary>
        /// A left click on the collapse glyph of a summary task in the outline column toggles its
        /// collapsed state; the cell is repainted after any left click on such a summary cell.
        /// </summary>
        private void HandleOutlineActions(MouseEventArgs e)
        {
            HitTestInfo hti = this.HitTest(e.X, e.Y);
            if (hti.Row < 0) return;
            Task t = this.Rows[hti.Row].DataSource as Task;
            if (hti.Column < 0 || !IsTaskNameColumn(hti.Column, t))
            {
                return;
            }
            Rectangle rc = this.GetCellRectDisplay(hti.Row, hti.Column);

            if (t != null && t.Summary && e.Button == MouseButtons.Left)
            {
                int level = t.OutlineLevel;
                if ((!this.View.ShowProjectSummary) && (!this.View.Grouping)) --level;
                CellStyle s = this.GetCellStyleDisplay(hti.Row, hti.Column);
                Margins m = s.Margins;
                // Calculate correct image position depending on outline level:
                m.Left = Tree.Indent * level;
                Rectangle gridRect = C1.Win.FlexGrid.Util.Styles.StyleContext.InnerRect(rc, m, this.RightToLeft == RightToLeft.Yes);

                GlyphEnum im = t.IsCollapsed ? GlyphEnum.Collapsed : GlyphEnum.Expanded;
                Image img = this.Glyphs.GetIconImage(im, s);
                if (s.GetImageRectangle(gridRect, img).Contains(e.X, e.Y))
                {
                    TaskCollection tasks = View.Tasks;
                    // With an active sort and no grouping, tasks are re-sorted before the toggle,
                    // inside paired begin and end calls.
                    if (tasks.CurrentComparer != null && !View.Grouping)
                    {
                        View.BeginSort();
                        View.BeginUpdate(true);
                        tasks.SortInternal();
                        View.EndSort();
                        View.EndUpdate();
                    }
                    t.IsCollapsed = !t.IsCollapsed;

                    // The collapse change is pushed to the view and the chart headers rebuilt,
                    // with chart scroll adjustment skipped this time.
                    View.UpdateCollapseStatus();
                    View.IgnoreChartScrollingAdjust();
                    View.Chart.InitHeaderInfo();
                }
                this.Invalidate(hti.Row, hti.Column);
            }
        }

        /// <summary>
        /// A non-empty OutlineColumn option names the outline column by caption; otherwise group
        /// tasks use the group column and all others use the Name column.
        /// </summary>
        bool IsTaskNameColumn(int columnIndex, BaseTask task = null)
		{
            if (!string.IsNullOrWhiteSpace(View.Options.OutlineColumn))
            {
                return this.Cols[columnIndex].Caption == View.Options.OutlineColumn;
            }

			if (task is GroupTask)
				return IsTaskGroupColumn(columnIndex);
			else
				return IsTaskColumn(columnIndex, TaskProperty.Name);
		}

		private bool IsTaskGroupColumn(int columnIndex)
		{
			// With no group column set, group tasks use the Name column like other tasks.
			if (String.IsNullOrEmpty(View.GroupColumn))
				return IsTaskColumn(columnIndex, TaskProperty.Name);
			else
				return this.Cols[columnIndex].Caption == View.GroupColumn;
		}

		/// <summary>
		/// Column 0 never matches; otherwise any view column of the given property with the same
		/// caption matches, whether visible or not.
		/// </summary>
		private bool IsTaskColumn(int columnIndex, TaskProperty prop)
		{
			string curColumnName = Cols[columnIndex].Caption;
			if (columnIndex > 0 && this.View != null)
			{
				foreach (BaseColumn bc in this.View.Columns)
				{
					TaskPropertyColumn tbc = bc as TaskPropertyColumn;
					if (tbc != null && curColumnName == tbc.Caption && tbc.Property == prop)
						return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Project summary is row 0; other tasks, or the task a wrapper holds, are numbered by
		/// their 1-based position in the view's task list: index 4 gives 5, and -1 when not found.
		/// </summary>
		private int GetRowNumber(BaseTask task)
		{
			int result = -1;
			if (task == this.View.ProjectSummary)
			{
				result = 0;
			}
			else
			{
				Task t = task as Task;
				if (t == null)
					t = (task as TaskWrapper).WrappedTask;
				result = this.View.Tasks.InnerListIndexOf(t);
				if (result != -1)
					result += 1;
			}
			return result;	
		}

	}
}
