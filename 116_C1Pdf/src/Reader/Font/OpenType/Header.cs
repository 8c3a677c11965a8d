/*
 * Reads the CFF header at offset 0, in order: major version, minor version, header size and offset
 * size.
 */
namespace C1.Pdf.Reader.Font.OpenType
{
    internal class Header : CFF
    {
        private Version Version { get; set; }
        public byte HeaderSize { get; private set; }
        private byte OffSize { get; set; }

        public Header() : base(0) { }

        public override void Parser(FontSourceReader reader)
        {
            ushort major = reader.GetCard8();
            ushort minor = reader.GetCard8();
            Version = new Version(major, minor);
            HeaderSize = reader.GetCard8();
            OffSize = reader.GetOffSize();
        }
    }
}
