/*
 * Bookmark start and end markers are modelled as paragraph content that serializes to RTF
 * destination groups and to WordML annotations. The shared base reads a bookmark group. It keeps
 * the last non-empty text as the name, hands other control words to RtfInnerDocument.RtfFormat,
 * and stops at a closed group shallower than where it began. The XML writers take the annotation
 * id from the name's position in Document.Inner.Bookmarks plus one, so a start and end with the
 * same name get the same id. RtfBookmarkCollection.Validate links the two markers through Pair.
 */
using System;
using System.IO;
using System.Xml;

namespace C1.ElbeLio.Objects
{
    internal abstract class RtfBookmark : RtfObject, IDocumentContent, IParagraphContent
	{
		private string _name;

		#region Object Model

		internal RtfBookmark(string name)
		{
			_name = name;
		}

		internal RtfBookmark(RtfObject owner)
			: base(owner)
		{
		}

		public string Name
		{
			// A missing name reads as "", which is also what makes IsEmpty true.
			get { return _name == null ? "" : _name; }
			internal set { _name = value; }
		}

		public RtfBookmark Pair
		{
			get;
			internal set;
		}

		internal int Identifier
		{
			get;
			set;
		}

		public override bool IsEmpty
		{
			get { return Name.Length == 0; }
		}
		#endregion

		internal override void Read(RtfReader reader)
		{
			// The depth is captured before reading so the loop can tell when it has climbed out of
			// the bookmark's own group.
			int depth = reader.Depth;

			while (reader.Read(false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.TextAttribute:
						// Empty text tokens never overwrite a name already read; with several
						// non-empty tokens the last one wins.
						if (reader.Value != "")
							_name = reader.Value;
						break;

					case RtfElementType.NameAttribure:
						RtfInnerDocument.RtfFormat(reader);
						break;

					case RtfElementType.NumberAttribure:
						RtfNumberElement element = (RtfNumberElement)reader.Element;
						string attribure = reader.Name;
						RtfInnerDocument.RtfFormat(reader);
						break;

					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement group = (RtfGroupElement)reader.Element;

						// Only a closed group above the starting depth ends the read; groups
						// nested inside the bookmark fall through and reading continues.
						if (depth > reader.Depth && group.Closed)
							return;
						break;

					case RtfElementType.NewLine:
					// Separators are dropped here instead of being passed to RtfFormat like other
					// elements.
					case RtfElementType.Semicolon:
						break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}
    }

	internal class RtfBookmarkStart : RtfBookmark
	{
		#region Object Model

		public RtfBookmarkStart(string name) : base(name)
		{
		}

		internal RtfBookmarkStart(RtfObject owner) : base(owner)
		{
		}

		#endregion

		#region Avalible on saving formats

		internal override void Write(RtfWriter writer)
		{
			// Produces {\*\bkmkstart Name}: WriteText adds the space after the control word and
			// WriteEndGroup closes the brace.
			writer.WriteStartSpecificGroup();
			writer.WriteName("bkmkstart");
			writer.WriteText(Name);
			writer.WriteEndGroup();
		}

		#endregion

		#region Not avalible on this format

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string wordml = "http://schemas.microsoft.com/office/word/2003/wordml";
			// IndexOf gives -1 for an unlisted name, so such a bookmark gets id 0 while listed
			// ones start at 1.
			int ID = 1 + Document.Inner.Bookmarks.IndexOf(this.Name);

			writer.WriteStartElement("aml", "annotation", wordml);
			writer.WriteAttributeString("aml", "id", wordml, ID.ToString());
			writer.WriteAttributeString("w", "type", wordml, "Word.Bookmark.Start");
			writer.WriteAttributeString("w", "name", wordml, this.Name);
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

	internal class RtfBookmarkEnd : RtfBookmark
	{
		#region Object Model

		public RtfBookmarkEnd(string name) : base(name)
		{
		}

		internal RtfBookmarkEnd(RtfObject owner) : base(owner) 
		{
		}

		#endregion

		#region Avalible on saving formats

		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartSpecificGroup();
			writer.WriteName("bkmkend");
			writer.WriteText(Name);
			writer.WriteEndGroup();
		}

		#endregion

		#region Not avalible on this format

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string wordml = "http://schemas.microsoft.com/office/word/2003/wordml";
			// The end annotation carries no name attribute; only the shared id ties it to its
			// start annotation.
			int ID = 1 + Document.Inner.Bookmarks.IndexOf(this.Name);

			writer.WriteStartElement("aml", "annotation", wordml);
			writer.WriteAttributeString("aml", "id", wordml, ID.ToString());
			writer.WriteAttributeString("w", "type", wordml, "Word.Bookmark.End");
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
