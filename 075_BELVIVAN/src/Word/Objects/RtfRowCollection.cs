/*
 * Holds the rows of one RtfTable, reads consecutive trowd row definitions from RTF and writes the
 * rows back in order. Validation accepts only RtfRow items, and cloning refills the target table's
 * own row collection rather than creating a new one.
 */
using System.IO;
using System.Xml;
namespace BELVIVAN.Word.Objects
{
	/// <summary>
	/// Represents a collection of <see cref="RtfRow"/> objects.
	/// </summary>
	internal class RtfRowCollection : RtfCollection
	{
        internal RtfRowCollection(RtfTable owner) : base(owner)
		{
		}

        /// <summary>
        /// Loops while the current element is trowd; rows with no complete cell are dropped, and
        /// the separator elements that follow each row are skipped before the next test. Reaching
        /// the end of the stream returns without Repeat.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            while (reader.Name == "trowd")
            {
                RtfRow row = new RtfRow(this);

                row.Read(reader);

                if (row.CompleteCells > 0)
                {
                    Add(row);
                }

                // skip broken \row
                do
                {
                    if (!reader.Read())
                    {
                        return;
                    }
                } while (reader.IsSpace || reader.IsClosedGroup || reader.Name == "row");
            }

            // repeat reat element for return stream missing
            reader.Repeat();
        }
        internal override void Write(RtfWriter writer)
        {
            for (int i = 0; i < Count; ++i)
            {
                this[i].Write(writer);
            }
        }
        internal override void Read(XmlReader reader)
        {
            // NOTE: not support
        }
        internal override void Write(XmlWriter writer)
        {
            // NOTE: not support
        }
        internal override void Read(TextReader reader)
        {
        }
        internal override void Write(TextWriter writer)
        {
        }

		/// <summary>
		/// Gets or sets the target <see cref="RtfRow"/> object with specified index.
		/// </summary>
		public new RtfRow this[int index]
		{
			get
			{
				return (RtfRow)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
        /// <summary>
        /// Throws FormatException unless the owner is a table, clears that table's existing rows
        /// and then adds a clone of each row.
        /// </summary>
        public override RtfCollection Clone(RtfObject owner)
		{
			if (!(owner is RtfTable)) throw new System.FormatException("The owner is RTF table only.");

			RtfRowCollection clone = ((RtfTable)owner).Rows;
			clone.Clear();
			for (int i = 0; i < Count; ++i)
			{
				RtfRow row = (RtfRow)this[i].Clone();
				clone.Add(row);
			}
			return clone;
		}

        internal override bool OnValidate(RtfObject obj)
        {
            // Anything other than an RtfRow throws ArgumentException before the base validation
            // runs.
            if (!(obj is RtfRow)) throw new System.ArgumentException("Need real RTF row object.");
            return base.OnValidate(obj);
        }
	}

}
