/*
 * Builds and drives the element for one application menu tab: a single button element that holds
 * an image, a first text line and a hidden second text line. One of the Setup...Mode methods
 * rebuilds the inside of that button into dock and row panels, and ApplyTheme and ApplyStyleSet
 * both pick the app menu item layout before they assign styles to those panels. Small and large
 * images are taken from their source and rescaled to a scaled 16 or 32 pixels. The
 * DisposeSmallImage and DisposeLargeImage flags record which images are copies this element made
 * and must free. Text wrapping is deferred: setters only raise NeedWrapText, and Layout or Render
 * later splits the text using a Graphics. A click toggles selection through the owning
 * RibbonAppMenuTab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonAppMenuTab : XRibbonElement, IMnemonicElement, IKeyTipOwner
    {
        /// <summary>
        /// Hosts a Windows Forms control for the tab. It is created in Initialize, disposed and
        /// nulled in Dispose, and exposed through ControlHostElement and Control.
        /// </summary>
        private RibbonAppTabControlHostElement _controlHostElement;

        // app tab
        private RowPanel _imagePanel;
        /// <summary>
        /// These panels stay null until a Setup...Mode method creates them, which is why
        /// ClearOldLayout null-checks each one before clearing it.
        /// </summary>
        private RowPanel _imageCell;
        private RowPanel _textCell;
        private RowPanel _descriptionCell;
        /// <summary>
        /// Exists only in app submenu mode; Layout reads its width only when IsAppSubMenuItem is
        /// set.
        /// </summary>
        ParagraphElement _descriptionElement;
        private RowPanel _rightPanel;
        private RowPanel _shortcutCell;
        private TextElement _shortcutElement;
        private RowPanel _arrowCell;
        private DockPanel _dockPanel;

        /// <summary>
        /// The only direct child of this element after Initialize. Every layout mode places its
        /// panels under it.
        /// </summary>
        private ButtonElement _button;
        private ImageElement _imageElement;
        private AeroTextElement _textElement;
        /// <summary>
        /// Holds the second half of wrapped text. It starts hidden and empty until a wrap fills it.
        /// </summary>
        private TextElement _text2Element;
        /// <summary>
        /// May hold a resized copy owned by this element, marked by DisposeSmallImage. It may also
        /// be the very same object as _largeImage when the large image already has the small size.
        /// </summary>
        Image _smallImage; // used in compact mode
        Image _largeImage; // used in normal mode
        private string _lastDescription = String.Empty;
        /// <summary>
        /// Starts empty rather than null, so AccName's Length check and UpdateHiddenMode work
        /// before any text is set.
        /// </summary>
        private string _text = String.Empty;
        private TextImageRelation _textImageRelation;
        /// <summary>
        /// Written only by the false branch of the VerticalLayout setter, so it starts and stays
        /// false unless that branch runs.
        /// </summary>
        private bool _verticalLayout;

        internal XRibbonAppMenuTab(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        /// <summary>
        /// Runs base initialization first, then builds the default tree: the button with a hidden
        /// image, the text, and a hidden second text. A later Setup...Mode call clears the button's
        /// children and rearranges these same three elements into panels.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Created before any layout mode runs, because the Control property dereferences it
            // directly.
            this._controlHostElement = new RibbonAppTabControlHostElement();

            // app tab button
            _button = CreateButton();
            _imageElement = new ImageElement();
            _imageElement.Visible = false;
            _textElement = new AeroTextElement(null);
            _text2Element = new TextElement();
            _text2Element.Visible = false;
            _button.Children.Add(_imageElement);
            _button.Children.Add(_textElement);
            _button.Children.Add(_text2Element);
            this.Children.Add(_button);
        }

        /// <summary>
        /// Frees only the images this element made itself, as marked by the flags. Each flag is
        /// cleared before its Dispose call, so a repeated Dispose of this element does not free the
        /// same image twice. Base cleanup runs last.
        /// </summary>
        internal override void Dispose()
        {
            if (this.DisposeSmallImage)
            {
                this.DisposeSmallImage = false;
                _smallImage.Dispose();
                _smallImage = null;
            }
            if (this.DisposeLargeImage)
            {
                this.DisposeLargeImage = false;
                _largeImage.Dispose();
                _largeImage = null;
            }
            if (_controlHostElement != null)
            {
                _controlHostElement.Dispose();
                this._controlHostElement = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Both overrides tell the base class that this element accepts an Image and a large image.
        /// </summary>
        internal override bool SupportsImageProperty() { return true; }
        internal override bool SupportsLargeImage() { return true; }

        #region IMnemonicElement interface

        /// <summary>
        /// A mnemonic press clicks the button and always reports the mnemonic as handled.
        /// </summary>
        bool IMnemonicElement.HandleMnemonic()
        {
            Button.PerformClick();
            return true;
        }

        #endregion IMnemonicElement interface

        #region IKeyTipOwner

        string IKeyTipOwner.GetKeyTip()
        {
            return GetFinalKeyTip();
        }

        Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
        {
            return GetKeyTipLocation(size, rc);
        }

        /// <summary>
        /// Clicks the button and then returns null, so no further key tip generator follows this
        /// action.
        /// </summary>
        IKeyTipGenerator IKeyTipOwner.PerformAction()
        {
            Button.PerformClick();
            // if app menu tab is opened on hover, the click will do nothing, so opening forcely
            XRibbonListItem listItem = Parent as XRibbonListItem;
            if (listItem != null && (listItem.HostDropDownForm is AppMenuPopupForm))
                ((AppMenuPopupForm)listItem.HostDropDownForm).SelectedItem = listItem;
            return null;
        }

        /// <summary>
        /// Stored exactly as assigned and returned as is by GetItemKeyTip.
        /// </summary>
        private string _keyTip = string.Empty;
        internal string KeyTip
        {
            get { return _keyTip; }
            set { _keyTip = value; }
        }

        internal override string GetItemKeyTip()
        {
            return _keyTip;
        }

        /// <summary>
        /// Uses the raw Text, so any hotkey prefix is kept here, while AccName strips it.
        /// </summary>
        internal override string GetItemKeyLabel()
        {
            return this.Text;
        }
        #endregion IKeyTipOwner

        #region Accessibility

        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.PageTab; }
        }

        /// <summary>
        /// Gives the text without its hotkey prefix. When Text is empty it falls back to the base
        /// accessible name.
        /// </summary>
        protected override string AccName
        {
            get
            {
                string name = Text;
                if (name.Length > 0)
                    name = Util.RemoveHotKeyPrefix(name);
                else
                    name = base.AccName;
                return name;
            }
        }

        /// <summary>
        /// Adds the Selected flag to the base state whenever the tab is checked.
        /// </summary>
        protected override AccessibleStates AccState
        {
            get
            {
                AccessibleStates result = base.AccState;
                if (Selected)
                    result |= AccessibleStates.Selected;
                return result;
            }
        }

        protected override string AccDefaultAction
        {
            get { return "Press"; }
        }

        /// <summary>
        /// Acts only when the element is enabled and is either visible or auto-hidden. It then goes
        /// through DoClick, so accessibility follows the same select and release rules as a mouse
        /// click.
        /// </summary>
        protected override void DoAccDefaultAction()
        {
            if (IsEnabled)
            {
                if (IsVisible || AutoHidden)
                    DoClick();
            }
        }

        /// <summary>
        /// Exposed as the framework's ControlHostElement type, although the field holds a
        /// RibbonAppTabControlHostElement.
        /// </summary>
        internal C1.Framework.ControlHostElement ControlHostElement
        {
            get
            {
                return this._controlHostElement;
            }
        }

        /// <summary>
        /// Passes the control straight through to the host element, so it must not be used after
        /// Dispose has nulled that element.
        /// </summary>
        internal Control Control
        {
            get
            {
                return this._controlHostElement.Control;
            }
            set
            {
                this._controlHostElement.Control = value;
            }
        }

        #endregion Accessibility

        /// <summary>
        /// Casts the button to CheckButtonElement; Selected relies on this cast succeeding for the
        /// button that CreateButton returns.
        /// </summary>
        internal CheckButtonElement CheckButton
        {
            get { return (CheckButtonElement)_button; }
        }

        /// <summary>
        /// Reads as true only for CheckState.Checked, so an indeterminate state counts as not
        /// selected.
        /// </summary>
        internal bool Selected
        {
            get
            {
                return (CheckButton.CheckState == CheckState.Checked);
            }
            set
            {
                CheckButton.Checked = value;
            }
        }

        internal ButtonElement Button
        {
            get { return _button; }
        }

        internal RowPanel ImageCell
        {
            get { return _imageCell; }
        }

        /// <summary>
        /// Assigning the same string does nothing. A new value goes into the first text element,
        /// the second line is emptied, and a wrap is scheduled before the control layout is
        /// updated.
        /// </summary>
        internal string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;

                    _textElement.Text = value;
                    _text2Element.Text = string.Empty;

                    // Showing or hiding the text elements by emptiness happens only for theme
                    // styling in vertical layout.
                    if (!CustomStyle && VerticalLayout)
                        this.UpdateHiddenMode(value);
                    RewrapText();
                    UpdateControlLayout();
                }
            }
        }

        /// <summary>
        /// The image element stays visible with a null image when hosted in the app menu, so that
        /// layout keeps its image slot; elsewhere a null image hides it.
        /// </summary>
        internal Image Image
        {
            get
            {
                return _imageElement.Image;
            }
            set
            {
                _imageElement.Image = value;
                _imageElement.Visible = value != null || IsHostedInAppMenu;
            }
        }

        internal Image SmallImage
        {
            get
            {
                return _smallImage;
            }
        }

        internal Image LargeImage
        {
            get
            {
                return _largeImage;
            }
        }

        /// <summary>
        /// Only stores the value; nothing in this element re-lays out when it changes.
        /// </summary>
        internal override TextImageRelation TextImageRelation
        {
            set
            {
                if (_textImageRelation != value)
                {
                    _textImageRelation = value;
                }
            }
            get
            {
                return _textImageRelation;
            }
        }

        /// <summary>
        /// Only a change to false does any work: it restores unwrapped text, makes the button
        /// horizontal and clears the flag.
        /// </summary>
        internal override bool VerticalLayout
        {
            set
            {
                if (VerticalLayout != value)
                {
                    if (value == false)
                    {
                        this.UnwrapText();
                        _button.Orientation = Orientation.Horizontal;
                        _verticalLayout = false;
                    }
                }
            }
            get
            {
                return _verticalLayout;
            }
        }

        /// <summary>
        /// Removing the highlight also clears the pressed state, so the button cannot stay drawn as
        /// pressed after losing the hot state.
        /// </summary>
        internal void SetHighlighted(bool highlight)
        {
            if (highlight)
                XRibbonElement.SetHotWithoutCheck(_button, true);
            else
            {
                _button.IsPressed = false;
                XRibbonElement.SetHotWithoutCheck(_button, false);
            }
        }

        /// <summary>
        /// Invalidates only on an actual change, which avoids needless repaints.
        /// </summary>
        internal void SetOwnerDraw(bool value)
        {
            if (OwnerDraw != value)
            {
                OwnerDraw = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only sets a flag; the real split needs a Graphics and happens in Layout or Render. In
        /// super image mode no wrap is scheduled.
        /// </summary>
        internal void RewrapText()
        {
            if (VerticalLayout && !SuperImageMode)
                NeedWrapText = true;
        }

        /// <summary>
        /// If a wrap is still pending, cancelling it is enough. Otherwise, outside super image
        /// mode, the full text goes back into the first element and the second is emptied.
        /// </summary>
        internal void UnwrapText()
        {
            if (NeedWrapText)
                NeedWrapText = false;
            else if (!SuperImageMode)
            {
                _textElement.Text = _text;
                _text2Element.Text = string.Empty;
            }
        }

        /// <summary>
        /// Mirrors the hot state onto the image cell. It assumes a layout mode has already created
        /// _imageCell.
        /// </summary>
        protected void ProcessHotChanged()
        {
            _imageCell.IsHot = IsHot;
        }

        internal void OnPressedChanged()
        {
            ProcessPressedChanged();
        }

        /// <summary>
        /// Mirrors the pressed state onto the image cell; like ProcessHotChanged, it needs
        /// _imageCell to exist.
        /// </summary>
        protected void ProcessPressedChanged()
        {
            _imageCell.IsPressed = IsPressed;
        }

        /// <summary>
        /// Refetches the small image and returns true when custom mode blocks changes, or when the
        /// image appears or disappears (old null, new set, or the reverse), without applying it. It
        /// returns false after applying the new image to the host-specific display. oldImage is
        /// kept only for that null comparison, even after disposal.
        /// </summary>
        internal override bool UpdateSmallImage()
        {
            if (CustomMode)
                return true; // prevent any change of the image

            Image oldImage = _smallImage;
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                oldImage.Dispose();
                _smallImage = null;
            }

            _smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

            // check if adding/removing an image
            if ((oldImage == null) ^ (_smallImage == null))
                return true;

            if (IsHostedInGroup)
            {
                // Small is needed when the group sizing includes MediumToCG, unless the item
                // supports large images only. For example, with MediumToCG set, both images
                // present and no LargeImageOnly restriction, the group shows the small image.
                bool needSmall = ((GroupSizing & GroupSizing.MediumToCG) != 0);
                if (this.SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
                    needSmall = false;
                if (_largeImage == null || (_smallImage != null && needSmall))
                    this.SwitchToSmallImage();
            }
            else if (IsAppMenuItem || IsAppSubMenuItem)
            {
                // App menu items show the small image only as a fallback when no large image
                // exists.
                if (this._largeImage == null)
                    this.Image = _smallImage;
            }
            else
                this.SwitchToSmallImage();

            return false;
        }

        /// <summary>
        /// Mirrors UpdateSmallImage for the large image. In a group, a large image that is present
        /// and preferred causes a true return in super image modes instead of a switch.
        /// </summary>
        internal override bool UpdateLargeImage()
        {
            if (CustomMode)
                return true; // prevent any change of the image

            Image oldImage = _largeImage;
            if (this.DisposeLargeImage)
            {
                this.DisposeLargeImage = false;
                oldImage.Dispose();
                _largeImage = null;
            }

            _largeImage = GetSourceLargeImage(null, StyleImagePalette.RibbonItem, true);

            // check if adding/removing an image
            if ((oldImage == null) ^ (_largeImage == null))
                return true;

            if (IsHostedInGroup)
            {
                bool needSmall = ((GroupSizing & GroupSizing.MediumToCG) != 0);
                if (this.SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
                    needSmall = false;
                // Large is shown when it exists and either there is no small image or the small
                // one is not needed.
                if (_largeImage != null && (_smallImage == null || !needSmall))
                {
                    if (SuperImageMode || SuperLargeImage)
                        return true;
                    this.SwitchToLargeImage();
                }
            }
            else if (IsAppMenuItem || IsAppSubMenuItem)
            {
                // App menu items always prefer a large image whenever one exists.
                if (_largeImage != null)
                    this.Image = this._largeImage;
            }
            else if (DisposeSmallImage)
            {
                // Outside groups and menus, a small image resized by SwitchToSmallImage may have
                // been made from the old large image. It is therefore rebuilt from source and
                // switched again.
                this.DisposeSmallImage = false;
                _smallImage.Dispose();
                _smallImage = null;
                _smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
                SwitchToSmallImage();
            }

            return false;
        }

        /// <summary>
        /// Brings the small image to a square of Util.Scale(16). A small image of another size is
        /// replaced by a resized copy, and the previous one is freed only if this element owned it.
        /// With no small image, one is made from the large image; a large image that already has
        /// the target size is shared without setting the dispose flag, so it is never freed twice.
        /// </summary>
        internal override void SwitchToSmallImage()
        {
            int smallSize = Util.Scale(16);
            if (_smallImage != null)
            {
                int w = _smallImage.Width;
                int h = _smallImage.Height;
                if (w != smallSize || h != smallSize)
                {
                    Image si1 = _smallImage;
                    _smallImage = ResizeImage(si1, w, h, smallSize, smallSize);
                    if (DisposeSmallImage)
                        si1.Dispose();
                    DisposeSmallImage = true;
                }
            }
            else
            {
                if (_largeImage != null)
                {
                    int w = _largeImage.Width;
                    int h = _largeImage.Height;
                    if (w != smallSize || h != smallSize)
                    {
                        _smallImage = ResizeImage(_largeImage, w, h, smallSize, smallSize);
                        DisposeSmallImage = true;
                    }
                    else
                        _smallImage = _largeImage;
                }
            }
            // Applied even when both images are null, which hides the image element except in the
            // app menu.
            this.Image = _smallImage;
        }

        /// <summary>
        /// Resizes only an existing large image to Util.Scale(32). Unlike the small path, it never
        /// derives one from the small image.
        /// </summary>
        internal virtual void SwitchToLargeImage()
        {
            int largeSize = Util.Scale(32);
            if (_largeImage != null)
            {
                int w = _largeImage.Width;
                int h = _largeImage.Height;
                if (w != largeSize || h != largeSize)
                {
                    Image si1 = _largeImage;
                    _largeImage = ResizeImage(si1, w, h, largeSize, largeSize);
                    if (DisposeLargeImage)
                        si1.Dispose();
                    DisposeLargeImage = true;
                }
            }
            Image = _largeImage;
        }

        /// <summary>
        /// Chooses brushes and colors by dynamic style name and current state. It returns true for
        /// the names it handles and false otherwise. The order of the checks sets priority: for
        /// buttons, a selected button shows pressed first, then hot with a toggled border, then
        /// toggled.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;

            switch (ds.Name)
            {
                case "LargeButton":
                case "SmallButton":
                case "VerticalButton":
                    if (Selected)
                    {
                        if (IsPressed)
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        else if (IsHot)
                        {
                            ds.Border = Util.ThickScale(1);
                            ds.BorderBrush = cs.GetBrush(StyleColor.HotToggledBorder);
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        }
                        else
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Toggled);
                    }
                    else if (IsPressed)
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                    else if (IsHot)
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    return true;

                // For menu items, hot wins over selected, and pressed has no brush of its own. A
                // whole-form app menu uses the app menu brushes, any other host the drop-down
                // ones.
                case "MenuItem":
                    if (IsHostedInAppMenuWholeForm)
                    {
                        if (IsHot)
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuHotItem);
                        else if (Selected)
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuPressedItem);
                    }
                    else
                    {
                        if (IsHot)
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
                        else if (Selected)
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
                    }
                    return true;

                // Claimed without changing anything, so this cell keeps its default look.
                case "MenuToggleImageCell":
                    return true;

                // Priority is disabled, then hot, then the bold menu color.
                case "BoldText":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.DropDownDisabledText];
                    else if (IsHot)
                        ds.ForeColor = cs[StyleColor.DropDownHotText];
                    else
                        ds.ForeColor = cs[StyleColor.MenuBoldText];
                    return true;

                // The whole-form app menu uses app menu item colors; other hosts use drop-down
                // colors. Each follows disabled, then hot, then normal.
                case "MenuText":
                case "LabelText":
                case "DescriptionElement":
                    if (IsHostedInAppMenuWholeForm)
                    {
                        if (!IsEnabled)
                            ds.ForeColor = cs[StyleColor.AppMenuItemDisabledText];
                        else if (IsHot)
                            ds.ForeColor = cs[StyleColor.AppMenuItemHotText];
                        else
                            ds.ForeColor = cs[StyleColor.AppMenuItemText];
                    }
                    else
                    {
                        if (!IsEnabled)
                            ds.ForeColor = cs[StyleColor.DropDownDisabledText];
                        else if (IsHot)
                            ds.ForeColor = cs[StyleColor.DropDownHotText];
                        else
                            ds.ForeColor = cs[StyleColor.DropDownText];
                    }
                    return true;

                // Priority is disabled, pressed, hot, selected, then plain text.
                case "CenteredText":
                case "NormalText":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.DisabledText];
                    else if (IsPressed)
                        ds.ForeColor = cs[StyleColor.PressedText];
                    else if (IsHot)
                        ds.ForeColor = cs[StyleColor.HotText];
                    else if (Selected)
                        ds.ForeColor = cs[StyleColor.ToggledText];
                    else
                        ds.ForeColor = cs[StyleColor.Text];
                    return true;

                // Pressed and selected share one status bar color, checked after disabled and
                // before hot.
                case "OuterText":
                case "OuterTextWithHotKey":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.StatusBarDisabledText];
                    else if (IsPressed || Selected)
                        ds.ForeColor = cs[StyleColor.StatusBarPressedText];
                    else if (IsHot)
                        ds.ForeColor = cs[StyleColor.StatusBarHotText];
                    else
                        ds.ForeColor = cs[StyleColor.StatusBarText];
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Frees any owned copies and refetches both images from the given style and palette. It
        /// does not assign Image, so callers do that afterwards.
        /// </summary>
        internal virtual void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            if (this.DisposeSmallImage)
            {
                this.DisposeSmallImage = false;
                _smallImage.Dispose();
                _smallImage = null;
            }
            _smallImage = GetSourceSmallImage(rs, pal);

            if (this.DisposeLargeImage)
            {
                this.DisposeLargeImage = false;
                _largeImage.Dispose();
                _largeImage = null;
            }
            _largeImage = GetSourceLargeImage(rs, pal, true);
        }

        /// <summary>
        /// Switches the element to custom mode once, clearing the pressed state. From then on
        /// UpdateSmallImage and UpdateLargeImage return early. The app menu layout must be set up
        /// before styling, because that is where the panels styled below are created.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            // start custom mode and remove theme styling
            if (!CustomMode)
            {
                CustomMode = true;
                _button.IsPressed = false;
            }
            _textElement.AeroMode = false;
            _textElement.Glowing = false;

            // selector's style
            this.Style = xss[XCommonStyles.SpreadContents];

            // content cell's style
            this.SuperImageMode = false;
            if (!IsAppMenuItem)
                this.SetupAppMenuItemMode();
            // Uses the drop-down palette, and must run before the Image assignment below so that
            // the fresh images are picked up.
            this.UpdateImages(rs, StyleImagePalette.DropDown);
            // the image should not be flipped
            this._imageElement.SetFlags(Element.ElementFlags.SpecifiesHRTL, true, false);
            this._imageElement.SetFlags(Element.ElementFlags.SpecifiesVRTL, true, false);
            // Prefers the large image and falls back to the small one.
            this.Image = GetLargeImage() != null ? GetLargeImage() : GetSmallImage();

            // app tab style
            this.Button.Style = xss[XMenuStyles.MenuItem];
            this._dockPanel.Style = xss[XCommonStyles.SpreadContents];
            this._imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
            // The image cell and image element are both sized as a scaled 32 by 32 square,
            // inflated by their own styles.
            int imageCellWidth = Util.Scale(32);
            this._imageCell.Size = this._imageCell.Style.Inflate(imageCellWidth, imageCellWidth);
            this._imageElement.Style = xss[FlipImageRtl ? XMenuStyles.MenuImage_RI : XMenuStyles.MenuImage];
            this._imageElement.Size = this._imageElement.Style.Inflate(imageCellWidth, imageCellWidth);
            this._textCell.Style = xss[XMenuStyles.MenuLabelCell];
            this._textElement.Style = xss[XMenuStyles.LabelText];
            // Text height comes from the style set's font height, inflated by the label style.
            this._textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
            this._arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
            this._arrowCell.Size = _arrowCell.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
        }

        /// <summary>
        /// Reloads images with no explicit style and the default palette, and resets the image size
        /// and height to -1 before restyling.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme)
        {
            // Existing styles will use instant theme values while styles
            // with custom styles theme value will be applied with new level of tree.
            // So, existing styles will not be removed from tree, and in all
            // reference styles changes of theme value will be considered.

            UpdateImages(null);
            _imageElement.Size = new Size(-1, -1);
            this.Height = -1;

            Style ts = RibbonUtil.CustomizeContentStyle(theme, this).Clone();

            // clone styles cause StringFormats are shared between app menu tab elements
            // all elements share the same DynamicStyle
            this._textElement.Style = ts;
            ts = theme[RibbonStyles.Content2].Clone();
            // The second text line gets its own clone of the Content2 style, for the same sharing
            // reason.
            this._text2Element.Style = ts;
            // App submenu items keep their own text height; every other host gets a fixed scaled
            // height of 20 on both lines, with font padding when HasFontPadding is set.
            if (!IsHostedInAppSubMenu)
            {
                _textElement.Height = Util.Scale(20);
                _text2Element.Height = Util.Scale(20);
                if (HasFontPadding)
                {
                    _textElement.Style.FontPadding = true;
                    _text2Element.Style.FontPadding = true;
                }
            }

            _textElement.AeroMode = false;
            _textElement.Glowing = false;
            this.Style = theme[RibbonStyles.OuterElement];
            // As in ApplyStyleSet, the app menu layout is created only when it is not already
            // active.
            if (!IsAppMenuItem)
                this.SetupAppMenuItemMode();

            // the image should not be flipped
            _imageCell.SetFlags(Element.ElementFlags.SpecifiesHRTL, true, false);
            _imageCell.SetFlags(Element.ElementFlags.SpecifiesVRTL, true, false);
            this.Image = GetLargeImage() != null ? GetLargeImage() : GetSmallImage();

            _button.Style = this.CustomizeMenuStyle(theme[AppMenuStyles.ButtonInner]);
            this._dockPanel.Style = theme[RibbonStyles.OuterElement];
            _imageCell.Style = theme[AppMenuStyles.ImageCell];
            _imageElement.Style = theme[FlipImageRtl ? AppMenuStyles.ImageElementRightToLeft : AppMenuStyles.ImageElement];
            this._textCell.Style = theme[AppMenuStyles.LabelCell];

            // Set after the image style so the fixed scaled size takes effect.
            _imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
            // Only the arrow cell's width includes the ArrowCell padding. For example, a glyph
            // width of 5 with a padding width of 4 gives a cell 9 wide, with the glyph's height
            // unchanged.
            var arrowSize = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
            Thickness arrowCellPadding = theme[AppMenuStyles.ArrowCell].Padding;
            arrowSize.Width += arrowCellPadding.Width;
            _arrowCell.Size = arrowSize;
        }

        /// <summary>
        /// Performs any pending wrap before base layout, so sizes are measured on the split text.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (NeedWrapText)
            {
                NeedWrapText = false;
                Util.WrapText(g, _text, _textElement, _text2Element);
            }

            if (IsAppSubMenuItem)
            {
                // After layout, the description is marked dirty only when its width changed from
                // an earlier nonzero width. The first layout, with a width of 0, is skipped.
                int oldDescriptionWidth = _descriptionElement.Width;
                base.Layout(g);
                if (oldDescriptionWidth != 0 && oldDescriptionWidth != _descriptionElement.Width)
                    _descriptionElement.SetDirty();
            }
            else
                base.Layout(g);
        }

        /// <summary>
        /// In owner-draw mode, raises DrawItem on the RibbonButton item instead of rendering. Hot
        /// maps to HotLight and pressed to Selected.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            if (OwnerDraw)
            {
                RibbonButton btn = RibbonItem as RibbonButton;
                DrawItemState state = DrawItemState.None;
                if (IsHot)
                    state |= DrawItemState.HotLight;
                if (IsPressed)
                    state |= DrawItemState.Selected;
                Font font;
                Color color;
                // Custom styling takes font and color from the text element. Otherwise they come
                // from the ribbon item, and a fully transparent color (alpha 0) falls back to the
                // text element's color.
                if (CustomStyle)
                {
                    font = Element.GetFont(_textElement);
                    color = Element.GetForeColor(_textElement);
                }
                else
                {
                    font = RibbonUtil.GetFont(RibbonItem);
                    color = RibbonUtil.GetForeColorMenuItem(RibbonItem);
                    if (color.A == 0)
                        color = Element.GetForeColor(_textElement);
                }
                DrawItemEventArgs e = new DrawItemEventArgs(g, r, font, color, btn, state);

                btn.RaiseDrawItem(e);
            }
            else
            {
                // optimization: wrap text only when element becomes visible
                if (NeedWrapText)
                {
                    NeedWrapText = false;
                    Util.WrapText(g, _text, _textElement, _text2Element);
                }
                base.Render(g, r);
            }
        }

        /// <summary>
        /// Returns an empty rectangle while the first text line is hidden; otherwise the view's
        /// bounds for that element.
        /// </summary>
        internal override Rectangle GetTextRect(XView xView)
        {
            if (!_textElement.Visible)
                return Rectangle.Empty;
            return xView.GetBounds(_textElement);
        }

        /// <summary>
        /// Without a RibbonAppMenuTab item, the element toggles its own Selected. With one, an
        /// unselected tab always becomes selected, but a selected tab is unselected only when
        /// CanRelease allows it.
        /// </summary>
        internal override void DoClick()
        {
            RibbonAppMenuTab tab = RibbonItem as RibbonAppMenuTab;
            if (tab == null)
                Selected = !Selected;
            else if (!tab.Selected || tab.CanRelease)
                tab.Selected = !tab.Selected;
        }

        internal override void DoubleClickElement()
        {
            base.DoubleClickElement();
        }

        /// <summary>
        /// Skips base focus handling when the element is hosted in a list item.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            if (!IsHostedInListItem)
                base.OnGotFocus(e);
        }

        /// <summary>
        /// Updates the image cell before base handling runs.
        /// </summary>
        internal override void OnHotChanged()
        {
            ProcessHotChanged();
            base.OnHotChanged();
        }

        /// <summary>
        /// Marks the app menu pane's middle panel dirty, when a ribbon exists, so it redraws with
        /// the new check state.
        /// </summary>
        internal void OnCheckedChanged()
        {
            if (XRibbon != null)
                XRibbon.AppMenu.XRibbonAppMenuPane.MiddlePanel.SetDirty(true);
            Invalidate();
        }

        /// <summary>
        /// Casts the item directly, so it assumes the item is a RibbonAppMenuTab.
        /// </summary>
        internal RibbonAppMenuTab AppMenuTab
        {
            get { return (RibbonAppMenuTab)RibbonItem; }
        }

        // app tab
        private void ClearOldLayout()
        {
            // Empties the button and every existing panel but keeps the panel objects; each Setup
            // method then creates fresh panels. All five mode flags are reset, so exactly one is
            // set after a setup call.
            _button.Children.Clear();

            if (_dockPanel != null)
                _dockPanel.Children.Clear();

            if (_descriptionCell != null)
                _descriptionCell.Children.Clear();

            if (_imageCell != null)
                _imageCell.Children.Clear();

            if (_textCell != null)
                _textCell.Children.Clear();

            if (_shortcutCell != null)
                _shortcutCell.Children.Clear();

            if (_rightPanel != null)
                _rightPanel.Children.Clear();

            this.IsStatusBarItem = false;
            this.IsAppMenuItem = false;
            this.IsAppSubMenuItem = false;
            this.IsComboBoxOption = false;
            this.IsMenuItem = false;
        }

        /// <summary>
        /// Status bar mode puts the image and a text cell directly in the button, with no image
        /// cell or arrow.
        /// </summary>
        protected void SetupStatusBarItemMode()
        {
            ClearOldLayout();

            _textCell = new RowPanel();

            _button.Children.Add(_imageElement);
            _button.Children.Add(_textCell);

            _textCell.Children.Add(_textElement);

            this.IsStatusBarItem = true;
        }

        /// <summary>
        /// Docks the image on the left, the submenu arrow on the right and the text in the
        /// remaining space.
        /// </summary>
        protected void SetupAppMenuItemMode()
        {
            ClearOldLayout();

            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();

            _button.Children.Add(_dockPanel);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);

            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);

            this.IsAppMenuItem = true;
            // Syncs the new image cell with the current pressed state, since it did not exist when
            // that state last changed.
            _imageCell.IsPressed = IsPressed;
            _imageElement.Visible = true;
        }

        /// <summary>
        /// Like app menu mode, but the image sits inside an extra panel, the text docks at the top
        /// and a paragraph description fills the rest; Layout relies on this description.
        /// </summary>
        protected void SetupAppSubMenuItemMode()
        {
            ClearOldLayout();

            _dockPanel = new DockPanel();
            _imagePanel = new RowPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _descriptionCell = new RowPanel();
            _descriptionElement = new ParagraphElement();
            _arrowCell = new RowPanel();

            _button.Children.Add(_dockPanel);
            _dockPanel.AddChild(_imagePanel, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Top);
            _dockPanel.AddChild(_descriptionCell, DockStyle.Fill);

            _imagePanel.Children.Add(_imageCell);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _descriptionCell.Children.Add(_descriptionElement);

            this.IsAppSubMenuItem = true;
            _imageCell.IsPressed = IsPressed;
            _imageElement.Visible = true;
        }

        /// <summary>
        /// Image plus text only, with no arrow cell and no sync of the pressed state.
        /// </summary>
        protected void SetupComboBoxOptionMode()
        {
            ClearOldLayout();

            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();

            _button.Children.Add(_dockPanel);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);

            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _imageElement.Visible = true;

            IsComboBoxOption = true;
        }

        /// <summary>
        /// Places the shortcut and arrow cells together in a right-hand panel, then clears the
        /// shortcut text.
        /// </summary>
        protected void SetupMenuItemMode()
        {
            ClearOldLayout();

            _dockPanel = new DockPanel();
            _rightPanel = new RowPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _shortcutCell = new RowPanel();
            _shortcutElement = new TextElement();
            _arrowCell = new RowPanel();

            _button.Children.Add(_dockPanel);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_rightPanel, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);

            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _rightPanel.Children.Add(_shortcutCell);
            _rightPanel.Children.Add(_arrowCell);
            _shortcutCell.Children.Add(_shortcutElement);

            IsMenuItem = true;
            _imageCell.IsPressed = IsPressed;
            _imageElement.Visible = true;
            UpdateShortcutText();
        }

        // app tab
        private Image GetSmallImage()
        {
            return this.SmallImage;
        }

        private Image GetLargeImage()
        {
            return this.LargeImage;
        }

        private void UpdateShortcutText()
        {
            // The shortcut element exists only after menu item mode, so in other modes this does
            // nothing.
            if (_shortcutElement != null)
                _shortcutElement.Text = String.Empty;
        }

        private void UpdateHiddenMode(string text)
        {
            // Empty text hides both lines. Otherwise the first line shows, and the second shows
            // unless super image mode is on.
            if (text.Length == 0)
            {
                _textElement.Visible = false;
                _text2Element.Visible = false;
            }
            else
            {
                _textElement.Visible = true;
                _text2Element.Visible = !SuperImageMode;
            }
        }

        /// <summary>
        /// Entering the mode unwraps first, while SuperImageMode is still false, so UnwrapText can
        /// restore the full text; then it hides the second line. Leaving it clears the flag before
        /// RewrapText, which would otherwise skip scheduling the wrap, and shows the second line
        /// only for non-empty vertical text.
        /// </summary>
        private void SetSuperImageMode(bool value)
        {
            if (value != SuperImageMode)
            {
                if (value)
                {
                    this.UnwrapText();
                    _text2Element.Visible = false;
                    SuperImageMode = true;
                }
                else
                {
                    _text2Element.Visible = VerticalLayout && _text.Length > 0;
                    SuperImageMode = false;
                    this.RewrapText();
                }
            }
            // Runs even when the mode was already on, giving the first line the second line's
            // style whenever that style exists.
            if (value && (_text2Element.Style != null))
                _textElement.Style = _text2Element.Style;
        }

        private ButtonElement CreateButton()
        {
            // The button is always a RibbonAppTabButtonElement, which the CheckButton cast depends
            // on.
            return new RibbonAppTabButtonElement();
        }
    }
}
