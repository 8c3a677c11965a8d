/*
 * Holds the look of a bar's side caption (text, font, colors, image or icon, layout, text
 * direction) and paints it. Colors and font stored as Empty or null mean "follow the owner". The
 * getters then fall back to the owning IBarInternal, or to system values when there is no owner.
 * Every setter that changes a value calls OnSideCaptionChanged, which refreshes the owner.
 * Painting takes two steps: Layout splits an available rectangle into image and text areas and
 * caches them, and Draw then paints from those cached rectangles. Draw paints nothing until Layout
 * has run with an owner and a non-empty area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Win.Themes.Shared;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// In a property grid the caption shows as an expandable object whose summary text is a
    /// localized display name.
    /// </summary>
    [TypeConverter(typeof(C1SideCaption.SideCaptionTypeConverter))]
    public class C1SideCaption
    {
        #region Fields

        /// <summary>
        /// These two formats are created once and shared by every instance. Draw overwrites their
        /// Alignment on each call, so every paint sets it again before drawing.
        /// </summary>
        private static StringFormat s_sideCaptionFormatHorz;
        private static StringFormat s_sideCaptionFormatVert;
        private string _text = string.Empty;
        private Color _foreColor = Color.Empty;
        private Color _barGradientBegin = Color.Empty;
        private Color _barGradientEnd = Color.Empty;
        private Image _image;
        private Icon _icon;
        /// <summary>
        /// -1 means that no image-list index is in use.
        /// </summary>
        private int _imageIndex = -1;
        private IBarInternal _owner;
        private Font _font;
        private int _width;
        private LinearGradientMode _gradDirection;
        private TabTextDirectionEnum _textDirection;
        private StringAlignment _textAlignment;
        private ButtonLayoutEnum _captionLayout = ButtonLayoutEnum.TextAbove;
        /// <summary>
        /// Layout computes these three rectangles and Draw reads them. They stay Empty while there
        /// is no owner or no space.
        /// </summary>
        private Rectangle _drawRect = Rectangle.Empty;
        private Rectangle _imgRect = Rectangle.Empty;
        private Rectangle _textRect = Rectangle.Empty;

        #endregion

        #region Constructors

        static C1SideCaption()
        {
            // Cloning leaves the shared GenericDefault object untouched.
            s_sideCaptionFormatHorz = StringFormat.GenericDefault.Clone() as StringFormat;
            s_sideCaptionFormatHorz.Trimming = StringTrimming.EllipsisCharacter;
            s_sideCaptionFormatHorz.FormatFlags = StringFormatFlags.NoClip;
            s_sideCaptionFormatHorz.Alignment = StringAlignment.Center;
            s_sideCaptionFormatHorz.LineAlignment = StringAlignment.Center;

            s_sideCaptionFormatVert = s_sideCaptionFormatHorz.Clone() as StringFormat;
            // The vertical format adds vertical direction and no wrapping to the horizontal
            // settings, and its alignment starts at Near.
            s_sideCaptionFormatVert.FormatFlags |= StringFormatFlags.DirectionVertical | StringFormatFlags.NoWrap;
            s_sideCaptionFormatVert.Alignment = StringAlignment.Near;
        }

        public C1SideCaption()
        {
            _owner = null;
        }

        internal C1SideCaption(IBarInternal bar)
        {
            _owner = bar;
        }

        #endregion

        #region Public methods
        [
        C1Description("C1SideCaption.Text", "Gets or sets the text shown in the SideCaption."),
        Localizable(true),
        DefaultValue("")
        ]
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    // A null value is stored as an empty string, so _text is never null. Layout
                    // and Draw read its Length without a check.
                    _text = (value == null) ? string.Empty : value;
                    OnSideCaptionChanged();
                }
            }
        }
        [
        DefaultValue(0),
        C1Description("C1SideCaption.Width", "Gets or sets the width of the SideCaption.")
        ]
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnSideCaptionChanged();
                }
            }
        }
        [
        DefaultValue(LinearGradientMode.Horizontal),
        C1Description("C1SideCaption.GradientDirection", "Gets or sets the gradient direction (horizontal, vertical, forward diagonal, or backward diagonal) in the SideCaption.")
        ]
        public LinearGradientMode GradientDirection
        {
            get { return _gradDirection; }
            set
            {
                if (_gradDirection != value)
                {
                    _gradDirection = value;
                    OnSideCaptionChanged();
                }
            }
        }
        [
        DefaultValue(TabTextDirectionEnum.Default),
        C1Description("C1SideCaption.TextDirection", "Gets or sets the direction of the text in the SideCaption.")
        ]
        public TabTextDirectionEnum TextDirection
        {
            get { return _textDirection; }
            set
            {
                if (_textDirection != value)
                {
                    _textDirection = value;
                    OnSideCaptionChanged();
                }
            }
        }
        [
        DefaultValue(StringAlignment.Near),
        C1Description("C1SideCaption.TextAlignment", "Gets or sets the text alignment (near, far, or center) in the SideCaption.")
        ]
        public StringAlignment TextAlignment
        {
            get { return _textAlignment; }
            set
            {
                if (_textAlignment != value)
                {
                    _textAlignment = value;
                    OnSideCaptionChanged();
                }
            }
        }
        [
        DefaultValue(ButtonLayoutEnum.TextAbove),
        C1Description("C1SideCaption.CaptionLayout", "Gets or sets the text layout for the SideCaption.")
        ]
        public ButtonLayoutEnum CaptionLayout
        {
            get { return _captionLayout; }
            set
            {
                if (_captionLayout != value)
                {
                    _captionLayout = value;
                    OnSideCaptionChanged();
                }
            }
        }
        [
        C1Description("C1SideCaption.Font", "Gets or sets the font of the SideCaption.")
        ]
        public Font Font
        {
            get
            {
                // When no font is stored, the owner's font is used, or the system menu font if
                // there is no owner.
                return (_font != null) ? _font : DefaultFont;
            }

            set
            {
                // The comparison is against the effective font. Assigning the font already in
                // effect, including the inherited default, does nothing.
                if (!Font.Equals(value))
                {
                    // Storing the default as null lets the caption keep following later changes to
                    // the owner's font.
                    _font = (value == null || value.Equals(DefaultFont)) ? null : value;
                    OnSideCaptionChanged();
                }
            }
        }


        protected void ResetFont()
        {
            _font = null;
            OnSideCaptionChanged();
        }

        protected bool ShouldSerializeFont()
        {
            // The font is written by the designer only when one differs from the inherited
            // default.
            return _font != null && !_font.Equals(DefaultFont);
        }

        [
        C1Description("C1SideCaption.ForeColor", "Gets or sets the text color of the SideCaption.")
        ]
        public Color ForeColor
        {
            get { return (_foreColor != Color.Empty) ? _foreColor : DefaultForeColor; }

            set
            {
                if (!ForeColor.Equals(value))
                {
                    // A value equal to the current default is stored as Empty, so the caption
                    // keeps tracking the owner's ForeColor. For example, assigning the owner's
                    // current ForeColor leaves _foreColor Empty.
                    _foreColor = (value.IsEmpty || value.Equals(DefaultForeColor)) ? Color.Empty : value;
                    OnSideCaptionChanged();
                }
            }
        }

        protected void ResetForeColor()
        {
            _foreColor = Color.Empty;
            OnSideCaptionChanged();
        }

        protected bool ShouldSerializeForeColor()
        {
            return !_foreColor.IsEmpty;
        }

        [
        C1Description("C1SideCaption.BarGradientBegin", "Gets or sets the beginning color of the gradient for the SideCaption.")
        ]
        public Color BarGradientBegin
        {
            // With an owner, the default start color is a very light tint of the owner's
            // BackColor. The default end color is the BackColor itself.
            get { return (_barGradientBegin != Color.Empty) ? _barGradientBegin : DefaultBarGradientBegin; }
            set
            {
                if (!BarGradientBegin.Equals(value))
                {
                    _barGradientBegin = (value.IsEmpty || value.Equals(DefaultBarGradientBegin)) ? Color.Empty : value;
                    OnSideCaptionChanged();
                }
            }
        }

        protected void ResetBarGradientBegin()
        {
            _barGradientBegin = Color.Empty;
            OnSideCaptionChanged();
        }

        protected bool ShouldSerializeBarGradientBegin()
        {
            return !_barGradientBegin.IsEmpty;
        }

        [
        C1Description("C1SideCaption.BarGradientEnd", "Gets or sets the ending color of the gradient for the SideCaption.")
        ]
        public Color BarGradientEnd
        {
            get { return (_barGradientEnd != Color.Empty) ? _barGradientEnd : DefaultBarGradientEnd; }
            set
            {
                if (!BarGradientEnd.Equals(value))
                {
                    _barGradientEnd = (value.IsEmpty || value.Equals(DefaultBarGradientEnd)) ? Color.Empty : value;
                    OnSideCaptionChanged();
                }
            }
        }

        protected void ResetBarGradientEnd()
        {
            _barGradientEnd = Color.Empty;
            OnSideCaptionChanged();
        }

        protected bool ShouldSerializeBarGradientEnd()
        {
            return !_barGradientEnd.IsEmpty;
        }

        [
        C1Description("C1SideCaption.Image", "Gets or sets the SideCaption image.")
        ]
        public Image Image
        {
            get
            {
                // An explicitly assigned image wins. Otherwise the index is looked up in the
                // owner's command holder image list, but only when it is in range.
                if (_image != null) return _image;
                if (Owner != null && Owner.CommandHolder != null && Owner.CommandHolder.ImageList != null &&
                    _imageIndex >= 0 && _imageIndex < Owner.CommandHolder.ImageList.Images.Count)
                    return Owner.CommandHolder.ImageList.Images[_imageIndex];
                return null;
            }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    // A non-null image clears the icon and index, so only one image source is
                    // active. Assigning null clears only the image.
                    if (_image != null)
                    {
                        _icon = null;
                        _imageIndex = -1;
                    }
                    OnSideCaptionChanged();
                }
            }
        }
        protected bool ShouldSerializeImage()
        {
            return _image != null;
        }

        protected void ResetImage()
        {
            Image = null;
        }
        [
        DefaultValue(-1),
        C1Description("C1SideCaption.ImageIndex", "Gets or sets the index of the image for the SideCaption in CalviNixHolder.ImageList.")
        ]
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    // Any index other than -1 clears the image and icon.
                    if (_imageIndex != -1)
                    {
                        _icon = null;
                        _image = null;
                    }
                    OnSideCaptionChanged();
                }
            }
        }
        [
        C1Description("C1SideCaption.Icon", "Gets or sets the SideCaption icon.")
        ]
        public Icon Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    // A non-null icon clears the image and the index. The Image getter does not
                    // return the icon, so Layout and Draw check _icon separately.
                    if (_icon != null)
                    {
                        _image = null;
                        _imageIndex = -1;
                    }
                    OnSideCaptionChanged();
                }
            }
        }

        protected bool ShouldSerializeIcon()
        {
            return _icon != null;
        }

        protected void ResetIcon()
        {
            Icon = null;
        }
        #endregion

        #region Implementation
        internal IBarInternal Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }


        /// <summary>
        /// Without an owner, changes are only stored. Menus receive an extra notification after the
        /// refresh.
        /// </summary>
        private void OnSideCaptionChanged()
        {
            if (_owner == null) return;
            _owner.Refresh();
            if (_owner is CalviNixMenu)
            {
                ((CalviNixMenu)_owner).CallSideCaptionChanged();
            }
        }

        /// <summary>
        /// Rectangles are cleared first, so an early return leaves Draw with nothing to paint.
        /// </summary>
        internal void Layout(Rectangle avail)
        {
            _drawRect = Rectangle.Empty;
            _imgRect = Rectangle.Empty;
            _textRect = Rectangle.Empty;
            if (_owner == null || avail.IsEmpty) return;
            System.Drawing.Size sz;
            _drawRect = avail;
            // Image may come from the image list through the getter, so the size is read from
            // whichever source is active.
            if (Image != null || _icon != null)
            {
                if (Image != null)
                {
                    sz = new Size(Image.Width, Image.Height);
                }
                else
                {
                    sz = new Size(_icon.Width, _icon.Height);
                }
                // The image is shrunk proportionally to leave at least 1 pixel on each side, width
                // first and then height. Example: a 32x32 image in a 20x100 area gets scale 18/32
                // = 0.5625 and becomes 18x18, and the height check then passes.
                double scale = 1;
                if (sz.Width > avail.Width - 2)
                {
                    scale = (avail.Width - 2.0) / sz.Width;
                    sz.Width = (int)(sz.Width * scale);
                    sz.Height = (int)(sz.Height * scale);
                }
                if (sz.Height > avail.Height - 2)
                {
                    scale = (avail.Height - 2.0) / sz.Height;
                    sz.Width = (int)(sz.Width * scale);
                    sz.Height = (int)(sz.Height * scale);
                }
                // TextAbove puts the image at the bottom, centred. TextBelow puts it at the top,
                // TextOnLeft at the right edge, and TextOnRight at the left edge. Any other layout
                // value leaves _imgRect empty.
                switch (_captionLayout)
                {
                    case ButtonLayoutEnum.TextAbove:
                        _imgRect = new Rectangle(avail.X + (avail.Width - sz.Width) / 2,
                            avail.Y + (avail.Height - sz.Height - 1), sz.Width, sz.Height);
                        break;
                    case ButtonLayoutEnum.TextBelow:
                        _imgRect = new Rectangle(avail.X + (avail.Width - sz.Width) / 2, avail.Y + 1, sz.Width, sz.Height);
                        break;
                    case ButtonLayoutEnum.TextOnLeft:
                        // When there is text beside the image, the image is limited to half the
                        // width. Example: an area 40 wide and an image 30 wide give scale 20/30,
                        // so the image becomes 20 wide.
                        if (_text.Length > 0 && sz.Width > avail.Width / 2)
                        {
                            scale = (avail.Width / 2.0) / sz.Width;
                            sz.Width = (int)(sz.Width * scale);
                            sz.Height = (int)(sz.Height * scale);
                        }
                        _imgRect = new Rectangle(avail.X + (avail.Width - sz.Width - 1), avail.Y + (avail.Height - sz.Height) / 2, sz.Width, sz.Height);
                        break;
                    case ButtonLayoutEnum.TextOnRight:
                        if (_text.Length > 0 && sz.Width > avail.Width / 2)
                        {
                            scale = (avail.Width / 2.0) / sz.Width;
                            sz.Width = (int)(sz.Width * scale);
                            sz.Height = (int)(sz.Height * scale);
                        }
                        _imgRect = new Rectangle(avail.X + 1, avail.Y + (avail.Height - sz.Height) / 2, sz.Width, sz.Height);
                        break;
                }
            }
            // The text gets whatever the image leaves, minus a small gap. With no image, _imgRect
            // is empty: for TextAbove a 100-high area leaves 98 for text, and for TextOnLeft the
            // width drops by 1.
            if (_text.Length > 0)
            {
                _textRect = avail;
                switch (_captionLayout)
                {
                    case ButtonLayoutEnum.TextAbove:
                        _textRect.Height -= _imgRect.Height + 2;
                        break;
                    case ButtonLayoutEnum.TextBelow:
                        _textRect.Height -= _imgRect.Height + 2;
                        _textRect.Y += _imgRect.Height + 1;
                        break;
                    case ButtonLayoutEnum.TextOnLeft:
                        _textRect.Width -= _imgRect.Width + 1;
                        break;
                    case ButtonLayoutEnum.TextOnRight:
                        _textRect.Width -= _imgRect.Width + 1;
                        _textRect.X += _imgRect.Width + 1;
                        break;
                }
            }
        }

        /// <summary>
        /// When set and it yields a brush, this replaces the gradient fill.
        /// </summary>
        internal ThemeBrushBase ThemeBackground { get; set; }

        internal void Draw(Graphics g)
        {
            // A zero-sized draw rectangle means Layout has not run, or had no owner or space.
            if (_drawRect.Width == 0 || _drawRect.Height == 0) return;
            Brush b = null;
            if (ThemeBackground != null)
            {
                b = ThemeBackground.GetBrush(_drawRect);
            }
            if (b == null)
                b = new LinearGradientBrush(_drawRect, BarGradientBegin, BarGradientEnd, GradientDirection);
            g.FillRectangle(b, _drawRect);
            if (Image != null || _icon != null)
            {
                if (!_imgRect.IsEmpty)
                {
                    Image img;
                    if (_icon != null)
                    {
                        // The icon is converted to a new bitmap on every paint, and that bitmap is
                        // disposed right after drawing.
                        img = _icon.ToBitmap();
                    }
                    else
                    {
                        img = Image;
                    }
                    // remove transparent color if not icon
                    if (img is Bitmap && !img.RawFormat.Equals(ImageFormat.Icon))
                    {
                        // The bottom-left pixel is used as the transparent key unless it is
                        // transparent black (ARGB 0). For an assigned Image, MakeTransparent
                        // alters that stored bitmap itself.
                        Color c = ((Bitmap)img).GetPixel(0, img.Height - 1);
                        if (c != Color.Empty && c != Color.FromArgb(0))
                        {
                            ((Bitmap)img).MakeTransparent(c);
                        }
                    }
                    g.DrawImage(img, _imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    if (_icon != null)
                    {
                        img.Dispose();
                    }
                }
            }
            // Text is skipped when its area is 6 pixels high or less.
            if (_text.Length > 0 && !_textRect.IsEmpty && _textRect.Height > 6)
            {
                using (Brush fore = new SolidBrush(ForeColor))
                {
                    // Only Horizontal uses the horizontal format. Default, VerticalLeft and every
                    // other direction draw with the vertical format.
                    StringFormat fmt = (_textDirection == TabTextDirectionEnum.Horizontal) ? s_sideCaptionFormatHorz : s_sideCaptionFormatVert;
                    fmt.Alignment = _textAlignment;
                    // For Default and VerticalLeft, the vertical text is rotated 180 degrees about
                    // the centre of the text area, so it reads bottom to top. Other vertical
                    // directions are drawn unrotated, reading top to bottom.
                    if (_textDirection == TabTextDirectionEnum.Default || _textDirection == TabTextDirectionEnum.VerticalLeft)
                    {
                        int cx = _textRect.X + _textRect.Width / 2;
                        int cy = _textRect.Y + _textRect.Height / 2;
                        // The container limits the translation and rotation to this text, and
                        // EndContainer restores the previous transform.
                        GraphicsContainer gc = g.BeginContainer();
                        g.TranslateTransform(cx, cy);
                        g.RotateTransform(180);
                        // The rectangle is centred on the new origin, so after rotation it covers
                        // the same area as _textRect.
                        Rectangle r = new Rectangle(-_textRect.Width / 2, -_textRect.Height / 2, _textRect.Width, _textRect.Height);
                        g.DrawString(_text, this.Font, fore, r, fmt);
                        g.EndContainer(gc);
                    }
                    else
                    {
                        g.DrawString(_text, this.Font, fore, _textRect, fmt);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the colors, image, font, width and gradient direction. Text, icon, image index,
        /// layout, text direction and alignment keep their values.
        /// </summary>
        internal void Reset()
        {
            _foreColor = Color.Empty;
            _barGradientBegin = Color.Empty;
            _barGradientEnd = Color.Empty;
            _image = null;
            _font = null;
            _width = 0;
            _gradDirection = LinearGradientMode.Horizontal;
        }

        internal bool IsEmpty()
        {
            // Reports empty when there is no text, no assigned image and a zero width. An icon or
            // image index does not make the caption non-empty.
            return _text != null && _text.Length == 0 && _image == null && _width == 0;
        }

        private Font DefaultFont
        {
            get
            {
                return _owner != null ? _owner.Font : SystemInformation.MenuFont;
            }
        }

        private Color DefaultForeColor 
        {
            get
            {
                return (_owner != null) ? _owner.ForeColor : SystemColors.ControlText;
            }
        }
        private Color DefaultBarGradientBegin 
        {
            get 
            {
                return _owner != null ? ControlPaint.LightLight(_owner.BackColor) : SystemColors.ControlLightLight;
            }
        }
        private Color DefaultBarGradientEnd 
        {
            get 
            {
                return _owner != null ? _owner.BackColor : SystemColors.Control;
            }
        }
        #endregion

        /// <summary>
        /// Shows the caption in a property grid as a fixed localized name with expandable
        /// sub-properties.
        /// </summary>
        public class SideCaptionTypeConverter : ExpandableObjectConverter
        {
            protected string Text
            {
                get
                {
                    return Strings.C1SideCaptionDisplayName;
                }
            }
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override object ConvertTo(
                ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type type)
            {
                // Any value converts to the same display name, whatever its settings.
                if (type == typeof(string))
                    return Text;
                return base.ConvertTo(context, culture, value, type);
            }
        }
    }
}
