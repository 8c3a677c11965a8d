/*
 * Shared base for CID-keyed descendant fonts. The constructor reads /CIDSystemInfo, the font
 * descriptor and the horizontal (/W, /DW) and vertical (/W2, /DW2) metrics. TryGetCIDWidth and
 * TryGetCIDVerticalMetrics answer per-CID queries from these, falling back to the defaults. Glyph
 * selection is left to subclasses through TryCIDToGID, and GetString and MeasureString throw
 * because codes are read by the parent font.
 */
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
    internal abstract class CIDFontBase : FontBase
    {
        /// <summary>
        /// Parsed /W array. Each group is either a start CID followed by an array of widths for
        /// consecutive CIDs, or a first CID, a last CID and one width: [10 [500 600] 20 30 250]
        /// gives CID 10 width 500, CID 11 width 600, and CIDs 20 to 30 width 250. Both collections
        /// stay null when /W is absent.
        /// </summary>
        private class WidthsDef
        {
            public class Range : IComparable<Range>
            {
                public uint Start;
                public uint End;
                public double Width;

                #region IComparable<Range> Members

                int IComparable<Range>.CompareTo(Range other)
                {
                    long delta = (long)Start - (long)other.Start;
                    return Math.Sign(delta);
                }

                #endregion
            }

            public Dictionary<uint, double> SingleWidths;
            public List<Range> RangeWidths;
            /// <summary>
            /// Width for CIDs not covered by /W: 1000 unless /DW is given as an integer.
            /// </summary>
            public double DW = 1000;

            public WidthsDef(PdfObject pdfObject)
            {
                int intDW;
                if (pdfObject.TryGetInt("/DW", out intDW))
                    this.DW = intDW;

                List<object> list = pdfObject.GetList("/W");
                if (list != null)
                {
                    SingleWidths = new Dictionary<UInt32, double>();
                    RangeWidths = new List<Range>();

                    // j advances inside the body past each group's extra items, so every pass
                    // begins at a group's first CID.
                    for (int j = 0; j < list.Count; j++)
                    {
                        UInt32 start = (UInt32)Util.ParseInt(list[j]);
                        j++;
                        // A list after Start holds the widths of consecutive CIDs
                        if (PdfObject.Dereference(list[j]) is List<object>)
                        {
                            List<object> widths = PdfObject.Dereference(list[j]) as List<object>;
                            for (int k = 0; k < widths.Count; k++)
                            {
                                // Later entries for the same CID overwrite earlier ones.
                                SingleWidths[start + (UInt32)k] = Util.ParseDouble(widths[k]);
                            }
                        }
                        // Range of CIDs sharing one width
                        else
                        {
                            UInt32 end = (UInt32)Util.ParseInt(list[j]);
                            j++;
                            double width = Util.ParseDouble(list[j]);
                            RangeWidths.Add(new Range()
                            {
                                Start = start,
                                End = end,
                                Width = width
                            });
                        }
                    }

                    // Sorted by Start so TryGetCIDWidth can stop at the first range beginning
                    // above the CID.
                    RangeWidths.Sort();
                }
            }
        }

        /// <summary>
        /// Parsed vertical metrics. Each /W2 group is either a start CID and an array of w1y, vx,
        /// vy triples for consecutive CIDs, or a first CID, a last CID and one triple: [5 [-1000
        /// 500 880]] gives CID 5 the values W1 -1000, Vx 500, Vy 880.
        /// </summary>
        private class Widths2Def
        {
            public class Range : IComparable<Range>
            {
                public uint Start;
                public uint End;
                public CIDVerticalMetrics Metrics;

                #region IComparable<Range> Members

                int IComparable<Range>.CompareTo(Range other)
                {
                    long delta = (long)Start - (long)End;
                    return Math.Sign(delta);
                }

                #endregion
            }

            /// <summary>
            /// Default vertical metrics. A two-number /DW2 replaces Vy and W1 and keeps Vx at 0,
            /// and TryGetCIDVerticalMetrics later fills Vx from the CID's width.
            /// </summary>
            public CIDVerticalMetrics DW2 = new CIDVerticalMetrics()
            {
                Vx = 0,
                Vy = 880,
                W1 = -1000
            };
            public Dictionary<uint, CIDVerticalMetrics> SingleMetrics;
            public List<Range> RangeMetrics;

            public Widths2Def(PdfObject pdfObject)
            {
                List<object> list = pdfObject.GetList("/DW2");
                if (list != null && list.Count == 2)
                {
                    this.DW2 = new CIDVerticalMetrics()
                    {
                        Vx = 0,
                        Vy = Util.ParseInt(list[0]),
                        W1 = Util.ParseInt(list[1])
                    };
                }
                list = pdfObject.GetList("/W2");
                if (list != null)
                {
                    SingleMetrics = new Dictionary<UInt32, CIDVerticalMetrics>();
                    RangeMetrics = new List<Range>();

                    for (int j = 0; j < list.Count; j++)
                    {
                        UInt32 start = (UInt32)Util.ParseInt(list[j]);
                        ++j;
                        if (list[j] is List<object>)
                        {
                            List<object> metrics = list[j] as List<object>;
                            // Consumes three numbers per CID, advancing start each time;
                            // SingleMetrics.Add throws if a CID repeats.
                            for (int k = 0; k < metrics.Count; k += 3)
                            {                                
                                int w1 = Util.ParseInt(metrics[k]);
                                int v0 = Util.ParseInt(metrics[k + 1]);
                                int v1 = Util.ParseInt(metrics[k + 2]);
                                SingleMetrics.Add(start, new CIDVerticalMetrics()
                                {
                                    W1 = w1,
                                    Vx = v0,
                                    Vy = v1
                                });
                                start++;
                            }
                        }
                        else
                        {
                            UInt32 end = (UInt32)Util.ParseInt(list[j]);
                            ++j;
                            int w1 = Util.ParseInt(list[j]);
                            ++j;
                            int v0 = Util.ParseInt(list[j]);
                            ++j;
                            int v1 = Util.ParseInt(list[j]);
                            RangeMetrics.Add(new Range()
                            {
                                Start = start,
                                End = end,
                                Metrics = new CIDVerticalMetrics()
                                {
                                    W1 = w1,
                                    Vx = v0,
                                    Vy = v1
                                }
                            });

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps default fields when /CIDSystemInfo is absent.
        /// </summary>
        public CIDSystemInfo CIDSystemInfo = new CIDSystemInfo();
        public CIDFontDescriptor Descriptor;

        private WidthsDef _widths;
        private Widths2Def _widths2;

        public CIDFontBase(PdfObject pdfObject)
            : base(pdfObject)
        {
            Dictionary<string, object> SIDict = pdfObject.GetDictionary("/CIDSystemInfo");
            if (SIDict != null)
                CIDSystemInfo.Init(SIDict);

            // Create returns null unless /FontDescriptor is a PdfObject or a dictionary.
            this.Descriptor = CIDFontDescriptor.Create(pdfObject.Parser, pdfObject.GetValue("/FontDescriptor"));

            _widths = new WidthsDef(pdfObject);
            _widths2 = new Widths2Def(pdfObject);
        }

        public abstract bool TryCIDToGID(UInt32 cid, out UInt16 glyphId);

        // A CIDFont is shown only through its Type 0 parent, which reads the codes (PDF 1.7, 9.7.1).
        public override string GetString(byte[] str) { throw new NotSupportedException(); }

        public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount) { throw new NotSupportedException(); }

        public override FontAttributes GetAttributes()
        {
            return FontBase.GetFontAttributes(this.BaseFont, this.Descriptor);
        }

        /// <summary>
        /// Checks single widths first, then the sorted ranges with an early exit. When neither
        /// covers the CID, width still receives DW, but the result is false, so callers can tell an
        /// explicit width from the default.
        /// </summary>
        public bool TryGetCIDWidth(UInt32 cid, out double width)
        {
            if (_widths.SingleWidths != null && _widths.SingleWidths.TryGetValue(cid, out width))
            {
                return true;
            }
            else if (_widths.RangeWidths != null)
            {
                foreach (WidthsDef.Range r in _widths.RangeWidths)
                {
                    if (cid < r.Start)
                        break;
                    else if (cid <= r.End)
                    {
                        width = r.Width;
                        return true;
                    }
                }
            }
            width = _widths.DW;
            return false;
        }

        /// <summary>
        /// Explicit /W2 metrics are returned as stored. Otherwise the DW2 default is returned with
        /// Vx set to half the CID's horizontal width, taken from /W or DW, and the result is false:
        /// a width of 600 gives Vx 300.
        /// </summary>
        public bool TryGetCIDVerticalMetrics(UInt32 cid, out CIDVerticalMetrics metrics)
        {
            if (_widths2.SingleMetrics != null && _widths2.SingleMetrics.TryGetValue(cid, out metrics))
            {
                return true;
            }
            else if (_widths2.RangeMetrics != null)
            {
                foreach (Widths2Def.Range r in _widths2.RangeMetrics)
                {
                    if (cid < r.Start)
                        break;
                    else if (cid <= r.End)
                    {
                        metrics = r.Metrics;
                        return true;
                    }
                }
            }
            metrics = _widths2.DW2;
            double width;
            TryGetCIDWidth(cid, out width);
            metrics.Vx = width / 2;
            return false;
        }
    }
}
