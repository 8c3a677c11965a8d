/*
 * Abstract base for report fields that show text. It holds alignment, foreground color, angle,
 * word wrap, font, line spacing, writing mode and text fit mode. Each setter that changes one of
 * these calls ResetStyle before OnPropertyChanged. BuildStyleKey copies the values into a
 * TextStyleKeyBase, which fills a document Style and compares by value through Equals and
 * GetHashCode. The generic PropsTable registers persistence for these properties for every
 * subclass. The font is a FontHolder whose parent becomes the report's font once the field is
 * attached to a report.
 */
using BELVIVAN.Core;
using BELVIVAN.Report.Legacy;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.ScriptEngine;
using System.Windows.Media;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report
{
	/// <summary>
	/// <para>Represents an base class for text fields of a report. </para>
	/// </summary>
	public abstract class TextFieldBase : FieldBase
	{
		/// <summary>
		/// Serves both as the initial color set in the constructor and as the default passed to the
		/// writer, so black is left out of the output.
		/// </summary>
		internal static readonly Color c_DefForeColor = ColorEx.Black;
		
		/// <summary>
		/// Word wrap is kept as a bit in the inherited _flags field rather than in a field of its
		/// own.
		/// </summary>
		const int c_flgWordWrap = 0x02;
		const int c_flgMax = 0x04;

		internal const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
		const string c_DefForeColorStr = "Black";
		const float c_DefTextAngle = 0;
		const bool c_DefWordWrap = true;
		const double c_DefLineSpacing = 100;
		const WritingMode c_DefWritingMode = WritingMode.LeftToRight;
		const TextFitMode c_DefTextFitMode = TextFitMode.None;

		internal FieldAlignEnum _align = c_DefAlign;
		internal Color _foreColor;
		float _textAngle;
		double _lineSpacing = c_DefLineSpacing;
		FontHolder _font;
		WritingMode _writingMode;
		TextFitMode _textFitMode;

		/// <summary>
		/// Initializes a new instance of <see cref="TextFieldBase"/>.
		/// </summary>
		public TextFieldBase()
		{
			// Setting the bit here matches c_DefWordWrap, so a new field wraps by default and the
			// writer omits the flag.
			SetFlag(c_flgWordWrap, true);
			_foreColor = c_DefForeColor;
			_font = new FontHolder(null);
			// Subscribing lets edits to the font's own properties reset the cached style and
			// notify listeners, just as replacing the font does.
			_font.PropertyChanged += FontChanged;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		public void ResetFont()
		{
			_font.Reset();
		}

		/// <summary>
		/// The ForeColor setter calls this only after its equality check. AssignFrom writes
		/// _foreColor directly and bypasses it.
		/// </summary>
		internal virtual void SetForeColor(Color value)
		{
			_foreColor = value;
			ResetStyle();
			OnPropertyChanged();
		}

		internal virtual void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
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
		/// The cast assumes sk is a TextStyleKeyBase and throws otherwise. This method leaves
		/// HorzAlign and VertAlign untouched.
		/// </summary>
		internal override void BuildStyleKey(StyleKey sk)
		{
			base.BuildStyleKey(sk);
			var st = (TextStyleKeyBase)sk;
			st.TextAngle = TextAngle;
			st.LineSpacing = LineSpacing;
			st.WordWrap = WordWrap;
			st.WritingMode = WritingMode;
			st.TextFitMode = _textFitMode;
		}

		/// <summary>
		/// <para>Gets the report that owns the field.</para>
		/// </summary>
		public override FlexReport ParentReport
		{
			get { return base.ParentReport; }
			internal set
			{
				base.ParentReport = value;
				// Attaching the field makes its font inherit from the report's font; detaching
				// with null clears that parent.
				_font.Parent = value == null ? null : value.Font;
			}
		}

		internal class TextStyleKeyBase : StyleKey
		{
			public AlignHorzEnum HorzAlign;
			public AlignVertEnum VertAlign;
			public float TextAngle;
			public double LineSpacing;
			public bool WordWrap;
			public WritingMode WritingMode;
			public TextFitMode TextFitMode;

			public override void BuildStyle(Document.Style style)
			{
				base.BuildStyle(style);
				style.TextAlignHorz = HorzAlign;
				style.TextAlignVert = VertAlign;
				style.WritingMode = WritingMode;
				style.WordWrap = WordWrap;
				// Line spacing is stored as a double but narrowed to float for the document style.
				style.LineSpacing = (float)LineSpacing;
				style.TextAngle = TextAngle;
				style.TextFitMode = TextFitMode;
			}

			public override bool Equals(object obj)
			{
				var other = obj as TextStyleKeyBase;
				if (other == null)
					return false;
				// Two keys are equal only when the base parts and every text setting match, so
				// fields whose settings differ never share a key.
				return base.Equals(obj) && HorzAlign == other.HorzAlign && VertAlign == other.VertAlign && TextAngle == other.TextAngle && LineSpacing == other.LineSpacing && WordWrap == other.WordWrap && WritingMode == other.WritingMode && TextFitMode == other.TextFitMode;
			}

            public override int GetHashCode()
            {
                // Angle and spacing are truncated to int before the XOR. For example, angles of
                // 45.2 and 45.7 both contribute 45 and collide, while Equals still tells them
                // apart.
                return base.GetHashCode() ^ (int)HorzAlign ^ (int)VertAlign ^ (int)TextAngle ^ (int)LineSpacing ^ (WordWrap ? 1 : 0) ^ (int)WritingMode ^ (int)TextFitMode;
            }
		}

		/// <summary>
		/// <para>Gets or sets writing mode</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(WritingMode.LeftToRight)]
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
		/// <para>Gets or sets align</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(FieldAlignEnum.General)]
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
		/// <para>Gets or sets foreground color</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Color), c_DefForeColorStr)]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (_foreColor == value)
					return;
				SetForeColor(value);
			}
		}

		/// <summary>
		/// <para>Gets or sets text angle</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefTextAngle)]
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
		/// <para>Gets or sets word wrap</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefWordWrap)]
		public bool WordWrap
		{
			// The value is read from the flag bit, so it follows whatever _flags holds, including
			// after deserialization.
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
		/// <para>Gets or sets font</para>
		/// </summary>
		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// The holder is updated in place rather than replaced, which keeps the FontChanged
				// subscription and the parent link. When AssignFrom reports no change, nothing is
				// raised.
				if (!_font.AssignFrom(value))
					return;
				FontChanged(_font, new System.ComponentModel.PropertyChangedEventArgs("Font"));
			}
		}

		/// <summary>
		/// <para>Gets or sets line spacing</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefLineSpacing)]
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
		/// <para>Gets or sets text fit mode</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(TextFitMode.None)]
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
		
		/// <summary>
		/// Assign properties from another instance.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// The copied fields are assigned directly, with no ResetStyle and no change
			// notifications, and only when the source is a TextFieldBase. The font is copied into
			// the existing holder.
			base.AssignFrom(source, assignName);
			var tb = source as TextFieldBase;
			if (tb != null)
			{
				_align = tb._align;
				_foreColor = tb._foreColor;
				_textAngle = tb._textAngle;
				_lineSpacing = tb._lineSpacing;
				_writingMode = tb._writingMode;
				_textFitMode = tb._textFitMode;
				_font.AssignFrom(tb._font);
			}
		}

		/// <summary>
		/// Being generic over T lets each subclass's table inherit these registrations and add its
		/// own. Writers receive the default value so that unchanged settings can be omitted.
		/// </summary>
		internal class PropsTable<T> : FieldBase.PropsTable<T> where T : TextFieldBase
		{
			const string c_Align = "Align";
			const string c_ForeColor = "ForeColor";
			const string c_TextAngle = "TextAngle";
			const string c_WordWrap = "WordWrap";
			const string c_Font = "Font";
			const string c_LineSpacing = "LineSpacing";
			const string c_WritingMode = "WritingMode";
			const string c_TextFitMode = "TextFitMode";

			public PropsTable()
			{
				RegisterProp(c_Align, delegate(C1WriterBase w, T o) { w.WriteEnum(c_Align, o._align, c_DefAlign); }, delegate(C1ReaderBase r, T o) { o._align = r.ReadEnum<FieldAlignEnum>(); });
				RegisterProp(c_ForeColor, delegate(C1WriterBase w, T o) { w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor); }, delegate(C1ReaderBase r, T o) { o._foreColor = r.ReadColor(); });
				RegisterProp(c_TextAngle, delegate(C1WriterBase w, T o) { w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle); }, delegate(C1ReaderBase r, T o) { o._textAngle = r.ReadFloat(); });
				// Word wrap is written and read as a single bit of _flags; the reader updates the
				// field through a ref.
				RegisterProp(c_WordWrap, delegate(C1WriterBase w, T o) { w.WriteFlag(c_WordWrap, o._flags, c_flgWordWrap, c_DefWordWrap); }, delegate(C1ReaderBase r, T o) { r.ReadFlag(ref o._flags, c_flgWordWrap); });
				// The font is written only when ShouldSerializeFont allows it, and is read into
				// the existing holder so its subscription and parent remain.
				RegisterProp(c_Font, delegate(C1WriterBase w, T o) { if (o.ShouldSerializeFont()) { C1WriterReaderExt.WriteFont(w, c_Font, o._font); } }, delegate(C1ReaderBase r, T o) { C1WriterReaderExt.ReadFont(r, o._font); });
				RegisterProp(c_LineSpacing, delegate(C1WriterBase w, T o) { w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing); }, delegate(C1ReaderBase r, T o) { o._lineSpacing = r.ReadDouble(); });
				RegisterProp(c_WritingMode, delegate(C1WriterBase w, T o) { w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode); }, delegate(C1ReaderBase r, T o) { o._writingMode = r.ReadEnum<WritingMode>(); });
				RegisterProp(c_TextFitMode, delegate(C1WriterBase w, T o) { w.WriteEnum(c_TextFitMode, o._textFitMode, c_DefTextFitMode); }, delegate(C1ReaderBase r, T o) { o._textFitMode = r.ReadEnum<TextFitMode>(); });
			}
		}
	}
}
