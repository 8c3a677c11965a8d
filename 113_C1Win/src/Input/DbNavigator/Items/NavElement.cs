/*
 * Renders one NavItem inside the DbNavigator as a panel holding an icon panel and a text panel,
 * sized and styled from the item's settings. The constructor stores the item and orientation,
 * Initialize builds the two child panels, and Update copies size, alignment, icon, cursor and
 * visibility from the item into them. Update must run after Initialize because it writes into
 * IconPanel and TextPanel styles. Layout places the two panels according to TextImageRelation and
 * their alignments, only while the element is dirty. UI events go first to this element's base
 * handlers and then to the item, with the navigator resolved lazily. The same element also exposes
 * accessibility data through IAccessibleElement.
 */
namespace C1.Win.Input.DbNavigator.Items
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Framework;
	using C1.Framework.Accessibility;
	using C1.Framework.Theming;
	using C1.Win.Themes;
	using C1.Win.Input.DbNavigator.Events;
	using C1.Win.Input.DbNavigator.Styles;
	using C1.Win.Input.DbNavigator.Util;

	/// <summary>
	/// Represents NavElement.
	/// </summary>
	public abstract class NavElement : StackPanel, INavElement, IToolTipElement, IStyleElement, IAccessibleElement
	{
		/// <summary>
		/// Backing value for ControlAutoSize; starts false.
		/// </summary>
		private bool _autoSize = false;
		/// <summary>
		/// Set after the icon content has been rendered during an auto-size layout, so that
		/// rendering happens only on the first auto-size pass.
		/// </summary>
		private bool _renderIcon;
		/// <summary>
		/// Created on first request by AccObject and reused afterwards.
		/// </summary>
		private ElementAccessibleObject _accObject;
		/// <summary>
		/// Cached navigator, filled by the Navigator getter on first successful lookup.
		/// </summary>
		private C1DbNavigator _navigator;

		/// <summary>
		/// Initializes a new instances of <see cref="NavElement"/> class.
		/// </summary>
		/// <param name="orientation">Panel orientation.</param>
		/// <param name="item">NavItem which this element represents.</param>
		public NavElement(Orientation orientation, NavItem item)
		{
			// Item must be set before Initialize and Update, since Update reads every setting from
			// it; a null item throws here.
			this.Item = item ?? throw new ArgumentNullException("item");
			this.PanelOrientation = orientation;

			// Initialize creates IconPanel and TextPanel, which Update then configures, so this
			// order is required.
			this.Initialize();
			this.Update();
		}

		#region Public members

		/// <summary>
		/// Gets and sets text for the element.
		/// </summary>
		public abstract string Text { get; set; }

		/// <summary>
		/// Applies the navigator styles to the element.
		/// </summary>
		/// <param name="styles">Navigator styles.</param>
		public abstract void ApplyStyle(DbNavigatorStyles styles);

		/// <summary>
		/// Gets or sets the tool tip text of the element.
		/// </summary>
		public string ToolTipText { get; set; }

		#endregion Public members

		#region Protected members

		/// <summary>
		/// Gets the NavItem which this element represents.
		/// </summary>
		protected NavItem Item { get; }

		/// <summary>
		/// Gets the relation between the text and the image.
		/// </summary>
		protected TextImageRelation TextImageRelation { get; private set; }

		/// <summary>
		/// Initializes this element.
		/// </summary>
		protected virtual void Initialize()
		{
			// Clearing first keeps a repeated Initialize from adding a second pair of panels.
			this.Children.Clear();

			// The icon panel is child 0 and the text panel child 1; each gets its own Style so
			// their alignments can be set independently.
			this.Children.Add(this.IconPanel = new StackPanel() { Style = new Style() });
			this.Children.Add(this.TextPanel = new StackPanel() { Style = new Style() });

			this.Style = new Style();
			// Hit testing lets the element receive mouse events, and it also makes AccState report
			// Selectable.
			this.HitTestable = true;
		}

		/// <summary>
		/// Updates the element.
		/// </summary>
		protected internal virtual void Update()
		{
			// Item.Size applies along the panel direction: a horizontal panel gets a fixed width
			// and a vertical one a fixed height, both DPI-scaled, while the other dimension is set
			// to -1.
			if (this.PanelOrientation == Orientation.Horizontal)
			{
				base.Width = this.ScaleToDeviceDPI(this.Item.Size);

				base.Height = -1;
			}
			else
			{
				base.Width = -1;

				base.Height = this.ScaleToDeviceDPI(this.Item.Size);
			}

			// Trimming and text alignment go to the text panel's style; image alignment and
			// scaling go to the icon panel's style.
			this.TextPanel.Style.Trimming = this.Item.Trimming;

			this.TextPanel.Style.SetAlignment(this.Item.TextAlign);

			this.IconPanel.Style.ImageAlignment = this.Item.ImageAlign.ToImageAlignment();
			this.IconPanel.Style.ImageScaling = this.Item.ImageScaling;

			// The icon child is rebuilt only when the icon reference changes, so repeated Update
			// calls keep the existing IconElement.
			C1Icon icon = this.GetIcon();
			if (this.Icon != icon)
			{
				this.Icon = icon;

				this.IconPanel.Children.Clear();
				if (this.Icon != null)
				{
					this.IconElement = IconElement.CreateElement(this.Icon);
					if (this.IconElement != null)
					{
						// The icon element shares the icon panel's Style instance, so the
						// alignment and scaling set above apply to it too.
						this.IconElement.Style = this.IconPanel.Style;
                        this.IconPanel.Children.Add(this.IconElement);
					}
				}
			}

			// A changed relation marks the element dirty so the next Layout reruns LayoutChildren
			// with the new arrangement.
			if (this.TextImageRelation != this.Item.TextImageRelation)
			{
				this.TextImageRelation = this.Item.TextImageRelation;
				this.SetDirty(true, true);
			}

			this.ToolTipText = this.Item.ToolTip;
			this.Enabled = this.Item.Enabled;
			this.Visible = this.Item.Visible;

			// The item's cursor is also copied into whichever Hot, Pressed and HotPressed
			// sub-styles exist; null sub-styles are skipped.
			this.Style.Cursor = this.Item.Cursor;
			if (this.Style.Hot != null) { this.Style.Hot.Cursor = this.Item.Cursor; }
			if (this.Style.Pressed != null) { this.Style.Pressed.Cursor = this.Item.Cursor; }
			if (this.Style.HotPressed != null) { this.Style.HotPressed.Cursor = this.Item.Cursor; }

			// Repainting is requested only for a visible element.
			if (this.Visible)
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Horizontal panels use the item's Icon and vertical panels its VerticalIcon; Update
		/// compares this result with the current icon.
		/// </summary>
		internal virtual C1Icon GetIcon()
		{
			return (this.PanelOrientation == Orientation.Horizontal
					? this.Item.Icon
					: this.Item.VerticalIcon);
		}

        #endregion Protected members

        #region Internal members

        internal bool ControlAutoSize
        {
			get { return _autoSize; }
			set { _autoSize = value; }
		}

        internal Orientation PanelOrientation { get; private set; }

		internal C1Icon Icon{ get; private set; }

		internal IconElement IconElement { get; private set; }

		internal BasePanel IconPanel { get; private set; }

		internal BasePanel TextPanel { get; private set; }

        /// <summary>
        /// s0 is an optional custom style and s1 the default: each property takes s0's value when
        /// it is not null, else s1's, so s1 must be non-null. Padding, margins and border are
        /// DPI-scaled; corners and font are copied as is. The same values are pushed recursively
        /// into every existing Hot, Pressed, HotPressed and Disabled sub-style, and each call marks
        /// the element dirty.
        /// </summary>
        internal void ApplyBaseStyle(Style dst, INavBaseCustomStyle s0, INavBaseStyle s1)
        {
			if (s0 == null)
			{
				dst.Padding = this.ScaleToDeviceDPI(s1.Padding);
				dst.Margins = this.ScaleToDeviceDPI(s1.Margins);
				dst.Border = this.ScaleToDeviceDPI(s1.Border);
				dst.Corners = s1.Corners;
				dst.Font = s1.Font;
			}
			else
			{
				dst.Padding = this.ScaleToDeviceDPI(s0.Padding ?? s1.Padding);
				dst.Margins = this.ScaleToDeviceDPI(s0.Margins ?? s1.Margins);
				dst.Border = this.ScaleToDeviceDPI(s0.Border ?? s1.Border);
				dst.Corners = s0.Corners ?? s1.Corners;
				dst.Font = s0.Font ?? s1.Font;
			}

			if (dst.Hot != null)
			{
				this.ApplyBaseStyle(dst.Hot, s0, s1);
			}

			if (dst.Pressed != null)
			{
				this.ApplyBaseStyle(dst.Pressed, s0, s1);
			}

			if (dst.HotPressed != null)
			{
				this.ApplyBaseStyle(dst.HotPressed, s0, s1);
			}

			if (dst.Disabled != null)
			{
				this.ApplyBaseStyle(dst.Disabled, s0, s1);
			}

			this.SetDirty();
		}

		/// <summary>
		/// The base style s1 is applied first, then only non-empty colors from s0 override it; for
		/// example an empty s0.BackColor keeps the color from s1.
		/// </summary>
		internal void ApplyStateStyle(Style dst, INavStateStyle s0, BaseC1FrameworkStyle s1)
		{
			s1.ApplyToStyle(dst);

			if (s0 != null)
			{
				if (!s0.BackColor.IsEmpty) { dst.BackColor = s0.BackColor; }
				if (!s0.BorderColor.IsEmpty) { dst.BorderColor = s0.BorderColor; }
				if (!s0.ForeColor.IsEmpty) { dst.ForeColor = s0.ForeColor; }
			}
		}

		/// <summary>
		/// Gets <see cref="C1DbNavigator"/>.
		/// </summary>
		internal C1DbNavigator Navigator
        {
			// Looks first for a navigator hosting this element directly, then for one that owns
			// the DropDownForm hosting it. The field is cached only once non-null, so a failed
			// lookup is retried on every access.
			get
            {
				if (this._navigator == null)
				{
					this._navigator = this.HostControl as C1DbNavigator;
					if (this._navigator == null)
					{
						C1.Win.Input.DbNavigator.View.DropDownForm form = (this.HostControl as C1.Framework.XView)?.Parent as C1.Win.Input.DbNavigator.View.DropDownForm;
						if (form != null)
						{
							this._navigator = form.Owner.HostControl as C1DbNavigator;
						}
					}
				}

				return this._navigator;
			}
		}

        #endregion Internal members

        #region Private members

		/// <summary>
		/// A non-negative Item.Size means a fixed size and disables auto-sizing; for a negative
		/// size, horizontal panels follow AutoHeight and vertical panels AutoWidth.
		/// </summary>
		private bool UseAutoSize
        {
			get
            {
				if (this.Item.Size >= 0)
				{
					return false;
				}
				else if (this.PanelOrientation == Orientation.Horizontal)
				{
					return this.AutoHeight;
				}
				else
				{
					return this.AutoWidth;
				}
			}
		}

		/// <summary>
		/// A NavContentElement always counts as having text, even when its Text is empty.
		/// </summary>
		private bool HasText
		{
			get { return !string.IsNullOrEmpty(this.Text) || this is C1.Win.Input.DbNavigator.View.NavContentElement; }
		}

		#region Event overrides

		/// <summary>
		/// On click event.
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnClick(EventArgs e)
		{
			// Each event override runs the base handler, then forwards to the item with event args
			// carrying the navigator.
			base.OnClick(e);
			this.Item.OnClick(new C1.Win.Input.DbNavigator.Events.NavItemEventArgs(this.Navigator));
		}

		/// <summary>
		/// On double click event.
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			this.Item.OnDoubleClick(new C1.Win.Input.DbNavigator.Events.NavItemEventArgs(this.Navigator));
		}

		/// <summary>
		/// On mouse enter event.
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.Item.OnMouseEnter(new C1.Win.Input.DbNavigator.Events.NavItemEventArgs(this.Navigator));
		}

		/// <summary>
		/// On mouse leave event.
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.Item.OnMouseLeave(new C1.Win.Input.DbNavigator.Events.NavItemEventArgs(this.Navigator));
		}

		/// <summary>
		/// On mouse down event.
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Item.OnMouseDown(new C1.Win.Input.DbNavigator.Events.NavItemMouseEventArgs(this.Navigator, e));
		}

		/// <summary>
		/// On mouse up event.
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		public override void OnMouseUp(MouseEventArgs e)
		{
			// The navigator's ItemClick is raised before anything else with cancelable args; if a
			// handler cancels, the base mouse-up, the item's OnMouseUp and the ItemClicked
			// notification are all skipped.
			NavItemClickEventArgs args = new NavItemClickEventArgs(this.Item, e);
			this.Navigator.OnItemClick(args);
			if (!args.Cancel)
			{
				base.OnMouseUp(e);
				this.Item.OnMouseUp(new C1.Win.Input.DbNavigator.Events.NavItemMouseEventArgs(this.Navigator, e));
				this.Navigator.OnItemClicked(new NavItemClickedEventArgs(this.Item, e));
			}
		}

		/// <summary>
		/// On mouse move event.
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			this.Item.OnMouseMove(new C1.Win.Input.DbNavigator.Events.NavItemMouseEventArgs(this.Navigator, e));
		}

		/// <summary>
		/// On got focus event.
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Item.OnGotFocus(new C1.Win.Input.DbNavigator.Events.NavItemEventArgs(this.Navigator));
		}

		/// <summary>
		/// On lost focus event.
		/// </summary>
		/// <param name="e">EventArgs</param>
		public override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Item.OnLostFocus(new C1.Win.Input.DbNavigator.Events.NavItemEventArgs(this.Navigator));
		}

		#endregion Event overrides

		/// <summary>
		/// Renders the element.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public override void Render(Graphics g, Rectangle r)
		{
			// The item's paint handler runs first; setting Handled suppresses the default
			// rendering.
			NavItemPaintEventArgs args = new NavItemPaintEventArgs(g, r, this.Navigator);
			this.Item.OnPaint(args);

			if (!args.Handled)
			{
				base.Render(g, r);
			}
		}

		/// <summary>
		/// FinalizeUI event.
		/// </summary>
		protected override void FinalizeUI()
		{
			// Styles are disposed after the base teardown completes.
			base.FinalizeUI();

			this.DisposeStyles();
		}

		/// <summary>
		/// Handles the arrangement of child elements.
		/// </summary>
		/// <param name="g">Graphics object.</param>
		public override void Layout(Graphics g)
		{
			// Children are rearranged only when dirty, and the dirty flag is cleared either way.
			if (this.IsDirty)
			{
				this.LayoutChildren(g);
				this.AlignChildren(g);
			}

			this.SetDirty(false);
		}

		/// <summary>
		/// Handles the arrangement of child elements.
		/// </summary>
		/// <remarks>UI layout will be handled by <see cref="LayoutChildren(Graphics)"/>.</remarks>
		/// <param name="g">Graphics object.</param>
		protected override void AlignChildren(Graphics g)
		{
			// no-op: UI layout will be handled by LayoutChildren (virtual method)
		}

		/// <summary>
		/// Handles the arrangement of child items.
		/// </summary>
		/// <param name="g">Graphics object.</param>
		protected override void LayoutChildren(Graphics g)
		{
			// The content area comes from auto-sizing or fixed bounds; the code below then splits
			// it between icon and text.
			int contentSpacing = this.ScaleToDeviceDPI(Constants.ContentSpacing);

			Rectangle contentBounds = this.UseAutoSize
										? this.GetAutoSizeChildBounds(g, contentSpacing)
										: this.GetChildBounds(g, contentSpacing);

			Rectangle iconBounds = contentBounds;
			Rectangle textBounds = contentBounds;

			// Half the leftover height becomes offsetY, imageHeight is TextPanel.Height plus that
			// but never less, and textHeight is the rest. Example: content 40, icon 16, text 14
			// gives offsetY 5, imageHeight 19, textHeight 21. If content is 20 instead, offsetY is
			// -5, so imageHeight stays 14 and textHeight is 6.
			double offsetY = (contentBounds.Height - (this.IconPanel.Height + this.TextPanel.Height)) / 2.0f;
			int imageHeight = (int)Math.Max(this.TextPanel.Height + offsetY, this.TextPanel.Height);
			int textHeight = contentBounds.Height - imageHeight;

			double offsetX = (contentBounds.Width - (this.IconPanel.Width + this.TextPanel.Width)) / 2.0f;
			int imageWidth = (int)Math.Max(this.TextPanel.Width + offsetX, this.TextPanel.Width);
			int textWidth = contentBounds.Width - imageWidth;

			Alignment aligmentH1 = this.TextPanel.RenderStyle.HorizontalAlignment;
			Alignment aligmentH2 = this.IconPanel.RenderStyle.HorizontalAlignment;

			Alignment aligmentV1 = this.TextPanel.RenderStyle.VerticalAlignment;
			Alignment aligmentV2 = this.IconPanel.RenderStyle.VerticalAlignment;

			// text-image relation

			switch (this.TextImageRelation)
			{
				// When both panels align FarAway, text keeps its own height at the bottom and the
				// icon takes the rest minus spacing. When both are Near, the icon keeps its height
				// at the top. Mixed alignments use the split computed above, giving the icon
				// textHeight and the text imageHeight.
				case TextImageRelation.ImageAboveText:
					if (aligmentV1 == Alignment.FarAway && aligmentV2 == Alignment.FarAway)
					{
						textBounds.Height = this.TextPanel.Height;
						iconBounds.Height = contentBounds.Height - textBounds.Height - contentSpacing;
						textBounds.Y = iconBounds.Bottom + contentSpacing;
					}
					else if (aligmentV1 == Alignment.Near && aligmentV2 == Alignment.Near)
					{
						iconBounds.Height = this.IconPanel.Height;
						textBounds.Height = contentBounds.Height - iconBounds.Height;
						textBounds.Y = iconBounds.Bottom + contentSpacing;
					}
					else
					{
						iconBounds.Height = textHeight;
						textBounds.Height = imageHeight;
						textBounds.Y = textHeight + contentSpacing;
					}
					break;
				// The three alignment cases mirror ImageAboveText with the text placed above the
				// icon.
				case TextImageRelation.TextAboveImage:
					if (aligmentV1 == Alignment.FarAway && aligmentV2 == Alignment.FarAway)
					{
						iconBounds.Height = this.IconPanel.Height;
						textBounds.Height = contentBounds.Height - iconBounds.Height - contentSpacing;
						iconBounds.Y = textBounds.Bottom + contentSpacing;
					}
					else if (aligmentV1 == Alignment.Near && aligmentV2 == Alignment.Near)
					{
						textBounds.Height = this.TextPanel.Height;
						iconBounds.Height = contentBounds.Height - textBounds.Height;
						iconBounds.Y = textBounds.Bottom - contentSpacing;
					}
					else
					{
						iconBounds.Height = textHeight;
						iconBounds.Y = imageHeight + contentSpacing;
						textBounds.Height = imageHeight;
					}
					break;
				// The horizontal counterpart of ImageAboveText, using widths and horizontal
				// alignments with the icon on the left.
				case TextImageRelation.ImageBeforeText:
					if (aligmentH1 == Alignment.FarAway && aligmentH2 == Alignment.FarAway)
					{
						textBounds.Width = this.TextPanel.Width;
						iconBounds.Width = contentBounds.Width - textBounds.Width - contentSpacing;
						textBounds.X = iconBounds.Right + contentSpacing;
					}
					else if (aligmentH1 == Alignment.Near && aligmentH2 == Alignment.Near)
					{
						iconBounds.Width = this.IconPanel.Width;
						textBounds.Width = contentBounds.Width - iconBounds.Width;
						textBounds.X = iconBounds.Right + contentSpacing;
					}
					else
					{
						iconBounds.Width = textWidth;
						textBounds.Width = imageWidth;
						textBounds.X = textWidth + contentSpacing;
					}
					break;
				case TextImageRelation.TextBeforeImage:
					if (aligmentH1 == Alignment.FarAway && aligmentH2 == Alignment.FarAway)
					{
						iconBounds.Width = this.IconPanel.Width;
						textBounds.Width = contentBounds.Width - iconBounds.Width - contentSpacing;
						iconBounds.X = textBounds.Right + contentSpacing;
					}
					else if (aligmentH1 == Alignment.Near && aligmentH2 == Alignment.Near)
					{
						textBounds.Width = this.TextPanel.Width;
						iconBounds.Width = contentBounds.Width - textBounds.Width;
						iconBounds.X = textBounds.Right + contentSpacing;
					}
					else
					{
						iconBounds.Width = textWidth;
						iconBounds.X = imageWidth + contentSpacing;
						textBounds.Width = imageWidth;
					}
					break;
				// With Overlay, both panels keep the full content bounds.
				case TextImageRelation.Overlay:
					// no-op
					break;
			}

			// The icon element gets the icon panel's bounds less its style's padding and border,
			// but keeps its current X and Y.
			this.IconPanel.SetBounds(g, iconBounds);

			if (this.IconElement != null)
			{
				Rectangle r = this.IconPanel.RenderStyle.Deflate(iconBounds);
				r.X = this.IconElement.Bounds.X;
				r.Y = this.IconElement.Bounds.Y;
				this.IconElement.SetBounds(g, r);
			}

			this.TextPanel.SetBounds(g, textBounds);

			// A nested NavElement in the text panel is resized the same way, keeping its own
			// position.
			if (this.TextPanel.HasChildren && this.TextPanel.Children[0] is NavElement element)
			{
				Rectangle r = this.TextPanel.RenderStyle.Deflate(textBounds);
				r.X = element.Bounds.X;
				r.Y = element.Bounds.Y;
				element.SetBounds(g, r);
			}
		}

		/// <summary>
		/// Sizes the icon element from the icon's DPI-scaled size, or -1 for an empty size, then
		/// lays out both panels with the text panel auto-width. From their sizes it computes the
		/// needed content size for the relation and inflates it by the render style. The element
		/// only grows to fit, never shrinks, and the resulting ContentBounds are returned.
		/// </summary>
		private Rectangle GetAutoSizeChildBounds(Graphics g, int contentSpacing)
        {
			Rectangle r = this.ContentBounds;
			Style rs = this.RenderStyle;

			if (this.Icon != null && this.IconElement != null)
			{
				if (!this.Icon.Size.IsEmpty)
				{
					this.IconElement.Size = this.ScaleToDeviceDPI(this.Icon.Size);
				}
				else
				{
					this.IconElement.Height = -1;
					this.IconElement.Width = -1;
				}
			}

			this.IconPanel.Layout(g);
			this.TextPanel.SetDirty();
			this.TextPanel.AutoWidth = true;
			this.TextPanel.Layout(g);

			// Without text, the text panel contributes zero size, but contentSpacing is still
			// added for stacked and side-by-side relations.
			int textHeight = this.HasText ? this.TextPanel.Height : 0;
			int textWidth = this.HasText ? this.TextPanel.Width : 0;

			switch (this.TextImageRelation)
			{
				case TextImageRelation.ImageAboveText:
				case TextImageRelation.TextAboveImage:
					r.Width = Math.Max(this.IconPanel.Width, textWidth);
					r.Height = this.IconPanel.Height + textHeight + contentSpacing;
					break;
				case TextImageRelation.ImageBeforeText:
				case TextImageRelation.TextBeforeImage:
					r.Width = this.IconPanel.Width + textWidth + contentSpacing;
					r.Height = Math.Max(this.IconPanel.Height, textHeight);
					break;
				case TextImageRelation.Overlay:
					r.Width = Math.Max(this.IconPanel.Width, textWidth);
					r.Height = Math.Max(this.IconPanel.Height, textHeight);
					break;
			}

			// Example: ImageBeforeText with icon 16x16, text 40x14 and spacing 4 gives 60x16
			// before inflation by padding and border.
			r = rs.Inflate(new Rectangle(Point.Empty, r.Size));

			if (this.Width < r.Width)
			{
				this.SetWidth(r.Width);
			}

			if (this.Height < r.Height)
			{
				this.SetHeight(r.Height);
			}

			// Icon content is rendered once on the first auto-size pass; the flag prevents repeats
			// on later layouts.
			if (this.IconElement != null && !this._renderIcon)
			{
				this.IconElement.RenderContent(g, this.IconElement.Bounds);
				this._renderIcon = true;
			}

			return this.ContentBounds;
		}

		/// <summary>
		/// For fixed-size elements, contentSpacing is taken off the stacking axis. Stacked
		/// relations give the text panel the full content width. Side-by-side and Overlay measure
		/// the text at the width left beside the icon, using 1 when the icon is wider, and shrink
		/// the text panel only if the measured width fits.
		/// </summary>
		private Rectangle GetChildBounds(Graphics g, int contentSpacing)
		{
			Rectangle r = this.ContentBounds;

			this.IconPanel.Layout(g);
			this.TextPanel.SetDirty();
			this.TextPanel.AutoWidth = true;

			switch (this.TextImageRelation)
			{
				case TextImageRelation.ImageAboveText:
				case TextImageRelation.TextAboveImage:
					r.Height -= contentSpacing;
					this.TextPanel.Width = r.Width;
					break;
				case TextImageRelation.ImageBeforeText:
				case TextImageRelation.TextBeforeImage:
				case TextImageRelation.Overlay:
					r.Width -= contentSpacing;

					int imageWidth = r.Width - this.IconPanel.Width;
					Rectangle tr = this.TextPanel.ContentBounds;
					Style ts = this.TextPanel.RenderStyle;
					// Example: content width 100 and spacing 4 leave 96; with a 24-wide icon the
					// text is measured at width 72.
					tr.Size = this.Measure(ts, g, this.Text ?? string.Empty, imageWidth < 0 ? 1 : imageWidth);
					tr = ts.Inflate(tr);
					if (tr.Width <= this.TextPanel.Width) this.TextPanel.Width = tr.Width;
					break;
			}

			this.TextPanel.Layout(g);
			return r;
		}

		#endregion Private members

		#region IAccessibleElement implementations

		/// <summary>
		/// Every interface member delegates to a protected virtual member, so subclasses customize
		/// accessibility by overriding those.
		/// </summary>
		Element IAccessibleElement.Element => this;

		AccessibleObject IAccessibleElement.AccessibleObject => this.AccObject;

		AccessibleRole IAccessibleElement.Role => this.AccRole;

		string IAccessibleElement.Name => this.AccName;

		string IAccessibleElement.Value
		{
			get { return this.AccValue; }
			set { this.AccValue = value; }
		}

		AccessibleStates IAccessibleElement.State => this.AccState;

		List<IAccessibleElement> IAccessibleElement.Children => this.AccChildren;

		string IAccessibleElement.DefaultAction => this.AccDefaultAction;

		void IAccessibleElement.DoDefaultAction()
		{
			this.DoAccDefaultAction();
		}

		void IAccessibleElement.Focus()
		{
			this.DoFocus();
		}

		#endregion IAccessibleElement implementations

		#region IAccessibleElement member implementations

		/// <summary>
		/// Gets an ElementAccessibleObject.
		/// </summary>
		protected virtual AccessibleObject AccObject => this._accObject ?? (this._accObject = new ElementAccessibleObject(this));

		/// <summary>
		/// Gets an AccessibleRole.
		/// </summary>
		protected virtual AccessibleRole AccRole => unchecked((AccessibleRole)(-1));

		/// <summary>
		/// Gets a name of accessible element.
		/// </summary>
		protected virtual string AccName
		{
			// The tooltip is preferred as the accessible name, then Text, and an empty string when
			// neither passes IsValidAccName.
			get
			{
				string name = this.ToolTipText;
				if (!this.IsValidAccName(name))
				{
					name = this.Text;
					if (!this.IsValidAccName(name))
					{
						name = string.Empty;
					}
				}
				return name;
			}
		}

		/// <summary>
		/// A name is valid only if it is non-empty, has at least one letter or digit, and contains
		/// no symbol, control or punctuation character; whitespace is ignored. For example, "Next
		/// record" passes, "Next..." fails on punctuation and "  " fails for lacking a letter.
		/// </summary>
		private bool IsValidAccName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}

			bool hasValid = false;

			for (int i = 0; i < name.Length; i++)
			{
				char ch = name[i];
				if (char.IsLetterOrDigit(ch))
				{
					hasValid = true;
				}
				else if (char.IsSymbol(ch) || char.IsControl(ch) || char.IsPunctuation(ch))
				{
					return false;
				}
			}

			return hasValid;
		}


		/// <summary>
		/// Gets or sets a value of accessible element.
		/// </summary>
		protected virtual string AccValue
		{
			// The value is always empty and assignments are ignored unless a subclass overrides
			// this.
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// Gets an AccessibleStates.
		/// </summary>
		protected virtual AccessibleStates AccState
		{
			get
			{
				// State flags are combined from enabled, visible, focusable, hit-testable and hot
				// status.
				AccessibleStates state = 0;

				if (!this.IsEnabled)
				{
					state |= AccessibleStates.Unavailable;
				}

				if (!this.IsVisible)
				{
					state |= AccessibleStates.Offscreen;
				}

				if (this.Focusable)
				{
					state |= AccessibleStates.Focusable;
				}

				// HotTracked is reported only for hit-testable elements that are currently hot.
				if (this.HitTestable)
				{
					state |= AccessibleStates.Selectable;
					if (this.IsHot)
					{
						state |= AccessibleStates.HotTracked;
					}
				}

				return state;
			}
		}

		/// <summary>
		/// Gets a list of accessible children.
		/// </summary>
		protected virtual List<IAccessibleElement> AccChildren => null;

		/// <summary>
		/// Gets a string that described the action of accessible element.
		/// </summary>
		protected virtual string AccDefaultAction => string.Empty;

		/// <summary>
		/// Performs the default actions of accessible element.
		/// </summary>
		protected virtual void DoAccDefaultAction()
		{
			// Simulates a left click at the element's center, e.g. X 10 and width 40 give x 30,
			// through OnMouseDown and OnMouseUp only. The navigator's ItemClick can therefore
			// still cancel it, and OnClick is not called.
			Rectangle r = this.Bounds;
			int x = (int)((r.X + r.Right) * 0.5);
			int y = (int)((r.Y + r.Bottom) * 0.5);
			this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>
		/// Sets focus on this element.
		/// </summary>
		protected virtual void DoFocus()
		{
			// Focuses the element itself when accessibility requests focus.
			this.Focus();
		}

		#endregion IAccessibleElement member implementations
	}
}
