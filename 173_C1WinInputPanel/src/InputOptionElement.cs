using System;



using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Button element forming the visual body of an XInputOption, forwarding clicks and hot/pressed
	/// changes to it.
	/// </summary>
	internal class InputOptionElement : InputBaseButtonElement
	{
		private XInputOption _owner;

		internal InputOptionElement(XInputOption owner) : 
			base(owner.InputComponent)
		{
			_owner = owner;
		}

		internal XInputOption Owner
		{
			get
			{
				return _owner;
			}
		}

		protected override void OnClick()
		{
			if(CanClick())
			{
				_owner.OnClick();
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Only the left button clicks; pressed is cleared after the click so the handler still
			// sees the pressed state.
			if(e.Button == MouseButtons.Left)
			{
				OnClick();
				this.IsPressed = false;
			}
		}

		public override void OnMouseEnter(EventArgs e)
		{
			// If the InputCombo dropdown has appeared because the user has clicked
			// on ComboBox, and there is a Menu over the location of the mouse, the
			// GaldaZoPanel receives a MouseEnter message without the user having
			// actually moved the mouse. In this case we suppress the MouseEnter.
			XInputComboBox xico = _owner.XInputComboBox;
			if (xico != null)
			{
				// 1,500,000 ticks is 150 ms (10,000 ticks per millisecond); enter events this soon
				// after the recorded time are dropped.
				if ((System.DateTime.UtcNow.Ticks - xico.DeadMouseEnterTime) < 1500000)
					return;
			}
			base.OnMouseEnter(e);
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			if (_owner != null)
			{
				// Mirrors the pressed flag (bit 1024 of the old flags) to the owner only when it
				// actually changed, so the owner's handlers run once per transition.
				if (((!this.IsPressed) && (((int)oldFlags & 1024) == 1024)) || ((this.IsPressed) && (((int)oldFlags & 1024) == 0)))
				{
					_owner.IsPressed = this.IsPressed;
					_owner.OnPressedChanged();
				}

				// Same edge test for the hot flag, bit 512.
				if (((!this.IsHot) && (((int)oldFlags & 512) == 512)) || ((this.IsHot) && (((int)oldFlags & 512) == 0)))
				{
					_owner.IsHot = this.IsHot;
					_owner.OnHotChanged();
				}
			}
		}

	}
}
