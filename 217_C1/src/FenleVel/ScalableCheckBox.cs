/*
 * A check box drawn through a style-selected painter, with a zoom factor, a read-only switch and a
 * value-provider view of its checked state. Automatic checking is turned off, so OnClick flips
 * Checked itself, and only when not read-only. Every Checked change then flows through
 * OnCheckedChanged to OnValueChanged, which raises ValueChanged. The IValueProvider members
 * forward to Checked and to the public event, so both views share one handler list. Press
 * tracking, state flags and zoom handling follow ScalableButton, with the check state added to the
 * flags.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.FenleVel
{
	[ToolboxItem(false)]
	internal class ScalableCheckBox : CheckBox, IValueProvider, IScalableControl
	{
		private int _updateLockCount;
		private bool _pushed;

		private FormsStyleEnum _formsStyle;
		private CheckMarkStyleEnum _checkMarkStyle;
		private double _zoomFactor = 1.0;
		private bool _readOnly = false;

		public ScalableCheckBox()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// With AutoCheck off, the base control never toggles on click; OnClick does it so that
			// ReadOnly can block it.
			AutoCheck = false;
		}

		protected void BeginUpdate()
		{
			_updateLockCount++;
		}

		protected void EndUpdate()
		{
			_updateLockCount--;
		}

		protected override void OnKeyDown(KeyEventArgs kevent)
		{
			// Only a bare space press marks the box pushed; the repaint shows the pressed look.
			if (kevent.KeyData == Keys.Space && kevent.Modifiers == 0)
			{
				_pushed = true;
				Invalidate();
			}
			base.OnKeyDown(kevent);
		}

		protected override void OnKeyUp(KeyEventArgs kevent)
		{
			if (kevent.KeyData == Keys.Space && kevent.Modifiers == 0)
			{
				_pushed = false;
				Invalidate();
			}
			base.OnKeyUp(kevent);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			_pushed = true;
			Invalidate();
			base.OnMouseDown(mevent);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			_pushed = false;
			Invalidate();
			base.OnMouseUp(mevent);
		}

		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			// ReadOnly only blocks toggling by click. Setting Checked in code or through
			// IValueProvider.Value still works.
			set 
			{
				_readOnly = value;
			}
		}

		protected void SetFormsStyle(FormsStyleEnum value)
		{
			_formsStyle = value;
			Invalidate();
			Update();
		}

		public double ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
		}

		public CheckMarkStyleEnum CheckMarkStyle
		{
			get
			{
				return _checkMarkStyle;
			}
			set
			{
				// An equal value returns early and skips the forced synchronous repaint.
				if (_checkMarkStyle == value)
				{
					return;
				}
				_checkMarkStyle = value;
				Invalidate();
				Update();
			}
		}

		public FormsStyleEnum FormsStyle
		{
			get
			{
				return _formsStyle;
			}
			set
			{
				if (_formsStyle == value)
				{
					return;
				}
				SetFormsStyle(value);
			}
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Parent.BackColor is read here, so the control must have a parent whenever it paints.
			// Colors at their defaults go to the painter as Color.Empty.
			Painter.DrawCheckBox(
				this.Handle,
				pevent.Graphics,
				ClientRectangle,
				State,
				BackColor == DefaultBackColor ? Color.Empty : BackColor,
				ForeColor == DefaultForeColor ? Color.Empty : ForeColor,
				Text,
				Font,
				Parent.BackColor,
				TextAlign,
				CheckAlign,
				CheckMarkStyle,
				ZoomFactor);
		}

		#region IValueProvider Members

		protected virtual void OnValueChanged()
		{
			// With no subscribers the delegate is null and nothing is raised.
			if (_valueChanged != null)
			{
				_valueChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			// Every Checked change, whether from a click, code or IValueProvider.Value, reaches
			// here. ValueChanged is raised after the base CheckedChanged event.
			base.OnCheckedChanged(e);
			OnValueChanged();
		}

		protected override void OnClick(EventArgs e)
		{
			if (!ReadOnly)
			{
				// The toggle runs before base.OnClick, so Click handlers already see the new
				// value. When read-only, Click still fires but the state stays.
				Checked = !Checked;
			}
			base.OnClick(e);
		}

		#endregion

		protected PainterBase Painter
		{
			get
			{
				return PainterBase.GetPainter(_formsStyle);
			}
		}

		protected ControlStateEnum State
		{
			get
			{
				ControlStateEnum state = ControlStateEnum.Normal;

				if (!Enabled)
				{
					state |= ControlStateEnum.Disabled;
				}
				if (Focused)
				{
					state |= ControlStateEnum.Focused;
				}
				if (ScalableControlsUtils.IsControlUnderMouse(this))
				{
					state |= ControlStateEnum.Hot;
				}
				if (_pushed)
				{
					state |= ControlStateEnum.Pushed;
				}
				if (IsDefault)
				{
					state |= ControlStateEnum.Default;
				}

				// Exactly one check flag is added. For example, a hovered indeterminate box yields
				// Hot | Indeterminate.
				switch (CheckState)
				{
					case CheckState.Checked:
						state |= ControlStateEnum.Checked;
						break;
					case CheckState.Unchecked:
						state |= ControlStateEnum.Unchecked;
						break;
					case CheckState.Indeterminate:
						state |= ControlStateEnum.Indeterminate;
						break;
				}

				return state;
			}
		}

		public virtual void SetBounds(int x, int y, int width, int height, double zoomFactor)
		{
			Rectangle bounds = Bounds;
			// Identical bounds and a zoom within 1e-06 return early. Otherwise the zoom is stored
			// before resizing, so the following paint uses it.
			if (x == bounds.X && y == bounds.Y && width == bounds.Width && height == bounds.Height && Math.Abs(zoomFactor - ZoomFactor) < 1e-06)
			{
				return;
			}

			_zoomFactor = zoomFactor;
			SetBounds(x, y, width, height);
		}

		public static Size GetAutoSize(string text, Font font, ContentAlignment textAlign, ContentAlignment checkAlign)
		{
			// Measures a temporary, never-shown CheckBox set up with the same text, font and both
			// alignments, then disposes it.
			using (CheckBox checkBox = new CheckBox())
			{
				checkBox.Text = text;
				checkBox.Font = font;
				checkBox.TextAlign = textAlign;
				checkBox.CheckAlign = checkAlign;
				return checkBox.PreferredSize;
			}
		}

		#region IValueProvider Members

		/// <summary>
		/// Backing delegate for ValueChanged. The explicit interface event adds to this same
		/// delegate, so a handler attached through either view runs once per change.
		/// </summary>
		private EventHandler _valueChanged;
		public event EventHandler ValueChanged
		{
			add
			{
				_valueChanged += value;
			}
			remove
			{
				_valueChanged -= value;
			}
		}

		object IValueProvider.Value
		{
			get
			{
				return Checked;
			}
			set
			{
				// Value must be a boxed bool; null or any other type makes the unboxing cast
				// throw.
				Checked = (bool)value;
			}
		}

		event EventHandler IValueProvider.ValueChanged
		{
			add
			{
				ValueChanged += value;
			}
			remove
			{
				ValueChanged -= value;
			}
		}

		#endregion
	}
}
