namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// Offset Subtable
    /// </summary>
    internal class OffsetTable : FontSourceMember
    {
        #region ** ctors

        public OffsetTable()
        {
            // do nothing
        }
        #endregion

        #region ** properties

        /// <summary>
        /// 1 is standard
        /// </summary>
        public ushort MajorVersion { get; set; }

        /// <summary>
        /// 1 is standard
        /// </summary>
        public ushort MinorVersion { get; set; }

        /// <summary>
        /// number of tables
        /// </summary>
        public ushort NumTables { get; set; }

        /// <summary>
        /// (Maximum power of 2 &lt;= numTables)*16
        /// </summary>
        public ushort SearchRange { get; set; }

        /// <summary>
        /// Log2(maximum power of 2 &lt;= numTables)
        /// </summary>
        public ushort EntrySelector { get; set; }

        /// <summary>
        /// NumTables*16-searchRange
        /// </summary>
        public ushort RangeShift { get; set; }

        public bool HasCFFData { get; set; }
        #endregion

        #region ** override function

        public override void Parser(FontSourceReader reader)
        {
            // The first four bytes are peeked as a tag; "OTTO" marks CFF outlines. Rewinding lets
            // the same bytes be read again as the version fields.
            long position = reader.Offset;
            HasCFFData = Util.IntToString(reader.GetULong()) == "OTTO";
            reader.Offset = position;
            MajorVersion = reader.GetUShort();
            MinorVersion = reader.GetUShort();
            NumTables = reader.GetUShort();
            SearchRange = reader.GetUShort();
            EntrySelector = reader.GetUShort();
            // These twelve bytes leave the reader at the first table record, which
            // OpenTypeSourceParser reads next.
            RangeShift = reader.GetUShort();
        }
        #endregion
    }
}
