/*
 * Implements a draggable splitter bar that resizes a docked control, and optionally the neighbor
 * it touches. ShowSplitter places the bar over one edge of the linked control, attaches it to the
 * form or the nearest container, computes the area it may move within, and captures the mouse.
 * OnMouseMove slides the bar along a single axis, clamped to that area. On mouse up, HideSplitter
 * saves the bar's final screen rectangle in _result. ResizeLinked then turns that rectangle into
 * new bounds for the linked control and the neighbor sharing its edge. The calls must happen in
 * this order, because each step reads state the previous one stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.Command
{
    internal class TabSplitter : Control
    {
        /// <summary>
        /// The control being resized. ShowSplitter sets it, and every later step reads it and its
        /// Parent.
        /// </summary>
        Control _linkedControl;
        /// <summary>
        /// True when the bar lies along the top or bottom edge, so it moves vertically; false for
        /// the left or right edge.
        /// </summary>
        bool _horz;
        AnchorStyles _side;
        /// <summary>
        /// The bar's thickness. It is subtracted when the bar sits on the right or bottom edge, and
        /// again when a resized neighbor's size is measured from the bar's far side.
        /// </summary>
        int _width = 3;
        /// <summary>
        /// The bar's screen rectangle, captured when the bar is hidden. Rectangle.Empty means there
        /// is nothing to apply, and ResizeLinked returns early.
        /// </summary>
        Rectangle _result = Rectangle.Empty;
        /// <summary>
        /// The clamp limits for dragging, in the coordinates of the bar's own parent.
        /// </summary>
        Rectangle _availableArea = Rectangle.Empty;
        bool _canDockFill = true;
        /// <summary>
        /// Holds the last value assigned through Visible. base.Visible can read false while a
        /// parent is hidden, but this field keeps what was requested.
        /// </summary>
        bool _visible = true;

        /// <summary>
        /// The bar is double-buffered, transparent and not selectable, so it never takes focus. It
        /// starts hidden with empty bounds until ShowSplitter positions it.
        /// </summary>
        public TabSplitter()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            Bounds = Rectangle.Empty;
            BackColor = Color.Transparent;
            BackgroundImage = Docking.Drawing.DockingTabRenderer.s_splitterFrame;
            Visible = false;
        }

        /// <summary>
        /// Shadows Control.Visible so that every assignment is also recorded in _visible, which
        /// ControlVisible reports.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                _visible = value;
            }
        }

        internal bool ControlVisible
        {
            get
            {
                return _visible;
            }
        }


        /// <summary>
        /// Order matters here: the bar is parented before Bounds is set, and the clamp area is
        /// computed only after both, because CalcAvailableArea reads this.Parent.
        /// </summary>
        public void ShowSplitter(Control linked, int width, AnchorStyles side, bool setCursor = true)
        {
            // A single bar instance is reused. Hiding it first releases capture and detaches it
            // from any earlier parent before it is attached again.
            if (ControlVisible)
            {
                HideSplitter();
            }

            Form form = linked.FindForm();
            _linkedControl = linked;
            _width = width;
            _side = side;
            Rectangle r = linked.ClientRectangle;

            Cursor curcursor = Cursors.Default;
            // Cuts a strip of thickness width from the linked control's client rectangle. For
            // example, side Right with a client width of 200 and a width of 3 gives X=197 and
            // width 3. A side not listed here keeps the whole client rectangle and the default
            // cursor.
            switch (side)
            {
                case AnchorStyles.Left:
                    r = new Rectangle(r.X, r.Y, _width, r.Height);
                    curcursor = Cursors.VSplit;
                    _horz = false;
                    break;

                case AnchorStyles.Right:
                    r = new Rectangle(r.Right - _width, r.Y, _width, r.Height);
                    curcursor = Cursors.VSplit;
                    _horz = false;
                    break;

                case AnchorStyles.Top:
                    r = new Rectangle(r.X, r.Y, r.Width, _width);
                    curcursor = Cursors.HSplit;
                    _horz = true;
                    break;

                case AnchorStyles.Bottom:
                    r = new Rectangle(r.X, r.Bottom - _width, r.Width, _width);
                    curcursor = Cursors.HSplit;
                    _horz = true;
                    break;
            }
            if (setCursor)
            {
                this.Cursor = curcursor;
            }

            Control p;

            // Adds the Left and Top of the linked control and of each ancestor below the form,
            // converting the strip into form coordinates. For example, a control at (10,20) inside
            // a panel at (5,5) shifts the strip by (15,25).
            for (p = linked; p != form && p != null; p = p.Parent)
            {
                r.Offset(p.Left, p.Top);
            }

            if (form != null)
                form.Controls.Add(this);
            else
            {
                // With no form, the bar is attached to the closest ContainerControl ancestor
                // instead.
                ContainerControl cont = null;
                for(Control control = linked.Parent; control != null; control = control.Parent)
                {
                    ContainerControl container = control as ContainerControl;
                    if(container != null)
                    {
                        cont = container;
                        break;
                    }
                }

                if(cont != null)
                    cont.Controls.Add(this);
            }
            Bounds = r;
            this.Visible = true;

            // BringToFront draws the bar above the sibling controls it overlaps.
            BringToFront();

            _availableArea = CalcAvailableArea();
            _canDockFill = GetCanDockFill();

            // Capturing the mouse routes the rest of the drag, including the button release, to
            // this bar.
            Capture = true;
        }


        /// <summary>
        /// Starts from the linked parent's client area mapped into this bar's parent coordinates.
        /// For a CalviNixDock, it removes a full-width or full-height band for each child that is
        /// not a locked tab. It then narrows the bounding box by 10 pixels for each docking tab
        /// that touches the linked tab on the dragged side.
        /// </summary>
        internal bool GetCanDockFill()
        {
            Rectangle result = new Rectangle();
            Rectangle parentClient = _linkedControl.Parent.ClientRectangle;
            parentClient = _linkedControl.Parent.RectangleToScreen(parentClient);
            parentClient = this.Parent.RectangleToClient(parentClient);
            System.Drawing.Region region = new System.Drawing.Region(parentClient);
            if (_linkedControl is CalviNixDock)
            {
                // exclude children CommandDock from area
                CalviNixDock dock = _linkedControl as CalviNixDock;
                foreach (Control item in dock.Controls)
                {
                    if (!(item is C1DockingTab && ((C1DockingTab)item).Locked))
                    {
                        Rectangle r = item.Bounds;
                        r = dock.RectangleToScreen(r);
                        r = this.Parent.RectangleToClient(r);
                        if (dock.Horizontal)
                        {
                            r = new Rectangle(parentClient.Left, r.Top, parentClient.Width, r.Height);
                        }
                        else
                        {
                            r = new Rectangle(r.Left, parentClient.Top, r.Width, parentClient.Height);
                        }
                        region.Exclude(r);
                    }
                }
            }
            using (System.Drawing.Graphics g = this.Parent.CreateGraphics())
            {
                var regionArea = region.GetBounds(g);
                result = new Rectangle((int)regionArea.X, (int)regionArea.Y, (int)regionArea.Width, (int)regionArea.Height);
                
                // exclude adjacent docking tabs
                if (_linkedControl is C1DockingTab)
                {
                    foreach (Control control in _linkedControl.Parent.Controls)
                    {
                        if (control is C1DockingTab && control != _linkedControl)
                        {
                            switch (_side)
                            {
                                case AnchorStyles.Left:
                                    if (control.Bounds.Right == _linkedControl.Bounds.Left && result.Width > 20)
                                    {
                                        result.Width -= 10;
                                    }
                                    break;
                                case AnchorStyles.Right:
                                    if (control.Bounds.Left == _linkedControl.Bounds.Right && result.Width > 20)
                                    {
                                        result.Width -= 10;
                                        result.X += 10;
                                    }
                                    break;
                                case AnchorStyles.Top:
                                    if (control.Bounds.Bottom == _linkedControl.Bounds.Top && result.Height > 20)
                                    {
                                        result.Height -= 10;
                                    }
                                    break;
                                case AnchorStyles.Bottom:
                                    if (control.Bounds.Top == _linkedControl.Bounds.Bottom && result.Width > 20)
                                    {
                                        result.Height -= 10;
                                        result.Y += 10;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes the region the bar may be dragged within. It starts from the linked parent's
        /// client area in this bar's parent coordinates and subtracts zones that would squeeze
        /// docked tabs below their minimum size. The bounding box of what remains is returned.
        /// </summary>
        internal Rectangle CalcAvailableArea()
        {
            Rectangle result = new Rectangle();
            // The rectangle is mapped through screen coordinates, because the bar's parent can be
            // the form, which differs from the linked control's parent.
            Rectangle parentClient = _linkedControl.Parent.ClientRectangle;
            parentClient = _linkedControl.Parent.RectangleToScreen(parentClient);
            parentClient = this.Parent.RectangleToClient(parentClient);
            System.Drawing.Region region = new System.Drawing.Region(parentClient);
            // For a dock, each unlocked child removes a band stretched across the whole parent
            // width (horizontal dock) or height. The bar therefore cannot be dropped inside those
            // children.
            if (_linkedControl is CalviNixDock)
            {
                // exclude children CommandDock from area
                CalviNixDock dock = _linkedControl as CalviNixDock;
                foreach (Control item in dock.Controls)
                {
                    C1DockingTab tab = item as C1DockingTab;
                    if (tab == null || !tab.Locked)
                    {
                        Rectangle r = item.Bounds;
                        r = dock.RectangleToScreen(r);
                        r = this.Parent.RectangleToClient(r);
                        if (dock.Horizontal)
                        {
                            r = new Rectangle(parentClient.Left, r.Top, parentClient.Width, r.Height);
                        }
                        else
                        {
                            r = new Rectangle(r.Left, parentClient.Top, r.Width, parentClient.Height);
                        }
                        region.Exclude(r);
                    }

                    // A locked tab removes the area from the dock's outer edge up to the tab's
                    // edge plus its minimum size. minDockHeight is the smaller of the minimum tab
                    // height and the tab's height, so with a minimum of 25 and a 100-pixel tab, 25
                    // is used.
                    if (tab != null && tab.Locked)
                    {
                        Rectangle r = item.Bounds;
                        r = dock.RectangleToScreen(r);
                        r = this.Parent.RectangleToClient(r);
                        if (dock.Dock == DockStyle.Top)
                        {
                            int minDockHeight = Math.Min(dock.GetMinDockingTabSize().Height, item.Height);
                            region.Exclude(new Rectangle(parentClient.Left, parentClient.Top, parentClient.Width, r.Top - parentClient.Top + minDockHeight));
                        }
                        else if (dock.Dock == DockStyle.Bottom)
                        {
                            int minDockHeight = Math.Min(dock.GetMinDockingTabSize().Height, item.Height);
                            int menuHeight = dock.Top + item.Bottom - minDockHeight;
                            region.Exclude(new Rectangle(parentClient.Left, menuHeight, parentClient.Width, parentClient.Height - menuHeight));
                        }
                        else if (dock.Dock == DockStyle.Left)
                        {
                            int minDockWidth = Math.Min(dock.GetMinDockingTabSize().Width, item.Width);
                            int left = item.Left + minDockWidth;
                            region.Exclude(new Rectangle(parentClient.Left, parentClient.Top, left - parentClient.Left, parentClient.Height));
                        }
                        else if (dock.Dock == DockStyle.Right)
                        {
                            int minDockWidth = Math.Min(dock.GetMinDockingTabSize().Width, item.Width);
                            int menuWidth = dock.Left + item.Right - minDockWidth;
                            region.Exclude(new Rectangle(menuWidth, parentClient.Top, parentClient.Width - menuWidth, parentClient.Height));
                        }
                    }
                }
            }
            else if (_linkedControl is C1DockingTab && _linkedControl.Parent is CalviNixDock)
            {
                // For a tab inside a dock, each sibling that shares the dragged edge, and the
                // linked tab itself, keeps a minimum-sized zone the bar cannot enter.
                C1DockingTab linkedTab = (C1DockingTab)_linkedControl;
                CalviNixDock linkedDock = (CalviNixDock)_linkedControl.Parent;
                foreach (Control item in linkedTab.Parent.Controls)
                {
                    Rectangle r = linkedDock.RectangleToScreen(item.Bounds);
                    r = this.Parent.RectangleToClient(r);
                    // With side Top, the sibling whose bottom meets the linked tab's top keeps its
                    // top part of at least the minimum height. With side Bottom, this test matches
                    // the linked tab itself.
                    if (_side == AnchorStyles.Top && item.Bottom == linkedTab.Top || _side == AnchorStyles.Bottom && item.Bottom == linkedTab.Bottom)
                    {
                        int menuHeight = r.Height;
                        int minTabHeight = Math.Min(menuHeight, linkedDock.GetMinDockingTabSize().Height);
                        region.Exclude(new Rectangle(parentClient.Left, parentClient.Top, parentClient.Width, item.Top + minTabHeight));
                    }
                    // With side Top, this test matches the linked tab itself: the last minimum
                    // height above its bottom is excluded, so the bar cannot collapse it. With
                    // side Bottom, it matches the sibling that starts where the linked tab ends.
                    if (_side == AnchorStyles.Top && item.Top == linkedTab.Top || _side == AnchorStyles.Bottom && item.Top == linkedTab.Bottom)
                    {
                        int menuHeight = r.Height;
                        int minTabHeight = Math.Min(menuHeight, linkedDock.GetMinDockingTabSize().Height);
                        region.Exclude(new Rectangle(parentClient.Left, r.Bottom - minTabHeight, parentClient.Width, parentClient.Bottom - r.Bottom + minTabHeight));
                    }
                    // The same two rules applied across widths for the left and right edges. For a
                    // left drag, the neighbor to the left keeps its minimum width.
                    if (_side == AnchorStyles.Left && item.Right == linkedTab.Left || _side == AnchorStyles.Right && item.Right == linkedTab.Right)
                    {
                        int menuWidth = r.Width;
                        int minTabHeight = Math.Min(menuWidth, linkedDock.GetMinDockingTabSize().Width);
                        region.Exclude(new Rectangle(parentClient.Left, parentClient.Top, item.Left + minTabHeight, parentClient.Height));
                    }
                    if (_side == AnchorStyles.Left && item.Left == linkedTab.Left || _side == AnchorStyles.Right && item.Left == linkedTab.Right)
                    {
                        int menuWidth = r.Width;
                        int minTabHeight = Math.Min(menuWidth, linkedDock.GetMinDockingTabSize().Width);
                        region.Exclude(new Rectangle(r.Right - minTabHeight, parentClient.Top, parentClient.Right - r.Right + minTabHeight, parentClient.Height));
                    }
                }
            }
            using (Graphics g = this.Parent.CreateGraphics())
            {
                // GetBounds returns the bounding box, so an exclusion only shrinks the result when
                // it cuts a whole edge off the region. A hole in the middle leaves the box
                // unchanged.
                var regionArea = region.GetBounds(g);
                result = new Rectangle((int)regionArea.X, (int)regionArea.Y, (int)regionArea.Width, (int)regionArea.Height);
            }
            return result;
        }

        internal void HideSplitter()
        {
            // Records the bar's final position in screen coordinates before it is detached,
            // because afterwards there is no parent to map from.
            if (ControlVisible)
            {
                _result = this.Parent.RectangleToScreen(this.Bounds);
                Capture = false;
                this.Visible = false;
                // Setting Parent to null removes the bar from its container's Controls.
                this.Parent = null;
                // RestoreCursor
                Cursor.Current = this.Cursor;
            }
            else
            {
                // Hiding an already hidden bar clears _result, so a following ResizeLinked does
                // nothing.
                _result = Rectangle.Empty;
            }
        }


        /// <summary>
        /// Minimum size kept for a control during resizing. Most controls get 10. A CalviNixDock
        /// gets 0 unless it has width and holds exactly one C1DockingTab with at least one tab, in
        /// which case it gets 10.
        /// </summary>
        private int GetMinLinkedSize(Control control)
        {
            int result = 10;
            if (control is CalviNixDock)
            {
                result = 0;
                if (control.Width > 0 && control.Controls.Count == 1 && control.Controls[0] is C1DockingTab && ((C1DockingTab)control.Controls[0]).TabCount > 0)
                    result = 10;
            }
            return result;
        }

        /// <summary>
        /// Other controls always qualify. A CalviNixDock qualifies only when its size along the
        /// drag axis exceeds value, which is 50 for widths and 30 for heights.
        /// </summary>
        private bool CanUseControlSpace(Control c, int controlValue, int value)
        {
            return !(c is CalviNixDock) || controlValue > value;
        }

        internal bool IsTabSlideLinked
        {
            get { return _linkedControl is TabSlide; }
        }

        /// <summary>
        /// Applies the drag. It finds the first dock or docking tab that touches the linked control
        /// on the dragged side, and redistributes the space the two controls share at the bar's
        /// final position. With no such neighbor, only the dragged edge of the linked control
        /// moves.
        /// </summary>
        private void ResizeLinked()
        {
            if (_result == Rectangle.Empty)
            {
                return;
            }

            Rectangle moveRect = _linkedControl.Bounds;
            // linkedBounds begins as the bar's final rectangle in the linked parent's coordinates.
            Rectangle linkedBounds = _linkedControl.Parent.RectangleToClient(_result);
            Control resizeLinked = null;
            Rectangle resizeBounds = Rectangle.Empty;
            Rectangle parentClient = Rectangle.Empty;

            switch (_side)
            {
                case AnchorStyles.Left:
                    foreach (Control control in _linkedControl.Parent.Controls)
                    {
                        if (control != _linkedControl)
                        {
                            if (control is CalviNixDock || control is C1DockingTab)
                            {
                                // The resizeLinked == null test keeps only the first matching
                                // neighbor in Controls order.
                                if (control.Bounds.Right == _linkedControl.Bounds.Left && CanUseControlSpace(control, control.Bounds.Width, 50) && resizeLinked == null)
                                {
                                    resizeLinked = control;
                                    resizeBounds = control.Bounds;
                                    // parentClient spans both controls together: it starts at the
                                    // neighbor's left edge, and its width is the sum of both
                                    // widths.
                                    parentClient = new Rectangle(resizeBounds.X, resizeBounds.Top, resizeBounds.Width + moveRect.Width, linkedBounds.Height);
                                }
                            }
                        }
                    }

                    if (resizeLinked != null)
                    {
                        // For example, with the neighbor at X=0 and width 100 and the linked
                        // control at X=100 and width 200, the span is 0..300. Dropping the bar at
                        // 120 gives a neighbor width of 120, clamped to the range 10..290, so the
                        // linked control becomes X=120 with width 180.
                        int lineDockWidth = Math.Max(linkedBounds.Left - resizeBounds.Left, GetMinLinkedSize(resizeLinked));
                        lineDockWidth = Math.Min(parentClient.Width - GetMinLinkedSize(_linkedControl), lineDockWidth);
                        linkedBounds = new Rectangle(parentClient.X + lineDockWidth, parentClient.Y, parentClient.Width - lineDockWidth, parentClient.Height);
                        // A neighbor docked the same way takes the span's height; any other
                        // neighbor keeps its own height.
                        int h = resizeLinked.Dock == _linkedControl.Dock ? parentClient.Height : resizeLinked.Height;
                        resizeBounds = new Rectangle(parentClient.X, parentClient.Y, lineDockWidth, h);
                    }
                    else
                    {
                        // Without a neighbor, the left edge follows the bar and the right edge
                        // stays put. For example, bounds 100..300 with the bar at 80 become X=80
                        // with width 220.
                        linkedBounds = new Rectangle(linkedBounds.Left, linkedBounds.Top, moveRect.Right - linkedBounds.Left, linkedBounds.Height);
                    }
                    break;
                case AnchorStyles.Right:
                    foreach (Control control in _linkedControl.Parent.Controls)
                    {
                        if (control != _linkedControl)
                        {
                            if (control is CalviNixDock || control is C1DockingTab)
                            {
                                if (control.Bounds.Left == _linkedControl.Bounds.Right && CanUseControlSpace(control, control.Bounds.Width, 50) && resizeLinked == null)
                                {
                                    resizeLinked = control;
                                    resizeBounds = control.Bounds;
                                    parentClient = new Rectangle(moveRect.X, moveRect.Top, resizeBounds.Width + moveRect.Width, linkedBounds.Height);
                                }
                            }
                        }
                    }
                    if (resizeLinked != null)
                    {
                        // The neighbor's width is measured from the bar's far side. For example,
                        // with a span of 0..300, the bar at 150 and a width of 3, the neighbor is
                        // 147 wide at X=153, and the linked control is 153 wide.
                        int lineDockWidth = Math.Max(parentClient.X + parentClient.Width - linkedBounds.Left - _width, GetMinLinkedSize(resizeLinked));
                        lineDockWidth = Math.Min(parentClient.Width - GetMinLinkedSize(_linkedControl), lineDockWidth);
                        linkedBounds = new Rectangle(parentClient.X, parentClient.Top, parentClient.Width - lineDockWidth, parentClient.Height);
                        int h = resizeLinked.Dock == _linkedControl.Dock ? parentClient.Height : resizeLinked.Height;
                        resizeBounds = new Rectangle(linkedBounds.Right, parentClient.Top, lineDockWidth, h);
                    }
                    else
                    {
                        // Without a neighbor, the right edge moves to the bar's right side and the
                        // left edge stays put.
                        linkedBounds = new Rectangle(moveRect.Left, linkedBounds.Top, linkedBounds.Right - moveRect.Left, linkedBounds.Height);
                    }
                    break;
                case AnchorStyles.Top:
                    foreach (Control control in _linkedControl.Parent.Controls)
                    {
                        if (control != _linkedControl)
                        {
                            if (control is CalviNixDock || control is C1DockingTab)
                            {
                                if (control.Bounds.Bottom == _linkedControl.Bounds.Top && CanUseControlSpace(control, control.Bounds.Height, 30) && resizeLinked == null)
                                {
                                    resizeLinked = control;
                                    resizeBounds = control.Bounds;
                                    parentClient = new Rectangle(moveRect.X, resizeBounds.Top, linkedBounds.Width, moveRect.Height + resizeBounds.Height);
                                }
                            }
                        }
                    }

                    if (resizeLinked != null)
                    {
                        // The vertical counterpart of the left case: the neighbor above ends at
                        // the bar's top, and the linked control fills the rest of the span.
                        int lineDockHeight = Math.Max(linkedBounds.Top - parentClient.Y, GetMinLinkedSize(resizeLinked));
                        lineDockHeight = Math.Min(parentClient.Height - GetMinLinkedSize(_linkedControl), lineDockHeight);
                        linkedBounds = new Rectangle(parentClient.X, parentClient.Top + lineDockHeight, parentClient.Width, parentClient.Height - lineDockHeight);
                        int w = resizeLinked.Dock == _linkedControl.Dock ? parentClient.Width : resizeLinked.Width;
                        resizeBounds = new Rectangle(parentClient.X, parentClient.Y, w, lineDockHeight);
                    }
                    else
                    {
                        linkedBounds = new Rectangle(linkedBounds.Left, linkedBounds.Top, linkedBounds.Width, moveRect.Bottom - linkedBounds.Top);
                    }
                    break;
                case AnchorStyles.Bottom:
                    foreach (Control control in _linkedControl.Parent.Controls)
                    {
                        if (control != _linkedControl)
                        {
                            if (control is CalviNixDock || control is C1DockingTab)
                            {
                                if (control.Bounds.Top == _linkedControl.Bounds.Bottom && CanUseControlSpace(control, control.Bounds.Height, 30) && resizeLinked == null)
                                {
                                    resizeLinked = control;
                                    resizeBounds = control.Bounds;
                                    parentClient = new Rectangle(moveRect.X, moveRect.Top, linkedBounds.Width, moveRect.Height + resizeBounds.Height);
                                }
                            }
                        }
                    }
                    if (resizeLinked != null)
                    {
                        // The vertical counterpart of the right case: the neighbor below is
                        // measured from the bar's bottom side to the end of the span.
                        int lineDockHeight = Math.Max(parentClient.Y + parentClient.Height - linkedBounds.Top - _width, GetMinLinkedSize(resizeLinked));
                        lineDockHeight = Math.Min(parentClient.Height - GetMinLinkedSize(_linkedControl), lineDockHeight);
                        linkedBounds = new Rectangle(parentClient.X, parentClient.Top, parentClient.Width, parentClient.Height - lineDockHeight);
                        int w = resizeLinked.Dock == _linkedControl.Dock ? parentClient.Width : resizeLinked.Width;
                        resizeBounds = new Rectangle(parentClient.X, linkedBounds.Top + linkedBounds.Height, w, lineDockHeight);
                    }
                    else
                    {
                        linkedBounds = new Rectangle(linkedBounds.Left, moveRect.Top, linkedBounds.Width, linkedBounds.Bottom - moveRect.Top);
                    }
                    break;
                default:
                    break;
            }

            // The docking manager may reject the resize. When OnResize returns false, no bounds
            // are changed.
            if (!DockingManagers.For(_linkedControl).OnResize(new ResizeEventArgs(_linkedControl, _side, linkedBounds.Size, resizeLinked)))
                return;

            // Layout is suspended so that both bounds assignments take effect together, without a
            // layout pass between them.
            _linkedControl.Parent.SuspendLayout();
            if (_linkedControl is C1DockingTab)
                ((C1DockingTab)_linkedControl).SuspendLayoutParent();
            _linkedControl.Bounds = linkedBounds;
            if (resizeLinked != null)
            {
                if (resizeLinked is C1DockingTab)
                    ((C1DockingTab)resizeLinked).SuspendLayoutParent();
                resizeLinked.Bounds = resizeBounds;
                if (resizeLinked is C1DockingTab)
                    ((C1DockingTab)resizeLinked).ResumeLayoutParent();
            }
            if (_linkedControl is C1DockingTab)
                ((C1DockingTab)_linkedControl).ResumeLayoutParent();
            _linkedControl.Parent.ResumeLayout();
        }

        /// <summary>
        /// Moves the bar along one axis only, and keeps it inside _availableArea.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Zeroing the coordinate along the bar's length pins the bar to its own line, so only
            // the cross-axis follows the mouse.
            Point point = new System.Drawing.Point(e.X, e.Y);
            if (_horz)
            {
                point.X = 0;
                Cursor.Current = Cursors.HSplit;
            }
            else
            {
                point.Y = 0;
                Cursor.Current = Cursors.VSplit;
            }

            // The point is mapped into parent coordinates because Location and _availableArea both
            // use them.
            point = this.Parent.PointToClient(PointToScreen(point));

            int minValue = 0;
            int fillValue = 0;

            // Clamps the point to the area. For example, with Top=50 and Bottom=400, a Y of 30
            // becomes 50. A Y of 420 becomes 397 for a 3-pixel bar when _canDockFill is set, which
            // keeps the whole bar inside; otherwise it becomes 400.
            if (_horz)
            {
                if (point.Y < _availableArea.Top + fillValue && _canDockFill)
                {
                    point.Y = _availableArea.Top + (this.IsTabSlideLinked ? minValue / 2 : 0);
                }
                else if (point.Y < _availableArea.Top + minValue)
                {
                    point.Y = _availableArea.Top + minValue;
                }
                else if (point.Y > (_availableArea.Bottom) - fillValue && _canDockFill)
                {
                    point.Y = _availableArea.Bottom - this.Height - (this.IsTabSlideLinked ? minValue / 2 : 0);
                }
                else if (point.Y > (_availableArea.Bottom) - minValue)
                {
                    point.Y = _availableArea.Bottom - minValue;
                }
            }
            else
            {
                if (point.X < _availableArea.Left + fillValue && _canDockFill)
                {
                    point.X = _availableArea.Left + (this.IsTabSlideLinked ? minValue / 2 : 0);
                }
                else if (point.X < _availableArea.Left + minValue)
                {
                    point.X = _availableArea.Left + minValue;
                }
                else if (point.X > (_availableArea.Right) - fillValue && _canDockFill)
                {
                    point.X = _availableArea.Right - this.Width - (this.IsTabSlideLinked ? minValue / 2 : 0);
                }
                else if (point.X > (_availableArea.Right) - minValue)
                {
                    point.X = _availableArea.Right - minValue;
                }
            }
            Location = point;
            base.OnMouseMove(e);
        }

        /// <summary>
        /// HideSplitter must run first, because it stores the final rectangle that ResizeLinked
        /// reads.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            HideSplitter();
            ResizeLinked();
            base.OnMouseUp(e);
        }
    }
}
