/*
 * Builds and drives a check box inside an input panel. A nested button element holds the check
 * state and turns mouse input into clicks. The outer element builds the visual tree, maps its
 * properties onto that inner element, styles it and handles focus, keyboard and mnemonic input.
 * Mouse release, Space release and mnemonics all end in a click on the inner element; OnClick
 * advances the state and calls RaiseCheckedChanged and RaiseClick on the owning InputCheckBox.
 * Pressed and hot changes on the inner element are copied onto the outer element and repaint the
 * box image, whose look UpdateStyle picks from those flags and the check state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Framework;

namespace C1.Win.InputPanel
{
	#region XInputCheckBox

	internal class XInputCheckBox : XInputElement
	{
		#region sub InputCheckBoxElement class

		/// <summary>
		/// Inner clickable element; it owns the check state and copies its pressed and hot flags
		/// onto the outer XInputCheckBox.
		/// </summary>
		private class InputCheckBoxElement : InputBaseButtonElement
		{
			#region fields
			private XInputCheckBox _owner;
			private CheckState _checkState;
			/// <summary>
			/// Set only when a left press began here while CanClick was true, so moves and releases
			/// from presses that began elsewhere are ignored.
			/// </summary>
			private bool _mouseDownOccured;
			#endregion

			#region ctor

			internal InputCheckBoxElement(XInputCheckBox owner) :
				base(owner.InputComponent)
			{
				_owner = owner;
			}

			#endregion

			#region public
			/// <summary>
			/// Indeterminate reads as false; assigning false from Indeterminate gives Unchecked.
			/// </summary>
			internal bool Checked
			{
				get
				{
					return (_checkState == CheckState.Checked);
				}
				set
				{
					CheckState = value ? CheckState.Checked : CheckState.Unchecked;
				}
			}

			internal CheckState CheckState
			{
				get
				{
					return _checkState;
				}
				set
				{
					// Assigning the current value returns here, so no event is raised and nothing
					// repaints.
					if (value == _checkState)
						return;

					_checkState = value;
					// While the component is initializing, the value is stored silently: no event,
					// no hot change, no repaint.
					if (!_owner.InputComponent.Initializing)
					{
						// Hot is cleared before the event and set again afterwards only if the
						// owner is focused or the pointer is still over this element; otherwise
						// only the box image is invalidated so the new glyph draws.
						IsHot = false;
						_owner.InputCheckBox.RaiseCheckedChanged(EventArgs.Empty);
						if (((Element)_owner).Focused || InputUtil.IsElementHot(this))
						{
							IsHot = true;
						}
						else
						{
							InvalidateCheckBoxImage();
						}
					}
				}
			}
			#endregion

			#region protected

			protected override void OnClick()
			{
				// On a read-only panel, or when CanClick is false, the click changes nothing and
				// RaiseClick is not called.
				if (CanClick() && !_owner.ReadOnly)
				{
					// When the owner is a tab stop, a click acts only while it is focused, which
					// is why the mouse and mnemonic paths focus it first.
					if (!_owner.TabStop || ((Element)_owner).Focused)
					{
						if (!_owner.ThreeState)
						{
							Checked = !Checked;
						}
						else
						{
							// Three-state cycle: Unchecked (the default branch) goes to Checked,
							// Checked to Indeterminate, and Indeterminate back to Unchecked.
							switch (CheckState)
							{
								default:
									CheckState = CheckState.Checked;
									break;
								case CheckState.Checked:
									CheckState = CheckState.Indeterminate;
									break;
								case CheckState.Indeterminate:
									CheckState = CheckState.Unchecked;
									break;
							}
						}
						// Called after the state has changed, so click handlers see the new state.
						_owner.InputCheckBox.RaiseClick(true);
					}
				}
			}

			protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
			{
				if (_owner != null)
				{
					// Because == binds tighter than ^, this compares the current flag with the old
					// one and is true only when Pressed changed; for example, old flags with
					// Pressed and IsPressed now false give false ^ true, which is true.
					if (IsPressed ^ (oldFlags & C1.Framework.Element.ElementFlags.Pressed) == C1.Framework.Element.ElementFlags.Pressed)
					{
						((Element)_owner).IsPressed = IsPressed;
						_owner.OnPressedChanged();
					}
					if (IsHot ^ (oldFlags & C1.Framework.Element.ElementFlags.Hot) == C1.Framework.Element.ElementFlags.Hot)
					{
						((Element)_owner).IsHot = IsHot;
						_owner.OnHotChanged();
					}
					// Repaints on every state change, since UpdateStyle picks the image brushes
					// from the pressed and hot flags.
					InvalidateCheckBoxImage();
				}
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left && CanClick())
				{
					_mouseDownOccured = true;
					IsPressed = true;
				}
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				// During a drag, the pressed look follows whether the pointer is still over the
				// element, so it can leave and come back.
				if (_mouseDownOccured)
					IsPressed = InputUtil.IsElementHot(this);
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left && _mouseDownOccured)
				{
					_mouseDownOccured = false;
					// A release away from the element cancels the press without a click.
					if (InputUtil.IsElementHot(this))
					{
						_owner.FocusIfAvailable(true);
						OnClick();
					}
					IsPressed = false;
				}
			}

			public override void OnMouseLeave(EventArgs e)
			{
				// A focused check box keeps its hot look, which OnGotFocus set, after the pointer
				// leaves.
				if (!((Element)_owner).Focused)
				{
					IsHot = false;
				}
			}

			#endregion

			#region private

			private void InvalidateCheckBoxImage()
			{
				if (_owner.CheckBoxImageElement != null)
				{
					_owner.CheckBoxImageElement.Invalidate();
				}
			}

			#endregion
		}

		#endregion

		#region fields
		private InputCheckBoxElement _checkBoxElement;
		private DockPanel _dockPanel;
		private RowPanel _imageCell;
		private RowPanel _textCell;
		private Element _checkBoxImage;
		private TextElement _textElement;
		private HorizontalAlignment _checkAlign;
		private bool _threeState;
		#endregion

		#region ctor

		internal XInputCheckBox(InputCheckBox inputCheckBox) :
			base(inputCheckBox)
		{

		}

		#endregion

		#region public

		/// <summary>
		/// Builds the tree: check box element, then dock panel, then an image cell docked left and
		/// a text cell filling the rest. The properties below dereference these fields, so this
		/// must run first.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.AutoEllipsis = true;

			// This is created first because its constructor takes this owner.
			_checkBoxElement = new InputCheckBoxElement(this);
			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_checkBoxImage = new Element();
			_textCell = new RowPanel();
			_textElement = new InputTextElement(this);
			_textElement.Text = string.Empty;

			_imageCell.Children.Add(_checkBoxImage);
			_textCell.Children.Add(_textElement);

			// Docking starts on the left; ApplyStyleSet moves the image cell according to
			// CheckAlign.
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);

			_checkBoxElement.Children.Add(_dockPanel);

			Children.Add(_checkBoxElement);
		}

		internal InputCheckBox InputCheckBox
		{
			get
			{
				return (InputCheckBox)this.InputComponent;
			}
		}

		/// <summary>
		/// True only when a panel exists and is read-only.
		/// </summary>
		internal bool ReadOnly
		{
			get
			{
				GaldaZoPanel p = InputComponent.InputPanel;
				return (p != null && p.ReadOnly);
			}
		}

		/// <summary>
		/// Only stores the flag; it takes effect on the next click cycle and does not change the
		/// current state.
		/// </summary>
		internal bool ThreeState
		{
			get
			{
				return _threeState;
			}
			set
			{
				_threeState = value;
			}
		}

		internal bool Checked
		{
			get
			{
				return _checkBoxElement.Checked;
			}
			set
			{
				_checkBoxElement.Checked = value;
			}
		}

		internal CheckState CheckState
		{
			get
			{
				return _checkBoxElement.CheckState;
			}
			set
			{
				_checkBoxElement.CheckState = value;
			}
		}

		internal string Text
		{
			get
			{
				return _textElement.Text;
			}
			set
			{
				_textElement.Text = value;
			}
		}

		internal Element CheckBoxImageElement
		{
			get
			{ return _checkBoxImage; }
		}

		/// <summary>
		/// A new value reapplies the theme, so ApplyStyleSet re-docks the image cell and re-pads
		/// the text.
		/// </summary>
		internal HorizontalAlignment CheckAlign
		{
			get
			{
				return _checkAlign;
			}
			set
			{
				if (value != _checkAlign)
				{
					_checkAlign = value;
					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Returns -1 when the inner element sizes itself automatically, and otherwise its fixed
		/// height.
		/// </summary>
		internal override int ElementHeight
		{
			get
			{
				return !_checkBoxElement.AutoHeight ? _checkBoxElement.Height : -1;
			}
			set
			{
				_checkBoxElement.Height = value;
			}
		}

		internal override int ElementWidth
		{
			get
			{
				return !_checkBoxElement.AutoWidth ? _checkBoxElement.Width : -1;
			}
			set
			{
				_checkBoxElement.Width = value;
			}
		}

		internal override Element ContentElement
		{
			get
			{
				return _checkBoxImage;
			}
		}

		internal override Element ToolTippedElement
		{
			get
			{
				return _checkBoxElement;
			}
		}
		#endregion

		#region protected

		/// <summary>
		/// Returns true for the dynamic style names it fills and false for any other name. For
		/// CheckImage, the first matching case among disabled, pressed, hot and normal is used;
		/// Unchecked leaves BackImage unset, so only the border and background draw.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			InputStyle istyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet colorSet = istyle.ColorSet;

			switch (ds.Name)
			{
				case "CheckImage":
					ds.Border = new Framework.Thickness(1, 1, 1, 1);

					if (!_checkBoxElement.IsEnabled)
					{
						ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonDisabledBorder);
						ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.CheckBoxDisabled);
						switch (_checkBoxElement.CheckState)
						{
							case CheckState.Checked:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMarkDisabled], false);
								break;
							case CheckState.Indeterminate:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.IndeterminateMark, colorSet[StyleColor.CheckMarkDisabled], false);
								break;
						}
						break;
					}
					else if (_checkBoxElement.IsPressed)
					{
						ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonPressedBorder);
						ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
						switch (_checkBoxElement.CheckState)
						{
							case CheckState.Checked:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMarkPressed], false);
								break;
							case CheckState.Indeterminate:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.IndeterminateMark, colorSet[StyleColor.CheckMarkPressed], false);
								break;
						}
						break;
					}
					else if (_checkBoxElement.IsHot)
					{
						ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonHotBorder);
						ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
						switch (_checkBoxElement.CheckState)
						{
							case CheckState.Checked:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMarkHot], false);
								break;
							case CheckState.Indeterminate:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.IndeterminateMark, colorSet[StyleColor.CheckMarkHot], false);
								break;
						}
						break;
					}
					else
					{
						ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonBorder);
						ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.CheckBox);
						switch (_checkBoxElement.CheckState)
						{
							case CheckState.Checked:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.CheckMark, colorSet[StyleColor.CheckMark], false);
								break;
							case CheckState.Indeterminate:
								ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.IndeterminateMark, colorSet[StyleColor.CheckMark], false);
								break;
						}
						break;
					}
				case "NormalText":
					if (!IsEnabled)
						ds.ForeColor = colorSet[StyleColor.DisabledText];
					else
						ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.Text]);
					break;
				default:
					return false;
			}

			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();

			InputStyle istyle = xss.InputStyle;
			CustomStyle cs = this.InputComponent.Style;

			Style = cs.GetElementStyle(this, xss[XElementStyles.CheckRadio]);

			_checkBoxElement.Style = xss[XCoreStyles.SpreadContents];
			_dockPanel.Style = xss[XCoreStyles.SpreadContents];

			_imageCell.Style = xss[XCoreStyles.ImageCell];
			Framework.Style xs = xss[XElementStyles.CheckImage];
			_checkBoxImage.Style = xs;
			// The box is the zoomed check box size plus the style margins; for example, a zoomed
			// size of 13 with horizontal margins totalling 2 gives a width of 15.
			_checkBoxImage.Width = xss.Zoom(istyle.ConstSet[StyleConst.CheckBoxSize]) + xs.Margins.Width;
			_checkBoxImage.Height = xss.Zoom(istyle.ConstSet[StyleConst.CheckBoxSize]) + xs.Margins.Height;

			GaldaZoPanel p = InputComponent.InputPanel;
			Size childSpacing = xss.ZoomSize(p.ChildSpacing);
			// Left puts the box left with the text padded on its left, Right mirrors that, and
			// Center puts the box on top with the text padded from above. Each style is cloned so
			// that setting Padding does not change the shared style.
			switch (_checkAlign)
			{
				case HorizontalAlignment.Left:
					_textCell.Style = xss[XElementStyles.CheckRadioLeft].Clone();
					_textCell.Style.Padding = new Framework.Thickness(childSpacing.Width, 0, 0, 0);
					// SetDock is called only when the dock differs from the current one.
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Left)
						_dockPanel.SetDock(_imageCell, DockStyle.Left);
					break;
				case HorizontalAlignment.Right:
					_textCell.Style = xss[XElementStyles.CheckRadioRight].Clone();
					_textCell.Style.Padding = new Framework.Thickness(0, 0, childSpacing.Width, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Right)
						_dockPanel.SetDock(_imageCell, DockStyle.Right);
					break;
				case HorizontalAlignment.Center:
					_textCell.Style = xss[XElementStyles.CheckRadioTop].Clone();
					_textCell.Style.Padding = new Framework.Thickness(0, childSpacing.Height, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Top)
						_dockPanel.SetDock(_imageCell, DockStyle.Top);
					break;
			}

			_textElement.Style = cs.GetTextStyle(xss[XCoreStyles.NormalText], false);
		}

		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			InputStyle istyle = panel.InputStyle;

			Color foreColor = istyle.ColorSet[StyleColor.Text];
			Color backColor = istyle.BrushSet.GetBrushProvider(StyleBrush.Panel).GetBrushColor();

			// The focus rectangle surrounds only the text, widened by 2 pixels on each side and
			// made 1 pixel taller; for example, 40x15 text bounds become 44x16.
			Rectangle rect = panel.GetBounds(_textElement);
			rect.Inflate(2, 0);
			rect.Height += 1;

			ControlPaint.DrawFocusRectangle(g, rect, foreColor, backColor);
		}

		public override void OnGotFocus(EventArgs e)
		{
			_checkBoxElement.IsHot = true;

			base.OnGotFocus(e);

			GaldaZoPanel p = HostControl as GaldaZoPanel;
			// RaiseGotFocus is skipped while the host panel reports PendingFocus.
			if (p == null || !p.PendingFocus)
			{
				InputComponent.RaiseGotFocus();
			}
		}

		public override void OnLostFocus(EventArgs e)
		{
			_checkBoxElement.IsHot = false;

			GaldaZoPanel p = InputComponent.InputPanel;
			if (p != null)
			{
				// This area is one pixel larger than the drawn focus rectangle at the top and
				// bottom, so the repaint erases all of it.
				Rectangle rect = p.GetBounds(_textElement);
				rect.Inflate(2, 1);
				rect.Height += 1;
				p.Invalidate(rect);
			}

			InputComponent.RaiseLostFocus();
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Escape is claimed only while the box is pressed, so OnKeyUp can cancel the press; in
			// all other cases the base class decides.
			if (keyData == Keys.Escape || keyData == (Keys.Shift | Keys.Escape))
			{
				if (_checkBoxElement.IsPressed)
					return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// Component handlers run first; if they mark the key handled, Space does not press the
			// box.
			InputComponent.RaiseKeyDown(e);

			if (!e.Handled && e.KeyCode == Keys.Space)
			{
				// Only Space alone or Shift+Space presses the box; other modifier combinations are
				// ignored.
				if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
				{
					_checkBoxElement.IsPressed = true;
					e.Handled = true;
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);

			// Acts only on a press begun by Space: releasing Space clicks, and Escape cancels
			// without clicking.
			if (!e.Handled && _checkBoxElement.IsPressed)
			{
				if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
				{
					if (e.KeyCode == Keys.Space)
					{
						_checkBoxElement.IsPressed = false;
						_checkBoxElement.PerformClick();
						e.Handled = true;
					}
					else if (e.KeyCode == Keys.Escape)
					{
						_checkBoxElement.IsPressed = false;
						e.Handled = true;
					}
				}
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
		}
		#endregion
		#region internal
		internal override bool WantsMnemonic(char charCode)
		{
			// Control.IsMnemonic matches the character after an ampersand in Text, and only a
			// visible, enabled box accepts it.
			return (IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text));
		}

		internal override bool ProcessMnemonic(char charCode)
		{
			// Focuses before clicking, like the mouse path, because OnClick ignores an unfocused
			// tab-stop owner.
			FocusIfAvailable(true);
			_checkBoxElement.PerformClick();

			return true;
		}
		#endregion
	}

	#endregion
}
