/*
 * Maps CIDs to glyph indices for TrueType-based CID fonts using /CIDToGIDMap. The map is looked up
 * on the font object or, when absent there and the content is a list, on the list's first element.
 * A name value means identity, while a byte string or stream gives a table of 16-bit entries, one
 * per CID. TryCIDToGID uses the map only when the descriptor reports embedded OpenType or TrueType
 * data.
 */
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
    internal class CIDFontType2 : CIDFontBase
    {
        private UInt16[] _CIDToGIDMap;
        private bool _identityCIDToGIDMap;
                
        public CIDFontType2(PdfObject pdfObject)
            :base(pdfObject)
        {
            object value = pdfObject.GetValue("/CIDToGIDMap");
            if (value == null)
            {
                List<object> list = pdfObject.Content as List<object>;
                if (list != null && list[0] is PdfObject)
                    value = (list[0] as PdfObject).GetValue("/CIDToGIDMap");
            }

            // CIDToGIDMap could be a stream that specifies CIDToGIDMap using 16 bit words of each glyph
            if (value is string)
            {
                // Any name counts as identity, whatever it spells.
                _identityCIDToGIDMap = true;
            }
            else
            {
                byte[] mapData = value as byte[];
                if (mapData == null)
                {
                    PdfObject pdfStreamObject = value as PdfObject;
                    if (pdfStreamObject != null)
                        mapData = pdfStreamObject.GetStreamData();
                }

                // Data of zero or odd length is ignored and leaves no table, so TryCIDToGID then
                // reports failure.
                if (mapData != null && mapData.Length > 0 && mapData.Length % 2 == 0)
                {
                    _CIDToGIDMap = new UInt16[mapData.Length / 2];
                    for (int i = 0; i < _CIDToGIDMap.Length; i++)
                    {
                        _CIDToGIDMap[i] = Util.ReadUShort(mapData, i * 2);
                    }
                }
            }            
        }

        /// <summary>
        /// Every path gives glyphId a value, falling back to the CID itself. The result is true
        /// only for identity or for a CID inside the table: with a 6-byte map, CIDs 0 to 2 read
        /// entries and CID 3 returns false.
        /// </summary>
        public override bool TryCIDToGID(uint cid, out ushort glyphId)
        {
            if (Descriptor != null &&
                (Descriptor.EmbeddedDataFormat == EmbeddedDataFormat.OpenType || Descriptor.EmbeddedDataFormat == EmbeddedDataFormat.TrueType) &&
                (_identityCIDToGIDMap || _CIDToGIDMap != null))
            {
                if (_identityCIDToGIDMap)
                {
                    glyphId = (ushort)cid;
                    return true;
                }
                if (_CIDToGIDMap.Length > 0 && cid < _CIDToGIDMap.Length)
                {
                    glyphId = _CIDToGIDMap[(int)cid];
                    return true;
                }
                glyphId = (ushort)cid;
                return false;
            }
            glyphId = (ushort)cid;
            return false;
        }
    }
}
