/*
 * Wraps a real WinForms MaskedTextBox as an element: the constructor creates it hidden and
 * borderless, and ApplyStyle pushes the owner's enabled state, colors, font, direction and
 * alignment onto it. A nested control subclass finds this element through its Tag and forwards key
 * events to it. It also sends context-menu requests to the panel. When the parent view handles
 * element focus, that view decides whether Tab, Shift+Tab, Enter and Escape are input keys. The
 * requested read-only value is kept apart from the control's, because a disabled owner forces the
 * control read-only. Hot-state changes are reported to the owner through OnHotChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.InputPanel
{
	// Represents a MaskedTextBox within ControlHostElement.

	internal class InputMaskedTextBoxElement : ControlHostElement
	{
		#region Private class - MaskedTextBoxWithTabHandling

		class MaskedTextBoxWithTabHandling : MaskedTextBox
		{
			/// <summary>
			/// The view decides only for the four navigation keys, and only while it handles
			/// element focus; every other key gets the normal MaskedTextBox answer.
			/// </summary>
			protected override bool IsInputKey(Keys keyData)
			{
				var xview = Parent as XView;
				if (xview != null && xview.HandleElementFocus)
				{
					switch (keyData)
					{
						case Keys.Tab:
						case Keys.Enter:
						case Keys.Escape:
						case Keys.Tab | Keys.Shift:
							return xview.IsInputKey(this, keyData);
					}
				}
				return base.IsInputKey(keyData);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				var xvb = Tag as InputMaskedTextBoxElement;
				if (xvb != null)
					xvb.OnKeyDown(e);

				// This runs after the element has seen the key, so no KeyPress event follows for
				// Tab or Shift+Tab.
				if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
					e.SuppressKeyPress = true;

				base.OnKeyDown(e);
			}

			protected override void OnKeyPress(KeyPressEventArgs e)
			{
				var xvb = Tag as InputMaskedTextBoxElement;
				if (xvb != null)
					xvb.OnKeyPress(e);
				base.OnKeyPress(e);
			}

			protected override void OnKeyUp(KeyEventArgs e)
			{
				var xvb = Tag as InputMaskedTextBoxElement;
				if (xvb != null)
					xvb.OnKeyUp(e);
				base.OnKeyUp(e);
			}

			protected override void WndProc(ref Message m)
			{
				// Only WM_CONTEXTMENU is intercepted, and it still reaches the default handler
				// when HandleContextMenu returns false.
				if (m.Msg != Win32.WM_CONTEXTMENU || !HandleContextMenu((uint)m.LParam))
					base.WndProc(ref m);
			}

			bool HandleContextMenu(uint xy)
			{
				var xvb = Tag as InputMaskedTextBoxElement;
				if (xvb != null)
				{
					var xview = xvb.Owner.InputComponent;
					var c1panel = xview.InputPanel;
					if (c1panel != null)
					{
						// LParam packs x and y as signed 16-bit words, so the short cast keeps
						// negative coordinates: a low word of 0xFFF6 gives x = -10.
						int x = (short)(xy & 0xffff);
						int y = (short)(xy >> 16);
						return c1panel.HandleContextMenu(xview, x, y);
					}
				}
				return false;
			}
		}

		#endregion Private class - MaskedTextBoxWithTabHandling

		#region Constructors

		/// <summary>
		/// The control starts hidden, not a tab stop and not auto-sized; the host element sets its
		/// visibility and bounds.
		/// </summary>
		public InputMaskedTextBoxElement(XInputMaskedTextBox owner)
			: base(null, new MaskedTextBoxWithTabHandling())
		{
			_owner = owner;

			HitTestable = true;
			MaskedTextBox.Visible = false;
			MaskedTextBox.AcceptsTab = false;
			MaskedTextBox.AutoSize = false;
			MaskedTextBox.BorderStyle = BorderStyle.None;
			MaskedTextBox.Margin = new Padding(0);
			MaskedTextBox.TabStop = false;
		}

		#endregion Constructors

		#region Object model

		internal XInputMaskedTextBox Owner
		{
			get { return _owner; }
		}

		internal MaskedTextBox MaskedTextBox
		{
			get { return (MaskedTextBox)Control; }
		}

		/// <summary>
		/// Always stores the request, but writes it to the control only while the owner is missing
		/// or enabled. When the owner is disabled, ApplyStyle keeps the control read-only and
		/// restores the stored value once the owner is enabled again.
		/// </summary>
		internal bool ReadOnly
		{
			get { return _deferredReadOnly; }
			set
			{
				if (_deferredReadOnly != value)
				{
					_deferredReadOnly = value;
					if (_owner == null || _owner.IsEnabled)
						MaskedTextBox.ReadOnly = value;
				}
			}
		}

		internal void SelectAll()
		{
			MaskedTextBox.SelectAll();
		}

		internal void FocusAndSelectAll()
		{
			MaskedTextBox.Focus();
			MaskedTextBox.SelectAll();
		}

		#endregion Object model

		#region Overrides

		/// <summary>
		/// With AutoSize, the size is a fixed sample string measured and inflated by the style, so
		/// it does not depend on the typed text.
		/// </summary>
		public override void Layout(System.Drawing.Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize)
				{
					Style style = RenderStyle;
					Rectangle rect = Rectangle.Empty;
					rect.Size = Measure(style, g, _measuringString);
					rect = style.Inflate(rect);
					SetSize(rect.Size);
				}
				SetDirty(false);
			}
		}

		public override void UpdateControlBounds()
		{
			// Records whether the control had a parent before the base call, so a newly regained
			// parent can be detected afterwards.
			bool xvParent = Control.Parent != null;
			base.UpdateControlBounds();

			// if we're focused and lost (and regained) the parent, focus the control again

			if (_owner.Focused && !xvParent && Control.Parent != null)
				Control.Focus();
		}

		public override void ApplyStyle()
		{
			var ctrl = MaskedTextBox;
			if (_owner != null && ctrl != null)
			{
				bool enabled = _owner.IsEnabled;

				// if disable the element and the control has focus,
				// take away the focus first
				if (!enabled && ctrl.Focused)
				{
					// Element focus is cleared first. The panel is then focused with
					// HandleElementFocus briefly turned off, and the old value is restored.
					GaldaZoPanel ip = _owner.InputComponent.InputPanel;
					if (ip != null)
					{
		                ip.Focus((Element)null);
				        bool oldValue = ip.HandleElementFocus;
				        ip.HandleElementFocus = false;
				        ip.Focus();
				        ip.HandleElementFocus = oldValue;
					}
				}

				ctrl.ReadOnly = (!enabled || _deferredReadOnly);
				// Alpha is forced to 255, so the text box always gets opaque colors.
				ctrl.ForeColor = Color.FromArgb(255, GetForeColor(this, false));
				ctrl.BackColor = Color.FromArgb(255, GetBackColor(this));
				ctrl.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;

				// The SettingFont flag stops a nested ApplyStyle during the font assignment from
				// setting the font again.
				if (!SettingFont)
				{
					SettingFont = true;
					ctrl.Font = GetFont(this);
					SettingFont = false;
				}

				switch (RenderStyle.HorizontalAlignment)
				{
					case Alignment.Center:
						ctrl.TextAlign = HorizontalAlignment.Center;
						break;

					case Alignment.Far:
						ctrl.TextAlign = HorizontalAlignment.Right;
						break;

					default:
						ctrl.TextAlign = HorizontalAlignment.Left;
						break;
				}
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
            // The Focused flag is only set when the element is not hot. It repaints only if that
            // flag actually changed and the style defines a hot look.
            if (!IsHot && SetFlags(ElementFlags.Focused, true) && Style != null && Style.Hot != null)
                Invalidate();

			base.OnGotFocus(e);
		}

		public override void OnLostFocus(EventArgs e)
		{
            // Losing focus clears both hot and pressed.
            IsHot = IsPressed = false;
		}

		public override void OnMouseEnter(EventArgs e)
		{
            IsHot = true;
		}

		public override void OnMouseLeave(EventArgs e)
		{
            IsHot = false;
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			// Compares IsHot with the old Hot bit, so the owner is told whenever these two
			// disagree.
			if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
				_owner.OnHotChanged();
		}

		#endregion Overrides
		#region Fields

		/// <summary>
		/// Eight digits make the auto-size width the same for every mask and value.
		/// </summary>
		static readonly string _measuringString = "00000000";
		// '00000000' used to preserve the same width for measures (08.04.2014)
		private XInputMaskedTextBox _owner;

		bool _deferredReadOnly;

		#endregion Fields
	}
}
