/*
 * A repeat button whose click goes through only while the left mouse button is held and the
 * element is hot; otherwise the pressed state is cleared.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	internal class InputRepeatButtonElement : RepeatButtonElement
	{
		private bool _inMouseDown;
		internal InputRepeatButtonElement()
		{
		}
		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			this.IsHot = true;
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			// The flag lets OnClick accept a click raised during base.OnMouseDown even when
			// IsPressed is still false.
			_inMouseDown = true;
			base.OnMouseDown (e);
			_inMouseDown = false;
		}
		protected override void OnClick()
		{
			if (_inMouseDown || this.IsPressed)
			{
				if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && InputUtil.IsElementHot(this))
				{
					base.OnClick();
				}
				else
				{
					this.IsPressed = false;
				}
			}
		}
	}
}
