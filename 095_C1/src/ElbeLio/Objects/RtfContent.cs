/*
 * Serves as the base for ordered collections of document content and holds the shared static
 * parsing that turns RTF elements into content objects. The static Read loops over elements until
 * its starting group closes, first offering each one to ReadContent. ReadContent recognizes text,
 * breaks, pictures, list text, paragraphs, bookmarks, drawings, fields and tables. The
 * three-argument Read then files each result either into the current paragraph's content or
 * directly into the collection. The paragraphContent reference carried between calls decides where
 * inline items land, and on output the RTF and text writers wrap a section's loose inline items in
 * temporary paragraphs.
 */
using System.Xml;
using System.IO;
using C1.ElbeLio;

namespace C1.ElbeLio.Objects
{
	internal abstract class RtfContent : RtfCollection, IRtfContent
	{
		internal RtfContent(RtfObject owner) : base(owner)
		{ }

		internal override void Read(RtfReader reader)
		{
		}

		internal override void Write(RtfWriter writer)
		{
			// Text content must in paragraph of section
			RtfParagraph tmp = null;
			RtfSection sect = Owner as RtfSection;
			foreach (RtfObject obj in this)
			{
				if (obj.IsEmpty == true)
					continue;

				if (sect == null || obj.IsParContent == false)
				{
					if (tmp != null)
					{
						tmp.Write(writer);
						tmp = null;
					}
					obj.Write(writer);
				}
				else
				{
					if (tmp == null)
						tmp = new RtfParagraph(sect);
					tmp.Add(obj.Clone());
				}
			}
			if (tmp != null)
				tmp.Write(writer);
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			// XML output writes each non-empty item directly, with no paragraph wrapping.
			foreach (RtfObject obj in this)
			{
				if (obj.IsEmpty == true)
					continue;
				obj.Write(writer);
			}
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			// Text content must in paragraph of section
			RtfParagraph tmp = null;
			RtfSection sect = Owner as RtfSection;
			foreach (RtfObject obj in this)
			{
				if (obj.IsEmpty == true)
					continue;

				if (sect == null || obj.IsParContent == false)
				{
					if (tmp != null)
					{
						tmp.Write(writer);
						tmp = null;
					}
					obj.Write(writer);
				}
				else
				{
					if (tmp == null)
						tmp = new RtfParagraph(sect);
					tmp.Add(obj.Clone());
				}
			}
			if (tmp != null)
				tmp.Write(writer);
		}

		/// <summary>
		/// Returns true when at least one item was added before the group closed, or when the
		/// stream ended at its true end; it returns false when the group closed with nothing new.
		/// </summary>
		internal static bool Read(RtfReader reader, IRtfContent content)
		{
			int depth = reader.Depth;
			int count = content.Count;
			RtfParagraphContent paraContent = null;
			IRtfContainer container = content as IRtfContainer;
			while (reader.Read(false, false))
			{
				// When an item was recognized, the loop continues unless the item's own reading
				// consumed the group end and left the depth below the start, which finishes this
				// content.
				if (Read(reader, content, ref paraContent) == true)
				{
					if (depth <= reader.Depth)
						continue;
					return true;
				}
				switch (reader.ElementType)
				{
					// Attributes the owning container recognizes through IsAttribure are applied
					// there; with no container or an unknown name, RtfFormat receives the element.
					case RtfElementType.NameAttribure:
					case RtfElementType.NumberAttribure:
						// Document section property
						if (container == null || container.IsAttribure(reader) == true)
							continue;
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement group = (RtfGroupElement)reader.Element;
						// Groups at or below the starting depth, and any group still open, are
						// passed over; only the closing of the enclosing group ends the loop.
						if (depth <= reader.Depth || group.Closed == false)
						{
							ElbeLioDocument.RtfTest(depth <= reader.Depth);
							continue;
						}
						return content.Count > count;
					case RtfElementType.NewLine:
						break;
					case RtfElementType.TextAttribute:
						break;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
			// Running out of elements counts as success only if the reader reports its end.
			return reader.IsEnd;
		}

		internal static bool Read(RtfReader reader, IRtfContent content, ref RtfParagraphContent paragraphContent)
		{
			// Returns false when nothing was recognized, so the caller can handle the element
			// itself; an RtfEmpty result means the element was already stored in place, as happens
			// with text and par.
			RtfObject item = ReadContent(reader, content, ref paragraphContent);
			if (item == null)
				return false;
			if (item is RtfEmpty == false)
			{
				// List text opens a paragraph aligned like the list text when none is current, and
				// then the paragraph owner reads the paragraph properties that follow.
				if (item is RtfListText)
				{
					if (paragraphContent == null)
					{
						RtfParagraph para = new RtfParagraph(item.Owner);
						para.Alignment = ((RtfListText)item).Alignment;
						content.Add(para);
						paragraphContent = para.Content;
					}
					paragraphContent.Add(item);
					paragraphContent.ParagraphOwner.Read(reader);
				}
				else if (paragraphContent != null && item is IParagraphContent)
				{
					// Inline items join the current paragraph; with no current paragraph they go
					// into the collection itself.
					paragraphContent.Add(item);
				}
				else
				{
					// A new paragraph replaces the previous one as current, so the inline items
					// that follow go into it.
					if (item is RtfParagraph)
						paragraphContent = null;
					content.Add(item);
					if (item is RtfParagraph)
						paragraphContent = ((RtfParagraph)item).Content;
				}
			}
			return true;
		}

		private static RtfObject ReadContent(RtfReader reader, IRtfContent content, ref RtfParagraphContent paragraphContent)
		{
			// Returns the recognized object, RtfEmpty when the element was absorbed into existing
			// content, or null when the element is not content.
			RtfObject owner = content as RtfObject;
			// When reading directly into a paragraph or hyperlink, that object's own content
			// becomes the current paragraph.
			if (paragraphContent == null)
			{
				if (content is RtfParagraph)
					paragraphContent = ((RtfParagraph)content).Content;
				else if (content is RtfHyperlink)
					paragraphContent = ((RtfHyperlink)content).Content;
			}

			if (reader.IsTextContent)
			{
				// Text with no open paragraph starts one that uses the document's current
				// alignment.
				if (paragraphContent == null)
				{
					RtfParagraph para = new RtfParagraph(owner);
					para.Alignment = owner.Document.CurrentAlignment;
					paragraphContent = para.Content;
					content.Add(para);
				}
				paragraphContent.ReadText(reader);
				return new RtfEmpty();
			}

			if (reader.IsSpace)
			{
				// After a space, the next element is read and pushed back with Repeat, and the
				// switch below works on it; if the stream has ended, nothing is recognized.
				if (reader.Read(false, false) == false)
					return null;
				reader.Repeat();
			}

			if (reader.ElementType == RtfElementType.NameAttribure)
			{
				switch (reader.Name)
				{
					case "line":
						return new RtfLineBreak(owner);
					case "column":
						return new RtfColumnBreak(owner);
					case "page":
						return new RtfPageBreak(owner);
					case "pict":
						RtfPicture picture = new RtfPicture(owner);
						picture.Read(reader);
						return picture;
					case "shppict":
						RtfPictureShape picshape = new RtfPictureShape(owner);
						picshape.Read(reader);
						return picshape;
					case "listtext":
						RtfListText listText = new RtfListText(paragraphContent != null ? (RtfObject)paragraphContent : owner);
						listText.Read(reader);
						return listText;
					// A pard either continues a paragraph that already carries list text or starts
					// a new paragraph.
					case "pard":
						// Extra paragraph
						if (paragraphContent != null && paragraphContent.GetListTexts(false).Count > 0)
						{
							// Rereads properties into the same paragraph and then updates the last
							// list text's list id and level. For example, a new PreListId 3 with
							// no level sets id 3 and level 0; with no new id, a previous id 2 and
							// level 1 are kept unless a new level is given.
							RtfParagraph para = paragraphContent.ParagraphOwner;
							int preListLevel = para.PreListLevel;
							int preListId = para.PreListId;
							para.Read(reader);

							if (paragraphContent.LastParagraph is RtfListText lt)
							{
								if (para.PreListId != -1)
								{
									lt.ListId = para.PreListId;
									if (para.PreListLevel != -1)
										lt.ListLevel = para.PreListLevel;
									else
										lt.ListLevel = 0;
								}
								else if (preListId != -1)
								{
									lt.ListId = preListId;
									if (para.PreListLevel != -1)
										lt.ListLevel = para.PreListLevel;
									else if (preListLevel != -1)
										lt.ListLevel = preListLevel;
								}
							}

							// Returns null so that this pard adds no new item.
							return null;
						}

						// A fresh paragraph takes the pending alignment, and CurrentReset clears
						// the document's pending state before the paragraph reads its own
						// properties.
						RtfParagraph npara = new RtfParagraph(owner);
						npara.Alignment = reader.Document.CurrentAlignment;
						reader.Document.CurrentReset();

						npara.Read(reader);
						// If property reading stopped at tqr, the pard begins structured content,
						// which is the pard … tqr sequence that RtfSdtContent.Write emits, so that
						// block is read instead of the paragraph.
						if (reader.Name == "tqr")
						{
							RtfSdtContent sdtItem = new RtfSdtContent(owner);
							sdtItem.Alignment = npara.Alignment;
							sdtItem.Read(reader);
							return sdtItem;
						}

						return npara;
					case "par":
						// A par ensures a paragraph exists and appends a new RtfString to it;
						// since the element is absorbed, RtfEmpty is returned.
						if (paragraphContent == null)
						{
							RtfParagraph para = new RtfParagraph(owner);
							paragraphContent = para.Content;
							content.Add(para);
						}
						RtfString str = new RtfString(paragraphContent);
						paragraphContent.Add(str);
						return new RtfEmpty();
					case "bkmkstart":
						RtfBookmarkStart start = new RtfBookmarkStart(owner);
						start.Read(reader);
						// Bookmark starts are also registered on the document's bookmark list.
						owner.Document.Inner.Bookmarks.Add(start);
						return start;
					case "bkmkend":
						RtfBookmarkEnd end = new RtfBookmarkEnd(owner);
						end.Read(reader);
						return end;
					case "shpgrp":
						RtfDrawingCanvas drawing = new RtfDrawingCanvas(owner);
						drawing.Read(reader);
						return drawing;
					case "field":
						return RtfField.ReadField(reader, owner);
					case "trowd":
						RtfTable rtfTable = new RtfTable(owner);
						rtfTable.Read(reader);
						return rtfTable;
				}
			}
			return null;
		}

		/// <summary>
		/// Skips elements until a closed group brings the depth below its value at the call, which
		/// means the group open at the call has ended.
		/// </summary>
		internal static void GroupIgnore(RtfReader reader)
		{
			int depth = reader.Depth;
			while (reader.Read(false, false))
			{
				if (reader.ElementType == RtfElementType.OrdinaryGroup || reader.ElementType == RtfElementType.SpecificGroup)
				{
					RtfGroupElement group = (RtfGroupElement)reader.Element;
					if (depth > reader.Depth && group.Closed)
						break;
				}
			}
		}
	}
}
