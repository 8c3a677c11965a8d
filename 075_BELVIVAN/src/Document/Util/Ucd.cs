/*
 * Reads and writes six-byte records that give a run of code points either one byte value or two
 * values that alternate, and holds code-point ranges that are tested for membership by binary
 * search. The top bit of a record's 24-bit first code picks its layout, and CopyTo writes the same
 * layout the constructor reads.
 */
using System.IO.Compression;

namespace BELVIVAN.Document.Util
{
    internal struct UCDInterval
    {
        public int FirstCode;
        public ushort ExtraCount;
        public byte Value;
        public byte Value2;

        /// <summary>
        /// With the flag bit clear, bytes 3 and 4 are a big-endian count, byte 5 is the value, and
        /// Value2 becomes ByteNull to mark a single value; with the flag set, byte 3 is the count
        /// and bytes 4 and 5 are the two values. Example: 80 01 00 04 07 09 gives FirstCode 0x100,
        /// ExtraCount 4, Value 7, Value2 9.
        /// </summary>
        internal UCDInterval(byte[] buffer, int offset)
        {
            var combined = buffer[offset] << 8;
            combined += buffer[offset + 1];
            combined <<= 8;
            combined += buffer[offset + 2];
            if ((combined & FlagBitMask) == 0)
            {
                FirstCode = combined;
                ExtraCount = (ushort)((((int)buffer[offset + IndexExtraCount]) << 8) + (int)buffer[offset + IndexExtraCount + 1]);
                Value = buffer[offset + IndexValue];
                Value2 = ByteNull;
            }
            else
            {
                FirstCode = (int)(combined & (~FlagBitMask));
                ExtraCount = buffer[offset + IndexExtraCount];
                Value = buffer[offset + IndexExtraCount + 1];
                Value2 = buffer[offset + IndexValue2];
            }

        }

        /// <summary>
        /// A Value2 of ByteNull selects the unflagged layout with a 16-bit count; any other Value2
        /// sets the flag bit and writes a one-byte count.
        /// </summary>
        internal void CopyTo(byte[] bytes)
        {
            var combined = (uint)FirstCode;
            if (Value2 == ByteNull)
            {
                bytes[0] = (byte)(combined >> 16);
                bytes[1] = (byte)(combined >> 8);
                bytes[2] = (byte)combined;
                bytes[3] = (byte)(ExtraCount >> 8);
                bytes[4] = (byte)(ExtraCount);
                bytes[5] = Value;
            }
            else
            {
                combined |= FlagBitMask;
                bytes[0] = (byte)(combined >> 16);
                bytes[1] = (byte)(combined >> 8);
                bytes[2] = (byte)combined;
                bytes[3] = (byte)(ExtraCount);
                bytes[4] = (byte)(Value);
                bytes[5] = (byte)(Value2);
            }
        }

        internal const int StructSize = 6;
        const uint FlagBitMask = 0x800000;
        const int IndexExtraCount = 3;
        const int IndexValue = IndexExtraCount + 2;
        const int IndexValue2 = IndexExtraCount + 2;
        internal const byte ByteNull = 0xff;
    }

    internal struct UCDSetRange
    {
        public int FirstCode;
        public int LastCode;
        internal UCDSetRange(int firstCode, int lastCode)
        {
            FirstCode = firstCode;
            LastCode = lastCode;
        }
    }

    internal class UCDCodeSet
    {
        UCDSetRange[] _ranges;
        internal UCDCodeSet(UCDSetRange[] ranges)
        {
            _ranges = ranges;
        }
        internal UCDSetRange[] Ranges
        {
            get
            {
                return _ranges;
            }
        }
        /// <summary>
        /// The binary search needs ranges sorted by FirstCode and not overlapping; both ends of a
        /// range count as inside, and an empty array gives false.
        /// </summary>
        internal bool Contains(int codePoint)
        {
            var half = _ranges;
            var lo = 0;
            var hi = half.Length - 1;
            while (lo <= hi)
            {
                var i = (lo + hi) >> 1;
                var mid = half[i];
                if (codePoint < mid.FirstCode)
                {
                    hi = i - 1;
                    continue;
                }
                else if (codePoint > mid.LastCode)
                {
                    lo = i + 1;
                    continue;
                }
                else
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Example: ranges (0x41,0x41) and (0x61,0x7A) give 3 + 3 + 6 = 12.
        /// </summary>
        internal int CalcByteCount()
        {
            var len = 3; //count
            foreach (var range in _ranges)
            {
                len += range.FirstCode == range.LastCode ? 3 : 6;
            }
            return len;
        }
    }

}
