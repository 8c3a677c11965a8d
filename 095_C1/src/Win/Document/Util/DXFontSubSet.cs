/*
 * Loads OpenType tables from a DirectWrite font face into a cached font subset. GetFontSubSet
 * builds a key from the face's metrics and native pointer. Under a lock, it returns the cached
 * entry for that key, or creates one, reads its tables, initializes it and stores it. Without
 * glyphs only the metadata tables are read. With glyphs the cmap table list is read and the subset
 * is also registered with the base class. GetFontTableStream then serves tables from the bytes
 * copied at creation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Util;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using System.IO;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Class that implements FontSubSet with DirectWrite functionality.
    /// </summary>
    internal class DXFontSubSet : FontSubSet
    {
        /// <summary>
        /// Shared by all threads and guarded by a lock on typeof(FontSubSet); entries are never
        /// removed.
        /// </summary>
        private static Dictionary<string, FontSubSet> _cache = new Dictionary<string, FontSubSet>();
        private static readonly string[] s_tableNamesInfo = new string[] { "OS/2", "head", "hhea", "post", "name" };

        private FontFace _fontFace;
        private Dictionary<string, byte[]> _tables;
        private bool _readGlyphs;

        protected DXFontSubSet(FontFace fontFace)
        {
            _tables = new Dictionary<string, byte[]>();
            _fontFace = fontFace;
        }

        protected override void Init()
        {
            base.Init();
            // The key uses the face's core bold and italic flags; DrawGlyphRun may replace it when
            // the requested style differs.
            this.FontKey = new FontKey(this.FontFamilyName, this.CoreFontBold, this.CoreFontItalic);
        }

        public static FontSubSet GetFontSubSet(FontFace fontFace, bool readGlyphs)
        {
            if (null == fontFace || fontFace.IsDisposed)
                throw new ArgumentNullException("fontFace");

            FontMetrics fontMetrics = fontFace.Metrics;
            var sbKey = new System.Text.StringBuilder(50);
            // Each metric is written as at least four hex digits, for example an Ascent of 1854
            // gives "073e", and the face pointer as at least eight. The "NG" suffix keeps
            // metadata-only subsets apart from glyph-reading ones for the same face.
            sbKey.AppendFormat("{0:x4}", fontMetrics.Ascent);
            sbKey.AppendFormat("{0:x4}", fontMetrics.CapHeight);
            sbKey.AppendFormat("{0:x4}", fontMetrics.Descent);
            sbKey.AppendFormat("{0:x4}", fontMetrics.DesignUnitsPerEm);
            sbKey.AppendFormat("{0:x4}", fontMetrics.LineGap);
            sbKey.AppendFormat("{0:x4}", fontMetrics.StrikethroughPosition);
            sbKey.AppendFormat("{0:x4}", fontMetrics.StrikethroughThickness);
            sbKey.AppendFormat("{0:x4}", fontMetrics.UnderlinePosition);
            sbKey.AppendFormat("{0:x4}", fontMetrics.UnderlineThickness);
            sbKey.AppendFormat("{0:x4}", fontMetrics.XHeight);
            sbKey.AppendFormat("{0:x8}", fontFace.NativePointer.ToInt64());
            if (!readGlyphs)
                sbKey.Append("NG");

            string key = sbKey.ToString();

            // Lookup and insertion share one lock, so two threads cannot both miss and then call
            // Add with the same key, which would throw.
            lock (typeof(FontSubSet))
            {
                var found = _cache.ContainsKey(key);

                if (found)
                    return _cache[key];

                DXFontSubSet subSet = new DXFontSubSet(fontFace);
                subSet.ReadTables(readGlyphs);

                if (readGlyphs)
                    FontSubSet.SetFontSubSet(subSet);

                _cache.Add(key, subSet);

                return subSet;
            }
        }

        public override Stream GetFontTableStream(string name)
        {
            byte[] data;

            // A name read at creation is answered only from the stored bytes, and a null entry
            // means the face had no such table.
            if (_tables.ContainsKey(name))
            {
                data = _tables[name];

                if (data != null)
                    return new MemoryStream(data);

                return null;
            }

            if (_readGlyphs)
            {
                if (null == _fontFace || _fontFace.IsDisposed)
                    return null;

                nint tableContext;
                DataPointer tableData;
                if (_fontFace.TryGetFontTable(DXFontSubSet.MakeOpenTypeTag(name), out tableData, out tableContext) && tableData.Size > 0)
                    return tableData.ToDataStream();
            }

            return null;
        }

        #region private implementation
        private void ReadTables(bool readGlyphs)
        {
            _readGlyphs = readGlyphs;

            // Each name maps to its bytes, or to null when the table is missing or empty.
            string[] tableNames = readGlyphs ? FontBuilder.s_tableNamesCMap : s_tableNamesInfo;
            foreach (string tableName in tableNames)
                _tables.Add(tableName, ReadTable(tableName));

            // Init runs only after every table is stored; afterwards the face reference is
            // dropped, so the subset keeps only copied bytes.
            Init();
            _fontFace = null;
        }

        private byte[] ReadTable(string name)
        {
            nint tableContext;
            DataPointer tableData;
            Stream stream = null;

            if (_fontFace.TryGetFontTable(DXFontSubSet.MakeOpenTypeTag(name), out tableData, out tableContext) && tableData.Size > 0)
                stream = tableData.ToDataStream();

            if (stream == null)
                return null;

            using (stream)
            using (new BigEndianBinaryReader(stream))
            {
                // Copies the whole table stream into a new array; the reader itself is never used
                // to read.
                byte[] table = new byte[stream.Length];
                stream.Read(table, 0, table.Length);
                return table;
            }
        }
        #endregion

        #region Other utils

        internal static int MakeOpenTypeTag(string tag)
        {
            if (tag.Length != 4)
                throw new ArgumentException();

            return MakeOpenTypeTag(tag[0], tag[1], tag[2], tag[3]);
        }

        internal static int MakeOpenTypeTag(char a, char b, char c, char d)
        {
            // The first character goes in the lowest byte, so "head" becomes 0x64616568.
            return ((int)d << 24) | ((int)c << 16) | ((int)b << 8) | ((int)a);
        }
        #endregion
    }
}
