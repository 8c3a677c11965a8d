/*
 * Renders the number or bullet of one list paragraph. An instance takes its list id and level from
 * the document when it is built, and setting either property writes it back to the document. To
 * number an item, the template is found by id in the list table, and GetIndexes counts the list
 * items before this one in the enclosing content. GetIndexText then fills the level's "%n" pattern
 * using the level's number format. ListText and ListType are computed once on demand and cached.
 * Write emits a "listtext" group with the number and a tab, followed by the "ls" and "ilvl"
 * keywords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace C1.ElbeLio.Objects
{
	internal class RtfListText : RtfParagraph, IParagraphContent, IContent
	{
		#region 構築・破棄

		internal RtfListText(RtfObject owner)
			: base(owner)
		{
			if (owner != null)
			{
				_level = owner.Document.ListLevel;
				_id = owner.Document.ListId;
			}
		}

		#endregion
		#region オブジェクト モデル

		/// <summary>
		/// Setting a smaller id than the current one resets the level to 0: a change from 3 to 1
		/// also sets _level to 0. The document's current id is updated as well.
		/// </summary>
		public int ListId
		{
			get { return _id; }
			set
			{
				if (_id > value)
					_level = 0;
				Document.ListId = _id = value;
			}
		}
		public int ListLevel
		{
			get { return _level; }
			set { Document.ListLevel = _level = value; }
		}

		/// <summary>
		/// The cache is filled only when the template exists and the level is in range. Otherwise
		/// _text stays null and _type stays None, so every read tries again.
		/// </summary>
		private void Calculate()
		{
			var list_table = Document.Inner.ListTable;
			if (list_table != null && list_table.Count > 0)
			{
				var list = list_table.GetTemplateById(ListId);
				if (list != null && ListLevel >= 0 && ListLevel < list.Count)
				{
					var level = list[ListLevel];
					_text = GetIndexText(level, GetIndexes(list_table, level));
					_type = level.ListType;
				}
			}
		}

		public string ListText { get { if (_text == null) Calculate(); return _text; } }
		public RtfListType ListType { get { if (_type == RtfListType.None) Calculate(); return _type; } }

		private string _text;
		private RtfListType _type = RtfListType.None;

		private int _level = -1;
		private int _id = -1;

		#endregion
		#region 内部処理

		/// <summary>
		/// Returns one counter per level from 0 up to ListLevel. Ancestor counters start at 0 and
		/// this item's counter starts at 1. Each earlier list item in the enclosing content with
		/// the same list id and type increments the counter for its own level and resets the deeper
		/// ones. For example, at level 1, earlier items at levels 0, 1 and 1 give {1, 3}.
		/// </summary>
		internal int[] GetIndexes(RtfListTable listTable, RtfListLevel listLevel = null)
		{
			var type = RtfListType.None;
			var level = Math.Max(0, ListLevel);

			if (listTable != null && listTable.Count > 0)
			{
				var listTemplate = listTable.GetTemplateById(ListId);
				if (listTemplate != null && level < listTemplate.Count && listLevel == null)
					listLevel = listTemplate[level];
				if (listLevel != null)
					type = listLevel.ListType;
			}

			var indexes = new List<int>(level + 1);
			for (int i = 0; i < level + 1; i++)
				indexes.Add(i < level
					? 0 // base
					: 1); // not found index => 1

			RtfObject owner = this;
			var ls = owner.ParagraphOwner;
			if (ls != null)
			{
				owner = ls.GetNearOwner(typeof(IRtfContent));
				if (owner != null)
				{
					var flag = true;
					// flag turns false when this item is reached. Later paragraphs are still
					// visited but are no longer counted.
					foreach (var iContent in (IRtfContent)owner)
					{
						if (flag && iContent is RtfParagraph)
						{
							foreach (var rtfContent in ((RtfParagraph)iContent).Content)
							{
								var listText = rtfContent as RtfListText;
								if (listText != null)
								{
									if (listText == this)
									{
										flag = false;
										break;
									}
									var listTemplateOf = listTable != null ? listTable.GetTemplateById(listText.ListId) : null;
									if (listTemplateOf == null)
										continue;
									var list = listTemplateOf[System.Math.Max(0, listText.ListLevel)];
									if (listText.ListLevel <= level || list.ListType == type)
									{
										var l = listText.ListLevel;
										if (listText.ListId == ListId && list.ListType == type && l < indexes.Count)
										{
											indexes[l]++;
											for (int j = l + 1; j < indexes.Count; j++)
											{
												indexes[j] = j < level ? 0 : 1;
											}
										}
										else if (list.ListType < type)
										{
											for (int j = l; j < indexes.Count; j++)
											{
												indexes[j] = 1;
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// An ancestor level that no earlier item touched still holds 0 and is shown as 1. The
			// last entry is left as it is.
			for (int i = 0; i < indexes.Count - 1; i++)
				if (indexes[i] == 0)
					indexes[i]++;

			return indexes.ToArray();
		}

		/// <summary>
		/// Scans templates by ListId and returns the level at position ListLevel, or null when no
		/// template or level matches.
		/// </summary>
		internal RtfListLevel GetListLevel(ElbeLioDocument document = null)
		{
			if (document == null)
				document = Document;
			var list_table = document.Inner.ListTable;
			if (list_table != null)
			{
				foreach (RtfListTemplate template in list_table)
				{
					if (ListId == template.ListId)
					{
						var lev = 0;
						foreach (RtfListLevel level in template)
						{
							if (ListLevel == lev)
								return level;
							lev++;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds Content as the formatted number, followed by a space or a tab when the level's
		/// LevelChar asks for one.
		/// </summary>
		internal void Fill(ElbeLioDocument document = null, bool fillStyle = false)
		{
			if (document == null)
				document = Document;
			var list_table = document.Inner.ListTable;
			var indexes = GetIndexes(list_table);

			if (list_table != null)
			{
				foreach (RtfListTemplate template in list_table)
				{
					if (ListId == template.ListId)
					{
						var lev = 0;
						var idx = new List<int>();
						for (int j = 0; j < indexes.Length - 1; j++)
							idx.Add(indexes[j]);
						foreach (RtfListLevel level in template)
						{
							if (ListLevel == lev)
							{
								Content.Clear();
								for (int i = 0; i < idx.Count; i++)
									indexes[i] = idx[i];
								var content = new RtfString(this);
								content.Text = GetIndexText(level, indexes);
								Content.Add(content);
								switch (level.LevelChar)
								{
									case RtfListLevelChar.Space:
										Content.Add(new RtfString(" "));
										break;
									case RtfListLevelChar.Tab:
										Content.Add(new RtfString("\t"));
										break;
								}
								break;
							}
							else if (idx.Count > lev)
							{
								// An ancestor level whose StartAt is above 1 replaces that
								// counter. For example, counters {1, 3} with StartAt 5 on level 0
								// become {5, 3}.
								if (level.StartAt > 1)
									idx[lev] = level.StartAt;
							}
							lev++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only 1 to 3999 are converted, and any other value gives an empty string. Each step
		/// strips the largest value that fits, so 1994 becomes "MCMXCIV".
		/// </summary>
		private static string ToRomanNumeral(int number)
		{
			if (number > 0 && number < 4000)
			{
				if (number >= 1000) return "M" + ToRomanNumeral(number - 1000);
				if (number >= 900) return "CM" + ToRomanNumeral(number - 900);
				if (number >= 500) return "D" + ToRomanNumeral(number - 500);
				if (number >= 400) return "CD" + ToRomanNumeral(number - 400);
				if (number >= 100) return "C" + ToRomanNumeral(number - 100);
				if (number >= 90) return "XC" + ToRomanNumeral(number - 90);
				if (number >= 50) return "L" + ToRomanNumeral(number - 50);
				if (number >= 40) return "XL" + ToRomanNumeral(number - 40);
				if (number >= 10) return "X" + ToRomanNumeral(number - 10);
				if (number >= 9) return "IX" + ToRomanNumeral(number - 9);
				if (number >= 5) return "V" + ToRomanNumeral(number - 5);
				if (number >= 4) return "IV" + ToRomanNumeral(number - 4);
				if (number >= 1) return "I" + ToRomanNumeral(number - 1);
			}
			return string.Empty;
		}

		/// <summary>
		/// Each "%n" takes counter n-1, or 1 when that counter is missing, and every placeholder
		/// uses this level's number format. StartAt is added only to the placeholder whose number
		/// equals the count of "%" signs. For example, "%1.%2." with counters {1, 3} and StartAt 1
		/// gives "1.3.".
		/// </summary>
		internal static string GetIndexText(RtfListLevel listLevel, int[] indexes)
		{
			var str = new System.Text.StringBuilder();
			var txt = listLevel.LevelText;
			var n = txt.Split('%').Length - 1;
			for (int i = 0; i < txt.Length; i++)
			{
				var c = txt[i];
				if (c == '%')
				{
					System.Text.StringBuilder num = new System.Text.StringBuilder();
					while (i + 1 < txt.Length && Char.IsDigit(txt, i + 1))
					{
						i++;
						num.Append(txt[i]);
					}
					if (num.Length == 0)
						str.Append(c);
					else
					{
						var level = int.Parse(num.ToString());
						var text = string.Empty;
						var index = level > 0 && indexes.Length >= level ? indexes[level - 1] : 1;
						// A StartAt of 0 or 1 leaves the counter unchanged, because Math.Max
						// raises it to 1.
						index = Math.Max(1, n == level ? listLevel.StartAt : 1) + index - 1;
						switch (listLevel.ListType)
						{
							case RtfListType.ArabicNumeral:
								text = index.ToString();
								break;
							case RtfListType.Bullet:
								text = "·";
								break;
							case RtfListType.CardinalTextNumber:
								text = NumberToText(index, true);
								break;
							case RtfListType.LowerLetter:
								text = new string((char)('a' + index - 1), 1);
								break;
							case RtfListType.LowerRomanNumeral:
								text = ToRomanNumeral(index).ToLower();
								break;
							case RtfListType.OrdinalNumber:
								text = index.ToString();
								break;
							case RtfListType.OrdinalTextNumber:
								text = NumberToText(index, false);
								break;
							case RtfListType.UpperLetter:
								text = new string((char)('A' + index - 1), 1);
								break;
							case RtfListType.UpperRomanNumeral:
								text = ToRomanNumeral(index);
								break;
							case RtfListType.Zero2ArabicNumeral:
								text = index.ToString("D3");
								break;
							case RtfListType.Zero3ArabicNumeral:
								text = index.ToString("D4");
								break;
							case RtfListType.Zero4ArabicNumeral:
								text = index.ToString("D5");
								break;
							case RtfListType.ZeroArabicNumeral:
								text = index.ToString("D2");
								break;
							case RtfListType.None:
								break;
						}
						str.AppendFormat("{0}", text);
					}
				}
				else
					str.Append(c);
			}
			return str.ToString();
		}

		/// <summary>
		/// Builds English words from millions, thousands and hundreds down, adding "and" before the
		/// last part: 121 becomes "one hundred and twenty-one". With firstUpper, the first letter
		/// is upper-cased.
		/// </summary>
		public static string NumberToText(int number, bool firstUpper = false)
		{
			if (number == 0) return "zero";
			if (number < 0) return "minus " + NumberToText(Math.Abs(number), firstUpper);
			string words = string.Empty;

			if ((number / 1000000) > 0)
			{
				words += NumberToText(number / 1000000, firstUpper) + " million ";
				number %= 1000000;
			}
			if ((number / 1000) > 0)
			{
				words += NumberToText(number / 1000, firstUpper) + " thousand ";
				number %= 1000;
			}
			if ((number / 100) > 0)
			{
				words += NumberToText(number / 100, firstUpper) + " hundred ";
				number %= 100;
			}
			if (number > 0)
			{
				if (words != "") words += "and ";
				var unitsMap = new[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
				var tensMap = new[] { "zero", "ten", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };
				if (number < 20) words += unitsMap[number];
				else
				{
					words += tensMap[number / 10];
					if ((number % 10) > 0) words += "-" + unitsMap[number % 10];
				}
				if (firstUpper)
					words = words.Substring(0, 1).ToUpper() + words.Substring(1);
			}
			return words;
		}

		/// <summary>
		/// Falls back to the paragraph's own output when the template or level cannot be found.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("listtext");

			var list_table = Document.Inner.ListTable;
			var list = list_table != null ? list_table.GetTemplateById(ListId) : null;
			if (list != null && ListLevel >= 0 && ListLevel < list.Count)
			{
				var default_font = Document.DefaultFont;
				var listLevel = list[ListLevel];
				// A clone of the level's formatting string takes the paragraph's font when the
				// clone has the document default font, and the paragraph's colour when the clone's
				// colour is black. The clone then writes the number and a tab with that
				// formatting.
				var content = listLevel.Text.Clone() as RtfString;
				if (ParagraphOwner != null)
				{
					if (default_font.Equals(content.Font))
						content.Font = ParagraphOwner.Font;
					if (RtfColor.IsBlack(content.ForeColor))
						content.ForeColor = ParagraphOwner.ForeColor;
				}
				content.Text = GetIndexText(listLevel, GetIndexes(list_table, listLevel));
				content.Write(writer);
				content.Text = "\t";
				content.Write(writer);
			}
			else
				base.Write(writer);

			writer.WriteEndGroup();

			// "ls" and "ilvl" are written only for a positive list id, after the "listtext" group
			// has closed.
			if (ListId > 0)
			{
				if (_id >= 0)
					writer.WriteNumber("ls", _id);
				if (_level >= 0)
					writer.WriteNumber("ilvl", _level);
			}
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
	}
}
