/*
 * Defines the page, line and column breaks of a document. Each writes an RTF control word and a
 * WordML w:br element of the matching type. All three readers do nothing. In plain text, page and
 * line breaks become a newline and a column break writes nothing. Page and line breaks can be
 * paragraph content; the column break is document content only.
 */
using System.IO;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    // RtfBreak class represents a break in the RTF document.
    internal abstract class RtfBreak : RtfObject, IDocumentContent
    {
        internal RtfBreak()
        {
        }

        internal RtfBreak(RtfObject owner)
            : base(owner)
        {
        }
    }

    // RtfPageBreak class represents a page-break in the RTF document.
    internal class RtfPageBreak : RtfBreak, IParagraphContent
    {
        public RtfPageBreak()
        {
        }

        internal RtfPageBreak(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(RtfReader reader)
        {
            return;
        }

        internal override void Write(RtfWriter writer)
        {
            // Writes only the control word, with no group around it.
            writer.WriteName("page");
        }

        internal override void Read(XmlReader reader)
        {
            return;
        }

        internal override void Write(XmlWriter writer)
        {
            const string word = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", word);
            writer.WriteAttributeString("w", "type", word, "page");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
            return;
        }

        internal override void Write(TextWriter writer)
        {
            // Plain-text output has no page concept, so a page break becomes a single line ending.
            writer.WriteLine();
        }
    }

    // RtfLineBreak class represents a line-break in the RTF document.
    internal class RtfLineBreak : RtfBreak, IParagraphContent
    {
        public RtfLineBreak()
        {
        }

        internal RtfLineBreak(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(RtfReader reader)
        {
            return;
        }

        internal override void Write(RtfWriter writer)
        {
            // Writes \line only for a break inside a paragraph that is not in a table cell. Any
            // other placement, including one with no paragraph owner, writes \par.
            if (CellOwner == null && ParagraphOwner != null)
            {
                writer.WriteName("line");
            }
            else
                writer.WriteName("par");
        }

        internal override void Read(XmlReader reader)
        {
            return;
        }

        internal override void Write(XmlWriter writer)
        {
            const string word = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", word);
            // Written as a text-wrapping break that clears all floating objects.
            writer.WriteAttributeString("w", "type", word, "text-wrapping");
            writer.WriteAttributeString("w", "clear", word, "all");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
            return;
        }

        internal override void Write(TextWriter writer)
        {
            writer.WriteLine();
        }
    }

    // RtfColumnBreak class represents a column-break in the RTF document.
    internal class RtfColumnBreak : RtfBreak
    {
        public RtfColumnBreak()
        {
        }

        internal RtfColumnBreak(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(RtfReader reader)
        {
            return;
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteName("column");
        }

        internal override void Read(XmlReader reader)
        {
            return;
        }

        internal override void Write(XmlWriter writer)
        {
            const string word = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", word);
            writer.WriteAttributeString("w", "type", word, "column");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
            return;
        }

        internal override void Write(TextWriter writer)
        {
            // Column breaks produce no plain-text output.
            return;
        }
    }
}
