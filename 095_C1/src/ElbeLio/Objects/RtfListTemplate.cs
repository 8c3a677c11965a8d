/*
 * Reads and writes the RTF list table: RtfListTemplate is a collection of RtfListLevel items, one
 * per level, and RtfListOverride holds the attributes of one list override. Each RTF Read loop
 * starts at the reader's current depth and consumes keywords until a closed group takes the depth
 * below that start. Nested groups that are not handled pass to RtfInnerDocument.RtfFormat. A level
 * keeps its number pattern as "%n" placeholders. On read, GetListText turns RTF's
 * control-character form into that pattern, and on write GetListRtf turns it back. The XML and
 * plain-text members are empty or write only an empty annotation element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace C1.ElbeLio.Objects
{
	/// <summary>
	/// Represents template for list numbering.
	/// </summary>
	internal class RtfListTemplate : RtfCollection, IRtfList
	{
		#region 構築・破棄

		/// <summary>
		/// Init sets NumId and ListId to -1, so a template whose group has no "listid" keyword can
		/// be told apart from one with id 0.
		/// </summary>
		internal RtfListTemplate(RtfListTable owner)
			: base(owner)
		{
			Init();
		}

		private void Init()
		{
			NumId = -1;
			ListId = -1;
		}

		#endregion
		#region IRtfList メンバ

		/// <summary>
		/// IRtfList identifies a template by ListId. Write leaves out "listid" only when this value
		/// is 0, so the unset value -1 is written.
		/// </summary>
		public int Id { get { return ListId; } }

		#endregion
		#region オブジェクト モデル

		/// <summary>
		/// Gets the identifier of the template.
		/// </summary>
		public int TemplateId { get; internal set; }

		/// <summary>
		/// Gets or sets the level count of the template.
		/// </summary>
		public int LevelCount
		{
			// The stored value is kept raw and clamped only when read: 12 reads as 9 and -3 reads
			// as 0. Write uses this clamped value to choose between "listsimple" and "listhybrid".
			get { return Math.Max(0, Math.Min(_levels, 9)); }
			set { _levels = value; }
		}

		/// <summary>
		/// Gets or sets the identifier of the numbering instance.
		/// </summary>
		internal int NumId { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the abstract list.
		/// </summary>
		internal int ListId { get; set; }

		/// <summary>
		/// Gets or sets the format level count of the template.
		/// </summary>
		internal int FormatLevelCount
		{
			get { return Math.Max(0, Math.Min(_formats, 9)); }
			set { _formats = value; }
		}

		/// <summary>
		/// Gets or sets the list order.
		/// </summary>
		public int ListOrder
		{
			// A value that is not positive falls back to ListId, or to 0 when ListId is unset. For
			// example, _order 0 with ListId 5 gives 5, and with ListId -1 it gives 0.
			get { return _order <= 0 ? (ListId >= 0 ? ListId : 0) : _order; }
			set { _order = value; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether starting number is specified in the numbering instance.
		/// </summary>
		internal bool IsOverrideStartAt { get; set; }

		/// <summary>
		/// Gets or sets the type of the numbering.
		/// </summary>
		internal RtfListType ListType { get; set; }

		private int _levels;
		private int _formats;
		private int _order;

		#endregion
		#region 内部処理

		/// <summary>
		/// Levels are added in the order their "listlevel" groups appear, so this[i] is level i,
		/// which RtfListText relies on when it indexes by ListLevel. "listhybrid" sets LevelCount
		/// to 0 and "listsimple" sets it to the given number, so the keyword read last decides the
		/// count.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			int dep = reader.Depth;
			while (reader.Read())
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var t = (RtfNameElement)reader.Element;
						switch (reader.Name)
						{
							case "listlevel":
								// Each level reads its own "listlevel" group to its closing brace
								// before it is added, so this loop resumes after that group.
								var level = new RtfListLevel(this);
								level.Read(reader);
								Add(level);
								break;
							case "listhybrid":
								LevelCount = 0;
								break;
							case "listname":
								// The list name group is skipped whole and not stored.
								RtfContent.GroupIgnore(reader);
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.NumberAttribure:
						var n = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "listid":
								ListId = n.Number;
								break;
							case "listtemplateid":
								TemplateId = n.Number;
								break;
							case "listsimple":
								LevelCount = n.Number;
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var g = (RtfGroupElement)reader.Element;
						// Only a closed group that drops below the starting depth ends this
						// template. Any other group must be nested inside it, which RtfTest
						// checks.
						if (dep > reader.Depth && g.Closed)
							return;
						ElbeLioDocument.RtfTest(dep <= reader.Depth);
						break;

					case RtfElementType.NewLine: break;
					case RtfElementType.TextAttribute: break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}

		/// <summary>
		/// "listsimple" is written only for 1 to 8 levels. A count of 0 or 9 writes "listhybrid"
		/// instead. Levels follow in collection order, and "listid" comes after them.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("list");
			writer.WriteNumber("listtemplateid", TemplateId);
			if (LevelCount > 0 && LevelCount < 9)
				writer.WriteNumber("listsimple", LevelCount);
			else
				writer.WriteName("listhybrid");
			foreach (RtfListLevel level in this)
				level.Write(writer);
			if (Id != 0)
				writer.WriteNumber("listid", Id);
			writer.WriteEndGroup();
		}

		internal override void Read(System.Xml.XmlReader reader)
		{
		}

		internal override void Write(System.Xml.XmlWriter writer)
		{
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		#endregion
		#region List 実装

		public new RtfListLevel this[int index]
		{
			get { return (RtfListLevel)base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// Only the levels are copied, each through its own Clone. TemplateId, ListId and the
		/// counts of the new template keep the constructor's defaults.
		/// </summary>
		public override RtfCollection Clone(RtfObject owner)
		{
			// A template must belong to a list table, so any other owner raises FormatException
			// before anything is copied.
			if (!(owner is RtfListTable))
				throw new FormatException("The owner is Word/RTF list table only.");
			var template = new RtfListTemplate((RtfListTable)owner);
			for (int i = 0; i < Count; i++)
			{
				var level = (RtfListLevel)this[i].Clone();
				template.Add(level);
			}
			return template;
		}

		/// <summary>
		/// Anything that is not an RtfListLevel raises ArgumentException, which keeps the casts in
		/// the indexer and the foreach loops valid.
		/// </summary>
		internal override bool OnValidate(RtfObject value)
		{
			if (!(value is RtfListLevel))
				throw new System.ArgumentException("Collection for only RtfFont objects.");
			return base.OnValidate(value);
		}

		internal override void Reset()
		{
			base.Reset();
			// Init runs after base.Reset so that NumId and ListId go back to -1.
			Init();
		}

		#endregion
	}

	/// <summary>
	/// Represents level node of the template for list numbering.
	/// </summary>
	internal class RtfListLevel : RtfObject
	{
		#region 構築・破棄

		/// <summary>
		/// A level defaults to arabic numbering and has an empty string inside its own paragraph.
		/// That string carries the font and character attributes of the number.
		/// </summary>
		internal RtfListLevel(RtfListTemplate owner)
			: base(owner)
		{
			Init();
		}

		private void Init()
		{
			_paragraph = new RtfParagraph(this);
			// Text reads Content[0], so this first element must stay in place for ReadAttribure,
			// SetFont and WriteFont to work.
			_paragraph.Add(new RtfString(_paragraph));
			ListType = RtfListType.ArabicNumeral;
		}

		#endregion
		#region オブジェクト モデル

		public int Level { get; internal set; }
		public int StartAt { get; set; }
		public float LevelIndent { get; set; }
		public float LevelSpace { get; set; }
		public string LevelText
		{
			get { return _text == null ? string.Empty : _text; }
			set { _text = value; }
		}
		/// <summary>
		/// Each number is stored as one char of _numbers. For example, {1, 3} becomes "\x1\x3", and
		/// the getter turns each char back into its code.
		/// </summary>
		public int[] LevelNumbers
		{
			get
			{
				string str = _numbers != null ? _numbers : string.Empty;
				int[] numbers = new int[str.Length];
				for (int i = 0; i < str.Length; i++)
					numbers[i] = str[i];
				return numbers;
			}
			set
			{
				// A null or empty array leaves _numbers null, so the getter returns an empty array
				// and Write falls back to "\x1".
				_numbers = null;
				if (value != null)
				{
					System.Text.StringBuilder str = new System.Text.StringBuilder();
					for (int i = 0; i < value.Length; i++)
						str.Append((char)value[i]);
					if (str.Length > 0)
						_numbers = str.ToString();
				}
			}
		}
		public RtfListType ListType { get; set; }
		public RtfListLevelChar LevelChar { get; set; }
		public RtfHorizontalAlignment Alignment { get; set; }

		internal RtfParagraph Paragraph { get { return _paragraph; } }

		internal RtfString Text { get { return _paragraph.Content[0] as RtfString; } }

		private bool _word6;
		private string _text;
		private string _numbers;
		private RtfParagraph _paragraph;

		private string ReadNumbers(RtfReader reader)
		{
			var flag = false;
			var dep = reader.Depth;
			var str = new System.Text.StringBuilder();
			while (reader.Read())
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var t = (RtfNameElement)reader.Element;
						var name = reader.Name;
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.NumberAttribure:
						var e = (RtfNumberElement)reader.Element;
						var attr = reader.Name;
						switch (attr)
						{
							case "leveltemplateid": break;
							// A "u" value is taken as a Unicode char and one "?" fallback is
							// skipped, whether or not a "uc" marker comes first.
							case "uc": flag = true; break;
							case "u":
								flag = true;
								var n = e.Number;
								if (n < 0)
									n = 0x10000 + n;
								// Code points up to 0xff add nothing here, but they still set
								// flag, so a following "?" is dropped.
								if (n <= 0xff)
									break;
								str.Append((char)n);
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var g = (RtfGroupElement)reader.Element;
						if (dep > reader.Depth && g.Closed)
							return str.ToString().TrimEnd(';');
						ElbeLioDocument.RtfTest(dep <= reader.Depth);
						break;

					case RtfElementType.TextAttribute:
						if (!flag || reader.Value != "?")
							str.Append(reader.Value);
						flag = false;
						break;

					case RtfElementType.NewLine: break;
					case RtfElementType.Semicolon: break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
			return str.ToString().TrimEnd(';');
		}

		#endregion
		#region 内部処理

		/// <summary>
		/// Fills this level from one "listlevel" group. Number format, alignment, start value and
		/// indents go to properties, font and colour keywords go to Text, and indent keywords go to
		/// Paragraph.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			int dep = reader.Depth;
			while (reader.Read())
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var t = (RtfNameElement)reader.Element;
						switch (reader.Name)
						{
							case "lvltentative": break;
							case "levelpicturenosize": break;
							case "jclisttab": break;
							case "levelnumbers":
								string numbers = ReadNumbers(reader);
								// An empty "levelnumbers" group keeps the current value.
								// "continue" moves straight on to the next reader element.
								if (numbers.Length > 0)
									_numbers = numbers;
								else
									continue;
								break;
							case "leveltext":
								string text = ReadNumbers(reader);
								// The first char must equal the length of the rest. "\x2\x0."
								// passes because its first char is 2 and the rest is 2 long. Any
								// other text is ignored.
								if (text.Length <= 0 || text.Length - 1 != text[0])
									continue;
								// The control chars become placeholders, so "\x0." is stored as
								// "%1.". _numbers is then reset to "\x1", which a "levelnumbers"
								// group read later replaces.
								LevelText = GetListText(text.Substring(1));
								_numbers = "\x1";
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.NumberAttribure:
						var n = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "levelprev": break;
							case "levelprevspace": break;
							case "levellegal": break;
							case "levelnorestart": break;
							case "levelpicture": break;
							case "levelstartat": StartAt = n.Number; break;
							case "levelnfc": case "levelnfcn": ListType = (RtfListType)n.Number; break;
							case "leveljc": case "leveljcn": Alignment = (RtfHorizontalAlignment)n.Number; break;
							case "levelold": _word6 = n.Number == 1; break;
							// RTF gives these values in twips, and dividing by 20 gives points:
							// 360 becomes 18.0.
							case "levelindent": LevelIndent = n.Number / 20.0f; break;
							case "levelspace": LevelSpace = n.Number / 20.0f; break;
							case "levelfollow": LevelChar = (RtfListLevelChar)n.Number; break;
							case "f": case "fs": case "b": case "i": case "strike":
								// When the font attribute is not taken up, SetFont is skipped.
								if (!Text.ReadAttribure(reader))
									continue;
								Text.SetFont(reader, Text.Font);
								break;
							case "lang": case "cf": case "highlight": case "expndtw":
								Text.ReadAttribure(reader);
								break;
							case "fi": case "li": case "lin":
								Paragraph.ReadAttribure(reader);
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var g = (RtfGroupElement)reader.Element;
						if (dep > reader.Depth && g.Closed)
							return;
						ElbeLioDocument.RtfTest(dep <= reader.Depth);
						break;

					case RtfElementType.NewLine: break;
					case RtfElementType.TextAttribute: break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}
		/// <summary>
		/// Writes one "listlevel" group. Format and alignment appear under both the old and the new
		/// keyword, then "leveltext", then "levelnumbers" for types that show a number, then the
		/// font, the character attributes and the indents.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			const string ListLevel = "listlevel";
			const string LevelText = "leveltext";
			const string LevelTemplateId = "leveltemplateid";
			const string LevelStartAt = "levelstartat";
			const string LevelNFC = "levelnfc";
			const string LevelNFCN = "levelnfcn";
			const string LevelJC = "leveljc";
			const string LevelJCN = "leveljcn";
			const string LevelFollow = "levelfollow";
			const string LevelNumbers = "levelnumbers";
			const string LevelIndent = "levelindent";
			const string LevelSpace = "levelspace";
			const string FIndent = "fi";
			const string LIndent = "li";

			writer.WriteStartGroup();
			writer.WriteName(ListLevel);
			writer.WriteNumber(LevelNFC, (int)ListType);
			writer.WriteNumber(LevelNFCN, (int)ListType);
			writer.WriteNumber(LevelJC, (int)Alignment);
			writer.WriteNumber(LevelJCN, (int)Alignment);
			writer.WriteNumber(LevelFollow, (int)LevelChar);
			writer.WriteNumber(LevelStartAt, StartAt);
			writer.WriteNumber(LevelSpace, this.LevelSpace);
			writer.WriteNumber(LevelIndent, this.LevelIndent);

			var template = Owner as RtfListTemplate;
			writer.WriteStartGroup();
			writer.WriteName(LevelText);
			if (template != null)
				writer.WriteNumber(LevelTemplateId, template.TemplateId);

			if (!string.IsNullOrEmpty(_text))
			{
				// The text is written with a leading length char: "%1." converts to "\x0.", which
				// is 2 chars long, so "\x2" goes first. With empty text the group holds only the
				// template id and the semicolon.
				var rtf = GetListRtf(_text);
				writer.WriteText(new string((char)rtf.Length, 1), false);
				writer.WriteText(rtf);
			}
			writer.WriteSemicolon();
			writer.WriteEndGroup();

			var type = ListType;
			switch (type)
			{
				// Bullet and unnumbered types write no "levelnumbers" group. Every other type
				// writes _numbers, or "\x1" when it is empty.
				case RtfListType.Bullet:
				case RtfListType.None:
				case RtfListType.FullWidthBullet:
				case RtfListType.EnclosedCircle:
					break;
				default:
					writer.WriteStartGroup();
					writer.WriteName(LevelNumbers);
					if (!string.IsNullOrEmpty(_numbers))
						writer.WriteText(_numbers);
					else
						writer.WriteText("\x1");
					writer.WriteSemicolon();
					writer.WriteEndGroup();
					break;
			}

			// The font is written only when it differs from the document default.
			if (!Document.DefaultFont.Equals(Text.Font))
				Text.WriteFont(writer);
			Text.WriteAttributes(writer);
			writer.WriteSpace();

			var li = Paragraph.LeftIndent;
			writer.WriteNumber(FIndent, Paragraph.FirstLineIndent);
			writer.WriteNumber(LIndent, li);
			// "lin" repeats the "li" value.
			writer.WriteNumber("lin", li);

			writer.WriteEndGroup();
		}

		internal override void Read(System.Xml.XmlReader reader)
		{
		}

		internal override void Write(System.Xml.XmlWriter writer)
		{
			// Only an empty aml annotation element is written for this level.
			var aml = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("aml", "annotation", aml);
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		internal override void Reset()
		{
			base.Reset();
			Init();
		}

		internal override void BeforeWrite(ElbeLioDocument document)
		{
			base.BeforeWrite(document);

			// Pending state of the paragraph that holds the number's formatting is prepared
			// together with the level.
			_paragraph?.BeforeWrite(document);
		}

		#endregion

		/// <summary>
		/// Turns each "%n" into the char with code n-1, so "%1.%2" becomes "\x0.\x1". A "%" that is
		/// not followed by digits is copied as it is.
		/// </summary>
		private static string GetListRtf(string text)
		{
			var str = new System.Text.StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '%')
				{
					System.Text.StringBuilder num = new System.Text.StringBuilder();
					while (i + 1 < text.Length && char.IsDigit(text[i + 1]))
					{
						i++;
						num.Append(text[i]);
					}
					if (num.Length > 0)
					{
						int n = int.Parse(num.ToString());
						str.Append((char)(n - 1));
						continue;
					}
				}
				str.Append(text[i]);
			}
			return str.ToString();
		}

		/// <summary>
		/// Does the same conversion as GetListRtf and also returns each placeholder number in
		/// order: "%1.%2" gives numbers {1, 2}.
		/// </summary>
		private static string GetListText(string text, out int[] numbers)
		{
			var indexes = new List<int>();
			var str = new System.Text.StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '%')
				{
					System.Text.StringBuilder num = new System.Text.StringBuilder();
					while (i + 1 < text.Length && char.IsDigit(text[i + 1]))
					{
						i++;
						num.Append(text[i]);
					}
					if (num.Length > 0)
					{
						int n = int.Parse(num.ToString());
						str.Append((char)(n - 1));
						indexes.Add(n);
						continue;
					}
				}
				str.Append(text[i]);
			}
			numbers = indexes.ToArray();
			return str.ToString();
		}

		/// <summary>
		/// Reverses GetListRtf: every char below 32 becomes "%" followed by its code plus 1, so
		/// "\x0." becomes "%1.".
		/// </summary>
		private static string GetListText(string text)
		{
			var str = new System.Text.StringBuilder();
			var txt = text;
			for (int i = 0; i < txt.Length; i++)
			{
				var c = txt[i];
				if (c < 32)
					str.AppendFormat("%{0}", 1 + c);
				else
					str.Append(c);
			}
			return str.ToString();
		}
	}

	/// <summary>
	/// Represents list override.
	/// </summary>
	internal class RtfListOverride : RtfObject
	{
		#region 構築・破棄

		internal RtfListOverride(RtfListTable owner)
			: base(owner)
		{
			Init();
		}

		private void Init()
		{
		}

		#endregion
		#region オブジェクト モデル

		public int Id { get; internal set; }
		/// <summary>
		/// Both counts are clamped to 0 through 9 when read, as in RtfListTemplate.
		/// </summary>
		public int LevelCount { get { return Math.Max(0, Math.Min(_levels, 9)); } set { _levels = value; } }
		public int FormatLevelCount { get { return Math.Max(0, Math.Min(_formats, 9)); } set { _formats = value; } }
		public int ListOrder { get; set; }
		public bool IsOverrideStartAt { get; set; }

		private int _levels;
		private int _formats;

		#endregion
		#region 読み込み

		/// <summary>
		/// Collects the override attributes. "listoverridestartat" only sets the flag, "listid"
		/// sets Id and "ls" sets ListOrder. Other keywords and groups go to
		/// RtfInnerDocument.RtfFormat until the group closes.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			int dep = reader.Depth;
			while (reader.Read())
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						var t = (RtfNameElement)reader.Element;
						if (reader.Name == "listoverridestartat")
							IsOverrideStartAt = true;
						else
							RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.NumberAttribure:
						var n = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "listid": Id = n.Number; break;
							case "listoverridecount": LevelCount = n.Number; break;
							case "ls": ListOrder = n.Number; break;
							case "listoverrideformat": FormatLevelCount = n.Number; break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						var g = (RtfGroupElement)reader.Element;
						if (dep > reader.Depth && g.Closed)
							return;
						ElbeLioDocument.RtfTest(dep <= reader.Depth);
						break;

					case RtfElementType.NewLine: break;
					case RtfElementType.TextAttribute: break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}

		#endregion
		#region 書き込み

		internal override void Write(RtfWriter writer)
		{
		}

		internal override void Read(System.Xml.XmlReader reader)
		{
		}

		internal override void Write(System.Xml.XmlWriter writer)
		{
			var aml = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("aml", "annotation", aml);
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		#endregion
		#region 内部処理

		internal override void Reset()
		{
			base.Reset();
			Init();
		}

		#endregion
	}
}
