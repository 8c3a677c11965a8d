/*
 * Drop-down button that shows an optional image, an optional text and an arrow inside a dock
 * panel, and restyles itself as a menu item when it is hosted in a menu. Initialize builds the
 * element tree once. ApplyStyleSet derives the displayed image from Image, ImageIndex and
 * ImageKey, then assigns either menu-item styles or standalone button styles. UpdateStyle recolors
 * the named dynamic styles from the dropped-down, hot and enabled state. The shared MenuItemMode
 * flag governs cell visibility, the IImageHolder values and focus highlighting. Key events go to
 * the input component first and reach the built-in click handling only if left unhandled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// In menu item mode the IImageHolder members ignore the user's size, alignment and scaling and
    /// report fixed defaults instead.
    /// </summary>
    internal class XInputMenu : XInputDropDown, IImageHolder
    {
        protected DockPanel _dockPanel;
        protected RowPanel _imageCell;
        protected ButtonImageElement _imageElement;
        protected RowPanel _textCell;
        protected TextElement _textElement;
        protected RowPanel _dropDownCell;
        protected RowPanel _arrowElement;        
        
        private int _maxDropDownItems;
        
        // button content properties
        private Image _image;
        /// <summary>
        /// NotSetSize is also the value IImageHolder.ImageSize reports in menu item mode.
        /// </summary>
        private Size _imageSize = InputUtil.NotSetSize;
        private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
        private InputImageScaling _imageScaling = InputImageScaling.Scale;
        /// <summary>
        /// An index of -1 together with an empty key means no list image is selected; the
        /// ImageIndex and ImageKey setters keep at most one of them active.
        /// </summary>
        private int _imageIndex = -1;
        private string _imageKey = string.Empty;

        internal XInputMenu(InputMenu inputMenu)
            : base(inputMenu)
        {
        }

        protected override void Initialize()
        {
            // base.Initialize runs first; CreateButtons then attaches its children to
            // DropDownElement.
            base.Initialize();

            AutoEllipsis = true;
            CreateButtons();
        }

        protected virtual void CreateButtons()
        {
            // Tree built here: this, then DropDownElement, then a dock panel holding the image
            // cell on the left, the arrow cell on the right and the text cell filling the rest.
            _dockPanel = new DockPanel();

            _imageCell = new RowPanel();
            _imageElement = new ButtonImageElement(this, false);

            _textCell = new RowPanel();
            _textElement = new InputTextElement(this);
            _textElement.Text = string.Empty;

            _dropDownCell = new RowPanel();
            _arrowElement = new RowPanel();

            // construct button element
            Children.Add(DropDownElement);
            DropDownElement.Children.Add(_dockPanel);

            _dockPanel.AddChild(_imageCell, System.Windows.Forms.DockStyle.Left);
            _dockPanel.AddChild(_dropDownCell, System.Windows.Forms.DockStyle.Right);
            _dockPanel.AddChild(_textCell, System.Windows.Forms.DockStyle.Fill);

            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _dropDownCell.Children.Add(_arrowElement);

            // Both cells start hidden; outside menu item mode the Text and InnerImage setters show
            // them, and SwitchToMenuItemMode shows both unconditionally.
            _imageCell.Visible = false;
            _textCell.Visible = false;
        }

        // called from the menu popup form when initialization is completed and
        // it is known that this instance will be used in menu item mode.
        protected override void SwitchToMenuItemMode()
        {
            // The guard makes the switch one-way. Afterwards the Text and InnerImage setters no
            // longer toggle cell visibility, so both cells stay shown even with empty text or no
            // image.
            if (!MenuItemMode)
            {
                _textCell.Visible = true;
                _imageCell.Visible = true;
                MenuItemMode = true;
            }
        }

        // IImageHolder implementation

        Size IImageHolder.ImageSize
        {
            // In menu item mode ApplyStyleSet has already shrunk the image with ScaleImageToSmall,
            // so the user's size setting is bypassed here.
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

        internal int MaxDropDownItems
        {
            get { return _maxDropDownItems; }
            set { _maxDropDownItems = value; }
        }

        // actual properties

        internal string Text
        {
            get { return _textElement.Text; }
            set
            {
                // The value must not be null, because its Length is read below.
                _textElement.Text = value;
                if (!MenuItemMode)
                    _textCell.Visible = value.Length > 0;
                // SetDirty runs on every assignment, even when the text is unchanged.
                SetDirty();
            }
        }

        /// <summary>
        /// The image actually displayed, derived in ApplyStyleSet; the user-facing source
        /// properties are Image, ImageIndex and ImageKey.
        /// </summary>
        internal Image InnerImage
        {
            get { return _imageElement.Image; }
            set
            {
                // This is a reference comparison, so assigning the same Image object again does
                // nothing.
                if (_imageElement.Image != value)
                {
                    _imageElement.Image = value;
                    if (!MenuItemMode)
                        _imageCell.Visible = value != null;
                    SetDirty();
                }
            }
        }

        internal Image Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    // The displayed image is not set directly; it is re-derived in ApplyStyleSet
                    // from Image, ImageIndex and ImageKey.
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
                    // A non-negative index clears the key. For example, with key "save", setting
                    // the index to 2 gives index 2 and key "". Setting -1 leaves the key as it
                    // was.
                    if (value >= 0)
                        _imageKey = string.Empty;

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
                    // A non-empty key resets the index to -1; the value must not be null because
                    // its Length is read.
                    if (value.Length > 0)
                        _imageIndex = -1;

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
                // Compares width and height separately, and reapplies only if either differs.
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

        internal InputMenu InputMenu
        {
            // Throws InvalidCastException if the input component is not an InputMenu.
            get { return (InputMenu)InputComponent; }
        }

        internal override bool StickPopupToSideBorder
        {
            // True only in menu item mode.
            get { return MenuItemMode; }
        }

        // overrides
        internal override InputDropDownElement CreateDropDownElement()
        {
            // The base class's factory hooks; MenuPane and MenuPopupForm below cast back to the
            // types created here.
            return new InputMenuElement(this);
        }

        internal override XInputDropDownPane CreateDropDownPane()
        {
            return new XInputMenuPane(this);
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new MenuPopupForm(this);
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            // Returns true when this class set the style and false for any name it does not
            // handle. State precedence differs between cases: MenuDockPanel tests hot before
            // enabled, while DropDownArrow tests enabled before hot. For example, a hot but
            // disabled button gets the ButtonHot panel brush yet the DropDownArrowDisabled arrow
            // color.
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet colorSet = inputStyle.ColorSet;

            switch (ds.Name)
            {
                case "MenuDockPanel":
                    ds.Border = new Thickness(1, 1, 1, 1);

                    if (IsDroppedDown)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonPressedBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (IsHot)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonHotBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else if (IsEnabled)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                    }
                    else
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonDisabledBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
                    }
                    break;

                case "MenuItem":
                    // When the menu is not dropped down and not hot, no back brush is assigned and
                    // ds keeps whatever it had.
                    if (!IsDroppedDown)
                    {
                        if (IsHot)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
                    }
                    else
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuPressed);
                    break;

                case "NormalText":
                    if (!IsDroppedDown)
                    {
                        // Hot is tested before enabled, so a hot disabled control gets the hot
                        // text color.
                        if (IsHot)
                            ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.ButtonHotText]);
                        else
                            if (IsEnabled)
                                ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.ButtonText]);
                            else
                                ds.ForeColor = colorSet[StyleColor.ButtonDisabledText];
                    }
                    else
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.ButtonPressedText]);
                    break;

                case "MenuText":
                    if (!IsDroppedDown)
                    {
                        if (IsHot)
                            ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.MenuHotText]);
                        else
                            if (IsEnabled)
                                ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.MenuText]);
                            else
                                ds.ForeColor = colorSet[StyleColor.MenuDisabledText];
                    }
                    else
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.MenuPressedText]);
                    break;

                case "DropDownArrow":
                    // The last argument is false, so this arrow is never mirrored, unlike the
                    // submenu arrow, which follows ds.RightToLeft.
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colorSet[
                            IsDroppedDown ? StyleColor.DropDownArrowPressed :
                            (IsEnabled ? (IsHot ? StyleColor.DropDownArrowHot : StyleColor.DropDownArrow) :
                                         StyleColor.DropDownArrowDisabled)], false);
                    break;

                case "SubmenuArrowElement":
                    StyleColor iclr;
                    if (IsDroppedDown)
                        iclr = StyleColor.PressedSubmenuArrow;
                    else if (IsEnabled)
                        iclr = (IsHot) ? StyleColor.HotSubmenuArrow : StyleColor.SubmenuArrow;
                    else
                        iclr = StyleColor.DisabledSubmenuArrow;

                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, colorSet[iclr], ds.RightToLeft);
                    break;

                default:
                    return false;
            }

            return true;
        }

        // misc.

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();

            InputStyle inputStyle = xss.InputStyle;

            // set properties
            InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);

            CustomStyle customStyle = InputComponent.Style;

            if (IsHostedInMenu)
            {
                // hosted in menu; have menu item styles
                SwitchToMenuItemMode();
                
                // The scaled result is assigned back through InnerImage; its reference check
                // redraws only when the image object changes.
                InnerImage = InputUtil.ScaleImageToSmall(InnerImage);

                Style = xss[XCoreStyles.SpreadContents];
                DropDownElement.Style = xss[XMenuStyles.MenuItem];
                _dockPanel.Style = xss[XCoreStyles.SpreadContents];

                _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                // The image cell gets a fixed zoomed 16x16 area, grown by whatever the cell
                // style's Inflate adds.
                _imageCell.Size = _imageCell.Style.Inflate(xss.ZoomSize(16, 16));

                _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                _dropDownCell.Style = xss[XMenuStyles.SubmenuArrowCell];

                _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                // Unlike the standalone branch, the zoomed glyph size is used as is, without
                // Inflate.
                _arrowElement.Size = xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));

                _textElement.Style = customStyle.GetTextStyle(xss[XCoreStyles.MenuText], false);
            }
            else
            {
                // regular menu styles
                Style = customStyle.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
                DropDownElement.Style = xss[XCoreStyles.SpreadContents];

                _dockPanel.Style = xss[XElementStyles.MenuDockPanel];

                _imageCell.Style = xss[XElementStyles.MenuImageCell];
                _textCell.Style = xss[XElementStyles.MenuTextCell];

                _dropDownCell.Style = xss[XElementStyles.MenuDropDownCell];
                _arrowElement.Style = xss[XCoreStyles.DropDownArrow];
                _arrowElement.Size = _arrowElement.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));

                _textElement.Style = customStyle.GetTextStyle(xss[XCoreStyles.NormalText], false);
            }

            // Runs last, after InnerImage has its final value for this pass.
            _imageElement.ApplyStyleSet(xss);
        }

        // hook for custom popup drawing code: to draw a focus rectange at the border
        internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
        {
            // Drawn only for the standalone button, and only around the image and text area,
            // leaving out the arrow cell.
            if (!MenuItemMode)
            {
                Rectangle r = panel.GetBounds(_dockPanel);
                // Example: a dock panel 100 wide with an arrow cell 16 wide gives a width of 84.
                // In right-to-left layout the arrow sits on the left, so the rectangle shifts
                // right by 16. Inflate(-2, -2) then shrinks it to 80 by 2 less each way.
                r.Width -= this._dropDownCell.Width;
                if (Rtl)
                    r.Offset(this._dropDownCell.Width, 0);

                r.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, r, Color.Black, Color.White);
            }
        }

        public override void OnGotFocus(EventArgs e)
        {
            // The highlight is set before the base handler runs.
            HighlightOnFocusMovement(true);
            
            base.OnGotFocus(e);
            
            // do not raise got/lost for popup window
            GaldaZoPanel panel = HostControl as GaldaZoPanel;
            // GotFocus is raised only when focus is not moving inside the popup and the hosting
            // panel has no pending focus. LostFocus below checks only the popup condition.
            if ((PopupForm == null || !PopupForm.InternalFocusMovement) &&
                (panel == null || !panel.PendingFocus))
            {
                InputComponent.RaiseGotFocus();
            }   
        }

        public override void OnLostFocus(EventArgs e)
        {
            HighlightOnFocusMovement(false);
            
            if (PopupForm == null || !PopupForm.InternalFocusMovement)
                InputComponent.RaiseLostFocus();
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Claiming Enter as an input key lets it reach OnKeyDown and so ProcessKeyDown.
            if (keyData == Keys.Enter)
                return true;
            return base.IsInputKey(keyData);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // Handlers of the component's KeyDown run first; setting Handled there suppresses the
            // built-in click.
            InputComponent.RaiseKeyDown(e);
            if (!e.Handled)
                ProcessKeyDown(e);
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            InputComponent.RaiseKeyUp(e);
            if (!e.Handled)
                ProcessKeyUp(e);
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            // raise event at first since a number of devices handle Key press to map Esc
            InputComponent.RaiseKeyPress(e);
        }

        // popup form notification
        internal override void OnDroppedDown()
        {
            base.OnDroppedDown();
            // Repaints because UpdateStyle's colors depend on IsDroppedDown.
            Invalidate();
        }

        // popup form notification
        internal override void OnCloseUp()
        {
            base.OnCloseUp();
            // Repaints so the UpdateStyle colors switch back to the closed state.
            Invalidate();
        }

        // menu-specific functionality

        internal XInputMenuPane MenuPane
        {
            get { return (XInputMenuPane)DropDownPane; }
        }

        internal MenuPopupForm MenuPopupForm
        {
            get { return (MenuPopupForm)PopupForm; }
        }

        // misc internal methods
        // button base class method bypasses highlighting of the hosting element
        protected virtual void HighlightOnFocusMovement(bool gotFocus)
        {
            // In menu item mode focus does not drive the hot state.
            if (!MenuItemMode)
                DropDownElement.IsHot = gotFocus;
        }


        // handle buttons: allow some keys as buttons
        protected virtual void ProcessKeyDown(KeyEventArgs e)
        {
            // Because && binds tighter than ||, the Alt condition applies only to Down. Enter,
            // Space and F4 compare the full KeyData, so with any modifier (for example
            // Shift+Enter) they do not click.
            if (e.KeyData == Keys.Enter ||
                e.KeyData == Keys.Space ||
                e.KeyData == Keys.F4 ||
                e.KeyCode == Keys.Down && 
                e.Modifiers == Keys.Alt)
            {
                DropDownElement.PerformClick();
                e.Handled = true;
            }
        }

        protected virtual void ProcessKeyUp(KeyEventArgs e)
        {
        }

        internal override bool WantsMnemonic(char charCode)
        {
            // Control.IsMnemonic matches charCode against the character after '&' in Text,
            // case-insensitively: for "&File", 'f' matches.
            return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
        }

        internal override bool ProcessMnemonic(char charCode)
        {
            // No checks are made here; the visibility, enabled and text conditions live in
            // WantsMnemonic.
            DropDownElement.PerformClick();
            return true;
        }
    }


    // input menu element; performs the task of button press
    internal class InputMenuElement : InputDropDownElement
    {
        /// <summary>
        /// Drop-down element of XInputMenu; its click opens the popup the same way the keyboard and
        /// mnemonic paths do.
        /// </summary>
        internal InputMenuElement(XInputMenu owner)
            : base(owner)
        {
        }

        internal XInputMenu Owner
        {
            get { return (XInputMenu)_owner; }
        }

        internal override void PerformClick()
        {
            base.PerformClick();

            // After the base click, if the popup is open, FirstItem is called on the popup form.
            // Nothing further happens when the click left it closed.
            if (_owner.IsDroppedDown)
                Owner.MenuPopupForm.FirstItem();
        }
    }
}
