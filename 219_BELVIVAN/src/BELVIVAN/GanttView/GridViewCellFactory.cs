/*
 * Chooses, builds and styles the WPF element shown in each cell of the Gantt view's task grid, and
 * keeps recycled cells in step with their rows. GetCellContentType picks a collapsible name
 * element for summary and group rows and a text-plus-button element for five bound columns.
 * CreateCellContent, BindCellContent and PrepareCell all pass through DrawContent. DrawContent
 * builds row-header content (error icon, completion tick, row number) or hands data cells to
 * DrawCellContent. DrawCellContent creates custom content when bind is false and rebinds a reused
 * element when it is true, then applies fonts, colours and field styles to the hosting
 * GridCellView.
 */
using System;
using System.Linq;
using System.Windows;
using BELVIVAN.Grid;
using BELVIVAN.Core;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Data;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Overrides the grid's cell factory hooks so task rows get custom content and per-task
    /// styling.
    /// </summary>
    internal class GridViewCellFactory : GridCellFactory
    {

        /// <summary>
        /// Shared by every factory instance and filled lazily by GetErrorImage, so the resource
        /// stream is opened at most once per process.
        /// </summary>
        private static BitmapImage _imgError;

        /// <summary>
        /// Only data cells get custom types; headers and all other columns fall back to the base
        /// type. The returned type comes back later as cellContentType in CreateCellContent.
        /// </summary>
        public override object GetCellContentType(GridCellType cellType, GridCellRange rng)
        {
            if (cellType == GridCellType.Cell)
            {
                var task = Util.GetRowBaseTask(Grid.Rows[rng.Row]);
                // The same summary test is repeated in DrawCellContent. The two must agree,
                // because that method casts a reused element to the type chosen here.
                bool isSummary = task.Summary || task is GroupTask;
                GridColumn column = Grid.Columns[rng.Column];
                if (column.Binding == "Name" && isSummary)
                {
                    return typeof(CollapsibleNameContent);
                }

                // These five bindings must match the ButtonCellContent cases of the switch in
                // DrawCellContent, which casts reused content to ButtonCellContent for exactly
                // these names.
                if (new string[] { "GridPercent", "ResourceNames", "GridPredecessors", "Calendar", "Notes" }.ContainsAny(column.Binding))
                {
                    return typeof(ButtonCellContent);
                }
            }
            return base.GetCellContentType(cellType, rng);
        }
        /// <summary>
        /// Runs when a cell's content is reused for a row. The base binding runs first, then
        /// DrawContent with bind true pushes the new row's task into the custom element.
        /// </summary>
        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            base.BindCellContent(cellType, range, cellContent);
            // No cell is passed here, so DrawCellContent locates the hosting GridCellView through
            // the content's Parent.
            DrawContent(cellType, range, null, cellContent, true);
        }
        /// <summary>
        /// Header foregrounds follow the view. Data cells are redrawn with bind true and the cell
        /// itself, so DrawCellContent starts from cell.Content.
        /// </summary>
        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, range, cell, internalBorders);

            if (cellType == GridCellType.ColumnHeader)
            {
                cell.Foreground = (Grid as GridView).View.ActualViewHeaderForeground;
            }

            if (cellType == GridCellType.Cell)
            {
                DrawContent(cellType, range, cell, null, true);
            }
        }

        /// <summary>
        /// bind is false here, so DrawCellContent wraps the base element in new custom content
        /// where needed. The element it returns replaces the base one.
        /// </summary>
        public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange rng, object cellContentType)
        {
            var ce = base.CreateCellContent(cellType, rng, cellContentType);
            return DrawContent(cellType, rng, null, ce);
        }
        /// <summary>
        /// Searches the manifest resources of the assembly that defines RenvaLin for the first name
        /// ending in ErrorIcon.png. If none matches, the image is left uninitialised but non-null,
        /// so the search is not repeated.
        /// </summary>
        private BitmapImage GetErrorImage()
        {
            if (_imgError == null)
            {
                _imgError = new BitmapImage();
                var asm = typeof(RenvaLin).Assembly;
                foreach (var s in asm.GetManifestResourceNames())
                {
                    if (s.EndsWith("ErrorIcon.png"))
                    {
                        _imgError.BeginInit();
                        _imgError.StreamSource = asm.GetManifestResourceStream(s);
                        _imgError.EndInit();
                        break;
                    }
                }
            }
            return _imgError;
        }

        public FrameworkElement DrawContent(GridCellType cellType, GridCellRange rng, GridCellView cell, FrameworkElement rootEl, bool bind = false)
        {
            if (cellType == GridCellType.RowHeader)
            {
                var task = Util.GetRowBaseTask(Grid.Rows[rng.Row]);
                var gridView = Grid as GridView;
                // A StackPanel from an earlier pass is reused. Any other element is replaced by a
                // new horizontal panel.
                var sp = rootEl as StackPanel;
                if ((rootEl is StackPanel) == false)
                {
                    sp = new StackPanel();
                    sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                }
                var retVal = sp;
                // Accumulates the width the header needs. For example: icon 20, plus a 12-wide
                // tick + 10, plus a 14-wide number "12" + 10, gives 66.
                double dw = 0;
                // Clearing stops a recycled header from stacking a second icon, tick or number on
                // top of the old ones.
                retVal.Children.Clear();
                // The error icon and tooltip appear only in the first row-header column.
                if (rng.Column == 0)
                {
                    var s = task?.ErrorMessage;
                    if (!string.IsNullOrEmpty(s))
                    {
                        var border = new Border();
                        var img = new Image()
                        {
                            Stretch = Stretch.None,
                            Margin = new Thickness(1),
                            Source = GetErrorImage()
                        };
                        border.Child = img;
                        retVal.Children.Add(border);
                        // The tooltip sits on the whole panel, so hovering anywhere in the header
                        // shows the message.
                        retVal.ToolTip = s;
                        dw += 20;
                    }
                }

                // PercentComplete is a fraction (GridPercent formats it with P0), so 1 means fully
                // complete.
                if (task !=null && task.PercentComplete == 1)
                {
                    // Complete tick
                    var tb = new TextBlock()
                    {
                        Text = "\u2714",
                        FontSize = 12d,
                        FontFamily = new FontFamily("Segoe UI Symbol"),
                        Foreground = Brushes.ForestGreen,
                        VerticalAlignment = gridView.TextVerticalAlignment
                    };
                    retVal.Children.Add(tb);
                    dw += Util.MeasureTextSize(tb.Text, tb.FontFamily, tb.FontSize, tb.FontWeight).Width + 10;
                }
                // Row Number
                var tbNumber = new TextBlock() {
                    VerticalAlignment = gridView.TextVerticalAlignment,
                    TextAlignment = TextAlignment.Center,
                    Margin = new Thickness(1)
                };
                // GetRowNumber returns -1 when the task is not found, which leaves the number
                // blank.
                var index = GetRowNumber(task, gridView.View);
                tbNumber.Text = index != -1 ? index.ToString() : "";
                if (gridView.RowHeaderForeground != null)
                {
                    tbNumber.Foreground = gridView.RowHeaderForeground;
                }
                dw += Util.MeasureTextSize(tbNumber.Text, tbNumber.FontFamily, tbNumber.FontSize, tbNumber.FontWeight).Width + 10;
                retVal.Children.Add(tbNumber);
                // The header column only ever widens, so it settles at the widest row drawn so far
                // and never shrinks back.
                if (gridView.RowHeaders.Columns[0].ActualWidth < dw)
                {
                    gridView.RowHeaders.Columns[0].Width = new GridLength(dw);
                }
                // From PrepareCell the panel becomes the cell's content directly, with the cell
                // border removed.
                if (cell != null)
                {
                    cell.BorderThickness = new Thickness(0);
                    cell.Content = retVal;
                }
                return retVal;
            }
            else if (cellType == GridCellType.Cell)
            {
                return DrawCellContent(rng, rootEl, cell, bind);
            }
            // Column headers and other cell types pass through unchanged.
            return rootEl;
        }

        /// <summary>
        /// The project summary is row 0. Other tasks are unwrapped from TaskWrapper if needed, then
        /// numbered 1-based by their inner-list position, so the task at inner index 2 shows 3.
        /// </summary>
        private int GetRowNumber(BaseTask task, RenvaLin view)
        {
            int index = -1;
            if (task == view.ProjectSummary)
            {
                index = 0;
            }
            else
            {
                
                var originalTask = task as Task;
                if (originalTask == null)
                {
                    originalTask = (task as TaskWrapper)?.WrappedTask;
                }
                index = view.Tasks.InnerListIndexOf(originalTask);
                if (index != -1)
                {
                    index++;
                }
            }
            return index;
        }
        public FrameworkElement DrawCellContent(GridCellRange rng, FrameworkElement rootEl, GridCellView cell, bool bind = false)
        {
            var gridView = Grid as GridView;
            
            var task = Util.GetRowBaseTask(gridView.Rows[rng.Row]);
            var col = Grid.Columns[rng.Column];
            
            // From PrepareCell no element is passed, so the cell's current content is styled
            // instead.
            if (rootEl == null)
            {
                rootEl = cell?.Content;
            }
            // The margin is reset before the switch so a recycled element does not keep an old
            // row's indent. Only the Name case sets it again.
            rootEl.Margin = new Thickness(0, 0, 0, 0);

            bool isSummary = task.Summary || task is GroupTask;
            switch (col.Binding)
            {
                case "GridPercent":
                    var tb = rootEl as TextBlock;
                    if (tb != null)
                    {
                        tb.TextAlignment = TextAlignment.Right;
                        // P0 shows the fraction as a whole percentage: 0.456 shows as about 46%,
                        // in a form that depends on culture.
                        tb.Text = task.PercentComplete.ToString("P0");
                    }
                    break;
                case "ResourceNames":
                    // When binding, the reused ButtonCellContent gets the row and the dialog mode
                    // for this column. Otherwise the base TextBlock is wrapped, and its text is
                    // filled only when Bind runs later.
                    if (bind)
                    {
                        (rootEl as ButtonCellContent).Bind(rng.Row, col, EditTaskMode.Resources);
                    }
                    else
                    {
                        rootEl = new ButtonCellContent(gridView, rootEl as TextBlock);
                    }
                    break;
                case "GridPredecessors":
                    if (bind)
                    {
                        (rootEl as ButtonCellContent).Bind(rng.Row, col, EditTaskMode.Predecessors);
                    }
                    else
                    {
                        rootEl = new ButtonCellContent(gridView, rootEl as TextBlock);
                    }
                    break;
                case "Calendar":
                    if (bind)
                    {
                        (rootEl as ButtonCellContent).Bind(rng.Row, col, EditTaskMode.Calendar);
                    }
                    else
                    {
                        rootEl = new ButtonCellContent(gridView, rootEl as TextBlock);
                    }
                    break;
                case "Notes":
                    if (bind)
                    {
                        (rootEl as ButtonCellContent).Bind(rng.Row, col, EditTaskMode.Notes);
                    }
                    else
                    {
                        rootEl = new ButtonCellContent(gridView, rootEl as TextBlock);
                    }
                    break;
                case "Name":
                    // Non-summary Name cells keep the base TextBlock but still receive the indent
                    // below.
                    if (isSummary)
                    {
                        if (bind)
                        {
                            var nameContent = rootEl as CollapsibleNameContent;
                            if (rootEl is CollapsibleNameContent)
                            {
                                nameContent.Bind(rng.Row);
                            }
                        }
                        else
                        {
                            rootEl = new CollapsibleNameContent(gridView, rng.Row, rootEl as TextBlock);
                        }
                    }                    
                    // With neither project summary nor grouping shown, level-1 tasks sit flush.
                    // For example, OutlineLevel 3 with TreeIndent 16 gives 32 px in that mode and
                    // 48 px otherwise.
                    int indent = !gridView.View.ShowProjectSummary && !gridView.View.Grouping ? task.OutlineLevel - 1: task.OutlineLevel;
                    rootEl.Margin = new System.Windows.Thickness(indent * gridView.TreeIndent, 0, 0, 0);
                    break;
                default:
                    break;
            }
            var styles = task.FieldStyles;
            // Decorations are cleared first so a recycled TextBlock does not keep underline or
            // strikethrough from another row's field style. Only a matching style sets them again.
            var tb2 = rootEl as TextBlock;
            if (tb2 != null)
            {
                tb2.TextDecorations = null;
            }
            var view = gridView.View;
            if (cell == null)
            {
                // Fresh content from CreateCellContent may have no parent yet. In that case no
                // cell-level styling is applied on this pass.
                cell = rootEl.Parent as GridCellView;
            }
            if (cell != null)
            {
                // A cell counts as selected if the grid selection covers it or its row is the
                // view's selected task row.
                bool isSel = Grid.Selection != null && Grid.Selection.Contains(rng) || rng.Row == view.SelectedTaskIndex;
                var projectSummary = view.ProjectSummary;
                cell.FontFamily = view.FontFamily;
                cell.FontSize = view.FontSize;
                cell.FontWeight = view.FontWeight;
                cell.Background = view.Background;
                // Foreground precedence: selection highlight first, then the grid's own foreground
                // when the view's grid fore colour is set, else the view foreground.
                cell.Foreground = isSel ? view.HighlightForeColor : view.ShouldSerializeGridForeColor() ? Grid.Foreground : view.Foreground;
                // Group rows take the group font and back colour. Summary and project-summary rows
                // take the summary font but keep the view background.
                if (task is GroupTask || task.Summary || task.Equals(projectSummary))
                {
                    cell.FontFamily = task is GroupTask ? view.GroupFontFamily : view.SummaryFontFamily;
                    cell.FontSize = task is GroupTask ? view.GroupFontSize : view.SummaryFontSize;
                    cell.FontWeight = task is GroupTask ? view.GroupFontWeight : view.SummaryFontWeight;
                    cell.Background = task is GroupTask ? view.GroupBackColor : view.Background;
                }
                // Inactive tasks turn grey even when selected, unless a matching field style below
                // sets the colour again.
                if (task.Inactive)
                {
                    cell.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                }
                // Field styles are applied last, so they override the summary, group and inactive
                // styling. Selected cells still keep the highlight foreground.
                if (styles.Count > 0)
                {
                    var style = GetCurrentFieldStyle(col.ColumnName, styles);
                    if (style != null)
                    {
                        cell.Background = new System.Windows.Media.SolidColorBrush(style.BackgroundColor);
                        cell.Foreground = isSel ? view.HighlightForeColor : new System.Windows.Media.SolidColorBrush(style.ForegroundColor);
                        cell.FontFamily = style.FontFamily;
                        cell.FontStyle = style.FontStyle;
                        cell.FontWeight = style.FontWeight;
                        cell.FontSize = style.FontSize;
                        TextBlock tb4 = rootEl as TextBlock;
                        if (tb4 != null)
                        {
                            tb4.TextDecorations = style.TextDecorations;
                        }
                    }
                }
            }
            return rootEl;
        }

        /// <summary>
        /// Walks from the last style to the first, so the most recently added match wins, and a
        /// TaskField.Text style matches every column. For example, with styles [A for "Name", B for
        /// "Start"] and column "Name", i=1 skips B and i=0 returns A.
        /// </summary>
        private FieldStyle GetCurrentFieldStyle(string columnName, FieldStyleCollection fieldStyles)
        {
            for (int i = (fieldStyles.Count - 1); i >= 0; i--)
            {
                FieldStyle fs = fieldStyles[i];
                if (fs.Field == TaskField.Text || fs.FieldName.Equals(columnName))
                {
                    return fs;
                }
            }
            return null;
        }
        /// <summary>
        /// Copies fonts and brushes so the new TextBlock inside ButtonCellContent looks like the
        /// base element it replaces.
        /// </summary>
        static void ApplyCellStyle(TextBlock target, TextBlock source)
        {
            target.FontFamily = source.FontFamily;
            target.FontSize = source.FontSize;
            target.FontWeight = source.FontWeight;
            target.Background = source.Background;
            target.Foreground = source.Foreground;
        }

        /// <summary>
        /// Sets the same brushes and fonts as the field-style branch of DrawCellContent, but with
        /// no selection check.
        /// </summary>
        private void UpdataFieldStyles(FrameworkElement el, FieldStyle style)
        {
            var cell = (el ?? el.Parent) as GridCellView;
            if (cell != null)
            {
                cell.Background = new System.Windows.Media.SolidColorBrush(style.BackgroundColor);
                cell.Foreground = new System.Windows.Media.SolidColorBrush(style.ForegroundColor);
                cell.FontFamily = style.FontFamily;
                cell.FontStyle = style.FontStyle;
                cell.FontWeight = style.FontWeight;
                cell.FontSize = style.FontSize;
            }
        }

        /// <summary>
        /// A three-column grid: the expand/collapse glyph at auto width, a 5-pixel gap, then the
        /// name TextBlock filling the rest.
        /// </summary>
        private class CollapsibleNameContent : System.Windows.Controls.Grid
        {
            GridView _gridView;
            TextBlock _sign, _tbName;
            int _row;
            
            public CollapsibleNameContent(GridView gridView, int row, TextBlock rootEl)
            {
                _gridView = gridView;
                var task = Util.GetRowBaseTask(gridView.Rows[row]);
                _sign = new TextBlock();
                _tbName = rootEl;
                _sign.VerticalAlignment = gridView.TextVerticalAlignment;
                // The glyph's colour is bound to the grid's Foreground, so it follows later
                // changes to the grid colour.
                _sign.SetBinding(TextBlock.ForegroundProperty, new Binding().From(gridView, x => x.Foreground));
                _sign.FontFamily = new System.Windows.Media.FontFamily("Segoe UI Symbol");
                _sign.FontSize = 16;
                // One glyph is shown for a collapsed task and another for an expanded one. The
                // same choice is repeated in Bind and in the click handler.
                _sign.Text = task.IsCollapsed ? "\u229E" : "\u229F";

                var col1 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) };
                var col2 = new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Pixel) };
                var col3 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
                ColumnDefinitions.Add(col1);
                ColumnDefinitions.Add(col2);
                ColumnDefinitions.Add(col3);
                _tbName.Text = task.Name;
                Children.Add(rootEl);
                Children.Add(_sign);
                SetColumn(_sign, 0);
                SetColumn(rootEl, 2);

            }
            /// <summary>
            /// Refreshes the name and glyph for the row this element now shows. Removing the
            /// handler before adding it keeps exactly one subscription however often Bind runs, and
            /// the glyph only responds to clicks after the first Bind.
            /// </summary>
            public void Bind(int row)
            {
                var task = Util.GetRowBaseTask(_gridView.Rows[row]);
                _tbName.Text = task.Name;
                _sign.Text = task.IsCollapsed ? "\u229E" : "\u229F";
                _row = row;
                _sign.MouseDown -= _sign_MouseDown;
                _sign.MouseDown += _sign_MouseDown;
            }

            /// <summary>
            /// Toggles the collapsed state of the task on the stored row and updates the glyph at
            /// once. Marking the event handled stops it from bubbling up to the grid.
            /// </summary>
            void _sign_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                var task = Util.GetRowBaseTask(_gridView.Rows[_row]);
                task.IsCollapsed = !task.IsCollapsed;
                _sign.Text = task.IsCollapsed ? "\u229E" : "\u229F"; ;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Text and a right-aligned "..." button share one grid cell, so the button overlays the
        /// text's right edge.
        /// </summary>
        private class ButtonCellContent : System.Windows.Controls.Grid
        {
            GridView _gridView;
            Button _btn;
            int _row;
            TextBlock _textBlock;
            public ButtonCellContent(GridView gridView, TextBlock rootEl)
            {
                _gridView = gridView;
                _btn = new Button();
                _btn.Content = "...";
                _btn.HorizontalAlignment = HorizontalAlignment.Right;
                _textBlock = new TextBlock(); 
                ApplyCellStyle(_textBlock, rootEl);
                this.Children.Clear();
                this.Children.Add(_textBlock);
                this.Children.Add(_btn);
            }

            /// <summary>
            /// Each Bind replaces the button's command with one capturing this column's dialog
            /// mode. The text comes from the task property named by the column binding.
            /// </summary>
            public void Bind(int row, GridColumn col, EditTaskMode editTaskMode)
            {
                _row = row;
                var task = Util.GetRowBaseTask(_gridView.Rows[row]);
                _textBlock.Text = task.GetPropertyValue<string>(col.Binding);
                _btn.Command = new GanttViewCommand(() => {
                    _gridView.View.ShowTaskInfoDialog(editTaskMode);
                });
                _btn.Click -= _btn_Click;
                _btn.Click += _btn_Click;
            }

            /// <summary>
            /// WPF raises Click before running the button's Command, so the clicked row is selected
            /// in the current column before the task dialog opens.
            /// </summary>
            void _btn_Click(object sender, RoutedEventArgs e)
            {
                _gridView.Select(_row, _gridView.Col, true, false);
            }
        }
    }
}
