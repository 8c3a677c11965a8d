/*
 * Defines a gauge decorator that draws one text label on a radial or linear gauge. The label shows
 * either its fixed Text or a number taken from Value or from a bound pointer. Property setters
 * store the new value and call Redraw when it differs; several of them silently ignore NaN or
 * out-of-range input. Render chooses the radial or linear path from the owner's type. Each path
 * resolves the number, applies the sequence filter, formats the text, lets the owner's FormatLabel
 * event replace it, picks a font and brush, places and draws the text, and records a hit-test
 * region. LoadAttributes and SaveAttributes round-trip the settings through XML attributes, and
 * the View variants cover only placement and appearance.
 */
namespace C1.Win.Gauge {

	using C1.Framework;
	using C1.Win.Gauge.Localization;
	using System;
	using System.Xml;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Globalization;

	/// <summary>
	/// Defines a decorator that represents single- or multi-line text label.
	/// </summary>
	public class C1GaugeSingleLabel : C1GaugeDecorator {

		#region Data members / Constructor

		/// <summary>
		/// NaN marks these as unset: a NaN Angle or Position makes rendering place the label from
		/// its value instead, or from the gauge's off angle or off position when there is no value.
		/// </summary>
		double _angle = double.NaN, _position = double.NaN;
		/// <summary>
		/// NaN here lets the label read its number from the pointer at _pointerIndex when that
		/// index is non-negative; with both unset the label has no number and shows only Text.
		/// </summary>
		double _value = double.NaN;
		/// <summary>
		/// -1 leaves the label unbound; any non-negative index is passed to Owner.GetPointerValue
		/// when Value is NaN.
		/// </summary>
		int _pointerIndex = -1;
		bool _immediateUpdate = false;
		/// <summary>
		/// Rendering computes the displayed number as raw * _valueFactor + _valueOffset, so the
		/// defaults 1 and 0 leave it unchanged; both setters refuse NaN.
		/// </summary>
		double _valueFactor = 1d, _valueOffset = 0d;
		/// <summary>
		/// -1 keeps the label out of any sequence; the setter ignores values below -1.
		/// </summary>
		int _sequenceNo = -1;
		/// <summary>
		/// An empty format makes rendering use GaugeConst.Label_DefaultFormat.
		/// </summary>
		string _format = string.Empty;

		/// <summary>
		/// Non-empty text replaces the formatted number, but the raw and scaled numbers are still
		/// passed to the FormatLabel event.
		/// </summary>
		string _text = string.Empty;
		/// <summary>
		/// When non-empty, GetCommonFont looks this name up, and a template that is found supplies
		/// color, font and size in place of _color, _font and _fontSize.
		/// </summary>
		string _commonFontName = string.Empty;
		/// <summary>
		/// Color.Empty means unset: rendering then falls back to the container's ForeColor, unless
		/// a value color applies.
		/// </summary>
		Color _color = Color.Empty;
		/// <summary>
		/// Null makes rendering use the container's Font.
		/// </summary>
		Font _font = null;
		/// <summary>
		/// NaN keeps the chosen font's own size; a positive value is scaled by the gauge factor
		/// into a pixel-sized font built at draw time.
		/// </summary>
		double _fontSize = double.NaN;
		/// <summary>
		/// Degrees; rendering normalises it with Mod360, and 0, 90, 180 and 270 take dedicated
		/// layout branches.
		/// </summary>
		double _textAngle = 0d;
		C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		double _orthogonalOffset = 0d;
		/// <summary>
		/// Both flags are used only by the radial rendering path.
		/// </summary>
		bool _isRotated = false, _allowFlip = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeSingleLabel"/> class.
		/// </summary>
		public C1GaugeSingleLabel() {}
		#endregion

		#region Public sets/properties

		#region Behavior
		/// <summary>
		/// Gets or sets a angle relative to the Gauge pointer origin where the label should appear.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.Angle", "Specifies the angle relative to the Gauge pointer origin where the label should appear (for radial Gauges only).")]
		public double Angle {
			get { return _angle; }
			set {
				// Setters in this class follow this shape: assign and call Redraw when != reports
				// a change. Because NaN never equals NaN, assigning NaN to a NaN property still
				// redraws.
				if (_angle != value) {
					_angle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Angle property should be serialized.
		/// </summary>
		/// <returns>True if the Angle property should be serialized, false otherwise.</returns>
		protected bool ShouldSerializeAngle() {
			// Angle is written only for radial owners, so a value left from a radial gauge is
			// dropped when the label sits on a linear gauge.
			return !double.IsNaN(Angle) && Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="Angle"/> property to its default value.
		/// </summary>
		protected void ResetAngle() {
			Angle = double.NaN;
		}

		/// <summary>
		/// Gets or sets a fraction-based position where this label should appear on a linear Gauge.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.Position", "Specifies the fraction-based position where this label should appear (for linear Gauges only).")]
		public double Position {
			get { return _position; }
			set {
				if (_position != value) {
					_position = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Position property should be serialized.
		/// </summary>
		/// <returns>True if the Position property should be serialized, false otherwise.</returns>
		protected bool ShouldSerializePosition() {
			// Mirrors ShouldSerializeAngle: Position matters only on linear owners, so it is not
			// written for other gauge types.
			return !double.IsNaN(Position) && Owner is C1LinearGauge;
		}

		/// <summary>
		/// Resets the <see cref="Position"/> property to its default value.
		/// </summary>
		protected void ResetPosition() {
			Position = double.NaN;
		}

		/// <summary>
		/// Gets or sets a value associated with this label.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.Value", "Specifies the value associated with this label.")]
		[DefaultValue(double.NaN)]
		public double Value {
			get { return _value; }
			set {
				if (_value != value) {
					_value = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a index of a Pointer that gives the value for this label. Large index binds to the main Pointer.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.PointerIndex", "Index of a Pointer that gives the value for this label (large index binds to the main Pointer).")]
		[DefaultValue(-1)]
		public int PointerIndex {
			get { return _pointerIndex; }
			set {
				if (_pointerIndex != value) {
					_pointerIndex = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bound label should ignore the Pointer's sweep time.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.ImmediateUpdate", "Indicates whether the bound label should ignore the Pointer's sweep time.")]
		[DefaultValue(false)]
		public bool ImmediateUpdate {
			// Passed to GetPointerValue when the label reads a pointer, and returned by
			// ShouldIgnoreSweepTime.
			get { return _immediateUpdate; }
			set {
				if (_immediateUpdate != value) {
					_immediateUpdate = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a multiplier that allows to increase or decrease the displayed value.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.ValueFactor", "Allows to increase or decrease the displayed value by the specified multiplier.")]
		[DefaultValue(1d)]
		public double ValueFactor {
			get { return _valueFactor; }
			set {
				// NaN is ignored silently and the previous factor stays; zero and negative factors
				// are accepted.
				if (_valueFactor != value && !double.IsNaN(value)) {
					_valueFactor = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets an amount added to the displayed value.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.ValueOffset", "Allows to increase or decrease the displayed value by adding the specified amount.")]
		[DefaultValue(0d)]
		public double ValueOffset {
			get { return _valueOffset; }
			set {
				if (_valueOffset != value && !double.IsNaN(value)) {
					_valueOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a sequence number (set to -1 to ignore the order of this label).
		/// </summary>
		[C1Category("Behavior"), C1Description("C1GaugeSingleLabel.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this label).")]
		[DefaultValue(-1)]
		public int SequenceNo {
			get { return _sequenceNo; }
			set {
				// Values below -1 are ignored, so assigning -5 leaves the previous number in
				// place.
				if (_sequenceNo != value && value >= -1) {
					_sequenceNo = value;
					Redraw();
				}
			}
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets a string representing standard or custom numeric format.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1GaugeSingleLabel.Format", "Standard or custom numeric format string for the label.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Format {
			get { return _format; }
			set {
				// Null is normalised to empty, which lets the rendering code test Length without
				// null checks.
				if (value == null) value = string.Empty;
				if (_format != value) {
					_format = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text displayed in this label.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1GaugeSingleLabel.Text", "The text displayed in this label.")]
		[DefaultValue("")]
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
		[Localizable(true)]
		public string Text {
			get { return _text; }
			set {
				if (value == null) value = string.Empty;
				if (_text != value) {
					_text = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the font and color template.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1GaugeSingleLabel.CommonFontName", "Specifies the name of the font and color template.")]
		[DefaultValue("")]
		public string CommonFontName
		{
			get { return _commonFontName; }
			set
			{
				// Like Text and Format, null becomes empty; an empty name makes GetCommonFont
				// return null.
				if (value == null) value = string.Empty;
				if (_commonFontName != value)
				{
					_commonFontName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Color used to display text label.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1GaugeSingleLabel.Color", "Specifies the Color used to display text label.")]
		public Color Color {
			get { return _color; }
			set {
				if (_color != value) {
					_color = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Color property should be serialized.
		/// </summary>
		/// <returns>True if the Color property should be serialized, false otherwise.</returns>
		protected bool ShouldSerializeColor() {
			// Color.Empty is the unset marker, so only an explicitly chosen color is serialized.
			return Color != Color.Empty;
		}

		/// <summary>
		/// Resets the <see cref="Color"/> property to its default value.
		/// </summary>
		protected void ResetColor() {
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the font used to display text label.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1GaugeSingleLabel.Font", "Specifies the font used to display text label.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font Font {
			get { return _font; }
			set {
				// Compared by reference, so a distinct but equal Font still triggers Redraw; the
				// instance is stored as given.
				if (!object.ReferenceEquals(_font, value)) {
					_font = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the logical value representing the scalable font size.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1GaugeSingleLabel.FontSize", "Logical value representing the scalable font size.")]
		[DefaultValue(double.NaN)]
		public double FontSize {
			get { return _fontSize; }
			set {
				// NaN is accepted as the reset value; zero and negative sizes are ignored.
				if (_fontSize != value && (double.IsNaN(value) || value > 0)) {
					_fontSize = value;
					Redraw();
				}
			}
		}

		#endregion

		#region Layout
		/// <summary>
		/// Gets or sets the angle (in degrees) to rotate the label text.
		/// </summary>
		[C1Category("Layout"), C1Description("C1GaugeSingleLabel.TextAngle", "Specifies the angle (in degrees) to rotate the label text.")]
		[DefaultValue(0d)]
		public double TextAngle {
			get { return _textAngle; }
			set {
				// NaN is ignored; any other number is accepted and only normalised to 0..360 when
				// drawing.
				if (_textAngle != value && !double.IsNaN(value)) {
					_textAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the orthogonal alignment of the text label.
		/// </summary>
		[C1Category("Layout"), C1Description("C1GaugeSingleLabel.OrthogonalAlignment", "Specifies the orthogonal alignment of the text label.")]
		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment OrthogonalAlignment {
			get { return _orthogonalAlignment; }
			set {
				if (_orthogonalAlignment != value) {
					_orthogonalAlignment = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the logical orthogonal offset of the text label.
		/// </summary>
		[C1Category("Layout"), C1Description("C1GaugeSingleLabel.OrthogonalOffset", "Specifies the logical orthogonal offset of the text label.")]
		[DefaultValue(0d)]
		public double OrthogonalOffset {
			get { return _orthogonalOffset; }
			set {
				// NaN is ignored; the offset is a logical value scaled by the gauge factor when
				// drawing.
				if (_orthogonalOffset != value && !double.IsNaN(value)) {
					_orthogonalOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the label should be rotated depending on its angle.
		/// </summary>
		[C1Category("Layout"), C1Description("C1GaugeSingleLabel.IsRotated", "Indicates whether the label should be rotated depending on its angle (for radial Gauges only).")]
		public bool IsRotated {
			get { return _isRotated; }
			set {
				if (_isRotated != value) {
					_isRotated = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the IsRotated property should be serialized.
		/// </summary>
		/// <returns>True if the IsRotated property should be serialized, false otherwise.</returns>
		protected bool ShouldSerializeIsRotated()  {
			// Only radial owners save this flag, matching IsPropertyBrowsable, which hides it on
			// linear gauges.
			return IsRotated && Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="IsRotated"/> property to its default value.
		/// </summary>
		protected void ResetIsRotated()  {
			IsRotated = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the label should be 
		/// flipped if it appears inverted.
		/// </summary>
		[C1Category("Layout"), C1Description("C1GaugeSingleLabel.AllowFlip", "Indicates whether the label should be flipped if it appears inverted (for radial Gauges only).")]
		public bool AllowFlip {
			get { return _allowFlip; }
			set {
				if (_allowFlip != value) {
					_allowFlip = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the AllowFlip property should be serialized.
		/// </summary>
		/// <returns>True if the AllowFlip property should be serialized, false otherwise.</returns>
		protected bool ShouldSerializeAllowFlip()  {
			return AllowFlip && Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="AllowFlip"/> property to its default value.
		/// </summary>
		protected void ResetAllowFlip()  {
			AllowFlip = false;
		}
		#endregion

		#endregion

		#region Internal properties/methods
		internal override double DefaultLocation {
			get { return 65d; }
		}

		internal override string GetXmlNodeName() {
			// Element name this decorator uses in the gauge XML.
			return "singleLabel";
		}

		/// <summary>
		/// Each attribute missing from the node resets its property to the default, so loading
		/// replaces the whole state instead of merging. Values still pass through the setters and
		/// their validation.
		/// </summary>
		internal override void LoadAttributes(XmlNode node) {
			base.LoadAttributes(node);

			Angle = XmlUtil.Read(node, "angle", double.NaN);
			Position = XmlUtil.Read(node, "position", double.NaN);
			Value = XmlUtil.Read(node, "value", double.NaN);
			PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
			ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
			ValueFactor = XmlUtil.Read(node, "valueFactor", 1d);
			ValueOffset = XmlUtil.Read(node, "valueOffset", 0d);
			SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);
			Format = XmlUtil.Read(node, "format", String.Empty);
			Text = XmlUtil.Read(node, "text", String.Empty);
			CommonFontName = XmlUtil.Read(node, "commonFontName", String.Empty);

			// An empty or missing color attribute resets to Color.Empty instead of being parsed.
			string s = XmlUtil.Read(node, "color", String.Empty);
			if (s.Length > 0)
				Color = GaugeUtil.ParseColor(s);
			else
				ResetColor();

			s = XmlUtil.Read(node, "font", String.Empty);
			if (s.Length > 0) {
				// The Font converter runs with the invariant culture, as in SaveAttributes, so the
				// string reads back the same under any UI culture.
				TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			} else
				Font = null;

			FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			TextAngle = XmlUtil.Read(node, "textAngle", 0d);

			s = XmlUtil.Read(node, "orthogonalAlignment", String.Empty);
			if (s.Length > 0)
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			else
				OrthogonalAlignment = C1GaugeAlignment.Center;

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
			IsRotated = XmlUtil.Read(node, "isRotated", false);
			AllowFlip = XmlUtil.Read(node, "allowFlip", false);
		}

		/// <summary>
		/// Each XmlUtil.Write call receives the same default that LoadAttributes uses for that
		/// attribute.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer) {
			base.SaveAttributes(writer);

			#region Do Save
			// Angle and Position are written directly with the invariant culture and only when set
			// for the matching gauge type.
			if (ShouldSerializeAngle())
				writer.WriteAttributeString("angle", Angle.ToString(CultureInfo.InvariantCulture));

			if (ShouldSerializePosition())
				writer.WriteAttributeString("position", Position.ToString(CultureInfo.InvariantCulture));

			XmlUtil.Write(writer, "value", Value, double.NaN);
			XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
			XmlUtil.Write(writer, "immediateUpdate", ImmediateUpdate, false);
			XmlUtil.Write(writer, "valueFactor", ValueFactor, 1d);
			XmlUtil.Write(writer, "valueOffset", ValueOffset, 0d);
			XmlUtil.Write(writer, "sequenceNo", SequenceNo, -1);
			XmlUtil.Write(writer, "format", Format, String.Empty);
			XmlUtil.Write(writer, "text", Text, String.Empty);
			XmlUtil.Write(writer, "commonFontName", CommonFontName, String.Empty);

			if (ShouldSerializeColor()) 
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));

			// A null Font writes no attribute, and LoadAttributes then restores null.
			if (Font != null) {
				TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
				string value = tc.ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", value);
			}

			XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
			XmlUtil.Write(writer, "textAngle", TextAngle, 0d);

			// Center is omitted because LoadAttributes restores Center when the attribute is
			// absent.
			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());

			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0d);

			// bool.ToString writes "True" or "False" for XmlUtil.Read to load back.
			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			if (ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
			#endregion
		}

		/// <summary>
		/// Loads only placement and appearance; the value binding, factor, offset, sequence and
		/// ImmediateUpdate keep their current values.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node) {
			base.LoadViewAttributes(node);

			Angle = XmlUtil.Read(node, "angle", double.NaN);
			Position = XmlUtil.Read(node, "position", double.NaN);

			Format = XmlUtil.Read(node, "format", String.Empty);
			Text = XmlUtil.Read(node, "text", String.Empty);
			CommonFontName = XmlUtil.Read(node, "commonFontName", String.Empty);

			string s = XmlUtil.Read(node, "color", String.Empty);
			if (s.Length > 0)
				Color = GaugeUtil.ParseColor(s);
			else
				ResetColor();

			s = XmlUtil.Read(node, "font", String.Empty);
			if (s.Length > 0) {
				TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			} else
				Font = null;

			FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			TextAngle = XmlUtil.Read(node, "textAngle", 0d);

			s = XmlUtil.Read(node, "orthogonalAlignment", String.Empty);
			if (s.Length > 0)
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			else
				OrthogonalAlignment = C1GaugeAlignment.Center;

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
			IsRotated = XmlUtil.Read(node, "isRotated", false);
			AllowFlip = XmlUtil.Read(node, "allowFlip", false);
		}

		/// <summary>
		/// Writes the same subset that LoadViewAttributes reads, under the same rules as
		/// SaveAttributes.
		/// </summary>
		internal override void SaveViewAttributes(XmlWriter writer) {
			base.SaveViewAttributes(writer);

			#region Do Save
			if (ShouldSerializeAngle())
				writer.WriteAttributeString("angle", Angle.ToString(CultureInfo.InvariantCulture));

			if (ShouldSerializePosition())
				writer.WriteAttributeString("position", Position.ToString(CultureInfo.InvariantCulture));

			XmlUtil.Write(writer, "format", Format, String.Empty);
			XmlUtil.Write(writer, "text", Text, String.Empty);
			XmlUtil.Write(writer, "commonFontName", CommonFontName, String.Empty);

			if (ShouldSerializeColor()) 
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));

			if (Font != null) {
				TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
				string value = tc.ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", value);
			}

			XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
			XmlUtil.Write(writer, "textAngle", TextAngle, 0d);

			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());

			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0d);

			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			if (ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
			#endregion
		}

		/// <summary>
		/// Returns a label with default settings for the base class to fill in.
		/// </summary>
		internal override C1GaugeDecorator CreateInstance() {
			return new C1GaugeSingleLabel();
		}

		/// <summary>
		/// Copies fields directly, bypassing the setters, so no Redraw happens per field and no
		/// validation runs; the Font instance is shared with the source.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d) {
			base.CopySettingsFrom(d);

			// The cast throws InvalidCastException when d is not a C1GaugeSingleLabel.
			C1GaugeSingleLabel src = (C1GaugeSingleLabel)d;
			_angle = src._angle;
			_position = src._position;

			_value = src._value;
			_pointerIndex = src._pointerIndex;
			_immediateUpdate = src._immediateUpdate;
			_valueFactor = src._valueFactor;
			_valueOffset = src._valueOffset;
			_sequenceNo = src._sequenceNo;
			_format = src._format;

			_text = src._text;
			_commonFontName = src._commonFontName;
			_color = src._color;
			_font = src._font;
			_fontSize = src._fontSize;
			_textAngle = src._textAngle;
			_orthogonalAlignment = src._orthogonalAlignment;
			_orthogonalOffset = src._orthogonalOffset;
			_isRotated = src._isRotated;
			_allowFlip = src._allowFlip;
		}

		/// <summary>
		/// Hides properties that have no effect in the current state: Color, Font and FontSize
		/// while a template name is set, the radial-only properties on linear gauges, and Position
		/// on radial gauges.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name) {
			if (_commonFontName.Length > 0) {
				if (name == "Color" || name == "Font" || name == "FontSize")
					return false;
			}
			if (name == "Angle" || name == "AllowFlip" || name == "IsRotated") {
				if (Owner is C1LinearGauge)
					return false;
			}
			if (name == "Position" && Owner is C1RadialGauge)
				return false;
			return base.IsPropertyBrowsable(name);
		}

		internal override void Render(Graphics g, bool shadow) {
			// Clipping is set before drawing and reset at the end, so this label's clip does not
			// stay on the Graphics for later drawing.
			GaugeContainer container = Owner.GaugeContainer;
			container.UpdateClipping(g, Owner, null, Clippings);

			HitTestSpot spot = null;

			// An owner that is neither radial nor linear draws nothing and leaves spot null.
			if (Owner is C1RadialGauge)
				RenderOnRadialGauge(g, Owner.PaintInfo as RadialGaugePaintInfo, shadow, ref spot);
			else if (Owner is C1LinearGauge)
				RenderOnLinearGauge(g, Owner.PaintInfo as LinearGaugePaintInfo, shadow, ref spot);

			// A spot exists only when a render path built a hit-test region; it is narrowed by the
			// current clip before being registered.
			if (spot != null) {
				spot.UpdateClipping(g.Clip);
				container.HotSpotList.Add(spot);
			}

			container.ResetClipping(g);
		}

		/// <summary>
		/// A fixed Value takes precedence, so the label counts as bound only when it reads a
		/// pointer.
		/// </summary>
		internal override bool IsBound() {
			if (PointerIndex >= 0 && double.IsNaN(Value))
				return true;
			return base.IsBound();
		}

		internal override bool ShouldIgnoreSweepTime() {
			return ImmediateUpdate;
		}

		/// <summary>
		/// A label joins a sequence only when it has a number source, either a fixed Value or a
		/// non-negative PointerIndex.
		/// </summary>
		internal override bool IsInSequence() {
			if (SequenceNo >= 0 && (!double.IsNaN(Value) || !(PointerIndex < 0)))
				return true;
			return false;
		}

		/// <summary>
		/// Resolves the number the same way the render paths do and passes it to CheckValue for the
		/// label set of this sequence; the result is ignored here.
		/// </summary>
		internal override void CountValues() {
			if (SequenceNo < 0)
				return;

			double v = Value;
			if (PointerIndex >= 0 && double.IsNaN(v))
				v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);

			if (!double.IsNaN(v))
				CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), v);
		}
		#endregion

		#region Non-public methods
		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot) {

			// The raw value is the fixed Value, or the bound pointer's value when Value is NaN.
			double alpha = Value;
			if (PointerIndex >= 0 && double.IsNaN(alpha))
				alpha = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);

			// When CheckValue rejects the value for this sequence, nothing is drawn and no hit
			// spot is made.
			if (SequenceNo >= 0 && !double.IsNaN(alpha)
				&& !CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), alpha))
				return;

			double fv;
			string s = Text;

			// With no number, fv stays NaN and s stays Text, which may be empty.
			if (double.IsNaN(alpha))
				fv = alpha;
			else {
				// For example alpha 30, factor 2 and offset 5 give fv 65; with empty Text and
				// Format "0.0", s becomes "65.0" in the current culture.
				fv = alpha * ValueFactor + ValueOffset;
				if (s.Length == 0) {
					string format = Format;
					if (format.Length == 0) format = GaugeConst.Label_DefaultFormat;
					s = fv.ToString(format, CultureInfo.CurrentCulture);
				}
			}

			// Handlers see the raw value, the scaled value and the text, and may replace the text;
			// if it ends up empty, nothing is drawn.
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);
			e.Update(alpha, fv, s);
			Owner.RaiseFormatLabel(e);
			s = e.Text;

			if (s.Length == 0)
				return;

			// An explicit Angle gets 270 added, so Angle 0 points straight up from the origin in
			// screen coordinates, where y grows downward. Otherwise the angle comes from the
			// value's fraction of the sweep, or from OffAngle when there is no value.
			double angle = Angle;
			if (!double.IsNaN(angle))
				angle += 270d;
			else if (!double.IsNaN(alpha))
				angle = Owner.ValueToAlpha(alpha) * rgi.SweepAngle + rgi.StartAngle;
			else {
				angle = rgi.OffAngle;
				if (double.IsNaN(angle)) return;
			}

			// Radius in pixels: the logical Location scaled by rgi.K, plus the alignment offset.
			double R = Location * rgi.K + AlignmentOffset;

			CommonFont cf = GetCommonFont();
			Color c;
			double size;
			Font font;

			// A found template replaces all three settings, even when its color is empty or its
			// size is NaN.
			if (cf != null) {
				c = cf.Color;
				size = cf.FontSize;
				font = cf.Font;
			} else {
				c = Color;
				size = FontSize;
				font = Font;
			}

			if (font == null)
				font = Owner.GaugeContainer.Font;

			// Creates a pixel font for this draw only, e.g. size 10 with K 2.5 gives 25 px. Only
			// this created font is disposed later; shared fonts are not.
			if (!double.IsNaN(size))
				font = new Font(font.FontFamily, (float)(size * rgi.K), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);

			// Fonts below 0.1 px are skipped; only a font created above is disposed before
			// returning.
			if (font.Size < 0.1f) {
				if (!double.IsNaN(size))
					font.Dispose();
				return;
			}

			SolidBrush brush = null;
			if (shadow)
				brush = new SolidBrush(Shadow.ColorInt);
			else {
				// Value colors pick the brush. The walk leaves vc1 as the last entry whose
				// InnerValue is at most alpha, and vc2 as the next entry. Below the first entry,
				// or past the last, v1 stays 0 and vc1 is drawn solid.
				if (!double.IsNaN(alpha)) {
					ValueColorCollection vcs;
					C1GaugeValueColorFalloff falloff = GetInnerValueColors(out vcs);
					System.Collections.Generic.List<C1GaugeValueColor> l = vcs.GetItemList(this);

					if (l.Count > 0) {
						int i = 0;
						C1GaugeValueColor vc1 = l[0];
						C1GaugeValueColor vc2 = vc1;

						ColorData cd1 = new ColorData(vc1.ColorIntFore, 0);
						ColorData cd2 = cd1;

						double v1 = 0;

						if (alpha >= vc2.InnerValue) {
							do {
								i++;
								vc1 = vc2;
								cd1 = cd2;

								if (i >= l.Count) break;
								vc2 = l[i];
								cd2 = new ColorData(vc2.ColorIntFore, 0);

							} while (alpha >= vc2.InnerValue);

							// v1 is the reciprocal span used to blend; for example entries at 0
							// and 100 with alpha 25 give v1 0.01 and a blend fraction of 0.25.
							v1 = vc2.InnerValue - vc1.InnerValue;
							if (v1 != 0) v1 = (double)1 / v1;
						}

						if (falloff == C1GaugeValueColorFalloff.None || v1 == 0)
							brush = new SolidBrush(vc1.ColorIntFore);
						else {
							i = cd1.BlendRich((float)((alpha - vc1.InnerValue) * v1), cd2, falloff);
							brush = new SolidBrush(Color.FromArgb(i));
						}
					}
				}
				// When no value color applies, the template or label color is used, and the
				// container's ForeColor when that is empty.
				if (brush == null) {
					if (c.IsEmpty)
						c = Owner.GaugeContainer.ForeColor;
					brush = new SolidBrush(c);
				}
			}

			C1GaugeAlignment al = Alignment, al2 = OrthogonalAlignment;

			// Tangential offset in pixels; a negative sweep flips its sign and mirrors the In/Out
			// anchoring along the tangent.
			double T = OrthogonalOffset * rgi.K;

			bool reverse = false;
			if (rgi.SweepAngle < 0) {
				T = -T;
				reverse = true;
			}

			double textAngle = GaugeUtil.Mod360(TextAngle);

			double x, y;
			double PX = rgi.PX, PY = rgi.PY;

			if (shadow) {
				PX += Shadow.OffsetXInt;
				PY += Shadow.OffsetYInt;
			}

			SizeF sz = g.MeasureString(s, font);
			// These defaults centre the text rectangle on the anchor point.
			float ox = -sz.Width * 0.5f, oy = -sz.Height * 0.5f;

			// Not rotated: the anchor is a point on the circle and the text stays upright, apart
			// from TextAngle.
			if (!IsRotated) {

				angle *= GaugeUtil.DegToRad;

				if (T != 0) {
					// Moves the anchor T pixels perpendicular to the radius, e.g. R 40 and T 30
					// give R 50 and about 36.87 degrees more angle.
					angle += Math.Atan2(T, R);
					R = Math.Sqrt(R * R + T * T);
				}

				x = Math.Cos(angle) * R + PX;
				y = Math.Sin(angle) * R + PY;

				// OrthogonalAlignment picks which horizontal edge of the text sits on the anchor;
				// Alignment below picks the vertical edge.
				if (al2 == C1GaugeAlignment.Out)
					ox = reverse ? -sz.Width : 0;
				else if (al2 == C1GaugeAlignment.In)
					ox = reverse ? 0 : -sz.Width;

				if (al == C1GaugeAlignment.Out)
					oy = -sz.Height;
				else if (al == C1GaugeAlignment.In)
					oy = 0;

				// A rotated label turns about the anchor, and the hit region below uses the same
				// translate and rotate so hit testing matches the drawing.
				if (textAngle == 0)
					g.DrawString(s, font, brush, (float)(x + ox), (float)(y + oy));
				else {
					g.TranslateTransform((float)x, (float)y);
					g.RotateTransform((float)textAngle);
					g.DrawString(s, font, brush, ox, oy);
					g.ResetTransform();
				}

				if (!shadow && IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)x, (float)y);
					m.Rotate((float)textAngle);

					Region region = new Region(new RectangleF(ox, oy, sz.Width, sz.Height));
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);

					region.Dispose();
				}

			} else if (textAngle == 0 || textAngle == 180d) {

				// In this branch the names swap roles: y is the coordinate along the tangent,
				// passed as DrawString's x, and x is the radial one; starting y at ox centres the
				// text on the tangent.
				y = ox;

				// Rotating by angle+90 points the frame's y axis toward the centre, so a radial
				// coordinate of -R lands on the circle; the flipped case turns 180 degrees more
				// and uses +R.
				angle = GaugeUtil.Mod360(angle + 90d);

				// TextAngle 0 flips only when AllowFlip is set and the rotation lies strictly
				// between 90 and 270, where the text would read upside down; TextAngle 180 flips
				// in exactly the other cases.
				if (textAngle == 0 && AllowFlip && angle > 90 && angle < 270
					|| textAngle == 180 && (!AllowFlip || angle <= 90 || angle >= 270)) {

					angle = GaugeUtil.Mod360(angle - 180);

					// In the flipped frame the y axis points outward: Out places the text just
					// beyond radius R, In just inside it, and the default centres it on R.
					if (al == C1GaugeAlignment.Out)
						x = R;
					else if (al == C1GaugeAlignment.In)
						x = R - sz.Height;
					else
						x = R + oy;

					if (al2 == C1GaugeAlignment.Out)
						y = reverse ? 0 : -sz.Width;
					else if (al2 == C1GaugeAlignment.In)
						y = reverse ? -sz.Width : 0;

					// T is subtracted here and added in the other branch, because the flipped
					// frame's x axis points the opposite way.
					y -= T;

				} else {

					if (al == C1GaugeAlignment.Out)
						x = -R - sz.Height;
					else if (al == C1GaugeAlignment.In)
						x = -R;
					else
						x = -R + oy;

					if (al2 == C1GaugeAlignment.Out)
						y = reverse ? -sz.Width : 0;
					else if (al2 == C1GaugeAlignment.In)
						y = reverse ? 0 : -sz.Width;

					y += T;

				}

				g.TranslateTransform((float)PX, (float)PY);
				g.RotateTransform((float)angle);
				g.DrawString(s, font, brush, (float)y, (float)x);
				g.ResetTransform();

				if (!shadow && IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)PX, (float)PY);
					m.Rotate((float)angle);

					Region region = new Region(new RectangleF((float)y, (float)x, sz.Width, sz.Height));
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);

					region.Dispose();
				}

			} else if (textAngle == 90d || textAngle == 270d) {

				// Text runs along the radius here; x = oy centres it across the radial line.
				x = oy;

				// Rotating by angle+180 points the frame's x axis toward the centre, so y = -R
				// reaches the circle; the flipped case uses the outward direction and +R.
				angle = GaugeUtil.Mod360(angle + 180d);

				// The flip rule matches the tangential branch: with TextAngle 270 the text is
				// turned unless AllowFlip is set and the rotation is strictly between 90 and
				// 270.
				if (textAngle == 90 && AllowFlip && angle > 90 && angle < 270
					|| textAngle == 270 && (!AllowFlip || angle <= 90 || angle >= 270)) {

					angle = GaugeUtil.Mod360(angle - 180);

					// Out starts the text at R and runs it outward; In ends it at R; the default
					// centres it on R.
					if (al == C1GaugeAlignment.Out)
						y = R;
					else if (al == C1GaugeAlignment.In)
						y = R - sz.Width;
					else
						y = R + ox;

					if (al2 == C1GaugeAlignment.Out)
						x = reverse ? -sz.Height : 0;
					else if (al2 == C1GaugeAlignment.In)
						x = reverse ? 0 : -sz.Height;

					x += T;

				} else {
					if (al == C1GaugeAlignment.Out)
						y = -R - sz.Width;
					else if (al == C1GaugeAlignment.In)
						y = -R;
					else
						y = -R + ox;

					if (al2 == C1GaugeAlignment.Out)
						x = reverse ? 0 : -sz.Height;
					else if (al2 == C1GaugeAlignment.In)
						x = reverse ? -sz.Height : 0;

					x -= T;

				}

				g.TranslateTransform((float)PX, (float)PY);
				g.RotateTransform((float)angle);
				g.DrawString(s, font, brush, (float)y, (float)x);
				g.ResetTransform();

				if (!shadow && IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)PX, (float)PY);
					m.Rotate((float)angle);

					Region region = new Region(new RectangleF((float)y, (float)x, sz.Width, sz.Height));
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);

					region.Dispose();
				}

			} else {

				// Any other TextAngle: the text is anchored like the unrotated case, but turned by
				// the radial direction plus 90 plus TextAngle.
				double totalAngle = GaugeUtil.Mod360(angle + textAngle + 90d);

				// With AllowFlip, text that would read upside down turns 180 degrees, e.g. 200
				// becomes 20. In and Out are swapped so the text stays on the same side of the
				// anchor.
				if (AllowFlip && totalAngle > 90 && totalAngle < 270) {

					totalAngle = GaugeUtil.Mod360(totalAngle + 180);

					if (al == C1GaugeAlignment.Out)
						al = C1GaugeAlignment.In;
					else if (al == C1GaugeAlignment.In)
						al = C1GaugeAlignment.Out;

					if (al2 == C1GaugeAlignment.Out)
						al2 = C1GaugeAlignment.In;
					else if (al2 == C1GaugeAlignment.In)
						al2 = C1GaugeAlignment.Out;
				}

				angle *= GaugeUtil.DegToRad;

				if (T != 0) {
					angle += Math.Atan2(T, R);
					R = Math.Sqrt(R * R + T * T);
				}

				x = Math.Cos(angle) * R + PX;
				y = Math.Sin(angle) * R + PY;

				if (al2 == C1GaugeAlignment.Out)
					ox = reverse ? -sz.Width : 0;
				else if (al2 == C1GaugeAlignment.In)
					ox = reverse ? 0 : -sz.Width;

				if (al == C1GaugeAlignment.Out)
					oy = -sz.Height;
				else if (al == C1GaugeAlignment.In)
					oy = 0;

				g.TranslateTransform((float)x, (float)y);
				g.RotateTransform((float)totalAngle);
				g.DrawString(s, font, brush, ox, oy);
				g.ResetTransform();

				if (!shadow && IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)x, (float)y);
					m.Rotate((float)totalAngle);

					Region region = new Region(new RectangleF(ox, oy, sz.Width, sz.Height));
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);

					region.Dispose();
				}
			}

			// Every drawing path above creates a brush, so it is released here; the font is
			// released only if this method created it.
			brush.Dispose();

			if (!double.IsNaN(size))
				font.Dispose();
		}

		/// <summary>
		/// Follows the radial path up to the choice of font and brush, then places the label at an
		/// axis position and a cross-axis distance. Inverted axes flip offsets and anchoring.
		/// </summary>
		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot) {

			double alpha = Value;
			if (PointerIndex >= 0 && double.IsNaN(alpha))
				alpha = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);

			if (SequenceNo >= 0 && !double.IsNaN(alpha)
				&& !CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), alpha))
				return;

			double fv;

			string s = Text;

			if (double.IsNaN(alpha))
				fv = alpha;
			else {
				fv = alpha * ValueFactor + ValueOffset;
				if (s.Length == 0) {
					string format = Format;
					if (format.Length == 0) format = GaugeConst.Label_DefaultFormat;
					s = fv.ToString(format, CultureInfo.CurrentCulture);
				}
			}

			FormatLabelEventArgs e = new FormatLabelEventArgs(this);
			e.Update(alpha, fv, s);
			Owner.RaiseFormatLabel(e);
			s = e.Text;

			if (s.Length == 0)
				return;

			double position = Position;
			// A Position fraction maps onto the axis, e.g. 0.5 with AxisLength 200 and AxisStart
			// 10 gives 110. A value uses its ValueToAlpha fraction instead, and OffPosition is
			// used when there is neither.
			if (!double.IsNaN(position))
				position = position * lgi.AxisLength + lgi.AxisStart;
			else if (!double.IsNaN(alpha))
				position = Owner.ValueToAlpha(alpha) * lgi.AxisLength + lgi.AxisStart;
			else {
				position = lgi.OffPosition;
				if (double.IsNaN(position)) return;
			}

			// The orthogonal offset moves the label along the axis; its sign is flipped for an
			// inverted X axis.
			double D = OrthogonalOffset * lgi.Kabs;

			bool xInverted = false, yInverted = false;
			if (lgi.XAxisInverted) {
				D = -D;
				xInverted = true;
			}

			position += D;

			CommonFont cf = GetCommonFont();
			Color c;
			double size;
			Font font;

			if (cf != null) {
				c = cf.Color;
				size = cf.FontSize;
				font = cf.Font;
			} else {
				c = Color;
				size = FontSize;
				font = Font;
			}

			if (font == null)
				font = Owner.GaugeContainer.Font;

			// Same as the radial path, but scaled with lgi.Kabs.
			if (!double.IsNaN(size))
				font = new Font(font.FontFamily, (float)(size * lgi.Kabs), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);

			if (font.Size < 0.1f) {
				if (!double.IsNaN(size))
					font.Dispose();
				return;
			}

			SolidBrush brush = null;
			if (shadow)
				brush = new SolidBrush(Shadow.ColorInt);
			else {
				// Same value-color lookup and blend as the radial path.
				if (!double.IsNaN(alpha)) {
					ValueColorCollection vcs;
					C1GaugeValueColorFalloff falloff = GetInnerValueColors(out vcs);
					System.Collections.Generic.List<C1GaugeValueColor> l = vcs.GetItemList(this);

					if (l.Count > 0) {
						int i = 0;
						C1GaugeValueColor vc1 = l[0], vc2 = vc1;

						ColorData cd1 = new ColorData(vc1.ColorIntFore, 0);
						ColorData cd2 = cd1;

						double v1 = 0;

						if (alpha >= vc2.InnerValue) {
							do {
								i++;
								vc1 = vc2;
								cd1 = cd2;

								if (i >= l.Count) break;
								vc2 = l[i];
								cd2 = new ColorData(vc2.ColorIntFore, 0);
							} while (alpha >= vc2.InnerValue);

							v1 = vc2.InnerValue - vc1.InnerValue;
							if (v1 != 0) v1 = (double)1 / v1;
						}

						if (falloff == C1GaugeValueColorFalloff.None || v1 == 0)
							brush = new SolidBrush(vc1.ColorIntFore);
						else {
							i = cd1.BlendRich((float)((alpha - vc1.InnerValue) * v1), cd2, falloff);
							brush = new SolidBrush(Color.FromArgb(i));
						}
					}
				}
				if (brush == null) {
					if (c.IsEmpty)
						c = Owner.GaugeContainer.ForeColor;
					brush = new SolidBrush(c);
				}
			}

			double textAngle = GaugeUtil.Mod360(TextAngle);

			// Cross-axis coordinate: AlignmentOffset, negated on an inverted Y axis, plus the
			// scaled Location and the gauge base.
			double value = AlignmentOffset;
			if (lgi.YAxisInverted) {
				value = -value;
				yInverted = true;
			}

			value += Location * lgi.K + lgi.Base;

			C1GaugeAlignment al = Alignment, al2 = OrthogonalAlignment;

			double xOffset = 0, yOffset = 0;

			if (shadow) {
				xOffset = Shadow.OffsetXInt;
				yOffset = Shadow.OffsetYInt;
			}

			double x, y;
			// The names are swapped against the screen: fx is built from y and fy from x, so on a
			// vertical gauge the axis position ends up as the vertical screen coordinate.
			if (lgi.IsVertical) {
				x = position;
				y = value;
			} else {
				y = position;
				x = value;
			}

			SizeF sz = g.MeasureString(s, font);
			float ox = -sz.Width * 0.5f, oy = -sz.Height * 0.5f;

			// For 0 and 180 the anchor point moves by half the text size, and the centred ox/oy
			// stay. This lets the 180-degree turn about the anchor keep the same placement.
			if (textAngle == 0d || textAngle == 180d) {

				if (lgi.IsVertical) {
					if (al2 == C1GaugeAlignment.Out)
						x = (xInverted ? x + oy : x - oy);
					else if (al2 == C1GaugeAlignment.In)
						x = (xInverted ? x - oy : x + oy);

					if (al == C1GaugeAlignment.Out)
						y = (yInverted ? y + ox : y - ox);
					else if (al == C1GaugeAlignment.In)
						y = (yInverted ? y - ox : y + ox);
				} else {
					if (al2 == C1GaugeAlignment.Out)
						y = (xInverted ? y + ox : y - ox);
					else if (al2 == C1GaugeAlignment.In)
						y = (xInverted ? y - ox : y + ox);

					if (al == C1GaugeAlignment.Out)
						x = (yInverted ? x + oy : x - oy);
					else if (al == C1GaugeAlignment.In)
						x = (yInverted ? x - oy : x + oy);
				}

				// Shadow offsets are added here while swapping the names back into screen x and y.
				float fx = (float)(xOffset + y), fy = (float)(yOffset + x);

				if (textAngle == 0d)
					g.DrawString(s, font, brush, fx + ox, fy + oy);
				else {
					g.TranslateTransform(fx, fy);
					// The text is centred on the anchor, so turning 180 degrees about it flips the
					// text in place.
					g.RotateTransform(180f);
					g.DrawString(s, font, brush, ox, oy);
					g.ResetTransform();
				}

				if (!shadow && IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate(fx, fy);
					m.Rotate((float)textAngle);

					Region region = new Region(new RectangleF(ox, oy, sz.Width, sz.Height));
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);

					region.Dispose();
				}
			} else {
				// At 90 and 270 the text's width and height trade axes, so ox and oy swap roles in
				// these adjustments.
				if (textAngle == 90d || textAngle == 270d) {
					if (lgi.IsVertical) {
						if (al2 == C1GaugeAlignment.Out)
							x = (xInverted ? x + ox : x - ox);
						else if (al2 == C1GaugeAlignment.In)
							x = (xInverted ? x - ox : x + ox);

						if (al == C1GaugeAlignment.Out)
							y = (yInverted ? y + oy : y - oy);
						else if (al == C1GaugeAlignment.In)
							y = (yInverted ? y - oy : y + oy);
					} else {
						if (al2 == C1GaugeAlignment.Out)
							y = (xInverted ? y + oy : y - oy);
						else if (al2 == C1GaugeAlignment.In)
							y = (xInverted ? y - oy : y + oy);

						if (al == C1GaugeAlignment.Out)
							x = (yInverted ? x + ox : x - ox);
						else if (al == C1GaugeAlignment.In)
							x = (yInverted ? x - ox : x + ox);
					}
				} else {
					// At other angles the anchor stays put, and ox/oy choose which corner of the
					// text rectangle lies on it before rotation.
					if (lgi.IsVertical) {
						if (al2 == C1GaugeAlignment.Out)
							oy = (xInverted ? -sz.Height : 0);
						else if (al2 == C1GaugeAlignment.In)
							oy = (xInverted ? 0 : -sz.Height);

						if (al == C1GaugeAlignment.Out)
							ox = (yInverted ? -sz.Width : 0);
						else if (al == C1GaugeAlignment.In)
							ox = (yInverted ? 0 : -sz.Width);
					} else {
						if (al2 == C1GaugeAlignment.Out)
							ox = (xInverted ? -sz.Width : 0);
						else if (al2 == C1GaugeAlignment.In)
							ox = (xInverted ? 0 : -sz.Width);

						if (al == C1GaugeAlignment.Out)
							oy = (yInverted ? -sz.Height : 0);
						else if (al == C1GaugeAlignment.In)
							oy = (yInverted ? 0 : -sz.Height);
					}
				}

				float fx = (float)(xOffset + y), fy =  (float)(yOffset + x);

				g.TranslateTransform(fx, fy);
				g.RotateTransform((float)textAngle);
				g.DrawString(s, font, brush, ox, oy);
				g.ResetTransform();

				if (!shadow && IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate(fx, fy);
					m.Rotate((float)textAngle);

					Region region = new Region(new RectangleF(ox, oy, sz.Width, sz.Height));
					region.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(region);

					region.Dispose();
				}
			}

			brush.Dispose();

			if (!double.IsNaN(size))
				font.Dispose();
		}

		/// <summary>
		/// Looks in the owner's CommonFonts first, then in the container's. It returns null when
		/// the name is empty or found in neither, and rendering then uses the label's own settings.
		/// </summary>
		private CommonFont GetCommonFont() {
			CommonFont cf = null;
			string name = CommonFontName;
			if (name.Length > 0) {
				cf = Owner.CommonFonts[name];
				if (cf == null)
					cf = Owner.GaugeContainer.CommonFonts[name];
			}
			return cf;
		}
		#endregion
	}
}
