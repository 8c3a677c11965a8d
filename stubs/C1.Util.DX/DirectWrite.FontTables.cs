// Stand-in for DirectWrite's font tables (IDWriteFontFace::TryGetFontTable, its metrics and the disposed state that
// the document engine's font subset, 095's DXFontSubSet, reads): a face's tables are read from its font file, found
// among the installed fonts (InstalledFontFile.cs) by its family name and style.
using System;
using System.IO;
using SD = System.Drawing;

namespace C1.Util.DX
{
    /// <summary>A block of data (here a font table's bytes).</summary>
    public struct DataPointer
    {
        private readonly byte[] _data;

        public DataPointer(byte[] data)
        {
            _data = data;
        }

        /// <summary>The number of bytes.</summary>
        public int Size => _data == null ? 0 : _data.Length;

        /// <summary>A read-only stream over the bytes.</summary>
        public Stream ToDataStream()
        {
            return new MemoryStream(_data ?? new byte[0], false);
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    public partial class FontFace
    {
        /// <summary>Whether the face has been disposed.</summary>
        public bool IsDisposed { get; private set; }

        /// <summary>The face's metrics in design units.</summary>
        public FontMetrics Metrics
        {
            get
            {
                var metrics = new FontMetrics();
                GetMetrics(ref metrics);
                return metrics;
            }
        }

        /// <summary>
        /// A table of the face's font file by its OpenType tag (the first letter in the lowest byte); false when the
        /// font file is not found or has no such table. The context is not needed to release the table (zero).
        /// </summary>
        public bool TryGetFontTable(int openTypeTableTag, out DataPointer tableData, out nint tableContext)
        {
            tableContext = 0;
            tableData = default(DataPointer);
            string tag = new string(new[] { (char)(openTypeTableTag & 0xFF), (char)((openTypeTableTag >> 8) & 0xFF), (char)((openTypeTableTag >> 16) & 0xFF), (char)((openTypeTableTag >> 24) & 0xFF) });
            InstalledFontFile file = InstalledFontFile.Find(_family.Name, (_style & SD.FontStyle.Bold) != 0, (_style & SD.FontStyle.Italic) != 0);
            byte[] table = file?.ReadTable(tag);
            if (table == null)
                return false;
            tableData = new DataPointer(table);
            return true;
        }
    }
}
