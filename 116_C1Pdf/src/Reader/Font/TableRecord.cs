/*
 * One entry of a font's table directory: a four-byte tag, a checksum, and the offset and length of
 * the table's data.
 */
namespace C1.Pdf.Reader.Font
{
    internal class TableRecord : FontSourceMember
    {
        public string TableName
        {
            get
            {
                // The tag is shown as its four characters, for example 0x68656164 as "head".
                return Util.IntToString(this.Tag);
            }
        }

        public uint Tag
        {
            get;
            set;
        }

        public uint CheckSum
        {
            get;
            set;
        }

        public uint Offset
        {
            get;
            set;
        }
        public uint Length
        {
            get;
            set;
        }

        /// <summary>
        /// Fields are read in this fixed order: tag, checksum, offset, length.
        /// </summary>
        public override void Parser(FontSourceReader reader)
        {
            this.Tag = reader.GetULong();
            this.CheckSum = reader.GetULong();
            this.Offset = reader.GetULong();
            this.Length = reader.GetULong();
        }
    }
}
