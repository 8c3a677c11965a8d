/*
 * Keeps a WinForms container in step with a dashboard layout. It hooks ControlAdded and
 * ControlRemoved on the container, and in tree mode on nested children, gives each item container
 * a string id kept in a control-to-id table, and reports additions, removals and id changes
 * through the delegates passed to SetDelegates. It draws selection borders, decides whether a
 * point means drag or resize, snaps new sizes to the option span and size limits, and swaps a
 * dashed placeholder panel in during drags. Maximize moves an item container's children into an
 * overlay panel and disables the container until Restore moves them back; Hide and ShowAll toggle
 * visibility. SetDelegates must run before item containers are added, and Options, Theme and Owner
 * must be set before painting, dragging, resizing or menu actions, because those paths use them
 * without null checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.C1SplitContainer;
using C1.Win.Layout.Localization;
using C1.Win.Layout.Properties;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout
{
    /// <summary>
    /// Per-layout helper: the layout forwards id bookkeeping, selection, drag tests, bounds and
    /// maximize state here, and this class calls back into the layout for ids, bounds and style.
    /// </summary>
    internal class ControlLayoutHelper
    {
        /// <summary>
        /// Layout whose Container is the managed control; it is passed as the first argument to
        /// every add, remove and sync delegate call.
        /// </summary>
        ILayout _layout;
        /// <summary>
        /// The layout's Container cast to Control; nearly every member dereferences it, so the
        /// constructor's null branch leaves the helper only partly usable.
        /// </summary>
        Control _control;
        /// <summary>
        /// Dashed panel that stands in for an item container while it is dragged; it is skipped by
        /// the add, paint and select paths.
        /// </summary>
        Control _placeHolder;
        /// <summary>
        /// When true, nested children are hooked recursively and IsChild climbs the whole parent
        /// chain instead of checking only the direct parent.
        /// </summary>
        bool _tree;
        DashboardControlCollection _items;

        /// <summary>
        /// Maps each control to its string id; GetId, SetId, FindById and IsItemContainer all read
        /// this table.
        /// </summary>
        Hashtable _itemContainers = new Hashtable();
        
        /// <summary>
        /// Notification callbacks set by SetDelegates: add and remove get the layout and the id,
        /// and sync gets the layout, the old id and the new id (or null).
        /// </summary>
        AddRemoveItemContainerDelegate _add;
        AddRemoveItemContainerDelegate _remove;
        SynchronizeItemContainerDelegate _sync;

        DashboardOptions _options;
        DashboardTheme _theme;
        /// <summary>
        /// Offset of the grab point inside the dragged control, captured when the placeholder first
        /// replaces it and subtracted on later moves so the placeholder keeps the same grab offset.
        /// </summary>
        Point _delta = Point.Empty;
        /// <summary>
        /// Overlay panel used while an item is maximized; a non-null value is what the other
        /// methods test as "maximized mode".
        /// </summary>
        Panel _maximized;
        /// <summary>
        /// Item container whose children are currently shown in the overlay panel; Restore moves
        /// them back into it.
        /// </summary>
        Control _maximizedItemContainer;
        ContextMenuStrip _defaultcontextMenu;
        ToolStripItem _maximizeItem;
        ToolStripItem _restoreItem;
        ToolStripItem _hideItem;
        ToolStripItem _showItem;
        /// <summary>
        /// Target of the context menu commands and of the selection border; unlike
        /// SelectedItemContainer, it is cleared on deselect unless the menu is open, and it points
        /// to the overlay while maximized.
        /// </summary>
        Control _selectedItemContainer;
        /// <summary>
        /// True between the default menu opening and closing, so DeselectItemContainer keeps the
        /// selection that menu commands act on.
        /// </summary>
        bool _contextMenuShown;
        /// <summary>
        /// Maps a control to its ItemContainerProperties; the overlay gets a copy of its source
        /// item's entry while maximized.
        /// </summary>
        Hashtable _itemProps = new Hashtable();
        RightToLeft _rightToLeft = RightToLeft.No;
        internal Panel MaximizedPanelTest
        {
            get { return _maximized; }
        }
        internal ControlLayoutHelper(ILayout layout, Control placeHolder, DashboardControlCollection dashboardControlCollection, bool tree = false)
        {
            _layout = layout;
            _control = (layout.Container as Control);
            _tree = tree;
            if (_control != null)
            {
                // Removing before adding keeps each handler attached only once, even if a helper
                // is built again over the same container.
                _control.ControlAdded -= _control_ControlAdded;
                _control.ControlAdded += _control_ControlAdded;
                _control.ControlRemoved -= _control_ControlRemoved;
                _control.ControlRemoved += _control_ControlRemoved;
                _items = dashboardControlCollection;
                // Links the dashboard collection back to this helper.
                _items.SetHelper(this);
            }
            _placeHolder = placeHolder;
            // Registers the placeholder under a fixed id. It had no earlier id, so SetId does not
            // call the sync delegate, which is not yet assigned at this point.
            SetId(_placeHolder, "LayoutPlaceholder");
            _placeHolder.Paint += new PaintEventHandler((s, e) => {
                // XOR with 0xFFFFFF inverts the RGB bits and keeps alpha, so a white back color
                // (FFFFFFFF) gives a black (FF000000) dashed outline; the rectangle is inset by 2
                // px and shrunk by 5 so the right and bottom edges stay visible.
                using (Pen pen = new Pen(Color.FromArgb(_placeHolder.BackColor.ToArgb() ^ 0xFFFFFF)))
                {
                    pen.DashPattern = new float[] { 5, 5 };
                    e.Graphics.DrawRectangle(pen, new Rectangle(2, 2, _placeHolder.Width-5, _placeHolder.Height-5));
                }
            });

            _defaultcontextMenu = new ContextMenuStrip();
            // Each command's visibility is recomputed from the current state when the menu opens;
            // Maximize is offered only when nothing is maximized, an item is selected and that
            // item has no caption panel.
            _defaultcontextMenu.Opening += new CancelEventHandler((s, e) =>
            {
                ContextMenuStrip cms = s as ContextMenuStrip;
                Control sender = cms.SourceControl;
                bool cp = HasCaptionPanel(_selectedItemContainer);
                bool maximize = _maximizeItem.Visible = (_maximized == null && _selectedItemContainer != null && !cp);
                bool restore = _restoreItem.Visible = (_maximized != null);
                bool hide = _hideItem.Visible = (_selectedItemContainer != null);
                bool showall = _showItem.Visible = (GetHidden().Length > 0);

                // Opening is cancelled when no command applies, so an empty menu never appears and
                // the shown flag stays false.
                e.Cancel = !(maximize || restore || hide || showall);
                _contextMenuShown = !e.Cancel;
            });

            _defaultcontextMenu.Closed += new ToolStripDropDownClosedEventHandler((s, e) =>
            {
                _contextMenuShown = false;
            });

            // Items are created once with localized text; their click handlers act on
            // _selectedItemContainer as it is when they are clicked.
            _maximizeItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.Maximize, C1.Win.Layout.Properties.Resources.Maximize);
            _maximizeItem.Click += new EventHandler((s, e) =>
            {
                Maximize(_selectedItemContainer);
            });

            _restoreItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.Restore, C1.Win.Layout.Properties.Resources.Restore);
            _restoreItem.Click += new EventHandler((s, e) =>
            {

                Restore();
            });

            _hideItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.Hide);
            _hideItem.Click += new EventHandler((s, e) =>
            {
                Hide();
            });

            _showItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.ShowAll);
            _showItem.Click += new EventHandler((s, e) =>
            {
                ShowAll();
            });
        }

        /// <summary>
        /// Runs for the root container and for every hooked child, so sender is the control that
        /// received e.Control. It gives new item containers an id, wires their Paint and Disposed
        /// events and reports them, and also reports the receiving item container so the layout
        /// learns its content changed.
        /// </summary>
        void _control_ControlAdded(object sender, ControlEventArgs e)
        {
            // Skip adding placeholder
            if (e.Control == _placeHolder || e.Control is ToolIconBox)
                return;

            _items.Dirty = true;
            // Hooking the added control itself makes controls later added inside it route back
            // here with it as sender.
            e.Control.ControlAdded -= _control_ControlAdded;
            e.Control.ControlAdded += _control_ControlAdded;
            e.Control.ControlRemoved -= _control_ControlRemoved;
            e.Control.ControlRemoved += _control_ControlRemoved;
            string id = null;

            if (_layout.IsItemContainer(e.Control))
            {                
                // An existing id is kept, so a control re-parented by CreateItemContainer keeps
                // its id; only unnamed item containers get a fresh GUID.
                id = _layout.GetId(e.Control);
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                    _layout.SetId(e.Control, id);
                }

                // Listen Paint and Disposed events
                e.Control.Paint += Control_Paint;
                e.Control.Disposed += Control_Disposed;

                // Notify
                _add(_layout, id);
            }

            // A child added inside an item container re-sends that container's id through the add
            // delegate.
            if (_layout.IsItemContainer(sender))
            {
                // Notify
                _add(_layout, _layout.GetId(sender));
            }

            // Support for children
            if (_tree)
            {
                // In tree mode, children that were already inside the added control are processed
                // as if each had been added, keeping the original sender.
                foreach (Control c in e.Control.Controls)
                    _control_ControlAdded(sender, new ControlEventArgs(c));
            }            

            _layout.UpdateStyle();
            _items.Dirty = true;
        }

        /// <summary>
        /// Setting the id to null stores no id for the disposed control, so FindById no longer
        /// returns it under its old id; SetId calls no delegate for a null id.
        /// </summary>
        private void Control_Disposed(object sender, EventArgs e)
        {
            SetId(sender, null);
        }

        /// <summary>
        /// Mirror of the add handler: it unhooks Paint and the nested add and remove events, leaves
        /// maximized mode if the removed control was the source, clears both selection references
        /// and reports the id if the control had one.
        /// </summary>
        void _control_ControlRemoved(object sender, ControlEventArgs e)
        {
            _items.Dirty = true;
            e.Control.Paint -= Control_Paint;
            e.Control.ControlAdded -= _control_ControlAdded;
            e.Control.ControlRemoved -= _control_ControlRemoved;

            // Get ID
            string id = _layout.GetId(e.Control);
            // Restore must run while the control is still known, so its children come back from
            // the overlay before removal is reported.
            if (e.Control == _maximizedItemContainer)
                Restore();
            if (e.Control == SelectedItemContainer)
                SelectedItemContainer = null;
            if (e.Control == _selectedItemContainer)
                _selectedItemContainer = null;
            if (id != null)
            {
                // Notify
                _remove(_layout, id);
            }
            if (_tree)
            {
                // In tree mode, nested children are reported as removed too, with the same sender.
                foreach (Control c in e.Control.Controls)
                    _control_ControlRemoved(sender, new ControlEventArgs(c));
            }
        }

        /// <summary>
        /// Paint hook for item containers: the placeholder and the control whose content sits in
        /// the overlay get no selection border or caption panel.
        /// </summary>
        void Control_Paint(object sender, PaintEventArgs e)
        {
            Control control = sender as Control;
            if (control == _placeHolder || control == _maximizedItemContainer)
                return;

            if (_layout.IsItemContainer(control))
            {
                // Draw selection
                PaintItemContainer(control, e.Graphics);
                } 

        }
        internal object MaximizedItemContainer { get { return _maximizedItemContainer; } }

        internal Panel MaximizedPanel { get { return _maximized; } }
        internal C1DashboardLayout Owner { get; set; }

        internal Control PlaceHolder { get { return _placeHolder; } }

        internal bool Initalizing { get; set; }

        /// <summary>
        /// Setting a theme repaints the container and all its children, since borders and paddings
        /// come from it.
        /// </summary>
        internal DashboardTheme Theme
        {
            get { return _theme; }
            set
            {
                _theme = value;
                _control.Invalidate(true);
            }
        }

        /// <summary>
        /// Returns null unless the tool icon is disabled; Maximize uses this for the overlay's own
        /// menu.
        /// </summary>
        internal ContextMenuStrip GetContextMenu()
        {
            if (Options.ToolIconAppearance != ToolIconAppearance.Disabled)
                return null;
            return GetContextMenuForToolIcon();
        }
        internal ContextMenuStrip GetContextMenuForToolIcon()
        {
            // A menu given in the options replaces the built-in Maximize, Restore, Hide and Show
            // all menu.
            return _options.ContextMenuStrip != null ? _options.ContextMenuStrip : _defaultcontextMenu;
        }

        internal DashboardOptions Options
        {
            get { return _options; }
            // Besides storing the options, the setter reassigns the container's menu and shows the
            // caption icons of the selected item again, because both depend on the options.
            set
            {
                _options = value;
                _control.ContextMenuStrip = GetContextMenuForToolIcon();
                CaptionPanel cp = CaptionPanel.GetCaptionPanel(_selectedItemContainer);
                cp?.ShowIcons(true);
                _control.Invalidate(true);
            }
        }
        //Use recursive search instead, since using take and skip will iterate the collection of _layout.LayoutItemContainers
        //several times which is slow if there are many controls in the collection
        internal void SetEvents(Control control)
        {
            foreach (Control item in control.Controls)
            {
                SetEvents(item);
                if (_layout.IsItemContainer(item))
                {
                    item.Paint += Control_Paint;
                    item.ControlAdded += _control_ControlAdded;
                    item.ControlRemoved += _control_ControlRemoved;
                    if (_layout.GetId(item) == null)
                    {
                        _layout.SetId(item, Guid.NewGuid().ToString());
                    }
                }
            }            
        }

        internal void BeginInit()
        {
            Initalizing = true;
        }

        /// <summary>
        /// Order matters: it clears the flag, binds the item containers, attaches the menu, sizes
        /// the container, and only then lays it out.
        /// </summary>
        internal void EndInit()
        {
            Initalizing = false;
            
            // Special: need bind for item containers
            SetEvents(_control);
            _control.ContextMenuStrip = GetContextMenuForToolIcon();

            // Without a site (not hosted in a designer) and with a parent, the container is made
            // to fill its parent.
            if (_control.Site == null && _control.Parent != null)
            {
                _control.Bounds = new Rectangle(Point.Empty, _control.Parent.Size);
                _control.Dock = DockStyle.Fill;
            }

            // Apply control layout
            _control.PerformLayout();
        }

        /// <summary>
        /// Owner is set before the null check, so a null parent clears it. In normal mode the
        /// container fills the new parent and scrolls; in attach mode the parent takes the
        /// container's place and the container moves inside it.
        /// </summary>
        internal void SetParent(Control parent, bool attaching)
        {
            Owner = parent as C1DashboardLayout;
            if (parent == null)
                return;
            if (!attaching)
            {
                _control.Parent = parent;
                _control.Bounds = new Rectangle(Point.Empty, parent.Size);
                _control.Dock = DockStyle.Fill;
                if (_control is ScrollableControl)
                    (_control as ScrollableControl).AutoScroll = true;
            }
            else
            {
                // Attach layout control to target. Swap layout with target
                Control oldParent = _control.Parent;
                // Dock, anchor, bounds and old parent are read before any re-parenting, because
                // moving the container into the new parent would lose them.
                DockStyle oldDock = _control.Dock;
                AnchorStyles oldAnchor = _control.Anchor;
                parent.Bounds = _control.Bounds;
                parent.Anchor = oldAnchor;
                parent.Dock = oldDock;
                parent.Parent = oldParent;
                _control.Parent = parent;
                _control.Location = Point.Empty;
            }
        }

        internal void SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync)
        {
            _add = add;
            _remove = remove;
            _sync = sync;
        }

        /// <summary>
        /// Returns the item container with this id, creating a Panel if none exists. When sited, it
        /// creates the Panel through the designer host and brackets changes with component-change
        /// calls so the designer records the id, padding and margins.
        /// </summary>
        internal Control CreateItemContainer(string id)
        {
            Control control = FindById(id);
            ISite site = _control.Site;
            var designer = site?.GetService(typeof(IDesignerHost)) as IDesignerHost;
            var componentChange = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            // Create control if not found in layout collection
            if (control == null)
            {
                control = designer != null ? designer.CreateComponent(typeof(Panel)) as Panel : new Panel();

                //Support set ID at designer time
                componentChange?.OnComponentChanging(control, null);
                _layout.SetId(control, id);
                control.Padding = Theme.ItemContainer.Padding;
                control.Margin = Theme.ItemContainer.Margins;
                componentChange?.OnComponentChanged(control, null, null, null);
            }

            // Add to containter's children
            if (control.Parent != _control)
            {
                componentChange?.OnComponentChanging(control, null);
                // Setting Parent raises ControlAdded on the container; the id set above is already
                // present, so no GUID replaces it.
                control.Parent = _control;
                componentChange?.OnComponentChanged(control, null, null, null);
            }
            control.Invalidate(true);
            return control;
        }

        internal void RemoveItemContainer(string id)
        {
            Control ctrl = FindById(id);
            if (ctrl != null)
            {
                // A container with no parent while the placeholder is in the tree has been swapped
                // out by SetPlaceholderAt_ForSimplePanel, so the placeholder is taken out as well.
                if (ctrl.Parent == null && _placeHolder.Parent != null)
                {
                    _placeHolder.Parent = null;
                }

                //Use host to destory component because it will remove component from designer.component
                ISite site = _control.Site;
                var designer = site?.GetService(typeof(IDesignerHost)) as IDesignerHost;
                // Under a designer, DestroyComponent also removes the control from the designer's
                // component list; otherwise it is detached and disposed directly.
                if (designer != null)
                    designer.DestroyComponent(ctrl);
                else
                {
                    ctrl.Parent = null;
                    ctrl.Dispose();
                }

                // Removing the key drops the entry entirely, whereas disposal only set its id to
                // null.
                _itemContainers.Remove(ctrl);
            }
        }

        internal DashboardCollection Items { get { return _items; } }
        /// <summary>
        /// Layout object associated with helper.
        /// </summary>
        internal ILayout Layout { get { return _layout; } }

        internal Control Control { get { return _control; } }

        internal Control SelectedItemContainer { get; private set; }

        /// <summary>
        /// Null values, non-controls and splitter panels are ignored; the index argument is not
        /// used here.
        /// </summary>
        internal void Add(object o, int i=-1)
        {
            if (o == null || !(o is Control) || o is C1SplitterPanel)
                return;

            _control.Controls.Add(o as Control);
        }

        internal object GetItemContainerOnPoint (Point pt)
        {
            // Finds only direct visible children, after the right-to-left scrollbar adjustment.
            return _control.GetChildAtPoint(UseRTL(pt), GetChildAtPointSkip.Invisible);
        }
        /// <summary>
        /// Replaces all children with the given items; a DashboardItem contributes its
        /// ItemContainer.
        /// </summary>
        internal void AddRange(System.Collections.ICollection objects)
        {
            Clear(_control);

            if (objects == null)
                return;

            // Enumerates a copy, so the loop is not affected if adding a control changes the
            // collection being read.
            foreach (object o in new System.Collections.ArrayList(objects))
            {
                if (o is Control)
                    _control.Controls.Add(o as Control);
                else if (o is DashboardItem)
                    _control.Controls.Add((o as DashboardItem).ItemContainer as Control);
            }
        }

        internal static void Clear(Control control)
        {
            // Controls.Clear detaches the children without disposing them and raises
            // ControlRemoved for each, which runs the removal notifications.
            control.Controls.Clear();
        }

        /// <summary>
        /// Select and show artifacts at item container: border and tool icon
        /// </summary>
        /// <param name="itemContainer"></param>
        internal void SelectItemContainer(object itemContainer)
        {
            // skip if already selected
            if (itemContainer == _selectedItemContainer)
                return;

            // Non-controls, the placeholder and any call made while maximized are ignored.
            if (itemContainer == null || !(itemContainer is Control))
                return;

            if (itemContainer == _placeHolder || _maximized != null)
                return;

            Control control = itemContainer as Control;

            // Icon should not receive point in designer for select to container
            ToolIconBox.Create(control, this);
            // Invalidating makes Control_Paint draw the border now that this control is the
            // selected one.
            control.Invalidate(false);
            // Both references are set; the field may later be cleared on deselect while the
            // property keeps the last selection.
            _selectedItemContainer = control;
            SelectedItemContainer = control;
            CaptionPanel cp = CaptionPanel.GetCaptionPanel(control);
            cp?.ShowIcons(true);

            var outerControl = itemContainer as Panel;
            if (outerControl == null)
                return;

            var pt = outerControl.PointToScreen(outerControl.Location);

        }

        /// <summary>
        /// Deselect and hide artifacts at item container: border and tool icon
        /// </summary>
        /// <param name="itemContainer"></param>
        internal void DeselectItemContainer(object itemContainer)
        {
            // Like selection, this is ignored while maximized; Restore therefore clears _maximized
            // before it calls this.
            if (itemContainer == null || !(itemContainer is Control))
                return;

            if (itemContainer == _placeHolder || _maximized != null)
                return;

            Control control = itemContainer as Control;

            // Remove icon from control
            ToolIconBox.Remove(control);

            // Remove selection
            if (!_contextMenuShown)
                _selectedItemContainer = null;
            control.Invalidate();

            CaptionPanel cp = CaptionPanel.GetCaptionPanel(control);
            cp?.HideIcons();
        }

        // Seek top ItemContainer child
        internal Control GetTopChildAtPoint(Control control, Point pt, Type type = null, Type breaking = null)
        {
            Control top_ctrl = null;
            pt = UseRTL(pt);
            control = control.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);

            // First loop - locate topmost child
            while (control != null)
            {
                // Each step converts pt into the found child's client coordinates; for example
                // (50,40) with a child at (10,10) becomes (40,30).
                pt.Offset(-control.Left, -control.Top);
                top_ctrl = control;
                control = control.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);
            }

            // No need to check more
            if (type == null || top_ctrl == null)
                return top_ctrl;

            //Second loop - locate child with predefined type (e.g. CaptionPanel)
            control = top_ctrl;
            // The upward walk can pass the starting control and continue to the top of the parent
            // chain; types are compared exactly, so subclasses never match.
            do
            {
                if (top_ctrl.GetType() == type) // Found :)
                    return top_ctrl;
                if (top_ctrl.GetType() == breaking) // Break in some cases, e.g. DockFillCaptionPanel in GroupBox
                    return null;
                top_ctrl = top_ctrl.Parent;
            } while (top_ctrl != null); // But could be not...

            return null;
        }

        /// <summary>
        /// pt must be in the same coordinates as the bounds from the layout. Each border band of
        /// thickness px adds a resize flag, so corners combine two: for bounds (0,0,100,80) and pt
        /// (3,78), both Y &gt;= 75 and X &lt;= 5 hold, giving ResizeBottom|ResizeLeft.
        /// </summary>
        internal DragType DefaultCanDrag(object itemContainer, Point pt, int thickness = 5)
        {
            Rectangle bounds = _layout != null ? _layout.GetBounds(itemContainer) : _control.Bounds;
            DragType drag = DragType.None; // Assuming this method will return None ...

            if (pt.Y <= bounds.Top + thickness) // Top border of item container...
                drag |= DragType.ResizeTop;

            if (pt.Y >= bounds.Bottom - thickness) // Bottom border of item container...
                drag |= DragType.ResizeBottom;

            if (pt.X <= bounds.Left + thickness) // Left border of item container...
                drag |= DragType.ResizeLeft;

            if (pt.X >= bounds.Right - thickness) // Right border of item container...
                drag |= DragType.ResizeRight;

            // A point on a border never becomes a drag: if resizing is off, it returns None.
            if (drag != DragType.None)
            {
                // Need to resize...
                if (!Options.AllowResize)
                    return DragType.None;
                return drag; // ... and can do it
            }

            if (!Options.AllowDrag)
                return DragType.None;

            return DragType.Drag;
        }

        /// <summary>
        /// Returns None while maximized or for disabled items. With a themed tool icon, no caption
        /// panel and the icon not disabled, only the icon starts a drag and only the borders
        /// resize; otherwise any child other than a caption panel blocks both, so clicks reach it.
        /// </summary>
        internal DragType CanDrag(object itemContainer, Point pt)
        {
            if (itemContainer == null || !(itemContainer is Control) || _maximized != null)
                return DragType.None;

            pt = UseRTL(pt);
            Control control = itemContainer as Control;
            if (!control.Enabled) return DragType.None;
            // temp_pt is the same point in the item container's client coordinates, for
            // hit-testing its children.
            Point temp_pt = TranslatePoint(control, pt);
            if (Theme.ItemContainer.ToolIcon != null && !HasCaptionPanel(control) && Options.ToolIconAppearance != ToolIconAppearance.Disabled)
            {
                // Caption is disabled, but the tool icon exists. Need to check for tool icon point
                if (control.GetChildAtPoint(temp_pt, GetChildAtPointSkip.Invisible) is ToolIconBox)
                {
                    // Click on the icon - drag if allowed
                    if (!Options.AllowDrag)
                        return DragType.None;
                    return DragType.Drag;
                }

                DragType drag1 = DefaultCanDrag(itemContainer, pt);
                // Inside the borders DefaultCanDrag would say Drag, but in icon mode that area is
                // inert, so only resize results pass through.
                if (drag1 != DragType.Drag)
                    return drag1;

                return DragType.None;
            }

            // No tool icon: need to skip CaptionPanel for breaking on top of item container
            Control top_ctrl = GetTopChildAtPoint(control, temp_pt);
            if (top_ctrl != null && !(top_ctrl is CaptionPanel)) // and it should continue work even there is no CaptionPanel
                return DragType.None;

            return DefaultCanDrag(itemContainer, pt);
        }

        internal Rectangle GetBounds(object itemContainer)
        {
            if (itemContainer == null || !(itemContainer is Control))
                return Rectangle.Empty;

            Control control = itemContainer as Control;
            Rectangle rect = control.Bounds;
            // Adds each ancestor's location up to the container, giving bounds in container
            // coordinates; an item at (5,5) in a panel at (100,20) yields (105,25).
            for (control = control.Parent; control != _control && control != null; control = control.Parent)
                rect.Offset(control.Location);
            return rect;
        }

        internal bool SetBounds(object itemContainer, Rectangle rect)
        {
            Control ctl = itemContainer as Control;
            if (ctl == null)
                return false;

            // Only the size is snapped and clamped; the location is kept as given.
            Rectangle newrect = RoundRect(rect);
            // skip if the same
            if (newrect.Equals(ctl.Bounds))
                return false;

            ctl.Bounds = newrect;
            ctl.Invalidate(true);
            return true;
        }

        internal Image GetFace(object itemContainer)
        {
            if (itemContainer == null || !(itemContainer is Control))
                return null;

            Control control = itemContainer as Control;
            // The caller gets a new bitmap the size of the control and is responsible for
            // disposing it.
            Bitmap bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, control.ClientRectangle);
            return bmp;
        }

        internal bool SetPlaceholderAt_ForSimplePanel(object itemContainer, Point pt)
        {
            // ResumeLayout is in finally, so every early return also resumes layout.
            _control.SuspendLayout();
            try
            {

                Control to_ctrl = itemContainer as Control;

                // Point must not be empty. But itemContainer could be
                if (pt.IsEmpty)
                    return false;

                // With no target, it scans left from pt one pixel at a time until it finds a
                // visible child, falling back to the last child in the collection.
                if (to_ctrl == null)
                {
                    if (pt.IsEmpty)
                        return false;
                    if (to_ctrl == null)
                    {
                        // Search simple control
                        while (pt.X > 0 && (to_ctrl = _control.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible)) == null)
                            pt.X -= 1;
                        if (to_ctrl == null)
                            to_ctrl = _control.Controls[_control.Controls.Count - 1];
                        // There is a situation like this:
                        // UUUUUUUUUUUUU <= pt
                        // UUUUUUUUUUUUU
                        // BBBBSSSSSSSSSXXXXXXXXXXXX
                        // BBBBBBBBBBBBBXXXXXXXXXXXX
                        // BBBBBBBBBBBBBXXXXXXXXXXXX
                        //     ^          ^
                        //     X
                        // Simple control S was found and the point is right above
                        // the placeholder. As long as we found simple control, the
                        // placeholder point is used. The question is that this position
                        // of placeholder preferable to left of ... X or even right of X?
                        // Because X is not simple. Let's try adding 1 to index
                        else
                        {
                            int i = _control.Controls.IndexOf(to_ctrl);
                            if (_control.Controls.IndexOf(_placeHolder) > i && i < (_control.Controls.Count - 1))
                                to_ctrl = _control.Controls[i + 1];
                        }
                    }
                }

                // Three cases: a target with a parent while the placeholder is out is swapped for
                // the placeholder; a target with a parent while the placeholder is in moves the
                // placeholder; a parentless target, the detached dragged control, is put back
                // where the placeholder sits.
                Control parent = to_ctrl.Parent;
                if (parent != null)
                {
                    int index = parent.Controls.IndexOf(to_ctrl);
                    if (_placeHolder.Parent == null)
                    {
                        // The grab offset is stored before the swap; the placeholder then takes
                        // the target's bounds and its collection position.
                        _delta = TranslatePoint(to_ctrl, pt);
                        to_ctrl.Parent = null;
                        _placeHolder.Parent = parent;
                        _placeHolder.Bounds = to_ctrl.Bounds;
                        parent.Controls.SetChildIndex(_placeHolder, index);
                        // Note: (*) at the bottom
                    }
                    else // (*)
                    {
                        // Handle situation in (*)
                        if (parent.Controls.IndexOf(_placeHolder) == -1)
                        {
                            // When the placeholder is under another parent, a target that is that
                            // parent itself is rejected; otherwise the placeholder moves to the
                            // target's parent.
                            if (to_ctrl == _placeHolder.Parent)
                                return false;

                            parent = to_ctrl.Parent;
                            _placeHolder.Parent = parent;
                        }

                        // The point is converted into the placeholder parent's coordinates and
                        // shifted back by the grab offset, so the placeholder follows the pointer
                        // the same way the dragged control would.
                        Point pt_ctrl = TranslatePoint(_placeHolder.Parent, pt);
                        pt_ctrl.Offset(-_delta.X, -_delta.Y);
                        _placeHolder.Location = pt_ctrl;
                        parent.Controls.SetChildIndex(_placeHolder, index);
                    }
                }
                else
                {
                    // The dragged control takes the placeholder's parent, location and collection
                    // position, and the placeholder is removed.
                    int index = _placeHolder.Parent.Controls.IndexOf(_placeHolder);
                    to_ctrl.Parent = _placeHolder.Parent;
                    to_ctrl.Location = _placeHolder.Location;
                    _placeHolder.Parent = null;
                    to_ctrl.Parent.Controls.SetChildIndex(to_ctrl, index);
                }
                return true;
            }
            finally
            {
                _control.ResumeLayout();
            }
        }

        /// <summary>
        /// Reverse of Detach: for each id it finds or creates the item container and moves the
        /// saved controls into it, with designer change notifications around the move.
        /// </summary>
        internal void Attach(Dictionary<string, System.Collections.ICollection> itemContainers, OnCreate onCreate = null)
        {
            if (itemContainers == null)
                return;

            foreach (KeyValuePair<string, System.Collections.ICollection> kvp in itemContainers)
            {
                Control cont = FindById(kvp.Key);
                if (cont == null)
                {
                    cont = _layout.CreateItemContainer(kvp.Key) as Control;
                    // A new container is sized to enclose its future children plus 10 px; children
                    // with right edges 120 and 200 and bottoms 50 and 90 give a 210 x 100
                    // container.
                    int left = 0;
                    int top = 0;
                    foreach (Control c in kvp.Value)
                    {
                        if (c.Right > left)
                            left = c.Right;
                        if (c.Bottom > top)
                            top = c.Bottom;
                    }
                    cont.Width = left + 10;
                    cont.Height = top + 10;

                    if (onCreate != null)
                        onCreate(cont);
                }
                if (cont != null)
                {
                    ISite site = _control.Site;
                    var componentChange = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    componentChange?.OnComponentChanging(cont, null);
                    cont.Controls.AddRange(kvp.Value.Cast<Control>().ToArray());
                    componentChange?.OnComponentChanged(cont, null, null, null);
                }
            }
        }

        /// <summary>
        /// Moves all children of source into the container with this id; the array copy is needed
        /// because re-parenting removes them from source.Controls during the move. Returns null
        /// when no container has the id.
        /// </summary>
        internal object PopulateItemContainer(string id, object source)
        {
            if (source == null)
                return null;
            Control control = FindById(id);
            control?.Controls.AddRange(((Control)source).Controls.Cast<Control>().ToArray());
            return control;
        }

        /// <summary>
        /// Returns the direct children whose exact type is not in exclude, in collection order.
        /// </summary>
        internal Control[] GetDetachingControls(Control itemContainer, Type[] exclude)
        {
            List<Control> controls = new List<Control>();

            foreach (Control control in itemContainer.Controls) // <- detaching list
            {
                if (!exclude.Contains(control.GetType()))
                    controls.Add(control);
            }

            return controls.ToArray();
        }

        /// <summary>
        /// Takes the content out of every item container: caption panels are removed, and other
        /// children except tool icons are saved under the container's id and cleared. Containers
        /// with no such children get no entry.
        /// </summary>
        internal Dictionary<string, System.Collections.ICollection> Detach()
        {
            Dictionary<string, System.Collections.ICollection> controls = new Dictionary<string, System.Collections.ICollection>();

            // Loop through all item containers...
            ISite site = _control.Site;
            var componentChange = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            foreach (Control itemContainer in _layout.LayoutItemContainers)
            {
                // Remove caption panel and associated forms should it be visible
                CaptionPanel.RemoveCaptionPanel(itemContainer);

                // Define detaching list
                Control[] controlsToRemove = GetDetachingControls(itemContainer, new Type[] { typeof(CaptionPanel), typeof(ToolIconBox) });
                
                if (controlsToRemove.Length > 0)
                {
                    controls.Add(_layout.GetId(itemContainer), controlsToRemove);
                    componentChange?.OnComponentChanging(itemContainer, null);
                    // Clearing raises ControlRemoved for each child, so removal notifications fire
                    // here.
                    Clear(itemContainer);
                    componentChange?.OnComponentChanged(itemContainer, null, null, null);
                }
            }
            return controls;
        }

        internal string GetId(object ctrl)
        {
            if (ctrl == null)
                return null;
            // Map back maximized panel to item container
            if (ctrl == _maximized)
                return _itemContainers[_maximizedItemContainer] as string;
            return _itemContainers[ctrl] as string;
        }

        internal bool IsItemContainer(Control ctrl)
        {
            // True for a control with a non-null id, or for any child of the container: direct
            // only, or at any depth in tree mode.
            return ctrl != null && _itemContainers[ctrl] != null || IsChild(ctrl);
        }

        /// <summary>
        /// Does nothing when the id is unchanged. A new non-null id repaints the control, marks the
        /// collection dirty and, when it replaces an old id, calls sync with old and new, for
        /// example ("a","b"); a null id is stored silently.
        /// </summary>
        internal void SetId(object ctrl, string id)
        {
            string old_id = _itemContainers[ctrl] as string;
            if (old_id != id)
            {
                if (id != null) 
                {
                    (ctrl as Control).Invalidate();
                    if (old_id != null)
                         _sync(_layout, old_id, id);
                    _items.Dirty = true;
                }
                _itemContainers[ctrl] = id;
            }
        }

        /// <summary>
        /// Linear scan of the id table, returning the first control whose id equals the given one.
        /// </summary>
        internal Control FindById(string id, Control control = null)
        {
            foreach (DictionaryEntry entry in _itemContainers)
            {
                if (entry.Value as string == id)
                    return entry.Key as Control;
            }
            return null;
        }

        /// <summary>
        /// Checks direct parenthood against the container by default; only tree mode climbs further
        /// up the chain.
        /// </summary>
        internal bool IsChild(Control ctrl, Control parent = null)
        {
            if (ctrl == null)
                return false;
            if (parent == null)
                parent = _control;
            if (ctrl.Parent == parent)
                return true;
            if (!_tree)
                return false;
            return IsChild(ctrl.Parent, parent);
        }
        #region Maximize
        /// <summary>
        /// Shows an item over the whole layout. It builds the overlay once, places it in the
        /// container's parent with a 10 px inset, copies the look and properties, moves in every
        /// child except the tool icon, selects the overlay and disables the container underneath.
        /// </summary>
        internal void Maximize(object itemContainer)
        {
            if (itemContainer == null)
                return;
            _maximizedItemContainer = itemContainer as Control;
            if (_maximized == null)
                _maximized = new Panel { };
            _maximized.Parent = _control.Parent;
            // For a container at (0,0,800,600), the overlay gets (10,10,780,580) and keeps that
            // inset when resized.
            _maximized.Bounds = new Rectangle(_control.Left + 10, _control.Top + 10, _control.Width - 20, _control.Height - 20);
            _maximized.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _maximized.BorderStyle = BorderStyle.FixedSingle;
            _maximized.RightToLeft = _rightToLeft;
            _maximized.Font = _maximizedItemContainer.Font;
            _itemProps[_maximized] = _itemProps[_maximizedItemContainer];
            _maximized.BackColor = _maximizedItemContainer.BackColor;
            _maximized.BringToFront();
            _maximized.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _maximized.Controls.AddRange(GetDetachingControls(_maximizedItemContainer, new Type[] { typeof(ToolIconBox) }));
            _maximized.ContextMenuStrip = GetContextMenu();
            ToolIconBox.Create(_maximized, this); // icon
            CaptionPanel.GetCaptionPanel(_maximized)?.MakeMaximized(true);
            _selectedItemContainer = _maximized;
            _control.Enabled = false;
            // Owner must be set; the event carries the dashboard item found through the source's
            // id.
            Owner.RaiseItemContainerAction(_items[GetId(_maximizedItemContainer)], ItemContainerActions.Maximize);
        }

        /// <summary>
        /// Stores the direction, applies it to header elements and item content, and, while
        /// maximized, to the overlay and its children, rearranging caption buttons.
        /// </summary>
        internal void SetRightToLeft(RightToLeft rightToLeft)
        {
            _rightToLeft = rightToLeft;

            //Apply Right to left for Header elements(menu and Panel)
            ApplyRightToLeftProperty();

            if(_maximized != null)
            {
                _maximized.RightToLeft = _rightToLeft;
                foreach(Control control in _maximized.Controls)
                {
                    control.RightToLeft = _rightToLeft;
                }
                CaptionPanel cp = CaptionPanel.GetCaptionPanel(_maximized);
                if (cp != null)
                    cp.AdjustButtons();
                _maximized.Invalidate(true);
            }

        }

        /// <summary>
        /// Moves the content back and reports Restore. _maximized is cleared before
        /// DeselectItemContainer because that method returns early while an overlay exists; the
        /// overlay is then dropped, so the next Maximize builds a new one.
        /// </summary>
        internal void Restore()
        {
            if (_maximized == null)
                return;

            foreach (Control control in _maximized.Controls)
            {
                control.RightToLeft = _rightToLeft;
            }
            _maximizedItemContainer.Controls.AddRange(GetDetachingControls(_maximized, new Type[] { typeof(ToolIconBox) }));
            CaptionPanel.GetCaptionPanel(_maximizedItemContainer)?.MakeMaximized(false);
            _maximized.Parent = null;
            _maximized = null;
            DeselectItemContainer(_maximizedItemContainer);
            // The id is read before the source reference is cleared, for the Restore event raised
            // afterward.
            var id = GetId(_maximizedItemContainer);
            _maximizedItemContainer = null;
            _selectedItemContainer = null;
            _control.Enabled = true;
            Owner.RaiseItemContainerAction(_items[id], ItemContainerActions.Restore);
        }

        /// <summary>
        /// Applies the direction to header elements, each top-level child, one level into panels
        /// and recursively into splitter content, then rearranges caption buttons and repaints.
        /// </summary>
        private void ApplyRightToLeftProperty()
        {

            foreach (Control ctrl in Options.HeaderElements)
            {
                ctrl.RightToLeft = _rightToLeft;
            }

            foreach(Control ctrl in _control.Controls)
            {
                ctrl.RightToLeft = _rightToLeft;
                if(ctrl is Panel)
                {
                    foreach(Control innerCtrl in ctrl.Controls)
                    {
                        innerCtrl.RightToLeft = _rightToLeft;
                    }                }
                if(ctrl is C1SplitterPanel)
                {
                    foreach(Control innerCtrl in ctrl.Controls)
                    {
                        UpdateSplitPanelStyle(innerCtrl);
                    }
                }

                CaptionPanel cp = CaptionPanel.GetCaptionPanel(ctrl);
                if(cp != null)
                {
                    cp.AdjustButtons();
                }
                ctrl.Invalidate(true);
            }
        }

        /// <summary>
        /// Recurses through nested splitter panels and split containers; other control types are
        /// left unchanged.
        /// </summary>
        private void UpdateSplitPanelStyle(Control ctrl)
        {
            if (ctrl is C1SplitterPanel)
            {
                ctrl.RightToLeft = _rightToLeft;
                ctrl.Invalidate(true);
                foreach (Control c in ctrl.Controls)
                    UpdateSplitPanelStyle(c);
            }

            if(ctrl is C1SplitContainer.C1SplitContainer)
            {
                ctrl.RightToLeft = _rightToLeft;
                foreach (Control panel in (ctrl as C1SplitContainer.C1SplitContainer).Panels)
                    UpdateSplitPanelStyle(panel);
            }
        }
        #endregion Maximize

        #region Hide
        /// <summary>
        /// Requires a selection, which the menu ensures before showing Hide. If the overlay is
        /// selected, it restores first and hides the real item, since the overlay is discarded on
        /// restore.
        /// </summary>
        internal void Hide()
        {
            Control itemContainer = _selectedItemContainer;
            if (_maximized == itemContainer)
            {
                itemContainer = _maximizedItemContainer;
                Restore();
            }
            itemContainer.Visible = false;
            Owner.RaiseItemContainerAction(_items[GetId(itemContainer)], ItemContainerActions.Hide);
            _control.Invalidate(true);
        }

        internal void ShowAll()
        {
            // Takes the hidden list once before showing anything; each item shown raises a Show
            // event.
            Control[] hidden = GetHidden();
            foreach (Control control in hidden)
            {
                control.Visible = true;
                Owner.RaiseItemContainerAction(_items[GetId(control)], ItemContainerActions.Show);
            }
            return;
        }

        #endregion Hide

        #region Item properties 
        internal void SetItemProperties(object itemContainer, ItemContainerProperties props)
        {
            // Ignored for controls the layout does not list as item containers.
            if (!_layout.LayoutItemContainers.Contains(itemContainer))
                return;
            _itemProps[itemContainer] =  props;
            Control ctrl = itemContainer as Control;
            // Dropping the caption panel lets the next paint rebuild it from the new properties;
            // the overlay gets the same properties while maximized.
            CaptionPanel.RemoveCaptionPanel(ctrl);
            ctrl.Invalidate(true);
            if (ctrl == _maximizedItemContainer)
            {
                _itemProps[_maximized] = props;
                _maximized.Invalidate(true);
            }
            // sync with a null new id reports a properties change for an unchanged id.
            _sync(_layout, GetId(itemContainer), null);
        }
        internal ItemContainerProperties GetItemProperties(object itemContainer)
        {
            return _itemProps[itemContainer] as ItemContainerProperties;
        }

        internal bool HasCaptionPanel(Control itemContainer)
        {
            return CaptionPanel.GetCaptionPanel(itemContainer) != null;
        }
        internal bool HasCaption(Control itemContainer)
        {
            // Reads properties through the layout rather than directly from this helper's table.
            var ip = _layout.GetItemProperties(itemContainer);
            return ip != null && !String.IsNullOrEmpty(ip.Caption);
        }
  #endregion Item properties

        internal Control[] GetHidden()
        {
            // Visible is also false for items inside a hidden parent, so they are listed too.
            return _layout.LayoutItemContainers.Cast<Control>().Where(c => !c.Visible).ToArray();
        }

        /// <summary>
        /// Paint selection
        /// </summary>
        /// <param name="control"></param>
        /// <param name="g"></param>
        private void PaintItemContainer(Control control, Graphics g)
        {
            if (control == _selectedItemContainer)
            {
                //Check paddings and assign a paint in grading way
                //When there is a big padding on top,like that if there is a slider on item container, make sure the selection
                //is from top
                //When there is no padding on top, set it to 1
                var paddingTopWidth = control.Padding.Top;
                if (paddingTopWidth == 0)
                    paddingTopWidth = 1;
                // The display rectangle widened by the padding covers the client area of an
                // unscrolled container; the pen is centered on its edge, so part of the border
                // falls outside and is clipped.
                Rectangle rect = new Rectangle(control.DisplayRectangle.Left - control.Padding.Left, control.DisplayRectangle.Top - control.Padding.Top,
                    control.DisplayRectangle.Width + control.Padding.Left + control.Padding.Right,
                    control.DisplayRectangle.Height + control.Padding.Top + control.Padding.Bottom);
                // Pen width equals the top padding, with a minimum of 1; a top padding of 8 gives
                // an 8 px hatched band of selection color over the back color.
                using (HatchBrush brush = new HatchBrush(HatchStyle.Percent20, SelectionColor, control.BackColor))
                using (Pen pen = new Pen(brush, paddingTopWidth))
                {
                    g.DrawRectangle(pen, rect);
                }
            }
            CaptionPanel.Create(control, this);
        }

        private Color SelectionColor { get { return Theme.ItemContainer.Hot.BackColor; } }

        /// <summary>
        /// Converts a point from container client coordinates into ctrl's client coordinates by way
        /// of screen coordinates.
        /// </summary>
        private Point TranslatePoint(Control ctrl, Point pt)
        {
            return ctrl.PointToClient(_control.PointToScreen(pt));
        }

        private Point UseRTL(Point pt)
        {
            // When the container is right-to-left and its vertical scrollbar is visible, x is
            // shifted left by the system scrollbar width before hit-testing.
            if (_control.RightToLeft == RightToLeft.Yes && _control is ScrollableControl && (_control as ScrollableControl).VerticalScroll.Visible)
                pt.X -= SystemInformation.VerticalScrollBarWidth;
            return pt;
        }

        /// <summary>
        /// Rounds to the nearest multiple of divider, rounding up from half: with 10, 43 gives 40,
        /// and 45 and 47 give 50. Integer halving means a divider of 3 rounds a remainder of 1
        /// upward.
        /// </summary>
        private int RoundNum(int num, int divider)
        {
            if (divider == 1)
                return num;
            int Gap = num % divider;
            if (Gap < divider / 2)
                return num - Gap;
            return num - Gap + divider;
        }

        private Rectangle RoundRect(Rectangle source)
        {
            // Snapping comes first, then the minimum clamp, then the maximum clamp, so the maximum
            // wins if the limits conflict; with span 10 and minimum 50, a width of 23 becomes 20,
            // then 50.
            Rectangle rect = new Rectangle(source.Left, source.Top, RoundNum(source.Width, Options.Span.Width), RoundNum(source.Height, Options.Span.Height));
            if (rect.Width < Options.MinimumItemContainerSize.Width)
                rect.Width = Options.MinimumItemContainerSize.Width;
            if (rect.Height < Options.MinimumItemContainerSize.Height)
                rect.Height = Options.MinimumItemContainerSize.Height;
            if (rect.Width > Options.MaximumItemContainerSize.Width)
                rect.Width = Options.MaximumItemContainerSize.Width;
            if (rect.Height > Options.MaximumItemContainerSize.Height)
                rect.Height = Options.MaximumItemContainerSize.Height;
            return rect;
        }

        /// <summary>
        /// Callback Attach invokes for each item container it had to create.
        /// </summary>
        internal delegate void OnCreate(Control control);
        static internal Type[] DockFillTypes = new Type[] { typeof(GroupBox) };
    }
}
