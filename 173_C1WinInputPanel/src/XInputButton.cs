/*
 * Builds a button input element as a tree in which an inner button element holds an image cell and
 * a text cell. XInputButton maps its image properties, styles, focus and keyboard handling onto
 * that tree. When the button is hosted in a menu, ApplyStyleSet switches it once to a menu-item
 * layout: a dock panel holds the image, text and submenu-arrow cells, and from then on many
 * handlers take their menu branch. InputButtonElement tracks mouse presses and keeps the toggle
 * state through Pressed when CheckOnClick is set. It reports state changes back to its owner,
 * which repaints and raises the input component's events. UpdateStyle picks brushes and colors
 * from the pressed, toggled, hot and enabled flags.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using C1.Win.GaldaZoPanel;

namespace C1.Win.InputPanel
{
	internal class XInputButton : XInputElement, IImageHolder
	{
		InputButtonElement _buttonElement;
		RowPanel _imageCell;
		ButtonImageElement _imageElement;
		TextElement _textElement;
		RowPanel _textCell;
		/// <summary>
		/// Created only by SwitchToMenuItemMode, so both stay null in the normal button layout;
		/// ApplyStyleSet touches them only in its menu branch.
		/// </summary>
		DockPanel _dockPanel;
		RowPanel _arrowCell;

		Image _image;
		/// <summary>
		/// NotSetSize means no explicit image size; in menu mode the IImageHolder view reports
		/// NotSetSize whatever this field holds.
		/// </summary>
		Size _imageSize = InputUtil.NotSetSize;
		InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
		InputImageScaling _imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// -1 and an empty key mean no list image is chosen. A non-negative index clears the key,
		/// and a non-empty key resets the index to -1, so only the latest of the two is in effect.
		/// </summary>
		int _imageIndex = -1;
		string _imageKey = string.Empty;

		internal XInputButton(InputButton inputButton) : base(inputButton)
		{}

		protected override void Initialize()
		{
			base.Initialize();
			AutoEllipsis = true;

/*			logical tree

				Button(ButtonInner)
				|-image cell(ImageCell)
				|---image(ButtonImage)
				|-text cell(TextCell)
				|---text(NormalText)

*/
			_buttonElement = new InputButtonElement(this);
			_imageCell = new RowPanel();
			_imageElement = new ButtonImageElement(this, false);
			_textCell = new RowPanel();
			_textElement = new InputTextElement(this);
			_textElement.Text = string.Empty;

			_buttonElement.Children.Add(_imageCell);
			_buttonElement.Children.Add(_textCell);
			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);

			this.Children.Add(_buttonElement);
		}

		/// <summary>
		/// Rebuilds the button's children into a dock layout: image cell on the left, arrow cell on
		/// the right, text filling the rest. It also makes the element non-focusable.
		/// </summary>
		private void SwitchToMenuItemMode()
		{
			_dockPanel = new DockPanel();
			_arrowCell = new RowPanel();

			_buttonElement.Children.Clear();
			_buttonElement.Children.Add(_dockPanel);

			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_arrowCell, DockStyle.Right);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);

			// Pressed reads the toggle state when CheckOnClick is set, so a checked item shows
			// that state on its image cell. The inner IsPressed flag is then cleared so the row
			// does not keep a press from the button layout.
			if (_buttonElement.CheckOnClick && _buttonElement.Pressed)
				_imageCell.IsPressed = true;
			_buttonElement.IsPressed = false;
			this.Focusable = false;
		}

		#region IImageHolder Members

		/// <summary>
		/// In menu mode the image is shown at default size, centered and scaled, ignoring the
		/// values set on the button.
		/// </summary>
		Size IImageHolder.ImageSize
		{
			get { return MenuItemMode ? InputUtil.NotSetSize : ImageSize; }
		}

		InputImageAlignment IImageHolder.ImageAlign
		{
			get { return MenuItemMode ? InputImageAlignment.MiddleCenter : ImageAlign; }
		}

		InputImageScaling IImageHolder.ImageScaling
		{
			get { return MenuItemMode ? InputImageScaling.Scale : ImageScaling; }
		}

		#endregion

		#region Element Parts

		internal InputButton InputButton
		{
			get { return (InputButton)this.InputComponent; }
		}

		internal InputButtonElement ButtonElement
		{
			get { return _buttonElement; }
		}

		internal RowPanel ImageCell
		{
			get { return _imageCell; }
		}

		#endregion

		#region Public accessible properties

		internal string Text
		{
			get { return _textElement.Text; }
			set { _textElement.Text = value; }
		}


		internal Image InnerImage
		{
			get { return _imageElement.Image; }
			set { _imageElement.Image = value; }
		}

		#endregion

		#region Public properties bound to Property Grid

		internal Image Image
		{
			get { return _image; }
			// Each image property only stores its value and calls ReapplyTheme; ApplyStyleSet
			// resolves the displayed InnerImage from Image, ImageIndex and ImageKey.
			set
			{
				if (_image != value)
				{
					_image = value;
					ReapplyTheme();
				}
			}
		}

		internal int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (value != _imageIndex)
				{
					if (value >= 0)
					{
						_imageKey = string.Empty;
					}
					_imageIndex = value;
					ReapplyTheme();
				}
			}
		}

		internal string ImageKey
		{
			get { return _imageKey; }
			set
			{
				if (value != _imageKey)
				{
					if (value.Length > 0)
					{
						_imageIndex = -1;
					}
					_imageKey = value;
					ReapplyTheme();
				}
			}
		}

		internal Size ImageSize
		{
			get { return _imageSize; }
			set
			{
				if (_imageSize.Width != value.Width ||
					_imageSize.Height != value.Height)
				{
					_imageSize = value;
					ReapplyTheme();
				}
			}
		}
		
		internal InputImageAlignment ImageAlign
		{
			get { return _imageAlign; }
			set
			{
				if (_imageAlign != value)
				{
					_imageAlign = value;
					ReapplyTheme();
				}
			}
		}

		internal InputImageScaling ImageScaling
		{
			get { return _imageScaling; }
			set
			{
				if (_imageScaling != value)
				{
					_imageScaling = value;
					ReapplyTheme();
				}
			}
		}

		internal bool CheckOnClick
		{
			set { _buttonElement.CheckOnClick = value; }
			get { return _buttonElement.CheckOnClick; }
		}

		internal bool Pressed
		{
			set { _buttonElement.Pressed = value; }
			get { return _buttonElement.Pressed; }
		}

		#endregion

		#region Element Size and Autosize

		internal override int ElementHeight
		{
			// -1 tells callers the height is automatic rather than giving the current measured
			// height.
			get { return _buttonElement.AutoHeight ? -1 : _buttonElement.Height; }
			set { _buttonElement.Height = value; }
		}

		internal override int ElementWidth
		{
			get { return _buttonElement.AutoWidth ? -1 : _buttonElement.Width; }
			set { _buttonElement.Width = value; }
		}

		internal override Element ContentElement
		{
			get { return _buttonElement; }
		}

		#endregion

		#region Style Related things
		
		/// <summary>
		/// Fills a dynamic style by name from the button's state, returning false for any name it
		/// does not handle and true otherwise. For the inner button and its text the order of
		/// precedence is: an active press, then a checked CheckOnClick button (looks pressed when
		/// hot, else toggled or disabled), then plain hot, enabled or disabled.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			InputButtonElement button = _buttonElement;
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet colors = inputStyle.ColorSet;

			switch (ds.Name)
			{
				case nameof(XElementStyles.ButtonInner):
					ds.Border = new Thickness(1,1,1,1);
					
					if (button.IsPressed)
					{
						ds.BorderBrush = colors.GetBrush(StyleColor.ButtonPressedBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					}
					else
					{
						if ((button.CheckOnClick) && (button.Pressed))
						{
							if (button.IsHot)
							{
								ds.BorderBrush = colors.GetBrush(StyleColor.ButtonPressedBorder);
								ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
							}
							else
							{
								if (IsEnabled)
								{
									ds.BorderBrush = colors.GetBrush(StyleColor.ButtonPressedBorder);
									ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonToggled);
								}
								else
								{
									ds.BorderBrush = colors.GetBrush(StyleColor.ButtonDisabledBorder);
									ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonToggled);
								}
							}
						}
						else
						{
							if (button.IsHot)
							{
								ds.BorderBrush = colors.GetBrush(StyleColor.ButtonHotBorder);
								ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
							}
							else
							{
								if (IsEnabled)
								{
									ds.BorderBrush = colors.GetBrush(StyleColor.ButtonBorder);
									ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
								}
								else
								{
									ds.BorderBrush = colors.GetBrush(StyleColor.ButtonDisabledBorder);
									ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
								}
							}
						}
					}
					break;
				case nameof(XMenuStyles.MenuItem):
					if (button.IsHot)
					{
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
					}
					break;
				case nameof(XCoreStyles.NormalText):
					if (button.IsPressed)
					{
						// Enabled text colors go through the component style's GetForeColor, while
						// the disabled colors are used directly from the color set.
						ds.ForeColor = InputComponent.Style.GetForeColor(
							colors[StyleColor.ButtonPressedText]);
					}
					else
					{
						if ((button.CheckOnClick) && (button.Pressed))
						{
							if (button.IsHot)
							{
								ds.ForeColor = InputComponent.Style.GetForeColor(
									colors[StyleColor.ButtonPressedText]);
							}
							else
							{
								if (IsEnabled)
								{
									ds.ForeColor = InputComponent.Style.GetForeColor(
										colors[StyleColor.ButtonToggledText]);
								}
								else
								{
									ds.ForeColor = colors[StyleColor.ButtonDisabledText];
								}
							}
						}
						else
						{
							if (button.IsHot)
							{
								ds.ForeColor = InputComponent.Style.GetForeColor(
									colors[StyleColor.ButtonHotText]);
							}
							else
							{
								if (IsEnabled)
								{
									ds.ForeColor = InputComponent.Style.GetForeColor(
										colors[StyleColor.ButtonText]);
								}
								else
								{
									ds.ForeColor = colors[StyleColor.ButtonDisabledText];
								}
							}
						}
					}
					break;
				case nameof(XMenuStyles.MenuText):
					if (IsEnabled)
					{
						if (button.IsHot)
						{
							ds.ForeColor = InputComponent.Style.GetForeColor(
								colors[StyleColor.MenuHotText]);
						}
						else
						{
							ds.ForeColor = InputComponent.Style.GetForeColor(
								colors[StyleColor.MenuText]);
						}
					}
					else
					{
						ds.ForeColor = colors[StyleColor.MenuDisabledText];
					}
					break;
				case nameof(XMenuStyles.MenuToggleImageCell):
					// Only CheckOnClick items get a box, and only when checked or being pressed
					// right now. The checkmark glyph is drawn only when there is no image, so an
					// item with an image shows the image inside the box.
					if (button.CheckOnClick)
					{
						if ((button.Pressed) || button.IsPressed)
						{
							if (InnerImage == null)
								ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.MenuCheckMark, colors[StyleColor.MenuCheckMark], false);
							ds.Border = new Thickness(1);
							ds.BorderBrush = colors.GetBrush(StyleColor.MenuCheckBoxBorder);
							ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuCheckBox);
						}
					}					
					break;
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// In a menu the image is reduced by ScaleImageToSmall and the cells get fixed sizes. The
		/// image cell is 16 by 16 after zoom plus its style's inflation, and the arrow cell is the
		/// zoomed submenu arrow glyph size.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();

			InputStyle inputStyle = xss.InputStyle;
			InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);
			CustomStyle inputPanelStyle = InputComponent.Style;

			if (IsHostedInMenu)
			{
				// if hosted inside customview, switch to individual layout
				// this should be done only once in MenuItemMode
				if (!MenuItemMode)
				{
					SwitchToMenuItemMode();
					MenuItemMode = true;
				}

				InnerImage = InputUtil.ScaleImageToSmall(InnerImage);
				Style = xss[XCoreStyles.SpreadContents];
				_buttonElement.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCoreStyles.SpreadContents];
				_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
				_imageCell.Size = _imageCell.Style.Inflate(xss.ZoomSize(16, 16));
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow)));
				_textElement.Style = inputPanelStyle.GetTextStyle(xss[XCoreStyles.MenuText], false);
			}
			else
			{
				this.Style = inputPanelStyle.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
				_buttonElement.Style = xss[XElementStyles.ButtonInner];
				_imageCell.Style = xss[XCoreStyles.ImageCell];
				_textCell.Style = xss[XCoreStyles.TextCell];
				_textElement.Style = inputPanelStyle.GetTextStyle(
					xss[XCoreStyles.NormalText], false);
			}
			_imageElement.ApplyStyleSet(xss);
		}

		#endregion

		#region Misc overriden methods

		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			if (! MenuItemMode)
			{
				// Inset 2 pixels inside the inner button's bounds; menu items draw no focus
				// rectangle.
				Rectangle rc = panel.GetBounds(_buttonElement);
				rc.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(g, rc, Color.Black, Color.White);
			}
		}

		internal override void OnHotChanged()
		{
			if (MenuItemMode)
			{
				// to have background light in the _imageCell
				// when hot
				IsHot = _buttonElement.IsHot;
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// Acts only when IsHot really flipped and the component is not initializing. It copies
			// the new hot flag to the image cell so that cell's background matches the row.
			if (MenuItemMode && (! InputComponent.Initializing))
			{
				if (IsHot != (((oldFlags & Element.ElementFlags.IsHot) == Element.ElementFlags.IsHot)))
					_imageCell.SetFlags(ElementFlags.IsHot, IsHot);
			}
		}

		internal override void OnClick()
		{
			InputButton b = InputButton;
			// set Dialog Result of the Window
			// to enable keyboard interaction with the form
			if (! MenuItemMode)
				if (b.DialogResult != DialogResult.None)
					if (b.InputPanel != null)
					{
						Form f = b.InputPanel.FindForm();
						if (f != null)
						{
							f.DialogResult = b.DialogResult;
						}
					}

			base.OnClick();
			b.RaiseClick(true);
		}

		#endregion

		#region Events

		public override void OnGotFocus(EventArgs e)
		{
			// to focus from keyboard
			// also assures that menu will not call OnGotFocus
			if (! MenuItemMode)
				_buttonElement.IsHot = true;

			base.OnGotFocus (e);
			// if there is pending focus, we will will focus
			// because base.OnGotFocus call will first perform
			// what need to be done by pending focus
			GaldaZoPanel panel = HostControl as GaldaZoPanel;
			if (panel == null || ! panel.PendingFocus)
				InputComponent.RaiseGotFocus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			if (! MenuItemMode)
			{
				_buttonElement.IsHot = false;
				_buttonElement.IsPressed = false;
			}
			InputComponent.RaiseLostFocus();
		}

		/// <summary>
		/// Enter is always treated as an input key. Escape, with or without Shift, counts only
		/// while a non-menu button is held pressed, so that OnKeyUp can cancel the press.
		/// </summary>
		public override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Enter)
				return true;

			// set state back to normal
			if (((keyData == Keys.Escape) || (keyData == (Keys.Shift | Keys.Escape)))
				&& (! MenuItemMode) && _buttonElement.IsPressed)
				return true;

			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// The component's KeyDown handlers run first and can mark the key handled to skip the
		/// default action. Enter clicks at once. Space with no modifier or with Shift clicks at
		/// once in a menu, but otherwise only presses the button, and the click comes on key up.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e)
		{
			InputComponent.RaiseKeyDown(e);
			if (! e.Handled)
			{
				if (e.KeyData == Keys.Enter)
				{
					_buttonElement.PerformClick();
					e.Handled = true;
				}
				else
					if (e.KeyCode == Keys.Space)
				{
					if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
					{
						if (MenuItemMode)
							_buttonElement.PerformClick();
						else
							_buttonElement.IsPressed = true;
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Completes a keyboard press from OnKeyDown, outside menu mode, while the button is
		/// pressed and no modifier other than Shift is held. Space releases with a click; Escape
		/// releases without one.
		/// </summary>
		public override void OnKeyUp(KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
			if (! e.Handled)
				if (! MenuItemMode)
				if (_buttonElement.IsPressed)
				if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
				{
					if (e.KeyCode == Keys.Space)
					{
						_buttonElement.PerformClick();
						_buttonElement.IsPressed = false;
						e.Handled = true;
					}
					else
						if (e.KeyCode == Keys.Escape)
					{
						_buttonElement.IsPressed = false;
						e.Handled = true;
					}
				}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
		}

		#endregion

		#region Support of Mnemonics

		internal override bool WantsMnemonic(char charCode)
		{
			// Control.IsMnemonic matches the character after an ampersand in Text, so only
			// visible, enabled buttons with such a marker respond.
			return IsVisible && IsEnabled
				&& Control.IsMnemonic(charCode, Text);
		}

		internal override bool ProcessMnemonic(char charCode)
		{
			// Focuses the button first, then clicks; always reports the mnemonic as processed.
			this.FocusIfAvailable(true);
			_buttonElement.PerformClick();
			return true;
		}

		#endregion
	}

	#region InputButtonElement

	/// <summary>
	/// Owns the press logic. A left press marks the start of a drag, moves keep IsPressed in step
	/// with whether the pointer is still over the element, and release either clicks or restores
	/// the earlier press state.
	/// </summary>
	internal class InputButtonElement : InputBaseButtonElement
	{
		XInputButton _owner;
		bool _mouseDownOccured;
		/// <summary>
		/// IsPressed as it was before the current mouse press, put back when the pointer is
		/// released outside the element.
		/// </summary>
		bool _prevPressed;
		/// <summary>
		/// Toggle state, used while CheckOnClick is set or in design mode.
		/// </summary>
		bool _checked;

		internal InputButtonElement(XInputButton owner) :base(owner.InputComponent)
		{
			_owner = owner;
		}

		#region Element Parts

		internal XInputButton Owner
		{
			get { return _owner; }
		}

		#endregion

		#region Public properties attached to Propery grid

		internal bool CheckOnClick { get; set; }

		/// <summary>
		/// Only a CheckOnClick button stores a toggle state. A real change marks the image cell
		/// pressed in menu mode or repaints otherwise, and raises PressedChanged once. Without
		/// CheckOnClick the getter returns the live IsPressed, and the setter changes nothing
		/// except in design mode.
		/// </summary>
		internal bool Pressed
		{
			set
			{
				if (CheckOnClick)
				{
					if (_checked != value)
					{
						_checked = value;
						if (_owner.MenuItemMode)
						{
							_owner.ImageCell.IsPressed = value;
						}
						else
						{
							Invalidate();
						}
						// Raise PressedChanged event to let the container
						// of the button update other linked buttons

						_owner.InputButton.RaisePressedChanged();
					}
				}
				else
				{
					// this for design time usefull
					if (_owner.InDesignMode)
						_checked = value;
				}
			}

			get 
			{
				return CheckOnClick || _owner.InDesignMode ? _checked : IsPressed;
			}
		}

		#endregion

		#region Overriden methods and event handlers

		public override void OnMouseLeave(EventArgs e)
		{
			// A focused owner keeps its hot look after the pointer leaves.
			if (! _owner.Focused)
				IsHot = false;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				if (CanClick())
				{
					_mouseDownOccured = true;
					_prevPressed = base.IsPressed;
					base.IsPressed = true;
				}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (_mouseDownOccured)
			{
				// The pressed look follows the pointer during a drag: leaving the element releases
				// it, and coming back presses it again.
				IsPressed = InputUtil.IsElementHot(this);
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				if (_mouseDownOccured)
			{
				_mouseDownOccured = false;
				// Release over the element focuses the owner, clicks and clears the press. Release
				// elsewhere cancels and restores the state saved at press time.
				if (InputUtil.IsElementHot(this))
				{
					_owner.FocusIfAvailable(true);
					OnClick();
					IsPressed = false;
				}
				else
				{
					IsPressed = _prevPressed;
				}
			}
		}

		// if button not clicked by mouse clicked, we need to handle this
		// this is for Tooltip click
		protected override void OnClick()
		{
			if (CanClick())
			{
				// if the button are in Menu mode, it may have no focus
				// but it responsibility to handling click because Container
				// (dropdown) will block the focus change and the message
				// go only once, which cease(stop) at the dropdown level,
				// other option will be to allow focus to pass to all inputbutton

				// also there are cases, when button can be clicked,
				// but tabstop is set to true, to be clicked, it need to be focused
				if (_owner.MenuItemMode || (! _owner.TabStop) || _owner.Focused)
				{
					if (CheckOnClick)
					{
						// Toggling goes through Pressed, so the change raises PressedChanged once
						// and updates the image cell or repaints.
						Pressed = ! Pressed;
					}
					else
					{
						if (! _owner.MenuItemMode)
							base.IsPressed = false;
					}

					if (! _owner.MenuItemMode)
						base.IsHot = false;

					_owner.OnClick();

					// The click handler may dispose the component, and in that case the hot state
					// is left alone. Otherwise hot was cleared before the click and is restored
					// from focus or pointer position.
					if ((! _owner.MenuItemMode) && (! _owner.InputComponent.IsDisposed))
						base.IsHot = _owner.Focused || InputUtil.IsElementHot(this);
				}
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// _owner is null until the constructor body runs, so state changes before that are not
			// forwarded.
			if (_owner != null)
			{
				if (IsPressed != (((oldFlags & Element.ElementFlags.IsPressed) == Element.ElementFlags.IsPressed)))
				{
					// this to let the shade effect shown on the entire button surface
					_owner.IsPressed = IsPressed;
					_owner.OnPressedChanged();
					// if CheckOnClick, can't raise IsPressedChanged event in OnClick
					// because it will raise twice in that case
					if (! CheckOnClick)
						_owner.InputButton.RaisePressedChanged();
				}
				if (IsHot != (((oldFlags & Element.ElementFlags.IsHot) == Element.ElementFlags.IsHot)))
				{
					_owner.OnHotChanged();
				}
			}
		}
		#endregion
	}
	#endregion
}
