/*
 * Draws the numeric tick labels of a gauge scale on a radial or a linear gauge, and saves and
 * restores their settings as XML attributes. Render sets the clipping and then hands off to the
 * radial or the linear routine, chosen by the owner's type. Both routines follow the same path.
 * They pick the values to label: by Interval, by IntervalWidth, or only the ends. They turn each
 * value into text as value times ValueFactor plus ValueOffset, let the owner's FormatLabel event
 * change that text, choose a font and a brush, and then place and draw the text. When labels are
 * not drawn as shadow and the decorator is hit-testable, each label's drawn rectangle is gathered
 * into one hit-test spot. The font, color and size come from a named common font when
 * CommonFontName finds one, and otherwise from this object's own properties.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Represents the labels (tick labels) on a scale.
    /// </summary>
    public class C1GaugeLabels : C1GaugeScaleDecorator
	{
		#region ** constructor

		/// <summary>
		/// Creates a new object of this type.
		/// </summary>
		public C1GaugeLabels()
		{
		}

		#endregion

        #region ** persistence

        /// <summary>
        /// Names the XML element that holds these settings.
        /// </summary>
        internal override string /*!*/ GetXmlNodeName()
		{
			return "labels";
		}

		/// <summary>
		/// Reads the label settings after the base settings. Each attribute is read with its
		/// property's default, so loading onto an existing object replaces the earlier values.
		/// Values go through the property setters, so the setters' rules apply and each real change
		/// calls Redraw. For example, a NaN factor or a non-positive font size read from the node
		/// is ignored, and the old value stays.
		/// </summary>
		internal override void LoadAttributes(XmlNode /*!*/ node)
		{
			base.LoadAttributes(node);

            ValueFactor = XmlUtil.Read(node, "valueFactor", 1.0);
            ValueOffset = XmlUtil.Read(node, "valueOffset", 0.0);
            CommonFontName = XmlUtil.Read(node, "commonFontName", String.Empty);

            // An empty string means the attribute was absent. ResetColor then sets Color.Empty,
            // and rendering then falls back to the container's ForeColor.
            string color = XmlUtil.Read(node, "color", String.Empty);
            if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }

            string fontName = XmlUtil.Read(node, "font", String.Empty);
            if (fontName.Length > 0)
            {
                // The converter uses the invariant culture, as SaveAttributes does, so the font
                // string reads back the same whatever the current culture is.
                TypeConverter cvt = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)cvt.ConvertFromString(null, CultureInfo.InvariantCulture, fontName);
            }
            else
            {
                // A null font makes rendering use the gauge container's font.
                Font = null;
            }
            // NaN means the chosen font is drawn at its own size. A number turns on scaled pixel
            // sizing, described in the render methods.
            FontSize = XmlUtil.Read(node, "fontSize", Double.NaN);
            FontSize2 = XmlUtil.Read(node, "fontSize2", Double.NaN);

            Format = XmlUtil.Read(node, "format", String.Empty);

            TextAngle = XmlUtil.Read(node, "textAngle", 0.0);

            string align = XmlUtil.Read(node, "orthogonalAlignment", String.Empty);
            if (align.Length > 0)
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // a C1GaugeAlignment member.
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), align);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }

            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
            // Both flags default to false. Because saving writes them only for a radial owner, a
            // labels object on a linear gauge always reloads them as false.
            IsRotated = XmlUtil.Read(node, "isRotated", false);
            AllowFlip = XmlUtil.Read(node, "allowFlip", false);
        }

		/// <summary>
		/// Writes the counterpart of LoadAttributes. Each XmlUtil.Write call gets the same default
		/// that the loader reads with. The explicit checks for color, alignment and the two flags
		/// write those attributes only when they differ from the load default.
		/// </summary>
		internal override void SaveAttributes(XmlWriter /*!*/ writer)
		{
			base.SaveAttributes(writer);

            XmlUtil.Write(writer, "valueFactor", ValueFactor, 1.0);
            XmlUtil.Write(writer, "valueOffset", ValueOffset, 0.0);
            XmlUtil.Write(writer, "commonFontName", CommonFontName, String.Empty);

            if (ShouldSerializeColor())
            {
                // The color is written only when it is not Color.Empty, which is the value
                // ResetColor restores on load.
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            // A null font writes no attribute, and LoadAttributes turns that absence back into
            // null.
            if (Font != null)
            {
                TypeConverter cvt = TypeDescriptor.GetConverter(typeof(Font));
                string fontName = cvt.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", fontName);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, Double.NaN);
            XmlUtil.Write(writer, "fontSize2", FontSize2, Double.NaN);

            XmlUtil.Write(writer, "format", Format, String.Empty);
            
            XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);

            // Center is the load default, so it is left out.
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

            // These are written only when true and the owner is a C1RadialGauge; see
            // ShouldSerializeIsRotated and ShouldSerializeAllowFlip.
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }

            if (ShouldSerializeAllowFlip())
            {
                writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
            }
        }

        /// <summary>
        /// Reads the same attributes as LoadAttributes except valueFactor and valueOffset, so those
        /// two keep their current values. The duplicated body must be kept in step with
        /// LoadAttributes when an attribute is added.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode /*!*/ node)
        {
            base.LoadViewAttributes(node);
            CommonFontName = XmlUtil.Read(node, "commonFontName", String.Empty);

            string color = XmlUtil.Read(node, "color", String.Empty);
            if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }

            string fontName = XmlUtil.Read(node, "font", String.Empty);
            if (fontName.Length > 0)
            {
                TypeConverter cvt = TypeDescriptor.GetConverter(typeof(Font));
                Font = (Font)cvt.ConvertFromString(null, CultureInfo.InvariantCulture, fontName);
            }
            else
            {
                Font = null;
            }
            FontSize = XmlUtil.Read(node, "fontSize", Double.NaN);
            FontSize2 = XmlUtil.Read(node, "fontSize2", Double.NaN);

            Format = XmlUtil.Read(node, "format", String.Empty);

            TextAngle = XmlUtil.Read(node, "textAngle", 0.0);

            string align = XmlUtil.Read(node, "orthogonalAlignment", String.Empty);
            if (align.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), align);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }

            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
            IsRotated = XmlUtil.Read(node, "isRotated", false);
            AllowFlip = XmlUtil.Read(node, "allowFlip", false);
        }

        /// <summary>
        /// Writes the same attributes as SaveAttributes except valueFactor and valueOffset,
        /// matching what LoadViewAttributes reads back.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter /*!*/ writer)
        {
            base.SaveViewAttributes(writer);

            XmlUtil.Write(writer, "commonFontName", CommonFontName, String.Empty);

            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }
            if (Font != null)
            {
                TypeConverter cvt = TypeDescriptor.GetConverter(typeof(Font));
                string fontName = cvt.ConvertToString(null, CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", fontName);
            }
            XmlUtil.Write(writer, "fontSize", FontSize, Double.NaN);
            XmlUtil.Write(writer, "fontSize2", FontSize2, Double.NaN);

            XmlUtil.Write(writer, "format", Format, String.Empty);
            XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);

            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }

            if (ShouldSerializeAllowFlip())
            {
                writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
            }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Returns a new C1GaugeLabels with default settings. It carries none of this object's
        /// values.
        /// </summary>
        internal override C1GaugeDecorator /*!*/ CreateInstance()
		{
            return new C1GaugeLabels();
        }

		/// <summary>
		/// Copies every label setting from d after the base settings. The fields are assigned
		/// directly, so no setter checks run and no Redraw is triggered per property. The Font
		/// reference is shared, so both objects point to the same Font instance. The cast throws
		/// InvalidCastException when d is not a C1GaugeLabels.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator /*!*/ d)
		{
			base.CopySettingsFrom(d);

            C1GaugeLabels newd = (C1GaugeLabels)d;
			_valueFactor = newd._valueFactor;
			_valueOffset = newd._valueOffset;
			_commonFontName = newd._commonFontName;
			_color = newd._color;
			_font = newd._font;
			_fontSize = newd._fontSize;
			_fontSize2 = newd._fontSize2;
			_format = newd._format;
			_textAngle = newd._textAngle;
			_orthogonalAlignment = newd._orthogonalAlignment;
			_orthogonalOffset = newd._orthogonalOffset;
			_isRotated = newd._isRotated;
			_allowFlip = newd._allowFlip;
		}

		internal override bool IsPropertyBrowsable(string name)
		{
			// While a common font is named, the render methods take color, font and font size from
			// it, so the object's own Color, Font and FontSize are hidden. FontSize2 stays visible
			// because rendering still reads it.
			if (_commonFontName.Length > 0)
			{
				if (name == "Color" || 
					name == "Font" || 
					name == "FontSize")
				{
					return false;
				}
			}

			if (name == "AllowFlip" || 
				name == "IsRotated")
			{
				// RenderOnLinearGauge never reads AllowFlip or IsRotated, so they are hidden for a
				// linear owner.
				if (Owner is C1LinearGauge)
				{
					return false;
				}
			}

			return base.IsPropertyBrowsable(name);
		}

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the multiplication factor of the value (use 100.0 for percents).
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeLabels.ValueFactor", "Allows to increase or decrease the displayed value by the specified multiplier."),
        DefaultValue(1.0)
        ]
        public double ValueFactor
        {
            get { return _valueFactor; }
            // A NaN is ignored, so the displayed value cannot turn NaN through the factor. For
            // example, with a factor of 100, a value of 0.25 is shown as 25.
            set
            {
                if (_valueFactor != value && 
					!Double.IsNaN(value))
                {
                    _valueFactor = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// 1.0 leaves values unchanged.
        /// </summary>
        private double _valueFactor = 1.0;

        /// <summary>
        /// Gets or sets the offset to add to the value.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeLabels.ValueOffset", "Allows to increase or decrease the displayed value by adding the specified amount."),
        DefaultValue(0.0)
        ]
        public double ValueOffset
        {
            get { return _valueOffset; }
            set
            {
                // NaN is ignored, as for ValueFactor. The offset is added after the
                // multiplication, so a factor of 100 and an offset of 5 show 0.25 as 30.
                if (_valueOffset != value && 
					!Double.IsNaN(value))
                {
                    _valueOffset = value;
                    Redraw();
                }
            }
        }
        private double _valueOffset;

        /// <summary>
        /// Gets or sets the name of the font and color template.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeLabels.CommonFontName", "Specifies the name of the font and color template."),
        DefaultValue("")
        ]
        public string CommonFontName
        {
            get { return _commonFontName; }
            set
            {
                // Null is stored as the empty string, so GetCommonFont and IsPropertyBrowsable can
                // test Length without a null check.
                if (value == null)
                {
                    value = String.Empty;
                }
                if (_commonFontName != value)
                {
                    _commonFontName = value;
                    Redraw();
                }
            }
        }
        private string _commonFontName = String.Empty;

        /// <summary>
        /// Gets or sets the Color used to display text on labels.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeLabels.Color", "Specifies the Color used to display text on labels.")
        ]
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Color.Empty means no color is set. The render methods then use the container's
        /// ForeColor, unless value colors apply.
        /// </summary>
        private Color _color = Color.Empty;
        /// <summary> 
        /// This method returns value indicated whether the Color should be serialized. 
        /// </summary>    
        protected bool ShouldSerializeColor()
        {
            return Color != Color.Empty;
        }
        /// <summary> 
        /// This method resets the Color to its default value. 
        /// </summary>   
        protected void ResetColor()
        {
            Color = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the font used to display text in labels.
        /// </summary>
        [
        C1Category("Appearance"),
        Localizable(true),
        C1Description("C1GaugeLabels.Font", "Specifies the font used to display text in labels."),
        DefaultValue(null)
        ]
        public Font Font
        {
            get { return _font; }
            set
            {
                // This compares references, so assigning a different Font object with equal
                // settings still redraws.
                if (_font != value)
                {
                    _font = value;
                    Redraw();
                }
            }
        }
        private Font _font;

        /// <summary>
        /// Gets or sets the logical value that represents the scalable font size.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeLabels.FontSize", "Logical value representing the scalable font size."),
        DefaultValue(Double.NaN)
        ]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                // Double.Equals treats two NaN values as equal, unlike !=, so setting NaN again
                // does not redraw. A value that is zero or negative, and not NaN, is silently
                // ignored.
                if (!Double.Equals(_fontSize, value))
                {
                    if (Double.IsNaN(value) || value > 0)
                    {
                        _fontSize = value;
                        Redraw();
                    }
                }
            }
        }
        /// <summary>
        /// NaN means no scaled size, so the chosen font is used as it is.
        /// </summary>
        private double _fontSize = Double.NaN;

        /// <summary>
        /// Gets or sets the end font size of the labels (FontSize is the start font size).
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeLabels.FontSize2", "Specifies the end font size of the labels (FontSize is the start font size)."),
        DefaultValue(Double.NaN)
        ]
        public double FontSize2
        {
            get { return _fontSize2; }
            set
            {
                // Same rules as FontSize. When this is NaN or equal to FontSize, every label uses
                // one size. Otherwise the size is interpolated per label between FontSize and
                // FontSize2.
                if (!Double.Equals(_fontSize2, value))
                {
                    if (Double.IsNaN(value) || value > 0)
                    {
                        _fontSize2 = value;
                        Redraw();
                    }
                }
            }
        }
        private double _fontSize2 = Double.NaN;

        /// <summary>
        /// Gets or sets the standard or custom numeric format string for the labels.
        /// </summary>
        [
        C1Category("Appearance"),
        Localizable(true), 
        C1Description("C1GaugeLabels.Format", "Standard or custom numeric format string for the labels."),
        DefaultValue("")
        ]
        public string Format
        {
            get { return _format; }
            set
            {
                // Null is stored as empty. An empty format makes the render methods use
                // GaugeConst.Label_DefaultFormat.
                if (value == null)
                {
                    value = String.Empty;
                }
                if (_format != value)
                {
                    _format = value;
                    Redraw();
                }
            }
        }
        private string _format = "";

        /// <summary>
        /// Gets or sets the angle (in degrees) to rotate the label text.
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("C1GaugeLabels.TextAngle", "Specifies the angle (in degrees) to rotate the label text."),
        DefaultValue(0.0)
        ]
        public double TextAngle
        {
            get { return _textAngle; }
            set
            {
                // NaN is rejected. Any other angle is stored as given and is reduced to a 0 to 360
                // range only at render time, through Mod360.
                if (_textAngle != value && 
					!Double.IsNaN(value))
                {
                    _textAngle = value;
                    Redraw();
                }
            }
        }
        private double _textAngle = 0.0;

        /// <summary>
        /// Gets or sets the orthogonal alignment of the text labels.
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("C1GaugeLabels.OrthogonalAlignment", "Specifies the orthogonal alignment of the text labels."),
        DefaultValue(C1GaugeAlignment.Center)
        ]
        public C1GaugeAlignment OrthogonalAlignment
        {
            get { return _orthogonalAlignment; }
            set
            {
                if (_orthogonalAlignment != value)
                {
                    _orthogonalAlignment = value;
                    Redraw();
                }
            }
        }
        private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;

        /// <summary>
        /// Gets or sets the orthogonal offset of the text labels.
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("C1GaugeLabels.OrthogonalOffset", "Specifies the logical orthogonal offset of the text labels."),
        DefaultValue(0.0)
        ]
        public double OrthogonalOffset
        {
            get { return _orthogonalOffset; }
            set
            {
                // NaN is rejected. The value is in logical units and is scaled by K (radial) or
                // Kabs (linear) when drawing.
                if (_orthogonalOffset != value && 
					!Double.IsNaN(value))
                {
                    _orthogonalOffset = value;
                    Redraw();
                }
            }
        }
        private double _orthogonalOffset = 0.0;

        /// <summary>
        /// Gets or sets whether the labels should be rotated depending on their values
        /// (for radial Gauges only).
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("C1GaugeLabels.IsRotated", "Indicates whether the labels should be rotated depending on their values (for radial Gauges only).")
        ]
        public bool IsRotated
        {
            get { return _isRotated; }
            set
            {
                // Only RenderOnRadialGauge reads this flag.
                if (_isRotated != value)
                {
                    _isRotated = value;
                    Redraw();
                }
            }
        }
        private bool _isRotated = false;
        /// <summary> 
        /// This method returns value indicated whether the IsRotated should be serialized. 
        /// </summary>    
        protected bool ShouldSerializeIsRotated()
        {
            // This is false on a linear owner even when IsRotated is true, so the flag is not
            // written for gauges that ignore it.
            return IsRotated && Owner is C1RadialGauge;
        }
        /// <summary> 
        /// This method resets the IsRotated to its default value. 
        /// </summary>   
        protected void ResetIsRotated()
        {
            IsRotated = false;
        }

        /// <summary>
        /// Gets or sets whether the labels should be flipped if they appear inverted
        /// (for radial Gauges only).
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("C1GaugeLabels.AllowFlip", "Indicates whether the labels should be flipped if they appear inverted (for radial Gauges only).")
        ]
        public bool AllowFlip
        {
            get { return _allowFlip; }
            set
            {
                // Only RenderOnRadialGauge reads this flag, and only in its rotated cases.
                if (_allowFlip != value)
                {
                    _allowFlip = value;
                    Redraw();
                }
            }
        }
        private bool _allowFlip = false;
        /// <summary> 
        /// This method returns value indicated whether the AllowFlip should be serialized. 
        /// </summary>    
        protected bool ShouldSerializeAllowFlip()
        {
            // Like ShouldSerializeIsRotated, this returns false for a non-radial owner.
            return AllowFlip && Owner is C1RadialGauge;
        }
        /// <summary> 
        /// This method resets the AllowFlip to its default value. 
        /// </summary>   
        protected void ResetAllowFlip()
        {
            AllowFlip = false;
        }

        #endregion

        #region ** drawing

        internal override double DefaultLocation
		{
			// Overrides the base default location with a fixed value for labels.
			get { return 65.0; }
		}

		internal override void Render(Graphics /*!*/ g, bool shadow)
		{
            // Clipping is set before any drawing and reset after it, so both the labels and the
            // spot's clip share one clip region.
            GaugeContainer gc = Owner.GaugeContainer;
			gc.UpdateClipping(g, Owner, null, Clippings);
			HitTestSpot spot = null;
			// An owner that is neither radial nor linear draws nothing, and no spot is registered.
			if (Owner is C1RadialGauge)
			{
				RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			}
			else if (Owner is C1LinearGauge)
			{
				RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			}
			// The spot exists only if at least one label region was appended. Shadow passes and
			// non-hit-testable labels never create it.
			if (spot != null)
			{
				// The spot takes the current clip before it is added to the container's hot-spot
				// list.
				spot.UpdateClipping(g.Clip);
				gc.HotSpotList.Add(spot);
			}
			gc.ResetClipping(g);
		}

		internal override bool IsInSequence()
		{
			// Because && binds tighter than ||, this is true when SequenceNo is non-negative and
			// either Interval is set, or an irregular end is shown while IntervalWidth is NaN. The
			// same test appears in CountValues and must stay the same.
			return SequenceNo >= 0 && 
				(!Double.IsNaN(Interval) || 
				(ShowIrregularFrom || ShowIrregularTo) && Double.IsNaN(IntervalWidth));
		}

		internal override void CountValues()
		{
			// Runs only for labels that take part in a sequence, using the same condition as
			// IsInSequence.
			if (SequenceNo >= 0)
			{
				bool byInterval = !Double.IsNaN(Interval);
				if (byInterval || 
					(ShowIrregularFrom || ShowIrregularTo) && Double.IsNaN(IntervalWidth))
				{
					double min, max, v1, v2;
					if (PrepareFromTo(out min, out max, out v1, out v2))
					{
						// list1 is the per-sequence list kept in the owner's PaintInfo, and the
						// render methods pass the same list to GenerateValues and AddEnds. list2
						// is local and is dropped after the call, so only what the helpers do with
						// list1 lasts.
						List<double>/*!*/ list1 = Owner.PaintInfo.GetLabels(SequenceNo);
						List<double> /*!*/ list2 = new List<double>();
						if (byInterval)
						{
							GenerateValues(list1, list2, min, max, v1, v2);
						}
						else
						{
							AddEnds(list1, list2, min, max, v1, v2);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws one pass of labels around the center (PX, PY). A label's angle comes from its
		/// value's position on the whole scale. Its radius is interpolated between the two tick
		/// locations according to where the value lies between v1 and v2. Shadow passes shift the
		/// center by the shadow offset and use one shadow-colored brush. Otherwise the brush comes
		/// from value colors or the label color. A brush or font created here is disposed before
		/// returning.
		/// </summary>
		private void RenderOnRadialGauge(Graphics /*!*/ g, RadialGaugePaintInfo /*!*/ rgi, bool shadow, ref HitTestSpot spot)
		{
			double from, to, v1, v2;
			// When PrepareFromTo fails, no range is available and nothing is drawn.
			if (!PrepareFromTo(out from, out to, out v1, out v2))
			{
				return;
			}

			double startAngle = rgi.StartAngle;
			double sweepAngle = rgi.SweepAngle;

			// outside and inside ticks locations
			double r1, r2;
			// r1 and r2 are the radii at the two ends of the v1 to v2 range. AlignmentOffset
			// shifts both by the same amount.
			GetLocations(out r1, out r2, rgi.K);
			r1 += AlignmentOffset;
			r2 += AlignmentOffset;

			// generate list of values
			List<double>/*!*/ values = new List<double>();
			// Three ways to choose values: every Interval step; spacing by IntervalWidth converted
			// to pixels by K, which needs the radii and the sweep; or only the ends.
			if (!Double.IsNaN(Interval))
			{
				GenerateValues(rgi.GetLabels(SequenceNo), values, from, to, v1, v2);
			}
			else if (!Double.IsNaN(IntervalWidth))
			{
				GenerateRadialValues(values, from, to, v1, v2, r1, r2, IntervalWidth * rgi.K, sweepAngle);
			}
			else
			{
				AddEnds(rgi.GetLabels(SequenceNo), values, from, to, v1, v2);
			}
			if (values.Count == 0)
			{
				return;
			}

			// choose rendering attributes
			Color color;
			double fontSize;
			Font font;
			// A common font found by name overrides all three of the object's own color, size and
			// font.
			CommonFont commonFont = GetCommonFont();
			if (commonFont != null)
			{
				color = commonFont.Color;
				fontSize = commonFont.FontSize;
				font = commonFont.Font;
			}
			else
			{
				color = Color;
				fontSize = FontSize;
				font = Font;
			}

			// With no font at all, the container's font is the base for both the fixed and the
			// scaled sizes.
			if (font == null)
			{
				font = Owner.GaugeContainer.Font;
			}

			Font ff = null;
			bool fontChanging = false;
			bool fontOwned = false;
			// There are three cases. With NaN size, the base font is borrowed and must not be
			// disposed, so fontOwned stays false. With one size, a single pixel font is made. With
			// two different sizes, ff stays null here and a font is built per label inside the
			// loop.
			if (Double.IsNaN(fontSize))
			{
				ff = font;
			}
			else if (Double.IsNaN(FontSize2) || fontSize == FontSize2)
			{
				// The size is the logical size times K, in pixels. For example, FontSize 8 with K
				// 2.5 gives a 20-pixel font.
				ff = new Font(font.FontFamily, (float)(fontSize * rgi.K), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
				fontOwned = true;
			}
			else
			{
				fontChanging = true;
			}

			int colorIndex = 0;
			int colorSolid = 0;
			C1GaugeValueColor colorPrev = null;
			C1GaugeValueColor colorNext = null;
			ColorData colorPrevData = null;
			ColorData colorNextData = null;
			double colorStep = 0.0;

			ValueColorCollection colors;
			// Fills colors with the value-color collection and returns the falloff mode that
			// decides whether colors blend between items.
			C1GaugeValueColorFalloff falloff = GetInnerValueColors(out colors);
			List<C1GaugeValueColor>/*!*/ colorItems = null;

			SolidBrush brush = null;
			if (shadow)
			{
				// A shadow pass draws every label in the shadow color and skips the value colors
				// entirely.
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				colorItems = colors.GetItemList(this);
				// With value colors, the first item is both the previous and the next color at the
				// start, so values below it get its solid color.
				if (colorItems.Count > 0)
				{
					colorPrev = colorItems[0];
					colorNext = colorPrev;
					colorPrevData = new ColorData(colorPrev.ColorIntFore, 0f);
					colorNextData = colorPrevData;
				}
				else
				{
					if (color.IsEmpty)
					{
						// An unset label color falls back to the container's ForeColor.
						color = Owner.GaugeContainer.ForeColor;
					}
					brush = new SolidBrush(color);
				}
			}

			FormatLabelEventArgs/*!*/ fe = new FormatLabelEventArgs(this);
			// The label text uses the current culture's number format, unlike persistence, which
			// uses the invariant culture.
			NumberFormatInfo/*!*/ nf = CultureInfo.CurrentCulture.NumberFormat;

			string strfmt = Format;
			if (strfmt.Length == 0)
			{
				strfmt = GaugeConst.Label_DefaultFormat;
			}

			C1GaugeAlignment angleAlignment = Alignment;
			C1GaugeAlignment offsetAlignment = OrthogonalAlignment;
			bool inverted = false;

			// OrthogonalOffset is scaled to pixels. A negative sweep runs the scale the other way,
			// so the offset sign and the In/Out choice for the offset alignment are reversed.
			double offset = OrthogonalOffset * rgi.K;
			if (sweepAngle < 0)
			{
				offset = -offset;
				inverted = true;
			}

			// Normalizing the angle lets the exact comparisons with 0, 90, 180 and 270 below
			// choose the branch.
			double textAngle = GaugeUtil.Mod360(TextAngle);
			double y, x;
			double cx = rgi.PX;
			double cy = rgi.PY;
			// The shadow is the same drawing shifted by the shadow offset, applied to the center.
			if (shadow)
			{
				cx += Shadow.OffsetXInt;
				cy += Shadow.OffsetYInt;
			}

			for (int i = 0; i < values.Count; i++)
			{
				double value = values[i];
				// dv is the displayed number. For example, a value of 0.35 with factor 100 and
				// offset 0 gives 35, which is formatted with strfmt.
				double dv = value * ValueFactor + ValueOffset;
				string text = dv.ToString(strfmt, nf);
				fe.Update(value, dv, text);
				// One event-args object is reused for every label. A handler may replace the text,
				// and an empty text skips that label entirely, including its hit region.
				Owner.RaiseFormatLabel(fe);
				text = fe.Text;
				if (text.Length == 0)
				{
					continue;
				}

				// The first alpha places the label along the whole sweep. The second alpha, taken
				// between v1 and v2, drives the radius and the font size. For example, with r1 60,
				// r2 80 and an alpha of 0.5, the radius is 70.
				double a = Owner.ValueToAlpha(value);
				double angle = sweepAngle * a + startAngle;
				a = Owner.ValueToAlpha(value, v1, v2);
				double offsetLogical = (r2 - r1) * a + r1;
				// Each label gets its own font, and the previous one is disposed first. For
				// example, FontSize 10, FontSize2 20, alpha 0.25 and K 2 give ((20-10)*0.25+10)*2
				// = 25 pixels.
				if (fontChanging)
				{
					if (ff != null)
					{
						ff.Dispose();
					}
					ff = new Font(font.FontFamily, (float)(((FontSize2 - fontSize) * a + fontSize) * rgi.K), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
					fontOwned = true;
				}
				// Labels whose font would be under 0.1 pixels are not drawn.
				if (ff.Size < 0.1f)
				{
					continue; // too small font size
				}

				if (colorPrev != null)
				{
					// This moves forward through the color items while the value has reached the
					// next item's InnerValue. For example, with items at 0, 50 and 100 and a value
					// of 60, the loop stops with the previous item at 50 and the next at 100.
					// Because it only moves forward, it relies on the labels arriving in rising
					// value order.
					if (colorIndex < colorItems.Count && value >= colorNext.InnerValue)
					{
						do
						{
							colorIndex++;
							colorPrev = colorNext;
							colorPrevData = colorNextData;
							if (colorIndex >= colorItems.Count)
							{
								// Past the last item, the previous and next items are the same, so
								// colorStep becomes 0 and the last color is used solid.
								break;
							}
							colorNext = colorItems[colorIndex];
							colorNextData = new ColorData(colorNext.ColorIntFore, 0f);
						}
						while (value >= colorNext.InnerValue);

						// colorStep is stored as a reciprocal, so the blend fraction is a single
						// multiplication. With 50 and 100, the step is 0.02, and a value of 60
						// gives a fraction of (60-50)*0.02 = 0.2.
						colorStep = colorNext.InnerValue - colorPrev.InnerValue;
						if (colorStep != 0.0)
						{
							colorStep = 1.0 / colorStep;
						}
					}
					int argb;
					// With no falloff, or with items at equal values, the previous item's color is
					// used unblended.
					if (falloff == C1GaugeValueColorFalloff.None || colorStep == 0.0)
					{
						argb = colorPrev.ColorIntFore.ToArgb();
					}
					else
					{
						argb = colorPrevData.BlendRich((float)((value - colorPrev.InnerValue) * colorStep), colorNextData, falloff);
					}
					// The brush is rebuilt only when the color changes. The null test covers the
					// first label, whose color could equal the starting colorSolid of 0.
					if (argb != colorSolid || brush == null)
					{
						if (brush != null)
						{
							brush.Dispose();
						}
						brush = new SolidBrush(Color.FromArgb(argb));
						colorSolid = argb;
					}
				}

				// xc and yc start as the offsets that center the text on its anchor. The alignment
				// rules below replace them.
				SizeF size = g.MeasureString(text, ff);
				float xc = -size.Width * 0.5f;
				float yc = -size.Height * 0.5f;
				// Unrotated text: y receives the horizontal coordinate (cos, plus cx) and x the
				// vertical one (sin, plus cy), and they are passed to DrawString in that order.
				if (!IsRotated)
				{
					// not rotate;
					angle *= Math.PI / 180.0;
					// The orthogonal offset moves the anchor along the scale. For example, at
					// radius 70 an offset of 10 adds atan(10/70), about 8.13 degrees, and the
					// radius becomes about 70.71.
					if (offset != 0.0)
					{
						angle += Math.Atan2(offset, offsetLogical);
						offsetLogical = Math.Sqrt(offsetLogical * offsetLogical + offset * offset);
					}
					y = Math.Cos(angle) * offsetLogical + cx;
					x = Math.Sin(angle) * offsetLogical + cy;
					// Out puts the text's left edge on the anchor and In puts its right edge
					// there. A negative sweep swaps the two. Center keeps the text centered.
					if (offsetAlignment == C1GaugeAlignment.Out)
					{
						xc = inverted ? -size.Width : 0f;
					}
					else if (offsetAlignment == C1GaugeAlignment.In)
					{
						xc = inverted ? 0f : -size.Width;
					}
					// Out puts the text above the anchor and In puts it below. Center keeps it
					// vertically centered.
					if (angleAlignment == C1GaugeAlignment.Out)
					{
						yc = -size.Height;
					}
					else if (angleAlignment == C1GaugeAlignment.In)
					{
						yc = 0f;
					}
					// With a zero angle the text is drawn directly. Otherwise the text is rotated
					// about its anchor, using the same corner offsets.
					if (textAngle == 0.0)
					{
						g.DrawString(text, ff, brush, (float)(y + xc), (float)(x + yc));
					}
					else
					{
						// text rotation
						g.TranslateTransform((float)y, (float)x);
						g.RotateTransform((float)textAngle);
						g.DrawString(text, ff, brush, xc, yc);
						g.ResetTransform();
					}
					// The hit rectangle gets the same translation and rotation as the text. The
					// matrix and region are disposed right after the region is appended.
					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate((float)y, (float)x);
						matrix.Rotate((float)textAngle);
						Region hitRegion = new Region(new RectangleF(xc, yc, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
				else if (textAngle == 0.0 || textAngle == 180.0)
				{
					// rotate by radius
					y = xc;
					// Labels are drawn tangent to the circle. After rotating by angle plus 90,
					// local x runs along the scale and local y across it: y holds the along-scale
					// shift, starting centered at xc, and x holds the radial position.
					angle = GaugeUtil.Mod360(angle + 90.0);
					// For TextAngle 0, the lower-half placement is used unless AllowFlip is set
					// and the rotated angle lies strictly between 90 and 270. TextAngle 180 takes
					// the opposite choice in each case, so AllowFlip picks the placement that
					// turns the text the other way up.
					if ((textAngle == 0.0 && AllowFlip && angle > 90.0 && angle < 270.0) ||
						(textAngle == 180.0 && (!AllowFlip || angle <= 90.0 || angle >= 270.0)))
					{
						// to upper half
						angle = GaugeUtil.Mod360(angle - 180.0);
						// In the upper half, local y points outward. Out starts the text at the
						// radius, In ends it there, and the default centers it using yc.
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							x = offsetLogical;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							x = offsetLogical - size.Height;
						}
						else
						{
							x = offsetLogical + yc;
						}
						// The along-scale alignment matches the unrotated case, mirrored for a
						// negative sweep. The offset is then applied straight along the tangent.
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							y = inverted ? 0.0 : -size.Width;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							y = inverted ? -size.Width : 0.0;
						}
						y -= offset;
					}
					else
					{
						// to lower half
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							x = -offsetLogical - size.Height;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							x = -offsetLogical;
						}
						else
						{
							x = -offsetLogical + yc;
						}
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							y = inverted ? -size.Width : 0.0;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							y = inverted ? 0.0 : -size.Width;
						}
						y += offset;
					}
					// The text is drawn in rotated coordinates around the center. The hit region
					// below uses the same transform.
					g.TranslateTransform((float)cx, (float)cy);
					g.RotateTransform((float)angle);
					g.DrawString(text, ff, brush, (float)y, (float)x);
					g.ResetTransform();
					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate((float)cx, (float)cy);
						matrix.Rotate((float)angle);
						Region hitRegion = new Region(new RectangleF((float)y, (float)x, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
				else if (textAngle == 90.0 || textAngle == 270.0)
				{
					// rotatef +90 by radius
					x = yc;
					// Labels are drawn along the radius. After rotating by angle plus 180, local x
					// runs radially, so y now holds the radial position and x the along-scale
					// shift, which starts centered at yc.
					angle = GaugeUtil.Mod360(angle + 180.0);
					// The same flip choice as the tangential case: TextAngle 90 flips only with
					// AllowFlip inside 90 to 270, and TextAngle 270 is the mirror case.
					if ((textAngle == 90.0 && AllowFlip && angle > 90.0 && angle < 270.0) ||
						(textAngle == 270.0 && (!AllowFlip || angle <= 90.0 || angle >= 270.0)))
					{
						// to upper half
						angle = GaugeUtil.Mod360(angle - 180.0);
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							y = offsetLogical;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							y = offsetLogical - size.Width;
						}
						else
						{
							y = offsetLogical + xc;
						}
						// The along-scale alignment uses the text height here, because the text is
						// turned a quarter turn relative to the scale.
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							x = inverted ? -size.Height : 0.0;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							x = inverted ? 0.0 : -size.Height;
						}
						x += offset;
					}
					else
					{
						// to lower half
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							y = -offsetLogical - size.Width;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							y = -offsetLogical;
						}
						else
						{
							y = -offsetLogical + xc;
						}
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							x = inverted ? 0.0 : -size.Height;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							x = inverted ? -size.Height : 0.0;
						}
						x -= offset;
					}
					g.TranslateTransform((float)cx, (float)cy);
					g.RotateTransform((float)angle);
					g.DrawString(text, ff, brush, (float)y, (float)x);
					g.ResetTransform();
					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate((float)cx, (float)cy);
						matrix.Rotate((float)angle);
						Region hitRegion = new Region(new RectangleF((float)y, (float)x, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
				else
				{
					// optional rotation
					double textAngle2 = GaugeUtil.Mod360(angle + textAngle + 90.0);
					// For any other angle, the text is turned by TextAngle relative to the radial
					// direction. The alignments are read afresh on each label because an earlier
					// label's flip may have swapped them.
					if (AllowFlip)
					{
						angleAlignment = this.Alignment;
						offsetAlignment = this.OrthogonalAlignment;
						// When the text would point into the 90 to 270 range, it is turned half a
						// turn and In and Out are swapped, so the text stays on the same side of
						// its anchor.
						if (textAngle2 > 90.0 && textAngle2 < 270.0)
						{
							// to upper half
							textAngle2 = GaugeUtil.Mod360(textAngle2 + 180.0);
							if (angleAlignment == C1GaugeAlignment.Out)
							{
								angleAlignment = C1GaugeAlignment.In;
							}
							else if (angleAlignment == C1GaugeAlignment.In)
							{
								angleAlignment = C1GaugeAlignment.Out;
							}
							if (offsetAlignment == C1GaugeAlignment.Out)
							{
								offsetAlignment = C1GaugeAlignment.In;
							}
							else if (offsetAlignment == C1GaugeAlignment.In)
							{
								offsetAlignment = C1GaugeAlignment.Out;
							}
						}
					}
					// The anchor is placed as in the unrotated case, with the offset applied along
					// the scale.
					angle *= Math.PI / 180.0;
					if (offset != 0.0)
					{
						angle += Math.Atan2(offset, offsetLogical);
						offsetLogical = Math.Sqrt(offsetLogical * offsetLogical + offset * offset);
					}
					y = Math.Cos(angle) * offsetLogical + cx;
					x = Math.Sin(angle) * offsetLogical + cy;
					if (offsetAlignment == C1GaugeAlignment.Out)
					{
						xc = inverted ? -size.Width : 0f;
					}
					else if (offsetAlignment == C1GaugeAlignment.In)
					{
						xc = inverted ? 0f : -size.Width;
					}
					if (angleAlignment == C1GaugeAlignment.Out)
					{
						yc = -size.Height;
					}
					else if (angleAlignment == C1GaugeAlignment.In)
					{
						yc = 0f;
					}
					// The text is rotated about its anchor, so the corner offsets xc and yc set
					// which part of the text sits on the anchor.
					g.TranslateTransform((float)y, (float)x);
					g.RotateTransform((float)textAngle2);
					g.DrawString(text, ff, brush, xc, yc);
					g.ResetTransform();
					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate((float)y, (float)x);
						matrix.Rotate((float)textAngle2);
						Region hitRegion = new Region(new RectangleF(xc, yc, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
			}

			// The brush may be the shadow brush, the label-color brush or the last value-color
			// brush. Each of them was created in this method.
			if (brush != null)
			{
				brush.Dispose();
			}

			// Only a font built here is disposed. A borrowed Font or container font is left alone.
			if (fontOwned)
			{
				ff.Dispose();
			}
		}

		/// <summary>
		/// Draws one pass of labels along a straight axis. The value's alpha gives the position
		/// along the axis. The tick locations, interpolated by the value's alpha between v1 and v2,
		/// give the cross-axis position. On a vertical gauge, the two are swapped into x and y just
		/// before placement. Shadow, color and font handling match the radial routine.
		/// </summary>
		private void RenderOnLinearGauge(Graphics /*!*/ g, LinearGaugePaintInfo /*!*/ lgi, bool shadow, ref HitTestSpot spot)
		{
			double from, to, v1, v2;
			if (!PrepareFromTo(out from, out to, out v1, out v2))
			{
				return;
			}

			bool offsetInverted = false;
			// dimen is the along-axis start of the labels: OrthogonalOffset in pixels, negated on
			// an inverted X axis, plus AxisStart.
			double dimen = OrthogonalOffset * lgi.Kabs;
			if (lgi.XAxisInverted)
			{
				dimen = -dimen;
				offsetInverted = true;
			}
			dimen += lgi.AxisStart;

			double dimenVert = lgi.AxisLength;

			// outside and inside ticks locations
			double pos1, pos2;
			// pos1 and pos2 are the cross-axis tick positions. They are moved by Base and by
			// AlignmentOffset, which is negated on an inverted Y axis.
			GetLocations(out pos1, out pos2, lgi.K);

			bool angleInverted = false;
			double pos = AlignmentOffset;
			if (lgi.YAxisInverted)
			{
				pos = -pos;
				angleInverted = true;
			}
			pos1 += lgi.Base + pos;
			pos2 += lgi.Base + pos;

			// generate list of values
			List<double>/*!*/ values = new List<double>();
			// These are the same three value modes as the radial routine, but the width is scaled
			// by Kabs and measured against the axis length.
			if (!Double.IsNaN(Interval))
			{
				GenerateValues(lgi.GetLabels(SequenceNo), values, from, to, v1, v2);
			}
			else if (!Double.IsNaN(IntervalWidth))
			{
				GenerateLinearValues(values, from, to, v1, v2, pos1, pos2, IntervalWidth * lgi.Kabs, dimenVert);
			}
			else
			{
				AddEnds(lgi.GetLabels(SequenceNo), values, from, to, v1, v2);
			}
			if (values.Count == 0)
			{
				return;
			}

			// choose rendering attributes
			Color color;
			double fontSize;
			Font font;
			CommonFont commonFont = GetCommonFont();
			if (commonFont != null)
			{
				color = commonFont.Color;
				fontSize = commonFont.FontSize;
				font = commonFont.Font;
			}
			else
			{
				color = Color;
				fontSize = FontSize;
				font = Font;
			}

			if (font == null)
			{
				font = Owner.GaugeContainer.Font;
			}

			Font ff = null;
			bool fontChanging = false;
			bool fontOwned = false;
			// These are the same three font cases as the radial routine, scaled by Kabs.
			if (Double.IsNaN(fontSize))
			{
				ff = font;
			}
			else if (Double.IsNaN(FontSize2) || fontSize == FontSize2)
			{
				ff = new Font(font.FontFamily, (float)(fontSize * lgi.Kabs), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
				fontOwned = true;
			}
			else
			{
				fontChanging = true;
			}

			int colorIndex = 0;
			int colorSolid = 0;
			C1GaugeValueColor colorPrev = null;
			C1GaugeValueColor colorNext = null;
			ColorData colorPrevData = null;
			ColorData colorNextData = null;
			double colorStep = 0.0;

			ValueColorCollection colors;
			C1GaugeValueColorFalloff falloff = GetInnerValueColors(out colors);
			List<C1GaugeValueColor>/*!*/ colorItems = null;

			SolidBrush brush = null;
			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				colorItems = colors.GetItemList(this);
				if (colorItems.Count > 0)
				{
					colorPrev = colorItems[0];
					colorNext = colorPrev;
					colorPrevData = new ColorData(colorPrev.ColorIntFore, 0f);
					colorNextData = colorPrevData;
				}
				else
				{
					if (color.IsEmpty)
					{
						color = Owner.GaugeContainer.ForeColor;
					}
					brush = new SolidBrush(color);
				}
			}

			FormatLabelEventArgs/*!*/ fe = new FormatLabelEventArgs(this);
			NumberFormatInfo/*!*/ nf = CultureInfo.CurrentCulture.NumberFormat;

			string strfmt = Format;
			if (strfmt.Length == 0)
			{
				strfmt = GaugeConst.Label_DefaultFormat;
			}

			C1GaugeAlignment angleAlignment = Alignment;
			C1GaugeAlignment offsetAlignment = OrthogonalAlignment;
			double textAngle = GaugeUtil.Mod360(TextAngle);

			// A linear gauge has no center point, so cx and cy are zero except in a shadow pass,
			// where they carry the shadow offset.
			double cx = 0.0;
			double cy = 0.0;
			if (shadow)
			{
				cx = Shadow.OffsetXInt;
				cy = Shadow.OffsetYInt;
			}

			for (int i = 0; i < values.Count; i++)
			{
				double value = values[i];
				double dv = value * ValueFactor + ValueOffset;
				string text = dv.ToString(strfmt, nf);
				fe.Update(value, dv, text);
				Owner.RaiseFormatLabel(fe);
				text = fe.Text;
				if (text.Length == 0)
				{
					continue;
				}

				// position runs along the axis. x first holds the v1 to v2 alpha, which gives the
				// cross-axis position y and the font size.
				double position = lgi.AxisLength * Owner.ValueToAlpha(value) + dimen;
				double x = Owner.ValueToAlpha(value, v1, v2);
				double y = (pos2 - pos1) * x + pos1;
				if (fontChanging)
				{
					if (ff != null)
					{
						ff.Dispose();
					}
					// The interpolated font must be built before x is overwritten by the
					// coordinate swap below.
					ff = new Font(font.FontFamily, (float)(((FontSize2 - fontSize) * x + fontSize) * lgi.Kabs), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
					fontOwned = true;
				}
				if (ff.Size < 0.1f)
				{
					continue; // too small font size
				}

				// On a vertical gauge, x becomes the cross-axis coordinate and y the along-axis
				// one. On a horizontal gauge, y is already cross-axis.
				if (lgi.IsVertical)
				{
					x = y;
					y = position;
				}
				else
				{
					x = position;
				}
				if (colorPrev != null)
				{
					if (colorIndex < colorItems.Count && value >= colorNext.InnerValue)
					{
						do
						{
							colorIndex++;
							colorPrev = colorNext;
							colorPrevData = colorNextData;
							if (colorIndex >= colorItems.Count)
							{
								break;
							}
							colorNext = colorItems[colorIndex];
							colorNextData = new ColorData(colorNext.ColorIntFore, 0f);
						}
						while (value >= colorNext.InnerValue);

						colorStep = colorNext.InnerValue - colorPrev.InnerValue;
						if (colorStep != 0.0)
						{
							colorStep = 1.0 / colorStep;
						}
					}
					int argb;
					if (falloff == C1GaugeValueColorFalloff.None || colorStep == 0.0)
					{
						argb = colorPrev.ColorIntFore.ToArgb();
					}
					else
					{
						argb = colorPrevData.BlendRich((float)((value - colorPrev.InnerValue) * colorStep), colorNextData, falloff);
					}
					if (argb != colorSolid || brush == null)
					{
						if (brush != null)
						{
							brush.Dispose();
						}
						brush = new SolidBrush(Color.FromArgb(argb));
						colorSolid = argb;
					}
				}

				SizeF size = g.MeasureString(text, ff);
				float xc = -size.Width * 0.5f;
				float yc = -size.Height * 0.5f;

				// For upright or upside-down text, the anchor itself is moved, and drawing then
				// adds xc and yc to center the text. For example, with a width of 20 and Out
				// alignment, x + 10 - 10 puts the left edge on the anchor, while In gives x - 20,
				// ending the text at the anchor. Inverted axes swap the sides.
				if (textAngle == 0.0 || textAngle == 180.0)
				{
					if (lgi.IsVertical)
					{
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							y = offsetInverted ? y + yc : y - yc;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							y = offsetInverted ? y - yc : y + yc;
						}
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							x = angleInverted ? x + xc : x - xc;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							x = angleInverted ? x - xc : x + xc;
						}
					}
					else
					{
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							x = offsetInverted ? x + xc : x - xc;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							x = offsetInverted ? x - xc : x + xc;
						}
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							y = angleInverted ? y + yc : y - yc;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							y = angleInverted ? y - yc : y + yc;
						}
					}

					float rx = (float)(cx + x);
					float ry = (float)(cy + y);
					// TextAngle 180 turns the text half a turn about the moved anchor, which keeps
					// its center in place.
					if (textAngle == 0.0)
					{
						g.DrawString(text, ff, brush, rx + xc, ry + yc);
					}
					else
					{
						g.TranslateTransform(rx, ry);
						g.RotateTransform(180f);
						g.DrawString(text, ff, brush, xc, yc);
						g.ResetTransform();
					}

					// The hit rectangle is turned by the same 0 or 180 degrees about the same
					// point.
					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate(rx, ry);
						matrix.Rotate((float)textAngle);
						Region hitRegion = new Region(new RectangleF(xc, yc, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
				else if (textAngle == 90.0 || textAngle == 270.0)
				{
					// A quarter turn swaps the roles of width and height, so the along-axis shift
					// uses yc or xc according to the gauge's direction.
					if (lgi.IsVertical)
					{
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							y = offsetInverted ? y + xc : y - xc;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							y = offsetInverted ? y - xc : y + xc;
						}
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							x = angleInverted ? x + yc : x - yc;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							x = angleInverted ? x - yc : x + yc;
						}
					}
					else
					{
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							x = offsetInverted ? x + yc : x - yc;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							x = offsetInverted ? x - yc : x + yc;
						}
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							y = angleInverted ? y + xc : y - xc;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							y = angleInverted ? y - xc : y + xc;
						}
					}

					float rx = (float)(cx + x);
					float ry = (float)(cy + y);
					g.TranslateTransform(rx, ry);
					g.RotateTransform((float)textAngle);
					g.DrawString(text, ff, brush, xc, yc);
					g.ResetTransform();

					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate(rx, ry);
						matrix.Rotate((float)textAngle);
						Region hitRegion = new Region(new RectangleF(xc, yc, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
				else
				{
					// For other angles the anchor stays where it is. The corner offsets decide
					// which edge of the rotated text meets it, and inverted axes swap the sides.
					if (lgi.IsVertical)
					{
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							yc = offsetInverted ? -size.Height : 0f;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							yc = offsetInverted ? 0f : -size.Height;
						}
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							xc = angleInverted ? -size.Width : 0f;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							xc = angleInverted ? 0f : -size.Width;
						}
					}
					else
					{
						if (offsetAlignment == C1GaugeAlignment.Out)
						{
							xc = offsetInverted ? -size.Width : 0f;
						}
						else if (offsetAlignment == C1GaugeAlignment.In)
						{
							xc = offsetInverted ? 0f : -size.Width;
						}
						if (angleAlignment == C1GaugeAlignment.Out)
						{
							yc = angleInverted ? -size.Height : 0f;
						}
						else if (angleAlignment == C1GaugeAlignment.In)
						{
							yc = angleInverted ? 0f : -size.Height;
						}
					}

					float rx = (float)(cx + x);
					float ry = (float)(cy + y);
					g.TranslateTransform(rx, ry);
					g.RotateTransform((float)textAngle);
					g.DrawString(text, ff, brush, xc, yc);
					g.ResetTransform();

					if (!shadow && IsHitTestable())
					{
						Matrix/*!*/ matrix = new Matrix();
						matrix.Translate(rx, ry);
						matrix.Rotate((float)textAngle);
						Region hitRegion = new Region(new RectangleF(xc, yc, size.Width, size.Height));
						hitRegion.Transform(matrix);
						matrix.Dispose();
						if (spot == null)
						{
							spot = new HitTestSpot(this);
						}
						spot.AppendRegion(hitRegion);
						hitRegion.Dispose();
					}
				}
			}
		
			// The brush and any font built here are released, as in the radial routine.
			if (brush != null)
			{
				brush.Dispose();
			}

			if (fontOwned)
			{
				ff.Dispose();
			}
		}

		/// <summary>
		/// Returns the common font named by CommonFontName. The owner's collection is checked first
		/// and then the container's. The result is null when no name is set or neither collection
		/// has the name, and the render methods then use this object's own Color, FontSize and
		/// Font.
		/// </summary>
		private CommonFont GetCommonFont()
		{
			CommonFont commonFont = null;
			string commonFontName = CommonFontName;
			if (commonFontName.Length > 0)
			{
				commonFont = Owner.CommonFonts[commonFontName];
				if (commonFont == null)
				{
					commonFont = Owner.GaugeContainer.CommonFonts[commonFontName];
				}
			}
			return commonFont;
        }
        #endregion
    }
}
