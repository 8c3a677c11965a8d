using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Util.Licensing;
using C1.Win.Layout.Design;
using C1.Win.Layout.Localization;
using C1.Win.Layout.Styles;
using C1.Win.Layout.Utils;
using C1.Win.SplitContainer;
using C1.Win.Themes.Shared;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Layout
{
    /// <summary>
    /// Represents a layout control that lets you design dynamic screens and dashboards.
    /// </summary>
    [C1Description("C1DashboardLayout", "Represents a layout control that lets you design dynamic screens and dashboards.")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1DashboardLayout), "DashboardLayout.png")]
    [Designer("C1.Win.Design.C1ParentControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    [ProvideProperty("Id", typeof(object))]
    [ProvideProperty("Caption", typeof(object))]
    public partial class C1DashboardLayout : Control, IExtenderProvider, ISupportInitialize, IC1ThemeControl
    {
        private LayoutType _layoutType;
        private ILayout _layout;
        private ILayout _flowLayout;
        private ILayout _gridLayout;
        private ILayout _splitLayout;
        private List<ILayout> _layouts;
        private bool _creating = true;

        private MessageFilter _messageFilter;
        private UtilVars _utilVars;
        private static UtilVars _staticUtilVars = new UtilVars();

        private object _lastItemContainer;
        private object _itemContainer;

        private ThemeProvider _themeProvider;

        private MemoryStream _storedLayout;
        private MemoryStream _storedLayoutWithPlaceholder;
        private bool _layoutRestored;

        private DashboardOptions _options;

        private DashboardXmlSaveService _saveService;
        private DashboardXmlLoadService _loadService;

        /// <summary>
        /// Occurs when the ItemContainer is selected.
        /// </summary>
        [C1Description("C1DashboardLayout.ItemContainerSelected", "Occurs when the ItemContainer is selected.")]
        [C1Category("Action")]
        public event EventHandler ItemContainerSelected;

        /// <summary>
        /// Occurs when the ItemContainer is maximized, restored, hidden or shown.
        /// </summary>
        [C1Description("C1DashboardLayout.ItemContainerAction", "Occurs when the ItemContainer is maximized, restored, hidden or shown.")]
        [C1Category("Action")]
        public event ItemContainerActionEventHandler ItemContainerAction;

        /// <summary>
        /// Occurs when the ItemContainer Header is redrawn.
        /// </summary>
        [C1Description("C1DashboardLayout.PaintHeader", "Occurs when the ItemContainer Header is redrawn.")]
        [C1Category("Appearance")]
        public event HeaderPaintEventHandler PaintHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DashboardLayout"/> class.
        /// </summary>
        public C1DashboardLayout()
        {
            CreateUtilVars();

            TabStop = false;

            // Selectable is off and TabStop is false, so the control itself never takes focus.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            base.BackColor = Color.Transparent;

            Width = 500;
            Height = 300;
            _utilVars.DraggedPanel = new DragPanel(this);

            _saveService = new DashboardXmlSaveService(this);
            _loadService = new DashboardXmlLoadService(this);
            _themeProvider = new ThemeProvider(this);
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

            _flowLayout = new FlowLayout();
            _gridLayout = new GridLayout();
            _splitLayout = new SplitLayout();

            //
            // This include all the available Layouts.
            //
            _layouts = new List<ILayout> { _flowLayout, _gridLayout, _splitLayout };

            // Every built-in layout is wired and styled up front, even the inactive ones, so they
            // stay in step through the callbacks.
            foreach (ILayout layout in Layouts)
            {
                layout.SetDelegates(Add, Remove, Synchronize);
                layout.UseOptions(Options);
                layout.UseTheme(Styles);
            }

            // _layoutType starts at its default, so setting Split here builds the first layout
            // control.
            LayoutType = LayoutType.Split;
            UpdateStyle();

            // Clearing this switches DisplayRectangle to the full client area outside the
            // designer.
            _creating = false;
        }

        /// <summary>
        /// Gets a <see cref="FlowLayoutPanel"/> from the current <see cref="C1DashboardLayout"/>
        /// when the <see cref="LayoutType"/> property is <see cref="C1.Win.Layout.LayoutType.Flow"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FlowLayoutPanel FlowLayoutControl => _flowLayout.Container as FlowLayoutPanel;

        /// <summary>
        /// Gets a <see cref="TableLayoutPanel"/> from the current <see cref="C1DashboardLayout"/>
        /// when the <see cref="LayoutType"/> property is <see cref="C1.Win.Layout.LayoutType.Grid"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TableLayoutPanel GridLayoutControl => _gridLayout.Container as TableLayoutPanel;

        /// <summary>
        /// Gets a <see cref="C1SplitContainer"/> from the current <see cref="C1DashboardLayout"/>
        /// when the <see cref="LayoutType"/> property is <see cref="C1.Win.Layout.LayoutType.Split"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1SplitContainer SplitLayoutControl => _splitLayout.Container as C1SplitContainer;

        /// <summary>
        /// Gets a <see cref="DashboardCollection"/> of <see cref="DashboardItem"/> objects that each represent an
        /// item of the current <see cref="C1DashboardLayout"/>.
        /// </summary>
        [Browsable(false)]
        public DashboardCollection Items => _layout.Items;

        /// <summary>
        /// Gets or sets current <see cref="LayoutType"/>.
        /// </summary>
        [C1Description("C1DashboardLayout.LayoutType", "Gets or sets current LayoutType.")]
        [C1Category("Layout")]
        public LayoutType LayoutType
        {
            get => _layoutType;
            set
            {
                // Once a custom layout is attached, the type is locked. Custom can't be set
                // directly either, only through AttachToLayout.
                if (value == LayoutType.Custom || _layoutType == LayoutType.Custom)
                {
                    return;
                }

                if (_layoutType != value)
                {
                    // The new control is built before _layoutType changes, so CreateLayoutControl
                    // still sees the old layout as CurrentLayout and can detach it.
                    CreateLayoutControl(value);
                    _layoutType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets DashboardLayout options.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1DashboardLayout.Options", "Gets or sets DashboardLayout options.")]
        [C1Category("Layout")]
        public DashboardOptions Options => _options ?? (_options = new DashboardOptions(this));

        /// <summary>
        /// Gets C1DashboardLayout styles.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1DashboardLayout.Styles", "Gets C1DashboardLayout styles.")]
        [C1Category("Appearance")]
        public DashboardTheme Styles => _themeProvider.CurrentTheme as DashboardTheme;

        /// <summary>
        /// Attaches a <see cref="Styles"/> to the C1DashboardLayout instance.
        /// </summary>
        protected bool ShouldSerializeStyles()
        {
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="Styles"/> to default.
        /// </summary>
        protected void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Attaches any control or form that implements <see cref="ILayout"/> to the
        /// <see cref="C1DashboardLayout"/>.
        /// </summary>
        /// <param name="layout">The <see cref="ILayout"/> instance to attach.</param>
        public void AttachToLayout(ILayout layout)
        {
            // Attaching the same instance again does nothing. The new layout gets options and
            // theme inside BeginInit/EndInit, before it is parented and wired.
            if (_layout != layout)
            {
                _layout = layout;

                _layout.BeginInit();

                _layout.UseOptions(Options);
                _layout.UseTheme(Styles);
                // The field is set directly, because the LayoutType setter refuses Custom.
                _layoutType = LayoutType.Custom;
                Controls.Clear();
                _layout.SetParent(this, true);
                _layout.SetDelegates(Add, Remove, Synchronize);

                _layout.EndInit();
            }
        }

        /// <summary>
        /// Saves the formatting and content of a <see cref="C1DashboardLayout"/>.
        /// </summary>
        /// <param name="fileName">A string that contains name of the file to write to.</param>
        public void SaveLayout(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                SaveLayout(stream);
            }
        }

        /// <summary>
        /// Sets the current <see cref="LayoutType"/> to <see cref="LayoutType.Flow"/> and saves the formatting and
        /// content of a <see cref="C1DashboardLayout"/>.
        /// </summary>
        /// <param name="stream">Stream that contains the file to write to.</param>
        public void SaveLayout(Stream stream)
        {
            _saveService.SaveLayout(stream);
        }

        /// <summary>
        /// Loads the formatting and content of any C1DashboardLayout from a persisted file.
        /// </summary>
        /// <param name="fileName">File name of the stored properties of the layout.</param>
        public void LoadLayout(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                LoadLayout(stream);
            }
        }

        /// <summary>
        /// Loads a layout from a previously-stored stream.
        /// </summary>
        /// <param name="stream">Stream that contains the <see cref="C1DashboardLayout"/> information.</param>
        public void LoadLayout(Stream stream)
        {
            _loadService.LoadLayout(stream);
        }

        /// <summary>
        /// Gets a <see cref="DashboardItem"/> instance representing the selected item.
        /// </summary>
        /// <returns>Currently selected item.</returns>
        public DashboardItem GetSelectedItem()
        {
            return Items.SelectedItem;
        }

        /// <summary>
        /// Maximizes the specified <see cref="DashboardItem"/> instance.
        /// </summary>
        /// <param name="item">The <see cref="DashboardItem"/> instance to maximize.</param>
        public void Maximize(DashboardItem item)
        {
            if (item == null)
            {
                return;
            }

            // Any maximized tile is restored first, so only one tile is maximized at a time.
            Restore();
            _layout.Maximize(item.ItemContainer);
        }

        /// <summary>
        /// Restores the current layout, if there is an item maximized.
        /// </summary>
        public void Restore()
        {
            _layout.Restore();
        }

        /// <summary>
        /// Gets or sets Id for ItemContainer instance.
        /// </summary>
        [C1Description("C1DashboardLayout.Id", "Gets or sets Id for ItemContainer instance.")]
        [C1Category("C1DashboardLayout")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetId(object itemContainer)
        {
            foreach (ILayout layout in Layouts)
            {
                string id = layout.GetId(itemContainer);
                if (id != null)
                {
                    // The Id is prefixed with the layout's type name and "~" so that SetId can
                    // send it back to the same layout.
                    return layout.GetType() + "~" + id;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the id for the corresponding <see cref="ItemContainer"/> object.
        /// </summary>
        /// <param name="itemContainer">The <see cref="ItemContainer"/> to create an Id for.</param>
        /// <param name="id">The Id to create for the <see cref="ItemContainer"/>.</param>
        public void SetId(object itemContainer, string id)
        {
            // An Id without "~" has no layout prefix. It then goes to the first layout that
            // recognises the container.
            string[] ids = id.Split('~');
            string layoutType = null;

            if (ids.Length > 1)
            {
                layoutType = ids[0];
                id = ids[1];
            }

            foreach (ILayout layout in Layouts)
            {
                // The first match wins. If the prefix names no layout, the container test is the
                // fallback.
                if (((layoutType != null && layoutType == layout.GetType().ToString()) ||
                    layout.IsItemContainer(itemContainer)))
                {
                    layout.SetId(itemContainer, id);
                    return;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Caption property for the specified <see cref="ItemContainer"/>.
        /// </summary>
        [C1Description("C1DashboardLayout.Caption", "Gets or sets Caption for ItemContainer instance.")]
        [C1Category("C1DashboardLayout")]
        public string GetCaption(object itemContainer)
        {
            foreach (ILayout layout in Layouts)
            {
                ItemContainerProperties properties = layout.GetItemProperties(itemContainer);
                if (properties != null)
                {
                    return properties.Caption;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the Caption for the specified <see cref="ItemContainer"/>.
        /// </summary>
        /// <param name="itemContainer">The <see cref="ItemContainer"/> to set the caption for.</param>
        /// <param name="caption">The caption to set.</param>
        public void SetCaption(object itemContainer, string caption)
        {
            // The caption is given to every layout, so all arrangements show the same text.
            foreach (ILayout layout in Layouts)
            {
                layout.SetItemProperties(itemContainer, new ItemContainerProperties { Caption = caption });
            }
        }

        /// <summary>
        /// Shows the dialog box with information about current product version and C1 Licensing API information.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Fires the <see cref="PaintHeader"/> event.
        /// </summary>
        /// <param name="args">A <see cref="HeaderPaintEventArgs"/> object that contains the event data.</param>
        public virtual void OnPaintHeader(HeaderPaintEventArgs args)
        {
            PaintHeader?.Invoke(this, args);
        }

        #region C1DashboardLayout

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get
            {
                // Always transparent; the setter ignores every value, so theme colours assigned in
                // UpdateStyle have no effect here.
                return Color.Transparent;
            }

            set
            {
                return;
            }
        }

        internal bool IsDesignMode => Site != null;

        /// <summary>
        /// Gets the rectangle that represents the display area of the control.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                // While the control is being built, and in the designer, a 10-pixel inset is
                // reserved on each side for the hatched design-time border. Example: 500×300 gives
                // (10,10,480,280).
                if (_creating || IsDesignMode)
                {
                    Rectangle rect = base.DisplayRectangle;
                    return new Rectangle(10, 10, rect.Width - 20, rect.Height - 20);
                }

                return base.ClientRectangle;
            }
        }

        /// <summary>
        /// Paints the background of the control.
        /// </summary>
        /// <param name="pevent">A <see cref="PaintEventArgs"/> that contains information about the control to paint.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            if (IsDesignMode)
            {
                // The 15-pixel pen is centred on the client edge, so about half of it shows inside
                // the 10-pixel inset.
                using (Brush brush = new HatchBrush(HatchStyle.ForwardDiagonal, ForeColor, BackColor))
                using (Pen pen = new Pen(brush, 15))
                {
                    pevent.Graphics.DrawRectangle(pen, ClientRectangle);
                }
            }
        }

        /// <summary>
        /// Gets or sets shortcut menu for the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // The shortcut menu is disabled: it always reads as null and assignments are
                // ignored.
                return null;
            }

            set
            {
                return;
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.HandleCreated"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // The filter is registered per handle and removed when the handle is destroyed. A
            // handle that is re-created registers a new filter.
            Application.AddMessageFilter(
                _messageFilter = new MessageFilter(new MessageFilter.PreFilterMessageDalagate(PreFilterMessage)));
        }

        /// <summary>
        /// Raises the <see cref="Control.HandleDestroyed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            Application.RemoveMessageFilter(_messageFilter);
        }

        /// <summary>
        /// Raises the <see cref="Control.RightToLeftChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);

            _layout.SetRightToLeft(RightToLeft);
        }

        #endregion C1DashboardLayout

        #region private

        /// <summary>
        /// A custom layout replaces the three built-in layouts, so all per-layout loops run only
        /// over it.
        /// </summary>
        private IList<ILayout> Layouts => LayoutType == LayoutType.Custom ? new[] { _layout } : _layouts;

        #endregion private

        #region draw

        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateStyle();
        }

        private void UpdateStyle()
        {
            // Margin and back colour come from the common theme section, and then each layout
            // restyles itself.
            CommonStyle commonStyle = ((DashboardTheme)_themeProvider.CurrentTheme).Common;
            Margin = new Padding(commonStyle.Margins.Left, commonStyle.Margins.Top, commonStyle.Margins.Right, commonStyle.Margins.Bottom);
            BackColor = commonStyle.BackColor;
            foreach (var layout in Layouts)
            {
                layout.UpdateStyle();
            }
            DesignerCaptionPanel?.Invalidate(true);
        }

        #endregion draw

        #region methods

        /// <summary>
        /// Controls the moving, swapping and resizing of the <paramref name="itemContainer"/>.
        /// </summary>
        /// <param name="itemContainer">An active <see cref="ItemContainer"/> instance which is being controlled.</param>
        /// <param name="pt">A <see cref="Point"/> instance at which the mouse is positioned.</param>
        /// <returns>False to indicate that the current mouse event should be handled by the control, otherwise - true.</returns>
        internal bool ProcessItemContainerAtPoint(object itemContainer, Point pt)
        {
            // Updating suppresses the Add/Synchronize callbacks that layouts fire while tiles are
            // moved. The finally block always clears it, even on an early return.
            Updating = true;
            Point ptScreen = PointToScreen(pt);

            try
            {
                if (_utilVars.LMouse)
                {
                    if (_utilVars.CurrDragType == DragType.Drag)
                    {
                        Cursor = Cursors.Hand;
                        // The panel follows the mouse by the offset from where the press happened.
                        // Example: LastRect.X = 100, LastMouse.X = 150, mouse now at 170 gives
                        // 120.
                        Point location = new Point(
                            _utilVars.LastRect.X + ptScreen.X - _utilVars.LastMouse.X,
                            _utilVars.LastRect.Y + ptScreen.Y - _utilVars.LastMouse.Y);

                        // A null drag image means this is the first move event of the drag. The
                        // snapshots, placeholder and drag panel are created only once, and later
                        // moves just reposition the panel.
                        if (_utilVars.DraggedPanel.Image == null)
                        {
                            _utilVars.DraggedItemContainer = itemContainer;
                            _utilVars.DraggedId = CurrentLayout.GetId(itemContainer);

                            if (_utilVars.CurrDragType == DragType.Drag
                                && _utilVars.DraggedPanel.Image == null)
                            {
                                // created the dragpanel - make sure to store the layout
                                SaveLayout(_storedLayout = new MemoryStream());
                                _layoutRestored = false;

                                // turn off edit mode
                                CurrentLayout.DeselectItemContainer(itemContainer);

                                // place the place holder
                                CurrentLayout.SetPlaceholderAt(itemContainer, pt);

                                SaveLayout(_storedLayoutWithPlaceholder = new MemoryStream());

                                _utilVars.DraggedPanel = new DragPanel(this);
                                _utilVars.DraggedPanel.Image = CurrentLayout.GetFace(itemContainer);

                                _utilVars.DraggedPanel.Location = location;
                                _utilVars.DraggedPanel.Size = _utilVars.LastRect.Size;
                                _utilVars.DraggedPanel.Show(this);

                                _utilVars.DragOrigin = this;
                            }

                            _lastItemContainer = itemContainer;
                        }
                        else
                        {
                            _utilVars.DraggedPanel.Location = location;
                        }

                        if (itemContainer != _utilVars.DraggedItemContainer)
                        {
                            // The drag started in another dashboard (only possible when UtilVars
                            // is shared). The dragged tile is recreated in this dashboard and then
                            // removed from every layout of the origin.
                            if (_utilVars.DragOrigin != null
                                && _utilVars.DragOrigin != this)
                            {
                                // Updating on the origin blocks its Add/Synchronize callbacks
                                // while the tile is removed there. SwappingPlaceholders is raised
                                // for the same window and cleared afterwards.
                                _utilVars.DragOrigin.Updating = true;
                                _utilVars.DraggedPanel.SwappingPlaceholders = true;
                                string id;
                                // The dragged Id already exists in this dashboard, so a fresh Guid
                                // is used to keep Ids unique within it.
                                if (CurrentLayout.FindItemContainer(_utilVars.DraggedId) != null)
                                {
                                    id = Guid.NewGuid().ToString();
                                }
                                else
                                {
                                    id = _utilVars.DraggedId;
                                }

                                object newItemContainer = CurrentLayout.CreateItemContainer(id);
                                // The new container must get its bounds and content before its
                                // properties and placeholder position are set. It copies the size
                                // the dragged tile had in the origin layout.
                                CurrentLayout.SetBounds(newItemContainer, CurrentLayout.GetBounds(_utilVars.DraggedItemContainer), DragType.Drag);
                                CurrentLayout.PopulateItemContainer(id, _utilVars.DraggedItemContainer);

                                CurrentLayout.SetItemProperties(newItemContainer, _utilVars.DragOrigin.CurrentLayout.GetItemProperties(_utilVars.DraggedItemContainer));
                                CurrentLayout.SetPlaceholderAt(newItemContainer, pt);
                                if (itemContainer != null)
                                {
                                    CurrentLayout.SetPlaceholderAt(itemContainer, pt);
                                }

                                _utilVars.DraggedItemContainer = newItemContainer;

                                // The tile is removed from all layouts of the origin, not only its
                                // current one, so no stale copy is left in the flow, grid or split
                                // views there.
                                foreach (ILayout layout in _utilVars.DragOrigin.Layouts)
                                {
                                    layout.RemoveItemContainer(_utilVars.DraggedId);
                                }

                                // From here on this dashboard is the drag origin, so later moves
                                // and the mouse-up are resolved against this control's layout.
                                _utilVars.DraggedId = id;
                                _utilVars.DraggedPanel.SwappingPlaceholders = false;
                                _utilVars.DragOrigin = this;
                                _utilVars.DragOrigin.Updating = false;
                            }
                            else
                            {
                                CurrentLayout.SetPlaceholderAt(itemContainer, pt);
                            }
                        }

                        _lastItemContainer = itemContainer;
                        return false;
                    }
                    else if (_utilVars.CurrDragType != DragType.None)
                    {
                        // Resize
                        Rectangle bounds = _utilVars.LastRect;
                        // Resize flags can combine for corner drags. Top and left grow the
                        // rectangle when the mouse moves up or left, so the delta is reversed for
                        // them. Example: LastMouse.Y = 200, mouse at 180 with ResizeTop adds 20 to
                        // the height.
                        if ((_utilVars.CurrDragType & DragType.ResizeTop) == DragType.ResizeTop)
                        {
                            bounds.Height += (_utilVars.LastMouse.Y - ptScreen.Y);
                        }

                        if ((_utilVars.CurrDragType & DragType.ResizeBottom) == DragType.ResizeBottom)
                        {
                            bounds.Height += (ptScreen.Y - _utilVars.LastMouse.Y);
                        }

                        if ((_utilVars.CurrDragType & DragType.ResizeLeft) == DragType.ResizeLeft)
                        {
                            bounds.Width += (_utilVars.LastMouse.X - ptScreen.X);
                        }

                        if ((_utilVars.CurrDragType & DragType.ResizeRight) == DragType.ResizeRight)
                        {
                            bounds.Width += (ptScreen.X - _utilVars.LastMouse.X);
                        }

                        // LastRect and the mouse are in screen coordinates, so the bounds are
                        // converted back to client coordinates before being applied.
                        CurrentLayout.SetBounds(_lastItemContainer, RectangleToClient(bounds), _utilVars.CurrDragType);
                        return false;
                    }
                }
                else
                {
                    // Mouse up while dragging.
                    if (_utilVars.DraggedItemContainer != null)
                    {
                        if (_utilVars.DragOrigin != null && _utilVars.DragOrigin != this)
                        {
                            _utilVars.DragOrigin.CurrentLayout.SetPlaceholderAt(_utilVars.DraggedItemContainer, pt);
                        }
                        else
                        {
                            CurrentLayout.SetPlaceholderAt(_utilVars.DraggedItemContainer, pt);
                        }

                        _utilVars.DraggedItemContainer = null;
                        _storedLayout = null;
                    }

                    // Update drag cursor.
                    DragType dragType = CurrentLayout.CanDrag(itemContainer, pt);
                    // Corner flags are tested as pairs with a mask, so a value with both a
                    // vertical and a horizontal flag gets a diagonal cursor. A single edge flag
                    // gets a straight one.
                    DragType topLeft = DragType.ResizeTop | DragType.ResizeLeft;
                    DragType bottomRight = DragType.ResizeBottom | DragType.ResizeRight;
                    DragType bottomLeft = DragType.ResizeBottom | DragType.ResizeLeft;
                    DragType topRight = DragType.ResizeTop | DragType.ResizeRight;
                    Cursor cursor;
                    if (dragType == DragType.Drag) cursor = Cursors.Hand;
                    else if ((dragType & topLeft) == topLeft || (dragType & bottomRight) == bottomRight) cursor = Cursors.SizeNWSE;
                    else if ((dragType & bottomLeft) == bottomLeft || (dragType & topRight) == topRight) cursor = Cursors.SizeNESW;
                    else if (dragType == DragType.ResizeBottom || dragType == DragType.ResizeTop) cursor = Cursors.SizeNS;
                    else if (dragType == DragType.ResizeRight || dragType == DragType.ResizeLeft) cursor = Cursors.SizeWE;
                    else cursor = Cursors.Default;

                    if (Cursor != cursor)
                    {
                        Cursor = cursor;
                    }
                }

                // Was visible, no longer is - deselect.
                if (itemContainer == null || itemContainer != _lastItemContainer)
                {
                    if (_lastItemContainer != null)
                    {
                        CurrentLayout.DeselectItemContainer(_lastItemContainer);
                    }

                    _lastItemContainer = itemContainer;
                    return false;
                }
                else if (!_utilVars.LMouse)
                {
                    CurrentLayout.SelectItemContainer(itemContainer);
                    OnItemContainerSelected(EventArgs.Empty);
                }

                _lastItemContainer = itemContainer;
                return false; // allow C1DashboardLayout to process the mouse events
            }
            finally
            {
                Updating = false;
            }
        }

        private void CreateLayoutControl(LayoutType layoutType)
        {
            Dictionary<string, ICollection> dictionary = null;
            if (CurrentLayout != null)
            {
                // The old layout is restored before it is detached, so a maximized tile goes back
                // into the arrangement that is handed over.
                CurrentLayout.Restore();
                // Detach returns the old layout's items, which Attach gives to the new layout, so
                // tiles carry over when the type is switched.
                dictionary = CurrentLayout.Detach();
            }

            Controls.Clear();

            _layout = layoutType switch
            {
                LayoutType.Split => _splitLayout,
                LayoutType.Grid => _gridLayout,
                LayoutType.Flow => _flowLayout,
                _ => null
            };

            // An unknown type leaves _layout null and the control empty.
            if (_layout == null) return;

            _layout.Attach(dictionary);

            Controls.Clear();
            _layout.SetParent(this, false);

            UpdateDesignerCaptionPanel();
        }

        private void Add(ILayout sender, string id)
        {
            // Guards against Add calls coming back from the other layouts while they create their
            // own copy of the container.
            if (Undoing || Initializing || Updating) return;
            Updating = true;
            foreach (ILayout layout in Layouts)
            {
                if (layout != sender)
                    layout.CreateItemContainer(id);
            }
            Updating = false;
        }

        private void Remove(ILayout sender, string id)
        {
            // note: it's much easier/more reliable to update the OTHER layouts from the Synchronize method...
        }

        /// <summary>
        /// Changes are pushed from the sender layout to every other layout: an Id rename when newId
        /// differs, and then the sender's properties. Removals are also meant to flow through here,
        /// which is why Remove is empty.
        /// </summary>
        private void Synchronize(ILayout sender, string oldId, string newId = null)
        {
            // The guard stops this from running again when the layouts it updates report changes
            // back, and during undo or initialization.
            if (Undoing || Initializing || Updating) return;

            Updating = true;

            ItemContainerProperties properties = sender.GetItemProperties(sender.FindItemContainer(oldId));

            foreach (ILayout layout in Layouts)
            {
                if (layout != sender)
                {
                    object itemContainer = layout.FindItemContainer(oldId);
                    if (itemContainer != null)
                    {
                        if (newId != null && oldId != newId)
                            layout.SetId(itemContainer, newId);
                        layout.SetItemProperties(itemContainer, properties);
                    }
                }
            }

            Updating = false;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeOptions()
        {
            return Options.ShouldSerialize();
        }

        /// <summary>
        /// Fires the <see cref="ItemContainerSelected"/> event.
        /// </summary>
        /// <param name="args">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected virtual void OnItemContainerSelected(EventArgs args)
        {
            ItemContainerSelected?.Invoke(this, args);
        }

        /// <summary>
        /// Fires the <see cref="ItemContainerAction"/> event.
        /// </summary>
        /// <param name="args">A <see cref="ItemContainerActionEventArgs"/> object that contains the event data.</param>
        protected virtual void OnItemContainerAction(ItemContainerActionEventArgs args)
        {
            ItemContainerAction?.Invoke(this, args);
        }

        internal void RaiseItemContainerAction(DashboardItem dashboardItem, ItemContainerActions action)
        {
            OnItemContainerAction(new ItemContainerActionEventArgs
            {
                DashboardItem = dashboardItem,
                Action = action
            });
        }

        internal void CreateUtilVars()
        {
            // With GlobalDrag, every control shares the one static UtilVars, so a drag can start
            // in one dashboard and end in another. Otherwise each control gets its own copy,
            // seeded from the shared instance.
            _utilVars = Options.GlobalDrag ? _staticUtilVars.Assign(_utilVars) : new UtilVars().Assign(_staticUtilVars);
        }

        #endregion methods

        #region Caption Panel

        internal DesignerCaptionPanel DesignerCaptionPanel
        {
            [Obfuscation(Exclude = true, ApplyToMembers = false)]
            [DoNotObfuscate]
            get;
            [Obfuscation(Exclude = true, ApplyToMembers = false)]
            [DoNotObfuscate]
            set;
        }

        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        [DoNotObfuscate]
        internal void CreateDesignerCaptionPanel()
        {
            DesignerCaptionPanel = new DesignerCaptionPanel(this);
        }

        internal void UpdateDesignerCaptionPanel()
        {
            // Skipped during Updating so it doesn't run again inside its own update.
            if (DesignerCaptionPanel == null || Updating) return;
            Updating = true;
            DesignerCaptionPanel.Parent = this;
            DesignerCaptionPanel.Controls.Clear();
            // Header elements are added in reverse, so docked controls end up in the order of the
            // collection.
            for (int i = Options.HeaderElements.Count - 1; i >= 0; i--)
            {
                DesignerCaptionPanel.Controls.Add(Options.HeaderElements[i]);
            }
            Updating = false;
        }

        #endregion Caption Panel

        #region Undo/Undoing

        internal bool Undoing
        {
            [Obfuscation(Exclude = true, ApplyToMembers = false)]
            [DoNotObfuscate]
            get;
            [Obfuscation(Exclude = true, ApplyToMembers = false)]
            [DoNotObfuscate]
            set;
        }

        #endregion Undo/Undoing

        #region utils

        internal bool Initializing { get; set; }

        internal bool Updating { get; set; }

        internal void CancelDragPanel()
        {
            // Cancelling is ignored while Updating is set, so a cancel can't reload a layout in
            // the middle of a drag or synchronization step.
            if (Updating) return;
            MemoryStream storedLayout = _storedLayout;
            // A synthetic message is passed through PreFilterMessage before the reload, so the
            // filter handles any drag state first. The stored layout is captured beforehand
            // because that handling can reset _storedLayout to null.
            Message msg = new Message { HWnd = Handle, Msg = 0x202 };
            PreFilterMessage(ref msg);
            if (storedLayout != null)
            {
                // The stream was left at its end when it was written, so it is rewound before
                // LoadLayout reads it.
                storedLayout.Position = 0;
                LoadLayout(storedLayout);
            }
        }

        internal ILayout CurrentLayout => _layout;

        internal List<ILayout> GetLayouts()
        {
            return _layouts;
        }

        [Obfuscation(Exclude = true, ApplyToMembers = false)]
        [DoNotObfuscate]
        internal void InitializeNew()
        {
            UpdateDesignerCaptionPanel();
            foreach (ILayout layout in Layouts)
            {
                layout.InitializeNew();
            }
        }

        internal void UseOptions()
        {
            foreach (ILayout layout in Layouts)
            {
                layout.UseOptions(Options);
            }
            UpdateDesignerCaptionPanel();
        }

        #endregion utils

        #region IExtenderProvider Members

        bool IExtenderProvider.CanExtend(object extendee)
        {
            return Layouts.Any(x => x.IsItemContainer(extendee));
        }

        #endregion IExtenderProvider Members

        /// <summary>
        /// Initializing blocks the Add/Synchronize callbacks while the designer loads the layouts.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            Initializing = true;
            foreach (var layout in Layouts) layout.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            // Options and theme are applied again after EndInit, because values loaded during init
            // may have replaced them.
            foreach (var layout in Layouts)
            {
                layout.EndInit();
                layout.UseOptions(Options);
                layout.UseTheme(Styles);
            }

            UpdateDesignerCaptionPanel();
            Initializing = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1DashboardLayout"/>, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is removed before disposing the provider, so a late change event
                // can't reach this control.
                var themeProvider = _themeProvider;
                if (themeProvider != null)
                {
                    themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
                    themeProvider.Dispose();
                    _themeProvider = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when C1ThemeController has changed the theme.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            ((SplitLayout)_splitLayout).ThemeChanged(newTheme);
            _themeProvider.ApplyTheme(newTheme);
        }

        private class MessageFilter : IMessageFilter
        {
            public delegate bool PreFilterMessageDalagate(ref Message m);

            private PreFilterMessageDalagate _PreFilterMessage;

            public MessageFilter(PreFilterMessageDalagate preFilterMessage)
            {
                _PreFilterMessage = preFilterMessage;
            }

            public bool PreFilterMessage(ref Message m)
            {
                return _PreFilterMessage(ref m);
            }
        }
    }

    /// <summary>
    /// Provides data for events which handle item container state change, such as <see cref="ItemContainerActions"/>.
    /// </summary>
    public partial class ItemContainerActionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets corresponding action.
        /// </summary>
        public ItemContainerActions Action { get; internal set; }

        /// <summary>
        /// Gets corresponding <see cref="DashboardItem"/>.
        /// </summary>
        public DashboardItem DashboardItem { get; internal set; }
    }
}
