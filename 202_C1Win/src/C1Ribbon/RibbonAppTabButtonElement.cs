/*
 * Acts as the clickable check button inside an XRibbonAppMenuTab parent and forwards clicks, check
 * changes, and pressed and hot changes to that parent. A left press sets _mouseDownOccured. Later
 * moves, the release and a lost capture only change the pressed look, or raise a click, when that
 * press began on this element. When the parent's CustomStyle is set, no checkbox image is drawn
 * and being checked does not keep the button looking pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	internal class RibbonAppTabButtonElement : CheckButtonElement
	{
		bool _mouseDownOccured = false;

		private bool CustomStyle
		{
			get { return ((XRibbonElement)Parent).CustomStyle; }
		}

		public override Image GetCheckboxImage(CheckBoxState state)
		{
			return ((XRibbonAppMenuTab)Parent).RibbonItem.RibbonControl.Theme.GetCheckBoxImage(state);
		}

		protected override Image GetCheckboxImage()
		{
			return CustomStyle ? null : base.GetCheckboxImage();
		}

		protected override void OnClick()
		{
			((XRibbonAppMenuTab)Parent).DoClick();
		}

		protected override void OnCheckedChanged()
		{
			((XRibbonAppMenuTab)Parent).OnCheckedChanged();
			if (!CustomStyle)
				base.OnCheckedChanged();
		}

		public override void OnMouseLeaveHover(EventArgs e)
		{
			// When the pointer leaves, the button stays pressed only while it is checked, and
			// never under CustomStyle.
			IsPressed = Checked && !CustomStyle;
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
            if(_mouseDownOccured) {
                bool isHot = RibbonUtil.IsElementHot(this);
                // A checked, default-styled button keeps its pressed look, so only hot follows the
                // pointer. Otherwise pressed follows hot, so dragging off the button releases it
                // visually.
                if(CheckState == CheckState.Checked && !CustomStyle) {
                    IsHot = isHot;
                }
                else {
                    IsHot = IsPressed = isHot;
                }
            }
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);
			XRibbonAppMenuTab xb = (XRibbonAppMenuTab)Parent;
			// `==` binds tighter than `^`, so this compares the current IsPressed with the old
			// PressedCore bit and is true only when the pressed state changed.
			if((IsPressed ^ (((int)oldFlags & (int)ElementFlags.PressedCore)) == (int)ElementFlags.PressedCore))
			{
				xb.IsPressed = IsPressed;
				xb.OnPressedChanged();
			}

			if((IsHot ^ (((int)oldFlags & (int)ElementFlags.HotCore)) == (int)ElementFlags.HotCore))
			{
				xb.IsHot = IsHot;
				xb.OnHotChanged();

				// Clears hot from every other XRibbonButton sibling, so only this tab shows as
				// hot.
				if(IsHot)
				{
					foreach(Element eChild in xb.Parent.Children) 
						if(eChild is XRibbonButton && eChild != xb)
							((XRibbonButton)eChild).Button.IsHot = false;
				}

			}
		}

		

		public override void OnMouseDown(MouseEventArgs e)
		{
			XRibbonAppMenuTab xb = (XRibbonAppMenuTab)Parent;
			if(IsEnabled)
			{
				if(IsHot)
				{
					if(e.Button == MouseButtons.Left)
					{
						xb.CheckFocus();
						_mouseDownOccured = true;						
					}

					base.OnMouseDown(e);
				}
			}		
			// Right-click preparation runs even when the element is disabled or not hot.
			if(e.Button == MouseButtons.Right)
				xb.PrepareRightClick(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
            if(!IsEnabled) {
                Element parent = RibbonUtil.FindEnabledParent(this);
                if(parent != null) parent.IsHot = true;
            }
            else if(IsHot) {
                // A click fires only if the left press started here and the pointer is still over
                // the element at release.
                if(e.Button == MouseButtons.Left && _mouseDownOccured) {
                    if(RibbonUtil.IsElementHot(this))
                        OnClick();
                    this.IsPressed = this.Checked && !CustomStyle;
                }
            }

            // The press flag is cleared on every left release, including disabled or non-hot
            // cases, so a stale press cannot affect the next move.
            if(e.Button == MouseButtons.Left) {
                _mouseDownOccured = false;
            }
            else if(e.Button == MouseButtons.Right) {
                ((XRibbonElement)Parent).PerformRightClick(e);
            }
		}

		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			if(_mouseDownOccured)
			{
				IsPressed = Checked && !CustomStyle;
				_mouseDownOccured = false;
			}
		}
	}
}
