// Written for the build from the document engine's HTML export (095's C1HtmlGraphics, which writes the glyph runs of
// rendered PDF pages as text when a font subset maps their characters to the same glyphs): a registered subset's
// lookup by name and style, a character's glyph and advance read from the font's cmap and metrics tables, and a
// subset over a font file's raw data (a TrueType/OpenType file or its first face of a collection), and whether a subset
// has font data behind it (for GcPdf's back end, C1GcGraphics). No part holds them.
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    internal abstract partial class FontSubSet
    {
        /// <summary>A character's glyph in a font: its index and advance (thousandths of the em).</summary>
        internal struct GlyphMetrics
        {
            public GlyphMetrics(int index, int width)
            {
                Index = index;
                Width = width;
            }

            /// <summary>The glyph index; 0 (the missing glyph) when the font has no glyph for the character.</summary>
            public int Index { get; }

            /// <summary>The advance, in thousandths of the em.</summary>
            public int Width { get; }

            /// <summary>Whether the font has no glyph for the character.</summary>
            public bool IsEmpty
            {
                get { return Index == 0; }
            }
        }

        Dictionary<int, int> _charToGlyph;
        int[] _advances;
        int[] _verticalAdvances;
        int _unitsPerEm;

        /// <summary>
        /// Whether no font data stands behind the subset (its name table could not be read), so that it maps no
        /// characters; GcPdf's back end then looks a subset up by name and style instead.
        /// </summary>
        internal bool IsInvalid
        {
            get { return FontFamilyName == null; }
        }

        /// <summary>
        /// The registered subset (see <see cref="SetFontSubSet"/>) of a font name and style; of the name in any
        /// style when there is none of that style; null when no subset of the name is registered.
        /// </summary>
        internal static FontSubSet GetFontSubSet(string name, bool bold, bool italic)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (s_subSets)
            {
                FontSubSet subSet;
                if (s_subSets.TryGetValue(new FontKey(name, bold, italic), out subSet))
                    return subSet;
                foreach (KeyValuePair<FontKey, FontSubSet> entry in s_subSets)
                {
                    if (string.Equals(entry.Key.Name, name, StringComparison.OrdinalIgnoreCase))
                        return entry.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// The glyph of a character and its horizontal (or, for vertical text, vertical) advance; an empty
        /// metrics when the font maps no glyph to it.
        /// </summary>
        internal GlyphMetrics GetMetrics(char ch, bool vertical)
        {
            EnsureMetrics();
            int glyph;
            if (!_charToGlyph.TryGetValue(ch, out glyph) || glyph == 0)
                return new GlyphMetrics(0, 0);
            int[] advances = vertical && _verticalAdvances != null ? _verticalAdvances : _advances;
            int width = 0;
            if (advances != null && advances.Length > 0)
                width = advances[Math.Min(glyph, advances.Length - 1)];
            return new GlyphMetrics(glyph, _unitsPerEm > 0 ? width * 1000 / _unitsPerEm : width);
        }

        void EnsureMetrics()
        {
            if (_charToGlyph != null)
                return;
            var map = new Dictionary<int, int>();
            using (Stream cmap = GetFontTableStream("cmap"))
            {
                if (cmap != null)
                    ReadCMap(cmap, map);
            }
            using (Stream head = GetFontTableStream("head"))
            {
                if (head != null && head.Length >= 20)
                {
                    head.Position = 18;
                    _unitsPerEm = new BigEndianBinaryReader(head).ReadUInt16();
                }
            }
            _advances = ReadAdvances("hhea", "hmtx");
            _verticalAdvances = ReadAdvances("vhea", "vmtx");
            _charToGlyph = map;
        }

        /// <summary>The advances of a metrics table (hmtx, vmtx); its header gives how many glyphs have their own.</summary>
        int[] ReadAdvances(string headerTag, string metricsTag)
        {
            using (Stream header = GetFontTableStream(headerTag))
            using (Stream metrics = GetFontTableStream(metricsTag))
            {
                if (header == null || metrics == null || header.Length < 36)
                    return null;
                header.Position = 34;
                int count = new BigEndianBinaryReader(header).ReadUInt16();
                count = (int)Math.Min(count, metrics.Length / 4);
                var advances = new int[count];
                var r = new BigEndianBinaryReader(metrics);
                metrics.Position = 0;
                for (int i = 0; i < count; i++)
                {
                    advances[i] = r.ReadUInt16();
                    r.ReadInt16(); // side bearing
                }
                return advances;
            }
        }

        /// <summary>Reads the Unicode subtable of a cmap: format 4 (the basic plane) or 12 (all planes).</summary>
        static void ReadCMap(Stream cmap, Dictionary<int, int> map)
        {
            var r = new BigEndianBinaryReader(cmap);
            cmap.Position = 2;
            int count = r.ReadUInt16();
            long best = -1;
            int bestRank = 0;
            for (int i = 0; i < count; i++)
            {
                cmap.Position = 4 + i * 8;
                int platform = r.ReadUInt16(), encoding = r.ReadUInt16();
                long offset = r.ReadUInt32();
                // Windows full Unicode, then Windows BMP, then any Unicode platform subtable.
                int rank = platform == 3 && encoding == 10 ? 3 : platform == 3 && encoding == 1 ? 2 : platform == 0 ? 1 : 0;
                if (rank > bestRank && offset < cmap.Length)
                {
                    best = offset;
                    bestRank = rank;
                }
            }
            if (best < 0)
                return;
            cmap.Position = best;
            int format = r.ReadUInt16();
            if (format == 4)
            {
                r.ReadUInt16(); // length
                r.ReadUInt16(); // language
                int segments = r.ReadUInt16() / 2;
                long start = best + 14;
                var ends = new int[segments];
                var starts = new int[segments];
                var deltas = new int[segments];
                var rangeOffsets = new int[segments];
                cmap.Position = start;
                for (int i = 0; i < segments; i++) ends[i] = r.ReadUInt16();
                r.ReadUInt16(); // reserved
                for (int i = 0; i < segments; i++) starts[i] = r.ReadUInt16();
                for (int i = 0; i < segments; i++) deltas[i] = r.ReadInt16();
                long rangeOffsetsAt = cmap.Position;
                for (int i = 0; i < segments; i++) rangeOffsets[i] = r.ReadUInt16();
                for (int i = 0; i < segments; i++)
                {
                    for (int c = starts[i]; c <= ends[i] && c != 0xFFFF; c++)
                    {
                        int glyph;
                        if (rangeOffsets[i] == 0)
                            glyph = (c + deltas[i]) & 0xFFFF;
                        else
                        {
                            long at = rangeOffsetsAt + i * 2 + rangeOffsets[i] + (c - starts[i]) * 2;
                            if (at + 2 > cmap.Length)
                                continue;
                            cmap.Position = at;
                            glyph = r.ReadUInt16();
                            if (glyph != 0)
                                glyph = (glyph + deltas[i]) & 0xFFFF;
                        }
                        if (glyph != 0)
                            map[c] = glyph;
                    }
                }
            }
            else if (format == 12)
            {
                r.ReadUInt16(); // reserved
                r.ReadUInt32(); // length
                r.ReadUInt32(); // language
                long groups = r.ReadUInt32();
                for (long g = 0; g < groups; g++)
                {
                    long startChar = r.ReadUInt32(), endChar = r.ReadUInt32(), startGlyph = r.ReadUInt32();
                    for (long c = startChar; c <= endChar && c <= 0x10FFFF; c++)
                        map[(int)c] = (int)(startGlyph + c - startChar);
                }
            }
        }
    }

    /// <summary>
    /// A font subset over the raw data of a font file (TrueType or OpenType, or the first face of a collection):
    /// its tables are read from the file's table directory.
    /// </summary>
    internal partial class RawFontSubSet : FontSubSet
    {
        readonly byte[] _data;
        readonly Dictionary<string, KeyValuePair<int, int>> _tables = new Dictionary<string, KeyValuePair<int, int>>();

        RawFontSubSet(byte[] data)
        {
            _data = data;
            var r = new BigEndianBinaryReader(new MemoryStream(data));
            long directory = 0;
            if (data.Length >= 16 && data[0] == 't' && data[1] == 't' && data[2] == 'c' && data[3] == 'f')
            {
                r.BaseStream.Position = 12;
                directory = r.ReadUInt32();
            }
            if (directory + 12 > data.Length)
                throw new ArgumentException("The data is not a font file.", "data");
            r.BaseStream.Position = directory + 4;
            int count = r.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                r.BaseStream.Position = directory + 12 + i * 16;
                if (r.BaseStream.Position + 16 > data.Length)
                    throw new ArgumentException("The font file's table directory is cut short.", "data");
                string tag = new string(new[] { (char)r.ReadByte(), (char)r.ReadByte(), (char)r.ReadByte(), (char)r.ReadByte() });
                r.ReadUInt32(); // checksum
                int offset = (int)r.ReadUInt32(), length = (int)r.ReadUInt32();
                if (offset >= 0 && length >= 0 && (long)offset + length <= data.Length)
                    _tables[tag] = new KeyValuePair<int, int>(offset, length);
            }
            if (_tables.Count == 0)
                throw new ArgumentException("The data is not a font file.", "data");
            Init();
            FontKey = new FontKey(FontFamilyName, CoreFontBold, CoreFontItalic);
        }

        /// <summary>A subset over a font file's data; throws ArgumentException when the data is no font file.</summary>
        internal static FontSubSet GetFontSubSet(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            return new RawFontSubSet(data);
        }

        public override Stream GetFontTableStream(string name)
        {
            KeyValuePair<int, int> table;
            if (!_tables.TryGetValue(name, out table))
                return null;
            return new MemoryStream(_data, table.Key, table.Value, false);
        }
    }
}
