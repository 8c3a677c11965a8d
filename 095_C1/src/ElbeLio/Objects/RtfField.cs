/*
 * Serves as the base for field objects and holds the parser that builds them from an RTF field
 * group. ReadField walks the group and uses the instruction text to choose the field type and its
 * format switch. It then lets the chosen field read the fldrslt part. The fldedit and fldlock
 * flags are copied onto the field only when its instruction text is parsed, and reading ends when
 * the field's group closes.
 */
using System;

namespace C1.ElbeLio.Objects
{
	internal abstract class RtfField : RtfObject
	{
		/// <summary>
		/// Acts as a shared counter; each constructor increments it and stores the new value as the
		/// field's code.
		/// </summary>
		static internal int FieldCode = 0x00F618A0; // magic number
		private string _format;
		private bool _merged;
		private bool _edited;
		private bool _locked;
		private int _code;

		internal RtfField()
		{
			_code = ++FieldCode;
		}

		internal RtfField(RtfObject owner): base(owner)
		{
			_code = ++FieldCode;
		}

		internal int Code
		{
			get { return _code; }
		}

		internal virtual string Format
		{
			// Never returns null; an unset format reads as an empty string.
			get { return _format == null ? "" : _format; }
			set { _format = value; }
		}

		internal virtual bool Merged
		{
			get { return _merged; }
		}

		internal virtual bool Edited
		{
			get { return _edited; }
		}

		internal virtual bool Locked
		{
			get { return _locked; }
		}

		internal FieldCharType CharType { get; set; }

		internal static RtfField ReadField(RtfReader reader, RtfObject owner)
		{
			// Returns null when the instruction names no supported field, such as SHAPE or an
			// unknown keyword.
			int ins = -1;
			bool edited = false;
			bool locked = false;
			RtfField reslut = null;
			int depth = reader.Depth;
			while (reader.Read(false, false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
						switch (reader.Name)
						{
							case "fldinst":
								// The fldinst marker carries no data itself; its instruction
								// arrives as TextAttribute below.
								continue;
							case "fldrslt":
								// The result is read only if the instruction already created a
								// field; a hyperlink reads its display content, and other fields
								// run their own Read.
								if (reslut is RtfHyperlink)
									// Hyperlink need read its text now.
									((RtfHyperlink)reslut).ReadContent(reader);
								else if (reslut != null)
									reslut.Read(reader);
								continue;
							case "fldedit":
								// These flags reach the field only if instruction text is parsed
								// after them, so they must come before it.
								edited = true;
								break;
							case "fldlock":
								locked = true;
								break;
							case "hich":
								break;
							case "dbch":
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.NumberAttribure:
						// "lang", "langfe", "insrsid", "af", "f", "cs"
						RtfNumberElement num = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "lang":
								break;
							case "langfe":
								break;
							case "insrsid":
								// The revision id replaces the counter-based code; a field without
								// one ends up with code -1.
								ins = num.Number;
								break;
							case "af":
								break;
							case "f":
								break;
							case "cs":
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement group = (RtfGroupElement)reader.Element;
						// A closed group shallower than the starting depth ends this field.
						if (depth > reader.Depth && group.Closed)
						{// End read fieldchar
							return reslut;
						}
						break;
					case RtfElementType.TextAttribute:
						string text = reader.Value.Trim();
						if (text.Length > 0)
						{
							bool merged = false;
							// The escaped MERGEFORMAT switch is cut off and recorded only as
							// Merged; the format keeps everything from the first remaining switch
							// onward.
							int pos = text.IndexOf("\\\\* MERGEFORMAT");
							if (pos != -1)
							{
								text = text.Substring(0, pos);
								merged = true;
							}
							string format = string.Empty;
							pos = text.IndexOf(@"\\");
							if (pos != -1)
								format = text.Substring(pos);

							// The prefix tests run in order, so PAGEREF has to be checked before
							// PAGE, which would also match it.
							if (text.StartsWith("HYPERLINK"))
							{// Hyperlink field
								bool bookmark = false;
								reslut = new RtfHyperlink(owner);
								// Drops the nine-letter keyword; a target starting with \l names a
								// bookmark, and spaces and quotes are trimmed, so HYPERLINK "x"
								// gives target x with Bookmark false.
								string target = text.Substring(9).Trim();
								if (target.StartsWith("\\l"))
								{// Only hyperlink to bookmark must contain '\l'
									target = target.Substring(2);
									bookmark = true;
								}
								((RtfHyperlink)reslut).Target = target.Trim(new char[] { ' ', '"' });
								((RtfHyperlink)reslut).Bookmark = bookmark;
							}
							else if (text.StartsWith("SHAPE"))
							{// Picture field
							}
							else if (text.StartsWith("TOC"))
							{// Table field
								RtfTocField field = new RtfTocField(owner);
								// A TOC field is attached to the enclosing structured content,
								// which is either the owner itself or its SdtOwner.
								RtfSdtContent sdt = owner is RtfSdtContent ? (RtfSdtContent)owner : owner.SdtOwner;
								if (sdt != null)
									sdt.TocField = field;
								reslut = field;
							}
							else if (text.StartsWith("PAGEREF"))
							{// Page field
								reslut = new RtfPageRefField(owner);
							}
							else if (text.StartsWith("PAGE"))
							{// Page field
								reslut = new RtfPageField(owner);
							}
							else if (text.StartsWith("NUMPAGES"))
							{// NumPages field
								reslut = new RtfNumPagesField(owner);
							}
							else if (text.StartsWith("DATE"))
							{// Date field
								reslut = new RtfDateField(owner);
							}
							else if (text.StartsWith("TIME"))
							{// Time field
								reslut = new RtfTimeField(owner);
							}
							else if (text.StartsWith("FILENAME"))
							{// FileName field
								reslut = new RtfFileNameField(owner);
							}
							else
							{
								RtfInnerDocument.RtfFormat(reader);
							}

							if (reslut != null)
							{
								// Fields that take parameters receive the instruction split on
								// single spaces, keyword first.
								if (reslut is IFieldParameters params_)
									params_.ReadParameters(text.Trim().Split(' '));

								reslut._format = format;
								reslut._merged = merged;
								reslut._edited = edited;
								reslut._locked = locked;
								reslut._code = ins;
							}
						}
						break;
					case RtfElementType.NewLine:
						break;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
			return reslut;
		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
