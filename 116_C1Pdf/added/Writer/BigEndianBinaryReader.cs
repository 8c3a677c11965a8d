// Written for the build from its callers (FontSubSet here, 095's DXFontSubSet): a binary reader of the big-endian
// numbers of TrueType/OpenType tables. No part holds it.
using System;
using System.IO;

namespace C1.Util
{
    internal class BigEndianBinaryReader : BinaryReader
    {
        public BigEndianBinaryReader(Stream stream)
            : base(stream)
        {
        }

        public override short ReadInt16()
        {
            return (short)ReadUInt16();
        }

        public override ushort ReadUInt16()
        {
            byte[] b = ReadExactly(2);
            return (ushort)((b[0] << 8) | b[1]);
        }

        public override int ReadInt32()
        {
            return (int)ReadUInt32();
        }

        public override uint ReadUInt32()
        {
            byte[] b = ReadExactly(4);
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }

        byte[] ReadExactly(int count)
        {
            byte[] b = ReadBytes(count);
            if (b.Length < count)
                throw new EndOfStreamException();
            return b;
        }
    }
}
