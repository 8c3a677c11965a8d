/*
 * Reads a Private DICT and, on first request, loads its local subroutine INDEX from the Subrs
 * offset, which counts from the dict's own start.
 */
namespace C1.Pdf.Reader.Font.OpenType
{
    internal class Private : Dict
    {
        private int charstringType;
        private SubrsIndex subrs;

        public Private(long startOffset, int length, int charstringType) : base(startOffset, length)
        {
            this.charstringType = charstringType;
        }

        public byte[] GetSubrs(FontSourceReader reader, ushort index)
        {
            // The INDEX is read once and reused. Parser must run first, since the Subrs offset
            // comes from the parsed operators.
            if (subrs == null)
            {
                subrs = new SubrsIndex(StartOffset + GetInt(OperatorType.Subrs), charstringType);
                reader.ReadCFFTable(subrs);
            }
            return subrs.GetSubrs(reader, index);
        }
    }
}
