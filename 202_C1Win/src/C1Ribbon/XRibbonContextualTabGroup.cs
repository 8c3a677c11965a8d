/*
 * The header element of a contextual tab group. It is a stack panel whose only child is a text
 * element, and it is paired with a tab-area element that is created with it but not added to its
 * children. Appearance comes from one of two paths: ApplyStyleSet together with the name-keyed
 * UpdateStyle, or ApplyTheme. In both, TabColor picks the brushes, colors or background image. A
 * left click, or the accessibility default action, expands a hidden ribbon, selects the group's
 * first visible and clickable tab, and then raises the item's Click. Changes to TabColor,
 * ForeColor, Font and Text ask the owning ribbon control to update.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonContextualTabGroup : StackPanel, IRibbonElement, IToolTipElement, IRibbonAccessibleElement
	{
		private IRibbonItem _ribbonItem;
		private ElementAccessibleObject _accObject;

		// ** children members
		private AeroTextElement _textElement;
		/// <summary>
		/// Created with this group as its owner, but kept outside Children. GetTabGroupBounds uses
		/// it to extend the group's painted area over its tabs.
		/// </summary>
		private XRibbonContextualTabPlace _tabArea;

		// ** members
		private RibbonTabColor _tabColor = RibbonTabColor.Orange;
		private Font _font;
		/// <summary>
		/// Transparent means no override. UpdateStyle and ApplyTheme use this color only when it is
		/// something else.
		/// </summary>
		private Color _foreColor = Color.Transparent;
		public string _toolTipText = string.Empty;
		private bool _visibleComponent = true;

		// ** constructor
		internal XRibbonContextualTabGroup(IRibbonItem ribbonItem)
		{
			// set props
			this.HitTestable = true;
			_ribbonItem = ribbonItem;

			// create children and add to children
			_textElement = new AeroTextElement(null);
			_tabArea = new XRibbonContextualTabPlace(this);
			// The text element is the only child, so the stack panel lays out just the caption.
			this.Children.Add(_textElement);
		}

		// ** IRibbonAccessibleElement interface
		Element IRibbonAccessibleElement.Element
		{
			get {return this;}
		}
		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			// The accessible object is created on first use and then reused, so clients keep
			// seeing the same object for this element.
			get {{ if (_accObject == null) _accObject = new ElementAccessibleObject(this); return _accObject; }}
		}
		AccessibleRole IRibbonAccessibleElement.Role
		{
			get {return AccessibleRole.PushButton;}
		}
		string IRibbonAccessibleElement.Name
		{
			get 
			{
				string name = _ribbonItem.Name;
				// When the item has no name, the visible caption is used after its hotkey prefix
				// is removed.
				if (string.IsNullOrEmpty(name)) name = Util.RemoveHotKeyPrefix(this.Text);
				return name;
			}
		}
		string IRibbonAccessibleElement.Value
		{
			get {return string.Empty;}
			set {}
		}
		AccessibleStates IRibbonAccessibleElement.State
		{
			get {return AccessibleStates.None;}
		}
		ArrayList IRibbonAccessibleElement.Children
		{
			get {return null;}
		}
		string IRibbonAccessibleElement.DefaultAction
		{
			get {return "Press";}
		}
		void IRibbonAccessibleElement.DoDefaultAction()
		{
			this.Click();
		}
		void IRibbonAccessibleElement.Focus()
		{
		}

		// ** properties
		internal bool VisibleComponent
		{
			get {return _visibleComponent;}
			set {_visibleComponent = value;}
		}
		internal TextElement TextElement
		{
			get {return _textElement;}
		}
		internal XRibbonContextualTabPlace TabArea
		{
			get {return _tabArea;}
		}
		internal RibbonTabColor TabColor
		{
			get {return _tabColor;}
			set 
			{
				// ReapplyTheme runs only on a real change, and it does nothing while the ribbon
				// control is initializing.
				if (_tabColor != value)
				{
					_tabColor = value;
					this.ReapplyTheme();
				}
			}
		}
		internal Font Font
		{
			get {return _font;}
			set
			{
				if (_font != value)
				{
					_font = value;
					this.UpdateLayoutIfNecessary();
				}
			}
		}
		internal Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (_foreColor != value)
				{
					_foreColor = value;
					this.ReapplyTheme();
				}
			}
		}

		// ** IRibbonElement interface
		public IRibbonItem RibbonItem
		{
			get {return _ribbonItem;}
		}
		internal string Text
		{
			get { return _textElement.Text; }
			set
			{
				// Null is stored as an empty string. The ribbon update runs only when the text
				// really changes and the group is visible.
				if (value == null) value = string.Empty;
				if (_textElement.Text != value)
				{
					_textElement.Text = value;
					IRibbonControl rc = _ribbonItem.RibbonControl;
					if (rc != null && this.Visible) rc.Update(false, true);
				}
			}
		}
		// ** IToolTipElement interface
		public string ToolTipText
		{
			get {return _toolTipText; }
			set 
			{
				if (value == null) value = string.Empty;
				_toolTipText = value;
			}
		}
		// ** helper properties
		internal bool IsDesignMode()
		{
			IRibbonControl rc = _ribbonItem.RibbonControl;
			return (rc != null && rc.DesignMode);
		}
		internal bool CustomStyle
		{ 
			get 
			{
				IRibbonControl rc = _ribbonItem.RibbonControl;
				return (rc != null && rc.CustomStyle);
			}
		}
		internal RibbonStyle RibbonStyle
		{ 
			get 
			{
				IRibbonControl rc = _ribbonItem.RibbonControl;
				if (rc == null) return null;
				return rc.RibbonStyle;
			}
		}

		// ** helper functions
		internal Rectangle GetTabGroupBounds(RibbonStyle rs)
		{
			Rectangle r1 = base.GetBounds(null);
			Rectangle r2 = _tabArea.GetBounds(null);
			int topLineHeight = rs.ConstSet[StyleConst.TabGroupTopLineHeight];
			int x2 = Math.Min(r1.X, r2.X);
			int x3 = Math.Max(r1.Right, r2.Right);
			return new Rectangle(x2, r1.Y + topLineHeight, 
				x3 - x2, (r1.Height - topLineHeight) + r2.Height - 1);
		}

		// ** overrides
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// get locals
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet ss = rs.ColorSet;
			string name = ds.Name;

			// branch on name
			switch (name)
			{
				// The top border is as thick as the top-line constant. If TabColor matches none of
				// the cases, the brush and line color stay None. The back brush is sized to
				// GetTabGroupBounds, so its fill covers the header and the tab area together.
				case "ContextTabGroup":
					ds.Border = new Thickness(0, rs.ConstSet[StyleConst.TabGroupTopLineHeight], 0, 0);

					StyleBrush sb = StyleBrush.None;
					StyleColor sc = StyleColor.None;
					switch (((XRibbonContextualTabGroup)te).TabColor)
					{
						case RibbonTabColor.Blue:
							sb = StyleBrush.TabGroup_Blue;
							sc = StyleColor.TabGroupLine_Blue;
							break;
						case RibbonTabColor.Cyan:
							sb = StyleBrush.TabGroup_Cyan;
							sc = StyleColor.TabGroupLine_Cyan;
							break;
						case RibbonTabColor.Green:
							sb = StyleBrush.TabGroup_Green;
							sc = StyleColor.TabGroupLine_Green;
							break;
						case RibbonTabColor.Orange:
							sb = StyleBrush.TabGroup_Orange;
							sc = StyleColor.TabGroupLine_Orange;
							break;
						case RibbonTabColor.Red:
							sb = StyleBrush.TabGroup_Red;
							sc = StyleColor.TabGroupLine_Red;
							break;
						case RibbonTabColor.Violet:
							sb = StyleBrush.TabGroup_Violet;
							sc = StyleColor.TabGroupLine_Violet;
							break;
						case RibbonTabColor.Yellow:
							sb = StyleBrush.TabGroup_Yellow;
							sc = StyleColor.TabGroupLine_Yellow;
							break;
					}

					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(
						sb, GetTabGroupBounds(rs));
					ds.BorderBrush = ss.GetBrush(sc);
					break;

				// Precedence: an explicit ForeColor, then the disabled color, then a color for the
				// tab color. In the tab-color case, te is the text element, so the tab color is
				// read from its parent group.
				case "TabGroupText":
					if (this.ForeColor != Color.Transparent) ds.ForeColor = this.ForeColor;
					else
					{
						if (!te.IsEnabled) ds.ForeColor = ss[StyleColor.DisabledText];
						else
						{
							switch (((XRibbonContextualTabGroup)te.Parent).TabColor)
							{
								case RibbonTabColor.Blue:
									ds.ForeColor = ss[StyleColor.TabGroupText_Blue];
									break;
								case RibbonTabColor.Cyan:
									ds.ForeColor = ss[StyleColor.TabGroupText_Cyan];
									break;
								case RibbonTabColor.Green:
									ds.ForeColor = ss[StyleColor.TabGroupText_Green];
									break;
								case RibbonTabColor.Orange:
									ds.ForeColor = ss[StyleColor.TabGroupText_Orange];
									break;
								case RibbonTabColor.Red:
									ds.ForeColor = ss[StyleColor.TabGroupText_Red];
									break;
								case RibbonTabColor.Violet:
									ds.ForeColor = ss[StyleColor.TabGroupText_Violet];
									break;
								case RibbonTabColor.Yellow:
									ds.ForeColor = ss[StyleColor.TabGroupText_Yellow];
									break;
							}
						}
					}
					break;

				default:
					// False tells the caller that this element did not handle the style name. True
					// is returned only for the two names above.
					return false;
			}
			return true;
		}

		// ** internal methods
		internal void ApplyStyleSet(XStyleSet xss)
		{
			// get local
			RibbonStyle rs = xss.RibbonStyle;

			// In the style-set path the header height is the form title height, and the aero and
			// glow text effects are turned off.
			this.Style = xss[XRibbonStyles.ContextTabGroup];

			// set size
			this.Height = rs.ConstSet[StyleConst.FormTitleHeight];

			_textElement.AeroMode = false;
			_textElement.Glowing = false;
			Style ss = xss[XRibbonStyles.TabGroupText];
			if (this.Font != null)
			{
				// The style is cloned before the user font is set, so the font does not end up on
				// the style returned by the style set.
				ss = ss.Clone();
				ss.Font = this.Font;
			}
			_textElement.Style = ss;
			_textElement.Height = -1;
		}
		internal void ApplyTheme(RibbonTheme theme)
		{
			// This path expects the ribbon control to be a C1Ribbon, which is needed here to read
			// HasGlassEffect.
			C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;

			// set appearance
			ThemeImages ti = ThemeImages.GetInstance(theme.VisualStyle);
			Style ss =
				RibbonUtil.CustomizeStyle(theme[RibbonStyles.ContextualTabGroup],
				   _ribbonItem, false, true, true);
			// The background image comes from the theme images for the current TabColor, so each
			// color has its own header image.
			ss.BackImage = ti.GetContextTab(_tabColor);
			if (theme.IsOffice2010Style) ss.Padding = Util.ThickScale(6, 3, 6, 1);
			this.Style = ss;

			// height is -1;
			this.Height = -1;

			// get text style
			ss = theme[RibbonStyles.TabText].Clone();
			_textElement.AeroMode = false;
			_textElement.Glowing = false;
			// The caption height is fixed at a scaled 20 plus 2, independent of the font.
			_textElement.Height = Util.Scale(20) + 2;
			_textElement.Style = ss;
			ss.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			// With glass, the caption is centered and drawn in aero mode, with a glow only for
			// Office 2007 themes, and the group's fore brush comes from the theme. Without glass,
			// centering is set on the group style instead.
			if (ribbon.HasGlassEffect)
			{
				ss.HorizontalAlignment = Alignment.Center;
				_textElement.AeroMode = true;
				if (theme.IsOffice2007Style)
				{
					_textElement.Glowing = true;
				}
				this.Style.ForeBrush = theme.GetBrush(ThemeTextBrush.DefaultInner);
			}
			else this.Style.HorizontalAlignment = Alignment.Center;
			if (RibbonUtil.GetFontPadding(_ribbonItem))
			{
				ss.FontPadding = true;
				ss.Disabled.FontPadding = true;
			}

			// User font and fore color are applied last, so they override the theme's values.
			if (this.Font != null) this.Style.Font = this.Font;
			if (this.ForeColor != Color.Transparent) this.Style.ForeColor = this.ForeColor;
		}

		// ** private utility functions
		private void UpdateLayoutIfNecessary()
		{
			// get control
			IRibbonControl rc = _ribbonItem.RibbonControl;
			// A visible group asks for Update(true, true); a hidden one asks for Update(false).
			if (rc != null)
			{
				if (this.Visible)
					rc.Update(true, true);
				else
					rc.Update(false);
			}
		}
		private void ReapplyTheme()
		{
			// get control
			IRibbonControl rc = _ribbonItem.RibbonControl;
			// Skipped while the control is initializing. Otherwise the control is updated and this
			// element is marked dirty so it is restyled.
			if (rc != null && !rc.Initializing)
			{
				rc.Update(false);
				this.SetDirty();
			}
		}
		internal void Click()
		{
			// ** make C1Ribbon events
			RibbonContextualTabGroup rctg = (RibbonContextualTabGroup)_ribbonItem;
			// If the group has no ribbon, no tab is selected, but RaiseClick below still fires.
			C1Ribbon rc = rctg.Ribbon;
			if (rc != null)
			{
				// expand tabs if collapsed
				XRibbon rx = rc.XRibbon;
				// A hidden ribbon is toggled first, so the tab selected next is actually shown.
				if (rx.IsHidden) rx.ToggleRibbon();
				// select a tab that is visible and enabled
				foreach (RibbonTab rt in rctg.Tabs)
					if (rt.Visible && rt.Clickable)
					{
						// Only the first tab that is both visible and clickable is selected. If
						// there is none, the selection is left unchanged.
						rc.SelectedTab = rt;
						break;
					}
			}

			// The click is raised in every case, even when no tab could be selected.
			rctg.RaiseClick();
		}

		// ** overrides

		// HitTest taking account of design mode
		public override Element HitTest(Point pt)
		{
			// smart hit test when not in design mode
			if (!this.IsDesignMode()) return base.HitTest(pt);

			// test for hit
			if (!this.Visible || !this.Bounds.Contains(pt)) return null;
			// In design mode a point inside Bounds but within the RTL-aware margins misses. For
			// example, bounds (0,0,100,30) with margins of 2 give (2,2,96,26), so the point (1,10)
			// returns null.
			Rectangle r = RenderStyle.MarginsRtl.Deflate(this.Bounds);
			if (!r.Contains(pt)) return null;

			// hit
			return this;
		}
		/// <summary>
		/// RaiseMouseEnterLeave fires only when the hot state actually flipped compared with the
		/// old flags.
		/// </summary>
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// make OnStateChanged events
			base.OnStateChanged (oldFlags);

			// check for hot state change
			if (this.IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
				this.RaiseMouseEnterLeave();
		}

		/// <summary>
		/// Presses are ignored unless the element is hot. A left button clicks the group; a right
		/// button lets the ribbon's tab area prepare its right-click handling.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			// pre-condition
			if (!this.IsHot) return;
    
			// make base call
			base.OnMouseDown(e);

			// make C1Ribbon events
			if (e.Button == MouseButtons.Left) this.Click();
			else if (e.Button == MouseButtons.Right)
			{
				C1Ribbon c1Ribbon = _ribbonItem.RibbonControl as C1Ribbon;
				if (c1Ribbon != null) c1Ribbon.XRibbon.TabArea.PrepareRightClick (e);
			}
		}
		/// <summary>
		/// If the element is not hot: outside design mode, the release only marks it hot; in design
		/// mode, a left release clicks, because presses need the hot state. When hot, only the
		/// right button matters here, since left clicks happen on mouse down.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e)
		{
			if (!this.IsHot) 
				if (!this.IsDesignMode()) 
				{ this.IsHot = true; return; }
				else { if (e.Button == MouseButtons.Left) this.Click(); return; }

			// make C1Ribbon events
			if (e.Button == MouseButtons.Right)
			{
				C1Ribbon c1Ribbon = _ribbonItem.RibbonControl as C1Ribbon;
				if (c1Ribbon != null) c1Ribbon.XRibbon.TabArea.PerformRightClick (e);
			}
		}

		// ** events
		internal void RaiseMouseEnterLeave()
		{
			// Enter and leave events are raised only when the ribbon item is a RibbonTab;
			// otherwise nothing is raised.
			RibbonTab rt = _ribbonItem as RibbonTab;
			if (rt != null)
			{
				if (this.IsHot) rt.RaiseMouseEnter();
				else rt.RaiseMouseLeave();
			}
		}
	}
}
