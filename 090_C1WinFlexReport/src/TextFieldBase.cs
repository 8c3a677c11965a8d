/*
 * Holds the text appearance shared by report text fields: alignment, color, rotation, word wrap,
 * font, line spacing, writing mode and fit mode. Setters skip unchanged values; otherwise they
 * store the value, call ResetStyle and raise OnPropertyChanged. BuildStyleKey copies these
 * settings into a TextStyleKeyBase, which writes them onto a Style and defines equality and
 * hashing over them. The nested PropsTable pairs a writer and reader per property for
 * serialization, and AssignFrom copies the same values from another text field. The font lives in
 * a FontHolder whose changes pass through FontChanged and whose parent is the owning report's
 * font.
 */
using System;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using System.ComponentModel;
using System.Drawing;
using C1.Win.FlexReport.Serialization;

#pragma warning disable IDE1006

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Provides the base class from which all text fields derive.
	/// </summary>
	public abstract class TextFieldBase : FieldBase
    {
        internal static readonly Color c_DefForeColor = Interop.C1Colors.Black;
        internal Color _foreColor;
        internal FieldAlignEnum _align = c_DefAlign;

        /// <summary>
        /// The WordWrap setting is stored as this bit of the inherited _flags bitmask rather than
        /// in its own field.
        /// </summary>
        private const int c_flgWordWrap = 2;
        private const int c_flgMax = 4;

        internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
        private const string c_DefForeColorStr = "Black";
        private const float c_DefTextAngle = 0f;
        private const bool c_DefWordWrap = true;
        private const double c_DefLineSpacing = 100d;
        /// <summary>
        /// The default is the enum's zero value, which is also what the uninitialized backing field
        /// holds.
        /// </summary>
        private const WritingMode c_DefWritingMode = default(WritingMode);
        private const TextFitMode c_DefTextFitMode = default(TextFitMode);

        private float _textAngle;
        private FontHolder _font;
        private double _lineSpacing = c_DefLineSpacing;
        private WritingMode _writingMode;
        private TextFitMode _textFitMode;

        #region props serialization

        /// <summary>
        /// The nested table registers one write/read pair per text property, keyed by the names
        /// below, on top of the base field's table.
        /// </summary>
        internal class PropsTable<T> : FieldBase.PropsTable<T> where T : TextFieldBase
        {
            private const string c_Align = "Align";
            private const string c_ForeColor = "ForeColor";
            private const string c_TextAngle = "TextAngle";
            private const string c_WordWrap = "WordWrap";
            private const string c_Font = "Font";
            private const string c_LineSpacing = "LineSpacing";
            private const string c_WritingMode = "WritingMode";
            private const string c_TextFitMode = "TextFitMode";

			public PropsTable()
			{
                // The readers assign the backing fields directly, bypassing the public setters, so
                // loading does not call ResetStyle or raise OnPropertyChanged. Each writer
                // receives the matching default constant alongside the current value.
                RegisterProp(c_Align, (w, o) => w.WriteEnum(c_Align, o._align, c_DefAlign), (r, o) => o._align = r.ReadEnum<FieldAlignEnum>());
                RegisterProp(c_ForeColor, (w, o) => w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor), (r, o) => o._foreColor = r.ReadColor());
                RegisterProp(c_TextAngle, (w, o) => w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle), (r, o) => o._textAngle = r.ReadFloat());
                // The reader updates only the word-wrap bit of _flags by reference, leaving the
                // other bits intact.
                RegisterProp(c_WordWrap, (w, o) => w.WriteFlag(c_WordWrap, o._flags, c_flgWordWrap, c_DefWordWrap), (r, o) => r.ReadFlag(ref o._flags, c_flgWordWrap));
                // The font is written only when ShouldSerializeFont returns true. The reader fills
                // the existing holder instead of replacing it, so the PropertyChanged subscription
                // made in the constructor stays attached.
                RegisterProp(c_Font, (w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font); }, (r, o) => r.ReadFont(o._font));
                RegisterProp(c_LineSpacing, (w, o) => w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing), (r, o) => o._lineSpacing = r.ReadDouble());
                RegisterProp(c_WritingMode, (w, o) => w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode), (r, o) => o._writingMode = r.ReadEnum<WritingMode>());
                RegisterProp(c_TextFitMode, (w, o) => w.WriteEnum(c_TextFitMode, o._textFitMode, c_DefTextFitMode), (r, o) => o._textFitMode = r.ReadEnum<TextFitMode>());
            }
        }

        #endregion

        #region ** default constructor

        /// <summary>
        /// Initializes a new instance of the <b>TextFieldBase</b> class.
        /// </summary>
        public TextFieldBase() 
		{
            // This turns word wrap on so the initial value matches c_DefWordWrap.
            SetFlag(c_flgWordWrap, true);
            _foreColor = c_DefForeColor;
            // The holder starts without a parent; the ParentReport setter later links it to the
            // report's Font.
            _font = new FontHolder(null);
            // Subscribing here routes every edit made through the holder to FontChanged.
            _font.PropertyChanged += FontChanged;
		}

        #endregion

        #region ** internals

        /// <summary>
        /// The font's serialize/reset decisions are delegated entirely to the FontHolder.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        public void ResetFont()
        {
            _font.Reset();
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// The ForeColor setter calls this only after its own equality check; this method checks
        /// nothing and always resets the style.
        /// </summary>
        internal virtual void SetForeColor(Color value)
        {
            _foreColor = value;
            ResetStyle();
            OnPropertyChanged();
        }

        /// <summary>
        /// Two callers use this method: the holder's PropertyChanged event and the Font setter
        /// after a successful AssignFrom.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        internal override void AfterRender()
        {
            base.AfterRender();
        }

        internal override void ResetState()
        {
            base.ResetState();
        }

        /// <summary>
        /// The cast succeeds only when sk is a TextStyleKeyBase or a subclass of it; any other key
        /// type throws InvalidCastException. The base class fills its part of the key first.
        /// </summary>
        internal override void BuildStyleKey(StyleKey sk)
        {
            base.BuildStyleKey(sk);
            var stk = (TextStyleKeyBase)(object)sk;
            stk.TextAngle = TextAngle;
            stk.LineSpacing = LineSpacing;
            stk.WordWrap = WordWrap;
            stk.WritingMode = WritingMode;
            stk.TextFitMode = _textFitMode;
        }

        /// <summary>
        /// Two field styles built from equal keys get the same text settings, because BuildStyle
        /// reads only the fields that Equals compares.
        /// </summary>
        internal class TextStyleKeyBase : StyleKey
        {
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public WritingMode WritingMode;
            public TextFitMode TextFitMode;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);

                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.WritingMode = WritingMode;
                style.WordWrap = WordWrap;
                // The line spacing is narrowed from double to float to fit the Style property.
                style.LineSpacing = (float)LineSpacing;
                style.TextAngle = TextAngle;
                style.TextFitMode = TextFitMode;
            }

            /// <summary>
            /// Only another TextStyleKeyBase or a subclass of it can compare equal. The base key
            /// must also match.
            /// </summary>
            public override bool Equals(object obj)
            {
                var t = obj as TextStyleKeyBase;
                if (t == null)
                    return false;
                return base.Equals(obj) &&
                    HorzAlign == t.HorzAlign && VertAlign == t.VertAlign &&
                    TextAngle == t.TextAngle && LineSpacing == t.LineSpacing &&
                    WordWrap == t.WordWrap && WritingMode == t.WritingMode &&
                    TextFitMode == t.TextFitMode;
            }

            public override int GetHashCode()
            {
                // Casting truncates TextAngle and LineSpacing, so 45.7 and 45.2 both hash as 45.
                // Equal keys still hash equally, and Equals separates the fractional values.
                return base.GetHashCode() ^ (int)HorzAlign ^ (int)VertAlign ^ (int)TextAngle
                    ^ (int)LineSpacing ^ (WordWrap ? 1 : 0) ^ (int)WritingMode ^ (int)TextFitMode;
            }
        }

        #endregion

        #region ** public props

        /// <summary>
        /// Gets or sets the <see cref="C1FlexReport"/>, containing the field.
        /// </summary>
        public override C1FlexReport ParentReport 
        {
            get { return base.ParentReport; }
            // The setter keeps the font holder's parent in step with the report: assigning null
            // detaches it, and assigning a report links it to that report's Font.
            internal set 
            {
                base.ParentReport = value;
                _font.Parent = value == null ? null : value.Font;
            }
        }

        /// <summary>
        /// Gets or sets the text writing mode.
        /// </summary>
        /// <remarks>
        /// This property determines how lines and individual glyphs run.
        /// </remarks>
        [DefaultValue(c_DefWritingMode), C1Category("Layout")]
        [C1Description("TextFieldBase.WritingMode", "The text writing mode.")]
        public WritingMode WritingMode
        {
            get { return _writingMode; }
            set
            {
                // An unchanged value returns early, so no style reset or change notification
                // happens.
                if (_writingMode == value)
                    return;
                _writingMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value determining how text is aligned within the field.
        /// </summary>
        [DefaultValue(c_DefAlign), C1Category("Appearance")]
        [C1Description("TextFieldBase.Align", "Determines how text is aligned within the field.")]
        public FieldAlignEnum Align
		{
            get { return _align; }
			set 
			{
                // Assigning the same alignment is a no-op.
                if (_align == value) return;
				_align = value;
                ResetStyle();
                OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefForeColorStr), C1Category("Appearance")]
        [C1Description("TextFieldBase.ForeColor", "The text color.")]
        public Color ForeColor 
		{
            get { return _foreColor; }
			set
			{
                // The equality check lives here because SetForeColor itself does not compare.
                if (_foreColor == value) return;
                SetForeColor(value);
			}
		}

        /// <summary>
        /// Gets or sets the text angle.
        /// </summary>
        /// <remarks>
        /// This property sets the angle to rotate the text, relative to the control.
        /// </remarks>
        [DefaultValue(c_DefTextAngle), C1Category("Appearance")]
        [C1Description("TextFieldBase.TextAngle", "The text rotation angle.")]
        public float TextAngle 
		{
            get { return _textAngle; }
			set 
			{
                // Float equality is exact, so any tiny change counts as a new angle and resets the
                // style.
                if (_textAngle == value) return;
				_textAngle = value;
                ResetStyle();
                OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets or sets a value determining whether the text wraps when it reaches the right edge of the field.
        /// </summary>
        [DefaultValue(c_DefWordWrap), C1Category("Appearance")]
        [C1Description("TextFieldBase.WordWrap", "Indicates whether automatic word wrapping is on.")]
        public bool WordWrap 
		{
            get { return GetFlag(c_flgWordWrap); }
			set 
			{
                // The getter reads the current flag bit, so only a real change flips the bit and
                // notifies.
                if (WordWrap == value) return;
                SetFlag(c_flgWordWrap, value);
                ResetStyle();
                OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets the text <see cref="FontHolder"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("TextFieldBase.Font", "The text font.")]
        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // The value is copied into the existing holder rather than replacing the
                // reference, which keeps the subscription and parent link. When AssignFrom returns
                // false, the method returns without notifying.
                if (!_font.AssignFrom(value))
                    return;
                FontChanged(_font, new PropertyChangedEventArgs("Font"));
            }
        }

        /// <summary>
        /// Gets or sets the line spacing, in percent. The default (100%) corresponds to normal line spacing.
        /// </summary>
        [DefaultValue(c_DefLineSpacing), C1Category("Appearance")]
        [C1Description("TextFieldBase.LineSpacing", "The line spacing, in percent. The default (100) corresponds to normal line spacing.")]
        public double LineSpacing 
		{
            get { return _lineSpacing; }
			set 
			{
                // An unchanged value returns early, so no style reset or change notification
                // happens.
                if (_lineSpacing == value) return;
                _lineSpacing = value;
                ResetStyle();
                OnPropertyChanged();
			}
		}

        /// <summary>
        /// Specifies how text will be adjusted to fit in the field's bounds.
        /// </summary>
        [DefaultValue(c_DefTextFitMode), C1Category("Layout")]
        [C1Description("TextFieldBase.TextFitMode", "Specifies how text is adjusted to fit in the field's bounds.")]
        public TextFitMode TextFitMode
        {
            get { return _textFitMode; }
            set
            {
                // Assigning the same fit mode is a no-op.
                if (_textFitMode == value)
                    return;
                _textFitMode = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        #endregion

        #region ** object model

        /// <summary>
        ///  Assigns properties of one <see cref="ReportObject"/> to another.
        /// </summary>
        /// <param name="source">The <see cref="ReportObject"/> to assign from.</param>
        /// <param name="assignName">Indicates whether name property should be assigned.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base properties are copied first. Text settings are copied only when the source
            // is also a TextFieldBase; any other source leaves them unchanged.
            base.AssignFrom(source, assignName);
            var s = source as TextFieldBase;
            if (s != null)
            {
                // These fields are assigned directly, so this block does not call ResetStyle or
                // OnPropertyChanged.
                _align = s._align;
                _foreColor = s._foreColor;
                _textAngle = s._textAngle;
                _lineSpacing = s._lineSpacing;
                _writingMode = s._writingMode;
                _textFitMode = s._textFitMode;
                // The font is copied into the existing holder, so this field's parent link and
                // subscription are kept.
                _font.AssignFrom(s._font);
            }
        }

        #endregion
    }
}
