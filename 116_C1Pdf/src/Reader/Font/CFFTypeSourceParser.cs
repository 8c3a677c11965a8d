/*
 * Exposes glyph lookups, outlines and advance widths for a CFF font program held in its own byte
 * array. The constructor parses the whole CFF table once through the base class reader, which
 * starts at offset 0. Name and id lookups and the CID-operator flag are passed straight to that
 * table. Outlines are read from the top dict's charstring index through the same reader.
 */
using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font
{
    internal class CFFTypeSourceParser : FontSourceParser
    {
        CFFTable cffTable;

        #region ** ctor

        void ReadCFF()
        {
        }

        public CFFTypeSourceParser(byte[] data)
            :base(data)
        {
            // The CFF table is parsed from the reader's starting position, so the byte array must
            // begin with the CFF header.
            cffTable = new CFFTable();
            cffTable.Parser(_reader);
        }

        public ushort GetGlyphId(string name)
        {
            return this.cffTable.GetGlyphId(name);
        }

        public string GetGlyphName(ushort cid)
        {
            return this.cffTable.GetGlyphName(cid);
        }

        public override C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize)
        {
            return this.cffTable.Top.CharStringIndex.GetGlyphOutlines(_reader, glyphIndex).Data;
        }

        public bool UsesCIDFontOperators
        {
            get
            {
                return this.cffTable.UsesCIDFontOperators;
            }
        }

        internal override double GetAdvancedWidth(ushort glyphIndex)
        {
            // The table's advance width is divided by 1000, so a width of 500 becomes 0.5.
            return cffTable.GetAdvancedWidth(glyphIndex) / 1000.0d;
        }

        #endregion
    }
}
