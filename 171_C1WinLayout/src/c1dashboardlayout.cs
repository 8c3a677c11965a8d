/*
 * Hosts one active layout engine, either one of three built-in ones (flow, grid, split) or a
 * custom one attached at run time, and keeps item containers in step across the engines through
 * the Add and Synchronize callbacks. An application-wide message filter watches mouse and key
 * messages, and ProcessItemContainerAtPoint turns them into hover selection, resizing and
 * drag-and-drop of item containers. Drag state lives in a UtilVars object, which can be one static
 * instance shared by every control when Options.GlobalDrag is on, so an item can be dragged from
 * one control into another. Before a drag the layout is saved to memory streams through the XML
 * save service, so it can be reloaded when the cursor leaves the control or Esc cancels. The
 * control also gives item containers Id and Caption properties as an extender provider, and
 * restyles the engines when the theme provider reports a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Layout;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using C1.Win.Layout.Localization;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout
{
	#region Docs
	/// <summary>
	/// Represents the layout control that lets you design dynamic screens and dashboards.
	/// The positions of items on the screen can be changed at run time.
	/// By default, when the position of an item is changed, the rest of the items are moved to avoid overlapping.
	/// When you maximize an item, the item takes the whole display window.
	/// C1DashboardLayout also provides the support for Layout serialization to XML strings/files.
	/// </summary>
	#endregion
    [C1AboutName("C1.Win.Layout.C1DashboardLayout")]
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [C1Description("C1DashboardLayout", "Represents a layout control that lets you design dynamic screens and dashboards.")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1DashboardLayout), "DashboardLayout.png")]
    [Designer(typeof(C1.Win.Layout.Design.DashboardParentControlDesigner))]
	[ProvideProperty("Id", typeof(object))]
	[ProvideProperty("Caption", typeof(object))]
    public class C1DashboardLayout : Control, IExtenderProvider, ISupportInitialize, IC1ThemeControl
	{
        /// <summary>
        /// Becomes Custom once AttachToLayout runs; after that the LayoutType setter ignores every
        /// assignment.
        /// </summary>
        private LayoutType _layoutType;
        /// <summary>
        /// The active engine; Items, CurrentLayout and most mouse handling work only through it,
        /// while Layouts may also reach the inactive ones.
        /// </summary>
        private ILayout _layout;
        /// <summary>
        /// The three built-in engines are created once in the constructor and reused, not
        /// recreated, when LayoutType switches between them.
        /// </summary>
        private ILayout _flowLayout;
        private ILayout _gridLayout;
        private ILayout _splitLayout;
        private List<ILayout> _layouts;
        /// <summary>
        /// Kept so OnHandleDestroyed can remove the same filter instance that OnHandleCreated
        /// registered.
        /// </summary>
        private MessageFilter _messageFilter;
        /// <summary>
        /// Container under the cursor on the previous processed message; it is the target that gets
        /// deselected, and the target of resizing while the button is held.
        /// </summary>
        private object _lastItemContainer;
        private object _itemContainer;
        private ThemeProvider _themeProvider;
        /// <summary>
        /// Snapshot taken at drag start before any placeholder is set; CancelDragPanel reloads it,
        /// and a drop clears it so a later Esc has nothing to undo.
        /// </summary>
        private System.IO.MemoryStream _storedLayout;
        /// <summary>
        /// Snapshot taken after the placeholder is placed; it is reloaded when the cursor leaves
        /// the control during a drag.
        /// </summary>
        private System.IO.MemoryStream _storedLayoutWithPlaceholder;
        /// <summary>
        /// Makes the placeholder snapshot reload happen once per exit from the control; it is reset
        /// to false when the cursor comes back inside.
        /// </summary>
        private bool _layoutRestored;
        private DashboardOptions _options;

        /// <summary>
        /// One instance for the whole process; controls with GlobalDrag on use it as their own
        /// UtilVars, so drag state is visible to all of them.
        /// </summary>
        private static UtilVars _staticUtilVars = new UtilVars();
		
		/// <summary>
		/// True only while the constructor runs; DisplayRectangle returns the inset rectangle
		/// during that time.
		/// </summary>
		private bool _creating = true;
        private Utils.DashboardXmlSaveService _saveService;
        private Utils.DashboardXmlLoadService _loadService;
        /// <summary>
        /// Either this control's own drag state or the shared static one, chosen by CreateUtilVars.
        /// </summary>
        private UtilVars _utilVars;

		/// <summary>
		/// Initializes a new instance of the C1DashboardLayout class. 
		/// </summary>
        public C1DashboardLayout()
		{
            CreateUtilVars();

			TabStop = false;

            // The control takes no focus. With AllPaintingInWmPaint off, OnPaintBackground runs as
            // its own step, which draws the design-time hatched border.
            SetStyle(ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// Written through base because the BackColor override discards every value it is
			// given.
			base.BackColor = Color.Transparent;

			Width = 500;
			Height = 300;

            // A starting panel, so the button-up handling can read Image and dispose DraggedPanel
            // before any drag has happened.
            _utilVars.DraggedPanel = new DragPanel(this);
			
            _saveService = new Utils.DashboardXmlSaveService(this);
            _loadService = new Utils.DashboardXmlLoadService(this);

            // A theme change reapplies margins and engine styles through UpdateStyle.
            _themeProvider = new ThemeProvider(this);
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

		    _flowLayout = new FlowLayout();
		    _gridLayout = new GridLayout();
		    _splitLayout = new SplitLayout();

            _layouts = new List<ILayout>
		                   {
		                       _flowLayout,
		                       _gridLayout,
		                       _splitLayout
		                   };

		    // Layouts returns all three built-ins here. Each engine gets the same callbacks, so a
		    // container added or renamed in one engine is mirrored into the others.
		    foreach (ILayout layout in Layouts)
		    {
		        layout.SetDelegates(Add, Remove, Synchronize);
		        layout.UseOptions(Options);
                layout.UseTheme(Styles);
		    }

		    // The setter calls CreateLayoutControl, which makes the split engine active and
		    // parents its container to this control.
		    LayoutType = LayoutType.Split;
            UpdateStyle();

            // From here on, DisplayRectangle returns the full client area unless the control is
            // sited.
            _creating = false;
		}

        /// <summary>
        /// Gets the FlowLayoutPanel control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FlowLayoutPanel FlowLayoutControl
        {
            // The "as" cast returns null if the flow engine's container is not a FlowLayoutPanel.
            get { return _flowLayout.Container as FlowLayoutPanel; }
        }

        /// <summary>
        /// Gets the GridLayoutPanel control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TableLayoutPanel GridLayoutControl
        {
            get { return _gridLayout.Container as TableLayoutPanel; }
        }

        /// <summary>
        /// Gets the SplitLayoutPanel control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1.Win.C1SplitContainer.C1SplitContainer SplitLayoutControl
        {
            get { return _splitLayout.Container as C1.Win.C1SplitContainer.C1SplitContainer; }
        }

        /// <summary>
        /// Gets the DashboardItem collection.
        /// </summary>
        [Browsable(false)]
        public DashboardCollection Items
        {
            get
            {
                // Only the active engine's items are returned; the inactive engines keep their own
                // copies.
                return _layout.Items;
            }
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets current LayoutType.
        /// </summary>
        [C1Description("C1DashboardLayout.LayoutType", "Gets or sets current LayoutType.")]
        [C1Category("Layout")]
        public LayoutType LayoutType
		{
		    get
		    {
		        return _layoutType;
		    }
		    set
		    {
                // Custom can't be assigned here; it is reached only through AttachToLayout. Once
                // it is set, the built-in engines can't be selected again.
                if (value == LayoutType.Custom || _layoutType == LayoutType.Custom)
                    return;

		        if (_layoutType != value)
		        {
		            // Runs while _layoutType still holds the old value, so Layouts inside still
		            // lists the built-ins.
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
        public DashboardOptions Options
        {
            get {
                // Created lazily. The constructor's CreateUtilVars call is the first use.
                return _options ?? (_options = new DashboardOptions(this));
            }
        }

        /// <summary>
        /// Gets C1DashboardLayout styles.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1DashboardLayout.Styles", "Gets C1DashboardLayout styles.")]
        [C1Category("Appearance")]
        public DashboardTheme Styles
        {
            // Null if the provider's current theme is not a DashboardTheme.
            get { return _themeProvider.CurrentTheme as DashboardTheme; }
        }

	    /// <exclude/>
        protected bool ShouldSerializeStyles()
        {
            // Styles are written by the designer only when the theme differs from its default.
            return !_themeProvider.CurrentTheme.IsDefault;
        }

	    /// <exclude/>
        protected void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        #endregion

        #region Events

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

		#endregion

		#region Public Methods

	    /// <summary>
	    /// Attaches the control to the specified layout.
	    /// </summary>
	    ///<param name="layout">The layout.</param>
	    public void AttachToLayout(ILayout layout)
	    {
	        // Attaching the engine that is already active does nothing.
	        if (_layout != layout)
	        {
                _layout = layout;
                // Options and theme are applied inside a BeginInit/EndInit pair before the engine
                // is parented and wired up.
                _layout.BeginInit();
	            _layout.UseOptions(Options);
	            _layout.UseTheme(Styles);
	            
                // From now on Layouts yields only this engine, so callbacks and the Id and Caption
                // accessors no longer reach the built-ins.
                _layoutType = LayoutType.Custom;

                // The previous engine's container is removed without Detach, so its items are not
                // handed to the new engine, unlike in CreateLayoutControl.
                Controls.Clear();
                
                _layout.SetParent(this, true);
	            _layout.SetDelegates(Add, Remove, Synchronize);
                _layout.EndInit();
	        }
	    }
		
        /// <summary>
        /// Saves the layout to file.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void SaveLayout(string fileName)
		{
            // File.Create overwrites an existing file of that name.
            using (var fileStream = System.IO.File.Create(fileName))
			{
                SaveLayout(fileStream);
			}
		}

        /// <summary>
        /// Saves the layout to a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void SaveLayout(System.IO.Stream stream)
		{
            // The service writes the layout of this control; during a drag the same call fills the
            // in-memory snapshots.
            _saveService.SaveLayout(stream);
		}

        /// <summary>
        /// Loads a layout from a file.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        public void LoadLayout(string fileName)
        {
            using (var fileStream = System.IO.File.OpenRead(fileName))
            {
                LoadLayout(fileStream);
            }
        }

        /// <summary>
        /// Loads a layout from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void LoadLayout(System.IO.Stream stream)
		{
            // Loading replaces the current arrangement; during a drag it is also how snapshots are
            // restored.
            _loadService.LoadLayout(stream);
		}

        /// <summary>
        /// Gets selected DashboardItem.
        /// </summary>
        /// <returns>Selected element.</returns>
	    public DashboardItem GetSelectedItem()
		{
            // Reads the selection of the active engine only.
            return Items.SelectedItem;
		}

        /// <summary>
        /// Maximizes the specified DashboardItem, i.e. makes it span the entire control area.
        /// </summary>
        /// <param name="item">Item to maximize.</param>
	    public void Maximize(DashboardItem item)
		{
            // A null item is ignored.
            if (item == null)
                return;

			// Any item that is already maximized is restored first, so only one item is maximized
			// at a time.
			Restore();
            _layout.Maximize(item.ItemContainer);
		}

        /// <summary>
        /// Restores maximized item.
        /// </summary>
	    public void Restore()
		{
            _layout.Restore();
		}

        /// <summary>
        /// Gets Id for ItemContainer instance.
        /// </summary>
        /// <param name="itemContainer">ItemContainer for which to fetch the value.</param>
        /// <returns>Id for ItemContainer instance.</returns>
        [C1Description("C1DashboardLayout.Id", "Gets or sets Id for ItemContainer instance.")]
        [C1Category("C1DashboardLayout")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetId(object itemContainer)
		{
            // The first engine that knows the container supplies the Id, prefixed with the
            // engine's full type name and a tilde. For example, an engine of type T returning "a1"
            // gives "T~a1".
            foreach (var layout in Layouts)
            {
                var id = layout.GetId(itemContainer);
                if (id != null)
                    return layout.GetType() + "~" + id;
            }
		    return null;
		}

        /// <summary>
        /// Sets Id for ItemContainer instance.
        /// </summary>
        /// <param name="itemContainer">The ItemContainer for which to set the value</param>
        /// <param name="id">Id to set.</param>
        public void SetId(object itemContainer, string id)
		{
		    // The id must not be null, because Split is called on it directly. "T~a1" splits into
		    // type "T" and id "a1", while "a1" alone leaves type null and id "a1". Any parts after
		    // the second are ignored.
		    string[] ids = id.Split('~');
		    string type = null;

            if (ids.Length > 1)
		    {
		        type = ids[0];
                id = ids[1];
		    }

            foreach (ILayout layout in Layouts)
            {
                // Because && binds tighter than ||, an engine matches either by its full type name
                // or by owning the container. Only the first match in Layouts receives the Id.
                if (type != null && type == layout.GetType().ToString() || layout.IsItemContainer(itemContainer))
                {
                    layout.SetId(itemContainer, id);
                    break;
                }
            }
		}

        /// <summary>
        /// Gets Caption for ItemContainer instance.
        /// </summary>
        /// <param name="itemContainer">ItemContainer for which to fetch the value.</param>
        /// <returns>Caption for ItemContainer instance.</returns>
        [C1Description("C1DashboardLayout.Caption", "Gets or sets Caption for ItemContainer instance.")]
        [C1Category("C1DashboardLayout")]
		public string GetCaption(object itemContainer)
		{
            foreach (var layout in Layouts)
            {
                // The first engine that returns properties for the container supplies the caption.
                var properties = layout.GetItemProperties(itemContainer);
                if (properties != null)
                    return properties.Caption;
            }
            return null;
		}

        /// <summary>
        /// Sets Caption for ItemContainer instance.
        /// </summary>
        /// <param name="itemContainer">The ItemContainer for which to set the value</param>
        /// <param name="caption">Caption to set.</param>
        public void SetCaption(object itemContainer, string caption)
		{
            // Every engine in Layouts is called, each with a new properties object in which only
            // Caption is filled.
            foreach (var layout in Layouts)
                layout.SetItemProperties(itemContainer, new ItemContainerProperties { Caption = caption });
		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox( this );
		}

		#endregion

        /// <summary>
        /// Invokes the <see cref="PaintHeader" /> event.
        /// </summary>
        /// <param name="args">The PaintHeaderEventArgs instance containing the event data.</param>
        public virtual void OnPaintHeader(HeaderPaintEventArgs args)
        {
            // Raised only when there is at least one subscriber.
            if (PaintHeader != null)
                PaintHeader(this, args);
        }

        #region Internal Properties
        /// <exclude />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get
            {
                // Always reported as Transparent. The setter discards the value, so the background
                // can be changed only through base.BackColor.
                return Color.Transparent;
            }
            set
            { }
        }

	    internal bool IsDesignMode
        {
            // Design mode is judged only by whether the control has a Site.
            get { return Site != null; }
        }


        /// <exclude />
        public override Rectangle DisplayRectangle
        {
            get {
                // While constructing or sited, the rectangle is inset 10 pixels on each side. For
                // example, a 500 by 300 base display rectangle gives (10, 10, 480, 280).
                return _creating || IsDesignMode ? 
                    new Rectangle(10, 10, base.DisplayRectangle.Width - 20, base.DisplayRectangle.Height - 20)
                    : ClientRectangle;
            }
        }

        /// <exclude />
        protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
		    // In design mode a diagonal hatched frame 15 pixels wide is drawn, centred on the
		    // client rectangle's edge.
		    if (IsDesignMode)
		        using (var b = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal, ForeColor, BackColor))
		            using (var p = new Pen(b, 15))
		                pevent.Graphics.DrawRectangle(p, ClientRectangle);
		}

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				// No context menu is ever exposed, and assigned values are discarded.
				return null;
			}
			set
			{
			}
		}
        #endregion

        #region Overrides
        /// <exclude />
        protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
            // The filter is registered for the whole UI thread, so it sees messages aimed at child
            // controls and the drag panel too, not just this control's window.
            Application.AddMessageFilter(_messageFilter = new MessageFilter(PreFilterMessage));
		}

        /// <exclude />

        protected override void OnHandleDestroyed(EventArgs e)
		{

			base.OnHandleDestroyed(e);
            Application.RemoveMessageFilter(_messageFilter);
		}

        /// <exclude />
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // Only the active engine receives the right-to-left setting.
            _layout.SetRightToLeft(RightToLeft);
        }

	    #region IDisposable
	    /// <exclude />
	    protected override void Dispose( bool disposing )
        {
	        if ( disposing )
	        {
	            if ( _themeProvider != null )
	            {
	                // The handler is detached before disposal so a late theme notification can't
	                // reach UpdateStyle on a disposed control.
	                _themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
	                _themeProvider.Dispose();
	                _themeProvider = null;
	            }
	        }

	        base.Dispose( disposing );
	    } 
	    #endregion
	    #endregion

        /// <summary>
        /// With a custom engine this returns a new one-element array. Otherwise it returns all
        /// three built-ins, inactive ones included, so callbacks and caption changes reach them
        /// too.
        /// </summary>
        private IList<C1.Win.Layout.ILayout> Layouts
        {
            get
            {
                if (LayoutType == LayoutType.Custom)
                    return new [] { _layout };
                return _layouts;
            }
        }

        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateStyle();
        }

        /// <summary>
        /// Copies the theme's Common margins and back color to this control, asks each engine in
        /// Layouts to restyle, then repaints the designer caption panel if one exists.
        /// </summary>
        private void UpdateStyle()
        {
            var commonStyle = (_themeProvider.CurrentTheme as DashboardTheme).Common;
            Margin = new Padding(commonStyle.Margins.Left, commonStyle.Margins.Top,
                        commonStyle.Margins.Right, commonStyle.Margins.Bottom);
            BackColor = commonStyle.BackColor;

            foreach (var layout in Layouts)
            {
                layout.UpdateStyle();
            }

            if (DesignerCaptionPanel != null)
                DesignerCaptionPanel.Invalidate(true);
        }


	    /// <summary>
	    /// Matches IMessageFilter.PreFilterMessage, including the ref parameter, so MessageFilter
	    /// can forward the message unchanged.
	    /// </summary>
	    delegate bool PreFilterMessageDalagate(ref Message m);

        /// <summary>
        /// Every path returns false, so no message is swallowed; the filter only watches. It
        /// handles mouse move, left button down and up, mouse leave, and character messages.
        /// </summary>
        internal bool PreFilterMessage(ref Message m)
        {
			var messages = new[] { 0x200 /* WM_MOUSEMOVE */, 0x201 /* WM_LBUTTONDOWN */, 0x202 /* WM_LBUTTONUP */, 0x102 /* WM_CHAR */,
                0x2A3 /* WM_MOUSELEAVE */ };
            if (!messages.Contains(m.Msg))
                return false;

            // Nothing is handled while the control is in design mode.
            if (DesignMode)
				return false;

			// Outside a drag, the loop climbs from the target window's control to this control, a
			// DragPanel, a Cue or a header element. During a drag the loop doesn't climb, so any
			// managed control under the message continues.
			var control = Control.FromHandle(m.HWnd);
            while (control != null && control != this && _utilVars.DraggedItemContainer == null && !(control is DragPanel) && !(control is Cue) && !Options.HeaderElements.Contains(control))
                control = control.Parent;

            // Null means the message belongs to a window outside this control; header elements
            // handle their own input.
            if (control == null || Options.HeaderElements.Contains(control))
                return false;

            // Uses the current cursor position, not the message parameters, converted to this
            // control's client coordinates.
            var pt = PointToClient(MousePosition);

            var isInControl = ClientRectangle.Contains(pt);
            // With shared drag state, CurrentInstance tells every control which one the cursor is
            // over.
            if (isInControl)
                _utilVars.CurrentInstance = this;

            // While a drag is in progress, only the instance currently under the cursor carries
            // on.
            if (_utilVars.DraggedItemContainer != null)
            {
                if (_utilVars.DraggedItemContainer == null || _utilVars.CurrentInstance != this)
                    return false;
            }

            if (_utilVars.DraggedItemContainer != null && _utilVars.CurrentInstance == this)
            {
                // The cursor left the control mid-drag. The placeholder snapshot is reloaded once,
                // with Updating set so the Add and Synchronize callbacks ignore the changes made
                // by loading.
                if (!isInControl)
                {
					if (!_layoutRestored)
					{
						Updating = true;
						
						var layout = _storedLayoutWithPlaceholder;
						if (layout != null)
						{
							// The stream is still positioned at the end after SaveLayout, so it is
							// rewound before loading.
							layout.Position = 0;
							LoadLayout(layout);
						}

						Updating = false;
						_layoutRestored = true;
					}
                }
                else
                {
                    // Coming back inside re-arms the one-time restore for the next exit.
                    _layoutRestored = false;
                }
            }
                
            // May be null when the point is over no container.
            _itemContainer = CurrentLayout.GetItemContainerOnPoint(pt);

            if (m.Msg == 512 /* WM_MOUSEMOVE */)
            {
                // Repeated moves with an unchanged screen position are dropped.
                if (_utilVars.PrevMouse == MousePosition)
                    return false;
                _utilVars.PrevMouse = MousePosition;

                return ProcessItemContainerAtPoint(_itemContainer, pt);
            }

            if (m.Msg == 513 /* WM_LBUTTONDOWN */)
            {
                _utilVars.LMouse = true;

                // The engine decides from the point whether a press starts a move, an edge or
                // corner resize, or nothing.
                _utilVars.CurrDragType = CurrentLayout.CanDrag(_itemContainer, pt);

                // The container's screen bounds and the mouse position at the press are the
                // baseline for every later drag or resize offset.
                _utilVars.LastRect = _utilVars.CurrDragType != DragType.None ? RectangleToScreen(CurrentLayout.GetBounds(_itemContainer)) : Rectangle.Empty;
                _utilVars.LastMouse = MousePosition;

                return false;
            }

            if (m.Msg == 514 /* WM_LBUTTONUP */)
            {
                _utilVars.LMouse = false;

                // Processed with LMouse already false, so the else branch of
                // ProcessItemContainerAtPoint drops any dragged item.
                ProcessItemContainerAtPoint(_itemContainer, pt);

                if (_utilVars.DraggedPanel.Image != null)
                    _utilVars.DraggedPanel.Image.Dispose();
                _utilVars.DraggedPanel.Image = null;
                _utilVars.DraggedPanel.Parent = null;
                _utilVars.DraggedPanel.Close();
                _utilVars.DraggedPanel.Dispose();

                return false;
            }

            if (m.Msg == 0x2A3 /* WM_MOUSELEAVE */)
            {
                return false;
            }

            // Only an Esc character (27) cancels a drag; other characters fall through.
            if (m.Msg == 258 /* WM_CHAR */ && (Int32)m.WParam == 27 /* KEY_ESC*/)
            {
                CancelDragPanel();
            }

            return false;
        }

        /// <summary>
        /// Holds Updating true for the whole call, so engine callbacks raised by its changes are
        /// ignored; the finally block clears it. It always returns false.
        /// </summary>
        internal bool ProcessItemContainerAtPoint(object itemContainer, Point pt)
        {
            try
            {
                Updating = true;
               
                var screenPt = PointToScreen(pt);

                if (_utilVars.LMouse)
                {
                    if (_utilVars.CurrDragType == DragType.Drag)
                    {
                        Cursor = Cursors.Hand;

                        // The panel keeps its offset from the cursor. For example, bounds at (100,
                        // 50), press at (120, 60) and mouse now at (150, 90) give a location of
                        // (130, 80).
                        var location = new Point(_utilVars.LastRect.X + screenPt.X - _utilVars.LastMouse.X,
                                                 _utilVars.LastRect.Y + screenPt.Y - _utilVars.LastMouse.Y);

                        // A null image means this is the first move of this drag, so the drag
                        // state and snapshots are set up now.
                        if (_utilVars.DraggedPanel.Image == null)
                        {
                            _utilVars.DraggedItemContainer = itemContainer;
                            _utilVars.DraggedId = CurrentLayout.GetId(itemContainer);
                            if (_utilVars.CurrDragType == DragType.Drag && _utilVars.DraggedPanel.Image == null)
                            {
                                // This snapshot is taken before the placeholder exists, so a
                                // cancel restores the layout exactly as it was before the drag.
                                SaveLayout(_storedLayout = new System.IO.MemoryStream());
                                _layoutRestored = false;

                                // horisontal drag - set placeholder
                                CurrentLayout.DeselectItemContainer(itemContainer);
                                CurrentLayout.SetPlaceholderAt(itemContainer, pt);
                                // Saved after the placeholder is set; this is the state reloaded
                                // when the cursor leaves the control.
                                SaveLayout(_storedLayoutWithPlaceholder = new System.IO.MemoryStream());

                                // The floating panel shows the engine's image of the container at
                                // its original size.
                                _utilVars.DraggedPanel = new DragPanel(this)
                                     {
                                         Image = CurrentLayout.GetFace(itemContainer),
                                         Location = location,
                                         Size = _utilVars.LastRect.Size
                                     };
                                _utilVars.DraggedPanel.Show(this);
                                // DragOrigin marks the instance that currently holds the dragged
                                // item.
                                _utilVars.DragOrigin = this;
                            }
                            _lastItemContainer = itemContainer;
                        }
                        else
                            _utilVars.DraggedPanel.Location = location;


                        // Reached when the cursor is over a different container or over empty
                        // space.
                        if (itemContainer != _utilVars.DraggedItemContainer)
                        {
                            // Only possible with shared drag state: the drag began in another
                            // control, so the item is moved into this one.
                            if (_utilVars.DragOrigin != null && _utilVars.DragOrigin != this)
                            {
                                _utilVars.DragOrigin.Updating = true;

                                _utilVars.DraggedPanel.SwappingPlaceholders = true;

                                // create web part in new instance
                                var draggedId = CurrentLayout.FindItemContainer(_utilVars.DraggedId) != null
                                                    ? Guid.NewGuid().ToString()
                                                    : _utilVars.DraggedId;

                                // The new container takes the dragged one's bounds, contents and
                                // properties. A placeholder is then set for it, and also for the
                                // container under the cursor if there is one.
                                var newItemContainer = CurrentLayout.CreateItemContainer(draggedId);
                                CurrentLayout.SetBounds(newItemContainer, CurrentLayout.GetBounds(_utilVars.DraggedItemContainer), DragType.Drag);
                                CurrentLayout.PopulateItemContainer(draggedId, _utilVars.DraggedItemContainer);
                                CurrentLayout.SetItemProperties(newItemContainer, _utilVars.DragOrigin.CurrentLayout.GetItemProperties(_utilVars.DraggedItemContainer));
                                CurrentLayout.SetPlaceholderAt(newItemContainer, pt);
                                if (itemContainer != null)
                                    CurrentLayout.SetPlaceholderAt(itemContainer, pt);

                                _utilVars.DraggedItemContainer = newItemContainer;
                                // The item is removed from every engine of the origin control, not
                                // only its active one.
                                foreach (var layout in _utilVars.DragOrigin.Layouts)
                                    layout.RemoveItemContainer(_utilVars.DraggedId);
                                _utilVars.DraggedId = draggedId;

                                _utilVars.DraggedPanel.SwappingPlaceholders = false;

                                // This control now owns the drag, so later moves and the final
                                // drop act here.
                                _utilVars.DragOrigin = this;
                                _utilVars.DragOrigin.Updating = false;
                            }
                            else
                            {
                                // set placeholder at "itemContainer"
                                CurrentLayout.SetPlaceholderAt(itemContainer, pt);
                            }
                        }

                        _lastItemContainer = itemContainer;
                        return false;
                    }

                    if (_utilVars.CurrDragType != DragType.None)
                    {
                        // Resizing changes only Width and Height of the press-time bounds; X and Y
                        // stay put, and the drag type goes to SetBounds. For example,
                        // ResizeBottom|ResizeRight on 200 by 100 with the mouse moved by (+30,
                        // +20) gives 230 by 120.
                        var rect = _utilVars.LastRect;
                        if ((_utilVars.CurrDragType & DragType.ResizeTop) == DragType.ResizeTop)
                            rect.Height += (_utilVars.LastMouse.Y - screenPt.Y);
                        if ((_utilVars.CurrDragType & DragType.ResizeBottom) == DragType.ResizeBottom)
                            rect.Height += (screenPt.Y - _utilVars.LastMouse.Y);
                        if ((_utilVars.CurrDragType & DragType.ResizeLeft) == DragType.ResizeLeft)
                            rect.Width += (_utilVars.LastMouse.X - screenPt.X);
                        if ((_utilVars.CurrDragType & DragType.ResizeRight) == DragType.ResizeRight)
                            rect.Width += (screenPt.X - _utilVars.LastMouse.X);

                        // Targets _lastItemContainer because the cursor may already be outside the
                        // container being resized.
                        CurrentLayout.SetBounds(_lastItemContainer, RectangleToClient(rect), _utilVars.CurrDragType);

                        return false;
                    }
                }
                else
                {
                    // do not handle "über setting positions
                    if (_utilVars.DraggedItemContainer != null)
                    {
                        // set dragged item container in last layout - and kill the instance
                        if (_utilVars.DragOrigin != null && _utilVars.DragOrigin != this)
                            _utilVars.DragOrigin.CurrentLayout.SetPlaceholderAt(_utilVars.DraggedItemContainer, pt);
                        else
                            CurrentLayout.SetPlaceholderAt(_utilVars.DraggedItemContainer, pt);
                        _utilVars.DraggedItemContainer = null;

                        _storedLayout = null;
                    }

                    // Hover feedback: corner combinations are checked before single edges. For
                    // example, ResizeTop|ResizeLeft gives SizeNWSE, and ResizeLeft alone gives
                    // SizeWE.
                    var dragType = CurrentLayout.CanDrag(itemContainer, pt);

                    Cursor cursor;
                    if (dragType == DragType.Drag)
                        cursor = Cursors.Hand;

                    else if ((dragType & (DragType.ResizeTop | DragType.ResizeLeft)) == (DragType.ResizeTop | DragType.ResizeLeft))
                        cursor = Cursors.SizeNWSE;
                    else if ((dragType & (DragType.ResizeBottom | DragType.ResizeRight)) == (DragType.ResizeBottom | DragType.ResizeRight))
                        cursor = Cursors.SizeNWSE;
                    else if ((dragType & (DragType.ResizeBottom | DragType.ResizeLeft)) == (DragType.ResizeBottom | DragType.ResizeLeft))
                        cursor = Cursors.SizeNESW;
                    else if ((dragType & (DragType.ResizeTop | DragType.ResizeRight)) == (DragType.ResizeTop | DragType.ResizeRight))
                        cursor = Cursors.SizeNESW;

                    else if (dragType == DragType.ResizeBottom ||
                             dragType == DragType.ResizeTop)
                        cursor = Cursors.SizeNS;

                    else if (dragType == DragType.ResizeLeft ||
                             dragType == DragType.ResizeRight)
                        cursor = Cursors.SizeWE;

                    else
                        cursor = Cursors.Default;
                    
                    // Assigned only on change, so moves with the same cursor shape don't reset it.
                    if (Cursor != cursor)
                        Cursor = cursor;
                }
                
                // ...code bellow handles item containers

                if (itemContainer == null || itemContainer != _lastItemContainer)
                {
                    if (_lastItemContainer != null)
                        CurrentLayout.DeselectItemContainer(_lastItemContainer);

                    _lastItemContainer = itemContainer;
                    return false;
                }

                // Selection and the event happen only on hover without the button. Because of the
                // check above, selection needs a second consecutive message over the same
                // container.
                if (!_utilVars.LMouse)
                {
                    CurrentLayout.SelectItemContainer(itemContainer);
                    OnItemContainerSelected(EventArgs.Empty);
                }

                _lastItemContainer = itemContainer;
                return false;
            }
            finally
            {
                Updating = false;
            }
        }

        /// <summary>
        /// Restores any maximized item, detaches the contents from the old engine and attaches them
        /// to the new one, so items carry over when LayoutType changes. Any type other than Split,
        /// Grid or Flow leaves _layout null with no child control.
        /// </summary>
        private void CreateLayoutControl(LayoutType layoutType)
        {
            var oldLayout = CurrentLayout;
            Dictionary<string, System.Collections.ICollection> contents = null;

            if (oldLayout != null)
            {
                oldLayout.Restore();
                contents = oldLayout.Detach();
            }

            Controls.Clear();

            _layout = layoutType == LayoutType.Split ? _splitLayout :
                        layoutType == LayoutType.Grid ? _gridLayout :
                        layoutType == LayoutType.Flow ? _flowLayout : (ILayout)null;
            
            if (_layout == null)
                return;

            _layout.Attach(contents);
            // Cleared again after Attach, just before the new engine's container is parented.
            Controls.Clear();
            _layout.SetParent(this, false);
            UpdateDesignerCaptionPanel();
        }


	    #region Utils

        /// <summary>
        /// Mirrors a container created in one engine into all the others. The guard flags stop the
        /// mirrored creations from calling back into Add during load, initialisation or another
        /// update.
        /// </summary>
        private void Add(ILayout sender, string id)
        {
            if (Undoing || Initializing || Updating)
                return;
            Updating = true;

            foreach (var layout in Layouts )
			{
                if (layout != sender)
                    layout.CreateItemContainer(id);
			}

            Updating = false;
        }

        private void Remove(ILayout sender, string id)
        {
        }

        /// <summary>
        /// Copies the sender's properties, and a new id when it differs, to the containers with
        /// oldId in the other engines. For example, oldId "a" and newId "b" renames "a" to "b"
        /// everywhere. The same guard flags prevent re-entry.
        /// </summary>
        private void Synchronize(ILayout sender, string oldId, string newId = null)
        {
            if (Undoing || Initializing || Updating)
                return;
            Updating = true;

            var properties = sender.GetItemProperties(sender.FindItemContainer(oldId));
            foreach (var layout in Layouts)
            {
                if (layout != sender)
                {
                    var ic = layout.FindItemContainer(oldId);
                    if (ic != null)
                    {
                        if (newId != null && oldId != newId)
                            layout.SetId(ic, newId);
                        layout.SetItemProperties(ic, properties);
                    }
                }
            }

            Updating = false;
        }

	    /// <exclude />
		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeOptions()
        {
            // Options are written by the designer only when the options object reports a
            // non-default state.
            return Options.ShouldSerialize();
        }

        #endregion

        #region Events

        /// <exclude />
        protected virtual void OnItemContainerSelected(EventArgs args)
        {
            if (ItemContainerSelected != null)
                ItemContainerSelected(this, args);
        }

        /// <exclude />
        protected virtual void OnItemContainerAction(ItemContainerActionEventArgs args)
        {
            if (ItemContainerAction != null)
                ItemContainerAction(this, args);
        }

        /// <summary>
        /// Wraps the item and action in event args and raises ItemContainerAction through the
        /// overridable method.
        /// </summary>
        internal void RaiseItemContainerAction(DashboardItem dashboardItem, ItemContainerActions action)
        {
            OnItemContainerAction(new ItemContainerActionEventArgs
            {
                DashboardItem = dashboardItem,
                Action = action
            });
        }

        #endregion

        /// <summary>
        /// With GlobalDrag on, the control uses the shared static instance, calling Assign with its
        /// current state. Otherwise it uses a new UtilVars, calling Assign with the shared one.
        /// Reading Options here creates it on first use.
        /// </summary>
        internal void CreateUtilVars()
        {
            _utilVars = Options.GlobalDrag ? _staticUtilVars.Assign(_utilVars) : new UtilVars().Assign(_staticUtilVars);
        }

        #region Designer caption panel

        private DesignerCaptionPanel _designerCaptionPanel;

        internal DesignerCaptionPanel DesignerCaptionPanel
        {
            [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
            get { return _designerCaptionPanel; }
            [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
            set { _designerCaptionPanel = value; }
        }

        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
        internal void CreateDesignerCaptionPanel()
        {
            DesignerCaptionPanel = new DesignerCaptionPanel(this);
        }

        internal void UpdateDesignerCaptionPanel()
        {
            // Does nothing until CreateDesignerCaptionPanel has run, or while another update is in
            // progress.
            if (DesignerCaptionPanel == null || Updating)
                return;
            Updating = true;

            DesignerCaptionPanel.Parent = this;
            DesignerCaptionPanel.Controls.Clear();

            // Header elements are added from last to first into the caption panel.
            for (int i = Options.HeaderElements.Count - 1; i >= 0; i--)
            {
                DesignerCaptionPanel.Controls.Add(Options.HeaderElements[i]);
            }
            Updating = false;
        }
        #endregion

        private bool _undoing;

        internal bool Undoing
        {
            [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
            get { return _undoing; }
            [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
            set { _undoing = value; }
        }

        /// <summary>
        /// Set between BeginInit and EndInit; while true, Add and Synchronize ignore engine
        /// callbacks.
        /// </summary>
        internal bool Initializing { get; set; }
        internal bool Updating { get; set; }

        
        /// <summary>
        /// Cancels a drag by simulating a button release, then reloading the pre-drag snapshot.
        /// Ignored while Updating is set.
        /// </summary>
        internal void CancelDragPanel()
        {
            if (Updating)
                return;

            // Captured first because the simulated release clears _storedLayout when it drops the
            // item.
            var layout = _storedLayout;

            var message = new Message
            {
                HWnd = Handle,
                Msg = 514 /* WM_LBUTTONUP */
            };
            // Goes through the same handler as a real release, which drops the item and closes the
            // drag panel.
            PreFilterMessage(ref message);

            if (layout != null)
            {
                // The snapshot stream is rewound before loading.
                layout.Position = 0L;
                LoadLayout(layout);
            }
        }

        internal ILayout CurrentLayout
        {
            get { return _layout; }
        }

        internal List<ILayout> GetLayouts()
        {
            // Always the three built-in engines, even when a custom engine is attached.
            return _layouts;
        }

        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
        internal void InitializeNew()
        {
            // Refreshes the caption panel, then lets each engine in Layouts set up its starting
            // content.
            UpdateDesignerCaptionPanel();
            foreach (var layout in Layouts)
            {
                layout.InitializeNew();
            }
        }

        internal void UseOptions()
        {
            // Reapplies the current options to every engine in Layouts, then refreshes the caption
            // panel.
            foreach (var layout in Layouts)
                layout.UseOptions(Options);
            UpdateDesignerCaptionPanel();
        }

        #region IExtenderProvider methods
        bool IExtenderProvider.CanExtend(object extendee)
        {
            // Id and Caption are offered only for objects that some engine in Layouts treats as an
            // item container.
            foreach (var layout in Layouts)
            {
                if (layout.IsItemContainer(extendee))
                    return true;
            }

            return false;
        }

        #endregion

        #region ISupportInitialize Members
        void ISupportInitialize.BeginInit()
        {
            // Set before the engines begin initialising, so the callbacks they raise while loading
            // are ignored.
            Initializing = true;
			
			foreach (var layout in Layouts)
			{
			    layout.BeginInit();
			}
        }

        void ISupportInitialize.EndInit()
        {
			foreach (var layout in Layouts)
			{
                layout.EndInit();
			    // Options and theme are reapplied after each engine ends initialisation, because
			    // loaded values may have replaced them.
			    layout.UseOptions(Options);
			    layout.UseTheme(Styles);
			}
            UpdateDesignerCaptionPanel();
            Initializing = false;
        }
        #endregion
        #region IC1ThemeControl members
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            ((SplitLayout)_splitLayout).ThemeChanged(newTheme);
            // The split engine receives the new theme first, then the provider applies it, which
            // triggers UpdateStyle through PropertyChanged.
            _themeProvider.ApplyTheme(newTheme);
        }

        #endregion

        /// <summary>
        /// Adapts the control's PreFilterMessage to IMessageFilter by holding it as a delegate.
        /// </summary>
        private class MessageFilter : IMessageFilter
        {
            private event PreFilterMessageDalagate _PreFilterMessage;

            public MessageFilter(PreFilterMessageDalagate preFilterMessage)
            {
                _PreFilterMessage = preFilterMessage;
            }

            #region Implementation of IMessageFilter

            public bool PreFilterMessage(ref Message m)
            {
                // Forwards the message by reference, so the control's return value decides for the
                // filter.
                return _PreFilterMessage(ref m);
            }

            #endregion
        }
    }
}
