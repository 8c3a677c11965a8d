/*
 * Arranges dashboard item containers in a TableLayoutPanel grid, with most ILayout members passed
 * straight to a ControlLayoutHelper. The grid-specific work is mapping pixels to cells
 * (GetPosFromPoint), turning a dragged pixel size into row and column spans (SetBounds), and
 * rearranging cells while a container is dragged (SetPlaceholderAt). A drag runs as a sequence of
 * SetPlaceholderAt calls. The first call, given the container, swaps a shared placeholder panel
 * into its cells. Later calls move that placeholder and push aside the controls it lands on, and a
 * call given the detached container again puts it back where the placeholder stands. Layouts are
 * saved to and loaded from XML as bounds, cell, spans and child index per item.
 */
using C1.Win.Layout.Styles;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Windows.Forms.VisualStyles;
using System.Xml;

namespace C1.Win.Layout
{
    /// <summary>
    /// Implements ILayout interface for GridLayout container.
    /// </summary>
    public class GridLayout : ILayout, ISupportInitialize
    {
        private TableLayoutPanel _container;
        private ControlLayoutHelper _helper;
        internal ControlLayoutHelper Helper => _helper;
        /// <summary>
        /// Stands in for the dragged container. It is a child of the grid only between the first
        /// and the put-back call of SetPlaceholderAt, and it copies the container's cell, spans,
        /// bounds and dock.
        /// </summary>
        private Panel _placeHolder = new Panel();
        /// <summary>
        /// Cell offset from the cell under the pointer to the dragged container's own cell at drag
        /// start, added to every later pointer cell so the container keeps its grab point. Example:
        /// a container at column 2, row 1 grabbed over column 3, row 1 gives (-1, 0).
        /// </summary>
        private Point _delta = Point.Empty;

        internal GridLayout()
        {
            // This panel's control collection wraps non-Panel controls by calling back into this
            // layout's CreateItemContainer.
            _container = new DashboardTableLayoutControl(this);
            _helper = new ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
        }
        /// <summary>
        /// Initializes new instance of the <see cref="GridLayout"/> class.
        /// </summary>
        /// <param name="container">The tableLayoutPanel used as container.</param>
        public GridLayout(TableLayoutPanel container)
        {
            // Unlike the internal constructor, no DashboardTableLayoutControl is created; the
            // given panel and its own Controls collection are used as they are.
            _container = container;
            _helper = new ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
        }
        void ILayout.SetParent(Control parent, bool attaching)
        {
            _helper.SetParent(parent, attaching);
        }

        void ILayout.SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync)
        {
            _helper.SetDelegates(add, remove, sync);
        }

        object ILayout.Container => _container;

        /// <summary>
        /// During a drag this list also holds the placeholder panel, since the placeholder is then
        /// a child of the grid.
        /// </summary>
        IList ILayout.LayoutItemContainers => _container.Controls;

        DashboardCollection ILayout.Items => _helper.Items;

        object ILayout.GetItemContainerOnPoint(Point pt)
        {
            return _helper.GetItemContainerOnPoint(pt);
        }

        void ILayout.SelectItemContainer(object itemContainer)
        {
            _helper.SelectItemContainer(itemContainer);
        }
        void ILayout.DeselectItemContainer(object itemContainer)
        {
            _helper.DeselectItemContainer(itemContainer);
        }

        /// <summary>
        /// Allows moving, plus resizing toward the trailing edge and the bottom: right in
        /// left-to-right grids, left in right-to-left ones. The helper's answer is masked by that
        /// set, so top and leading-edge resizes are never returned.
        /// </summary>
        DragType ILayout.CanDrag(object itemContainer, Point pt)
        {
            DragType dragType = DragType.Drag;
            dragType |= _container.RightToLeft == RightToLeft.Yes ? DragType.ResizeLeft | DragType.ResizeBottom : DragType.ResizeRight | DragType.ResizeBottom;
            return _helper.CanDrag(itemContainer, pt) & dragType;
        }

        Rectangle ILayout.GetBounds(object itemContainer)
        {
            return _helper.GetBounds(itemContainer);
        }

        /// <summary>
        /// Converts a requested pixel size into row and column spans counted from the container's
        /// current cell. Returns false for a non-Control, or under FixedSize growth for a size
        /// larger than the remaining rows or columns. A control that has no cell is left unchanged
        /// but reported as handled.
        /// </summary>
        bool ILayout.SetBounds(object itemContainer, Rectangle bounds, DragType dragType)
        {
            if(itemContainer == null || !(itemContainer is Control))
            {
                return false;
            }
            var control = itemContainer as Control;
            var from = _helper.GetBounds(control);
            var cellPos = _container.GetPositionFromControl(control);
            // Here row holds the column index and col holds the row index; the sums and loops
            // below use them that way.
            int row = cellPos.Column;
            int col = cellPos.Row;
            if (row == -1 || col == -1)
                return true;
            int h = bounds.Height;
            int w = bounds.Width;
            var rowHeights = _container.GetRowHeights();
            var colWidths = _container.GetColumnWidths();
            // With FixedSize the grid cannot add rows or columns, so a requested size beyond the
            // height of the remaining rows or the width of the remaining columns is refused.
            if (_container.GrowStyle == TableLayoutPanelGrowStyle.FixedSize)
            {
                //can't resize over the boundaries of the container

                if (h > rowHeights.Skip(col).Sum() || w > colWidths.Skip(row).Sum())
                {
                    return false;
                }
            }
            // Counts rows from the control's row until their heights reach h. With row heights
            // 100, 100, 100, start row 0 and h = 150: 100 < 150 gives span 2, then 200 >= 150
            // stops, so the span is 2. If h exceeds all remaining rows, the span ends one past
            // their count; h = 400 gives 4.
            int sumHeight = 0;
            int rowSpan = 1;
            for (int i = col; i < rowHeights.Length; i++)
            {
                sumHeight += rowHeights[i];
                if (sumHeight >= h) break;
                rowSpan++;
            }
            _container.SetRowSpan(control, rowSpan);
            // Same count across columns from the control's column, compared against w.
            int sumWidth = 0;
            int colSpan = 1;
            for (int i = row; i < colWidths.Length; i++)
            {
                sumWidth += colWidths[i];
                if (sumWidth >= w) break;
                colSpan++;
            }
            _container.SetColumnSpan(control, colSpan);

            // A fill-docked control takes its size from its cells, so only other controls get
            // explicit pixel bounds.
            if (control.Dock != DockStyle.Fill)
            {
                _helper.SetBounds(control, bounds);
            }                    
            // Repaints only when the resulting bounds differ from those read before the spans
            // changed.
            if (from != _helper.GetBounds(control))
            {
                control.Invalidate();
            }
            return true;
        }

        Image ILayout.GetFace(object itemContainer)
        {
            return _helper.GetFace(itemContainer);
        }
        /// <summary>
        /// Moves the placeholder toward the cell under pt while a container is dragged. Layout is
        /// suspended for the whole call, and every child's cell is recorded first, so any exception
        /// restores that arrangement through RestoreLayout.
        /// </summary>
        void ILayout.SetPlaceholderAt(object itemContainer, Point pt)
        {
            _container.SuspendLayout();
            var orig = new Dictionary<Control, Point>();
            foreach (Control child in _container.Controls)
            {
                var childPos = _container.GetPositionFromControl(child);
                orig.Add(child, new Point(childPos.Column, childPos.Row));
            }
            try
            {
                var originalCell = itemContainer as Control;
                // An empty point changes nothing; the finally block still resumes layout.
                if (pt.IsEmpty)
                {
                    return;
                }
                #region newplaceholder
                // First call of a drag: the container is taken out of the grid, and the
                // placeholder takes its child index, cell, spans, bounds and dock so the grid
                // keeps its shape. With no container given, this call does nothing.
                if (_placeHolder.Parent == null)
                {
                    if (originalCell != null)
                    {
                        //INIT                                               
                        var cellPos = _container.GetPositionFromControl(originalCell);
                        int cellSpanCol = _container.GetColumnSpan(originalCell);
                        int cellSpanRow = _container.GetRowSpan(originalCell);
                        int childindex = _container.Controls.GetChildIndex(originalCell);
                        originalCell.Parent = null;
                        _placeHolder.Parent = _container;
                        _container.Controls.SetChildIndex(_placeHolder, childindex);
                        _placeHolder.Bounds = originalCell.Bounds;
                        _placeHolder.Dock = originalCell.Dock;
                        _container.SetColumnSpan(_placeHolder, cellSpanCol);
                        _container.SetRowSpan(_placeHolder, cellSpanRow);
                        _container.SetColumn(_placeHolder, cellPos.Column);
                        _container.SetRow(_placeHolder, cellPos.Row);
                        _delta = Point.Empty;
                        var posFromPoint = GetPosFromPoint(pt);
                        _delta = new Point(cellPos.Column - posFromPoint.X, cellPos.Row - posFromPoint.Y);
                    }
                    //INIT
                    return;
                }
                #endregion

                #region putBack
                // The container is detached only between the first call and this one. Passing it
                // again returns it to the placeholder's child index and cell and removes the
                // placeholder, which ends the drag.
                if (originalCell != null && originalCell.Parent == null)
                {
                    //put back the originalCell
                    int childindex = _container.Controls.GetChildIndex(_placeHolder);
                    var phPos = _container.GetPositionFromControl(_placeHolder);
                    _placeHolder.Parent = null;
                    originalCell.Parent = _container;
                    _container.Controls.SetChildIndex(originalCell, childindex);
                    _container.SetCellPosition(originalCell, phPos);
                }
                #endregion

                else
                {
                    // Maps pt to a cell and shifts that cell by the grab offset recorded on the
                    // first call.
                    var posFromPoint = GetPosFromPoint(pt);

                    //offset pos
                    posFromPoint.Offset(_delta);
                    // GetPosFromPoint returns -1 for a point past the last column or row; whenever
                    // the shifted cell is negative, everything is left as it is.
                    if (posFromPoint.X < 0 || posFromPoint.Y < 0)
                    {
                        //dragging outside Grid
                        return;
                    }
                    var placeHolderPos = _container.GetPositionFromControl(_placeHolder);

                    //Setting originalCell
                    if (originalCell == null)
                    {
                        // Used below only for its child index, which the placeholder takes after
                        // the move.
                        originalCell = _container.GetControlFromPosition(posFromPoint.X, posFromPoint.Y);
                    }

                    // Both rectangles are in cell units: the placeholder's current cells, and the
                    // same spans placed at the target cell.
                    var PHRectangle = new Rectangle(placeHolderPos.Column, placeHolderPos.Row, _container.GetColumnSpan(_placeHolder), _container.GetRowSpan(_placeHolder));
                    var newRectangle = new Rectangle(posFromPoint, new Size(_container.GetColumnSpan(_placeHolder), _container.GetRowSpan(_placeHolder)));
                    var intersectRectangle = Rectangle.Intersect(PHRectangle, newRectangle);
                    // freePoints are cells the placeholder vacates and does not reoccupy, the only
                    // cells displaced controls may move into. Example: a 2x1 placeholder at (0,0)
                    // moving to (1,0) vacates (0,0) and (1,0) but keeps (1,0), so only (0,0) is
                    // free.
                    var freePoints = new List<Point>();
                    for (int col = PHRectangle.Left; col < PHRectangle.Right; col++)
                    {
                        for (int row = PHRectangle.Top; row < PHRectangle.Bottom; row++)
                        {
                            var point = new Point(col, row);
                            if (!intersectRectangle.Contains(point))
                            {
                                freePoints.Add(point);
                            }
                        }
                    }

                    // Collects each control other than the placeholder found in the target cells,
                    // listing each one once, along with its column and row spans.
                    var movingControl = new List<Control>();
                    var movingControlSizes = new Dictionary<Control, Size>();
                    for (int col = newRectangle.Left; col < newRectangle.Right; col++)
                    {
                        for (int row = newRectangle.Top; row < newRectangle.Bottom; row++)
                        {
                            var cell = _container.GetControlFromPosition(col, row);
                            if (cell != null && cell != _placeHolder)
                            {
                                //Control to move
                                if (!movingControl.Contains(cell))
                                {
                                    movingControl.Add(cell);
                                    movingControlSizes[cell] = new Size(_container.GetColumnSpan(cell), _container.GetRowSpan(cell));
                                }
                            }
                        }
                    }
                    // First fit: each displaced control takes the first free cell, in
                    // column-then-row order of the placeholder's old rectangle, from which its
                    // whole span covers free cells. Those cells are then removed, so later
                    // controls cannot overlap it.
                    var foundPos = new List<Control>();
                    var foundPoint = new List<Point>();
                    foreach (var ccel in movingControl)
                    {
                        var size = movingControlSizes[ccel];
                        for (int i = 0; i < freePoints.Count(); i++)
                        {
                            var pointCandidate = freePoints[i];
                            var rectCandidate = new Rectangle(pointCandidate, size);
                            bool isValidCandidate = true;
                            for (int col = rectCandidate.Left; col < rectCandidate.Right; col++)
                            {
                                for (int row = rectCandidate.Top; row < rectCandidate.Bottom; row++)
                                {
                                    if (!freePoints.Contains(new Point(col, row)))
                                    {
                                        isValidCandidate = false;
                                    }
                                }
                            }
                            if (isValidCandidate)
                            {
                                foundPos.Add(ccel);
                                foundPoint.Add(pointCandidate);
                                for (int col = rectCandidate.Left; col < rectCandidate.Right; col++)
                                {
                                    for (int row = rectCandidate.Top; row < rectCandidate.Bottom; row++)
                                    {
                                        freePoints.Remove(new Point(col, row));
                                    }
                                }
                                break;
                            }
                        }

                    }

                    // The move happens only if every displaced control found room; otherwise the
                    // placeholder stays put. Continuing the example, a 1x1 control at (2,0) goes
                    // to (0,0) and the placeholder goes to (1,0).
                    if (foundPos.Count() == movingControl.Count())
                    {
                        int origIndex = originalCell != null ? _container.Controls.GetChildIndex(originalCell) : -1;
                        int childIndex = _container.Controls.GetChildIndex(_placeHolder);

                        // Displaced controls take the child indexes starting at the placeholder's,
                        // plus their new cells. The placeholder then takes the index of the
                        // control found under the pointer, if there is one.
                        for (int i = 0; i < foundPos.Count; i++)
                        {
                            _container.Controls.SetChildIndex(foundPos[i], childIndex + i);
                            _container.SetCellPosition(foundPos[i], new TableLayoutPanelCellPosition(foundPoint[i].X, foundPoint[i].Y));
                        }
                        if (origIndex != -1)
                            _container.Controls.SetChildIndex(_placeHolder, origIndex);


                        _container.SetCellPosition(_placeHolder, new TableLayoutPanelCellPosition(posFromPoint.X, posFromPoint.Y));
                        _placeHolder.Invalidate();
                    }
                }
            }
            catch
            {
                // Any failure puts every recorded child back in the cell noted at the start of the
                // call.
                RestoreLayout(orig);
            }
            finally
            {
                try
                {
                    _container.ResumeLayout();
                }
                catch
                {
                    // ResumeLayout can run the pending layout and throw, so it gets its own
                    // restore.
                    RestoreLayout(orig);
                }
            }
        }
        /// <summary>
        /// Rebuilds the grid from the recorded cells by removing all children, then adding each
        /// recorded control back at its saved column and row, in the dictionary's enumeration
        /// order. Children added after the recording are not re-added, so a placeholder parented
        /// during a failed call is dropped and a container detached during it comes back.
        /// </summary>
        private void RestoreLayout(Dictionary<Control, Point> orig)
        {
            _container.SuspendLayout();
            _container.Controls.Clear();
            foreach (var item in orig)
            {
                _container.SetCellPosition(item.Key, new TableLayoutPanelCellPosition(item.Value.X, item.Value.Y));
                _container.Controls.Add(item.Key);
            }
            _container.ResumeLayout();
        }
        void ILayout.Attach(Dictionary<string, ICollection> itemContainers)
        {
            _helper.Attach(itemContainers, null);
        }

        Dictionary<string, ICollection> ILayout.Detach()
        {
            return _helper.Detach();
        }

        string ILayout.GetId(object itemContainer)
        {
            return _helper.GetId(itemContainer);
        }

        void ILayout.SetId(object itemContainer, string id)
        {
            _helper.SetId(itemContainer, id);
        }

        void ISupportInitialize.BeginInit()
        {
           _helper.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            _helper.EndInit();
        }

        /// <summary>
        /// After the helper creates the container, AutoSize row and column styles are appended
        /// until the style lists reach its row and column. Example: a container at row 3 with two
        /// row styles gets two new ones, at indexes 2 and 3. A row or column of -1 adds none.
        /// </summary>
        object ILayout.CreateItemContainer(string id)
        {
            var itemContainer = _helper.CreateItemContainer(id) as Control;
            int row = _container.GetRow(itemContainer);
            while (row >= _container.RowStyles.Count)
            {
                _container.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            int col = _container.GetColumn(itemContainer);
            while (col >= _container.ColumnStyles.Count)
            {
                _container.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }
            return itemContainer;
        }

        void ILayout.RemoveItemContainer(string id)
        {
            _helper.RemoveItemContainer(id);
        }

        bool ILayout.IsItemContainer(object itemContainer)
        {
            return _helper.IsItemContainer(itemContainer as Control);
        }

        object ILayout.FindItemContainer(string id)
        {
            return _helper.FindById(id, null);
        }

        void ILayout.UseOptions(DashboardOptions options)
        {
            _helper.Options = options;
        }

        void ILayout.Maximize(object itemContainer)
        {
            _helper.Maximize(itemContainer);
        }

        void ILayout.Restore()
        {
            _helper.Restore();
        }

        /// <summary>
        /// Only the grid's back color is applied here; padding, margins and item colors are applied
        /// by UpdateStyle.
        /// </summary>
        void ILayout.UseTheme(DashboardTheme theme)
        {
            _helper.Theme = theme;
            _container.BackColor = theme.Common.BackColor;
        }

        /// <summary>
        /// Re-applies the helper's current theme to every item's container, to the placeholder and
        /// to the grid; each item's container is cast to Control.
        /// </summary>
        void ILayout.UpdateStyle()
        {
            foreach (DashboardItem item in ((ILayout)this).Items)
            {
                var itemContainer = item.ItemContainer as Control;
                itemContainer.BackColor = _helper.Theme.ItemContainer.BackColor;
                itemContainer.Padding = (Padding)_helper.Theme.ItemContainer.Padding;
                itemContainer.Margin = (Padding)_helper.Theme.ItemContainer.Margins;
            }
            _placeHolder.BackColor = _helper.Theme.ItemContainer.PlaceHolderColor;
            _container.BackColor = _helper.Theme.Common.BackColor;
            _container.Padding = (Padding)_helper.Theme.Common.Padding;
            _container.Margin = (Padding)_helper.Theme.Common.Margins;
        }

        /// <summary>
        /// Writes a GridLayout element holding one DashboardItems/Item entry per item: Id, pixel
        /// Bounds, cell column and row, column and row spans, and child index. All values use the
        /// invariant culture, so they read back the same under any culture.
        /// </summary>
        void ILayout.SaveLayout(XmlNode node)
        {
            var c1layout = this as ILayout;
            XmlDocument doc = node.OwnerDocument;
            XmlElement root = doc.CreateElement("GridLayout");

            var xmlItemContainers = doc.CreateElement("DashboardItems");
            foreach (DashboardItem item in c1layout.Items)
            {
                var cell = item.ItemContainer as Control;
                var xmlItem = doc.CreateElement("Item");
                xmlItem.SetAttribute("Id", item.Id);
                xmlItem.SetAttribute("Bounds", new RectangleConverter().ConvertToInvariantString(c1layout.GetBounds(cell)));
                var cellPosition = _container.GetPositionFromControl(cell);
                xmlItem.SetAttribute("CellPositionCol", cellPosition.Column.ToString(CultureInfo.InvariantCulture));
                xmlItem.SetAttribute("CellPositionRow", cellPosition.Row.ToString(CultureInfo.InvariantCulture));
                int cellSpanCol = _container.GetColumnSpan(cell);
                xmlItem.SetAttribute("ColumnSpan", cellSpanCol.ToString(CultureInfo.InvariantCulture));
                int cellSpanRow = _container.GetRowSpan(cell);
                xmlItem.SetAttribute("RowSpan", cellSpanRow.ToString(CultureInfo.InvariantCulture));
                int childIndex = _container.Controls.GetChildIndex(cell);
                xmlItem.SetAttribute("ChildIndex", childIndex.ToString(CultureInfo.InvariantCulture));
                xmlItemContainers.AppendChild(xmlItem);
            }
            root.AppendChild(xmlItemContainers); 

            node.AppendChild(root);
        }

        /// <summary>
        /// Expects the element that holds DashboardItems, which is the GridLayout element
        /// SaveLayout appends, not the node passed to SaveLayout. Items whose Id finds no
        /// container, or whose container is not in the grid, are skipped.
        /// </summary>
        void ILayout.LoadLayout(XmlNode node)
        {
            ((ISupportInitialize)this).BeginInit();
            var c1layout = this as ILayout;

            var xmlItemContainers = node.SelectSingleNode("DashboardItems");

            // Shadows the field with the same panel, read through ILayout.Container.
            var _container = c1layout.Container as TableLayoutPanel;

            foreach (XmlNode xmlItem in xmlItemContainers.ChildNodes)
            { 
                var cell = c1layout.FindItemContainer(xmlItem.Attributes["Id"].Value) as Control;
                if (cell != null)
                {
                    // The child index is parsed before the containment check, so a malformed value
                    // throws even for a container outside the grid.
                    int childIndex = int.Parse(xmlItem.Attributes["ChildIndex"].Value, CultureInfo.InvariantCulture);
                    if (_container.Controls.Contains(cell))
                    {
                        _container.Controls.SetChildIndex(cell, childIndex);
                        var bouds = ParseBounds(xmlItem.Attributes["Bounds"].Value);
                        cell.Bounds = bouds;
                        int cellSpanCol = int.Parse(xmlItem.Attributes["ColumnSpan"].Value, CultureInfo.InvariantCulture);
                        _container.SetColumnSpan(cell, cellSpanCol);
                        int cellSpanRow = int.Parse(xmlItem.Attributes["RowSpan"].Value, CultureInfo.InvariantCulture);
                        _container.SetRowSpan(cell, cellSpanRow);
                        int cellCol = int.Parse(xmlItem.Attributes["CellPositionCol"].Value, CultureInfo.InvariantCulture);
                        int cellRow = int.Parse(xmlItem.Attributes["CellPositionRow"].Value, CultureInfo.InvariantCulture);
                        _container.SetColumn(cell, cellCol);
                        _container.SetRow(cell, cellRow);
                    }
                }
            }
            ((ISupportInitialize)this).EndInit();
            // The updates above run between the helper's BeginInit and EndInit; the item
            // collection is then flagged dirty.
            c1layout.Items.Dirty = true;
        }

        // Bounds are written with the invariant culture; a layout saved before under the current
        // culture is still read.
        internal static Rectangle ParseBounds(string value)
        {
            try
            {
                return (Rectangle)new RectangleConverter().ConvertFromInvariantString(value);
            }
            catch (System.Exception)
            {
                // If neither parse accepts the string, the exception from this call reaches the
                // caller, such as LoadLayout.
                return (Rectangle)new RectangleConverter().ConvertFromString(value);
            }
        }

        void ILayout.SetItemProperties(object itemContainer, ItemContainerProperties options)
        {
            _helper.SetItemProperties(itemContainer, options);
        }

        ItemContainerProperties ILayout.GetItemProperties(object itemContainer)
        {
            return _helper.GetItemProperties(itemContainer);
        }

        /// <summary>
        /// New grids start with three columns of 33 percent and two rows of 50 percent; these
        /// styles are appended to any that are already present.
        /// </summary>
        void ILayout.InitializeNew()
        {
            _container.ColumnCount = 3;
            _container.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
            _container.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
            _container.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
            _container.RowCount = 2;
            _container.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            _container.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
        }

        object ILayout.PopulateItemContainer(string id, object source)
        {
            return _helper.PopulateItemContainer(id, source);
        }

        void ILayout.SetRightToLeft(RightToLeft rightToLeft)
        {
            _helper.SetRightToLeft(rightToLeft);
        }
        /// <summary>
        /// Maps a point in grid pixels to (column, row) by adding up column widths and row heights
        /// until they pass the point. -1 means the point lies past the last column or row, and a
        /// negative coordinate maps to the first column or row visited. Right-to-left grids add
        /// columns from the last index: widths 100, 50, 80 with X = 120 give 80, then 130, so
        /// column 1.
        /// </summary>
        private Point GetPosFromPoint(Point point)
        {
            int xPos = 0;
            int yPos = 0;
            var widths = _container.GetColumnWidths();
            var heights = _container.GetRowHeights();
            int row = -1;
            int col = -1;

            bool isRTL = _container.RightToLeft == RightToLeft.Yes;

            for (int i = isRTL ? widths.Length - 1 : 0; isRTL ? i >= 0 : i < widths.Length; i += isRTL ? -1 : 1)
            {
                xPos += widths[i];
                if (point.X < xPos)
                {
                    col = i;
                    break;
                }
            }
            for (int j = 0; j < heights.Length; j++)
            {
                yPos += heights[j];
                if (point.Y < yPos)
                {
                    row = j;
                    break;
                }
            }
            return new Point(col, row);
        }
    }
}
