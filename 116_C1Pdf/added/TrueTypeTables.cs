// TrueType tables that OpenTypeSourceParser reads and no file holds, written from the OpenType specification.
using System;
using System.Collections.Generic;
using C1.Pdf.Reader.Font.Shape;
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal class HeadTable : TableMember
    {
        public ushort UnitsPerEm;
        public short IndexToLocFormat;

        public override void Parser(FontSourceReader reader)
        {
            reader.Offset += 18; // version, fontRevision, checkSumAdjustment, magicNumber, flags
            UnitsPerEm = reader.GetUShort();
            reader.Offset += 30; // created, modified, bbox, macStyle, lowestRecPPEM, fontDirectionHint (8 + 8 + 8 + 2 + 2 + 2)
            IndexToLocFormat = reader.GetShort();
        }
    }

    internal class HheaTable : TableMember
    {
        public ushort NumberOfHMetrics;

        public override void Parser(FontSourceReader reader)
        {
            reader.Offset += 34;
            NumberOfHMetrics = reader.GetUShort();
        }
    }

    internal class MaxpTable : TableMember
    {
        public ushort NumGlyphs;

        public override void Parser(FontSourceReader reader)
        {
            reader.Offset += 4;
            NumGlyphs = reader.GetUShort();
        }
    }

    internal class HmtxTable : TableMember
    {
        public ushort NumberOfHMetrics;
        public ushort NumGlyphs;
        ushort[] _advanceWidths;

        public override void Parser(FontSourceReader reader)
        {
            _advanceWidths = new ushort[NumberOfHMetrics];
            for (int i = 0; i < NumberOfHMetrics; i++)
            {
                _advanceWidths[i] = reader.GetUShort();
                reader.GetShort();
            }
        }

        /// <summary>
        /// Glyphs past the last full metric share its advance width.
        /// </summary>
        public ushort GetAdvanceWidth(ushort glyphIndex)
        {
            if (_advanceWidths.Length == 0)
                return 0;
            return _advanceWidths[Math.Min(glyphIndex, _advanceWidths.Length - 1)];
        }
    }

    internal class LocaTable : TableMember
    {
        public ushort NumGlyphs;
        public short IndexToLocFormat;
        public uint[] Offsets;

        public override void Parser(FontSourceReader reader)
        {
            Offsets = new uint[NumGlyphs + 1];
            for (int i = 0; i < Offsets.Length; i++)
                Offsets[i] = IndexToLocFormat == 0 ? (uint)reader.GetUShort() * 2 : reader.GetULong();
        }
    }

    internal struct PointRec
    {
        public Point Point;
        public bool OnCurve;
    }

    /// <summary>
    /// A simple glyph's contours in font units.
    /// </summary>
    internal class Glyf
    {
        public List<PointRec[]> Contours = new List<PointRec[]>();

        public C1PathGeometry GetGlyphOutlines(double fontSize, double unitsPerEm, C1FillRule fillRule)
        {
            return PathHelper.ContoursToPathData(Contours, fontSize, unitsPerEm, fillRule);
        }
    }

    internal class GlyfTable
    {
        LocaTable _loca;
        long _start;
        FontSourceReader _reader;

        public GlyfTable(LocaTable loca, TableRecord record, FontSourceReader reader)
        {
            _loca = loca;
            _start = record.Offset;
            _reader = reader;
        }

        /// <summary>
        /// Null for an empty glyph, an index out of range, or a composite glyph (not read).
        /// </summary>
        public Glyf GetGlyf(ushort glyphIndex)
        {
            if (glyphIndex + 1 >= _loca.Offsets.Length || _loca.Offsets[glyphIndex] == _loca.Offsets[glyphIndex + 1])
                return null;
            var r = _reader;
            r.Offset = _start + _loca.Offsets[glyphIndex];
            short contourCount = r.GetShort();
            if (contourCount < 0)
                return null;
            r.Offset += 8;
            var ends = new ushort[contourCount];
            for (int i = 0; i < contourCount; i++)
                ends[i] = r.GetUShort();
            int count = contourCount == 0 ? 0 : ends[contourCount - 1] + 1;
            r.Offset += r.GetUShort();
            var flags = new byte[count];
            for (int i = 0; i < count; i++)
            {
                flags[i] = r.GetByte();
                if ((flags[i] & 8) != 0)
                    for (int n = r.GetByte(); n > 0 && i + 1 < count; n--)
                        flags[++i] = flags[i - 1];
            }
            var points = new PointRec[count];
            int v = 0;
            for (int i = 0; i < count; i++)
            {
                v += ReadCoordinate(r, flags[i], 2, 16);
                points[i].Point.X = v;
                points[i].OnCurve = (flags[i] & 1) != 0;
            }
            v = 0;
            for (int i = 0; i < count; i++)
            {
                v += ReadCoordinate(r, flags[i], 4, 32);
                points[i].Point.Y = v;
            }
            var glyf = new Glyf();
            for (int c = 0, first = 0; c < contourCount; first = ends[c++] + 1)
            {
                var contour = new PointRec[ends[c] - first + 1];
                Array.Copy(points, first, contour, 0, contour.Length);
                glyf.Contours.Add(contour);
            }
            return glyf;
        }

        static int ReadCoordinate(FontSourceReader r, byte flag, int shortBit, int sameBit)
        {
            if ((flag & shortBit) != 0)
                return (flag & sameBit) != 0 ? r.GetByte() : -r.GetByte();
            return (flag & sameBit) != 0 ? 0 : r.GetShort();
        }
    }

    internal class Encoding
    {
        public PlatformID PlatformID;
        public ushort EncodingID;
        public uint Offset;
    }

    /// <summary>
    /// One cmap subtable: formats 0, 4, 6 and 12 are read.
    /// </summary>
    internal class CMap
    {
        Dictionary<uint, ushort> _map = new Dictionary<uint, ushort>();

        public ushort FirstCode = ushort.MaxValue;

        public ushort GetGlyphId(ushort code)
        {
            ushort id;
            return _map.TryGetValue(code, out id) ? id : (ushort)0;
        }

        void Add(uint code, ushort glyphId)
        {
            _map[code] = glyphId;
            if (code < FirstCode)
                FirstCode = (ushort)code;
        }

        public static CMap Read(FontSourceReader r)
        {
            var cmap = new CMap();
            long start = r.Offset;
            ushort format = r.GetUShort();
            switch (format)
            {
                case 0:
                    r.Offset += 4;
                    for (uint c = 0; c < 256; c++)
                        cmap.Add(c, r.GetByte());
                    break;
                case 4:
                    r.Offset += 4;
                    int segCount = r.GetUShort() / 2;
                    r.Offset += 6;
                    var end = new ushort[segCount];
                    var startCode = new ushort[segCount];
                    var delta = new short[segCount];
                    var rangeOffset = new ushort[segCount];
                    for (int i = 0; i < segCount; i++) end[i] = r.GetUShort();
                    r.Offset += 2;
                    for (int i = 0; i < segCount; i++) startCode[i] = r.GetUShort();
                    for (int i = 0; i < segCount; i++) delta[i] = r.GetShort();
                    long rangeStart = r.Offset;
                    for (int i = 0; i < segCount; i++) rangeOffset[i] = r.GetUShort();
                    for (int i = 0; i < segCount; i++)
                    {
                        for (uint c = startCode[i]; c <= end[i] && c != 0xFFFF; c++)
                        {
                            ushort g;
                            if (rangeOffset[i] == 0)
                                g = (ushort)(c + delta[i]);
                            else
                            {
                                r.Offset = rangeStart + i * 2 + rangeOffset[i] + (c - startCode[i]) * 2;
                                g = r.GetUShort();
                                if (g != 0)
                                    g = (ushort)(g + delta[i]);
                            }
                            cmap.Add(c, g);
                        }
                    }
                    break;
                case 6:
                    r.Offset += 4;
                    ushort first = r.GetUShort(), count = r.GetUShort();
                    for (uint i = 0; i < count; i++)
                        cmap.Add(first + i, r.GetUShort());
                    break;
                case 12:
                    r.Offset += 10;
                    uint groups = r.GetULong();
                    for (uint i = 0; i < groups; i++)
                    {
                        uint s = r.GetULong(), e = r.GetULong(), g = r.GetULong();
                        for (uint c = s; c <= e && c <= 0xFFFF; c++)
                            cmap.Add(c, (ushort)(g + c - s));
                    }
                    break;
                default:
                    return null;
            }
            return cmap;
        }
    }

    internal class CMapTable : TableMember
    {
        TableRecord _record;
        Dictionary<Encoding, CMap> _cmaps = new Dictionary<Encoding, CMap>();
        FontSourceReader _reader;

        public Encoding[] Encodings;

        public CMapTable(TableRecord record)
        {
            _record = record;
        }

        public override void Parser(FontSourceReader reader)
        {
            _reader = reader;
            reader.GetUShort();
            Encodings = new Encoding[reader.GetUShort()];
            for (int i = 0; i < Encodings.Length; i++)
                Encodings[i] = new Encoding { PlatformID = (PlatformID)reader.GetUShort(), EncodingID = reader.GetUShort(), Offset = reader.GetULong() };
        }

        /// <summary>
        /// The subtable for the platform and encoding, or null when the font has none or it can't be read.
        /// </summary>
        public CMap GetCMap(PlatformID platformID, ushort encodingID)
        {
            foreach (var e in Encodings)
            {
                if (e.PlatformID != platformID || e.EncodingID != encodingID)
                    continue;
                CMap cmap;
                if (!_cmaps.TryGetValue(e, out cmap))
                {
                    _reader.Offset = _record.Offset + e.Offset;
                    _cmaps[e] = cmap = CMap.Read(_reader);
                }
                return cmap;
            }
            return null;
        }
    }

    /// <summary>
    /// The naming table: records are read, their strings on demand.
    /// </summary>
    internal class NameTable : TableMember
    {
        public ushort Count;

        public static NameTable CreateInstance(FontSourceReader reader)
        {
            long start = reader.Offset;
            ushort format = reader.GetUShort();
            reader.Offset = start;
            return format <= 1 ? new NameTable() : null;
        }

        public override void Parser(FontSourceReader reader)
        {
            reader.GetUShort();
            Count = reader.GetUShort();
        }
    }
}
