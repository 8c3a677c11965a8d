// Written for the build (W4): the installed font file of a System.Drawing font, for the writer's TrueType fonts where
// GDI gives no font data (on Mono, FontSubSet.GetFontSubSet(Font) finds only registered subsets). The installed fonts
// are those of the system's font folder, /usr/share/fonts, /usr/local/share/fonts, ~/.fonts and ~/.local/share/fonts
// (.ttf, .otf, .ttc files: a collection's first face), known by the family name and style their name, OS/2 and head
// tables give.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.Pdf
{
    internal static class PdfFontFiles
    {
        /// <summary>An installed font: its file, family names (name 1), typographic family names (name 16) and style.</summary>
        sealed class Entry
        {
            internal string Path;
            internal readonly List<string> Families = new List<string>();
            internal readonly List<string> TypographicFamilies = new List<string>();
            internal bool Bold, Italic;
        }

        static List<Entry> s_entries;

        /// <summary>
        /// The file of the family's font in the style asked for, else of its regular font, else of any of its fonts;
        /// null when no installed font is of the family. The fonts' family names are looked at first, then their
        /// typographic family names ("DejaVu Sans" is also the typographic family of "DejaVu Sans ExtraLight").
        /// </summary>
        internal static string Find(string family, bool bold, bool italic)
        {
            if (string.IsNullOrEmpty(family))
                return null;
            return Find(family, bold, italic, false) ?? Find(family, bold, italic, true);
        }

        static string Find(string family, bool bold, bool italic, bool typographic)
        {
            Entry regular = null, any = null;
            foreach (Entry entry in GetEntries())
            {
                List<string> names = typographic ? entry.TypographicFamilies : entry.Families;
                if (!names.Exists(f => string.Equals(f, family, StringComparison.OrdinalIgnoreCase)))
                    continue;
                if (entry.Bold == bold && entry.Italic == italic)
                    return entry.Path;
                if (regular == null && !entry.Bold && !entry.Italic)
                    regular = entry;
                if (any == null)
                    any = entry;
            }
            Entry found = regular ?? any;
            return found != null ? found.Path : null;
        }

        static List<Entry> GetEntries()
        {
            lock (typeof(PdfFontFiles))
            {
                if (s_entries != null)
                    return s_entries;
                var entries = new List<Entry>();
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
                            AddEntry(entries, path);
                    }
                }
                s_entries = entries;
                return entries;
            }
        }

        /// <summary>Adds a file's font (a collection's first face); a file that can't be read is skipped.</summary>
        static void AddEntry(List<Entry> entries, string path)
        {
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    long directory = ReadUInt32(stream, 0) == 0x74746366 ? ReadUInt32(stream, 12) : 0; // 'ttcf'
                    byte[] name = ReadTable(stream, directory, "name");
                    if (name == null)
                        return;
                    var entry = new Entry { Path = path };
                    AddNames(entry.Families, name, 1);
                    AddNames(entry.TypographicFamilies, name, 16);
                    byte[] os2 = ReadTable(stream, directory, "OS/2");
                    byte[] head = ReadTable(stream, directory, "head");
                    if (os2 != null && os2.Length >= 64)
                    {
                        entry.Italic = (os2[63] & 0x01) != 0;
                        entry.Bold = (os2[63] & 0x20) != 0;
                    }
                    else if (head != null && head.Length >= 46)
                    {
                        entry.Bold = (head[45] & 0x01) != 0;
                        entry.Italic = (head[45] & 0x02) != 0;
                    }
                    if (entry.Families.Count > 0 || entry.TypographicFamilies.Count > 0)
                        entries.Add(entry);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Adds the Windows (UTF-16BE) or Macintosh (Roman) names of an id from a name table.</summary>
        static void AddNames(List<string> names, byte[] table, int nameId)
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
                string text = null;
                if (platformId == 3 || platformId == 0)
                    text = Encoding.BigEndianUnicode.GetString(table, offset, length);
                else if (platformId == 1 && encodingId == 0)
                    text = Encoding.ASCII.GetString(table, offset, length);
                if (!string.IsNullOrEmpty(text) && !names.Contains(text))
                    names.Add(text);
            }
        }

        /// <summary>A table of the font whose table directory is at an offset; null when it has none.</summary>
        static byte[] ReadTable(Stream stream, long directory, string tag)
        {
            int count = (int)(ReadUInt32(stream, directory + 4) >> 16);
            for (int i = 0; i < count; i++)
            {
                long record = directory + 12 + i * 16;
                uint recordTag = ReadUInt32(stream, record);
                string name = new string(new[] { (char)(recordTag >> 24), (char)((recordTag >> 16) & 0xFF), (char)((recordTag >> 8) & 0xFF), (char)(recordTag & 0xFF) });
                if (name != tag)
                    continue;
                long offset = ReadUInt32(stream, record + 8), length = ReadUInt32(stream, record + 12);
                if (offset + length > stream.Length)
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

        /// <summary>A big-endian 32-bit number at a position; 0 past the end.</summary>
        static uint ReadUInt32(Stream stream, long position)
        {
            if (position + 4 > stream.Length)
                return 0;
            stream.Position = position;
            uint value = 0;
            for (int i = 0; i < 4; i++)
                value = (value << 8) | (uint)stream.ReadByte();
            return value;
        }
    }
}
