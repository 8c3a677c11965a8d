/*
 * Models a single formatted text run and moves it between RTF, XML run markup and plain text. Read
 * pulls characters and character-formatting control words from an RtfReader until the run's group
 * closes, a structural word appears or the text chunk ends. Each recognised word goes through
 * ReadAttribure and then SetFont, which updates the reader's and document's current font when the
 * font changes. Formatting the run does not set itself (font, culture, fore color) is resolved
 * from the owning paragraph or the document when asked for. BeforeWrite registers the run's font
 * and colors with the document so that Write, WriteFont and WriteAttributes can emit table
 * numbers, and Write emits full or style-relative formatting depending on the paragraph's style;
 * static helpers classify text by character range and convert typographic characters to and from
 * single-byte forms.
 */
using BELVIVAN.Document;
using BELVIVAN.Word.Fields;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Media;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
	/// <summary>
	/// A text run: its string plus character formatting. Unset formatting (null font, null culture,
	/// empty fore color) is resolved from the owning paragraph or the document by the property
	/// getters.
	/// </summary>
	internal class RtfString : RtfObject, IParagraphContent, IContent
	{
		// The model's Font (Font.cs) is in this namespace; the runs named it Document.Font, which no namespace holds.
		internal Font _font;
		/// <summary>
		/// Raw text; may be null, which Text reports as empty but the implicit string conversion
		/// returns as is.
		/// </summary>
		private string _text;
		/// <summary>
		/// Null means Document.DefaultCulture through the Culture property.
		/// </summary>
		private CultureInfo _culture;
		private bool _outline;
		private bool _subscript;
		private bool _superscript;
		/// <summary>
		/// Underline kind, kept separately from the Underline flag in _fontStyle; Hidden doubles as
		/// the invisible marker.
		/// </summary>
		private RtfUnderlineStyle _underline;
		/// <summary>
		/// Character spacing in points; RTF expndtw values are in twips and divided by 20 on read,
		/// so 40 gives 2.
		/// </summary>
		private float _expand;
		private Color _foreColor;
		private Color _backColor;
		/// <summary>
		/// Border width in points, also read from twips divided by 20.
		/// </summary>
		private float _borderWidth;
		private Color _borderColor;

		/// <summary>
		/// Index into the document's RTF font table from the last f word, or -1 when none was read
		/// since Init.
		/// </summary>
		private int _fontNumber;
		/// <summary>
		/// Point size; the RTF fs word is in half points, so fs24 gives 12.
		/// </summary>
		private float _fontSize;
		/// <summary>
		/// Style flags collected from b, i, strike and underline words; SetFont applies them to the
		/// font.
		/// </summary>
		private RtfFontStyle _fontStyle;
		private RtfBorderStyle _borderStyle;

		/// <summary>
		/// Initializes a new instance of the <see cref="RtfString"/> class.
		/// </summary>
		public RtfString(string text)
			: this(null, text, null, RtfUnderlineStyle.None)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RtfString"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		public RtfString(string text, Font font)
			: this(null, text, font, RtfUnderlineStyle.None)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RtfString"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <param name="underline">The underline.</param>
		public RtfString(string text, Font font, RtfUnderlineStyle underline)
			: this(null, text, font, underline)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RtfString"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		internal RtfString(RtfObject owner)
			: this(owner, "", null, RtfUnderlineStyle.None)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RtfString"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <param name="underline">The underline.</param>
		private RtfString(RtfObject owner, string text, Font font, RtfUnderlineStyle underline)
			: base(owner)
		{
			// Init runs first so the defaults are in place before the arguments overwrite text,
			// font and underline.
			Init();
			_text = text;
			_font = font;
			_underline = underline;

			if (_font != null)
			{
				// An explicit underline argument wins; otherwise a font with its Underline flag
				// set yields a single underline.
				if (_underline == RtfUnderlineStyle.None && _font.Underline)
					_underline = RtfUnderlineStyle.Single;
			}
		}

		/// <summary>
		/// Restores formatting defaults: transparent white back color, opaque black border,
		/// all-zero fore color (which the ForeColor getter resolves from the paragraph), no border
		/// width, no font number and 12 points. Init leaves text, font, culture, outline,
		/// sub/superscript and expand as they are.
		/// </summary>
		private void Init()
		{
			_borderStyle = RtfBorderStyle.Single;
			_underline = RtfUnderlineStyle.None;
			_fontStyle = RtfFontStyle.Regular;
			_backColor = Color.FromArgb(0, 255, 255, 255);
			_borderColor = Color.FromArgb(255, 0, 0, 0);
			_foreColor = Color.FromArgb(0, 0, 0, 0);
			_borderWidth = 0.0f;
			_fontNumber = -1;
			_fontSize = 12.0f;
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text
		{
			get
			{
				return _text == null ? string.Empty : _text;
			}
			set
			{
				_text = value;
			}
		}
		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		/// <value>The font.</value>
		public Font Font
		{
			get
			{
				// The fallback font is not stored, so a run without its own font follows later
				// changes to its paragraph's font or the document's current font.
				if (_font == null)
				{
					if (ParagraphOwner == null)
						return Document.CurrentFont;
					else
						return ParagraphOwner.Font;
				}
				return _font;
			}
			set
			{
				_font = value;
			}
		}
		/// <summary>
		/// Gets or sets the culture.
		/// </summary>
		/// <value>The culture.</value>
		public CultureInfo Culture
		{
			get
			{
				return _culture == null ? Document.DefaultCulture : _culture;
			}
			set
			{
				_culture = value;
			}
		}
		/// <summary>
		/// Gets or sets the underline.
		/// </summary>
		/// <value>The underline.</value>
		public RtfUnderlineStyle Underline
		{
			get
			{
				return _underline;
			}
			set
			{
				_underline = value;
			}
		}

		public bool IsEastAsia
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is outline.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is outline; otherwise, <c>false</c>.
		/// </value>
		public bool IsOutline
		{
			get
			{
				return _outline;
			}
			set
			{
				_outline = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is invisible.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is invisible; otherwise, <c>false</c>.
		/// </value>
		public bool IsInvisible
		{
			get
			{
				return _underline == RtfUnderlineStyle.Hidden;
			}
			// Invisibility shares the underline field: setting true replaces any underline with
			// Hidden, and setting false sets None, dropping whatever underline was there.
			set
			{
				if (value)
					_underline = RtfUnderlineStyle.Hidden;
				else
					_underline = RtfUnderlineStyle.None;
			}
		}
		/// <summary>
		/// Gets or sets the expand.
		/// </summary>
		/// <value>The expand.</value>
		public float Expand
		{
			get
			{
				return _expand;
			}
			set
			{
				_expand = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [superscript].
		/// </summary>
		/// <value><c>true</c> if [superscript]; otherwise, <c>false</c>.</value>
		public bool Superscript
		{
			get
			{
				return _superscript;
			}
			set
			{
				_superscript = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [subscript].
		/// </summary>
		/// <value><c>true</c> if [subscript]; otherwise, <c>false</c>.</value>
		public bool Subscript
		{
			get
			{
				return _subscript;
			}
			set
			{
				_subscript = value;
			}
		}
		/// <summary>
		/// Gets or sets the color of the fore.
		/// </summary>
		/// <value>The color of the fore.</value>
		public Color ForeColor
		{
			get
			{
				// An empty fore color means inherit: the paragraph's fore color when the run has a
				// paragraph owner, otherwise opaque black.
				if (RtfColor.IsEmpty(_foreColor))
				{
					var paragraph = ParagraphOwner;
					if (paragraph != null)
						return paragraph.ForeColor;
					return Color.FromArgb(255, 0, 0, 0);
				}
				return _foreColor;
			}
			set
			{
				_foreColor = value;
			}
		}
		/// <summary>
		/// Gets or sets the color of the back.
		/// </summary>
		/// <value>The color of the back.</value>
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
			}
		}
		/// <summary>
		/// Gets or sets the width of the border.
		/// </summary>
		/// <value>The width of the border.</value>
		public float BorderWidth
		{
			get
			{
				return _borderWidth;
			}
			set
			{
				_borderWidth = value;
			}
		}
		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		/// <value>The color of the border.</value>
		public Color BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				_borderColor = value;
			}
		}
		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		/// <value>The border style.</value>
		public RtfBorderStyle BorderStyle
		{
			get
			{
				return _borderStyle;
			}
			set
			{
				_borderStyle = value;
			}
		}
		/// <summary>
		/// Determines whether the specified other is equal attributes.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns>
		/// 	<c>true</c> if the specified other is equal attributes; otherwise, <c>false</c>.
		/// </returns>
		public bool IsEqualAttributes(RtfString other)
		{
			// Compares the stored fields rather than the resolved Font and ForeColor properties,
			// so a run that inherits a value and one that holds it explicitly are treated as
			// different.
			if (_font != other._font)
				return false;
			if (_underline != other._underline)
				return false;
			if (_foreColor != other._foreColor)
				return false;
			if (_backColor != other._backColor)
				return false;
			if (_superscript != other._superscript)
				return false;
			if (_subscript != other._subscript)
				return false;
			if (_outline != other._outline)
				return false;
			if (_expand != other._expand)
				return false;
			if (_borderWidth != other._borderWidth)
				return false;
			if (_borderColor != other._borderColor)
				return false;
			if (_borderStyle != other._borderStyle)
				return false;

			// If either text is right-to-left, both must be right-to-left and both must pass
			// IsPunctuation for the runs to count as equal.
			var rtl = IsRightToLeft(_text);
			var pun = IsPunctuation(_text);
			var rtl2 = IsRightToLeft(other._text);
			var pun2 = IsPunctuation(other._text);
			if (rtl)
				if (!rtl2 || !pun2)
					return false;
			if (rtl2)
				if (!rtl || !pun)
					return false;
			return true;
		}

		#region RTF
		/// <summary>
		/// Read html text.
		/// </summary>
		/// <param name="html"></param>
		internal void SetHtmlText(string html)
		{

		}
		/// <summary>
		/// Set font.
		/// </summary>
		/// <param name="reader">RTF reader.</param>
		/// <param name="font">Font.</param>
		internal void SetFont(RtfReader reader, Font font)
		{
			// Starts from the given font's name; a font number read from an f word replaces both
			// name and font with the document's font-table entry.
			var name = RtfFont.GetFontName(font);
			if (_fontNumber != -1)
			{
				var f = reader.Document.Inner.Fonts.GetFontByNumber(_fontNumber);
				name = f.OriginalName;
				font = f.Font;
			}
			// A new font is built only when the read size or style differs, carrying over the GDI
			// character set and vertical flag of the base font.
			if (_fontSize > 0)
			{
				if (font.Size != _fontSize || font.Style != _fontStyle)
				{
					font = new Font(name, _fontSize, _fontStyle)
					{
						GdiCharSet = font.GdiCharSet,
						GdiVerticalFont = font.GdiVerticalFont
					};
				}
			}
			// Only a real change is pushed to the document's current font and the reader and
			// cached in _font; the fore color is copied to the reader every time.
			if (font != reader.Document.CurrentFont)
			{
				reader.Document.SetFont(font, false);
				reader.Font = _font = font;
			}
			reader.ForeColor = ForeColor;
		}
		/// <summary>
		/// Reader attributes.
		/// </summary>
		/// <param name="reader">RTF reader.</param>
		internal bool ReadAttribure(RtfReader reader)
		{
			// Handles one character-formatting control word from the reader's current element and
			// returns true when it is recognised, which tells Read to call SetFont. Numeric forms
			// carry a parameter, name forms have none; unknown words return false and change
			// nothing.
			var element = reader.Element as RtfNumberElement;
			if (element != null)
			{
				switch (reader.Name)
				{
					case "f":
						_fontNumber = element.Number;
						return true;
					// fs counts half points: fs21 gives 10.5.
					case "fs":
						_fontSize = element.Number / 2f;
						return true;
					case "b":
						// b0 turns bold off and any other number turns it on; i and strike follow
						// the same rule.
						if (element.Number == 0)
							_fontStyle &= ~RtfFontStyle.Bold;
						else
							_fontStyle |= RtfFontStyle.Bold;
						return true;
					case "i":
						if (element.Number == 0)
							_fontStyle &= ~RtfFontStyle.Italic;
						else
							_fontStyle |= RtfFontStyle.Italic;
						return true;
					case "strike":
						if (element.Number == 0)
							_fontStyle &= ~RtfFontStyle.Strikeout;
						else
							_fontStyle |= RtfFontStyle.Strikeout;
						return true;
					case "up":
						_superscript = (element.Number == 0) ? false : true;
						return true;
					case "dn":
						_subscript = (element.Number == 0) ? false : true;
						return true;
					case "lang":
						// The number is a locale ID; the culture is stored on both the run and the
						// document's current culture, then the reader's attributes are saved.
						var culture = ElbeLioDocument.GetCultureInfo(element.Number);
						reader.Document.CurrentCulture = _culture = culture;
						reader.SaveAttributes();
						return true;
					// Recognised but ignored, like expnd and insrsid below, so they still count as
					// handled and trigger SetFont.
					case "langfe":
					case "langnp":
					case "langfenp":
						return true;
					case "cf":
						// RTF color numbers are 1-based here: cf0 leaves the color unchanged and
						// cf3 reads GetColorByIndex(2); WriteAttributes adds the 1 back.
						if (element.Number > 0)
							ForeColor = Document.GetColorByIndex(element.Number - 1);
						return true;
					case "highlight":
						if (element.Number > 0)
							BackColor = Document.GetColorByIndex(element.Number - 1);
						return true;
					case "expnd":
						return true;
					case "expndtw":
						// expndtw is in twips; dividing by 20 gives points.
						_expand = element.Number / 20f;
						return true;
					case "insrsid":
						return true;
				}
			}
			else if (reader.Element is RtfNameElement)
			{
				switch (reader.Name)
				{
					case "b":
						_fontStyle |= RtfFontStyle.Bold;
						return true;
					case "i":
						_fontStyle |= RtfFontStyle.Italic;
						return true;
					case "strike":
						_fontStyle |= RtfFontStyle.Strikeout;
						return true;
					// Every underline kind also sets the Underline style flag, so the font built
					// by SetFont is underlined; v (hidden text) is handled the same way.
					case "ul":
						_underline = RtfUnderlineStyle.Single;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulw":
						_underline = RtfUnderlineStyle.ByWord;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "v":
						_underline = RtfUnderlineStyle.Hidden;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulth":
						_underline = RtfUnderlineStyle.Thick;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "uld":
						_underline = RtfUnderlineStyle.Dotted;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulthd":
						_underline = RtfUnderlineStyle.DottedHeavy;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "uldb":
						_underline = RtfUnderlineStyle.Double;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "uldash":
						_underline = RtfUnderlineStyle.Dash;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulthdash":
						_underline = RtfUnderlineStyle.DashedHeavy;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulldash":
						_underline = RtfUnderlineStyle.DashLong;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulthldash":
						_underline = RtfUnderlineStyle.DashLongHeavy;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "uldashd":
						_underline = RtfUnderlineStyle.DotDash;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulthdashd":
						_underline = RtfUnderlineStyle.DotDashHeavy;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "uldashdd":
						_underline = RtfUnderlineStyle.DotDotDash;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulthdashdd":
						_underline = RtfUnderlineStyle.DotDotDashHeavy;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulwave":
						_underline = RtfUnderlineStyle.Wave;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ulhwave":
						_underline = RtfUnderlineStyle.WavyHeavy;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					case "ululdbwave":
						_underline = RtfUnderlineStyle.WavyDouble;
						_fontStyle |= RtfFontStyle.Underline;
						return true;
					// ulnone is the only word that clears both the underline kind and the flag.
					case "ulnone":
						_underline = RtfUnderlineStyle.None;
						_fontStyle &= ~RtfFontStyle.Underline;
						return true;
					case "outl":
						_outline = true;
						return true;
					case "super":
						_superscript = true;
						return true;
					case "sub":
						_subscript = true;
						return true;
					case "cgrid":
					case "hich":
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Reads an element from a RTF reader.
		/// </summary>
		/// <param name="reader">RTF reader.</param>
		internal override void Read(RtfReader reader)
		{
			// Reads one run starting at the reader's current element. The depth is recorded first
			// so the loop can stop once the group that was open at entry closes.
			var depth = reader.Depth;
			// Reset restores defaults, then the run is seeded from the document's current culture,
			// the resolved font and the reader's fore color, so only control words inside the run
			// change them.
			Reset();
			_culture = Document.CurrentCulture;
			if (_font == null)
			{
				// Caches the inherited font so SetFont has a base to compare size and style
				// against.
				_font = Font;
			}
			_fontStyle = _font.Style;
			_fontSize = (float)_font.Size;
			_fontNumber = -1;
			_foreColor = reader.ForeColor;
			// Passed to every reader.Read in the loop; zero when the owner is not paragraph
			// content.
			var blockLevel = Owner is RtfParagraphContent ? ((RtfParagraphContent)Owner).TextLength : 0;

			var cont = true;
			while (cont)
			{
				switch (reader.ElementType)
				{
					case RtfElementType.TextAttribute:
						var text = reader.Value;
						if (text.Length > 0)
						{
							// A space at index 0 of each chunk is dropped, so a chunk " Hi" adds
							// "Hi"; spaces elsewhere are kept.
							for (var i = 0; i < text.Length; i++)
							{
								if (i == 0 && text[i] == ' ')
									continue;
								_text += (text[i].ToString());
							}
							// After text the run ends: following text is appended by re-entering
							// the switch without another Read, a semicolon is appended and
							// consumed, and anything else is pushed back with Repeat for the owner
							// to read.
							if (reader.Read(false, false))
							{
								if (reader.ElementType == RtfElementType.TextAttribute)
									continue;
								else if (reader.ElementType == RtfElementType.Semicolon)
								{
									_text += ";";
									return;
								}
								reader.Repeat();
							}
							return;
						}
						break;
					case RtfElementType.NameAttribure:
						switch (reader.Name)
						{
							// chbrdr is followed by a border-style word, which is read at once and
							// mapped to the style.
							case "chbrdr":
								ElbeLioDocument.RtfTest(reader.Read(false, false));
								_borderStyle = ElbeLioDocument.GetBorderStyle(reader.Name);
								break;
							// These words begin content other than this run, so they are pushed
							// back and the run ends.
							case "listtext":
							case "bkmkstart":
							case "bkmkend":
							case "cell":
							case "page":
							case "field":
							case "pict":
							case "shpgrp":
							case "shppict":
							case "column":
							case "line":
							case "par":
								reader.Repeat();
								return;
							case "ql":
							case "qc":
							case "qr":
							case "qj":
								// Alignment belongs to the paragraph. The word is pushed back;
								// inside paragraph content the paragraph owner gets it and, if
								// accepted, it is read again to move past it, while outside
								// paragraph content the run ends and the owner reads it.
								reader.Repeat();
								if (Owner is RtfParagraphContent)
								{
									if (((RtfParagraphContent)Owner).ParagraphOwner.ReadAttribure(reader))
										reader.Read(false, false);
								}
								else
									return;
								break;
							default:
								// Any other word goes to ReadAttribure, and only an accepted one
								// rebuilds the font.
								if (ReadAttribure(reader))
									SetFont(reader, _font);
								break;
						}
						break;
					case RtfElementType.NumberAttribure:
						var element = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "brdrw":
								// brdrw is in twips, so brdrw15 gives 0.75 points.
								_borderWidth = element.Number / 20f;
								break;
							case "brdrcf":
								// brdrcf uses the same 1-based color numbering as cf.
								_borderColor = Document.GetColorByIndex(element.Number - 1);
								break;
							default:
								if (ReadAttribure(reader))
									SetFont(reader, _font);
								break;
						}
						break;
					case RtfElementType.NewLine:
					case RtfElementType.Semicolon:
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var group = (RtfGroupElement)reader.Element;
						// A closed group shallower than the entry depth means the run's own group
						// has ended.
						if (depth > reader.Depth && group.Closed)
							return;
						ElbeLioDocument.RtfTest(depth <= reader.Depth);
						break;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
				// The loop stops when Read returns false.
				cont = reader.Read(false, blockLevel > 0);
			}
		}
		/// <summary>
		/// Writes this RtfString in to a specified RTF writer.
		/// </summary>
		/// <param name="writer">RTF writer.</param>
		internal override void Write(RtfWriter writer)
		{
			// Writes the run as one RTF group; which formatting is emitted depends on the
			// paragraph's style.
			writer.WriteStartGroup();
			var text = _text != null ? _text : string.Empty;
			var paragraph = ParagraphOwner;
			// List text takes its style from the paragraph that owns the list item.
			var list = paragraph as RtfListText;
			if (list != null)
				paragraph = list.ParagraphOwner;
			var style = paragraph != null ? paragraph.Style : null;
			// Without a named style the run writes full formatting: font, outline, attributes and
			// language.
			if (string.IsNullOrEmpty(style != null ? style.Name : null))
			{
				WriteFont(writer);
				if (_outline)
					writer.WriteName("outl");
				WriteAttributes(writer);
				WriteLanguage(writer);
			}
			else if (list != null)
			{
				// A styled list item uses the formatting of the list level's text instead of this
				// run's.
				var level = list.GetListLevel(Document);
				if (level != null)
				{
					level.Text.WriteFont(writer);
					level.Text.WriteAttributes(writer);
					var builder = new StringBuilder(text);
					for (var i = 0; i < builder.Length; i++)
					{
						var ch = (int)builder[i];
						// Characters from U+F001 to U+F0FF keep only their low byte, so U+F0B7 is
						// written as 0xB7.
						if (ch > 0xF000 && ch <= 0xF0FF)
						{
							builder[i] = (char)(ch & 0xFF);
						}
					}
					text = builder.ToString();
				}
			}
			else if (style.Paragraph != null)
			{
				// Under a paragraph style only differences are written: the font when it differs
				// from the style's, and the attributes when the run has its own non-black fore
				// color unlike the style's, a back color unlike the style's back filling, or a
				// positive expand.
				if (!Font.Equals(style.Paragraph.Font))
					WriteFont(writer);
				if (
					(!(RtfColor.IsEmpty(_foreColor) || RtfColor.IsBlack(_foreColor) || (_foreColor == style.Paragraph.ForeColor)))
					|| ((BackColor != style.Paragraph.BackFilling) || Expand > 0))
				{
					WriteAttributes(writer);
				}
			}
			// A border is written only with a positive width, and its color only when it is not
			// black.
			if (_borderWidth > 0)
			{
				writer.WriteName("chbrdr");
				writer.WriteName(ElbeLioDocument.GetBorderStyleText(_borderStyle));
				writer.WriteNumber("brdrw", _borderWidth);
				if (!RtfColor.IsBlack(_borderColor))
					writer.WriteNumber("brdrcf", 1 + Document.GetColorIndex(_borderColor));
			}
			if (text.Length > 0)
			{
				// A few font names are treated as symbol fonts, and the writer's character set is
				// taken from the resolved font before the text is written.
				var isSymbolFont = 
					Font.Name.StartsWith("Symbol")
					|| Font.Name.Equals("Wingdings")
					|| Font.Name.Equals("Trebuchet MS");
				writer.CharSet = Font.GdiCharSet;
				writer.WriteText(text, true, isSymbolFont);
			}
			else
				writer.WriteName("par");
			writer.WriteEndGroup();
		}
		internal void WriteFont(RtfWriter writer)
		{
			WriteFont(writer, Document, Font, Underline);
		}
		/// <summary>
		/// Writes bold, italic and strike from the font's flags, the underline word matching the
		/// kind (the mapping ReadAttribure reads, with None writing nothing), then the font-table
		/// number and the size in half points: 10.5 points gives fs21.
		/// </summary>
		internal static void WriteFont(RtfWriter writer, ElbeLioDocument document, Font font,
			RtfUnderlineStyle underline = RtfUnderlineStyle.None)
		{
			if (font.Bold)
				writer.WriteName("b");
			if (font.Italic)
				writer.WriteName("i");
			if (font.Strikeout)
				writer.WriteName("strike");
			switch (underline)
			{
				case RtfUnderlineStyle.Single:
					writer.WriteName("ul");
					break;
				case RtfUnderlineStyle.ByWord:
					writer.WriteName("ulw");
					break;
				case RtfUnderlineStyle.Hidden:
					writer.WriteName("v");
					break;
				case RtfUnderlineStyle.Thick:
					writer.WriteName("ulth");
					break;
				case RtfUnderlineStyle.Dotted:
					writer.WriteName("uld");
					break;
				case RtfUnderlineStyle.DottedHeavy:
					writer.WriteName("ulthd");
					break;
				case RtfUnderlineStyle.Double:
					writer.WriteName("uldb");
					break;
				case RtfUnderlineStyle.Dash:
					writer.WriteName("uldash");
					break;
				case RtfUnderlineStyle.DashedHeavy:
					writer.WriteName("ulthdash");
					break;
				case RtfUnderlineStyle.DashLong:
					writer.WriteName("ulldash");
					break;
				case RtfUnderlineStyle.DashLongHeavy:
					writer.WriteName("ulthldash");
					break;
				case RtfUnderlineStyle.DotDash:
					writer.WriteName("uldashd");
					break;
				case RtfUnderlineStyle.DotDashHeavy:
					writer.WriteName("ulthdashd");
					break;
				case RtfUnderlineStyle.DotDotDash:
					writer.WriteName("uldashdd");
					break;
				case RtfUnderlineStyle.DotDotDashHeavy:
					writer.WriteName("ulthdashdd");
					break;
				case RtfUnderlineStyle.Wave:
					writer.WriteName("ulwave");
					break;
				case RtfUnderlineStyle.WavyHeavy:
					writer.WriteName("ulhwave");
					break;
				case RtfUnderlineStyle.WavyDouble:
					writer.WriteName("ululdbwave");
					break;
			}
			writer.WriteNumber("f", document.Inner.Fonts.GetNumberByFont(font));
			writer.WriteNumber("fs", (int)(font.Size * 2));
		}
		/// <summary>
		/// Writes the attributes.
		/// </summary>
		/// <param name="writer">RTF writer.</param>
		internal void WriteAttributes(RtfWriter writer, bool list = false)
		{
			var paragraph = ParagraphOwner;
			// rtlch marks text that IsRightToLeft accepts.
			if (IsRightToLeft(_text))
			{
				writer.WriteName("rtlch");
			}
			if (_superscript)
				writer.WriteName("super");
			if (_subscript)
				writer.WriteName("sub");
			// Uses the resolved color, so an inherited paragraph color is written too. cf is
			// skipped for transparent colors and, when list is true, for black; a transparent
			// color that is not empty writes v instead.
			var color = ForeColor;
			if ((!list || !RtfColor.IsBlack(color)) && !RtfColor.IsTransparent(color))
			{
				writer.WriteNumber("cf", 1 + Document.GetColorIndex(color));
			}
			else
			{
				if (!RtfColor.IsEmpty(color) && RtfColor.IsTransparent(color))
					writer.WriteName("v");
			}
			// Highlight is written only when it differs from the paragraph's back filling or there
			// is no paragraph, and never for a transparent color.
			if (paragraph == null || !RtfColor.IsEqual(paragraph.BackFilling, _backColor))
			{
				if (!RtfColor.IsTransparent(_backColor))
					writer.WriteNumber("highlight", 1 + Document.GetColorIndex(_backColor));
			}
			if ((_expand != 0) && !IsCJK(_text))
			{
				// expnd takes four times the point value clamped to -7..56: 2.5 gives 10, 20 gives
				// 56, -3 gives -7; expndtw follows with the stored value. Both are skipped for CJK
				// text.
				writer.WriteNumber("expnd", Math.Max(Math.Min((int)(8 / 2 * _expand), 56), -7));
				writer.WriteNumber("expndtw", _expand);
			}
		}
		/// <summary>
		/// Writes the language.
		/// </summary>
		/// <param name="writer">RTF writer.</param>
		internal void WriteLanguage(RtfWriter writer)
		{
			// The same locale ID is written for lang and langfe; Culture falls back to the
			// document default.
			var lcid = Culture.TextInfo.LCID;
			writer.WriteNumber("lang", lcid);
			writer.WriteNumber("langfe", lcid);
		}
		#endregion

		#region Xml
		/// <summary>
		/// Reads an element from a Xml reader.
		/// </summary>
		/// <param name="reader">Xml reader.</param>
		internal override void Read(XmlReader reader)
		{

		}
		/// <summary>
		/// Writes this RtfString in to a specified Xml writer.
		/// </summary>
		/// <param name="writer">Xml writer.</param>
		internal override void Write(XmlWriter writer)
		{
			const string nsWord = "http://schemas.microsoft.com/office/word/2003/wordml";

			// Writes one run element whose properties are computed from this run alone, and a text
			// element holding Text.
			writer.WriteStartElement("w", "r", nsWord);
			XmlProperty(writer, Document, new RtfString[] { this });
			writer.WriteStartElement("w", "t", nsWord);
			writer.WriteString(Text);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a run-properties element holding only what every run in strs shares; strs needs
		/// at least one element, as the first run seeds each comparison.
		/// </summary>
		internal static void XmlProperty(XmlWriter writer, ElbeLioDocument doc, RtfString[] strs)
		{
			const string nsWord = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "rPr", nsWord);
			// The font name is written only when all runs share it; otherwise font becomes null,
			// which also suppresses the size below.
			var font = strs[0].Font;
			foreach (var run in strs)
				if (!run.Font.Name.Equals(font.Name))
				{
					font = null;
					break;
				}
			if (font != null)
			{
				writer.WriteStartElement("w", "rFonts", nsWord);
				writer.WriteAttributeString("w", "ascii", nsWord, font.Name);
				writer.WriteAttributeString("w", "h-ansi", nsWord, font.Name);
				writer.WriteEndElement();
				const string ns = "http://schemas.microsoft.com/office/word/2003/auxHint";
				writer.WriteStartElement("wx", "font", ns);
				writer.WriteAttributeString("wx", "val", ns, font.Name);
				writer.WriteEndElement();
			}
			// Bold, italic and strike are each written only when every run's font has the flag.
			var bold = true;
			foreach (var run in strs)
				if (!run.Font.Bold)
				{
					bold = false;
					break;
				}
			if (bold)
			{
				writer.WriteStartElement("w", "b", nsWord);
				writer.WriteEndElement();
			}
			var italic = true;
			foreach (var run in strs)
				if (!run.Font.Italic)
				{
					italic = false;
					break;
				}
			if (italic)
			{
				writer.WriteStartElement("w", "i", nsWord);
				writer.WriteEndElement();
			}
			var strikeout = true;
			foreach (var run in strs)
				if (!run.Font.Strikeout)
				{
					strikeout = false;
					break;
				}
			if (strikeout)
			{
				writer.WriteStartElement("w", "strike", nsWord);
				writer.WriteEndElement();
			}
			// An underline is written only when every run's font is underlined and all runs have
			// the same kind; kinds without a case here write nothing.
			var underline = strs[0].Underline;
			foreach (var run in strs)
			{
				if (!run.Font.Underline || run.Underline != underline)
				{
					underline = RtfUnderlineStyle.None;
					break;
				}
			}
			switch (underline)
			{
				case RtfUnderlineStyle.Single:
					writer.WriteStartElement("w", "single", nsWord);
					writer.WriteEndElement();
					break;
				case RtfUnderlineStyle.ByWord:
					writer.WriteStartElement("w", "byword", nsWord);
					writer.WriteEndElement();
					break;
				case RtfUnderlineStyle.Hidden:
					writer.WriteStartElement("w", "hidden", nsWord);
					writer.WriteEndElement();
					break;
				case RtfUnderlineStyle.Dotted:
					writer.WriteStartElement("w", "dotted", nsWord);
					writer.WriteEndElement();
					break;
				case RtfUnderlineStyle.Double:
					writer.WriteStartElement("w", "double", nsWord);
					writer.WriteEndElement();
					break;
				case RtfUnderlineStyle.None:
					break;
			}
			// A fore color shared by all runs is kept unless it equals the document's default fore
			// color; otherwise it becomes the all-zero color Init also uses, and only a non-empty
			// color is written.
			var color = strs[0].ForeColor;
			foreach (var run in strs)
				if ((color != run.ForeColor) || (color == doc.DefaultForeColor))
				{
					color = Color.FromArgb(0, 0, 0, 0);
					break;
				}
			if (!RtfColor.IsEmpty(color))
			{
				// The first character of the name from GetColorName is dropped before writing.
				var colorName = ElbeLioDocument.GetColorName(color).Substring(1);
				writer.WriteStartElement("w", "color", nsWord);
				writer.WriteAttributeString("w", "val", nsWord, colorName);
				writer.WriteEndElement();
			}
			// The back color is chosen in the same way and written as highlight.
			var back = strs[0].BackColor;
			foreach (var run in strs)
			{
				if ((back != run.BackColor) || (back == doc.DefaultForeColor))
				{
					back = Color.FromArgb(0, 0, 0, 0);
					break;
				}
			}
			if (!RtfColor.IsEmpty(back))
			{
				var colorName = ElbeLioDocument.GetColorName(back).Substring(1);
				writer.WriteStartElement("w", "highlight", nsWord);
				writer.WriteAttributeString("w", "val", nsWord, colorName);
				writer.WriteEndElement();
			}
			if (font != null)
			{
				// The size comes from the first run's font: 11 points gives 22, written for both
				// sz and sz-cs.
				var size = (int)(font.Size * 2);
				var sz = size.ToString();
				writer.WriteStartElement("w", "sz", nsWord);
				writer.WriteAttributeString("w", "val", nsWord, sz);
				writer.WriteEndElement();
				writer.WriteStartElement("w", "sz-cs", nsWord);
				writer.WriteAttributeString("w", "val", nsWord, sz);
				writer.WriteEndElement();
			}
			var culture = strs[0].Culture;
			foreach (var run in strs)
				if (culture != run.Culture)
				{
					culture = null;
					break;
				}
			if (culture != null)
			{
				// The shared culture's name is upper-cased, so en-US is written as EN-US.
				var name = culture.Name.ToUpper();
				writer.WriteStartElement("w", "lang", nsWord);
				writer.WriteAttributeString("w", "val", nsWord, name);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		#endregion

		#region Txt
		/// <summary>
		/// Reads from a text reader.
		/// </summary>
		/// <param name="reader">Text reader.</param>
		internal override void Read(TextReader reader)
		{
		}
		/// <summary>
		/// Writess to a text writer.
		/// </summary>
		/// <param name="writer">Text writer.</param>
		internal override void Write(TextWriter writer)
		{
			// Only the text is written; formatting is dropped and null text writes nothing.
			writer.Write(Text);
		}
		#endregion

		#region IContent
		/// <summary>
		/// Resets this instance.
		/// </summary>
		internal override void Reset()
		{
			// Base reset first, then Init restores this class's formatting defaults; Read relies
			// on this before seeding from the current state.
			base.Reset();
			Init();
		}
		/// <summary>
		/// Is called before writing.
		/// </summary>
		/// <param name="document">Document.</param>
		internal override void BeforeWrite(ElbeLioDocument document)
		{
			// Runs ahead of Write so the document's font and color tables hold what Write looks
			// up: the run's own font if set, the resolved fore color and back color unless
			// transparent, and the border color always. The color indexes returned here are
			// discarded.
			if (_font != null)
				document.SetFont(_font, true);
			var color = ForeColor;
			if (!RtfColor.IsTransparent(color))
				document.GetColorIndex(color);
			if (!RtfColor.IsTransparent(_backColor))
				document.GetColorIndex(_backColor);
			document.GetColorIndex(_borderColor);
		}
		#endregion

		#region Static
		/// <summary>
		/// Determines whether the specified text is unicode.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>
		/// 	<c>true</c> if the specified text is unicode; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsUnicode(string text)
		{
			// True as soon as any character lies above 255, outside Latin-1; empty text gives
			// false.
			for (var i = 0; i < text.Length; i++)
				if (text[i] > 255)
					return true;
			return false;
		}
		/// <summary>
		/// Determines whether is CJK.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>
		/// 	<c>true</c> if is CJK; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCJK(string text)
		{
			// Checks three ranges, U+2E80 to U+D7FF, U+F900 to U+FAFF and U+FE30 to U+FE4F; one
			// matching character is enough.
			for (var i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				if (ch >= 0x2E80 && ch <= 0xD7FF)
					return true;
				if (ch >= 0xF900 && ch <= 0xFAFF)
					return true;
				if (ch >= 0xFE30 && ch <= 0xFE4F)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Determines whether the specified text is right to left.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>
		/// 	<c>true</c> if the specified text is right to left; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsRightToLeft(string text)
		{
			if ((text == null) || (text.Length == 0))
				return false;
			// h counts characters in U+0590 to U+05FF and n those in the other ranges, both reset
			// only by a character outside all ranges; a second one in the same set returns true. A
			// single letter between spaces gives false, two adjacent letters give true.
			var n = 0;
			var h = 0;
			foreach (var c in text)
			{
				if ((0x590 <= c) && (c <= 0x5FF))
				{
					h++;
					if (h > 1)
						return true;
				}
				else if (((0x600 <= c) && (c <= 0x6FF)) || ((0xFB50 <= c) && (c <= 0xFDFF)) || ((0xFE70 <= c) && (c < 0xFEFF)))
				{
					n++;
					if (n > 1)
						return true;
				}
				else
				{
					n = 0;
					h = 0;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines whether the specified text is punctuation.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <returns>
		/// 	<c>true</c> if the specified text is punctuation; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsPunctuation(string text)
		{
			for (var i = 0; i < text.Length; i++)
			{
				if (!char.IsPunctuation(text, i) || !char.IsWhiteSpace(text, i))
					return false;
			}
			return false;
		}
		/// <summary>
		/// Performs an implicit conversion from <see cref="RtfString"/> to <see cref="System.String"/>.
		/// </summary>
		/// <param name="str">The RTF string.</param>
		/// <returns>The result of the conversion.</returns>
		public static implicit operator string(RtfString str)
		{
			// Returns the raw field, so a run with no text converts to null where Text gives an
			// empty string.
			return str._text;
		}

		/// <summary>
		/// Maps typographic quotes, bullet and en and em dashes to code points 0x91 to 0x97, their
		/// positions in Windows-1252; a space at index 0 is dropped unless begin is true. The other
		/// listed punctuation passes through unchanged.
		/// </summary>
		internal static string GetInside(string text, bool begin = false)
		{
			var builder = new StringBuilder(text.Length);
			for (var i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				switch (ch)
				{
					case ' ':
						if ((i <= 0) && !begin)
							continue;
						builder.Append(ch);
						break;
					case '‘':
						builder.Append('\x91');
						break;
					case '’':
						builder.Append('\x92');
						break;
					case '“':
						builder.Append('\x93');
						break;
					case '”':
						builder.Append('\x94');
						break;
					case '•':
						builder.Append('\x95');
						break;
					case '–':
						builder.Append('\x96');
						break;
					case '—':
						builder.Append('\x97');
						break;
					case '―':
					case '‖':
					case '‗':
					case '‚':
					case '‛':
					default:
						builder.Append(ch);
						break;
				}
			}
			return builder.ToString();
		}
		/// <summary>
		/// Reverses GetInside's mapping of 145 to 151 back to the typographic characters and turns
		/// each control character below a space into a pilcrow, so a tab becomes ¶.
		/// </summary>
		internal static string GetOutside(string text)
		{
			var builder = new StringBuilder(text.Length);
			for (var i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				if (ch < ' ')
				{
					builder.Append('¶');
					continue;
				}
				if (ch == 145)
					builder.Append('‘');
				else if (ch == 146)
					builder.Append('’');
				else if (ch == 147)
					builder.Append('“');
				else if (ch == 148)
					builder.Append('”');
				else if (ch == 149)
					builder.Append('•');
				else if (ch == 150)
					builder.Append('–');
				else if (ch == 151)
					builder.Append('—');
				else
				{
					builder.Append(ch);
				}
			}
			return builder.ToString();
		}
		#endregion
	}
}
