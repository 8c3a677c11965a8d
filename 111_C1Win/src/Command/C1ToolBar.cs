using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Layout;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;

using C1.Win.Command.Localization;
using C1.Win.Themes.Shared;
using C1.Win.SuperTooltip;

namespace C1.Win.Command
{
    #region ** class C1ToolBar

	/// <summary>
	/// Represents the Windows control for a toolbar that supports user customization.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <b>Notes for inheritors:</b> When inheriting from <see cref="C1ToolBar"/>, use <see cref="OnButtonLookHorzChanged"/>,
	/// <see cref="OnButtonLookVertChanged"/>, <see cref="OnButtonLookEnforceHorzChanged"/>, <see cref="OnButtonLookEnforceVertChanged"/>,
	/// <see cref="OnButtonLayoutHorzChanged"/>, <see cref="OnButtonLayoutVertChanged"/>, <see cref="OnButtonAlignChanged"/>, <see cref="OnButtonWidthChanged"/>,
	/// <see cref="OnMinButtonSizeChanged"/>, <see cref="OnCustomizeButtonChanged"/>, <see cref="OnBorderChanged"/>, <see cref="OnToolBarStyleChanged"/>,
	/// <see cref="OnHorizontalChanged"/>, <see cref="OnWrapChanged"/>, <see cref="OnWrapTextChanged"/>, <see cref="OnShowToolTipsChanged"/>
	/// to raise toolbar events and override empty implementation of these virtual method to react when particular property is changed.
	/// </para>
	/// </remarks>
	[Designer("C1.Win.Command.Design.C1ToolBarDesigner")]
    [DesignerCategory("Form")]
    [ToolboxBitmap(typeof(C1.Win.Command.C1ToolBar), "C1ToolBar.png")]
    [C1Description("C1ToolBar", "Creates a default or drop-down style toolbar with one or more buttons.")]
    public class C1ToolBar : Control, IC1ThemeControl, IC1ThemeControlEx, IBarInternal, ICalviNixBar, IC1StyledControl, ISupportSuperTooltip, IFlagsUpdateValidatorHost, IBandItem
    {
        #region ** fields
        private Color _foreHiColor = Color.Empty;
        private Color _backHiColor = Color.Empty;
        private ButtonLayoutEnum _buttonLayoutVert = ButtonLayoutEnum.TextBelow;
        private bool _movable = true;
        private bool _autoSize = true;
        private StringAlignment _buttonAlign = StringAlignment.Center;
        private bool _closeMoreOnItemClick = true;
        private Color _backColor = Color.Empty;
        private CustomizeOptionsFlags _customizeOptions = CustomizeOptionsFlags.AllowAll;

        private bool _useThemes;
        private object _theme;
        private CalviNixThemeProxy _themeProxy;
        private Font _themedFont;
        private bool _locationAutoChanging;
        private Point? _oldLocation;
        private Point? _manualLocation;

        private IFlagsUpdateValidator _uvCustomizeOptions;
        #endregion

        #region ** ctor and dtor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolBar"/> class.
		/// </summary>
		public C1ToolBar()
		{
			ProviderInfo.Validate(typeof(C1ToolBar),this);

            Initialize();
        }

        internal C1ToolBar(bool licensed)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The bar paints itself completely, double buffered, with a transparent back color
            // allowed.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // The add-in and the link collections must exist before the style descriptor is
            // created, because creating it reads the links.
            _barAddIn = new ToolBarAddIn(this);
            _visibleLinks = new C1VisibleLinks(this);
            _commandLinks = new CalviNixLinks(this);

            ((IC1StyledControl)this).RecreateStyleDescriptor();

            _border = new C1Border(this);


            // Toolbars never take focus. TabStop and TabIndex are also hidden with setters that do
            // nothing.
            base.TabStop = false;
            // The base control stays transparent so that painting is done by the add-in through
            // the style descriptor. The BackColor property here is stored separately.
            base.BackColor = Color.Transparent;

            // The validator must be created before anything sets CustomizeOptions, because the
            // setter calls it without a null check.
            _uvCustomizeOptions = FlagsConverter.NewUpdateValidator(this, "CustomizeOptions");
        }

		/// <summary>
		/// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Teardown order: the descriptor is released, then form handlers, holder and parent
			// subscriptions, and finally any popup still open for this bar. Otherwise events could
			// reach a disposed control.
			if(disposing)
			{
                if (_styleDescriptor != null)
                {
                    _styleDescriptor.Dispose();
                }
                _styleDescriptor = null;

                UnplugEvents();

                if (_commandHolder != null)
                {
                    _commandHolder.InitComplete -= new EventHandler(OnInitComplete);
                }
                if (_parent != null)
                {
                    _parent.Resize -= new EventHandler(FormResizedHandler);
                    _parent.Layout -= new LayoutEventHandler(FormLayoutHandler);
                }
                // If this bar is in the active popup stack, closing everything keeps the stack
                // from holding a disposed bar.
                if (CalviNixStack.CurrentStack.Contains(this))
                {
                    BarAddIn.PopDownAll(false);
                }
            }
			base.Dispose( disposing );
        }

		///<summary>
		///Returns the accessibility object for this control.
		///</summary>
		///<returns>The accessibility object for this control.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ToolBarAccessibleObject(this);
		}

        #endregion

        #region ** IBarInternal members

        C1VisibleLinks IBarInternal.VisibleLinks
        {
            get { return _visibleLinks; }
        }

        /// <summary>
        /// Gets the control that owns the style information.
        /// </summary>
        Control IC1StyledControl.Control
        {
            get { return this; }
        }

        C1VisibleLinks IBarInternal.MoreLinks
        {
            get { return _barAddIn.MoreLinks; }
        }

        CalviNixHolder IBarInternal.CommandHolder
        {
            get { return _commandHolder; }
        }

        /// <summary>
        /// Gets the font used to draw links on this bar.
        /// </summary>
        Font IC1StyledControl.Font
        {
            get { return this.Font; }
        }

        /// <summary>
        /// Gets the foreground color used to draw links on this bar.
        /// </summary>
        Color IC1StyledControl.ForeColor
        {
            get { return this.ForeColor; }
        }

        /// <summary>
        /// Gets the highlighted background color used to draw links on this bar.
        /// </summary>
        Color IC1StyledControl.BackHiColor
        {
            get { return this.BackHiColor; }
        }

        /// <summary>
        /// Gets the highlighted foreground color used to draw links on this bar.
        /// </summary>
        Color IC1StyledControl.ForeHiColor
        {
            get { return this.ForeHiColor; }
        }

        bool ICalviNixBar.BarLikeMenu
        {
            get { return this.ToolBarStyle == ToolBarStyleEnum.DropDownMenu; }
        }

        ISite IBarInternal.Site
        {
            get { return this.Site; }
        }

        /// <summary>
        /// Layout is skipped at run time until a holder is assigned. The designer allows it without
        /// one.
        /// </summary>
        void IBarInternal.Refresh()
        {
            //to avoid errors during ctrl initialization
            if (this.CommandHolder == null && !DesignMode) return;

            _barAddIn.OnLayout();
            Invalidate();
        }

        void IBarInternal.Invalidate()
        {
            this.Invalidate();
        }

        void IBarInternal.Invalidate(Rectangle r)
        {
            this.Invalidate(r);
        }

        bool IBarInternal.FilterAccessKeys
        {
            get { return true; }
        }

        void IBarInternal.PopUp(IBarInternal parent, CalviNixLink cl)
        {
            if (_barAddIn != null)
                _barAddIn.OnPopUp(parent, cl);
        }

        void IBarInternal.PopDown(bool restoreActive)
        {
            if (_barAddIn != null)
                _barAddIn.OnPopDown(restoreActive);
        }

        Form _form;
        /// <summary>
        /// Lazily resolves the owning form. It re-resolves whenever the cached form is missing or
        /// disposed, and moves the Resize, Layout and Deactivate subscriptions to the new form, so
        /// handlers are never left attached to a dead form.
        /// </summary>
        Form IBarInternal.MasterForm
        {
            get
            {
                if (_form == null || _form.IsDisposed)
                {
                    UnplugEvents();
                    _form = FindForm();
                    if (_form != null)
                    {
                        PlugEvents();
                    }
                }
                return _form;
            }
            set
            {
                // Events are moved only on a real change, so setting the same form twice does not
                // double-subscribe.
                if (_form != value)
                {
                    UnplugEvents();
                    _form = value;
                    if (_form != null)
                    {
                        PlugEvents();
                    }
                }
            }
        }

        Control IBarInternal.MasterParent
        {
            get
            {
                Control ctrl = ((IBarInternal)this).MasterForm;
                if (ctrl != null) return ctrl;

                // Without a form, the topmost ancestor serves as the master parent.
                for (ctrl = this; ctrl.Parent != null; ctrl = ctrl.Parent) ;

                return ctrl;
            }
        }

        void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
        {
            // A DockingTabDragger is not treated as a master form, so holder and form stay
            // unchanged while a bar is dragged through one.
            if (f is DockingTabDragger) return;

            this.CommandHolder = h;
            ((IBarInternal)this).MasterForm = f;

            // A layout pass is forced so the bar takes the new holder's styles and the form's size
            // at once.
            OnLayout(new LayoutEventArgs(f, string.Empty));
        }

        Form IBarInternal.MenuForm
        {
            get { return this.Parent as FloatingForm; }
        }

        /// <summary>
        /// Returns the nearest ancestor that is a container control, or null if there is none.
        /// </summary>
        IContainerControl IBarInternal.ActivationMaster
        {
            get
            {
                for (Control parent = this.Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is IContainerControl)
                    {
                        return parent as IContainerControl;
                    }
                }
                return null;
            }
        }

        bool IBarInternal.ContainsScreenPoint(Point p)
        {
            // The visible part of the bar is its screen rectangle clipped by every ancestor's
            // client area, so a point hidden by an ancestor does not hit.
            Rectangle r = RectangleToScreen(ClientRectangle);
            for (Control parent = this.Parent; parent != null; parent = parent.Parent)
            {
                Rectangle r0 = parent.RectangleToScreen(parent.ClientRectangle);
                r.Intersect(r0);
            }

            return r.Contains(p);
        }

        bool IBarInternal.ContainsScreenPoint(Point p, out Control ctrl)
        {
            bool ret = ((IBarInternal)this).ContainsScreenPoint(p);
            ctrl = null;
            if (ret)
            {
                // Reports the first hosted child whose client area contains the point. Children
                // are not clipped against each other.
                foreach (Control child in this.Controls)
                {
                    if (child.ClientRectangle.Contains(child.PointToClient(p)))
                    {
                        ctrl = child;
                        break;
                    }
                }
            }
            return ret;
        }

        VisualStyleDescriptor IC1StyledControl.StyleDescriptor
        {
            get { return _styleDescriptor; }
        }

        void IC1StyledControl.StyleDescriptorChanged()
        {
            this.Invalidate();
        }

        BarAddIn IBarInternal.BarAddIn
        {
            get { return _barAddIn; }
        }

        IBarInternal IBarInternal.ParentBar
        {
            get { return null; }
        }

        IBarInternal IBarInternal.TopBar
        {
            get { return this; }
        }

        CalviNixLink IBarInternal.ParentLink
        {
            get { return null; }
        }

        void IBarInternal.QueryCommandsStatus()
        {
            foreach (CalviNixLink cl in CommandLinks)
            {
                // Empty slots in the collection are skipped. A link is assumed to always have a
                // command.
                if (cl != null)
                {
                    cl.Command.StateQuery();
                }
            }
        }

        bool IBarInternal.DesignMode
        {
            get { return DesignMode; }
        }

        bool IBarInternal.CustomizeMode
        {
            get { return _barAddIn.CustMode; }
            set
            {
                _barAddIn.CustMode = value;
                Refresh();
            }
        }

        bool IBarInternal.AllowDragDrop
        {
            get { return AllowDrop; }
        }

        void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
        {
            if (_measureLinkEvent != null)
                _measureLinkEvent(sender, e);
        }

        void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
        {
            if (_drawLinkEvent != null)
                _drawLinkEvent(sender, e);
        }

        void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
        {
            if (_drawBarEvent != null)
                _drawBarEvent(sender, e);
        }

        void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
        {
            if (_layoutLinkEvent != null)
                _layoutLinkEvent(sender, e);
        }

        bool IBarInternal.HideNonRecentLinks
        {
            // Toolbars never hide links that are not recent. Setting the value does nothing.
            get { return false; }
            set { ; }
        }

        void IC1StyledControl.RecreateStyleDescriptor()
        {
            ((IBarInternal)this).CommandLinks.SetMeasureFlag(false);
            if (_styleDescriptor != null)
            {
                _styleDescriptor.Dispose();
            }
            _styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
            _styleDescriptor.Reset();
        }

        void IBarInternal.ClearExtension()
        {
            _barAddIn.ClearExtension();
        }
        #endregion

        #region ** ICalviNixBar members
        bool ICalviNixBar.Horizontal
        {
            get { return _barAddIn.Horizontal; }
        }

        bool ICalviNixBar.BarIsParked
        {
            get { return _barAddIn.BarIsParked; }
        }

        int ICalviNixBar.DefaultItemSize
        {
            get { return _barAddIn.ItemSize; }
        }

        StringFormat ICalviNixBar.TextFormat
        {
            get { return _barAddIn.TextFormat; }
        }

        StringFormat ICalviNixBar.ShortcutFormat
        {
            // The shortcut alignment follows RightToLeft.
            get { return (RightToLeft == RightToLeft.No) ? BarAddIn.s_menuShortcutFormat : BarAddIn.s_menuShortcutFormatR; }
        }

        int ICalviNixBar.PaddingH
        {
            get { return _barAddIn.PaddingH; }
        }

        int ICalviNixBar.PaddingV
        {
            get { return _barAddIn.PaddingV; }
        }

        CommandBarRenderer ICalviNixBar.Renderer
        {
            // A new renderer is created on every access.
            get { return new CommandBarRenderer(); }
        }
        #endregion

        #region ** IFlagsUpdateValidatorHost

        /// <summary>
        /// Only CustomizeOptions has a flags validator, so propertyName is not checked.
        /// </summary>
        IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
        {
            return _uvCustomizeOptions;
        }

        #endregion

        void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
        {
            if (_currentLinkChangedEvent != null)
                _currentLinkChangedEvent(this, e);
        }

        #region events

        #region ** event Reset
        /// <summary>
        /// Occurs when Reset command from Customize dialog is clicked.
        /// </summary>
        [C1Description("C1ToolBar.Reset", "Event fired when Reset command from Customize dialog is clicked.")]
        public event EventHandler Reset
        {
            add { _resetEvent += value; }
            remove { _resetEvent -= value; }
        }
        private EventHandler _resetEvent;
        #endregion

        #region ** event ButtonLookHorzChanged
        /// <summary>
        /// Occurs when the value of the ButtonLookHors property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonLookHorzChanged", "Occurs when the value of the ButtonLookHors property changes.")]
        public event EventHandler ButtonLookHorzChanged
        {
            add { _buttonLookHorzChangedEvent += value; }
            remove { _buttonLookHorzChangedEvent -= value; }
        }
        private EventHandler _buttonLookHorzChangedEvent;
        #endregion

        #region ** event ButtonLookVertChanged
        /// <summary>
        /// Occurs when the value of the ButtonLookVert property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonLookVertChanged", "Occurs when the value of the ButtonLookVert property changes.")]
        public event EventHandler ButtonLookVertChanged
        {
            add { _buttonLookVertChangedEvent += value; }
            remove { _buttonLookVertChangedEvent -= value; }
        }
        private EventHandler _buttonLookVertChangedEvent;
        #endregion

        #region ** event ButtonLookEnforceHorzChanged
        /// <summary>
        /// Occurs when the value of the ButtonLookEnforceHors property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonLookEnforceHorzChanged", "Occurs when the value of the ButtonLookEnforceHors property changes.")]
        public event EventHandler ButtonLookEnforceHorzChanged
        {
            add { _buttonLookEnforceHorzChangedEvent += value; }
            remove { _buttonLookEnforceHorzChangedEvent -= value; }
        }
        private EventHandler _buttonLookEnforceHorzChangedEvent;
        #endregion

        #region ** event ButtonLookEnforceVertChanged
        /// <summary>
        /// Occurs when the value of the ButtonLookEnforceVert property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonLookEnforceVertChanged", "Occurs when the value of the ButtonLookEnforceVert property changes.")]
        public event EventHandler ButtonLookEnforceVertChanged
        {
            add { _buttonLookEnforceVertChangedEvent += value; }
            remove { _buttonLookEnforceVertChangedEvent -= value; }
        }
        private EventHandler _buttonLookEnforceVertChangedEvent;
        #endregion

        #region ** event ButtonLayoutHorzChanged
        /// <summary>
        /// Occurs when the value of the ButtonLayoutHors property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonLayoutHorzChanged", "Occurs when the value of the ButtonLayoutHors property changes.")]
        public event EventHandler ButtonLayoutHorzChanged
        {
            add { _buttonLayoutHorzChangedEvent += value; }
            remove { _buttonLayoutHorzChangedEvent -= value; }
        }
        private EventHandler _buttonLayoutHorzChangedEvent;

        #endregion

        #region ** event ButtonLayoutVertChanged
        /// <summary>
        /// Occurs when the value of the ButtonLayoutVert property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonLayoutVertChanged", "Occurs when the value of the ButtonLayoutVert property changes.")]
        public event EventHandler ButtonLayoutVertChanged
        {
            add { _buttonLayoutVertChangedEvent += value; }
            remove { _buttonLayoutVertChangedEvent -= value; }
        }
        private EventHandler _buttonLayoutVertChangedEvent;

        #endregion

        #region ** event ButtonAlignChanged
        /// <summary>
        /// Occurs when the value of the ButtonAlign property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonAlignChanged", "Occurs when the value of the ButtonAlign property changes.")]
        public event EventHandler ButtonAlignChanged
        {
            add { _buttonAlignChangedEvent += value; }
            remove { _buttonAlignChangedEvent -= value; }
        }
        private EventHandler _buttonAlignChangedEvent;
        #endregion

        #region ** event ButtonWidthChanged
        /// <summary>
        /// Occurs when the value of the ButtonWidth property changes.
        /// </summary>
        [C1Description("C1ToolBar.ButtonWidthChanged", "Occurs when the value of the ButtonWidth property changes.")]
        public event EventHandler ButtonWidthChanged
        {
            add { _buttonWidthChangedEvent += value; }
            remove { _buttonWidthChangedEvent -= value; }
        }
        private EventHandler _buttonWidthChangedEvent;
        #endregion

        #region ** event MinButtonSizeChanged
        /// <summary>
        /// Occurs when the value of the MinButtonSize property changes.
        /// </summary>
        [C1Description("C1ToolBar.MinButtonSizeChanged", "Occurs when the value of the MinButtonSize property changes.")]
        public event EventHandler MinButtonSizeChanged
        {
            add { _minButtonSizeChangedEvent += value; }
            remove { _minButtonSizeChangedEvent -= value; }
        }
        private EventHandler _minButtonSizeChangedEvent;
        #endregion

        #region ** event CustomizeButtonChanged
        /// <summary>
        /// Occurs when the value of the CustomizeButton property changes.
        /// </summary>
        [C1Description("C1ToolBar.CustomizeButtonChanged", "Occurs when the value of the CustomizeButton property changes.")]
        public event EventHandler CustomizeButtonChanged
        {
            add { _customizeButtonChangedEvent += value; }
            remove { _customizeButtonChangedEvent -= value; }
        }
        private EventHandler _customizeButtonChangedEvent;
        #endregion

        #region ** event BorderChanged
        /// <summary>
        /// Occurs when the value of the Border property changes.
        /// </summary>
        [C1Description("C1ToolBar.BorderChanged", "Occurs when the value of the Border property changes.")]
        public event EventHandler BorderChanged
        {
            add { _borderChangedEvent += value; }
            remove { _borderChangedEvent -= value; }
        }
        private EventHandler _borderChangedEvent;
        #endregion

        #region ** event ToolBarStyleChanged
        /// <summary>
        /// Occurs when the value of the ToolBarStyle property changes.
        /// </summary>
        [C1Description("C1ToolBar.ToolBarStyleChanged", "Occurs when the value of the ToolBarStyle property changes.")]
        public event EventHandler ToolBarStyleChanged
        {
            add { _toolBarStyleChangedEvent += value; }
            remove { _toolBarStyleChangedEvent -= value; }
        }
        private EventHandler _toolBarStyleChangedEvent;
        #endregion

        #region ** event HorizontalChanged
        /// <summary>
        /// Occurs when the value of the Horizontal property changes.
        /// </summary>
        [C1Description("C1ToolBar.HorizontalChanged", "Occurs when the value of the Horizontal property changes.")]
        public event EventHandler HorizontalChanged
        {
            add { _horizontalChangedEvent += value; }
            remove { _horizontalChangedEvent -= value; }
        }
        private EventHandler _horizontalChangedEvent;
        #endregion

        #region ** event ShowToolTipsChanged
		/// <summary>
		/// Occurs when the value of the ShowToolTips property changes.
		/// </summary>
		[C1Description("C1ToolBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged
		{
			add { _showToolTipsChangedEvent += value; }
			remove { _showToolTipsChangedEvent -= value; }
		}
		private EventHandler _showToolTipsChangedEvent;
        #endregion

        #region ** event BackHiColorChanged
		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description("C1ToolBar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged
		{
			add { _backHiColorChangedEvent += value; }
			remove { _backHiColorChangedEvent -= value; }
		}
		private EventHandler _backHiColorChangedEvent;
        #endregion

        #region ** event ForeHiColorChanged
		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description("C1ToolBar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged
		{
			add { _foreHiColorChangedEvent += value; }
			remove { _foreHiColorChangedEvent -= value; }
		}
		private EventHandler _foreHiColorChangedEvent;

        #endregion

        #region ** event MeasureLink
        /// <summary>
		/// Occurs when an owner drawn link needs to be measured.
		/// </summary>
		[C1Description("C1ToolBar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink
		{
			add { _measureLinkEvent += value; }
			remove { _measureLinkEvent -= value; }
		}
        private MeasureLinkEventHandler _measureLinkEvent;

        #endregion

        #region ** event LayoutLink
        /// <summary>
		/// Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.
		/// </summary>
		[C1Description("C1ToolBar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink
		{
			add { _layoutLinkEvent += value; }
			remove { _layoutLinkEvent -= value; }
		}
        private LayoutLinkEventHandler _layoutLinkEvent;
        #endregion

        #region ** event DrawLink
        /// <summary>
		/// Occurs when an owner drawn link needs to be drawn.
		/// </summary>
		[C1Description("C1ToolBar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink
		{
			add { _drawLinkEvent += value; }
			remove { _drawLinkEvent -= value; }
		}
        private DrawLinkEventHandler _drawLinkEvent;

        #endregion

        #region ** event DrawBar
        /// <summary>
		/// Occurs when an owner drawn menu or toolbar needs to be drawn.
		/// </summary>
		[C1Description("C1ToolBar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar
		{
			add { _drawBarEvent += value; }
			remove { _drawBarEvent -= value; }
		}
        private DrawBarEventHandler _drawBarEvent;

        #endregion

        #region ** event MeasureFloatingCaption
		/// <summary>
        /// Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.
		/// </summary>
		[C1Description("C1ToolBar.MeasureFloatingCaption", "Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.")]
		public event MeasureFloatingCaptionEventHandler MeasureFloatingCaption
		{
			add { _measureFloatingCaptionEvent += value; }
			remove { _measureFloatingCaptionEvent -= value; }
		}
		private MeasureFloatingCaptionEventHandler _measureFloatingCaptionEvent;
        #endregion

        #region ** event DrawFloatingCaption
		/// <summary>
		/// Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.
		/// </summary>
		[C1Description("C1ToolBar.DrawFloatingCaption", "Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.")]
		public event DrawFloatingCaptionEventHandler DrawFloatingCaption
		{
			add { _drawFloatingCaptionEvent += value; }
			remove { _drawFloatingCaptionEvent -= value; }
		}
		private DrawFloatingCaptionEventHandler _drawFloatingCaptionEvent;
        #endregion

        #region ** event CurrentLinkChanged
        /// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description("C1ToolBar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { _currentLinkChangedEvent += value; }
			remove { _currentLinkChangedEvent -= value; }
		}
		private CommandLinkEventHandler _currentLinkChangedEvent;
        #endregion

        #region ** event WrapChanged
		/// <summary>
		/// Occurs when the value of the Wrap property changes.
		/// </summary>
		[C1Description("C1ToolBar.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged
		{
			add { _wrapChangedEvent += value; }
			remove { _wrapChangedEvent -= value; }
		}
		private EventHandler _wrapChangedEvent;
        #endregion

        #region ** event WrapTextChanged
		/// <summary>
		/// Occurs when the value of the WrapText property changes.
		/// </summary>
		[C1Description("C1ToolBar.WrapTextChanged", "Occurs when the value of the WrapText property changes.")]
		public event EventHandler WrapTextChanged
		{
			add { _wrapTextChangedEvent += value; }
			remove { _wrapTextChangedEvent -= value; }
		}
        private EventHandler _wrapTextChangedEvent;

        #endregion
        #endregion

		#region ** interface with ToolBarAddIn

		/// <summary>
		/// Callers must run UnplugEvents first. The flags are ORed in, and calling this twice would
		/// attach each handler twice.
		/// </summary>
		private void PlugEvents()
		{
            _form.Resize += new EventHandler(FormResizedHandler);
            _form.Layout += new LayoutEventHandler(FormLayoutHandler);

            _eventFlags |= EventFlags.Resize | EventFlags.Layout;

            // Popups are closed on form deactivation only at run time. In the designer the form
            // deactivates constantly.
            if (!DesignMode)
            {
                _form.Deactivate += new EventHandler(FormDeactivateHandler);
                _eventFlags |= EventFlags.Deactivate;
            }
        }

        /// <summary>
        /// Each handler is removed only if its flag shows it was added. Deactivate is skipped in
        /// design mode, so removing it blindly would not match what PlugEvents did. The flags are
        /// cleared even when there is no form.
        /// </summary>
        private void UnplugEvents()
        {
            if (_form != null)
            {
                if ((_eventFlags & EventFlags.Resize) != 0)
                {
                    _form.Resize -= new EventHandler(FormResizedHandler);
                }
                if ((_eventFlags & EventFlags.Layout) != 0)
                {
                    _form.Layout -= new LayoutEventHandler(FormLayoutHandler);
                }
                if ((_eventFlags & EventFlags.Deactivate) != 0)
                {
                    _form.Deactivate -= new EventHandler(FormDeactivateHandler);
                }
            }
            _eventFlags = EventFlags.None;
        }

		/// <summary>
		/// Deactivation closes all open popups, unless the stack is empty, is itself switching the
		/// active window, or the mouse is over one of the stacked bars. That last case covers
		/// clicks moving focus into a popup window.
		/// </summary>
		private void FormDeactivateHandler(object sender, EventArgs e)
		{
			if (CalviNixStack.CurrentStack.IsEmpty || CalviNixStack.CurrentStack.ChangingActiveState) return;

            Point p = MousePosition;
            foreach (IBarInternal bar in CalviNixStack.CurrentStack)
            {
                if (bar.ContainsScreenPoint(p)) return;
            }

            BarAddIn.PopDownAll(true);
        }

        private void FormResizedHandler(object sender, EventArgs e)
        {
            DoFormLayout();
        }

        private void FormLayoutHandler(object sender, LayoutEventArgs e)
        {
            DoFormLayout();
        }

        /// <summary>
        /// Layout is skipped while the form, or its MDI parent, is minimized. At that time the
        /// client sizes collapse and would shrink the bar.
        /// </summary>
        private void DoFormLayout()
        {
            Form f = FindForm();
            if (f != null && f.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (f != null && f.MdiParent != null && f.MdiParent.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (AutoSize && Parent != null)
            {
                Size sz = Parent.ClientSize;
                // Inside a CalviNixDock the available space is the dock's own parent, because the
                // dock sizes to its bars and cannot serve as the constraint.
                if (Parent is CalviNixDock && Parent.Parent != null)
                {
                    sz = Parent.Parent.ClientSize;
                }
                // A zero width or height is not a real layout pass (for example during creation),
                // so it is ignored rather than collapsing the bar.
                if (sz.Width > 0 && sz.Height > 0)
                {
                    // This flags the pass as triggered by the form, so the add-in can tell it
                    // apart from the bar's own layout requests.
                    _barAddIn.InFormLayout = true;
                    _barAddIn.OnLayout();
                }
            }
        }

		/// <summary>
		/// Raises the <see cref="Control.DockChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/>that contains the event data.</param>
        protected override void OnDockChanged(EventArgs e)
        {
            // A docked bar cannot autosize or be dragged. The values are set through
            // TypeDescriptor so that the designer records the change and other property logic
            // runs.
            if (Dock != DockStyle.None)
            {
                TypeDescriptor.GetProperties(this)["AutoSize"].SetValue(this, false);
                TypeDescriptor.GetProperties(this)["Movable"].SetValue(this, false);
            }

            this.CommandLinks.SetMeasureFlag(false);

            // Size the docked side at once to the parent's client area, so that measuring, which
            // has just been invalidated, uses the final extent instead of the old autosized one.
            if (Parent != null && Dock != DockStyle.None)
            {
                switch (Dock)
                {
                    case DockStyle.Left:
                    case DockStyle.Right:
                        // Left and Right docking stretch the height, Top and Bottom stretch the
                        // width, and Fill takes the whole client area starting at the origin.
                        Height = Parent.ClientRectangle.Height;
                        break;
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        Width = Parent.ClientRectangle.Width;
                        break;
                    case DockStyle.Fill:
                        this.SetBounds(0 , 0 , Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
                        break;
                }
            }

            base.OnDockChanged(e);
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself first. If no holder can be found yet, it
        /// rehooks on the current topmost ancestor, so the search is repeated each time the
        /// ancestor chain grows until a holder turns up.
        /// </summary>
        private void _onAncestorParentChanged(object sender, EventArgs e)
        {
            ((Control)sender).ParentChanged -= _onAncestorParentChanged;

            if (this.CommandHolder == null)
            {
                this.CommandHolder = BarAddIn.ProvideHolder(this);

                if (this.CommandHolder == null)
                {
                    Control h = null;
                    // Walk up to the topmost ancestor. Only that ancestor's ParentChanged can
                    // signal that the chain has become attached to something that may supply a
                    // holder.
                    for (Control c = sender as Control; c != null; c = c.Parent)
                    {
                        h = c;
                    }
                    if (h != null)
                    {
                        h.ParentChanged += _onAncestorParentChanged;
                    }
                }
            }
        }

		/// <summary>
		/// Handles ParentChanged event.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
            base.OnParentChanged(e);
            // A holder is looked up only while none is set. When the parent chain cannot supply
            // one yet, the search is deferred to _onAncestorParentChanged.
            if (this.CommandHolder == null && this.Parent != null)
            {
                this.CommandHolder = BarAddIn.ProvideHolder(this.Parent);
                if (this.CommandHolder == null)
                {
                    this.Parent.ParentChanged += _onAncestorParentChanged;
                }
            }

            // Detach the size and layout handlers from the previous parent. The handlers are
            // unsubscribed through new delegate instances, which compare equal to the ones added,
            // and any exception here is swallowed so reparenting always continues.
            if (_parent != null)
            {
                try
                {
                    _parent.Resize -= new EventHandler(FormResizedHandler);
                    _parent.Layout -= new LayoutEventHandler(FormLayoutHandler);
                }
                catch {}
            }
            _parent = this.Parent;
            this.CommandLinks.SetMeasureFlag(false);
            if (_parent != null)
            {
                _parent.Resize += new EventHandler(FormResizedHandler);
                _parent.Layout += new LayoutEventHandler(FormLayoutHandler);

                if (_styleDescriptor != null)
                {
                    _styleDescriptor.Reset();
                }

                // A customize button is allowed only in a CalviNixDock or a FloatingForm,
                // matching CanBeCustomizable. Moving the bar anywhere else clears the field
                // silently, without raising CustomizeButtonChanged.
                if (!(Parent is CalviNixDock) && !(Parent is FloatingForm))
                {
                    if (_customizeButton)
                    {
                        _customizeButton = false;
                    }
                }
            }
            _barAddIn.OnParentChanged(e);
        }

        Control _parent;

        private void ResetStyleProperties()
        {
            ResetBackColor();
            ResetForeColor();
            ResetBackHiColor();
            ResetForeHiColor();
            // The background image is cleared together with the colors, so style defaults apply
            // completely.
            BackgroundImage = null;
        }

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            _barAddIn.OnPaint(e);
        }

		/// <summary>
		/// Raises the <see cref="Control.ControlAdded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ControlEventArgs"/> that contains the event data.</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Any change to the hosted controls can change link sizes, so every measure is
            // invalidated before layout.
            this.CommandLinks.SetMeasureFlag(false);
            base.OnControlAdded(e);

            // With a renderer that paints a solid background, a transparent hosted control would
            // show the wrong color behind it, so it is given the bar's back color.
            if (e.Control.BackColor == Color.Transparent && ((ICalviNixBar)this).Renderer.SolidBackgound)
            {
                e.Control.BackColor = this.BackColor;
            }
        }

		/// <summary>
		/// Raises the <see cref="Control.ControlRemoved"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ControlEventArgs"/> that contains the event data.</param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            this.CommandLinks.SetMeasureFlag(false);
            base.OnControlRemoved(e);
        }

		/// <summary>
		/// Raises the <see cref="Control.Layout"/> event.
		/// </summary>
		/// <param name="e">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // The links are arranged before the base layout event, so handlers see the final
            // positions.
            _barAddIn.OnLayout();
            base.OnLayout(e);
        }

		/// <summary>
		/// Raises the <see cref="Control.LocationChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // While a band arranges bars, the location change is automatic and must not overwrite
            // the user's last chosen position kept in _oldLocation.
            if (!_locationAutoChanging)
                _oldLocation = this.Location;

            // Only autosized bars depend on their position, for example for wrapping against the
            // parent edge, so only they relayout after a move.
            if (_autoSize)
            {
                _barAddIn.OnLayout();
            }
        }

        /// <summary>
        /// A band brackets its own repositioning with LocationChanging and LocationChanged, so
        /// OnLocationChanged can ignore those moves.
        /// </summary>
        void IBandItem.LocationChanging()
        {
            _locationAutoChanging = true;
        }

        void IBandItem.LocationChanged()
        {
            _locationAutoChanging = false;
        }

        void IBandItem.SetLocation(Point location)
        {
            Location = location;
        }

        internal void LocationAutoChanging()
        {
            _locationAutoChanging = true;
        }

        internal void LocationAutoChanged()
        {
            _locationAutoChanging = false;
        }

        internal Point OldLocation
        {
            get
            {
                // Before any recorded move, the current location stands in as the old one.
                return (_oldLocation == null) ? this.Location : _oldLocation.Value;
            }
            set
            {
                _oldLocation = value;
            }
        }

		/// <summary>
		/// Raises the <see cref="Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            CommandLinks.SetMeasureFlag(false);
            _barAddIn.OnLayout();
        }

        /// <summary>
        /// Raises the <see cref="Control.SystemColorsChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);

            if (_styleDescriptor != null)
            {
                _styleDescriptor.Reset();
            }
            _barAddIn.StyleDescriptorChanged();
        }

        /// <summary>
        /// Initializes the <see cref="Control"/> used on a form.
        /// </summary>
		protected override void InitLayout()
		{
			// Form events are attached here if MasterForm was never resolved. UnplugEvents runs
			// first so that flags from an earlier form cannot make removal calls fail to match.
			if (_form == null)
			{
                UnplugEvents();
				_form = FindForm();
				if (_form != null)
                {
					this.PlugEvents();
				}
			}
			_barAddIn.OnInitLayout();
			base.InitLayout();
        }

        #region ** Mouse events

		/// <summary>
		/// Raises the <see cref="Control.MouseEnter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
        {
            // All mouse input is ignored in the designer, where the designer drives selection.
            // Base events are raised only at run time.
            if (!DesignMode)
            {
                _barAddIn.OnMouseEnter(e);
                base.OnMouseEnter(e);
            }
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                _barAddIn.OnMouseMove(e);
                base.OnMouseMove(e);
            }
        }

		/// <summary>
		/// Raises the <see cref="Control.MouseHover"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseHover(EventArgs e)
        {
            if (!DesignMode)
            {
                _barAddIn.OnMouseHover(e);
                base.OnMouseHover(e);
            }
        }

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                _barAddIn.OnMouseDown(e);
                base.OnMouseDown(e);
            }
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                _barAddIn.OnMouseUp(e);
                base.OnMouseUp(e);
            }
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseWheel"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!DesignMode)
            {
                _barAddIn.OnMouseWheel(e);
                base.OnMouseWheel(e);
            }
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
        {
            if (!DesignMode)
            {
                _barAddIn.OnMouseLeave(e);
                base.OnMouseLeave(e);
            }
		}

		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
        }

		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            if (_styleDescriptor != null)
            {
                _styleDescriptor.Reset();
            }
            base.OnBackgroundImageLayoutChanged(e);
        }

        #endregion

        #region ** Background and Foreground color event handlers

		/// <summary>
		/// Raises the <see cref="Control.BackColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            if (_styleDescriptor != null)
            {
                _styleDescriptor.Reset();
            }

            // The parent repaints as well, because the bar's transparent base shows the parent
            // through it.
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }

		/// <summary>
		/// Raises the <see cref="Control.ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
        }

        #endregion

        #region ** Visible event handlers

		/// <summary>
		/// Raises the VisibleChanged event after the Visible property value of the control has changed.
		/// </summary>
		/// <param name="value">The new <see cref="System.Windows.Forms.Control.Visible" /> property value of the control. </param>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);

            _barAddIn.OnSetVisibleCore(value);
        }
        #endregion

        #region ** Text event handlers

		/// <summary>
		/// Raises the <see cref="Control.TextChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // The caption of a floating bar is drawn by its floating parent, which must repaint to
            // show the new text.
            if (Floating)
            {
                Parent.Invalidate();
            }
        }

        #endregion

        #region ** Cursor event handlers

        bool _cursorLock;

		/// <summary>
		/// Raises the <see cref="Control.CursorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnCursorChanged(EventArgs e)
        {
            // A cursor change inherited from the parent must not be stored as the bar's own
            // default cursor. OnParentCursorChanged sets the lock, and the lock is released after
            // one change.
            if (!_cursorLock)
            {
                _barAddIn.StoreDefaultCursor();
            }
            base.OnCursorChanged(e);
            _cursorLock = false;
        }

		/// <summary>
		/// Raises the <see cref="Control.ParentCursorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnParentCursorChanged(EventArgs e)
        {
            _cursorLock = true;
            base.OnParentCursorChanged(e);
        }

        #endregion

        #region ** RightToLeft event handler

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            this.CommandLinks.SetMeasureFlag(false);
            _barAddIn.OnLayout();
            Invalidate();
            base.OnRightToLeftChanged(e);
        }

        #endregion
		#endregion

        #region ** C1ToolBar properties

        #region ** Hide some base members

        /// <summary>
        /// Gets or sets a value indicating whether the control can respond to user interaction.
        /// The value is always false in this version, because the toolbar itself cannot be used to move the focus in the application.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public new bool TabStop
        {
            get { return false; }
            set { ; }
        }

        /// <summary>
        /// Gets or sets the tab order of the control. The value is always 0 in this version.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(0)]
        public new int TabIndex
        {
            get { return 0; }
            set { ; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control should hide the first delimiter.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ToolBar.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
        [DefaultValue(false)]
        public bool HideFirstDelimiter
        {
            get { return _hideFirstDelimiter; }
            set { _hideFirstDelimiter = value; }
        }

        bool _hideFirstDelimiter = false;

        #endregion

        #region ** Theming

        [Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        internal object Theme
        {
            get { return _theme; }
        }

        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }

        CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }

        void ResetThemedFont()
        {
            if (Equals(Font, _themedFont))
            {
                _themedFont = null;
                ResetFont();
            }
            else
            {
                _themedFont = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            _theme = theme;

            if (theme == null)
            {
                ResetTheme();
            }
            else
            {
                _themeProxy = new CalviNixThemeProxy(theme);
                _useThemes = true;

                // The theme's font is applied only when the theme defines one. Otherwise any
                // previously themed font is withdrawn.
                if (ThemeReader.HasFontValue(_themeProxy, "CalviNix\\C1ToolBar\\Font"))
                {
                    // Font and _themedFont hold the same instance, which lets ShouldSerializeFont
                    // treat this font as not set by the user.
                    Font = _themedFont = _themeProxy.GetFont("CalviNix\\C1ToolBar\\Font");
                }
                else
                {
                    ResetThemedFont();
                }
            }
            ((IC1StyledControl)this).RecreateStyleDescriptor();

            // Theme changes are passed on to drop-down menus so that their popups match the bar.
            for (int i = this.CommandLinks.Count - 1; i >= 0; i--)
            {
                CalviNixLink cl = this.CommandLinks[i];
                if (cl.Command != null && cl.Command is CalviNixMenu) // pass the ThemeChanged message onto CalviNixMenu
                {
                    ((CalviNixMenu)cl.Command).ThemeChanged(theme);
                }
            }

            this._barAddIn.SetTheme(theme);

            Invalidate();
        }

        void ResetTheme()
        {
            ResetThemedFont();
            _themeProxy = null;
            _useThemes = false;
        }
        #endregion

		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
        public override Font Font
        {
            get
            {
                return _font ?? base.Font;
            }
            set
            {
                // Changes are detected by value equality. Assigning an equal font raises no event
                // and does not remeasure.
                if (!Equals(_font, value))
                {
                    _font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the font value.
        /// </summary>
        public override void ResetFont()
        {
            base.ResetFont();

            // After a reset the font falls back to the themed font while a theme is active,
            // otherwise to the inherited base font (null means inherit).
            this.Font = _useThemes ? _themedFont : null;
        }

		/// <summary>
		/// Determines whether <see cref="Font"/> property should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the property should be serialized, <c>false</c> otherwise.</returns>
        protected bool ShouldSerializeFont()
        {
            // With a theme, only a font that differs from the themed one counts as user-set and is
            // serialized.
            return _useThemes ? !Equals(_font, _themedFont) : _font != null;
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        public new Color BackColor
        {
            // The lookup order is: explicit color, then the style descriptor default, then the
            // system color. The same order applies to BackHiColor and ForeHiColor.
            get
            {
                if (!_backColor.IsEmpty)
                {
                    return _backColor;
                }
                else if (_styleDescriptor != null)
                {
                    return _styleDescriptor.DefaultBackColor;
                }
                else
                {
                    return SystemColors.Control;
                }
            }
            set
            {
                // The base BackColor stays Transparent, set in Initialize, and this color is kept
                // separately. The event is raised without checking for equality.
                _backColor = value;
                OnBackColorChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
        public void ResetBackColor()
        {
            // The reset does not raise BackColorChanged. The descriptor is reset so that it picks
            // up the default again.
            _backColor = Color.Empty;
            _styleDescriptor?.Reset();
        }

		/// <summary>
		/// Determines whether the <see cref="BackColor"/> property should be serialized.
		/// </summary>
		/// <returns><c>True</c> if the property should be serialized, <c>false</c> otherwise.</returns>
        protected bool ShouldSerializeBackColor()
        {
            return !_backColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the background color of the highlighted item.
        /// </summary>
		[C1Category("Appearance"),
		C1Description("C1ToolBar.BackHiColor", "Gets or sets the background color of the highlighted item."),
        Browsable(true)]
        public Color BackHiColor
        {
            get
            {
                if (!_backHiColor.IsEmpty)
                {
                    return _backHiColor;
                }
                else if (_styleDescriptor != null)
                {
                    return _styleDescriptor.DefaultBackHiColor;
                }
                else
                {
                    return SystemColors.Highlight;
                }
            }
            set
            {
                if (_backHiColor != value)
                {
                    _backHiColor = value;
                    OnBackHiColorChanged(EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Resets the <see cref="BackHiColor"/> property to its default value.
		/// </summary>
        protected void ResetBackHiColor()
        {
            _backHiColor = Color.Empty;
        }

		/// <summary>
		/// Determines whether the <see cref="BackHiColor"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeBackHiColor()
        {
            return !_backHiColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the text color of the highlighted item.
        /// </summary>
		[C1Category("Appearance"),
		C1Description("C1ToolBar.ForeHiColor", "Gets or sets the text color of the highlighted item."),
        Browsable(true)]
        public Color ForeHiColor
        {
            get
            {
                if (!_foreHiColor.IsEmpty)
                {
                    return _foreHiColor;
                }
                else if (_styleDescriptor != null)
                {
                    return _styleDescriptor.DefaultForeHiColor;
                }
                else
                {
                    return SystemColors.HighlightText;
                }
            }
            set
            {
                if (_foreHiColor != value)
                {
                    _foreHiColor = value;
                    OnForeHiColorChanged(EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Resets the <see cref="ForeHiColor"/> property to its default value.
		/// </summary>
        protected void ResetForeHiColor()
        {
            _foreHiColor = Color.Empty;
        }

		/// <summary>
		/// Determines whether the <see cref="ForeHiColor"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeForeHiColor()
        {
            return !_foreHiColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the <see cref="CalviNixHolder"/> that the toolbar represents.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public CalviNixHolder CommandHolder
        {
            get { return _commandHolder; }
            set
            {
                if (value != _commandHolder)
                {
                    if (_commandHolder != null)
                    {
                        // If the new holder is already contained in the current holder, keep the
                        // current one. A nested holder found later, for example by parent-change
                        // lookups, must not replace the outer holder this bar is wired to.
                        if (value != null && _commandHolder.ContainsInHolder(value))
                        {
                            return;
                        }
                        // Unhook from the old holder before switching. Otherwise a stale holder's
                        // InitComplete would still reinitialise this bar.
                        _commandHolder.InitComplete -= new EventHandler(OnInitComplete);
                    }

                    _commandHolder = value;
                    ((IC1StyledControl)this).RecreateStyleDescriptor();

                    if (_commandHolder != null)
                    {
                        _commandHolder.InitComplete += new EventHandler(OnInitComplete);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the toolbar is floating.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ToolBar.Floating", "Indicates whether the toolbar is floating.")]
		public bool Floating
		{
			get { return _barAddIn.Floating; }
		}

		/// <summary>
		/// Gets or sets the orientation of the toolbar.
		/// </summary>
        [C1Category("Layout"),
        C1Description("C1ToolBar.Horizontal", "Gets or sets the orientation of the toolbar.")]
        [Browsable(true), DefaultValue(true)]
        public bool Horizontal
        {
            get
            {
                return _barAddIn.Horizontal;
            }

            set
            {
                if (_barAddIn.Horizontal != value)
                {
                	_barAddIn.Horizontal = value;
                    CheckStyle();
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnHorizontalChanged(EventArgs.Empty);
				}
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the toolbar can be moved by the user.
        /// </summary>
        [C1Category("Layout"),
        C1Description("C1ToolBar.Movable", "Gets or sets the value indicating whether the toolbar can be moved by the user."),
        RefreshProperties(RefreshProperties.All)]
        public bool Movable
        {
            // At run time the bar is reported as not movable while its parent is disabled. The
            // getter assumes Parent is not null whenever IsDrawDragger is true, which that
            // property guarantees through its CalviNixDock check.
            get { return DesignMode ? IsDrawDragger : (IsDrawDragger && Parent.Enabled); }
			set
			{
                bool oldState = IsDrawDragger;

				_movable = value;

                CheckStyle();

				// Movable and docking exclude each other: turning on movability undocks the bar
				// through the designer-visible Dock property. The check reads the effective
				// Movable, not the raw value assigned.
				if(Movable)
				{
					TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
				}

                // Refresh only when the drag grip appears or disappears, the only visual effect of
                // this property.
                if (oldState != IsDrawDragger)
                {
                    ((IBarInternal)this).Refresh();
                }
            }
        }

        /// <summary>
        /// Resets the <see cref="Movable"/> property to its default value.
        /// </summary>
        protected internal void ResetMovable()
        {
            _movable = true;
        }

        /// <summary>
        /// Determines whether the <see cref="Movable"/> property should be serialized.
        /// </summary>
        /// <returns><c>True</c> if the property should be serialized, <c>false</c> otherwise.</returns>
        protected internal bool ShouldSerializeMovable()
        {
            return !_movable;
        }

        internal bool IsDrawDragger
        {
            get
            {
                // The grip is drawn only when movable inside a CalviNixDock. At run time the bar
                // must also be undocked and belong to a Form, so bars hosted in a plain control
                // tree get no grip.
                return DesignMode ?
                    (_movable && Parent is CalviNixDock) :
                    (_movable && Parent is CalviNixDock && Dock == DockStyle.None && ((IBarInternal)this).MasterParent is Form);
            }
        }

        /// <summary>
        /// Gets or sets the layout of the buttons when the toolbar is horizontal.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ButtonLayoutHorz", "Gets or sets the layout of the buttons when the toolbar is horizontal."),
        DefaultValue(ButtonLayoutEnum.TextOnRight)]
        public ButtonLayoutEnum ButtonLayoutHorz
        {
            get { return _buttonLayoutHorz; }
            set
            {
                if (_buttonLayoutHorz != value)
                {
                    _buttonLayoutHorz = value;
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnButtonLayoutHorzChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout of the buttons when the toolbar is vertical.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ButtonLayoutVert", "Gets or sets the layout of the buttons when the toolbar is vertical."),
        DefaultValue(ButtonLayoutEnum.TextBelow)]
        public ButtonLayoutEnum ButtonLayoutVert
        {
            get { return _buttonLayoutVert; }
            set
            {
                if (_buttonLayoutVert != value)
                {
                    _buttonLayoutVert = value;
                    this.CheckStyle();
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnButtonLayoutVertChanged(EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the default look of the buttons when the toolbar is horizontal.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ButtonLookHorz", "Gets or sets the default look of the buttons when the toolbar is horizontal."),
        DefaultValue(ButtonLookFlags.Default)]
        public ButtonLookFlags ButtonLookHorz
        {
            get { return _buttonLookHorz; }
            set
            {
                if (_buttonLookHorz != value)
                {
                    _buttonLookHorz = value;
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnButtonLookHorzChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the default look of the buttons when the toolbar is vertical.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ButtonLookVert", "Gets or sets the default look of the buttons when the toolbar is vertical."),
        DefaultValue(ButtonLookFlags.Default)]
        public ButtonLookFlags ButtonLookVert
        {
            get { return _buttonLookVert; }
            set
            {
                if (_buttonLookVert != value)
                {
                    _buttonLookVert = value;
                    this.CheckStyle();
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnButtonLookVertChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum size (width and height) of button in toolbar.
        /// </summary>
        [C1Category("Appearance"),
        C1Description("C1ToolBar.MinButtonSize", "Gets or sets the minimum size (width and height) of button in toolbar."),
        DefaultValue(24)]
        public int MinButtonSize
        {
            get { return _barAddIn.MinButtonSize; }
            set
            {
                if (_barAddIn.MinButtonSize != value)
                {
                    _barAddIn.MinButtonSize = value;
                    // The add-in may clamp or reject the value, so read it back and raise the
                    // change only if the stored value really equals what was asked for. Otherwise
                    // listeners would hear of a change that did not happen.
                    if (_barAddIn.MinButtonSize == value)
                    {
                        this.CommandLinks.SetMeasureFlag(false);
                        ((IBarInternal)this).Refresh();
                        OnMinButtonSizeChanged(EventArgs.Empty);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).
        /// </summary>
        [C1Category("Layout"),
        C1Description("C1ToolBar.ButtonWidth", "Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized)."),
        DefaultValue(0)]
        public int ButtonWidth
        {
            get { return _barAddIn.ButtonWidth; }
            set
            {
                if (_barAddIn.ButtonWidth != value)
                {
                    _barAddIn.ButtonWidth = value;
                    // Same read-back check as MinButtonSize: the add-in may refuse or adjust the
                    // width, and the measure reset and event are skipped unless the requested
                    // value was kept.
                    if (value == _barAddIn.ButtonWidth)
                    {
                        this.CommandLinks.SetMeasureFlag(false);
                        ((IBarInternal)this).Refresh();
                        OnButtonWidthChanged(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of customize button.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.CustomizeButton", "Gets or sets the visibility of customize button."),
        DefaultValue(false)]
        public bool CustomizeButton
        {
            get { return _customizeButton; }
            set
            {
                if (_customizeButton != value)
                {
                    // Enabling fails with an exception when the current parent cannot host
                    // customization. Disabling is always accepted.
                    if (value && !CanBeCustomizable())
                    {
                        throw new CalviNixException(Strings.OnlyDockedBarsCustomizable);
                    }
                    _customizeButton = value;
                    CheckStyle();

                    ((IBarInternal)this).Refresh();
                    OnCustomizeButtonChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Determines whether this command bar support customize option.
        /// </summary>
        /// <returns><c>True</c> if the bar can be customized, <c>false</c> otherwise.</returns>
        internal bool CanBeCustomizable()
        {
            // A bar with no parent counts as customizable, so the property can be set before the
            // bar is placed. Reparenting later may clear it again.
            return Parent == null || Parent is CalviNixDock || Parent is FloatingForm;
        }

        /// <summary>
        /// Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ButtonLookEnforceHorz", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz."),
        DefaultValue(false)]
        public bool ButtonLookEnforceHorz
        {
            get { return _buttonLookEnforceHorz; }
            set
            {
                if (_buttonLookEnforceHorz != value)
                {
                    _buttonLookEnforceHorz = value;
                    ((IBarInternal)this).Refresh();
                    OnButtonLookEnforceHorzChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ButtonLookEnforceVert", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert."),
        DefaultValue(false)]
        public bool ButtonLookEnforceVert
        {
            get { return _buttonLookEnforceVert; }
            set
            {
                if (_buttonLookEnforceVert != value)
                {
                    _buttonLookEnforceVert = value;
                    ((IBarInternal)this).Refresh();
                    OnButtonLookEnforceVertChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="C1.Win.Command.CalviNixLink"/> upon which this toolbar is based.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.CommandLinks", "Gets the collection of commandlinks."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CalviNixLinks CommandLinks
        {
            get
            {
                return _commandLinks;
            }
        }

        internal C1VisibleLinks VisibleLinks
        {
            get { return _visibleLinks; }
        }

        /// <summary>
        /// Gets the effective layout of the buttons.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ButtonLayoutEnum ButtonLayoutCurrent
        {
            get
            {
                return Horizontal ? _buttonLayoutHorz : _buttonLayoutVert;
            }
        }

        /// <summary>
        /// Gets the effective look of the buttons.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ButtonLookFlags ButtonLookCurrent
        {
            get
            {
                ButtonLookFlags value = Horizontal ? _buttonLookHorz : _buttonLookVert;
                // Default means image only.
                if (value == ButtonLookFlags.Default)
                {
                    value = ButtonLookFlags.Image;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether buttons are forced to comply with ButtonLook(Horz|Vert).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ButtonLookEnforceCurrent
        {
            get
            {
                return Horizontal ? _buttonLookEnforceHorz : _buttonLookEnforceVert;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
        /// </summary>
        [C1Category("Appearance"),
        C1Description("C1ToolBar.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus."),
        DefaultValue(false)]
        public bool BackImageInImageBar
        {
            get { return _backImageInImageBar; }
            set
            {
                _backImageInImageBar = value;
                _styleDescriptor?.Reset();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1Border"/> of the toolbar.
        /// </summary>
        [C1Category("Appearance"),
        Editor(typeof(UITypeEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1Border Border
		{
			get { return _border; }
			set
			{
                if (_border != value)
                {
                    _border = value;
                    // A border from another owner is taken over. Assigning the owner is assumed to
                    // raise the change event itself, so the event is raised here only when the
                    // owner already matched.
                    if (_border.Owner != this)
                    {
                        _border.Owner = this;
                    }
                    else
                    {
                        OnBorderChanged(EventArgs.Empty);
                    }
                    ((IBarInternal)this).Refresh();
                }
            }
		}

        /// <summary>
        /// Resets the <see cref="Border"/> to its default value.
        /// </summary>
        public void ResetBorder()
        {
            _border.Reset();
        }

        /// <summary>
        /// Determined whether the <see cref="Border"/> property should be serialized.
        /// </summary>
        /// <returns><c>True</c> if the property should be serialized, <c>false</c> otherwise.</returns>
        protected bool ShouldSerializeBorder()
        {
            return !_border.IsEmpty();
        }

        /// <summary>
        /// Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items.
        /// </summary>
        [C1Category("Layout"),
        C1Description("C1ToolBar.AutoSize", "Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items."),
        RefreshProperties(RefreshProperties.All),
        DefaultValue(true),
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool AutoSize
        {
            get { return _autoSize; }
            set
            {
                if (_autoSize != value)
                {
                    _autoSize = value;
                	_barAddIn.FirstVisibleButtonIdx = 0;
                    this.CommandLinks.SetMeasureFlag(false);
                    // Autosizing conflicts with docking, so enabling it forces Dock to None.
                    // Scrolling restarts at the first button, and measures are reset because the
                    // available size changes.
                    if (_autoSize)
                    {
                        TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
                    }
                    _barAddIn.OnLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the button alignment for vertical toolbars.
        /// </summary>
        [C1Category("Layout"),
        C1Description("C1ToolBar.ButtonAlign", "Gets or sets the button alignment for vertical toolbars."),
        DefaultValue(StringAlignment.Center)]
        public StringAlignment ButtonAlign
        {
            get { return _buttonAlign; }
            set
            {
                if (_buttonAlign != value)
                {
                    _buttonAlign = value;
                    CheckStyle();
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnButtonAlignChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the toolbar.
        /// </summary>
        [C1Category("Layout"),
        C1Description("C1ToolBar.ToolBarStyle", "Gets or sets the style of the toolbar."),
        DefaultValue(ToolBarStyleEnum.Default)]
        public ToolBarStyleEnum ToolBarStyle
        {
            get { return _style; }
            set
            {
                if (_style != value)
                {
                    _style = value;
                    CheckStyle();
                    // Only in the designer does going back to Default restore the vertical
                    // defaults that DropDownMenu forced. At run time the forced values stay.
                    if (_style == ToolBarStyleEnum.Default && DesignMode)
                    {
                        _buttonAlign = StringAlignment.Center;
                        _buttonLookVert = ButtonLookFlags.Default;
                        _buttonLayoutVert = ButtonLayoutEnum.TextBelow;
                    }

                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnToolBarStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating what can be customized in this toolbar.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.CustomizeOptions", "Gets or sets the value indicating what can be customized in this toolbar."),
        Localizable(true),
        DefaultValue(CustomizeOptionsFlags.AllowAll)]
        public CustomizeOptionsFlags CustomizeOptions
        {
            get { return _customizeOptions; }
            set
            {
                // The validator decides whether the flags value really differs. It is the same
                // validator returned for any property name by GetValidator. No change event exists
                // for this property.
                if (_uvCustomizeOptions.NeedsUpdate(_customizeOptions, value))
                {
                    _customizeOptions = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to wrap the toolbar or show a "More..." button if not all items fit on a single line.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.Wrap", "Gets or sets the value indicating whether to wrap the toolbar or show a \"More...\" button if not all items fit on a single line."),
        DefaultValue(false)]
        public bool Wrap
        {
            get
            {
                // A floating bar always wraps. Assignments are ignored while floating, so the
                // stored docked setting is not affected.
                if (_barAddIn.Floating)
                {
                    return true;
                }
                return _barAddIn.Wrappable;
            }
            set
            {
                if (_barAddIn.Floating)
                {
                    return;
                }

                if (_barAddIn.Wrappable != value)
                {
                    _barAddIn.Wrappable = value;
                    _barAddIn.OnLayout();
                    Invalidate();
                    OnWrapChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.WrapText", "Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit."),
        DefaultValue(false)]
        public bool WrapText
        {
            get { return _wrapText; }
            set
            {
                if (_wrapText != value)
                {
                    _wrapText = value;
                    this.CommandLinks.SetMeasureFlag(false);
                    ((IBarInternal)this).Refresh();
                    OnWrapTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the toolbar is in customize mode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("C1ToolBar.CustomizeMode", "Indicates whether the toolbar is in customize mode.")]
        public bool CustomizeMode
        {
            get { return _barAddIn.CustMode; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the menu that is automatically created 
        /// when some items do not fit on the toolbar closes when an item on that menu is clicked.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the toolbar closes when an item on that menu is clicked."),
        DefaultValue(true)]
        public bool CloseMoreOnItemClick
        {
            get { return _closeMoreOnItemClick; }
            set { _closeMoreOnItemClick = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.")]
        public bool ShowToolTips
        {
            // An unset value is inherited from the holder, and defaults to true when no holder
            // exists. Only an explicit value is serialized.
            get
            {
                if (_showToolTips.HasValue) return _showToolTips.Value;
                return (_commandHolder == null) ? true : _commandHolder.ShowToolbarTooltips;
            }
            set
            {
                // Comparison of nullable values: changing from "inherited true" to an explicit
                // true still counts as a change and raises the event.
                if (_showToolTips != value)
                {
                    _showToolTips = value;

                    OnShowToolTipsChanged(EventArgs.Empty);

                    // The effective value is checked, so an open tooltip closes as soon as
                    // tooltips become disabled.
                    if (!ShowToolTips)
                    {
                        HideSuperTooltip();
                    }
                }
            }
        }

        internal void ResetShowToolTips()
        {
            _showToolTips = null;
        }

        /// <summary>
        /// Determined whether the <see cref="ShowToolTips"/> property should be serialized.
        /// </summary>
        /// <returns><c>True</c> if the property should be serialized, <c>false</c> otherwise.</returns>
        protected bool ShouldSerializeShowToolTips()
        {
            return _showToolTips.HasValue;
        }

        bool? _showToolTips = null;

        /// <summary>
        /// Gets or sets the external instance of C1SuperTooltip class used to display tooltips.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
        public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
        {
            get
            {
                // Falls back to the holder's tooltip component when none is set on the bar itself.
                return _superTooltip ?? _commandHolder?.SuperTooltip;
            }
            set
            {
                if (_superTooltip != value)
                {
                    // Any visible tooltip is hidden before switching instances, so the old
                    // component cannot keep a tooltip open that nothing will close later.
                    HideSuperTooltip();

                    _superTooltip = value;
                }
            }
        }

        internal void ResetSuperTooltip()
        {
            _superTooltip = null;
        }

        /// <summary>
        /// Determined whether the <see cref="SuperTooltip"/> property should be serialized.
        /// </summary>
        /// <returns><c>True</c> if the property should be serialized, <c>false</c> otherwise.</returns>
        protected bool ShouldSerializeSuperTooltip()
        {
            return _superTooltip != null;
        }

        void HideSuperTooltip()
        {
            C1SuperTooltipBase superTooltip = this.SuperTooltip;
            if (superTooltip != null && superTooltip.Active)
            {
                superTooltip.Hide();
            }
        }

		#endregion

        #region ** C1ToolBar public methods

		/// <summary>
		/// Raises the <see cref="WrapChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnWrapChanged(EventArgs e)
		{
			if (_wrapChangedEvent != null)
				_wrapChangedEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="WrapTextChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnWrapTextChanged(EventArgs e)
		{
			if (_wrapTextChangedEvent != null)
				_wrapTextChangedEvent(this, e);
		}

        /// <summary>
        /// Raises the <see cref="Reset"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnReset(EventArgs e)
        {
            if (_resetEvent != null)
                _resetEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonAlignChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonAlignChanged(EventArgs e)
        {
            if (_buttonAlignChangedEvent != null)
                _buttonAlignChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonWidthChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonWidthChanged(EventArgs e)
        {
            if (_buttonWidthChangedEvent != null)
                _buttonWidthChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MinButtonSizeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnMinButtonSizeChanged(EventArgs e)
        {
            if (_minButtonSizeChangedEvent != null)
                _minButtonSizeChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="CustomizeButtonChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnCustomizeButtonChanged(EventArgs e)
        {
            if (_customizeButtonChangedEvent != null)
                _customizeButtonChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ToolBarStyleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnToolBarStyleChanged(EventArgs e)
        {
            if (_toolBarStyleChangedEvent != null)
                _toolBarStyleChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="HorizontalChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnHorizontalChanged(EventArgs e)
        {
            if (_horizontalChangedEvent != null)
                _horizontalChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="BorderChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBorderChanged(EventArgs e)
        {
            if (_borderChangedEvent != null)
                _borderChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MeasureFloatingCaption"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MeasureFloatingCaptionEventArgs"/> that contains the event data.</param>
		protected virtual void OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			if (_measureFloatingCaptionEvent != null)
				_measureFloatingCaptionEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DrawFloatingCaption"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DrawFloatingCaptionEventArgs"/> that contains the event data.</param>
		protected virtual void OnDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			if (_drawFloatingCaptionEvent != null)
				_drawFloatingCaptionEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BackHiColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			if (_backHiColorChangedEvent != null)
				_backHiColorChangedEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ForeHiColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (_foreHiColorChangedEvent != null)
				_foreHiColorChangedEvent(this, e);
		}

        /// <summary>
        /// Raises the <see cref="ButtonLookHorzChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLookHorzChanged(EventArgs e)
        {
            if (_buttonLookHorzChangedEvent != null)
                _buttonLookHorzChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonLookVertChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLookVertChanged(EventArgs e)
        {
            if (_buttonLookVertChangedEvent != null)
                _buttonLookVertChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonLookEnforceHorzChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLookEnforceHorzChanged(EventArgs e)
        {
            if (_buttonLookEnforceHorzChangedEvent != null)
                _buttonLookEnforceHorzChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonLookEnforceVertChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLookEnforceVertChanged(EventArgs e)
        {
            if (_buttonLookEnforceVertChangedEvent != null)
                _buttonLookEnforceVertChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonLayoutHorzChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLayoutHorzChanged(EventArgs e)
        {
            if (_buttonLayoutHorzChangedEvent != null)
                _buttonLayoutHorzChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ButtonLayoutVertChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnButtonLayoutVertChanged(EventArgs e)
        {
            if (_buttonLayoutVertChangedEvent != null)
                _buttonLayoutVertChangedEvent(this, e);
        }

        /// <summary>
		/// Raises the <see cref="ShowToolTipsChanged"/> event.
		/// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (_showToolTipsChangedEvent != null)
				_showToolTipsChangedEvent(this, e);
        }

        internal bool IsDesignMode
        {
            get { return DesignMode; }
        }

        private void OnInitComplete(object sender, EventArgs e)
        {
            // Once the holder finishes initialising, the current location becomes the baseline. A
            // bar whose form was never resolved gets its layout initialised now.
            _oldLocation = this.Location;
            if (_form == null)
            {
                InitLayout();
            }
        }

        internal void FireMouseUp()
        {
            // The handler is called with null event data, so add-in code reached from here must
            // accept a null argument.
            OnMouseUp(null);
        }

		#endregion

		#region ** properties used when restoring command bars

		internal bool Restored
		{
			get { return _restored; }
			set { _restored = value; }
		}
		bool _restored = false;

        internal Point? ManualLocation
        {
            // The first read captures the old location. In the designer the value follows the
            // current location, so designer moves are always recorded.
            get
            {
                if (_manualLocation == null)
                {
                    _manualLocation = OldLocation;
                }
                else if (DesignMode)
                {
                    _manualLocation = Location;
                }
                return _manualLocation;
            }
            set
            {
                // Setting a manual location also resets the old location, so both agree after
                // restoring.
                _manualLocation = value;
                _oldLocation = value;
            }
        }

        internal Size MaxPossibleSize()
        {
            return _barAddIn.PossibleSize(true);
        }

        internal Size MinPossibleSize()
        {
            return _barAddIn.PossibleSize(false);
        }

        internal bool WinVisible
        {
            get
            {
                // Reads the window style that would be used when the handle is created, not the
                // current Visible property.
                const int WS_VISIBLE = 0x10000000;
                return (CreateParams.Style & WS_VISIBLE) == WS_VISIBLE;
            }
        }
		#endregion

        #region ** private methods

        private void CheckStyle()
        {
            if (_style == ToolBarStyleEnum.DropDownMenu)
            {
                _buttonAlign = StringAlignment.Near;
                // This writes the add-in directly instead of going through Horizontal, so no
                // HorizontalChanged event is raised when the style forces the orientation.
                _barAddIn.Horizontal = false;
                _buttonLookVert = ButtonLookFlags.TextAndImage;
                _buttonLayoutVert = ButtonLayoutEnum.TextOnRight;
                // The backing fields are written directly, so Movable's docking side effect and
                // CustomizeButton's parent check do not run here.
                _movable = false;
                _customizeButton = false;
            }
        }

        #endregion

        internal void CallMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
        {
            this.OnMeasureFloatingCaption(e);
        }

        internal void CallDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
        {
            OnDrawFloatingCaption(e);
        }

        internal void CallBorderChanged()
        {
            OnBorderChanged(EventArgs.Empty);
        }

        [Flags]
        private enum EventFlags : int
        {
            None = 0,
            Resize = 0x0001,
            Layout = 0x0002,
            Deactivate = 0x0004,
        }
        private EventFlags _eventFlags = EventFlags.None;

        private ButtonLayoutEnum _buttonLayoutHorz = ButtonLayoutEnum.TextOnRight;
        private ButtonLookFlags _buttonLookHorz = ButtonLookFlags.Default;
        private ButtonLookFlags _buttonLookVert = ButtonLookFlags.Default;
        private bool _buttonLookEnforceHorz = false;
        private bool _buttonLookEnforceVert = false;
        private C1Border _border;
        private bool _customizeButton = false;
        private ToolBarStyleEnum _style = ToolBarStyleEnum.Default;
        private bool _backImageInImageBar = false;
        private Font _font = null;
        private bool _wrapText = false;
        
        #region ** private fields

        private CalviNixHolder _commandHolder = null;
		private C1VisibleLinks _visibleLinks;
        private CalviNixLinks _commandLinks;
        private VisualStyleDescriptor _styleDescriptor;
		private ToolBarAddIn _barAddIn;
        private C1.Win.SuperTooltip.C1SuperTooltipBase _superTooltip;
		#endregion
    }
    #endregion
}
