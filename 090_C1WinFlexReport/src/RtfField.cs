using System;
using System.Text;
using System.Drawing;

using ComponentModel = System.ComponentModel;
using Runtime = System.Runtime.InteropServices;

using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.Util;
using C1.Win.Document.Util;

namespace C1.Win.FlexReport
{
	/// <summary>Represents RTF field.</summary>
	/// <remarks>
	/// <para>In <see cref="RtfField"/> you can set rich formatted text.</para>
	/// <para>There are several ways to set rich formatted text of <see cref="RtfField"/>.</para>
	/// <para>When <see cref="RtfField.Text"/> is not enclosed in RTF begin/end tags "{\rtf1" and "}" text formatting can be controlled via the following properties:
	/// <see cref="RtfField.Align"/>, <see cref="RtfField.ForeColor"/> and <see cref="RtfField.Font"/>.</para>
	/// <para>If <see cref="RtfField.Text"/> is not enclosed in RTF begin/end tags "{\rtf1" and "}" therich formatted text can be set via script.</para>
	/// <para>For example:</para>
	/// <code>
	/// Report1.Body.Fields("Rtf1").Text = 
	///		"{\rtf1" +
	///		"{\colortbl ;\red255\green0\blue0;\red0\green255\blue0;\red0\green0\blue255;}" &#038;
	///		"{\fonttbl{\f0\fmodern\fprq1\fcharset0 Courier New;}{\f1\froman\fprq1\fcharset0 Bookman Old Style;}}" &#038;
	///		"{\f0{\cf1 Text}{f1{ \f1\cf3 bold}{ \b\cf2 red\cf0 }" &#038; "whatever" &#038;
	///		String(vbCR)+"}";
	/// </code>
	/// </remarks>
	public class RtfField : FieldBase
	{
		internal static readonly Color
			c_DefForeColor				= Interop.C1Colors.Black;
		private const bool
			c_DefDetectUrls				= true;
		internal const FieldAlignEnum
			c_DefAlign					= FieldAlignEnum.General;
		private const string
			c_DefForeColorStr			= "Black";

		private const int
			c_flgDetectUrls				= 2;
		internal const int
			c_flgMax					= 4;

		internal Color
			_foreColor;

		internal FieldAlignEnum
			_align = FieldAlignEnum.General;

		private FontHolder
			_font;
		private ScriptStringValue
			_text;

		/// <summary>Creates instance of <see cref="RtfField"/> object.</summary>
		public RtfField()
		{
			_text = new ScriptStringValue();
			_text.Owner = this;
			// DetectUrls defaults to true, matching c_DefDetectUrls, so the serializer skips
			// writing it unless it was turned off.
			SetFlag(c_flgDetectUrls, true);
			_foreColor = c_DefForeColor;

			_font = new FontHolder(null, null);
			// A change to any font property raises PropertyChanged and also drops the cached
			// style.
			_font.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FontChanged);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetFont()
		{
			_font.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeText()
		{
			return _text.ShouldSerialize(null);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetText()
		{
			_text.Clear();
		}

		internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
			ResetStyle();
		}

		#region per-report static members

		/// <summary>
		/// Text that already passes as valid RTF is returned unchanged, so Font, ForeColor and
		/// Align have no effect on it.
		/// </summary>
		internal static string GetRichTextString(string str, Font font, Color foreColor, FieldAlignEnum align)
		{
			// already RTF text
			if (C1.Win.Document.Util.C1RichText.ValidRtf(str))
				return str;

			using (C1.Win.Document.Util.C1RichText rich_text = BuildRichText(str, font, foreColor, align))
				return rich_text.GetRtf();
		}

		#endregion

		#region internal static members

		internal static string GetRtfCode(string value, bool replace = false)
		{
			System.Text.StringBuilder sbResult = new StringBuilder();

			// Each character is escaped on its own; '\\', '{' and '}' get a leading backslash so
			// they stay literal text instead of RTF control symbols or group braces.
			foreach (char ch in value.ToCharArray())
			{
				if (ch == '\\' ||
					ch == '{' ||
					ch == '}')
					sbResult.Append('\\');
				// With replace off, tab and newline fall through to the control-character branch
				// below and become hex escapes such as \'09 and \'10 rather than \tab or a
				// paragraph mark.
				if (replace && ch == '\t')
				{
					sbResult.Append('\\');
					sbResult.Append("tab".ToCharArray());
					sbResult.Append(' ');
				}
				else if (replace && ch == '\n')
				{
					sbResult.Append('\\');
					sbResult.Append("\'b6".ToCharArray());
				}
				else if (ch < ' ')
				{
					sbResult.Append('\\');
					sbResult.Append('\'');
					// The code is written as two hex digits, as RTF reads it, so a control
					// character of value 31 comes out as \'1f.
					sbResult.Append(((int)ch).ToString("x2"));
				}
				else if (ch == 151)
				{
					sbResult.Append('\\');
					sbResult.Append("emdash".ToCharArray());
					sbResult.Append(' ');
				}
				else if (ch == 150)
				{
					sbResult.Append('\\');
					sbResult.Append("endash".ToCharArray());
					sbResult.Append(' ');
				}
				else if (ch == 149)
				{
					sbResult.Append('\\');
					sbResult.Append("bullet".ToCharArray());
					sbResult.Append(' ');
				}
				else if (ch == 145)
				{
					sbResult.Append('\\');
					sbResult.Append("lquote".ToCharArray());
					sbResult.Append(' ');
				}
				else if (ch == 146)
				{
					sbResult.Append('\\');
					sbResult.Append("rquote".ToCharArray());
					sbResult.Append(' ');
				}
				else if (ch > 127)
				{
					// latin1_accented, or unicode
					if (ch <= 255)
					{
						// Characters up to 255 go through the system default encoding, and each
						// resulting byte becomes a two-digit hex escape, so a single character can
						// yield more than one escape.
						byte[] charBytes = Encoding.Default.GetBytes(new char[] { ch });
						for (int i = 0; i < charBytes.Length; i++)
						{
							sbResult.Append('\\');
							sbResult.Append('\'');
							sbResult.Append(charBytes[i].ToString("x2"));
						}
					}
					else
					{
						sbResult.Append('\\');
						sbResult.Append('u');
						sbResult.Append(((short)ch).ToString());
						sbResult.Append(' ');
						sbResult.Append('?');
					}
				}
				else
					sbResult.Append(ch);
			}
			return sbResult.ToString();
		}

		/// <summary>
		/// The caller owns the returned object and has to dispose it; every caller in this class
		/// wraps it in a using block.
		/// </summary>
		internal static C1.Win.Document.Util.C1RichText BuildRichText(string text, Font font, Color foreColor, FieldAlignEnum align)
		{
			C1.Win.Document.Util.C1RichText rich_text = new C1.Win.Document.Util.C1RichText();
			if (C1.Win.Document.Util.C1RichText.ValidRtf(text))
			{
				rich_text.SetRtf(text);
			}
			else
			{
				// Plain text is loaded as RTF and fully selected so that color, font and
				// paragraph alignment apply to all of it.
				C1.Win.Document.Util.C1RichText.CheckRtf(ref text);
				rich_text.SetRtf(text);
				rich_text.SetSelection(0, -1);
				rich_text.SetForeColor(foreColor);
				rich_text.SetFont(font);

				// Only the horizontal part of the alignment is used here; every Left value,
				// General and any other value fall to left alignment.
				switch (align)
				{
					case FieldAlignEnum.CenterTop:
					case FieldAlignEnum.CenterBottom:
					case FieldAlignEnum.CenterMiddle:
						rich_text.SetParagraphAlignment(C1.Win.Document.Util.C1RichText.ParagraphAlignment.Center);
						break;
					case FieldAlignEnum.JustTop:
					case FieldAlignEnum.JustBottom:
					case FieldAlignEnum.JustMiddle:
						rich_text.SetParagraphAlignment(C1.Win.Document.Util.C1RichText.ParagraphAlignment.Justify);
						break;
					case FieldAlignEnum.RightTop:
					case FieldAlignEnum.RightBottom:
					case FieldAlignEnum.RightMiddle:
						rich_text.SetParagraphAlignment(C1.Win.Document.Util.C1RichText.ParagraphAlignment.Right);
						break;
					default:
						rich_text.SetParagraphAlignment(C1.Win.Document.Util.C1RichText.ParagraphAlignment.Left);
						break;
				}

				// do Rtf transformation to make attributes consistent
				string sRtf = rich_text.GetRtf();
				// The extra round trip through GetRtf and SetRtf makes the attributes consistent,
				// as the comment above notes.
				rich_text.SetRtf(sRtf);
			}
			return rich_text;
		}

		/// <summary>
		/// Measures the text in slices: each pass starts at the first character not yet fitted and
		/// adds that slice's height.
		/// </summary>
		internal static double GetRtfHeight(string text, double width, GraphicsHolder measurementGraphics,
			bool detectUrls, Font font, Color foreColor, FieldAlignEnum align)
		{
			using (C1.Win.Document.Util.C1RichText rich_text = BuildRichText(text, font, foreColor, align))
			{
				rich_text.DetectUrls = detectUrls;

				int CurCharPos = 0;
				C1.Win.Document.Util.C1RichText.MeasureInfo measureinfo;
				double height = 0;
				do
				{
					// The bounds have unlimited height, so each pass is limited only by the given
					// width.
					Interop.Rect bounds = new Interop.Rect(0, 0,
						Unit.Convert(width, UnitTypeEnum.Twip, UnitTypeEnum.Twip),
						double.PositiveInfinity);
					measureinfo = rich_text.DrawOrMeasure(
						measurementGraphics.Graphics,
						measurementGraphics.Graphics,
						bounds,
						CurCharPos, -1,
						true);
					height += measureinfo.BoundsRectTw.Height;
					// The loop stops once everything fits, and also when a pass fits zero
					// characters, because without that second check it would never end.
					if (measureinfo.AllCharsFitted || measureinfo.FittedCharsCount <= 0)
					{
						break;
					}
					CurCharPos += measureinfo.FittedCharsCount;
				}
				while (true);
				return Unit.Convert(height, UnitTypeEnum.Twip, UnitTypeEnum.Twip);
			}
		}

		#endregion

		#region rendering

		internal override void AfterRender()
		{
			base.AfterRender();
			// Releases the evaluated text value once rendering is done; ResetState also clears it
			// for a new run.
			_text.Deinit();
		}

		internal override void ResetState()
		{
			base.ResetState();
			_text.ResetValue();
		}

		private void InitStyle()
		{
			FieldBase.StyleKey styleKey = new FieldBase.StyleKey();
			BuildStyleKey(styleKey);
			m_StyleCache.BuildStyle(styleKey);
		}

		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			RtfBrick brick = new RtfBrick(this);
			brick.RenderObject = new RenderRtf();
			brick.RenderFragment = new RenderRtfFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;
			// The style is built lazily and then cached; ResetStyle, which runs when the font
			// changes, makes the next brick rebuild it.
			if (m_StyleCache.Style == null)
				InitStyle();
			brick.RenderObject.Style.Parents = m_StyleCache.Style;
			brick.RenderObject.DetectUrls = DetectUrls;
			// The brick receives the finished RTF, with plain text already formatted using the
			// field's Font, ForeColor and Align.
			brick.RenderObject.Rtf = GetRichTextString(_text.Value, Font.Font, ForeColor, Align);
			brick.Bounds = m_RenderBounds;
			return brick;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				// A refresh only links the style again when the cache was cleared; the RTF text
				// itself is not rebuilt here.
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		internal override double GetContentAutoHeight(double width)
		{
			return GetRtfHeight(_text.Value, width, ParentReport.MeasureGraphics, DetectUrls, Font.Font, ForeColor, Align);
		}

		/// <summary>
		/// Auto width keeps the current client width, because the height of rich text depends on
		/// the width it wraps to.
		/// </summary>
		internal override double GetContentAutoWidth(double height)
		{
			return GetClientWidth();
		}

		/// <summary>
		/// The width is fixed first and the height is then measured at that width.
		/// </summary>
		internal override void GetContentAutoSize(out double width, out double height)
		{
			width = GetClientWidth();
			height = GetRtfHeight(_text.Value, width, ParentReport.MeasureGraphics, DetectUrls, Font.Font, ForeColor, Align);
		}

		#endregion

		#region accessors

		/// <summary>Gets or sets a rich text format (RTF) code in the field.</summary>
		/// <remarks>
		/// <para>When <see cref="RtfField.Text"/> is not enclosed in RTF begin/end tags "{\rtf1" and "}" text formatting can be controlled via the following properties:
		/// <see cref="RtfField.Align"/>, <see cref="RtfField.ForeColor"/> and <see cref="RtfField.Font"/>.</para>
		/// <para>If <see cref="RtfField.Text"/> is not enclosed in RTF begin/end tags "{\rtf1" and "}" therich formatted text can be set via script.</para>
		/// <para>For example:</para>
		/// <code>
		/// Report1.Body.Fields("Rtf1").Text = 
		///		"{\rtf1" +
		///		"{\colortbl ;\red255\green0\blue0;\red0\green255\blue0;\red0\green0\blue255;}" &#038;
		///		"{\fonttbl{\f0\fmodern\fprq1\fcharset0 Courier New;}{\f1\froman\fprq1\fcharset0 Bookman Old Style;}}" &#038;
		///		"{\f0{\cf1 Text}{f1{ \f1\cf3 bold}{ \b\cf2 red\cf0 }" &#038; "whatever" &#038;
		///		String(vbCR)+"}";
		/// </code>
		/// </remarks>
		[C1Category("Data")]
		[C1Description("RtfField.Text", "The RTF text.")]
		public ScriptStringValue Text
		{
			get
			{
				return _text;
			}
			set
			{
				// SetProp reports whether the value actually changed, and the change event fires
				// only in that case.
				if (_text == value)
					return;
				if (_text.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets whether URLs will be automatically formatted.</summary>
		[C1Category("Behavior")]
		[C1Description("RtfField.DetectUrls", "Indicate whether URLs will be automatically formatted.")]
		[ComponentModel.DefaultValue(c_DefDetectUrls)]
		public bool DetectUrls
		{
			get
			{
				return GetFlag(c_flgDetectUrls);
			}
			set
			{
				if (DetectUrls == value)
					return;
				SetFlag(c_flgDetectUrls, value);
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the text align.</summary>
		/// <remarks>
		/// <para>Gets or sets the text align. Specifies how text is aligned within the field.
		/// Used only if the field's text is not enclosed in RTF begin/end tags "{\rtf1" and "}".</para>
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RtfField.Align", "Specifies how text is aligned within the field. Used only if the field's text is not enclosed in RTF begin/end tags \"{\\rtf1\" and \"}\".")]
		[ComponentModel.DefaultValue(c_DefAlign)]
		public FieldAlignEnum Align
		{
			get
			{
				return _align;
			}
			set
			{
				if (_align == value)
					return;
				_align = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the field foreground color.</summary>
		/// <remarks>
		/// <para>Gets or sets the field foreground color. Used only if the field's text is not enclosed in RTF begin/end tags "{\rtf1" and "}".</para>
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RtfField.ForeColor", "The text color. Used only if the field's text is not enclosed in RTF begin/end tags \"{\\rtf1\" and \"}\".")]
		[ComponentModel.DefaultValue(typeof(Color), c_DefForeColorStr)]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				if (_foreColor == value)
					return;
				_foreColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the field font.</summary>
		/// <remarks>
		/// <para>Gets or sets the field font. Used only if the field's text is not enclosed in RTF begin/end tags "{\rtf1" and "}".</para>
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RtfField.Font", "The text font. Used only if the field's text is not enclosed in RTF begin/end tags \"{\\rtf1\" and \"}\".")]
		public FontHolder Font
		{
			get
			{
				return _font;
			}
			set
			{
				// AssignFrom copies the value into the existing holder, so the FontChanged
				// subscription stays attached to it.
				if (!_font.AssignFrom(value))
					return;
				OnPropertyChanged();
			}
		}

		#endregion

		#region methods

		/// <summary>Assigns one <see cref="RtfField"/> to another.</summary>
		/// <param name="source">The source object to assign from.</param>
		/// <param name="assignName">Indicates whether the source name is assigned.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			// Field-specific settings are copied only from another RtfField; from any other source
			// type only the base settings are copied.
			RtfField rtfFieldSource = source as RtfField;
			if (rtfFieldSource != null)
			{
				// Text
				_text.SetProp(rtfFieldSource.Text);
				_align = rtfFieldSource._align;
				_foreColor = rtfFieldSource._foreColor;
				_font.AssignFrom(rtfFieldSource._font);
			}
		}

		#endregion

		#region serialization

		// static members
		private static readonly PropsTable
			s_PropsTable = new PropsTable();

		/// <summary>
		/// The property names are written into saved reports, so renaming any of them would stop
		/// older files from loading that property.
		/// </summary>
		private class PropsTable : FieldBase.PropsTable<RtfField>
		{
			// Do not localize any of those strings.
			private const string c_Text				= "Text";
			private const string c_DetectUrls		= "DetectUrls";
			private const string c_Align			= "Align";
			private const string c_ForeColor		= "ForeColor";
			private const string c_Font				= "Font";

			public PropsTable()
			{
				// Write operations
				RegisterProp(c_Text,
					delegate(C1WriterBase w, RtfField o)
					{
						// Text is written only when ShouldSerialize reports it, and Font only when
						// its holder does, which keeps default values out of the file.
						if (o._text.ShouldSerialize(null))
							w.WriteObject(c_Text, o._text, false, false);
					},
					delegate(C1ReaderBase r, RtfField o)
					{
						r.ReadObject(o._text, null);
					});
				//
				RegisterProp(c_DetectUrls,
					delegate(C1WriterBase w, RtfField o)
					{
						w.WriteBool(c_DetectUrls, o.DetectUrls, c_DefDetectUrls);
					},
					delegate(C1ReaderBase r, RtfField o)
					{
						// On load, DetectUrls is read directly into the flag bits without going
						// through the setter, so no change event is raised.
						r.ReadFlag(ref o._flags, c_flgDetectUrls);
					});
				//
				RegisterProp(c_Align,
					delegate(C1WriterBase w, RtfField o)
					{
						w.WriteEnum(c_Align, o._align, c_DefAlign);
					},
					delegate(C1ReaderBase r, RtfField o)
					{
						o._align = r.ReadEnum<FieldAlignEnum>();
					});
				//
				RegisterProp(c_ForeColor,
					delegate(C1WriterBase w, RtfField o)
					{
						w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
					},
					delegate(C1ReaderBase r, RtfField o)
					{
						o._foreColor = r.ReadColor();
					});
				//
				RegisterProp(c_Font,
					delegate(C1WriterBase w, RtfField o)
					{
						if (o.ShouldSerializeFont())
							w.WriteFont(c_Font, o._font);
					},
					delegate(C1ReaderBase r, RtfField o)
					{
						r.ReadFont(o._font);
					});
			}
		}

		#endregion
	}
}
