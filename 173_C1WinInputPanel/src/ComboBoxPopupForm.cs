/*
 * Shows the item list of an XInputComboBox as a popup: it sizes and places the list against the
 * owner bounds and the screen, and when the popup takes focus itself it passes keys and wheel
 * input back to the combo box. Pressing an item and dragging past the list's top or bottom edge
 * auto-scrolls the highlight through one static timer shared by every instance. The nested view
 * sets _scrollingForm and _scrollDirection on mouse down and mouse move, and each 80 ms tick calls
 * MoveHighlight on that form. PreparePopupLocation resets the scroller before UpdatePopupLocation
 * measures it and places it.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	#region ComboBoxPopupForm

	internal class ComboBoxPopupForm : BasePopupForm
	{
		#region ** fields

		private XInputComboBox _comboBox;
		private XInputComboBoxPane _pane;
		private XInputOption _lastHighlightedOption;
		/// <summary>
		/// These three fields are static, so only the one form held in _scrollingForm can
		/// auto-scroll at a time.
		/// </summary>
		private static System.Windows.Forms.Timer _scrollingTimer;
		private static ComboBoxPopupForm _scrollingForm;
		private static int _scrollDirection;

		#endregion

		#region ** construction

		static ComboBoxPopupForm()
		{
			// create static timer instance
			_scrollingTimer = new System.Windows.Forms.Timer();
			_scrollingTimer.Tick += OnScrollingTimerTick;
			// 80 ms between ticks moves the highlight about 12 items per second while the pointer
			// is held outside the list.
			_scrollingTimer.Interval = 80;
		}

		// static tick handler
		private static void OnScrollingTimerTick(object sender, EventArgs e)
		{
			ComboBoxPopupForm form = _scrollingForm;
			// The timer keeps running while the direction is 0, which happens while the pointer is
			// inside the list, but then it does nothing.
			if (form != null && _scrollDirection != 0)
			{
				form.MoveHighlight(_scrollDirection);
			}
		}

		public ComboBoxPopupForm(XInputComboBox comboBox)
			: base(comboBox)
		{
			_comboBox = comboBox;
			_pane = comboBox.ComboBoxPane;

			AlwaysPostChanges = true;
			PlainBorders = true;

			// A non-editable combo box gives focus to the popup, so the base form is told not to
			// post on Enter or cancel on Escape, and the key handlers below forward keys to the
			// combo box instead.
			if (!comboBox.Editable)
			{
				Focusable = true;
				NoPostOnEnter = true;
				NoCancelOnEscape = true;
			}
		}

		#endregion

		#region ** object model

		internal XInputComboBox XInputComboBox { get { return _comboBox; } }
		internal XInputComboBoxPane ComboBoxPane { get { return _pane; } }
		internal XInputOption LastHighlightedOption { get { return _lastHighlightedOption; } set { _lastHighlightedOption = value; } }

		#endregion

		#region ** implementation

		/// <summary>
		/// Does nothing until a starting option is set on mouse down; each call stores the option
		/// returned by the combo box, so the next tick steps on from there.
		/// </summary>
		internal void MoveHighlight(int direction)
		{
			XInputOption option = _lastHighlightedOption;
			if (option != null)
			{
				_lastHighlightedOption = _comboBox.MoveHighlight(option, direction);
			}
		}

		internal override XView CreateXView()
		{
			return new ComboBoxPopupXView(this);
		}

		protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			// Resets the list to vertical scrolling at the top with automatic widths (-1) so that
			// UpdatePopupLocation measures it from scratch.
			ScrollBarPanel scroller = _pane.ScrollBarPanel;
			scroller.ScrollBars = ScrollBars.Vertical;
			scroller.ScrollablePanel.ScrollPosition = Point.Empty;
			scroller.ContentElement.Width = -1;
			scroller.Width = -1;

			return false;
		}

		protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
		{
			ScrollBarPanel scroller = _pane.ScrollBarPanel;

			// get preferable item list height
			int preferableHeight = _comboBox.GetPreferableItemListHeight();
			scroller.Height = preferableHeight;

			int gripHeight = _comboBox.GripHandleVisible ? _pane.GripPanel.Height : 0;

			// get maximum item list height
			int maxItemListHeight = _comboBox.GetMaxItemListHeight();
			// The pane can be resized down to the grip plus at most 40 pixels of list; for
			// example, with a 10-pixel grip and a 200-pixel maximum list that is 50.
			_pane.MinHeight = gripHeight + Math.Min(maxItemListHeight, 40);

			height = gripHeight + preferableHeight + 4;
			int scrollerWidth = _pane.Width;

			// ajust scroller width to fit items
			scroller.ContentElement.Width = scrollerWidth;
			width = scrollerWidth + 4;

			Rectangle ownerRect = ownerBounds;
			Rectangle screenRect = Screen.FromControl(GetHostControl()).Bounds;

			bool gripOnTop = false;
			// Placement tries below the owner, then above it; if neither fits, it uses the larger
			// side and clips the height. Example: screen 0..1000, owner 700..720 and height 400
			// fits above at y=300; height 800 gives y=0 and height 700, with the grip on top.
			y = ownerRect.Bottom;

			if (y + height > screenRect.Bottom)
			{
				// try to fit above owner
				y = ownerRect.Top - height;
				if (y >= screenRect.Top)
				{
					gripOnTop = true;
				}
				else
				{
					// try to fit both top and bottom
					if (ownerRect.Top - screenRect.Top > screenRect.Bottom - ownerRect.Bottom)
					{
						gripOnTop = true;
						y = screenRect.Top;
						height = ownerRect.Top - y;
					}
					else
					{
						y = ownerRect.Bottom;
						height = screenRect.Bottom - y;
					}

					// Shrinks the list to the clipped popup height minus the grip and the same 4
					// pixels added above.
					scroller.Height = height - gripHeight - 4;
				}
			}

			// show scrolbar
			if (height - gripHeight - 4 < maxItemListHeight || _comboBox.GripHandleVisible)
			{
				// The scrollbar is forced when the visible list is shorter than the maximum list
				// height, or when the grip is shown, and the popup widens by the scrollbar's
				// width.
				scroller.ForceScrollBars = true;
				scrollerWidth += scroller.ScrollBarVertical.Width;
				scroller.Width = scrollerWidth;
				width = scrollerWidth + 4;
			}
			else
			{
				scroller.ForceScrollBars = false;
				scroller.ScrollBars = ScrollBars.None;
			}

			// The popup is never narrower than the owner; the extra width goes to the content,
			// less the scrollbar when one is forced.
			if (width < ownerRect.Width)
			{
				width = ownerRect.Width;
				scrollerWidth = width - 4;
				scroller.Width = scrollerWidth;
				if (scroller.ForceScrollBars)
				{
					scrollerWidth -= scroller.ScrollBarVertical.Width;
				}
				scroller.ContentElement.Width = scrollerWidth;
			}

			// Left-aligned with the owner, then pulled back inside the screen; the left clamp runs
			// last, so the left edge wins when the popup is wider than the screen.
			x = ownerRect.X;
			if (x + width > screenRect.Right)
			{
				x = screenRect.Right - width;
			}
			if (x < screenRect.Left)
			{
				x = screenRect.Left;
			}

			_pane.GripOnTop = gripOnTop;
		}

		protected override void OnDroppedDown()
		{
			base.OnDroppedDown();

			// When the combo box is editable the popup does not take focus, so focus stays in the
			// text box and typing continues while the list is open.
			if (!Focusable)
			{
				TextBox textBox = _comboBox.TextBoxControl;
				if (!textBox.Focused)
				{
					textBox.Focus();
				}
			}

			_pane.FirstLayout = true;
		}

		protected override void OnCloseUp()
		{
			_comboBox.HighlightedOption = null;
			base.OnCloseUp();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Key order: the base form, then the input component's KeyDown event, then the combo
			// box's own handling, each running only if the key is still unhandled, so an event
			// subscriber can stop the combo box's processing.
			base.OnKeyDown(e);

			if (Focusable && !e.Handled)
			{
				_comboBox.InputComponent.RaiseKeyDown(e);
				if (!e.Handled)
				{
					_comboBox.ProcessKeyDown(e);
				}
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (Focusable && !e.Handled)
			{
				_comboBox.InputComponent.RaiseKeyUp(e);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Works like OnKeyDown; key-up keys are only raised as an event and are not processed
			// further.
			base.OnKeyPress(e);
			if (Focusable && !e.Handled)
			{
				_comboBox.InputComponent.RaiseKeyPress(e);
				if (!e.Handled)
				{
					_comboBox.ProcessKeyPress(e);
				}
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (Focusable)
			{
				_comboBox.TextBox_MouseWheel(null, e);
			}
		}

		#endregion

		#region ** nested classes

		#region ** ComboBoxPopupXView

		private class ComboBoxPopupXView : XView
		{
			#region ** fields

			private ComboBoxPopupForm _form;
			/// <summary>
			/// True from a mouse press on an option until the mouse is released, while drag
			/// auto-scrolling is possible.
			/// </summary>
			private bool _scrollMode;

			#endregion

			#region ** construction

			internal ComboBoxPopupXView(ComboBoxPopupForm form)
			{
				_form = form;
			}

			#endregion

			#region ** event processing

			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (IsDisposed) return;

				base.OnMouseDown(e);

				// check listview is captured(arrow button)
				if (CapturedElement is InputOptionElement)
				{
					_scrollMode = true;
					// Remembers the pressed option as the scroll start and captures the pane, so
					// moves outside the items still arrive. A direction of 0 keeps the timer idle
					// until the pointer leaves the list.
					_form.LastHighlightedOption = ((InputOptionElement)CapturedElement).Owner;

					// to scroll at an arrow button, capture pane
					CapturedElement = _form.ComboBoxPane;
					_scrollDirection = 0;

					// scrolling start
					_scrollingForm = _form;
					_scrollingTimer.Start();
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				if (IsDisposed) return;

				if (_scrollMode)
				{
					// Stops auto-scrolling; the highlight is cleared only if the button is
					// released while not over an option.
					_scrollingForm = null;
					_scrollingTimer.Stop();

					// right after UI scrolling, deselect item
					if (_form.LastHighlightedOption != null && !(HoveredElement is InputOptionElement))
					{
						_form.XInputComboBox.HighlightedOption = null;
					}
					_form.LastHighlightedOption = null;

					CapturedElement = null;
					_scrollMode = false;
				}

				base.OnMouseUp(e);
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (IsDisposed) return;

				_form.InternalHotChange = true;
				base.OnMouseMove(e);
				_form.InternalHotChange = false;

				InputOptionElement optionElement = HoveredElement as InputOptionElement;
				// The next check uses 100-ns ticks, so 1,500,000 is 150 ms after the combo box's
				// DeadMouseEnterTime; during that time hovering is ignored and scrolling stops.
				XInputComboBox comboBox = _form.XInputComboBox;

				// mouse hovering is ignored for a while
				if (DateTime.UtcNow.Ticks - comboBox.DeadMouseEnterTime < 1500000L)
				{
					// stop scrolling
					_scrollDirection = 0;
					return;
				}

				if (optionElement != null)
				{
					if (_scrollMode)
					{
						// stop scrolling
						_scrollDirection = 0;

						// update scrolling start item
						_form.LastHighlightedOption = optionElement.Owner;
					}

					// update hover item
					comboBox.HighlightedOption = optionElement.Owner;
				}
				else if (_scrollMode && _form.LastHighlightedOption != null)
				{
					// Above the list's top the direction is -1, below its bottom it is 1, and
					// between them it is 0. If the pointer is also outside horizontally, the start
					// option is dropped, so later ticks do nothing.
					Rectangle bounds = GetBounds(_form.ComboBoxPane.ScrollBarPanel);
					if (e.Y <= bounds.Top)
					{
						// upside	: scroll to up
						_scrollDirection = -1;
					}
					else if (e.Y >= bounds.Bottom)
					{
						// downside : scroll to down
						_scrollDirection = 1;
					}
					else
					{
						// stop scrolling
						_scrollDirection = 0;
						if (!bounds.Contains(e.X, e.Y))
						{
							// deselect item
							_form.LastHighlightedOption = null;

							// update hover item
							_form.XInputComboBox.HighlightedOption = null;
						}
					}
				}
			}

			// process mouse wheel event
			protected override void OnMouseWheel(MouseEventArgs e)
			{
				if (IsDisposed) return;

				// Offers the wheel to the hit element and then to each parent; the first enabled
				// element that handles it ends the walk and marks the event handled, and otherwise
				// the base view handles it.
				for (Element element = HitTest(); element != null; element = element.Parent)
				{
					if (element.Enabled && element.OnMouseWheel(e))
					{
						HandledMouseEventArgs hme = e as HandledMouseEventArgs;
						if (hme != null)
						{
							hme.Handled = true;
						}
						return;
					}
				}

				base.OnMouseWheel(e);
			}

			#endregion
		}

		#endregion

		#endregion
	}

	#endregion
}
