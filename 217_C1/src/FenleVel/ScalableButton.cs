/*
 * A Windows Forms button that draws itself through a painter chosen by FormsStyle, scaled by a
 * stored zoom factor. Space-key and mouse presses set a pushed flag and invalidate the control.
 * The next OnPaint then combines that flag with the enabled, focus, hover and default status into
 * state flags for the painter. The zoom factor changes only through the five-argument SetBounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;

namespace C1.FenleVel
{
	[ToolboxItem(false)]
	internal class ScalableButton : Button, IScalableControl
	{
		private int _updateLockCount;
		private bool _pushed;

		private FormsStyleEnum _formsStyle;
		private double _zoomFactor = 1.0;

		public ScalableButton()
		{
			// The static SystemEvents event keeps a reference to this control through the handler,
			// and Dispose removes it.
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
			// UserPaint together with AllPaintingInWmPaint sends all drawing, background included,
			// to OnPaint.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		/// <summary>
		/// Empty by default; derived classes override it to react to the preference change
		/// subscribed in the constructor.
		/// </summary>
		protected virtual void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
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

		/// <summary>
		/// Any mouse button sets pushed, not only the left one.
		/// </summary>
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

		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Colors left at the control defaults are passed as Color.Empty, so the painter can
			// tell an unset color from a chosen one.
			Painter.DrawButton(
				this.Handle,
				pevent.Graphics,
				ClientRectangle,
				State,
				BackColor == DefaultBackColor ? Color.Empty : BackColor,
				ForeColor == DefaultForeColor ? Color.Empty : ForeColor,
				Text,
				Font,
				TextAlign,
				ZoomFactor);
		}

		protected void SetFormsStyle(FormsStyleEnum value)
		{
			// Invalidate followed by Update repaints at once instead of waiting for the next paint
			// message.
			_formsStyle = value;
			Invalidate();
			Update();
		}

		protected PainterBase Painter
		{
			get
			{
				// The painter is looked up on each access, so a style change takes effect with
				// nothing cached to reset.
				return PainterBase.GetPainter(_formsStyle);
			}
		}

		protected ControlStateEnum State
		{
			get
			{
				// Flags are OR-ed onto Normal. For example, a focused, hovered, pushed button
				// yields Focused | Hot | Pushed. Hover is tested against the live cursor at paint
				// time.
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

				return state;
			}
		}

		public virtual void SetBounds(int x, int y, int width, int height, double zoomFactor)
		{
			Rectangle bounds = Bounds;
			// Zoom is compared within 1e-06, so 1.0000001 against 1.0 counts as unchanged and the
			// call returns without resizing.
			if (x == bounds.X && y == bounds.Y && width == bounds.Width && height == bounds.Height && Math.Abs(zoomFactor - ZoomFactor) < 1e-06)
			{
				return;
			}

			// The zoom is stored before the base resize, so any paint the resize causes already
			// reads the new factor.
			_zoomFactor = zoomFactor;
			SetBounds(x, y, width, height);
		}

		public double ZoomFactor
		{
			get
			{
				return _zoomFactor;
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

		public static Size GetAutoSize(string text, Font font)
		{
			// A temporary, never-shown Button measures the preferred size and is disposed on
			// leaving the using block.
			using (Button button = new Button())
			{
				button.Text = text;
				button.Font = font;
				return button.PreferredSize;
			}
		}
	}
}
