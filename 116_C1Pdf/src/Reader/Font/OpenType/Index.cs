/*
 * Reads the header of a CFF INDEX (count, offset size and count + 1 offsets) and records where the
 * data starts so elements can be found later. NameIndex builds lazily cached name lookups on top
 * of it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal abstract class Index : CFF
    {
        internal ushort Count { get; private set; }
        internal byte OffSize { get; private set; }
        internal uint[] Offsets { get; private set; }

        public Index(long startOffset) : base(startOffset)
        {
        }

        public long EndOffset
        {
            get
            {
                // Points one past the last data byte; an empty INDEX ends right after its count.
                return Offsets != null ? StartOffset + Offsets.Last() : StartOffset;
            }
        }

        public override void Parser(FontSourceReader reader)
        {
            Count = reader.GetCard16();
            if (Count == 0) // 存在 Count == 0的情况
            {
                // set this.StartOffSet == reader.Offset 
                // if succeed to read this table, must calculate StartOffset first and then call parser() function.
                StartOffset = reader.Offset;
                return;
            }
            OffSize = reader.GetOffSize();
            Offsets = new uint[Count + 1];
            // Offsets must not decrease and their span must fit an int, so GetDataLength never
            // returns a negative or overflowed length.
            for (int i = 0; i < Offsets.Length; i++)
            {
                Offsets[i] = reader.GetOffset(OffSize);
                if (i > 0 && Offsets[i] < Offsets[i - 1])
                    throw new InvalidDataException("Invalid CFF INDEX offsets.");
            }
            if (Offsets[Count] - Offsets[0] > int.MaxValue)
                throw new InvalidDataException("Invalid CFF INDEX offsets.");
            // Offsets count from 1. If the reader is at 100 after the offsets, StartOffset becomes
            // 99, so an element with offset 1 starts at byte 100.
            StartOffset = reader.Offset - 1;
        }

        protected int GetDataLength(int index)
        {
            if (Offsets == null || index < 0 || index + 1 >= Offsets.Length)
                throw new ArgumentOutOfRangeException(nameof(index));
            // Offsets [1, 5, 9] give element 1 a length of 9 - 5 = 4.
            return (int)(Offsets[index + 1] - Offsets[index]);
        }
    }

    internal class NameIndex : Index// FontName, size <= 127.
    {
        private string[] names;

        public NameIndex(long startOffset) : base(startOffset) { }

        private string ReadName(FontSourceReader reader, ushort sid)
        {
            // Moves the shared reader to the element, so the reader's position changes on every
            // uncached lookup.
            reader.Offset = Offsets[sid] + StartOffset;
            return reader.GetString(GetDataLength(sid));
        }

        public string GetName(FontSourceReader reader, ushort sid)
        {
            // Throws for an empty INDEX, where names is never allocated, and for sid at or above
            // Count. Each name is read once and then returned from the cache.
            if (names == null || sid >= names.Length)
                throw new ArgumentOutOfRangeException(nameof(sid));
            if (names[sid] == null)
                names[sid] = ReadName(reader, sid);
            return names[sid];
        }

        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
            if (Count != 0)
                names = new string[Count];
        }
    }
}
