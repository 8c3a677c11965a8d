/*
 * Arranges dashboard item containers in the cells of a TableLayoutPanel, with most ILayout members
 * handed on to a ControlLayoutHelper that shares a placeholder panel with this class. Resizing
 * turns a requested pixel size into row and column spans counted from the item's own cell.
 * Dragging first swaps the placeholder into the dragged item's cell, then moves it cell by cell,
 * placing any controls it covers into the cells it frees, and later swaps the item back in. If any
 * step throws, a snapshot of every control's cell is restored. Layouts are saved to and read from
 * XML by item Id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;


namespace C1.Win.Layout
{
    /// <summary>
    /// Provides placement of items with arbitrary positions and space ratios.
    /// </summary>
    public class GridLayout : ILayout, ISupportInitialize
    {
        #region Private data

        /// <summary>
        /// The panel whose cells hold the item containers; it is built by the internal constructor
        /// or supplied by the caller.
        /// </summary>
        private TableLayoutPanel _container;
        private C1.Win.Layout.ControlLayoutHelper _helper;
        internal ControlLayoutHelper Helper
        {
            get { return _helper; }
        }

        private Panel _placeHolder = new Panel();
        /// <summary>
        /// Cell offset from the grabbed cell to the item's top-left cell, set when a drag starts
        /// and added to every later pointer cell so the item keeps its grip. Example: item at
        /// column 2, pointer in column 3 gives -1; a later pointer in column 4 then targets column
        /// 3.
        /// </summary>
        private System.Drawing.Point _delta = Point.Empty;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLayout"/> class.
        /// </summary>
        internal GridLayout()
        {
            // This panel builds its Controls as a DashboardTableLayoutControlCollection tied to
            // this layout, so controls added to it go through CreateItemContainer.
            _container = new DashboardTableLayoutControl(this);
            _helper = new C1.Win.Layout.ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridLayout"/> class.
        /// </summary>
        public GridLayout(TableLayoutPanel container)
        {
            // The given panel is used as it is; the helper is built the same way as in the other
            // constructor.
            _container = container;
            _helper = new C1.Win.Layout.ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
        }

        #endregion
        
        #region ILayout implementation

        void ILayout.SetParent(Control parent, bool attaching)
        {
            _helper.SetParent(parent, attaching);
        }

        void ILayout.SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync)
        {
            _helper.SetDelegates(add, remove, sync);
        }

        object ILayout.Container
        {
            get { return _container; }
        }

        IList ILayout.LayoutItemContainers
        {
            get
            {
                // These are the panel's own children, so during a drag this list holds the
                // placeholder and not the dragged item.
                return _container.Controls;
            }
        }

        DashboardCollection ILayout.Items
        {
            get { return _helper.Items; }
        }

        object ILayout.GetItemContainerOnPoint(System.Drawing.Point pt)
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

        DragType ILayout.CanDrag(object itemContainer, System.Drawing.Point pt)
        {
            // Masks the helper's answer so only moving and resizing from the trailing side and the
            // bottom remain; in right-to-left the trailing side is the left. Example: helper
            // returns SizeLeft and SizeRight in left-to-right, the result keeps only SizeRight.
            var hidden = DragType.Drag;
            hidden |= _container.RightToLeft == RightToLeft.Yes ? DragType.SizeLeft | DragType.SizeBottom : DragType.SizeRight | DragType.SizeBottom;
            return _helper.CanDrag(itemContainer, pt) & hidden;
        }

        Rectangle ILayout.GetBounds(object itemContainer)
        {
            return _helper.GetBounds(itemContainer);
        }

        bool ILayout.SetBounds(object itemContainer, Rectangle bounds, DragType dragType)
        {
            // Containers that are not controls are refused. A control with no cell, where the
            // panel reports -1, is accepted without any change.
            if (itemContainer == null || !(itemContainer is Control))
                return false;

            var control = itemContainer as Control;
            var res = _helper.GetBounds(control);
            var pos = _container.GetPositionFromControl(control);
            var w = pos.Column;
            var h = pos.Row;
            if (w == -1 || h == -1)
                return true;
            var height = bounds.Height;
            var width = bounds.Width;
            var rowHeights = _container.GetRowHeights();
            var columnWidths = _container.GetColumnWidths();
            // In a fixed-size grid the resize is refused once either requested dimension exceeds
            // the size of the remaining rows or columns from the item's cell.
            if (_container.GrowStyle == TableLayoutPanelGrowStyle.FixedSize)
            {
                // Example: rows 100,100,100 with the item in row 1 allow at most a height of 200.
                if (height > rowHeights.Skip(h).Sum() || width > columnWidths.Skip(w).Sum())
                    return false;
            }
            // Counts rows from the item's row until their summed heights reach the requested
            // height. Example: rows 100,100,100 from row 0 with height 150 give 100 (span becomes
            // 2), then 200 and the loop stops, so the span is 2. If the height passes all
            // remaining rows, the span ends one greater than the number of rows left.
            int rSum = 0;
            int rc = 1;

            for (var i = h; i < rowHeights.Length; i++)
            {
                rSum += rowHeights[i];
                if (rSum >= height)
                    break;
                rc++;
            }

            _container.SetRowSpan(control, rc);

            // Same counting for columns against the requested width. Example: columns 80,80 from
            // column 0 with width 60 stop at once, so the span is 1.
            int cSum = 0;
            int cc = 1;
            for (var i = w; i < columnWidths.Length; i++)
            {
                cSum += columnWidths[i];
                if (cSum >= width)
                    break;
                cc++;
            }

            _container.SetColumnSpan(control, cc);

            // A control docked to Fill takes its size from the cell, so explicit bounds are only
            // handed to the helper for other docking.
            if (control.Dock != DockStyle.Fill)
                _helper.SetBounds(control, bounds);
               
            // Repaints only when the helper reports different bounds than before the spans were
            // changed.
            if (res != _helper.GetBounds(control))
                control.Invalidate();

            return true;
        }

        Image ILayout.GetFace(object itemContainer)
        {
            return _helper.GetFace(itemContainer);
        }

        /// <summary>
        /// Called repeatedly during a drag. With no placeholder in the panel it starts the drag.
        /// With the item already out of the panel it ends the drag. Otherwise it moves the
        /// placeholder to the pointer's cell.
        /// </summary>
        void ILayout.SetPlaceholderAt(object itemContainer, Point pt)
        {
            // Layout is held until the finally block so that the many span, index and cell changes
            // are laid out in one pass.
            _container.SuspendLayout();

            // Records every control's current column and row so that RestoreLayout can undo a move
            // that throws.
            Dictionary<Control, Point> orig = new Dictionary<Control, Point>();

            foreach (Control control in _container.Controls)
            {
                TableLayoutPanelCellPosition cellPos = _container.GetPositionFromControl(control);
                orig.Add(control, new Point(cellPos.Column, cellPos.Row));
            }


            try
            {
                var itemC = itemContainer as Control;
                // An empty point makes the call do nothing, but the snapshot is already taken and
                // the finally block still resumes layout.
                if (pt.IsEmpty)
                    return;

                // Drag start: the placeholder takes the item's child index, bounds, dock, spans
                // and cell, and the item leaves the panel.
                if (_placeHolder.Parent == null)
                {
                    if (itemC != null)
                    {
                        TableLayoutPanelCellPosition startPos = _container.GetPositionFromControl(itemC);
                        int startColSpan = _container.GetColumnSpan(itemC);
                        int startRowSpan = _container.GetRowSpan(itemC);
                        int startIndex = _container.Controls.GetChildIndex(itemC);

                        itemC.Parent = null;
                        _placeHolder.Parent = _container;
                        _container.Controls.SetChildIndex(_placeHolder, startIndex);
                        _placeHolder.Bounds = itemC.Bounds;
                        _placeHolder.Dock = itemC.Dock;
                        _container.SetColumnSpan(_placeHolder, startColSpan);
                        _container.SetRowSpan(_placeHolder, startRowSpan);
                        _container.SetColumn(_placeHolder, startPos.Column);
                        _container.SetRow(_placeHolder, startPos.Row);

                        _delta = Point.Empty;
                        var newPos = GetPosFromPoint(pt);
                        // The grabbed cell is measured before the offset is stored, so _delta is
                        // the item's cell minus the pointer's cell.
                        _delta = new Point(startPos.Column - newPos.X, startPos.Row - newPos.Y);
                    }
                    return;
                }

                // Drag end: the item takes the placeholder's child index and cell, and the
                // placeholder leaves the panel.
                if (itemC != null && itemC.Parent == null)
                {
                    var startIndex = _container.Controls.GetChildIndex(_placeHolder);
                    var cellPos = _container.GetPositionFromControl(_placeHolder);

                    _placeHolder.Parent = null;
                    itemC.Parent = _container;
                    _container.Controls.SetChildIndex(itemC, startIndex);
                    _container.SetCellPosition(itemC, cellPos);

                }
                else
                {
                    // A pointer outside every column or row maps to -1, so a target that is
                    // negative after the offset is applied is ignored.
                    Point newPos = GetPosFromPoint(pt);

                    newPos.Offset(_delta);
                    if (newPos.X < 0 || newPos.Y < 0)
                        return;

                    var phPos = _container.GetPositionFromControl(_placeHolder);

                    // With no item given, the control already in the target cell is used; its
                    // child index is later handed to the placeholder.
                    if (itemC == null)
                        itemC = _container.GetControlFromPosition(newPos.X, newPos.Y);

                    // Both rectangles are in cell units: column, row, column span and row span of
                    // the placeholder.
                    Rectangle oldRect = new Rectangle(phPos.Column, phPos.Row, _container.GetColumnSpan(_placeHolder), _container.GetRowSpan(_placeHolder));
                    Rectangle newRect = new Rectangle(newPos, new System.Drawing.Size(_container.GetColumnSpan(_placeHolder), _container.GetRowSpan(_placeHolder)));
                    Rectangle intersect = Rectangle.Intersect(oldRect, newRect);

                    // Collects the placeholder's current cells that its new area does not cover;
                    // only these freed cells can receive displaced controls. Example: a 2x1
                    // placeholder at column 0 moving to column 1 frees only cell (0,0).
                    var list = new List<Point>();
                    for (int i = oldRect.Left; i < oldRect.Right; i++)
                        for (int j = oldRect.Top; j < oldRect.Bottom; j++)
                        {
                            Point p1 = new Point(i, j);
                            if (!intersect.Contains(p1))
                                list.Add(p1);
                        }

                    int mw = (oldRect.Left > newRect.Left) ? intersect.Right + 1 : oldRect.Left;
                    int mh = (oldRect.Top > newRect.Top) ? intersect.Bottom + 1 : oldRect.Top;
                    if (!intersect.IsEmpty)
                    {
                        new Rectangle(mw, mh, oldRect.Width - intersect.Width, oldRect.Height - intersect.Height);
                    }

                    var deltaX = newPos.X - phPos.Column;
                    var deltaY = newPos.Y - phPos.Row;

                    var replaceWith = new List<Control>();
                    var newCs = new Dictionary<Control, Size>();

                    // Gathers each distinct control, other than the placeholder, that has a cell
                    // inside the new area, together with its current spans.
                    for (int i = newRect.Left; i < newRect.Right; i++)
                        for (int j = newRect.Top; j < newRect.Bottom; j++)
                        {
                            var cT = _container.GetControlFromPosition(i, j);
                            if (cT != null && cT != _placeHolder)
                            {
                                var posT = _container.GetPositionFromControl(cT);
                                int cell_h = posT.Column - deltaX;
                                int span_h = _container.GetColumnSpan(cT);
                                int cell_v = posT.Row - deltaY;
                                int span_v = _container.GetRowSpan(cT);

                                if (!replaceWith.Contains(cT))
                                {
                                    replaceWith.Add(cT);
                                    newCs[cT] = new System.Drawing.Size(_container.GetColumnSpan(cT), _container.GetRowSpan(cT));
                                }
                            }
                        }

                    var res = new List<Control>();
                    var poss = new List<Point>();
                    // First fit: each displaced control takes the first freed cell whose span
                    // rectangle lies wholly inside the freed cells, and those cells are then
                    // removed from the list. Example continued: a 1x1 control at (2,0) moves to
                    // (0,0).
                    foreach (var item in replaceWith)
                    {
                        var span = newCs[item];

                        for (var k = 0; k < list.Count(); k++)
                        {
                            var p1 = list[k];
                            Rectangle rm = new Rectangle(p1, span);
                            var isGood = true;
                            for (var i = rm.Left; i < rm.Right; i++)
                                for (var j = rm.Top; j < rm.Bottom; j++)
                                {
                                    if (!list.Contains(new System.Drawing.Point(i, j)))
                                        isGood = false;
                                }
                            if (isGood)
                            {
                                res.Add(item);
                                poss.Add(p1);
                                for (var i = rm.Left; i < rm.Right; i++)
                                    for (var j = rm.Top; j < rm.Bottom; j++)
                                    {
                                        list.Remove(new Point(i, j));
                                    }
                                break;
                            }
                        }
                    }

                    // Nothing moves unless every displaced control found room; otherwise the
                    // placeholder stays where it was.
                    if (res.Count() == replaceWith.Count())
                    {
                        // Displaced controls take child indices starting at the placeholder's, and
                        // the placeholder takes the index of the control at the target.
                        var iStart = itemC != null ? _container.Controls.GetChildIndex(itemC) : -1;
                        var index = _container.Controls.GetChildIndex(_placeHolder);
                        for (var i = 0; i < res.Count; i++)
                        {
                            _container.Controls.SetChildIndex(res[i], index + i);
                            _container.SetCellPosition(res[i], new TableLayoutPanelCellPosition(poss[i].X, poss[i].Y));
                        }

                        if (iStart != -1)
                            _container.Controls.SetChildIndex(_placeHolder, iStart);
                        _container.SetCellPosition(_placeHolder, new TableLayoutPanelCellPosition(newPos.X, newPos.Y));
                        _placeHolder.Invalidate();

                    }
                }
            }
            catch
            {
                // Any failure during the move puts every control back into its recorded cell.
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
                    // Resuming layout can also fail, and it gets the same restore.
                    RestoreLayout(orig);
                }
            }
        }

        /// <summary>
        /// Empties the panel and adds back only the controls in the snapshot, each at its recorded
        /// cell. A control added to the panel after the snapshot was taken is not added back.
        /// </summary>
        private void RestoreLayout(Dictionary<Control, Point> orig)
        {
            _container.SuspendLayout();
            _container.Controls.Clear();

            foreach (KeyValuePair<Control, Point> kvp in orig)
            {
                // The cell is set before Add so that the panel places the control there instead of
                // in the next free cell.
                _container.SetCellPosition(kvp.Key, new TableLayoutPanelCellPosition(kvp.Value.X, kvp.Value.Y));
                _container.Controls.Add(kvp.Key);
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

        #endregion

        #region ISupportInitialize implementation

        void ISupportInitialize.BeginInit()
        {
            _helper.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            _helper.EndInit();
        }

        #endregion

        #region Additional stuff

        /// <summary>
        /// After the helper creates the container, adds AutoSize row and column styles until the
        /// container's row and column each have one. Example: row 3 with two row styles adds two
        /// more. A row or column of -1 adds none.
        /// </summary>
        object ILayout.CreateItemContainer(string id)
        {
            Control itemContainer = _helper.CreateItemContainer(id);
            int row = _container.GetRow(itemContainer);
            while (row >= _container.RowStyles.Count)
                _container.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            int col = _container.GetColumn(itemContainer);
            while (col >= _container.ColumnStyles.Count)
                _container.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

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

        void ILayout.UseTheme(C1.Win.Layout.Styles.DashboardTheme theme)
        {
            _helper.Theme = theme;
            // The panel background follows the theme at once; the item containers only change when
            // UpdateStyle runs.
            _container.BackColor = theme.Common.BackColor;
        }

        /// <summary>
        /// Applies the current theme's colours, padding and margins to every item container, to the
        /// placeholder and to the panel.
        /// </summary>
        void ILayout.UpdateStyle()
        {
            foreach (DashboardItem handle in ((ILayout)this).Items)
            {
                Control control = (Control)handle.ItemContainer;
                control.BackColor = _helper.Theme.ItemContainer.BackColor;
                control.Padding = _helper.Theme.ItemContainer.Padding;
                control.Margin = _helper.Theme.ItemContainer.Margins;
            }

            _placeHolder.BackColor = _helper.Theme.ItemContainer.PlaceHolderColor;
            _container.BackColor = _helper.Theme.Common.BackColor;
            _container.Padding = _helper.Theme.Common.Padding;
            _container.Margin = _helper.Theme.Common.Margins;
        }

        /// <summary>
        /// Writes a GridLayout element holding one Item per dashboard item with Id, bounds, cell,
        /// spans and child index. Numbers and bounds are written with the invariant culture, which
        /// ParseBounds and LoadLayout read first.
        /// </summary>
        void ILayout.SaveLayout(XmlNode node)
        {
            ILayout dl = this;

            XmlDocument doc = node.OwnerDocument;

            XmlElement layout = doc.CreateElement("GridLayout");

            XmlElement items = doc.CreateElement("DashboardItems");

            foreach (DashboardItem handle in dl.Items)
            {
                Control control = (Control)handle.ItemContainer;

                XmlElement item = doc.CreateElement("Item");
                item.SetAttribute("Id", handle.Id);
                item.SetAttribute("Bounds", new RectangleConverter().ConvertToInvariantString(dl.GetBounds(control)));
                var pos = _container.GetPositionFromControl(control);
                item.SetAttribute("CellPositionCol", pos.Column.ToString(CultureInfo.InvariantCulture));
                item.SetAttribute("CellPositionRow", pos.Row.ToString(CultureInfo.InvariantCulture));

                int colSpan = _container.GetColumnSpan(control);
                item.SetAttribute("ColumnSpan", colSpan.ToString(CultureInfo.InvariantCulture));

                int rowSpan = _container.GetRowSpan(control);
                item.SetAttribute("RowSpan", rowSpan.ToString(CultureInfo.InvariantCulture));

                int childIndex = _container.Controls.GetChildIndex(control);
                item.SetAttribute("ChildIndex", childIndex.ToString(CultureInfo.InvariantCulture));

                items.AppendChild(item);
            }

            layout.AppendChild(items);

            node.AppendChild(layout);
        }

        /// <summary>
        /// Expects the element written by SaveLayout, with a DashboardItems child. Items whose Id
        /// is not found, or whose container is not in the panel, are skipped. All changes run
        /// between BeginInit and EndInit, and the item collection is then marked dirty.
        /// </summary>
        void ILayout.LoadLayout(XmlNode node)
        {
            ISupportInitialize si = this;
            si.BeginInit();

            ILayout l = this;

            XmlNode items = node.SelectSingleNode("DashboardItems");

            TableLayoutPanel container = (TableLayoutPanel)l.Container;

            foreach (XmlNode node_item in items.ChildNodes)
            {
                Control itemContainer = (Control)l.FindItemContainer(node_item.Attributes["Id"].Value);
                if (itemContainer != null)
                {
                    // The variable named row holds the saved child index, which is applied before
                    // the bounds, spans and cell.
                    var row = int.Parse(node_item.Attributes["ChildIndex"].Value, CultureInfo.InvariantCulture);
                    if (_container.Controls.Contains(itemContainer))
                    {
                        _container.Controls.SetChildIndex(itemContainer, row);

                        Rectangle bounds = ParseBounds(node_item.Attributes["Bounds"].Value);
                        itemContainer.Bounds = bounds;

                        int colSpan = int.Parse(node_item.Attributes["ColumnSpan"].Value, CultureInfo.InvariantCulture);
                        _container.SetColumnSpan(itemContainer, colSpan);

                        int rowSpan = int.Parse(node_item.Attributes["RowSpan"].Value, CultureInfo.InvariantCulture);
                        _container.SetRowSpan(itemContainer, rowSpan);

                        int cellPositionCol = int.Parse(node_item.Attributes["CellPositionCol"].Value, CultureInfo.InvariantCulture);
                        int cellPositionRow = int.Parse(node_item.Attributes["CellPositionRow"].Value, CultureInfo.InvariantCulture);
                        _container.SetColumn(itemContainer, cellPositionCol);
                        _container.SetRow(itemContainer, cellPositionRow);
                    }
                }
            }

            si.EndInit();

            l.Items.Dirty = true;
        }

        // Bounds are written with the invariant culture; a layout saved before under the current
        // culture is still read.
        internal static Rectangle ParseBounds(string value)
        {
            try
            {
                return (Rectangle)new RectangleConverter().ConvertFromInvariantString(value);
            }
            catch (Exception)
            {
                // Fallback for text written under the current culture; if this parse also fails,
                // the exception reaches the caller.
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
        /// Sets three columns of 33 percent and two rows of 50 percent. The styles are appended, so
        /// any styles already present stay in front of them.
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
        #endregion
        #region Private functions

        /// <summary>
        /// Maps a point to a column and row by adding up column widths and row heights until the
        /// sum passes the coordinate; a coordinate past every column or row gives -1. Example:
        /// widths 100,200 and x 150 give column 1.
        /// </summary>
        private System.Drawing.Point GetPosFromPoint(System.Drawing.Point point)
        {
            //find column
            int colPos = 0;
            int rowPos = 0;

            int[] colWidths = _container.GetColumnWidths();
            int[] rowHeights = _container.GetRowHeights();

            int rowIndex = -1;
            int colIndex = -1;

            var isRL = _container.RightToLeft == RightToLeft.Yes;
            // In right-to-left the last column is on the left, so the scan starts there. Example:
            // widths 100,200 and x 150 reach 200 on the first step, which is still column 1.
            for (int i = isRL ? colWidths.Length - 1 : 0; isRL ? i >= 0 : i < colWidths.Length; i = i + (isRL ? - 1 : 1))
            {
                colPos += colWidths[i];
                if (point.X < colPos)
                {
                    colIndex = i;
                    break;
                }
            }

            for (int i = 0; i < rowHeights.Length; i++)
            {
                rowPos += rowHeights[i];
                if (point.Y < rowPos)
                {
                    rowIndex = i;
                    break;
                }
            }

            return new System.Drawing.Point(colIndex, rowIndex);
        }
        #endregion
    }

    /// <summary>
    /// Panel that creates its Controls as the wrapping collection below and hides Dock from the
    /// designer and the editor.
    /// </summary>
    internal class DashboardTableLayoutControl : TableLayoutPanel
    {
        private ILayout _layout;

        public DashboardTableLayoutControl(ILayout layout)
        {
            _layout = layout;
        }

        protected override ControlCollection CreateControlsInstance()
        {
            return new DashboardTableLayoutControlCollection(_layout);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                // Whatever value is assigned, the panel is stored as docked to Fill.
                base.Dock = DockStyle.Fill;
            }
        }
    }

    /// <summary>
    /// Adds Panels, such as item containers and the placeholder, directly. Any other control is put
    /// inside a new item container that the layout creates under a fresh GUID id. When the panel is
    /// sited, the designer's change service is told about each add.
    /// </summary>
    internal class DashboardTableLayoutControlCollection : TableLayoutControlCollection
    {
        private ILayout _layout;

        internal DashboardTableLayoutControlCollection(ILayout layout)
            : base((TableLayoutPanel)layout.Container)
        {

            _layout = layout;
        }

        public override void Add(Control value)
        {
            var site = this.Owner.Site;
            var cs = (site != null) ? site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService : null;

            if (value is Panel)
            {
                if (cs != null)
                    cs.OnComponentChanging(value, null);

                base.Add(value);
            }
            else
            {
                Control itemContainer = (Control)_layout.CreateItemContainer(Guid.NewGuid().ToString());
                if (cs != null)
                    cs.OnComponentChanging(value, null);
                itemContainer.Controls.Add(value);
                // The handler detaches itself on the first location change, so it runs only once
                // for each wrapped control.
                value.LocationChanged += Value_LocationChanged;

                // In the designer, control types listed in DockFillTypes fill their container.
                // Other controls make the container grow to fit them plus its padding, and it
                // never shrinks.
                if (site != null && ControlLayoutHelper.DockFillTypes.Contains(value.GetType()))
                    value.Dock = DockStyle.Fill;
                else
                {
                    var reqWidth = value.Width + itemContainer.Padding.Horizontal;
                    var reqHeight = value.Height + itemContainer.Padding.Vertical;
                    if (itemContainer.Width < reqWidth)
                        itemContainer.Width = value.Width + itemContainer.Padding.Horizontal;
                    if (itemContainer.Height < reqHeight)
                        itemContainer.Height = value.Height + itemContainer.Padding.Vertical;
                }
            }

            // The change notification is raised for both branches, matching the Changing call made
            // before each add.
            if (cs !=null)
                cs.OnComponentChanged(value, null, null, null);
        }

        /// <summary>
        /// Unsubscribing before setting Location keeps the new location from raising this handler
        /// again.
        /// </summary>
        private void Value_LocationChanged(object sender, EventArgs e)
        {
            (sender as Control).LocationChanged -= Value_LocationChanged;

            (sender as Control).Location = new Point(10, 10);
        }
    }
}
