// Written for the build from its callers (FontSubSet here, 095's DXFontSubSet and C1DXExportGraphics): the key a
// font subset is known by, a font name with the bold and italic style. No part holds it.
using System;

namespace C1.Util
{
    internal sealed class FontKey
    {
        public FontKey(string name, bool bold, bool italic)
        {
            Name = name;
            Bold = bold;
            Italic = italic;
        }

        public string Name { get; }

        public bool Bold { get; }

        public bool Italic { get; }

        /// <summary>
        /// Keys are equal when their styles are and their names are, case aside.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FontKey;
            return other != null && other.Bold == Bold && other.Italic == Italic
                && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? string.Empty) ^ (Bold ? 1 : 0) ^ (Italic ? 2 : 0);
        }
    }
}
