/*
 * Loads an array of six-byte interval records from a stream and finds the byte value for a code
 * point: IndexOf locates the interval whose run holds the code point, and GetValue reads that
 * interval's value.
 */
using System.IO;
using System.IO.Compression;

namespace BELVIVAN.Document.Util
{
    internal class UCDLookup
    {
        internal UCDInterval[] Intervals;

        /// <summary>
        /// The stream starts with a two-byte big-endian record count followed by count times
        /// StructSize bytes; if the stream ends first, Intervals stays null.
        /// </summary>
        internal UCDLookup(Stream stream)
        {
            var count = stream.ReadByte();
            count = (count << 8) | stream.ReadByte();
            var bufferLen = count * UCDInterval.StructSize;
            var buffer = new byte[bufferLen];
            var read = 0;
            int n;
            while (read < bufferLen && (n = stream.Read(buffer, read, bufferLen - read)) > 0)
                read += n;
            if (read == bufferLen)
            {
                var intervals = new UCDInterval[count];
                Intervals = intervals;
                var offset = 0;
                for (var i = 0; i < count; i++)
                {
                    intervals[i] = new UCDInterval(buffer, offset);
                    offset += UCDInterval.StructSize;
                }
            }
        }

        /// <summary>
        /// The index must come from IndexOf and not be -1. Example: FirstCode 0x100 with values 7
        /// and 9 gives 9 for 0x101 and 7 for 0x102.
        /// </summary>
        internal byte GetValue(int index, int codePoint)
        {
            var itv = Intervals[index];
            if (itv.Value2 == UCDInterval.ByteNull || (codePoint - itv.FirstCode) % 2 == 0)
            {
                return itv.Value;
            }
            else
                return itv.Value2;
        }
        /// <summary>
        /// Each interval covers FirstCode through FirstCode + ExtraCount inclusive; the search
        /// needs sorted, disjoint intervals and returns -1 when none holds the code point.
        /// </summary>
        internal int IndexOf(int codePoint)
        {
            var half = Intervals;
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
                else if (codePoint > mid.FirstCode + mid.ExtraCount)
                {
                    lo = i + 1;
                    continue;
                }
                else
                    return i;
            }
            return -1;
        }


    }
}
