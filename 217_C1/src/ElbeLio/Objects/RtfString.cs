/*
 * Models one run of formatted text inside a paragraph and moves it between RTF, WordprocessingML
 * 2003 XML and plain text. Formatting lives in private fields, and several getters fall back to
 * the owning paragraph or the document when a field is unset. Read walks RTF tokens through
 * ReadAttribure and SetFont, and it stops at the first control that ends the run. Before Write
 * runs, BeforeWrite registers the run's font and colors with the document. The static helpers
 * classify text by script and map typographic characters to and from their single-byte
 * control-code forms.
 */
using C1.ElbeLio.Markup.Rtf;
using C1.ElbeLio.Helpers;
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Xml;
using C1.Imaging;
using C1.ElbeLio.Resources;
using System.Linq;

namespace C1.ElbeLio.Objects
{
	#region - RtfString -
	internal class RtfString : RtfObject, IParagraphContent, IContent
	{
		/// <summary>
		/// Null means the font is inherited: the Font getter then falls back to the paragraph owner
		/// or the document's current font.
		/// </summary>
		internal Font _font;
		private string _text;
		private CultureInfo _culture;
		private bool _outline;
		private bool _subscript;
		private bool _superscript;
		private RtfUnderlineStyle _underline;
		private float _expand;
		private Color _foreColor;
		private Color _backColor;
		private float _borderWidth;
		private Color _borderColor;
		/// <summary>
		/// A value of -1 means no RTF \f font number has been read for this run.
		/// </summary>
		private int _fontNumber;
		/// <summary>
		/// Font size in points, taken from RTF \fs half-points during Read.
		/// </summary>
		private float _fontSize;
		private FontStyle _fontStyle;
		private RtfBorderStyle _borderStyle;

		public RtfString(string text) : this(null, text, null, RtfUnderlineStyle.None)
		{
		}

		public RtfString(string text, Font font) : this(null, text, font, RtfUnderlineStyle.None)
		{
		}

		public RtfString(string text, Font font, RtfUnderlineStyle underline) : this(null, text, font, underline)
		{
		}

		internal RtfString(RtfObject owner) : this(owner, "", null, RtfUnderlineStyle.None)
		{
		}

		private RtfString(RtfObject owner, string text, Font font, RtfUnderlineStyle underline) : base(owner)
		{
			this.Init();
			this._text = text;
			this._font = font;
			this._underline = underline;
			// A font that is already underlined implies a Single underline when the caller passed
			// None.
			if (this._font != null && this._underline == RtfUnderlineStyle.None && this._font.Underline)
			{
				this._underline = RtfUnderlineStyle.Single;
			}
		}

		/// <summary>
		/// Sets defaults. The foreground color is left fully zero so the ForeColor getter falls
		/// back to the paragraph owner, and the background is fully transparent.
		/// </summary>
		private void Init()
		{
			this._borderStyle = RtfBorderStyle.Single;
			this._underline = RtfUnderlineStyle.None;
			this._fontStyle = FontStyle.Regular;
			this._backColor = Color.FromArgb(0, 255, 255, 255);
			this._borderColor = Color.FromArgb(255, 0, 0, 0);
			this._foreColor = Color.FromArgb(0, 0, 0, 0);
			this._borderWidth = 0f;
			this._fontNumber = -1;
			this._fontSize = 12f;
		}

		public string Text
		{
			get
			{
				// Never returns null, unlike the implicit string conversion further down, which
				// returns the raw field.
				if (_text == null)
				{
					return String.Empty;
				}
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		public Font Font
		{
			get
			{
				if (this._font == null)
				{
					// Resolves the inherited font: paragraph owner first, then the document's
					// current font.
					if (this.ParagraphOwner == null)
					{
						return this.Document.CurrentFont;
					}
					return this.ParagraphOwner.Font;
				}
				return this._font;
			}
			set
			{
				this._font = value;
			}
		}

		public CultureInfo Culture
		{
			get
			{
				// An unset culture inherits the document's default culture.
				if (this._culture == null)
				{
					return this.Document.DefaultCulture;
				}
				return this._culture;
			}
			set
			{
				this._culture = value;
			}
		}

		public RtfUnderlineStyle Underline
		{
			get
			{
				return this._underline;
			}
			set
			{
				this._underline = value;
			}
		}

		public bool IsEastAsia { get; set; }
		public bool IsOutline
		{
			get
			{
				return this._outline;
			}
			set
			{
				this._outline = value;
			}
		}

		public bool IsInvisible
		{
			get
			{
				return this._underline == RtfUnderlineStyle.Hidden;
			}
			set
			{
				// Hidden text is stored as an underline style, so setting this to false also
				// clears any real underline; for example, Double becomes None.
				if (value)
				{
					this._underline = RtfUnderlineStyle.Hidden;
					return;
				}
				this._underline = RtfUnderlineStyle.None;
			}
		}

		public float Expand
		{
			get
			{
				return this._expand;
			}
			set
			{
				this._expand = value;
			}
		}

		public bool Superscript
		{
			get
			{
				return this._superscript;
			}
			set
			{
				this._superscript = value;
			}
		}

		public bool Subscript
		{
			get
			{
				return this._subscript;
			}
			set
			{
				this._subscript = value;
			}
		}

		public Color ForeColor
		{
			get
			{
				// An empty color means "inherit": it uses the paragraph owner's color, or opaque
				// black when there is no paragraph.
				if (RtfColor.IsEmpty(this._foreColor))
				{
					RtfParagraph paragrapOwner = this.ParagraphOwner;
					if (paragrapOwner != null)
					{
						return paragrapOwner.ForeColor;
					}
					return System.Drawing.Color.FromArgb(255, 0, 0, 0);
				}
				else
				{
					return this._foreColor;
				}
			}
			set
			{
				this._foreColor = value;
			}
		}

		public Color BackColor
		{
			get
			{
				return this._backColor;
			}
			set
			{
				this._backColor = value;
			}
		}

		public float BorderWidth
		{
			get
			{
				return this._borderWidth;
			}
			set
			{
				this._borderWidth = value;
			}
		}

		public Color BorderColor
		{
			get
			{
				return this._borderColor;
			}
			set
			{
				this._borderColor = value;
			}
		}

		public RtfBorderStyle BorderStyle
		{
			get
			{
				return this._borderStyle;
			}
			set
			{
				this._borderStyle = value;
			}
		}

		/// <summary>
		/// Compares the raw fields, not inherited values, and compares fonts by reference, so two
		/// equal but separate Font objects count as different. Culture and font style are not
		/// compared. A null argument throws.
		/// </summary>
		public bool IsEqualAttributes(RtfString other)
		{
			if (this._font != other._font)
			{
				return false;
			}
			if (this._underline != other._underline)
			{
				return false;
			}
			if (this._foreColor != other._foreColor)
			{
				return false;
			}
			if (this._backColor != other._backColor)
			{
				return false;
			}
			if (this._superscript != other._superscript)
			{
				return false;
			}
			if (this._subscript != other._subscript)
			{
				return false;
			}
			if (this._outline != other._outline)
			{
				return false;
			}
			if (this._expand != other._expand)
			{
				return false;
			}
			if (this._borderWidth != other._borderWidth)
			{
				return false;
			}
			if (this._borderColor != other._borderColor)
			{
				return false;
			}
			if (this._borderStyle != other._borderStyle)
			{
				return false;
			}
			// If either text counts as right-to-left, the pair is equal only when the other text
			// is both right-to-left and passes IsPunctuation.
			bool isRtl = RtfString.IsRightToLeft(_text);
			bool isPun = RtfString.IsPunctuation(_text);
			bool isOtherRtl = RtfString.IsRightToLeft(other._text);
			bool isOtherPun = RtfString.IsPunctuation(other._text);
			if (isRtl)
			{
				if (!isOtherRtl || !isOtherPun)
				{
					return false;
				}
			}
			if (isOtherRtl)
			{
				if (!isRtl || !isPun)
				{
					return false;
				}
			}
			return true;
		}

		internal void SetHtmlText(string html)
		{
		}

		/// <summary>
		/// Builds the effective font from the attributes parsed so far. A parsed \f number replaces
		/// both the name and the base font with the font table entry. A differing size or style
		/// creates a new Font that keeps the unit, charset and vertical flag. The result is pushed
		/// to the document and the reader only when it differs from the current font.
		/// </summary>
		internal void SetFont(RtfReader reader, Font font)
		{
			string fontName = RtfFont.GetFontName(font);
			if (this._fontNumber != -1)
			{
				RtfFont fontByNumber = reader.Document.Inner.Fonts.GetFontByNumber(this._fontNumber);
				fontName = fontByNumber.OriginalName;
				font = fontByNumber.Font;
			}
			// For example, a base font of 12pt Regular with \fs20 and \b parsed gives a new 10pt
			// Bold font under the same name.
			if (this._fontSize > 0f && (font.Size != this._fontSize || font.Style != this._fontStyle))
			{
				font = new Font(fontName, this._fontSize, this._fontStyle, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
			}
			if (font != reader.Document.CurrentFont)
			{
				reader.Document.SetFont(font, false);
				reader.Font = (this._font = font);
			}
			reader.ForeColor = this.ForeColor;
		}

		/// <summary>
		/// Applies one character-format control word to this run's fields. It returns true when the
		/// word was recognized, including words that are accepted but ignored. It returns false so
		/// that Read can skip SetFont for unknown words.
		/// </summary>
		internal bool ReadAttribure(RtfReader reader)
		{
			RtfNumberElement rtfNumberElement = reader.Element as RtfNumberElement;
			if (rtfNumberElement != null)
			{
				string name;
				switch (name = reader.Name)
				{
				case "f":
					this._fontNumber = rtfNumberElement.Number;
					return true;
				case "fs":
					// RTF sizes are half-points: \fs24 becomes 12pt.
					this._fontSize = (float)rtfNumberElement.Number / 2f;
					return true;
				case "b":
					// A zero parameter such as \b0 turns the style off. Any other number turns it
					// on.
					if (rtfNumberElement.Number == 0)
					{
						this._fontStyle &= ~FontStyle.Bold;
					}
					else
					{
						this._fontStyle |= FontStyle.Bold;
					}
					return true;
				case "i":
					if (rtfNumberElement.Number == 0)
					{
						this._fontStyle &= ~FontStyle.Italic;
					}
					else
					{
						this._fontStyle |= FontStyle.Italic;
					}
					return true;
				case "strike":
					if (rtfNumberElement.Number == 0)
					{
						this._fontStyle &= ~FontStyle.Strikeout;
					}
					else
					{
						this._fontStyle |= FontStyle.Strikeout;
					}
					return true;
				case "up":
					this._superscript = (rtfNumberElement.Number != 0);
					return true;
				case "dn":
					this._subscript = (rtfNumberElement.Number != 0);
					return true;
				case "lang":
					{
						CultureInfo cultureInfo = ElbeLioDocument.GetCultureInfo(rtfNumberElement.Number);
						// The language applies to both the run and the document's current culture,
						// and the reader's attribute state is saved afterwards.
						reader.Document.CurrentCulture = (this._culture = cultureInfo);
						reader.SaveAttributes();
						return true;
					}
				case "langfe":
				case "langnp":
				case "langfenp":
					return true;
				case "cf":
					// In RTF, color index 0 is the automatic color, so only positive indices are
					// looked up, shifted down by one into the document's color list.
					if (rtfNumberElement.Number > 0)
					{
						this.ForeColor = this.Document.GetColorByIndex(rtfNumberElement.Number - 1);
					}
					return true;
				case "highlight":
					if (rtfNumberElement.Number > 0)
					{
						this.BackColor = this.Document.GetColorByIndex(rtfNumberElement.Number - 1);
					}
					return true;
				case "expnd":
					return true;
				case "expndtw":
					// The value is in twips: \expndtw40 becomes 2 points.
					this._expand = (float)rtfNumberElement.Number / 20f;
					return true;
				case "insrsid":
					return true;
				}
			}
			else if (reader.Element is RtfNameElement)
			{
				string name;
				switch (name = reader.Name)
				{
				case "b":
					this._fontStyle |= FontStyle.Bold;
					return true;
				case "i":
					this._fontStyle |= FontStyle.Italic;
					return true;
				case "strike":
					this._fontStyle |= FontStyle.Strikeout;
					return true;
				case "ul":
					this._underline = RtfUnderlineStyle.Single;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulw":
					this._underline = RtfUnderlineStyle.ByWord;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "v":
					// Hidden text (\v) reuses the underline style slot, as IsInvisible expects.
					this._underline = RtfUnderlineStyle.Hidden;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulth":
					this._underline = RtfUnderlineStyle.Thick;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "uld":
					this._underline = RtfUnderlineStyle.Dotted;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulthd":
					this._underline = RtfUnderlineStyle.DottedHeavy;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "uldb":
					this._underline = RtfUnderlineStyle.Double;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "uldash":
					this._underline = RtfUnderlineStyle.Dash;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulthdash":
					this._underline = RtfUnderlineStyle.DashedHeavy;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulldash":
					this._underline = RtfUnderlineStyle.DashLong;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulthldash":
					this._underline = RtfUnderlineStyle.DashLongHeavy;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "uldashd":
					this._underline = RtfUnderlineStyle.DotDash;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulthdashd":
					this._underline = RtfUnderlineStyle.DotDashHeavy;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "uldashdd":
					this._underline = RtfUnderlineStyle.DotDotDash;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulthdashdd":
					this._underline = RtfUnderlineStyle.DotDotDashHeavy;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulwave":
					this._underline = RtfUnderlineStyle.Wave;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulhwave":
					this._underline = RtfUnderlineStyle.WavyHeavy;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ululdbwave":
					this._underline = RtfUnderlineStyle.WavyDouble;
					this._fontStyle |= FontStyle.Underline;
					return true;
				case "ulnone":
					this._underline = RtfUnderlineStyle.None;
					this._fontStyle &= ~FontStyle.Underline;
					return true;
				case "outl":
					this._outline = true;
					return true;
				case "super":
					this._superscript = true;
					return true;
				case "sub":
					this._subscript = true;
					return true;
				case "cgrid":
				case "hich":
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Parses RTF tokens into this run until text ends, a paragraph-level or structural control
		/// appears, or the group that started the run closes. It first resets the fields and then
		/// seeds them from the current document culture, the resolved font and the reader's
		/// foreground color.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			int i = reader.Depth;
			this.Reset();
			this._culture = this.Document.CurrentCulture;
			if (this._font == null)
			{
				this._font = this.Font;
			}
			this._fontStyle = this._font.Style;
			this._fontSize = this._font.Size;
			this._fontNumber = -1;
			this._foreColor = reader.ForeColor;
			// The owner's text length only decides the second flag passed to reader.Read at the
			// end of each loop pass.
			int textLength = (this.Owner is RtfParagraphContent) ? ((RtfParagraphContent)this.Owner).TextLength : 0;
			bool flag = true;
			while (flag)
			{
				RtfElementType elementType = reader.ElementType;
				switch (elementType)
				{
				case RtfElementType.TextAttribute:
				{
					string value = reader.Value;
					if (value.Length > 0)
					{
						for (int j = 0; j < value.Length; j++)
						{
							// Only a leading space at index 0 of a text token is dropped. In RTF
							// that space is the delimiter after the preceding control word.
							if (j != 0 || value[j] != ' ')
							{
								this._text += value[j].ToString();
							}
						}
						// Looks one token ahead. Another text token continues the loop without a
						// second Read. A semicolon is kept as text and ends the run. Anything else
						// is pushed back with Repeat, so the caller sees it.
						if (reader.Read(false, false))
						{
							if (reader.ElementType == RtfElementType.TextAttribute)
							{
								continue;
							}
							if (reader.ElementType == RtfElementType.Semicolon)
							{
								this._text += ";";
								return;
							}
							reader.Repeat();
						}
						return;
					}
					break;
				}
				case RtfElementType.NameAttribure:
				{
					string name;
					switch (name = reader.Name)
					{
					case "chbrdr":
						// \chbrdr is followed by a border style word, which is read immediately
						// and mapped to a border style.
						ElbeLioDocument.RtfTest(reader.Read(false, false));
						this._borderStyle = ElbeLioDocument.GetBorderStyle(reader.Name);
						break;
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
						// These controls belong to the enclosing paragraph or structure. They are
						// pushed back and the run ends.
						reader.Repeat();
						return;
					case "ql":
					case "qc":
					case "qr":
					case "qj":
						// Alignment words are pushed back and offered to the owning paragraph.
						// Outside paragraph content the run ends instead.
						reader.Repeat();
						if (!(this.Owner is RtfParagraphContent))
						{
							return;
						}
						if (((RtfParagraphContent)this.Owner).ParagraphOwner.ReadAttribure(reader))
						{
							reader.Read(false, false);
						}
						break;
					default:
						if (this.ReadAttribure(reader))
						{
							// Any recognized character attribute can change the font, so the
							// effective font is rebuilt after each one.
							this.SetFont(reader, this._font);
						}
						break;
					}
					break;
				}
				case RtfElementType.NumberAttribure:
				{
					RtfNumberElement rtfNumberElement = (RtfNumberElement)reader.Element;
					string name;
					switch (name = reader.Name)
					{
					case "brdrw":
						// Border width is converted from twips to points: \brdrw15 becomes 0.75.
						this._borderWidth = (float)rtfNumberElement.Number / 20f;
						break;
					case "brdrcf":
						this._borderColor = this.Document.GetColorByIndex(rtfNumberElement.Number - 1);
						break;
					default:
						if (this.ReadAttribure(reader))
						{
							this.SetFont(reader, this._font);
						}
						break;
					}
					break;
				}
				case RtfElementType.NewLine:
				case RtfElementType.Semicolon:
					RtfInnerDocument.RtfFormat(reader);
					break;
				case RtfElementType.OrdinaryGroup:
				case RtfElementType.SpecificGroup:
				{
					RtfGroupElement rtfGroupElement = (RtfGroupElement)reader.Element;
					// A closed group at a depth below the starting depth means the run's own group
					// has ended.
					if (i > reader.Depth && rtfGroupElement.Closed)
					{
						return;
					}
					ElbeLioDocument.RtfTest(i <= reader.Depth);
					break;
				}
				default:
					RtfInnerDocument.RtfFormat(reader);
					break;
				}
				flag = reader.Read(false, textLength > 0);
			}
		}
		/// <summary>
		/// Writes the run as one RTF group. How much formatting it emits depends on the paragraph
		/// style. With no named style it writes everything. For list text it writes the list
		/// level's formatting. Under a styled paragraph it writes only what differs from that
		/// paragraph. Border and text follow in every case.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			string text = (this._text != null) ? this._text : string.Empty;
			RtfParagraph rtfParagraph = this.ParagraphOwner;
			// List text is formatted through the paragraph that owns the list text, not through
			// the list text itself.
			RtfListText rtfListText = rtfParagraph as RtfListText;
			if (rtfListText != null)
			{
				rtfParagraph = rtfListText.ParagraphOwner;
			}
			RtfParagraphStyle rtfParagraphStyle = (rtfParagraph != null) ? rtfParagraph.Style : null;
			if (string.IsNullOrEmpty((rtfParagraphStyle != null) ? rtfParagraphStyle.Name : null))
			{
				this.WriteFont(writer);
				if (this._outline)
				{
					writer.WriteName("outl");
				}
				this.WriteAttributes(writer, false);
				this.WriteLanguage(writer);
			}
			else if (rtfListText != null)
			{
				RtfListLevel listLevel = rtfListText.GetListLevel(this.Document);
				if (listLevel != null)
				{
					listLevel.Text.WriteFont(writer);
					listLevel.Text.WriteAttributes(writer, false);
					StringBuilder stringBuilder = new StringBuilder(text);
					for (int i = 0; i < stringBuilder.Length; i++)
					{
						char c = stringBuilder[i];
						// Symbol-font characters in the private-use block above U+F000 are reduced
						// to their low byte: U+F0B7 becomes 0xB7.
						if (c > '\uf000' && c <= '\uf0ff')
						{
							stringBuilder[i] = (char)((int)c & 255);
						}
					}
					text = stringBuilder.ToString();
				}
			}
			else if (rtfParagraphStyle.Paragraph != null)
			{
				if (!this.Font.Equals(rtfParagraphStyle.Paragraph.Font))
				{
					this.WriteFont(writer);
				}
				// Color and spacing attributes are written only when the color is set, not black,
				// and differs from the style, or when the background differs, or when expansion is
				// positive.
				if ((!RtfColor.IsEmpty(this._foreColor) && !RtfColor.IsBlack(this._foreColor) && this._foreColor != rtfParagraphStyle.Paragraph.ForeColor) || this.BackColor != rtfParagraphStyle.Paragraph.BackFilling || this.Expand > 0f)
				{
					this.WriteAttributes(writer, false);
				}
			}
			if (this._borderWidth > 0f)
			{
				writer.WriteName("chbrdr");
				writer.WriteName(ElbeLioDocument.GetBorderStyleText(this._borderStyle));
				// The border width is written as the stored float value.
				writer.WriteNumber("brdrw", (float)(this._borderWidth));
				if (!RtfColor.IsBlack(this._borderColor))
				{
					// Black borders omit \brdrcf. Other colors are written as 1-based RTF indices.
					writer.WriteNumber("brdrcf", 1 + this.Document.GetColorIndex(this._borderColor));
				}
			}
			if (text.Length > 0)
			{
				// These font names make WriteText treat the text as symbol characters. The font's
				// GDI charset is handed to the writer first.
				bool symbol = this.Font.Name.StartsWith("Symbol") || this.Font.Name.Equals("Wingdings") || this.Font.Name.Equals("Trebuchet MS");
				writer.CharSet = this.Font.GdiCharSet;
				writer.WriteText(text, true, symbol);
			}
			else
			{
				// An empty run is written as a paragraph mark.
				writer.WriteName("par");
			}
			writer.WriteEndGroup();
		}

		internal void WriteFont(RtfWriter writer)
		{
			RtfString.WriteFont(writer, this.Document, this.Font, this.Underline);
		}

		/// <summary>
		/// Bold, italic and strike come from the font's flags, but the underline comes from the
		/// parameter, not from Font.Underline. \f uses the document font table number. \fs is in
		/// half-points, truncated, so 10.5pt becomes 21.
		/// </summary>
		internal static void WriteFont(RtfWriter writer, ElbeLioDocument document, Font font, RtfUnderlineStyle underline = RtfUnderlineStyle.None)
		{
			if (font.Bold)
			{
				writer.WriteName("b");
			}
			if (font.Italic)
			{
				writer.WriteName("i");
			}
			if (font.Strikeout)
			{
				writer.WriteName("strike");
			}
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
			writer.WriteNumber("fs", (int)(font.Size * 2f));
		}

		/// <summary>
		/// Writes direction, vertical position, colors and spacing. The list flag suppresses \cf
		/// for black text. Transparent foreground text is not given \cf; when it is transparent but
		/// not empty it is written as hidden with \v.
		/// </summary>
		internal void WriteAttributes(RtfWriter writer, bool list = false)
		{
			RtfParagraph rtfParagraph = this.ParagraphOwner;
			if (RtfString.IsRightToLeft(this._text))
			{
				writer.WriteName("rtlch");
			}
			if (this._superscript)
			{
				writer.WriteName("super");
			}
			if (this._subscript)
			{
				writer.WriteName("sub");
			}
			Color foreColor = this.ForeColor;
			if ((list && RtfColor.IsBlack(foreColor)) || RtfColor.IsTransparent(foreColor))
			{
				if (!RtfColor.IsEmpty(foreColor) && RtfColor.IsTransparent(foreColor))
				{
					writer.WriteName("v");
				}
			}
			else
			{
				writer.WriteNumber("cf", 1 + this.Document.GetColorIndex(foreColor));
			}
			// The highlight is written only when it differs from the paragraph's background, or
			// when there is no paragraph, and only when it is not transparent.
			if (rtfParagraph == null || !RtfColor.IsEqual(rtfParagraph.BackFilling, this._backColor))
			{
				if (!RtfColor.IsTransparent(this._backColor))
				{
					writer.WriteNumber("highlight", 1 + this.Document.GetColorIndex(this._backColor));
				}
			}
			if (this._expand != 0f && !RtfString.IsCJK(this._text))
			{
				// \expnd is in quarter-points, clamped to the range -7..56. For example, 2.5pt
				// gives 10, 20pt gives 80 and is clamped to 56, and -3pt gives -12 and is raised
				// to -7. CJK text skips expansion entirely.
				writer.WriteNumber("expnd", Math.Max(Math.Min((int)(4f * this._expand), 56), -7));
				writer.WriteNumber("expndtw", this._expand);
			}
		}

		internal void WriteLanguage(RtfWriter writer)
		{
			// The same LCID is written for both the default and the East Asian language.
			int lcid = this.Culture.TextInfo.LCID;
			writer.WriteNumber("lang", lcid);
			writer.WriteNumber("langfe", lcid);
		}

		internal override void Read(XmlReader reader)
		{
		}

		/// <summary>
		/// Writes this run as a w:r element, with property data built for this run alone, followed
		/// by its text in w:t.
		/// </summary>
		internal override void Write(XmlWriter writer)
		{
			string text = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "r", text);
			RtfString.XmlProperty(writer, this.Document, new RtfString[]
			{
				this
			});
			writer.WriteStartElement("w", "t", text);
			writer.WriteString(this.Text);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes one w:rPr that describes every run in the array. Each property is emitted only
		/// when all runs agree on it, so mixed values are simply omitted. The array must hold at
		/// least one run, because strs[0] is read first.
		/// </summary>
		internal static void XmlProperty(XmlWriter writer, ElbeLioDocument doc, RtfString[] strs)
		{
			string text = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "rPr", text);
			Font font = strs[0].Font;
			#region Font
			foreach (RtfString str in strs)
			{
				// A single differing font name drops the font entry. It also drops the size, which
				// is written further down only when a shared font remains.
				if (!str.Font.Name.Equals(font.Name))
				{
					font = null;
					break;
				}
			}
			if (font != null)
			{
				writer.WriteStartElement("w", "rFonts", text);
				writer.WriteAttributeString("w", "ascii", text, font.Name);
				writer.WriteAttributeString("w", "h-ansi", text, font.Name);
				writer.WriteEndElement();
				string text2 = "http://schemas.microsoft.com/office/word/2003/auxHint";
				writer.WriteStartElement("wx", "font", text2);
				writer.WriteAttributeString("wx", "val", text2, font.Name);
				writer.WriteEndElement();
			}
			#endregion
			bool bold = true;
			foreach (RtfString str in strs)
			{
				if (!str.Font.Bold)
				{
					bold = false;
					break;
				}
			}
			if (bold)
			{
				writer.WriteStartElement("w", "b", text);
				writer.WriteEndElement();
			}
			bool italic = true;
			foreach (RtfString str in strs)
			{
				if (!str.Font.Italic)
				{
					italic = false;
					break;
				}
			}
			if (italic)
			{
				writer.WriteStartElement("w", "i", text);
				writer.WriteEndElement();
			}
			bool strikeout = true;
			foreach (RtfString str in strs)
			{
				if (!str.Font.Strikeout)
				{
					strikeout = false;
					break;
				}
			}
			if (strikeout)
			{
				writer.WriteStartElement("w", "strike", text);
				writer.WriteEndElement();
			}
			#region Underline
			RtfUnderlineStyle underline = strs[0].Underline;
			foreach (RtfString str in strs)
			{
				// An underline is written only when every run's font is underlined and every run
				// has the same style. Only five styles have an element here; any other style
				// writes nothing.
				if (!str.Font.Underline || str.Underline != underline)
				{
					underline = RtfUnderlineStyle.None;
					break;
				}
			}
			switch (underline)
			{
			case RtfUnderlineStyle.Single:
				writer.WriteStartElement("w", "single", text);
				writer.WriteEndElement();
				break;
			case RtfUnderlineStyle.ByWord:
				writer.WriteStartElement("w", "byword", text);
				writer.WriteEndElement();
				break;
			case RtfUnderlineStyle.Hidden:
				writer.WriteStartElement("w", "hidden", text);
				writer.WriteEndElement();
				break;
			case RtfUnderlineStyle.Dotted:
				writer.WriteStartElement("w", "dotted", text);
				writer.WriteEndElement();
				break;
			case RtfUnderlineStyle.Double:
				writer.WriteStartElement("w", "double", text);
				writer.WriteEndElement();
				break;
			}
			#endregion
			#region Color
			Color foreColor = strs[0].ForeColor;
			foreach (RtfString str in strs)
			{
				// The color is dropped when the runs differ, or when it equals the document's
				// default foreground color. A fully zero color marks "dropped".
				if (foreColor != str.ForeColor || foreColor == doc.DefaultForeColor)
				{
					foreColor = Color.FromArgb(0, 0, 0, 0);
					break;
				}
			}
			if (!RtfColor.IsEmpty(foreColor))
			{
				string name = null;
				if (foreColor.IsNamedColor)
				{
					name = foreColor.Name.ToLower();
				}
				else
				{
					int argb = foreColor.ToArgb();
					// Drops the alpha byte of the hex ARGB string: FF123456 becomes 123456.
					name = argb.ToString("X8").Substring(2, 6);
				}
				writer.WriteStartElement("w", "color", text);
				writer.WriteAttributeString("w", "val", text, name);
				writer.WriteEndElement();
			}
			Color backColor = strs[0].BackColor;
			foreach (RtfString str in strs)
			{
				if (backColor != str.BackColor || backColor == doc.DefaultForeColor)
				{
					backColor = Color.FromArgb(0, 0, 0, 0);
					break;
				}
			}
			if (!RtfColor.IsEmpty(backColor))
			{
				string name = null;
				if (backColor.IsNamedColor)
				{
					name = backColor.Name.ToLower();
				}
				else
				{
					int argb = backColor.ToArgb();
					name = argb.ToString("X8").Substring(2, 6);
				}
				writer.WriteStartElement("w", "highlight", text);
				writer.WriteAttributeString("w", "val", text, name);
				writer.WriteEndElement();
			}
			#endregion
			if (font != null)
			{
				// Size comes from the first run's font in half-points: 11pt becomes "22".
				string text2 = ((int)(font.Size * 2f)).ToString();
				writer.WriteStartElement("w", "sz", text);
				writer.WriteAttributeString("w", "val", text, text2);
				writer.WriteEndElement();
				writer.WriteStartElement("w", "sz-cs", text);
				writer.WriteAttributeString("w", "val", text, text2);
				writer.WriteEndElement();
			}
			#region Language
			CultureInfo culture = strs[0].Culture;
			foreach (RtfString str in strs)
			{
				if (culture != str.Culture)
				{
					culture = null;
					break;
				}
			}
			if (culture != null)
			{
				writer.WriteStartElement("w", "lang", text);
				// The culture name is upper-cased, so en-US becomes EN-US.
				writer.WriteAttributeString("w", "val", text, culture.Name.ToUpper());
				writer.WriteEndElement();
			}
			#endregion
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			writer.Write(this.Text);
		}
		/// <summary>
		/// Restores the base state and then the defaults from Init. Read calls this before
		/// reapplying context, so nothing from an earlier read carries over.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			this.Init();
		}
		/// <summary>
		/// Called before writing so the document's font and color tables already hold this run's
		/// entries. The GetColorIndex return values are discarded. The border color is passed even
		/// when it is transparent.
		/// </summary>
		internal override void BeforeWrite(ElbeLioDocument document)
		{
			if (this._font != null)
			{
				document.SetFont(this._font, true);
			}
			Color foreColor = this.ForeColor;
			if (!RtfColor.IsTransparent(foreColor))
			{
				document.GetColorIndex(foreColor);
			}
			if (!RtfColor.IsTransparent(this._backColor))
			{
				document.GetColorIndex(this._backColor);
			}
			document.GetColorIndex(this._borderColor);
		}

		/// <summary>
		/// True when any character is above 255, meaning it falls outside a single-byte range.
		/// </summary>
		public static bool IsUnicode(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				if ((int)text[i] > 255)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when any character falls in one of three code-point ranges: U+2E80..U+D7FF,
		/// U+F900..U+FAFF or U+FE30..U+FE4F. An empty string gives false.
		/// </summary>
		public static bool IsCJK(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c >= '⺀' && c <= '퟿')
				{
					return true;
				}
				if (c >= '豈' && c <= '﫿')
				{
					return true;
				}
				if (c >= '\uFE30' && c <= '\uFE4F')
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true once two characters of the same script group are counted: Hebrew, or Arabic
		/// including its presentation forms. Any character outside both groups resets both
		/// counters, so "אa" gives false and "אב" gives true. Null or empty input gives false.
		/// </summary>
		public static bool IsRightToLeft(string text)
		{
			if (text == null || text.Length == 0)
			{
				return false;
			}
			int num = 0;
			int num2 = 0;
			string text2 = text;
			for (int i = 0; i < text2.Length; i++)
			{
				char c = text2[i];
				if (c >= '\u0590' && c <= '\u05FF')
				{
					num2++;
					if (num2 > 1)
					{
						return true;
					}
				}
				else if ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFE'))
				{
					num++;
					if (num > 1)
					{
						return true;
					}
				}
				else
				{
					num = (num2 = 0);
				}
			}
			return false;
		}

		public static bool IsPunctuation(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				if (!char.IsPunctuation(text, i) || !char.IsWhiteSpace(text, i))
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the raw field, which can be null; use Text when an empty string is needed
		/// instead.
		/// </summary>
		public static implicit operator string(RtfString str)
		{
			return str._text;
		}

		/// <summary>
		/// Converts display text to its stored form. Typographic quotes, the bullet and the dashes
		/// become the control codes U+0091..U+0097, which hold the same glyphs in Windows-1252. A
		/// leading space is dropped unless begin is true.
		/// </summary>
		internal static string GetInside(string text, bool begin = false)
		{
			StringBuilder stringBuilder = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				switch (c)
				{
				case ' ':
					if (i > 0 || begin)
					{
						stringBuilder.Append(c);
					}
					continue;
				case '‘':
					stringBuilder.Append('\u0091');
					continue;
				case '’':
					stringBuilder.Append('\u0092');
					continue;
				case '“':
					stringBuilder.Append('\u0093');
					continue;
				case '”':
					stringBuilder.Append('\u0094');
					continue;
				case '•':
					stringBuilder.Append('\u0095');
					continue;
				case '–':
					stringBuilder.Append('\u0096');
					continue;
				case '—':
					stringBuilder.Append('\u0097');
					continue;
				}
				stringBuilder.Append(c);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reverses GetInside. It also shows every control character below a space as a pilcrow, so
		/// "\n" becomes "¶", and the codes U+0091..U+0097 go back to their typographic characters.
		/// </summary>
		internal static string GetOutside(string text)
		{
			StringBuilder stringBuilder = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c < ' ')
				{
					stringBuilder.Append('¶');
				}
				else if (c == '\u0091')
				{
					stringBuilder.Append('‘');
				}
				else if (c == '\u0092')
				{
					stringBuilder.Append('’');
				}
				else if (c == '\u0093')
				{
					stringBuilder.Append('“');
				}
				else if (c == '\u0094')
				{
					stringBuilder.Append('”');
				}
				else if (c == '\u0095')
				{
					stringBuilder.Append('•');
				}
				else if (c == '\u0096')
				{
					stringBuilder.Append('–');
				}
				else if (c == '\u0097')
				{
					stringBuilder.Append('—');
				}
				else
				{
					stringBuilder.Append(c);
				}
			}
			return stringBuilder.ToString();
		}
	}
	#endregion
}
