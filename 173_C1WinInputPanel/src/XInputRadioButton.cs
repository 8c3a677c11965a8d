/*
 * Renders and drives one radio button in the input panel: an inner button element holds the
 * checked state and hosts a dock panel with an image cell (outer ring plus inner mark) and a text
 * cell. ApplyStyleSet sizes the ring and mark and docks the image cell left, right or top
 * according to CheckAlign, while UpdateStyle colors the ring, mark and text by enabled, pressed
 * and hot state. Checking a button unchecks the other buttons of the group returned by
 * UpdateGroup, then raises checked and selected-index events. Focus, Up/Down keys and mnemonics
 * all go through PerformClick or the Checked setter, and the host panel's ReadOnly blocks changes.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    internal class XInputRadioButton : XInputElement
    {
        InputRadioButtonElement _radioButtonElement;
        DockPanel _dockPanel;
        RowPanel _imageCell, _textCell;
        Element _radioButtonImage;
        Element _radioInnerImage;
        TextElement _textElement;

        /// <summary>
        /// Never null: the GroupName setter maps null to an empty string.
        /// </summary>
        string _groupName = string.Empty;
        /// <summary>
        /// Keeps the requested tab stop apart from the TabStop flag, which the inner element's
        /// Checked setter raises only while the button is checked.
        /// </summary>
        bool _tabStop = true;
        HorizontalAlignment _checkAlign = HorizontalAlignment.Left;

        internal XInputRadioButton(InputRadioButton inputRadioButton)
            : base(inputRadioButton)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            AutoEllipsis = true;
            // The flag starts cleared because an unchecked button is not a tab stop; checking it
            // sets the flag.
            SetFlags(ElementFlags.TabStop, false);
            _radioButtonElement = new InputRadioButtonElement(this);
            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _radioButtonImage = new RowPanel();
            _radioInnerImage = new Element();
            _textElement = new InputTextElement(this);
            _textElement.Text = string.Empty;
            _radioButtonImage.Children.Add(_radioInnerImage);
            _imageCell.Children.Add(_radioButtonImage);
            _textCell.Children.Add(_textElement);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);
            _radioButtonElement.Children.Add(_dockPanel);
            Children.Add(_radioButtonElement);
        }

        internal bool ReadOnly
        {
            // With no host panel the button counts as editable.
            get { return InputComponent.InputPanel?.ReadOnly ?? false; }
        }

        internal bool Checked
        {
            get { return _radioButtonElement.Checked; }
            set { _radioButtonElement.Checked = value; }
        }

        internal string GroupName
        {
            get { return _groupName; }
            set
            {
                if (value == null)
                    value = string.Empty;
                _groupName = value;
            }
        }

        internal string Text
        {
            get { return _textElement.Text; }
            set { _textElement.Text = value; }
        }

        internal Element RadioButtonImageElement
        {
            get { return _radioButtonImage; }
        }

        /// <summary>
        /// The getter returns the stored request, not the flag, since the flag also follows the
        /// checked state.
        /// </summary>
        internal override bool TabStop
        {
            get
            {
                return _tabStop;
            }
            set
            {
                SetFlags(ElementFlags.TabStop, value);
                _tabStop = value;
            }
        }

        internal HorizontalAlignment CheckAlign
        {
            get { return _checkAlign; }
            set
            {
                if (value != _checkAlign)
                {
                    _checkAlign = value;
                    // Restyling is needed because ApplyStyleSet is where the image cell is
                    // re-docked and the text padding is rebuilt for the new alignment.
                    ReapplyTheme();
                }
            }
        }

        internal override int ElementHeight
        {
            // -1 reports auto height; otherwise the inner element's fixed height.
            get { return _radioButtonElement.AutoHeight ? -1 : _radioButtonElement.Height; }
            set { _radioButtonElement.Height = value; ; }
        }

        internal override int ElementWidth
        {
            get { return _radioButtonElement.AutoWidth ? -1 : _radioButtonElement.Width; }
            set { _radioButtonElement.Width = value; ; }
        }

        internal override Element ContentElement
        {
            get { return _radioButtonImage; }
        }

        internal override Element ToolTippedElement
        {
            get { return _radioButtonElement; }
        }

        /// <summary>
        /// Returns true for the three dynamic style names handled here and false for any other
        /// name.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle style = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet colorSet = style.ColorSet;
            switch (ds.Name)
            {
                case "RadioInnerImage":
                    // No brush is assigned to the mark while unchecked.
                    if (_radioButtonElement.Checked)
                    {
                        StyleColor colorName;
                        // Priority is disabled, then pressed, then hot, then normal, so a disabled
                        // button never shows a pressed color.
                        if (!_radioButtonElement.IsEnabled)
                            colorName = StyleColor.CheckMarkDisabled;
                        else if (_radioButtonElement.IsPressed)
                            colorName = StyleColor.CheckMarkPressed;
                        else if (_radioButtonElement.IsHot)
                            colorName = StyleColor.CheckMarkHot;
                        else
                            colorName = StyleColor.CheckMark;
                        ds.BackBrushProvider = colorSet.GetBrushProvider(colorName);
                    }
                    return true;
                case "RadioButtonImage":
                    // The ring always gets a 1-pixel border; only its colors depend on state.
                    ds.Border = new Thickness(1);
                    if (_radioButtonElement.IsEnabled)
                    {
                        StyleColor colorName;
                        StyleBrush brushName;
                        if (_radioButtonElement.IsPressed)
                        {
                            colorName = StyleColor.ButtonPressedBorder;
                            brushName = StyleBrush.ButtonPressed;
                        }
                        else if (_radioButtonElement.IsHot)
                        {
                            colorName = StyleColor.ButtonHotBorder;
                            brushName = StyleBrush.ButtonHot;
                        }
                        else
                        {
                            colorName = StyleColor.ButtonBorder;
                            brushName = StyleBrush.CheckBox;
                        }
                        ds.BorderBrush = colorSet.GetBrush(colorName);
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(brushName);
                    }
                    else
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonDisabledBorder);
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.CheckBoxDisabled);
                    }
                    return true;
                case "NormalText":
                    if (!IsEnabled)
                        ds.ForeColor = colorSet[StyleColor.DisabledText];
                    else
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.Text]);
                    return true;
            }
            return false;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();
            InputStyle style = xss.InputStyle;
            CustomStyle custom = InputComponent.Style;
            this.Style = custom.GetElementStyle(this, xss[XElementStyles.CheckRadio]);
            _radioButtonElement.Style = xss[XCoreStyles.SpreadContents];
            _dockPanel.Style = xss[XCoreStyles.SpreadContents];
            _imageCell.Style = xss[XCoreStyles.ImageCell];
            _radioButtonImage.Style = xss[XElementStyles.RadioButtonImage];
            _radioButtonImage.Width = xss.Zoom(style.ConstSet[StyleConst.RadioBoxSize]);
            _radioButtonImage.Height = xss.Zoom(style.ConstSet[StyleConst.RadioBoxSize]);
            _radioInnerImage.Style = xss[XElementStyles.RadioInnerImage];
            _radioInnerImage.Width = xss.Zoom(style.ConstSet[StyleConst.RadioMarkSize]);
            _radioInnerImage.Height = xss.Zoom(style.ConstSet[StyleConst.RadioMarkSize]);
            // Keeps the mark centered on whole pixels: a ring of 13 and a mark of 6 differ by 7,
            // so the mark grows to 7 and leaves 3 pixels on each side.
            if (_radioButtonImage.Width > 0 && _radioInnerImage.Width > 0 && (_radioButtonImage.Width - _radioInnerImage.Width) % 2 == 1)
            {
                _radioInnerImage.Width++;
                _radioInnerImage.Height++;
            }
            GaldaZoPanel panel = xss.InputPanel;
            // The zoomed child spacing becomes the gap between the image and the text.
            Size child = panel.ZoomSize(panel.ChildSpacing);
            switch (_checkAlign)
            {
                case HorizontalAlignment.Left:
                    // The shared style is cloned so setting padding here does not change other
                    // elements that use it.
                    _textCell.Style = (Style)xss[XElementStyles.CheckRadioLeft].Clone();
                    _textCell.Style.Padding = new Thickness(child.Width, 0, 0, 0);
                    if (_dockPanel.GetDock(_imageCell) != DockStyle.Left)
                        _dockPanel.SetDock(_imageCell, DockStyle.Left);
                    break;
                case HorizontalAlignment.Right:
                    _textCell.Style = (Style)xss[XElementStyles.CheckRadioRight].Clone();
                    _textCell.Style.Padding = new Thickness(0, 0, child.Width, 0);
                    if (_dockPanel.GetDock(_imageCell) != DockStyle.Right)
                        _dockPanel.SetDock(_imageCell, DockStyle.Right);
                    break;
                // Center places the ring above the text, with the gap as top padding.
                case HorizontalAlignment.Center:
                    _textCell.Style = (Style)xss[XElementStyles.CheckRadioTop].Clone();
                    _textCell.Style.Padding = new Thickness(0, child.Height, 0, 0);
                    if (_dockPanel.GetDock(_imageCell) != DockStyle.Top)
                        _dockPanel.SetDock(_imageCell, DockStyle.Top);
                    break;
            }
            _textElement.Style = custom.GetTextStyle(xss[XCoreStyles.NormalText], false);
        }

        /// <summary>
        /// The focus rectangle surrounds only the text, widened by 2 pixels on each side and made 1
        /// pixel taller.
        /// </summary>
        internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
        {
            InputStyle style = panel.InputStyle;
            Color color = style.ColorSet[StyleColor.Text];
            Color backColor = style.BrushSet.GetBrushProvider(StyleBrush.Panel).GetBrushColor();
            Rectangle rect = panel.GetBounds(_textElement);
            rect.Inflate(2, 0);
            rect.Height += 1;
            ControlPaint.DrawFocusRectangle(g, rect, color, backColor);
        }

        public override void OnGotFocus(EventArgs e)
        {
            // Receiving focus selects the button and raises Click, unless it is already checked or
            // the panel is read-only.
            if (!Checked && !ReadOnly)
            {
                Checked = true;
                InputRadioButton.RaiseClick(true);
            }
            _radioButtonElement.IsHot = true;
            base.OnGotFocus(e);
            GaldaZoPanel panel = HostControl as GaldaZoPanel;
            // The GotFocus event is skipped while the panel has focus pending.
            if (panel == null || !panel.PendingFocus)
                InputComponent.RaiseGotFocus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            _radioButtonElement.IsHot = false;
            GaldaZoPanel panel = InputComponent.InputPanel;
            if (panel != null)
            {
                // Invalidates a slightly larger area than DrawFocusRectangle painted, so the focus
                // rectangle is erased.
                Rectangle rect = panel.GetBounds(_textElement);
                rect.Inflate(2, 1);
                rect.Height += 1;
                panel.Invalidate(rect);
            }
            InputComponent.RaiseLostFocus();
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Up and Down are claimed as input keys so they reach OnKeyDown for moving through the
            // group.
            if (keyData == Keys.Up || keyData == Keys.Down)
                return true;
            return base.IsInputKey(keyData);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // User handlers run first; if one sets Handled, no group navigation happens.
            InputComponent.RaiseKeyDown(e);
            if (!e.Handled)
            {
                if (e.KeyData == Keys.Up)
                {
                    PreviousRadioButton();
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Down)
                {
                    NextRadioButton();
                    e.Handled = true;
                }
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            InputComponent.RaiseKeyPress(e);
            base.OnKeyPress(e);
        }

        internal override bool WantsMnemonic(char charCode)
        {
            // Matches only when the button is visible, enabled and its text marks charCode as a
            // mnemonic.
            return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
        }

        internal override bool ProcessMnemonic(char charCode)
        {
            // PerformClick goes through OnClick, so the read-only and focus rules still apply.
            _radioButtonElement.PerformClick();
            return true;
        }

        internal InputRadioButton InputRadioButton
        {
            get { return (InputRadioButton)InputComponent; }
        }

        /// <summary>
        /// Scans backwards for the nearest visible and enabled button and clicks it; with buttons
        /// A, B, C, current C and B disabled, index 1 is skipped and A is clicked. If none is found
        /// nothing happens, and there is no wrap to the end.
        /// </summary>
        void PreviousRadioButton()
        {
            if (!ReadOnly)
            {
                InputRadioButton radioButton = InputRadioButton;
                // UpdateGroup refreshes Buttons and ButtonIndex before they are indexed.
                radioButton.UpdateGroup();
                int index = radioButton.ButtonIndex - 1;
                List<InputRadioButton> buttons = radioButton.Buttons;
                XInputElement element = null;
                while (index >= 0)
                {
                    element = buttons[index].XInputElement;
                    if (element.IsVisible && element.IsEnabled)
                        break;
                    index--;
                }
                if (index >= 0)
                    ((XInputRadioButton)element)._radioButtonElement.PerformClick();
            }
        }

        /// <summary>
        /// Mirror of PreviousRadioButton, scanning forwards and stopping at the last button without
        /// wrapping.
        /// </summary>
        void NextRadioButton()
        {
            if (!ReadOnly)
            {
                InputRadioButton radioButton = InputRadioButton;
                radioButton.UpdateGroup();
                int index = radioButton.ButtonIndex + 1;
                List<InputRadioButton> buttons = radioButton.Buttons;
                XInputElement element = null;
                while (index < buttons.Count)
                {
                    element = buttons[index].XInputElement;
                    if (element.IsVisible && element.IsEnabled)
                        break;
                    index++;
                }
                if (index < buttons.Count)
                    ((XInputRadioButton)element)._radioButtonElement.PerformClick();
            }
        }

        /// <summary>
        /// Holds the checked flag, turns mouse input into clicks and forwards pressed and hot
        /// changes to the owner.
        /// </summary>
        private class InputRadioButtonElement : InputBaseButtonElement
        {
            XInputRadioButton _owner;
            bool _checked;

            internal InputRadioButtonElement(XInputRadioButton owner)
                : base(owner.InputComponent)
            {
                _owner = owner;
            }

            internal new bool Checked
            {
                get { return _checked; }
                set
                {
                    if (value != _checked)
                    {
                        _checked = value;
                        // Only the checked button of a group is a tab stop.
                        _owner.SetFlags(ElementFlags.TabStop, value);
                        // Checking a button that is not the focused element clears the view's
                        // focused element.
                        if (value && HostView != null && _owner != HostView.FocusedElement)
                            HostView.Focus(null);
                        // During initialization the flag changes without events or group updates.
                        if (!_owner.InputComponent.Initializing)
                        {
                            InputRadioButton radioButton = _owner.InputRadioButton;
                            if (!value)
                            {
                                // Unchecking raises only this button's event; the group is handled
                                // by the button being checked.
                                radioButton.RaiseCheckedChanged();
                                InvalidateRadioButtonImage();
                            }
                            else
                            {
                                radioButton.UpdateGroup();
                                int index = radioButton.ButtonIndex;
                                List<InputRadioButton> buttons = radioButton.Buttons;
                                // Other buttons are unchecked before this one raises its
                                // CheckedChanged event.
                                for (int i = 0; i < buttons.Count; i++)
                                    if (i != index)
                                        buttons[i].Checked = false;
                                // Hot is cleared and set again only if the owner is focused or the
                                // pointer is over the element; otherwise the ring is invalidated
                                // directly.
                                IsHot = false;
                                radioButton.RaiseCheckedChanged();
                                // Every button in the group raises SelectedIndexChanged, not just
                                // the ones whose state changed.
                                for (int i = 0; i < buttons.Count; i++)
                                    buttons[i].RaiseSelectedIndexChanged();
                                if (_owner.Focused || InputUtil.IsElementHot(this))
                                    IsHot = true;
                                else
                                    InvalidateRadioButtonImage();
                            }
                        }
                    }
                }
            }

            protected override void OnClick()
            {
                // When read-only, clicking a checked button only focuses it; when TabStop is on,
                // focus must be obtained first, and if that fails the button stays unchecked.
                if (CanClick())
                {
                    if (!_owner.ReadOnly)
                    {
                        if (!Checked && (!_owner.TabStop || _owner.FocusIfAvailable(false)))
                        {
                            Checked = true;
                            _owner.InputRadioButton.RaiseClick(true);
                        }
                    }
                    else if (Checked)
                        _owner.FocusIfAvailable(true);
                }
            }

            public override void OnMouseUp(MouseEventArgs e)
            {
                // A click fires on left-button release while pressed; Pressed is cleared
                // afterwards.
                if (IsPressed && e.Button == MouseButtons.Left)
                {
                    OnClick();
                    IsPressed = false;
                }
            }

            public override void OnMouseLeave(EventArgs e)
            {
                // Hot stays set while the owner has focus, matching OnGotFocus.
                if (!_owner.Focused)
                    IsHot = false;
            }

            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                // _owner is unset while the base constructor runs, so state changes raised then
                // are ignored.
                if (_owner != null)
                {
                    // XOR detects a change between the old and current pressed flags, so the owner
                    // is updated only on transitions.
                    if (IsPressed ^ ((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed))
                    {
                        _owner.IsPressed = IsPressed;
                        _owner.OnPressedChanged();
                    }
                    if (IsHot ^ ((oldFlags & ElementFlags.HotTrack) == ElementFlags.HotTrack))
                    {
                        _owner.IsHot = IsHot;
                        _owner.OnHotChanged();
                    }
                    InvalidateRadioButtonImage();
                }
            }

            private void InvalidateRadioButtonImage()
            {
                if (_owner.RadioButtonImageElement != null)
                    _owner.RadioButtonImageElement.Invalidate();
            }
        }
    }
}
