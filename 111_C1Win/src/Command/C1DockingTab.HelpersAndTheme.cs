/*
 * Covers the parts of the docking tab that sit outside layout and painting. A private control
 * collection tells TabPages before and after each child is added or removed. The Float overloads
 * move a page, or the whole tab, into a DockingTabDragger window. Row helpers read and rearrange
 * the TabRow ranges in _rows against _pages. Mouse-over tracking handles the close, list and
 * scroll buttons and their tooltips, and a reflection helper copies standard tooltips between
 * controls. Theme code keeps _themeProxy, _useThemes, _themeRenderer, _themedFont and _style in
 * step; ThemeChanged sets or clears them and CopyThemeFrom shares them with another tab.
 */
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;
using C1.Win.Command.Localization;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Command
{
	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged,
	 C1.Win.Command.Docking.Drawing.IDockingTab, C1.Win.Command.Docking.Drawing.ITabScrollButtons, 
		C1.Win.Command.Docking.Drawing.IFontOwner, IScalableControl, C1.Win.SuperTooltip.ISupportSuperTooltip, C1.Win.Themes.Shared.IC1ThemeControl, IC1ThemeControlEx
	{
		#region private classes
		/// <summary>
		/// Wraps Add and Remove so that TabPages gets a notification before and after each change
		/// to the child list, with the owner's current _slideParenting flag passed each time.
		/// </summary>
		private class C1DockingTabControlCollection : ControlCollection
		{
			readonly C1DockingTab _owner;
			public C1DockingTabControlCollection(C1DockingTab owner)
				:
					base(owner)
			{
				_owner = owner;
			}

			public override void Add(Control value)
			{
				// A failure in any of the three steps is caught. In design mode the user sees a
				// message and the exception is swallowed; at run time it is rethrown. If the
				// failure comes from ControlsPageAdded, base.Add has already run and the control
				// stays in the collection.
				try
				{
					_owner.TabPages.ControlsPageAdding(value, _owner._slideParenting);
					base.Add(value);
					_owner.TabPages.ControlsPageAdded(value, _owner._slideParenting);
				}
				catch
				{
					if ((_owner.IsDesignMode))
					{
						MessageBox.Show((Strings.DockingTabInvalidTabPageType));
					}
					else throw;
				}
			}

			public override void Remove(Control value)
			{
				// The index is read before removal because IndexOf gives -1 once the control is
				// gone. Both notifications get this same pre-removal index.
				int index = base.IndexOf(value);
				_owner.TabPages.ControlsPageRemoving(value, index, _owner._slideParenting);

				base.Remove(value);

				_owner.TabPages.ControlsPageRemoved(value, index, _owner._slideParenting);
			}
		}

		/// <summary>
		/// An inclusive range of page indices that share one tab row. GetTabRowCol and
		/// MoveSelectedTabToLastRow index _pages with these values.
		/// </summary>
		private class TabRow
		{
			public readonly int End;
			public readonly int Start;

			public TabRow(int i1, int i2)
			{
				Start = i1;
				End = i2;
			}
		}

		#endregion

		#region internal properties

		internal static bool NavigatePage(char c)
		{
			// When the active form is a drag window or a floating form, the search moves to its
			// owner form. A null owner, like a null active form, makes the method return false.
			Form form = Form.ActiveForm;

			if (form is DockingTabDragger || form is FloatingForm)
			{
				form = form.Owner;
			}

			if (form != null)
			{
				C1Stack lst = CalviNixDock.FindAllChildren(form, typeof(C1DockingTab), null);
				if (lst.Count > 0)
				{
					// Only the first tab whose NavigateChar accepts the character gets focus. Any
					// later tabs in the list are not tried.
					foreach (C1DockingTab tab in lst)
					{
						if (tab.NavigateChar(c))
						{
							tab.Focus();
							return true;
						}
					}
				}
			}
			return false;
		}
		#endregion

		public void Float(C1DockingTabPage tabPage)
		{
			// The screen point 10 pixels right of and below the page's top-left corner becomes the
			// floating window's location.
			Point loc = tabPage.PointToScreen(new Point(10, 10));
			this.Float(tabPage, loc);
		}

		public void Float(C1DockingTabPage tabPage, Point position)
		{
			if (tabPage == null)
			{
				return;
			}

			// The parent is cast straight to IDocking, so a parent that does not implement it
			// throws here instead of returning. The method does nothing when neither this check
			// nor the three branches below match, for example when the page is not in TabPages.
			if (tabPage.Parent == null || ((IDocking)tabPage.Parent).MasterDock == null)
			{
				return;
			}

			//we need to get the master dock the floating box will go on
			CalviNixDock md = ((IDocking)tabPage.Parent).MasterDock;

			//we need to add another control that will move a page
			//we need to do this in this version because it did not make sense
			//to allow a tabpage to move by itself.
			//since the floating tab still exists it may have pages that could float.
			if (this.TabCount > 1 && this.TabPages.Contains(tabPage))
			{
				// Only the page leaves this tab here, so the args carry no tab. If a handler of
				// OnFloating returns false, the float is cancelled and the page stays where it is.
				// If it goes ahead, the page is removed and wrapped in a dummy form for the new
				// dragger.
				FloatingEventArgs args = new FloatingEventArgs(null, tabPage);

				if (DockingManagers.For(this).OnFloating(args))
				{
					TabPages.Remove(tabPage);

					DockingTabDragger tabDragger = new DockingTabDragger(
						CreateDummyForm(tabPage), position,
						md, false, new Size(), this);

					tabDragger.ApplyFormStyle(args);

					tabDragger.Show();
					DockingManagers.For(md).OnFloatingWindowCreated(
						new FloatingWindowCreatedEventArgs(tabDragger));
				}
			}

			//at this point we need to know if the tabpage is only tabpage in
			//the floating tab.  if it is
			//we will need to move the tab only
			//if this is the case will will ned to unziip the tab
			//from the dock and add create a tabdragger

			else if (!Floating && this.TabCount == 1 && this.TabPages.Contains(tabPage))
			{
				// With a single page the whole docked tab floats, so the args carry this tab, and
				// the dragger is built around the tab itself.
				FloatingEventArgs args = new FloatingEventArgs(this, tabPage);

				if (DockingManagers.For(this).OnFloating(args))
				{
					DockingTabDragger tabDragger = new DockingTabDragger(
						this, position, md, false, new Size());

					tabDragger.ApplyFormStyle(args);

					tabDragger.Show();
					DockingManagers.For(md).OnFloatingWindowCreated(
						new FloatingWindowCreatedEventArgs(tabDragger));
				}
			}

			//at this point, we just need to move the tabdragger.
			else if (Floating && this.Parent is DockingTabDragger)
			{
				//the floating box may not be shown since it is just being
				//moved around
				//it must be shown

				DockingTabDragger dtab = (DockingTabDragger)this.Parent;
				// Already floating inside a dragger: the dragger is only moved, and shown again if
				// it was hidden.
				dtab.Location = position;

				if (!dtab.Visible)
				{
					dtab.Show();
				}
			}
		}

		public void Float(C1DockingTabPage tabPage, int x, int y)
		{
			this.Float(tabPage, new Point(x, y));
		}

		internal int LastVisibleTab
		{
			get
			{
				return _lastVisible;
			}
		}

		public void GetTabRowCol(int tabIdx, out int row, out int col)
		{
			// Both outputs stay -1 when the index is out of range, when there are no rows, or when
			// no row range contains the index.
			row = col = -1;

			if (_rows.Count == 0 || tabIdx < 0 || tabIdx >= _pages.Count)
				return;

			// When not locked, all tabs count as one row, so the column is the tab index itself.
			if (!_locked)
			{
				row = 0;
				col = tabIdx;
				return;
			}

			for (int rowIdx = 0; rowIdx < _rows.Count; rowIdx++)
			{
				TabRow tr = (TabRow)_rows[rowIdx];
				// Example: rows [0..2] and [3..5] with tabIdx 4 give row 1 and col 4 - 3 = 1.
				if (tabIdx >= tr.Start && tabIdx <= tr.End)
				{
					row = rowIdx;
					col = tabIdx - tr.Start;
					return;
				}
			}
		}

		/// <summary>
		/// Swaps the selected row with the last row. Each tab's cross-axis coordinate (X when
		/// _vert, else Y) and its Row number are exchanged, while positions along the row stay the
		/// same. selectedrow is 1-based. Example, horizontal: row 2 at Y=20 and last row 3 at Y=40
		/// leave row 2's tabs at Y=40 with Row 3, and row 3's tabs at Y=20 with Row 2.
		/// </summary>
		private void MoveSelectedTabToLastRow(int selectedrow)
		{
			if (_pages.Count == 0)
				return;

			//if aligment is right or bottom the last row is 1
			int lastrow = _rowCount;
			// For right or bottom alignment the row next to the page is numbered 1, so row 1 is
			// the target.
			if (_alignment == TabAlignment.Right || _alignment == TabAlignment.Bottom)
				lastrow = 1;

			if (selectedrow == lastrow)
				return;

			TabRow trS = (TabRow)_rows[selectedrow - 1];
			if (trS == null)
				throw new InvalidOperationException();

			int startH, endH;
			startH = trS.Start;
			endH = trS.End;

			//we need to setup starting position of each row
			int hor = _vert ? _pages[startH].TabRect.X : _pages[startH].TabRect.Y;

			TabRow tr = (TabRow)_rows[lastrow - 1];
			if (tr == null)
				throw new InvalidOperationException();

			int start, end;
			start = tr.Start;
			end = tr.End;

			int ver = _vert ? _pages[start].TabRect.X : _pages[start].TabRect.Y;

			//this is the row of selected items
			for (int i = startH; i <= endH; i++)
			{
				Rectangle r1 = _pages[i].TabRect;
				if (_vert)
					r1.X = ver;
				else
					r1.Y = ver;
				_pages[i].TabRect = r1;
				_pages[i].Row = lastrow;
			}

			//we are moving the lastrow to the selected rows
			for (int i = start; i <= end; i++)
			{
				Rectangle r1 = _pages[i].TabRect;
				if (_vert)
					r1.X = hor;
				else
					r1.Y = hor;
				_pages[i].TabRect = r1;
				_pages[i].Row = (int)selectedrow;
			}
		}

		#region ** Events

		[C1Description("C1DockingTab.ShowToolTipsChanged", "Occurs when the ShowToolTips property is changed.")]
		public event EventHandler ShowToolTipsChanged;
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}
		#endregion

		/// <summary>
		/// Each button's hot flag flips only when containment of the point has changed, so repeated
		/// moves inside one button do not repaint or reshow its tooltip. Only that button's
		/// rectangle is invalidated.
		/// </summary>
		private void CheckMouseOverScroll(int x, int y)
		{
			if (!_closeRect.IsEmpty)
			{
				if (_closeRect.Contains(x, y) != _hotClose)
				{
					_hotClose = !_hotClose;
					Invalidate(_closeRect);

					if (_hotClose)
					{
						string str = this.GetUIString(UIStringsEnum.DockingTabCloseTooltip);
						CommandToolTip.ShowTooltipWindow(this, _closeRect, str);
					}
				}
			}

			if (!_listRect.IsEmpty)
			{
				if (_listRect.Contains(x, y) != _hotList)
				{
					_hotList = !_hotList;
					Invalidate(_listRect);

					if (_hotList)
					{

						string str = this.GetUIString(UIStringsEnum.DockingTabListTooltip);
						CommandToolTip.ShowTooltipWindow(this, _listRect, str);
					}
				}
			}

			if (_scrollActive)
			{
				bool hotLeft = _leftArrowRect.Contains(x, y);
				// An arrow counts as hot only if there is a tab to scroll to in that direction. In
				// right-to-left layout the left arrow means next and the right arrow means
				// previous.
				if (hotLeft) hotLeft = UseRightToLeft ? NextActive() : PrevActive();
				if (hotLeft != _hotLeftArrow)
				{
					_hotLeftArrow = hotLeft;
					Invalidate(_leftArrowRect);

					if (_hotLeftArrow)
					{
						string str = this.GetUIString(UIStringsEnum.DockingTabScrollPrevTooltip);
						CommandToolTip.ShowTooltipWindow(this, _leftArrowRect, str);
					}
				}

				bool hotRight = _rightArrowRect.Contains(x, y);
				if (hotRight) hotRight = UseRightToLeft ? PrevActive() : NextActive();
				if (hotRight != _hotRightArrow)
				{
					_hotRightArrow = hotRight;
					Invalidate(_rightArrowRect);

					if (_hotRightArrow)
					{
						string str = this.GetUIString(UIStringsEnum.DockingTabScrollNextTooltip);
						CommandToolTip.ShowTooltipWindow(this, _rightArrowRect, str);
					}
				}
			}

			// Once no button is hot, the tooltip window is hidden, even if it was opened by
			// another part of this control.
			if (_hotClose == false && _hotRightArrow == false && _hotLeftArrow == false && _hotList == false)
				CommandToolTip.HideTooltipWindow(this);
		}

		/// <summary>
		/// Clears every hot flag and repaints each visible button in its normal state. The arrows
		/// are repainted only while scrolling is active.
		/// </summary>
		private void ClearMouseOverScroll()
		{
			_hotLeftArrow = false;
			_hotRightArrow = false;
			_hotClose = false;
			_hotList = false;
			if (!_closeRect.IsEmpty)
				Invalidate(_closeRect);
			if (!_listRect.IsEmpty)
				Invalidate(_listRect);
			if (_scrollActive)
			{
				Invalidate(_leftArrowRect);
				Invalidate(_rightArrowRect);
			}

			CommandToolTip.HideTooltipWindow(this);
		}

		[C1Description("C1DockingTab.ShowToolTips", "Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ShowToolTips
		{
			get
			{
				return _showToolTips;
			}
			set
			{
				// The change event is raised only when the value actually changes.
				if (value != _showToolTips)
				{
					_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}


		#region helpers

		private class ToolTipHelper
		{
			/// <summary>
			/// Only public instance methods with exactly this parameter list match. Otherwise the
			/// result is null.
			/// </summary>
			static private MethodInfo GetMethod(System.ComponentModel.Component component, string methodName, Type[] types)
			{
				return component.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public, null, types, null);
			}

			static private string InvokeGetToolTip(System.ComponentModel.Component toolTipComponent, MethodInfo method, Control control)
			{
				return (string)method.Invoke(toolTipComponent, new object[] { control });
			}

			static private void InvokeSetToolTip(System.ComponentModel.Component toolTipComponent, MethodInfo method, Control control, string text)
			{
				method.Invoke(toolTipComponent, new object[] { control, text });
			}

			/// <summary>
			/// Copies tool tips from one control to another
			/// </summary>
			/// <remarks>The control ToolTip components (and their methods) are not visible
			/// to Reflection, so they are found through the control's event handlers.</remarks>
			static internal void CopyToolTips(Control source, Control dest)
			{
				// Each HandleCreated or MouseEnter handler whose target is a Component is treated
				// as a tooltip provider if it has public GetToolTip and SetToolTip methods. The
				// source's text is then set on dest. When both events point to the same provider,
				// the same text is simply set twice.
				foreach (EventDescriptor eventDesc in TypeDescriptor.GetEvents(source))
				{
					//there are two events which are always bound (in code) to ToolTips
					if ((eventDesc.DisplayName == "HandleCreated") || (eventDesc.DisplayName == "MouseEnter"))
					{
						EventDatum evData = EventDatum.Create(source, eventDesc);

						if (evData != null)
						{
							//this is the internal component for the ToolTip control
							Component toolTipInternal = evData.Event.Target as Component;

							if (toolTipInternal != null)
							{
								// two relevant methods: SetToolTip and GetToolTip.
								MethodInfo msSet = GetMethod(toolTipInternal, "SetToolTip", new Type[] { typeof(Control), typeof(string) });
								MethodInfo msGet = GetMethod(toolTipInternal, "GetToolTip", new Type[] { typeof(Control) });

								if (msSet != null && msGet != null)
								{
									string toolTipText = InvokeGetToolTip(toolTipInternal, msGet, source);
									InvokeSetToolTip(toolTipInternal, msSet, dest, toolTipText);
								}
							}
						}
					}
				}
			}

			#region nested helper class
			/// <summary>
			/// Pairs an event descriptor with the delegate stored for that event in the object's
			/// Events handler list.
			/// </summary>
			private class EventDatum
			{
				internal EventDatum(EventDescriptor desc, Delegate aEvent)
				{
					_eventDesc = desc;
					_event = aEvent;
				}

				public Delegate Event
				{
					get { return _event; }
					set { _event = value; }
				}

				static private BindingFlags All
				{
					get
					{
						return BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
					}
				}

				static private MethodInfo GetEventsMethod(Type objType)
				{
					// When the type itself does not yield get_Events, the search climbs through
					// BaseType until one does or the chain ends.
					MethodInfo info = objType.GetMethod("get_Events", All);

					if (info == null & objType.BaseType != null)
						info = GetEventsMethod(objType.BaseType);

					return info;
				}

				static private EventHandlerList GetEvents(Object obj)
				{
					MethodInfo info = GetEventsMethod(obj.GetType());

					if (info == null)
						return null;

					return (EventHandlerList)info.Invoke(obj, new object[] { });
				}

				static private FieldInfo GetEventIDField(Type objType, string eventName)
				{
					// The key field is looked up by convention. For example, MouseEnter looks for
					// a field named EventMouseEnter, searching base types in turn.
					FieldInfo info = objType.GetField("Event" + eventName, All);

					if (info == null & objType.BaseType != null)
						info = GetEventIDField(objType.BaseType, eventName);

					return info;
				}

				static private Object GetEventID(Object obj, string eventName)
				{
					FieldInfo info = GetEventIDField(obj.GetType(), eventName);

					if (info == null)
						return null;

					// The field's value is the key object for the EventHandlerList lookup.
					return info.GetValue(obj);
				}

				static public EventDatum Create(Object obj,EventDescriptor desc)
				{
					// Returns null at the first missing piece: no Events list, no key field, or no
					// handler bound. The field name comes from desc.Name, while CopyToolTips
					// filters on DisplayName.
					EventHandlerList events = GetEvents(obj);
					if (events == null)
						return null;

					Object key = GetEventID(obj, desc.Name);

					if (key == null)
						return null;

					Delegate aEvent = events[key];

					if (aEvent == null)
						return null;

					return new EventDatum(desc, aEvent);
				}
				private Delegate _event;
				private EventDescriptor _eventDesc;
			}
			#endregion
		}

		#endregion

		#region IC1ThemeControl

		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		[C1Category("Behavior")]
		[DefaultValue(null)]
		public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
		{
			get { return _superTooltip; }
			set
			{
				// Before the instance is replaced, any tooltip the old one is showing is hidden so
				// it does not stay on screen.
				if (_superTooltip != value)
				{
					if (_superTooltip != null && _superTooltip.Active)
					{
						_superTooltip.Hide();
					}
					_superTooltip = value;
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool UseThemes
		{
			get { return _useThemes; }
		}

		bool IC1ThemeControlEx.UseTheme
		{
			get
			{
				return _useThemes;
			}
		}

		CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
		{
			get
			{
				return _themeProxy;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme removes theming. It restores the focus-cue setting saved when the theme
			// was applied, resets the back color, builds a fresh style and returns to rectangular
			// tabs.
			if (theme == null)
			{
				ResetTheme();
				_themeRenderer = new DockingTabRendererTheme(this);
				TabsShowFocusCues = _savedShowFocusCues;
				ResetBackColor();
				_style = new DockingTabStyle(this);
				TabShape = TabShape.Rectangle;
			}
			else
			{
				// The proxy has to be set before LoadTheme and ApplyThemeFont, since both read
				// from it.
				_themeProxy = new CalviNixThemeProxy(theme);
				_style.LoadTheme(this._themeProxy);
				_useThemes = true;
				_themeRenderer = new DockingTabRendererTheme(this);
				ApplyThemeFont();
				if (_style.BackColor != Color.Transparent)
				{
					BackColor = _style.BackColor;
				}
				TabShape = TabShape.Rectangle;
				// A nonzero tab corner value in the theme switches tabs to rounded.
				if (_style.Corners.Tab != 0)
				{
					TabShape = TabShape.Rounded;
				}
				// Size mode and tab spacing come from the theme only when the user has not changed
				// them: size mode while it is Normal, spacing while it is not set for
				// serialization.
				if (TabSizeMode == TabSizeModeEnum.Normal)
				{
					TabSizeMode = Style.SizeMode;
				}
				this.ItemSize = Style.Size;
				if (Style.BorderColor[CaptionState.Active] != Color.Empty)
				{
					this.BorderStyle = BorderStyle.FixedSingle;
				}
				if (!ShouldSerializeTabsSpacing())
				{
					TabsSpacing = Style.TabArea.TabsSpacing;
				}
				// The current focus-cue setting is saved before the theme overrides it, so the
				// null-theme path can restore it.
				_savedShowFocusCues = TabsShowFocusCues;
				TabsShowFocusCues = _themeProxy.GetBool("CalviNix\\C1DockingTab\\Tabs\\ShowFocusCues", false);
				this.HotTrack = true;
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
			Invalidate();
		}

		internal void CopyThemeFrom(C1DockingTab source)
		{
			// Does nothing unless the source is themed. The proxy object is shared rather than
			// copied, so both tabs read the same theme data. Colors and spacings fall back to this
			// tab's current values when the theme has no entry, and the tab-area border falls back
			// to false.
			if (source.UseThemes)
			{
				// we need to propagate theme modifications between source and target
				// so we share _themeProxy here, but this can be replaced only when source theme changes
				// in ThemeChanged
				_themeProxy = source._themeProxy;
				_useThemes = source._useThemes;
				_themeRenderer = new DockingTabRendererTheme(this);
				_style.LoadTheme(_themeProxy);
				ApplyThemeFont();
				Color c = _themeProxy.GetColor("CalviNix\\C1DockingTab\\BackColor", BackColor);
				if (c != Color.Transparent)
				{
					this.BackColor = c;
				}
				this.TabAreaSpacing = _themeProxy.GetInt("CalviNix\\C1DockingTab\\Tabs\\TabArea\\Spacing", TabAreaSpacing);
				this.TabsSpacing = _themeProxy.GetInt("CalviNix\\C1DockingTab\\Tabs\\Spacing", TabsSpacing);
				this.TabAreaBorder = _themeProxy.GetBool("CalviNix\\C1DockingTab\\Tabs\\TabArea\\Border", false);
				HotTrack = source.HotTrack;
				((IC1StyledControl)this).RecreateStyleDescriptor();
				Invalidate();
			}
		}

		private void ResetTheme()
		{
			// The font is reset only if it still equals the themed font, so a font the user chose
			// afterwards is kept.
			if (Font.Equals(_themedFont))
			{
				ResetFont();
				_themedFont = null;
			}
			_themeProxy = null;
			_themeRenderer = null;
			_useThemes = false;
		}

		private void ApplyThemeFont()
		{
			// The theme font replaces the current one only if the current font is still the
			// previous themed font or is not marked for serialization. If the theme defines no
			// font at that path, the font is reset instead.
			Font oldFont = _themedFont;
			_themedFont = _themeProxy.GetFont(_fontPath, null);
			if (Font.Equals(oldFont) || !ShouldSerializeFontInternal())
			{
				if (_themedFont == null)
				{
					ResetFont();
				}
				else
				{
					Font = _themedFont;
				}
			}
		}

		private bool ShouldSerializeFontInternal()
		{
			// The ShouldSerializeFont method is looked up once and cached. If it cannot be found,
			// the font is treated as user-set, and theme fonts then replace it only while it still
			// equals the previous themed font.
			if (_shouldSerializeFont == null)
			{
				_shouldSerializeFont = GetType().GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (_shouldSerializeFont != null)
			{
				return (bool)_shouldSerializeFont.Invoke(this, null);
			}
			return true;
		}
		#endregion
		/// <summary>
		/// Explicit interface member that hands the control's own Enabled value to the drawing
		/// interface.
		/// </summary>
		bool IDockingTab.Enabled
		{
			get { return Enabled; }
		}
	}
}
