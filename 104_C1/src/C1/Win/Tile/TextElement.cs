/*
 * Draws one piece of text inside a tile. The text, foreground and background colors come either
 * from the element's own properties or from one of the tile's numbered values, as the selector
 * properties choose. Layout must run before Render. Layout resolves the text, sizes the element
 * inside the given rectangle and stores the text, trimmed with an ellipsis if needed, in
 * _textToRender, which Render then draws. Measuring and drawing both use GDI TextRenderer for
 * horizontal text on an opaque background and GDI+ otherwise, so trimmed text fits the way it is
 * drawn. A derived font is cached and rebuilt after font changes.
 */
namespace C1.Win.Tile
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Framework;
    using C1.Win.Tile.Localization;

    /// <summary>
    /// Represents a text element contained in a <see cref="Tile"/> object.
    /// </summary>
    [DefaultProperty("TextSelector")]
    public class TextElement : BaseElement
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextElement"/> class.
        /// </summary>
        public TextElement()
        {
        }
        #endregion

        #region Overrides

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; only when disposing managed state is the cached
            // derived font then released. ClearInnerFont disposes it only if this element created
            // it, so a borrowed Font or control font is not disposed here.
            base.Dispose(disposing);

            if (disposing)
            {
                ClearInnerFont();
            }
        }

        #endregion Overrides

        #region XML serialization

        internal override string GetXmlNodeName()
        {
            // Element name under which SaveAttributes writes these attributes.
            return "textElement";
        }

        internal override void LoadAttributes(XmlNode node)
        {
            // Base attributes load first. Every attribute below falls back to the same default as
            // the field initializers when it is missing, so loading into an element that was
            // already used leaves no earlier value behind.
            base.LoadAttributes(node);

            // A missing attribute gives the empty string, matching the initial value of _text.
            Text = XmlUtil.Read(node, "text", string.Empty);
            string s = XmlUtil.Read(node, "textSelector", string.Empty);
            if (s.Length > 0)
            {
                // Enum.Parse expects the member name that SaveAttributes wrote with ToString and
                // throws on a name it does not know, so a bad attribute stops the load at this
                // point.
                TextSelector = (TextSelector)Enum.Parse(typeof(TextSelector), s);
            }
            else
            {
                TextSelector = TextSelector.Default;
            }

            s = XmlUtil.Read(node, "foreColor", string.Empty);
            if (s.Length > 0)
            {
                // Util.ParseColor reads the form that Util.FormatColor writes in SaveAttributes.
                ForeColor = Util.ParseColor(s);
            }
            else
            {
                // ResetForeColor stores Color.Empty. In Unbound mode GetForeColor then returns an
                // empty color, and Render draws nothing.
                ResetForeColor();
            }
            s = XmlUtil.Read(node, "foreColorSelector", string.Empty);
            if (s.Length > 0)
            {
                ForeColorSelector = (ForeColorSelector)Enum.Parse(typeof(ForeColorSelector), s);
            }
            else
            {
                ForeColorSelector = ForeColorSelector.Default;
            }
            s = XmlUtil.Read(node, "backColor", string.Empty);
            if (s.Length > 0)
            {
                BackColor = Util.ParseColor(s);
            }
            else
            {
                // Goes through the BackColor setter like the explicit case, so Invalidate runs
                // only when BackColorSelector is Unbound.
                ResetBackColor();
            }
            s = XmlUtil.Read(node, "backColorSelector", string.Empty);
            if (s.Length > 0)
            {
                BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
            }
            else
            {
                BackColorSelector = BackColorSelector.Default;
            }

            s = XmlUtil.Read(node, "font", string.Empty);
            if (s.Length > 0)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                // The Font TypeConverter is used with the invariant culture on both load and save,
                // so a fractional point size is written and read the same way under any thread
                // culture.
                Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
            }
            else
            {
                // Null means the element has no font of its own; CreateInnerFont then falls back
                // to the tile control's font.
                Font = null;
            }
            // 0 means keep the base font's size; the FontSize setter also clamps negative values
            // to 0.
            FontSize = (float)XmlUtil.Read(node, "fontSize", 0.0f);
            s = XmlUtil.Read(node, "fontBold", string.Empty);
            if (s.Length > 0)
            {
                // Each of the four style flags is three-state: Default keeps the base font's style
                // bit, True sets it, and False clears it (see CreateInnerFont).
                FontBold = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontBold = ThreeStateBoolean.Default;
            }
            s = XmlUtil.Read(node, "fontItalic", string.Empty);
            if (s.Length > 0)
            {
                FontItalic = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontItalic = ThreeStateBoolean.Default;
            }
            s = XmlUtil.Read(node, "fontUnderline", string.Empty);
            if (s.Length > 0)
            {
                FontUnderline = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontUnderline = ThreeStateBoolean.Default;
            }
            s = XmlUtil.Read(node, "fontStrikeout", string.Empty);
            if (s.Length > 0)
            {
                FontStrikeout = (ThreeStateBoolean)Enum.Parse(typeof(ThreeStateBoolean), s);
            }
            else
            {
                FontStrikeout = ThreeStateBoolean.Default;
            }
            FontPadding = XmlUtil.Read(node, "fontPadding", false);

            // Unlike the other booleans this one defaults to true, the same as
            // _measureTrailingSpaces.
            MeasureTrailingSpaces = XmlUtil.Read(node, "measureTrailingSpaces", true);
            DirectionVertical = XmlUtil.Read(node, "directionVertical", false);
            s = XmlUtil.Read(node, "rightToLeft", string.Empty);
            if (s.Length > 0)
            {
                RightToLeft = (RightToLeft)Enum.Parse(typeof(RightToLeft), s);
            }
            else
            {
                // Inherit makes the direction follow the tile's Rtl flag in GetFormatFlags and
                // GetStringFormat.
                RightToLeft = RightToLeft.Inherit;
            }
            SingleLine = XmlUtil.Read(node, "singleLine", false);

            s = XmlUtil.Read(node, "textTrimming", string.Empty);
            if (s.Length > 0)
            {
                TextTrimming = (TextTrimming)Enum.Parse(typeof(TextTrimming), s);
            }
            else
            {
                // EndEllipsis is the default trimming, the same as the field initializer and the
                // DefaultValue attribute.
                TextTrimming = TextTrimming.EndEllipsis;
            }
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            // Only values that differ from their defaults are written. The defaults here must stay
            // in step with LoadAttributes, or a value left out on save would load back as
            // something else.
            base.SaveAttributes(writer);

            // XmlUtil.Write receives the value together with its default, the same default that
            // XmlUtil.Read uses when loading.
            XmlUtil.Write(writer, "text", Text, string.Empty);

            if (TextSelector != TextSelector.Default)
            {
                writer.WriteAttributeString("textSelector", TextSelector.ToString());
            }

            // An empty color counts as unset and is not written; on load the missing attribute
            // resets it to Color.Empty again.
            if (ShouldSerializeForeColor())
            {
                writer.WriteAttributeString("foreColor", Util.FormatColor(ForeColor));
            }
            if (ForeColorSelector != ForeColorSelector.Default)
            {
                writer.WriteAttributeString("foreColorSelector", ForeColorSelector.ToString());
            }
            if (ShouldSerializeBackColor())
            {
                writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
            }
            if (BackColorSelector != BackColorSelector.Default)
            {
                writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());
            }

            // A null Font writes no attribute, which LoadAttributes turns back into null.
            if (Font != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                string fontString = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", fontString);
            }
            // FontSize 0 is the default, meaning the base font's size is kept.
            XmlUtil.Write(writer, "fontSize", FontSize, 0.0f);
            if (FontBold != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontBold", FontBold.ToString());
            }
            if (FontItalic != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontItalic", FontItalic.ToString());
            }
            if (FontUnderline != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontUnderline", FontUnderline.ToString());
            }
            if (FontStrikeout != ThreeStateBoolean.Default)
            {
                writer.WriteAttributeString("fontStrikeout", FontStrikeout.ToString());
            }
            XmlUtil.Write(writer, "fontPadding", FontPadding, false);

            // Written against a default of true, so only a false value adds the attribute.
            XmlUtil.Write(writer, "measureTrailingSpaces", MeasureTrailingSpaces, true);
            XmlUtil.Write(writer, "directionVertical", DirectionVertical, false);
            if (RightToLeft != RightToLeft.Inherit)
            {
                writer.WriteAttributeString("rightToLeft", RightToLeft.ToString());
            }
            XmlUtil.Write(writer, "singleLine", SingleLine, false);

            // Only a trimming other than EndEllipsis is written, matching the fallback in
            // LoadAttributes.
            if (TextTrimming != TextTrimming.EndEllipsis)
            {
                writer.WriteAttributeString("textTrimming", TextTrimming.ToString());
            }
        }

        #endregion XML serialization

        #region Element and Elements
        /// <summary>
        /// Creates a new instance of the <see cref="TextElement"/> class.
        /// </summary>
        /// <returns>The new element.</returns>
        protected override BaseElement CreateInstance()
        {
            return new TextElement();
        }

        /// <summary>
        /// Copies settings from <paramref name="element"/> to this instance.
        /// </summary>
        /// <param name="element">An instance of <see cref="TextElement"/> to copy from.</param>
        protected override void CopySettingsFrom(BaseElement element)
        {
            // Base settings are copied first, then every TextElement field, straight into the
            // fields. The setters are bypassed, so no Invalidate or ClearInnerFont runs. The cast
            // throws if element is not a TextElement.
            base.CopySettingsFrom(element);

            TextElement e = (TextElement)element;
            this._text = e._text;
            this._textSelector = e._textSelector;
            // The Font object is shared by reference, not cloned, so source and copy hold the same
            // instance.
            this._font = e._font;
            this._fontSize = e._fontSize;
            this._fontBold = e._fontBold;
            this._fontItalic = e._fontItalic;
            this._fontUnderline = e._fontUnderline;
            this._fontStrikeout = e._fontStrikeout;
            this._rightToLeft = e._rightToLeft;
            this._foreColor = e._foreColor;
            this._foreColorSelector = e._foreColorSelector;
            this._backColor = e._backColor;
            this._backColorSelector = e._backColorSelector;
            this._textTrimming = e._textTrimming;

            // _innerFont, _ownInnerFont and _textToRender are not copied; GetInnerFont and Layout
            // produce them again when needed.
            this._directionVertical = e._directionVertical;
            this._measureTrailingSpaces = e._measureTrailingSpaces;
            this._singleLine = e._singleLine;
            this._fontPadding = e._fontPadding;
        }

        #endregion Element and Elements

        #region Properties

        /// <summary>
        /// Gets or sets the text to display when <see cref="TextSelector"/> is <see cref="TextSelector.Unbound"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.Text", "Specifies the text displayed in unbound mode.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as the empty string, so Text never returns null.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_text != value)
                {
                    _text = value;
                    // The element shows this text only when TextSelector is Unbound, so a change
                    // in any other mode needs no repaint.
                    if (_textSelector == TextSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which property of a <see cref="Tile"/> object behaves as the source for the text.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.TextSelector", "Specifies which property of a Tile object behaves as the source of text.")]
        [DefaultValue(TextSelector.Default)]
        public TextSelector TextSelector
        {
            get
            {
                return _textSelector;
            }
            set
            {
                // Any change of selector can change which text is shown, so it always invalidates.
                if (_textSelector != value)
                {
                    _textSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color (based on <see cref="ForeColorSelector"/>) of the <see cref="TextElement"/> object.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.ForeColor", "Specifies the foreground color of the text element.")]
        [Localizable(true)]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    // ForeColor is used only when ForeColorSelector is Unbound (see GetForeColor),
                    // so a repaint is needed only then.
                    if (_foreColorSelector == ForeColorSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the element's foreground color.
        /// </summary>
        /// <returns>
        /// True if the element's foreground color should be serialized; otherwise, false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor()
        {
            // Color.Empty means not set. Following the WinForms ShouldSerialize/Reset pattern, the
            // designer skips the property while it is empty.
            return !ForeColor.IsEmpty;
        }

        /// <summary>
        /// Resets the element's foreground color.
        /// </summary>
        public void ResetForeColor()
        {
            // Setting Empty goes through the setter, so it invalidates only in Unbound mode.
            ForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating which property of a <see cref="Tile"/> object behaves as the source for the foreground color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.ForeColorSelector", "Specifies which property of a Tile object behaves as the source of foreground color.")]
        [DefaultValue(ForeColorSelector.Default)]
        public ForeColorSelector ForeColorSelector
        {
            get
            {
                return _foreColorSelector;
            }
            set
            {
                if (_foreColorSelector != value)
                {
                    // The source of the color changes, so the element is invalidated even when the
                    // resolved color could come out the same.
                    _foreColorSelector = value;
                    Invalidate();
                }
            }
        }
 
        /// <summary>
        /// Gets or sets the background color (based on <see cref="BackColorSelector"/>) of the <see cref="TextElement"/> object.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.BackColor", "Specifies the text background color.")]
        [Localizable(true)]
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    // BackColor is read only in Unbound mode (see GetBackColor), so only then does
                    // a change need a repaint.
                    if (_backColorSelector == BackColorSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether to serialize the element's background color.
        /// </summary>
        /// <returns>
        /// True if the element's background color should be serialized; otherwise, false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            // Empty means not set; in Unbound mode GetBackColor then returns an empty color whose
            // alpha is 0, which sends both layout and drawing down the GDI+ path.
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the element's background color.
        /// </summary>
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }
 
        /// <summary>
        /// Gets or sets a value indicating which property of a <see cref="Tile"/> object behaves as the source for the background color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        [DefaultValue(BackColorSelector.Default)]
        public BackColorSelector BackColorSelector
        {
            get
            {
                return _backColorSelector;
            }
            set
            {
                if (_backColorSelector != value)
                {
                    _backColorSelector = value;
                    Invalidate();
                }
            }
        }
 
        /// <summary>
        /// Gets or sets the font of the <see cref="TextElement"/> object.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.Font", "Specifies the font for the text element.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                // Fonts are compared by reference, so assigning a different Font object with the
                // same settings still counts as a change and rebuilds the inner font.
                if (!object.ReferenceEquals(_font, value))
                {
                    _font = value;
                    // The cached derived font is dropped so that the next GetInnerFont builds it
                    // from the new base font.
                    ClearInnerFont();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a the font size of the <see cref="TextElement"/> object.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontSize", "Specifies the font size for the text element.")]
        [Localizable(true)]
        [DefaultValue(0.0f)]
        public float FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                // A negative size is clamped, so for example -3 is stored as 0, which means the
                // base font's size is kept.
                if (value < 0)
                {
                    value = 0;
                }
                if (_fontSize != value)
                {
                    _fontSize = value;
                    // Size is part of the derived font, so the cache is cleared before repainting.
                    ClearInnerFont();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether bold style should be applied to the text of the <see cref="TextElement"/> object, as opposed to the font’s style. 
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontBold", "Indicates whether the element shows bold text.")]
        [Localizable(true)]
        [DefaultValue(ThreeStateBoolean.Default)]
        public ThreeStateBoolean FontBold
        {
            get
            {
                return _fontBold;
            }
            set
            {
                if (_fontBold != value)
                {
                    _fontBold = value;
                    // Every style flag feeds CreateInnerFont, so each setter clears the cached
                    // font as well as invalidating.
                    ClearInnerFont();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether italic style should be applied to the text of the <see cref="TextElement"/> object, as opposed to the font’s style. 
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontItalic", "Indicates whether the element shows italic text.")]
        [Localizable(true)]
        [DefaultValue(ThreeStateBoolean.Default)]
        public ThreeStateBoolean FontItalic
        {
            get
            {
                return _fontItalic;
            }
            set
            {
                if (_fontItalic != value)
                {
                    _fontItalic = value;
                    ClearInnerFont();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether underline style should be applied to the text of the <see cref="TextElement"/> object, as opposed to the font’s style. 
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontUnderline", "Indicates whether the element shows underlined text.")]
        [Localizable(true)]
        [DefaultValue(ThreeStateBoolean.Default)]
        public ThreeStateBoolean FontUnderline
        {
            get
            {
                return _fontUnderline;
            }
            set
            {
                if (_fontUnderline != value)
                {
                    _fontUnderline = value;
                    ClearInnerFont();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether strikeout style should be applied to the text of the <see cref="TextElement"/> object, as opposed to the font’s style.
        /// </summary>
        [C1Category("Font")]
        [C1Description("TextElement.FontStrikeout", "Indicates whether the element shows text with a line through the middle.")]
        [Localizable(true)]
        [DefaultValue(ThreeStateBoolean.Default)]
        public ThreeStateBoolean FontStrikeout
        {
            get
            {
                return _fontStrikeout;
            }
            set
            {
                if (_fontStrikeout != value)
                {
                    _fontStrikeout = value;
                    ClearInnerFont();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the bounding rectangle of the <see cref="TextElement"/> includes padding.
        /// </summary>
        /// <remarks>
        /// This property is active only when the text has a background.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("TextElement.FontPadding", "Indicates if the text bounding rectangle should include padding (only if the text has background).")]
        [Localizable(true)]
        [DefaultValue(false)]
        public bool FontPadding
        {
            get
            {
                return _fontPadding;
            }
            set
            {
                if (_fontPadding != value)
                {
                    // Read only in GetFormatFlags, which is used on the TextRenderer path (opaque
                    // background, horizontal text); on the GDI+ path this setting has no effect.
                    _fontPadding = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the bounding rectangle of the <see cref="TextElement"/> includes the trailing space at the end of each line.
        /// </summary>
        /// <remarks>
        /// This property is active only when the text has no background.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("TextElement.MeasureTrailingSpaces", "Indicates if the text bounding rectangle includes the trailing space at the end of each line (only if the text has no background).")]
        [Localizable(true)]
        [DefaultValue(true)]
        public bool MeasureTrailingSpaces
        {
            get
            {
                return _measureTrailingSpaces;
            }
            set
            {
                if (_measureTrailingSpaces != value)
                {
                    // Read only in GetStringFormat, which is used on the GDI+ path (vertical text
                    // or a background that is not fully opaque).
                    _measureTrailingSpaces = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text of the <see cref="TextElement"/> is aligned vertically
        /// (if so the background color is ignored).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("TextElement.DirectionVertical", "Indicates if the text is vertically aligned (if so the background color is not used).")]
        [Localizable(true)]
        [DefaultValue(false)]
        public bool DirectionVertical
        {
            get
            {
                return _directionVertical;
            }
            set
            {
                if (_directionVertical != value)
                {
                    // Vertical text always takes the GDI+ path in both UpdateTextToRender and
                    // Render, which draws no background.
                    _directionVertical = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text of the <see cref="TextElement"/> should be displayed from right to left.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("TextElement.RightToLeft", "Indicates if the text should be displayed from right to left.")]
        [Localizable(true)]
        [DefaultValue(RightToLeft.Inherit)]
        public RightToLeft RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                if (_rightToLeft != value)
                {
                    // Read together with the tile's Rtl flag: Yes and No override the tile, while
                    // Inherit follows it.
                    _rightToLeft = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be displayed in a single line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.SingleLine", "Indicates if text should be displayed in a single line.")]
        [DefaultValue(false)]
        public bool SingleLine
        {
            get
            {
                return _singleLine;
            }
            set
            {
                if (_singleLine != value)
                {
                    // Selects SingleLine or WordBreak on the TextRenderer path and NoWrap on the
                    // GDI+ path; during measuring it also decides whether width or height may
                    // grow.
                    _singleLine = value;
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating how to trim characters from the text exceeding available space.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextElement.TextTrimming", "Specifies how to trim characters that do not fit in the space available.")]
        [Localizable(true)]
        [DefaultValue(TextTrimming.EndEllipsis)]
        public TextTrimming TextTrimming
        {
            get
            {
                return _textTrimming;
            }
            set
            {
                if (_textTrimming != value)
                {
                    // EndEllipsis and WordEllipsis are applied by UpdateTextToRender, which
                    // shortens the string itself; PathEllipsis is passed to the drawing flags; any
                    // other value adds no trimming.
                    _textTrimming = value;
                    Invalidate();
                }
            }
        }

        #endregion Properties

        #region Rendering and Layout

        internal override void Render(Graphics g, Tile tile)
        {
            // _textToRender stays null until Layout finds text and room for it, so an element that
            // was never laid out, or laid out empty, draws nothing.
            if (_textToRender != null)
            {
                Color foreColor = GetForeColor(tile);
                // An empty foreground color (for example an unset ForeColor in Unbound mode)
                // suppresses drawing altogether.
                if (!foreColor.IsEmpty)
                {
                    Font innerFont = GetInnerFont();
                    Color backColor = GetBackColor(tile);
                    // Any alpha below 255 counts as semitransparent. This is the same rule
                    // UpdateTextToRender uses, so the text is drawn with the engine it was
                    // measured with.
                    bool backColorSemitransparent = backColor.A < 255;
                    bool drawn = false;
                    if (!backColorSemitransparent && !DirectionVertical)
                    {
                        // The real alignment is applied here, while measuring used TopLeft;
                        // alignment moves the text inside the rectangle but does not change its
                        // measured size.
                        TextFormatFlags flags = GetFormatFlags(AlignmentOfContents, tile.Rtl);
                        // TextRenderer fills the rectangle with backColor, which is why this path
                        // is taken only for a fully opaque background.
                        TextRenderer.DrawText(g, _textToRender, innerFont, new Rectangle(X, Y, Width, Height), foreColor, backColor, flags);
                        drawn = true;
                    }
                    if (!drawn)
                    { 
                        // GDI+ path: DrawString paints only the glyphs, so no background is drawn
                        // for vertical or semitransparent colors.
                        StringFormat format = GetStringFormat(AlignmentOfContents, tile.Rtl);
                        Brush brush = new SolidBrush(foreColor);
                        System.Drawing.Text.TextRenderingHint textRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        // For a semitransparent background the Graphics hint is saved and switched
                        // to AntiAliasGridFit; the ClearTypeGridFit value the variable starts with
                        // is only overwritten here and never applied.
                        if (backColorSemitransparent)
                        {
                            textRenderingHint = g.TextRenderingHint;
                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                        }

                        g.DrawString(_textToRender, innerFont, brush, new RectangleF(X, Y, Width, Height), format);

                        if (backColorSemitransparent)
                        {
                            // Restores the caller's hint, so the shared Graphics leaves Render in
                            // the state it came in.
                            g.TextRenderingHint = textRenderingHint;
                        }

                        // The brush and StringFormat are created per call and disposed here;
                        // GetStringFormat returns a new object that the caller owns.
                        brush.Dispose();
                        format.Dispose();
                    }
                }
            }
        }

        internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
        {
            // Stale results from the previous pass are cleared first, so an early return below
            // leaves nothing to render.
            _textToRender = null;
            if (TextSelector == TextSelector.Default)
            {
                // TextCutOff is written only by an element bound to the tile's main text; it is
                // reset here and set again in UpdateTextToRender if that text has to be trimmed.
                tile.TextCutOff = false;
            }

            // An empty or negative rectangle gives a zero-size element with nothing to draw.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                Width = 0;
                Height = 0;
                return;
            }

            // Starts from the fixed size; 0 in either dimension means that size is taken from the
            // text below.
            Width = FixedWidth;
            Height = FixedHeight;

            // Resolved before the branch because both branches need it; GetText returns the empty
            // string for an empty tile value or an Unbound element with no Text.
            string t = GetText(tile);

            bool rtl = tile.Rtl;
            // With both sizes fixed the element is placed first and the text is only trimmed to
            // that box; the measured size is not used.
            if (FixedWidth > 0 && FixedHeight > 0)
            {
                Util.AlignFixedHorizontal(this, rtl, rect, pp);
                Util.AlignFixedVertical(this, rect, pp);

                if (t.Length > 0)
                {
                    _textToRender = t;
                    // Only the two ellipsis modes need UpdateTextToRender here; the other modes
                    // draw the full string and leave trimming or clipping to the drawing flags.
                    if (_textTrimming == TextTrimming.EndEllipsis || _textTrimming == TextTrimming.WordEllipsis)
                    {
                        UpdateTextToRender(g, tile);
                    }
                }
            }
            else
            {
                // With no text an automatic dimension stays 0 and nothing is rendered.
                if (t.Length == 0)
                {
                    return;
                }

                // A fixed width is aligned right away; otherwise the width starts as all room left
                // after margins and padding.
                if (Width > 0)
                {
                    Util.AlignFixedHorizontal(this, rtl, rect, pp);
                }
                else
                {
                    // Example: rect.Width 200, Margin.Horizontal 10 and pp.Horizontal 20 give a
                    // width of 170 that the text may wrap in.
                    Width = rect.Width - Margin.Horizontal - pp.Horizontal;
                    if (Width <= 0)
                    {
                        return;
                    }
                }
                if (Height > 0)
                {
                    Util.AlignFixedVertical(this, rect, pp);
                }
                else
                {
                    Height = rect.Height - Margin.Vertical - pp.Vertical;
                    if (Height <= 0)
                    {
                        return;
                    }
                }

                // The text is measured and possibly trimmed against the available Width and
                // Height; the returned size is the size of what will be drawn.
                _textToRender = t;
                Size s = UpdateTextToRender(g, tile);

                if (FixedWidth == 0)
                {
                    // An automatic dimension shrinks to the measured text but never grows past the
                    // available room, even when untrimmed text measures larger.
                    if (s.Width < Width)
                    {
                        Width = s.Width;
                    }
                    // Alignment runs again after the shrink, so the smaller element is placed with
                    // its final size.
                    Util.AlignFixedHorizontal(this, rtl, rect, pp);
                }
                if (FixedHeight == 0)
                {
                    if (s.Height < Height)
                    {
                        Height = s.Height;
                    }
                    Util.AlignFixedVertical(this, rect, pp);
                }
            }
        }

        private Size UpdateTextToRender(Graphics g, Tile tile)
        {
            // GetInnerFont may return a cached font or build one; the same font is used for
            // measuring here and for drawing in Render.
            Font font = GetInnerFont();
            // Starts as the element box; both measuring paths overwrite it, and it is returned
            // unchanged only if neither sets it.
            Size s = new Size(Width, Height);
            bool singleLine = SingleLine;
            bool ell = _textTrimming == TextTrimming.EndEllipsis;
            bool wordEll = _textTrimming == TextTrimming.WordEllipsis;

            bool measured = false;
            // Horizontal text on a fully opaque background is measured with TextRenderer, matching
            // the DrawText branch of Render; everything else goes to the GDI+ branch below.
            if (!DirectionVertical)
            {
                Color backColor = GetBackColor(tile);
                if (backColor.A == 255)
                {
                    // The free dimension gets 10000 extra pixels so measuring shows the true
                    // extent. A single line grows in width and is compared by width; wrapped text
                    // keeps the width and grows in height. Example: 100 x 40 becomes 10100 x 40
                    // for SingleLine.
                    Size ss = s;
                    if (singleLine)
                    {
                        ss.Width += 10000;
                    }
                    else
                    {
                        ss.Height += 10000;
                    }
                    // Measured with TopLeft, since alignment does not change the size.
                    TextFormatFlags flags = GetFormatFlags(ContentAlignment.TopLeft, tile.Rtl);
                    s = TextRenderer.MeasureText(g, _textToRender, font, ss, flags);

                    if (ell || wordEll)
                    {
                        // Overflow is judged only on the dimension that was allowed to grow.
                        if ((singleLine && s.Width > Width) || (!singleLine && s.Height > Height))
                        {
                            // Only the element bound to the tile's main text reports that the text
                            // was cut off.
                            if (TextSelector == TextSelector.Default)
                            {
                                tile.TextCutOff = true;
                            }

                            // A string of one character is left untrimmed even if it overflows,
                            // because the shrink helpers need at least two characters.
                            StringBuilder sb = new StringBuilder(_textToRender);
                            int len = sb.Length;
                            if (1 < len)
                            {
                                // Word trimming drops whole words per step, so for strings longer
                                // than 19 characters the list capacity is set to a fifth of the
                                // length; this only sets the starting size of the list.
                                if (!ell && 19 < len)
                                {
                                    len = len / 5;
                                }
                                // Builds every candidate from longest to shortest. Each ShrinkChar
                                // or ShrinkWord call removes one more piece and ends with an
                                // ellipsis; the loop stops at a single character, so the last
                                // entry is a lone ellipsis. Example: abcd gives abc…, ab…, a…, ….
                                List<string> list = new List<string>(len);
                                while (1 < sb.Length)
                                {
                                    if (ell)
                                    {
                                        ShrinkChar(sb);
                                    }
                                    else
                                    {
                                        ShrinkWord(sb);
                                    }
                                    list.Add(sb.ToString());
                                }
                                // Binary search for the first, and so longest, candidate that
                                // fits; it depends on shorter candidates never measuring larger
                                // than longer ones. prev remembers the last measured index so its
                                // size can be reused.
                                int lo = 0;
                                int hi = list.Count;
                                int prev = -1;

                                while (lo < hi)
                                {
                                    // Example with 4 candidates: index 2 fits so hi = 2, index 1
                                    // does not so lo = 2, and the loop ends with lo 2 and prev 1.
                                    prev = (lo + hi) >> 1;
                                    s = TextRenderer.MeasureText(g, list[prev], font, ss, flags);
                                    if ((singleLine && s.Width <= Width) || (!singleLine && s.Height <= Height))
                                    {
                                        hi = prev;
                                    }
                                    else
                                    {
                                        lo = prev + 1;
                                    }
                                }
                                // If nothing fits, lo ends at list.Count and is clamped to the
                                // shortest candidate, the lone ellipsis.
                                if (lo >= list.Count)
                                {
                                    lo = list.Count - 1;
                                }
                                _textToRender = list[lo];
                                // s still holds the size of the candidate measured last; when that
                                // is not the chosen one (lo 2 and prev 1 in the example), the
                                // chosen string is measured again so the returned size matches it.
                                if (lo != prev)
                                {
                                    s = TextRenderer.MeasureText(g, _textToRender, font, ss, flags);
                                }
                            }
                        }
                    }

                    // Marks that the TextRenderer path handled this string, so the GDI+ branch is
                    // skipped.
                    measured = true;
                }
            }
            if (!measured)
            {
                if (DirectionVertical)
                {
                    // In vertical text lines run down the height and extra lines add columns
                    // across the width, so the roles swap: wrapped vertical text grows in width
                    // and single-line vertical text grows in height.
                    singleLine = !singleLine;
                }

                // Same extra 10000 on the free dimension as the TextRenderer branch, in float for
                // MeasureString.
                SizeF ss = new SizeF(Width, Height);
                if (singleLine)
                {
                    ss.Width += 10000;
                }
                else
                {
                    ss.Height += 10000;
                }
                StringFormat format = GetStringFormat(ContentAlignment.TopLeft, tile.Rtl);
                // Size.Ceiling rounds the float size up, so the result is never smaller than the
                // drawn text.
                s = Size.Ceiling(g.MeasureString(_textToRender, font, ss, format));

                // Same candidate list and binary search as the TextRenderer branch, only with
                // Graphics.MeasureString and the StringFormat that Render uses on this path.
                if (ell || wordEll)
                {
                    if ((singleLine && s.Width > Width) || (!singleLine && s.Height > Height))
                    {
                        if (TextSelector == TextSelector.Default)
                        {
                            tile.TextCutOff = true;
                        }

                        StringBuilder sb = new StringBuilder(_textToRender);
                        int len = sb.Length;
                        if (1 < len)
                        {
                            if (!ell && 19 < len)
                            {
                                len = len / 5;
                            }
                            List<string> list = new List<string>(len);
                            while (1 < sb.Length)
                            {
                                if (ell)
                                {
                                    ShrinkChar(sb);
                                }
                                else
                                {
                                    ShrinkWord(sb);
                                }
                                list.Add(sb.ToString());
                            }
                            int lo = 0;
                            int hi = list.Count;
                            int prev = -1;

                            while (lo < hi)
                            {
                                prev = (lo + hi) >> 1;
                                s = Size.Ceiling(g.MeasureString(list[prev], font, ss, format));
                                if ((singleLine && s.Width <= Width) || (!singleLine && s.Height <= Height))
                                {
                                    hi = prev;
                                }
                                else
                                {
                                    lo = prev + 1;
                                }
                            }
                            if (lo >= list.Count)
                            {
                                lo = list.Count - 1;
                            }
                            _textToRender = list[lo];
                            if (lo != prev)
                            {
                                s = Size.Ceiling(g.MeasureString(_textToRender, font, ss, format));
                            }
                        }
                    }
                }
                // Disposed here because GetStringFormat returns a new object on every call.
                format.Dispose();
            }

            return s;
        }
        
        private void ShrinkChar(StringBuilder sb)
        {
            // len becomes the length without a trailing ellipsis from an earlier step, so each
            // call removes one real character. Example: abcd becomes abc…, and abc… becomes ab….
            int len = sb.Length - 1;
            if (sb[len] != '\u2026')
            {
                ++len;
            }
            // If the character to drop is the low half of a surrogate pair, both halves are
            // dropped so no lone surrogate stays before the ellipsis.
            if (1 < len && Char.IsSurrogatePair(sb[len - 2], sb[len - 1]))
            {
                --len;
            }
            // Truncating to len and then overwriting the last kept character with the ellipsis
            // removes exactly one character (or pair) per call. With len 1 the result is a lone
            // ellipsis, which ends the caller's loop.
            sb.Length = len;
            sb[len - 1] = '\u2026';
        }

        private void ShrinkWord(StringBuilder sb)
        {
            // As in ShrinkChar, a trailing ellipsis from an earlier step is left out of the
            // length.
            int len = sb.Length - 1;
            if (sb[len] != '\u2026')
            {
                ++len;
            }

            // If the text ends inside a word, len walks back to that word's first character;
            // sb[len - 1] is then the character the ellipsis will replace.
            bool any = IsWordChar(sb[len - 1]);
            if (any)
            {
                // Stops when the character before the word is not a word character; reaching the
                // start means all remaining text is a single word.
                for (; 1 < len; --len)
                {
                    if (!IsWordChar(sb[len - 2]))
                    {
                        any = false;
                        break;
                    }
                }
            }
            // With only one word left, whole-word removal would leave nothing, so trimming falls
            // back to one character at a time.
            if (any)
            {
                ShrinkChar(sb);
                return;
            }

            // Strips whitespace and punctuation in front of the dropped word so the ellipsis
            // follows the previous word directly. Example: hello big world becomes hello big…, and
            // then hello….
            for (; 1 < len && CanRemoveChar(sb[len - 2]); --len)
            {
            }

            sb.Length = len;
            sb[len - 1] = '\u2026';
        }

        private bool IsWordChar(char c)
        {
            // Surrogates count as word characters, so characters outside the Basic Multilingual
            // Plane stay inside a word and are never split by word trimming.
            return Char.IsLetter(c) || Char.IsNumber(c) || Char.IsSurrogate(c);
        }

        private bool CanRemoveChar(char c)
        {
            // Characters removed between the previous word and the ellipsis.
            return char.IsWhiteSpace(c) || char.IsPunctuation(c);
        }

        private TextFormatFlags GetFormatFlags(ContentAlignment align, bool rtl)
        {
            // NoPrefix keeps an ampersand as a literal character; TextBoxControl is applied on
            // every call.
            TextFormatFlags flags = TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix;
            // Padding is kept only when FontPadding is set, which is why that property affects
            // only this TextRenderer path.
            if (!FontPadding)
            {
                flags |= TextFormatFlags.NoPadding;
            }
            // && binds tighter than ||: right-to-left applies when the tile is Rtl and the element
            // inherits, or when the element says Yes. RightToLeft.No forces left-to-right even in
            // an Rtl tile.
            if (rtl && RightToLeft == RightToLeft.Inherit || RightToLeft == RightToLeft.Yes)
            {
                flags |= TextFormatFlags.RightToLeft;
            }

            // SingleLine and WordBreak exclude each other, matching the way UpdateTextToRender
            // lets either width or height grow.
            if (SingleLine)
            {
                flags |= TextFormatFlags.SingleLine;
            }
            else
            {
                flags |= TextFormatFlags.WordBreak;
            }

            // PathEllipsis is left to TextRenderer; the end and word ellipsis modes are not
            // flagged because UpdateTextToRender already shortened the string.
            if (TextTrimming == TextTrimming.PathEllipsis)
            {
                flags |= TextFormatFlags.PathEllipsis;
            }

            // The alignment goes through Util.AdjustRtl with the tile's Rtl flag before it is
            // mapped to flags; a value matching no case adds no alignment flags.
            switch (Util.AdjustRtl(align, rtl))
            {
                case ContentAlignment.TopLeft:
                    flags |= TextFormatFlags.Left | TextFormatFlags.Top;
                    break;
                case ContentAlignment.TopCenter:
                    flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.Top;
                    break;
                case ContentAlignment.TopRight:
                    flags |= TextFormatFlags.Right | TextFormatFlags.Top;
                    break;
                case ContentAlignment.MiddleLeft:
                    flags |= TextFormatFlags.Left | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleCenter:
                    flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    flags |= TextFormatFlags.Left | TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right | TextFormatFlags.Bottom;
                    break;
            }
            return flags;
        }

        private StringFormat GetStringFormat(ContentAlignment align, bool rtl)
        {
            // Built from a copy of GenericTypographic and returned new on every call; callers
            // dispose it.
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);
            // GenericTypographic sets LineLimit and NoClip. Clearing them lets a partly visible
            // last line be laid out and clips drawing to the layout rectangle.
            format.FormatFlags &= ~StringFormatFlags.LineLimit;
            format.FormatFlags &= ~StringFormatFlags.NoClip;
            // No hotkey prefix, so an ampersand is drawn as-is, as NoPrefix does on the
            // TextRenderer path.
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;

            // The vertical flag is set only here, since vertical text is always measured and drawn
            // with GDI+.
            if (DirectionVertical)
            {
                format.FormatFlags |= StringFormatFlags.DirectionVertical;
            }
            // Same right-to-left rule as GetFormatFlags.
            if (rtl && RightToLeft == RightToLeft.Inherit || RightToLeft == RightToLeft.Yes)
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            // Read only on this path, so MeasureTrailingSpaces has an effect only when the text
            // takes the GDI+ path.
            if (MeasureTrailingSpaces)
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            }

            // Without SingleLine, GDI+ wraps text at the layout width.
            if (SingleLine)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }

            // Trimming is off except for PathEllipsis; the end and word ellipsis modes have
            // already been applied to the string itself.
            format.Trimming = StringTrimming.None;
            if (TextTrimming == TextTrimming.PathEllipsis)
            {
                format.Trimming = StringTrimming.EllipsisPath;
            }

            // Alignment and LineAlignment follow the same Util.AdjustRtl result as the
            // TextRenderer flags; Near is the StringFormat default when no case matches.
            switch (Util.AdjustRtl(align, rtl))
            {
                case ContentAlignment.TopLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Far;
                    break;
            }
            return format;
        }

        /// <summary>
        /// Returns the text to be rendered.
        /// </summary>
        /// <param name="tile">Tile.</param>
        /// <returns>The text.</returns>
        internal string GetText(Tile tile)
        {
            // Maps the selector to its text source: Default is the tile's Text, Unbound is this
            // element's Text, and TextN is the tile's matching TextN.
            switch (TextSelector)
            {
                case TextSelector.Default:
                    return tile.Text;
                case TextSelector.Unbound:
                    return Text;
                case TextSelector.Text1:
                    return tile.Text1;
                case TextSelector.Text2:
                    return tile.Text2;
                case TextSelector.Text3:
                    return tile.Text3;
                case TextSelector.Text4:
                    return tile.Text4;
                case TextSelector.Text5:
                    return tile.Text5;
                case TextSelector.Text6:
                    return tile.Text6;
                case TextSelector.Text7:
                    return tile.Text7;
                case TextSelector.Text8:
                    return tile.Text8;
                case TextSelector.Text9:
                    return tile.Text9;
            }
            // Returned only for a selector value that matches no case above.
            return "#GetText#";
        }

        private Color GetForeColor(Tile tile)
        {
            // Same mapping as GetText for colors: Default asks the tile through GetForeColor,
            // Unbound uses this element's ForeColor, and ForeColorN uses the tile's matching
            // value.
            switch (ForeColorSelector)
            {
                case ForeColorSelector.Default:
                    return tile.GetForeColor();
                case ForeColorSelector.Unbound:
                    return ForeColor;
                case ForeColorSelector.ForeColor1:
                    return tile.ForeColor1;
                case ForeColorSelector.ForeColor2:
                    return tile.ForeColor2;
                case ForeColorSelector.ForeColor3:
                    return tile.ForeColor3;
                case ForeColorSelector.ForeColor4:
                    return tile.ForeColor4;
                case ForeColorSelector.ForeColor5:
                    return tile.ForeColor5;
            }
            // Returned only for a selector value that matches no case above.
            return Color.Magenta;
        }

        private Color GetBackColor(Tile tile)
        {
            switch (BackColorSelector)
            {
                case BackColorSelector.Default:
                    return tile.GetBackColor();
                case BackColorSelector.Unbound:
                    return BackColor;
                case BackColorSelector.BackColor1:
                    return tile.BackColor1;
                case BackColorSelector.BackColor2:
                    return tile.BackColor2;
                case BackColorSelector.BackColor3:
                    return tile.BackColor3;
                case BackColorSelector.BackColor4:
                    return tile.BackColor4;
                case BackColorSelector.BackColor5:
                    return tile.BackColor5;
            }
            // Returned only for a selector value that matches no case above; its alpha is 255, so
            // it would take the opaque TextRenderer path.
            return Color.Magenta;
        }
        #endregion Rendering and Layout

        #region Font Data
        /// <summary>
        /// Cached font used for measuring and drawing; null until first use and again after any
        /// font property changes.
        /// </summary>
        Font _innerFont = null;
        /// <summary>
        /// True only when CreateInnerFont built _innerFont itself; a borrowed Font or control font
        /// must not be disposed by this element.
        /// </summary>
        bool _ownInnerFont = false;

        private Font GetInnerFont()
        {
            // Built lazily. If no font can be found it stays null, and the next call tries again.
            if (_innerFont == null)
            {
                CreateInnerFont();
            }
            return _innerFont;
        }
        private void CreateInnerFont()
        {
            // The element's own Font wins; otherwise the font of the tile control reached through
            // Owner.GetTemplate() is used.
            Font font = Font;
            if (font == null)
            {
                Template t = Owner.GetTemplate();
                if (t != null)
                {
                    C1TileControl control = t.TileControl;
                    if (control != null)
                    {
                        font = control.Font;
                    }
                }
                if (font == null)
                {
                    // No font anywhere: _innerFont stays null and _ownInnerFont keeps its old
                    // value.
                    return;
                }
            }

            float fontSize = _fontSize;
            // With size 0 and every style flag at Default the base font is used as-is, with no new
            // Font created. Any style override needs a new font, so its size is taken from the
            // base font in points.
            if (fontSize == 0.0f)
            {
                if (_fontBold == ThreeStateBoolean.Default && _fontItalic == ThreeStateBoolean.Default && _fontUnderline == ThreeStateBoolean.Default && _fontStrikeout == ThreeStateBoolean.Default)
                {
                    _ownInnerFont = false;
                    _innerFont = font;
                    return;
                }
                fontSize = font.SizeInPoints;
            }

            // Starts from the base font's style and changes only the bits whose flag is True or
            // False.
            FontStyle fontStyle = font.Style;
            if (_fontBold == ThreeStateBoolean.True)
            {
                fontStyle |= FontStyle.Bold;
            }
            else if (_fontBold == ThreeStateBoolean.False)
            {
                fontStyle &= ~FontStyle.Bold;
            }
            if (_fontItalic == ThreeStateBoolean.True)
            {
                fontStyle |= FontStyle.Italic;
            }
            else if (_fontItalic == ThreeStateBoolean.False)
            {
                fontStyle &= ~FontStyle.Italic;
            }
            if (_fontUnderline == ThreeStateBoolean.True)
            {
                fontStyle |= FontStyle.Underline;
            }
            else if (_fontUnderline == ThreeStateBoolean.False)
            {
                fontStyle &= ~FontStyle.Underline;
            }
            if (_fontStrikeout == ThreeStateBoolean.True)
            {
                fontStyle |= FontStyle.Strikeout;
            }
            else if (_fontStrikeout == ThreeStateBoolean.False)
            {
                fontStyle &= ~FontStyle.Strikeout;
            }

            // Example: a 9 pt regular base font with FontSize 0 and FontBold True gives a new 9 pt
            // bold font of the same family; the size is read as points, the unit this constructor
            // uses by default.
            _innerFont = new Font(font.FontFamily, fontSize, fontStyle);
            _ownInnerFont = true;
        }
        internal void ClearInnerFont()
        {
            // A borrowed font is only forgotten, while a font this element created is disposed;
            // after this call GetInnerFont rebuilds it from the current settings.
            if (_innerFont != null)
            {
                if (_ownInnerFont)
                {
                    _innerFont.Dispose();
                }
                _innerFont = null;
            }
        }
        #endregion Font Data

        #region Fields
        /// <summary>
        /// Backing fields; their initial values match the DefaultValue attributes and the fallbacks
        /// in LoadAttributes.
        /// </summary>
        private string _text = string.Empty;
        private TextSelector _textSelector;
        private Font _font;
        private float _fontSize;
        private ThreeStateBoolean _fontBold;
        private ThreeStateBoolean _fontItalic;
        private ThreeStateBoolean _fontUnderline;
        private ThreeStateBoolean _fontStrikeout;
        private RightToLeft _rightToLeft = RightToLeft.Inherit;
        private Color _foreColor = Color.Empty;
        private ForeColorSelector _foreColorSelector;
        private Color _backColor = Color.Empty;
        private BackColorSelector _backColorSelector;
        private TextTrimming _textTrimming = TextTrimming.EndEllipsis;

        private bool _measureTrailingSpaces = true;
        private bool _directionVertical;
        private bool _singleLine;
        private bool _fontPadding;

        /// <summary>
        /// Written by Layout, possibly shortened with an ellipsis by UpdateTextToRender, and read
        /// by Render; null means nothing to draw.
        /// </summary>
        private string _textToRender = null;
        #endregion Fields
    }
}
