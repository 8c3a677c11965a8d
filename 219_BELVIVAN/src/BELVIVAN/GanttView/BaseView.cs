/*
 * Provides a FlexGrid-based base for the Gantt views: it binds to a parent RenvaLin for row
 * heights, keyboard shortcuts and chart settings, and builds sized, non-interactive copies of
 * itself for printing. AttachGanttView must run before keyboard input or cloning, because both use
 * the stored view. GetClone creates a new instance of the concrete type, copies writable
 * properties and row and column settings by reflection, then sizes and scrolls the copy so only
 * the requested cell range shows. The width and height helpers sum the actual sizes of headers and
 * cells.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Grid;
using System.ComponentModel;
using System.Xml.Serialization;

using System.Reflection;

namespace BELVIVAN.GanttView
{
    public abstract class BaseView : FlexGrid
    {
        /// <summary>
        /// Parent set by AttachGanttView; it is null until then, so the shortcut handler and
        /// GetClone depend on that call having run.
        /// </summary>
        private RenvaLin _view;
        /// <summary>
        /// Marks a print clone; it must be set before AttachGanttView so the clone gets no keyboard
        /// shortcut handler.
        /// </summary>
        internal bool _isPrint;

        internal BaseView()
        {
            this.CellPadding = new Thickness(2, 0, 2, 0);
            this.ShowSelectionMenu = false;
            this.ColumnOptionsMenuVisibility = GridColumnOptionsMenuVisibility.Never;
        }

        #region properties
        /// <summary>
        /// Gets/Sets Currently selected row.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Row
        {
            // Returns -1 when nothing is selected, so callers can tell that case from row 0.
            get
            {
                if (Selection == null) return -1;
                return Selection.Row;
            }
            set
            {
                // Selects only when the row changes, keeping the current column, so setting the
                // same value does not select again.
                if (value != Row)
                    Select(value, Col, true, false);
            }
        }

        /// <summary>
        /// Gets Col of the current GridView instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Col
        {
            get
            {
                if (Selection == null) return -1;
                return Selection.Column;
            }
            set
            {
                // Mirrors the Row setter: the current row is kept and only a different column
                // triggers a new selection.
                if (value != Col)
                    Select(Row, value, true, false);
            }
        }
        #endregion properties

        internal virtual void AttachGanttView(RenvaLin view)
        {
            _view = view;
            // Raises MinRowHeight to the view's default but never lowers it, so a larger minimum
            // already set is kept.
            if (MinRowHeight < _view.DefaultRowHeight)
                MinRowHeight = _view.DefaultRowHeight;
            ColumnHeaders.Rows.MinSize = _view.DefaultRowHeight;
            if (!_isPrint)
                AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnKeyDownEvent));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Returns before the base handler, so the grid takes no action of its own on Delete.
            if (e.Key == Key.Delete)
                return;

            base.OnKeyDown(e);
        }

        private void OnKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Equals requires Control alone, so Ctrl+Shift+Z or similar combinations are not
            // treated as shortcuts.
            if (Keyboard.Modifiers.Equals(ModifierKeys.Control))
            {
                switch (e.Key)
                {
                    case Key.Z: _view.ClickButton(CommandButton.Undo); break;
                    case Key.Y: _view.ClickButton(CommandButton.Redo); break;
                    case Key.OemQuestion: case Key.Divide: _view.ZoomIn(); break;
                    case Key.Multiply: _view.ZoomOut(); break;

                }
            }
        }

        /// <summary>
        /// Copies every public writable, non-indexed property from source to target; target should
        /// have source's runtime type, or SetValue fails and is ignored.
        /// </summary>
        private void CopyPropertyValues(object source, object target)
        {
            PropertyInfo[] ps = source.GetType().GetProperties();
            foreach (PropertyInfo p in ps)
            {
                // Skips read-only and indexed properties, plus the named ones GetClone sets itself
                // or that tie the grid to its data, so the copy does not share them.
                if (!p.CanWrite || p.GetIndexParameters().Length != 0 ||
                    p.Name == "Name" ||
                    p.Name == "Resources" ||
                    p.Name == "ItemsSource" ||
                    p.Name == "Selection" ||
                    p.Name == "DataCollection" ||
                    p.Name == "Adapter" ||
                    p.Name == "CellFactory")
                    continue;
                // Each property is set in its own try, so one that throws does not stop the rest
                // from being copied.
                try
                {
                    p.SetValue(target, p.GetValue(source, null), null);
                }
                catch
                {
                    //Ignore the cloning error
                }
            }

        }

        /// <summary>
        /// Returns a detached, sized copy of the grid that shows only cloneRange, for printing.
        /// </summary>
        public FrameworkElement GetClone(GridCellRange cloneRange)
        {
            // build the visual tree for the cone
            BaseView bv = (BaseView)Activator.CreateInstance(this.GetType());
            // Must precede AttachGanttView so the clone skips the keyboard handler.
            bv._isPrint = true;

            bv.AttachGanttView(_view);

            var gc = bv as GanttChartView;
            if (gc != null)
            {
                // A chart clone takes the parent chart's start and day width so its bars line up
                // with the on-screen chart.
                gc._minSt = _view.Chart._minSt;
                gc.DayWidth = _view.Chart.DayWidth;
            }

            // The template is applied before the properties are copied, so the copy works on a
            // fully built clone.
            bv.ApplyTemplate();

            CopyPropertyValues(this, bv);

            // These three are excluded from the reflection copy and set here: items are shared, a
            // fresh cell factory fits the view type, and the name gets a unique hex suffix.
            bv.ItemsSource = this.ItemsSource;
            bv.CellFactory = (this is GridView) ? (GridCellFactory)new GridViewCellFactory() : (GridCellFactory)new ChartViewCellFactory();
            bv.Name = string.Format("{0}_{1:x}", Name, bv.GetHashCode());

            // hack: copy the rows/cols (the Clone() methods fail)
            CloneRows(bv.Rows, this.Rows);
            // Only indexes present in both collections are copied; extra rows or columns on either
            // side are left alone.
            CloneColumns(bv.Columns, this.Columns);

            // hide the scroll-bars to prevent re-layout
            bv.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            // Hidden scroll bars keep the clone at the exact width and height computed below.
            bv.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            // selection border not needed
            bv.CursorBackground = null;
            // Clearing these brushes keeps selection highlighting out of the clone.
            bv.SelectionBackground = null;
            bv.ColumnHeaderSelectedBackground = null;
            bv.RowHeaderSelectedBackground = null;

            bv.ShowMarquee = false;

            double w = 0;
            // calc element dimensions from scroll-view positions and viewport dimensions
            if ((bv.HeadersVisibility & GridHeadersVisibility.Row) != 0)
            {
                w += GetTotalWidth(bv.RowHeaders.Columns);
            }

            if (Columns.Count > 0)
            {
                // Starts at the later of FrozenColumns and the range start; with FrozenColumns 2
                // and a range of columns 0 to 4, only columns 2, 3 and 4 add width.
                for (int c = Math.Max(FrozenColumns, cloneRange.Column); c <= cloneRange.Column2; c++)
                {
                    w += (double)this.Columns[c].ActualWidth;
                }
            }

            double h = 0;
            Point p = new Point();

            if ((bv.HeadersVisibility & GridHeadersVisibility.Column) != 0)
            {
                h += GetTotalHeight(bv.ColumnHeaders.Rows);
            }

            if (Rows.Count > 0)
            {
                // Rows follow the same rule as columns: frozen rows before the range start add no
                // height.
                for (int r = Math.Max(FrozenRows, cloneRange.Row); r <= cloneRange.Row2; r++)
                {
                    h += this.Rows[r].ActualHeight;
                }
            }

            bv.Width = w;
            bv.Height = h;

            // clip the viewport at the page dimensions
            bv.Arrange(new Rect(0, 0, bv.Width, bv.Height));

            // When row 0 lies outside the range, the scroll position is reset first, then replaced
            // by the range offset below.
            if (!cloneRange.ContainsRow(0))
                bv.ScrollPosition = new Point(0, 0);

            // The negative offset of the range's top-left cell scrolls the clone so that cell sits
            // at the origin.
            p = GetRangeLeftPos(cloneRange);
            bv.ScrollPosition = p;
            bv.VerticalAlignment = VerticalAlignment.Top;
            bv.HorizontalAlignment = HorizontalAlignment.Left;
            bv.UpdateLayout();

            return bv;
        }

        /// <summary>
        /// Copies the settings of each source row onto the target row at the same index.
        /// </summary>
        private void CloneRows(BELVIVAN.Grid.GridRowCollection target, BELVIVAN.Grid.GridRowCollection source)
        {
            for (int r = 0; r < source.Count && r < target.Count; r++)
            {
                CopyPropertyValues(source[r], target[r]);
            }
        }
        private void CloneColumns(BELVIVAN.Grid.GridColumnCollection target, BELVIVAN.Grid.GridColumnCollection source)
        {
            for (int r = 0; r < source.Count && r < target.Count; r++)
            {
                CopyPropertyValues(source[r], target[r]);
            }
        }

        #region GetTotalDimension
        private double GetTotalWidth(GridColumnCollection columns)
        {
            double total = 0;
            foreach (var column in columns)
            {
                total += column.ActualWidth;
            }

            return total;
        }

        private double GetTotalHeight(GridRowCollection rows)
        {
            double total = 0;
            foreach (var row in rows)
            {
                total += row.ActualHeight;
            }

            return total;
        }
        #endregion GetTotalDimension

        /// <summary>
        /// Sums the heights of rows above and the widths of columns left of the range; with rows of
        /// 20 and 25, range.Row 2, range.Column 1 and a first column of 100, it returns (-100,
        /// -45).
        /// </summary>
        private Point GetRangeLeftPos(GridCellRange range)
        {
            double h = 0;
            for (int r = 0; r < range.Row; r++)
                h += Rows[r].ActualHeight;
            double w = 0;
            for (int c = 0; c < range.Column; c++)
                w += Columns[c].ActualWidth;

            return new Point(-w, -h);
        }

        /// <summary>
        /// Gets a value specifying the width of a range of cells in the control.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public double GetWidthByCellRange(GridCellRange range)
        {
            // Uses the same rule as GetClone: row-header width plus columns from the later of
            // FrozenColumns and range.Column up to range.Column2.
            double w = 0;
            // calc element dimensions from scroll-view positions and viewport dimensions
            if ((HeadersVisibility & GridHeadersVisibility.Row) != 0)
            {
                w += GetTotalWidth(RowHeaders.Columns);
            }

            if (Columns.Count > 0)
            {
                for (int c = Math.Max(FrozenColumns, range.Column); c <= range.Column2; c++)
                {
                    w += (double)this.Columns[c].ActualWidth;
                }
            }

            return w;
        }

        /// <summary>
        /// Gets a total width of the flexgrid
        /// </summary>
        public double TotalWidth
        {
            get
            {
                // The range spans all rows and columns; an empty column collection is caught by
                // the Count check, so the loop does not run.
                GridCellRange wholeRange = new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);

                double w = 0;
                // calc element dimensions from scroll-view positions and viewport dimensions
                if ((HeadersVisibility & GridHeadersVisibility.Row) != 0)
                {
                    w += GetTotalWidth(RowHeaders.Columns);
                }

                if (Columns.Count > 0)
                {
                    for (int c = Math.Max(FrozenColumns, wholeRange.Column); c <= wholeRange.Column2; c++)
                    {
                        w += (double)this.Columns[c].ActualWidth;
                    }
                }

                return w;
            }
        }

        /// <summary>
        /// Gets a total height of the flexgrid
        /// </summary>
        public double TotalHeight
        {
            get
            {
                // With no rows, Row2 is -1 and the Count check skips the loop, leaving only the
                // header height.
                GridCellRange wholeRange = new GridCellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
                double h = 0;

                if ((HeadersVisibility & GridHeadersVisibility.Column) != 0)
                {
                    h += GetTotalHeight(ColumnHeaders.Rows);
                }

                if (Rows.Count > 0)
                {
                    for (int r = Math.Max(FrozenRows, wholeRange.Row); r <= wholeRange.Row2; r++)
                    {
                        h += (double)this.Rows[r].ActualHeight;
                    }
                }

                return h;
            }
        }

        /// <summary>
        /// Gets a parent <see cref="RenvaLin"/> of the current <see cref="BaseView"/>.
        /// </summary>
        public RenvaLin View
        {
            get { return _view; }
        }


        #region Invalidate
            /// <summary>
            /// Refreshes the whole grid; the overload below passes a range to redraw only those
            /// cells.
            /// </summary>
            internal void Invalidate()
            {
                Refresh();
            }

            internal void Invalidate(GridCellRange r)
            {
                Refresh(null, r);
            }
        #endregion
    }
}
