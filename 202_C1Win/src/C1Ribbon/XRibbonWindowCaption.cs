/*
 * Builds the caption strip of a ribbon form and the element tree of a ribbon status bar. The
 * caption element docks a left row panel, the ribbon's contextual header area and a filling right
 * panel. It sizes itself from either a custom style set or a theme, and draws the window caption,
 * joined with any child caption, into whichever of those gaps is free. The status bar docks a
 * sizing-grip area, a right pane, a separator and a filling left pane, and styles them and their
 * ribbon-element children. During layout it auto-hides items from the end of whichever pane
 * overflows, then lays out again.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections;
using System.Windows.Forms.VisualStyles;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	
	/// <summary>
	/// Caption element that is not hit-testable itself. Its only direct child is a dock panel, and
	/// its text is painted in RenderContent rather than held by a child element.
	/// </summary>
	internal class XRibbonWindowCaption : XRibbonElement
	{
		private DockPanel	_dockPanel;
		private RowPanel	_leftPanel;
		/// <summary>
		/// Taken from the ribbon in the constructor rather than created here, so its children are
		/// the ribbon's contextual tab group elements.
		/// </summary>
		private XRibbonContextualHeaderArea	_contextualHeaderArea;
		private RowPanel	_rightPanel;
		/// <summary>
		/// Both caption strings are kept non-null by their setters, so RenderContent can test
		/// Length without null checks.
		/// </summary>
		private string _windowCaption = string.Empty;
		private string _childCaption = string.Empty;

		internal XRibbonWindowCaption(IRibbonItem ribbonItem) : base (ribbonItem)
		{
			_dockPanel = new DockPanel();
			_leftPanel = new RowPanel();
			// The cast requires the ribbon item to be a C1Ribbon; any other item throws
			// InvalidCastException here.
			_contextualHeaderArea = ((C1Ribbon)ribbonItem).ContextualHeaderArea;
			_rightPanel = new RowPanel();

			// Docking order matters: the left panel takes its width first, then the header area is
			// docked left of what remains, and the right panel fills the rest. RenderContent reads
			// these three widths to choose where the text goes.
			Children.Add(_dockPanel);
			_dockPanel.AddChild(_leftPanel, DockStyle.Left);
			_dockPanel.AddChild(_contextualHeaderArea, DockStyle.Left);
			_dockPanel.AddChild(_rightPanel, DockStyle.Fill);
			base.HitTestable = false;
		}

		#region Overriden properties

		internal override bool IsDraggable
		{
			get { return false;  }
		}

		#endregion Overriden properties

		#region Accessibility members

		protected override AccessibleRole AccRole
		{
			get {return AccessibleRole.TitleBar;}
		}

		protected override string AccName
		{
			get {return string.Empty;}
		}

		protected override ArrayList AccChildren
		{
			get
			{
				ArrayList list = new ArrayList();
				// The foreach cast assumes every child of the header area is an
				// XRibbonContextualTabGroup. Hidden groups are left out of the accessible
				// children.
				foreach (XRibbonContextualTabGroup tg in _contextualHeaderArea.Children)
				{
					if (tg.Visible) list.Add(tg);
				}
				return list;
			}
		}

		#endregion Accessibility members

		#region Public properties

		internal RowPanel LeftPanel
		{
			get {return _leftPanel;}
		}

		internal RowPanel ContextualHeaderArea
		{
			get {return _contextualHeaderArea;}
		}

		#endregion Public properties

		#region Internal methods

		/// <summary>
		/// A null caption is stored as an empty string, and the element is marked dirty so the next
		/// paint uses the new text.
		/// </summary>
		internal void SetCaption(string windowCaption)
		{
			if (windowCaption == null)
			{
				windowCaption = string.Empty;
			}
			_windowCaption = windowCaption;
			SetDirty();
		}

		/// <summary>
		/// Same null handling as SetCaption. A non-empty child caption is joined to the window
		/// caption at paint time.
		/// </summary>
		internal void SetChildCaption(string childCaption)
		{
			if (childCaption == null)
			{
				childCaption = string.Empty;
			}
			_childCaption = childCaption;
			SetDirty();
		}

		/// <summary>
		/// Only marks the caption dirty. Whether the form has a border is read back from the
		/// ribbon's FormHasBorder when styling and rendering.
		/// </summary>
		internal void OnFormBorderUpdated(bool borderExists)
		{
			SetDirty();
		}

		#endregion Internal methods

		#region Overriden methods

		/// <summary>
		/// Outside design mode the base hit test is used. In design mode a point inside the caption
		/// is shifted into caption-local coordinates and tested only against the contextual header
		/// area.
		/// </summary>
		public override Element HitTest(Point pt)
		{
			if (!IsDesignMode())
				return base.HitTest(pt);
			if (!this.Visible || !this.Bounds.Contains(pt))
				return null;
			pt.Offset(-this.Bounds.X, -this.Bounds.Y);
			return _contextualHeaderArea.HitTest(pt);
		}

		/// <summary>
		/// Custom-style sizing: the caption gets the FormTitleHeight constant when the form has a
		/// border, the quick access toolbar is visible above the ribbon, or any contextual tab
		/// group is visible. Otherwise it is assigned -1.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			C1Ribbon cr = (C1Ribbon)this.RibbonItem;
			RibbonStyle rs = cr.RibbonStyle;

			Style = xss[XFormAreaStyles.WindowCaptionArea];
			bool showTitle = false;
			if (cr.FormHasBorder || (cr.Qat.Visible && !cr.Qat.BelowRibbon))
			{
				showTitle = true;
			}
			else
			{
				foreach (RibbonContextualTabGroup tg in cr.ContextualTabGroups)
				{
					if (tg.Visible)
					{
						showTitle = true;
						break;
					}
				}
			}
			Height = showTitle ? rs.ConstSet[StyleConst.FormTitleHeight] : -1;
			_contextualHeaderArea.Style = xss[XCommonStyles.SpreadContents];
			// Each contextual tab group is restyled with the same style set, so groups match the
			// caption after a style change.
			foreach (XRibbonContextualTabGroup ctg in _contextualHeaderArea.Children)
			{
				ctg.ApplyStyleSet(xss);
			}
		}

		/// <summary>
		/// Theme sizing: with a glass effect the height is fixed at 22 scaled pixels. Otherwise it
		/// is 22 scaled pixels only when the ribbon reports NoElementsInCaption and either a
		/// visible application menu lacks the Win7 look or a contextual group is visible; else it
		/// is -1.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			C1Ribbon cr = (C1Ribbon)RibbonItem;
			XRibbon xr = cr.XRibbon;
			VisualStyle visualStyle = theme.VisualStyle;
			Style ws = theme[RibbonStyles.WindowCaptionArea].Clone();
			if (cr.HasGlassEffect)
			{
				Height = Util.Scale(22);
			}
			else
			{
				int height = -1;
				if (cr.NoElementsInCaption)
				{
					if (cr.ApplicationMenu.Visible && !cr.ApplicationMenu.XRibbonAppMenu.ActualWin7Look)
					{
						height = Util.Scale(22);
					}
					else
					{
						foreach (RibbonContextualTabGroup tg in cr.ContextualTabGroups)
						{
							if (tg.Visible)
							{
								height = Util.Scale(22);
								break;
							}
						}
					}
				}
				Height = height;
				// Styles other than the 2010 ones take the form background image, chosen by
				// whether the caption is active.
				if (!RibbonUtil.Is2010Style(visualStyle))
				{
					ThemeImages ti = ThemeImages.GetInstance(visualStyle);
					ws.BackImage = ti.GetFormImage((xr.CaptionActive) ? FormImage.Active : FormImage.Inactive);
				}
			}
			Style = ws;
			_contextualHeaderArea.Style = theme[RibbonStyles.OuterElement];
			foreach (XRibbonContextualTabGroup ctg in _contextualHeaderArea.Children)
			{
				ctg.ApplyTheme(theme);
			}
		}

		/// <summary>
		/// When the ribbon has elements in its caption, the Visible and Enabled flags are cleared
		/// only for the duration of the base layout. Afterwards they are set to true, not restored
		/// to their earlier values.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			bool hiddenMembersRemoved = true;
			if (((C1Ribbon)RibbonItem).NoElementsInCaption)
			{
				hiddenMembersRemoved = false;
			}
			if (hiddenMembersRemoved)
			{
				SetFlags(ElementFlags.Visible, false);
				SetFlags(ElementFlags.Enabled, false);
			}
			base.LayoutChildren (g);
			if (hiddenMembersRemoved)
			{
				SetFlags(ElementFlags.Visible, true);
				SetFlags(ElementFlags.Enabled, true);
			}
		}

		/// <summary>
		/// Paints the caption text after the base content. With window "App" and child "Doc", the
		/// text is "Doc - App", or "App - [Doc]" when square brackets are requested. Nothing is
		/// drawn when the joined text is empty or the form has no border.
		/// </summary>
		public override void RenderContent(Graphics g, Rectangle r)
		{
			base.RenderContent (g, r);

			C1Ribbon cr = (C1Ribbon)RibbonItem;
			bool childCaptionInSquareBrackets = cr.ChildCaptionInSquareBrackets;
			string caption = _windowCaption;
			if (_childCaption.Length > 0)
			{
				if (!childCaptionInSquareBrackets)
					caption = _childCaption + " - " + caption;
				else
					caption = caption + " - [" + _childCaption + "]";
			}
			if (caption.Length == 0 || !cr.FormHasBorder)
				return; // nothing to draw

			XRibbon xr = cr.XRibbon;
			C1RibbonForm form = (C1RibbonForm)cr.RibbonForm;
			bool customStyle = cr.VisualStyle == VisualStyle.Custom;
			HorizontalAlignment alignment = cr.CaptionAlignment;
			bool rtl = cr.Rtl;
			// In right-to-left mode Left and Right alignment swap, and Center is unchanged.
			if (rtl)
			{
				if (alignment == HorizontalAlignment.Left)
				{
					alignment = HorizontalAlignment.Right;
				}
				else if (alignment == HorizontalAlignment.Right)
				{
					alignment = HorizontalAlignment.Left;
				}
			}

			// With contextual groups shown, the text goes into the left panel if it is wider than
			// the right panel plus a quarter of it. For example, a right panel of 200 gives 250,
			// so a 260-wide left panel wins. Either choice is inset by 4 scaled pixels on both
			// sides.
			if (_contextualHeaderArea.Width > 0)
			{
				int totalWidth = _rightPanel.Width;
				totalWidth += totalWidth >> 2;
				int offset = Util.Scale(4);
				if (_leftPanel.Width > totalWidth)
				{
					if (!rtl)
					{
						r.X += offset;
					}
					else
					{
						// Right-to-left text in the left-panel case is measured back from the
						// rectangle's right edge.
						r.X = r.Right - _leftPanel.Width + offset;
					}
					r.Width = _leftPanel.Width - offset - offset;
				}
				else
				{
					if (!rtl)
					{
						r.X += _leftPanel.Width + _contextualHeaderArea.Width + offset;
					}
					r.Width = _rightPanel.Width - offset - offset;
				}
			}
			else
			{
				// Without contextual groups, a margin is taken and its half is rounded up: a 5
				// gives 3. So Center moves X by 3 and narrows by 6, Left moves 5 and narrows 8,
				// and Right moves 3 and narrows 8.
				int xOffset = customStyle ? cr.RibbonStyle.ConstSet[StyleConst.FormTextOffsetX] : Util.Scale(5);
				int xOffsetHalf = (xOffset + 1) / 2;
				switch (alignment)
				{
					case HorizontalAlignment.Center:
						r.X += xOffsetHalf;
						r.Width -= xOffsetHalf + xOffsetHalf;
						break;
					case HorizontalAlignment.Left:
						r.X += xOffset;
						r.Width -= xOffset + xOffsetHalf;
						break;
					case HorizontalAlignment.Right:
						r.X += xOffsetHalf;
						r.Width -= xOffset + xOffsetHalf;
						break;
				}
			}
			// Text is skipped entirely when under 20 scaled pixels of width remain.
			if (r.Width < Util.Scale(20))
				return; // too thin
			Font f = form.CaptionFontInner;
			if (customStyle)
			{
				RibbonStyle rvs = cr.RibbonStyle;
				Color foreColor = rvs.ColorSet[(form.CaptionActive) ? StyleColor.FormCaptionActive : StyleColor.FormCaptionInactive];
				TextFormatFlags tf = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
				// In a non-zero DPI mode the text is centered vertically; otherwise the style's
				// FormTextOffsetY shifts it down and shortens the rectangle.
				if ((int)Util.DpiMode != 0)
				{
					tf |= TextFormatFlags.VerticalCenter;
				}
				else
				{
					int yOffset = rvs.ConstSet[StyleConst.FormTextOffsetY];
					r.Height -= yOffset;
					r.Y += yOffset;
				}
				if (alignment == HorizontalAlignment.Center)
					tf |= TextFormatFlags.HorizontalCenter;
				else if (alignment == HorizontalAlignment.Right)
					tf |= TextFormatFlags.Right;
				if (rtl)
					tf |= TextFormatFlags.RightToLeft;
				TextRenderer.DrawText(g, caption, f, r, foreColor, tf);
			}
			else if (!cr.HasGlassEffect || !VisualStyleRenderer.IsSupported)
			{
				// Non-glass themed path. The rendering hint is switched to ClearType here and put
				// back at the end of this branch.
				r = RenderStyle.PaddingRtl.Deflate(r);
				TextRenderingHint textRenderingHint = g.TextRenderingHint;
				g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

				TextFormatFlags tf = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
				if (rtl)
					tf |= TextFormatFlags.RightToLeft;
				RibbonTheme theme = xr.Theme;

				// A single color is used when there is no child caption or the caption is
				// inactive; the active and inactive theme colors differ.
				if (_childCaption.Length == 0 || !xr.CaptionActive)
				{
					if (alignment == HorizontalAlignment.Center)
						tf |= TextFormatFlags.HorizontalCenter;
					else if (alignment == HorizontalAlignment.Right)
						tf |= TextFormatFlags.Right;
					Color foreColor = xr.CaptionActive ? theme.ParentFormCaptionColor : theme.InactiveFormCaptionColor;
					TextRenderer.DrawText(g, caption, f, r, foreColor, tf);
				}
				else
				{
					// The two parts are drawn separately in different colors. A leading child
					// caption gets the child color and the window part the parent color; with
					// brackets the order and colors swap.
					string caption1, caption2;
					Color foreColor;
					if (!childCaptionInSquareBrackets)
					{
						caption1 = _childCaption;
						caption2 = " - " + _windowCaption;
						foreColor = theme.ChildFormCaptionColor;
					}
					else
					{
						caption1 = _windowCaption;
						caption2 = " - [" + _childCaption + "]";
						foreColor = theme.ParentFormCaptionColor;
					}
					// The first part is measured within the rectangle. If less than 16 scaled
					// pixels would be left for the second part, only the first part is drawn,
					// ellipsized if needed.
					Size propSize = r.Size;
					Size sz0 = TextRenderer.MeasureText(g, caption1, f, propSize, tf);
					propSize.Width -= sz0.Width;
					if (propSize.Width < Util.Scale(16))
					{
						if (alignment == HorizontalAlignment.Center)
							tf |= TextFormatFlags.HorizontalCenter;
						else if (alignment == HorizontalAlignment.Right)
							tf |= TextFormatFlags.Right;
						TextRenderer.DrawText(g, caption1, f, r, foreColor, tf);
					}
					else
					{
						if (rtl)
							tf |= TextFormatFlags.Right;
						Size sz1 = TextRenderer.MeasureText(g, caption2, f, propSize, tf);
						int xOffset1 = 0, xOffset2 = 0;
						// The offsets place both parts as one block. With width 300 and part
						// widths 80 and 120, the spare is 100: Center shifts by 50 and trims 50 on
						// the right, Left trims 100 on the right, and Right shifts by 100.
						switch (alignment)
						{
							case HorizontalAlignment.Center:
								xOffset1 = (r.Width - sz0.Width - sz1.Width) / 2;
								xOffset2 = xOffset1;
								break;
							case HorizontalAlignment.Left:
								xOffset2 = r.Width - sz0.Width - sz1.Width;
								break;
							case HorizontalAlignment.Right:
								xOffset1 = r.Width - sz0.Width - sz1.Width;
								break;
						}
						r.X += xOffset1;
						r.Width -= xOffset1 + xOffset2;
						TextRenderer.DrawText(g, caption1, f, r, foreColor, tf);
						// Left to right, the second part starts after the first. Right to left, X
						// stays put and the Right flag keeps the narrowed rectangle right-aligned,
						// so the second part lands left of the first.
						if (!rtl)
							r.X += sz0.Width;
						r.Width -= sz0.Width;
						if (!childCaptionInSquareBrackets)
							foreColor = theme.ParentFormCaptionColor;
						else
							foreColor = theme.ChildFormCaptionColor;
						TextRenderer.DrawText(g, caption2, f, r, foreColor, tf);
					}
				}
				g.TextRenderingHint = textRenderingHint;
			}
			else
			{
				// Glass path: the height is reduced by 2 scaled pixels, and alignment is passed as
				// 0 for left, 1 for center or 2 for right.
				r.Height -= Util.Scale(2);
				int alignType = 1;
				if (alignment == HorizontalAlignment.Left)
					alignType = 0;
				else if (alignment == HorizontalAlignment.Right)
					alignType = 2;
				Util.DrawGlowingCaption(g, caption, f, r,
					alignType, SystemColors.ActiveCaptionText, true, rtl);
			}
		}

		#endregion Overriden methods
	}

	/// <summary>
	/// A row panel that reports itself to accessibility as a grip named "Sizing Grip". It has no
	/// children, ignores value writes and has no-op actions.
	/// </summary>
	internal class XSizingGrip : RowPanel, IRibbonAccessibleElement
	{
		internal XSizingGrip()
		{
		}

		#region IRibbonAccessibleElement

		Element IRibbonAccessibleElement.Element { get { return this; } }
		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				// The accessible object is created on first request and then reused.
				if (_accObject == null)
					_accObject = new ElementAccessibleObject(this);
				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role {get {return AccessibleRole.Grip;}}
		string IRibbonAccessibleElement.Name {get {return "Sizing Grip";}}
		string IRibbonAccessibleElement.Value { get {return string.Empty;} set {} }
		AccessibleStates IRibbonAccessibleElement.State {get {return AccessibleStates.None;}}
		ArrayList IRibbonAccessibleElement.Children {get {return null;}}
		string IRibbonAccessibleElement.DefaultAction {get {return string.Empty;}}
		void IRibbonAccessibleElement.DoDefaultAction() {}
		void IRibbonAccessibleElement.Focus() {}

		#endregion IRibbonAccessibleElement

		#region Fields

		private ElementAccessibleObject _accObject;

		#endregion Fields
	}

	/// <summary>
	/// Status bar element. Panes are docked from the right edge inward, and the left pane takes the
	/// remaining width.
	/// </summary>
	internal class XStatusBar : DockPanel
	{
		#region Interface

		// internal methods
		internal XStatusBar(C1StatusBar statusBar)
		{
			_statusBar = statusBar;
			// Office2007Blue is the starting style until VisualStyle is set.
			_visualStyle = VisualStyle.Office2007Blue;
			_leftPaneArea = new RowPanel();
			_areaSeparator = new RowPanel();
			_rightPaneArea = new RowPanel();
			_sizingGripArea = new RowPanel();
			_sizingGrip = new XSizingGrip();

			_sizingGripArea.Children.Add(_sizingGrip);
			AddChild(_sizingGripArea, DockStyle.Right);
			AddChild(_rightPaneArea, DockStyle.Right);
			AddChild(_areaSeparator, DockStyle.Right);
			AddChild(_leftPaneArea, DockStyle.Fill);
		}
		internal void Dispose()
		{
		}

		// internal properties
		internal Element LeftPaneArea {get {return _leftPaneArea;}}
		internal Element RightPaneArea {get {return _rightPaneArea;}}
		internal VisualStyle VisualStyle
		{
			get {return _visualStyle;}
			set
			{
				// A different style drops the cached theme so the next Theme read loads the
				// matching one; setting the same value keeps the cache.
				if (_visualStyle != value)
				{
					_visualStyle = value;
					_theme = null;
				}
			}
		}
		internal bool CustomStyle {get {return _visualStyle == VisualStyle.Custom;}}
		internal RibbonTheme Theme
		{
			get
			{
				if (_theme == null)
					_theme = RibbonTheme.GetRibbonTheme(_visualStyle);
				return _theme;
			}
		}
		internal XStyleSet XStyleSet
		{
			get
			{
				// The style set is created on first use and refreshed once whenever the status bar
				// flags it, after which the flag is cleared.
				if (_xStyleSet == null)
					_xStyleSet = new XStyleSet(_statusBar);
				if (_statusBar.StyleSetNeedsRefresh)
				{
					_xStyleSet.Refresh();
					_statusBar.StyleSetNeedsRefresh = false;
				}
				return _xStyleSet;
			}
		}
		internal int MaxViewAreaWidth
		{
			get
			{
				// Status bar width minus the separator, and minus the grip area only when it is
				// shown. For example, 500 - 16 - 4 = 480.
				int width = _statusBar.Width;
				if (_sizingGripArea.Visible)
					width -= _sizingGripArea.Width;
				width -= _areaSeparator.Width;
				return width;
			}
		}
		internal bool SizingGripVisible {get {return _sizingGripArea.Visible;}}
		internal XSizingGrip SizingGrip {get {return _sizingGrip;}}
		internal bool Rtl {get{return _statusBar.Rtl;}}

		// internal functions
		internal ArrayList GetAccChildren()
		{
			// Order is left-pane items, then right-pane items, then the grip if its area is
			// visible.
			ArrayList list = new ArrayList();
			RibbonUtil.EnumAccItems(list, _leftPaneArea.Children);
			RibbonUtil.EnumAccItems(list, _rightPaneArea.Children);
			if (_sizingGripArea.Visible)
				list.Add(_sizingGrip);
			return list;
		}
		internal void UpdateSizingGripVisibility()
		{
			// Turning off the status bar's SizingGrip always hides the grip area.
			if (!_statusBar.SizingGrip)
			{
				_sizingGripArea.Visible = false;
				return;
			}
			Form form = _statusBar.FindForm();
			// With no hosting form the grip shows. Otherwise it needs a non-maximized form with a
			// sizable border style.
			_sizingGripArea.Visible = (form == null ||
				(!Util.IsFormMaximized(form) &&
				(form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)));
		}
		internal void ApplyTheme()
		{
			// A custom visual style uses the style set; every other style uses the cached theme.
			if (CustomStyle)
				ApplyStyleSet(XStyleSet);
			else
				ApplyTheme(Theme);
		}

		#endregion Interface

		#region Implementation (Appearance)

		// Appearance related implementation
		internal void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = _statusBar.RibbonStyle;

			Style = xss[XStatusBarStyles.StatusBar];

			_leftPaneArea.Height = rs.ConstSet[StyleConst.StatusBarHeight];
			_leftPaneArea.Style = xss[XStatusBarStyles.NotificationsArea];

			_areaSeparator.Width = rs.ConstSet[StyleConst.StatusBarAreaSeparatorWidth];
			_areaSeparator.Style = xss[XStatusBarStyles.AreaSeparator];

			_rightPaneArea.Height = rs.ConstSet[StyleConst.StatusBarHeight];
			_rightPaneArea.Style = xss[XStatusBarStyles.ViewControlsArea];

			_sizingGrip.Style = xss[XStatusBarStyles.SizingGrip];
			// Under a custom style set the grip is assigned a size of (-1, -1), while the theme
			// path sizes it from its image.
			_sizingGrip.Size = new Size(-1, -1);
			_sizingGripArea.Width = rs.ConstSet[StyleConst.SizingGripAreaWidth];
			_sizingGripArea.Style = xss[XStatusBarStyles.SizingGripArea];

			// Only children that are ribbon elements are restyled; other elements in a pane are
			// skipped.
			foreach (Element el in _leftPaneArea.Children)
			{
				XRibbonElement re = el as XRibbonElement;
				if (re != null)
					re.ApplyStyleSet(xss);
			}
			foreach (Element el in _rightPaneArea.Children)
			{
				XRibbonElement re = el as XRibbonElement;
				if (re != null)
					re.ApplyStyleSet(xss);
			}
		}
		private void ApplyTheme(RibbonTheme theme)
		{
			// The theme's status bar style is cloned before the control's font is assigned to it.
			Style = theme[RibbonStyles.StatusBar].Clone();
			Style.Font = _statusBar.Font;
			_leftPaneArea.Style = theme[StatusBarStyles.NotificationsArea];
			_leftPaneArea.Height = Util.Scale(23);
			_areaSeparator.Style = theme[StatusBarStyles.AreaSeparator];
			// The separator and grip sizes come from their theme background images, so those
			// styles must carry a BackImage.
			_areaSeparator.Width = _areaSeparator.Style.BackImage.Width;
			_rightPaneArea.Style = theme[StatusBarStyles.ViewControlsArea];
			_rightPaneArea.Height = Util.Scale(23);

			_sizingGrip.Style = theme[StatusBarStyles.SizingGrip];
			_sizingGrip.Size = Util.SizeScale(_sizingGrip.Style.BackImage.Size);
			_sizingGripArea.Width = Util.Scale(16);
			Style sgaStyle = theme[StatusBarStyles.SizingGripArea].Clone();
			// With an Aero border, the grip area gets a 1-pixel scaled bottom padding.
			if (_statusBar.HasAeroBorder)
				sgaStyle.Padding = Util.ThickScale(0, 0, 0, 1);
			_sizingGripArea.Style = sgaStyle;

			foreach (Element el in _leftPaneArea.Children)
			{
				XRibbonElement re = el as XRibbonElement;
				if (re != null)
					re.ApplyTheme(theme);
			}
			foreach (Element el in _rightPaneArea.Children)
			{
				XRibbonElement re = el as XRibbonElement;
				if (re != null)
					re.ApplyTheme(theme);
			}
		}

		#endregion Implementation (Appearance)

		#region Implementation (Layout)

		public override void Layout(Graphics g)
		{
			// Guards against re-entry: base.Layout can call back here, and nested calls only run
			// the plain base layout.
			if (_inLayout)
			{
				base.Layout(g);
				return;
			}
			_inLayout = true;
			bool autoHiddenEnabled = false;

			ElementList leftItems = this.LeftPaneArea.Children;
			ElementList rightItems = this.RightPaneArea.Children;
			// Auto-hiding is first turned off for every item so that the widths measured next are
			// full widths. The foreach casts assume every pane child is an XRibbonElement.
			foreach (XRibbonElement re in leftItems)
				autoHiddenEnabled |= re.DisableAutoHidden();
			foreach (XRibbonElement re in rightItems)
				autoHiddenEnabled |= re.DisableAutoHidden();

			base.Layout(g);

			int sumOfLeftWidth = 0, sumOfRightWidth = 0;
			int i;
			int[] leftWidths = new int[leftItems.Count];
			for (i = 0; i < leftItems.Count; i++)
			{
				XRibbonElement xre = (XRibbonElement)leftItems[i];
				// Hidden items count as zero width.
				leftWidths[i] = xre.Visible ? xre.Width : 0;
				sumOfLeftWidth += leftWidths[i];
			}
			
			int[] rightWidths = new int[rightItems.Count];
			for (i = 0; i < rightItems.Count; i++)
			{
				XRibbonElement xre = (XRibbonElement)rightItems[i];
				rightWidths[i] = xre.Visible ? xre.Width : 0;
				sumOfRightWidth += rightWidths[i];
			}

			int rightPaneWidth = _rightPaneArea.Width;

			// Right-pane overflow hides items from the last one backwards until the rest fit. For
			// example, items 60, 50, 40 in a 120-wide pane hide only the 40. The left pane is not
			// checked in this case.
			if (sumOfRightWidth > rightPaneWidth)
			{
				for (i = rightItems.Count - 1;
					 i >= 0 && sumOfRightWidth > rightPaneWidth;
					 i--)
				{
					autoHiddenEnabled |= ((XRibbonElement)rightItems[i]).EnableAutoHidden();
					sumOfRightWidth -= rightWidths[i];
				}

				// When the right pane is auto-width or narrower than the status bar's
				// RightPaneWidth, every left-pane item is auto-hidden as well.
				if ((_rightPaneArea.AutoWidth || _rightPaneArea.Width < _statusBar.RightPaneWidth))
				{
					foreach (XRibbonElement re in leftItems)
						autoHiddenEnabled |= re.EnableAutoHidden();
				}
			}
			else
			{
				int leftPaneWidth = _leftPaneArea.Width;
				if (sumOfLeftWidth > leftPaneWidth)
				{
					for (i = leftItems.Count-1;
						i >= 0 && sumOfLeftWidth > leftPaneWidth;
						i--)
					{
						XRibbonElement xre = (XRibbonElement)leftItems[i];
						sumOfLeftWidth -= leftWidths[i];
						// A label is not hidden when its removal leaves at least 30 scaled spare
						// pixels. Instead it is told how much space it has: with a 400 pane and
						// 350 left after removal, it gets 400 - 350 - 6 = 44.
						if (xre is XRibbonLabel && (sumOfLeftWidth <= leftPaneWidth - Util.Scale(30)))
						{
							((XRibbonLabel)xre).TextElement.SbAvailableSpace = leftPaneWidth - sumOfLeftWidth - Util.Scale(6);
							autoHiddenEnabled = true;
						}
						else
						{
							autoHiddenEnabled |= xre.EnableAutoHidden();
						}
					}
				}
			}
			// After any hiding, the separator width is reset from the style, then the bar is laid
			// out, marked dirty and laid out again.
			if (autoHiddenEnabled)
			{
				if (CustomStyle)
					_areaSeparator.Width = _statusBar.RibbonStyle.ConstSet[StyleConst.StatusBarAreaSeparatorWidth];
				else
					_areaSeparator.Width = _areaSeparator.Style.BackImage.Width;
				base.Layout(g);
				SetDirty(true, true);
				base.Layout(g);
			}

			_inLayout = false;
		}

		#endregion Implementation (Layout)

		#region Implementation (Fields)

		private C1StatusBar	_statusBar;
		private VisualStyle _visualStyle;
		private RibbonTheme _theme;
		private XStyleSet	_xStyleSet;

		private RowPanel	_leftPaneArea;
		private RowPanel	_areaSeparator;
		private RowPanel	_rightPaneArea;
		private RowPanel	_sizingGripArea;
		private XSizingGrip	_sizingGrip;

		/// <summary>
		/// Set only while the outer Layout call runs, so nested calls bypass the auto-hide pass.
		/// </summary>
		private bool		_inLayout;
		#endregion Implementation (Fields)
	}
}
