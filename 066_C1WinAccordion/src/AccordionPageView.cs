/*
 * Lays out and themes one accordion page as a dock panel with a header child. The header is docked
 * to the side that matches the expand direction, and the content area gets ContentHeight or
 * ContentWidth when the page is expanded. SetDirection updates Orientation, the header's text
 * orientation, the header's dock side and the expand glyph together. SetExpandedState and SetIcons
 * choose the glyph from the same four stored icons. Header clicks and focus are re-raised from
 * this view. Layout stretches the header across the parent AccordionView's inner size, then
 * LayoutChildren measures the children, adds the content extent when expanded, sizes the page and
 * places the docked children edge by edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Util;
using C1.Win.Themes;
using C1.Win.Accordion.Design;
using C1.Win.Accordion.Styles;

namespace C1.Win.Accordion
{
	internal class AccordionPageView : DockPanel, IToolTipElement
	{
		public event EventHandler<PageHeaderClickEventArgs> HeaderClick;
		public event EventHandler GotFocus;

		private C1Icon _headerIcon;
		private ExpandDirection _expandDirection;
		private bool _isExpanded;
		/// <summary>
		/// Both extents default to 200. LayoutChildren adds only the one that matches Orientation,
		/// and only while the page is expanded.
		/// </summary>
		private int _contentHeight = 200;
		private int _contentWidth = 200;
		private bool _rightToLeftLayout;

		private C1Icon _verticalCollapseIcon;
		private C1Icon _verticalExpandIcon;
		private C1Icon _horizontalExpandIcon;
		private C1Icon _horizontalCollapseIcon;
		private C1Icon _closeIcon;

		#region ctor

		public AccordionPageView(C1AccordionPage owner)				
		{
			this.Owner = owner;
			this.RightToLeft = false;
			this.Style = new Framework.Style();
			this.Orientation = Orientation.Vertical;

			this.Header = new AccordionPage.AccordionPageHeader();
			// Re-raises the header's click with this view as the sender, passing the header's
			// event args through unchanged.
			this.Header.HeaderClick += delegate(object s, PageHeaderClickEventArgs e)
			{
				if (this.HeaderClick != null)
					this.HeaderClick(this, e);
			};
			// The header starts docked Top, which matches the default Down direction, until
			// SetDirection moves it.
			AddChild(this.Header, DockStyle.Top);
		}

		#endregion end of ctor

		#region Properties

		internal C1AccordionPage Owner
		{
			get;
			private set;
		}

		internal AccordionPage.AccordionPageHeader Header
		{
			get;
			private set;
		}

		internal int ContentHeight
		{
			get { return this._contentHeight; }
			set
			{
				if (this._contentHeight != value)
				{
					this._contentHeight = value;
					// A height change marks the layout dirty only in vertical orientation, because
					// a horizontal page lays out with ContentWidth instead. The value is still
					// stored for later use.
					if (this.Orientation == Orientation.Vertical)
						this.SetDirty();
				}
			}
		}

		internal int ContentWidth
		{
			get { return _contentWidth; }
			set
			{
				if (_contentWidth != value)
				{
					_contentWidth = value;
					if (Orientation == Orientation.Horizontal)
						SetDirty();
				}
			}
		}

		internal C1.Framework.C1Icon HeaderIcon
		{
			get
			{
				return this._headerIcon;
			}
			set
			{
				if (this._headerIcon != value)
				{
					this._headerIcon = value;
					this.Header.SetHeaderIcon(value);
				}
			}
		}

		internal string HeaderText
		{
			get
			{
				return this.Header.HeaderText;
			}
			set
			{
				this.Header.HeaderText = value;
			}
		}

		#endregion end of Properties

		#region IToolTipElement

		public string ToolTipText
		{
			get { return this.Header.ToolTipText; }
			set { this.Header.ToolTipText = value; }
		}

		#endregion end of IToolTipElement

		#region Icons

		public void SetIcons(C1Icon verticalCollapseIcon, C1Icon verticalExpandIcon, C1Icon horizontalExpandIcon, C1Icon horizontalCollapseIcon)
		{
			// Each null argument falls back to the matching entry in Consts.DefaultIcons, so
			// callers can replace only some of the four glyphs.
			_verticalCollapseIcon = verticalCollapseIcon ?? Consts.DefaultIcons["VerticalCollapseIcon"];
			_verticalExpandIcon = verticalExpandIcon ?? Consts.DefaultIcons["VerticalExpandIcon"];
			_horizontalExpandIcon = horizontalExpandIcon ?? Consts.DefaultIcons["HorizontalExpandIcon"];
			_horizontalCollapseIcon = horizontalCollapseIcon ?? Consts.DefaultIcons["HorizontalCollapseIcon"];

			// Re-picks the glyph for the current state so the header shows the new icons right
			// away.
			SetExpandedState(_isExpanded);
		}

		public void SetCloseIcon(C1Icon closeIcon)
		{
			_closeIcon = closeIcon ?? Consts.DefaultIcons["CloseIcon"];
			Header.SetCloseIcon(_closeIcon);
		}

		internal void DisplayIcon(IconType iconType, bool visible)
		{
			switch(iconType)
			{
				case IconType.HeaderIcon:
					Header.ShowIcon = visible;
					break;
				case IconType.CloseIcon:
					Header.ShowCloseButton = visible;
					break;
				case IconType.ExpandCollapseIcon:
					Header.ShowExpandIcon = visible;
					break;
				default:
					break;
			}

			// Only the header is repainted; toggling icon visibility does not mark the page layout
			// dirty.
			Header.Invalidate();
		}

		#endregion end of Icons

		#region Common properties

		public bool IsExpanded
		{
			get
			{
				return this._isExpanded;
			}
			set
			{
				if (this._isExpanded != value)
				{
					this._isExpanded = value;
					// Runs only on a real change, so setting the same value again does not
					// repaint.
					this.SetExpandedState(value);
				}
			}
		}

		internal bool IsActive
		{
			get;
			set;
		}

		internal Orientation Orientation
		{
			get;
			set;
		}

		private void SetExpandedState(bool isExpanded)
		{
			// The icon pairing mirrors SetDirection case by case. For example, Up shows the
			// vertical expand icon when expanded, the reverse of Down, because the header sits
			// below the content. Both switches must stay in step or the glyph will flip after a
			// toggle.
			switch (this._expandDirection)
			{
				case ExpandDirection.Down:
					Header.SetExpandIcon(isExpanded ? _verticalCollapseIcon : _verticalExpandIcon);
					break;

				case ExpandDirection.Up:
					Header.SetExpandIcon(isExpanded ? _verticalExpandIcon : _verticalCollapseIcon);
					break;

				case ExpandDirection.Left:
					Header.SetExpandIcon(isExpanded ? _horizontalExpandIcon : _horizontalCollapseIcon);
					break;

				case ExpandDirection.Right:
					Header.SetExpandIcon(isExpanded ? _horizontalCollapseIcon : _horizontalExpandIcon);
					break;
			}

			this.Invalidate();
		}

		/// <summary>
		/// Set panel direction
		/// </summary>
		public void SetDirection(ExpandDirection direction, bool stopOnEquality = true)
		{
			// if no change - exit
			if (direction == _expandDirection && stopOnEquality)
				return;

			// With stopOnEquality set to false, this runs even when the direction is unchanged.
			// For example, Left gives Horizontal orientation, a VerticalLeft header and a header
			// docked Right, so the content opens to the left of the header.
			switch (direction)
			{
				case ExpandDirection.Down:
				Orientation = Orientation.Vertical;
				Header.SetOrientation(PageHeaderOrientation.Horizontal);
				Header.SetExpandIcon(_isExpanded ? _verticalCollapseIcon : _verticalExpandIcon);
				SetDock(Header, DockStyle.Top);
				break;

				case ExpandDirection.Up:
				Orientation = Orientation.Vertical;
				Header.SetOrientation(PageHeaderOrientation.Horizontal);
				Header.SetExpandIcon(_isExpanded ? _verticalExpandIcon : _verticalCollapseIcon);
				SetDock(Header, DockStyle.Bottom);
				break;

				case ExpandDirection.Left:
				Orientation = Orientation.Horizontal;
				Header.SetOrientation(PageHeaderOrientation.VerticalLeft);
				Header.SetExpandIcon(_isExpanded ? _horizontalExpandIcon : _horizontalCollapseIcon);
				SetDock(Header, DockStyle.Right);
				break;

				case ExpandDirection.Right:
				Orientation = Orientation.Horizontal;
				Header.SetOrientation(PageHeaderOrientation.VerticalRight);
				Header.SetExpandIcon(_isExpanded ? _horizontalCollapseIcon : _horizontalExpandIcon);
				SetDock(Header, DockStyle.Left);
				break;
			}

			// The direction is recorded only after the header has been reconfigured, so
			// SetExpandedState reads the new side from then on.
			_expandDirection = direction;
			this.Invalidate();
		}

		internal bool RightToLeftLayout
		{
			get
			{
				return this._rightToLeftLayout;
			}
			set
			{
				if (this._rightToLeftLayout != value)
				{
					this._rightToLeftLayout = value;
					// Only the header's RightToLeft follows this flag. The view's own RightToLeft,
					// set false in the constructor, is what LayoutChildren reads to mirror Left
					// and Right docks.
					this.Header.RightToLeft = value;
				}
			}
		}

		internal void ApplyStyle(BaseThemeProvider provider, bool themeApplied, int deviceDpi)
		{
			AccordionTheme theme = (AccordionTheme)provider.CurrentTheme;
			// Hot and Disabled sub-styles are created on demand so the theme and the DPI scaling
			// below have objects to write into.
			if (this.Style.Hot == null)
				this.Style.Hot = new Framework.Style();
			if (this.Style.Disabled == null)
				this.Style.Disabled = new Framework.Style();

			theme.Pages.ApplyToStyle(this.Style);
			// The active-page theme is applied after the base page theme, so its values override
			// the base values for the active page.
			if (IsActive)
				theme.ActivePage.ApplyToStyle(this.Style);

			DpiHelper.ScaleToDPI(this.Style, deviceDpi);
			DpiHelper.ScaleToDPI(this.Style.Hot, deviceDpi);
			DpiHelper.ScaleToDPI(this.Style.Disabled, deviceDpi);
			DpiHelper.ScaleToDPI(Framework.Style.DefaultStyle, deviceDpi);

			this.Header.ApplyStyle(provider, true, deviceDpi, IsActive);

			// Copies the resolved font and fore color to the owning page so it matches the themed
			// view.
			Owner.Font = this.Style.Font;
			Owner.ForeColor = Style.ForeColor;
			Invalidate();
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.GotFocus != null)
				this.GotFocus(this, EventArgs.Empty);
		}

		public override void Layout(Graphics g)
		{
			// A clean page skips all work and keeps its previous bounds.
			if (IsDirty)
			{
				AccordionView v = this.GetParent<AccordionView>();

				if (Orientation == Orientation.Horizontal)
				{
					((Element)this.Header).AutoWidth = true;
					((Element)this.Header).AutoHeight = false;

					// Horizontal pages stretch the header over the parent's inner height. For
					// example, a parent height of 300 minus a border of 2 and padding of 8 gives
					// 290. Subtracting the page margins of 4 and the border of 2 gives a header
					// height of 284.
					int height = v.Height - v.Style.Border.Height - v.Style.Padding.Height;
					((Element)this.Header).Height = height - this.Style.Margins.Height - this.Style.Border.Height;
				}
				else
				{
					((Element)this.Header).AutoWidth = false;
					((Element)this.Header).AutoHeight = true;

					// Vertical pages stretch the header over the parent's inner width in the same
					// way, and the header's height is computed automatically.
					int width = v.Width - v.Style.Border.Width - v.Style.Padding.Width;
					((Element)this.Header).Width = width - this.Style.Margins.Width - this.Style.Border.Width;
				}

				base.Layout(g);
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			Size sz = Size.Empty;			

			// Calc size for dock style
			for (int i = Children.Count-1; i >=0 ; i--)
			{
				Element pageElem = Children[i];

				if (!pageElem.Visible)
					continue;

				if (pageElem.AutoSize)
					pageElem.SetDirty();

				if (pageElem.IsDirty)
				{
					pageElem.Layout(g);
				}

				switch (GetDock(pageElem))
				{
					case DockStyle.Top:
					case DockStyle.Bottom:
						sz.Height += pageElem.Height;
						sz.Width = Math.Max(sz.Width, pageElem.Width);
						break;

					case DockStyle.Left:
					case DockStyle.Right:
						sz.Width += pageElem.Width;
						sz.Height = Math.Max(sz.Height, pageElem.Height);
						break;

					case DockStyle.Fill:
						sz.Width = Math.Max(sz.Width, pageElem.Width);
						sz.Height = Math.Max(sz.Height, pageElem.Height);
						break;
				}
			}

			// Add space for expanded area

			if (IsExpanded)
			{
				// Example: a vertical page with a 30-pixel header and a ContentHeight of 200
				// requests a height of 230 when expanded and 30 when collapsed.
				if (Orientation == Orientation.Vertical)
					sz.Height += ContentHeight;
				else
					sz.Width += ContentWidth;
			}

			// Fit to content and set page size and content position
			base.SizeToContent(g, false, sz);
			// After SizeToContent, this inner rectangle shrinks as each docked child takes its
			// edge. Children earlier in the list take the outermost positions.
			Rectangle r = ContentBounds;
			
			// Layout visible docked children -- bounds are used by AccordionView element for find pageElems.
			foreach (Element pageElem in Children)
			{
				if (!pageElem.Visible)
					continue;

				Rectangle pageElemRect = r;

				// Clamping keeps a child that is larger than the remaining space inside the page.
				int h = Math.Min(pageElem.Height, r.Height);
				int w = Math.Min(pageElem.Width, r.Width);

				DockStyle dock = GetDock(pageElem);

				// Right-to-left swaps only the Left and Right docks; Top and Bottom stay as they
				// are.
				if (RightToLeft)
				{
					if (dock == DockStyle.Right)
						dock = DockStyle.Left;
					else if (dock == DockStyle.Left)
						dock = DockStyle.Right;
				}

				switch (dock)
				{
					case DockStyle.Fill:
						// Fill children are skipped here so the second loop can give them whatever
						// space is left after every edge child is placed.
						continue;

					case DockStyle.Top:
						pageElemRect.Height = h;
						r.Y += h;
						r.Height -= h;
						break;

					case DockStyle.Bottom:
						pageElemRect.Y = r.Bottom - h;
						pageElemRect.Height = h;
						r.Height -= h;
						break;

					case DockStyle.Left:
						pageElemRect.Width = w;
						r.X += w;
						r.Width -= w;
						break;

					case DockStyle.Right:
						pageElemRect.X = r.Right - w;
						pageElemRect.Width = w;
						r.Width -= w;
						break;
				}

				pageElem.SetBounds(g, pageElemRect);

			} // foreach (Element pageElem in Children)

			// Fill remaining rect
			foreach (Element pageElem in Children)
			{
				if (pageElem.Visible && GetDock(pageElem) == DockStyle.Fill)
				{
					// If there are several Fill children, each receives the same remaining
					// rectangle.
					pageElem.SetBounds(g, r);
				}
			}
		}
		#endregion end of Common properties
	}
}
