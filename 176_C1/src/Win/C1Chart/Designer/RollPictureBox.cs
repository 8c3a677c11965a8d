/*
 * Implements a picture box that rolls between a full rectangle and a small collapsed one. In the
 * Max state it paints normally and shows an up scroll button in its top-right 16 px square while
 * the pointer is over it; in the Min state it draws a border, a left button and MinText centred. A
 * click on the button, or anywhere while collapsed, swaps bounds through RollDown or RollUp,
 * optionally rescaling the stored rectangles first, then raises RollChanged. Mouse events keep a
 * cached pointer position, and the control repaints only when that position changes area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Chart.Designer
{
	internal class RollPictureBox : PictureBox
	{
		#region Nested Types
		
		/// <summary>
		/// Where the pointer is relative to the client area and the roll button.
		/// </summary>
		private enum Position
		{
			Out,
			In,
			InRollButton
		}

		private enum State
		{
			Min,
			Max
		}

		#endregion

		#region Fields

		private Position m_pos;
		private State m_state = State.Max;
		/// <summary>
		/// Bounds used in each state; Empty until set, or captured from the current bounds on the
		/// first roll.
		/// </summary>
		private Rectangle m_max = Rectangle.Empty;
		private Rectangle m_min = Rectangle.Empty;
		/// <summary>
		/// Border style to restore on RollUp; while collapsed the base border is FixedSingle.
		/// </summary>
		private BorderStyle m_bs;
		private string m_mintxt;
	    private bool m_rollEnabled = true;

		#endregion

		#region Events

		public event EventHandler RollChanged;

		#endregion Events

		#region Properties

		public string MinText
		{
			get
			{
				return m_mintxt;
			}
			set
			{
				m_mintxt = value;
			}
		}

		public Rectangle MaxRectangle
		{
			get
			{
				return m_max;
			}
			set
			{
				m_max = value;
			}
		}

		public Rectangle MinRectangle
		{
			get
			{
				return m_min;
			}
			set
			{
				m_min = value;
			}
		}

	    public bool RollEnabled
	    {
	        get
	        {
	            return m_rollEnabled;
	        }
            set
            {
                m_rollEnabled = value;
            }
	    }

		/// <summary>
		/// While collapsed, reads and writes go to the saved style, so setting it then changes what
		/// RollUp restores, not the FixedSingle border shown.
		/// </summary>
		public new BorderStyle BorderStyle
		{
			get
			{
				if (m_state == State.Max)
				{
					return base.BorderStyle;
				}
				else
				{
					return m_bs;
				}
			}
			set
			{
				m_bs = value;
				if (m_state == State.Max)
				{
					base.BorderStyle = value;
				}
			}
		}
		#endregion

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
		    // With rolling disabled the control paints as a plain picture box, with no button.
		    if (!m_rollEnabled)
		    {
		        base.OnPaint(e);
                return;
		    }

			if (m_state == State.Min)
			{
				ControlPaint.DrawBorder(e.Graphics, Bounds, SystemColors.ControlText, ButtonBorderStyle.Solid);
			}
			else
			{
				base.OnPaint(e);
			}
			Rectangle cr = ClientRectangle;
			// A collapsed control under the pointer has its client area filled light as a hover
			// highlight.
			if (m_state == State.Min && m_pos != Position.Out)
			{
				e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, cr);
			}
			if (m_pos != Position.Out || m_state == State.Min)
			{
				Rectangle rc = Rectangle.Empty;
				if (m_state == State.Max)
				{
					rc = new Rectangle(cr.Right - 16, 0, 16, 16);
				}
				else
				{
					// Collapsed, the button spans the stored min height less 1 px, though its hit
					// area in GetPosition stays the 16x16 square.
					rc = new Rectangle(cr.Right - 16, 0, 16, MinRectangle.Height - 1);
				}
				ScrollButton sb = m_state == State.Max ? ScrollButton.Up : ScrollButton.Left;
				if (m_pos == Position.InRollButton)
				{
					// The button looks pushed while the left mouse button is held over it and
					// checked while merely hovered.
					if ((Control.MouseButtons & MouseButtons.Left) > 0)
					{
						ControlPaint.DrawScrollButton(e.Graphics, rc, sb, ButtonState.Flat | ButtonState.Pushed);
					}
					else
					{
						ControlPaint.DrawScrollButton(e.Graphics, rc, sb, ButtonState.Flat | ButtonState.Checked);
					}
				}
				else
				{
					ControlPaint.DrawScrollButton(e.Graphics, rc, sb, ButtonState.Flat);
				}
			}
			if (m_state == State.Min)
			{
				StringFormat fm = new StringFormat();
				fm.Alignment = StringAlignment.Center;
				fm.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(m_mintxt, Control.DefaultFont, SystemBrushes.ControlText, cr, fm);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			UpdatePosition();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Repaints so the pushed look appears when the button is pressed over the roll button.
			if (m_pos == Position.InRollButton)
			{
				Invalidate();
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			UpdatePosition();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			UpdatePosition();
		}


		/// <summary>
		/// Rebases both rects on the current bounds when the control has been moved away from the
		/// stored primary location. The secondary height is scaled by current height over stored
		/// primary height and placed at the bottom with the current Left and Width: primary height
		/// 200, Height 300 and secondary height 40 give 300 / 200 * 40 = 60, so secondary = (Left,
		/// Top + 240, Width, 60). A move changes the location, which the check compares; a resize
		/// alone does not.
		/// </summary>
		private void ScaleRects(ref Rectangle primary, ref Rectangle secondary)
		{
			// if primary is empty, then no origin to scale from
			if (primary.IsEmpty || 
				primary.Location == Location || primary.Height <= 0)
				return;
			RectangleF rect = new RectangleF(Left, Top, Width, Height);
			float secondaryHeight = (float)Height / (float)primary.Height * secondary.Height;
			primary = Rectangle.Round(rect);
			rect.Y = rect.Bottom - secondaryHeight; // put this one where window border will be passed
			rect.Height = secondaryHeight;
			secondary = Rectangle.Round(rect);
		}

		protected override void OnClick(EventArgs e)
		{
		    // Rolling happens only when enabled and on the button, or anywhere while collapsed;
		    // other clicks go to the normal Click handling.
		    if (m_rollEnabled && (m_pos == Position.InRollButton || (m_state == State.Min)))
			{
				if (ScaleChildren)
				{
					if (m_state == State.Min)
						ScaleRects(ref m_min, ref m_max);
					else
						ScaleRects(ref m_max, ref m_min);
				}

				if (m_state == State.Min)
				{
					RollUp();
				}
				else
				{
					RollDown();
				}
				OnRollChanged();
			}
			else
			{
				base.OnClick(e);
			}
		}
		#endregion

		#region helping mthods

		protected void RollUp()
		{
			// RollUp needs a stored max rect; if no min rect exists the current bounds are kept as
			// one before the control is resized.
			if (m_state == State.Min && !m_max.IsEmpty)
			{
				if (m_min.IsEmpty)
				{
					m_min = new Rectangle(Location, Size);
				}
				base.BorderStyle = m_bs;
				Location = m_max.Location;
				Size = m_max.Size;
				m_state = State.Max;
				UpdatePosition();
				Invalidate();
			}
		}

		protected void RollDown()
		{
			// RollDown needs a stored min rect; on the first roll the current bounds become the
			// max rect, and the current border is saved for RollUp.
			if (m_state == State.Max && !m_min.IsEmpty)
			{
				if (m_max.IsEmpty)
				{
					m_max = new Rectangle(Location, Size);
				}
				m_bs = this.BorderStyle;
				base.BorderStyle = BorderStyle.FixedSingle;
				Location = m_min.Location;
				Size = m_min.Size;
				m_state = State.Min;
				// After the move the pointer may be in a different area, so the cached position is
				// refreshed.
				UpdatePosition();
				Invalidate();
			}
		}

		protected virtual void OnRollChanged()
		{
			if (RollChanged != null)
			{
				RollChanged(this, EventArgs.Empty);
			}
		}

		private void UpdatePosition()
		{
			Position newPos = GetPosition();
			if (newPos != m_pos)
			{
				m_pos = newPos;
				Invalidate();
			}
		}

		private Position GetPosition()
		{
			Point cur = Control.MousePosition;
			cur = this.PointToClient(cur);
			Rectangle cr = ClientRectangle;
			if (cr.Contains(cur))
			{
				// The hit area is always the 16x16 top-right square of the client area, in either
				// state.
				Rectangle rc = new Rectangle(cr.Right - 16, 0, 16, 16);
				if (rc.Contains(cur))
				{
					return Position.InRollButton;
				}
				return Position.In;
			}
			return Position.Out;
		}
		#endregion

		/// <summary>
		/// The stored rectangles are scaled with the control's own factors and rounded, e.g. sx =
		/// 1.5 turns X 10 into 15 and Width 20 into 30.
		/// </summary>
		protected override void ScaleCore(float sx, float sy)
		{
			base.ScaleCore(sx, sy);
			m_min.X = (int)Math.Round(sx * m_min.X);
			m_min.Width = (int)Math.Round(sx * m_min.Width);
			m_min.Y = (int)Math.Round(sy * m_min.Y);
			m_min.Height = (int)Math.Round(sy * m_min.Height);
			m_max.X = (int)Math.Round(sx * m_max.X);
			m_max.Width = (int)Math.Round(sx * m_max.Width);
			m_max.Y = (int)Math.Round(sy * m_max.Y);
			m_max.Height = (int)Math.Round(sy * m_max.Height);
		}
	}
}
