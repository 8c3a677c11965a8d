/*
 * Builds and lays out the element tree of a ribbon as one column: a top glass strip, a header dock
 * panel, a content area for tab pages, and a bottom area for a below-ribbon QAT and the bottom
 * toolbar. The header dock panel holds the application menu, a window header row (caption, QAT,
 * window buttons) and a middle row around the scrollable tab area. The constructor wires the
 * panels once. Later calls move the QAT, its drop-down and its shevron between top and bottom,
 * move the application menu between Office 2007 and Win7 places, and minimize or restore the
 * content area. Layout runs the base layout, then adjusts the widths of contextual groups, tabs
 * and the QAT, and lays out again when anything changed. Styling goes either through a custom
 * XStyleSet or a cached RibbonTheme, chosen by VisualStyle.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbon : C1.Framework.ColumnPanel
	{
		#region fields
		private C1Ribbon _ribbon;
		private C1.Framework.RowPanel _topGlassArea;
		private RibbonHeaderPanel _ribbonHeaderArea;
		private AppMenuPanel _appMenuPanel;
		private XRibbonAppMenu _appMenu;
		private C1.Framework.DockPanel _windowHeaderArea;
		private C1.Framework.DockPanel _topQatArea;
		private XRibbonWindowCaption _windowCaption;
		private C1.Framework.DockPanel _middleLevelArea;
		private XRibbonScrollableTabArea _tabScrollableArea;
		private XRibbonTabArea  _tabArea;
		private XRibbonConfigToolBar _configToolBar;
		private C1.Framework.RowPanel _topHost;
		private XRibbonTopToolBar _topToolBar;
		private XRibbonBottomToolBar _bottomToolBar;
		private C1.Framework.RowPanel _systemButtonArea;
		private XRibbonWindowButtons _windowButtons;
		private XRibbonChildButtons _childButtons;
		private C1.Framework.DockPanel _ribbonContentArea;
		private C1.Framework.RowPanel _tabPagesArea;
		private C1.Framework.RowPanel _tabBottomArea;
		private C1.Framework.DockPanel _ribbonBottomArea;
		private XRibbonContextMenuHolder _contextMenuHolder;
		private C1.Framework.DockPanel _bottomQatArea;
		private XRibbonQat _qat;
		private C1.Framework.RowPanel _dropDownRowPanel;
		private C1.Framework.RowPanel _qatRowPanel;
		private C1.Framework.RowPanel _leftQatCell;
		private C1.Framework.RowPanel _rightQatCell;
		private XRibbonQatDropDown _qatDropDown;
		private XRibbonQatShevron _qatShevron;
		private C1.Framework.RowPanel _formIconArea;
		private C1.Framework.ImageElement _formIcon;
		private C1.Framework.RowPanel _appRectButtonArea;
		private C1.Framework.RowPanel _appTopButtonArea;
		private VisualStyle _visualStyle;
		/// <summary>
		/// Cached theme for _visualStyle. The VisualStyle setter clears it and the Theme getter
		/// rebuilds it on the next read.
		/// </summary>
		private RibbonTheme _theme;
		private XStyleSet _xStyleSet;
		/// <summary>
		/// Set from outside. Read by WindowIsMaximized, which picks the glass strip thickness in
		/// ApplyTheme.
		/// </summary>
		private FormWindowState _windowState;
		private FormBorderStyle _windowBorder;
		private bool _qatVisible = true;
		/// <summary>
		/// True while the trailing QAT items sit in the shevron's pane. ShowShevron sets it and
		/// HideShevron clears it and returns the items.
		/// </summary>
		private bool _qatShevronVisible;
		/// <summary>
		/// Set by ShowShevron. The next Layout that needs a header relayout clears it and runs a
		/// full Layout once more instead of only base.Layout.
		/// </summary>
		private bool _chevronJustShown;
		private bool _captionActive = true;
		/// <summary>
		/// True when the Win7-look application menu sits in _appTopButtonArea of the window header
		/// rather than in _appRectButtonArea of the middle row.
		/// </summary>
		private bool _topAppMenuMode;
		/// <summary>
		/// True while the ribbon is minimized. The content area is then invisible and the ribbon
		/// height has been reduced by the content height.
		/// </summary>
		private bool _hidden;
		#endregion

		#region constractor/destructor
		/// <summary>
		/// The order here builds the whole tree once. Panels that only some looks use are created
		/// hidden, and later methods only move elements between these containers.
		/// </summary>
		internal XRibbon(C1Ribbon ribbon)
		{
			_ribbon = ribbon;
			_visualStyle = VisualStyle.Office2007Blue;

			// The glass strip is the first child of the column. ApplyTheme sets its height, which
			// stays 0 unless the glass effect is on.
			_topGlassArea = new C1.Framework.RowPanel();
			this.Children.Add(_topGlassArea);
			// The following areas have the Area appendix to avoid conflict with the XRibbon classes.
			_ribbonHeaderArea = new RibbonHeaderPanel(this);

			// The caption is created before AppMenuPanel because the panel uses the caption's
			// height when it paints its background image.
			_windowCaption = new XRibbonWindowCaption(ribbon);
			_appMenuPanel = new AppMenuPanel(_windowCaption);
			// The application menu element comes from ribbon.ApplicationMenu and is only placed
			// here. SwitchToWin7Look and SwitchToOffice2007Look later move it between panels.
			_appMenu = (XRibbonAppMenu) ribbon.ApplicationMenu.XRibbonElement;
			_appMenuPanel.Children.Add(_appMenu);
			_ribbonHeaderArea.AddChild(_appMenuPanel, DockStyle.Left);

			_windowHeaderArea = new C1.Framework.DockPanel();
			_windowButtons = new XRibbonWindowButtons(ribbon);
			_windowHeaderArea.AddChild(_windowButtons, DockStyle.Right);
			_systemButtonArea = new C1.Framework.RowPanel();
			_windowHeaderArea.AddChild(_systemButtonArea, DockStyle.Right);
			_formIconArea = new C1.Framework.RowPanel();
			_windowHeaderArea.AddChild(_formIconArea, DockStyle.Left);
			// The form icon area and the app top button area start hidden. Only the Win7 look
			// shows them, through UpdateWin7IconArea and SwitchToWin7Look.
			_formIconArea.Visible = false;
			_formIcon = new C1.Framework.ImageElement();
			_formIconArea.Children.Add(_formIcon);
			_appTopButtonArea = new C1.Framework.RowPanel();
			_windowHeaderArea.AddChild(_appTopButtonArea, DockStyle.Left);
			_appTopButtonArea.Visible = false;
			_topHost = new C1.Framework.RowPanel();
			_windowHeaderArea.AddChild(_topHost, DockStyle.Right);
			_topToolBar = (XRibbonTopToolBar) ribbon.TopToolBar.XRibbonElement;
			_topHost.Children.Add(_topToolBar);
			_topQatArea = new C1.Framework.DockPanel();
			_windowHeaderArea.AddChild(_topQatArea, DockStyle.Left);
			_windowHeaderArea.AddChild(_windowCaption, DockStyle.Fill);
			_ribbonHeaderArea.AddChild(_windowHeaderArea, DockStyle.Top);

			// The middle row has the child buttons and config toolbar on the right, the Win7 rect
			// button area on the left, and the scrollable tab area as fill. TabAreaWidth subtracts
			// the widths of these same siblings when they are visible.
			_middleLevelArea = new C1.Framework.DockPanel();
			_childButtons = new XRibbonChildButtons(ribbon);
			_middleLevelArea.AddChild(_childButtons, DockStyle.Right);
			_configToolBar = (XRibbonConfigToolBar) ribbon.ConfigToolBar.XRibbonElement;
			_middleLevelArea.AddChild(_configToolBar, DockStyle.Right);
			_appRectButtonArea = new C1.Framework.RowPanel();
			_middleLevelArea.AddChild(_appRectButtonArea, DockStyle.Left);
			_appRectButtonArea.Visible = false;
			_tabArea = _ribbon.TabArea;
			_tabScrollableArea = new XRibbonScrollableTabArea(_tabArea);
			_middleLevelArea.AddChild(_tabScrollableArea, DockStyle.Fill);
			_ribbonHeaderArea.AddChild(_middleLevelArea, DockStyle.Fill);

			this.Children.Add(_ribbonHeaderArea);
			// The content area places a bottom strip under the tab pages area. UpdateContentArea
			// keeps each tab's content element inside _tabPagesArea.
			_ribbonContentArea = new RibbonContentArea(this);
			_tabBottomArea = new C1.Framework.RowPanel();
			_ribbonContentArea.AddChild(_tabBottomArea, DockStyle.Bottom);
			_tabPagesArea = new C1.Framework.RowPanel();
			_ribbonContentArea.AddChild(_tabPagesArea, DockStyle.Fill);
			this.Children.Add(_ribbonContentArea);

			_ribbonBottomArea = new C1.Framework.DockPanel();
			_bottomToolBar = (XRibbonBottomToolBar)ribbon.BottomToolBar.XRibbonElement;
			_ribbonBottomArea.AddChild(_bottomToolBar, DockStyle.Right);
			_bottomQatArea = new C1.Framework.DockPanel();
			_ribbonBottomArea.AddChild(_bottomQatArea, DockStyle.Left);
			// An empty row panel takes the fill slot between the bottom QAT area and the bottom
			// toolbar.
			_ribbonBottomArea.AddChild(new C1.Framework.RowPanel(), DockStyle.Fill);
			this.Children.Add(_ribbonBottomArea);

			_contextMenuHolder = new XRibbonContextMenuHolder(_ribbon);
			// Doesn't have to be within the tree because it slave as an popup window. But to be disposed
			// in disposing time it must be within the tree. Because we must hide it before we hide the _ribbon.
			Children.Add(_contextMenuHolder);
			_contextMenuHolder.Visible = false;

			// The QAT element always sits inside _qatRowPanel, and that row panel is what moves
			// between the top and bottom areas. _dropDownRowPanel and the left and right cells are
			// used only by the top placement.
			_qat = (XRibbonQat) ribbon.Qat.XRibbonElement;
			_dropDownRowPanel = new C1.Framework.RowPanel();
			_qatRowPanel = new C1.Framework.RowPanel();
			_qatRowPanel.Children.Add(_qat);
			_leftQatCell = new C1.Framework.RowPanel();
			_rightQatCell = new C1.Framework.RowPanel();
			_qatDropDown = new XRibbonQatDropDown(_ribbon);
			_qatShevron = new XRibbonQatShevron(_ribbon);
			// The first placement follows BelowRibbon. With the QAT on top, the bottom area stays
			// visible only when the bottom toolbar reserves space.
			if (!_qat.BelowRibbon)
			{
				_ribbonBottomArea.Visible = _bottomToolBar.ShouldReserveSpace;
				AddTopQatAreaElements();
			}
			else
			{
				_topQatArea.Visible = false;
				AddBottomQatAreaElements();
			}
		}

		/// <summary>
		/// HideShevron runs first, so the items in the shevron pane go back into the QAT and the
		/// drop-down returns to its row panel before the drop-down and shevron are disposed.
		/// </summary>
		internal void Dispose()
		{
			HideShevron();
			_qatDropDown.Dispose();
			_qatShevron.Dispose();
			_contextMenuHolder.Dispose();
		}
		#endregion

		#region attributes
		internal C1Ribbon Ribbon
		{
			get
			{
				return _ribbon;
			}
		}

		internal bool HasGlassEffect
		{
			get
			{
				return _ribbon.HasGlassEffect;
			}
		}

		internal bool Win7Look
		{
			get
			{
				return _ribbon.ApplicationMenu.ActualWin7Look;
			}
		}

		internal bool FormHasBorder
		{
			get
			{
				return _ribbon.FormHasBorder;
			}
		}

		internal bool DesignMode
		{
			get
			{
				return ((IRibbonControl)_ribbon).DesignMode;
			}
		}

		internal VisualStyle VisualStyle
		{
			get
			{
				return _visualStyle;
			}
			// Clearing _theme makes the next Theme read fetch the theme for the new style.
			set
			{
				_visualStyle = value;
				_theme = null;
			}
		}

		internal bool CustomStyle
		{
			get
			{
				return _visualStyle == VisualStyle.Custom;
			}
		}

		internal RibbonTheme Theme
		{
			get
			{
				if (_theme == null) _theme = RibbonTheme.GetRibbonTheme(_visualStyle);
				return _theme;
			}
		}

		/// <summary>
		/// The style set is created lazily. It is refreshed once each time the ribbon raises
		/// StyleSetNeedsRefresh, and the flag is then cleared, so later reads skip Refresh.
		/// </summary>
		internal XStyleSet XStyleSet
		{
			get
			{
				if (_xStyleSet == null)
				{
					_xStyleSet = new XStyleSet(_ribbon);
				}
				if (_ribbon.StyleSetNeedsRefresh)
				{
					_xStyleSet.Refresh();
					_ribbon.StyleSetNeedsRefresh = false;
				}
				return _xStyleSet;
			}
		}

		internal XRibbonAppMenu AppMenu
		{
			get
			{
				return _appMenu;
			}
		}

		internal XRibbonContextMenuHolder ContextMenuHolder
		{
			get
			{
				return _contextMenuHolder;
			}
		}

		internal XRibbonQat Qat
		{
			get
			{
				return _qat;
			}
		}

		internal RowPanel QatRowPanel
		{
			get
			{
				return _qatRowPanel;
			}
		}

		internal bool QatVisible
		{
			get
			{
				return _qatVisible;
			}
			// The shevron is hidden before the flag changes, so its items are back in the QAT
			// before QatPositionChanged(true, false) adds or removes the area elements.
			set
			{
				if (_qatVisible != value)
				{
					HideShevron();
					_qatVisible = value;
					QatPositionChanged(true, false);
				}
			}
		}

		internal bool QatEnabled
		{
			// The getter reads only the top area. The setter keeps the top and bottom areas equal,
			// so either one reflects the state.
			get
			{
				return _topQatArea.Enabled;
			}
			set
			{
				_topQatArea.Enabled = value;
				_bottomQatArea.Enabled = value;
			}
		}

		internal bool QatShevronVisible
		{
			get
			{
				return _qatShevronVisible;
			}
		}

		internal XRibbonQatDropDown QatDropDown
		{
			get
			{
				return _qatDropDown;
			}
		}

		internal bool QatMenuVisible
		{
			get
			{
				return _qatDropDown.Visible;
			}
			set
			{
				// The ribbon state is updated only on a real change. Setting the same value again
				// does nothing.
				if (_qatDropDown.Visible != value)
				{
					_qatDropDown.Visible = value;
					_ribbon.UpdateState(false, true);
				}
			}
		}

		internal XRibbonQatShevron QatShevron
		{
			get
			{
				return _qatShevron;
			}
		}

		internal bool HasQatOnTop
		{
			get
			{
				return QatVisible && !_qat.BelowRibbon;
			}
		}

		/// <summary>
		/// Aero is returned whenever the glass effect is on. Without glass, the three Office 2007
		/// styles map to their QAT styles and every other style also falls back to Aero. For
		/// example, Office2007Silver without glass gives Silver.
		/// </summary>
		internal QatStyle TopQatStyle
		{
			get
			{
				QatStyle result = QatStyle.Aero;
				if (!_ribbon.HasGlassEffect)
				{
					switch (_ribbon.VisualStyle)
					{
						case VisualStyle.Office2007Black:
							result = QatStyle.Black;
							break;
						case VisualStyle.Office2007Blue:
							result = QatStyle.Blue;
							break;
						case VisualStyle.Office2007Silver:
							result = QatStyle.Silver;
							break;
						default:
							break;
					}
				}
				return result;
			}
		}

		internal RowPanel LeftQatCell
		{
			get
			{
				return _leftQatCell;
			}
		}

		internal void TabWasSelected()
		{
			_tabScrollableArea.TabWasSelected();
		}

		internal RowPanel RightQatCell
		{
			get
			{
				return _rightQatCell;
			}
		}

		internal XRibbonWindowCaption WindowCaption
		{
			get
			{
				return _windowCaption;
			}
		}

		internal RowPanel SystemButtonArea
		{
			get
			{
				return _systemButtonArea;
			}
		}

		internal XRibbonWindowButtons WindowButtons
		{
			get
			{
				return _windowButtons;
			}
		}

		internal XRibbonChildButtons ChildWindowButtons
		{
			get
			{
				return _childButtons;
			}
		}

		internal XRibbonConfigToolBar ConfigToolBar
		{
			get
			{
				return _configToolBar;
			}
		}

		internal XRibbonTopToolBar TopToolBar
		{
			get
			{
				return _topToolBar;
			}
		}

		internal XRibbonBottomToolBar BottomToolBar
		{
			get
			{
				return _bottomToolBar;
			}
		}

		internal XRibbonTabArea TabArea
		{
			get
			{
				return _tabArea;
			}
		}

		internal C1.Framework.DockPanel MiddleLevelArea
		{
			get
			{
				return _middleLevelArea;
			}
		}

		internal C1.Framework.ElementList Tabs
		{
			get
			{
				return _tabArea.CommonTabPlace.Children;
			}
		}

		internal RowPanel TabPagesArea
		{
			get
			{
				return _tabPagesArea;
			}
		}

		internal bool CaptionActive
		{
			get
			{
				return _captionActive;
			}
			set
			{
				_captionActive = value;
			}
		}

		internal C1.Framework.DockPanel WindowHeaderArea
		{
			get
			{
				return _windowHeaderArea;
			}
		}

		internal RowPanel FormIconArea
		{
			get
			{
				return _formIconArea;
			}
		}

		internal Image WindowIcon
		{
			get
			{
				return _formIcon.Image;
			}
			set
			{
				// The comparison is by reference. A new image updates whether the Win7 icon area
				// is visible, and only the Win7 look asks the ribbon to update its state.
				if (WindowIcon != value)
				{
					_formIcon.Image = value;
					UpdateWin7IconArea();
					if (Win7Look) _ribbon.UpdateState(true);
				}
			}
		}

		internal FormWindowState WindowState
		{
			get
			{
				return _windowState;
			}
			set
			{
				_windowState = value;
			}
		}

		internal bool WindowIsMaximized
		{
			get
			{
				return _windowState == FormWindowState.Maximized;
			}
		}

		internal FormBorderStyle WindowBorder
		{
			get
			{
				return _windowBorder;
			}
			set
			{
				_windowBorder = value;
			}
		}

		internal bool WindowHasSizableBorder
		{
			get
			{
				return _windowBorder == FormBorderStyle.Sizable || _windowBorder == FormBorderStyle.SizableToolWindow;
			}
		}

		/// <summary>
		/// Width left for the tab area in the middle row. When the ribbon's own width is still 0,
		/// the parent's width minus its horizontal padding is used. For example, a parent 800 wide
		/// with padding 4 and 4, a visible app menu panel 50 wide and a visible config toolbar 30
		/// wide give 800 - 8 - 50 - 30 = 712. A non-positive result is returned without
		/// subtractions.
		/// </summary>
		internal int TabAreaWidth
		{
			get
			{
				int result = _ribbon.Width;
				if (result == 0)
				{
					Control prnt = _ribbon.Parent;
					if (prnt != null) result = prnt.Width - prnt.Padding.Left - prnt.Padding.Right;
				}
				if (result > 0)
				{
					if (_appMenuPanel.Visible)
					{
						result -= _appMenuPanel.Width;
					}
					if (_appRectButtonArea.Visible)
					{
						result -= _appRectButtonArea.Width;
					}
					if (_childButtons.Visible)
					{
						result -= _childButtons.Width;
					}
					if (_configToolBar.Visible)
					{
						result -= _configToolBar.Width;
					}
				}
				return result;
			}
		}

		internal DockPanel RibbonHeaderArea
		{
			get
			{
				return _ribbonHeaderArea;
			}
		}

		internal RowPanel TopGlassArea
		{
			get
			{
				return _topGlassArea;
			}
		}

		/// <summary>
		/// The common tab place is searched first, then every child of _tabArea from index 1 as a
		/// contextual tab place. The first checked tab is returned, or null if none is checked. The
		/// setter passes the current tab to SelectTab as the old one.
		/// </summary>
		internal XRibbonTab SelectedTab
		{
			get
			{
				ElementList children = _tabArea.CommonTabPlace.Children;
				for (int i = 0; i < children.Count; ++i)
				{
					XRibbonTab xTab = (XRibbonTab) children[i];
					if (xTab.Checked) return xTab;
				}
				for (int j = 1; j < _tabArea.Children.Count; ++j)
				{
					children = ((XRibbonContextualTabPlace)_tabArea.Children[j]).Children;
					for (int i = 0; i < children.Count; ++i)
					{
						XRibbonTab xTab = (XRibbonTab)children[i];
						if (xTab.Checked) return xTab;
					}
				}
				return null;
			}
			set
			{
				SelectTab(value, SelectedTab);
			}
		}

		/// <summary>
		/// Flat index across the common tabs and then each contextual place in order. For example,
		/// with 4 common tabs and the checked tab second in the first contextual place, the result
		/// is 1 + 4 = 5. The result is -1 when no tab is checked.
		/// </summary>
		internal int SelectedTabIndex
		{
			get
			{
				ElementList children = _tabArea.CommonTabPlace.Children;
				for (int i = 0; i < children.Count; ++i)
				{
					if (((XRibbonTab)children[i]).Checked) return i;
				}
				int skippedCount = children.Count;
				for (int j = 1; j < _tabArea.Children.Count; ++j)
				{
					children = ((XRibbonContextualTabPlace)_tabArea.Children[j]).Children;
					for (int i = 0; i < children.Count; ++i)
					{
						if (((XRibbonTab)children[i]).Checked) return i + skippedCount;
					}
					skippedCount += children.Count;
				}
				return -1;
			}
			// Reverses the getter's flat index. For example, 5 with 4 common tabs becomes 1, which
			// selects tabs[1] of the first contextual place. A negative or too-large value leaves
			// tabNew null, so SelectTab deselects the current tab.
			set
			{
				XRibbonTab tabNew = null;
				if (value >= 0)
				{
					ElementList tabs = _tabArea.CommonTabPlace.Children;
					if (value < tabs.Count)
					{
						tabNew = (XRibbonTab)tabs[value];
					}
					else
					{
						value -= tabs.Count;
						for (int j = 1; j < _tabArea.Children.Count; ++j)
						{
							tabs = ((XRibbonContextualTabPlace) _tabArea.Children[j]).Children;
							if (value < tabs.Count)
							{
								tabNew = (XRibbonTab) tabs[value];
								break;
							}
							value -= tabs.Count;
						}
					}
				}
				SelectTab(tabNew, SelectedTab);
			}
		}

		internal bool IsHidden
		{
			get
			{
				return _hidden;
			}
		}

		internal bool Rtl
		{
			get
			{
				return _ribbon.Rtl;
			}
		}

		#endregion

		#region methods

		#region override

		public override void Layout(Graphics g)
		{
			if (_ribbon.InLayoutTab) // the things will be done in FinishChild()
			{
				base.Layout(g);
				return;
			}
			// The group layout is reset before the base layout, then the selected tab is scrolled
			// into view, and only then are the header widths below compared and adjusted.
			_ribbon.ResetTabGroupLayout();
			base.Layout(g);

			_tabScrollableArea.ScrollToSelectedTab(SelectedTab);

			// With a visible contextual group, delta is the gap between the caption's contextual
			// header area and the first visible contextual tab place, measured from the left
			// edges, or from the right edges when right-to-left. A negative delta means the tabs
			// start beyond the header area.
			int delta = 0;
			bool firstContextual = false;
			Rectangle r = _ribbon.GetBounds(WindowCaption.ContextualHeaderArea);
			bool rtl = Rtl;
			if (!_ribbon.HideTabHeaderRow)
			{
				for (int i = 1; i < _tabArea.Children.Count; ++i)
				{
					XRibbonContextualTabPlace place = (XRibbonContextualTabPlace)_tabArea.Children[i];
					if (place.Visible)
					{
						Rectangle r0 = _ribbon.GetBounds(place);
						if(!rtl) delta = r.X - r0.X;
						else delta = r0.Right - r.Right;
						firstContextual = true;
						break;
					}
				}
			}

			bool neededHeaderLayout = false;
			int leftPanelWidth = _windowCaption.Width;
			// With no visible contextual group, delta becomes a fixed offset minus the caption
			// width. For example, without a RibbonForm and with a caption 300 wide, delta = 2 -
			// 300 = -298.
			if (!firstContextual)
			{
				delta = 2;
				if (_ribbon.RibbonForm != null) delta = Util.Scale(60);
				delta -= leftPanelWidth;
			}

			// hereMaxWidth is how far the QAT is wider than its row panel. Below the ribbon,
			// UpdateQatWidth moves overflowing items into the shevron. On top, the overflow is
			// added to delta, after raising delta to 0, and UpdateQatWidth gets that total.
			if (_qatVisible && !_qatShevronVisible)
			{
				int hereMaxWidth = _qat.Width - _qatRowPanel.Width;
				if (_qat.BelowRibbon)
				{
					neededHeaderLayout = UpdateQatWidth(hereMaxWidth) > 0;
				}
				else
				{
					if (hereMaxWidth > 0 && delta < 0) delta = 0;
					delta += hereMaxWidth;
					int hereReserved = UpdateQatWidth(delta);
					if (hereReserved > 0)
					{
						// The width moved into the shevron no longer needs room, so it comes off
						// delta. The caption's usable width grows by the moved width minus the
						// overflow.
						delta -= hereReserved;
						leftPanelWidth += (hereReserved - hereMaxWidth);
						neededHeaderLayout = true;
					}
				}
			}

			if (firstContextual)
			{
				// A negative delta widens the caption's left panel, so the first group header
				// moves to its tab row, and delta is then spent.
				if (delta < 0)
				{
					_windowCaption.LeftPanel.Width = -delta;
					neededHeaderLayout = true;
					delta = 0;
				}
				// For each visible contextual place, the place width (weight) is compared with its
				// group header width; only the first group also takes delta. A narrower header is
				// widened to the place. Otherwise the place grows by the excess, capped by
				// maxWidth, the room the scrollable area leaves beside the common tabs. For
				// example, maxWidth 200, weight 150 and excess 80 give delta 50.
				int curX = _windowCaption.LeftPanel.Width;
				int maxWidth = _tabScrollableArea.Width - _tabArea.CommonTabPlace.Width;
				bool first = true;
				for (int i = 1; i < _tabArea.Children.Count; ++i)
				{
					XRibbonContextualTabPlace place = (XRibbonContextualTabPlace)_tabArea.Children[i];
					if (place.Visible)
					{
						XRibbonContextualTabGroup group = place.TabGroup;
						int weight = place.Width;
						int gWidth = group.Width;
						if (first)
						{
							gWidth += delta;
							first = false;
						}
						delta = weight - gWidth;
						if (delta > 0)
						{
							group.Width += delta;
							delta = 0;
							neededHeaderLayout = true;
						}
						delta = -delta;
						if (weight + delta > maxWidth) delta = maxWidth - weight;
						if (delta != 0)
						{
							weight += delta;
							place.Width = weight;
							neededHeaderLayout = true;
							// The extra width is split over the visible tabs, each getting the
							// integer share of what remains. For example, 10 over 3 tabs gives 3,
							// then 7/2 = 3, then 4: 3 + 3 + 4 = 10. Invisible tabs are skipped
							// while the index walks forward, and the loop ends when every visible
							// tab has had its share.
							int nOfVisibleTabs = 0;
							ElementList tabs = place.Children;
							int i2;
							for (i2 = 0; i2 < tabs.Count; ++i2)
							{
								if (tabs[i2].Visible) ++nOfVisibleTabs;
							}
							i2 = 0;
							while (nOfVisibleTabs > 0)
							{
								XRibbonTab xTab = (XRibbonTab) tabs[i2];
								if (xTab.Visible)
								{
									int tabDelta = delta/nOfVisibleTabs;
									delta -= tabDelta;
									--nOfVisibleTabs;
									xTab.UpdateSizing(Util.Scale(20) + tabDelta);
								}
								++i2;
							}
						}
						// curX accumulates group header widths from the caption's left panel.
						// Where it passes leftPanelWidth, the group is narrowed by the overrun, or
						// set to 0 when the overrun covers it, so headers never extend past the
						// caption width.
						maxWidth -= weight;
						int weightWOContext = group.Width;
						curX += weightWOContext;
						delta = curX - leftPanelWidth;
						if (delta > 0)
						{
							if (delta < weightWOContext)
							{
								group.Width = weightWOContext - delta;
							}
							else
							{
								group.Width = 0;
							}
							curX = leftPanelWidth;
							neededHeaderLayout = true;
						}
					}
				}
			}
			if (neededHeaderLayout)
			{
				// The flag is cleared before the recursive call, so at most one extra full Layout
				// follows a newly shown shevron. Other changes need only a base layout.
				if (_chevronJustShown)
				{
					_chevronJustShown = false;
					Layout(g);
				}
				else 
				{
					base.Layout(g);
				}
			}
		}

		#endregion

		#region QAT

		/// <summary>
		/// Walks the QAT items from the end and adds up the widths of visible ones until they cover
		/// delta. It starts at 0 when the drop-down is visible, or at minus the drop-down's scaled
		/// width when it is not. For example, delta 50 and trailing items 22 wide give 22, 44, 66 ≥
		/// 50, so 3 items move to the shevron and 66 is returned. When delta ≤ 0 nothing moves and
		/// the start value is returned.
		/// </summary>
		private int UpdateQatWidth(int delta)
		{
			int ddWidth = _qatDropDown.Visible ? 0 : -Util.Scale(RibbonConst.QatDropDown_Size.Width);
			if (delta > 0)
			{
				int itemCount = 0;
				ElementList items = _qat.Children;
				for (int i = items.Count - 1; i >= 0; --i)
				{
					++itemCount;
					C1.Framework.Element el = items[i];
					if (el.Visible)
					{
						ddWidth += el.Width;
						if (ddWidth >= delta) break;
					}
				}
				if (ddWidth > 0) ShowShevron(itemCount);
			}
			return ddWidth;
		}

		/// <summary>
		/// Builds the accessible children in a fixed order. The Office 2007 app menu comes before
		/// the Win7 one, window buttons and child buttons are listed one by one, and the content
		/// area is listed only while the ribbon is not minimized. For the QAT, the shevron is
		/// listed instead of the drop-down when it is shown.
		/// </summary>
		internal ArrayList GetAccChildren()
		{
			ArrayList list = new ArrayList();
			if (!_appMenu.ActualWin7Look && _appMenu.IsVisible) list.Add(_appMenu);
			if (!_qat.BelowRibbon && QatVisible)
			{
				list.Add(_qat);
				if (QatShevronVisible) list.Add(_qatShevron);
				else if (QatMenuVisible) list.Add(_qatDropDown);
			}
			list.Add(_windowCaption);
			if (_topToolBar.IsVisible) list.Add(_topToolBar);
			if (_windowButtons.Visible)
			{
				C1.Framework.Element e = _windowButtons.HelpButton;
				if (e.Visible) list.Add(e);
				e = _windowButtons.MinimizeButton;
				if (e.Visible) list.Add(e);
				e = _windowButtons.MaximizeButton;
				if (e.Visible) list.Add(e);
				e = _windowButtons.CloseButton;
				if (e.Visible) list.Add(e);
			}
			if (_appMenu.ActualWin7Look && _appMenu.IsVisible) list.Add(_appMenu);
			if (_tabArea.IsVisible) list.Add(_tabArea);
			if (_configToolBar.IsVisible) list.Add(_configToolBar);
			if (_childButtons.IsVisible)
				foreach (C1.Framework.Element e in _childButtons.Children) list.Add(e);
			if (!_hidden) list.Add(_ribbonContentArea);
			if (_qat.BelowRibbon && QatVisible)
			{
				list.Add(_qat);
				if (QatShevronVisible) list.Add(_qatShevron);
				else if (QatMenuVisible) list.Add(_qatDropDown);
			}
			if (_bottomToolBar.IsVisible) list.Add(_bottomToolBar);
			return list;
		}
		#endregion

		#region tabs

		/// <summary>
		/// A new tab is selected through PerformClick rather than by setting Checked, and nothing
		/// happens while minimized during MDI activation. With a null new tab, the old one is
		/// unchecked and its popup closed. The ribbon shrinks by the content height, read before
		/// unchecking, unless it is minimized or initializing.
		/// </summary>
		internal void SelectTab(XRibbonTab tabNew, XRibbonTab tabOld)
		{
			if (tabNew != tabOld)
			{
				if (tabNew != null)
				{
					if (IsHidden && ((IC1Ribbon)_ribbon).InMdiActivate)
						return;
					tabNew.PerformClick();
					return;
				}
				if (tabOld != null)
				{
					int dht = (!_hidden && !_ribbon.Initializing) ? _ribbonContentArea.Height : 0;
					tabOld.Checked = false;
					if (tabOld.TabPopup != null) tabOld.TabPopup.IsDroppedDown = false;
					if (dht != 0)
					{
						_ribbon.Height = _ribbon.Height - dht;
					}
				}
			}
		}

		/// <summary>
		/// While minimized, no tab stays checked. Otherwise, when no tab is checked at all, the
		/// ribbon reselects its last selected tab.
		/// </summary>
		internal void UpdateSelectedTab()
		{
			if (_hidden)
			{
				DeselectHiddenTab(SelectedTab);
			}
			else
			{
				if (SelectedTabIndex < 0) _ribbon.SelectLastSelectedTab();
			}
		}

		/// <summary>
		/// After unchecking, the header back image returns to the theme's plain one, because
		/// ApplyTheme may have set a tab-color image. This applies only outside custom style, only
		/// without glass or in a 2010 style, and only once _theme exists, so the theme is not
		/// created here.
		/// </summary>
		internal void DeselectHiddenTab(XRibbonTab xTab)
		{
			if (xTab != null && xTab.Checked)
			{
				xTab.Checked = false;
				if (!CustomStyle)
				{
					if (!_ribbon.HasGlassEffect || RibbonUtil.Is2010Style(_ribbon.VisualStyle))
					{
						C1.Framework.Style s = _ribbonHeaderArea.Style;
						if (s != null && _theme != null)
						{
							s.BackImage = _theme[RibbonStyles.RibbonHeaderArea].BackImage;
						}
					}
				}
				_ribbon.Invalidate();
			}
		}

		internal void ToggleRibbon()
		{
			// A ribbon that is not visible is neither minimized nor restored.
			if (!_ribbon.Visible) return;
			if (_hidden)
			{
				_hidden = false;
				_ribbonContentArea.Visible = true;
			}
			else
			{
				// See if we should move focus from a TextBox to the container form.
				IntPtr hwndFocus = C1.Util.Win.Win32.GetFocus();
				if(hwndFocus != IntPtr.Zero)
				{
					// Focus leaves a ribbon-hosted text box, marked by an Element in its Tag,
					// before the content hides. It tries the saved focus first, then the ribbon
					// itself when it is selectable, then the next control of the form or parent.
					TextBox tx = Control.FromHandle(hwndFocus) as TextBox;
					if(tx != null && tx.Tag is C1.Framework.Element)
					{
						if(Util.RestoreFocus(_ribbon))
						{
							// nothing
						}
						else if(_ribbon.Selectable)
						{
							_ribbon.Focus();
						}
						else
						{
							Control frm = _ribbon.FindForm();
							if(frm == null) frm = _ribbon.Parent;
							if(frm != null)
							{
								frm.SelectNextControl(null, true, true, true, true);
							}
						}
					}
				}
				_hidden = true;
				_ribbonContentArea.Visible = false;
				_ribbon.Height = _ribbon.Height - _ribbonContentArea.Height;
			}
			// Both paths end the same way: the selection is fixed for the new state, the ribbon
			// state is updated and MinimizedChanged is raised.
			UpdateSelectedTab();
			_ribbon.UpdateState(false, true);
			_ribbon.RaiseMinimizedChanged();
		}

		#endregion

		#region tabs and content area synchronization

		internal void UpdateContentArea()
		{
			// Every tab's content, common first and then contextual, is added to the tab pages
			// area once.
			ElementList contents = _tabPagesArea.Children;
			ElementList tabs = _tabArea.CommonTabPlace.Children;
			foreach (XRibbonTab tab in tabs)
			{
				if (!contents.Contains(tab.Content))
				{
					contents.Add(tab.Content);
				}
			}
			for (int i = 1; i < _tabArea.Children.Count; ++i)
			{
				tabs = ((XRibbonContextualTabPlace)_tabArea.Children[i]).Children;
				foreach (XRibbonTab tab in tabs)
				{
					if (!contents.Contains(tab.Content))
					{
						contents.Add(tab.Content);
					}
				}
			}
			if (contents.Count > tabs.Count)
			{ // Remove redundant content
				// Zero-based indexes of the array are descending. The removing order is not importent
				for (int i = contents.Count - 1; i >= 0; --i)
				{
					// A content element is kept when any common or contextual tab still owns it.
					// Otherwise it is removed from the pages area.
					C1.Framework.Element content = contents[i];
					bool exists = false;
					tabs = _tabArea.CommonTabPlace.Children;
					foreach (XRibbonTab tab in tabs)
					{
						if (tab.Content == content)
						{
							exists = true;
							break;
						}
					}
					if (!exists)
					{
						for (int i2 = 1; i2 < _tabArea.Children.Count; ++i2)
						{
							tabs = ((XRibbonContextualTabPlace)_tabArea.Children[i2]).Children;
							foreach (XRibbonTab tab in tabs)
							{
								if (tab.Content == content)
								{
									exists = true;
									break;
								}
							}
							if (exists) break;
						}
					}
					if (!exists)
					{
						contents.RemoveAt(i);
					}
				}
			}
			// Only the selected tab's content stays visible, and with no selected tab all contents
			// are hidden.
			XRibbonTab xTab = SelectedTab;
			if (xTab != null)
			{
				foreach (C1.Framework.Element content in contents)
				{
					content.Visible = (content == xTab.Content);
				}
			}
			else
			{
				foreach(C1.Framework.Element el in contents) el.Visible = false;
			}
		}

		#endregion

		#region update positions

		internal void UpdateHeaderHeights()
		{
			_ribbon.UpdateState(true, true);
		}

		/// <summary>
		/// There are three cases. With itemsVisibilityChanged, no area elements move. With neither
		/// flag, BelowRibbon has changed, so the elements move from the old area to the new one.
		/// With qatVisibilityChanged, they are added or removed at the current position. For
		/// example, hiding a top QAT calls RemoveTopQatAreaElements. Every path that continues
		/// refreshes the app menu panel style, which depends on HasQatOnTop.
		/// </summary>
		internal void QatPositionChanged(bool qatVisibilityChanged, bool itemsVisibilityChanged)
		{
			if (itemsVisibilityChanged)
			{
				if (!QatVisible) return;
			}
			else if (!qatVisibilityChanged)
			{
				if (!QatVisible) return;
				// The next "QatPositionChanged" function is called from "_qat.Initialize"
				if (_qat.BelowRibbon)
				{
					RemoveTopQatAreaElements();
					AddBottomQatAreaElements();
				}
				else
				{
					RemoveBottomQatAreaElements();
					AddTopQatAreaElements();
				}
			}
			else
			{
				if (QatVisible)
				{
					if (_qat.BelowRibbon) AddBottomQatAreaElements();
					else AddTopQatAreaElements();
				}
				else
				{
					if (_qat.BelowRibbon) RemoveBottomQatAreaElements();
					else RemoveTopQatAreaElements();
				}
			}
			_appMenuPanel.Image = null;
			if (!CustomStyle && !Win7Look) SetAppMenuPanelStyle(Theme);
			_ribbon.UpdateState(true, true);
			_ribbon.InvalidateRibbonForm();
		}

		#endregion

		#region QAT Shevron

		/// <summary>
		/// The last itemCount QAT items move into the shevron pane in their original order. They
		/// are copied forward and then removed from the end, so earlier indexes stay valid. For
		/// example, with 5 items and itemCount 2, items 3 and 4 move. The shevron is then styled
		/// with the current theme or style set.
		/// </summary>
		internal void ShowShevron(int itemCount)
		{
			_qatShevronVisible = true;
			if (_qat.BelowRibbon) AddBottomQatShevron();
			else AddTopQatShevron();
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane) _qatShevron.DropDownPane;
			ElementList items = _qat.Children;
			int cnt = items.Count;
			ArrayList itemArray = new ArrayList(itemCount);
			int from = cnt - itemCount;
			for (int i = from; i < cnt; ++i) itemArray.Add(items[i]);
			for (int i = cnt - 1; i >= from; --i) items.RemoveAt(i);
			pane.Items.AddRange(itemArray);
			if (CustomStyle)
				_qatShevron.ApplyStyleSet(this.XStyleSet);
			else
				_qatShevron.ApplyTheme(Theme);
			// screen refresh will bring the wrong ribbon height so set it again
			_chevronJustShown = true;
		}

		internal void HideShevron()
		{
			// Does nothing when the shevron is not shown. Otherwise it closes the shevron
			// drop-down and returns the pane items to the QAT through the remove methods.
			if (_qatShevronVisible)
			{
				_qatShevronVisible = false;
				_qatShevron.IsDroppedDown = false;
				if (_qat.BelowRibbon) RemoveBottomQatShevron();
				else RemoveTopQatShevron();
			}
		}

		#endregion

		#region QAT and Shevron Area

		/// <summary>
		/// The drop-down sits in its own row panel docked right. The left and right cells give
		/// indents that UpdateQatCellWidths sizes, and the QAT row takes the rest.
		/// </summary>
		internal void AddTopQatAreaElements()
		{
			_dropDownRowPanel.Children.Add(_qatDropDown);
			_topQatArea.AddChild(_dropDownRowPanel, DockStyle.Right);
			_topQatArea.AddChild(_leftQatCell, DockStyle.Left);
			_topQatArea.AddChild(_rightQatCell, DockStyle.Right);
			_topQatArea.AddChild(_qatRowPanel, DockStyle.Fill);
			_topQatArea.Visible = true;
		}

		internal void RemoveTopQatAreaElements()
		{
			_topQatArea.Children.Clear();
			// The drop-down row panel is cleared too, so the drop-down is detached from it as well
			// as from the area.
			_dropDownRowPanel.Children.Clear();
			_topQatArea.Visible = false;
		}

		/// <summary>
		/// The shevron takes the drop-down's place in the row, and the drop-down moves into the
		/// shevron's pane.
		/// </summary>
		internal void AddTopQatShevron()
		{
			_dropDownRowPanel.Children.Clear();
			_dropDownRowPanel.Children.Add(_qatShevron);
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane) _qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			pane.DropDownPanel.Children.Add(_qatDropDown);
		}

		internal void RemoveTopQatShevron()
		{
			_dropDownRowPanel.Children.Clear();
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane) _qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			_dropDownRowPanel.Children.Add(_qatDropDown);
			// The pane items are appended to the end of the QAT children. ShowShevron took them
			// from the end in order, so this restores the original item order.
			ElementList items = pane.Items;
			ArrayList itemArray = new ArrayList(items.Count);
			for (int i = 0; i < items.Count; ++i) itemArray.Add(items[i]);
			items.Clear();
			_qat.Children.AddRange(itemArray);
		}

		internal void AddBottomQatAreaElements()
		{
			// Below the ribbon, the drop-down docks right directly in the bottom QAT area without
			// the row panel or indent cells.
			_bottomQatArea.AddChild(_qatDropDown, DockStyle.Right);
			_bottomQatArea.AddChild(_qatRowPanel, DockStyle.Fill);
			_ribbonBottomArea.Visible = true;
		}

		internal void RemoveBottomQatAreaElements()
		{
			_bottomQatArea.Children.Clear();
			// The bottom area stays visible only when the bottom toolbar reserves space.
			_ribbonBottomArea.Visible = _bottomToolBar.ShouldReserveSpace;
		}

		internal void AddBottomQatShevron()
		{
			_bottomQatArea.Children.Clear();
			_bottomQatArea.AddChild(_qatShevron, DockStyle.Right);
			_bottomQatArea.AddChild(_qatRowPanel, DockStyle.Fill);
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			pane.DropDownPanel.Children.Add(_qatDropDown);
		}

		internal void RemoveBottomQatShevron()
		{
			_bottomQatArea.Children.Clear();
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			_bottomQatArea.AddChild(_qatDropDown, DockStyle.Right);
			_bottomQatArea.AddChild(_qatRowPanel, DockStyle.Fill);
			ElementList items = pane.Items;
			ArrayList itemArray = new ArrayList(items.Count);
			for (int i = 0; i < items.Count; ++i) itemArray.Add(items[i]);
			items.Clear();
			_qat.Children.AddRange(itemArray);
		}

		#endregion

		#region WIN7 app button

		internal bool TopAppMenuMode
		{
			get
			{
				return _topAppMenuMode;
			}
		}

		/// <summary>
		/// On the first switch, the menu leaves AppMenuPanel, which is hidden, and goes to the top
		/// or rect area. When the Win7 look is already on, it only moves between those two areas
		/// when the mode differs. Each move updates the icon area, whose visibility depends on the
		/// mode.
		/// </summary>
		internal void SwitchToWin7Look(bool topAppMenuMode)
		{
			if (!_appMenu.ActualWin7Look)
			{
				_appMenuPanel.Children.Clear();
				_appMenuPanel.Visible = false;
				if (topAppMenuMode)
				{
					_appTopButtonArea.Children.Add(_appMenu);
					_appTopButtonArea.Visible = true;
					_topAppMenuMode = true;
				}
				else
				{
					_appRectButtonArea.Children.Add(_appMenu);
					_appRectButtonArea.Visible = true;
				}
				_appMenu.SwitchToWin7();
				UpdateWin7IconArea();
			}
			else if (_topAppMenuMode != topAppMenuMode)
			{
				_topAppMenuMode = topAppMenuMode;
				if (topAppMenuMode)
				{
					_appRectButtonArea.Children.Clear();
					_appRectButtonArea.Visible = false;
					_appTopButtonArea.Children.Add(_appMenu);
					_appTopButtonArea.Visible = true;
				}
				else
				{
					_appTopButtonArea.Children.Clear();
					_appTopButtonArea.Visible = false;
					_appRectButtonArea.Children.Add(_appMenu);
					_appRectButtonArea.Visible = true;
				}
				UpdateWin7IconArea();
			}
		}

		internal void SwitchToOffice2007Look()
		{
			// Only leaves the Win7 look. The menu goes back to AppMenuPanel and the mode is reset,
			// so a later SwitchToWin7Look starts from the rect area.
			if (_appMenu.ActualWin7Look)
			{
				if (_topAppMenuMode)
				{
					_appTopButtonArea.Children.Clear();
					_appTopButtonArea.Visible = false;
				}
				else
				{
					_appRectButtonArea.Children.Clear();
					_appRectButtonArea.Visible = false;
				}
				_appMenuPanel.Children.Add(_appMenu);
				_appMenuPanel.Visible = true;
				_appMenu.SwitchToOffice2007();
				_topAppMenuMode = false;
				UpdateWin7IconArea();
			}
		}

		#endregion

		internal void ApplyTheme()
		{
			if (CustomStyle)
			{
				ApplyStyleSet(XStyleSet);
			}
			else
			{
				ApplyTheme(Theme);
			}
		}

		internal void UpdateQatCellWidths()
		{
			// Applies only to a visible QAT on top. Custom style: the left cell gets half the
			// indent in top app menu mode and the full indent when the form icon shows, otherwise
			// it keeps its width; the right cell always gets the full indent. For example, an
			// indent of 6 gives a left cell 3 wide. Theme path: the cells come from the theme.
			if (_qat.Visible && !_qat.BelowRibbon)
			{
				if (CustomStyle)
				{
					int qatIndent = XStyleSet.RibbonStyle.ConstSet[StyleConst.QatIndent];
					if (TopAppMenuMode)
					{
						_leftQatCell.Width = qatIndent/2;
					}
					else if (FormIconArea.Visible)
					{
						_leftQatCell.Width = qatIndent;
					}
					_rightQatCell.Width = qatIndent;
				}
				else
				{
					_qat.ApplyThemeToCells(Theme);
					if (_qatVisible)
						_qatDropDown.DropDownButton.Size = Util.SizeScale(RibbonConst.QatDropDown_Size);
				}
			}
		}
		#endregion

		#region Style Util

		/// <summary>Updates the dynamic style of the ribbon header area.</summary>
		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
		{
			// Only the dynamic style named for RibbonHeaderArea is filled in: back brush, a
			// one-unit bottom border, tab border brush, and a watermark image when the ribbon has
			// one. Every other style name returns false.
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;

			if (ds.Name == RibbonStyles.RibbonHeaderArea.ToString())
			{
				ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormBackground2);
				ds.Border = Util.ThickScale(0, 0, 0, 1);
				ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.TabBorder);
				if (_ribbon.HeaderWatermark != null)
				{
					ds.BackImage = _ribbon.GetWatermark(rs.ConstSet[StyleConst.WatermarkOpacity]);
				}
				return true;
			}

			return false;
		}

		/// <summary>Applies style set to the element.</summary>
		internal void ApplyStyleSet(XStyleSet xss)
		{
			// Custom style path. The glass parts collapse: the glass strip height is 0, the system
			// button area is hidden with width 0, and the window buttons show only when the form
			// has a border.
			RibbonStyle ribbonStyle = _ribbon.RibbonStyle;
			base.Style = xss[XRibbonStyles.Ribbon];

			_topQatArea.Height = ribbonStyle.ConstSet[StyleConst.FormTitleHeight];
			_topQatArea.Style = xss[XQatStyles.TopQatArea];
			_qatRowPanel.Style = xss[XQatStyles.QatRowPanel];
			_dropDownRowPanel.Style = xss[XQatStyles.QatDropDownRowPanel];
			_ribbonHeaderArea.Image = null;
			_ribbonHeaderArea.OnAero = false;
			_ribbonHeaderArea.Style = xss[XRibbonStyles.RibbonHeaderArea];

			_windowButtons.Visible = FormHasBorder;
			_topGlassArea.Height = 0;
			_systemButtonArea.Width = 0;
			_systemButtonArea.Visible = false;
			_topHost.Style = xss[XQatStyles.TopQatArea];
			// The pages area height comes from the style set's constant while tabs are visible,
			// otherwise 0.
			_tabPagesArea.Height = _ribbon.TabsVisible ? ribbonStyle.ConstSet[StyleConst.ContentAreaHeight] : 0;
			_tabPagesArea.Style = xss[XRibbonStyles.TabPagesArea];
			_ribbonBottomArea.Style = xss[XRibbonStyles.RibbonBottomArea];
			// && binds before ||, so the area shows for a visible QAT below the ribbon, or
			// whenever the bottom toolbar reserves space.
			_ribbonBottomArea.Visible = _qat.Visible && _qat.BelowRibbon || _bottomToolBar.ShouldReserveSpace;
			_tabBottomArea.Height = 0;

			_appMenuPanel.Image = null;
			_appRectButtonArea.Style = xss[XAppMenuStyles.AppMenuArea];
			_appTopButtonArea.Style = _appRectButtonArea.Style;
			_formIcon.Style = xss[XFormAreaStyles.FormIcon];
			_formIcon.Size = Util.SizeScale(16, 16);
			_formIconArea.Style = xss[XFormAreaStyles.FormIconArea];

			// optimization: we don't use the whole set from the xss but take items one by one to avoid unnecessary clonings:
			if (_qat.Visible) _qat.ApplyStyleSet(xss);
			// Of the shevron and the drop-down, only the one currently in the QAT area is styled.
			if (QatVisible)
			{
				if (QatShevronVisible) _qatShevron.ApplyStyleSet(xss);
				else _qatDropDown.ApplyStyleSet(xss);
			}
			if (_configToolBar.Visible) _configToolBar.ApplyStyleSet(xss);
			if (_topToolBar.Visible) _topToolBar.ApplyStyleSet(xss);
			if (_bottomToolBar.Visible) _bottomToolBar.ApplyStyleSet(xss);
			if (_appMenu.Visible) _appMenu.ApplyStyleSet(xss);
			if (_windowCaption.Visible) _windowCaption.ApplyStyleSet(xss);
			if (_windowButtons.Visible) _windowButtons.ApplyStyleSet(xss);
			if (_childButtons.Visible) _childButtons.ApplyStyleSet(xss);
			_tabArea.ApplyStyleSet(xss);
			_tabScrollableArea.ApplyStyleSet(xss);
		}

		/// <summary>
		/// Applies theme to the element.
		/// </summary>
		internal void ApplyTheme(RibbonTheme theme)
		{
			C1.Framework.Style st = theme[RibbonStyles.Ribbon];
			// The theme's style is cloned before the ribbon font is set, so the change stays out
			// of the theme's own style object.
			st = st.Clone();
			st.Font = _ribbon.Font;
			base.Style = st;

			VisualStyle vs = theme.VisualStyle;
			ThemeImages imgs = ThemeImages.GetInstance(vs);

			// Tab color of the selected visible tab. Default falls back to its contextual group's
			// color. It later tints the header, tab pages and tab bottom strip.
			RibbonTabColor tabColor = RibbonTabColor.Default;
			XRibbonTab xTab = SelectedTab;
			if (xTab != null && xTab.Visible)
			{
				tabColor = xTab.TabColor;
				if (tabColor == RibbonTabColor.Default)
				{
					RibbonContextualTabGroup gr = xTab.RibbonItem.Owner as RibbonContextualTabGroup;
					if (gr != null)
					{
						tabColor = gr.XTabGroup.TabColor;
					}
				}
			}

			st = theme[RibbonStyles.TopQatArea];
			st = st.Clone();
			// top qat area height must be 0 at zero qat width, but we can't change it runtime. So the low level area is implemented as boorder.
			if (!RibbonUtil.Is2007Style(vs))
			{
				st.Padding = Util.ThickScale(0, 0, 0, 2);
				_topQatArea.Height = Util.Scale(24);
			}
			else
			{
				_topQatArea.Height = -1;
			}
			_topQatArea.Style = st;
			_qatRowPanel.Style = null;
			st = new Style();
			st.VerticalAlignment = C1.Framework.Alignment.Stretch;
			st.HorizontalAlignment = C1.Framework.Alignment.Stretch;
			_dropDownRowPanel.Style = st;
			_ribbonHeaderArea.Image = null;

			st = theme[RibbonStyles.RibbonHeaderArea].Clone();
			Style hStyle = theme[RibbonStyles.TopHost].Clone();
			// Without glass, the header takes a tab-color image when there is one, and the caption
			// image goes on the header panel in 2010 styles or on the top QAT area and top host
			// otherwise. The system button area is hidden and the window buttons follow
			// FormHasBorder.
			if (!HasGlassEffect)
			{
				if (tabColor != RibbonTabColor.Default)
				{
					st.BackImage = imgs.GetTabArea(tabColor);
				}
				_ribbonHeaderArea.OnAero = false;
				if (RibbonUtil.Is2010Style(vs))
				{
					_ribbonHeaderArea.Image = imgs.GetFormImage(CaptionActive ? FormImage.ActiveCaption : FormImage.InactiveCaption);
				}
				else
				{
					_topQatArea.Style.BackImage = imgs.GetFormImage(CaptionActive ? FormImage.ActiveCaption : FormImage.InactiveCaption);
				}
				_systemButtonArea.Width = 0;
				_systemButtonArea.Visible = false;
				if(!RibbonUtil.Is2010Style(vs))
					hStyle.BackImage = imgs.GetFormImage(CaptionActive ? FormImage.ActiveCaption : FormImage.InactiveCaption);
				_windowButtons.Visible = FormHasBorder;
				_topGlassArea.Height = 0;
			}
			else
			{
				// With glass, 2010 styles choose the half or full top layout image depending on
				// whether the tab row shows. The window buttons hide in favour of the system
				// button area, which is sized from GlassButtonAreaWidth and shown only with a
				// border.
				_ribbonHeaderArea.OnAero = true;
				if (!RibbonUtil.Is2010Style(vs))
				{
					st.BackImage = null;
				}
				else
				{
					if (!_ribbon.TabRowVisible || _ribbon.HideTabHeaderRow)
					{
						st.BackImage = null;
						_ribbonHeaderArea.Image = imgs.GetTopLayoutHalfPanel();
					}
					else
					{
						if (!_ribbon.TabsVisible) st.BackImage = null;
						else if (tabColor != RibbonTabColor.Default) st.BackImage = imgs.GetTabArea(tabColor);
						_ribbonHeaderArea.Image = imgs.GetTopLayoutPanel();
					}
				}
				int hereThick;
				// Glass strip height: with a sizable border or new border mode it is the full
				// border thickness when maximized and 4 less otherwise, so a thickness of 8 gives
				// 8 or 4. With a fixed border it is 3 when maximized and 0 otherwise.
				if (WindowHasSizableBorder || Util.NewBorderMode)
				{
					if (WindowIsMaximized) hereThick = FormUtil.BorderThickness;
					else hereThick = FormUtil.BorderThickness - 4;
				}
				else
				{
					if (WindowIsMaximized) hereThick = 3;
					else hereThick = 0;
				}
				_topGlassArea.Height = hereThick;

				_windowButtons.Visible = false;
				_systemButtonArea.Style = theme[RibbonStyles.WinButtonArea];
				_systemButtonArea.Width = _ribbon.GlassButtonAreaWidth + Util.Scale(3);
				_systemButtonArea.Visible = FormHasBorder;
			}
			_topHost.Style = hStyle;
			_ribbonHeaderArea.Style = st;

			bool tabsVisible = _ribbon.TabsVisible;
			// Pages area height is Util.Scale(102) while tabs are visible and 0 otherwise. The
			// content style then takes a tab-color image, also for the disabled state.
			_tabPagesArea.Height = tabsVisible ? Util.Scale(102) : 0;
			st = theme[RibbonStyles.ContentArea].Clone();
			if (tabColor != RibbonTabColor.Default)
			{
				st.BackImage = imgs.GetTabPage(tabColor);
				st.Disabled.BackImage = st.BackImage;
			}
			_tabPagesArea.Style = st;

			_ribbonBottomArea.Style = theme[RibbonStyles.BottomArea];
			_ribbonBottomArea.Visible = _qat.Visible && _qat.BelowRibbon || _bottomToolBar.ShouldReserveSpace;

			// The tab bottom strip collapses for the Windows7 style, hidden tabs or a hidden
			// header row. Otherwise it is themed, and tab-colored only in 2010 styles.
			if (vs == VisualStyle.Windows7 || !tabsVisible || _ribbon.HideTabHeaderRow) _tabBottomArea.Height = 0;
			else
			{
				st = theme[RibbonStyles.TabBottomArea].Clone();
				if (tabColor != RibbonTabColor.Default && RibbonUtil.Is2010Style(vs))
				{
					st.BackImage = imgs.GetTabBottom(tabColor);
				}
				_tabBottomArea.Style = st;
				_tabBottomArea.Height = Util.Scale(3);
			}

			_appMenuPanel.Image = null;
			// The Office look styles AppMenuPanel. The Win7 look styles the rect or top button
			// area with padding chosen by mode and style, and adds the caption image in top mode
			// without glass outside 2010 styles.
			if (!Win7Look)
			{
				SetAppMenuPanelStyle(theme);
			}
			else
			{
				st = theme[RibbonStyles.App7MenuArea].Clone();
				if (!TopAppMenuMode)
				{
					if (RibbonUtil.Is2007Style(vs)) st.Padding = Util.ThickScale(0, 1, 1, 0);
					_appRectButtonArea.Style = st;
				}
				else
				{
					if (RibbonUtil.Is2007Style(vs)) st.Padding = Util.ThickScale(0, 0, 1, 2);
					else st.Padding = Util.ThickScale(0, 0, 1, 1);

					if (!RibbonUtil.Is2010Style(vs) && !HasGlassEffect)
						st.BackImage = imgs.GetFormImage(CaptionActive ? FormImage.ActiveCaption : FormImage.InactiveCaption);
					_appTopButtonArea.Style = st;
				}
				_formIcon.Style = theme[RibbonStyles.Win7Icon];
				_formIcon.Size = Util.SizeScale(16, 16);
				st = theme[RibbonStyles.Win7IconArea];
				if (!HasGlassEffect && !RibbonUtil.Is2010Style(vs))
				{
					st = st.Clone();
					st.BackImage = imgs.GetFormImage(CaptionActive ? FormImage.ActiveCaption : FormImage.InactiveCaption);
				}
				_formIconArea.Style = st;
			}

			// optimization: we don't use the whole theme from the parameter but take items one by one to avoid unnecessary clonings:
			if (_qat.Visible) _qat.ApplyTheme(theme);
			if (QatVisible)
			{
				if (QatShevronVisible) _qatShevron.ApplyTheme(theme);
				else _qatDropDown.ApplyTheme(theme);
			}

			if (_configToolBar.Visible) _configToolBar.ApplyTheme(theme);
			if (_topToolBar.Visible) _topToolBar.ApplyTheme(theme);
			if (_bottomToolBar.Visible) _bottomToolBar.ApplyTheme(theme);
			if (_appMenu.Visible) _appMenu.ApplyTheme(theme);
			if (_windowCaption.Visible)
			{
				_windowCaption.ApplyTheme(theme);
				// The system button area height follows the caption height, and is updated only
				// when the caption is visible.
				_systemButtonArea.Height = _windowCaption.Height;
			}
			if (_windowButtons.Visible) _windowButtons.ApplyTheme(theme);
			if (_childButtons.Visible) _childButtons.ApplyTheme(theme);
			_tabArea.ApplyTheme(theme);
			_tabScrollableArea.ApplyTheme(theme);
		}

		/// <summary>
		/// There are three cases. The old-style QAT background is used only for a non-zero-width
		/// QAT on top at default DPI. Glass shows no image. Otherwise the caption image goes into
		/// _appMenuPanel.Image, which AppMenuPanel.Render paints, instead of into the style's back
		/// image.
		/// </summary>
		void SetAppMenuPanelStyle(RibbonTheme theme)
		{
			Style st = theme[RibbonStyles.AppMenuPanel].Clone();
			if (!_ribbon.Qat.ZeroQatWidth && HasQatOnTop && Util.DpiMode == DpiMode.Default)
			{
				st.BackImage = ThemeImages.GetOldStyleQat(TopQatStyle, QatItem.AppButtonQatBackground, CaptionActive);
			}
			else if (HasGlassEffect)
			{
				st.BackImage = null;
			}
			else
			{
				ThemeImages imgs = ThemeImages.GetInstance(theme.VisualStyle);
				_appMenuPanel.Image = imgs.GetFormImage(CaptionActive ? FormImage.ActiveCaption : FormImage.InactiveCaption);
				st.BackImage = null;
			}
			_appMenuPanel.Style = st;
		}

		void UpdateWin7IconArea()
		{
			// The icon area shows only in the Win7 look, outside top app menu mode, and when an
			// icon is set.
			_formIconArea.Visible = !_topAppMenuMode && _formIcon.Image != null && Win7Look;
		}
		#endregion

		#region nested classes

		internal class AppMenuPanel : RowPanel
		{
			private C1.Framework.Element _elToCompare;
			private Image _image;
			internal AppMenuPanel(C1.Framework.Element elToCompare)
			{
				_elToCompare = elToCompare;
			}
			internal Image Image
			{
				get
				{
					return _image;
				}
				set
				{
					_image = value;
				}
			}
			
			/// <summary>
			/// The image is tiled across the panel's width but at the height of the element given
			/// to the constructor (the caption), then the base render runs. For right-to-left, a
			/// flipped copy is drawn and then disposed, leaving the caller's image untouched.
			/// </summary>
			public override void Render(Graphics g, Rectangle r)
			{
				Image hereImg = _image;
				if (hereImg != null)
				{
					if (RightToLeft)
					{
						hereImg = new Bitmap(hereImg);
						hereImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
					}
					Util.TileStretchImage(g, hereImg, r.Left, r.Top, r.Width, _elToCompare.Height);
					if (RightToLeft) hereImg.Dispose();
				}
				base.Render(g, r);
			}
		}

		/// <summary>
		/// Accessible pane for the content area. Its only child is the selected tab's content, and
		/// the list is empty when no tab is selected.
		/// </summary>
		internal class RibbonContentArea : C1.Framework.DockPanel, IRibbonAccessibleElement
		{
			private XRibbon _xRibbon;
			private ElementAccessibleObject _accObject;

			internal RibbonContentArea(XRibbon xRibbon)
			{
				_xRibbon = xRibbon;
			}

			#region IRibbonAccessibleElement Members

			C1.Framework.Element IRibbonAccessibleElement.Element
			{
				get
				{
					return this;
				}
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					if (_accObject == null) _accObject = new ElementAccessibleObject(this);
					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get
				{
					return AccessibleRole.Pane;
				}
			}

			string IRibbonAccessibleElement.Name
			{
				get
				{
					return "Lower Ribbon";
				}
			}

			string IRibbonAccessibleElement.Value
			{
				get
				{
					return string.Empty;
				}
				// Assigned values are ignored. The getter always returns an empty string.
				set
				{
				}
			}

			AccessibleStates IRibbonAccessibleElement.State
			{
				get
				{
					return AccessibleStates.None;
				}
			}

			ArrayList IRibbonAccessibleElement.Children
			{
				get
				{
					ArrayList al = new ArrayList();
					XRibbonTab selTab = _xRibbon.SelectedTab;
					if (selTab != null) al.Add(selTab.Content);
					return al;
				}
			}

			string IRibbonAccessibleElement.DefaultAction
			{
				get
				{
					return string.Empty;
				}
			}

			void IRibbonAccessibleElement.DoDefaultAction()
			{
			}

			void IRibbonAccessibleElement.Focus()
			{
			}

			#endregion
		}

		internal class RibbonHeaderPanel : C1.Framework.DockPanel
		{
			private XRibbon _xRibbon;
			private System.Drawing.Image _image;
			private bool _onAero;

			internal RibbonHeaderPanel(XRibbon xRibbon)
			{
				_xRibbon = xRibbon;
			}

			internal Image Image
			{
				get
				{
					return _image;
				}
				set
				{
					_image = value;
				}
			}

			internal bool OnAero
			{
				get
				{
					return _onAero;
				}
				set
				{
					_onAero = value;
				}
			}

			public override void Render(Graphics g, Rectangle r)
			{
				// The image is painted only outside custom style and only when the area is taller
				// than 1. OnAero selects TileStretchImageH instead of TileStretchImage, and
				// right-to-left draws a flipped copy that is disposed afterwards.
				if (!_xRibbon.CustomStyle)
				{
					Image hereImg = _image;
					if (hereImg != null && r.Height > 1)
					{
						if (RightToLeft)
						{
							hereImg = new Bitmap(hereImg);
							hereImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
						}
						if (_onAero)
						{
							Util.TileStretchImageH(g, hereImg, r.Left, r.Top, r.Width, r.Height);
						}
						else
						{
							Util.TileStretchImage(g, hereImg, r.Left, r.Top, r.Width, r.Height);
						}
						if (RightToLeft) hereImg.Dispose();
					}
				}
				base.Render (g, r);
			}
		}

		#endregion
	}
}
