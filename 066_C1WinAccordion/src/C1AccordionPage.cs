namespace C1.Win.Accordion
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Framework;
	using C1.Win.Accordion.AccordionPage;
	using Forms = System.Windows.Forms;
	using C1Category = C1.Win.Accordion.Localization.C1CategoryAttribute;
	using C1Description = C1.Win.Accordion.Localization.C1DescriptionAttribute;
	using System.Drawing.Design;

	/// <summary>
	/// Represents a page in the <see cref="C1.Win.Accordion.C1Accordion"/> control.
	/// </summary>
	[ToolboxItem(false)]
	[Designer("C1.Win.Accordion.Design.C1AccordionPageDesigner, C1.Win.Accordion.6.Design, Version=6.0.20223.584")]
	public class C1AccordionPage : Forms.ScrollableControl, IAccordionPage, IToolTipElement, IContainerControl
	{
		private Forms.Control _activeControl;
		private C1Accordion _accordion;
		private bool _isClosed;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1AccordionPage"/> class.
		/// </summary>
		public C1AccordionPage() : this("")
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1AccordionPage"/> class.
		/// </summary>
		public C1AccordionPage(string headerText = "", C1.Framework.C1Icon headerIcon = null, bool isExpanded = false)
		{
			// The view is created before any style or visibility call below, since Header,
			// HeaderText and the size logic all read through PageView and would throw if it were
			// still null.
			PageView = new AccordionPageView(this)
			{
				HeaderText = headerText,
				HeaderIcon = headerIcon,
				IsExpanded = isExpanded
			};
			// Header clicks are routed through Page_Headerclick so that subscribers see the click
			// before the expand or close state changes.
			PageView.HeaderClick += new EventHandler<PageHeaderClickEventArgs>(Page_Headerclick);

			// The page itself never takes focus; focus moves to its child controls through
			// IContainerControl instead.
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			DoubleBuffered = true;
			BackColor = Color.Transparent;
			// The base setter is used because the overridden Visible maps to IsClosed, and an
			// unexpanded page must start hidden without being marked closed.
			base.Visible = isExpanded;
		}
		#region PublicMembers///////////////////////
		/// <summary>
		/// Gets the C1Accordion that contains the C1AccordionPage.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1Accordion Accordion
		{
			get { return this._accordion; }
		}

		internal AccordionPageHeader Header
		{
			get { return this.PageView.Header; }
		}

		internal AccordionPageView PageView { get; }

		/// <summary>
		/// Update the view of this page. 
		/// </summary>
		/// <param name="owner">Owner of the page.</param>
		internal void UpdateView(C1Accordion owner)
		{
			// The owner is set first because the icon, orientation and direction calls below may
			// trigger size updates that read _accordion.
			SetOwner(owner);
			var settings = owner.PageSettings;

			SetIcons(
				settings.CollapseDownIconImage,
				settings.ExpandDownIconImage,
				settings.CollapseRightIconImage,
				settings.ExpandRightIconImage);
			SetCloseIcon(settings.CloseIconImage);

			DisplayIcon(IconType.HeaderIcon, settings.ShowIcon);
			DisplayIcon(IconType.ExpandCollapseIcon, settings.ShowExpandIcon);
			DisplayIcon(IconType.CloseIcon, settings.ShowCloseButton);
			Orientation = owner.Orientation;
			// Passing true lets the view skip the work when the direction has not changed.
			PageView.SetDirection(owner.ExpandDirection, true);
			PageView.RightToLeftLayout = owner.Element.RightToLeft;
		}

		/// <summary>
		/// Set the control which accordion is a owner.
		/// </summary>
		internal void SetOwner(C1Accordion owner)
		{
			_accordion = owner;
			// Adding only when Parent differs avoids re-adding a page that already sits in the
			// owner's Controls, which would move it within the collection order.
			if (owner != null && this.Parent != owner)
			{
				owner.Controls.Add(this);
			}
		}

		/// <summary>
		/// Gets or sets the icon to display in the <see cref="C1AccordionPage"/> header.
		/// </summary>
		/// <value>
		/// The C1Icon object to display.
		/// </value>
		[C1Category("Appearance")]
		[C1Description("C1AccordionPage.Icon", "Determines C1Icon which shown in the C1AccordionPage's header.")]
		[DefaultValue(null)]
		public C1.Framework.C1Icon Icon
		{
			get { return PageView.HeaderIcon; }
			set { PageView.HeaderIcon = value; }
		}

		internal void SetCloseIcon(Image closeIcon)
		{
			PageView.SetCloseIcon(closeIcon != null ? closeIcon.ToC1Icon("") : (C1Icon)null);
		}

		internal void DisplayIcon(IconType iconType, bool visible)
		{
			PageView.DisplayIcon(iconType, visible);
		}

		internal void SetIcons(Image verticalCollapseIcon, Image verticalExpandIcon, Image horizontalCollapseIcon, Image horizontalExpandIcon)
		{
			// The horizontal arguments are passed to PageView in expand, collapse order, the
			// reverse of this method's own parameter order, so callers must keep using this
			// parameter order.
			PageView.SetIcons(
				verticalCollapseIcon != null ? verticalCollapseIcon.ToC1Icon("") : (C1Icon)null,
				verticalExpandIcon != null ? verticalExpandIcon.ToC1Icon("") : (C1Icon)null,
				horizontalExpandIcon != null ? horizontalExpandIcon.ToC1Icon("") : (C1Icon)null,
				horizontalCollapseIcon != null ? horizontalCollapseIcon.ToC1Icon("") : (C1Icon)null);
		}

		/// <summary>
		/// Gets or sets the text associated with this <see cref="C1AccordionPage"/> header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1AccordionPage.HeaderText", "The text displayed at the C1AccordionPage's header.")]
		[DefaultValue("")]
		public string HeaderText
		{
			get { return this.Header.HeaderText; }
			set { this.Header.HeaderText = value; }
		}

		/// <summary>
		/// Gets or sets a style of scrolling <see cref="C1AccordionPage"/> content.
		/// </summary>
		/// <value>
		/// One of the <see cref="C1.Win.Accordion.ScrollContent"/> values. The default value is <b>Autosize</b>.
		/// </value>
		[C1Category("Behavior")]
		[C1Description("C1AccordionPage.ScrollContent", "Determines a style of scrolling C1AccordionPage content.")]
		[DefaultValue(ScrollContent.Autosize)]
		public ScrollContent ScrollContent { get; set; }

		/// <summary>
		/// Gets or sets text that appears as a ToolTip for <see cref="C1AccordionPage"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1AccordionPage.ToolTipText", "The text that appears as a ToolTip for this C1AccordionPage.")]
		[DefaultValue("")]
		public string ToolTipText
		{
			get { return PageView.ToolTipText; }
			set { PageView.ToolTipText = value; }
		}

		internal bool IsActive
		{
			get { return PageView.IsActive; }
			set { PageView.IsActive = value; }
		}

		/// <summary>
		/// Gets or sets the width of the <see cref="C1AccordionPage"/> content area.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1AccordionPage.ContentWidth", "Gets or sets the width of the C1AccordionPage content area.")]
		[DefaultValue(200)]
		public int ContentWidth
		{
			get { return PageView.ContentWidth; }
			set
			{
				PageView.ContentWidth = value;
				UpdatePageSize();
			}
		}

		/// <summary>
		/// Gets or sets the height of the <see cref="C1AccordionPage"/> content area.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1AccordionPage.ContentHeight", "Gets or sets the height of the C1AccordionPage content area.")]
		[DefaultValue(200)]
		public int ContentHeight
		{
			get { return PageView.ContentHeight; }
			set
			{
				PageView.ContentHeight = value;
				UpdatePageSize();
			}
		}

		/// <summary>
		/// Updates the size of the controls inside the <see cref="C1AccordionPage"/>.
		/// </summary>
		internal void UpdatePageSize()
		{
			// Sizing is skipped while the owner is initialising or absent; the view's layout calls
			// this again once layout runs.
			if (_accordion != null && !_accordion.IsInitialising)
			{
				// The content area is the page view size minus margins and border on both sides,
				// for example a width of 220 with a margin width of 10 and a border width of 2
				// gives 208.
				int l_width =
					this.PageView.Size.Width -
					this.PageView.Style.Margins.Width -
					PageView.Style.Border.Width;
				int l_height = this.PageView.Size.Height -
					PageView.Style.Margins.Height -
					PageView.Style.Border.Height;
				int l_offsetVert = 0;
				int l_offsetHorz = 0;
				int l_offsetLeft = PageView.Style.Margins.Left + PageView.Style.Border.Left;
				int l_offsetTop = PageView.Style.Margins.Top + PageView.Style.Border.Top;
				var l_scroll = _accordion.ScrollPosition;
				var loc = PageView.Location;
				// The header takes space on the expand axis only. For Down and Right the header
				// comes before the content, so the content origin is pushed past it. For Up and
				// Left the header follows the content, so only the size shrinks.
				switch (this._accordion.ExpandDirection)
				{
					case ExpandDirection.Down:
						l_offsetVert = Header.Height;
						l_offsetTop = l_offsetTop + Header.Height;
						break;
					case ExpandDirection.Up:
						l_offsetVert = Header.Height;
						break;
					case ExpandDirection.Left:
						l_offsetHorz = Header.Width;
						break;
					case ExpandDirection.Right:
						l_offsetHorz = Header.Width;
						l_offsetLeft = l_offsetLeft + Header.Width;
						break;
				}
				if (this.IsExpanded && !IsClosed)
				{
					base.Size = new Size(l_width - l_offsetHorz, l_height - l_offsetVert);
					// The accordion scroll position is added so the child control tracks the
					// scrolled page view, for example a scroll Y of -50 with a view at Y 120 and a
					// top offset of 30 places the content at 100.
					base.Location = new Point(l_scroll.X + loc.X + l_offsetLeft, l_scroll.Y + loc.Y + l_offsetTop);
					base.Visible = true;
					return;
				}
				// A collapsed or closed page hides its content control, but its Size and Location
				// keep their last values.
				base.Visible = false;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether <see cref="C1AccordionPage"/> is expanded or not.
		/// </summary>
		/// <value><c>true</c> if <see cref="C1AccordionPage"/> is expanded; otherwise, <c>false</c>.</value>
		[C1Category("Behavior")]
		[C1Description("C1AccordionPage.IsExpanded", "Determines whether C1AccordionPage is expanded or not.")]
		[DefaultValue(false)]
		public bool IsExpanded
		{
			get { return PageView.IsExpanded; }
			set
			{
				// Setting the current value again raises no events.
				if (PageView.IsExpanded != value)
				{
					var ev = new PageExpandStateChangingEventArgs(this, value);
					OnExpandStateChanging(ev);
					// A cancelled change leaves the state untouched, and ExpandStateChanged is not
					// raised.
					if (ev.Cancel) return;
					PageView.IsExpanded = value;
					PageExpandStateChangedEventArgs eventArgs = new PageExpandStateChangedEventArgs(this, value);
					OnExpandStateChanged(eventArgs);
					// Resizing runs after ExpandStateChanged, so handlers see the new IsExpanded
					// value but the old content bounds.
					UpdatePageSize();
				}

			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs after click on the <see cref="C1AccordionPage"/> header.
		/// </summary>
		[C1Description("C1AccordionPage.HeaderClick", "Occurs after click on the C1AccordionPage header.")]
		public event EventHandler<PageHeaderClickEventArgs> HeaderClick;
		private void Page_Headerclick(object sender, PageHeaderClickEventArgs e)
		{
			// Handlers run before the toggle, so they see the state from before the click.
			HeaderClick?.Invoke(this, e);
			switch (e.ClickType)
			{
				case HeaderClickType.Expand:
					IsExpanded = !IsExpanded;
					break;
				case HeaderClickType.Close:
					IsClosed = true;
					break;
			}
		}

		/// <summary>
		/// Occurs after the <see cref="C1AccordionPage.IsExpanded"/> property is changed.
		/// </summary>
		[C1Description("C1AccordionPage.ExpandStateChanged", "Occurs after the IsExpanded property is changed.")]
		public event EventHandler<PageExpandStateChangedEventArgs> ExpandStateChanged;

		/// <summary>
		/// Raises the <see cref="E:C1AccordionPage.ExpandStateChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="PageExpandStateChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnExpandStateChanged(PageExpandStateChangedEventArgs e)
		{
			ExpandStateChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs before the <see cref="C1AccordionPage.IsExpanded"/> property is changed.
		/// </summary>
		[C1Description("C1AccordionPage.ExpandStateChanging", "Occurs before the IsExpanded property is changed.")]
		public event EventHandler<PageExpandStateChangingEventArgs> ExpandStateChanging;

		/// <summary>
		/// Raises the <see cref="E:C1AccordionPage.ExpandStateChanging"/> event.
		/// </summary>
		/// <param name="e">The <see cref="PageExpandStateChangingEventArgs"/> instance containing the event data.</param>
		protected virtual void OnExpandStateChanging(PageExpandStateChangingEventArgs e)
		{

			ExpandStateChanging?.Invoke(this, e);
		}
		#endregion
		internal bool IsClosed 
		{ 
			get {  return _isClosed; }
			set
			{
				if(_isClosed!= value)
				{
					_isClosed = value;
					// Closing hides both the header view and the content control. Reopening shows
					// the content even when it is collapsed, until the next UpdatePageSize hides
					// it again.
					PageView.Visible = !_isClosed;
					base.Visible = !_isClosed;
				}
			}
		}

		internal Forms.Orientation Orientation
		{
			get => PageView.Orientation;
			set => PageView.Orientation = value;
		}

		internal void SetDirection(ExpandDirection direction, bool stopOnEquality = true)
		{
			PageView.SetDirection(direction, stopOnEquality);
		}

		internal void ApplyStyle(C1.Win.Themes.BaseThemeProvider provider
			, bool themeApplied, int deviceDPI)
		{
			// The themeApplied argument is not forwarded; the view always receives true.
			PageView.ApplyStyle(provider, true, deviceDPI);
			Invalidate();
		}

		#region BlockingProperties
		/// <summary>
		/// Releases the unmanaged resources and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">If set to <see langword="true" />, managed resources should be disposed in addition to unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _accordion != null)
			{
				// The page removes itself from the owner's page list before the base dispose runs,
				// so a disposed page does not stay in the list.
				if (_accordion.Pages != null && _accordion.Pages.Count > 0)
					_accordion.Pages.Remove(this);
				_accordion = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets or sets the background color of the control's client area.
		/// </summary>
		/// <value>
		/// A <see cref="T:System.Drawing.Color"/> that represents the background color of the control.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color BackColor
		{
			get { return base.BackColor; }
			internal set { base.BackColor = value; }
		}

		/// <summary>
		/// This property is not relevant for this class. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			// Docking is ignored, because position and size are set only by UpdatePageSize.
			set { }
		}

		/// <summary>
		/// Gets the coordinates of the upper-left corner of the control relative to the upper-left corner of its
		/// container.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point Location
		{
			get { return base.Location; }
			internal set { base.Location = value; }
		}
		/// <summary>
		/// Gets or sets the size of the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}

		/// <summary>
		/// This property is not relevant for this class. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Margin
        {
            get { return base.Margin; }
            set { }
        }

		/// <summary>
		/// This property is not relevant for this class. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { }
		}

		/// <summary>
		/// This property is not relevant for this class. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control can accept data that the user drags onto it.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control can respond to user interaction.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			internal set { base.Enabled = value; }
		}

		/// <summary>
		/// Gets or sets the maximum size the control can be resized to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Size MaximumSize
		{
			get { return base.MaximumSize; }
			set { }
		}

		/// <summary>
		/// Gets or sets the minimum size the control can be resized to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Size MinimumSize
		{
			get { return base.MinimumSize; }
			set { }
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			// Text and HeaderText are the same value, so designer or base code that sets Text
			// changes the header.
			get { return HeaderText; }
			set { HeaderText = value; }
		}

		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { }
		}

		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Font Font
		{
			get { return base.Font; }
			internal set { base.Font = value; }
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Color ForeColor
		{
			get { return base.ForeColor; }
			internal set { base.ForeColor = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control and all its child controls are displayed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public new bool Visible
		{
			get 
			{
				// Visible reports whether the page is closed, not whether it is on screen; a
				// collapsed page is hidden but still reports true.
				return !IsClosed;
			}
			set
			{ 
				IsClosed = !value; 
			}
		}

		bool IContainerControl.ActivateControl(Forms.Control active)
		{
			// Only direct children can become active; nested controls are rejected.
			if (Controls.Contains(active))
			{
				active.Select();
				this._activeControl = active;
				return true;
			}
			else
				return false;
		}

		Forms.Control IContainerControl.ActiveControl
		{
			get
			{
				return this._activeControl;
			}
			set
			{
				if (Controls.Contains(value) && this._activeControl != value)
					this._activeControl = value;
			}
		}

		#endregion
	}
}
