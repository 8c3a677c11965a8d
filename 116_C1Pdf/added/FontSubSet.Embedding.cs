// Written for the build from the PDF writer's TrueType font (added/PdfFont.TrueType.cs and src/PdfFontEUDC.cs):
// what a font subset tells of its face for a font descriptor (PostScript name, embedding rights, ascent, descent,
// box, italic angle, cap height, weight), a subset over a font file on disk, and the font file of a subset of its
// glyphs (the tables of FontBuilder.s_tableNamesCMap, with the glyphs not kept left empty) that the writer embeds
// as FontFile2. No part holds them.
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    internal abstract partial class FontSubSet
    {
        /// <summary>The PostScript name of the face (the name table's name 6); null when it has none.</summary>
        public string PostScriptName
        {
            get
            {
                using (Stream name = GetFontTableStream("name"))
                    return name != null ? ReadName(name, 6) : null;
            }
        }

        /// <summary>
        /// Whether the font's licence lets it be embedded (OS/2 fsType: not "restricted licence", not bitmaps only)
        /// and it has TrueType outlines (glyf and loca tables) to embed.
        /// </summary>
        public bool CanEmbed
        {
            get
            {
                using (Stream glyf = GetFontTableStream("glyf"))
                using (Stream loca = GetFontTableStream("loca"))
                {
                    if (glyf == null || loca == null)
                        return false;
                }
                int fsType = ReadInt16("OS/2", 8);
                return (fsType & 0x000F) != 0x0002 && (fsType & 0x0200) == 0;
            }
        }

        /// <summary>The design units of the em (head unitsPerEm); 1000 when the font has no head table.</summary>
        internal int UnitsPerEm
        {
            get
            {
                int units = ReadInt16("head", 18);
                return units > 0 ? units : 1000;
            }
        }

        /// <summary>Height above the baseline (hhea ascender), in thousandths of the em.</summary>
        internal int Ascender
        {
            get { return ReadInt16("hhea", 4) * 1000 / UnitsPerEm; }
        }

        /// <summary>Depth below the baseline (hhea descender, negative), in thousandths of the em.</summary>
        internal int Descender
        {
            get { return ReadInt16("hhea", 6) * 1000 / UnitsPerEm; }
        }

        /// <summary>The box of all the glyphs (head xMin, yMin, xMax, yMax), in thousandths of the em.</summary>
        internal int[] FontBox
        {
            get
            {
                int units = UnitsPerEm;
                return new[] { ReadInt16("head", 36) * 1000 / units, ReadInt16("head", 38) * 1000 / units,
                    ReadInt16("head", 40) * 1000 / units, ReadInt16("head", 42) * 1000 / units };
            }
        }

        /// <summary>The angle of the italic strokes in degrees counter-clockwise from the vertical (post italicAngle).</summary>
        internal double ItalicAngle
        {
            get { return ReadInt16("post", 4) + (ushort)ReadInt16("post", 6) / 65536.0; }
        }

        /// <summary>The height of the capitals (OS/2 sCapHeight, from its version 2), else the ascender; in thousandths of the em.</summary>
        internal int CapHeight
        {
            get
            {
                int capHeight = ReadInt16("OS/2", 0) >= 2 ? ReadInt16("OS/2", 88) : 0;
                return capHeight > 0 ? capHeight * 1000 / UnitsPerEm : Ascender;
            }
        }

        /// <summary>The weight class (OS/2 usWeightClass: 400 regular, 700 bold); 400 when the font has no OS/2 table.</summary>
        internal int WeightClass
        {
            get
            {
                int weight = ReadInt16("OS/2", 4);
                return weight > 0 ? weight : 400;
            }
        }

        /// <summary>A big-endian 16-bit number at an offset of a table; 0 when the table is missing or too short.</summary>
        int ReadInt16(string tag, int offset)
        {
            using (Stream table = GetFontTableStream(tag))
            {
                if (table == null || table.Length < offset + 2)
                    return 0;
                table.Position = offset;
                return new BigEndianBinaryReader(table).ReadInt16();
            }
        }

        /// <summary>
        /// A TrueType font file with only the given glyphs (and glyph 0, and the parts of the composite glyphs among
        /// them): the other glyphs keep their index and metrics but have no outline, so the character map stays as
        /// it is. Null when the font has no TrueType outlines.
        /// </summary>
        internal byte[] GetSubSetFontData(IEnumerable<int> glyphs)
        {
            byte[] glyf = ReadTable("glyf"), loca = ReadTable("loca"), head = ReadTable("head"), maxp = ReadTable("maxp");
            if (glyf == null || loca == null || head == null || head.Length < 54 || maxp == null || maxp.Length < 6)
                return null;
            bool longOffsets = ReadUInt16(head, 50) != 0;
            int glyphCount = ReadUInt16(maxp, 4);
            var offsets = new int[glyphCount + 1];
            for (int i = 0; i <= glyphCount; i++)
            {
                int at = longOffsets ? i * 4 : i * 2;
                if (at + (longOffsets ? 4 : 2) > loca.Length)
                    offsets[i] = offsets[Math.Max(0, i - 1)];
                else
                    offsets[i] = longOffsets ? (int)ReadUInt32(loca, at) : ReadUInt16(loca, at) * 2;
                offsets[i] = Math.Min(Math.Max(offsets[i], i > 0 ? offsets[i - 1] : 0), glyf.Length);
            }

            // The glyphs kept: those asked for, glyph 0, and the parts of the composites among them.
            var kept = new bool[glyphCount];
            var pending = new Stack<int>();
            pending.Push(0);
            foreach (int glyph in glyphs)
                pending.Push(glyph);
            while (pending.Count > 0)
            {
                int glyph = pending.Pop();
                if (glyph < 0 || glyph >= glyphCount || kept[glyph])
                    continue;
                kept[glyph] = true;
                foreach (int part in CompositeParts(glyf, offsets[glyph], offsets[glyph + 1]))
                    pending.Push(part);
            }

            var newGlyf = new MemoryStream();
            var newLoca = new MemoryStream();
            for (int i = 0; i <= glyphCount; i++)
            {
                int at = (int)newGlyf.Length;
                if (longOffsets)
                    WriteUInt32(newLoca, (uint)at);
                else
                    WriteUInt16(newLoca, at / 2);
                if (i < glyphCount && kept[i])
                {
                    newGlyf.Write(glyf, offsets[i], offsets[i + 1] - offsets[i]);
                    // Each glyph starts at an even offset (short offsets count words); 4 for the long ones.
                    while (newGlyf.Length % 4 != 0)
                        newGlyf.WriteByte(0);
                }
            }

            var tables = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (string tag in FontBuilder.s_tableNamesCMap)
            {
                byte[] data = tag == "glyf" ? newGlyf.ToArray() : tag == "loca" ? newLoca.ToArray() : ReadTable(tag);
                if (data != null)
                    tables[tag] = data;
            }
            // The whole file's checksum adjustment is set once the file is made.
            tables["head"] = (byte[])head.Clone();
            Array.Clear(tables["head"], 8, 4);
            return BuildFontFile(tables);
        }

        /// <summary>The glyph indices a composite glyph's components refer to (none for a simple glyph).</summary>
        static IEnumerable<int> CompositeParts(byte[] glyf, int start, int end)
        {
            // A composite glyph has a negative contour count.
            if (end - start < 10 || (short)ReadUInt16(glyf, start) >= 0)
                yield break;
            int at = start + 10;
            while (at + 4 <= end)
            {
                int flags = ReadUInt16(glyf, at);
                yield return ReadUInt16(glyf, at + 2);
                at += 4;
                at += (flags & 0x0001) != 0 ? 4 : 2; // ARG_1_AND_2_ARE_WORDS
                if ((flags & 0x0008) != 0) at += 2; // WE_HAVE_A_SCALE
                else if ((flags & 0x0040) != 0) at += 4; // WE_HAVE_AN_X_AND_Y_SCALE
                else if ((flags & 0x0080) != 0) at += 8; // WE_HAVE_A_TWO_BY_TWO
                if ((flags & 0x0020) == 0) // MORE_COMPONENTS
                    yield break;
            }
        }

        /// <summary>A font file of tables: the table directory (by tag), the tables on 4-byte bounds, their checksums and head's checkSumAdjustment.</summary>
        static byte[] BuildFontFile(SortedDictionary<string, byte[]> tables)
        {
            var file = new MemoryStream();
            int count = tables.Count;
            int power = 1, log = 0;
            while (power * 2 <= count)
            {
                power *= 2;
                log++;
            }
            WriteUInt32(file, 0x00010000);
            WriteUInt16(file, count);
            WriteUInt16(file, power * 16);
            WriteUInt16(file, log);
            WriteUInt16(file, count * 16 - power * 16);
            int offset = 12 + count * 16;
            foreach (KeyValuePair<string, byte[]> table in tables)
            {
                foreach (char c in table.Key)
                    file.WriteByte((byte)c);
                WriteUInt32(file, CheckSum(table.Value));
                WriteUInt32(file, (uint)offset);
                WriteUInt32(file, (uint)table.Value.Length);
                offset += (table.Value.Length + 3) & ~3;
            }
            long headAt = 0;
            foreach (KeyValuePair<string, byte[]> table in tables)
            {
                if (table.Key == "head")
                    headAt = file.Length;
                file.Write(table.Value, 0, table.Value.Length);
                while (file.Length % 4 != 0)
                    file.WriteByte(0);
            }
            byte[] data = file.ToArray();
            if (tables.ContainsKey("head"))
            {
                uint adjustment = unchecked(0xB1B0AFBA - CheckSum(data));
                data[headAt + 8] = (byte)(adjustment >> 24);
                data[headAt + 9] = (byte)(adjustment >> 16);
                data[headAt + 10] = (byte)(adjustment >> 8);
                data[headAt + 11] = (byte)adjustment;
            }
            return data;
        }

        /// <summary>The sum of the data's big-endian 32-bit words (the last one padded with zeros).</summary>
        static uint CheckSum(byte[] data)
        {
            uint sum = 0;
            for (int i = 0; i < data.Length; i += 4)
            {
                uint word = 0;
                for (int j = 0; j < 4; j++)
                    word = (word << 8) | (i + j < data.Length ? data[i + j] : 0u);
                sum = unchecked(sum + word);
            }
            return sum;
        }

        /// <summary>The bytes of a table, or null when the font has none.</summary>
        byte[] ReadTable(string tag)
        {
            using (Stream table = GetFontTableStream(tag))
            {
                if (table == null)
                    return null;
                var data = new byte[table.Length];
                table.Position = 0;
                int read = 0;
                while (read < data.Length)
                {
                    int n = table.Read(data, read, data.Length - read);
                    if (n <= 0)
                        break;
                    read += n;
                }
                return data;
            }
        }

        static int ReadUInt16(byte[] data, int at)
        {
            return (data[at] << 8) | data[at + 1];
        }

        static uint ReadUInt32(byte[] data, int at)
        {
            return ((uint)data[at] << 24) | ((uint)data[at + 1] << 16) | ((uint)data[at + 2] << 8) | data[at + 3];
        }

        static void WriteUInt16(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        static void WriteUInt32(Stream stream, uint value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }

    internal partial class RawFontSubSet
    {
        /// <summary>A subset over a font file on disk; throws ArgumentException when the file is no font file.</summary>
        internal static FontSubSet GetFontSubSet(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            return GetFontSubSet(File.ReadAllBytes(fileName));
        }
    }
}
