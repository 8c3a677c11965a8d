/*
 * Lays out, paints and handles mouse input for a toolbar. OnLayout picks an available rectangle,
 * LayoutItems measures the links horizontally or vertically into rows, and ApplyLayout stretches
 * each link to its row's size and copies the measured list into the bar's visible links. Links
 * that do not fit are cloned into an overflow "More" menu held by _extensionCl, which
 * ManageExtension fills and ClearExtension empties. The _updatingLayout counter blocks re-entrant
 * layout and suppresses painting while above zero. The mouse handlers track a pressed button, drag
 * the whole toolbar by its dragger, and start link drags in customize mode.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.Command.Localization;


namespace C1.Win.Command
{
	internal class ToolBarAddIn : BarAddIn
	{
		/// <summary>
		/// Default square button side in pixels; MinButtonSize falls back to it for out-of-range
		/// values.
		/// </summary>
		private const int _baseLength = 24;
		/// <summary>
		/// Lower bound for MinButtonSize and ButtonWidth, and also the divisor for vertical padding
		/// in CalcPadding.
		/// </summary>
		internal const int _minBaseLength = 16;
		private const int _maxBaseLength = 200;
		/// <summary>
		/// Offset of the dragger rectangle from the row edge along the cross axis, in both measure
		/// methods.
		/// </summary>
		private const int _dragPadding = 3;

		private const int _paddingX = 1;
		private const int _paddingY = 0;

		private const char newline = '\n';

		private C1ToolBar _toolbar = null;
		private Size s_preferredBtnSize;
		private int _buttonWidth;
		private double _scale = 1.0;

		private bool _floating;
		private bool _wrappable;
		private int _buttonSize;
		/// <summary>
		/// Static, so a drag in progress is seen by every toolbar instance, not just the one being
		/// dragged.
		/// </summary>
		private static bool s_dragging = false;
		private int _dragWidth = 4;
		private bool _buttonWasPressed = false;
		private bool _buttonIsPressed = false;
		/// <summary>
		/// Link whose command is the overflow menu; created once in ManageExtension and null before
		/// the first layout.
		/// </summary>
		private CalviNixLink _extensionCl = null;
		/// <summary>
		/// Set by the measure methods when at least one link was pushed into the overflow menu.
		/// </summary>
		private bool _showMore = false;
		private Point _oldLocation = Point.Empty;
		private bool _oldhorz = false;

		private bool _horz = true;
		private bool _formLayout = false;
		internal static CalviNixCustomizer s_activeCust = null;

		private CalviNixCustomizer _custCl = null;

		/// <summary>
		/// Index range of command links that get laid out; _lastLinkIdx is lowered by the measure
		/// methods when links are cut off.
		/// </summary>
		private int _firstLinkIdx = 0;
		private int _lastLinkIdx = 0;

		/// <summary>
		/// Cursor restored when the pointer leaves the dragger, since hovering the dragger switches
		/// to SizeAll.
		/// </summary>
		Cursor _storedCursor = Cursors.Default;

		private static char[] seps = new char[] { newline };

		private StringFormat _textFormat;

		/// <summary>
		/// Dragger rectangle in client coordinates; stays empty when the toolbar draws no dragger.
		/// </summary>
		private Rectangle _dragger = Rectangle.Empty;
		/// <summary>
		/// Content rectangle from the last measure; RightToLeftLayout mirrors link positions within
		/// its width.
		/// </summary>
		private Rectangle _clientRect = Rectangle.Empty;
		private Point _dragOffset = Point.Empty;
		/// <summary>
		/// Index of the first link moved into the overflow menu, or -1 when nothing overflowed.
		/// </summary>
		private int _startMore = -1;
		private object _theme = null;
		/// <summary>
		/// Previous _startMore; -2 can never equal _startMore (which is -1 or an index), so setting
		/// it forces OnLayout's second pass.
		/// </summary>
		private int _oldMore = -2;
		/// <summary>
		/// Size from the previous layout, used to detect a change for undocked bars that are not
		/// AutoSize.
		/// </summary>
		private Size _oldSize = Size.Empty;
		/// <summary>
		/// Rows (or columns, when vertical) from the last measure, each holding its cross-axis size
		/// and link count for ApplyLayout.
		/// </summary>
		private ArrayList _rows = new ArrayList();
		/// <summary>
		/// Links in measure order, including the overflow and customizer links, later compared
		/// against the bar's VisibleLinks.
		/// </summary>
		private ArrayList _testLinks = new ArrayList();
		/// <summary>
		/// Last value passed to OnSetVisibleCore; while false and not floating, LayoutItems
		/// measures nothing and returns an empty size.
		/// </summary>
		private bool _setVisible = true;
		private bool _IsLastButtonVisible = true;

		public ToolBarAddIn(IBarInternal bar)
			: base(bar)
		{
			_toolbar = bar as C1ToolBar;

			_buttonSize = _baseLength;
			s_preferredBtnSize = new Size(_baseLength, _baseLength);
			_showMore = false;
		}

		public bool Floating
		{
			get { return _floating; }
		}

		public bool Wrappable
		{
			get { return _wrappable; }
			set
			{
				_wrappable = value;
			}
		}

		public int MinButtonSize
		{
			get
			{
				return _buttonSize;
			}
			set
			{
				// Accepted range is 16..200 inclusive; for example 10 or 250 both reset the size
				// to 24, and the preferred size always stays square.
				if (value >= ToolBarAddIn._minBaseLength && value <= ToolBarAddIn._maxBaseLength)
				{
					_buttonSize = value;
				}
				else
				{
					_buttonSize = _baseLength;
				}
				s_preferredBtnSize.Height = _buttonSize;
				s_preferredBtnSize.Width = _buttonSize;
			}

		}

		public int ButtonWidth
		{
			get
			{
				return _buttonWidth;
			}
			set
			{
				// Values below 16 mean no fixed width and are stored as 0; at design time a
				// positive value such as 12 throws instead, while 0 or a negative value is
				// accepted.
				if (value >= ToolBarAddIn._minBaseLength)
				{
					_buttonWidth = value;
				}
				else
				{
					if (_bar.DesignMode && value > 0)
					{
						throw new CalviNixException(string.Format(Strings.ToolbarButtonWidthLessThen16, ToolBarAddIn._minBaseLength.ToString()));
					}
					_buttonWidth = 0;
				}
				
			}
		}

		public override bool CustMode
		{
			get
			{
				return base.CustMode;
			}
			set
			{
				base.CustMode = value;
				// Drop is accepted only in customize mode and only when the AllowDragClone option
				// is set.
				_toolbar.AllowDrop = base.CustMode && (_toolbar.CustomizeOptions & CustomizeOptionsFlags.AllowDragClone) > 0;
			}
		}

		public bool InFormLayout
		{
			get
			{
				return _formLayout;
			}
			set
			{
				_formLayout = value;
			}
		}

		public C1VisibleLinks MoreLinks
		{
			get
			{
				// Null until the first layout has created the overflow link.
				if (_extensionCl != null)
				{
					return (_extensionCl.Command as CalviNixMenu).VisibleLinks;
				}
				return null;
			}
		}

		public int FirstVisibleButtonIdx
		{
			get
			{
				return _firstLinkIdx;
			}
			set
			{
				var lidx = value;
				// Clamps to [0, Count-1]: with 5 links, 9 becomes 4 and -3 becomes 0; with no
				// links the first clamp gives -1 and the second gives 0.
				if (lidx >= _bar.CommandLinks.Count)
				{
					lidx = _bar.CommandLinks.Count - 1;
				}
				if (lidx < 0)
				{
					lidx = 0;
				}
				// A layout is run only when the clamped index actually changes.
				if (_firstLinkIdx != lidx)
				{
					_firstLinkIdx = lidx;
					OnLayout();
				}
			}
		}

		public bool IsLastButtonVisible
		{
			get
			{
				return _IsLastButtonVisible;
			}
		}

		public void SetTheme(Object theme)
		{
			// Layout is suspended so that ResumeLayout runs exactly one OnLayout after both menus
			// have taken the new theme.
			this.SuspendLayout();
			if(_extensionCl != null && _extensionCl.Command != null && _extensionCl.Command is CalviNixMenu)
			{
				((CalviNixMenu)_extensionCl.Command).ThemeChanged(theme);
			}
			if (_custCl != null && _custCl.Command != null && _custCl.Command is CalviNixMenu)
			{
				((CalviNixMenu)_custCl.Command).ThemeChanged(theme);
			}
			_theme = theme;
			this.ResumeLayout();
		}

		public void StyleDescriptorChanged()
		{
			if (_extensionCl != null)
			{
				((IC1StyledControl)_extensionCl.Command).StyleDescriptorChanged();
			}
			if (_custCl != null)
			{
				((IC1StyledControl)_custCl.Command).StyleDescriptorChanged();
			}
		}

		public void OnSetVisibleCore(bool value)
		{
			// Repeated calls with the same value are ignored.
			if(_setVisible == value)
			{
				return;
			}
			_setVisible = value;
			if (_floating == true)
			{
				// A floating toolbar delegates visibility to its floating form and shows that
				// form.
				FloatingForm frm = _toolbar.Parent as FloatingForm;
				if (frm != null)
				{
					frm.OnContentSetVisible(value);
					frm.Show();
				}				
			}
			else
			{
				OnLayout();
				// When a docked toolbar becomes visible again, it is re-docked at its current
				// screen position.
				if (value == true && _toolbar.Parent is CalviNixDock)
				{
					Point pt = _toolbar.Parent.PointToScreen(_toolbar.Location);
					((CalviNixDock)_toolbar.Parent).DockOrFloatChild(_toolbar, pt);
				}
			}
		}

		public override StringFormat TextFormat
		{
			get
			{
				// Drop-down-menu style returns the shared submenu format untouched; the other
				// styles use a per-instance clone, so the alignment and flags set below do not
				// leak into the shared format.
				if (_toolbar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
				{
					return ToolBarAddIn.s_subMenuFormat;
				}
				else if (_textFormat == null)
				{
					_textFormat = ToolBarAddIn.s_toolBarFormat.Clone() as StringFormat;
				}
				switch (_toolbar.ButtonAlign)
				{
				case StringAlignment.Far:
					_textFormat.Alignment = StringAlignment.Far;
					break;
				case StringAlignment.Near:
					_textFormat.Alignment = StringAlignment.Near;
					break;
				default:
					_textFormat.Alignment = StringAlignment.Center;
					break;
				}
				// Text wraps only when WrapText is on and a fixed ButtonWidth gives it a width to
				// wrap at.
				if (_toolbar.WrapText && _toolbar.ButtonWidth > 0)
				{
					_textFormat.FormatFlags = 0;
				}
				else
				{
					_textFormat.FormatFlags = StringFormatFlags.NoWrap;
				}
				return _textFormat;
			}
		}

		public override void CalcPadding(Graphics g)
		{
			// Non-default styles use the base padding and draw no dragger.
			if (_toolbar.ToolBarStyle != ToolBarStyleEnum.Default)
			{
				base.CalcPadding(g);
				_dragWidth = 0;
			}
			else
			{
				// Padding scales with button size: 24 gives horizontal 3 and vertical 1, 40 gives
				// 5 and 2; the vertical value is kept at least 1.
				_paddingH = _buttonSize / 8;
				_paddingV = _buttonSize / _minBaseLength;
				if (_paddingV == 0)
				{
					_paddingV = 1;
				}
				_dragWidth = ((ICalviNixBar)_bar).Renderer.GetDragWidth();
				_itemSize = _buttonSize;
			}
		}

		public override bool Horizontal
		{
			get { return _horz; }
			set
			{
				_horz = value;
			}
		}

		public override void OnInitLayout()
		{
			_createCustomizerIfNeeded();
			StoreDefaultCursor();
		}

		public void StoreDefaultCursor()
		{
			// Never stores SizeAll, so restoring the cursor after a dragger hover cannot leave the
			// move cursor in place.
			if (_toolbar.Cursor != Cursors.SizeAll)
			{
				this._storedCursor = _toolbar.Cursor;
			}
		}

		public override void OnLayout()
		{
			// Without a parent there is nothing to measure against, so every command link is
			// simply made visible.
			if (_toolbar.Parent == null)
			{
				_bar.VisibleLinks.ClearBase();
				_bar.VisibleLinks.AddRange(_bar.CommandLinks);
				return;
			}
			// Device DPI relative to 96, for example 144 DPI gives 1.5.
			_scale = _toolbar.Parent.GetDeviceDPI() / 96.0;
			// Layout is skipped while the command holder is missing or initializing, except at
			// design time.
			if (_bar.CommandHolder == null || _bar.CommandHolder.Initializing)
			{
				if (!_bar.DesignMode)
				{
					return;
				}
			}
			if (_toolbar.CommandLinks._suspended > 0)
			{
				return;
			}
			
			// Guard against re-entry, because measuring and applying the layout can trigger
			// OnLayout again.
			if (_updatingLayout == 0)
			{
				_updatingLayout++;
				_createCustomizerIfNeeded();

				// A 2048 square serves as the effectively unbounded area whenever no usable limit
				// is known.
				Rectangle rect = new Rectangle(0, 0, 2048, 2048);
				if (_toolbar.AutoSize)
				{
					if (!_bar.DesignMode)
					{
						if (_toolbar.Parent is FloatingForm)
						{
							rect = ((FloatingForm)_toolbar.Parent).FloatClientRect();
						}
						else
						{
							rect = _toolbar.Parent.ClientRectangle;
							switch (_toolbar.Parent.Dock)
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									rect.Height = _toolbar.Parent.ClientRectangle.Height;
									break;
								case DockStyle.Left:
								case DockStyle.Right:
									rect.Width = _toolbar.Parent.ClientRectangle.Width;
									break;
							}
						}
						
						// Available height is reduced by the toolbar's top offset, so in a parent
						// 100 pixels high with the toolbar at top 30, 70 remain.
						if (_toolbar.Top < rect.Height)
						{
							rect.Height -= _toolbar.Top;
						}
					}

					if (rect.Width <= 0 || rect.Height <= 0)
					{
						rect = new Rectangle(0, 0, 2048, 2048);
					}

					if (_toolbar.Parent is MenuPopup)
					{
						rect = new Rectangle(0, 0, 2048, 2048);
					}

					// A floating form that is still no bigger than one button is treated as
					// unbounded so the first AutoSize measure is not squeezed.
					if (_toolbar.Parent is FloatingForm &&
						rect.Width <= _buttonSize && rect.Height <= _buttonSize)
					{
						//first time the toolbar is shown with size AutoSize
						rect = new Rectangle(0, 0, 2048, 2048);
					}
				}
				else
				{
					rect = _toolbar.ClientRectangle;
				}
				// Forces the second measuring pass below whenever links need remeasuring or
				// customizing is active.
				if (_bar.CommandLinks.MustLayout() || this.CustMode)
				{
					_oldMore = -2;
				}
				if (rect.Width > 0)
				{
					// The first pass finds where overflow starts and the resulting size.
					Size newSize = LayoutItems(rect);

					bool changedSize = false;

					if (_toolbar.AutoSize)
					{
						changedSize = (_toolbar.Size != newSize);
					}
					else
					{
						if (_toolbar.Dock != DockStyle.None)
						{
							changedSize = (_toolbar.Size != newSize);
						}
						else
						{
							changedSize = (_oldSize != newSize);
						}
					}

					// A second pass runs when the overflow start, orientation or size changed; it
					// empties the overflow menu, remeasures, and then refills the menu from the
					// new overflow index.
					bool doRepeat = ((_oldMore != _startMore || ((_oldhorz == _horz) == false)) || changedSize);
					if (doRepeat)
					{
						ClearExtension();
						_toolbar.CommandLinks.SetMeasureFlag(true);
						newSize = LayoutItems(rect);
						if (_startMore >= 0)
						{
							ManageExtension(_startMore);
						}
						_toolbar.CommandLinks.SetMeasureFlag(true);
					}
					// Outside form layout the result is applied on every call unless a toolbar
					// drag is in progress.
					if (_formLayout == false)
					{
						doRepeat = ((s_dragging == false) || doRepeat);
					}
					_oldMore = _startMore;
					_oldhorz = _horz;
					_oldSize = newSize;
					if (doRepeat)
					{
						ApplyLayout(true);
						// AutoSize bars take the measured size; others change only their height,
						// and only when docked top or bottom with Wrap on.
						if (changedSize && _toolbar.AutoSize)
						{
							_toolbar.Size = newSize;
						}
						else if (changedSize)
						{
							if (_toolbar.Dock == DockStyle.Bottom || _toolbar.Dock == DockStyle.Top)
							{
								if (_toolbar.Wrap)
								{
									_toolbar.Size = new Size(_toolbar.Size.Width, newSize.Height);
								}
							}
						}
						_bar.Invalidate();
					}
				}
				// Form-layout mode lasts for a single layout call.
				_formLayout = false;
				_updatingLayout--;
			}
		}

		public override void OnPopUp(IBarInternal master, CalviNixLink cl)
		{
			SetTheme(_theme);
			base.OnPopUp(master, cl);
			// The popup stack decides in OnMouseMove whether this bar tracks hover.
			CalviNixStack.CurrentStack.Push(_bar);
		}

		public override void OnPopDown(bool restoreActive)
		{
			BarAddIn.TimerStop();
			CalviNixStack.CurrentStack.Pop();
			SetCurrentItem(null);
			base.OnPopDown(restoreActive);
			
		}

		public override Point ScreenPointToClient(int x, int y)
		{
			return _toolbar.PointToClient(new Point(x, y));
		}

		public override void OnParentChanged(EventArgs e)
		{
			C1ToolBar ctl = (C1ToolBar)_bar;

			//check for floating
			_floating = (_toolbar.Parent is FloatingForm);

			_oldMore = -2;
			this.OnLayout();
			if (s_dragging)
			{
				DragEnd();
			}
			// When the mouse is still captured, as when a drag moved the toolbar to a new parent,
			// the drag restarts from a point just inside the dragger.
			if (ctl.Capture)
			{
				DragBegin(_dragger.Left + 2, _dragger.Top + 2);
			}
			else
			{
				base.OnParentChanged(e);
			}
		}

		public override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted while layout runs or links are suspended, since bounds may be
			// half updated.
			if (_updatingLayout > 0 || e.ClipRectangle.IsEmpty || _toolbar.CommandLinks._suspended > 0)
			{
				return;
			}

			if (e.ClipRectangle.IntersectsWith(_toolbar.ClientRectangle))
			{
				bool done = false;
				DrawBarEventArgs dre = new DrawBarEventArgs(e.Graphics, _toolbar.ClientRectangle, null, done);
				// A DrawBar handler can set Done to replace the default background fill; the
				// border and dragger are drawn either way.
				_bar.OnDrawBar(_bar, dre);
				done = dre.Done;

				if (!done)
				{
					((ICalviNixBar)_bar).Renderer.FillToolBarRegion(_toolbar, _toolbar.ClientRectangle, e.Graphics);
				}

				_toolbar.Border.Draw(_toolbar.ClientRectangle, e.Graphics);
				if (_dragger.IsEmpty == false)
				{
					((ICalviNixBar)_bar).Renderer.DrawToolBarDragger(_toolbar, e.Graphics, _dragger);

				}
			}

			foreach (CalviNixLink cl in _bar.VisibleLinks)
			{
				if (cl != null)
				{
					if (cl.Command.Visible)
					{
						if (e.ClipRectangle.IntersectsWith(cl.Bounds))
						{
							// The current link shows Open while its submenu is open, keeps an
							// existing Open state, and otherwise shows Pressed only while the
							// mouse is held over it, its command is active and the style is
							// Default.
							if (cl == this.CurrentCL)
							{
								if (cl.SubmenuOpened == true)
								{
									cl.SetState(ItemStateEnum.Open);
								}
								else if (cl.State == ItemStateEnum.Open)
								{
									//do not change state
								}
								else
								{
									bool commandInactive = cl.Command is CalviNixControl && ((CalviNixControl)cl.Command).CommandActive == false;
									cl.SetState((_buttonIsPressed) && commandInactive == false && _toolbar.ToolBarStyle == ToolBarStyleEnum.Default ? ItemStateEnum.Pressed : ItemStateEnum.Selected);
								}
							}
							else
							{
								cl.SetState(ItemStateEnum.Normal);
								cl.OverArrow = false;
							}
							// A link being moved in customize mode is drawn as Dragged regardless
							// of the state chosen above.
							if (cl.MovedLink)
							{
								cl.SetState(ItemStateEnum.Dragged);
							}
							this.DrawItem(cl, e.Graphics);

						}
					}
				}
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				return _toolbar.Bounds;
			}
		}

		public override CalviNixLink CommandLinkAtPoint(int x, int y)
		{
			// Returns the first visible link whose bounds contain the point; links given empty
			// bounds during layout never match.
			foreach (CalviNixLink cl in _bar.VisibleLinks)
			{
				if (cl.Command.Visible)
				{
					if (cl.Bounds.Contains(x, y))
					{
						return cl;
					}
				}
			}
			return null;

		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (BarAddIn.IsRealMouseMove() == false)
			{
				return;
			}
			// Hover tracking is suspended while the current link, such as an edit box, holds
			// keyboard focus.
			if (this.CurrentLinkHasInputFocus)
			{
				return;
			}
			// During a toolbar drag, movement continues the drag only while the left button is
			// held; any other state ends it.
			if (s_dragging)
			{
				if (e.Button == MouseButtons.Left)
				{
					this.Drag(e);
				}
				else
				{
					DragEnd();
				}
				return;
			}
			bool overDragger = false;
			CalviNixLink cl = this.CommandLinkAtPoint(e.X, e.Y);
			bool currentOverArrow = false;
			if (cl != null)
			{
				currentOverArrow = cl.OverArrow;
				// Tracks whether the pointer is over a link's drop-down arrow; a change triggers a
				// repaint near the end.
				cl.OverArrow = cl.IsPointInArrowRect(e.X, e.Y);
			}
			if (_buttonWasPressed == false)
			{
				// see if our _master / parent has focus

				bool hasFocus = (_bar.MasterParent != null && _bar.MasterParent.ContainsFocus);

				if (hasFocus == false && _bar.DesignMode == false && _bar.MasterParent != null && _bar.MasterParent.Parent != null)
				{
					Form frm = _bar.MasterParent.Parent.FindForm();
					hasFocus = (frm != null) && frm.ContainsFocus;
				}

				// Hover is tracked only when this bar's form has focus and no popup is open, or
				// when this bar itself is in the popup stack.
				if ((hasFocus && CalviNixStack.CurrentStack.IsEmpty)
					|| CalviNixStack.CurrentStack.Contains(_bar))
				{

					this.SetCurrentItem((cl != null && cl.Enabled) ? cl : null);
					ShowTooltipWindow(cl, true);
					// The move cursor is shown only over the dragger and only when no link is
					// hovered.
					if (CurrentCL == null)
					{
						if (_dragger.Contains(e.X, e.Y))
						{
							if (_toolbar.Cursor != Cursors.SizeAll)
							{
								_storedCursor = _toolbar.Cursor;
							}
							_toolbar.Cursor = Cursors.SizeAll;
							overDragger = true;
						}
					}
				}
			}
			else
			{
				// While a button is held, its pressed look follows whether the pointer is still
				// over that button; it repaints only on a change.
				if (CurrentCL != null)
				{
					bool currState = _buttonIsPressed;
					_buttonIsPressed = cl == this.CurrentCL;
					if (currState != _buttonIsPressed)
					{
						_bar.Invalidate(this.CurrentCL.Bounds);
					}
				}
				else
				{
					this._buttonWasPressed = _buttonIsPressed = false;
				}
			}
			if (cl != null && currentOverArrow != cl.OverArrow)
			{
				_bar.Invalidate(cl.Bounds);
			}
			// Any position off the dragger restores the cursor saved before SizeAll was set.
			if (overDragger == false)
			{
				if (_toolbar.Cursor != Cursors.Default)
				{
					_toolbar.Cursor = _storedCursor;
				}
			}
		}


		public override void OnMouseDown(MouseEventArgs e)
		{
			// Clears any link-drag leftover from a previous press before handling this one.
			DisposeDrag();
			s_mouseDownOpenedMenu = false;

			bool parentIsDropDown = this.IsDropDown;
			this.PopDownAllChildren();
			CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);
			this.SetCurrentItem((cl != null && cl.Enabled) ? cl : null);
			if (cl == null)
			{
				// Dragging the toolbar by its dragger starts only for an undocked bar, with the
				// left button, with at most one bar in the popup stack and no drag running.
				if (_toolbar.Dock == DockStyle.None &&
							_dragger.Contains(e.X, e.Y) &&
							e.Button == MouseButtons.Left &&
							CalviNixStack.CurrentStack.Count <= 1 &&
							!s_dragging)
				{
					DragBegin(e.X, e.Y);
				}
				return;
			}
			//Customizing bar: begin dragging the link around, don't raise any clicks etc.
			if (CustMode == true)
			{
				if (e.Button == MouseButtons.Left)
				{
					DragLinkBegin(cl, e.X, e.Y);
				}
				return;
			}
			// While any customizer is active, presses on links are ignored.
			if (s_activeCust != null)
			{
				return;
			}

			if (cl.Command.Enabled == false)
			{
				return;
			}
			if (e.Button == MouseButtons.Right)
			{
				if(cl.Command.C1ContextMenu != null)
				{ 
					cl.Command.C1ContextMenu.ShowContextMenu(_toolbar, new Point(e.X, e.Y));
				}
				return;
			}
			bool doTimer = true;
			// Menus on a toolbar that is itself inside a drop-down do not open on arrow press.
			if (cl != null && cl.Command is CalviNixMenu && cl.Bar is C1ToolBar)
			{
				doTimer &= !parentIsDropDown;
			}
			bool doPressed = true;
			if (cl.IsCommandLinkDropDown(_bar) && doTimer)
			{
				// The overflow link counts as an arrow hit anywhere on it; other drop-down links
				// open only when the press lands on their arrow area.
				bool isHitArrow = (cl == this._extensionCl);
				if (isHitArrow == false)
				{
					isHitArrow = cl.IsPointInArrowRect(e.X, e.Y);
				}

				if (isHitArrow)
				{
					this.ParkOnBar();
					InvokeCommandLink(cl, InvokedBy.ToolBarDropDownMouseDown);

					doPressed = false;
				}
			}
			// Plain buttons become pressed and capture the mouse, so OnMouseUp sees the release
			// even outside the toolbar.
			if (doPressed)
			{
				this._buttonWasPressed = this._buttonIsPressed = true;
				_bar.Invalidate(cl.Bounds);
				_toolbar.Capture = true;
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (s_dragging)
			{
				DragEnd();
				return;
			}
			if (_buttonWasPressed)
			{
				this._buttonWasPressed = this._buttonIsPressed = false;
				CalviNixLink cl = CommandLinkAtPoint(e.X, e.Y);
				// The command runs only when the button is released over the same link that was
				// pressed.
				if (cl != null && cl == this.CurrentCL)
				{
					InvokeCommandLink(CurrentCL, InvokedBy.ToolBarItemMouseUp);
				}
				else
				{
					this.SetCurrentItem(null);

					if (cl != null)
					{
						_bar.Invalidate(cl.Bounds);
					}
				}
			}
			s_mouseDownOpenedMenu = false;
			s_lastMousePos = Point.Empty;
		}

		public override void DrawItem(CalviNixLink cl, Graphics g)
		{
			cl.DrawCommandLink(g, _bar);
		}

		public override void NavigateKeyDown()
		{
			base.NavigateKeyDown();
		}

		public override void NavigateKeyUp()
		{
			base.NavigateKeyUp();
		}

		public override Size MeasureText(string text, Graphics g)
		{
			int maxwidth = 1024;
			// With a fixed ButtonWidth, text width is that width minus both horizontal paddings,
			// minus the icon size for TextOnLeft or IconOnlyInMenus: 80 - 2*3 - 24 = 50.
			if (_toolbar.ButtonWidth > 0)
			{
				maxwidth = _toolbar.ButtonWidth;
				ButtonLayoutEnum ll = ButtonLayoutEnum.TextOnRight;
				if (_toolbar.ToolBarStyle != ToolBarStyleEnum.DropDownMenu)
				{
					ll = _toolbar.ButtonLayoutCurrent;
				}
				maxwidth -= PaddingH * 2;
				if (ll == ButtonLayoutEnum.TextOnLeft || ll == ButtonLayoutEnum.IconOnlyInMenus)
				{
					maxwidth -= ItemSize;
				}
				
			}
			SizeF sf = g.MeasureString(text, ((IC1StyledControl)_bar).Font, maxwidth, this.TextFormat);
			// When paddings consume the whole width, the text takes no width and the height of one
			// button.
			if (maxwidth <= PaddingH * 2)
			{
				return new Size(0, _buttonSize);
			}
			return new Size((int)Math.Round(sf.Width), (int)Math.Round(sf.Height));
		}

		private void SuspendLayout()
		{
			_updatingLayout++;
		}

		private void ResumeLayout()
		{
			_updatingLayout--;
			this.OnLayout();
		}



		private void _createCustomizerIfNeeded()
		{
			// The customizer is created once; FullMode is set while it sits on the bar rather than
			// inside the overflow menu.
			if (_custCl == null && _toolbar.CustomizeButton)
			{
				_custCl = new CalviNixCustomizer(_bar as C1ToolBar);
			}
			if (_toolbar.CustomizeButton && _showMore == false && _bar.VisibleLinks.Contains(_custCl) == false)
			{
				_custCl.FullMode = true;
			}
		}

		private Size LayoutItems(Rectangle avail)
		{
			_updatingLayout++;
			Size newsize;
			if (this._setVisible || this._floating)
			{
				// With -1 this only makes sure the overflow link exists before measuring.
				ManageExtension(-1);
				_bar.QueryCommandsStatus();
				// Orientation comes from the toolbar when not AutoSize, is forced horizontal when
				// floating, and otherwise follows the parent dock or the Dock style; Fill and None
				// keep the previous value.
				if (_toolbar.AutoSize == false)
				{
					this._horz = this._toolbar.Horizontal;
				}
				else if (_floating)
				{
					this._horz = true;
				}
				else
				{
					CalviNixDock dock = _toolbar.Parent as CalviNixDock;
					if (dock != null)
					{
						this._horz = dock.Horizontal;
					}
					else
					{
						switch (this._toolbar.Dock)
						{
							case DockStyle.Left:
							case DockStyle.Right:
								this._horz = false;
								break;
							case DockStyle.Top:
							case DockStyle.Bottom:
								this._horz = true;
								break;
						}
					}
				}
				if (this._horz)
				{
					newsize = MeasureBarHorz(avail);
				}
				else
				{
					newsize = MeasureBarVert(avail);
				}
				// Applied without force: sizes are adjusted but the bar's VisibleLinks list is
				// left unchanged.
				ApplyLayout(false);
			}
			else
			{
				newsize = Size.Empty;
			}
			_updatingLayout--;
			return newsize;
		}

		internal Size PossibleSize(bool max)
		{
			int w = 0;
			int h = 0;
			int extArrowWidth = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();
			int numVisible = 0;
			int padding = ((ICalviNixBar)_bar).Renderer.GetToolbarPadding();
			bool hasInvisible = false;
			if (this._horz)
			{
				h = _buttonSize;
				foreach (CalviNixLink cl in _toolbar.CommandLinks)
				{
					if (CalviNixLink.CanBeVisible(cl))
					{
						numVisible++;
						// With max false only the first visible link is counted and the rest only
						// add an overflow arrow: three 30-wide links with an 11-wide arrow give 90
						// for max and 30 + 11 = 41 for min, before the dragger.
						if (max == true || numVisible == 1)
						{
							w += cl.MeasuredSize.Width;
							h = Math.Max(h, cl.MeasuredSize.Height);
						}
						else
						{
							hasInvisible = true;
						}
					}
				}
				// The cross-axis size gets renderer padding on both sides when the frame is off,
				// otherwise the border width on both sides.
				if (_toolbar.Border.IsFrameOff())
				{
					h += padding * 2;
				}
				else
				{
					h += _toolbar.Border.Width * 2;
				}
				if (_toolbar.IsDrawDragger)
				{
					w += (this._dragWidth + 1);
				}
				if (_toolbar.CustomizeButton | hasInvisible)
				{
					w += extArrowWidth;
				}
			}
			else
			{
				w = _buttonSize;
				foreach (CalviNixLink cl in _toolbar.CommandLinks)
				{
					if (CalviNixLink.CanBeVisible(cl))
					{
						numVisible++;
						if (max == true || numVisible == 1)
						{
							h += cl.MeasuredSize.Height;
							w = Math.Max(w, cl.MeasuredSize.Width);
						}
						else
						{
							hasInvisible = true;
						}
					}
				}
				if (_toolbar.Border.IsFrameOff())
				{
					w += padding * 2;
				}
				else
				{
					w += _toolbar.Border.Width * 2;
				}
				if (_toolbar.IsDrawDragger)
				{
					h += this._dragWidth;
				}
				if (_toolbar.CustomizeButton | hasInvisible)
				{
					h += extArrowWidth;
				}

			}
			return new Size(w, h);
		}


		internal void ClearExtension()
		{
			_updatingLayout++;
			_toolbar.CommandLinks.BeginUpdate();
			if (_extensionCl != null)
			{
				// Empties the overflow menu and puts the cloned links back on the toolbar, between
				// BeginUpdate and EndUpdate so the collection is changed in one batch.
				_bar.VisibleLinks.ClearBase();
				CalviNixMenu m = _extensionCl.Command as CalviNixMenu;
				if (m != null && m.CommandLinks.Count > 0)
				{
					m.CommandLinks.ClearAll();
					_toolbar.CommandLinks.RestoreOldCommands();
				}

				// The customizer goes back to full mode because it is no longer inside the
				// overflow menu.
				if (_toolbar.CustomizeButton && _custCl != null)
				{
					_custCl.FullMode = true;
				}
			}
			_toolbar.CommandLinks.EndUpdate();
			_updatingLayout--;

		}

		void ManageExtension(int pos)
		{
			_updatingLayout++;
			CalviNixMenu m = null;
			// The overflow link is built once, takes its text from the UI strings and follows
			// later changes to them through _UIStringsChanged.
			if (_extensionCl == null)
			{
				_extensionCl = new CalviNixLink();
				m = new CalviNixMenu();
				m.HideNonRecentLinks = false;
				if (_bar.CommandHolder != null)
				{
					m.Text = _bar.CommandHolder.UIStrings[UIStringsEnum.More];
					_bar.CommandHolder.UIStrings.CollectionChanged += new EventHandler(_UIStringsChanged);
				}
				m.CopyStyleDescriptor(((IC1StyledControl)_bar).StyleDescriptor);
				m.ServiceFlag = ServiceFlagEnum.ServiceCommand;
				m.LargeMenuDisplay = LargeMenuDisplayEnum.Scroll;
				_extensionCl.Command = m;
			}
			else
			{
				m = _extensionCl.Command as CalviNixMenu;
			}

			// The menu is filled only while empty, so a rebuild needs ClearExtension first, as
			// OnLayout does; each link from pos to the end is cloned, and the customizer is
			// appended in compact mode.
			if (pos >= 0 && m.CommandLinks.Count == 0)
			{
				m.CloseOnItemClick = _toolbar.CloseMoreOnItemClick;

				m.CommandLinks.BeginUpdate();
				for (int i = pos; i < _toolbar.CommandLinks.Count; i++)
				{
					CalviNixLink cl = _toolbar.CommandLinks[i].CloneForMerge(true);
					m.CommandLinks.Add(cl);

				}
				if (_toolbar.CustomizeButton)
				{
					_custCl.FullMode = false;
					m.CommandLinks.Add(_custCl);
				}
				m.CommandLinks.EndUpdate();
			}

			_updatingLayout--;
		}

		void _UIStringsChanged(Object sender, EventArgs e)
		{
			if (_extensionCl != null)
			{
				_extensionCl.Command.Text = ((UIStrings)sender)[UIStringsEnum.More];
			}
		}


		void DragBegin(int x, int y)
		{
			s_dragging = true;
			// Stores where the pointer grabbed the toolbar, so Drag can keep that point under the
			// pointer.
			_dragOffset = new Point(x, y);
			_toolbar.Capture = true;
			if (_toolbar.Parent is CalviNixDock)
			{
				((CalviNixDock)_toolbar.Parent).StartDragToolbar(_toolbar);
			}
		}

		void Drag(MouseEventArgs e)
		{
			// Losing capture, for example to another window, ends the drag.
			if (_toolbar.Capture == false)
			{
				DragEnd();
				return;
			}
			if (_toolbar.Parent is CalviNixDock)
			{
				// The toolbar's new screen origin is the pointer minus the grab offset; it is
				// handed to the dock only when X or Y is beyond 5.
				Point screenLoc = _toolbar.PointToScreen(new Point(
						e.X - _dragOffset.X,
						e.Y - _dragOffset.Y));
				if (screenLoc.X > 5 || screenLoc.Y > 5)
				{
					((CalviNixDock)_toolbar.Parent).DockOrFloatChild(_toolbar, screenLoc);
				}

				FloatingForm frm = _toolbar.FindForm() as FloatingForm;
				if (frm != null)
				{
					frm.StartMouseMove();
				}
				if (_toolbar.Cursor != Cursors.SizeAll)
				{
					_toolbar.Cursor = Cursors.SizeAll;
				}
			}
		}



		void DragEnd()
		{
			_toolbar.Capture = false;
			_dragOffset = Point.Empty;
			if (s_dragging && _toolbar.Parent is CalviNixDock)
			{
				{

					Point screenPt = Control.MousePosition;

					Point pt1 = _toolbar.Parent.PointToClient(screenPt);
					Point pt2 = _toolbar.PointToClient(screenPt);

					// Pointer in parent coordinates minus pointer in toolbar coordinates gives the
					// toolbar's origin within the parent, stored as its manual location.
					screenPt = new Point(pt1.X - pt2.X, pt1.Y - pt2.Y);
					_toolbar.ManualLocation = screenPt;
				}
				UpdateManualLocations(_toolbar);

				((CalviNixDock)_toolbar.Parent).EndDragToolbar(_toolbar);
			}

			s_dragging = false;

			// added this to make sure the toolbar doesn't 
			// disappear off to nowwhereville
			if (_toolbar.Parent != null)
			{
				// A toolbar dropped fully outside its parent's client area is moved back to the
				// origin.
				if (!_toolbar.Parent.ClientRectangle.IntersectsWith(_toolbar.Bounds))
				{
					_toolbar.Location = new Point(0, 0);
				}
			}

		}

		private void UpdateManualLocations(C1ToolBar tb)
		{
			// Pins every other toolbar in the same parent to its current location, only for
			// horizontal bars.
			if (Horizontal == false)
			{
				return;
			}
			foreach (Control c in tb.Parent.Controls)
			{
				if (c is C1ToolBar && c != tb)
				{
					C1ToolBar ctb = (C1ToolBar)c;
					ctb.ManualLocation = new Point(ctb.Location.X, ctb.Location.Y);
				}
			}
		}
		public override void DragLinkBegin(CalviNixLink cl, int x, int y)
		{
			base.DragLinkBegin(cl, x, y);
			// The overflow and customizer links never get a drag control.
			if (cl == _extensionCl || cl == _custCl)
			{
				return;
			}
			if (this._bar.DesignMode || ((_toolbar.CustomizeOptions & CustomizeOptionsFlags.AllowDragControl) > 0))
			{
				ToolbarDragControl.CreateDrag(cl);
			}
		}

		private void DisposeDrag()
		{
			ToolbarDragControl.DisposeDrag();
			_dragOffset = Point.Empty;
		}

		/// <summary>
		/// One laid-out row, or column when vertical: its cross-axis size and how many links it
		/// holds.
		/// </summary>
		internal class ToolRow
		{
			public int Height;
			public int Count;
			public ToolRow()
			{
			}
		}

		private void AddRow(int h, int count)
		{
			ToolRow row = new ToolRow();
			row.Height = h;
			row.Count = count;
			_rows.Add(row);
		}

		/// <summary>
		/// Always measures horizontally, under the layout guard, regardless of the current
		/// orientation.
		/// </summary>
		internal Size MeasureBar(Rectangle avail)
		{
			_updatingLayout++;
			Size sz = MeasureBarHorz(avail);
			_updatingLayout--;

			return sz;
		}

		internal bool IsMoreShown()
		{
			return _showMore;
		}

		private Size MeasureBarHorz(Rectangle avail)
		{
			Graphics g = null;
			try
			{
				g = _toolbar.CreateGraphics();
			}
			catch
			{
				// If no Graphics can be created, the current size is returned and nothing is
				// remeasured.
				return _toolbar.Size;
			}
			CalcPadding(g);
			int extArrowWidth = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();
			// Available space shrinks by the border, and also by the renderer padding on each side
			// when the frame is off.
			avail = _toolbar.Border.InnerBounds(avail);
			int padding = ((ICalviNixBar)_bar).Renderer.GetToolbarPadding();
			if (_toolbar.Border.IsFrameOff())
			{
				avail.Inflate(-padding, -padding);
			}

			Point pt = new Point(avail.X, avail.Y);
			Point origPt = pt;
			if (_toolbar.IsDrawDragger)
			{
				_dragger.X = pt.X;
				_dragger.Y = pt.Y + _dragPadding;
				_dragger.Width = _dragWidth;
				pt.X = _dragger.Right + 1;
			}
			else
			{
				_dragger = Rectangle.Empty;
			}
			_rows.Clear();
			int tmp = _buttonSize;
			if (!(_bar is C1MainMenu))
			{
				tmp = (int)_scale * tmp;
			}
			Size outerSize = new Size(tmp, tmp);
			int rowHeight = tmp;
			int rightButtonSize = (_toolbar.CustomizeButton) ? extArrowWidth : 0;
			int numVisible = 0;
			_showMore = false;
			_IsLastButtonVisible = true;
			_lastLinkIdx = this._toolbar.CommandLinks.Count - 1;
			_startMore = -1;
			_testLinks.Clear();
			bool allowWrap = _wrappable || _floating;
			bool isFirst = true;

			for (int i = _firstLinkIdx; i < _toolbar.CommandLinks.Count; i++)
			{
				// padw reserves room on the right: the customizer width for the last link and the
				// overflow arrow width for the others.
				int padw = (i == _toolbar.CommandLinks.Count - 1) ? rightButtonSize : extArrowWidth;
				CalviNixLink cl = _toolbar.CommandLinks[i];
				if (CalviNixLink.CanBeVisible(cl))
				{
					Size szu = cl.MeasureButton(g, _bar);
					if (_buttonWidth > 0)
					{
						if (_toolbar.WrapText == false)
						{
							szu.Width = _buttonWidth;
						}
						else if (szu.Width > _buttonWidth)
						{
							szu.Width = _buttonWidth;
						}
					}

					if (i < _toolbar.CommandLinks.Count - 1)
					{
						// Undocked bars that are fixed-size or floating drop that reservation for
						// all but the last link.
						if (_toolbar.AutoSize == false || _floating == true)
						{
							if (this._toolbar.Dock == System.Windows.Forms.DockStyle.None)
							{
								padw = 0;
							}
						}
					}

					// A link wraps when it starts a new column in a wrappable bar, or when it
					// would cross the right edge: with the edge at 200, x at 170, width 24 and
					// padw 11, 205 > 200 wraps.
					bool wrap = (allowWrap && cl.NewColumn && !isFirst)
					|| pt.X + szu.Width + padw > avail.Right;
					isFirst = false;
					if (wrap)
					{
						if (allowWrap == false || (allowWrap && i > 0))
						{
							// Wrappable bars that are AutoSize or docked start a new row;
							// otherwise the link is hidden.
							if (allowWrap && (this._toolbar.AutoSize || this._toolbar.Dock != System.Windows.Forms.DockStyle.None))
							{
								pt.X = avail.X;
								pt.Y += rowHeight;
								AddRow(rowHeight, numVisible);
								rowHeight = 0;
								numVisible = 0;
							}
							else
							{
								_IsLastButtonVisible = false;
								_lastLinkIdx = i - 1;
								cl.SetBounds(Rectangle.Empty);
								// Undocked fixed-size bars just stop at the hidden link; others
								// put the overflow arrow in its place, record _startMore, and end
								// the loop after this iteration.
								if (this._toolbar.AutoSize == false && this._toolbar.Dock == DockStyle.None)
								{
									break;
								}
								_showMore = true;
								_startMore = i;
								cl = _extensionCl;
								szu.Width = extArrowWidth;
								szu.Height = rowHeight;
							}
						}
					}
					rowHeight = Math.Max(rowHeight, szu.Height);
					cl.SetBounds(new Rectangle(pt, szu));
					_testLinks.Add(cl);
					numVisible++;
					pt.X += (szu.Width);
				}
				if (_showMore)
				{
					rightButtonSize = 0;
				}

				padw = (i < _toolbar.CommandLinks.Count - 1) ? 0 : rightButtonSize;
				outerSize.Width = Math.Max(outerSize.Width, pt.X + padw);
				outerSize.Height = Math.Max(outerSize.Height, pt.Y + rowHeight);
				if (_showMore)
				{
					break;
				}
			}
			AddRow(rowHeight, numVisible);
			if (_toolbar.IsDrawDragger && _rows.Count > 0)
			{
				// The dragger spans the first row's height less 6 pixels.
				_dragger.Height = ((ToolRow)_rows[0]).Height - 6;
			}
			// Without overflow, the customizer button sits right after the last placed link.
			if (_toolbar.CustomizeButton && _showMore == false)
			{
				_custCl.SetBounds(new Rectangle(pt, new Size(extArrowWidth, rowHeight)));
				_testLinks.Add(_custCl);
			}
			g.Dispose();

			// Content rectangle before the border and padding are added back to produce the outer
			// size.
			this._clientRect = new Rectangle(origPt, outerSize);
			outerSize = _toolbar.Border.OffsetSize(outerSize);
			if (_toolbar.Border.IsFrameOff())
			{
				outerSize.Width += padding;
				outerSize.Height += padding;
			}

			return outerSize;
		}

		private Size MeasureBarVert(Rectangle avail)
		{
			Graphics g = null;
			try
			{
				g = _toolbar.CreateGraphics();
			}
			catch
			{
				return _toolbar.Size;
			}
			CalcPadding(g);
			int extArrowWidth = ((ICalviNixBar)_bar).Renderer.GetExtArrowWidth();
			avail = _toolbar.Border.InnerBounds(avail);

			int padding = ((ICalviNixBar)_bar).Renderer.GetToolbarPadding();
			if (_toolbar.Border.IsFrameOff())
			{
				avail.Inflate(-padding, -padding);
			}

			Point pt = new Point(avail.X, avail.Y);
			if (_toolbar.IsDrawDragger)
			{
				_dragger.X = pt.X + _dragPadding;
				_dragger.Y = pt.Y;
				_dragger.Height = _dragWidth;
				pt.Y = _dragger.Bottom;
			}
			else
			{
				_dragger = Rectangle.Empty;
			}
			Point origPt = pt;
			_rows.Clear();
			int tmp = _buttonSize;
			if (!(_bar is C1MainMenu))
			{
				tmp = (int)_scale * tmp;
			}
			Size outerSize = new Size(tmp, tmp);
			int colWidth = tmp;
			int rightButtonSize = (_toolbar.CustomizeButton) ? extArrowWidth : 0;
			int numVisible = 0;
			_showMore = false;
			_startMore = -1;
			_IsLastButtonVisible = true;
			_lastLinkIdx = this._toolbar.CommandLinks.Count - 1;

			_testLinks.Clear();
			for (int i = _firstLinkIdx; i < _toolbar.CommandLinks.Count; i++)
			{
				CalviNixLink cl = _toolbar.CommandLinks[i];
				int padw = (i == _toolbar.CommandLinks.Count - 1) ? rightButtonSize : extArrowWidth;
				if (CalviNixLink.CanBeVisible(cl))
				{
					Size szu = cl.MeasureButton(g, _bar);
					// Wrappable bars and all but the last link of undocked fixed-size bars reserve
					// no room for the overflow arrow.
					if (_wrappable || (i < _toolbar.CommandLinks.Count - 1 && this._toolbar.AutoSize == false && this._toolbar.Dock == DockStyle.None))
					{
						padw = 0;
					}
					bool tooFar = false;
					// AutoSize or docked bars cut off a link that would pass the bottom; other
					// bars only when its top is within 10 pixels of the bottom.
					if (this._toolbar.AutoSize || this._toolbar.Dock != System.Windows.Forms.DockStyle.None)
					{
						tooFar = pt.Y + szu.Height + padw > avail.Bottom && i > 0;
					}
					else
					{
						tooFar = pt.Y + 10 > avail.Bottom && i > 0;
					}

					if (tooFar)
					{
						_IsLastButtonVisible = false;
						_lastLinkIdx = i - 1;
						cl.SetBounds(Rectangle.Empty);
						// Fixed-size bars that are undocked or wrappable stop at the hidden link;
						// others put the overflow arrow in its place.
						if (this._toolbar.AutoSize == false && (this._toolbar.Dock == DockStyle.None || _wrappable == true))
						{
							break;
						}
						_showMore = true;
						cl = _extensionCl;
						_startMore = i;
						szu.Height = extArrowWidth;
						szu.Width = colWidth;
						pt.Y += 1;
					}
					else if (this._toolbar.AutoSize == false && pt.Y + szu.Height > avail.Bottom && i == _toolbar.CommandLinks.Count - 1)
					{
						_IsLastButtonVisible = false;
					}
					colWidth = Math.Max(colWidth, szu.Width);
					// Fixed-size bars stretch every link to the available width minus 2.
					if (this._toolbar.AutoSize == false)
					{
						colWidth = avail.Width - 2;
					}
					szu.Width = colWidth;
					cl.SetBounds(new Rectangle(pt, szu));

					_testLinks.Add(cl);

					pt.Y += cl.Bounds.Height;
					numVisible++;
				}
				else
				{
					cl.SetBounds(Rectangle.Empty);
				}
				if (_showMore)
				{
					rightButtonSize = 0;
				}
				outerSize.Width = Math.Max(outerSize.Width, cl.Bounds.Right);
				outerSize.Height = Math.Max(outerSize.Height, cl.Bounds.Bottom);
				if (_showMore)
				{
					break;
				}
			}
			// A vertical bar is recorded as a single column whose width ApplyLayout gives to every
			// link.
			if (_toolbar.AutoSize)
			{
				AddRow(colWidth, numVisible);
			}
			else
			{
				AddRow(avail.Width - 2, numVisible);
			}
			if (_toolbar.IsDrawDragger)
			{
				_dragger.Width = colWidth - 6;
			}
			if (_toolbar.CustomizeButton && _showMore == false)
			{
				_custCl.SetBounds(new Rectangle(pt, new Size(colWidth, extArrowWidth)));
				_testLinks.Add(_custCl);
				outerSize.Height = Math.Max(outerSize.Height, _custCl.Bounds.Bottom);
			}
			g.Dispose();

			this._clientRect = new Rectangle(origPt, outerSize);
			outerSize = _toolbar.Border.OffsetSize(outerSize);

			if (_toolbar.Border.IsFrameOff())
			{
				outerSize.Width += padding;
				outerSize.Height += padding;
			}

			return outerSize;
		}

		private void ApplyLayout(bool force)
		{
			// Nothing was measured yet, so there is no row information to apply.
			if (_rows.Count == 0)
			{
				return;
			}
			_updatingLayout++;
			int j = 0;
			int idx = 0;
			ToolRow tr = (ToolRow)_rows[idx];
			int maxH = tr.Height;
			for (int i = 0; i < _toolbar.CommandLinks.Count; i++)
			{
				CalviNixLink cl = _toolbar.CommandLinks[i];
				if (CalviNixLink.CanBeVisible(cl))
				{
					if (i >= _firstLinkIdx && i <= _lastLinkIdx)
					{
						// The loop stops at the first overflowed link; with force that link is
						// also told it now has empty bounds.
						if (_showMore && i == _startMore)
						{
							if (force == false)
							{
								break;
							}
							cl.LinkLocationChanged(Rectangle.Empty);
							break;
						}
						// Moves to the next row after the current one's count of links, but never
						// past the last row.
						if (j >= tr.Count && idx < _rows.Count - 1)
						{
							j = 0;
							idx++;
							tr = (ToolRow)_rows[idx];
							maxH = tr.Height;
						}
						Size szu;
						// Each link keeps its main-axis length and takes its row's cross size.
						if (_horz)
						{
							szu = new Size(cl.Bounds.Width, maxH);
						}
						else
						{
							szu = new Size(maxH, cl.Bounds.Height);
						}
						cl.SetBoundsSize(szu.Width, szu.Height);
						j++;
					}
					else
					{
						cl.SetBounds(Rectangle.Empty);
						if (force)
						{
							cl.LinkLocationChanged(Rectangle.Empty);
						}
					}
				}
			}
			if (_horz && _bar.RightToLeft != RightToLeft.No)
			{
				RightToLeftLayout();
			}
			// Only a forced apply with a changed list replaces VisibleLinks and recomputes each
			// link's inner rectangles.
			if (force && !_bar.VisibleLinks.Compare(_testLinks))
			{
				_bar.VisibleLinks.ClearBase();
				_bar.VisibleLinks.AddRange(_testLinks);
				for (int i = 0; i < _bar.VisibleLinks.Count; i++)
				{
					CalviNixLink cl = _bar.VisibleLinks[i];
					cl.CalcInternalRects(_toolbar);
					cl.LinkLocationChanged(cl.Bounds);
				}
			}
			_updatingLayout--;
		}

		private void RightToLeftLayout()
		{
			// Mirrors horizontal positions only, once content has been measured.
			if (this._clientRect.Width == 0 || !this._horz)
			{
				return;
			}
			int x = this._clientRect.Width - this._dragger.Width;
			if (_dragger.IsEmpty == false)
			{
				this._dragger.X = x;
			}
			int prevTop = -1;
			for (int i = 0; i < _testLinks.Count; i++)
			{
				CalviNixLink cl = _testLinks[i] as CalviNixLink;
				
				// Each new row restarts at the right edge: with width 200 and dragger 4, links 30
				// and 40 wide go to x 166 and 126.
				if (cl.Bounds.Y > prevTop)
				{
					prevTop = cl.Bounds.Y;
					x = this._clientRect.Width - this._dragger.Width;
				}
				x -= cl.Bounds.Width + 0;
				cl.SetBoundsLocation(x, cl.Bounds.Y);
			}
		}
	}
	
}
