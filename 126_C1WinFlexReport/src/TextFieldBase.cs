using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.Interop;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.FlexReport.Serialization;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Base class for fields displaying text.
	/// </summary>
	/// <remarks>
	/// <para>This class implements most of the properties and methods shared by the
	/// <see cref="TextField"/> and <see cref="RichTextField"/> classes.</para>
	/// </remarks>
	public abstract class TextFieldBase : FieldBase
	{
		#region Locals

		/// <summary>
		/// Default text color. The ForeColor serializer writes the color only when it differs from
		/// this value, and c_DefForeColorStr must name the same color for the designer default to
		/// match.
		/// </summary>
		internal static readonly System.Drawing.Color c_DefForeColor = C1Colors.Black;

		/// <summary>
		/// Bit in the inherited _flags word that holds WordWrap. It must not collide with bits used
		/// by FieldBase or by derived classes.
		/// </summary>
		private const int c_flgWordWrap = 0x2;
		/// <summary>
		/// First flag bit free for derived classes. c_flgWordWrap (0x2) lies below it.
		/// </summary>
		private const int c_flgMax = 4;

		internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
		private const string c_DefForeColorStr = "Black";
		private const float c_DefTextAngle = 0f;
		private const bool c_DefWordWrap = true;
		/// <summary>
		/// Line spacing in percent, so 100 means normal spacing and 150 means one and a half lines.
		/// </summary>
		private const double c_DefLineSpacing = 100;
		private const WritingMode c_DefWritingMode = WritingMode.LeftRightTopBottom;
		private const TextFitMode c_DefTextFitMode = TextFitMode.Default;

		internal FieldAlignEnum _align = c_DefAlign;
		internal Color _foreColor;
		private FontHolder _font;
		private float _textAngle;
		private double _lineSpacing = c_DefLineSpacing;
		private WritingMode _writingMode = c_DefWritingMode;
		private TextFitMode _textFitMode = c_DefTextFitMode;

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <b>TextFieldBase</b>.
		/// </summary>
		public TextFieldBase()
		{
			// WordWrap lives in _flags rather than in its own field, so its default is set here
			// and not by a field initializer.
			SetFlag(c_flgWordWrap, c_DefWordWrap);
			_foreColor = c_DefForeColor;
			// The font starts with no parent. ParentReport attaches it to the report font later,
			// so that unset font attributes can be inherited.
			_font = new FontHolder(null);
			// Edits made through the Font holder, such as changing its size, reach this field only
			// through this subscription. That keeps the cached style and property-change
			// notification in sync.
			_font.PropertyChanged += new PropertyChangedEventHandler(FontChanged);
		}

		#endregion

		#region SerializationProperties

		/// <summary>
		/// A table of serializable properties for this class.
		/// Do not use or modify this property.
		/// </summary>
		internal class PropsTable<T> : FieldBase.PropsTable<T>
			where T : TextFieldBase
		{
			/// <summary>
			/// These strings are the persisted property names. Renaming one breaks loading of
			/// reports saved earlier.
			/// </summary>
			private const string
				c_Align = "Align",
				c_ForeColor = "ForeColor",
				c_TextAngle = "TextAngle",
				c_WordWrap = "WordWrap",
				c_Font = "Font",
				c_LineSpacing = "LineSpacing",
				c_WritingMode = "WritingMode",
				c_TextFitMode = "TextFitMode";

			public PropsTable()
			{
				RegisterProp(c_Align,
					(C1WriterBase w, T o) => w.WriteEnum(c_Align, o._align, c_DefAlign),
					(C1ReaderBase r, T o) => o._align = r.ReadEnum<FieldAlignEnum>());
				RegisterProp(c_ForeColor,
					(C1WriterBase w, T o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor),
					(C1ReaderBase r, T o) => o._foreColor = r.ReadColor());
				RegisterProp(c_TextAngle,
					(C1WriterBase w, T o) => w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle),
					(C1ReaderBase r, T o) => o._textAngle = r.ReadFloat());
				// WordWrap is persisted as a single bit of _flags. Reading it updates only that
				// bit and leaves the other flags untouched.
				RegisterProp(c_WordWrap,
					(C1WriterBase w, T o) => w.WriteFlag(c_WordWrap, o._flags, c_flgWordWrap, c_DefWordWrap),
					(C1ReaderBase r, T o) => r.ReadFlag(ref o._flags, c_flgWordWrap));
				RegisterProp(c_Font,
					(C1WriterBase w, T o) =>
					{
						// The font is written only when its holder reports that it needs
						// serializing, for example when it is not inherited unchanged from the
						// report. Otherwise the entry is omitted and the report font applies.
						if (o.ShouldSerializeFont())
							w.WriteFont(c_Font, o._font);
					},
					(C1ReaderBase r, T o) => r.ReadFont(o._font));
				RegisterProp(c_LineSpacing,
					(C1WriterBase w, T o) => w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing),
					(C1ReaderBase r, T o) => o._lineSpacing = r.ReadDouble());
				RegisterProp(c_WritingMode,
					(C1WriterBase w, T o) => w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode),
					(C1ReaderBase r, T o) => o._writingMode = r.ReadEnum<WritingMode>());
				RegisterProp(c_TextFitMode,
					(C1WriterBase w, T o) => w.WriteEnum(c_TextFitMode, o._textFitMode, c_DefTextFitMode),
					(C1ReaderBase r, T o) => o._textFitMode = r.ReadEnum<TextFitMode>());
			}
		}

		/// <summary>
		/// Returns true if the serializer should serialize the <see cref="Font"/> property.
		/// Used by Visual Studio.
		/// </summary>
		/// <returns>True if the serializer should keep this property.</returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private Boolean ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		/// <summary>
		/// Resets the <see cref="Font"/> property to its default value.
		/// Used by Visual Studio.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		public void ResetFont()
		{
			_font.Reset();
		}

		#endregion

		#region Internals

		/// <summary>
		/// Every change that affects appearance must call ResetStyle so the cached render style is
		/// rebuilt. OnPropertyChanged then notifies listeners.
		/// </summary>
		internal virtual void SetForeColor(Color value)
		{
			_foreColor = value;
			ResetStyle();
			OnPropertyChanged();
		}

		/// <summary>
		/// Handler for changes inside the FontHolder. The Font setter also calls it directly after
		/// a successful assign.
		/// </summary>
		internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		/// <summary>
		/// Performs field type specific processing after the field has been rendered.
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();
		}

		/// <summary>
		/// Clears the current state, and performs actions necessary before the next render.
		/// </summary>
		internal override void ResetState()
		{
			base.ResetState();
		}

		/// <summary>
		/// Fills in the style key fields with style information from this field.
		/// </summary>
		/// <param name="sk">The supplied style key.</param>
		internal override void BuildStyleKey(FieldBase.StyleKey sk)
		{
			base.BuildStyleKey(sk);

			// The cast assumes that derived fields create a TextStyleKeyBase or a subclass of it.
			// Any other key type throws here.
			TextStyleKeyBase textSk = (TextStyleKeyBase)sk;

			// prepare style key
			textSk.TextAngle = TextAngle;
			// HorzAlign and VertAlign are not set here, so derived classes must fill them from
			// Align.
			textSk.LineSpacing = LineSpacing;
			textSk.WordWrap = WordWrap;
			textSk.WritingMode = WritingMode;
			// Every value copied into the key must also take part in Equals and GetHashCode.
			// Otherwise fields with different settings would share one cached style.
			textSk.TextFitMode = _textFitMode;
		}

		/// <summary>
		/// Style key for <see cref="TextFieldBase"/>.
		/// </summary>
		internal class TextStyleKeyBase : FieldBase.StyleKey
		{
			public AlignHorzEnum HorzAlign;
			public AlignVertEnum VertAlign;
			public float TextAngle;
			public double LineSpacing;
			public bool WordWrap;
			public WritingMode WritingMode;
			public TextFitMode TextFitMode;

			/// <summary>
			/// Called internally by <see cref="BuildStyle"/>.
			/// Provides type-specific processing of the style.
			/// </summary>
			/// <param name="style">The C1Document style.</param>
			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);

				// prepare style
				style.TextAlignHorz = HorzAlign;
				style.TextAlignVert = VertAlign;
				style.WritingMode = WritingMode;
				style.WordWrap = WordWrap;
				// The style holds line spacing as a float, so the double value is narrowed here.
				style.LineSpacing = (float)LineSpacing;
				style.TextAngle = TextAngle;
				style.TextFitMode = TextFitMode;
			}

			/// <summary>
			/// Determines whether the specified object is equal to the current object.
			/// </summary>
			/// <param name="obj">The object to compare with the current object. </param>
			/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
			public override bool Equals(object obj)
			{
				TextStyleKeyBase sk = obj as TextStyleKeyBase;
				if (sk == null) return false;
				return
					base.Equals(obj) &&
					HorzAlign == sk.HorzAlign &&
					VertAlign == sk.VertAlign &&
					TextAngle == sk.TextAngle &&
					LineSpacing == sk.LineSpacing &&
					WordWrap == sk.WordWrap &&
					WritingMode == sk.WritingMode &&
					TextFitMode == sk.TextFitMode;
			}

			/// <summary>
			/// Computes the HashCode for this object.
			/// Used internally for caching of styles.
			/// </summary>
			/// <returns>The computed hashcode.</returns>
			public override int GetHashCode()
			{
				// Angle and line spacing are truncated to int for hashing, so 45.2 and 45.7 hash
				// alike. Equals still tells them apart, and keys that are equal always hash the
				// same.
				return base.GetHashCode() ^
					(int)HorzAlign ^
					(int)VertAlign ^
					(int)TextAngle ^
					(int)LineSpacing ^
					(WordWrap ? 1 : 0) ^
					(int)WritingMode ^
					(int)TextFitMode;
			}
		}
		#endregion

		#region Properties
		public override C1FlexReport ParentReport
		{
			get
			{
				return base.ParentReport;
			}
			internal set
			{
				base.ParentReport = value;
				// these are to keep font style inheritance up-to-date
				// when fields are created and added to the report
				_font.Parent = value == null ? null : value.Font;
			}
		}

		/// <summary>
		/// Determines whether the text is written vertically or horizontally.
		/// </summary>
		/// <remarks>
		/// <para>Use the <see cref="WritingMode"/> property to display vertically written text.
		/// Vertical writing is typical in Japan; in certain contexts, it may
		/// also be chosen in Europe, for example, for vertically written Latin script.
		/// You should use this property only when the script of the text has custom
		/// properties for vertical writing direction. A renderer might not consider script of the string or its locale when executing of vertical writing.</para>
		/// </remarks>
		[DefaultValue(c_DefWritingMode)]
		[C1Category("Layout")]
		[C1Description("TextFieldBase.WritingMode", "The text writing mode.")]
		public WritingMode WritingMode
		{
			get { return _writingMode; }
			set
			{
				if (_writingMode == value)
					return;
				_writingMode = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines how text is aligned within the field.
		/// </summary>
		[DefaultValue(c_DefAlign)]
		[C1Category("Appearance")]
		[C1Description("TextFieldBase.Align", "Determines how text is aligned within the field.")]
		public FieldAlignEnum Align
		{
			get { return _align; }
			set
			{
				if (_align == value)
					return;
				_align = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The text color.
		/// </summary>
		[DefaultValue(typeof(Color), c_DefForeColorStr)]
		[C1Category("Appearance")]
		[C1Description("TextFieldBase.ForeColor", "The text color.")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				// The early exit keeps an unchanged value from raising a change notification.
				// SetForeColor itself does not compare, so derived overrides always see real
				// changes.
				if (_foreColor == value)
					return;
				SetForeColor(value);
			}
		}

		/// <summary>
		/// Determines the angle (in degrees) that the text appears to be rotated.
		/// </summary>
		/// <remarks>
		/// <para>Increasing values of angle specify counterclockwise rotation.
		/// For example, setting the <see cref="TextAngle"/> property to 90 will turn every
		/// line of text on its side, with the upper edge on the left.</para>
		/// </remarks>
		[DefaultValue(c_DefTextAngle)]
		[C1Category("Appearance")]
		[C1Description("TextFieldBase.TextAngle", "The text rotation angle.")]
		public float TextAngle
		{
			get { return _textAngle; }
			set
			{
				if (_textAngle == value)
					return;
				_textAngle = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether automatic word wrapping is on.
		/// </summary>
		[DefaultValue(c_DefWordWrap)]
		[C1Category("Appearance")]
		[C1Description("TextFieldBase.WordWrap", "Indicates whether automatic word wrapping is on.")]
		public Boolean WordWrap
		{
			get { return GetFlag(c_flgWordWrap); }
			set
			{
				if (WordWrap == value)
					return;
				SetFlag(c_flgWordWrap, value);
				ResetStyle();
				OnPropertyChanged(); 
			}
		}

		/// <summary>
		/// The text font.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("TextFieldBase.Font", "The text font.")]
		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// AssignFrom copies into the existing holder and returns false when nothing
				// changed. In that case no notification is raised.
				if (!_font.AssignFrom(value))
					return;
				// notify that font changed (also triggers property change)
				FontChanged(_font, new PropertyChangedEventArgs("Font"));
			}
		}

		/// <summary>
		/// Determines the space between lines, in percent.
		/// </summary>
		/// <remarks>
		/// <para>Default corresponds to normal spacing of the line.</para>
		/// </remarks>
		[DefaultValue(c_DefLineSpacing)]
		[C1Category("Appearance")]
		[C1Description("TextFieldBase.LineSpacing", "The line spacing, in percent. The default (100) corresponds to normal line spacing.")]
		public double LineSpacing
		{
			get { return _lineSpacing; }
			set
			{
				if (_lineSpacing == value)
					return;
				_lineSpacing = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Specifies how text is adjusted to fit in the field's bounds.
		/// </summary>
		/// <remarks>
		/// <para>Use the property value <see cref="TextFitMode.FitWidth"/> to scale the font size to the width of the field's bounds.
		/// Font size of the rendered text will be calculated, and documents the field on multiple lines if the text width doesn't fit in the width of the field.</para>
		/// </remarks>
		[DefaultValue(c_DefTextFitMode)]
		[C1Category("Layout")]
		[C1Description("TextFieldBase.TextFitMode", "Specifies how text is adjusted to fit in the field's bounds.")]
		public TextFitMode TextFitMode
		{
			get { return _textFitMode; }
			set
			{
				if (_textFitMode == value)
					return;
				_textFitMode = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
		#endregion

		#region Implementation of ICloneable
		/// <summary>
		/// Copies from specified source object to this instance of <see cref="TextFieldBase"/>.
		/// </summary>
		/// <param name="source">The source object of <see cref="ReportObject"/> type.</param>
		/// <param name="assignName">Indicates whether assign name or leave the name empty in this instance.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// The base copies shared field state first. The text-specific values below are copied
			// only when the source is also a text field, so a source of another field type leaves
			// them unchanged.
			base.AssignFrom(source, assignName);
			TextFieldBase tfSource = source as TextFieldBase;
			if (tfSource != null)
			{
				// independent props
				_align = tfSource._align;
				_foreColor = tfSource._foreColor;
				_textAngle = tfSource._textAngle;
				_lineSpacing = tfSource._lineSpacing;
				_writingMode = tfSource._writingMode;
				_textFitMode = tfSource._textFitMode;
				// dependent props
				_font.AssignFrom(tfSource._font);
			}
		}
		#endregion ICloneable
	}
}
