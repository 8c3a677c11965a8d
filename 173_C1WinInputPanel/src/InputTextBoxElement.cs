/*
 * Text box element owned by an input element. Its TextBox subclass intercepts context menu, paste,
 * clear, cut and copy messages and, when the owner is a numeric box, performs them through that
 * box instead of the native edit; messages not handled go to the base WndProc. ReadOnly is stored
 * and pushed to the control only while the owner is enabled, and ApplyStyle combines it with the
 * enabled state. Focus, mouse and state changes keep the Hot flag in step and notify an owning
 * XInputTextBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using static C1.Util.Win.Win32;
using System.ComponentModel;

namespace C1.Win.InputPanel
{
	internal class InputTextBoxElement : TextBoxElement
	{
		private XInputElement _owner;
		/// <summary>
		/// Layout measures this fixed string, not the current text, so the auto size does not
		/// follow the typed content.
		/// </summary>
		private static readonly string _measuringString = "00000000";
		
		internal InputTextBoxElement(XInputElement owner)
		{
			_owner = owner;
			this.HitTestable = true;
		}
		protected override TextBox CreateTextBoxControl()
		{
			return new TextBoxWithTabHandlingAndCustomCopyPaste();
		}
		private class TextBoxWithTabHandlingAndCustomCopyPaste : TextBoxWithTabHandling
		{
			private XInputElement Owner
			{
				get
				{
					// The owner is reached through the control's Tag; any Tag that is not an
					// InputTextBoxElement yields null and every handler falls back to default
					// processing.
					InputTextBoxElement ele = Tag as InputTextBoxElement;
					if (ele == null) return null;
					return ele._owner;
				}
			}
			private bool HandleContextMenu(uint xy)
			{
				XInputElement ei = Owner;
				if (ei != null)
				{
					var ic = ei.InputComponent;
					GaldaZoPanel inputPanel = ic.InputPanel;
					if (inputPanel != null)
					{
						// WM_CONTEXTMENU packs signed screen coordinates into LParam; casting each
						// 16-bit half to short keeps negatives, e.g. low word 0xFFFF gives x = -1,
						// the value sent for a keyboard-invoked menu.
						int x = (short)(xy & 0xffff);
						int y = (short)(xy >> 16);
						return inputPanel.HandleContextMenu(ic, x, y);
					}
				}
				return false;
			}
			private bool HandlePaste()
			{
				XInputNumericBox xinb = Owner as XInputNumericBox;
				// Paste, clear and cut change the text, so they are handled only for a numeric box
				// that is not read-only; copy is handled for any numeric box.
				if (xinb != null && !xinb.ReadOnly)
				{
					xinb.Paste();
					return true;
				}
				return false;
			}
			private bool HandleClear()
			{
				XInputNumericBox xinb = Owner as XInputNumericBox;
				if (xinb != null && !xinb.ReadOnly)
				{
					xinb.ClearSelection();
					return true;
				}
				return false;
			}
			private bool HandleCut()
			{
				XInputNumericBox xinb = Owner as XInputNumericBox;
				if (xinb != null && !xinb.ReadOnly)
				{
					xinb.CopySelection();
					xinb.ClearSelection();
					return true;
				}
				return false;
			}
			private bool HandleCopy()
			{
				XInputNumericBox xinb = Owner as XInputNumericBox;
				if (xinb != null)
				{
					xinb.CopySelection();
					return true;
				}
				return false;
			}
			protected override void WndProc(ref Message m) 
			{
				switch (m.Msg)
				{
					// Returning skips base.WndProc, so a handled message never reaches the native
					// edit; a false result falls through to default processing.
					case (int)Msgs.WM_CONTEXTMENU:
						if (HandleContextMenu((uint)m.LParam))
							return;
						break;
					case (int)Msgs.WM_PASTE:
						if (HandlePaste())
							return;
						break;
					case (int)Msgs.WM_CLEAR:
						if (HandleClear())
							return;
						break;
					case (int)Msgs.WM_CUT:
						if (HandleCut())
							return;
						break;
					case (int)Msgs.WM_COPY:
						if (HandleCopy())
							return;
						break;
				}
				base.WndProc(ref m);
			}
		}
		string _cueBanner = string.Empty;
		internal string CueBanner
		{
			get { return _cueBanner; }
			set
			{
				// Null is turned into an empty string so the comparison and the value passed to
				// the control never see null.
				if (value == null) value = string.Empty;
				if (_cueBanner != value)
				{
					_cueBanner = value;
					TextBoxWithTabHandling ei = Control as TextBoxWithTabHandling;
					if (ei != null)
					{
						ei.CueBanner = CueBanner;
					}
				}
			}
		}
		bool _deferredReadOnly;
		internal bool ReadOnly
		{
			get 
			{ 
				return _deferredReadOnly; 
			}
			set 
			{
				// While the owner is disabled the new value is only stored; ApplyStyle later
				// applies it together with the enabled state.
				if (_deferredReadOnly != value)
				{
					_deferredReadOnly = value;
					if (_owner == null || _owner.IsEnabled)
					{
						TextBox.ReadOnly = value;
					}
				}
			}
		}
		internal void SelectAll()
		{
			// Selection is skipped when the element is not visible.
			if (Visible)
			{
				TextBox.SelectAll();
			}
		}
		internal void FocusAndSelectAll()
		{
			if (Visible)
			{
				if (!TextBox.Focused)
				{
					TextBox.Focus();
				}
				TextBox.SelectAll();
			}
		}

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize)
				{
					Style style = RenderStyle;
					Rectangle r = System.Drawing.Rectangle.Empty;
					// The measuring string is sized with the render style, then grown by the
					// style's Inflate before it becomes the element size.
					r.Size = Measure(style, g, _measuringString, -1);
					r = style.Inflate(r);
					SetSize(r.Size);
				}
				// Clearing the dirty flag makes later layouts skip measuring until the element is
				// marked dirty again.
				SetDirty(false);
			}
		}

		public override void UpdateControlBounds()
		{
			// init is true when the control already had a parent, so focus is handed over only on
			// the update that first parents it while the owner is focused.
			bool init = Control.Parent != null;
			base.UpdateControlBounds();
			if (_owner.Focused && !init && Control.Parent != null)
			{
				Control.Focus();
			}
		}
		public override void ApplyStyle()
		{
			TextBox ctl = TextBox;
			if (_owner != null && ctl != null)
			{
				bool enabled = _owner.IsEnabled;
				if (!enabled && ctl.Focused)
				{
					// in case this item had focus, focus must be redirected
					GaldaZoPanel ip = _owner.InputComponent.InputPanel;
					if (ip != null)
					{
						ip.Focus(null);
						bool save = ip.HandleElementFocus;
						ip.HandleElementFocus = false;
						ip.Focus();
						ip.HandleElementFocus = save;
					}
				}
				// A disabled owner always makes the box read-only; otherwise the stored ReadOnly
				// value applies.
				ctl.ReadOnly = !enabled || _deferredReadOnly;
				// Alpha is forced to 255 because a TextBox does not accept a transparent back
				// color.
				ctl.ForeColor = Color.FromArgb(255, Element.GetForeColor(this, false));
				ctl.BackColor = Color.FromArgb(255, Element.GetBackColor(this));
				ctl.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
				// SettingFont stops re-entry while the font is being assigned.
				if (!SettingFont)
				{
					SettingFont = true;
					ctl.Font = Element.GetFont(this);
					SettingFont = false;
				}
				UpdateAlignment();
			}
		}
		public override void OnGotFocus(EventArgs e)
		{
			// The element is repainted only when the Hot flag actually changed and the style
			// defines a hot look.
			if (!IsHot && SetFlags(ElementFlags.Hot, true) && Style != null && Style.Hot != null)
			{
				this.Invalidate();
			}
			base.OnGotFocus(e);
		}
		public override void OnLostFocus(EventArgs e)
		{
			// Losing focus clears both the hot and the pressed state.
			this.IsHot = this.IsPressed = false;
		}
		public override void OnMouseEnter(EventArgs e)
		{
			this.IsHot = true;
		}
		public override void OnMouseLeave(EventArgs e)
		{
			this.IsHot = false;
		}
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// ForeColor and BackColor are also set in ApplyStyle
			if (Enabled != ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
			{
				Invalidate();
			}
			// Hot changes are reported only when the owner is an XInputTextBox.
			if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
			{
				XInputTextBox xib = _owner as XInputTextBox;
				if (xib != null)
				{
					xib.OnHotChanged();
				}
			}
		}
	}
}
