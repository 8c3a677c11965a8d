// The installed fonts, by family name and style (stand-in for the system's font lookup): a font is a face of a .ttf,
// .otf or .ttc file of the system's font folder, /usr/share/fonts, /usr/local/share/fonts, ~/.fonts or
// ~/.local/share/fonts, known by the family name and style its name, OS/2 and head tables give. DirectWrite's font tables
// (DirectWrite.FontTables.cs) read a face's tables from it; 116's PDF writer compiles this file too, to find the file of a
// System.Drawing font it embeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.Util.DX.DirectWrite
{
    /// <summary>A font of an installed font file: the file, the offset of its table directory, its family and style.</summary>
    internal sealed class InstalledFontFile
    {
        private static List<InstalledFontFile> s_fonts;

        private readonly string _path;
        private readonly long _directoryOffset;

        /// <summary>The font's file.</summary>
        internal string FilePath => _path;

        private InstalledFontFile(string path, long directoryOffset)
        {
            _path = path;
            _directoryOffset = directoryOffset;
        }

        private readonly List<string> _families = new List<string>();
        private readonly List<string> _typographicFamilies = new List<string>();
        private bool _bold;
        private bool _italic;

        /// <summary>
        /// The font of the family in the style asked for; else the family's regular font; else any of the family; null
        /// when none is installed. The family is looked for by the fonts' family names (name 1) first, then by their
        /// typographic family names (name 16: "DejaVu Sans" is also the typographic family of "DejaVu Sans Condensed").
        /// </summary>
        internal static InstalledFontFile Find(string family, bool bold, bool italic)
        {
            return Find(family, bold, italic, false) ?? Find(family, bold, italic, true);
        }

        private static InstalledFontFile Find(string family, bool bold, bool italic, bool typographic)
        {
            List<InstalledFontFile> fonts = GetFonts();
            InstalledFontFile regular = null, any = null;
            foreach (var font in fonts)
            {
                var names = typographic ? font._typographicFamilies : font._families;
                if (!names.Exists(f => string.Equals(f, family, StringComparison.OrdinalIgnoreCase)))
                    continue;
                if (font._bold == bold && font._italic == italic)
                    return font;
                if (regular == null && !font._bold && !font._italic)
                    regular = font;
                if (any == null)
                    any = font;
            }
            return regular ?? any;
        }

        /// <summary>The bytes of the table of the tag; null when the font has none.</summary>
        internal byte[] ReadTable(string tag)
        {
            try
            {
                using (var stream = File.OpenRead(_path))
                    return ReadTable(stream, _directoryOffset, tag);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        private static List<InstalledFontFile> GetFonts()
        {
            lock (typeof(InstalledFontFile))
            {
                if (s_fonts == null)
                {
                    var fonts = new List<InstalledFontFile>();
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    string[] folders =
                    {
                        Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
                        string.IsNullOrEmpty(home) ? null : Path.Combine(home, ".fonts"),
                        string.IsNullOrEmpty(home) ? null : Path.Combine(home, ".local/share/fonts"),
                    };
                    foreach (string folder in folders)
                    {
                        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                            continue;
                        foreach (string path in Directory.EnumerateFiles(folder, "*.*", SearchOption.AllDirectories))
                        {
                            string ext = Path.GetExtension(path).ToLowerInvariant();
                            if (ext == ".ttf" || ext == ".otf" || ext == ".ttc")
                                AddFonts(fonts, path);
                        }
                    }
                    s_fonts = fonts;
                }
                return s_fonts;
            }
        }

        /// <summary>Adds the fonts of a file (one, or each of a collection's), skipping a file that can't be read.</summary>
        private static void AddFonts(List<InstalledFontFile> fonts, string path)
        {
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    var offsets = new List<long>();
                    if (ReadUInt32(stream, 0) == 0x74746366) // 'ttcf'
                    {
                        uint count = ReadUInt32(stream, 8);
                        for (uint i = 0; i < count; i++)
                            offsets.Add(ReadUInt32(stream, 12 + i * 4));
                    }
                    else
                        offsets.Add(0);
                    foreach (long offset in offsets)
                    {
                        var font = new InstalledFontFile(path, offset);
                        byte[] name = ReadTable(stream, offset, "name");
                        if (name == null)
                            continue;
                        AddName(font._families, name, 1);
                        AddName(font._typographicFamilies, name, 16);
                        byte[] os2 = ReadTable(stream, offset, "OS/2");
                        byte[] head = ReadTable(stream, offset, "head");
                        if (os2 != null && os2.Length >= 64)
                        {
                            int fsSelection = (os2[62] << 8) | os2[63];
                            font._italic = (fsSelection & 0x01) != 0;
                            font._bold = (fsSelection & 0x20) != 0;
                        }
                        else if (head != null && head.Length >= 46)
                        {
                            int macStyle = (head[44] << 8) | head[45];
                            font._bold = (macStyle & 0x01) != 0;
                            font._italic = (macStyle & 0x02) != 0;
                        }
                        if (font._families.Count > 0 || font._typographicFamilies.Count > 0)
                            fonts.Add(font);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Adds the Windows (UTF-16BE) or Macintosh (Roman) names of the id from a name table.</summary>
        private static void AddName(List<string> names, byte[] table, int nameId)
        {
            if (table.Length < 6)
                return;
            int count = (table[2] << 8) | table[3];
            int stringOffset = (table[4] << 8) | table[5];
            for (int i = 0; i < count; i++)
            {
                int r = 6 + i * 12;
                if (r + 12 > table.Length)
                    break;
                int platformId = (table[r] << 8) | table[r + 1];
                int encodingId = (table[r + 2] << 8) | table[r + 3];
                int id = (table[r + 6] << 8) | table[r + 7];
                int length = (table[r + 8] << 8) | table[r + 9];
                int offset = stringOffset + ((table[r + 10] << 8) | table[r + 11]);
                if (id != nameId || offset + length > table.Length)
                    continue;
                string name = null;
                if (platformId == 3 || platformId == 0)
                    name = Encoding.BigEndianUnicode.GetString(table, offset, length);
                else if (platformId == 1 && encodingId == 0)
                    name = Encoding.ASCII.GetString(table, offset, length);
                if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                    names.Add(name);
            }
        }

        /// <summary>The bytes of a table found in the table directory at the offset; null when there is none.</summary>
        private static byte[] ReadTable(Stream stream, long directoryOffset, string tag)
        {
            int numTables = (int)(ReadUInt32(stream, directoryOffset + 4) >> 16);
            for (int i = 0; i < numTables; i++)
            {
                long record = directoryOffset + 12 + i * 16;
                uint recordTag = ReadUInt32(stream, record);
                string name = new string(new[] { (char)(recordTag >> 24), (char)((recordTag >> 16) & 0xFF), (char)((recordTag >> 8) & 0xFF), (char)(recordTag & 0xFF) });
                if (name != tag)
                    continue;
                uint offset = ReadUInt32(stream, record + 8);
                uint length = ReadUInt32(stream, record + 12);
                if (offset + (long)length > stream.Length)
                    return null;
                var data = new byte[length];
                stream.Position = offset;
                int read = 0;
                while (read < data.Length)
                {
                    int n = stream.Read(data, read, data.Length - read);
                    if (n <= 0)
                        return null;
                    read += n;
                }
                return data;
            }
            return null;
        }

        private static uint ReadUInt32(Stream stream, long position)
        {
            var b = new byte[4];
            stream.Position = position;
            if (stream.Read(b, 0, 4) != 4)
                throw new EndOfStreamException();
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }
    }
}
