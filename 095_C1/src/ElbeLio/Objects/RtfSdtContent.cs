/*
 * Represents a structured content block that holds paragraphs and list text, has its own alignment
 * and can carry a TOC field. Reading enters it from RtfContent.ReadContent when a pard is followed
 * by tqr. Write emits that same pard, the alignment, a right dot-leader tab and the title
 * paragraph's formatting before the content. The constructor prepares a title paragraph holding
 * one RtfString, which SdtText reads back, and a separate end string.
 */
using System;
using System.Xml;
using System.IO;
using GrapeCity.Documents.Word;

namespace C1.ElbeLio.Objects
{
	internal class RtfSdtContent : RtfInnerContent, IDocumentContent, IContent, IRtfTocField
	{
		RtfHorizontalAlignment _align;
		RtfParagraph _paragraph;
		RtfString _endStr;
		int _id;

		internal RtfSdtContent(RtfObject owner)
			: base(owner)
		{
			_endStr = new RtfString(owner);
			_paragraph = new RtfParagraph(owner);
			// SdtText casts item 0, so this paragraph must keep an RtfString first.
			_paragraph.Add(new RtfString(owner));
		}

		public int Id
		{
			get { return _id; }
			internal set { _id = value; }
		}

		public RtfParagraph SdtParagraph
		{
			get { return _paragraph; }
		}

		public RtfString SdtText
		{
			get { return (RtfString)_paragraph.Content[0]; }
		}

		public RtfString SdtEndText
		{
			get { return _endStr; }
		}

		public RtfTocField TocField { get; set; }

		public string PartGallery { get; internal set; }

		public string PartUnique { get; internal set; }

		public RtfHorizontalAlignment Alignment
		{
			get { return _align; }
			// Setting also updates the document's current alignment, which later paragraphs pick
			// up.
			set { Document.CurrentAlignment = _align = value; }
		}

		internal override void Read(RtfReader reader)
		{
			// When nothing was added before the group closed, RtfFormat receives the element.
			if (RtfContent.Read(reader, this) == false)
				RtfInnerDocument.RtfFormat(reader);
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteName("pard");
			writer.WriteName("plain");
			// Alignment values other than these four emit no alignment keyword.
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
			// tqr is the marker ReadContent tests after pard to recognize this block; the tab stop
			// is placed at the page width.
			writer.WriteName("tqr");
			writer.WriteName("tldot");
			System.Drawing.SizeF size = Document.PageSize;
			writer.WriteNumber("tx", size.Width);
			writer.WriteName("nowidctlpar");

			_paragraph.WriteFormat(writer);

			// Content follows through RtfContent.Write, which wraps loose inline items only when
			// the owner is a section.
			base.Write(writer);
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			// Writes only an empty wx:sect element and none of the content.
			string ns = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("wx", "sect", ns);
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			base.Write(writer);
		}

		internal override bool OnValidate(RtfObject value)
		{
			// List text and paragraphs are accepted outright and skip the base IContent check;
			// other items must be inline content and then pass that check.
			if (value is RtfListText)
				return true;
			if (value is RtfParagraph)
				return true;
			if (value is IParagraphContent == false)
				throw new ArgumentException("Collection for only IParagraphContent objects.");
			return base.OnValidate(value);
		}
	}
}
