/*
 * Keeps a registry of the dashboard's item containers, keyed by string ids, and drives their
 * interactive editing inside a host control. The WinForms ControlAdded and ControlRemoved handlers
 * keep a control-to-id hashtable current and report each change through add, remove and sync
 * delegates. Those delegates must be set through SetDelegates before any control is added or
 * renamed, because the handlers call them without a null check. The rest is editing support: hit
 * tests for dragging and resizing, a dashed placeholder moved during drags, a hatched selection
 * border, and a context menu for maximize, restore, hide and show. Maximizing moves a container's
 * children into an overlay panel and disables the host until Restore moves them back; Detach and
 * Attach move children out and back by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using C1.Win.Layout;
using C1.Win.Layout.Localization;
using C1.Win.Layout.Properties;

namespace C1.Win.Layout
{
    internal class ControlLayoutHelper
    {
        private ILayout _layout;
        private Control _control;
        private Control _placeHolder;
        /// <summary>
        /// When true, the add and remove handlers also walk nested controls, and IsChild accepts
        /// descendants at any depth instead of only direct children of the host.
        /// </summary>
        private bool _tree;
        private DashboardControlCollection _items;
        /// <summary>
        /// Maps each item container control to its string id. GetId, FindById, SetId and
        /// IsItemContainer all read this table, and FindById finds a control by scanning it.
        /// </summary>
        private Hashtable _itemContainers;
        /// <summary>
        /// Called with the layout and the container id whenever a container appears, or when a
        /// control is added inside a container.
        /// </summary>
        private AddRemoveItemContainerDelegate _add;
        private AddRemoveItemContainerDelegate _remove;
        /// <summary>
        /// Called by SetId with the old and new id when a container is renamed, and by
        /// SetItemProperties with a null second id.
        /// </summary>
        private SynchronizeItemContainerDelegate _sync;
        private DashboardOptions _options;
        private Styles.DashboardTheme _theme;
        /// <summary>
        /// Pointer position inside the dragged container, taken at the first hover. Later
        /// placeholder moves subtract it so the grab point stays under the pointer.
        /// </summary>
        private Point _delta;
        /// <summary>
        /// Overlay panel that exists only while an item is maximized. Many methods treat a non-null
        /// value as "maximized" and refuse selection, deselection and dragging.
        /// </summary>
        private Panel _maximized;
        /// <summary>
        /// The original container whose children were moved into the overlay. Paint skips it, and
        /// GetId answers for the overlay with this control's id.
        /// </summary>
        private Control _maximizedItemContainer;
        private ContextMenuStrip _defaultcontextMenu;
        private ToolStripItem _maximizeItem;
        private ToolStripItem _restoreItem;
        private ToolStripItem _hideItem;
        private ToolStripItem _showItem;
        /// <summary>
        /// The container the context menu acts on and PaintItemContainer outlines. During maximize
        /// it points at the overlay panel instead of a real container.
        /// </summary>
        private Control _selectedItemContainer;
        /// <summary>
        /// True while the default menu is open, so DeselectItemContainer keeps the menu's target
        /// instead of clearing it.
        /// </summary>
        private bool _contextMenuShown;
        /// <summary>
        /// Per-container ItemContainerProperties. The overlay panel gets the same entry as the
        /// container it maximizes.
        /// </summary>
        private Hashtable _itemProps;
        private RightToLeft _rightToLeft;

        internal Panel MaximizedPanelTest => _maximized;

        internal static Type[] DockFillTypes = new Type[] { typeof(GroupBox) };

        internal delegate void OnCreate(Control control);

        /// <summary>
        /// Subscribes to the host's add and remove events and sets up the placeholder and the
        /// default context menu. _items is assigned only when the layout's Container is a Control.
        /// </summary>
        internal ControlLayoutHelper(ILayout layout, Control placeHolder,
            DashboardControlCollection dashboardControlCollection, bool tree = false)
        {
            _itemContainers = new Hashtable();
            _itemProps = new Hashtable();

            _layout = layout;

            _control = layout.Container as Control;
            _tree = tree;
            // Each handler is removed before it is added, so passing the same host again still
            // leaves exactly one subscription.
            if (_control != null)
            {
                // Attaching control events
                _control.ControlAdded -= _control_ControlAdded;
                _control.ControlAdded += _control_ControlAdded;
                _control.ControlRemoved -= _control_ControlRemoved;
                _control.ControlRemoved += _control_ControlRemoved;

                _items = dashboardControlCollection;
                _items.SetHelper(this);
            }

            _placeHolder = placeHolder;
            // The placeholder gets a fixed id, so it sits in the id table like a container; the
            // handlers recognise it by reference and skip it.
            SetId(_placeHolder, "LayoutPlaceholder");
            _placeHolder.Paint += (s, e) =>
            {
                // XOR with 0xFFFFFF flips the red, green and blue channels and keeps alpha, so the
                // dashes contrast with the background; a white back color gives black dashes.
                using (Pen pen = new Pen(Color.FromArgb(_placeHolder.BackColor.ToArgb() ^ 0xFFFFFF)))
                {
                    pen.DashPattern = new float[] { 5, 5 };
                    // Inset by 2 pixels on every side. A 1-pixel pen spans x to x+width inclusive,
                    // so on a 100x50 placeholder the box covers 2..97 by 2..47.
                    e.Graphics.DrawRectangle(pen,
                        new Rectangle(2, 2, _placeHolder.Width - 5, _placeHolder.Height - 5));
                }
            };

            _defaultcontextMenu = new ContextMenuStrip();
            // Each item shows only when its action applies. Maximize needs a selected container
            // with no caption panel and no maximize already active. If no item qualifies, the menu
            // is cancelled instead of opening empty.
            _defaultcontextMenu.Opening += (s, e) =>
            {
                Control control = (s as ContextMenuStrip).SourceControl;
                bool hasCP = HasCaptionPanel(_selectedItemContainer);

                var showMax = _maximizeItem.Visible = (_maximized == null && _selectedItemContainer != null && !hasCP);
                var showRest = _restoreItem.Visible = (_maximized != null);
                var showHide = _hideItem.Visible = (_selectedItemContainer != null);
                var showShow = _showItem.Visible = GetHidden().Length > 0;
                e.Cancel = !(showMax || showRest || showHide || showShow);
                // Remembers that the menu is open, so a mouse leave during the menu doesn't drop
                // the selection the menu items act on.
                _contextMenuShown = !e.Cancel;
            };
            _defaultcontextMenu.Closed += (s, e) =>
            {
                _contextMenuShown = false;
            };

            // The click handlers read _selectedItemContainer when clicked, so they act on whatever
            // is selected at that moment.
            _maximizeItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.Maximize, Resources.Maximize);
            _maximizeItem.Click += (s, e)
                => Maximize(_selectedItemContainer);
            _restoreItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.Restore, Resources.Restore);
            _restoreItem.Click += (s, e)
                => Restore();
            _hideItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.Hide);
            _hideItem.Click += (s, e)
                => Hide();
            _showItem = _defaultcontextMenu.Items.Add(Strings.ContextMenu.ShowAll);
            _showItem.Click += (s, e)
                => ShowAll();
        }

        /// <summary>
        /// Subscribed on the host and on every control added below it, so additions at any depth
        /// arrive here. The placeholder and tool icon boxes are ignored so they never get ids or
        /// handlers.
        /// </summary>
        private void _control_ControlAdded(object sender, ControlEventArgs e)
        {
            // Placeholder
            if (e.Control == _placeHolder || e.Control is ToolIconBox)
                return;

            _items.Dirty = true;

            // Attach events onto control to monitor adding and removing.
            e.Control.ControlAdded -= _control_ControlAdded;
            // Hooking the new control's own events lets controls added inside it later be seen
            // too.
            e.Control.ControlAdded += _control_ControlAdded;
            e.Control.ControlRemoved -= _control_ControlRemoved;
            e.Control.ControlRemoved += _control_ControlRemoved;

            string id = null;
            // Handle the monitoring to added control
            if (_layout.IsItemContainer(e.Control))
            {
                id = _layout.GetId(e.Control);
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                    _layout.SetId(e.Control, id);
                }

                // View
                e.Control.Paint += Control_Paint;
                e.Control.Disposed += Control_Disposed;

                // Reported to the owner only after the id is fixed, so the delegate always sees
                // the final id.
                _add(_layout, id);
            }

            // Handle the monitoring to the added panel's sender(the one which added panel to)
            if (_layout.IsItemContainer(sender))
            {
                _add(_layout, _layout.GetId(sender));
            }

            if (_tree)
            {
                // Children already inside the added control raise no ControlAdded of their own, so
                // tree mode walks them here with the same sender.
                foreach (Control ctrl in e.Control.Controls)
                {
                    _control_ControlAdded(sender, new ControlEventArgs(ctrl));
                }
            }
            _layout.UpdateStyle();
            _items.Dirty = true;
        }

        /// <summary>
        /// Clears the id when a container is disposed, so FindById stops returning it. A null id
        /// skips the sync call and the Dirty flag, and the table entry stays with a null value.
        /// </summary>
        private void Control_Disposed(object sender, EventArgs e)
        {
            SetId(sender, null);
        }

        /// <summary>
        /// Undoes the hooks made on add. If the removed control was maximized, it is restored first
        /// so its children move back before the owner is told through _remove.
        /// </summary>
        private void _control_ControlRemoved(object sender, ControlEventArgs e)
        {
            _items.Dirty = true;

            // Mirror to _control_ControlAdded(object, ControlEventArgs)
            e.Control.Paint -= Control_Paint;

            e.Control.ControlAdded -= _control_ControlAdded;
            e.Control.ControlRemoved -= _control_ControlRemoved;

            string id = _layout.GetId(e.Control);

            // If the one removed is the one being maximized, restore it to container
            if (e.Control == _maximizedItemContainer)
            {
                Restore();
            }

            // The property and the field are cleared separately because either can point at the
            // removed control.
            if (e.Control == SelectedItemContainer)
            {
                SelectedItemContainer = null;
            }

            if (e.Control == _selectedItemContainer)
            {
                _selectedItemContainer = null;
            }

            // Only controls that had an id were ever reported through _add, so only those are
            // reported as removed.
            if (id != null)
            {
                _remove(_layout, id);
            }

            if (_tree)
            {
                foreach (Control ctrl in e.Control.Controls)
                {
                    _control_ControlRemoved(sender, new ControlEventArgs(ctrl));
                }
            }
        }

        /// <summary>
        /// The placeholder draws its own dashed frame, and the maximized original is covered by the
        /// overlay panel, so neither gets a selection border.
        /// </summary>
        private void Control_Paint(object sender, PaintEventArgs e)
        {
            Control control = sender as Control;
            // Won't bother the placeholder's outlook
            // Maximized panel takes exactly the place of maximized item container
            if (control == _placeHolder ||
                control == _maximizedItemContainer)
                return;

            if (_layout.IsItemContainer(control))
                PaintItemContainer(control, e.Graphics);
        }

        internal object MaximizedItemContainer => _maximizedItemContainer;
        internal Panel MaximizedPanel => _maximized;

        internal C1DashboardLayout Owner { get; set; }
        internal Control PlaceHolder => _placeHolder;

        internal bool Initalizing { get; set; }

        internal C1.Win.Layout.Styles.DashboardTheme Theme
        {
            // Invalidates the host and all its children so containers repaint with the new theme's
            // colors and hatch.
            set { _theme = value; _control.Invalidate(true); }
            get { return _theme; }
        }

        /// <summary>
        /// Returns null whenever tool icons are shown; only with ToolIconAppearance.None does the
        /// maximized overlay get the menu directly.
        /// </summary>
        internal ContextMenuStrip GetContextMenu()
        {
            if (Options.ToolIconAppearance != ToolIconAppearance.None)
                return null;

            return GetContextMenuForToolIcon();
        }

        internal ContextMenuStrip GetContextMenuForToolIcon()
        {
            // A menu supplied through the options replaces the built-in one.
            return _options.ContextMenuStrip ?? _defaultcontextMenu;
        }

        internal DashboardOptions Options
        {
            get { return _options; }
            // Options must be set before any menu, drag or paint call, since those read it without
            // a null check. The setter also reassigns the host menu and refreshes the selected
            // container's caption icons.
            set
            {
                _options = value;
                _control.ContextMenuStrip = GetContextMenuForToolIcon();
                CaptionPanel.GetCaptionPanel(_selectedItemContainer)?.ShowIcons(true);
                _control.Invalidate(true);
            }
        }

        /// <summary>
        /// Walks the tree depth first and hooks paint and add/remove events on every item container
        /// found. Containers with no id get a GUID; unlike the add handler, no _add is reported
        /// here.
        /// </summary>
        internal void SetEvents(Control control)
        {
            foreach (Control child in control.Controls)
            {
                // recursively attaching events.
                SetEvents(child);

                // attaching events of item container.
                if (_layout.IsItemContainer(child))
                {
                    // GotFocus & LostFocus has Invalidate() calls
                    // already written within(but not related to highlight),
                    // so can't override those for redrawing.
                    child.Paint += Control_Paint;
                    child.ControlAdded += _control_ControlAdded;
                    child.ControlRemoved += _control_ControlRemoved;
                    // Create Id if the item container has no id set by the dashboard layout context.
                    if (_layout.GetId(child) == null)
                    {
                        _layout.SetId(child, Guid.NewGuid().ToString());
                    }
                }
            }
        }

        internal void BeginInit()
        {
            Initalizing = true;
        }

        internal void EndInit()
        {
            // Cleared before SetEvents, so work done from here on runs as a normal,
            // non-initializing pass.
            Initalizing = false;

            SetEvents(_control);

            _control.ContextMenuStrip = GetContextMenuForToolIcon();
            // Put the panel in C1DashboardLayout/C1DashboardLayoutMap.
            // If C1DashboardLayout/C1DashboardLayoutMap is not placed in the container yet,
            // put the C1DashboardLayout/C1DashboardLayoutMap in the UI first.
            if (_control.Site == null &&
                _control.Parent != null)
            {
                _control.Bounds = new Rectangle(Point.Empty, _control.Parent.Size);
                _control.Dock = DockStyle.Fill;
            }

            _control.PerformLayout();
        }

        /// <summary>
        /// Owner becomes null when the parent isn't a C1DashboardLayout. With attaching false, the
        /// host moves into the parent and fills it. With attaching true, the parent takes over the
        /// host's place in its original parent, and the host moves inside it.
        /// </summary>
        internal void SetParent(Control parent, bool attaching)
        {
            Owner = parent as C1DashboardLayout;

            if (parent == null) return;
            if (!attaching)
            {
                _control.Parent = parent as Control;
                _control.Bounds = new Rectangle(Point.Empty, parent.Size);
                _control.Dock = DockStyle.Fill;
                // Enable scroll.
                if (_control is ScrollableControl)
                {
                    (_control as ScrollableControl).AutoScroll = true;
                }
            }
            else
            {
                ///
                /// This branch code is to let the C1DashboardLayout/C1DashboardLayoutMap resume 
                /// the initial layout after being replaced by the DashboardLayoutContext
                ///

                //Keep parent of C1DashboardLayout/C1DashboardLayoutMap for later use.
                Control originalParent = _control.Parent;

                // Keeping their layoutsettings
                DockStyle dock = _control.Dock;
                AnchorStyles anchor = _control.Anchor;

                // Bounds, anchor and dock are copied first, so the new parent lands where the host
                // was. For a host docked Fill in a form, the parent becomes docked Fill there, and
                // the host sits at (0,0) inside it.
                parent.Bounds = _control.Bounds;
                parent.Anchor = anchor;
                parent.Dock = dock;
                parent.Parent = originalParent;

                _control.Parent = parent;
                _control.Location = Point.Empty;
            }
        }

        internal void SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove,
            SynchronizeItemContainerDelegate sync)
        {
            _add = add;
            _remove = remove;
            _sync = sync;
        }

        /// <summary>
        /// Returns the container already holding the id, or creates one. In a designer it is
        /// created through IDesignerHost so it is sited, and changes are bracketed with change
        /// notifications so the designer records them. Theme must be set first for the padding and
        /// margins.
        /// </summary>
        internal Control CreateItemContainer(string id)
        {
            Control container = FindById(id);

            ISite site = _control.Site;
            var host = site?.GetService(typeof(IDesignerHost)) as IDesignerHost;
            var ccs = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            if (container == null)
            {
                // Create new item container
                container = host != null
                    ? host.CreateComponent(typeof(Panel)) as Panel
                    : new Panel();
                ccs?.OnComponentChanging(container, null);
                _layout.SetId(container, id);
                container.Padding = Theme.ItemContainer.Padding;
                container.Margin = Theme.ItemContainer.Margins;
                ccs?.OnComponentChanged(container, null, null, null);
            }
            // Reparenting only when needed avoids extra ControlAdded events and designer change
            // records for a container already in place.
            if (container.Parent != _control)
            {
                ccs?.OnComponentChanging(container, null);
                container.Parent = _control;
                ccs?.OnComponentChanged(container, null, null, null);
            }
            container.Invalidate(true);

            return container;
        }

        /// <summary>
        /// Does nothing when no container has the id. A container with no parent is the state
        /// SetPlaceholderAt_ForSimplePanel leaves while the placeholder holds its spot, so the
        /// placeholder is taken out as well.
        /// </summary>
        internal void RemoveItemContainer(string id)
        {
            Control container = FindById(id);
            if (container != null)
            {
                if (container.Parent == null && _placeHolder.Parent != null)
                {
                    _placeHolder.Parent = null;
                }

                ISite site = _control.Site;
                var host = site?.GetService(typeof(IDesignerHost)) as IDesignerHost;
                // Under a designer the component is destroyed through the host; otherwise it is
                // detached and disposed directly.
                if (host != null)
                {
                    host.DestroyComponent(container);
                }
                else
                {
                    container.Parent = null;
                    container.Dispose();
                }

                // Removes the key itself; disposal only set its value to null.
                _itemContainers.Remove(container);
            }
        }

        internal DashboardCollection Items => _items;

        internal ILayout Layout { get { return _layout; } }

        internal Control Control => _control;

        internal Control SelectedItemContainer { get; private set; }

        /// <summary>
        /// Only controls are accepted, and splitter panels are skipped. The control goes to the end
        /// of the host's collection.
        /// </summary>
        internal void Add(object o, int i = -1)
        {
            if (o == null || !(o is Control) || o is C1.Win.SplitContainer.C1SplitterPanel)
                return;
            _control.Controls.Add(o as Control);
        }

        internal object GetItemContainerOnPoint(Point pt)
        {
            // Returns the host's direct visible child under the point, after the right-to-left
            // scrollbar correction.
            return _control.GetChildAtPoint(UseRTL(pt), GetChildAtPointSkip.Invisible);
        }

        /// <summary>
        /// Replaces the host's contents. The input is copied to an array first, so adding controls
        /// can't disturb enumeration if the source collection changes as they move. DashboardItem
        /// entries contribute their ItemContainer.
        /// </summary>
        internal void AddRange(System.Collections.ICollection objects)
        {
            Clear(_control);
            if (objects == null)
                return;
            object[] arr = new System.Collections.ArrayList(objects).ToArray();
            foreach (object o in arr)
            {
                if (o is Control)
                {
                    _control.Controls.Add(o as Control);
                }
                else if (o is DashboardItem)
                {
                    _control.Controls.Add((o as DashboardItem).ItemContainer as Control);
                }
            }
        }

        internal static void Clear(Control control)
        {
            control.Controls.Clear();
        }

        /// <summary>
        /// Ignores repeats, null, non-controls and the placeholder, and does nothing while
        /// maximized, because the overlay owns the selection then. Otherwise it adds a tool icon
        /// box, sets both selection references and repaints so the hatched border appears.
        /// </summary>
        internal void SelectItemContainer(object itemContainer)
        {
            if (itemContainer == _selectedItemContainer ||
                itemContainer == null || !(itemContainer is Control) ||
                itemContainer == _placeHolder ||
                _maximized != null)
                return;

            Control control = itemContainer as Control;
            ToolIconBox.Create(control, this);
            control.Invalidate(false);

            _selectedItemContainer = control;
            SelectedItemContainer = control;

            CaptionPanel.GetCaptionPanel(control)?.ShowIcons(true);

            if (!(itemContainer is Panel p))
                return;
            p.PointToScreen(p.Location);
        }

        /// <summary>
        /// Removes the tool icon box and hides caption icons for the given container. The selection
        /// field is cleared whichever container is passed, unless the menu is open. The
        /// SelectedItemContainer property keeps its value.
        /// </summary>
        internal void DeselectItemContainer(object itemContainer)
        {
            if (itemContainer == null || !(itemContainer is Control)
                || itemContainer == _placeHolder || _maximized != null)
                return;

            Control control = itemContainer as Control;
            ToolIconBox.Remove(control);

            if (!_contextMenuShown)
                _selectedItemContainer = null;
            control.Invalidate();

            CaptionPanel.GetCaptionPanel(control)?.HideIcons();
        }

        /// <summary>
        /// Descends through visible children under the point, converting the point into each
        /// child's coordinates. For example (50,40) becomes (40,30) inside a child at (10,10). The
        /// deepest hit is returned, or its nearest ancestor of exactly type, or null if breaking is
        /// met first.
        /// </summary>
        internal Control GetTopChildAtPoint(Control control, Point pt, Type type = null, Type breaking = null)
        {
            Control top = null;
            pt = UseRTL(pt);
            control = control.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);
            while (control != null)
            {
                pt.Offset(-control.Left, -control.Top);
                top = control;
                control = control.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);
            }
            if (type == null || top == null)
                return top;
            control = top;

            // Matching uses GetType() equality, so subclasses of type or breaking don't match. The
            // walk can climb past the starting control toward the form.
            do
            {
                if (control.GetType() == type)
                {
                    return control;
                }
                if (control.GetType() == breaking)
                {
                    return null;
                }
                control = control.Parent;
            } while (control != null);
            return null;
        }

        /// <summary>
        /// pt is in the same coordinates as GetBounds. A band of thickness pixels inside each edge
        /// sets a resize flag, so corners combine two flags. With bounds (0,0,200,100), the point
        /// (198,3) gives ResizeTop|ResizeRight.
        /// </summary>
        internal DragType DefaultCanDrag(object itemContainer, Point pt, int thickness = 5)
        {
            Rectangle rect = _layout != null ? _layout.GetBounds(itemContainer) : _control.Bounds;
            DragType dtype = DragType.None;
            // Top edge.
            if (pt.Y <= rect.Top + thickness)
            {
                dtype |= DragType.ResizeTop;
            }
            // Bottom edge.
            if (pt.Y >= rect.Bottom - thickness)
            {
                dtype |= DragType.ResizeBottom;
            }
            // Left edge.
            if (pt.X <= rect.Left + thickness)
            {
                dtype |= DragType.ResizeLeft;
            }
            // Right edge.
            if (pt.X >= rect.Right - thickness)
            {
                dtype |= DragType.ResizeRight;
            }
            // Any edge hit with resizing disabled gives None instead of falling back to a drag.
            if (dtype != DragType.None)
            {
                return Options.AllowResize ? dtype : DragType.None;
            }
            return Options.AllowDrag ? DragType.Drag : DragType.None;
        }

        /// <summary>
        /// Returns None for non-controls, while maximized, and for disabled containers. With tool
        /// icons shown and no caption panel, only the tool icon box starts a drag; elsewhere only
        /// edge resizing applies.
        /// </summary>
        internal DragType CanDrag(object itemContainer, Point pt)
        {
            if (itemContainer == null ||
                !(itemContainer is Control) ||
                _maximized != null)
            {
                return DragType.None;
            }
            pt = UseRTL(pt);

            Control control = itemContainer as Control;

            if (!control.Enabled)
            {
                return DragType.None;
            }
            // The host-relative point converted into the container's own client coordinates, for
            // child hit tests.
            Point tpt = TranslatePoint(control, pt);
            // Check whether is ToolIcon location
            if (Theme.ItemContainer.ToolIcon != null && 
                !HasCaptionPanel(control) && Options.ToolIconAppearance != ToolIconAppearance.None)
            {
                // need to be seperate with border resizing.
                if (control.GetChildAtPoint(tpt, GetChildAtPointSkip.Invisible) is ToolIconBox)
                {
                    return Options.AllowDrag ? DragType.Drag : DragType.None;
                }
                else
                {
                    DragType result = DefaultCanDrag(itemContainer, pt);
                    // Outside the tool icon, an interior Drag result becomes None, leaving only
                    // the edge resize flags.
                    return result == DragType.Drag ? DragType.None : result;
                }
            }

            Control child = GetTopChildAtPoint(control, tpt);

            // Whether including child or child's subchild is resizable...
            if (child != null &&
                !(child is CaptionPanel))
            {
                return DragType.None;
            }
            return DefaultCanDrag(itemContainer, pt);
        }

        /// <summary>
        /// Adds each ancestor's location until the host is reached, giving bounds in host client
        /// coordinates. A container at (5,5) inside a panel at (100,20) in the host yields
        /// (105,25).
        /// </summary>
        internal Rectangle GetBounds(object itemContainer)
        {
            if (itemContainer == null || !(itemContainer is Control))
            {
                return Rectangle.Empty;
            }
            Control control = itemContainer as Control;
            Rectangle rect = control.Bounds;
            control = control.Parent;
            while (control != _control && control != null)
            {
                rect.Offset(control.Location);
                control = control.Parent;
            }

            return rect;
        }

        /// <summary>
        /// The size is snapped to the span grid and clamped before comparing. False means the
        /// rounded bounds already match, so nothing changed or repainted.
        /// </summary>
        internal bool SetBounds(object itemContainer, Rectangle rect)
        {
            Control control = itemContainer as Control;
            if (control == null)
                return false;

            Rectangle rrect = RoundRect(rect);
            if (rrect.Equals(control.Bounds))
                return false;

            control.Bounds = rrect;
            control.Invalidate(true);
            return true;
        }

        /// <summary>
        /// Each call returns a new Bitmap of the control's size; the caller owns it and must
        /// dispose it.
        /// </summary>
        internal Image GetFace(object itemContainer)
        {
            if (itemContainer == null || !(itemContainer is Control))
            {
                return null;
            }
            Control control = itemContainer as Control;
            Bitmap bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, control.ClientRectangle);
            return bmp;
        }

        /// <summary>
        /// Moves the placeholder to follow a dragged container. An empty point returns false
        /// without changes. Layout stays suspended throughout, and finally resumes it even on early
        /// returns or exceptions.
        /// </summary>
        internal bool SetPlaceholderAt_ForSimplePanel(object itemContainer, Point pt)
        {
            // Suspend layout not only to avoid flickering but also to avoid
            // C1DashboardLayoutMap's behavior that may interferes with the
            // correct setting of the C1DashboardLayout.
            _control.SuspendLayout();

            try
            {
                Control control = itemContainer as Control;
                // If container was not given, only placeholder, then find proper 
                // container
                if (pt.IsEmpty)
                    return false;
                //Guess the container by given point
                if (control == null)
                {
                    if (pt.IsEmpty)
                        return false;
                    if (control == null)
                    {
                        // Find most right
                        while (pt.X > 0 && (control = _control.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible)) == null)
                        {
                            pt.X--;
                        }

                        if (control == null)
                        {
                            //If not find, start to drop at rightmost end of last row
                            control = _control.Controls[_control.Controls.Count - 1];
                        }
                        else
                        {
                            // Avoid the autoscroll effect. This will cause recursive calls of 
                            // SetPlaceholderAt_Mapping().
                            int ind = _control.Controls.IndexOf(control);
                            if (_control.Controls.IndexOf(_placeHolder) > ind &&
                                ind < _control.Controls.Count - 1)
                                control = _control.Controls[ind + 1];
                        }
                    }
                }

                Control parent = control.Parent;

                if (parent != null)
                {
                    int index = parent.Controls.IndexOf(control);
                    // First to be hovered
                    if (_placeHolder.Parent == null)
                    {
                        // Find relative click position
                        _delta = TranslatePoint(control, pt);
                        control.Parent = null;
                        _placeHolder.Parent = parent;
                        _placeHolder.Bounds = control.Bounds;
                        parent.Controls.SetChildIndex(_placeHolder, index);
                    }
                    else
                    {
                        // The placeholder is moved into the target's parent unless the target is
                        // the placeholder's own parent.
                        if (parent.Controls.IndexOf(_placeHolder) == -1)
                        {
                            if (control == _placeHolder.Parent)
                                return false;

                            parent = control.Parent;
                            _placeHolder.Parent = parent;
                        }

                        // Keep the same relative position when move in the same panel.
                        Point point = TranslatePoint(_placeHolder.Parent, pt);
                        point.Offset(-_delta.X, -_delta.Y);
                        _placeHolder.Location = point;
                        parent.Controls.SetChildIndex(_placeHolder, index);
                    }
                }
                else
                {
                    // When the hovering in the placeholder with index 0,
                    // the moving located in a position like
                    // 
                    //          MH               
                    //   |<------------->|       
                    // +-+-----+--------+-+     
                    // | |     |        | |     
                    // | |  A  |   B    | |      
                    // | |     |        | |      
                    // | |     +--------+ |      
                    // | +--------------+ |      
                    // |                  |      
                    // +------------------+      
                    //
                    // where MH is mouse's horizontal moving distance,
                    // B was PlaceHolder. To avoid the layout, directly
                    // swap the places of B(placeholder) and A.
                    int index = _placeHolder.Parent.Controls.IndexOf(_placeHolder);
                    control.Parent = _placeHolder.Parent;
                    control.Location = _placeHolder.Location;
                    _placeHolder.Parent = null;
                    control.Parent.Controls.SetChildIndex(control, index);
                }

                return true;
            }
            finally //We might throw "argument out of range" exception
            {
                _control.ResumeLayout();
            }
        }

        /// <summary>
        /// Counterpart of Detach: moves each id's controls back into its container, creating the
        /// container when none has that id. Change notifications bracket each move so a designer
        /// records it.
        /// </summary>
        internal void Attach(Dictionary<string, System.Collections.ICollection> itemContainers,
            OnCreate onCreate = null)
        {
            if (itemContainers == null)
                return;

            foreach (var (key, value) in itemContainers)
            {
                Control container = FindById(key);
                // If container was removed or changed to another place,
                // create a new one
                if (container == null)
                {
                    container = _layout.CreateItemContainer(key) as Control;
                    // A new container is sized to its contents' furthest right and bottom edges
                    // plus 10 pixels. Controls reaching x 180 and y 90 give 190x100, and an empty
                    // collection gives 10x10.
                    int width = 0;
                    int height = 0;
                    foreach (Control  control in value)
                    {
                        if (control.Right > width)
                            width = control.Right;
                        if (control.Bottom > height)
                            height = control.Bottom;
                    }
                    container.Width  = width + 10;
                    container.Height = height + 10;

                    onCreate?.Invoke(container);
                }

                if (container != null)
                {
                    // Raising OnComponentChanging explicitly, for designer can't recapture
                    // the changing.
                    ISite site = _control.Site;
                    var ccs = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    ccs?.OnComponentChanging(container, null);
                    container.Controls.AddRange(value.Cast<Control>().ToArray());
                    ccs?.OnComponentChanged(container, null, null, null);
                }
            }
        }

        /// <summary>
        /// Moves every child of source into the container with the id. The children are copied to
        /// an array first because moving them empties source.Controls during the loop. With no such
        /// container, source is untouched and null is returned.
        /// </summary>
        internal object PopulateItemContainer(string id, object source)
        {
            if (source == null)
                return null;

            Control container = FindById(id);
            container?.Controls.AddRange((source as Control).Controls.Cast<Control>().ToArray());

            return container;
        }

        /// <summary>
        /// Types are compared exactly, so subclasses of an excluded type are still returned.
        /// </summary>
        internal Control[] GetDetachingControls(Control itemContainer, params Type[] exclude)
        {
            List<Control> controls = new List<Control>();
            foreach (Control control in itemContainer.Controls)
            {
                if (!exclude.Contains(control.GetType()))
                    controls.Add(control);
            }
            return controls.ToArray();
        }

        /// <summary>
        /// Pulls the content controls out of every container and returns them keyed by container
        /// id, for Attach to restore. Caption panels are deleted here and tool icon boxes left
        /// behind.
        /// </summary>
        internal Dictionary<string, System.Collections.ICollection> Detach()
        {
            Dictionary<string, System.Collections.ICollection> result = new Dictionary<string, System.Collections.ICollection>();
            ISite site = _control.Site;
            var ccs = site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            foreach (Control itemContainer in _layout.LayoutItemContainers)
            {
                // Remove caption panel which was used to accompany with caption, 
                // if control has caption in settings, panel will regenerate a new one when
                // being attached and layouted.
                CaptionPanel.RemoveCaptionPanel(itemContainer);

                // Excludes Captionpanel and ToolIconBox
                Control[] cs =
                    GetDetachingControls(itemContainer, new Type[] { typeof(CaptionPanel), typeof(ToolIconBox) });
                
                // Containers with no content are left out of the result entirely.
                if (cs.Length == 0) continue;
                
                // Dictionary.Add throws if a container's id is null or repeats another's.
                result.Add(_layout.GetId(itemContainer), cs);
                ccs?.OnComponentChanging(itemContainer, null);
                // Clearing the collection only detaches the children; they live on in the returned
                // arrays.
                Clear(itemContainer);
                ccs?.OnComponentChanged(itemContainer, null, null, null);
            }
            return result;
        }

        /// <summary>
        /// The overlay panel answers with its original's id, so item lookups work for actions taken
        /// on the overlay. Null or unregistered controls give null.
        /// </summary>
        internal string GetId(object ctrl)
        {
            if (ctrl == null)
                return null;
            if (ctrl != _maximized)
                return _itemContainers[ctrl] as string;
            else
                return _itemContainers[_maximizedItemContainer] as string;
        }

        /// <summary>
        /// True for any control with a non-null id, the placeholder included, and for any child of
        /// the host (any descendant in tree mode).
        /// </summary>
        internal bool IsItemContainer(Control ctrl)
        {
            return (ctrl != null && _itemContainers[ctrl] != null)
                || IsChild(ctrl);
        }

        /// <summary>
        /// Does nothing when the id is unchanged. A rename from a non-null id calls _sync with both
        /// ids, and a first assignment does not. Setting null only clears the value, with no
        /// repaint or Dirty flag.
        /// </summary>
        internal void SetId(object ctrl, string id)
        {
            string oid = _itemContainers[ctrl] as string;
            if (oid != id)
            {
                if (id != null)
                {
                    (ctrl as Control).Invalidate();
                    if (oid != null)
                        _sync(_layout, oid, id);
                    _items.Dirty = true;
                }
                _itemContainers[ctrl] = id;
            }
        }

        /// <summary>
        /// Returns the first control whose stored id equals id. A null id matches an entry whose id
        /// was cleared.
        /// </summary>
        internal Control FindById(string id, Control control = null)
        {
            foreach (DictionaryEntry pair in _itemContainers)
            {
                if (pair.Value as string == id)
                {
                    return pair.Key as Control;
                }
            }
            return null;
        }

        /// <summary>
        /// The parent defaults to the host. Outside tree mode only direct children count; in tree
        /// mode the check climbs, so a control inside a panel inside the host also counts.
        /// </summary>
        internal bool IsChild(Control ctrl, Control parent = null)
        {
            if (ctrl == null) return false;
            if (parent == null) parent = _control;
            if (ctrl.Parent == parent) return true;
            if (!_tree) return false;
            return IsChild(ctrl.Parent, parent);
        }

        /// <summary>
        /// The overlay is put in the host's parent, inset 10 pixels on each side: a host at
        /// (0,0,800,600) gives (10,10,780,580). It copies the original's RTL, font, properties and
        /// back color, then takes its children except its tool icon box.
        /// </summary>
        internal void Maximize(object itemContainer)
        {
            if (itemContainer == null)
                return;

            _maximizedItemContainer = itemContainer as Control;

            // Initializing maximized panel
            if (_maximized == null)
            {
                _maximized = new Panel();
            }
            _maximized.Parent = _control.Parent;

            _maximized.Bounds = new Rectangle(_control.Left + 10, _control.Top + 10, _control.Width - 20, _control.Height - 20);
            _maximized.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            _maximized.BorderStyle = BorderStyle.FixedSingle;
            _maximized.RightToLeft = _rightToLeft;
            _maximized.Font = _maximizedItemContainer.Font;
            _itemProps[_maximized] = _itemProps[_maximizedItemContainer];
            if (_maximized is Panel maximizedPanel)
            {
                maximizedPanel.BackColor = _maximizedItemContainer.BackColor;
            }

            _maximized.BringToFront();

            _maximized.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

            _maximized.Controls.AddRange(GetDetachingControls(_maximizedItemContainer, new Type[] { typeof(ToolIconBox) }));
            _maximized.ContextMenuStrip = GetContextMenu();
            ToolIconBox.Create(_maximized, this);
            CaptionPanel.GetCaptionPanel(_maximized)?.MakeMaximized(true);

            // The overlay becomes the menu target, and disabling the host blocks interaction with
            // the containers behind it.
            _selectedItemContainer = _maximized;

            _control.Enabled = false;

            // Owner must be set, and the original container's id must resolve in _items.
            Owner.RaiseItemContainerAction(_items[GetId(_maximizedItemContainer)], ItemContainerActions.Maximize);
        }

        /// <summary>
        /// Stores the setting and pushes it to the header elements and host containers. While
        /// maximized it also reaches the overlay and its children, and realigns the caption
        /// buttons.
        /// </summary>
        internal void SetRightToLeft(RightToLeft rightToLeft)
        {
            _rightToLeft = rightToLeft;
            ApplyRightToLeftProperty();
            if (_maximized != null)
            {
                _maximized.RightToLeft = _rightToLeft;
                foreach (Control ctrl in _maximized.Controls)
                {
                    ctrl.RightToLeft = _rightToLeft;
                }

                var cp = CaptionPanel.GetCaptionPanel(_maximized);
                cp?.AdjustButtons();
                _maximized.Invalidate(true);
            }
        }

        /// <summary>
        /// Does nothing unless maximized. Children go back to the original, leaving the overlay's
        /// tool icon box behind.
        /// </summary>
        internal void Restore()
        {
            if (_maximized == null)
                return;

            // Restore ToolIconBox and ToolIcon into _maximizedItemContainer
            foreach (Control ctrl in _maximized.Controls)
                ctrl.RightToLeft = _rightToLeft;
            _maximizedItemContainer.Controls.AddRange(
                GetDetachingControls(_maximized, new Type[] { typeof(ToolIconBox) }));

            // Restore CaptionPanel
            CaptionPanel.GetCaptionPanel(_maximizedItemContainer)?.MakeMaximized(false);

            _maximized.Parent = null;
            // _maximized must be null before DeselectItemContainer runs, because that method
            // returns early while an overlay exists.
            _maximized = null;

            DeselectItemContainer(_maximizedItemContainer);
            // The id is read before _maximizedItemContainer is cleared, since the event needs it
            // afterwards.
            string id = GetId(_maximizedItemContainer);
            _maximizedItemContainer = null;
            _selectedItemContainer = null;

            _control.Enabled = true;
            Owner.RaiseItemContainerAction(_items[id], ItemContainerActions.Restore);
        }

        /// <summary>
        /// Applies _rightToLeft to header elements and to each host child. Panels pass it one level
        /// down, and splitter panels hand their children to UpdateSplitPanelStyle for deeper
        /// nesting.
        /// </summary>
        private void ApplyRightToLeftProperty()
        {
            // Apply RTL to header images
            foreach (Control hctrl in Options.HeaderElements)
            {
                hctrl.RightToLeft = _rightToLeft;
            }

            foreach (Control itemContainer in _control.Controls)
            {
                itemContainer.RightToLeft = _rightToLeft;

                // To set RightToLeft property in the nested panel
                if (itemContainer is Panel)
                {
                    foreach (Control control in itemContainer.Controls)
                    {
                        control.RightToLeft = _rightToLeft;
                    }
                }

                if (itemContainer is C1.Win.SplitContainer.C1SplitterPanel)
                {
                    foreach (Control control in itemContainer.Controls)
                    {
                        UpdateSplitPanelStyle(control);
                    }
                }

                CaptionPanel.GetCaptionPanel(itemContainer)?.AdjustButtons();
                itemContainer.Invalidate(true);
            }
        }

        /// <summary>
        /// Recurses through nested splitter panels and split containers; any other control type is
        /// left untouched.
        /// </summary>
        private void UpdateSplitPanelStyle(Control ctrl)
        {
            if (ctrl is C1.Win.SplitContainer.C1SplitterPanel)
            {
                ctrl.RightToLeft = _rightToLeft;
                ctrl.Invalidate(true);
                foreach (Control c in ctrl.Controls)
                {
                    UpdateSplitPanelStyle(c);
                }
            }

            if (ctrl is C1.Win.SplitContainer.C1SplitContainer)
            {
                ctrl.RightToLeft = _rightToLeft;
                foreach (Control panel in (ctrl as C1.Win.SplitContainer.C1SplitContainer).Panels)
                {
                    UpdateSplitPanelStyle(panel);
                }
            }
        }

        /// <summary>
        /// Needs a selected container, which the menu only offers when one exists. If the overlay
        /// is selected, the maximize is restored first and the original container is hidden.
        /// </summary>
        internal void Hide()
        {
            Control itemContainer = _selectedItemContainer;
            if (_maximized == _selectedItemContainer)
            {
                itemContainer = _maximizedItemContainer;
                Restore();
            }
            itemContainer.Visible = false;

            Owner.RaiseItemContainerAction(_items[GetId(itemContainer)], ItemContainerActions.Hide);
            _control.Invalidate(true);
        }

        /// <summary>
        /// The hidden set is captured first, so showing containers during the loop can't change
        /// what is iterated. One Show action is raised per container.
        /// </summary>
        internal void ShowAll()
        {
            Control[] itemContainers = GetHidden();
            foreach (Control itemContainer in itemContainers)
            {
                itemContainer.Visible = true;
                Owner.RaiseItemContainerAction(_items[GetId(itemContainer)], ItemContainerActions.Show);
            }
        }

        /// <summary>
        /// Ignored for controls the layout doesn't list. The caption panel is removed so the next
        /// paint rebuilds it from the new properties through CaptionPanel.Create. A maximized
        /// original passes the properties to its overlay.
        /// </summary>
        internal void SetItemProperties(object itemContainer, ItemContainerProperties props)
        {
            if (!_layout.LayoutItemContainers.Contains(itemContainer))
                return;
            _itemProps[itemContainer] = props;
            Control control = itemContainer as Control;
            CaptionPanel.RemoveCaptionPanel(control);
            control.Invalidate(true);
            if (control == _maximizedItemContainer)
            {
                _itemProps[_maximized] = props;
                _maximized.Invalidate(true);
            }
            _sync(_layout, GetId(itemContainer), null);
        }

        internal ItemContainerProperties GetItemProperties(object itemContainer)
        {
            // Null when no properties were set for that container.
            return _itemProps[itemContainer] as ItemContainerProperties;
        }

        internal bool HasCaptionPanel(Control itemContainer)
        {
            return CaptionPanel.GetCaptionPanel(itemContainer) != null;
        }

        internal bool HasCaption(Control itemContainer)
        {
            ItemContainerProperties props = _layout.GetItemProperties(itemContainer);
            // True only when the layout's properties for the container have a non-empty caption.
            return !string.IsNullOrEmpty(props?.Caption);
        }

        internal Control[] GetHidden()
        {
            // Control.Visible is also false when an ancestor is hidden, so with the host hidden
            // every container counts as hidden.
            return _layout.LayoutItemContainers
                .Cast<Control>().Where(c => c.Visible == false).ToArray();
        }

        #region privates

        private Color SelectionColor
        {
            get { return Theme.ItemContainer.Hot.BackColor; }
        }

        private Point TranslatePoint(Control ctrl, Point pt)
        {
            // Converts through screen coordinates, so it works for a control at any depth below
            // the host.
            return ctrl.PointToClient(_control.PointToScreen(pt));
        }

        /// <summary>
        /// The selected container gets a border as thick as its top padding, with a minimum of 1
        /// pixel. It is hatched at 20% in the selection color over the back color, around the
        /// padded display area; a top padding of 4 gives a 4-pixel border.
        /// </summary>
        private void PaintItemContainer(Control control, Graphics g)
        {
            if (control == _selectedItemContainer)
            {
                int thickness = control.Padding.Top;
                if (thickness == 0)
                    thickness = 1;
                Rectangle bounds = new Rectangle(
                    control.DisplayRectangle.Left - control.Padding.Left,
                    control.DisplayRectangle.Top - control.Padding.Top,
                    control.DisplayRectangle.Width + control.Padding.Left + control.Padding.Right,
                    control.DisplayRectangle.Height + control.Padding.Top + control.Padding.Bottom);
                using (Brush brush = new HatchBrush(HatchStyle.Percent20, SelectionColor, control.BackColor))
                using (Pen pen = new Pen(brush, thickness))
                {
                    g.DrawRectangle(pen, bounds);
                }
            }
            // Redraw to get rid of the bounds of items even it is not selected, 
            // because some panels may be transparent.
            CaptionPanel.Create(control, this);
        }

        /// <summary>
        /// In right-to-left mode with the vertical scrollbar showing, x is shifted left by the
        /// system scrollbar width.
        /// </summary>
        private Point UseRTL(Point pt)
        {
            // RightToLeft problem
            if (_control.RightToLeft == RightToLeft.Yes &&
                _control is ScrollableControl && (_control as ScrollableControl).VerticalScroll.Visible)
            {
                pt.X = pt.X - SystemInformation.VerticalScrollBarWidth;
            }

            return pt;
        }

        /// <summary>
        /// Rounds to the nearest multiple of divider, halves going up: 37 with 10 has remainder 7,
        /// which is at least 5, so it gives 40. 34 gives 30, and a divider of 1 returns num
        /// unchanged.
        /// </summary>
        private int RoundNum(int num, int divider)
        {
            if (divider == 1) return num;
            int remainder = num % divider;
            if (remainder < divider / 2)
                return num - remainder;
            else
                return num - remainder + divider;
        }

        /// <summary>
        /// The location is kept as is; the size is snapped to the span grid, then raised to the
        /// minimum and lowered to the maximum. A width of 123 with span 20 becomes 120 before
        /// clamping, and the maximum wins if it is below the minimum.
        /// </summary>
        private Rectangle RoundRect(Rectangle source)
        {
            Rectangle rect = new Rectangle(source.Left, source.Top,
                RoundNum(source.Width, Options.Span.Width),
                RoundNum(source.Height, Options.Span.Height)
                );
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

        #endregion
    }
}
