// Written for the build from its callers: what the Word model's RTF font (075's RtfFont, built in 095) asks of a font
// subset to write a font table entry: the registered subset of a key, whether the face is fixed-pitch ('post'), its
// IBM family class ('OS/2') and whether it is a symbol font (a Windows symbol 'cmap'), and the index of the standard
// PDF fonts (Courier, Helvetica, Times, each regular/bold/italic/bold-italic, then Symbol and ZapfDingbats) a face
// name stands for.
using System;
using System.IO;

namespace C1.Util
{
    internal abstract partial class FontSubSet
    {
        /// <summary>The subset registered for a key (name and style), or null.</summary>
        internal static FontSubSet GetFontSubSet(FontKey key)
        {
            lock (s_subSets)
            {
                FontSubSet subSet;
                return s_subSets.TryGetValue(key, out subSet) ? subSet : null;
            }
        }

        /// <summary>Registers a subset under a key other than its own.</summary>
        internal static void SetFontSubSet(FontKey key, FontSubSet subSet)
        {
            lock (s_subSets)
                s_subSets[key] = subSet;
        }

        /// <summary>True when the 'post' table marks every glyph as one width.</summary>
        public bool IsFixedPitch
        {
            get
            {
                using (Stream post = GetFontTableStream("post"))
                {
                    if (post == null || post.Length < 16)
                        return false;
                    post.Position = 12;
                    return new BigEndianBinaryReader(post).ReadUInt32() != 0;
                }
            }
        }

        /// <summary>The IBM font family class of the 'OS/2' table (class in the high byte, subclass in the low); 0 when none.</summary>
        public int FamilyClass
        {
            get
            {
                using (Stream os2 = GetFontTableStream("OS/2"))
                {
                    if (os2 == null || os2.Length < 32)
                        return 0;
                    os2.Position = 30;
                    return (short)new BigEndianBinaryReader(os2).ReadUInt16();
                }
            }
        }

        /// <summary>True when the font maps its glyphs through a Windows symbol (3, 0) character map.</summary>
        public bool IsFontSpecific
        {
            get
            {
                using (Stream cmap = GetFontTableStream("cmap"))
                {
                    if (cmap == null || cmap.Length < 4)
                        return false;
                    var r = new BigEndianBinaryReader(cmap);
                    cmap.Position = 2;
                    int count = r.ReadUInt16();
                    for (int i = 0; i < count && cmap.Position + 8 <= cmap.Length; i++)
                    {
                        ushort platformId = r.ReadUInt16();
                        ushort encodingId = r.ReadUInt16();
                        r.ReadUInt32();
                        if (platformId == 3 && encodingId == 0)
                            return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// The standard PDF font a face name stands for: 0-3 Courier, 4-7 Helvetica, 8-11 Times (regular, bold, italic,
        /// bold italic), 12 Symbol, 13 ZapfDingbats; -1 for any other name. Unless <paramref name="exactName"/>, the
        /// Windows faces of those fonts (Courier New, Arial, Times New Roman, Wingdings) stand for them too.
        /// </summary>
        internal static int GetBuiltInIndex(string name, bool bold, bool italic, bool exactName)
        {
            if (string.IsNullOrEmpty(name))
                return -1;
            string face = name.Trim();
            int first;
            if (Is(face, "Courier") || (!exactName && Is(face, "Courier New")))
                first = 0;
            else if (Is(face, "Helvetica") || (!exactName && Is(face, "Arial")))
                first = 4;
            else if (Is(face, "Times") || Is(face, "Times-Roman") || (!exactName && Is(face, "Times New Roman")))
                first = 8;
            else if (Is(face, "Symbol"))
                return 12;
            else if (Is(face, "ZapfDingbats") || (!exactName && Is(face, "Wingdings")))
                return 13;
            else
                return -1;
            return first + (bold ? 1 : 0) + (italic ? 2 : 0);
        }

        static bool Is(string face, string name)
        {
            return string.Equals(face, name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
