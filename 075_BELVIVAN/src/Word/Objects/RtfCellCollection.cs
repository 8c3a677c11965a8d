/*
 * Holds the cells of one table row in a typed collection. It reads the RTF cell definition words,
 * reusing existing cells or adding new ones, and then reads cell content in order. Cloning fills
 * the target row's own cell collection. Each addition can raise the owning table's column count.
 * All other reader and writer overloads are empty.
 */
using System;
using System.IO;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    // RtfCellCollection class represents a collection of the cells in the row of the table in the RTF document.
    internal class RtfCellCollection : RtfCollection
    {

        public RtfCell this[int index]
        {
            get { return (RtfCell)base[index]; }
            set { base[index] = value; }
        }

        internal RtfCellCollection(RtfRow owner)
            : base(owner)
        {
        }

        internal RtfRow Row
        {
            get { return Owner as RtfRow; }
        }

        internal RtfTable Table
        {
            // The table is found two owner levels above the row; a row without an owner collection
            // gives null.
            get { return Row == null ? null : Row.Owner.Owner as RtfTable; }
        }

        /// <summary>
        /// Each cell reads its content in turn, and the reader advances between cells. Reading
        /// stops early if the input ends.
        /// </summary>
        internal void ReadContent(RtfReader reader)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].ReadContent(reader);
                if (!reader.Read(false, false))
                    break;
            }
        }

        internal override void Read(RtfReader reader)
        {
            int i = 0;
            // Cells are cleared only below nesting level 2, so deeper nested tables reuse the
            // cells they already hold.
            if (Table.NestedLevel < 2)
                Clear();
            while (true)
            {
                // Control words longer than two characters that start with "cl" are cell
                // definitions. The i-th definition updates existing cell i if there is one;
                // otherwise a new cell is read and then added.
                if (reader.Name.Length > 2 && reader.Name.Substring(0, 2) == "cl")
                {
                    bool loaded = (i < Count);
                    RtfCell cell = loaded ? this[i] : new RtfCell(this);
                    cell.Read(reader);
                    if (!loaded)
                        Add(cell);
                    i++;
                    if (!reader.Read(false, false))
                        return;
                    // Spaces between definitions are skipped. Running out of input ends reading
                    // without content.
                    while (reader.IsSpace)
                        if (!reader.Read(false, false))
                            return;
                    continue;
                }
                // The first element that is not a cell definition ends the definitions. Content is
                // read here only at nesting level 0 or 1.
                if (Table.NestedLevel <= 1)
                    ReadContent(reader);
                return;
            }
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

        /// <summary>
        /// Does not create a new collection. The target row's existing Cells collection is cleared
        /// and refilled with clones, and any owner other than a row throws.
        /// </summary>
        public override RtfCollection Clone(RtfObject owner)
        {
            if (!(owner is RtfRow))
                throw new FormatException("The owner is RTF row only.");
            var collection = ((RtfRow)owner).Cells;
            collection.Clear();
            for (int i = 0; i < Count; i++)
            {
                var cell = (RtfCell)this[i].Clone();
                collection.Add(cell);
            }
            return collection;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfCell))
                throw new ArgumentException("Need real RTF cell object.");
            return base.OnValidate(obj);
        }

        /// <summary>
        /// The column count only grows. A table with ColumnCount 3 that receives a fourth cell in a
        /// row becomes 4; a row with 2 cells leaves it at 3.
        /// </summary>
        internal override void OnAdded(RtfObject obj)
        {
            RtfTable table = Table;
            if (table != null)
                table.ColumnCount = Math.Max(Count, table.ColumnCount);
        }
    }
}
