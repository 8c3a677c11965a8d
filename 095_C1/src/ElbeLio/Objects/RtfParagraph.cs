/*
 * Models one RTF paragraph: paragraph-level formatting (indents, spacing, tab stops, alignment,
 * font, color, list and table nesting) plus an RtfParagraphContent holding its runs and other
 * objects. Read pulls RTF tokens and sends text into the content and control words through
 * ReadAttribure. It stops at a \par, a group end or a control word that begins another structure,
 * which it pushes back for the caller. Write emits \pard, the cell or list context, formatting,
 * the content and a closing \par; other overloads write WordML or plain text. Font, ForeColor and
 * Alignment fall back to the style or document defaults when not set on the paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Globalization;
using C1.ElbeLio.Canvas.Objects;

namespace C1.ElbeLio.Objects
{
	class RtfParagraph : RtfFilledObject, IRtfContent, System.Collections.IEnumerable, IDocumentContent, IContent
	{
		// fields
		public const float DefaultSpaceBetweenLines = 12f;
		int _leftChars = -1;

		RtfParagraphContent _content;
		RtfParagraphStyle _style;
		RtfHorizontalAlignment _align;
		Font _font;
		Color _foreColor;

		float _firstIndent;
		float _leftIndent;
		float _rightIndent;
		float _spacesBefore;
		float _spacesAfter;
		float _spaceBetweenLines;
		float _leading;
		float _height;
		int _tableLevel;
		int _listLevel;
		int _listId;

		bool _clip;
		bool _wrap;
		bool _pageBreakBefore;
		RtfTextFlow _textFlow;

		List<float> _tabIndents;

		// ** ctor
		public RtfParagraph()
		{
			// Unlike the owner constructor, this one never calls Init, so fields keep their CLR
			// defaults, for example SpaceBetweenLines 0 instead of 12 and WordWrap false.
			_content = new RtfParagraphContent(this);			
			_tabIndents = new List<float>();
		}
		public RtfParagraph(RtfObject owner)
			: base(owner)
		{
			_content = new RtfParagraphContent(this);
			
			_tabIndents = new List<float>();

			Init();
		}

		/// <summary>
		/// Restores the defaults that Read's \plain and Reset depend on: 12-point line spacing,
		/// left-to-right flow, Undefined alignment so a style's alignment can take over, an unset
		/// fore color, and -1 for list id and level meaning no list. Indents, spacing before and
		/// after, and tab stops are left as they are.
		/// </summary>
		private void Init()
		{
			_spaceBetweenLines = DefaultSpaceBetweenLines;
			_textFlow = RtfTextFlow.LeftToRight;
			_align = RtfHorizontalAlignment.Undefined;
			// Alpha 0 marks the color as unset; the ForeColor getter tests it with
			// RtfColor.IsEmpty and then reports opaque black.
			_foreColor = Color.FromArgb(0, 0, 0, 0);
			_clip = _wrap = true;

			_listId = _listLevel = -1;
			_tableLevel = 0;
			_font = null;
		}

		// props
		public float FirstLineIndent
		{
			get { return _firstIndent; }
			set { _firstIndent = value; }
		}
		public int LeftChars
        {
			get { return _leftChars;  }
			set { _leftChars = value; }
		}
		public float LeftIndent
		{
			get { return _leftIndent; }
			set { _leftIndent = value; }
		}
		public float RightIndent
		{
			get { return _rightIndent; }
			set { _rightIndent = value; }
		}
		public float SpacesBefore
		{
			get { return _spacesBefore; }
			// Zero or negative input is stored as 0.0001, which keeps the value above zero so
			// WriteFormat still emits \sb; ReadAttribure writes the field directly and can leave
			// it at 0.
			set { _spacesBefore = value > 0 ? value : .0001f; }
		}
		public float SpacesAfter
		{
			get { return _spacesAfter; }
			set { _spacesAfter = value > 0 ? value : .0001f; }
		}
		public float SpaceBetweenLines
		{
			get { return _spaceBetweenLines; }
			set { _spaceBetweenLines = value; }
		}
		public float[] TabIndents
		{
			get 
			{
				// After the setter received null or an empty array the list is null, so callers
				// get an empty array rather than null.
				if (_tabIndents == null)
				{
					return new float[0];
				}
				return _tabIndents.ToArray(); 
			}
			set 
			{
				// Null or empty clears all stops. Otherwise existing entries are overwritten
				// position by position, extra values are appended, and the list is sorted; entries
				// past the new array's length stay, so {10,20,30} set to {5} becomes {5,20,30}.
				if (value == null || value.Length == 0)
				{
					_tabIndents = null;
					return;
				}

				if (_tabIndents == null)
				{
					_tabIndents = new List<float>();
				}

				for (int i = 0; i < value.Length; i++)
				{
					if (i < _tabIndents.Count)
					{
						_tabIndents[i] = value[i];
					}
					else
					{
						_tabIndents.Add(value[i]);
					}
				}

				_tabIndents.Sort();
			}
		}

		public RtfParagraphContent Content
		{
			get { return _content; }
		}
		public RtfParagraphStyle Style
		{
			get { return _style; }
			set { _style = value; }
		}
		public Font Font
		{
			get
			{
				if (_font == null)
				{
					// An explicit font wins; otherwise the style's paragraph font is used, or
					// Document.DefaultFont when no style is attached.
					return _style == null ? Document.DefaultFont : _style.Paragraph.Font;
				}
				return _font;
			}
			set { _font = value; }
		}
		public Color ForeColor
		{
			get 
			{
				if (RtfColor.IsEmpty(_foreColor))
				{
					return Color.FromArgb(255, 0, 0, 0);
				}
				return _foreColor; 
			}

			set
			{
				// Assigning the same color does nothing; a new color is first pushed into every
				// RtfString run in the content so the runs match the paragraph.
				if (_foreColor == value)
				{
					return;
				}
				foreach (RtfObject obj in _content)
				{
					RtfString str = obj as RtfString;
					if (str != null)
					{
						str.ForeColor = value;
					}
				}
				_foreColor = value;
			}
		}
		public RtfHorizontalAlignment Alignment
		{
			get 
			{
				// A style alignment other than Undefined overrides the paragraph's own value; the
				// setter also updates Document.CurrentAlignment.
				if (_style != null
					&& _style.Paragraph.Alignment != RtfHorizontalAlignment.Undefined)
				{
					return _style.Paragraph.Alignment;
				}

				return _align;
			}
			set { Document.CurrentAlignment = _align = value; }
		}
		public float Leading
		{
			get { return _leading; }
			set { _leading = value; }
		}
		public bool Clipped
		{
			get { return _clip; }
			set { _clip = value; }
		}
		public bool WordWrap
		{
			get { return _wrap; }
			set { _wrap = value; }
		}
		public bool PageBreakBefore
		{
			get { return _pageBreakBefore; }
			set { _pageBreakBefore = value; }
		}
		public RtfTextFlow TextFlow
		{
			get { return _textFlow; }
			set { _textFlow = value; }
		}

		public float Height
		{
			get { return _height; }
			set { _height = value; }
		}

		internal string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// Runs add their text and every other content object adds a line break, so runs
				// "a" and "b" around an object yield "a", a newline, then "b".
				foreach (RtfObject obj in Content)
				{
					if (obj is RtfString)
					{
						sb.Append(((RtfString)obj).Text);
					}
					else
					{
						sb.Append(Environment.NewLine);
					}
				}
				return sb.ToString();
			}
		}

		internal int TableLevel
		{
			get
			{
				// An \itap value above 1 from reading is used as is; otherwise the depth is the
				// number of RtfCell owners above this paragraph.
				if (_tableLevel > 1)
				{
					return _tableLevel;
				}
				else
				{
					return Owner.GetCountOwners(typeof(RtfCell));
				}
			}
		}

		internal int PreListId
		{
			get { return _listId; }
		}
		internal int PreListLevel
		{
			get { return _listLevel; }
		}

		internal float Hanging
		{
			get;
			set;
		}

		internal bool IsContentEmpty
		{
			get
			{
				// True for empty content or content made only of runs with empty text; any non-run
				// object makes it false.
				foreach (RtfObject obj in _content)
				{
					if (!(obj is RtfString) || ((RtfString)obj).Text != "")
					{
						return false;
					}
				}
				return true;
			}
		}

		internal CultureInfo Culture
		{
			get
			{
				CultureInfo def = Document.DefaultCulture;
				CultureInfo ret = def;
				// Adopts the first run's culture and falls back to the document default once two
				// runs disagree. The check only fires while the held culture differs from the
				// default, so runs in the default culture then de-DE yield de-DE, while de-DE then
				// fr-FR yield the default.
				foreach (RtfObject obj in _content)
				{
					if (obj is RtfString)
					{
						RtfString str = (RtfString)obj;
						if (ret != def && ret != str.Culture)
						{
							return def;
						}
						ret = str.Culture;
					}
				}
				return ret;
			}
		}

		public RtfObject Current
		{
			get { return _content.Current; }
		}
		public int Count
		{
			get { return _content.Count; }
		}

		public void Add(RtfObject obj)
		{
			_content.Add(obj);
		}
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _content.GetEnumerator();
		}

		internal bool IsListText(out int id, out int level)
		{
			id = level = -1;
			RtfListType preType = RtfListType.None;

			bool isListText = false;

			// When an owning paragraph exists, its content is asked for the list texts tied to
			// this paragraph; exactly one match supplies id and level directly and ends the
			// search.
			if (ParagraphOwner != null)
			{
				List<RtfListText> lists = ParagraphOwner.Content.GetListTexts(this, true);
				if (lists.Count == 1)
				{
					level = lists[0].ListLevel;
					id = lists[0].ListId;

					return true;
				}
			}

			RtfParagraphContent rtfPContent = Content;
			if (rtfPContent != null)
            {
				// Otherwise the paragraph's own list texts decide: the first fixes id, level and
				// list type, and the result stays true only if every later one ends up with the
				// same id and level.
				List<RtfListText> list = rtfPContent.GetListTexts(false);
				foreach (RtfListText text in list)
				{
					if(id < 0 && level < 0)
					{
						id = text.ListId;
						preType = text.ListType;
						level = text.ListLevel;

						isListText = true;
						continue;
					}
										
					// Later list texts with no id and level of their own (both 0 or below) inherit
					// the first one's values when that id is positive; this writes into the
					// RtfListText objects themselves.
					if (id > 0)
                    {
						if (text.ListId <= 0 && text.ListLevel <= 0)
						{
							text.ListId = id;
							text.ListLevel = level;
							continue;
						}
					}
					
					// A later list text of a higher list type at the same level is moved one level
					// deeper, for example from 0 to 1, which then no longer matches the held level
					// and makes the result false.
					if (preType < text.ListType)
                    {
						if(level == text.ListLevel)
                        {
							text.ListLevel = level + 1;
						}						
					}

					if (id != text.ListId || level != text.ListLevel)
					{
						isListText = false;
					}
				}
			}
			return isListText;
		}

		internal bool ReadAttribure(RtfReader reader)
		{
			// Fill and pattern control words are tried before the paragraph's own ones; true means
			// the current control word was consumed, false lets the caller handle it.
			if (ReadFilling(reader, string.Empty))
			{
				return true;
			}
			if (ReadPattern(reader, string.Empty))
			{
				return true;
			}

			RtfNumberElement element = reader.Element as RtfNumberElement;
			if (element != null)
			{
				switch (reader.Name)
				{
					case "fi":
						// RTF gives lengths in twips, 20 per point, so \fi-360 becomes -18 and
						// \li720 becomes 36.
						_firstIndent = (float)element.Number / 20;
						return true;
					case "li":
						_leftIndent = (float)element.Number / 20;
						return true;
					case "ri":
						_rightIndent = (float)element.Number / 20;
						return true;
					case "sb":
						_spacesBefore = (float)element.Number / 20;
						return true;
					case "sa":
						_spacesAfter = (float)element.Number / 20;
						return true;
					case "sl":
						_spaceBetweenLines = (float)element.Number / 20;
						return true;
					case "tx":
						// Each \tx appends one stop in reading order; unlike the TabIndents setter
						// nothing sorts here.
						if (_tabIndents == null)
						{
							_tabIndents = new List<float>();
						}
						_tabIndents.Add((float)element.Number / 20);
						return true;
					case "slmult":
						return true;
					case "rin":
					case "lin":
						return true;
					case "itap":
						_tableLevel = element.Number;
						return true;
					case "insrsid":
						return true;
					case "ls":
						// \ls and \ilvl store their number but leave the switch with break, so the
						// method still returns false and Read passes them on to
						// RtfInnerDocument.RtfFormat.
						_listId = element.Number;
						break;
					case "ilvl":
						_listLevel = element.Number;
						break;
				}
			}
			else if (reader.Element is RtfNameElement)
			{
				switch (reader.Name)
				{
					case "ql":
						Alignment = reader.Document.CurrentAlignment
							= RtfHorizontalAlignment.Left;
						return true;
					case "qc":
						Alignment = reader.Document.CurrentAlignment
							= RtfHorizontalAlignment.Center;
						return true;
					case "qr":
						Alignment = reader.Document.CurrentAlignment
							= RtfHorizontalAlignment.Right;
						return true;
					case "qj":
						Alignment = reader.Document.CurrentAlignment
							= RtfHorizontalAlignment.Justify;
						return true;
					case "brdrt":
					case "brdrl":
					case "brdrb":
					case "brdrr":
                        ReadBorder(reader, reader.Name);
                        return true;

                    // ignore
                    case "aspalpha":
					case "aspnum":
					case "adjustright":
					case "faauto":
					case "cgrid":
                    case "widctlpar":
                    case "nowidctlpar":
					case "loch":
					case "hich":
                        return true;
                }
			}
			return false;
		}
        internal override void Read(RtfReader reader)
		{
			// str is the run that text is being appended to; ReadText returns the run to continue
			// with, so consecutive text tokens share it.
			RtfString str = null;
			int depth = reader.Depth;
			// Clears list values so only the \ls and \ilvl met during this read count.
			_listLevel = _listId = -1;

			try
			{
				while (reader.Read(false, false))
				{
					if (reader.IsTextContent)
					{
						str = _content.ReadText(reader, str);
						continue;
					}
					switch (reader.ElementType)
					{
						case RtfElementType.NewLine:
							break;
						case RtfElementType.TextAttribute:
							break;
						case RtfElementType.NameAttribure:
							switch (reader.Name)
							{
								case "intbl":
									break;
								case "plain":
									// \plain restores paragraph defaults and resets the reader's
									// font and color to the document's.
									Init();
									reader.Font = Document.DefaultFont;
									reader.ForeColor = Document.DefaultForeColor;
									break;
								case "pard":
									if (_content.Count > 0)
									{
										// A \pard after content starts the next paragraph: Repeat
										// hands the token back so the next reader sees it. On an
										// empty paragraph it is simply absorbed.
										reader.Repeat();
										return;
									}
									break;
								case "tqr":
								case "listtext":
								case "nesttableprops":
								case "trowd":
								case "nestcell":
								case "cell":
								case "field":
								case "page":
								case "column":
									// These control words open content this paragraph does not
									// hold (rows, cells, fields, breaks, list text); the token is
									// handed back and reading stops.
									reader.Repeat();
									return;
								case "par":
									// The current run, or a new empty run when no text was read,
									// is added at the paragraph end.
									Add(str == null ? new RtfString(_content) : str);
									// Inside a table cell \par does not end the paragraph; reading
									// continues until a cell or row control word or the group end.
									if (CellOwner != null)
									{
										break;
									}
									return;
								default:
									if (ReadAttribure(reader)
										|| RtfContent.Read(reader, (IRtfContent)this, ref _content))
									{
										break;
									}
									RtfInnerDocument.RtfFormat(reader);
									break;
							}
							break;
						case RtfElementType.NumberAttribure:
							if (ReadAttribure(reader))
							{
								break;
							}
							RtfInnerDocument.RtfFormat(reader);
							break;
						case RtfElementType.OrdinaryGroup:
						case RtfElementType.SpecificGroup:
							RtfGroupElement element = (RtfGroupElement)reader.Element;
							// A closed group at a shallower depth than where reading began ends
							// the paragraph's enclosing group.
							if (depth > reader.Depth && element.Closed)
							{
								return;
							}
							break;
						default:
							RtfInnerDocument.RtfFormat(reader);
							break;
					}
				}
			}
			finally
			{
				// Runs on every exit, including returns and exceptions, storing the reader's font
				// for the starting depth as the paragraph font.
				_font = reader.GetFont(depth);
			}
		}

		internal override void Write(RtfWriter writer)
		{
			// \pard comes first so inherited paragraph state is reset before anything else, then
			// \intbl (with \itap for nested cells) or \plain.
			writer.WriteName("pard");
			RtfCell cellOwner = CellOwner;
			if (cellOwner != null)
			{
				writer.WriteName("intbl");

				// \itap is written only for nesting deeper than one, so a paragraph in a cell of a
				// table inside another cell gives 2.
				int level = GetCountOwners(typeof(RtfCell));
				if (level > 1)
				{
					writer.WriteNumber("itap", level);
				}
			}
			else
			{
				writer.WriteName("plain");
			}
			// With no style name, formatting is written inline; a named style writes itself
			// instead through WriteToText.
			if (string.IsNullOrEmpty(Style?.Name))
			{
				writer.WriteName("nowidctlpar");

				int id, level;
				// List paragraphs copy the format of the matching level in the first list
				// template; a level outside that template writes no paragraph format.
				if (IsListText(out id, out level))
				{
					RtfListTable listTable = Document.Inner.ListTable;
					RtfListTemplate listTemplate = listTable != null && listTable.Count > 0 ? listTable[0] as RtfListTemplate : null;
					if (listTemplate != null && level >= 0 && level < listTemplate.Count)
					{
						listTemplate[level].Paragraph.WriteFormat(writer);
					}
				}
				else
				{
					WriteFormat(writer);
				}

				if (_pageBreakBefore)
				{
					writer.WriteName("pagebb");
				}
				base.Write(writer);
			}
			else
			{
				Style.WriteToText(writer);
			}

			// The font is written only when set explicitly and different from the style's
			// paragraph font.
			if (_font != null
			    && (Style == null || !_font.Equals(Style?.Paragraph.Font)))
            {
                RtfString.WriteFont(writer, Document, _font, 0);
            }

			Color c = ForeColor;
			// Unset and black colors are skipped, as is a color equal to the style's; \cf takes
			// the document's color index plus one.
			if (!RtfColor.IsEmpty(c) && !RtfColor.IsBlack(c)
				&& (Style == null || c != Style?.Paragraph.ForeColor))
			{
				writer.WriteNumber("cf", 1 + Document.GetColorIndex(c));
			}

			switch (Alignment)
			{
				case RtfHorizontalAlignment.Center:
					writer.WriteName("qc");
					break;
				case RtfHorizontalAlignment.Justify:
					writer.WriteName("qj");
					break;
				case RtfHorizontalAlignment.Left:
					writer.WriteName("ql");
					break;
				case RtfHorizontalAlignment.Right:
					writer.WriteName("qr");
					break;
			}

			writer.WriteSpace();
			_content.Write(writer);

			// List text objects end after their content with no \par.
			if (this is RtfListText)
			{
				return;
			}
			if (cellOwner != null)
			{
				// In a cell, \par is written unless this is the cell's last content item or the
				// content's Current item is an empty run; outside a cell only the empty-run case
				// suppresses it.
				int count = cellOwner.Content.Count;
				if ((count <= 0 || cellOwner.Content[count - 1] != this) && (!(_content.Current is RtfString) || !(((RtfString)_content.Current).Text == "")))
				{
					writer.WriteName("par");
				}
			}
			else if (!(_content.Current is RtfString) || ((RtfString)_content.Current).Text != "")
			{
				writer.WriteName("par");
			}
		}

		internal void WriteFormat(RtfWriter writer)
		{
			switch (Alignment)
			{
				case RtfHorizontalAlignment.Left:
				default:
					writer.WriteName("ql");
					break;
				case RtfHorizontalAlignment.Center:
					writer.WriteName("qc");
					break;
				case RtfHorizontalAlignment.Right:
					writer.WriteName("qr");
					break;
				case RtfHorizontalAlignment.Justify:
					writer.WriteName("qj");
					break;
			}
			writer.WriteSpace();

			// \fi is written only when it differs from \li; \li and \ri are always written.
			if (_firstIndent != _leftIndent)
			{
				writer.WriteNumber("fi", _firstIndent);
			}
			writer.WriteNumber("li", _leftIndent);
			writer.WriteNumber("ri", _rightIndent);
			if (_spacesBefore > 0)
			{
				writer.WriteNumber("sb", _spacesBefore);
			}
			if (_spacesAfter > 0)
			{
				writer.WriteNumber("sa", _spacesAfter);
			}
			if (_spaceBetweenLines != RtfParagraph.DefaultSpaceBetweenLines)
			{
				writer.WriteNumber("sl", _spaceBetweenLines);
			}
			// Tab stops, when present, are preceded by \slmult1 and written in list order.
			if (_tabIndents != null && _tabIndents.Count > 0)
			{
				writer.WriteNumber("slmult", 1);
				foreach (float indent in _tabIndents)
				{
					writer.WriteNumber("tx", indent);
				}
			}
			writer.WriteName("aspalpha");
			writer.WriteName("faauto");
			writer.WriteSpace();

			if (_font != null)
			{
				// \fs is in half-points, so a 10.5-point font writes 21; the cast truncates, so
				// 10.7 also gives 21.
				writer.WriteNumber("fs", (int)(_font.Size * 2));
			}
			Color c = ForeColor;
			if (!RtfColor.IsBlack(c))
			{
				writer.WriteNumber("cf", 1 + Document.GetColorIndex(c));
			}
			CultureInfo cultureInfo = Culture;
			// Both \lang and \langfe take the LCID of the paragraph's common culture from Culture.
			writer.WriteNumber("lang", cultureInfo.TextInfo.LCID);
			writer.WriteNumber("langfe", cultureInfo.TextInfo.LCID);
			if (_font != null)
			{
				// The same font table index goes to both \af entries, after \loch and after \hich.
				int fontIdx = Document.Inner.Fonts.IndexOf(_font);
				writer.WriteName("loch");
				writer.WriteNumber("af", fontIdx);
				writer.WriteName("hich");
				writer.WriteNumber("af", fontIdx);
			}
		}

		internal override void Read(System.Xml.XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string wordNs = "http://schemas.microsoft.com/office/word/2003/wordml";
			// A paragraph without content still writes an empty w:p element.
			writer.WriteStartElement("w", "p", wordNs);
			if (_content.Count > 0)
			{
				// The shared run properties are taken from the runs; other content has none.
				var runs = _content.List.OfType<RtfString>().ToArray();
				if (runs.Length > 0)
				{
					writer.WriteStartElement("w", "pPr", wordNs);
					RtfString.XmlProperty(writer, Document, runs);
					writer.WriteEndElement();
				}
				_content.Write(writer);
			}
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}
		internal override void Write(TextWriter writer)
		{
			// Plain text export writes the content followed by one line break per paragraph.
			_content.Write(writer);
			writer.WriteLine();
		}

		// overrides
		public override bool IsEmpty
		{
			// A paragraph is never reported empty, even without content; IsContentEmpty answers
			// that question instead.
			get { return false; }
		}
		public override RtfObject Clone()
		{
			RtfParagraph paragraph = (RtfParagraph)base.Clone();
			// The clone gets its own new content collection, so it shares no content objects with
			// the original and starts without any.
			paragraph._content = new RtfParagraphContent(paragraph);
			return paragraph;
		}
		internal override void Reset()
		{
			base.Reset();
			_content.Clear();

			_tabIndents?.Clear();
			Init();
		}
		internal override void BeforeWrite(ElbeLioDocument document)
		{
			// Content is prepared first; a named style not yet in the document's style table is
			// then prepared and added, and an explicit font is registered with the document
			// through SetFont.
			_content.BeforeWrite(document);
			base.BeforeWrite(document);

			if (_style != null && !string.IsNullOrEmpty(_style.Name) && !document.Inner.Styles.Contains(_style))
			{
				_style.BeforeWrite(document);
				document.Inner.Styles.Add(_style);
			}
			if (_font != null)
			{
				document.SetFont(_font, true);
			}
		}

		internal Font GetFont()
		{
			Font font = null;
			// Returns the one font shared by runs that set one; runs without a font are ignored.
			// If two runs set different fonts, or none sets one, the paragraph Font is returned.
			foreach (RtfObject item in _content)
			{
				RtfString str = item as RtfString;
				if (str != null)
				{
					if (font != null && str._font != null
						&& font != str._font)
					{
						return Font;
					}
					font = str._font;
				}
			}
			if (font == null)
			{
				return Font;
			}
			return font;
		}
		internal Color GetForeColor()
		{
			// Starts from the paragraph color and, while the held color is black, adopts each
			// run's color; once it is non-black, a run with another color returns ForeColor. With
			// a black paragraph, runs black then red give red, while red then blue give black.
			Color c = ForeColor;
			foreach (RtfObject item in _content)
			{
				RtfString str = item as RtfString;
				if (str != null)
				{
					if (!RtfColor.IsBlack(c) && c != str.ForeColor)
					{
						return ForeColor;
					}
					c = str.ForeColor;
				}
			}
			return c;
		}
		internal Color GetBackColor()
		{
			// Same pattern for back colors, starting from transparent white: the first
			// non-transparent run color is held, and a different later one returns transparent
			// white.
			Color tmp = Color.FromArgb(0, 255, 255, 255);
			foreach (RtfObject item in _content)
			{
				RtfString str = item as RtfString;
				if (str != null)
				{
					if (!RtfColor.IsTransparent(tmp) && tmp != str.BackColor)
					{
						return Color.FromArgb(0, 255, 255, 255);
					}
					tmp = str.BackColor;
				}
			}
			return tmp;
		}
	}
}
