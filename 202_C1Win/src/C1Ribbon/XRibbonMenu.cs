/*
 * Drives a drop-down menu item in the ribbon and rebuilds its element tree to fit the host: a
 * ribbon group, a top bar, a tool or config bar, an application menu or submenu, an ordinary menu,
 * the QAT or the status bar. Styling runs through either ApplyStyleSet (an XStyleSet) or
 * ApplyTheme (a RibbonTheme). For group hosts, each calls its matching UpdateGroupSizing overload,
 * which chooses between a super-image, a large or a small layout. The image pair
 * _smallImage/_largeImage is refetched by UpdateImages and scaled by
 * SwitchToSmallImage/SwitchToLargeImage, with DisposeSmallImage/DisposeLargeImage marking resized
 * copies this object must free. Text wrapping across _textElement and _text2Element is only
 * flagged through NeedWrapText and carried out later in Layout or Render, where a Graphics is
 * available.
 */
using C1.Framework;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Its children start in the arrangement built by Initialize and are rebuilt by the Setup*Mode
    /// methods when the item moves into a menu, application menu or status bar host.
    /// </summary>
    internal class XRibbonMenu : XRibbonDropDownBase
    {
        /// <summary>
        /// Raw bit value cast to Element.ElementFlags and set on the image element or image cell of
        /// application menu and application submenu items.
        /// </summary>
        private const int MenuImageFlag = 4;
        /// <summary>
        /// Raw bit value cast to Element.ElementFlags. It is set on this element in the super-image
        /// branch of the XStyleSet sizing, and on the image element or image cell in application
        /// menus.
        /// </summary>
        private const int SuperImageFlag = 8;

        //elements
        protected DockPanel _dockPanel;  // used in member menu
        /// <summary>
        /// Created by the application menu, application submenu and menu setups to hold
        /// _imageElement. For plain menu items, its hot and pressed states mirror the item's.
        /// </summary>
        protected RowPanel _imageCell; // used in member menu
        /// <summary>
        /// Holds _textElement. It is created by all four Setup*Mode methods, so it stays null while
        /// the item uses the layout built by Initialize.
        /// </summary>
        protected RowPanel _textCell;
        /// <summary>
        /// Created only by SetupAppSubMenuItemMode, where it fills the dock panel below the text
        /// cell and holds _descriptionElement.
        /// </summary>
        protected RowPanel _descriptionCell; // used in app menu sub item only
        /// <summary>
        /// Refilled from Description only when that text differs from _lastDescription, so each
        /// styling pass does not clear and re-add the paragraph.
        /// </summary>
        protected ParagraphElement _descriptionElement; // used in app menu sub item only
        /// <summary>
        /// Holds _arrowElement on the dock panel's right side in the three menu layouts.
        /// </summary>
        protected RowPanel _arrowCell; // used in member menu
        /// <summary>
        /// The same image element is re-parented by each setup method rather than recreated, so its
        /// Image and visibility carry over between layouts.
        /// </summary>
        protected ImageElement _imageElement;
        /// <summary>
        /// First text line: it holds the whole label in horizontal layout, or the first wrapped
        /// part in vertical layout. It is hidden in super-image mode.
        /// </summary>
        protected AeroTextElement _textElement;
        /// <summary>
        /// Second text line: it holds the wrapped remainder in vertical layout, or the whole label
        /// in super-image mode.
        /// </summary>
        protected TextElement _text2Element;
        /// <summary>
        /// Drop-down arrow; GetDropDownSpot also returns it as the spot the drop-down is tied to.
        /// </summary>
        protected ImageElement _arrowElement;

        /// <summary>
        /// Pairs _text2Element with _arrowElement. Initialize and SetupStatusBarItemMode place it
        /// inside DropDownButton, while the three menu setups leave it empty and unattached.
        /// </summary>
        protected RowPanel _bottomCell;
        //working data
        protected XRibbonMenuPane _pane;

        /// <summary>
        /// Plain storage behind LargeItemDropDownWidth.
        /// </summary>
        private int _largeItemDropDownWidth;
        /// <summary>
        /// Plain storage behind MaxDropDownItems.
        /// </summary>
        private int _maxDropDownItems;

        /// <summary>
        /// Current small image. It is either the source image or a resized copy owned here, and
        /// DisposeSmallImage is true only in the second case.
        /// </summary>
        private System.Drawing.Image _smallImage;
        /// <summary>
        /// Current large image, with the same ownership rule as the small one, tracked through
        /// DisposeLargeImage.
        /// </summary>
        private System.Drawing.Image _largeImage;

        /// <summary>
        /// Read by both UpdateGroupSizing overloads to choose the super-image layout and its
        /// orientation.
        /// </summary>
        private TextImageRelation _textImageRelation;
        /// <summary>
        /// Backing field for VerticalLayout. The setter may leave it unchanged when a vertical
        /// request arrives during initialization or outside a group.
        /// </summary>
        private bool _verticalLayout;

        /// <summary>
        /// Description text last added to _descriptionElement; comparing against it avoids
        /// rebuilding the paragraph on every styling pass.
        /// </summary>
        private string _lastDescription = string.Empty;

        internal XRibbonMenu(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        #region Constructions

        /// <summary>
        /// Runs the base setup, then builds the default tree: DropDownButton holds the image, the
        /// main text and the bottom cell, and the bottom cell holds the second text line and the
        /// arrow. This whole tree then becomes a child of this element.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _imageElement = new ImageElement();
            // Hidden until the Image setter gets a non-null image, or until the item is hosted in
            // a menu or application menu.
            _imageElement.Visible = false;

            _textElement = new AeroTextElement(null);

            _arrowElement = new ImageElement();
            _text2Element = new TextElement();
            _bottomCell = new RowPanel();
            DropDownButton.Children.Add(_imageElement);
            DropDownButton.Children.Add(_textElement);
            DropDownButton.Children.Add(_bottomCell);
            Children.Add(DropDownButton);

            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);
        }

        /// <summary>
        /// Frees only images flagged as owned copies made by resizing; source images from
        /// GetSourceSmallImage and GetSourceLargeImage leave their flags false and are not
        /// disposed. Each flag is cleared before the Dispose call, so a second Dispose of this item
        /// skips the image.
        /// </summary>
        internal override void Dispose()
        {
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                _smallImage.Dispose();
                _smallImage = null;
            }
            if (DisposeLargeImage)
            {
                DisposeLargeImage = false;
                _largeImage.Dispose();
                _largeImage = null;
            }

            base.Dispose();
        }

        #endregion Constructions

        #region Override Properties

        internal override bool CanBeAddedToQat
        {
            get { return true; }
        }

        /// <summary>
        /// True for the three menu-style layouts, so their popups attach to the side border; other
        /// hosts fall back to the default behavior.
        /// </summary>
        internal override bool StickPopupToSideBorder
        {
            get { return (IsMenuItem || IsAppMenuItem || IsAppSubMenuItem); }
        }

        internal override bool SupportsImageProperty()
        {
            return true;
        }

        internal override bool SupportsLargeImage()
        {
            return true;
        }
        #endregion Override Properties

        /// <summary>
        /// Reads _pane, which is set only by CreateDropDownPane, so the pane must exist before key
        /// tips are collected.
        /// </summary>
        internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
        {
            RibbonUtil.EnumKeyTipElements(list, _pane.GetElements(ItemListType.Items));
        }

        /// <summary>
        /// Uses the label without its hot-key prefix as the accessible name, and falls back to the
        /// base name when the label is empty.
        /// </summary>
        protected override string AccName
        {
            get
            {
                string name = Text;
                return name.Length > 0 ? Util.RemoveHotKeyPrefix(name) : base.AccName;
            }
        }


        //working properties
        internal string Text
        {
            // The setter does nothing when the value is unchanged. In super-image mode the label
            // goes only into _text2Element, because _textElement is hidden there. Otherwise the
            // full label goes into _textElement, the second line is cleared, and RewrapText flags
            // a re-split for vertical layout before the control layout is refreshed.
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    if (SuperImageMode)
                    {
                        _text2Element.Text = value;
                    }
                    else
                    {
                        _textElement.Text = value;
                        _text2Element.Text = string.Empty;
                        RewrapText();
                    }
                    UpdateControlLayout();
                }
            }
        }

        /// <summary>
        /// The image element stays visible in menu and application menu hosts even when the value
        /// is null. Elsewhere, a null image hides it.
        /// </summary>
        internal Image Image
        {
            get { return _imageElement.Image; }
            set
            {
                _imageElement.Image = value;
                _imageElement.Visible = value != null || IsHostedInMenu || IsHostedInAppMenu;
            }
        }

        internal RowPanel ImageCell => _imageCell;

        internal Image SmallImage => _smallImage;

        internal Image LargeImage => _largeImage;

        /// <summary>
        /// The setter re-runs group sizing and layout only for group-hosted items. In other hosts
        /// the value is stored, and neither styling path reads it outside UpdateGroupSizing.
        /// </summary>
        internal override TextImageRelation TextImageRelation
        {
            get { return _textImageRelation; }
            set
            {
                if (_textImageRelation != value)
                {
                    _textImageRelation = value;
                    if (IsHostedInGroup)
                    {
                        UpdateGroupSizing(GroupSizing);
                        UpdateControlLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Switching off undoes any wrap and makes the button horizontal. Switching on is honored
        /// only after initialization and only inside a ribbon group, and it marks the text for
        /// wrapping instead of splitting it here. When those conditions fail, the property stays
        /// false.
        /// </summary>
        internal override bool VerticalLayout
        {
            get { return _verticalLayout; }
            set
            {
                if (VerticalLayout != value)
                {
                    if (!value)
                    {
                        UnwrapText();
                        DropDownButton.Orientation = Orientation.Horizontal;
                        _verticalLayout = false;
                    }
                    else
                    {
                        if (!RibbonItem.Initializing && IsHostedInGroup)
                        {
                            NeedWrapText = true;
                            DropDownButton.Orientation = Orientation.Vertical;
                            _verticalLayout = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the drop-down arrow element directly; nothing else in this file changes
        /// its visibility.
        /// </summary>
        internal bool ArrowVisible
        {
            get { return (_arrowElement.Visible); }
            set { _arrowElement.Visible = value; }
        }

        /// <summary>
        /// Full, unsplit label. It is the source for wrapping in Layout and Render, for UnwrapText,
        /// and for the super-image label.
        /// </summary>
        private string _text = string.Empty;
        /// <summary>
        /// Only flags the split. The actual wrap needs a Graphics to measure text and happens at
        /// the next Layout or Render.
        /// </summary>
        internal void RewrapText()
        {
            if (VerticalLayout && !SuperImageMode)
            {
                NeedWrapText = true;
            }
        }

        /// <summary>
        /// A pending wrap means the split has not been applied yet, so cancelling it leaves the
        /// elements as they are. Otherwise, in vertical non-super-image layout, the full label goes
        /// back into the first line and the second is cleared.
        /// </summary>
        internal void UnwrapText()
        {
            if (NeedWrapText)
            {
                NeedWrapText = false;
                return;
            }

            if (VerticalLayout && !SuperImageMode)
            {
                _textElement.Text = _text;
                _text2Element.Text = string.Empty;
            }
        }

        internal int LargeItemDropDownWidth
        {
            get { return _largeItemDropDownWidth; }
            set { _largeItemDropDownWidth = value; }
        }

        internal int MaxDropDownItems
        {
            get { return _maxDropDownItems; }
            set { _maxDropDownItems = value; }
        }

        /// <summary>
        /// Returns the raw label, hot-key prefix included, unlike AccName, which strips it.
        /// </summary>
        internal override string GetItemKeyLabel()
        {
            return Text;
        }

        /// <summary>
        /// Keeps the created pane so EnumerateKeyTipElements can list its items later.
        /// </summary>
        internal override XRibbonDropDownPane CreateDropDownPane()
        {
            _pane = new XRibbonMenuPane(this);
            return _pane;
        }

        /// <summary>
        /// Items hosted in the application menu get an AppSubMenuPopupForm for their drop-down;
        /// every other host gets a MenuPopupForm.
        /// </summary>
        internal override BasePopupForm CreatePopupForm()
        {
            BasePopupForm popup;

            if (IsHostedInAppMenu)
            {
                popup = new AppSubMenuPopupForm(this);
            }
            else
            {
                popup = new MenuPopupForm(this);
            }

            return popup;
        }

        /// <summary>
        /// Returns true without touching the displayed image in custom mode, or when the small
        /// image appeared or disappeared. Example: old image null and new one non-null makes the
        /// XOR true. Otherwise it picks the image to show for the current host and returns false.
        /// </summary>
        internal override bool UpdateSmallImage()
        {
            if (CustomMode)
            {
                return true;
            }

            // The old reference is kept only for the presence check below. If it was an owned copy
            // it is disposed first, but only its null-ness is read afterwards.
            System.Drawing.Image tmpImage = _smallImage;

            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                tmpImage.Dispose();
                _smallImage = null;
            }

            _smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

            if ((tmpImage != null) ^ (_smallImage != null))
            {
                return true;
            }

            // In a group, the small image is used when there is no large image, or when a small
            // image exists and medium-to-collapsed sizing is requested. LargeImageOnly groups
            // ignore the medium flag, so they keep the large image whenever one exists.
            if (IsHostedInGroup)
            {
                bool flag = (GroupSizing & GroupSizing.MediumToCG) != 0;
                if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
                {
                    flag = false;
                }

                if (_largeImage == null || (_smallImage != null && flag))
                {
                    SwitchToSmallImage();
                }
            }
            else
            {
                // Application menu items prefer the large image, so the small one is shown only
                // when no large image exists. All other non-group hosts always switch to small.
                if (IsAppMenuItem || IsAppSubMenuItem)
                {
                    if (_largeImage == null)
                    {
                        Image = _smallImage;
                    }
                }
                else
                {
                    SwitchToSmallImage();
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors UpdateSmallImage for the large image. It returns true in custom mode or when the
        /// large image appeared or disappeared, and false after handling the change here.
        /// </summary>
        internal override bool UpdateLargeImage()
        {
            if (CustomMode)
            {
                return true;
            }

            System.Drawing.Image tmpImage = _largeImage;

            if (DisposeLargeImage)
            {
                DisposeLargeImage = false;
                tmpImage.Dispose();
                _largeImage = null;
            }

            // The last argument tells the source lookup whether the item sits in any of the three
            // application menu hosts.
            _largeImage = GetSourceLargeImage(null, StyleImagePalette.RibbonItem,
                IsHostedInAppMenu || IsHostedInAppSubMenu || IsHostedInAppMenuWholeForm);

            if ((tmpImage != null) ^ (_largeImage != null))
            {
                return true;
            }

            if (IsHostedInGroup)
            {
                bool flag = (GroupSizing & GroupSizing.MediumToCG) != 0;
                if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
                {
                    flag = false;
                }

                // Large wins in a group when it exists and either no small image exists or
                // medium-to-collapsed sizing is off. In super-image or super-large mode it returns
                // true instead of rescaling to 32.
                if (_largeImage != null && (_smallImage == null || !flag))
                {
                    if (SuperImageMode || SuperLargeImage)
                    {
                        return true;
                    }
                    SwitchToLargeImage();
                }
            }
            else
            {
                if (IsAppMenuItem || IsAppSubMenuItem)
                {
                    if (_largeImage != null)
                    {
                        Image = _largeImage;
                    }
                }
                else
                {
                    // Other hosts show the small image. An owned small copy may have been scaled
                    // down from the previous large image, so it is freed and rebuilt from the
                    // source small image, or from the new large one if no small source exists.
                    if (DisposeSmallImage)
                    {
                        DisposeSmallImage = false;
                        _smallImage.Dispose();
                        _smallImage = null;

                        _smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
                        SwitchToSmallImage();
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Scales the small image to a square of Util.Scale(16). Example: a 32x32 small image at a
        /// target of 16 is resized to 16x16, the old image is disposed only if it was itself an
        /// owned copy, and the flag is then set for the new copy. Without a small image, the large
        /// one is scaled down instead, or shared as-is when it already matches. With neither, Image
        /// becomes null.
        /// </summary>
        internal override void SwitchToSmallImage()
        {
            int size = Util.Scale(16);
            if (_smallImage != null)
            {
                int width = _smallImage.Width;
                int height = _smallImage.Height;
                if (width != size || height != size)
                {
                    System.Drawing.Image tmpImage = _smallImage;
                    _smallImage = ResizeImage(tmpImage, width, height, size, size);
                    if (DisposeSmallImage)
                    {
                        tmpImage.Dispose();
                    }
                    DisposeSmallImage = true;
                }
            }
            else if (_largeImage != null)
            {
                int width = _largeImage.Width;
                int height = _largeImage.Height;
                if (width != size || height != size)
                {
                    _smallImage = ResizeImage(_largeImage, width, height, size, size);
                    DisposeSmallImage = true;
                }
                else
                {
                    // The large image is shared rather than copied here, and the ownership flag is
                    // not set, so Dispose will not free the large image through this reference.
                    _smallImage = _largeImage;
                }
            }

            Image = _smallImage;
        }

        /// <summary>
        /// Same scaling as the small case, at Util.Scale(32), but with no fallback: a null large
        /// image leaves Image null.
        /// </summary>
        internal void SwitchToLargeImage()
        {
            int size = Util.Scale(32);
            if (_largeImage != null)
            {
                int width = _largeImage.Width;
                int height = _largeImage.Height;
                if (width != size || height != size)
                {
                    Image tmpImage = _largeImage;
                    _largeImage = ResizeImage(tmpImage, width, height, size, size);
                    if (DisposeLargeImage)
                    {
                        tmpImage.Dispose();
                    }
                    DisposeLargeImage = true;
                }
            }

            Image = _largeImage;
        }

        /// <summary>
        /// Picks one of three group layouts. Super-image: a non-Text relation with some image,
        /// unless small-to-collapsed sizing with a small image is fully allowed. Large: a large
        /// image exists and no medium override applies. Small: everything else. Example:
        /// ImageAboveText with only a large image gives a vertical super-image button with a 32
        /// image. Always returns true.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
        {
            bool mediumToCG = (sizing & GroupSizing.MediumToCG) != 0;
            if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
            {
                mediumToCG = false;
            }

            // LabelInToolTip marks a tooltip copied from the label. That tooltip is cleared so
            // this pass can decide afresh, while a tooltip set by other code is left in place.
            if (LabelInToolTip)
            {
                ToolTip = string.Empty;
                LabelInToolTip = false;
            }

            RibbonStyle rs = xss.RibbonStyle;

            if ((this.TextImageRelation != TextImageRelation.Text) &&
                (LargeImage != null || SmallImage != null) &&
                ((SmallImage == null || (sizing & GroupSizing.SmallToCG) == 0 || this.SupportedGroupSizing != SupportedGroupSizing.AllowAll)))
            {
                VerticalLayout = false;
                // Marks the super-image state through the raw flag and marks the element dirty, so
                // the layout is recomputed.
                SetFlags((Element.ElementFlags)SuperImageFlag, true, false);
                SetDirty(true, true);

                // ImageBeforeText puts the label beside the image; every other non-Text relation
                // stacks them vertically.
                if (this.TextImageRelation == TextImageRelation.ImageBeforeText)
                {
                    DropDownButton.Orientation = Orientation.Horizontal;
                    DropDownButton.Style = xss[XElementStyles.SmallButton];
                }
                else
                {
                    DropDownButton.Orientation = Orientation.Vertical;
                    DropDownButton.Style = xss[XElementStyles.VerticalButton];
                }
                // The whole label moves to the second line and the main line is hidden, so the
                // label shows once under or beside the image.
                _text2Element.Text = _text;
                _text2Element.Style = xss[XCommonStyles.NormalText];
                _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                _text2Element.Visible = true;

                _textElement.Visible = false;

                _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                // Uses the same large-versus-small rule as UpdateLargeImage, so the image
                // element's size matches the image the switch call is about to show.
                if (LargeImage != null && (SmallImage == null || !mediumToCG))
                {
                    int size = Util.Scale(32);
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);
                    SwitchToLargeImage();
                }
                else
                {
                    int size = Util.Scale(16);
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);
                    SwitchToSmallImage();
                }
            }
            else if (LargeImage != null && (SmallImage == null || !mediumToCG))
            {
                // This only takes effect once initialization is over; the label is then flagged
                // for wrapping across both lines.
                VerticalLayout = true;

                // Large items take the theme's large item height; both text lines get centered
                // styles so the wrapped label sits under the image.
                Height = rs.ConstSet[StyleConst.LargeItemHeight];
                DropDownButton.Style = xss[XElementStyles.LargeButton];
                _textElement.Style = xss[XCommonStyles.CenteredText];
                _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                _text2Element.Style = xss[XCommonStyles.CenteredText];
                _text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
                _textElement.Visible = true;
                _text2Element.Visible = true;

                _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.LargeImage_RTL : XCommonStyles.LargeImage];
                int size = Util.Scale(32);
                _imageElement.Size = _imageElement.Style.Inflate(size, size);
                SwitchToLargeImage();
            }
            else
            {
                VerticalLayout = false;

                Height = rs.ConstSet[StyleConst.SmallItemHeight];
                DropDownButton.Style = xss[XElementStyles.SmallButton];
                // Collapsed small buttons with a small image and full sizing support show only the
                // image, and the label moves to the tooltip when no tooltip is set.
                if ((sizing & GroupSizing.SmallToCG) != 0 && SmallImage != null &&
                    (SupportedGroupSizing == SupportedGroupSizing.AllowAll))
                {
                    _textElement.Visible = false;
                    // An existing tooltip is kept. LabelInToolTip records that this one came from
                    // the label, so the next sizing pass can clear it.
                    if (ToolTip.Length == 0)
                    {
                        ToolTip = Util.RemoveHotKeyPrefix(Text);
                        LabelInToolTip = true;
                    }
                }
                else
                {
                    _textElement.Style = xss[XCommonStyles.NormalText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _textElement.Visible = true;
                }
                _text2Element.Visible = false;

                _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.LargeImage_RTL : XCommonStyles.LargeImage];
                int size = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(size, size);
                SwitchToSmallImage();
            }

            return true;
        }

        #region ApplyThemes
        /// <summary>
        /// Fills dynamic style properties by style name, using the item's state in priority order:
        /// disabled, dropped down, hot, normal. It returns true for the names it knows and false
        /// otherwise.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet csi = rs.ColorSet;

            switch (ds.Name)
            {
                // For button backgrounds, only the dropped-down and hot states assign a brush; the
                // normal state leaves the style's own brush in place.
                case "LargeButton":
                case "SmallButton":
                case "VerticalButton":
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    }
                    return true;
                case "ToolBarButton":
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarPressed);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
                    }
                    return true;
                case "MenuItem":
                    // Items in the whole-form application menu use the application menu brush set;
                    // other menus use the drop-down brushes.
                    if (IsHostedInAppMenuWholeForm)
                    {
                        if (IsDroppedDown)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuPressedItem);
                        }
                        else if (IsHot)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuHotItem);
                        }
                    }
                    else
                    {
                        if (IsDroppedDown)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
                        }
                        else if (IsHot)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
                        }
                    }
                    return true;
                // Picks the arrow color by host and state, then colors the submenu arrow glyph,
                // mirrored when the style is right-to-left.
                case "SubmenuArrowElement":
                    {
                        StyleColor edge1;
                        if (IsHostedInAppMenuWholeForm)
                        {
                            if (!IsEnabled)
                            {
                                edge1 = StyleColor.AppMenuDisabledSubmenuArrow;
                            }
                            else if (IsDroppedDown)
                            {
                                edge1 = StyleColor.AppMenuPressedSubmenuArrow;
                            }
                            else if (IsHot)
                            {
                                edge1 = StyleColor.AppMenuHotSubmenuArrow;
                            }
                            else
                            {
                                edge1 = StyleColor.AppMenuSubmenuArrow;
                            }
                        }
                        else
                        {
                            if (!IsEnabled)
                            {
                                edge1 = StyleColor.DisabledSubmenuArrow;
                            }
                            else if (IsDroppedDown)
                            {
                                edge1 = StyleColor.PressedSubmenuArrow;
                            }
                            else if (IsHot)
                            {
                                edge1 = StyleColor.HotSubmenuArrow;
                            }
                            else
                            {
                                edge1 = StyleColor.SubmenuArrow;
                            }
                        }
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, csi[edge1], ds.RightToLeft);
                    }
                    return true;
                case "StatusButton":
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarPressedItem);
                    }
                    else if (IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarHotItem);
                    }
                    return true;
                // Bold text is used for application submenu labels; its disabled, pressed and hot
                // colors come from the drop-down palette, and only the normal color is
                // menu-specific.
                case "BoldText":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = csi[StyleColor.DropDownDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        ds.ForeColor = csi[StyleColor.DropDownPressedText];
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = csi[StyleColor.DropDownHotText];
                    }
                    else
                    {
                        ds.ForeColor = csi[StyleColor.MenuBoldText];
                    }
                    return true;
                case "LabelText":
                // The description shares the label's colors, so both lines change together on
                // hover or press.
                case "DescriptionElement":
                    if (IsHostedInAppMenuWholeForm)
                    {
                        if (!IsEnabled)
                        {
                            ds.ForeColor = csi[StyleColor.AppMenuItemDisabledText];
                        }
                        else if (IsDroppedDown)
                        {
                            ds.ForeColor = csi[StyleColor.AppMenuItemPressedText];
                        }
                        else if (IsHot)
                        {
                            ds.ForeColor = csi[StyleColor.AppMenuItemHotText];
                        }
                        else
                        {
                            ds.ForeColor = csi[StyleColor.AppMenuItemText];
                        }
                    }
                    else
                    {
                        if (!IsEnabled)
                        {
                            ds.ForeColor = csi[StyleColor.DropDownDisabledText];
                        }
                        else if (IsDroppedDown)
                        {
                            ds.ForeColor = csi[StyleColor.DropDownPressedText];
                        }
                        else if (IsHot)
                        {
                            ds.ForeColor = csi[StyleColor.DropDownHotText];
                        }
                        else
                        {
                            ds.ForeColor = csi[StyleColor.DropDownText];
                        }
                    }
                    return true;
                case "CenteredText":
                case "NormalText":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = csi[StyleColor.DisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        ds.ForeColor = csi[StyleColor.PressedText];
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = csi[StyleColor.HotText];
                    }
                    else
                    {
                        ds.ForeColor = csi[StyleColor.Text];
                    }
                    return true;
                case "ConfigText":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = csi[StyleColor.ToolBarDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        ds.ForeColor = csi[StyleColor.ToolBarPressedText];
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = csi[StyleColor.ToolBarHotText];
                    }
                    else
                    {
                        ds.ForeColor = csi[StyleColor.ToolBarText];
                    }

                    return true;
                // In the shevron host, only the disabled and normal colors switch to the aero
                // config palette; pressed and hot use the common colors in every host.
                case "QatText":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = IsHostedInShevron ? csi[StyleColor.AeroConfigDisabledText] : csi[StyleColor.DisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        ds.ForeColor = csi[StyleColor.PressedText];
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = csi[StyleColor.HotText];
                    }
                    else
                    {
                        ds.ForeColor = IsHostedInShevron ? csi[StyleColor.AeroConfigText] : csi[StyleColor.Text];
                    }
                    return true;
                case "OuterText":
                case "OuterTextWithHotKey":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = csi[StyleColor.StatusBarDisabledText];
                    }
                    else if (IsDroppedDown)
                    {
                        ds.ForeColor = csi[StyleColor.StatusBarPressedText];
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = csi[StyleColor.StatusBarHotText];
                    }
                    else
                    {
                        ds.ForeColor = csi[StyleColor.StatusBarText];
                    }
                    return true;
                // Here dropped-down and hot are checked before disabled, so the disabled color
                // applies only in the normal state. The glyph is never mirrored.
                case "DropDownArrow":
                        StyleColor edge2;
                        if (IsDroppedDown)
                        {
                            edge2 = StyleColor.DropDownArrowPressed;
                        }
                        else if (IsHot)
                        {
                            edge2 = StyleColor.DropDownArrowHot;
                        }
                        else
                        {
                            if (IsHostedInShevron)
                            {
                                edge2 = IsEnabled ? StyleColor.AeroConfigArrow : StyleColor.AeroConfigArrowDisabled;
                            }
                            else if (IsHostedInQatOrConfig)
                            {
                                edge2 = IsEnabled ? StyleColor.QatArrow : StyleColor.QatArrowDisabled;
                            }
                            else
                            {
                                edge2 = IsEnabled ? StyleColor.DropDownArrow : StyleColor.DropDownArrowDisabled;
                            }
                        }
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, csi[edge2], false);
                    return true;
                // Same state order as the drop-down arrow: the disabled color is chosen only when
                // the item is neither dropped down nor hot.
                case "ToolBarArrow":
                        StyleColor edge3;
                        if (IsDroppedDown)
                        {
                            edge3 = StyleColor.ToolBarArrowPressed;
                        }
                        else if (IsHot)
                        {
                            edge3 = StyleColor.ToolBarArrowHot;
                        }
                        else
                        {
                            edge3 = IsEnabled ? StyleColor.ToolBarArrow : StyleColor.ToolBarArrowDisabled;
                        }
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, csi[edge3], false);
                    
                    return true;
                // The status bar arrow checks disabled first, unlike the two arrow styles above.
                case "OuterDropDownArrow":
                        StyleColor edge4;
                        if (!IsEnabled)
                        {
                            edge4 = StyleColor.StatusDropDownArrowDisabled;
                        }
                        else if (IsDroppedDown)
                        {
                            edge4 = StyleColor.StatusDropDownArrowPressed;
                        }
                        else if (IsHot)
                        {
                            edge4 = StyleColor.StatusDropDownArrowHot;
                        }
                        else
                        {
                            edge4 = StyleColor.StatusDropDownArrow;
                        }
                        ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, csi[edge4], false);

                    return true;
            default:
                    return false;
            }
        }

        /// <summary>
        /// Frees any owned copies and refetches both source images with the given palette. The
        /// displayed Image is left alone, so every caller follows with a switch call or a direct
        /// assignment.
        /// </summary>
        private void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                _smallImage.Dispose();
                _smallImage = null;
            }

            _smallImage = GetSourceSmallImage(rs, pal);

            if (DisposeLargeImage)
            {
                DisposeLargeImage = false;
                _largeImage.Dispose();
                _largeImage = null;
            }

            _largeImage = GetSourceLargeImage(rs, pal, IsHostedInAppMenu || IsHostedInAppSubMenu || IsHostedInAppMenuWholeForm);
        }

        /// <summary>
        /// Resets the aero, glow and arrow image state and drops super-image mode, then styles the
        /// item for its host. Hosts are tested in a fixed order: group, top bar, tool or config
        /// bar, application menu, application submenu, menu, QAT, status bar. The first match wins,
        /// and a host matching none of them keeps only the reset values.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            _textElement.AeroMode = false;
            _textElement.Glowing = false;
            _arrowElement.Image = null;

            Style = xss[XCommonStyles.SpreadContents];
            SuperImageMode = false;

            if (IsHostedInGroup)
            {
                // Images are refreshed before UpdateGroupSizing, because its layout choice depends
                // on which images exist.
                UpdateImages(rs);

                _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
                _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);

                UpdateGroupSizing(GroupSizing, xss);

                // The arrow takes the height of whichever text line the sizing pass left visible,
                // so it lines up with that line.
                if (_text2Element.Visible)
                {
                    _arrowElement.Height = _text2Element.Height;
                }
                else
                {
                    _arrowElement.Height = _textElement.Height;
                }
            }
            else
            {
                _text2Element.Visible = false;

                if (IsHostedInTopBar)
                {
                    UpdateImages(rs, StyleImagePalette.FormItem);
                    Height = rs.ConstSet[StyleConst.QatItemHeight];

                    if (IsHostedInOuterBar)
                    {
                        DropDownButton.Style = xss[XElementStyles.ToolBarButton];
                        _textElement.Style = xss[XCommonStyles.ConfigText];
                        _arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
                    }
                    else
                    {
                        DropDownButton.Style = xss[XElementStyles.SmallButton];
                        _textElement.Style = xss[XQatStyles.QatText];
                        _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                    }

                    // Top-bar items always show the small image at Util.Scale(16), whatever large
                    // image exists.
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                    int size = Util.Scale(16);
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);

                    _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    SwitchToSmallImage();
                }
                else if (IsHostedInToolConfigBar)
                {
                    // Config bar items use the form palette and toolbar styles; other tool bar
                    // items use the ribbon item palette with ordinary button styles.
                    if (IsHostedInConfigBar)
                    {
                        UpdateImages(rs, StyleImagePalette.FormItem);

                        _textElement.Style = xss[XCommonStyles.ConfigText];
                        DropDownButton.Style = xss[XElementStyles.ToolBarButton];
                        _arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
                    }
                    else
                    {
                        UpdateImages(rs);

                        _textElement.Style = xss[XCommonStyles.NormalText];
                        DropDownButton.Style = xss[XElementStyles.SmallButton];
                        _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                    }

                    Height = rs.ConstSet[StyleConst.SmallItemHeight];
 
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.LargeImage_RTL : XCommonStyles.LargeImage];
                    int size = Util.Scale(16);
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);

                    _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    SwitchToSmallImage();
                }
                else if (IsHostedInAppMenu)
                {
                    // The tree is rebuilt only when the item is not already in this mode, so
                    // repeated styling reuses the existing cells.
                    if (!IsAppMenuItem)
                    {
                        SetupAppMenuItemMode();
                    }

                    UpdateImages(rs, StyleImagePalette.DropDown);
                    _imageElement.SetFlags((Element.ElementFlags)MenuImageFlag,
                        true, false);
                    _imageElement.SetFlags((Element.ElementFlags)SuperImageFlag, true, false);
                    // Application menu items show the large image when present and skip the 32
                    // rescale; the element is sized to Util.Scale(32) instead.
                    Image = (_largeImage != null) ? _largeImage : _smallImage;

                    DropDownButton.Style = xss[XMenuStyles.MenuItem];
                    _dockPanel.Style = xss[XCommonStyles.SpreadContents];
                    _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                    int size = Util.Scale(32);
                    _imageCell.Size = _imageCell.Style.Inflate(size, size);
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);
                    _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                    _textElement.Style = xss[XMenuStyles.LabelText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                    _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                    _arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
                }
                else if (IsHostedInAppSubMenu)
                {
                    if (!IsAppSubMenuItem)
                    {
                        SetupAppSubMenuItemMode();
                    }

                    UpdateImages(rs, StyleImagePalette.DropDown);
                    _imageElement.SetFlags((Element.ElementFlags)MenuImageFlag,
                        true, false);
                    _imageElement.SetFlags((Element.ElementFlags)SuperImageFlag, true, false);
                    Image = (_largeImage != null) ? _largeImage : _smallImage;

                    // Only a changed Description clears and refills the paragraph.
                    if (Description != _lastDescription)
                    {
                        _descriptionElement.Children.Clear();
                        _descriptionElement.AddText(Description);
                        _lastDescription = Description;
                    }

                    DropDownButton.Style = xss[XMenuStyles.MenuItem];
                    // Inside a ColumnPanel, the button takes the parent's width so every submenu
                    // row spans the column.
                    if (this.Parent is ColumnPanel)
                    {
                        DropDownButton.Width = this.Parent.Width;
                    }
                    _dockPanel.Style = xss[XCommonStyles.SpreadContents];
                    _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                    int size = Util.Scale(32);
                    _imageCell.Size = _imageCell.Style.Inflate(size, size);
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);
                    _textCell.Style = xss[XMenuStyles.LargeLabelCell];
                    _textElement.Style = xss[XMenuStyles.BoldText];
                    // The bold label is sized from the menu bold font height rather than the
                    // normal text height.
                    _textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
                    _descriptionCell.Style = xss[XMenuStyles.DescriptionCell];
                    _descriptionElement.Style = xss[XMenuStyles.DescriptionElement];
                    _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                    _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                    _arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
                }
                else if (IsHostedInMenu)
                {
                    if (!IsMenuItem)
                    {
                        SetupMenuItemMode();
                    }

                    UpdateImages(rs, StyleImagePalette.DropDown);
                    // Plain menu items always show the small image, scaled to Util.Scale(16), to
                    // fit the image cell sized just below.
                    SwitchToSmallImage();

                    DropDownButton.Style = xss[XMenuStyles.MenuItem];
                    _dockPanel.Style = xss[XCommonStyles.SpreadContents];
                    _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                    int size = Util.Scale(16);
                    _imageCell.Size = _imageCell.Style.Inflate(size, size);
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);
                    _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                    _textElement.Style = xss[XMenuStyles.LabelText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                    _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                    _arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
                }
                else if (IsHostedInQAT)
                {
                    UpdateImages(rs, StyleImagePalette.FormItem);
                    Height = rs.ConstSet[StyleConst.QatItemHeight];
                    DropDownButton.Style = xss[XElementStyles.SmallButton];
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                    int size = Util.Scale(16);
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);

                    _bottomCell.Style = xss[XElementStyles.Text2ArrowCell];

                    SwitchToSmallImage();

                    _textElement.Style = xss[XQatStyles.QatText];
                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    // QAT items show text only when they have no image.
                    _textElement.Visible = Image == null;
                    _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    // Refreshes the label tooltip on each pass when it was label-derived or
                    // missing, but keeps a tooltip set elsewhere.
                    if (LabelInToolTip || ToolTip.Length == 0)
                    {
                        ToolTip = Util.RemoveHotKeyPrefix(Text);
                        LabelInToolTip = true;
                    }
                }
                else if (IsHostedInStatusBar)
                {
                    if (!IsStatusBarItem)
                    {
                        SetupStatusBarItemMode();
                    }

                    UpdateImages(rs, StyleImagePalette.StatusBar);
                    Height = rs.ConstSet[StyleConst.StatusBarHeight];
                    DropDownButton.Style = xss[XStatusBarStyles.StatusButton];
                    _imageElement.Style = xss[FlipImageRtl ? (XCommonStyles)XCommonStyles.SmallImage_RTL : XCommonStyles.SmallImage];
                    int size = Util.Scale(16);
                    _imageElement.Size = _imageElement.Style.Inflate(size, size);
                    _textCell.Style = xss[XCommonStyles.SpreadContents];
                    _bottomCell.Style = xss[XCommonStyles.SpreadContents];

                    C1StatusBar statusBar = RibbonItem.RibbonControl as C1StatusBar;
                    // In alternate mode the status bar text uses the hot-key style.
                    if (statusBar != null && statusBar.AltMode)
                    {
                        _textElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
                    }
                    else
                    {
                        _textElement.Style = xss[XCommonStyles.OuterText];
                    }

                    _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
                    _arrowElement.Style = xss[XCommonStyles.OuterDropDownArrow];
                    _arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
                    _arrowElement.Height = _textElement.Height;

                    SwitchToSmallImage();
                }
            }
        }

        /// <summary>
        /// Makes the same three-way layout choice as the XStyleSet overload, with theme styles and
        /// SetSuperImageMode. It assigns the source images directly, with no rescaling. Always
        /// returns true.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
        {
            bool mediumToCG = (sizing & GroupSizing.MediumToCG) != 0;
            if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
            {
                mediumToCG = false;
            }

            if (LabelInToolTip)
            {
                ToolTip = string.Empty;
                LabelInToolTip = false;
            }

            if ((this.TextImageRelation != TextImageRelation.Text) &&
                (LargeImage != null || SmallImage != null) &&
                ((SmallImage == null || (sizing & GroupSizing.SmallToCG) == 0 || this.SupportedGroupSizing != SupportedGroupSizing.AllowAll)))
            {
                VerticalLayout = false;

                SetSuperImageMode(true, false);
                Style = theme[RibbonStyles.OuterElement];
                // The customized inner style is shared by the button and, in the vertical case,
                // its padding is then changed.
                Style buttonStyle = CustomizeInnerStyle(theme[RibbonStyles.ButtonInner]);
                DropDownButton.Style = buttonStyle;
                if (this.TextImageRelation == TextImageRelation.ImageBeforeText)
                {
                    DropDownButton.Orientation = Orientation.Horizontal;
                }
                else
                {
                    DropDownButton.Orientation = Orientation.Vertical;
                    // The vertical padding is copied to the hot, pressed and disabled sub-styles,
                    // so every state uses the same padding.
                    buttonStyle.Padding = Util.ThickScale(3, 1, 3, 0);
                    buttonStyle.Hot.Padding = buttonStyle.Padding;
                    buttonStyle.Pressed.Padding = buttonStyle.Padding;
                    buttonStyle.Disabled.Padding = buttonStyle.Padding;
                }
                _imageElement.Style = theme[FlipImageRtl ? (RibbonStyles)RibbonStyles.SmallImage_RTL : RibbonStyles.SmallImage];
                // The second line takes over the main line's style, because in super-image mode it
                // shows the label alone.
                if (_textElement.Style != null)
                {
                    _text2Element.Style = _textElement.Style;
                }
                if (LargeImage != null && (SmallImage == null || !mediumToCG))
                {
                    Image = LargeImage;
                }
                else
                {
                    Image = SmallImage;
                }
            }
            else if (LargeImage != null && (SmallImage == null || !mediumToCG))
            {
                VerticalLayout = true;

                Style = theme[RibbonStyles.LargeButtonOuter];
                DropDownButton.Style =
                    CustomizeInnerStyle(theme[RibbonStyles.LargeButtonInner]);
                _imageElement.Style = theme[FlipImageRtl ? (RibbonStyles)RibbonStyles.LargeImage_RTL : RibbonStyles.LargeImage];
                // Large buttons enter super-image mode only when SuperLargeImage is set; otherwise
                // the text stays visible and wraps.
                SetSuperImageMode(SuperLargeImage, true);
                Image = LargeImage;
            }
            else
            {
                VerticalLayout = false;

                DropDownButton.Orientation = Orientation.Horizontal;
                Style = theme[RibbonStyles.OuterElement];
                DropDownButton.Style =
                    CustomizeInnerStyle(theme[RibbonStyles.ButtonInner]);
                _imageElement.Style = theme[FlipImageRtl ? (RibbonStyles)RibbonStyles.SmallImage_RTL : RibbonStyles.SmallImage];

                // A collapsed small button hides its text; the tooltip is filled from the label
                // only when the text is hidden and no tooltip exists.
                if ((sizing & GroupSizing.SmallToCG) != 0 && SmallImage != null &&
                    (SupportedGroupSizing == SupportedGroupSizing.AllowAll))
                {
                    SetSuperImageMode(false, false);
                    if (_textElement.Visible == false && ToolTip.Length == 0)
                    {
                        ToolTip = Util.RemoveHotKeyPrefix(Text);
                        LabelInToolTip = true;
                    }
                }
                else
                {
                    SetSuperImageMode(false, true);
                }
                Image = SmallImage;
            }

            return true;
        }

        /// <summary>
        /// Refreshes images from their sources, and non-group hosts show the large image when
        /// present, else the small one. Explicit sizes are reset to -1, and the text styles are
        /// cloned, so the FontPadding changes below alter only this item's copies. It then styles
        /// the item by host: group, status bar, application menu, application submenu, menu, or
        /// tool or outer bar.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme)
        {
            UpdateImages(null);

            if (!IsHostedInGroup)
            {
                Image = _largeImage != null ? _largeImage : _smallImage;
            }

            _imageElement.Size = new Size(-1, -1);
            this.Height = -1;

            Style style = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
            _textElement.Style = style;

            style = theme[RibbonStyles.Content2].Clone();
            _text2Element.Style = style;

            // Application submenu items keep their text heights; all other hosts fix both lines at
            // Util.Scale(20).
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

            // Acts as the default outer style; the group path may replace it during sizing.
            Style = theme[RibbonStyles.OuterElement];

            if (IsHostedInGroup)
            {
                UpdateGroupSizing(GroupSizing, theme);

                _bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];

                _arrowElement.Style = theme[RibbonStyles.DropDown];
                // The arrow gets the fixed drop-down arrow size and the theme's drop-down arrow
                // image; the other branches use their own arrow assets.
                _arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);

                _arrowElement.Image = theme.DropDownArrow;
            }
            else
            {
                if (IsHostedInStatusBar)
                {
                    if (!IsStatusBarItem)
                    {
                        SetupStatusBarItemMode();
                    }

                    SwitchToSmallImage();
                    DropDownButton.Style = CustomizeOuterStyle(theme[StatusBarStyles.ButtonInner]);
                    _imageElement.Style = theme[FlipImageRtl ? (RibbonStyles)RibbonStyles.SmallImage_RTL : RibbonStyles.SmallImage];
                    _textCell.Style = theme[StatusBarStyles.TextCell];

                    _bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];

                    _arrowElement.Style = theme[RibbonStyles.DropDown];
                    _arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);

                    _arrowElement.Image = theme.DropDownArrowOuter;
                }
                else if (IsHostedInAppMenu)
                {
                    if (!IsAppMenuItem)
                    {
                        SetupAppMenuItemMode();
                    }

                    // Unlike ApplyStyleSet, which sets these flags on the image element, this path
                    // sets them on the image cell.
                    _imageCell.SetFlags((Element.ElementFlags)MenuImageFlag, 
                        true, false);
                    _imageCell.SetFlags((Element.ElementFlags)SuperImageFlag, 
                        true, false);

                    DropDownButton.Style = CustomizeMenuStyle(theme[AppMenuStyles.ButtonInner]);
                    _dockPanel.Style = theme[RibbonStyles.OuterElement];
                    _imageCell.Style =
                        theme[AppMenuStyles.ImageCell];
                    _imageElement.Style =
                        theme[FlipImageRtl ? AppMenuStyles.LargeImage_RTL : AppMenuStyles.LargeImage];
                    _textCell.Style = theme[AppMenuStyles.LabelCell];
                    _arrowCell.Style = theme[AppMenuStyles.ArrowCell];

                    // The image element size comes from the application menu image cell constant,
                    // not from the image itself.
                    _imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);

                    _arrowElement.Style = theme[AppMenuStyles.ArrowElement];
                    _arrowElement.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
                }
                else if (IsHostedInAppSubMenu)
                {
                    if (!IsAppSubMenuItem)
                    {
                        SetupAppSubMenuItemMode();
                    }

                    _imageCell.SetFlags((Element.ElementFlags)MenuImageFlag, 
                        true, false);
                    _imageCell.SetFlags((Element.ElementFlags)SuperImageFlag, 
                        true, false);

                    if (Description != _lastDescription)
                    {
                        _descriptionElement.Children.Clear();
                        _descriptionElement.AddText(Description);
                        _lastDescription = Description;
                    }

                    DropDownButton.Style = theme[AppSubMenuStyles.ButtonInner];
                    if (this.Parent is ColumnPanel)
                    {
                        DropDownButton.Width = this.Parent.Width;
                    }
                    _dockPanel.Style = theme[RibbonStyles.OuterElement];
                    _imageCell.Style =
                        theme[AppSubMenuStyles.ImageCell];
                    _imageElement.Style =
                        theme[FlipImageRtl ? AppSubMenuStyles.LargeImage_RTL : AppSubMenuStyles.LargeImage];
                    _textCell.Style =
                        CustomizeMenuBoldStyle(theme[AppSubMenuStyles.LabelCell]);
                    _descriptionCell.Style = CustomizeMenuStyle(theme[AppSubMenuStyles.DescriptionCell]);
                    _descriptionElement.Style =
                        theme[AppSubMenuStyles.DescriptionElement];
                    _arrowCell.Style = theme[AppSubMenuStyles.ArrowCell];

                    _imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);

                    _arrowElement.Style = theme[AppSubMenuStyles.ArrowElement];
                    _arrowElement.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
                }
                else if (IsHostedInMenu)
                {
                    if (!IsMenuItem)
                    {
                        SetupMenuItemMode();
                    }

                    SwitchToSmallImage();
                    
                    DropDownButton.Style = CustomizeMenuStyle(theme[DropDownStyles.ButtonInner]);
                    _dockPanel.Style = theme[RibbonStyles.OuterElement];
                    style = theme[DropDownStyles.ImageCell];
                    // The image cell size follows the theme's cell back image, so the cell matches
                    // its background artwork.
                    _imageCell.Size = Util.SizeScale(style.BackImage.Size);
                    _imageCell.Style = style;
                    _imageElement.Style =
                        theme[FlipImageRtl ? DropDownStyles.SmallImage_RTL : DropDownStyles.SmallImage];
                    _textCell.Style = theme[DropDownStyles.LabelCell];
                    _arrowCell.Style = theme[DropDownStyles.ArrowCell];

                    _arrowElement.Style = theme[DropDownStyles.ArrowElement];
                    _arrowElement.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
                }
                else if (IsHostedInToolBar || IsHostedInOuterBar)
                {
                    SwitchToSmallImage();
                    _imageElement.Style =
                        theme[FlipImageRtl ? (RibbonStyles)RibbonStyles.SmallImage_RTL : RibbonStyles.SmallImage];

                    // Toolbar items pick a border style from their position. CheckItemPlace
                    // returns start and end: both give ButtonCenter, start alone gives
                    // ButtonRight, end alone gives ButtonLeft, neither gives Button. Non-bordered
                    // toolbars skip this and use the plain inner button style.
                    if (IsHostedInToolBar)
                    {
                        if (IsOnNonBorderedToolBar)
                        {
                            style = theme[RibbonStyles.ButtonInner];
                        }
                        else
                        {
                            bool start, end;
                            CheckItemPlace(out start, out end);
                            if (start)
                            {
                                if (end)
                                {
                                    style = theme[ToolBarStyles.ButtonCenter];
                                }
                                else
                                {
                                    style = theme[ToolBarStyles.ButtonRight];
                                }
                            }
                            else
                            {
                                if (end)
                                {
                                    style = theme[ToolBarStyles.ButtonLeft];
                                }
                                else
                                {
                                    style = theme[ToolBarStyles.Button];
                                }
                            }
                        }
                        DropDownButton.Style = CustomizeInnerStyle(style);

                        _arrowElement.Image = theme.DropDownArrow;
                    }
                    else
                    {
                        DropDownButton.Style = CustomizeOuterStyle(theme[OuterStyles.Button]);
                        _arrowElement.Image = theme.DropDownArrowOuter;

                        // The QAT is handled inside the outer-bar branch. With an image the text
                        // is hidden; without one on an aero QAT, the text glows in the inner
                        // button's fore color.
                        if (IsHostedInQAT)
                        {
                            if (Image != null)
                            {
                                _textElement.Visible = false;
                            }
                            else if (IsOnAeroQAT)
                            {
                                DropDownButton.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
                                DropDownButton.Style = CustomizeInnerStyle(DropDownButton.Style);
                                _textElement.AeroMode = true;
                                _textElement.Glowing = true;
                            }

                            // As in the style-set path, the label-derived tooltip is refreshed
                            // each time, and a tooltip set elsewhere is left alone.
                            if (LabelInToolTip || ToolTip.Length == 0)
                            {
                                ToolTip = Util.RemoveHotKeyPrefix(Text);
                                LabelInToolTip = true;
                            }
                        }
                        else if (IsOnAeroTopBar)
                        {
                            DropDownButton.Style.ForeBrush =
                                theme[RibbonStyles.ButtonInner].ForeBrush;
                            DropDownButton.Style = CustomizeInnerStyle(DropDownButton.Style);
                            _textElement.AeroMode = true;
                            _textElement.Glowing = true;
                        }
                        else if (IsOnAeroConfig)
                        {
                            _textElement.AeroMode = true;
                        }
                    }

                    _arrowElement.Style = theme[RibbonStyles.DropDown];
                    _arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);
                    _bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
                }
            }
        }
        #endregion ApplyTheme

        #region Layout & rendering

        /// <summary>
        /// Carries out a pending wrap with the real Graphics, splitting _text across both text
        /// lines before the base layout measures them. For application submenu items, the
        /// description width is compared before and after layout. A changed width that was not zero
        /// marks the paragraph dirty, so it re-flows at the new width.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (NeedWrapText)
            {
                NeedWrapText = false;
                Util.WrapText(g, _text, _textElement, _text2Element);
            }

            if (!IsAppSubMenuItem)
            {
                base.Layout(g);
            }
            else
            {
                int w = _descriptionElement.Width;
                base.Layout(g);
                int w2 = _descriptionElement.Width;
                if ((w != 0) && (w != w2))
                {
                    _descriptionElement.SetDirty();
                }
            }
        }

        /// <summary>
        /// Also carries out a pending wrap, so a render that comes before any layout still draws
        /// the split label.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            if (NeedWrapText)
            {
                NeedWrapText = false;
                Util.WrapText(g, _text, _textElement, _text2Element);
            }
            base.Render(g, r);
        }
        #endregion Layout & rendering

        /// <summary>
        /// Returns the bounds of whichever element shows the label: the second line in super-image
        /// mode, the main line when it is visible, and Rectangle.Empty otherwise.
        /// </summary>
        internal override Rectangle GetTextRect(XView xView)
        {
            Rectangle r = Rectangle.Empty;
            if (SuperImageMode)
            {
                r = xView.GetBounds(_text2Element);
            }
            else
            {
                if (_textElement.Visible)
                {
                    r = xView.GetBounds(_textElement);
                }
            }
            return r;
        }

        internal override Element GetDropDownSpot()
        {
            return _arrowElement;
        }

        /// <summary>
        /// Only plain menu items mirror the hot state onto their image cell; the application menu
        /// layouts leave the cell unchanged.
        /// </summary>
        protected override void ProcessHotChanged()
        {
            if (IsMenuItem)
            {
                _imageCell.IsHot = IsHot;
            }
        }

        protected override void ProcessPressedChanged()
        {
            if (IsMenuItem)
            {
                _imageCell.IsPressed = IsPressed;
            }
        }

        /// <summary>
        /// Runs the base close-up handling first, then UpdateStayMoment.
        /// </summary>
        internal override void OnCloseUp()
        {
            base.OnCloseUp();
            UpdateStayMoment();
        }



        /// <summary>
        /// When already in the requested mode, only the main line's visibility is updated, and it
        /// stays hidden whenever super-image mode is on. Entering the mode unwraps first, so the
        /// second line receives the whole label rather than a wrapped fragment. Leaving moves the
        /// text back and clears SuperImageMode before RewrapText, which checks that flag.
        /// </summary>
        private void SetSuperImageMode(bool value, bool textVisible)
        {
            if (SuperImageMode == value)
            {
                _textElement.Visible = !value && textVisible;
                return;
            }

            if (value)
            {
                UnwrapText();

                _textElement.Visible = false;
                _text2Element.Text = _textElement.Text;
                SuperImageMode = true;
            }
            else
            {
                _textElement.Text = _text2Element.Text;
                _text2Element.Text = string.Empty;
                _textElement.Visible = textVisible;
                SuperImageMode = false;

                RewrapText();
            }
        }

        /// <summary>
        /// Detaches children from the button and every container cell but keeps the leaf elements,
        /// so the setup methods can re-add them. It clears all four mode flags, so the calling
        /// setup method then sets exactly one.
        /// </summary>
        private void ClearOldLayout()
        {
            DropDownButton.Children.Clear();
            _bottomCell.Children.Clear();

            if (_textCell != null)
            {
                _textCell.Children.Clear();
            }

            if (_dockPanel != null)
            {
                _dockPanel.Children.Clear();
            }

            if (_imageCell != null)
            {
                _imageCell.Children.Clear();
            }

            if (_textCell != null)
            {
                _textCell.Children.Clear();
            }

            if (_descriptionCell != null)
            {
                _descriptionCell.Children.Clear();
            }

            if (_arrowCell != null)
            {
                _arrowCell.Children.Clear();
            }

            IsStatusBarItem = false;
            IsAppMenuItem = false;
            IsAppSubMenuItem = false;
            IsMenuItem = false;
        }

        /// <summary>
        /// Keeps the default order of image, text and bottom cell, but wraps the main text in a new
        /// text cell. The image is hidden until the Image setter receives a non-null image.
        /// </summary>
        private void SetupStatusBarItemMode()
        {
            ClearOldLayout();
            _textCell = new RowPanel();
            DropDownButton.Children.Add(_imageElement);
            DropDownButton.Children.Add(_textCell);
            DropDownButton.Children.Add(_bottomCell);

            _bottomCell.Children.Add(_text2Element);
            _bottomCell.Children.Add(_arrowElement);
            _textCell.Children.Add(_textElement);
            _imageElement.Visible = false;

            IsStatusBarItem = true;
        }

        /// <summary>
        /// Replaces the button contents with a dock panel: the image cell on the left, the arrow
        /// cell on the right, and the text cell filling the rest. The bottom cell and second text
        /// line are left out.
        /// </summary>
        private void SetupAppMenuItemMode()
        {
            ClearOldLayout();
            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();
            DropDownButton.Children.Add(_dockPanel);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _arrowCell.Children.Add(_arrowElement);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);
            _imageElement.Visible = true;
            IsAppMenuItem = true;
        }

        /// <summary>
        /// Like the application menu layout, but the label cell docks to the top and a new
        /// description paragraph fills the space below it.
        /// </summary>
        private void SetupAppSubMenuItemMode()
        {
            ClearOldLayout();
            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();
            _descriptionCell = new RowPanel();
            _descriptionElement = new ParagraphElement();
            DropDownButton.Children.Add(_dockPanel);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _descriptionCell.Children.Add(_descriptionElement);
            _arrowCell.Children.Add(_arrowElement);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Top);
            _dockPanel.AddChild(_descriptionCell, DockStyle.Fill);
            _imageElement.Visible = true;
            IsAppSubMenuItem = true;
        }

        /// <summary>
        /// Builds the same dock arrangement as the application menu layout, but marks the item as a
        /// plain menu item, which turns on hot and pressed mirroring onto the image cell.
        /// </summary>
        private void SetupMenuItemMode()
        {
            ClearOldLayout();
            _dockPanel = new DockPanel();
            _imageCell = new RowPanel();
            _textCell = new RowPanel();
            _arrowCell = new RowPanel();
            DropDownButton.Children.Add(_dockPanel);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            _arrowCell.Children.Add(_arrowElement);
            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);
            _imageElement.Visible = true;
            IsMenuItem = true;
        }
    }
}
