/*
 * Implements a form's top-docked main menu bar that hands layout, painting, mouse handling and
 * popups to a MainMenuAddIn, while keeping the link collections, the style descriptor, colors,
 * fonts and the link to a command holder itself. It subscribes to the Resize and Layout events of
 * its host control (_form) so that changes to the form re-run the add-in's layout. That
 * subscription is rebuilt when the parent changes, when layout initializes, or when the master
 * form is requested after the old one was disposed. Colors and the font fall back from an explicit
 * value to the style descriptor's defaults and then to system values. Changes that affect
 * measuring or styling reset or recreate the descriptor. A theme change rebuilds the descriptor
 * and then passes the theme on to submenu commands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using C1.Win.Command.Localization;
using C1.Win.SuperTooltip;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	[Designer("C1.Win.Command.Design.C1MainMenuDesigner")]
	[DesignerCategory("Form")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1MainMenu), "C1MainMenu.png")]
	[C1Description("C1MainMenu", "Creates main menu of a form.")]
	public class C1MainMenu : Control, IBarInternal, ICalviNixBar, IC1StyledControl, ISupportSuperTooltip, IC1ThemeControl, IC1ThemeControlEx
	{
		/// <summary>
		/// The holder supplies defaults for ShowToolTips and SuperTooltip, and OnParentChanged
		/// registers the menu with it through SetMainMenu.
		/// </summary>
		CalviNixHolder _commandHolder;
		C1VisibleLinks _visibleLinks;
		CalviNixLinks _commandLinks;
		VisualStyleDescriptor _styleDescriptor;
		MainMenuAddIn _barAddIn;
		/// <summary>
		/// This is the control whose Resize and Layout events are subscribed. It is usually the
		/// containing Form, or the master parent from MiscHelper when there is no form.
		/// UnplugEvents sets it to null.
		/// </summary>
		Control _form;
		/// <summary>
		/// This is true after a non-null Font is assigned. While it is false, Font reports
		/// SystemInformation.MenuFont instead of the inherited font.
		/// </summary>
		bool _ownFont;
		/// <summary>
		/// This is created on demand by MakeSysMDIMenu and stays null until then, so every use
		/// checks for null first.
		/// </summary>
		C1SysMDIMenu _mdi;
		bool _backImageInImageBar;
		/// <summary>
		/// Color.Empty here and in _backHiColor means "not set": the getters then fall back to the
		/// style descriptor or system colors.
		/// </summary>
		Color _foreHiColor = Color.Empty;
		Color _backHiColor = Color.Empty;
		bool _canMerge = true;
		bool _closeMoreOnItemClick = true;
		bool _hideFirstDelimiter;
		/// <summary>
		/// A null value means the setting is taken from the command holder's ShowMenuTooltips.
		/// </summary>
		private bool? _showToolTips;
		private C1SuperTooltipBase _superTooltip;
		IntPtr _handle = IntPtr.Zero;
		/// <summary>
		/// Color.Empty means the BackColor getter uses the descriptor default or SystemColors.Menu.
		/// </summary>
		Color _backColor = Color.Empty;
		bool _filterAccessKeys = true;



		/// <summary>
		/// The public constructor runs the provider validation before building the control. The
		/// internal overload below skips that step.
		/// </summary>
		public C1MainMenu()
		{
			ProviderInfo.Validate(typeof(C1MainMenu), this);
			this.Initialize();

		}

		internal C1MainMenu(bool licensed)
		{
			this.Initialize();
		}

		/// <summary>
		/// The add-in and both link collections must exist before RecreateStyleDescriptor runs,
		/// because it calls _commandLinks.SetMeasureFlag. Dock and TabStop are set on base because
		/// this class's own Dock and TabStop setters ignore assignments.
		/// </summary>
		private void Initialize()
		{
			DoubleBuffered = true;
			this._barAddIn = new MainMenuAddIn(this);
			this._visibleLinks = new C1VisibleLinks(this);
			this._commandLinks = new CalviNixLinks(this);
			((IC1StyledControl)this).RecreateStyleDescriptor();

			// Opaque stops the framework from painting the background, so all drawing comes from
			// the add-in in OnPaint.
			SetStyle(ControlStyles.Opaque, true);
			base.Dock = DockStyle.Top;
			base.TabStop = false;
		}

		/// <summary>
		/// The style descriptor is disposed only on explicit disposal. Event handlers are removed
		/// on both paths, and if this menu is on the current bar stack, all open popups are closed
		/// through BarAddIn.PopDownAll.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_styleDescriptor != null) _styleDescriptor.Dispose();
				this._styleDescriptor = null;
			}

			this.UnplugEvents();
			if (CalviNixStack.CurrentStack.Contains(this))
			{ 
				BarAddIn.PopDownAll(false);
			}

			base.Dispose(disposing);

		}

		/// <summary>
		/// This requires a non-null _form. Each call adds another pair of handlers, so every caller
		/// runs UnplugEvents first to avoid duplicate subscriptions.
		/// </summary>
		private void PlugEvents()
		{
			_form.Resize += new EventHandler(FormResizedHandler);
			_form.Layout += new LayoutEventHandler(FormLayoutHandler);
		}

		/// <summary>
		/// Removing with new delegate instances works because delegates compare equal by target and
		/// method. _form is left null, so callers must resolve it again.
		/// </summary>
		private void UnplugEvents()
		{
			if (_form != null)
			{
				_form.Resize -= new EventHandler(FormResizedHandler);
				_form.Layout -= new LayoutEventHandler(FormLayoutHandler);
			}
			_form = null;
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new MainMenuAccessibleObject(this);
		}

		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool FilterAccessKeys
		{
			get { return _filterAccessKeys; }
			set { _filterAccessKeys = value; }

		}

		/// <summary>
		/// The explicit IBarInternal and IC1StyledControl members expose internal state to the
		/// shared bar code without adding to the public API.
		/// </summary>
		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get { return this._visibleLinks; }
		}

		C1VisibleLinks IBarInternal.MoreLinks
		{
			get { return this._barAddIn.MoreLinks; }
		}

		void IBarInternal.ClearExtension()
		{
			this._barAddIn.ClearExtension();
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}

		bool ICalviNixBar.BarLikeMenu
		{
			get { return false; }
		}

		CalviNixHolder IBarInternal.CommandHolder
		{
			get { return _commandHolder; }
		}

		Font IC1StyledControl.Font
		{
			get { return Font; }
		}

		Color IC1StyledControl.ForeColor
		{
			get { return ForeColor; }
		}

		Color IC1StyledControl.BackColor
		{
			get { return BackColor; }
		}

		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}

		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}

		ISite IBarInternal.Site
		{
			get { return this.Site; }
		}

		/// <summary>
		/// At run time without a command holder this does nothing, while in design mode layout runs
		/// anyway. Exceptions from layout or invalidation are caught and do not leave the method.
		/// </summary>
		void IBarInternal.Refresh()
		{
			if (CommandHolder==null && !DesignMode)
			{ 
				return; 
			}
			try
			{
				_barAddIn.OnLayout();
				this.Invalidate();
			}
			catch
			{}
		}



		void IBarInternal.Invalidate()
		{
			this.Invalidate();
		}

		void IBarInternal.Invalidate(Rectangle r)
		{
			this.Invalidate(r);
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

		/// <summary>
		/// The form is re-resolved lazily when it is null or disposed, and events are re-plugged to
		/// it. If _form is a plain Control, for example a master parent set by OnParentChanged, the
		/// getter returns null even though _form is set.
		/// </summary>
		Form IBarInternal.MasterForm
		{
			get
			{
				if (_form == null || _form.IsDisposed)
				{
					UnplugEvents();
					_form = this.FindForm();
					if (_form != null) PlugEvents();
				}
				if (_form is Form) return _form as Form;
				return null;
			}
			set
			{
				// The comparison is by reference, so assigning the current form again does not
				// re-subscribe.
				if (_form != value)
				{
					UnplugEvents();
					_form = value;
					if (_form != null) PlugEvents();
				}
			}
		}

		/// <summary>
		/// This returns _form as it stands, which may be a non-Form parent. Unlike MasterForm, it
		/// does not re-resolve a disposed control.
		/// </summary>
		Control IBarInternal.MasterParent
		{
			get { return _form; }
		}

		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
		{
			// The holder is set first because the CommandHolder setter recreates the style
			// descriptor. The master form is then set and its events plugged.
			this.CommandHolder = h;
			((IBarInternal)this).MasterForm = f;
		}


		/// <summary>
		/// A main menu is not hosted in a popup form, so there is no menu form.
		/// </summary>
		Form IBarInternal.MenuForm
		{
			get { return null; }
		}


		IContainerControl IBarInternal.ActivationMaster
		{
			get
			{
				// The walk starts at Parent and returns the nearest IContainerControl ancestor, or
				// null for a control with no such ancestor.
				for (Control c = this.Parent; c != null; c = c.Parent)
				{
					if (c is IContainerControl)
					{
						return c as IContainerControl;
					}
				}
				return null;
			}
		}

		bool IBarInternal.ContainsScreenPoint(Point p)
		{
			return this.ClientRectangle.Contains(this.PointToClient(p));
		}

		/// <summary>
		/// ctrl receives the first child, in Controls order, whose client area contains the point.
		/// It stays null when the point is outside the menu or no child contains it.
		/// </summary>
		bool IBarInternal.ContainsScreenPoint(Point p, out Control ctrl)
		{
			bool b = this.ClientRectangle.Contains(this.PointToClient(p));
			ctrl = null;
			if (b)
			{
				foreach (Control c in this.Controls)
				{
					if (c.ClientRectangle.Contains(c.PointToClient(p)))
					{
						ctrl = c;
						break;
					}
				}
			}
			return b;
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


		/// <summary>
		/// As a top-level bar, the menu has no parent bar or parent link and is its own top bar.
		/// </summary>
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
			// Each non-null link asks its command to update its state.
			foreach (CalviNixLink cl in CommandLinks)
				if (cl != null)
					cl.Command.StateQuery();
		}


		bool IBarInternal.DesignMode
		{
			get { return this.DesignMode; }
		}

		bool IBarInternal.CustomizeMode
		{
			get
			{
				return _barAddIn.CustMode;
			}
			set
			{
				_barAddIn.CustMode = value;
				// This is Control.Refresh, not IBarInternal.Refresh, so it repaints at once
				// without re-running the add-in layout.
				this.Refresh();
			}
		}

		/// <summary>
		/// Dragging links is allowed only while customize mode is on.
		/// </summary>
		bool IBarInternal.AllowDragDrop
		{
			get
			{
				return _barAddIn.CustMode;
			}
		}

		/// <summary>
		/// These hooks raise the public owner-draw events only when handlers are attached.
		/// </summary>
		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (_measureLinkEvent != null) _measureLinkEvent(sender, e);
		}


		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (_drawLinkEvent != null) _drawLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (_drawBarEvent != null) _drawBarEvent(sender, e);
		}

		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (_layoutLinkEvent != null) _layoutLinkEvent(sender, e);
		}

		/// <summary>
		/// Hiding non-recent links does not apply to a main menu: the getter is always false and
		/// the setter ignores the value.
		/// </summary>
		bool IBarInternal.HideNonRecentLinks
		{
			get { return false; }
			set { }
		}

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			// Clearing the measure flag makes the links measure again with the new style. The old
			// descriptor is disposed before it is replaced, and the new one is reset after
			// creation.
			_commandLinks.SetMeasureFlag(false);
			if (this._styleDescriptor != null) this._styleDescriptor.Dispose();
			this._styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			this._styleDescriptor.Reset();
		}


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


		CommandBarRenderer ICalviNixBar.Renderer
		{
			// A new renderer is returned on every access.
			get { return new CommandBarRenderer(); }
		}


		StringFormat ICalviNixBar.TextFormat
		{
			get { return _barAddIn.TextFormat; }
		}


		StringFormat ICalviNixBar.ShortcutFormat
		{
			get
			{
				// Control.RightToLeft resolves Inherit, so any value other than No selects the
				// right-to-left shortcut format.
				if (RightToLeft == RightToLeft.No)
					return BarAddIn.s_menuShortcutFormat;
				else
					return BarAddIn.s_menuShortcutFormatR;
			}
		}

		int ICalviNixBar.PaddingH
		{
			get { return _barAddIn.PaddingH; }
		}


		int ICalviNixBar.PaddingV
		{
			get { return _barAddIn.PaddingV; }
		}
		#region Events
		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if (_currentLinkChangedEvent != null) _currentLinkChangedEvent(this, e);
		}
		#endregion


		#region Properties

		#region C1MainMenu properties
		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.
		/// </summary>
		/// <remarks>
		/// <para>When title property is set in corresponding CalviNix, shows extended tooltip which can have title.
		/// This feature is available only when corresponding CalviNixs are assigned to CommandHolder property.</para>
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
		public bool ShowToolTips
		{
			get 
			{
				// An explicit value wins. Otherwise the holder's ShowMenuTooltips is used, and
				// without a holder the result is false. For example, with _showToolTips null and a
				// holder that has ShowMenuTooltips true, the result is true.
				return (_showToolTips.HasValue) ? _showToolTips.Value 
					: (_commandHolder != null) && _commandHolder.ShowMenuTooltips; 
			}
			set
			{
				// Comparing with the nullable field means that setting true while the value is
				// only inherited still stores true and raises ShowToolTipsChanged. After that, the
				// holder no longer affects it.
				if (_showToolTips != value)
				{
					_showToolTips = value;
					this.OnShowToolTipsChanged(EventArgs.Empty);
					if (!ShowToolTips) this.HideSuperTooltip();
				}
			}
		}
		/// <summary>
		/// Clearing the field brings back inheritance from the holder. No change event is raised.
		/// </summary>
		internal void ResetShowToolTips()
		{
			this._showToolTips = null;
		}

		protected bool ShouldSerializeShowToolTips()
		{
			return _showToolTips.HasValue;
		}

		#region SuperTooltip
		[C1Category("Behavior")]
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		public C1SuperTooltipBase SuperTooltip
		{
			// The menu's own tooltip takes precedence, then the holder's, otherwise null.
			get { return _superTooltip ?? (_commandHolder == null ? default(C1SuperTooltipBase) : _commandHolder.SuperTooltip); }
			set
			{
				if (_superTooltip != value)
				{
					// The tooltip shown now is hidden before the swap. Afterwards HideSuperTooltip
					// would resolve to the new instance and could not reach the old one.
					HideSuperTooltip();
					_superTooltip = value;
				}
			}
		}
		internal void ResetSuperTooltip()
		{
			this._superTooltip = null;
		}
		protected bool ShouldSerializeSuperTooltip()
		{
			return (_superTooltip != null);
		}
		private void HideSuperTooltip()
		{
			// This hides whichever tooltip is in effect, own or inherited, and only while it is
			// active.
			C1SuperTooltipBase st = this.SuperTooltip;
			if (st != null && st.Active)
				st.Hide();
		}
		#endregion
		#endregion
		#endregion

		#region Events
		#region State changing event handlers
		/// <summary>
		/// Occurs when the value of the Wrap property changes.
		/// </summary>
		[C1Description("C1MainMenu.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged
		{
			// Subscribers are kept in the private NonSerialized delegate fields declared in the
			// handlers region.
			add { _wrapChangedEvent += value; }
			remove { _wrapChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the ShowToolTips property changes.
		/// </summary>
		[C1Description("C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged
		{
			add { _showToolTipsChangedEvent += value; }
			remove { _showToolTipsChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the CanMerge property changes.
		/// </summary>
		[C1Description("C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")]
		public event EventHandler CanMergeChanged
		{
			add { _canMergeChangedEvent += value; }
			remove { _canMergeChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description("C1MainMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged
		{
			add { _backHiColorChangedEvent += value; }
			remove { _backHiColorChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description("C1MainMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged
		{
			add { _foreHiColorChangedEvent += value; }
			remove { _foreHiColorChangedEvent -= value; }
		}


		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description("C1MainMenu.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { _currentLinkChangedEvent += value; }
			remove { _currentLinkChangedEvent -= value; }
		}

		public event MeasureLinkEventHandler MeasureLink
		{
			add { _measureLinkEvent += value; }
			remove { _measureLinkEvent -= value; }
		}
		public event DrawLinkEventHandler DrawLink
		{
			add { _drawLinkEvent += value; }
			remove { _drawLinkEvent -= value; }
		}
		public event DrawBarEventHandler DrawBar
		{
			add { _drawBarEvent += value; }
			remove { _drawBarEvent -= value; }
		}
		public event LayoutLinkEventHandler LayoutLink
		{
			add { _layoutLinkEvent += value; }
			remove { _layoutLinkEvent -= value; }
		}
		#endregion


		#region event helpers and handlers

		private void FormLayoutHandler(object sender, LayoutEventArgs e)
		{
			Control m = sender as Control;
			// Moving the menu to the last child index makes WinForms dock it first, so it takes
			// the top edge above other top-docked controls. Layout then runs with InFormLayout
			// set.
			if (m.Controls.Contains(this)) m.Controls.SetChildIndex(this, m.Controls.Count - 1);
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
		}

		private void FormResizedHandler(object sender, EventArgs e)
		{
			// The MDI system buttons are moved to their new location before the menu lays itself
			// out again.
			if (_mdi != null) _mdi.RefreshLocation();
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
		}

		[field: NonSerialized]
		EventHandler _wrapChangedEvent;

		protected virtual void OnWrapChanged(EventArgs e)
		{
			if (_wrapChangedEvent != null) _wrapChangedEvent(this, e);
		}

		[field: NonSerialized]
		EventHandler _showToolTipsChangedEvent;

		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (_showToolTipsChangedEvent != null) _showToolTipsChangedEvent(this, e);
		}

		[field: NonSerialized]
		EventHandler _canMergeChangedEvent;

		protected virtual void OnCanMergeChanged(EventArgs e)
		{
			if (_canMergeChangedEvent != null) _canMergeChangedEvent(this, e);
		}

		[field: NonSerialized]
		EventHandler _backHiColorChangedEvent;

		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			if (_backHiColorChangedEvent != null) _backHiColorChangedEvent(this, e);
		}

		[field: NonSerialized]
		EventHandler _foreHiColorChangedEvent;

		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (_foreHiColorChangedEvent != null) _foreHiColorChangedEvent(this, e);
		}

		[field: NonSerialized]
		CommandLinkEventHandler _currentLinkChangedEvent;

		[field: NonSerialized]
		MeasureLinkEventHandler _measureLinkEvent;

		[field: NonSerialized]
		DrawLinkEventHandler _drawLinkEvent;

		[field: NonSerialized]
		DrawBarEventHandler _drawBarEvent;

		[field: NonSerialized]
		LayoutLinkEventHandler _layoutLinkEvent;
		#endregion

		#endregion

		#region Painting methods
		protected override void OnPaint(PaintEventArgs e)
		{
			// The add-in draws the bar first. base.OnPaint then raises Paint, so user handlers
			// draw on top.
			_barAddIn.OnPaint(e);
			base.OnPaint(e);
		}
		#endregion

		#region layouting methods and event handlers
		protected override void OnResize(EventArgs e)
		{
			// Layout runs before the repaint is requested and before Resize subscribers are
			// notified.
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
			this.Invalidate();
			base.OnResize(e);
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			// Unlike the resize and layout paths, this one does not set InFormLayout.
			_barAddIn.OnLayout();
			base.OnLocationChanged(e);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			// The descriptor re-reads its system-based defaults before the add-in is told that the
			// style changed.
			_styleDescriptor.Reset();
			_barAddIn.StyleDescriptorChanged();
			base.OnSystemColorsChanged(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			// When the menu is placed on a parent without a holder, one is obtained from that
			// parent. With no form found, the master parent is used. Only when a host exists are
			// events plugged, the style reset and the menu registered with the holder.
			if (this.Parent != null && CommandHolder == null)
				CommandHolder = BarAddIn.ProvideHolder(Parent);
			this.UnplugEvents();
			this._form = this.FindForm();
			if (_form == null) _form = MiscHelper.MasterParent(this);
			if (_form != null)
			{
				this.PlugEvents();
				if (_styleDescriptor != null) _styleDescriptor.Reset();
				if (_commandHolder != null) _commandHolder.SetMainMenu(this);
			}
			base.OnParentChanged(e);
		}


		protected override void InitLayout()
		{
			// This resolves the host the same way as OnParentChanged, then lets the add-in do its
			// initial layout before the base implementation runs.
			this.UnplugEvents();
			this._form = this.FindForm();
			if (_form == null) _form = MiscHelper.MasterParent(this);
			if (_form != null) this.PlugEvents();
			_barAddIn.OnInitLayout();
			base.InitLayout();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
			base.OnLayout(e);
		}
		#endregion

		#region UI event handlers
		protected override void OnMouseEnter(EventArgs e)
		{
			// In design mode neither the add-in nor base runs, so the public mouse events are not
			// raised there. The other mouse overrides below follow the same rule.
			if (!DesignMode)
			{
				_barAddIn.OnMouseEnter(e);
				base.OnMouseEnter(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseHover(e);
				base.OnMouseHover(e);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseDown(e);
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseWheel(e);
				base.OnMouseWheel(e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseLeave(e);
				base.OnMouseLeave(e);
			}
		}
		#endregion

		#region Styling
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
		}

		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			// A change to the background image layout resets the descriptor, while
			// OnBackgroundImageChanged only calls base.
			this._styleDescriptor.Reset();
			base.OnBackgroundImageLayoutChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			// The descriptor is reset after base so it sees the new value. The null check covers
			// the case where it is disposed or not yet created.
			base.OnBackColorChanged(e);
			if (_styleDescriptor != null)
				_styleDescriptor.Reset();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Layout runs again for the new direction before RightToLeftChanged is raised.
			_barAddIn.OnLayout();
			this.Invalidate();

			base.OnRightToLeftChanged(e);
		}
		#endregion

		#region overriden properties
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new DockStyle Dock
		{
			// Dock always reads Top and ignores assignments. Initialize sets base.Dock directly.
			// TabStop and TabIndex below are fixed in the same way.
			get
			{
				return DockStyle.Top;
			}
			set
			{
				;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			get
			{
				return false;
			}
			set
			{
				;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0)]
		public new int TabIndex
		{
			get { return 0; }
			set { ; }
		}
		#endregion

		#region hiding properties
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
		[DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			get { return _hideFirstDelimiter; }
			set { _hideFirstDelimiter = value; }
		}
		#endregion

		#region our properties (formerly SystemDependant)
		void ResetStyleProperties()
		{
			// This returns the four colors to their fallbacks and clears the background image.
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			BackgroundImage = null;

		}

		#region colors
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.BackHiColor", "Gets or sets the background color of the highlighted item.")]
		[Browsable(true)]
		public Color BackHiColor
		{
			// The getter falls back from the explicit color to the descriptor's
			// DefaultBackHiColor, then to SystemColors.Highlight. A change is also pushed to the
			// MDI system menu when one exists.
			get { return (!_backHiColor.IsEmpty) ? _backHiColor : ((_styleDescriptor != null) ? _styleDescriptor.DefaultBackHiColor : SystemColors.Highlight); }
			set
			{ if (_backHiColor != value) { _backHiColor = value; OnBackHiColorChanged(EventArgs.Empty); if (_mdi != null) _mdi.OnBackHiColorChanged(); } }
		}

		protected void ResetBackHiColor()
		{
			this._backHiColor = Color.Empty;
		}

		protected bool ShouldSerializeBackHiColor()
		{
			return this._backHiColor != Color.Empty;
		}


		[C1Category("Appearance")]
		[C1Description("C1MainMenu.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		[Browsable(true)]
		public Color ForeHiColor
		{
			// The same fallback order applies, ending at SystemColors.HighlightText. Unlike
			// BackHiColor, a change is not passed to the MDI system menu.
			get
			{
				if (!_foreHiColor.IsEmpty) return _foreHiColor;
				else if (_styleDescriptor != null) return _styleDescriptor.DefaultForeHiColor;
				return SystemColors.HighlightText;
			}
			set
			{
				if (_foreHiColor != value) { _foreHiColor = value; OnForeHiColorChanged(EventArgs.Empty); }
			}

		}

		protected void ResetForeHiColor()
		{
			this._foreHiColor = Color.Empty;
		}

		protected bool ShouldSerializeForeHiColor()
		{
			return this._foreHiColor != Color.Empty;
		}
		#endregion
		#endregion

		#region our properties (formerly StyleViewDependant)
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			get { return _commandHolder; }
			set
			{
				// A new holder is ignored when the current holder already contains it according to
				// ContainsInHolder. A null value is always accepted. Each accepted change
				// recreates the style descriptor.
				if (value != _commandHolder)
				{
					if (this._commandHolder != null && value != null)
						if (_commandHolder.ContainsInHolder(value)) return;
					_commandHolder = value; ((IC1StyledControl)this).RecreateStyleDescriptor();
				}
			}



		}

		internal C1VisibleLinks VisibleLinks
		{
			get { return this._visibleLinks; }
		}

		[C1Category("Behavior")]
		[C1Description("C1MainMenu.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			get { return this._commandLinks; }
		}

		#endregion

		#region our properties (formerly StylePropsSrc)
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
		[DefaultValue(false)]
		public bool BackImageInImageBar
		{
			get { return _backImageInImageBar; }
			// The descriptor is reset on every assignment, even when the value is unchanged.
			set
			{ _backImageInImageBar = value; _styleDescriptor.Reset(); }
		}
		#endregion

		#region our properties (MainMenu+BarBaseHost copy)
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line.")]
		[DefaultValue(true)]
		public bool Wrap
		{
			get { return _barAddIn.Wrappable; }
			// The value lives in the add-in's Wrappable. A real change re-runs layout, repaints
			// and raises WrapChanged, in that order.
			set { if (_barAddIn.Wrappable != value) { _barAddIn.Wrappable = value; _barAddIn.OnLayout(); this.Invalidate(); OnWrapChanged(EventArgs.Empty); } }
		}

		[C1Category("Behavior")]
		[C1Description("C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.")]
		[DefaultValue(true)]
		public bool CanMerge
		{
			get { return _canMerge; }
			set { if (_canMerge != value) { _canMerge = value; OnCanMergeChanged(EventArgs.Empty); } }
		}
		#endregion


		#region some overriden properties and its reset methods
		public override Font Font
		{
			get
			{
				// Until a font is assigned, the menu follows the system menu font rather than the
				// parent's font.
				return _ownFont ? base.Font : SystemInformation.MenuFont;
			}
			set
			{
				// Assigning null resets base.Font and clears _ownFont, so the system menu font
				// applies again. Any assignment forces links to measure again and re-runs layout.
				base.Font = value;
				_ownFont = value != null;
				_commandLinks.SetMeasureFlag(false);
				_barAddIn.OnLayout();
			}
		}

		public override void ResetFont()
		{
			// This does not re-measure or re-run layout the way the Font setter does.
			base.ResetFont();
			_ownFont = false;
		}

		protected bool ShouldSerializeFont()
		{
			return _ownFont;
		}


		/// <summary>
		/// This hides Control.BackColor, so code holding a plain Control reference reads
		/// base.BackColor without the fallback. IC1StyledControl.BackColor reads this property.
		/// </summary>
		public new Color BackColor
		{
			get { return (!_backColor.IsEmpty) ? _backColor : ((_styleDescriptor != null) ? _styleDescriptor.DefaultBackColor : SystemColors.Menu); }
			set
			{ _backColor = value; base.BackColor = value; if (_mdi != null) _mdi.OnBackColorChanged(); }
		}

		public override void ResetBackColor()
		{
			// The stored color is cleared before base resets, and the descriptor is then reset to
			// pick up the default.
			this._backColor = Color.Empty;
			base.ResetBackColor();
			_styleDescriptor.Reset();
		}

		protected bool ShouldSerializeBackColor()
		{
			return this._backColor != Color.Empty;
		}


		#endregion

		#region our closing properties
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked.")]
		[DefaultValue(true)]
		public bool CloseMoreOnItemClick
		{
			get { return _closeMoreOnItemClick; }
			set { _closeMoreOnItemClick = value; }
		}
		#endregion

		#region no serializable properties
		/// <summary>
		/// Text is hidden from the designer and from serialization, and passes straight through to
		/// base.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(BindableSupport.No)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}
		#endregion


		#region Our members

		internal void MakeSysMDIMenu()
		{
			// Repeated calls keep the first instance.
			if (_mdi == null) _mdi = new C1SysMDIMenu(this);
		}
		internal C1SysMDIMenu SysMDIMenu
		{
			get { return _mdi; }
		}
		internal void RefreshSysLocation()
		{
			// The system buttons are moved only when the MDI menu exists, has its system part and
			// is visible.
			if (_mdi == null || !_mdi.HasMDISys || !_mdi.Visible) return;
			_mdi.RefreshLocation();
		}
		internal int SysWidth
		{
			get
			{
				// Without an MDI system menu its width counts as 0.
				return (_mdi == null) ? 0 : _mdi.Width;
			}
		}
		#endregion


		#region Theming support
		bool _useThemes;
		CalviNixThemeProxy _themeProxy;
		/// <summary>
		/// This remembers the font the theme assigned, so that it can be told apart from a font set
		/// by the user.
		/// </summary>
		Font _themedFont;

		bool IC1ThemeControlEx.UseTheme
		{
			get { return _useThemes; }
		}

		CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
		{
			get { return _themeProxy; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme turns theming off. Otherwise a proxy is built and the theme's font
			// entry for this control, when present, is applied. When the new theme has no font and
			// the current font still equals the previous themed font, the font is reset. In both
			// cases the style descriptor is then recreated.
			if (theme == null)
			{
				// switch off theming
				ResetTheme();
			}
			else
			{
				_themeProxy = new CalviNixThemeProxy(theme);
				_useThemes = true;
				if (_themeProxy.HasValue("CalviNix\\C1MainMenu\\Font"))
				{
					// The chained assignment records the themed font and sets Font, which marks
					// the font as owned and re-runs layout.
					Font = _themedFont = _themeProxy.GetFont("CalviNix\\C1MainMenu\\Font");
				}
				else if (Font.Equals(_themedFont))
				{
					ResetFont();
					_themedFont = null;
				}
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();

            // Submenus are themed after the style descriptor is rebuilt. Links whose command is
            // not a CalviNixMenu are skipped.
            for (int i = CommandLinks.Count - 1; i >= 0; i--)
            {
                CalviNixLink cl = CommandLinks[i];
                if (cl.Command != null && cl.Command is CalviNixMenu)
                {
					((CalviNixMenu)cl.Command).ThemeChanged(theme);
                }
            }
            // One repaint follows after the descriptor and all submenus are updated.
            Invalidate();
		}

        private void ResetTheme()
		{
			// Font.Equals compares by value. The font is reset only while it still matches the
			// themed one, so a font the user set later is kept. With no themed font the comparison
			// is false.
			if (Font.Equals(_themedFont))
			{
				ResetFont();
				_themedFont = null;
			}
			_themeProxy = null;
			_useThemes = false;
		}

        #endregion

    }
}
