// Written for the build from its callers, no part holds it: the form-field writer (src/PdfAcrofield.cs) converts
// the writer's text to and from its bytes through the static members; the document engine's font subsets (095's
// DXFontSubSet, and C1DXExportGraphics through it) derive from it, supply the font's tables through
// GetFontTableStream and read the face's names, style and PANOSE classification that Init takes from them.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.Util
{
    internal abstract partial class FontSubSet
    {
        /// <summary>
        /// The writer's single-byte encoding (Windows-1252): it maps every byte to a character and back.
        /// </summary>
        static readonly Encoding DefaultEncoding = Encoding.GetEncoding(1252);

        /// <summary>
        /// The subsets registered by <see cref="SetFontSubSet"/>, by their key.
        /// </summary>
        static readonly Dictionary<FontKey, FontSubSet> s_subSets = new Dictionary<FontKey, FontSubSet>();

        /// <summary>
        /// The bytes of text in the default single-byte encoding.
        /// </summary>
        internal static byte[] GetDefaultBytes(string text)
        {
            return DefaultEncoding.GetBytes(text);
        }

        /// <summary>
        /// The text of bytes in the default single-byte encoding.
        /// </summary>
        internal static string GetDefaultString(byte[] bytes)
        {
            return DefaultEncoding.GetString(bytes);
        }

        /// <summary>
        /// Registers a subset under its key; a later subset of the same key replaces the earlier one.
        /// </summary>
        internal static void SetFontSubSet(FontSubSet subSet)
        {
            lock (s_subSets)
                s_subSets[subSet.FontKey] = subSet;
        }

        /// <summary>
        /// The key the subset is known by (a name and the style asked for).
        /// </summary>
        public FontKey FontKey { get; set; }

        /// <summary>
        /// The name of the key, or the family name while there is no key.
        /// </summary>
        public string FontName => FontKey != null ? FontKey.Name : FontFamilyName;

        /// <summary>
        /// The bold style of the key.
        /// </summary>
        public bool FontBold => FontKey != null && FontKey.Bold;

        /// <summary>
        /// The italic style of the key.
        /// </summary>
        public bool FontItalic => FontKey != null && FontKey.Italic;

        /// <summary>
        /// The family name of the font (the name table's name 1).
        /// </summary>
        public string FontFamilyName { get; private set; }

        /// <summary>
        /// Whether the font itself is bold (OS/2 fsSelection, else head macStyle).
        /// </summary>
        public bool CoreFontBold { get; private set; }

        /// <summary>
        /// Whether the font itself is italic (OS/2 fsSelection, else head macStyle).
        /// </summary>
        public bool CoreFontItalic { get; private set; }

        /// <summary>
        /// The PANOSE classification (10 bytes of the OS/2 table); all zero (any) when the font has no OS/2 table.
        /// </summary>
        public byte[] Panose { get; private set; } = new byte[10];

        /// <summary>
        /// A table of the font by its four-letter tag, or null when the font has none.
        /// </summary>
        public abstract Stream GetFontTableStream(string name);

        /// <summary>
        /// Reads the family name, the style and the PANOSE classification from the font's tables.
        /// </summary>
        protected virtual void Init()
        {
            bool styleRead = false;
            using (Stream os2 = GetFontTableStream("OS/2"))
            {
                if (os2 != null && os2.Length >= 64)
                {
                    var r = new BigEndianBinaryReader(os2);
                    os2.Position = 32;
                    Panose = r.ReadBytes(10);
                    os2.Position = 62;
                    ushort fsSelection = r.ReadUInt16();
                    CoreFontItalic = (fsSelection & 0x01) != 0;
                    CoreFontBold = (fsSelection & 0x20) != 0;
                    styleRead = true;
                }
            }
            if (!styleRead)
            {
                using (Stream head = GetFontTableStream("head"))
                {
                    if (head != null && head.Length >= 46)
                    {
                        var r = new BigEndianBinaryReader(head);
                        head.Position = 44;
                        ushort macStyle = r.ReadUInt16();
                        CoreFontBold = (macStyle & 0x01) != 0;
                        CoreFontItalic = (macStyle & 0x02) != 0;
                    }
                }
            }
            using (Stream name = GetFontTableStream("name"))
            {
                if (name != null)
                    FontFamilyName = ReadName(name, 1);
            }
        }

        /// <summary>
        /// A name of the name table: a Windows (UTF-16BE) record first, else a Macintosh (Roman) one; null when neither is there.
        /// </summary>
        static string ReadName(Stream table, ushort nameId)
        {
            var r = new BigEndianBinaryReader(table);
            table.Position = 0;
            r.ReadUInt16(); // format
            int count = r.ReadUInt16();
            int stringOffset = r.ReadUInt16();
            string mac = null;
            for (int i = 0; i < count; i++)
            {
                table.Position = 6 + i * 12;
                ushort platformId = r.ReadUInt16();
                ushort encodingId = r.ReadUInt16();
                r.ReadUInt16(); // language
                ushort id = r.ReadUInt16();
                int length = r.ReadUInt16();
                int offset = r.ReadUInt16();
                if (id != nameId)
                    continue;
                table.Position = stringOffset + offset;
                byte[] bytes = r.ReadBytes(length);
                if (platformId == 3 || platformId == 0)
                    return Encoding.BigEndianUnicode.GetString(bytes);
                if (platformId == 1 && encodingId == 0 && mac == null)
                    mac = Encoding.GetEncoding(10000).GetString(bytes);
            }
            return mac;
        }
    }
}
