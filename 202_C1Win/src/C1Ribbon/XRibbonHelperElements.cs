/*
 * Provides helper elements that ribbon items are built from: a caption text element that can draw
 * glowing text, two hit-testable row panels that route hover and mouse input to an owning ribbon
 * element, a repeat button, and a sizable single-line text box backed by a custom native TextBox.
 * Most of them implement IRibbonAccessibleElement, create their ElementAccessibleObject lazily
 * and, where they have an owner, borrow its name, value or state. The text box element and its
 * inner AeroTextBox reach each other through the control's Tag and the element's Control property.
 * The inner box paints itself in aero mode and diverts clipboard messages to a numeric-box owner.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Design;
using System.Security.Permissions;

using C1.Util.Win;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Static text whose accessible name, value and state come from its owner, which must implement
	/// IRibbonAccessibleElement. The reported state adds ReadOnly to the owner's.
	/// </summary>
	internal class AeroTextElement : TextElement, IRibbonAccessibleElement
	{
		internal AeroTextElement(object owner)
		{
			_owner = owner;
		}

		#region IRibbonAccessibleElement

		Element IRibbonAccessibleElement.Element
		{
			get { return this; }
		}

		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
					_accObject = new ElementAccessibleObject(this);
				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get { return AccessibleRole.StaticText; }
		}
		string IRibbonAccessibleElement.Name
		{
			get { return ((IRibbonAccessibleElement)_owner).Name; }
		}
		string IRibbonAccessibleElement.Value
		{
			get { return ((IRibbonAccessibleElement)_owner).Value; }
			set { }
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get { return ((IRibbonAccessibleElement)_owner).State | AccessibleStates.ReadOnly; }
		}

		ArrayList IRibbonAccessibleElement.Children
		{
			get { return null; }
		}
		string IRibbonAccessibleElement.DefaultAction
		{
			get { return string.Empty; }
		}
		void IRibbonAccessibleElement.DoDefaultAction()
		{
		}
		void IRibbonAccessibleElement.Focus()
		{
		}
		#endregion

		#region ** properties
		internal bool AeroMode
		{
			get { return _aeroMode; }
			set { _aeroMode = value; }
		}

		internal bool Glowing
		{
			get { return _glowing; }
			set { _glowing = value; }
		}
		#endregion

		#region ** overrides
		public override void RenderContent(Graphics g, Rectangle r)
		{
			// Normal rendering is used unless aero mode is on and visual styles are supported.
			if (!_aeroMode || !VisualStyleRenderer.IsSupported)
			{
				base.RenderContent(g, r);
				return;
			}

			// Hot-key prefixes are removed before drawing, and text that is empty afterwards draws
			// nothing.
			string s = Util.RemoveHotKeyPrefix(Text);
			if (s.Length > 0)
			{
				Style cs = Style;
				XRibbon xRibbon = (XRibbon)GetParentOfType(typeof(XRibbon));

				// The alignment code passed to DrawGlowingCaption is 1 for Near, 0 for Center and
				// 2 for Far, and stays 1 when the style is null or the text glows. Glowing text
				// ignores alignment and gets a rectangle grown 4 pixels on each side and 2 at top
				// and bottom, so 100 by 20 becomes 108 by 24. Right-to-left comes from the parent
				// XRibbon and is false when there is none.
				int sf = 1;
				if (_glowing)
					r.Inflate(4, 2);
				else if (cs != null)
				{
					if (cs.HorizontalAlignment == Alignment.Near)
						sf = 1;
					else if (cs.HorizontalAlignment == Alignment.Center)
						sf = 0;
					else if (cs.HorizontalAlignment == Alignment.Far)
						sf = 2;
				}

				Util.DrawGlowingCaption(g, s, GetFont(this), r, sf, GetForeColor(this), _glowing, xRibbon != null ? xRibbon.Rtl : false);
			}
		}
		#endregion

		#region ** fields
		private object _owner;
		private ElementAccessibleObject _accObject;
		private bool _aeroMode;
		private bool _glowing;
		#endregion
	}

	/// <summary>
	/// Row panel that asks its owner to redraw the background each time its hot state changes.
	/// </summary>
	internal class HitTestableOuterPanel : RowPanel
	{
		internal HitTestableOuterPanel(XRibbonElement owner)
		{
			_owner = owner;
			HitTestable = true;
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			// The XOR compares the current hot state with the Hot bit of oldFlags. Entering and
			// leaving each trigger one update, and other state changes trigger none.
			if ((IsHot ^ (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))) // IsHot changed
			{
				_owner.UpdateBackground(true);
			}
		}

		#region ** fields
		XRibbonElement _owner;
		#endregion
	}

	/// <summary>
	/// Row panel that hands mouse presses to its owner instead of the base handling. Left down goes
	/// to HandleMouseDown, right down to PrepareRightClick and right up to PerformRightClick.
	/// </summary>
	internal class HitTestableTextPanel : RowPanel
	{
		internal HitTestableTextPanel(XRibbonElement owner)
		{
			_owner = owner;
			HitTestable = true;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_owner.HandleMouseDown();
			}
			else if (e.Button == MouseButtons.Right)
			{
				_owner.PrepareRightClick(e);
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				_owner.PerformRightClick(e);
			}
		}

		#region ** fields
		XRibbonElement _owner;
		#endregion
	}

	/// <summary>
	/// repeat button element for RibbonButton
	/// </summary>
	internal class RibbonRepeatButtonElement : RepeatButtonElement, IRibbonAccessibleElement
	{
		public event MouseEventHandler MouseUp;

		#region ** object model
		internal RibbonRepeatButtonElement(XRibbonElement owner, string name) : base()
		{
			_owner = owner;
			_name = name;
		}
		#endregion

		#region IRibbonAccessibleElement

		Element IRibbonAccessibleElement.Element
		{
			get { return this; }
		}

		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
					_accObject = new ElementAccessibleObject(this);

				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get { return AccessibleRole.PushButton; }
		}

		string IRibbonAccessibleElement.Name
		{
			get { return _name; }
		}

		string IRibbonAccessibleElement.Value
		{
			get { return string.Empty; }
			set { }
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get { return ((IRibbonAccessibleElement)_owner).State; }
		}
		ArrayList IRibbonAccessibleElement.Children
		{
			get { return null; }
		}
		string IRibbonAccessibleElement.DefaultAction
		{
			get { return "Press"; }
		}
		void IRibbonAccessibleElement.DoDefaultAction()
		{
			// The accessible action calls base.OnClick directly, bypassing the mouse checks in the
			// OnClick override. It runs when the button is enabled and either visible or its owner
			// is auto-hidden.
			if (IsEnabled && (IsVisible || _owner.AutoHidden))
				base.OnClick();
		}
		void IRibbonAccessibleElement.Focus()
		{
			// Do nothing here.
		}
		#endregion

		#region ** overrides
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_owner.CheckFocus();
			}

			// _inMouseDown is true only while base.OnMouseDown runs. A click raised from inside
			// that handling therefore passes the gate in OnClick even when the element is not
			// marked pressed.
			_inMouseDown = true;
			base.OnMouseDown(e);
			_inMouseDown = false;

			if (e.Button == MouseButtons.Right)
			{
				_owner.PrepareRightClick(e);
			}
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// The public MouseUp event is raised only for the left button, after the base
			// handling, while a right release completes the owner's right click.
			if (e.Button == MouseButtons.Left)
			{
				if (MouseUp != null)
					MouseUp(this, e);
			}
			else if (e.Button == MouseButtons.Right)
			{
				_owner.PerformRightClick(e);
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (e.Button == MouseButtons.Left)
			{
				// While the left button is held, hot and pressed follow whether the pointer is
				// over the button.
				IsHot = IsPressed = RibbonUtil.IsElementHot(this);
			}
		}

		protected override void OnClick()
		{
			// A click counts only during the press or while pressed, and then only if the left
			// button is physically down and the pointer is over the button. A click arriving after
			// the pointer left or the button was released just clears the pressed state.
			if (_inMouseDown || IsPressed)
			{
				if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && RibbonUtil.IsElementHot(this))
				{
					base.OnClick();
				}
				else
				{
					IsPressed = false;
				}
			}
		}
		#endregion

		#region ** fields
		private XRibbonElement _owner;
		private string _name;
		private ElementAccessibleObject _accObject;
		private bool _inMouseDown;
		#endregion
	}

	internal class SizableTextBoxElement : TextBoxElement, IRibbonAccessibleElement
	{
		#region ** object model
		#region ** constructor
		/// <summary>
		/// The hosted box is single-line, limited to 250 characters and kept out of the tab order.
		/// Control is an AeroTextBox because CreateTextBoxControl creates one.
		/// </summary>
		internal SizableTextBoxElement(ITextBoxHolder owner)
		{
			_owner = owner;
			TextBox tb = (TextBox)Control;
			tb.MaxLength = 250;
			tb.Multiline = false;
			tb.AcceptsReturn = false;
			tb.AcceptsTab = false;
			tb.TabStop = false;

			HitTestable = true;
		}
		#endregion
		#endregion

		#region impl
		protected override TextBox CreateTextBoxControl()
		{
			return new AeroTextBox();
		}
		#endregion

		#region IRibbonAccessibleElement

		Element IRibbonAccessibleElement.Element
		{
			get { return this; }
		}

		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
					_accObject = new ElementAccessibleObject(this);

				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get { return AccessibleRole.Text; }
		}

		string IRibbonAccessibleElement.Name
		{
			get { return ((IRibbonAccessibleElement)_owner).Name; }
		}

		string IRibbonAccessibleElement.Value
		{
			get { return ((IRibbonAccessibleElement)_owner).Value; }
			set { ((IRibbonAccessibleElement)_owner).Value = value; }
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get { return ((IRibbonAccessibleElement)_owner).State | AccessibleStates.Focusable; }
		}

		ArrayList IRibbonAccessibleElement.Children
		{
			get { return null; }
		}
		string IRibbonAccessibleElement.DefaultAction
		{
			get { return string.Empty; }
		}
		void IRibbonAccessibleElement.DoDefaultAction()
		{
		}
		void IRibbonAccessibleElement.Focus()
		{
			if (IsEnabled && IsVisible) // check visibility here since the controller will call this method in KeyPoped.
				FocusAndSelectAll();
		}
		#endregion

		#region ** properties
		#region ** Owner
		internal ITextBoxHolder Owner
		{
			get { return _owner; }
		}
		#endregion

		#region ** AeroMode
		internal bool AeroMode
		{
			get
			{
				return ((AeroTextBox)Control).AeroMode;
			}
			set
			{
				((AeroTextBox)Control).AeroMode = value;
			}
		}
		#endregion

		#region ** CueBanner
		internal string CueBanner
		{
			get
			{
				return _cueBanner;
			}
			set
			{
				// With a native handle the banner is sent at once. Otherwise it is marked dirty,
				// and ApplyStyle sends it once a handle exists. AeroTextBox.CreateHandle also
				// marks it dirty, so a recreated handle gets the banner again.
				if (_cueBanner != value)
				{
					_cueBanner = value;

					Control control = Control;
					if (control != null && control.IsHandleCreated)
						Win32.SendMessage(control.Handle, Win32.EM_SETCUEBANNER, IntPtr.Zero, _cueBanner);
					else
						_cueBannerDirty = true;
				}
			}
		}

		internal void SetCueBannerDirty()
		{
			_cueBannerDirty = true;
		}
		#endregion

		#region ** TextAreaWidth
		internal int TextAreaWidth
		{
			get
			{
				return _textAreaWidth;
			}
			set
			{
				// Zero, negative and unchanged widths are ignored. A change marks the element
				// dirty so that Layout recomputes its size.
				if (_textAreaWidth != value && value > 0)
				{
					_textAreaWidth = value;
					SetDirty();
				}
			}
		}
		#endregion

		#region ** ReadOnly
		internal bool ReadOnly
		{
			get
			{
				return _deferredReadOnly;
			}
			set
			{
				// The requested value is stored in _deferredReadOnly and pushed to the TextBox now
				// only when there is no owner or the owner is enabled. While the owner is disabled
				// the box stays read-only, and ApplyStyle applies the stored value once it is
				// enabled again.
				if (_deferredReadOnly != value)
				{
					_deferredReadOnly = value;
					if (_owner == null || ((XRibbonElement)_owner).IsEnabled)
						TextBox.ReadOnly = value;
				}
			}
		}
		#endregion
		#endregion

		#region impl
		internal void SelectAll()
		{
			if (Visible)
				TextBox.SelectAll();
		}

		internal void FocusAndSelectAll()
		{
			if (Visible)
			{
				if (!TextBox.Focused)
					TextBox.Focus();

				TextBox.SelectAll();
			}
		}
		#endregion

		#region overrides
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize) //in this case, TextBoxElement's style has been adjusted to Glyph. must adjust width to 80 in 96 DPI system
				{
					// measure text strings
					Style st = RenderStyle;
					// Height comes from measuring "00000000" in the render style, and width is
					// replaced by the scaled TextAreaWidth. The style's Inflate then grows the box
					// to the element's outer size. With the default of 80 at 96 DPI, the text area
					// is 80 pixels wide before inflation.
					Rectangle box = Rectangle.Empty;
					box.Size = Measure(st, g, _measuringString, -1);
					box.Width = Util.Scale(_textAreaWidth);

					// update our size to account for margins, etc
					box = st.Inflate(box);
					SetSize(box.Size);
				}
				SetDirty(false);
			}
		}

		public override void UpdateControlBounds()
		{
			// The base call may give the control a parent for the first time. When that happens
			// while the owner holds focus, the newly parented control takes keyboard focus.
			bool hadParent = Control.Parent != null;
			base.UpdateControlBounds();
			if (_owner.Focused && !hadParent && Control.Parent != null)
				Control.Focus();
		}

		public override void ApplyStyle()
		{
			TextBox tb = TextBox;
			if (_owner != null && tb != null)
			{
				bool enabled = ((XRibbonElement)_owner).IsEnabled;

				// A focused box that becomes disabled gives up focus. The view's element focus is
				// cleared, and then the view control itself takes focus.
				if (!enabled && tb.Focused)
				{
					XView xv = _owner.RibbonItem.RibbonControl as XView;
					if (xv != null)
					{
						xv.Focus(null);
						xv.Focus();
					}
				}

				// A disabled owner always makes the box read-only, whatever ReadOnly holds.
				tb.ReadOnly = !enabled || _deferredReadOnly;

				// Style colors may carry alpha, but the native box gets them fully opaque.
				tb.ForeColor = Color.FromArgb(255, GetForeColor(this));
				tb.BackColor = Color.FromArgb(255, GetBackColor(this));

				// SettingFont guards against re-entering this step while the font is being
				// assigned.
				if (!SettingFont)
				{
					SettingFont = true;
					tb.Font = GetFont(this);
					SettingFont = false;
				}

				if (_cueBannerDirty && tb.IsHandleCreated)
				{
					Win32.SendMessage(tb.Handle, Win32.EM_SETCUEBANNER, IntPtr.Zero, _cueBanner);
					_cueBannerDirty = false;
				}

				UpdateAlignment();
			}
		}

		public override void OnGotFocus(EventArgs e) { }
		public override void OnLostFocus(EventArgs e) { }

		public override void OnMouseLeave(EventArgs e)
		{
			IsHot = false;
		}
		#endregion

		#region fields
		private ITextBoxHolder _owner;
		private ElementAccessibleObject _accObject;
		private int _textAreaWidth = 80;
		private string _cueBanner = string.Empty;
		private static readonly string _measuringString = "00000000";

		private bool _deferredReadOnly;
		private bool _cueBannerDirty;
		#endregion

		#region private classes

		#region AeroTextBox
		/// <summary>
		/// Native text box that, in aero mode, paints itself through an off-screen bitmap and
		/// invalidates itself after any input that can change the text or selection. It also
		/// reports mouse entry and exit to the ribbon control and diverts clipboard messages for
		/// numeric boxes.
		/// </summary>
		private class AeroTextBox : TextBoxWithTabHandling
		{
			#region properties
			internal bool AeroMode
			{
				get
				{
					return _aeroMode;
				}
				set
				{
					_aeroMode = value;
				}
			}

			private ITextBoxHolder Owner
			{
				get
				{
					// The owner is reached through Tag, which holds the SizableTextBoxElement; any
					// other Tag yields null.
					SizableTextBoxElement elem = Tag as SizableTextBoxElement;
					if (elem == null)
						return null;
					else
						return elem._owner;
				}
			}
			#endregion

			#region impl
			// note: this is a workaround for EN:17951 
			// If the handle is created during ribbon drawing (which is usually the case for us), the underlying dirty flags are keep onto, which will causes a bug in the underlying Graphics.
			// access Graphics.Hdc causes the dirty flags be resetted.
			protected override void CreateHandle()
			{
				RibbonUtil.B(0xf);
				// Handle creation runs under RibbonUtil.RibbonLock, so it cannot overlap other
				// code that holds the same lock.
				lock (RibbonUtil.RibbonLock)
				{
					RibbonUtil.E(0xf);
					base.CreateHandle();
				}
				RibbonUtil.A(0xf);

				// A new handle has no cue banner yet, so the element is told to send it again at
				// its next ApplyStyle.
				SizableTextBoxElement e= Tag as SizableTextBoxElement;
				if (e != null)
					e.SetCueBannerDirty();
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);

				// The native box gets the mouse messages while the pointer is over it, so entry
				// and exit are passed on to the ribbon control.
				XRibbonElement rele = Owner as XRibbonElement;
				if (rele != null)
				{
					IRibbonControl control = rele.RibbonItem.RibbonControl;
					if (control != null)
						control.EnsureMouseEntered();
				}
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);

				XRibbonElement rele = Owner as XRibbonElement;
				if (rele != null)
				{
					IRibbonControl control = rele.RibbonItem.RibbonControl;
					if (control != null)
						control.EnsureMouseLeaved();
				}
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				// In aero mode, input that can move the caret or change the selection invalidates
				// the whole box so that the custom paint redraws it.
				if (_aeroMode)
					Invalidate();
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				if (_aeroMode)
					Invalidate();
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);
				if (_aeroMode && e.Button != MouseButtons.None)
					Invalidate();
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown(e);
				if (_aeroMode)
					Invalidate();
			}

			protected override void OnTextChanged(EventArgs e)
			{
				base.OnTextChanged(e);
				if (_aeroMode)
					Invalidate();
			}

			[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			protected override void WndProc(ref Message m)
			{
				switch (m.Msg)
				{
					case 0xb1:	// EM_SETSEL
						if (_aeroMode)
							Invalidate();
						break;
					case 0x07:	// WM_SETFOCUS:
						WmSetFocus(ref m);
						break;
					case 0x0f:	// WM_PAINT
						if (_aeroMode)
						{
							WmPaint(ref m);
							// In aero mode WmPaint handles painting completely, and base.WndProc
							// is not called.
							return;
						}
						break;
					case 0x302:	// WM_PASTE
						// A clipboard message skips native handling only when its handler returns
						// true, which happens only for a numeric-box owner.
						if (HandlePaste())
							return;
						break;
					case 0x303:	// WM_CLEAR
						if (HandleClear())
							return;
						break;
					case 0x300:	// WM_CUT
						if (HandleCut())
							return;
						break;
					case 0x301:	// WM_COPY
						if (HandleCopy())
							return;
						break;
				}
				base.WndProc(ref m);
			}

			private void WmSetFocus(ref Message m)
			{
				// For this message, WParam is the window that lost focus. If that window is an
				// outside control, and not a form, ribbon, status bar, popup, key-tip sink or
				// another element's text box, it is saved as the ribbon control's PreviousFocus.
				if (m.WParam != IntPtr.Zero)
				{
					Control c = Control.FromHandle(m.WParam);
					if (c != null && (!(c is Form) && !(c is C1Ribbon) && !(c is C1StatusBar) && !(c is BasePopupForm) && !(c is KeyTipEventSink) && !(c is TextBox && (c as TextBox).Tag is Element)))
					{
						ITextBoxHolder h = Owner;
						if (h != null && h.RibbonItem != null)
						{
							IRibbonControl control = h.RibbonItem.RibbonControl;
							if (control != null)
								control.PreviousFocus = c;
						}
					}
				}
			}

			private void WmPaint(ref Message m)
			{
				Rectangle r = this.ClientRectangle;
				// The box draws its client area into a premultiplied 32-bit bitmap through a
				// message that carries the bitmap's device context. The bitmap is then copied onto
				// the window in a single DrawImage, and DefWindowProc completes the paint message.
				Bitmap b = new Bitmap(r.Width, r.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				Graphics drawGraphics = Graphics.FromImage(b);
				IntPtr dGhdc = drawGraphics.GetHdc();
				Win32.SendMessage(Handle, (uint)0x318, dGhdc, (IntPtr)Win32.PRF_CLIENT);
				drawGraphics.ReleaseHdcInternal(dGhdc);
				drawGraphics.Dispose();

				IntPtr hdc = Win32.GetDC(m.HWnd);
				Graphics g = Graphics.FromHdc(hdc);
				g.DrawImage(b, new Point(0, 0));
				g.Dispose();
				Win32.ReleaseDC(m.HWnd, hdc);
				b.Dispose();

				Win32.DefWindowProc(m.HWnd, m.Msg, m.WParam, m.LParam);
			}

			private bool HandlePaste()
			{
				XRibbonNumericBox nb = Owner as XRibbonNumericBox;
				// Paste, clear and cut reach the numeric box only when the box is not read-only.
				// Copy is allowed even when it is read-only.
				if (nb != null && !ReadOnly)
				{
					nb.Paste();
					return true;
				}

				return false;
			}

			private bool HandleClear()
			{
				XRibbonNumericBox nb = Owner as XRibbonNumericBox;
				if (nb != null && !ReadOnly)
				{
					nb.ClearSelection();
					return true;
				}

				return false;
			}

			private bool HandleCut()
			{
				XRibbonNumericBox nb = Owner as XRibbonNumericBox;
				if (nb != null && !ReadOnly)
				{
					// Cut is a copy followed by clearing the selection.
					nb.CopySelection();
					nb.ClearSelection();
					return true;
				}

				return false;
			}

            private bool HandleCopy()
			{
				XRibbonNumericBox nb = Owner as XRibbonNumericBox;
				if (nb != null)
				{
					nb.CopySelection();
					return true;
				}

				return false;
			}
			#endregion

			#region fields
			private bool _aeroMode;
			#endregion
		}
		#endregion

		#endregion
	}
}
