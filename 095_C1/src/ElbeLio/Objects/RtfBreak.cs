/*
 * Page, line and column breaks are document content, and each write emits a single RTF control
 * word and a WordML w:br element whose type attribute names the kind of break. Page and line
 * breaks write a newline in plain text, while a column break writes nothing there. All Read
 * overloads are empty, so breaks are only produced, never parsed, by these classes. Unlike the
 * other two, the column break is not marked as paragraph content.
 */
using System;
using System.IO;
using System.Xml;

namespace C1.ElbeLio.Objects
{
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

	internal class RtfPageBreak : RtfBreak, IParagraphContent
	{
		#region Object Model

		public RtfPageBreak()
		{
		}

		internal RtfPageBreak(RtfObject owner) : base(owner)
		{
		}
		#endregion

		#region Avalible on saving formats

		internal override void Read(RtfReader reader)
		{
		}

		internal override void Write(RtfWriter writer)
		{
			// \page is written bare, with no enclosing group.
			writer.WriteName("page");
		}

		#endregion

		#region Not avalible on this format

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string wordml = "http://schemas.microsoft.com/office/word/2003/wordml";

			writer.WriteStartElement("w", "br", wordml);
			writer.WriteAttributeString("w", "type", wordml, "page");
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			// In plain text a page break is indistinguishable from a line break.
			writer.WriteLine();
		}
		#endregion
	}

	internal class RtfLineBreak : RtfBreak, IParagraphContent
	{
		#region Object Model

		public RtfLineBreak()
		{
		}

		internal RtfLineBreak(RtfObject owner) : base(owner) 
		{
		}
		#endregion

		#region Avalible on saving formats

		internal override void Read(RtfReader reader)
		{
		}

		internal override void Write(RtfWriter writer)
		{
			// A break in a paragraph outside any cell becomes \line. Inside a cell, or with no
			// paragraph owner, it is written as \par, which ends the paragraph instead.
			if (this.CellOwner == null && this.ParagraphOwner != null)
				writer.WriteName("line");
			else
				writer.WriteName("par");
		}

		#endregion

		#region Not avalible on this format

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string wordml = "http://schemas.microsoft.com/office/word/2003/wordml";

			writer.WriteStartElement("w", "br", wordml);
			// clear="all" is written together with the text-wrapping type.
			writer.WriteAttributeString("w", "type", wordml, "text-wrapping");
			writer.WriteAttributeString("w", "clear", wordml, "all");
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine();
		}
		#endregion
	}

	internal class RtfColumnBreak : RtfBreak
	{
		#region Object Model

		public RtfColumnBreak()
		{
		}

		internal RtfColumnBreak(RtfObject owner) : base(owner)
		{
		}

		#endregion

		#region Avalible on saving formats

		internal override void Read(RtfReader reader)
		{
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteName("column");
		}

		#endregion

		#region Not avalible on this format

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string wordml = "http://schemas.microsoft.com/office/word/2003/wordml";

			writer.WriteStartElement("w", "br", wordml);
			writer.WriteAttributeString("w", "type", wordml, "column");
			writer.WriteEndElement();
		}

		internal override void Read(TextReader reader)
		{
		}

		/// <summary>
		/// A column break has no plain-text form and writes nothing.
		/// </summary>
		internal override void Write(TextWriter writer)
		{
		}
		#endregion
	}
}
