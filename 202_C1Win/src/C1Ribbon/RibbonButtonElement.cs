/*
 * Turns mouse input on a ribbon button into clicks on its parent XRibbonButton and can repeat
 * those clicks while the left button is held. With RepeatDelay at zero, a click fires on release
 * over the element and double-clicks are passed on. With a nonzero delay, mouse-down clicks at
 * once and starts a Windows Forms timer whose ticks click again once the delay has passed. Left
 * mouse-up, lost capture, disabling or hiding stops the timer. Pressed and hot state changes are
 * copied to the parent, and hot is cleared on its siblings so only one stays hot.
 */
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>Represents UI element of the <see cref="C1.Win.C1Ribbon.XRibbonButton"/>.</summary>
	internal class RibbonButtonElement : C1.Framework.ButtonElement
	{
		/// <summary>
		/// Created on first use by StartTimer and disposed and set to null by StopTimer, so null
		/// means no auto-repeat is running.
		/// </summary>
		private System.Windows.Forms.Timer _timer;
		/// <summary>
		/// UTC time of the mouse-down that began auto-repeat; each tick measures the delay from
		/// here.
		/// </summary>
		private System.DateTime _start;
		/// <summary>
		/// Milliseconds between the first click and the repeats; zero turns auto-repeat off and
		/// allows double-click and click-on-release instead.
		/// </summary>
		private int _repeatDelay;
		/// <summary>
		/// Tick period in milliseconds; at most one repeated click fires per tick.
		/// </summary>
		private int _repeatInterval = 150;
		/// <summary>
		/// Cleared on every mouse-down and set only by a left press when RepeatDelay is zero.
		/// </summary>
		private bool _allowDoubleClick;
		/// <summary>
		/// True from an accepted left press until the left release or lost capture; it gates hot
		/// tracking during the drag and the click on release.
		/// </summary>
		private bool _mouseDownOccured;

		#region Public

		internal int RepeatDelay
		{
			get
			{
				return _repeatDelay;
			}
			set
			{
				_repeatDelay = value;
			}
		}

		internal int RepeatInterval
		{
			get
			{
				return _repeatInterval;
			}
			// Also pushes the value to a running timer, so the change applies during the current
			// repeat.
			set
			{
				_repeatInterval = value;

				if (_timer != null)
				{
					_timer.Interval = _repeatInterval;
				}
			}
		}

		protected override void OnClick()
		{
			((XRibbonButton)Parent).DoClick();
		}

		public override void OnDoubleClick(System.EventArgs e)
		{
			// In repeat mode mouse-down has already clicked, so double-clicks are not forwarded.
			if (_allowDoubleClick && _repeatDelay == 0)
				((XRibbonButton)Parent).DoubleClickElement();
		}

		public override void OnMouseEnter(System.EventArgs e)
		{
			XRibbonButton ribbonButton = (XRibbonButton)Parent;

			if (ribbonButton.IsHostedInComboBox)
			{
				XRibbonComboBoxPane cback = (XRibbonComboBoxPane)ribbonButton.GetParentOfType(typeof(XRibbonComboBoxPane));
				// DateTime ticks are 100 ns, so 1500000 ticks is 150 ms; an enter within that
				// window either side of the pane's forbid time is dropped and base is not called.
				if (cback != null && ((System.Math.Abs(System.DateTime.UtcNow.Ticks - cback.ForbidMouseEnterTime)) < 1500000))
					return;
			}
			else if (ribbonButton.HostDropDownForm as MenuPopupForm != null)
			{
				XRibbonMenuPane menuPane = (XRibbonMenuPane)ribbonButton.GetParentOfType(typeof(XRibbonMenuPane));
				if (menuPane != null && ((System.Math.Abs(System.DateTime.UtcNow.Ticks - menuPane.ForbidMouseEnterTime)) < 1500000))
					return;
			}
			else if (ribbonButton.HostDropDownForm as GalleryPopupForm != null)
			{
				XRibbonGalleryPane gpane = (XRibbonGalleryPane)ribbonButton.GetParentOfType(typeof(XRibbonGalleryPane));
				if (gpane != null && ((System.Math.Abs(System.DateTime.UtcNow.Ticks - gpane.ForbidMouseEnterTime)) < 1500000))
					return;
			}

			base.OnMouseEnter(e);
		}

		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
				((XRibbonElement)Parent).PrepareRightClick(e);

			_allowDoubleClick = false;

			if (IsEnabled)
			{
				// Window caption buttons accept a press even when they are not hot.
				if (IsHot || Parent.Parent is XRibbonWindowButtons)
				{
					IsHot = true;

					if (e.Button == System.Windows.Forms.MouseButtons.Left)
					{
						((XRibbonButton)Parent).CheckFocus();
						// Without auto-repeat the click waits for mouse-up; with it, the first
						// click fires now and the timer handles the rest.
						if (_repeatDelay == 0)
							_allowDoubleClick = true;
						else
						{
							((XRibbonButton)Parent).DoClick();
							// Set after the immediate click, so the delay counts from that click.
							_start = System.DateTime.UtcNow;
							StartTimer();
						}

						_mouseDownOccured = true;
					}

					base.OnMouseDown(e);
				}
			}
		}

		public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// While the button is held, pressed and hot follow the pointer, so dragging off the
			// element drops the pressed look and prevents the release click.
			if (_mouseDownOccured)
				IsHot = IsPressed = RibbonUtil.IsElementHot(this);
		}

		public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				StopTimer();

			if (!IsEnabled)
			{
				// A disabled element passes the hot state to its nearest enabled ancestor.
				Element parent = RibbonUtil.FindEnabledParent(this);
				if (parent != null)
					parent.IsHot = true;
			}
			else if (IsPressed && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Clicks on release only outside repeat mode and only if the pointer is still over
				// the element.
				if (_mouseDownOccured && _repeatDelay == 0 &&
					RibbonUtil.IsElementHot(this))
					OnClick();
				IsPressed = false;
			}

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				_mouseDownOccured = false;
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
				((XRibbonElement)Parent).PerformRightClick(e);
		}

		public override void OnMouseLostCapture(System.Windows.Forms.MouseEventArgs e)
		{
			// Losing capture cancels repeat and press without clicking.
			StopTimer();
			IsPressed = false;
			_mouseDownOccured = false;
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			XRibbonButton xButton = (XRibbonButton)Parent;

			if (xButton != null)
			{
				// Only real changes are copied to the parent and announced.
				if (IsPressed != ((oldFlags & ElementFlags.IsPressed) == ElementFlags.IsPressed))
				{
					xButton.IsPressed = IsPressed;
					xButton.OnPressedChanged();
				}

				if (IsHot != ((oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot))
				{
					xButton.IsHot = IsHot;
					xButton.OnHotChanged();

					// sometimes 2 buttons can become hot at same time;
					// here the extra hot states are cleared;
					if (IsHot)
					{
						// Clears hot on sibling buttons, on the drop-down and main parts of split
						// buttons, and on every button of toggle groups.
						foreach (Element current in xButton.Parent.Children)
						{
							if (current as XRibbonButton != null)
							{
								if (current != xButton)
									((XRibbonButton)current).Button.IsHot = false;
							}
							else if (current as XRibbonDropDownBase != null)
							{
								((XRibbonDropDownBase)current).DropDownButton.IsHot = false;
								if (current as XRibbonSplitButton != null)
									((XRibbonSplitButton)current).MainButton.IsHot = false;
							}
							else if (current as XRibbonToggleGroup != null)
							{
								foreach (XRibbonToggleButton currentChild in ((XRibbonToggleGroup)current).Children)
									currentChild.Button.IsHot = false;
							}
						}
					}
				}
			}
		}

		#endregion

		#region Private

		private void _timer_Tick(object sender, System.EventArgs e)
		{
			// Stops repeating once the element is disabled or hidden.
			if (!IsEnabled || !IsVisible)
				StopTimer();
			else if (IsPressed)
			{
				// Example: delay 500, interval 150 gives ticks at about 150, 300 and 450 that do
				// nothing, then a click at about 600 and on each later tick.
				if (System.DateTime.UtcNow.Subtract(_start).TotalMilliseconds > _repeatDelay)
					((XRibbonButton)Parent).DoClick();
			}
		}

		private void StartTimer()
		{
			if (_timer == null)
			{
				_timer = new System.Windows.Forms.Timer();
				_timer.Tick += new System.EventHandler(_timer_Tick);
				_timer.Interval = _repeatInterval;
			}

			// Turning the timer off and on again restarts the interval count.
			_timer.Enabled = false;
			_timer.Enabled = true;
		}

		private void StopTimer()
		{
			if (_timer != null)
			{
				_timer.Enabled = false;
				_timer.Dispose();
				_timer = null;
			}
		}

		#endregion
	}
}
