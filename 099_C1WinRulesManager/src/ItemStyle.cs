/*
 * Describes how a data item is drawn: font style, text alignment, icon, fore, back and border
 * colors, and optional GradientSettings. When no explicit icon or background color is set, the
 * Icon and BackColor getters derive one from the gradient by placing Gradient.CurrentValue within
 * the icon or background point ranges. GetHistogramImage uses the same placement to draw a partly
 * filled bar. Clone and WriteXml work on the stored fields rather than the derived values, so a
 * color or icon computed from the gradient is never frozen into a copy or into XML. ReadXml
 * restores the attributes and then an optional nested GradientSettings element.
 */
using System;
using SmartAssembly.Attributes;
using C1.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Represent the style of the data item.
    /// </summary>
    public class ItemStyle : BaseNotifyPropertyChanged, IItemStyleEx
    {
        /// <summary>
        /// Each style field has a ShouldSerialize/Reset pair that treats zero or Color.Empty as
        /// unset; WriteXml uses the same checks to decide which attributes to write.
        /// </summary>
        private FontStyle _fontStyle;

        private ContentAlignment _textAlignment;

        private Image _icon;

        private Color _foreColor;

        private Color _backColor;

        private Color _borderColor;

        private GradientSettings _gradient;

        /// <summary>
        /// Gets or sets a bit combination of FontStyle values that represents the logical style of the item's font.
        /// </summary>
        public FontStyle FontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                SetProperty<FontStyle>(ref _fontStyle, value, "FontStyle");
            }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFontStyle()
        {
            // FontStyle.Regular is zero, so a regular font style is not written.
            return (int)_fontStyle != 0;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFontStyle()
        {
            _fontStyle = FontStyle.Regular;
        }

        /// <summary>
        /// Gets or sets value indicating where to draw the item relatively to its icon.
        /// </summary>
        public ContentAlignment TextAlignment
        {
            get
            {
                return _textAlignment;
            }
            set
            {
                SetProperty<ContentAlignment>(ref _textAlignment, value, "TextAlignment");
            }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTextAlignment()
        {
            return (int)_textAlignment != 0;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTextAlignment()
        {
            _textAlignment = 0;
        }

        /// <summary>
        /// Gets or sets an icon that is displayed with the item's Text. 
        /// If Gradient.IconPoints is set than the Icon will depend on the Gradient validation.
        /// </summary>
        public Image Icon
        {
            // An explicit icon takes precedence; with none, the icon is chosen from the gradient's
            // icon list, or null when the gradient cannot supply one.
            get
            {
                return _icon ?? GetIcon();
            }
            set
            {
                SetProperty<Image>(ref _icon, value, "Icon");
            }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeIcon()
        {
            // Checks the stored field, not the getter, so an icon derived from the gradient is
            // never treated as set.
            return _icon != null;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetIcon()
        {
            _icon = null;
        }

        /// <summary>
        /// Gets or sets the foreground color of the data item.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                SetProperty<Color>(ref _foreColor, value, "ForeColor");
            }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeForeColor()
        {
            return !_foreColor.IsEmpty;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetForeColor()
        {
            _foreColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the background color of the data item.
        /// </summary>
        public Color BackColor
        {
            get
            {
                // An empty stored color falls back to the gradient's background color, which is
                // itself Color.Empty when no background points exist.
                if (_backColor.IsEmpty)
                {
                    return GetGradientBackColor();
                }
                return _backColor;
            }
            set
            {
                SetProperty<Color>(ref _backColor, value, "BackColor");
            }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            // Checks the stored field so a gradient-derived color counts as unset.
            return !_backColor.IsEmpty;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackColor()
        {
            _backColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the border color of the data item.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                SetProperty<Color>(ref _borderColor, value, "BorderColor");
            }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !_borderColor.IsEmpty;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor()
        {
            _borderColor = Color.Empty;
        }

        /// <summary>
        /// Gets a value that is used to validate the background.
        /// </summary>
        public GradientSettings Gradient
        {
            get
            {
                return _gradient;
            }
            set
            {
                SetProperty<GradientSettings>(ref _gradient, value, "Gradient");
            }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeGradient()
        {
            return _gradient != null;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetGradient()
        {
            _gradient = null;
        }
        #region methods
        /// <summary>
        /// Returns null when there is no gradient, no histogram color or no points, or when the
        /// rectangle is 4 pixels or less on either side, since 2 pixels are left as a margin on
        /// each edge. Each successful call allocates a new Bitmap of rect's size that the method
        /// does not keep; rect's X and Y are ignored.
        /// </summary>
        public System.Drawing.Image GetHistogramImage(Rectangle rect)
        {
            if (Gradient == null || Gradient.HistogramColor.IsEmpty || Gradient.HistogramPoints == null || Gradient.HistogramPoints.Length == 0 || rect.Width <= 4 || rect.Height <= 4)
            {
                return null;
            }
            
            GradientPoint firstPoint = Gradient.HistogramPoints[0];
            GradientPoint lastPoint = Gradient.HistogramPoints[Gradient.HistogramPoints.Length - 1];
            // A point of the default type contributes no value: the first point then counts as 0
            // and the last as an empty range. When both have the default type there is nothing to
            // scale against.
            if (firstPoint.Type == default(GradientPointType) && lastPoint.Type == default(GradientPointType))
            {
                return null;
            }

            Bitmap bmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                float minValue = firstPoint.Type == default(GradientPointType) ? 0 : firstPoint.ActualValue;
                float dVal = Gradient.CurrentValue - minValue;
                float maxDVal = lastPoint.Type == default(GradientPointType) ? 0 : lastPoint.ActualValue - minValue;
                // Fill fraction = (CurrentValue - min) / (max - min), capped at 1, with a zero
                // range treated as full. Example: width 104, first point 0, last point 200,
                // CurrentValue 50 gives 0.25 and w = (int)(100 * 0.25) = 25. A value below the
                // minimum gives a negative fraction, which Math.Max raises to a 1-pixel bar.
                float fillPercent = maxDVal == 0 ? 1 : Math.Min(dVal / maxDVal, 1);
                int w = Math.Max(1, (int)((rect.Width - 4) * fillPercent));
                Rectangle fillRect = new Rectangle(2, 2, w, rect.Height - 4);
                // The outline is drawn first; the fill then covers the same rectangle in either a
                // horizontal fade from the histogram color to transparent or a solid color.
                using (Pen p = new Pen(Gradient.HistogramColor))
                {
                    g.DrawRectangle(p, fillRect);
                }
                if (Gradient.IsGradientHistogram)
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(fillRect, Gradient.HistogramColor, Color.Transparent, LinearGradientMode.Horizontal))
                    {
                        g.FillRectangle(brush, fillRect);
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(Gradient.HistogramColor))
                    {
                        g.FillRectangle(brush, fillRect);
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Uses the first point, the point at index Length / 2 and the last point; with two points
        /// the middle is the last, and with one point all three are the same. CurrentValue at or
        /// past either end returns that end's color; at the low end, the middle color is returned
        /// instead when the middle value equals the first value.
        /// </summary>
        internal Color GetGradientBackColor()
        {
            if (Gradient == null || Gradient.BackgroundPoints == null || Gradient.BackgroundPoints.Length == 0)
            {
                return Color.Empty;
            }

            GradientPoint firstPoint = Gradient.BackgroundPoints[0];
            GradientPoint middlePoint = Gradient.BackgroundPoints[Gradient.BackgroundPoints.Length / 2];
            GradientPoint lastPoint = Gradient.BackgroundPoints[Gradient.BackgroundPoints.Length - 1];

            if (Gradient.CurrentValue >= lastPoint.ActualValue)
            {
                return lastPoint.Color;
            }
            if (Gradient.CurrentValue <= firstPoint.ActualValue)
            {
                if (middlePoint.ActualValue == firstPoint.ActualValue)
                {
                    return middlePoint.Color;
                }
                return firstPoint.Color;
            }
            Color mColor = middlePoint.Color;
            // An empty or transparent middle color is replaced by an even blend of the first and
            // last colors; Color.Empty is returned when both the first and last colors are empty.
            if (middlePoint.Color.IsEmpty || middlePoint.Color == Color.Transparent)
            {
                if (firstPoint.Color.IsEmpty)
                {
                    if (lastPoint.Color.IsEmpty)
                    {
                        return Color.Empty;
                    }
                    mColor = Util.BlendColor(firstPoint.Color, lastPoint.Color, 0.5f);
                }
                else
                {
                    mColor = Util.BlendColor(firstPoint.Color, lastPoint.Color, 0.5f);
                }
            }
            // A middle point of the default type has no value of its own, so the midpoint between
            // the first and last values is used.
            float mValue = middlePoint.Type != default(GradientPointType) ? middlePoint.ActualValue : (firstPoint.ActualValue + lastPoint.ActualValue) / 2f;
            if (Gradient.CurrentValue == mValue)
            {
                return mColor;
            }
            // Blends linearly within whichever half holds the value. Example: first 0, middle 50,
            // last 100 and CurrentValue 25 give d1 = 25, d2 = 50 and a blend factor of 0.5 between
            // the first and middle colors.
            if (Gradient.CurrentValue < mValue)
            {
                float d1 = Gradient.CurrentValue - firstPoint.ActualValue;
                float d2 = mValue - firstPoint.ActualValue;
                return Util.BlendColor(firstPoint.Color, mColor, d1 / d2);
            }
            else
            {
                float d1 = Gradient.CurrentValue - mValue;
                float d2 = lastPoint.ActualValue - mValue;
                return Util.BlendColor(mColor, lastPoint.Color, d1 / d2);
            }
        }

        /// <summary>
        /// Scales CurrentValue into the first/last icon-point range the same way as the histogram,
        /// then maps the fraction onto the icon list with higher values picking earlier icons.
        /// Example with 3 icons over 0..100: 100 gives idx 3 and icons[0], 40 gives ceil(1.2) = 2
        /// and icons[1], and 10 or anything below 0 gives idx 1 and the last icon.
        /// </summary>
        private System.Drawing.Image GetIcon()
        {
            if (Gradient == null || Gradient.IconList == IconListKey.None || Gradient.IconPoints == null || Gradient.IconPoints.Length == 0)
            {
                return null;
            }

            GradientPoint firstPoint = Gradient.IconPoints[0];
            GradientPoint lastPoint = Gradient.IconPoints[Gradient.IconPoints.Length - 1];
            if (firstPoint.Type == default(GradientPointType) && lastPoint.Type == default(GradientPointType))
            {
                return null;
            }

            float minValue = firstPoint.Type == default(GradientPointType) ? 0 : firstPoint.ActualValue;
            float dVal = Gradient.CurrentValue - minValue;
            float maxDVal = lastPoint.Type == default(GradientPointType) ? 0 : lastPoint.ActualValue - minValue;

            var icons = ImageHolder.Instance.GetIcons(Gradient.IconList);
            int idx = Math.Max((int)Math.Ceiling((maxDVal == 0 ? 1 : Math.Min(dVal / maxDVal, 1)) * icons.Count), 1);
            return icons[icons.Count - idx];
        }

        #endregion
        #region ICloneable

        /// <summary>
        /// Creates a new ItemStyle that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies through the setters. Icon and BackColor are read through their getters, so
            // they are copied only in cases where the getter returns the stored value rather than
            // one derived from the gradient.
            ItemStyle result = new ItemStyle();
            result.FontStyle = this.FontStyle;
            result.TextAlignment = this.TextAlignment;
            result.ForeColor = this.ForeColor;
            result.BorderColor = this.BorderColor;
            if (this.Gradient != null)
            {
                // The clone gets its own GradientSettings, including CurrentValue, so it derives
                // the same icon and background color on its own.
                result.Gradient = (this.Gradient as ICloneable).Clone() as GradientSettings;
                // With an icon list set, the getter may return a derived icon, so Icon is copied
                // only when the list key is None.
                if (Gradient.IconList == IconListKey.None)
                {
                    result.Icon = this.Icon;
                }
                // BackColor is copied only when a color is stored or no background points exist;
                // otherwise the clone's own gradient computes it.
                if (!this._backColor.IsEmpty || Gradient.BackgroundPoints == null || Gradient.BackgroundPoints.Length == 0)
                {
                    result.BackColor = this.BackColor;
                }
            }
            else
            {
                result.Icon = this.Icon;
                result.BackColor = this.BackColor;
            }
            return result;
        }

        #endregion

        #region IXmlSerializable

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes the condition from XML using the specified reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public void ReadXml(XmlReader reader)
        {
            // The reader must be on an element named after the runtime type; otherwise the method
            // returns without consuming anything.
            string root = GetType().Name;
            if (reader.Name != root)
            {
                return;
            }
            if (reader.MoveToAttribute("FontStyle"))
            {
                // Parsed from the ToString forms that WriteXml writes; an unknown name or
                // malformed number throws. Absent attributes leave properties unchanged.
                FontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), reader.GetAttribute("FontStyle"));
            }
            if (reader.MoveToAttribute("TextAlignment"))
            {
                TextAlignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), reader.GetAttribute("TextAlignment"));
            }
            if (reader.MoveToAttribute("Icon"))
            {
                Icon = C1.Win.Util.BinarySerializer.ImageFromBase64String(reader.GetAttribute("Icon"));
            }
            if (reader.MoveToAttribute("ForeColor"))
            {
                ForeColor = Color.FromArgb(int.Parse(reader.GetAttribute("ForeColor")));
            }
            if (reader.MoveToAttribute("BackColor"))
            {
                BackColor = Color.FromArgb(int.Parse(reader.GetAttribute("BackColor")));
            }
            if (reader.MoveToAttribute("BorderColor"))
            {
                BorderColor = Color.FromArgb(int.Parse(reader.GetAttribute("BorderColor")));
            }
            // Moves past the start tag to the children, where a GradientSettings element may
            // follow.
            reader.ReadStartElement(root);

            if (reader.IsStartElement(typeof(GradientSettings).Name))
            {
                // The nested serializer expects a root element named GradientSettings, which
                // matches the name check in GradientSettings.ReadXml.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(GradientSettings));
                Gradient = (GradientSettings)xmlSerializer.Deserialize(reader);
                // Consumes this style's end tag after the gradient element has been read.
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        /// <summary>
        /// Serializes the condition to XML using the specified writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Writes a Name attribute holding the type name, which ReadXml does not read back.
            writer.WriteAttributeString("Name", GetType().Name);
            if (ShouldSerializeFontStyle())
            {
                writer.WriteAttributeString("FontStyle", FontStyle.ToString());
            }
            if (ShouldSerializeTextAlignment())
            {
                writer.WriteAttributeString("TextAlignment", TextAlignment.ToString());
            }
            // ShouldSerializeIcon guarantees a stored icon, so the Icon getter returns that icon
            // and not one derived from the gradient.
            if (ShouldSerializeIcon())
            {
                string shapeImage = C1.Win.Util.BinarySerializer.ImageToBase64String(Icon);
                writer.WriteAttributeString("Icon", shapeImage);
            }
            if (ShouldSerializeForeColor())
            {
                writer.WriteAttributeString("ForeColor", ForeColor.ToArgb().ToString());
            }
            if (ShouldSerializeBackColor())
            {
                // Writes the stored field, not BackColor, so a color derived from the gradient is
                // not persisted as an explicit one.
                writer.WriteAttributeString("BackColor", this._backColor.ToArgb().ToString());
            }
            if (ShouldSerializeBorderColor())
            {
                writer.WriteAttributeString("BorderColor", BorderColor.ToArgb().ToString());
            }
            // Written last, as a child element, because all attributes must be written before any
            // element content.
            if (ShouldSerializeGradient())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(GradientSettings));
                xmlSerializer.Serialize(writer, Gradient);
            }
        }

        #endregion
    }
}
