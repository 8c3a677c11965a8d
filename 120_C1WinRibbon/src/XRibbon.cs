/*
 * Builds and manages the element tree of a ribbon. The tree has a header area (application menu
 * panel, window header with caption, window buttons, top toolbar and top QAT area, plus a middle
 * row with the tabs), a full and a simplified content area that host tab content panels, a bottom
 * area for a below-ribbon QAT and the bottom toolbar, and a hidden context-menu holder. The
 * constructor assembles the tree once; later calls move the QAT, application menu and backstage
 * view between panels, swap content panels between the two content areas, and toggle visibility.
 * Layout runs the base layout, then fits the QAT, possibly showing the chevron, and sizes
 * contextual tab groups against their tab places, laying out again when anything changed. Tab
 * selection is read from the Checked flag of tabs in the common tab place and then each contextual
 * tab place, which gives one flat tab index across both.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal partial class XRibbon : ColumnPanel
	{
		/// <summary>
		/// The same ribbon is kept twice: as C1Ribbon for its members, and as IRibbonControl, which
		/// is cast to ISupportDpi for every logical-to-device unit conversion.
		/// </summary>
		private C1Ribbon _ribbon;
		private IRibbonControl _ribbonControl;
		/// <summary>
		/// Holds the application menu panel docked left, the window header docked top and the
		/// middle tab row as fill.
		/// </summary>
		private DockPanel _ribbonHeaderArea;
		private AppMenuPanel _appMenuPanel;
		private XRibbonAppMenu _appMenu;
		private XBackstageView _backstageView;
		private DockPanel _windowHeaderArea;
		private DockPanel _topQatArea;
		private XRibbonWindowCaption _windowCaption;

		private DockPanel _middleLevelArea;
		private XRibbonScrollableTabArea _tabScrollableArea;
		private XRibbonTabArea _tabArea;
		private XRibbonConfigToolBar _configToolBar;
		private RowPanel _topHost;
		private XRibbonTopToolBar _topToolBar;
		private XRibbonBottomToolBar _bottomToolBar;
		private XRibbonWindowButtons _windowButtons;
		private XRibbonChildButtons _childButtons;
		
		private DockPanel _ribbonContentArea;
		private DockPanel _ribbonSimplifiedContentArea;
		private DockPanel _tabPagesArea;
		private DockPanel _tabSimplifiedPagesArea;

		/// <summary>
		/// Created after the QAT setup; it is docked into the active content area only by
		/// UpdateActualContentArea.
		/// </summary>
		private ArrowPanel _arrowPanel;
		private DockPanel _ribbonBottomArea;

		/// <summary>
		/// Added as a child of the ribbon but kept hidden.
		/// </summary>
		private XRibbonContextMenuHolder _contextMenuHolder;

		private DockPanel _bottomQatArea;
		private XRibbonQat _qat;
		/// <summary>
		/// In top QAT mode this panel hosts either the QAT drop-down or, while items overflow, the
		/// chevron.
		/// </summary>
		private RowPanel _dropDownRowPanel;
		private RowPanel _qatRowPanel;
		/// <summary>
		/// Left and right spacer cells around the top QAT; their widths are set by
		/// UpdateQatCellWidths.
		/// </summary>
		private RowPanel _leftQatCell;
		private RowPanel _rightQatCell;
		private XRibbonQatDropDown _qatDropDown;
		private XRibbonQatShevron _qatShevron;
		private RowPanel _formIconArea;
		private ImageElement _formIcon;
		private RowPanel _appRectButtonArea;
		private RowPanel _appTopButtonArea;


		private XStyleSet _xStyleSet;
		private FormWindowState _windowState;
		private FormBorderStyle _windowBorder;
		/// <summary>
		/// True between ShowShevron and HideShevron; while true, the trailing QAT items live in the
		/// chevron pane instead of the QAT.
		/// </summary>
		private bool _qatShevronVisible;
		/// <summary>
		/// Set by ShowShevron so that the next dirty pass of Layout runs the full Layout again
		/// instead of only the base layout.
		/// </summary>
		private bool _chevronJustShown;
		private bool _qatVisible = true;
		private bool _captionActive = true;
		/// <summary>
		/// Set only by UpdateAppMenuPosition; it hides the form icon and halves the left QAT cell.
		/// </summary>
		private bool _topAppMenuMode;

		/// <summary>
		/// When set, the content area is left out of the accessibility children, and SelectTab does
		/// not shrink the ribbon on deselect.
		/// </summary>
		private bool _hidden;

		internal XRibbon(C1Ribbon ribbon)
		{
			_ribbon = ribbon;
			_ribbonControl = ribbon;

			// Header area
			_ribbonHeaderArea = new DockPanel();
			_windowCaption = new XRibbonWindowCaption(ribbon);

			// The panel is given the caption so that its cached background image is drawn at the
			// caption's height (see AppMenuPanel.Render).
			_appMenuPanel = new AppMenuPanel(_windowCaption);
			_appMenu = (XRibbonAppMenu)ribbon.ApplicationMenu.XRibbonElement;
			_appMenuPanel.Children.Add(_appMenu);

			_ribbonHeaderArea.AddChild(_appMenuPanel, DockStyle.Left);

			_windowHeaderArea = new DockPanel();

			_windowButtons = new XRibbonWindowButtons(ribbon);
			_windowHeaderArea.AddChild(_windowButtons, DockStyle.Right);
			_formIconArea = new RowPanel();
			_windowHeaderArea.AddChild(_formIconArea, DockStyle.Left);
			_formIconArea.Visible = false; // it will be visible if qat is located on the left of title bar
			_formIcon = new ImageElement();
			_formIconArea.Children.Add(_formIcon);

			_appTopButtonArea = new RowPanel();
			_windowHeaderArea.AddChild(_appTopButtonArea, DockStyle.Left);
			// Shown only when UpdateAppMenuPosition moves the application menu to the title bar.
			_appTopButtonArea.Visible = false;

			_topHost = new RowPanel();
			_windowHeaderArea.AddChild(_topHost, DockStyle.Right);
			_topToolBar = (XRibbonTopToolBar)ribbon.TopToolBar.XRibbonElement;
			_topHost.Children.Add(_topToolBar);

			_topQatArea = new DockPanel();
			_windowHeaderArea.AddChild(_topQatArea, DockStyle.Left);
			// The caption is added last, with Fill, after every left and right docked element of
			// the window header.
			_windowHeaderArea.AddChild(_windowCaption, DockStyle.Fill);

			_ribbonHeaderArea.AddChild(_windowHeaderArea, DockStyle.Top);

			// The area under the header: app button, tabs, child buttons and config tool bar.

			_middleLevelArea = new DockPanel();

			_childButtons = new XRibbonChildButtons(ribbon);
			_middleLevelArea.AddChild(_childButtons, DockStyle.Right);

			_configToolBar = (XRibbonConfigToolBar)ribbon.ConfigToolBar.XRibbonElement;

			_middleLevelArea.AddChild(_configToolBar, DockStyle.Right);

			_appRectButtonArea = new RowPanel();
			_middleLevelArea.AddChild(_appRectButtonArea, DockStyle.Left);
			// Stays hidden until UpdateAppMenuPosition(false) moves the application menu here.
			_appRectButtonArea.Visible = false;

			_tabArea = ribbon.TabArea;
			_tabScrollableArea = new XRibbonScrollableTabArea(_tabArea, ribbon);
			_middleLevelArea.AddChild(_tabScrollableArea, DockStyle.Fill);
			

			_ribbonHeaderArea.AddChild(_middleLevelArea, DockStyle.Fill);

			Children.Add(_ribbonHeaderArea);

			// Two content areas exist side by side; SetActualContentVisible shows exactly one of
			// them, and the simplified one starts hidden.
			_ribbonContentArea = new RibbonContentArea(this);

			_tabPagesArea = new DockPanel();
			_ribbonContentArea.AddChild(_tabPagesArea, DockStyle.Fill);

			Children.Add(_ribbonContentArea);

			_ribbonSimplifiedContentArea = new RibbonContentArea(this);

			_tabSimplifiedPagesArea = new DockPanel();
			_ribbonSimplifiedContentArea.AddChild(_tabSimplifiedPagesArea, DockStyle.Fill);
			_ribbonSimplifiedContentArea.Visible = false;
			Children.Add(_ribbonSimplifiedContentArea);

			// Bottom part (quick access toolbar and bottom toolbar area)
			_ribbonBottomArea = new DockPanel();

			_bottomQatArea = new DockPanel();
			_ribbonBottomArea.AddChild(_bottomQatArea, DockStyle.Left);

			_bottomToolBar = (XRibbonBottomToolBar)ribbon.BottomToolBar.XRibbonElement;
			_ribbonBottomArea.AddChild(_bottomToolBar, DockStyle.Right);

			// SetToolBarAligment re-docks the toolbar inside its parent DockPanel, so it must run
			// after the toolbar has been added to _ribbonBottomArea; with no DockPanel parent it
			// does nothing.
			SetToolBarAligment(_bottomToolBar, ribbon.BottomToolBar.HorizontalAlignment);

			// An empty row panel takes the remaining fill space between the bottom QAT and the
			// bottom toolbar.
			_ribbonBottomArea.AddChild(new RowPanel(), DockStyle.Fill);

			Children.Add(_ribbonBottomArea);


			_contextMenuHolder = new XRibbonContextMenuHolder(_ribbon);

			Children.Add(_contextMenuHolder);

			_contextMenuHolder.Visible = false;


			_qat = (XRibbonQat)ribbon.Qat.XRibbonElement;
			_dropDownRowPanel = new RowPanel();
			_qatRowPanel = new RowPanel();
			_qatRowPanel.Children.Add(_qat);
			_leftQatCell = new RowPanel();
			_rightQatCell = new RowPanel();
			_qatDropDown = new XRibbonQatDropDown(_ribbon);
			_qatShevron = new XRibbonQatShevron(_ribbon);
			// With the QAT on top, the bottom area is shown only if the bottom toolbar reserves
			// space; with the QAT below, the top QAT area is hidden and AddBottomQatAreaElements
			// forces the bottom area visible.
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

			// Must exist before UpdateArrowButton runs below, which sets its visibility.
			_arrowPanel = new ArrowPanel(this);

			// set the backstage view if initialized early
			C1BackstageView bev = ribbon.BackstageViewHolder;
			if (bev != null)
				SetBackstageView(bev);

			UpdateArrowButton();
		}

		internal void Dispose()
		{
			// The chevron is hidden first so that items held in its pane return to the QAT before
			// the chevron and the drop-down are disposed.
			HideShevron();
			_qatDropDown.Dispose();
			_qatShevron.Dispose();
			_contextMenuHolder.Dispose();
		}

		internal ArrowPanel.ArrowButton ArrowButton
		{
			// Null-safe, because callers such as RibbonContentArea may ask before the arrow panel
			// exists.
			get { return _arrowPanel != null ? _arrowPanel.Arrow : null; }
		}

		internal C1Ribbon Ribbon
		{
			get { return _ribbon; }
		}

		internal bool FormHasBorder
		{
			get { return _ribbon.FormHasBorder; }
		}

		internal bool DesignMode
		{
			get { return ((IRibbonControl)_ribbon).DesignMode; }
		}

		internal XStyleSet XStyleSet
		{
			get
			{
				// Created on first use; when the ribbon flags a style refresh, the set is
				// refreshed once and the flag is cleared, so later reads return it unchanged.
				if (_xStyleSet == null)
				{
					_xStyleSet = new XStyleSet(_ribbon);
				}
				if (_ribbon.StyleSetNeedsRefresh)
				{
					// this is not optimal, but is only done when the style is manually refreshed
					_xStyleSet.Refresh();
					_ribbon.StyleSetNeedsRefresh = false;
				}
				return _xStyleSet;
			} 
		}

		internal int ArrowPanelWidth
		{
			get { return _arrowPanel.Width; }
		}

		internal XRibbonDropDownBase AppMenu
		{
			get { return _appMenu; }
		}

		internal XBackstageView BackstageView
		{
			get { return _backstageView; }
		}

		internal bool IsBackstageViewShown
		{
			get { return _backstageView == null ? false : _backstageView.IsDroppedDown; }
		}

		internal void SetBackstageView(C1BackstageView view)
		{
			// A null view is ignored. The backstage view joins the app menu panel and the plain
			// application menu is hidden; DetachBackstageView reverses both steps.
			if (view != null)
			{
				_backstageView = (XBackstageView)view.XBackstageView;
				_appMenuPanel.Children.Add(_backstageView);
				_appMenu.Visible = false;
			}
		}

		internal void DetachBackstageView()
		{
			if (_backstageView != null)
			{
				_appMenuPanel.Children.Remove(_backstageView);
				_backstageView = null;
				_appMenu.Visible = true;
			}
		}

		internal XRibbonContextMenuHolder ContextMenuHolder
		{
			get { return _contextMenuHolder; }
		}

		internal XRibbonQat Qat
		{
			get { return _qat; }
		}

		internal RowPanel QatRowPanel
		{
			get { return _qatRowPanel; }
		}

		internal bool QatVisible
		{
			get
			{
				return _qatVisible;
			}
			set
			{
				// Setting the same value does nothing. Otherwise the chevron is hidden first so
				// overflowed items are back in the QAT, then QatPositionChanged adds or removes
				// the QAT elements at the current placement.
				if (_qatVisible == value)
					return;
				HideShevron();
				_qatVisible = value;
				QatPositionChanged(true, false);
			}
		}

		internal bool QatEnabled
		{
			// The getter reads only the top area, while the setter keeps the top and bottom areas
			// in step.
			get { return _topQatArea.Enabled; }
			set 
			{
				_topQatArea.Enabled = value;
				_bottomQatArea.Enabled = value;
			}
		}

		internal bool QatShevronVisible
		{
			get { return _qatShevronVisible; }
		}

		internal XRibbonQatDropDown QatDropDown
		{
			get { return _qatDropDown; }
		}

		internal bool QatMenuVisible
		{
			get
			{
				return _qatDropDown.Visible;
			}
			set
			{
				// The ribbon state is refreshed only when visibility actually changes.
				if (_qatDropDown.Visible != value)
				{
					_qatDropDown.Visible = value;
					_ribbon.UpdateState(false, true);
				}
			}
		}

		internal XRibbonQatShevron QatShevron
		{
			get { return _qatShevron; }
		}

		internal bool HasQatOnTop
		{
			get { return QatVisible && !_qat.BelowRibbon; }
		}

		internal RowPanel LeftQatCell
		{
			get { return _leftQatCell; }
		}

		internal void TabWasSelected()
		{
			_tabScrollableArea.TabWasSelected();
		}

		internal RowPanel RightQatCell
		{
			get { return _rightQatCell; }
		}

		internal XRibbonWindowCaption WindowCaption
		{
			get { return _windowCaption; }
		}

		internal XRibbonWindowButtons WindowButtons
		{
			get { return _windowButtons; }
		}

		internal XRibbonChildButtons ChildWindowButtons
		{
			get { return _childButtons; }
		}

		internal XRibbonConfigToolBar ConfigToolBar
		{
			get { return _configToolBar; }
		}

		internal XRibbonTopToolBar TopToolBar
		{
			get { return _topToolBar; }
		}

		internal XRibbonBottomToolBar BottomToolBar
		{
			get { return _bottomToolBar; }
		}

		internal XRibbonTabArea TabArea
		{
			get { return _tabArea; }
		}

		internal DockPanel MiddleLevelArea
		{
			get { return _middleLevelArea; }
		}

		/// <summary>
		/// Only the tabs of the common tab place; contextual tabs are held by the tab area's
		/// children from index 1 on.
		/// </summary>
		internal ElementList Tabs
		{
			get { return _tabArea.CommonTabPlace.Children; }
		}

		internal DockPanel TabPagesArea
		{
			get { return _tabPagesArea; }
		}

		internal DockPanel TabSimplifiedPagesArea
		{
			get { return _tabSimplifiedPagesArea; }
		}
		
		internal bool CaptionActive
		{
			get { return _captionActive; }
			set { _captionActive = value; }
		}

		internal DockPanel WindowHeaderArea
		{
			get { return _windowHeaderArea; }
		}

		internal RowPanel FormIconArea
		{
			get { return _formIconArea; }
		}

		internal System.Drawing.Image WindowIcon
		{
			get { return _formIcon.Image; }
			set
			{
				if (WindowIcon != value)
				{
					_formIcon.Image = value;
					UpdateIconArea();
					_ribbon.UpdateState(true);
				}
			}
		}

		internal FormWindowState WindowState
		{
			get { return _windowState; }
			set { _windowState = value; }
		}

		internal bool WindowIsMaximized
		{
			get { return _windowState == FormWindowState.Maximized; }
		}

        internal FormBorderStyle WindowBorder
		{	
			get { return _windowBorder; }
			set { _windowBorder = value; }
		}

		internal bool WindowHasSizableBorder
		{
			get { return (_windowBorder == FormBorderStyle.Sizable || _windowBorder == FormBorderStyle.SizableToolWindow); }
		}

		internal int TabAreaWidth
		{
			get
			{
				// Uses the ribbon width, or, when that is still 0, the parent's width minus its
				// left and right padding. Visible elements sharing the middle row are then
				// subtracted. For example, an 800-wide ribbon with a 60-wide config toolbar and
				// 90-wide child buttons visible gives 650. A width of 0 or less is returned
				// unchanged.
				int sz = _ribbon.Width;
				if (sz == 0)
				{
					Control c = _ribbon.Parent;
					if (c != null)
						sz = c.Width - c.Padding.Left - c.Padding.Right;
				}
				if (sz > 0)
				{
					if (_appMenuPanel.Visible) sz -= _appMenuPanel.Width;
					if (_appRectButtonArea.Visible) sz -= _appRectButtonArea.Width;
					if (_childButtons.Visible) sz -= _childButtons.Width;
					if (_configToolBar.Visible) sz -= _configToolBar.Width;
				}
				return sz;
			}
		}

		internal DockPanel RibbonHeaderArea
		{
			get { return _ribbonHeaderArea; }
		}


		internal XRibbonTab SelectedTab
		{
			get
			{
				// Look for the selected tab on the containers
				ElementList tabs = _tabArea.CommonTabPlace.Children;

				for (int i = 0; i < tabs.Count; i++)
				{
					XRibbonTab t = (XRibbonTab)tabs[i];

					if (t.Checked)
						return t;
				}

				for (int n = 1; n < _tabArea.Children.Count; n++)
				{
					tabs = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;

					for (int i = 0; i < tabs.Count; i++)
					{
						XRibbonTab t = (XRibbonTab)tabs[i];

						if (t.Checked)
							return t;
					}
				}
				return null;
			}

			set
			{
				// Goes through SelectTab, so assigning null deselects the current tab and
				// assigning the current tab does nothing.
				SelectTab(value, SelectedTab);
			}
		}

		internal int SelectedTabIndex
		{
			get
			{
				// Returns a flat index: common tabs first, then contextual places in order. With 4
				// common tabs and a first contextual place of 3 tabs, a checked tab at position 1
				// of the second contextual place gives 4 + 3 + 1 = 8. Returns -1 when nothing is
				// checked.
				ElementList tabs = _tabArea.CommonTabPlace.Children;

				for (int i = 0; i < tabs.Count; i++)
				{
					if (((XRibbonTab)tabs[i]).Checked)
						return i;
				}

				int lt = tabs.Count;

				for (int n = 1; n < _tabArea.Children.Count; n++)
				{
					tabs = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;

					for (int i = 0; i < tabs.Count; i++)
					{
						if (((XRibbonTab)tabs[i]).Checked)
							return i + lt;
					}
					lt += tabs.Count;
				}

				return -1;
			}

			set
			{
				// Maps the flat index back to a tab. With 4 common tabs, value 5 becomes 1 and
				// selects tabs[1] of the first contextual place when it has more than one tab. A
				// negative or too-large index leaves t null, which deselects.
				XRibbonTab t = null;

				if (value >= 0)
				{
					ElementList tabs = _tabArea.CommonTabPlace.Children;

					if (value < tabs.Count)
					{
						t = (XRibbonTab)tabs[value];
					}
					else
					{
						value -= tabs.Count;

						for (int n = 1; n < _tabArea.Children.Count; n++)
						{
							tabs = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;

							if (value < tabs.Count)
							{
								t = (XRibbonTab)tabs[value];
								break;
							}
							value -= tabs.Count;
						}
					}
				}
				
				SelectTab(t, SelectedTab);
			}
		}

		internal bool IsHidden
		{
			get { return _hidden; }
		}

		internal bool IsSimplified
		{
			get { return _ribbon.ViewMode == ViewMode.Simplified; }
		}

		internal bool Rtl
		{
			get { return _ribbon.Rtl; }
		}

		public override void Layout(System.Drawing.Graphics g)
		{
			// During the ribbon's own tab layout only the base layout runs, and the
			// contextual-group adjustments below are skipped.
			if (_ribbon.InLayoutTab)
			{
				base.Layout(g);
				return;
			}

			_ribbon.ResetTabGroupLayout();

			base.Layout(g);

			// need to scroll, in case the activated tab is currently not visible
			_tabScrollableArea.ScrollToSelectedTab(SelectedTab);

			// diff is a horizontal offset in pixels; dif records whether a visible contextual tab
			// place was found to align with the caption's contextual header area.
			int diff = 0;
			bool dif = false;
			Rectangle br = _ribbon.GetBounds(WindowCaption.ContextualHeaderArea);
			bool rtl = Rtl;
			if (!_ribbon.HideTabHeaderRow)
			{
				// determine a positive diff in order to get the first visible contextual header to match
				// the top bar
				for (int n = 1; n < _tabArea.Children.Count; n++)
				{
					XRibbonContextualTabPlace cTabPlace = (XRibbonContextualTabPlace)_tabArea.Children[n];
					if (cTabPlace.Visible)
					{
						Rectangle pr = _ribbon.GetBounds(cTabPlace);
						// Left to right, diff is header X minus place X: a header at 300 and a
						// place at 340 give -40. Right to left, the right edges are compared the
						// other way round.
						if (!rtl)
							diff = br.X - pr.X;
						else
							diff = pr.Right - br.Right;
						dif = true;
						break;
					}
				}
			}

			bool dirty = false;

			int titleLeftSize = _windowCaption.Width;
			if (!dif)
			{
				// calculate this based on title size minus X offset
				diff = 2; // caption width - this offset
				if (_ribbon.RibbonForm != null)
				{
					diff = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(60);
				}
				diff -= titleLeftSize;
			}

			if (_qatVisible && !_qatShevronVisible)
			{
				// fill in qat slot
				// increase left size by size of qat and right slot, doesn't depend on qat placing
				int tr = _qat.Width - _qatRowPanel.Width;

				if (_qat.BelowRibbon)
				{
					// adding empty space
					dirty = (UpdateQatWidth(tr) > 0);
				}
				else
				{
					// also need to decrease diff for centered windows, meaning increasing size on the right
					if (tr > 0 && diff < 0)
					{
						diff = 0;
					}
					diff += tr;
					int buttonDiff = UpdateQatWidth(diff);
					if (buttonDiff > 0)
					{
						diff -= buttonDiff;
						titleLeftSize += buttonDiff - tr;
						dirty = true;
					}
				}
			}

			if (dif)
			{
				// move bar so tab is adjusted, not the other way around (for overflow)
				if (diff < 0)
				{
					_windowCaption.LeftPanel.Width = -diff;
					dirty = true;
					diff = 0;
				}

				int w = _windowCaption.LeftPanel.Width;
				// Width left in the scrollable tab area after the common tabs; each contextual
				// place consumes its share below.
				int tabTotalAvail = _tabScrollableArea.ContentElement.Width - _tabArea.CommonTabPlace.Width;
				bool first = true;

				for (int n = 1; n < _tabArea.Children.Count; n++)
				{
					XRibbonContextualTabPlace cTabPlace =
						(XRibbonContextualTabPlace)_tabArea.Children[n];

					if (cTabPlace.Visible)
					{
						XRibbonContextualTabGroup cTabGrp = cTabPlace.TabGroup;
						int eW = cTabPlace.Width;
						int grW = cTabGrp.Width;

						// Only the first visible contextual group absorbs the alignment offset.
						if (first)
						{
							grW += diff;
							first = false;
						}

						// A place wider than its group header widens the header to match, and
						// nothing is left to spread.
						diff = eW - grW;

						if (diff > 0)
						{
							cTabGrp.Width += diff;
							diff = 0;
							dirty = true;
						}

						// After negation, a positive diff is how much wider the group header is
						// than its tabs; it is capped so the place still fits into the remaining
						// tab width.
						diff = -diff;

						if (eW + diff > tabTotalAvail)
						{
							// adjust diff so all tabs fit
							diff = tabTotalAvail - eW;
						}

						if (diff != 0)
						{
							eW += diff;
							dirty = true;
							// The extra width is spread over the visible tabs from what is still
							// left. For diff 10 and three visible tabs the shares are 10/3 = 3,
							// then 7/2 = 3, then 4/1 = 4, so the last tab takes the remainder.
							// Each tab is sized with 20 logical units plus its share.
							int num = 0;
							ElementList tabElements = cTabPlace.Children;
							foreach (Element el in tabElements)
							{
								if (el.Visible)
								{
									num++;
								}
							}
							int idx = 0;
							while (num > 0)
							{
								XRibbonTab t = (XRibbonTab)tabElements[idx];

								if (t.Visible)
								{
									int sizeDiff = diff / num;
									diff -= sizeDiff;
									num--;
									// make sure to enhance current tab width if diff is not distributed to all (last is adjusted here)
									t.UpdateSizing(((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(20) + sizeDiff);
								}
								idx++;
							}
						}

						tabTotalAvail -= eW;

						// w sums the caption's left panel and the group headers so far. When it
						// passes the caption's left size, the current header is shrunk by the
						// excess (to 0 at most) and w is capped.
						int peW = cTabGrp.Width;
						w += peW;
						diff = w - titleLeftSize;

						if (diff > 0)
						{
							if (diff < peW)
								cTabGrp.Width = peW - diff;
							else
								cTabGrp.Width = 0;

							w = titleLeftSize;

							dirty = true;
						}
					}
				}
			}

			if (dirty)
			{
				// The flag is cleared before the recursive Layout. The nested pass skips the QAT
				// block because the chevron is now visible, so the recursion goes only one level
				// deep.
				if (_chevronJustShown)
				{	// we need to relayout in case chevron was just shown
					_chevronJustShown = false;
					Layout(g);
				}
				else
				{
					base.Layout(g);
				}
			}
		}

		private int UpdateQatWidth(int delta)
		{
			// empty space before qat drop down,
			// push shevron right

			// when qat is minimized and dropdown visible, don't add the width of the qat cell
			// while shevronVisible it shouldn't be added either
			int buttonDiff = _qatDropDown.Visible
				? 0
				: - ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(RibbonConst.QatDropDown_Size.Width);

			if (delta > 0)
			{
				// determine the amount of items that should fit into the qat
				int buttonsToMove = 0;

				ElementList children = _qat.Children;

				for (int n = children.Count - 1; n >= 0; n--)
				{
					buttonsToMove++;
					Element e = children[n];
					if (e.Visible)
					{
						buttonDiff += e.Width;
						if (buttonDiff >= delta)
						{
							break;
						}
					}
				}

				if (buttonDiff > 0)
				{
					ShowShevron(buttonsToMove);
				}
			}

			return buttonDiff;
		}

		internal void SetToolBarAligment(Element toolBar, ToolBarHorizontalAlignment alignment)
		{
			DockPanel p = toolBar.Parent as DockPanel;
			if (p != null)
			{
				// Left alignment docks left; any other value docks right.
				p.SetDock(toolBar, 
					alignment == ToolBarHorizontalAlignment.Left 
						? DockStyle.Left
						: DockStyle.Right);
			}
		}


		internal ArrayList GetAccChildren()
		{
			// The order of the list is the accessibility order: top QAT, caption, top toolbar,
			// window buttons one by one, backstage, app menu, tabs, config toolbar, child buttons
			// one by one, the content area for the current view mode, bottom QAT, bottom toolbar.
			ArrayList children = new ArrayList();
			
			// this mimics the visibility code in IRibbonAccessibleElement.Children

			if (!_qat.BelowRibbon && QatVisible)
			{
				children.Add(_qat);
				if (QatShevronVisible)
				{
					children.Add(_qatShevron);
				}
				else if (QatMenuVisible)
				{
					children.Add(_qatDropDown);
				}
			}

			children.Add(_windowCaption);

			if (_topToolBar.IsVisible)
				children.Add(_topToolBar);

			if (_windowButtons.Visible)
			{
				Element el = _windowButtons.HelpButton;
				if (el.Visible)
				{
					children.Add(el);
				}

				el = _windowButtons.MinimizeButton;
				if (el.Visible)
				{
					children.Add(el);
				}

				el = _windowButtons.MaximizeButton;
				if (el.Visible)
				{
					children.Add(el);
				}

				el = _windowButtons.CloseButton;
				if (el.Visible)
				{
					children.Add(el);
				}
			}

			if (_backstageView != null && _backstageView.IsVisible)
				children.Add(_backstageView);

			if (_appMenu.IsVisible)
				children.Add(_appMenu);

			if (_tabArea.IsVisible)
			{
				children.Add(_tabArea);
			}

			if (_configToolBar.IsVisible)
				children.Add(_configToolBar);

			if (_childButtons.IsVisible)
			{
				// iterate child windows and add buttons to the accessible object list
				foreach (Element el in _childButtons.Children)
				{
					children.Add(el);
				}
			}

			if (!_hidden)
			{
				if (IsSimplified)
					children.Add(_ribbonSimplifiedContentArea);
				else
					children.Add(_ribbonContentArea);

			}

			if (_qat.BelowRibbon && QatVisible)
			{
				children.Add(_qat);
				if (QatShevronVisible)
				{
					children.Add(_qatShevron);
				}
				else if (QatMenuVisible)
				{
					children.Add(_qatDropDown);
				}
			}

			if (_bottomToolBar.IsVisible)
				children.Add(_bottomToolBar);

			return children;
		}

		internal XRibbonTab GetTabByIndex(int idx)
		{
			// Uses the same flat index as SelectedTabIndex; an index past the last contextual tab
			// returns null.
			ElementList tabs = _tabArea.CommonTabPlace.Children;

			if (tabs.Count > idx)
				return (XRibbonTab)tabs[idx];

			int lt = tabs.Count;

			for (int n = 1; n < _tabArea.Children.Count; n++)
			{
				tabs = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;

				if (lt + tabs.Count > idx)
					return (XRibbonTab)tabs[idx - lt];

				lt += tabs.Count;
			}
			return null;
		}

		internal void SelectTab(XRibbonTab tabNew, XRibbonTab tabOld)
		{
			// Passing the current tab does nothing. A new tab is selected through PerformClick, so
			// the normal click path handles checking and content.
			if (tabNew != tabOld)
			{
				if (tabNew != null)
				{
					if (IsHidden && ((IC1Ribbon)_ribbon).InMdiActivate) // it was set to hidden before activation and it should not show up
						return;

					tabNew.PerformClick();
				}
				else if (tabOld != null)
				{
					// On deselect, the content height is read before unchecking, and the ribbon
					// shrinks by it unless the ribbon is hidden or initializing.
					int diffH = (!_hidden && !_ribbon.Initializing) ? GetActualContentHeight() : 0;

					tabOld.Checked = false;

					if (tabOld.TabPopup != null)
						tabOld.TabPopup.IsDroppedDown = false;

					if (diffH != 0)
						_ribbon.Height -= diffH;
				}
			}
		}

		internal void UpdateSelectedTab()
		{
			// A hidden ribbon keeps no checked tab; a visible ribbon with no selection gets the
			// last selected tab back.
			if (_hidden)
				DeselectHiddenTab(SelectedTab);
			else if (SelectedTabIndex < 0)
				_ribbon.SelectLastSelectedTab();
		}

		internal void DeselectHiddenTab(XRibbonTab xTab)
		{
			if (xTab != null && xTab.Checked)
			{
				xTab.Checked = false;

				_ribbon.Invalidate();
			}
		}

		internal void UpdateArrowButton()
		{
			// The arrow is needed for either minimizing or switching to the simplified view.
			_arrowPanel.Visible = Ribbon.AllowMinimize || Ribbon.AllowSimplifiedView;
		}

		internal void UpdateRibbonActualView()
		{
			// A hidden ribbon is toggled back first, so the view switch starts from shown content.
			if (_hidden)
				ToggleRibbon();

			if (IsSimplified)
			{
				SetActualContentVisible();
				// SetActualContentVisible has already made the simplified area active, so this
				// subtracts the simplified area's height.
				Ribbon.Height -= GetActualContentHeight();
			}
			else
			{
				SetActualContentVisible();
			}
			UpdateActualContentArea();

			if (_qat != null)
				_qat.SwitchToSmallIcons();
		}

		internal void UpdateActualContentArea()
		{
			// A content panel sits in only one pages area at a time. The inactive area is emptied,
			// the active one is filled, and the arrow panel is then docked right in the active
			// area.
			if (IsSimplified)
			{
				_tabPagesArea.Children.Clear();
				UpdateSimplifiedContentArea();
				_tabSimplifiedPagesArea.AddChild(_arrowPanel, DockStyle.Right);
			}
			else
			{
				_tabSimplifiedPagesArea.Children.Clear();
				UpdateContentArea();
				_tabPagesArea.AddChild(_arrowPanel, DockStyle.Right);
			}
		}	

		private void UpdateContentArea()
		{
			ElementList pchildren = _tabPagesArea.Children;
			ElementList tchildren = _tabArea.CommonTabPlace.Children;

			// Adds the content panel of every common and contextual tab that is not in the pages
			// area yet.
			foreach (XRibbonTab t in tchildren)
			{
				if (!pchildren.Contains(t.ContentPanel))
				{
					_tabPagesArea.AddChild(t.ContentPanel, DockStyle.Fill);
				}
			}

			for (int n = 1; n < _tabArea.Children.Count; n++)
			{
				tchildren = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;

				foreach (XRibbonTab t in tchildren)
				{
					if (!pchildren.Contains(t.ContentPanel))
					{
						_tabPagesArea.AddChild(t.ContentPanel, DockStyle.Fill);
					}
				}
			}

			if (pchildren.Count > tchildren.Count)
			{
				// Walks backward so RemoveAt keeps the remaining indices valid, and drops panels
				// whose tab is no longer in any tab place.
				for (int j = pchildren.Count - 1; j >= 0; j--)
				{
					Element el = pchildren[j];

					bool found = false;
					tchildren = _tabArea.CommonTabPlace.Children;
					foreach (XRibbonTab t in tchildren)
					{
						if (t.ContentPanel == el)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						for (int n = 1; n < _tabArea.Children.Count; n++)
						{
							tchildren = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;
							foreach (XRibbonTab t in tchildren)
							{
								if (t.ContentPanel == el)
								{
									found = true;
									break;
								}
							}
							if (found)
								break;
						}
					}
					if (!found)
					{
						pchildren.RemoveAt(j);
					}
				}
			}

			// Only the selected tab's panel stays visible; with no selection every panel is
			// hidden.
			XRibbonTab selected = SelectedTab;
			if (selected != null)
			{
				foreach (Element c in pchildren)
					c.Visible = (c == selected.ContentPanel);
			}
			else
			{
				foreach (Element c in pchildren)
					c.Visible = false;
			}
		}

		internal void UpdateSimplifiedContentArea()
		{
			// Same steps as UpdateContentArea, but applied to the simplified pages area.
			ElementList pchildren = _tabSimplifiedPagesArea.Children;
			ElementList tchildren = _tabArea.CommonTabPlace.Children;

			foreach (XRibbonTab t in tchildren)
			{
				if (!pchildren.Contains(t.ContentPanel))
				{
					_tabSimplifiedPagesArea.AddChild(t.ContentPanel, DockStyle.Fill);
				}
			}

			for (int n = 1; n < _tabArea.Children.Count; n++)
			{
				tchildren = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;

				foreach (XRibbonTab t in tchildren)
				{
					if (!pchildren.Contains(t.ContentPanel))
					{
						_tabSimplifiedPagesArea.AddChild(t.ContentPanel, DockStyle.Fill);
					}
				}
			}

			if (pchildren.Count > tchildren.Count)
			{
				for (int j = pchildren.Count - 1; j >= 0; j--)
				{
					Element el = pchildren[j];

					bool found = false;
					tchildren = _tabArea.CommonTabPlace.Children;
					foreach (XRibbonTab t in tchildren)
					{
						if (t.ContentPanel == el)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						for (int n = 1; n < _tabArea.Children.Count; n++)
						{
							tchildren = ((XRibbonContextualTabPlace)_tabArea.Children[n]).Children;
							foreach (XRibbonTab t in tchildren)
							{
								if (t.ContentPanel == el)
								{
									found = true;
									break;
								}
							}
							if (found)
								break;
						}
					}
					if (!found)
					{
						pchildren.RemoveAt(j);
					}
				}
			}

			XRibbonTab selected = SelectedTab;
			if (selected != null)
			{
				foreach (Element c in pchildren)
					c.Visible = (c == selected.ContentPanel);
			}
			else
			{
				foreach (Element c in pchildren)
					c.Visible = false;
			}
		}


		internal void UpdateHeaderHeights()
		{
			_ribbon.UpdateState(true, true);
		}

		internal void QatPositionChanged(bool qatVisibilityChanged, bool itemsVisibilityChanged)
		{
			// There are three cases: items changed (nothing to move, since the QAT reads its list
			// dynamically), placement changed (move elements from the old area to the new one), or
			// visibility changed (add or remove them at the current placement). The first two
			// return early while the QAT is hidden, which also skips the refresh below.
			if (itemsVisibilityChanged)
			{
				if (!QatVisible)
					return;

				// nothing to do, these items are fetched from the list dynamically
			}
			else if (!qatVisibilityChanged)
			{
				if (!QatVisible)
					return;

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
					if (_qat.BelowRibbon)
						AddBottomQatAreaElements();
					else
						AddTopQatAreaElements();
				}
				else
				{
					if (_qat.BelowRibbon)
						RemoveBottomQatAreaElements();
					else
						RemoveTopQatAreaElements();
				}
			}
			// Clears the app menu panel's cached image, then asks the ribbon to update its state
			// and invalidates the hosting form.
			_appMenuPanel.Image = null; // invalidate the previous picture
			_ribbon.UpdateState(true, true);
			_ribbon.InvalidateRibbonForm();
		}
		
		internal void ShowShevron(int itemCount)
		{
			// The chevron replaces the drop-down for the current placement, then the last
			// itemCount QAT children move into the pane in their order. With 7 items and itemCount
			// 3, indices 4, 5 and 6 move.
			_qatShevronVisible = true;

			// move items from qat to the drop pane
			if (_qat.BelowRibbon)
			{
				AddBottomQatShevron();
			}
			else
			{
				AddTopQatShevron();
			}

			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;

			ElementList elements = _qat.Children;
			int count = elements.Count;
			ArrayList movedItems = new ArrayList(itemCount);

			int startIdx = count-itemCount;
			// store in temp array
			for (int n = startIdx; n < count; n++)
			{
				movedItems.Add(elements[n]);
			}
			// remove from parent in a separate loop since removing while copying would
			// invalidate the index
			for (int n = count - 1; n >= startIdx; n--)
			{
				elements.RemoveAt(n);
			}
			pane.Items.AddRange(movedItems);

			_qatShevron.ApplyStyleSet(XStyleSet);

			_chevronJustShown = true;
		}

		internal void HideShevron()
		{
			// Does nothing when no chevron is shown. Otherwise the pane is closed and the
			// placement-specific removal returns the items to the end of the QAT.
			if (!_qatShevronVisible)
				return;

			_qatShevronVisible = false;

			_qatShevron.IsDroppedDown = false;

			if (_qat.BelowRibbon)
			{
				RemoveBottomQatShevron();
			}
			else
			{
				RemoveTopQatShevron();
			}
		}

		internal void AddTopQatAreaElements()
		{
			// Top layout: the drop-down row docked right, the spacer cells on both sides, and the
			// QAT row panel as fill.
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
			_dropDownRowPanel.Children.Clear();
			_topQatArea.Visible = false;
		}

		internal void AddTopQatShevron()
		{
			// remove the drop down from the visible area 
			_dropDownRowPanel.Children.Clear();
			// add the shevron
			_dropDownRowPanel.Children.Add(_qatShevron);
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;

			pane.DropDownPanel.Children.Clear();
			// add the drop down to pane drop down
			pane.DropDownPanel.Children.Add(_qatDropDown);
		}

		internal void RemoveTopQatShevron()
		{
			// remove the shevron from the visible area 
			_dropDownRowPanel.Children.Clear();
			// remove the drop down from the pane
			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			// add the drop down to the visible area in its proper panel
			_dropDownRowPanel.Children.Add(_qatDropDown);
			// move the pane items from the list to the qat
			ElementList elements = pane.Items;
			// Pane items are copied out, then appended to the end of the QAT in the same order,
			// which reverses ShowShevron.
			ArrayList movedItems = new ArrayList(elements.Count);
			for (int n = 0; n < elements.Count; n++)
			{
				movedItems.Add(elements[n]);
			}
			elements.Clear();
			_qat.Children.AddRange(movedItems);
		}

		internal void UpdateBottomToolBarPosition()
		{
			// Only when the QAT is on top does the bottom area depend solely on the toolbar. The
			// ribbon state is refreshed only if visibility flipped.
			if (!_qat.BelowRibbon)
			{
				bool old = _ribbonBottomArea.Visible;
				_ribbonBottomArea.Visible = _bottomToolBar.ShouldReserveSpace;
				if (old != _ribbonBottomArea.Visible)
				{
					_ribbon.UpdateState(true, true);
				}
			}

		}

		internal void AddBottomQatAreaElements()
		{
			_bottomQatArea.AddChild(_qatDropDown, DockStyle.Right);
			_bottomQatArea.AddChild(_qatRowPanel, DockStyle.Fill);
			// whenever the qat is visible, a bottom panel needs to be added, 
			// even if the bottom toolbar doesn't warrant a reservation
			_ribbonBottomArea.Visible = true;
		}

		internal void RemoveBottomQatAreaElements()
		{
			_bottomQatArea.Children.Clear();
			// The bottom area stays visible if the bottom toolbar still reserves space.
			_ribbonBottomArea.Visible = _bottomToolBar.ShouldReserveSpace;
		}

		internal void AddBottomQatShevron()
		{
			// Clearing also removes the QAT row panel, so it is added again after the chevron.
			_bottomQatArea.Children.Clear();

			// add the shevron
			_bottomQatArea.AddChild(_qatShevron, DockStyle.Right);
			_bottomQatArea.AddChild(_qatRowPanel, DockStyle.Fill);

			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			// add the drop down to pane drop down
			pane.DropDownPanel.Children.Add(_qatDropDown);
		}

		internal void RemoveBottomQatShevron()
		{
			_bottomQatArea.Children.Clear();

			XRibbonQatShevronPane pane = (XRibbonQatShevronPane)_qatShevron.DropDownPane;
			pane.DropDownPanel.Children.Clear();
			
			_bottomQatArea.AddChild(_qatDropDown, DockStyle.Right);
			_bottomQatArea.AddChild(_qatRowPanel, DockStyle.Fill);

			// move the pane items from the list to the qat
			ElementList elements = pane.Items;
			ArrayList movedItems = new ArrayList(elements.Count);
			for (int n = 0; n < elements.Count; n++)
			{
				movedItems.Add(elements[n]);
			}
			elements.Clear();
			_qat.Children.AddRange(movedItems);
		}


		internal bool TopAppMenuMode
		{
			get { return _topAppMenuMode; }
		}

		internal void UpdateAppMenuPosition(bool topAppMenuMode)
		{
			#region Remove elements from the current location
			// The default app menu panel is always emptied and hidden, so TabAreaWidth stops
			// subtracting it. The mode flag is reset here and set again only in the top branch.
			_appMenuPanel.Children.Clear();
			_appMenuPanel.Visible = false;
			_topAppMenuMode = false;
			#endregion

			if (topAppMenuMode)
			{
				// Top mode: the menu, and any backstage view, move to the title-bar area, and the
				// rectangular area is emptied and hidden.
				_appRectButtonArea.Children.Clear();
				_appRectButtonArea.Visible = false;

				// top, use _appTopButtonArea panel
				_appTopButtonArea.Children.Clear();
				_appTopButtonArea.Children.Add(_appMenu);
				if (_backstageView != null)
					_appTopButtonArea.Children.Add(_backstageView);

				_appTopButtonArea.Visible = true;

				_topAppMenuMode = true;
			}
			else
			{
				// left, use _appRectButtonArea panel
				_appTopButtonArea.Children.Clear();
				_appTopButtonArea.Visible = false;

				_appRectButtonArea.Children.Clear();
				_appRectButtonArea.Children.Add(_appMenu);
				if (_backstageView != null)
					_appRectButtonArea.Children.Add(_backstageView);

				_appRectButtonArea.Visible = true;
			}

			// The menu and backstage refresh their content for the new host, and the icon area is
			// re-evaluated because top mode hides the form icon.
			_appMenu.UpdateContent();
			if (_backstageView != null)
				_backstageView.UpdateContent();

			UpdateIconArea();
		}

		internal void UpdateIconArea(bool show = true)
		{
			// The icon is shown only outside top app menu mode, with an image set, and when show
			// is true.
			_formIconArea.Visible = (!_topAppMenuMode && _formIcon.Image != null) & show;
		}

		internal void ApplyTheme()
		{
			ApplyStyleSet(XStyleSet);
		}

		internal void UpdateQatCellWidths()
		{
			// Applies only to a visible top QAT. The left cell gets half the indent in top app
			// menu mode and the full indent beside a form icon, and is otherwise left as it is.
			// For an indent of 8, the left cell is 4 in top mode. The right cell always gets the
			// full indent.
			if (_qat.Visible && !_qat.BelowRibbon)
			{
				// update left/right cell widths
				int sz = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(XStyleSet.RibbonStyle.ConstSet[StyleConst.QatIndent]);
				if (TopAppMenuMode)
				{
					_leftQatCell.Width = sz / 2;
				}
				else if (FormIconArea.Visible)
				{
					_leftQatCell.Width = sz;
				}
				_rightQatCell.Width = sz;
			}
		}

		#region Styles

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;

			// Only the header area style is supplied here: form background, a 1-unit bottom border
			// in the tab border color, and the watermark when one is set. Other names return
			// false.
			if (ds.Name == "RibbonHeaderArea")
			{
				ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormBackground2);
				ds.Border = ((ISupportDpi)_ribbonControl).LogicalToDeviceUnits(0, 0, 0, 1);
				ds.BorderBrush = rs.ColorSet.GetBrush(StyleColor.TabBorder);
				if (_ribbon.HeaderWatermark != null)
					ds.BackImage = _ribbon.GetWatermark(rs.ConstSet[StyleConst.WatermarkOpacity]);
				return true;
			}

			return false;
		}

		internal void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = _ribbon.RibbonStyle;

			Style = xss[XRibbonStyles.Ribbon];

			// The top QAT area takes the form title height; both pages areas drop to height 0 when
			// tabs are not visible.
			_topQatArea.Height = _ribbon.LogicalToDeviceUnits(rs.ConstSet[StyleConst.FormTitleHeight]);

			_topQatArea.Style = xss[XQatStyles.TopQatArea];
			_qatRowPanel.Style = xss[XQatStyles.QatRowPanel];
			_dropDownRowPanel.Style = xss[XQatStyles.QatDropDownRowPanel];

			_ribbonHeaderArea.Style = xss[XRibbonStyles.RibbonHeaderArea];
			_tabScrollableArea.Style = xss[XRibbonStyles.TabScrollableArea];
			// The middle row reuses the scrollable tab area style.
			_middleLevelArea.Style = xss[XRibbonStyles.TabScrollableArea];

			_windowButtons.Visible = FormHasBorder;
			_topHost.Style = xss[XQatStyles.TopQatArea];

			_tabPagesArea.Height = _ribbon.TabsVisible ? _ribbon.LogicalToDeviceUnits(rs.ConstSet[StyleConst.ContentAreaHeight]) : 0;
			_tabPagesArea.Style = xss[XRibbonStyles.TabPagesArea];

			_tabSimplifiedPagesArea.Height = _ribbon.TabsVisible ? _ribbon.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SimplifiedContentAreaHeight]) : 0;
			_tabSimplifiedPagesArea.Style = xss[XRibbonStyles.TabPagesArea];

			_ribbonBottomArea.Style = xss[XRibbonStyles.RibbonBottomArea];
			_ribbonBottomArea.Visible = (_qat.Visible && _qat.BelowRibbon) || _bottomToolBar.ShouldReserveSpace;

			_appMenuPanel.Image = null; // invalidate the picture
			
			_appRectButtonArea.Style = xss[XAppMenuStyles.AppMenuArea];
			_appTopButtonArea.Style = _appRectButtonArea.Style;

			_formIcon.Style = xss[XFormAreaStyles.FormIcon];
			// The icon is square, sized as the title height minus twice the vertical offset. For
			// example, 30 - 2 * 4 = 22 logical units before conversion.
			int iconSide = _ribbon.LogicalToDeviceUnits(rs.ConstSet[StyleConst.FormTitleHeight] -
				rs.ConstSet[StyleConst.FormIconOffsetY] * 2);
			_formIcon.Size = new Size(iconSide, iconSide);
			_formIconArea.Style = xss[XFormAreaStyles.FormIconArea];

			_arrowPanel.ApplyStyleSet(xss);

			// Most child elements are styled only while visible.
			if (_configToolBar.Visible)
				_configToolBar.ApplyStyleSet(xss);

			if (_topToolBar.Visible)
				_topToolBar.ApplyStyleSet(xss);

			if (_bottomToolBar.Visible)
				_bottomToolBar.ApplyStyleSet(xss);

			if (_backstageView != null && _backstageView.Visible)
				_backstageView.ApplyStyleSet(xss);

			if (_appMenu.Visible)
				_appMenu.ApplyStyleSet(xss);

			if (_windowCaption.Visible)
				_windowCaption.ApplyStyleSet(xss);

			if (_windowButtons.Visible)
				_windowButtons.ApplyStyleSet(xss);

			if (_childButtons.Visible)
				_childButtons.ApplyStyleSet(xss);

			_tabArea.ApplyStyleSet(xss);
			_tabScrollableArea.ApplyStyleSet(xss);

			if (_qat.Visible)
				_qat.ApplyStyleSet(xss);

			// Only the element currently in use is styled, either the chevron or the drop-down.
			if (QatVisible)
			{
				if (QatShevronVisible)
					_qatShevron.ApplyStyleSet(xss);
				else
					_qatDropDown.ApplyStyleSet(xss);
			}
		}

		#endregion

		private int GetActualContentHeight()
		{
			if (IsSimplified)
				return _ribbonSimplifiedContentArea.Height;
			else
				return _ribbonContentArea.Height;
		}

		private void SetActualContentVisible()
		{
			_ribbonContentArea.Visible = !IsSimplified;
			_ribbonSimplifiedContentArea.Visible = IsSimplified;
		}

		internal void ClickArrowButton()
		{
			// When the simplified view is allowed, the arrow switches the view mode; otherwise it
			// collapses or restores the ribbon.
			if (_ribbon.AllowSimplifiedView)
			{
				if (IsSimplified)
					_ribbon.ViewMode = ViewMode.Full;
				else
					_ribbon.ViewMode = ViewMode.Simplified;
			}
			else
			{
				ToggleRibbon();
			}
		}

		#region internal classes

		internal class AppMenuPanel : RowPanel
		{
			/// <summary>
			/// Its height bounds the drawn image; XRibbon passes the window caption.
			/// </summary>
			private Element _elToCompare;
			private System.Drawing.Image _image = null;

			internal AppMenuPanel(Element elToCompare)
			{
				_elToCompare = elToCompare;
			}

			internal System.Drawing.Image Image
			{
				get { return _image; }
				set { _image = value; }
			}

			/// <summary>
			/// The cached image is tiled or stretched across the panel's width at the compared
			/// element's height. Right to left, a mirrored copy is drawn and then disposed, so the
			/// cached image itself is never flipped.
			/// </summary>
			public override void Render(System.Drawing.Graphics g, Rectangle r)
			{
				System.Drawing.Image i = _image;
				if (i != null)
				{
					if (RightToLeft)
					{
						i = new Bitmap(i);
						i.RotateFlip(RotateFlipType.RotateNoneFlipX);
					}
					Util.TileStretchImage(g, i, r.Left, r.Top, r.Width, _elToCompare.Height);
					if (RightToLeft)
						i.Dispose();
				}
				base.Render(g, r);
			}
		}

		/// <summary>
		/// An accessible pane that wraps a pages area. Its children are the selected tab's inner
		/// content panel, plus the arrow button when it exists and is visible.
		/// </summary>
		internal class RibbonContentArea : DockPanel, IRibbonAccessibleElement
		{
			private XRibbon _xRibbon;
			private ElementAccessibleObject _accObject;

			internal RibbonContentArea(XRibbon xRibbon)
				: base()
			{
				_xRibbon = xRibbon;
			}

			#region IRibbonAccessibleElement Members

			Element IRibbonAccessibleElement.Element
			{
				get { return this; }
			}

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					// Created on first request and reused afterwards.
					if (_accObject == null)
					{
						_accObject = new ElementAccessibleObject(this);
					}
					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role
			{
				get { return AccessibleRole.Pane; }
			}

			string IRibbonAccessibleElement.Name
			{
				get { return "Lower Ribbon"; }
			}

			string IRibbonAccessibleElement.Value
			{
				get { return String.Empty; }
				// Assignments are ignored.
				set {}
			}

			AccessibleStates IRibbonAccessibleElement.State
			{
				get { return AccessibleStates.None; }
			}

			ArrayList IRibbonAccessibleElement.Children
			{
				get
				{
					ArrayList children = new ArrayList();

					XRibbonTab t = _xRibbon.SelectedTab;
					if (t != null)
					{
						children.Add(t.ContentPanel.ContentPanel);
					}

					// get the arrow button if visible
					ArrowPanel.ArrowButton arrowButton = _xRibbon.ArrowButton;
					if (arrowButton != null)
					{
						if (arrowButton.IsVisible)
						{
							children.Add(_xRibbon.ArrowButton);
						}
					}

					return children;
				}
			}

			string IRibbonAccessibleElement.DefaultAction
			{
				get { return String.Empty; }
			}

			void IRibbonAccessibleElement.DoDefaultAction()
			{
				// do nothing
			}

			void IRibbonAccessibleElement.Focus()
			{
				// do nothing
			}
			#endregion
		}

		#endregion
	}
}
