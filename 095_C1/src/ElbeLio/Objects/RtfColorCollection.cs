/*
 * Reads and writes the RTF color table as a list of RtfColor entries. Read hands each entry to
 * RtfColor.Read after pushing its first control word back, and it discards the table's leading
 * entry. Write emits that leading entry as a bare semicolon, so collection index n corresponds to
 * RTF color index n+1. Clone refills the target document's own Colors collection instead of making
 * a new one.
 */
using System;
using System.Xml;
using System.IO;
using C1.ElbeLio;

namespace C1.ElbeLio.Objects
{
	internal class RtfColorCollection : RtfCollection
	{

		internal RtfColorCollection(RtfInnerDocument owner)
			: base(owner)
		{ }

		internal override void Read(RtfReader reader)
		{
			// Marks the table's leading slot as still pending; either an empty entry or the first
			// color read clears it.
			bool first = true;
			while (reader.Read(true, false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NameAttribure:
					case RtfElementType.NumberAttribure:
						// Pushes the attribute back so RtfColor.Read sees it as its own first
						// element.
						reader.Repeat();
						RtfColor clr = new RtfColor();
						clr.Read(reader);
						// first is empty
						if (!first)
							this.Add(clr);
						first = false;
						break;
					// A bare semicolon here is an empty entry, because RtfColor.Read consumes the
					// semicolons of non-empty ones.
					case RtfElementType.Semicolon:
						first = false;
						break;
					case RtfElementType.OrdinaryGroup:
						// A closed group ends the table; a group opening inside it is flagged with
						// RtfTest(false) and passed over.
						if (((RtfGroupElement)reader.Element).Closed)
							return;
						ElbeLioDocument.RtfTest(false);
						break;
					case RtfElementType.NewLine:
						break;
					case RtfElementType.TextAttribute:
						break;
					default:
						ElbeLioDocument.RtfTest(false);
						break;
				}
			}
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("colortbl");
			writer.WriteSpace();
			// Writes the leading empty entry that Read drops, which keeps indices aligned between
			// writing and reading.
			writer.WriteSemicolon();
			foreach (RtfColor clr in this)
			{
				clr.Write(writer);
				writer.WriteSemicolon();
			}
			writer.WriteEndGroup();
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}
		
		public new RtfColor this[int index]
		{
			get { return (RtfColor)base[index]; }
			set { base[index] = value; }
		}

		public override RtfCollection Clone(RtfObject owner)
		{
			// Any owner other than the main document throws FormatException; otherwise
			// owner.Colors is cleared, filled with cloned entries and returned as the clone.
			if (owner is RtfInnerDocument == false)
				throw new FormatException("The owner is RTF document main section only.");

			RtfColorCollection clone = ((RtfInnerDocument)owner).Colors;
			clone.Clear();

			for (int i = 0; i < this.Count; i++)
			{
				RtfColor clone2 = (RtfColor)this[i].Clone();
				clone.Add(clone2);
			}
			return clone;
		}

		internal override bool OnValidate(RtfObject value)
		{
			// Only RtfColor values pass, which keeps the indexer's cast valid.
			if (value is RtfColor == false)
				throw new ArgumentException("Collection for only RtfColor objects.");
			return base.OnValidate(value);
		}
	}
}
