/*
 * Two element-tree controls for an input panel are built here: a split button with a clickable
 * half and a drop-down half, and a single-line text box. XInputSplitButton builds a dock panel
 * with the drop-down on the right and the button half filling the rest. ApplyStyleSet picks menu
 * or standalone styles, and UpdateStyle recomputes borders, brushes and colors from the dropped,
 * pressed, hot and enabled state. InputSplitButtonElement turns mouse input into presses and
 * clicks and pushes its pressed and hot flags up to its owner. XInputTextBox hosts a TextBox,
 * forwards its events to the input component, and tracks an uncommitted edit with TextChanged and
 * _previousText so Enter commits through validation and Escape restores the last committed text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;

namespace C1.Win.InputPanel
{
    #region No Doc

    #region XInputSplitButton

    /// <summary>
    /// The drop-down half is the inherited DropDownElement and the click half is _buttonElement;
    /// mouse, keyboard, mnemonic and style code each decide which half acts or looks hot.
    /// </summary>
    internal class XInputSplitButton : XInputMenu
    {
        #region Private fields

        /// <summary>
        /// Created in CreateButtons; the members below use it assuming that method has already run.
        /// </summary>
        private InputSplitButtonElement			_buttonElement;

        #endregion

        #region Public methods

        internal XInputSplitButton(InputSplitButton inputSplitButton)
            : base(inputSplitButton)
        {
        }

        protected override void CreateButtons()
        {
            // create elements:

            _dockPanel = new DockPanel();
            // All elements are created before any of them is linked into the tree below.
            _buttonElement = new InputSplitButtonElement(this);
            _imageCell = new RowPanel();
            _imageElement = new ButtonImageElement(this, false);
            _textCell = new RowPanel();
            _textElement = new InputTextElement(this);
            _textElement.Text = string.Empty;
            _arrowElement = new RowPanel();

            // build a tree:

            this.Children.Add(_dockPanel);
            // The drop-down part is docked to the right and the button takes the remaining space,
            // so the arrow sits at the trailing edge.
            _dockPanel.AddChild(this.DropDownElement, System.Windows.Forms.DockStyle.Right);
            _dockPanel.AddChild(_buttonElement, System.Windows.Forms.DockStyle.Fill);

            // The image cell is added before the text cell, so the image comes first inside the
            // button half.
            _buttonElement.Children.Add(_imageCell);
            _buttonElement.Children.Add(_textCell);
            
            _imageCell.Children.Add(_imageElement);

            _textCell.Children.Add(_textElement);

            // The arrow element lives inside the drop-down half, so hovering the arrow makes
            // DropDownElement hot, not the button half.
            this.DropDownElement.Children.Add(_arrowElement);
            
            // minimize cells:
            _imageCell.Visible = false;
            // Both cells start hidden, so a button with no image or text reserves no space for
            // them.
            _textCell.Visible = false;
        }

        #endregion

        #region Internal props

        internal InputSplitButtonElement ButtonElement
        {
            get
            {
                return _buttonElement;
            }
        }

      /// <summary>
      /// Returns -1 when the dock panel sizes its height automatically, otherwise its fixed height;
      /// the setter writes straight to the dock panel.
      /// </summary>
      internal override int ElementHeight
      {
         get
         {
            if (_dockPanel.AutoHeight)
               return -1;

            return _dockPanel.Height;
         }

         set
         {
            _dockPanel.Height = value;
         }
      }

      internal override int ElementWidth
      {
         get
         {
            if (_dockPanel.AutoWidth)
               return -1;

            return _dockPanel.Width;
         }

         set
         {
            _dockPanel.Width = value;
         }
      }

        /// <summary>
        /// Content is the whole dock panel, so sizing and layout cover both halves, not only the
        /// button half.
        /// </summary>
        internal override Element ContentElement
        {
            get
            {
                return _dockPanel;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true for every style name it handles and false for any other, leaving those to
        /// the caller. Most cases share one precedence: dropped down first, then hot, then enabled,
        /// then disabled.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            XStyleSet xss = (XStyleSet)ds.Owner;
            InputStyle istyle = xss.InputStyle;
            StyleColorSet colors = istyle.ColorSet;

            switch (ds.Name)
            {
                case "SplitOuter":
                    // The outer frame always has a 1-pixel border on all sides; only its color and
                    // background change with state.
                    ds.Border = new Thickness(1, 1, 1, 1);

                    if (IsDroppedDown)
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.ButtonPressedBorder);
                        ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (_buttonElement.IsHot || this.DropDownElement.IsHot)
                    {
                        // Either half being hot lights the whole outer frame, so hovering the
                        // arrow still highlights the button as a whole.
                        ds.BorderBrush = colors.GetBrush(StyleColor.ButtonHotBorder);
                        ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else if (IsEnabled)
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.ButtonBorder);
                        ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                    }
                    else
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.ButtonDisabledBorder);
                        ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
                    }

                    return true;

                // Sets nothing when dropped down or disabled, so in those states this element
                // keeps the brush its style already holds.
                case "SplitButton":
                    if (!IsDroppedDown && IsEnabled)
                    {
                        if (_buttonElement.IsPressed)
                        {
                            ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                        }
                        else if (_buttonElement.IsHot)
                        {
                            ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                        }
                        else if (this.DropDownElement.IsHot)
                        {
                            // When only the drop-down half is hot, the button half gets the normal
                            // brush while the frame is hot, so the hovered half stands out.
                            // Example: pointer over the arrow gives frame ButtonHot and button
                            // half Button.
                            ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                        }
                    }
                    
                    return true;

                case "SplitDropDown":
                    if (!IsDroppedDown && IsEnabled)
                    {
                        if (this.DropDownElement.IsHot)
                        {
                            // A 1-pixel left border only draws the divider between the two halves
                            // while either half is hovered.
                            ds.Border = new Thickness(1, 0, 0, 0);
                            ds.BorderBrush = colors.GetBrush(StyleColor.ButtonHotBorder);

                            ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                        }
                        else if (_buttonElement.IsHot)
                        {
                            // Hovering the button half still shows the divider, but the drop-down
                            // half keeps the normal background.
                            ds.Border = new Thickness(1, 0, 0, 0);
                            ds.BorderBrush = colors.GetBrush(StyleColor.ButtonHotBorder);
                            ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                        }
                    }

                    return true;

                // Keys on the button half being hot, not the whole control, so hovering only the
                // arrow leaves the text in its normal color. The disabled color skips
                // Style.GetForeColor.
                case "NormalText":
                    if (IsDroppedDown)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.ButtonPressedText]);
                    }
                    else if (_buttonElement.IsHot)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.ButtonHotText]);
                    }
                    else if (IsEnabled)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.ButtonText]);
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.ButtonDisabledText];
                    }
                    return true;

                // In menu mode hot is read from the control itself, which UpdateIsHot derives from
                // both halves.
                case "MenuText":
                    if (IsDroppedDown)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.MenuPressedText]);
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.MenuHotText]);
                    }
                    else if (IsEnabled)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.MenuText]);
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.MenuDisabledText];
                    }
                    return true;

                case "DropDownArrow":
                    // Arrow color precedence is dropped, then disabled, then drop-down hot, then
                    // normal. The final argument is fixed at false, where the submenu arrow passes
                    // ds.RightToLeft.
                    ds.BackImage = istyle.GlyphSet.GetColored(
                       StyleGlyph.SmallArrowDown,
                       IsDroppedDown ? colors[StyleColor.DropDownArrowPressed] :
                                       !IsEnabled ? colors[StyleColor.DropDownArrowDisabled] :
                                               this.DropDownElement.IsHot ? colors[StyleColor.DropDownArrowHot] :
                                                       colors[StyleColor.DropDownArrow],
                                                     false);

                    return true;

                // Only dropped or hot states set a brush; otherwise the menu style's own
                // background stays.
                case "MenuSplit":
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.MenuPressed);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
                    }

                    return true;

                case "MenuSplitDropDown":

                    if (!IsDroppedDown && IsEnabled)
                    {
                        // Border on top, right and bottom only; the left edge joins the button
                        // half of the menu item.
                        ds.Border = new Thickness(0, 1, 1, 1);
                        
                        if (this.DropDownElement.IsHot)
                        {
                            ds.BackBrushProvider = istyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
                        }
                        else
                        {
                            ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.DropDownBackground);
                        }
                    }

                    return true;

                // The braces scope tc to this case; the color is chosen first, then one glyph is
                // built from it.
                case "SubmenuArrowElement":
                    {
                        StyleColor tc;

                        if (IsDroppedDown)
                        {
                            tc = StyleColor.PressedSubmenuArrow;
                        }
                        else if (!IsEnabled)
                        {
                            tc = StyleColor.DisabledSubmenuArrow;
                        }
                        else if (this.DropDownElement.IsHot)
                        {
                            tc = StyleColor.HotSubmenuArrow;
                        }
                        else
                        {
                            tc = StyleColor.SubmenuArrow;
                        }

                        ds.BackImage = istyle.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, colors[tc], ds.RightToLeft);
                    }


                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// UpdateHW runs first and the image is resolved from Image, ImageIndex and ImageKey before
        /// either branch. Hosted in a menu, every part gets menu styles and a small image;
        /// otherwise split-button styles. The image element is styled last in both cases.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();
            InputStyle istyle = xss.InputStyle;

            InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);

            CustomStyle s = InputComponent.Style;

            if (IsHostedInMenu)
            {
                // Switches to menu item mode before any style is assigned, so MenuItemMode is
                // already set when the styles are applied.
                SwitchToMenuItemMode();
                InnerImage = InputUtil.ScaleImageToSmall(InnerImage);

                // In menu mode the raw style set entry is used, while the standalone branch passes
                // it through the component's custom style first.
                this.Style = xss[XCoreStyles.SpreadContents];

                _dockPanel.Style = xss[XMenuStyles.MenuSplit];
                _buttonElement.Style = xss[XMenuStyles.MenuSplitButton];
                this.DropDownElement.Style = xss[XMenuStyles.MenuSplitDropDown];

                _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                // The image cell is 16x16 scaled by the style set's zoom, then grown by the cell
                // style's Inflate to make room for its padding and border.
                _imageCell.Size = _imageCell.Style.Inflate(xss.ZoomSize(16, 16));
                _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                // In menu mode the arrow takes the zoomed glyph size as is; the standalone branch
                // also inflates it by its style.
                _arrowElement.Size = xss.ZoomSize(istyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));

                _textElement.Style = s.GetTextStyle(xss[XCoreStyles.MenuText], false);
            }
            else
            {
                this.Style = s.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);

                _dockPanel.Style = xss[XElementStyles.SplitOuter];
                _buttonElement.Style = xss[XElementStyles.SplitButton];
                this.DropDownElement.Style = xss[XElementStyles.SplitDropDown];

                _imageCell.Style = xss[XElementStyles.MenuImageCell];
                _textCell.Style = xss[XElementStyles.MenuTextCell];
                _arrowElement.Style = xss[XCoreStyles.DropDownArrow];
                _arrowElement.Size = _arrowElement.Style.Inflate(
                   xss.ZoomSize(istyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));

                _textElement.Style = s.GetTextStyle(xss[XCoreStyles.NormalText], false);
            }

            _imageElement.ApplyStyleSet(xss);
        }

        /// <summary>
        /// Draws focus only outside menu mode, around the button half inset 1 pixel per side.
        /// Example: button bounds 0,0,60,22 give a rectangle at 1,1 of size 58x20.
        /// </summary>
        internal override void DrawFocusRectangle(Graphics g, C1.Win.InputPanel.GaldaZoPanel panel)
        {
            if (!MenuItemMode)
            {
                Rectangle r1 = panel.GetBounds(_buttonElement);
                r1.Inflate(-1, -1);

                ControlPaint.DrawFocusRectangle(g, r1, Color.Black, Color.White);
            }
        }

        #endregion

        #region Virtual methods override

        internal override void OnClick()
        {
            base.OnClick();

            // The base handling runs first, then the component raises its Click with true.
            InputSplitButton.RaiseClick(true);
        }

        /// <summary>
        /// Refreshes the button half's hot flag from the pointer before the base opens the list,
        /// then UpdateIsHot(true) keeps a menu item highlighted while open.
        /// </summary>
        internal override void OnDroppedDown()
        {
            _buttonElement.IsHot = InputUtil.IsElementHot(_buttonElement);
            base.OnDroppedDown();
            UpdateIsHot(true);
        }

        /// <summary>
        /// With StayHotOnCloseUp, hover moves from the drop-down half to the button half after
        /// closing. UpdateIsHot(false) then recomputes from the halves alone.
        /// </summary>
        internal override void OnCloseUp()
        {
            base.OnCloseUp();

            if (StayHotOnCloseUp)
            {
                this.DropDownElement.IsHot = false;
                _buttonElement.IsHot = true;
                UpdateHoveredElement(null);
            }
            UpdateIsHot(false);
        }

        /// <summary>
        /// Re-derives the control's hot flag, counting it hot while the list is open.
        /// </summary>
        internal override void OnHotChanged()
        {
            base.OnHotChanged();
            UpdateIsHot(IsDroppedDown);
        }

        /// <summary>
        /// Only in menu item mode: the item is hot when open or when either half is hot. Example:
        /// value false, button half not hot, drop-down half hot gives IsHot true. Outside menu mode
        /// IsHot is left to InputSplitButtonElement.OnStateChanged.
        /// </summary>
        internal void UpdateIsHot(bool value)
        {
            if (MenuItemMode)
            {
                IsHot = value || _buttonElement.IsHot || this.DropDownElement.IsHot;
            }
        }

        /// <summary>
        /// The pointer position wins: whichever half is under it becomes the only hot half. With
        /// the pointer over neither half, the button half is hot exactly when focus was gained.
        /// </summary>
        protected override void HighlightOnFocusMovement(bool gotFocus)
        {
            if (InputUtil.IsElementHot(ButtonElement))
            {
                this.DropDownElement.IsHot = false;
                _buttonElement.IsHot = true;
            }
            else if (InputUtil.IsElementHot(this.DropDownElement))
            {
                _buttonElement.IsHot = false;
                this.DropDownElement.IsHot = true;
            }
            else
            {
                this.DropDownElement.IsHot = false;
                _buttonElement.IsHot = gotFocus;
            }
        }

        /// <summary>
        /// Outside menu mode, Shift+Escape is claimed as input while the button half is pressed, so
        /// ProcessKeyUp can cancel that press.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (keyData == (Keys.Escape | Keys.Shift) && !MenuItemMode)
            {
                if (_buttonElement.IsPressed)
                {
                    return true;
                }
            }

            return base.IsInputKey(keyData);
        }

        protected override void ProcessKeyDown(KeyEventArgs e)
        {
            // KeyData equality means plain F4 and plain Space only; Shift+Space fails this test
            // and reaches the next branch.
            bool down = (e.KeyData == Keys.F4 ||
                e.KeyData == Keys.Space ||
                (e.KeyCode == Keys.Down && e.Modifiers == Keys.Alt)
                );


            if (down)
            {
                // Opening the list goes through the drop-down half's click, the same path as a
                // mouse click on the arrow.
                DropDownElement.PerformClick();
                e.Handled = true;
                return;
            }

            // In menu mode Shift+Space clicks at once; otherwise it only presses the button half,
            // and ProcessKeyUp clicks or cancels on release.
            if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Shift)
            {
                if (MenuItemMode)
                {
                    ButtonElement.PerformClick();
                }
                else
                {
                    ButtonElement.IsPressed = true;
                }
                e.Handled = true;
                return;
            }

            // Plain Enter only; Enter with a modifier is left unhandled.
            if (e.KeyData == Keys.Enter)
            {
                ButtonElement.PerformClick();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Finishes a press started by Shift+Space outside menu mode: releasing Shift+Space clicks,
        /// while releasing Shift+Escape drops the press without a click. Nothing happens unless the
        /// button half is pressed.
        /// </summary>
        protected override void ProcessKeyUp(KeyEventArgs e)
        {
            if (!MenuItemMode)
            {
                if (_buttonElement.IsPressed)
                {
                    if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Shift)
                    {
                        ButtonElement.PerformClick();

                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.Shift)
                    {
                        _buttonElement.IsPressed = false;
                        e.Handled = true;
                    }
                }
            }
        }

        internal override bool WantsMnemonic(char charCode)
        {
            // Control.IsMnemonic checks whether charCode is the &-marked character in Text,
            // ignoring case.
            return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
        }


        /// <summary>
        /// A mnemonic opens the drop-down rather than clicking the button half, and always reports
        /// the key as handled.
        /// </summary>
        internal override bool ProcessMnemonic(char charCode)
        {
            // raise dropdown:
            DropDownElement.PerformClick();
            return true;
        }

        #endregion

        #region Internal properties

        internal InputSplitButton InputSplitButton
        {
            get
            {
                // The cast holds because the constructor accepts only an InputSplitButton as the
                // component.
                return (InputSplitButton)InputComponent;
            }
        }

        #endregion
    }

    /// <summary>
    /// The clickable half: it tracks its own mouse press and reports pressed and hot changes to the
    /// owning XInputSplitButton.
    /// </summary>
    internal class InputSplitButtonElement : InputBaseButtonElement
    {
        #region Private fields and props

        private XInputSplitButton       _owner;
        /// <summary>
        /// Set by a left press that may click; it gates move and release so a release whose press
        /// began elsewhere does not click.
        /// </summary>
        private bool                    _mouseDownOccured;

        #endregion

        #region Public methods

        internal InputSplitButtonElement(XInputSplitButton owner)
            : base(owner.InputComponent)
        {
            // Assigned only after the base constructor has run, which is why OnStateChanged checks
            // _owner for null.
            _owner = owner;
        }

        internal XInputSplitButton Owner
        {
            get
            {
                return _owner;
            }
        }

        #endregion

        #region Mouse events handling

        /// <summary>
        /// While the owner has focus the button half stays hot after the pointer leaves, keeping
        /// the focused look.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            if (!_owner.Focused)
            {
                IsHot = false;
                _owner.UpdateIsHot(_owner.IsDroppedDown);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && CanClick())
            {
                // IsPressed is set only when CanClick allows, so a disabled button never shows a
                // pressed state.
                _mouseDownOccured = true;
                IsPressed = true;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (_mouseDownOccured)
            {
                // While the button is held, the pressed look follows the pointer, clearing when it
                // drags out and returning when it comes back.
                IsPressed = InputUtil.IsElementHot(this);
            }
        }

        /// <summary>
        /// The flag is cleared first so a repeated release cannot click twice. A click fires only
        /// if the pointer is still over the element, after focusing the owner, and the pressed
        /// state is cleared either way.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _mouseDownOccured)
            {
                _mouseDownOccured = false;
                
                if (InputUtil.IsElementHot(this))
                {
                    _owner.FocusIfAvailable(true);
                    OnClick();
                }

                IsPressed = false;
            }
        }

        /// <summary>
        /// A click passes only in menu mode, when the owner is not a tab stop, or when the owner
        /// already has focus; OnMouseUp focuses it beforehand. Pressed and hot are cleared before
        /// the owner's click so handlers see a released button.
        /// </summary>
        protected override void OnClick()
        {
            if (CanClick())
            {
                if (_owner.MenuItemMode || !_owner.TabStop || ((Element)_owner).Focused)
                {
                    IsPressed = false;
                    if (!_owner.MenuItemMode) IsHot = false;

                    _owner.OnClick();

                    // The click handler may dispose the component, so hot is restored from focus
                    // or pointer only if it still exists.
                    if (!_owner.MenuItemMode && !_owner.InputComponent.IsDisposed)
                    {
                        IsHot = _owner.Focused || InputUtil.IsElementHot(this);
                    }
                }
            }
        }

        /// <summary>
        /// Each XOR is true only when a flag differs from its old value, with Active standing for
        /// pressed. Example: old flags Hot, now pressed and still hot, so only the pressed change
        /// is forwarded.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_owner != null)
            {
                if ((IsPressed ^ ((oldFlags & ElementFlags.Active) == ElementFlags.Active)))
                {
                    _owner.IsPressed = IsPressed;
                    _owner.OnPressedChanged();
                }

                if ((IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
                {
                    _owner.IsHot = IsHot;
                    _owner.OnHotChanged();
                }
            }
        }
        #endregion
    }
    #endregion

    #region XInputTextBox

    /// <summary>
    /// Hosts a single-line TextBox inside the element tree and adds commit and cancel handling on
    /// top of it.
    /// </summary>
    internal class XInputTextBox : XInputElement
    {
        #region Private fields and props

        private InputTextBoxElement     _textBoxElement;
        /// <summary>
        /// Defaults to Left, the zero value of HorizontalAlignment.
        /// </summary>
        private HorizontalAlignment     _textAlign;
        /// <summary>
        /// Last committed text, the value Escape restores and the baseline for detecting a real
        /// edit.
        /// </summary>
        private string                  _previousText;

        #endregion

        #region Public methods

        internal XInputTextBox(InputTextBox inputTextBox)
            : base(inputTextBox)
        {
        }

        /// <summary>
        /// The base initialization runs first, then the text box element is created and added, its
        /// TextBox configured, and every handler attached.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _textBoxElement = new InputTextBoxElement(this);
            this.Children.Add(_textBoxElement);
            TextBox tb = _textBoxElement.TextBox;
            // Input is capped at 250 characters.
            tb.MaxLength = 250;
            tb.AcceptsTab = false;
            // The inner TextBox takes no tab stop, and tab keys are not accepted as text, so
            // tabbing is left to the panel elements.
            tb.TabStop = false;

            tb.AcceptsReturn = false;
            // Single line with Return not accepted, which the Enter and Return handling in the key
            // handlers relies on.
            tb.Multiline = false;

            tb.Click += new EventHandler(TextBox_Click);
            tb.DoubleClick += new EventHandler(TextBox_DoubleClick);
            tb.TextChanged += new EventHandler(TextBox_TextChanged);
            tb.GotFocus += new EventHandler(TextBox_GotFocus);
            tb.LostFocus += new EventHandler(TextBox_LostFocus);

            tb.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            tb.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            tb.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);

            tb.MouseDown += new MouseEventHandler(TextBox_MouseDown);
            tb.MouseMove += new MouseEventHandler(TextBox_MouseMove);
            tb.MouseUp += new MouseEventHandler(TextBox_MouseUp);
        }

        protected override Control HostedControl
        {
            get
            {
                return _textBoxElement.TextBox;
            }
        }

        #endregion

        #region Public props

        internal HorizontalAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }

            set
            {
                // Reapplies the theme only on a real change, because ApplyStyleSet is where
                // _textAlign takes effect.
                if (_textAlign != value)
                {
                    _textAlign = value;
                    ReapplyTheme();
                }
            }
        }

        internal TextBox TextBoxControl
        {
            get
            {
                return _textBoxElement.TextBox;
            }
        }

        internal bool ReadOnly
        {
            get
            {
                return _textBoxElement.ReadOnly;
            }

            set
            {
                _textBoxElement.ReadOnly = value;
            }
        }

        internal string CueBanner
        {
            get
            {
                return _textBoxElement.CueBanner;
            }

            set
            {
                _textBoxElement.CueBanner = value;
            }
        }

        /// <summary>
        /// Returns -1 when the element sizes its height automatically, otherwise its fixed height.
        /// </summary>
        internal override int ElementHeight
        {
           get
           {
              if (_textBoxElement.AutoHeight)
                 return -1;

              return _textBoxElement.Height;
           }

           set
           {
              _textBoxElement.Height = value;
           }
        }

        internal override int ElementWidth
        {
           get
           {
              if (_textBoxElement.AutoWidth)
                 return -1;

              return _textBoxElement.Width;
           }

           set
           {
              _textBoxElement.Width = value;
           }
        }

        internal override Element ContentElement
        {
            get
            {
                return _textBoxElement;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Handles only the TextBoxElement style; the border turns hot while the box has focus or
        /// is hovered, and disabled colors override all of it.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            XStyleSet xss = (XStyleSet)ds.Owner;
            InputStyle istyle = xss.InputStyle;
            StyleColorSet colors = istyle.ColorSet;

            switch (ds.Name)
            {
                case "TextBoxElement":
                    ds.Border = new Thickness(1, 1, 1, 1);

                    if (!IsEnabled)
                    {
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        ds.ForeColor = colors[StyleColor.BoxDisabledText];
                        ds.BorderBrush = colors.GetBrush(StyleColor.BoxDisabledBorder);
                    }
                    else
                    {
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
                        ds.ForeColor = InputComponent.Style.GetForeColor(colors[StyleColor.BoxText]);
                        ds.BorderBrush = colors.GetBrush(HasFocus || IsHot ? StyleColor.BoxHotBorder : StyleColor.BoxBorder);
                    }

                    return true;
            }

            return false;
        }

        /// <summary>
        /// The text style is built from the component's custom style over TextBoxElement, then
        /// aligned: Center to Center, Right to Far, Left to Near.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();
            InputStyle istyle = xss.InputStyle;
            CustomStyle s = InputComponent.Style;

            this.Style = s.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);

            C1.Framework.Style ts = s.GetTextStyle(xss[XElementStyles.TextBoxElement], true);

            switch (_textAlign)
            {
                case HorizontalAlignment.Center:
                    ts.HorizontalAlignment = C1.Framework.Alignment.Center; 
                    break;
                case HorizontalAlignment.Right:
                    ts.HorizontalAlignment = C1.Framework.Alignment.Far;
                    break;
                case HorizontalAlignment.Left:
                    ts.HorizontalAlignment = C1.Framework.Alignment.Near;
                    break;
            }

            _textBoxElement.Style = ts;
        }

        /// <summary>
        /// Only repaints so the border color from UpdateStyle is picked up; the base is not called.
        /// </summary>
        internal override void OnHotChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Repaints only when the Enabled flag flips, so disabled colors take effect.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_textBoxElement != null)
            {
                if ((Enabled ^ ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled)))
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Runs validation only for a pending edit or a previous failure. A cancel marks the
        /// failure and keeps the edit uncommitted; otherwise a pending edit is committed. Example:
        /// typed text rejected by a handler leaves ValidationFailed true, so the next pass
        /// validates again.
        /// </summary>
        public override void OnValidating(CancelEventArgs e)
        {
            Validated = true;

            if (TextChanged || ValidationFailed)
            {
                ValidationFailed = false;
                base.OnValidating(e);

                if (e.Cancel)
                {
                    ValidationFailed = true;
                    Validated = false;
                    return;
                }

                if (TextChanged)
                {
                    OnCommitChanges();
                }
            }
        }

        /// <summary>
        /// Enter and Escape are claimed only while an edit is pending, so the key handlers below
        /// can commit or cancel it; otherwise the base decides.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (TextChanged)
            {
                if (keyData == Keys.Enter || keyData == Keys.Escape)
                {
                    return true;
                }
            }

            return base.IsInputKey(keyData);
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            GaldaZoPanel p = HostControl as GaldaZoPanel;
            
            // GotFocus is not raised while the panel reports PendingFocus.
            if (p == null || !p.PendingFocus)
            {
                InputComponent.RaiseGotFocus();
            }

            // Focus is always passed on to the inner TextBox.
            _textBoxElement.TextBox.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            InputComponent.RaiseLostFocus();
        }
        
        #endregion

        #region Private methods

        private void OnCommitChanges()
        {
            // The flag is cleared and the current text becomes the new baseline before the event,
            // so handlers see a committed state.
            TextChanged = false;
            _previousText = TextBoxControl.Text;
            InputComponent.RaiseChangeCommitted();
        }

        private void OnCancelChanges()
        {
            // Restores through the component's Text only when the text differs, then reports the
            // cancel and selects all.
            if (TextBoxControl.Text != _previousText)
            {
                InputComponent.Text = _previousText;
            }

            TextChanged = false;
            InputComponent.RaiseChangeCanceled();
            _textBoxElement.SelectAll();
        }

        /// <summary>
        /// Validation for the Enter and Escape keys. A cancel stops before commit and before
        /// Validated is raised; commit false is used after Escape to re-check restored text.
        /// </summary>
        private void RaiseValidation(bool commit)
        {
            Validated = true;

            CancelEventArgs e = new CancelEventArgs(false);
            InputComponent.RaiseValidating(e);

            if (e.Cancel)
            {
                Validated = false;
                return;
            }

            if (commit)
            {
                OnCommitChanges();
                _textBoxElement.SelectAll();
            }

            InputComponent.RaiseValidated(EventArgs.Empty);
        }

        /// <summary>
        /// Sets text from code without marking an edit: the baseline is updated first and
        /// InternalTextChange stops TextBox_TextChanged from setting TextChanged, though that
        /// handler still raises TextChanged on the component.
        /// </summary>
        internal void SetTextInternal(string text)
        {
            _previousText = text;
            TextChanged = false;
            InternalTextChange = true;
            TextBoxControl.Text = text;
            InternalTextChange = false;
        }

        #endregion

        #region Event handling

        void TextBox_Click(object sender, EventArgs e)
        {
            InputComponent.RaiseClick(true);
        }

        void TextBox_DoubleClick(object sender, EventArgs e)
        {
            InputComponent.RaiseDoubleClick(true);
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Only user edits mark the text as uncommitted; changes made by SetTextInternal do
            // not.
            if (!InternalTextChange)
            {
                TextChanged = true;
            }

            InputComponent.RaiseTextChanged();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Component handlers run first and can mark the key handled to skip all processing
            // below.
            InputComponent.RaiseKeyDown(e);

            if (!e.Handled)
            {
                if ((e.KeyData == Keys.Delete))
                {
                    TextBox tb = TextBoxControl;

                    // With no selection, Delete first selects the one character after the caret.
                    // Example: caret at 3 in abcdef selects d.
                    if (!tb.Multiline && tb.SelectionLength == 0 && tb.SelectionStart < tb.Text.Length)
                    {
                        tb.Select(tb.SelectionStart, 1);
                    }
                }
                else if (e.KeyData == Keys.Enter && !TextBoxControl.AcceptsReturn)
                {
                    // Enter is always consumed, but validation and commit run only when the text
                    // changed.
                    e.Handled = true;
                    
                    if (TextChanged)
                    {
                        RaiseValidation(true);
                    }
                }
                else if (e.KeyData == Keys.Escape)
                {
                    e.Handled = true;
                    
                    if (TextChanged)
                    {
                        // Escape reverts to the baseline and, if the last validation failed,
                        // validates again without committing.
                        OnCancelChanges();

                        if (ValidationFailed)
                        {
                            RaiseValidation(false);
                        }
                    }
                }
            }
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            InputComponent.RaiseKeyPress(e);

            if (!e.Handled)
            {
                // && binds tighter than ||: Escape is always suppressed, Return only when the box
                // does not accept returns, matching the keys KeyDown already handled.
                if (e.KeyChar == (char)Keys.Escape || e.KeyChar == (char)Keys.Return && !TextBoxControl.AcceptsReturn)
                {
                    e.Handled = true;
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyUp(e);
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            // Returns early on a re-entrant focus, or when FocusNotValidatedElementIfNecessary
            // returns true.
            if (InGotFocus || FocusNotValidatedElementIfNecessary())
            {
                return;
            }

            if (!HasFocus)
            {
                HasFocus = true;

                // A pending edit keeps its old baseline, so regaining focus does not make the edit
                // the new value to restore.
                if (!TextChanged)
                {
                    _previousText = TextBoxControl.Text;
                }

                OnHotChanged();
            }

            // Keyboard focus selects all text at once; a mouse focus waits for mouse up via
            // JustFocused.
            if (!InputUtil.IsMouseDownInControl(_textBoxElement.TextBox))
            {
                _textBoxElement.TextBox.SelectAll();
            }
            else
            {
                JustFocused = true;
            }
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            TextBox tb = _textBoxElement.TextBox;

            // Clearing the selection and scrolling to the caret shows the text from its start once
            // focus leaves.
            tb.Select(0, 0);
            tb.ScrollToCaret();

            if (HasFocus)
            {
                HasFocus = false;
                OnHotChanged();
            }
        }

        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Mouse events are passed to the panel with the TextBox as their source.
            RaisePanelMouseDown(e, TextBoxControl);
        }

        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            RaisePanelMouseMove(e, TextBoxControl);
        }

        private void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            RaisePanelMouseUp(e, TextBoxControl);

            if (e.Button == MouseButtons.Left)
            {
                // Completes the select-all deferred in TextBox_GotFocus; the flag is cleared after
                // any button so it applies only once.
                if (JustFocused)
                {
                    _textBoxElement.TextBox.SelectAll();
                }
            }

            JustFocused = false;
        }
        #endregion
    }

    #endregion

    #endregion
}
