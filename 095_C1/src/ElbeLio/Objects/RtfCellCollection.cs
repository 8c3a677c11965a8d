/*
 * Holds the cells of one row and reads them from RTF. It consumes a run of cell-definition control
 * words, then, for outer tables, each cell's content. Existing cells are reused by position and
 * new ones are appended when the row is shorter. Adding a cell raises the owning table's column
 * count, so the table is never narrower than its widest row.
 */
using System;
using System.Xml;
using System.IO;

namespace C1.ElbeLio.Objects
{
    internal class RtfCellCollection : RtfCollection
	{
		internal RtfCellCollection(RtfRow owner)
			: base(owner)
		{
		}

		internal RtfRow Row { get { return Owner as RtfRow; } }
		/// <summary>
		/// The table is reached as the row's owner's owner; a collection without a row has no
		/// table.
		/// </summary>
		internal RtfTable Table { get { return Row == null ? null : Row.Owner.Owner as RtfTable; } }

		internal void ReadContent(RtfReader reader)
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].ReadContent(reader);

				// If input ends early, the remaining cells get no content.
				if (!reader.Read(false))
					break;
			}
		}

		internal override void Read(RtfReader reader)
		{
			int index = 0;

			// At nesting level 0 or 1 the row starts empty, so every definition creates a new
			// cell; deeper tables refill their existing cells in order.
			if (Table.NestedLevel < 2)
				Clear();

		    // Control words of three or more characters beginning with "cl" count as cell
		    // definitions; the first other token ends the loop.
		    while (reader.Name.Length > 2 && reader.Name.Substring(0, 2) == "cl")
			{
				bool isInCollection = index < this.Count;
				RtfCell cell = isInCollection ? this[index] : new RtfCell(this);

				cell.Read(reader);

				if (!isInCollection)
					Add(cell);

				index++;
				// Whitespace tokens are skipped; reaching the end of input returns without reading
				// any content.
				do { if (!reader.Read(false)) return; }
				while (reader.IsSpace);
			}

			// Deeper nesting levels do not read cell content here.
			if (Table.NestedLevel <= 1)
				ReadContent(reader);
		}

		internal override void Write(RtfWriter writer)
		{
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

		public new RtfCell this[int index]
		{
			get
			{
				return (RtfCell)base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		public override RtfCollection Clone(RtfObject owner)
		{
			if (!(owner is RtfRow))
				throw new FormatException("The owner is RTF row only.");

			// Clone fills and returns the target row's own collection, clearing it first, rather
			// than building a new object.
			RtfCellCollection copy = ((RtfRow)owner).Cells;
			copy.Clear();

			for (int i = 0; i < this.Count; i++)
			{
				RtfCell cell = (RtfCell)this[i].Clone();
				copy.Add(cell);
			}

			return copy;
		}

		internal override bool OnValidate(RtfObject obj)
		{
			if (!(obj is RtfCell))
				throw new ArgumentException("Need real RTF cell object.");

			return base.OnValidate(obj);
		}

		internal override void OnAdded(RtfObject obj)
		{
			RtfTable table = this.Table;

			// A row of 4 cells in a table with ColumnCount 3 raises it to 4; shorter rows never
			// lower it.
			if (table != null)
				table.ColumnCount = Math.Max(Count, table.ColumnCount);
		}
	}
}
