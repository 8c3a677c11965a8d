/*
 * A clickable button element owned by an XRibbonSplitButton. It turns mouse input into hot,
 * pressed and click state and copies that state onto the owner. It also gives accessibility a
 * split-button node whose name and state come from the owner. A left press sets a flag, which the
 * mouse-up, move and capture-loss handlers read; a click fires only on a left release over the
 * element after that flag was set. The checked state is kept separately: without custom style it
 * shows as the element staying pressed, and with custom style the owner is repainted instead.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// 	<para>
	/// Represents an element of the editable <see cref="XRibbonSplitButton"/> object in code.
	/// 	</para>
	/// </summary>
	internal class RibbonSplitButtonElement : ButtonElement, IRibbonAccessibleElement
	{
		#region Fields

		/// <summary>
		/// The owner that clicks, hot and pressed changes are forwarded to.
		/// </summary>
		private XRibbonSplitButton _splitButton;
		private ElementAccessibleObject _accObject;
		/// <summary>
		/// Set by a left press while enabled and hot; cleared on any left release or capture loss,
		/// so a release without a matching press never clicks.
		/// </summary>
		private bool _mouseDownOccurred;
		private bool _checked;

		#endregion

		#region Ctors

		/// <summary>
		/// 	<para>
		/// Initializes a new instance of the <see cref="RibbonSplitButtonElement"/> class.
		/// 	</para>
		/// </summary>
		/// <param name="splitButton">
		/// 	<para>The <see cref="XRibbonSplitButton"/> to which this element belongs.</para>
		/// </param>
		internal RibbonSplitButtonElement(XRibbonSplitButton splitButton)
		{
			_splitButton = splitButton;
		}

		#endregion

		#region Accessibility

		Element IRibbonAccessibleElement.Element
		{
			get
			{
				return this;
			}
		}

		AccessibleObject IRibbonAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
				{
					// Created on first request and reused afterwards.
					_accObject = new ElementAccessibleObject(this);
				}
				return _accObject;
			}
		}

		AccessibleRole IRibbonAccessibleElement.Role
		{
			get
			{
				return AccessibleRole.SplitButton;
			}
		}

		string IRibbonAccessibleElement.Name
		{
			get
			{
				return ((IRibbonAccessibleElement)_splitButton).Name;
			}
		}

		string IRibbonAccessibleElement.Value
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		AccessibleStates IRibbonAccessibleElement.State
		{
			get
			{
				return ((IRibbonAccessibleElement)_splitButton).State;
			}
		}

		ArrayList IRibbonAccessibleElement.Children
		{
			get
			{
				return null;
			}
		}

		string IRibbonAccessibleElement.DefaultAction
		{
			get
			{
				return "Press";
			}
		}

		void IRibbonAccessibleElement.DoDefaultAction()
		{
			// A disabled or hidden element ignores the accessibility default action.
			if (IsEnabled && IsVisible)
			{
				PerformClick();
			}
		}

		void IRibbonAccessibleElement.Focus()
		{
		}

		#endregion

		#region Internals

		private bool CustomStyle
		{
			get
			{
				return _splitButton.CustomStyle;
			}
		}

		internal bool MouseDownOccurred
		{
			get
			{
				return _mouseDownOccurred;
			}
		}

		internal bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				// Assigning the current value does nothing, so there is no repaint or press
				// change.
				if (value != _checked)
				{
					_checked = value;
					if (CustomStyle)
					{
						_splitButton.Invalidate();
					}
					else
					{
						IsPressed = value;
					}
				}
			}
		}

		#endregion

		#region Overrides

		protected override void OnClick()
		{
			_splitButton.DoClick();
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);
			if (Parent != null)
			{
				// The XOR is true only when the hot flag differs between the old and current
				// flags; for example, old flags with IsHot and current IsHot false gives true.
				if (IsHot ^ ((oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot))
				{
					// When this element cools, the owner stays hot if its drop-down part is still
					// hot.
					if (IsHot)
					{
						_splitButton.IsHot = true;
					}
					else if (!_splitButton.DropDownButton.IsHot)
					{
						_splitButton.IsHot = false;
					}
					_splitButton.OnHotChanged();
					if (IsHot)
					{
						// Becoming hot clears hot on every sibling button, drop-down part and
						// toggle button under the owner's parent, so one control looks hot at a
						// time.
						foreach (Element elem in _splitButton.Parent.Children)
						{
							if (elem is XRibbonButton)
							{
								((XRibbonButton)elem).Button.IsHot = false;
							}
							else if (elem is XRibbonDropDownBase)
							{
								// The owner is skipped so its own drop-down part keeps its state.
								if (!Object.ReferenceEquals(elem, _splitButton))
								{
									((XRibbonDropDownBase)elem).DropDownButton.IsHot = false;
									if (elem is XRibbonSplitButton)
									{
										((XRibbonSplitButton)elem).MainButton.IsHot = false;
									}
								}
							}
							else if (elem is XRibbonToggleGroup)
							{
								foreach (XRibbonToggleButton butt in ((XRibbonToggleGroup)elem).Children)
								{
									butt.Button.IsHot = false;
								}
							}
						}
					}
				}
				else if (IsPressed ^ ((oldFlags & ElementFlags.IsPressed) == ElementFlags.IsPressed))
				{
					// A pressed change is forwarded only when the hot flag did not change in the
					// same call.
					_splitButton.IsPressed = IsPressed;
					_splitButton.OnPressedChanged();
				}
			}
		}

		/// <exclude/>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (IsEnabled && IsHot)
			{
				if (e.Button == MouseButtons.Left)
				{
					_splitButton.CheckFocus();
					_mouseDownOccurred = true;
				}
				base.OnMouseDown(e);
			}
			// The right button is handled whether or not the element is enabled or hot.
			if (e.Button == MouseButtons.Right)
			{
				_splitButton.PrepareRightClick(e);
			}
		}

		/// <exclude/>
		public override void OnMouseUp(MouseEventArgs e)
		{
			if (!IsEnabled)
			{
				// A disabled element passes hot to its nearest enabled ancestor.
				Element parent = RibbonUtil.FindEnabledParent(this);
				if (parent != null)
				{
					parent.IsHot = true;
				}
			}
			else if (IsHot && IsPressed && e.Button == MouseButtons.Left && _mouseDownOccurred)
			{
				if (RibbonUtil.IsElementHot(this))
				{
					OnClick();
				}
				// The element stays pressed after a click only when toggle-on-click is set or it
				// is already checked, and custom style is off.
				if ((!_splitButton.ToggleOnClick && !Checked) || CustomStyle)
				{
					IsPressed = false;
				}
			}
			if (e.Button == MouseButtons.Left)
			{
				_mouseDownOccurred = false;
			}
			else if (e.Button == MouseButtons.Right)
			{
				_splitButton.PerformRightClick(e);
			}
		}

		/// <exclude/>
		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			// The press is cancelled without a click.
			if (IsPressed && _mouseDownOccurred)
			{
				if ((!_splitButton.ToggleOnClick && !Checked) || CustomStyle)
				{
					IsPressed = false;
				}
			}
			_mouseDownOccurred = false;
		}

		/// <exclude/>
		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_mouseDownOccurred)
			{
				bool isHot = RibbonUtil.IsElementHot(this);
				// Checked without custom style: the press stays and only hot follows the pointer;
				// otherwise dragging off clears both flags and dragging back sets both.
				if (Checked && !CustomStyle)
				{
					IsHot = isHot;
				}
				else
				{
					IsHot = IsPressed = isHot;
				}
			}
		}

		/// <exclude/>
		public override void OnMouseLeaveHover(EventArgs e)
		{
			// After the pointer leaves, the element stays pressed only to show the checked state.
			IsPressed = Checked && !CustomStyle;
		}

		/// <exclude/>
		public override void OnLostFocus(EventArgs e)
		{
			IsHot = false;
		}

		#endregion
	}
}
