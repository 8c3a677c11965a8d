// The ribbon's popup form (menus, galleries, group and tab popups, the application menu), in no file of this edition;
// the same class stands in the input panel (173_C1WinInputPanel/src/BasePopupForm.cs) for its own drop-downs. This copy
// is that code with the ribbon's owner (XRibbonDropDownBase) and styles, and the members the ribbon's popups use
// (PopupRole, MouseMoved, HandleToolTipPopup, InSelectItem, IsChildForm, KeepAlive, InContextMenu, RefreshBounds, CleanUp).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Util.Win;
using C1.Framework;
using C1.Win.SuperTooltip;

namespace C1.Win.C1Ribbon
{
	internal abstract partial class BasePopupForm : Form, IMessageFilter
	{
		/// <summary>
		/// This is the popup whose message filter is currently installed, or null.
		/// </summary>
		private static BasePopupForm _topForm;
		
		private XRibbonDropDownBase _ownerDropDown;

		private BasePopupForm _childForm;
		/// <summary>
		/// This holds the forms whose InternalFocusMovement was already set. It is only non-null
		/// between SetInternalFocusMovement and ResetInternalFocusMovement.
		/// </summary>
		private ArrayList _formsWithIFC;

		private XView _xView;

		//-------------------
		// BitVector32 Flags
		//-------------------
		private const int FLAG_AlwaysPostChanges  = 0x01;
		private const int FLAG_ClosingUp          = 0x02;
		private const int FLAG_Focusable          = 0x04;
		private const int FLAG_HasShadow          = 0x08;
		private const int FLAG_InternalFocusMovement = 0x10;
		private const int FLAG_InternalHotChange  = 0x20;
		private const int FLAG_InternalResizing   = 0x40;
		private const int FLAG_NoCancelOnEscape   = 0x80;
		private const int FLAG_NoHideOnItemClick    = 0x100;
		private const int FLAG_NoPostOnEnter      = 0x200;
		private const int FLAG_PlainBorders       = 0x0800;
		private const int FLAG_RoundedCorners     = 0x1000;
		//-------------------

		private BitVector32 _flags = new BitVector32(0);
		private const int FLAG_InSelectItem       = 0x2000;
		private const int FLAG_IsChildForm        = 0x4000;
		private const int FLAG_KeepAlive          = 0x8000;

		private static bool _inContextMenu;

		/// <summary>Creates the view that shows the drop-down pane; a plain popup view by default.</summary>
		internal virtual XView CreateXView()
		{
			return new PopupXView();
		}
		private int _lastRegionWidth = -1;
		private int _lastRegionHeight = -1;

		public BasePopupForm(XRibbonDropDownBase ownerDropDown)
		{
			_ownerDropDown = ownerDropDown;

			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, 
				true);
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Opaque, true);
			this.KeyPreview = true;
			this.StartPosition = FormStartPosition.Manual;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			
			_xView = CreateXView();
			_xView.BorderStyle = BorderStyle.None;
			_xView.Cursor = Cursors.Default;
			_xView.ScrollBars = System.Windows.Forms.ScrollBars.None;
			_xView.Element = ownerDropDown.DropDownPane;
			_xView.Dock = DockStyle.None;
			_xView.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_xView.SizeChanged += new EventHandler(XView_SizeChanged);

			XView parentView = ownerDropDown.HostControl as XView;
			if (parentView != null)
			{
				_xView.TextRenderingHint = parentView.TextRenderingHint;
				_xView.Font = parentView.Font;
			}

			_xView.MouseMove += delegate { MouseMoved(); };
			_xView.EffectiveTooltip.Popup += delegate(object sender, PopupEventArgs e) { HandleToolTipPopup(e); };

			this.Controls.Add(_xView);
		}

		protected override void Dispose(bool disposing)
		{
			// The static filter must not outlive the form, or messages would reach a disposed
			// form.
			if (_topForm == this)
			{
				DetachMessageFilter();
			}

			base.Dispose (disposing);
		}

		internal static BasePopupForm TopForm
		{
			get { return _topForm; }
			set { _topForm = value; }
		}

		internal XRibbonDropDownBase OwnerDropDown
		{
			get { return _ownerDropDown; }
		}

		internal XView XView
		{
			get { return _xView; }
		}

		//-------------------------------------------------
		// Properties that control internal behavior flags
		//-------------------------------------------------
		internal bool AlwaysPostChanges
		{
			get { return _flags[FLAG_AlwaysPostChanges]; }
			set { _flags[FLAG_AlwaysPostChanges] = value; }
		}

		internal bool ClosingUp
		{
			get { return _flags[FLAG_ClosingUp]; }
			set { _flags[FLAG_ClosingUp] = value; }
		}

		internal bool Focusable
		{
			get { return _flags[FLAG_Focusable]; }
			set
			{
				// The window styles come from CreateParams, so a change needs a new handle.
				if (value != this.Focusable)
				{
					_flags[FLAG_Focusable] = value;
					this.RecreateHandle();
				}
				
			}
		}

		internal bool HasShadow
		{
			get { return _flags[FLAG_HasShadow]; }
			set { _flags[FLAG_HasShadow] = value; }
		}

		internal bool InternalFocusMovement
		{
			get { return _flags[FLAG_InternalFocusMovement]; }
			set { _flags[FLAG_InternalFocusMovement] = value; }
		}

		internal bool InternalHotChange
		{
			get { return _flags[FLAG_InternalHotChange]; }
			set { _flags[FLAG_InternalHotChange] = value; }
		}

		internal bool InternalResizing
		{
			get { return _flags[FLAG_InternalResizing]; }
			set { _flags[FLAG_InternalResizing] = value; }
		}

		internal bool NoCancelOnEscape
		{
			get { return _flags[FLAG_NoCancelOnEscape]; }
			set { _flags[FLAG_NoCancelOnEscape] = value; }
		}

		internal bool NoHideOnItemClick
		{
			get { return _flags[FLAG_NoHideOnItemClick]; }
			set { _flags[FLAG_NoHideOnItemClick] = value; }
		}

		internal bool NoPostOnEnter
		{
			get { return _flags[FLAG_NoPostOnEnter]; }
			set { _flags[FLAG_NoPostOnEnter] = value; }
		}

		internal bool PlainBorders
		{
			get { return _flags[FLAG_PlainBorders]; }
			set { _flags[FLAG_PlainBorders] = value; }
		}

		internal bool RoundedCorners
		{
			get { return _flags[FLAG_RoundedCorners]; }
			set { _flags[FLAG_RoundedCorners] = value; }
		}

		/// <summary>Set while the popup moves the hot item itself, so the items' hot handlers do not scroll.</summary>
		internal bool InSelectItem
		{
			get { return _flags[FLAG_InSelectItem]; }
			set { _flags[FLAG_InSelectItem] = value; }
		}

		/// <summary>Whether the popup is shown as a child of the form (the full-size application menu).</summary>
		internal bool IsChildForm
		{
			get { return _flags[FLAG_IsChildForm]; }
			set { _flags[FLAG_IsChildForm] = value; }
		}

		/// <summary>While set, a click on an item does not close the popup (an item's Click handler is running).</summary>
		internal bool KeepAlive
		{
			get { return _flags[FLAG_KeepAlive]; }
			set { _flags[FLAG_KeepAlive] = value; }
		}

		/// <summary>Set while a context menu of a popup item is open, so the popups stay open.</summary>
		internal static bool InContextMenu
		{
			get { return _inContextMenu; }
			set { _inContextMenu = value; }
		}

		/// <summary>Gets whether the ribbon shows its key tips (keys then select key tips, not items).</summary>
		internal bool KeyTipsVisible
		{
			get
			{
				C1Ribbon ribbon = _ownerDropDown.RibbonItem.RibbonControl as C1Ribbon;
				return ribbon != null && ribbon.KeyTipsVisible;
			}
		}

		/// <summary>Gets whether the drop-down's owner is on a status bar.</summary>
		internal bool IsHostedInStatusBar
		{
			get { return _ownerDropDown.IsHostedInStatusBar; }
		}

		/// <summary>Gets the accessible role of the popup.</summary>
		internal virtual AccessibleRole PopupRole
		{
			get { return AccessibleRole.MenuPopup; }
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new PopupAccessibleObject(this);
		}

		/// <summary>Called when the mouse moves over the popup's view.</summary>
		protected virtual void MouseMoved()
		{
		}

		/// <summary>Called before the view's tooltip shows; a popup may move it.</summary>
		protected virtual void HandleToolTipPopup(PopupEventArgs e)
		{
		}

		/// <summary>Places the open popup again at its owner (after the owner moved or resized).</summary>
		internal void RefreshBounds()
		{
			if (Visible && !IsDisposed)
				PlacePopup();
		}

		/// <summary>Takes the view off the drop-down pane and releases the form.</summary>
		internal void CleanUp()
		{
			if (_topForm == this)
				DetachMessageFilter();
			if (_xView != null)
				_xView.Element = null;
			Dispose();
		}
		//-------------------------------------------------

		internal virtual void ApplyTheme()
		{
			IRibbonControl ribbonControl = _ownerDropDown.RibbonItem.RibbonControl;
			if (ribbonControl != null)
			{
				bool rtl = _ownerDropDown.Rtl;
				_xView.RightToLeft = rtl ? RightToLeft.Yes : RightToLeft.No;
				this.BackColor = Util.MakeOpaque(ribbonControl.RibbonStyle.ColorSet[StyleColor.DropDownBackground]);

				// the pane's styles can change the view's size, so the location and size of this
				// form are calculated after this call
				_ownerDropDown.DropDownPane.ReapplyTheme();
			}
		}

		protected virtual bool PreparePopupLocation(ref int x, ref int y, ref int width, 
			ref int height, Rectangle ownerBounds)
		{
			return false;
		}

		protected virtual Image PopupBackground
		{
			get { return null; }
		}

		// 'ownerBounds' is in screen coordinate
		protected virtual void UpdatePopupLocation(ref int x, ref int y, ref int width, 
			ref int height, Rectangle ownerBounds)
		{
			// Matches the 2-pixel inset given to _xView for the border or background.
			if (this.PlainBorders || this.PopupBackground != null)
			{
				width += 4;
				height += 4;
			}

			Rectangle workingArea = Screen.FromControl(this.GetHostControl()).WorkingArea;
			
			bool stickPopupToSideBorder = _ownerDropDown.StickPopupToSideBorder;
			if (!_ownerDropDown.Rtl) // left to right
			{
				if (stickPopupToSideBorder)
				{
					// Side placement tries beside the owner, then the opposite side, then the
					// screen edge. With an owner right of 900, a width of 200 and a working area
					// right of 1000, x becomes 901, which overflows, so x becomes ownerLeft - 201.
					x = ownerBounds.Right + 1;
					if (x + width > workingArea.Right)
					{
						x = ownerBounds.Left - width - 1;
						if (x < workingArea.Left)
						{
							x = workingArea.Right - width;
						}
					}
				}
				else
				{
					// changed to fix bad layout when width is larger than ownerBounds.Width
					if (width >= ownerBounds.Width)
						 x = ownerBounds.X;
					else
						 x = ownerBounds.Right - width;
				}
			}
			else // right to left
			{
				if (stickPopupToSideBorder)
				{
					x = ownerBounds.Left - width - 1;
					if (x < workingArea.Left)
					{
						x = ownerBounds.Right + 1;
						if (x + width > workingArea.Right)
						{
							x = workingArea.Left;
						}
					}
				}
				else
				{
					if (width >= ownerBounds.Width)
						x = ownerBounds.Right - width;
					else
						x = ownerBounds.X;
				}
			}

			if (stickPopupToSideBorder)
			{
				y = ownerBounds.Top;
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
				}
				if (y < workingArea.Top)
				{
					y = workingArea.Top;
				}
			}
			else
			{
				if (x + width > workingArea.Right)
				{
					x = workingArea.Right - width;
				}
				if (x < workingArea.Left)
				{
					x = workingArea.Left;
				}

				// The popup goes below the owner, or above it if that overflows. If both overflow,
				// it is pinned to the bottom of the working area.
				y = ownerBounds.Bottom;
				if (y + height > workingArea.Bottom)
				{
					y = ownerBounds.Top - height;
					if (y < workingArea.Top)
					{
						y = workingArea.Bottom - height;
					}
				}
			}
		}

		private void XView_SizeChanged(object sender, EventArgs e)
		{
			// InternalResizing stops SetBounds from triggering this handler again.
			if (!this.InternalResizing)
			{
				this.InternalResizing = true;

				int x = this.Bounds.X;
				int y = this.Bounds.Y;
				int width = _xView.Width;
				int height = _xView.Height;

				if (this.PlainBorders || this.PopupBackground != null)
				{
					width += 4;
					height += 4;
				}
				
				Rectangle workingArea = Screen.FromControl(this.GetHostControl()).WorkingArea;
				
				// The form is moved, not shrunk, to stay on screen. If it is wider than the
				// working area, the left edge wins over the right.
				if (x + width > workingArea.Right)
				{
					x = workingArea.Right - width;
					if (x < workingArea.Left)
					{
						x = workingArea.Left;
					}
				}
				if (y + height > workingArea.Bottom)
				{
					y = workingArea.Bottom - height;
					if (y < workingArea.Top)
					{
						y = workingArea.Top;
					}
				}

				this.SetBounds(x, y, width, height, BoundsSpecified.All);
				this.CutOffCorners();

				this.InternalResizing = false;
			}
		}

		protected virtual Control GetHostControl()
		{
			return ((Element)_ownerDropDown).HostControl;
		}

	    protected virtual void OnDroppedDown()
		{
			_ownerDropDown.OnDroppedDown();
		}

		protected virtual void OnPostChanges(Element clickedElement)
		{
			_ownerDropDown.OnPostChanges(clickedElement);
		}

		protected virtual void OnCancelChanges()
		{
			_ownerDropDown.OnCancelChanges();
		}

		protected virtual void OnCloseUp()
		{
			_ownerDropDown.OnCloseUp();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams result = base.CreateParams;
				
				// save the screen bits under the popup (CS_SAVEBITS)
				result.ClassStyle |= FLAG_PlainBorders;
				
				// drop shadow
				if (Util.IsWinXPOrBetter && this.HasShadow)
				{
					result.ClassStyle |= 0x00020000; // SHADOW
				}
				
				// clip siblings
				result.Style |= 0x04000000;

				// A non-focusable popup is created as a child with WS_EX_NOACTIVATE. CreateHandle
				// then detaches it from any parent, so it floats without taking activation.
				if (!this.Focusable)
				{
					result.Style |= 0x42000000; // WS_CHILD (0x40000000) | WS_CLIPCHILDREN (0x02000000)
					result.ExStyle |= unchecked(0x08000000); // WS_EX_NOACTIVATE
					// Mono: a child window stays in a hidden holder window (SetParent to none does not lift it to the
					// desktop there), so the popup is a top-level popup window.
					if (Win32.IsMono)
						result.Style = result.Style & ~Win32.WS_CHILD | Win32.WS_POPUP;
				}

				result.ExStyle |= FLAG_NoCancelOnEscape;

				return result;
			}
		}

		protected override void CreateHandle()
		{
			base.CreateHandle();

			// The owner is cleared at the window level, so the popup is not tied to the form that
			// created it.
			Win32.SetParent(this.Handle, IntPtr.Zero);

			if (this.Focusable)
			{
				// WM_SETFOCUS
				Message m = Message.Create(this.Handle, 0x00000007, IntPtr.Zero, IntPtr.Zero);
				this.DefWndProc(ref m);
			}
			else
			{
				this.Parent = null;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			if (this.PlainBorders)
			{
				RibbonStyle style = this.OwnerDropDown.RibbonItem.RibbonControl.RibbonStyle;

				// fill background
				e.Graphics.Clear(Util.MakeOpaque(
					style.ColorSet[StyleColor.DropDownBackground]));

				// draw border
				Pen pen = new Pen(style.ColorSet[StyleColor.DropDownBorder]);
				e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
				pen.Dispose();
			}
			else
			{
				Image image = this.PopupBackground;

				// draw popup background
				if (image != null)
				{
					Util.TileStretchImage(e.Graphics, image, 0, 0,
						this.Width, this.Height);
				}
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (IsDisposed) return;

			base.OnVisibleChanged(e);

			if (this.Visible == false)
			{
				OnCloseUp();
			}
			else
			{
				PlacePopup();

				// check mouse position and set hot-state of an item if any
				_xView.CheckHover();

				// after 'this.InternalResizing' is reset, so when an item is clicked
				// we can know the exact size of 'this'
				if (!base.IsDisposed)
				{
					OnDroppedDown();
				}
			}
		}

		/// <summary>Lays the pane out and places the form at its owner (the owner's drop-down spot).</summary>
		private void PlacePopup()
		{
			{
				XView hostView = this.GetHostControl() as XView;
				Rectangle bounds = hostView.GetBounds(this._ownerDropDown.GetDropDownSpot() ?? this._ownerDropDown);
				bounds = hostView.RectangleToScreen(bounds);

				int x = 0;
				int y = 0;
				int width = 0;
				int height = 0;

				// set the flag so that changing width/height of '_xView' doesn't
				// affect the bounds of this control
				this.InternalResizing = true;

				// A derived class may return true to supply all four values itself and skip
				// layout.
				if (!PreparePopupLocation(ref x, ref y, ref width, ref height, bounds))
				{
					Element element = _xView.Element;
					using (Graphics g = _xView.CreateGraphics())
					{
						element.Layout(g);
					}
					width = element.Width;
					height = element.Height;
					UpdatePopupLocation(ref x, ref y, ref width, ref height, bounds);
				}

				this.Bounds = new Rectangle(x, y, width, height);
				if (this.PlainBorders || this.PopupBackground != null)
				{
					// The 2-pixel inset on each side leaves room for the border or background. A
					// 100x50 form gives a view of 96x46 at (2,2).
					_xView.Bounds = new Rectangle(2, 2, width - 4, height - 4);
				}
				else
				{
					_xView.Bounds = new Rectangle(0, 0, width, height);
				}
				this.CutOffCorners();

				this.InternalResizing = false;
			}
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// WM_SYSCOMMAND (for some reason this is not redundant code :))
				case 0x00000112:
					IntPtr wParamInt = m.WParam;
					int command = wParamInt.ToInt32();
					if (command == 0xF060 /* SC_CLOSE */ || command == 0xF100 /* SC_KEYMENU */)
					{
						if (command == 0xF060 /* SC_CLOSE */)
						{
							Form mainForm = this.GetMainForm();
							if (mainForm != null)
							{
								Win32.SendMessage(mainForm.Handle, m.Msg, m.WParam, IntPtr.Zero);
							}
						}

						m.Result = IntPtr.Zero;
						return;
					}
					break;

				// WM_CANCELMODE
				case 0x0000001F:
					this.CloseAllPopups();
					break;

				default:
					break;
			}

			base.WndProc (ref m);
			
			switch (m.Msg)
			{
				// WM_MOUSEACTIVATE
				case 0x00000021:
					m.Result = (IntPtr)0x00000003; // MA_NOACTIVATE
					break;

				// WM_NCHITTEST
				case 0x00000084:
					m.Result = (IntPtr)0x00000001; // HTCLIENT
					break;
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate (e);

			if (!this.ClosingUp)
			{
				Form formToBeActivated = Form.ActiveForm;
				Form mainForm = this.GetMainForm();

				if (   !(formToBeActivated is BasePopupForm)
					&& formToBeActivated != mainForm)
				{
					this.CloseAllPopups();
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			if (!e.Handled)
			{
				if (e.KeyChar == '\r' && !this.NoPostOnEnter)
				{
					e.Handled = true;
					this.ItemClicked(null, true, false);
				}
				if (e.KeyChar == (char)Keys.Escape && !this.NoCancelOnEscape)
				{
					e.Handled = true;
					this.ClosePopup(false);
				}
			}
		}

		internal void OpenPopup()
		{
			if (this.IsDisposed) return;
			
			Form parentForm = this.GetParentForm();
			// Opening a popup outside the current top popup's chain first closes that chain, down
			// to the part shared with this popup's parent.
			if (_topForm != null && _topForm != parentForm)
			{
				_topForm.CloseAllPopups(parentForm);
			}

			BasePopupForm parentPopupForm = parentForm as BasePopupForm;
			if (parentPopupForm != null)
			{
				parentPopupForm._childForm = this;
				// Only one message filter is active at a time. The parent gives up its filter, and
				// ActivateForm below attaches this form's filter.
				if (parentPopupForm == _topForm)
				{
					// now this popup form is on top of the 'parentPopupForm'
					parentPopupForm.DetachMessageFilter();
				}
			}
			this.DialogResult = DialogResult.None;
			this.Visible = true;
			// Mono: a form shown takes the focus (.NET shows a popup that takes none without activating it), so the
			// owner's focusable control (an editable combo's text box) gets it back.
			if (Win32.IsMono && !this.Focusable && !this.IsDisposed)
				_ownerDropDown.GetFocusableControl()?.Focus();

		    // Setting Visible may close and dispose this form from inside OnDroppedDown handlers,
		    // so the state is checked again.
		    if (!this.IsDisposed)
		    {
                this.ActivateForm();

                this.TopMost = true;
            }
 		}

		internal void ClosePopup()
		{
			this.ClosePopup(this.AlwaysPostChanges);
		}

		internal void ClosePopup(bool doPost)
		{
			_ownerDropDown.ClosingUp = true;

			Form parentForm = this.GetParentForm();
			BasePopupForm parentPopupForm = parentForm as BasePopupForm;
			BasePopupForm formToHide = null;
			// The parent gets focus before this form hides, so focus does not fall to some other
			// window. A non-focusable popup parent cannot take focus, so it is hidden with
			// internal focus movement set instead.
			if (parentForm != null && parentForm.CanFocus
				&& (parentPopupForm == null || parentPopupForm.Focusable))
			{
				// focus layout: main form -> parentForm (if it can receive focus) -> this form
				// because parentForm must be visible when this form becomes invisible.
				parentForm.Focus();
			}
			else if (parentPopupForm != null && !parentPopupForm.Focusable)
			{
				formToHide = parentPopupForm;
			}

			this.ClosePopupInt(null, doPost, formToHide);

			if (parentPopupForm != null)
			{
				parentPopupForm._childForm = null;
				parentPopupForm.ActivateForm();
			}
			else
			{
				this.ActivateMainForm(true);
			}

			_ownerDropDown.ClosingUp = false;
		}

		internal void ClosePopupWithoutActivation()
		{
			_ownerDropDown.ClosingUp = true;

			this.ClosePopupInt(null, this.AlwaysPostChanges, null);

			_ownerDropDown.ClosingUp = false;
		}

		internal void CloseAllPopups()
		{
			BasePopupForm f = this;
			while (true)
			{
				bool post = f.AlwaysPostChanges;
				f.ClosePopupInt(null, post, null);
				f = f.GetParentForm() as BasePopupForm;
				if (f == null) break;
				f._childForm = null;
			}
		}

		private void CloseAllPopups(Form formToBeActivated)
		{
			Form mainForm = this.GetMainForm();
			if (mainForm != null && mainForm.CanFocus && !mainForm.ContainsFocus)
			{
				this.SetInternalFocusMovement();
				mainForm.Focus();
				this.ResetInternalFocusMovement();
			}

			BasePopupForm f = this;
			bool isFound;
			// Closing climbs the parents until it reaches a popup that is an ancestor of
			// formToBeActivated, or until no popup parent is left. Popups shared with the new form
			// therefore stay open.
			do
			{
				isFound = false;
				bool post = f.AlwaysPostChanges;
				f.ClosePopupInt(null, post, null);
				f = f.GetParentForm() as BasePopupForm;
				if (f != null)
				{
					f._childForm = null;

					for (BasePopupForm g = formToBeActivated as BasePopupForm; g != null; g = g.GetParentForm() as BasePopupForm)
					{
						// Now we reach 'formToBeActivated' that is a child form of 'f'.
						if (f == g)
						{
							isFound = true;
							break;
						}
					}
				}
				else
				{
					isFound = true;
				}
			} while (isFound == false);

			if (formToBeActivated != null)
			{
				if (f == null)
				{
					this.ActivateMainForm(true);
				}
				else
				{
					f.ActivateForm();
				}
			}
		}

		// formToBeHidden - if not null, its internal focus movement flag is set
		//					while 'this' is being hidden.
		private void ClosePopupInt(Element clickedElement, bool doPost, BasePopupForm formToBeHidden)
		{
			// ClosingUp guards against re-entry. Hiding the form raises OnVisibleChanged and may
			// deactivate it, and both can lead back into a close.
			if (!this.ClosingUp)
			{
				// prevent from re-entering this method
				this.ClosingUp = true;
				
				// Children close first, innermost last opened, each with its own
				// AlwaysPostChanges. A parent is therefore never hidden while a child is still
				// shown.
				if (_childForm != null)
				{
					_childForm.ClosePopupInt(null, _childForm.AlwaysPostChanges, null);
					_childForm = null;
				}

				// remove the message filter if this form is on top
				if (_topForm == this)
				{
					DetachMessageFilter();
				}

				// While a non-focusable parent is named, its InternalFocusMovement is held set
				// during the hide, so the focus shift is treated as internal.
				if (formToBeHidden == null)
				{
					this.Visible = false;
				}
				else
				{
					formToBeHidden.SetInternalFocusMovement();
					this.Visible = false;
					formToBeHidden.ResetInternalFocusMovement();
				}

				if (doPost)
				{
					this.OnPostChanges(clickedElement);
				}
				else
				{
					this.OnCancelChanges();
				}

				// The popup form is destroyed only if the drop-down did not reopen while the
				// changes were posted or canceled.
				if (!_ownerDropDown.IsDroppedDown)
				{
					_xView.Element = null;
					_ownerDropDown.DestroyPopupForm();
				}
				
				this.ClosingUp = false;
			}
		}

		internal void ItemClicked(Element clickedElement)
		{
			this.ItemClicked(clickedElement, 
				clickedElement != null || this.AlwaysPostChanges, false);
		}

		internal void ItemClicked(Element clickedElement, bool doPost, bool forceToCloseThis)
		{
			// this form shouldn't be hidden due to the click (or an item's Click handler is running)
			if (!forceToCloseThis && (this.NoHideOnItemClick || this.KeepAlive))
			{
				return;
			}

			Form mainForm = this.GetMainForm();
			// Focus goes back to the main form before any popup hides, so Windows does not pick an
			// unrelated window to activate.
			if (mainForm != null && mainForm.CanFocus && !mainForm.ContainsFocus)
			{
				this.SetInternalFocusMovement();
				mainForm.Focus();
				this.ResetInternalFocusMovement();
			}

			BasePopupForm form = this;
			while (true)
			{
				form.ClosePopupInt(clickedElement, doPost, null);

				// Only the clicked popup gets the caller's doPost and element. Each parent then
				// uses its own AlwaysPostChanges with no element.
				clickedElement = null;

				form = form.GetParentForm() as BasePopupForm;
				if (form == null) break;
				form._childForm = null;
				doPost = form.AlwaysPostChanges;
				// A parent marked NoHideOnItemClick stays open and is the one reactivated below.
				if (form.NoHideOnItemClick) break;
			}

			if (form == null)
			{
				this.ActivateMainForm(true);
			}
			else
			{
				form.ActivateForm();
			}
		}

		internal void CutOffCorners()
		{
			this.UpdateBounds();

			// round corners
			if (this.RoundedCorners)
			{
				int width = this.Width;
				int height = this.Height;

				// The region is rebuilt only when the size changes, since Region holds a native
				// handle.
				if (width != _lastRegionWidth || height != _lastRegionHeight)
				{
					_lastRegionWidth = width;
					_lastRegionHeight = height;
					this.Region = FormUtil.CreatePopupRegion(width, height);
				}
			}
		}
		
		/// <summary>
		/// InternalFocusMovement is set on this form and every popup ancestor. Forms that already
		/// had it set are recorded, so the matching reset leaves them as they were. The two calls
		/// must always be used as a pair.
		/// </summary>
		private void SetInternalFocusMovement()
		{
			_formsWithIFC = new ArrayList();
			
			BasePopupForm f = this;
			do
			{
				if (f.InternalFocusMovement)
				{
					_formsWithIFC.Add(f);
				}
				else
				{
					f.InternalFocusMovement = true;
				}
				f = f.GetParentForm() as BasePopupForm;
			} while (f != null);
		}
		
		private void ResetInternalFocusMovement()
		{
			BasePopupForm f = this;
			do
			{
				// Forms may be disposed by the focus change that happened between set and reset,
				// so they are not touched then.
				if (!_formsWithIFC.Contains(f))
				{
					if (!f.IsDisposed)
					{
						f.InternalFocusMovement = false;
					}
				}
				f = f.GetParentForm() as BasePopupForm;
			} while (f != null);

			_formsWithIFC = null;
		}

		private void ActivateForm()
		{
			this.AttachMessageFilter();

			this.BringToFront();

			this.ActivateMainForm(false);

			if (this.Focusable && _xView.CanFocus && !_xView.ContainsFocus)
			{
				this.SetInternalFocusMovement();
				_xView.Focus();
				this.ResetInternalFocusMovement();
			}
		}

		private void ActivateMainForm(bool doFocus)
		{
			Form mainForm = this.GetMainForm();
			if (mainForm != null)
			{
				// activate? (send WM_NCACTIVATE message)
				if (Form.ActiveForm != mainForm)
				{
					Win32.SendMessage(mainForm.Handle, 0x00000086 /* WM_NCACTIVATE */, (IntPtr)1, IntPtr.Zero);
				}

				// focus?
				if (doFocus && mainForm.CanFocus && !mainForm.ContainsFocus)
				{
					this.SetInternalFocusMovement();
					mainForm.Focus();
					this.ResetInternalFocusMovement();
				}

				// invalidate?
				if (mainForm.AllowTransparency)
				{
					mainForm.Invalidate();
				}
			}
		}

		internal Form GetMainForm()
		{
			Form parentForm = this.GetParentForm();
			while (parentForm is BasePopupForm)
			{
				parentForm = ((BasePopupForm)parentForm).GetParentForm();
			}
			return parentForm;
		}

		// looking up to the hierarchy, (i.e. first call myPopupForm.GetFocusableForm()),
		// first reachable form that is focusable or not a popup form will be returned
		internal Form GetFocusableForm()
		{
			// The search starts at this form itself.
			Form parentForm = this;
			do
			{
				BasePopupForm popupParentForm = parentForm as BasePopupForm;
				if (popupParentForm == null || popupParentForm.Focusable)
				{
					return parentForm;
				}
				parentForm = popupParentForm.GetParentForm();
			} while (parentForm != null);
			return null;
		}

		internal Form GetParentForm()
		{
			Control hostCtrl = this.GetHostControl();
			if (hostCtrl == null)
			{
				return null;
			}
			else
			{
				return hostCtrl.FindForm();
			}
		}

		private void AttachMessageFilter()
		{
			System.Windows.Forms.Application.AddMessageFilter(this);
			_topForm = this;
		}

		private void DetachMessageFilter()
		{
			System.Windows.Forms.Application.RemoveMessageFilter(this);
			_topForm = null;
		}

		/// <summary>
		/// Only the top popup has this filter installed. It always returns false, so every message
		/// is still dispatched as usual.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if (this.IsDisposed) return false;

			bool closingUp = false;
			switch (m.Msg)
			{
				// WM_PAINT
				case 0x0000000F:
					// Painting is used as a regular hook to notice that focus has left this popup
					// chain, for example by Alt+Tab, when no deactivation arrives. On Mono no window
					// having the focus tells nothing: with no window manager (xvfb-run) no form is
					// ever active.
					Form focusableForm = this.GetFocusableForm();
					IntPtr hFocus = Win32.GetFocus();
					
					if ((focusableForm == null || !Win32.IsChild(focusableForm.Handle, hFocus))
						&& !(Win32.IsMono && hFocus == IntPtr.Zero))
					{
						this.ClosePopupIfOtherWindowHasFocus(hFocus);
					}
					break;

				// WM_LBUTTONDOWN
				case 0x00000201:
				// WM_LBUTTONDBLCLK
				case 0x00000203:
				// WM_RBUTTONDOWN
				case 0x00000204:
				// WM_NCLBUTTONDOWN
				case 0x000000A1:
				// WM_NCLBUTTONDBLCLK
				case 0x000000A3:
					// A click on another application's window closes the popups there and then, so
					// the topmost check below is skipped.
					closingUp = this.ClosePopupIfOtherWindowHasFocus(m.HWnd);
					if (!closingUp)
					{
						IntPtr root = Win32.GetAncestor(m.HWnd, 2 /* GA_ROOT */);
						// Mono keeps no extended style that CreateParams sets: a popup's is read there.
						BasePopupForm rootPopup = Win32.IsMono ? Control.FromHandle(root) as BasePopupForm : null;
						int winStyle = rootPopup != null ? rootPopup.CreateParams.ExStyle : Win32.GetWindowLong(root, -20 /* GWL_EXSTYLE */);
						// A click is left alone only when its root window is topmost and has the
						// 0x80 extended-style bit that CreateParams sets on every popup. A click
						// anywhere else closes the whole chain.
						if (       (winStyle & unchecked((int)0x00000008 /* WS_EX_TOPMOST */)) != unchecked((int)0x00000008 /* WS_EX_TOPMOST */)
								|| (winStyle & FLAG_NoCancelOnEscape)    != FLAG_NoCancelOnEscape)
						{
							this.CloseAllPopups();
							closingUp = true;
						}
					}
					break;

				default:
					break;
			}

			// A DialogResult set by derived code is turned into a forced close: OK or Yes posts,
			// anything else cancels. This is skipped if the click already closed the chain.
			if (!closingUp && this.DialogResult != DialogResult.None)
			{
				this.ItemClicked(null, this.DialogResult == DialogResult.OK || this.DialogResult == DialogResult.Yes, true);
			}
			
			return false;
		}		
	
		/// <summary>
		/// Closes every popup and returns true when <paramref name="hWnd"/> (the window with the
		/// focus, or the one clicked) is no window of this application; a window of ours is left
		/// to the caller's own checks. While an item's context menu is open nothing closes.
		/// </summary>
		private bool ClosePopupIfOtherWindowHasFocus(IntPtr hWnd)
		{
			if (InContextMenu || (hWnd != IntPtr.Zero && Control.FromChildHandle(hWnd) != null))
				return false;
			CloseAllPopups();
			return true;
		}
	}

	/// <summary>
	/// The view of a popup form: it shows the drop-down pane and does not take the focus on a click
	/// (the popup's owner keeps it unless the popup is focusable).
	/// </summary>
	internal class PopupXView : XView
	{
		public PopupXView()
		{
			SetStyle(ControlStyles.Selectable, false);
		}
	}
}
