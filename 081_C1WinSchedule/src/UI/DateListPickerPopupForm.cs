/*
 * A borderless tool window that shows a DateListPicker's drop-down pane inside an XView, centred
 * over the picker's text and kept on screen. OpenPopup closes any popup registered in the static
 * _topForm, shows this one and installs it as an application message filter. PreFilterMessage then
 * watches focus and mouse clicks and closes the popup when they go elsewhere. ClosePopupInt is the
 * shared hiding step: it removes the filter, hides the form and restores the parent's TopMost
 * flag. The Freeze flag is raised around closing so that a deactivation triggered by hiding does
 * not run closing logic again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Util.Win;
using C1.Framework;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI{

	partial class DateListPickerPopupForm : Form, IMessageFilter{
		#region private fields
		DateListPicker		_ownerDropDown;
		Form				_topMostParentForm;
		XView				_xView;
		bool				_freeze;
		
		/// <summary>
		/// Records the popup that currently owns the message filter; one field is shared by every
		/// instance.
		/// </summary>
		static DateListPickerPopupForm _topForm;
		#endregion

		#region ctor and such
		public DateListPickerPopupForm(DateListPicker ownerMonthPicker) : base() {
			_ownerDropDown = ownerMonthPicker;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			// Opaque together with the OnPaint override means the form draws its own frame and
			// skips background erasing.
			SetStyle(ControlStyles.Opaque, true);

			KeyPreview = true;
			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;

			_xView = new DateListPickerPopupXView(this);
			_xView.BorderStyle = BorderStyle.None;
			_xView.Cursor = Cursors.Default;
			_xView.ScrollBars = ScrollBars.None;
			// The popup shows the owner's own pane instance, which is why Dispose detaches it
			// again instead of disposing it.
			_xView.Element = _ownerDropDown.DropDownPane;
			_xView.Dock = DockStyle.None;
			_xView.Anchor = AnchorStyles.Left | AnchorStyles.Top;
			if(_ownerDropDown.HostControl is XView){
				XView owner = (XView)_ownerDropDown.HostControl;
				_xView.TextRenderingHint = owner.TextRenderingHint;
				_xView.Font = owner.Font;
			}
			Controls.Add(_xView);
		}
		#endregion

		#region properties, fields
		internal DateListPicker OwnerDropDown{ get{return _ownerDropDown;} }

		bool Freeze{
			get{return _freeze;}
			set{_freeze = value;}
		}
		#endregion

		#region overrides
		protected override void Dispose(bool disposing){
			if(disposing){
				// Removes the message filter and clears the static top-form reference, so a
				// disposed form is never asked to close later popups.
				if(_topForm == this){
					DetachMessageFilter();
				}
				if(_xView != null && _xView.Element != null){
					_xView.Element = null;
				}
			}
			base.Dispose(disposing);
		}
		
		protected void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds){
			// The 4 extra pixels make room for the 2-pixel frame on each side drawn by OnPaint.
			width += 4;
			height += 4;
			Rectangle screenBounds = Screen.FromControl(_ownerDropDown.HostControl).Bounds;
			if(width < ownerBounds.Width){
				width = ownerBounds.Width;
			}
			// Centres the popup on the owner both ways. For owner bounds X=100, Y=200, 120x20 and
			// an 80x150 pane, the width grows 84→120 and the height becomes 154, so x = 100 and y
			// = 200 - 77 + 10 = 133. The screen clamps below then apply.
			x = ownerBounds.X - (width - ownerBounds.Width)/2;
			y = ownerBounds.Top - height/2 + ownerBounds.Height/2;
			
			if(x < screenBounds.Left){
				x = screenBounds.Left;
			}
			else if(x+width > screenBounds.Right){
				x = screenBounds.Right-width;
			}
			
			if(y < screenBounds.Top){
				y = screenBounds.Top;
			}
			else if(y+height > screenBounds.Bottom){
				y = screenBounds.Bottom-height;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e){
			base.OnKeyDown(e);
			if(!e.Handled){
				// F4 or Alt+Up closes the list from the keyboard; keys already handled by the base
				// are left alone.
				if(e.KeyData == Keys.F4 || (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up)){
					e.Handled = true;
					ClosePopup();
				}
			}
		}

		internal static bool IsWinXPOrBetter{
			get{
				Version os = Environment.OSVersion.Version;
				return (os.Major > 5) || (os.Major == 5 && os.Minor >= 1 && os.MajorRevision >= 1);
			}
		}

		protected override CreateParams CreateParams{
			get{
				CreateParams pr = base.CreateParams;
				pr.ClassStyle |= 0x0800; // CS_SAVEBITS: add Save bits style for the popup window

				if(IsWinXPOrBetter){
					pr.ClassStyle |= 0x00020000; // CS_DROPSHADOW: add drop shadow effect
				}

				pr.Style |= unchecked((int)0x04000000L);	//add WS_CLIPSIBLINGS: excludes the area occupied by sibling windows when drawing occurs
				pr.ExStyle |= 0x00000080;					//add WS_EX_TOOLWINDOW
				return pr;
			}
		}
		
		protected override void CreateHandle(){
			base.CreateHandle();
			// A zero handle as parent makes the popup a top-level window. The focus message then
			// goes straight to default window processing.
			Win32.SetParent(this.Handle, (IntPtr) 0);
			Message m = Message.Create(this.Handle, Win32.WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
			DefWndProc(ref m);
		}
		
		protected override void OnPaint(PaintEventArgs e){
			base.OnPaint(e);
			Rectangle r = ClientRectangle;
			int left = r.X, top = r.Y, right = r.X + r.Width - 1, bottom = r.Y + r.Height - 1;
			Graphics g = e.Graphics;
			// window background
			Pen pen = SystemPens.Window;
			// The window-coloured rectangle fills the 1-pixel ring between the dark outer edge and
			// the XView, which starts at offset 2.
			g.DrawRectangle(pen, left + 1, top + 1, right - left - 2, bottom - top - 2);
			// 3D border exterior
			pen = SystemPens.ControlLight;
			g.DrawRectangle(pen, left, top, 1, 1);
			g.DrawRectangle(pen, right - 1, top, 1, 1);
			g.DrawRectangle(pen, left, bottom - 1, 1, 1);
			g.DrawRectangle(pen, right - 1, bottom - 1, 1, 1);
			// 3D exterior
			pen = SystemPens.ControlDarkDark;
			g.DrawRectangle(pen, left, top, right - left, bottom - top);
		}

		protected override void OnVisibleChanged(EventArgs e){
			base.OnVisibleChanged(e);
			if(!Visible){
				// Hiding for any reason lets the picker release the pressed state of its text
				// element.
				_ownerDropDown.OnCloseUp();
			}
			else{
				XView ownerXView = _ownerDropDown.HostControl as XView;
				Rectangle targetBounds = ownerXView.GetBounds(_ownerDropDown.ContentElement);
				targetBounds = ownerXView.RectangleToScreen(targetBounds);
				Element element = _xView.Element;
				using(Graphics g = _xView.CreateGraphics()){
					// The pane is laid out before its size is read, because that size decides the
					// popup bounds.
					element.Layout(g);
				}
				int width = element.Width, height = element.Height;
				int popupLeft = 0, popupTop = 0;
				UpdatePopupLocation(ref popupLeft, ref popupTop, ref width, ref height, targetBounds);
				SetBounds(popupLeft, popupTop, width, height);
				// The XView is inset by 2 pixels on every side, matching the frame drawn in
				// OnPaint.
				_xView.SetBounds(2, 2, width - 4, height - 4);
				_xView.Element.Width = _xView.ClientSize.Width;
				CutOffCorners();
				_xView.CheckHover();
			}
		}
		#endregion

		#region WndProc
		protected override void WndProc(ref Message m){
			switch(m.Msg){
				case 0x001F: // WM_CANCELMODE
					CloseAllPopups();
					break;
				case 0x0112: // WM_SYSCOMMAND
					int sc = m.WParam.ToInt32();
					// SC_CLOSE is passed on to the parent form, and both commands are swallowed
					// here.
					if(sc == 0xf060 || sc == 0xf100){ // SC_CLOSE or SC_KEYMENU
						if(sc == 0xf060){
							Form f = GetParentForm();
							if(f != null){
								Win32.SendMessage(f.Handle, m.Msg, m.WParam, (IntPtr) 0);
							}
						}
						m.Result = (IntPtr) 0; // Skip WM_SYSCOMMAND
						return;
					}
					break;
			}
			base.WndProc (ref m);
			switch(m.Msg){
				case 0x0021: // WM_MOUSEACTIVATE
					// Results are overridden after base processing: clicks never activate the
					// popup, and every point counts as client area.
					m.Result = (IntPtr) 0x03; // MA_NOACTIVATE
					break;
				case 0x0084: // WM_NCHITTEST
					m.Result = (IntPtr) 0x01; // HTCLIENT
					break;
			}
		}
		#endregion

		#region OnDeactivate

		protected override void OnDeactivate(EventArgs e){
			base.OnDeactivate(e);
			// Freeze is set while this class hides the form itself, so that deactivation is
			// ignored.
			if(Freeze){
				return;
			}

			Form formBeingActivated = Form.ActiveForm;
			Form parentForm = GetParentForm();
			// The popup stays open when focus moves to another popup of this type or back to the
			// form that hosts the picker.
			if((formBeingActivated is DateListPickerPopupForm) || formBeingActivated == parentForm){
				return;
			}
			CloseAllPopups();
		}

		#endregion OnDeactivate

		#region ClosePopup

		internal void OpenPopup(){

			Form parentForm = GetParentForm();
			// Without a host form the popup is never shown.
			if(parentForm == null){
				return;
			}
			if(_topForm != null){
				_topForm.CloseAllPopups(parentForm);
			}
			if(parentForm.TopMost){
				_topMostParentForm = parentForm;
				// A topmost parent would cover the popup, so the flag is cleared here and restored
				// by ClosePopupInt.
				parentForm.TopMost = false;
			}
			// Reset because PreFilterMessage treats any other DialogResult as a request to close.
			DialogResult = DialogResult.None;
			Visible = true;
			ActivateForm();
			TopMost = true;
		}

		internal void ClosePopup(){
			Form activeParentForm = GetParentForm();
			if(activeParentForm != null && activeParentForm.CanFocus){
				activeParentForm.Focus();
			}
			bool freeze = Freeze;
			Freeze = true;
			// Unlike ClosePopupWithoutActivation, this variant gives focus back to the parent form
			// and reactivates it afterwards.
			ClosePopupInt();
			Freeze = freeze;
			ActivateMainForm(true);
		}
		
		internal void ClosePopupWithoutActivation(){
			bool freeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = freeze;
		}
		
		private void ClosePopupInt(){
			if(_topForm == this){
				DetachMessageFilter();
			}
			Visible = false;
			// Restores TopMost only while the saved form still has a handle. The reference is then
			// dropped in every case.
			if(_topMostParentForm != null && _topMostParentForm.IsHandleCreated){
				_topMostParentForm.TopMost = true;
			}
			_topMostParentForm = null;
		}
		
		internal void CutOffCorners(){
			UpdateBounds();
			int width = ClientSize.Width - 0;
			int height = ClientSize.Height - 0;
			GraphicsPath path = new GraphicsPath();
			// The outline trims one pixel at the top corners and two at the bottom corners, so the
			// window region follows the frame shape.
			path.AddLines(new Point[]{
										 new Point(0, 1),
										 new Point(1, 0),
										 new Point(width - 1, 0),
										 new Point(width, 1),
										 new Point(width, height - 2),
										 new Point(width - 2, height),
										 new Point(2, height),
										 new Point(0, height - 2),
										 new Point(0, 1)
									 });
			Region = new Region(path);
			path.Dispose();
		}
		#endregion

		#region CloseAllPopups

		internal void CloseAllPopups(){
			bool freeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = freeze;
		}

		private void CloseAllPopups(Form formToBeActivated){
			Form activeParentForm = GetParentForm();
			if(activeParentForm != null && activeParentForm.CanFocus){
				activeParentForm.Focus();
			}
			bool freeze = Freeze;
			Freeze = true;
			ClosePopupInt();
			Freeze = freeze;
			// Focus returns to this popup only when the form passed in is itself a
			// DateListPickerPopupForm.
			if(formToBeActivated != null && formToBeActivated is DateListPickerPopupForm){
				ActivateForm();
			}
		}
		#endregion



		#region Activation routines

		void ActivateForm(){
			AttachMessageFilter();
			BringToFront();
			ActivateMainForm(false);
			if(_xView.CanFocus){
				_xView.Focus();
			}
		}

		void ActivateMainForm(bool doFocus){
			Form formParent = GetParentForm();
			if(formParent != null){
				if(Form.ActiveForm != formParent){
					// Sending WM_NCACTIVATE with 1 keeps the parent's caption looking active while
					// the popup holds the focus.
					Win32.SendMessage(formParent.Handle, Win32.WM_NCACTIVATE, (IntPtr) 0x01, IntPtr.Zero);
				}
				if(doFocus && formParent.CanFocus){
					formParent.Focus();
				}
				// Forms that allow transparency are repainted after the activation change.
				if(formParent.AllowTransparency){
					formParent.Invalidate();
				}
			}
		}
		
		internal Form GetParentForm(){
			Control control = this._ownerDropDown.HostControl;
			return control != null ? control.FindForm() : null;
		}
		#endregion

		#region IMessageFilter interface & related

		void AttachMessageFilter(){
			// The filter sees messages for the whole application thread until DetachMessageFilter
			// removes it.
			Application.AddMessageFilter(this);
			_topForm = this;
		}
		
		void DetachMessageFilter(){
			Application.RemoveMessageFilter(this);
			_topForm = null;
		}
		
		public bool PreFilterMessage(ref Message m){
			bool closePopup = false;
			
			// monitor focus change
			if(m.Msg == 0x000F){ // WM_PAINT
				IntPtr winHandle = Win32.GetFocus();
				// Each paint message is used as a point to check where keyboard focus has gone.
				if(!Win32.IsChild(this.Handle, winHandle)){
					ClosePopupIfOtherWindowHasFocus(winHandle);
				}
			}
				// monitor mouse clicking
			else if(m.Msg == Win32.WM_LBUTTONDOWN || m.Msg == 0x0203 /* WM_LBUTTONDBLCLK */ || m.Msg == Win32.WM_RBUTTONDOWN 
				|| m.Msg == Win32.WM_NCLBUTTONDOWN || m.Msg == 0x00A3 /* WM_NCLBUTTONDBLCLK */){
				// calc the window that receives the message
				closePopup = ClosePopupIfOtherWindowHasFocus(m.HWnd);
				if(!closePopup){
					int style = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, 2u /* GA_ROOT */), -20 /* GWL_EXSTYLE */);
					// A click whose root window does not have both the topmost and the tool-window
					// extended styles closes the popup.
					if((style & 0x00000008) != 0x00000008 /* WS_EX_TOPMOST */ ||
						(style & 0x00000080) != 0x00000080 /* WS_EX_TOOLWINDOW */){
						CloseAllPopups();
						closePopup = true;
					}
				}
			}
			if(!closePopup && this.DialogResult != DialogResult.None){
				Form activeParentForm = GetParentForm();
				if(activeParentForm != null && activeParentForm.CanFocus){
					activeParentForm.Focus();
				}
				bool freeze = Freeze;
				Freeze = true;
				ClosePopupInt();
				Freeze = freeze;
				ActivateForm();
			}
			// Always returns false, so messages are only observed here and still reach their
			// windows.
			return false;
		}
		#endregion
		private class DateListPickerPopupXView : XView{
			DateListPickerPopupForm _form;
			
			public DateListPickerPopupXView(DateListPickerPopupForm form){
				_form = form;
			}
			
			protected override void OnMouseUp(MouseEventArgs e){
				// The list closes before the date is reported, so the picker's handlers run with
				// the popup already hidden.
				_form.OwnerDropDown.IsDroppedDown = false;
				if(CapturedElement is DateElement){
					_form.OwnerDropDown.OnUserChangedCurrentDate(((DateElement)CapturedElement).Date);
					CapturedElement = null;
				}
				base.OnMouseUp (e);
			}
			
			protected override void OnKeyPress(KeyPressEventArgs e){
				base.OnKeyPress (e);
				if(!e.Handled){
					if(e.KeyChar == '\r'){
						_form.OwnerDropDown.IsDroppedDown = false;
						if(HoveredElement is DateElement){
							_form.OwnerDropDown.OnUserChangedCurrentDate(((DateElement)HoveredElement).Date);
						}
						e.Handled = true;
					}
					// Escape closes the list and leaves the current date unchanged.
					if(e.KeyChar == Convert.ToChar(Keys.Escape)){
						_form.OwnerDropDown.IsDroppedDown = false;
						e.Handled = true;
					}
				}
			}
		}
	}
}
