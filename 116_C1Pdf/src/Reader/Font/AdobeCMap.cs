/*
 * Parses CMap programs into lookup tables that split a byte string into character codes and map
 * those codes to Unicode text or CIDs. The source is either a PDF stream object or a CMap file
 * embedded as an assembly resource. The nested Parser reads tokens from AdobeStreamReader, pushes
 * operands on a stack and dispatches keywords through a static table. Each begin… handler then
 * reads its own entries straight from the reader into the owning AdobeCMap's lists and
 * dictionaries, and the range lists are sorted once the stream ends. ReadPdfCode splits input by
 * the code space ranges, and TryGetUnicode and TryGetCID look the codes up, checking single-code
 * entries before ranges. Standard CMaps named by /UseCMap are found by resource name and parsed
 * once, on first request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace C1.Pdf.Reader.Font
{
    internal class AdobeCMap
    {
        /// <summary>
        /// Registry entry for one embedded standard CMap: the manifest resource name found at type
        /// initialization, plus the parsed map, which stays null until GetStandardCMap first loads
        /// it.
        /// </summary>
        private class StandardCMap
        {
            public string ResourceName;
            public AdobeCMap CMap;
        }

        /// <summary>
        /// One cidrange or notdefrange entry given in single-number form: codes Start through End,
        /// inclusive, with StartCID as the CID written for Start.
        /// </summary>
        private class cidrange : IComparable<cidrange>
        {
            public uint Start;
            public uint End;
            public uint StartCID;

            #region IComparable<cidrange> Members

            int IComparable<cidrange>.CompareTo(cidrange other)
            {
                long delta = (long)this.Start - (long)this.End;
                return Math.Sign(delta);
            }

            #endregion
        }

        /// <summary>
        /// A bfrange entry given as one destination string: the Unicode for Start, whose last
        /// UTF-16 unit TryGetUnicode advances by the code's offset within Start..End.
        /// </summary>
        protected class bfrange : IComparable<bfrange>
        {
            public uint Start;
            public uint End;
            public char[] Unicode;

            #region IComparable<bfrange> Members

            int IComparable<bfrange>.CompareTo(bfrange other)
            {
                long delta = (long)this.Start - (long)other.End;
                return Math.Sign(delta);
            }

            #endregion
        }

        /// <summary>
        /// An inclusive range of valid codes for one code length; CompareTo orders by Start, and
        /// IsInCodeSpaceRanges depends on that order after ReadStream sorts the lists.
        /// </summary>
        protected class codespacerange : IComparable<codespacerange>
        {
            public codespacerange(uint start, uint end)
            {
                this.Start = start;
                this.End = end;
            }
            public codespacerange(byte[] start, byte[] end)
            {
                this.Start = Util.ReadUInt(start);
                this.End = Util.ReadUInt(end);
            }

            public uint Start;
            public uint End;

            #region IComparable<codespacerange> Members

            int IComparable<codespacerange>.CompareTo(codespacerange other)
            {
                long delta = (long)Start - (long)other.Start;
                return Math.Sign(delta);
            }

            #endregion
        }

        /// <summary>
        /// Tests a code against the ranges of one code length. Because the list is sorted by Start,
        /// once the code is below a range's Start no later range can hold it, so the scan stops;
        /// with ranges 00-7F and A1-DF, code 90 fails the first End test and stops at A1.
        /// </summary>
        private bool IsInCodeSpaceRanges(
            List<codespacerange> csps, 
            uint                 code
            )
        {
            foreach (codespacerange r in csps)
            {
                if (code < r.Start) break;
                if(code <= r.End)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Code space ranges split by code length: index 0 holds one-byte ranges, up to index 3 for
        /// four-byte ones, chosen by the byte length of each range's start string. A start string
        /// longer than four bytes indexes past the array and throws, which Read turns into a null
        /// CMap.
        /// </summary>
        protected List<codespacerange>[] m_codeSpaceRanges = new List<codespacerange>[]
        {
            new List<codespacerange>(),
            new List<codespacerange>(),
            new List<codespacerange>(),
            new List<codespacerange>()
        };
        /// <summary>
        /// Maps a single code to its Unicode string; filled by bfchar and by the array form of
        /// bfrange, and consulted before m_bfrangeMapping.
        /// </summary>
        protected Dictionary<UInt32, string> m_bfcharMapping = new Dictionary<UInt32, string>();
        /// <summary>
        /// bfrange entries given in the single-string form, sorted at the end of ReadStream.
        /// </summary>
        protected List<bfrange> m_bfrangeMapping = new List<bfrange>();
        /// <summary>
        /// PostScript-like reader for a CMap body. Operands accumulate on m_Stack until a known
        /// keyword arrives; only def consumes stack values, while the begin… handlers pull their
        /// entries directly from m_Reader. A Parser can be reused, since each Read starts a fresh
        /// AdobeCMap in m_CMap.
        /// </summary>
        protected class Parser
        {
            /// <summary>
            /// Keyword-to-handler table, shared by all parsers and filled once in the static
            /// constructor. Every handler clears the stack afterwards, so leftover operands, such
            /// as the entry count written before a begin… keyword, never reach later operators.
            /// </summary>
            private static readonly Dictionary<string, OperatorDelegate> Operators = new Dictionary<string, OperatorDelegate>();            

            static Parser()
            {
                // def takes the top value and the name below it. A non-string or empty key is
                // ignored, and with fewer than two operands nothing is defined, but the stack is
                // still cleared.
                Operators.Add("def",
                    delegate(Parser p)
                    {
                        if (p.m_Stack.Count >= 2)
                        {
                            object value = p.m_Stack.Pop();
                            object key = p.m_Stack.Pop();
                            if (key is string && !string.IsNullOrEmpty((string)key))
                                p.def((string)key, value);
                        }
                        p.m_Stack.Clear();
                    });
                Operators.Add("begincodespacerange",
                    delegate(Parser p)
                    {
                        p.begincodespacerange();
                        p.m_Stack.Clear();
                    });
                Operators.Add("beginbfchar",
                    delegate(Parser p)
                    {
                        p.beginbfchar();
                        p.m_Stack.Clear();
                    });
                Operators.Add("beginbfrange",
                    delegate(Parser p)
                    {
                        p.beginbfrange();
                        p.m_Stack.Clear();
                    });
                Operators.Add("begincidchar",
                    delegate(Parser p)
                    {
                        p.begincidchar();
                        p.m_Stack.Clear();
                    });
                Operators.Add("begincidrange",
                    delegate(Parser p)
                    {
                        p.begincidrange();
                        p.m_Stack.Clear();
                    });
                Operators.Add("beginnotdefchar",
                    delegate(Parser p)
                    {
                        p.beginnotdefchar();
                        p.m_Stack.Clear();
                    });
                Operators.Add("beginnotdefrange",
                    delegate(Parser p)
                    {
                        p.beginnotdefrange();
                        p.m_Stack.Clear();
                    });
            }

            /// <summary>
            /// Main token loop. A null token ends input, as does endcmap; a name with a handler
            /// runs it, and anything else, unknown keywords included, is pushed as an operand.
            /// Afterwards the ranges are sorted, because IsInCodeSpaceRanges and TryGetUnicode stop
            /// scanning early and expect that order.
            /// </summary>
            private void ReadStream(Stream stream)
            {
                m_Reader = new AdobeStreamReader(stream);

                while (true)
                {
                    Object token = m_Reader.Read();
                    if (token == null)
                        break;

                    if (token is string)
                    {
                        string value = (string)token;
                        // End of CMap marker
                        if (value == "endcmap")
                            break;

                        OperatorDelegate operation;
                        if (Operators.TryGetValue(value, out operation))
                            operation(this);
                        else
                            m_Stack.Push(token);
                    }
                    else
                        m_Stack.Push(token);
                }

                // Sort ranges
                for (int i = 0; i < m_CMap.m_codeSpaceRanges.Length; i++ )
                    m_CMap.m_codeSpaceRanges[i].Sort();

                m_CMap.m_bfrangeMapping.Sort();
            }

            /// <summary>
            /// Copies /CMapName, /CIDSystemInfo, /WMode and /UseCMap from the stream's dictionary
            /// before the body is parsed. Because def only fills fields that are still unset, these
            /// dictionary values take precedence over the same keys defined inside the stream.
            /// </summary>
            private void ReadPdfDict(PdfObject pdfObject)
            {
                Dictionary<string, object> dict = pdfObject.Dictionary;
                if (dict == null)
                    return;

                object value;
                if (dict.TryGetValue("/CMapName", out value))
                {
                    m_CMap.CMapName = (string)value;
                }
                if (dict.TryGetValue("/CIDSystemInfo", out value))
                {
                    // /CIDSystemInfo may be an inline dictionary or a PdfObject carrying one; any
                    // other value leaves CIDSystemInfo unset.
                    Dictionary<string, object> cidsysinfo = value as Dictionary<string, object>;
                    if (cidsysinfo == null)
                    {
                        PdfObject cidInfoPdfObject = value as PdfObject;
                        if (cidInfoPdfObject != null)
                            cidsysinfo = cidInfoPdfObject.Dictionary;
                    }
                    if (cidsysinfo != null)
                    {
                        m_CMap.CIDSystemInfo = new CIDSystemInfo();
                        m_CMap.CIDSystemInfo.Init(cidsysinfo);
                    }
                }
                if (dict.TryGetValue("/WMode", out value))
                {
                    m_CMap.WMode = Util.ParseInt(value);
                }
                // /UseCMap must name a standard CMap: an unknown name yields a null BaseCMap, and
                // a non-string value throws, so Read returns null for the whole map.
                if (dict.TryGetValue("/UseCMap", out value))
                {
                    if (value is string)
                    {
                        m_CMap.BaseCMap = GetStandardCMap((String)value);
                    }
                    else
                        throw new Exception("Base CMap specified not as string.");
                }
            }

            /// <summary>
            /// Applies a name defined in the CMap body, only when ReadPdfDict or an earlier def has
            /// not already set that field. Values of the wrong type fail their casts and abort the
            /// read, and names outside these four are ignored.
            /// </summary>
            protected virtual void def(string name, object value)
            {                
                switch(name)
                {
                    case("/CMapName"):
                        {
                            string str_val = (string)value;
                            if(m_CMap.CMapName == null)
                            {
                                m_CMap.CMapName = str_val;
                            }
                        }
                        break;
                    case("/CIDSystemInfo"):
                        {
                            CIDSystemInfo info = new CIDSystemInfo();
                            info.Init((Dictionary<string,object>)value);

                            if(m_CMap.CIDSystemInfo == null)
                            {
                                m_CMap.CIDSystemInfo = info;
                            }
                        }
                        break;
                    case("/WMode"):
                        {
                            int int_val = Util.ParseInt(value);
                            if(m_CMap.WMode == null)
                            {
                                m_CMap.WMode = int_val;
                            }
                        }
                        break;
                    case("/UseCMap"):
                        {
                            if(m_CMap.BaseCMap == null)
                            {
                                string UseCMap = (string)value;
                                m_CMap.BaseCMap = GetStandardCMap(UseCMap);
                            }
                        }
                        break;
                }
            }
            /// <summary>
            /// Reads start/end byte-string pairs until endcodespacerange. Both strings go through
            /// Util.ReadUInt, and the start's length picks the list, so &lt;8140&gt; &lt;FEFE&gt;
            /// lands in the two-byte list at index 1.
            /// </summary>
            protected virtual void begincodespacerange()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endcodespacerange")
                        break;
                    byte[] s = (byte[])obj;
                    byte[] e = (byte[])m_Reader.Read();
                    m_CMap.m_codeSpaceRanges[s.Length - 1].Add(new codespacerange(s, e));
                }
            }
            /// <summary>
            /// Reads code/destination pairs until endbfchar. The destination bytes become UTF-16
            /// text, and a repeated code overwrites the earlier entry through the indexer.
            /// </summary>
            protected virtual void beginbfchar()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endbfchar")
                        break;

                    UInt32 code = Util.ReadUInt((byte[])obj);
                    string value = new string(Util.ReadUTF16((byte[])m_Reader.Read()));

                    m_CMap.m_bfcharMapping[code] = value;
                }
            }

            /// <summary>
            /// Each entry is a start, an end, and either an array with one destination per code or
            /// a single destination string. The array form is expanded into m_bfcharMapping with
            /// Add, so a code already present throws and the read fails; the string form is kept as
            /// one bfrange.
            /// </summary>
            protected virtual void beginbfrange()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endbfrange")
                        break;

                    UInt32 start   = Util.ReadUInt((byte[])obj);
                    UInt32 end     = Util.ReadUInt((byte[])m_Reader.Read());

                    obj = m_Reader.Read();
                    if(obj is List<object>)
                    {
                        List<object> s = (List<object>)obj;
                        for (UInt32 i = start; i <= end; i++ )
                        {
                            // Element i - start is the destination of code i, so an array shorter
                            // than the range throws.
                            m_CMap.m_bfcharMapping.Add(i, new string(Util.ReadUTF16((byte[])s[(int)(i - start)])));
                        }
                    }
                    else
                    {
                        m_CMap.m_bfrangeMapping.Add(new bfrange()
                        {
                            Start = start,
                            End = end,
                            Unicode = Util.ReadUTF16((byte[])obj)
                        });
                    }
                }
            }

            /// <summary>
            /// Same layout as bfrange, but the third item is a CID number or, in array form, one
            /// CID per code. Array entries go to _cidcharMapping, and a single CID becomes a
            /// cidrange whose StartCID belongs to the start code.
            /// </summary>
            protected virtual void begincidrange()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endcidrange")
                        break;

                    UInt32 start = Util.ReadUInt((byte[])obj);
                    UInt32 end   = Util.ReadUInt((byte[])m_Reader.Read());

                    obj = m_Reader.Read();
                    if(obj is List<object>)
                    {
                        List<object> cidRecords = (List<object>)obj;
                        for (UInt32 i = start; i <= end; i++ )
                        {
                            m_CMap._cidcharMapping.Add(i, (UInt32)Util.ParseInt(cidRecords[(int)(i - start)]));
                        }
                    }
                    else
                    {
                        m_CMap._cidrangeMapping.Add(new cidrange()
                        {
                            Start    = start,
                            End      = end,
                            StartCID = (UInt32)Util.ParseInt(obj)
                        });
                    }
                }
            }

            /// <summary>
            /// Reads code/CID pairs until endcidchar; because Add is used, a duplicate code makes
            /// the whole read fail.
            /// </summary>
            protected virtual void begincidchar()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endcidchar")
                        break;
                    UInt32 pdfcid = Util.ReadUInt((byte[])obj);
                    UInt32 cid = (UInt32)Util.ParseInt(m_Reader.Read());
                    m_CMap._cidcharMapping.Add(pdfcid, cid);
                }
            }

            /// <summary>
            /// Like begincidchar, but the pairs feed the notdef table used by TryGetNotDefCID.
            /// </summary>
            protected virtual void beginnotdefchar()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endnotdefchar")
                        break;
                    UInt32 pdfcid = Util.ReadUInt((byte[])obj);
                    UInt32 cid = (UInt32)Util.ParseInt(m_Reader.Read());
                    m_CMap._notdefcharMapping.Add(pdfcid, cid);
                }
            }

            /// <summary>
            /// Mirrors begincidrange, storing into the notdef tables instead of the CID tables.
            /// </summary>
            protected virtual void beginnotdefrange()
            {
                while(true)
                {
                    Object obj = m_Reader.Read();
                    if(obj is string && (string)obj == "endnotdefrange")
                        break;

                    UInt32 start = Util.ReadUInt((byte[])obj);
                    UInt32 end = Util.ReadUInt((byte[])m_Reader.Read());

                    obj = m_Reader.Read();
                    if(obj is List<object>)
                    {
                        List<object> cidRecords = (List<object>)obj;
                        for (UInt32 i = start; i <= end; i++ )
                        {
                            m_CMap._notdefcharMapping.Add(i, (UInt32)Util.ParseInt(cidRecords[(int)(i - start)]));
                        }
                    }
                    else
                    {
                        m_CMap._notdefrangeMapping.Add(new cidrange()
                        {
                            Start    = start,
                            End      = end,
                            StartCID = (UInt32)Util.ParseInt(obj)
                        });
                    }
                }
            }

            /// <summary>
            /// Parses a CMap given as a PDF stream: the dictionary entries first, then the decoded
            /// stream body. An empty or missing body, or any exception raised while parsing, gives
            /// null instead of a partial map.
            /// </summary>
            public virtual AdobeCMap Read(PdfObject pdfObject)
            {
                m_CMap = new AdobeCMap();
                try
                {
                    ReadPdfDict(pdfObject);

                    byte[] data = pdfObject.GetStreamData();
                    if (data == null || data.Length == 0)
                        return null;

                    using(MemoryStream stream = new MemoryStream(data))
                    {
                        ReadStream(stream);
                    }

                    return m_CMap;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Parses a bare CMap stream, such as an embedded resource, and yields null on any
            /// exception. The caller keeps ownership of the stream.
            /// </summary>
            public virtual AdobeCMap Read(Stream stream)
            {
                m_CMap = new AdobeCMap();
                try
                {
                    ReadStream(stream);
                    return m_CMap;
                }
                catch
                {
                    return null;
                }
            }

            protected Stack<Object> m_Stack = new Stack<Object>();
            protected AdobeStreamReader m_Reader;
            protected AdobeCMap m_CMap;

            protected delegate void OperatorDelegate(Parser parser);
        }
        /// <summary>
        /// Reads one code at p by trying lengths of one to four bytes in turn, skipping lengths
        /// with no ranges, and takes the first length whose value lies in that length's ranges.
        /// With both one-byte and two-byte ranges present, a byte outside the one-byte ranges is
        /// retried together with the following byte. It returns false without moving p when too few
        /// bytes remain for the next length tried or when no length matches, and code should then
        /// not be used.
        /// </summary>
        public bool ReadPdfCode(byte[] str, ref int p, out uint code)
        {
            code = 0;
            for (int i = 0; i < this.m_codeSpaceRanges.Length; i++)
            {
                if (this.m_codeSpaceRanges[i].Count > 0)
                {
                    if (str.Length - p < (i + 1))
                        return false;
                    code = Util.ReadUInt(str, p, i + 1);
                    if (IsInCodeSpaceRanges(this.m_codeSpaceRanges[i], code))
                    {
                        p = p + (i + 1);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks a code up in order: single-code bfchar entries, then bfrange entries, then the CID
        /// tables. For a bfrange, the stored array is cloned so the shared entry stays unchanged,
        /// and the code's offset from Start is added to its last UTF-16 unit: a range 10-1F
        /// starting at U+0041 maps code 13 to U+0044. The scan ends at the first range starting
        /// above the code, relying on the sort in ReadStream.
        /// </summary>
        public bool TryGetUnicode(uint pdfCode, out string value)
        {
            if (this.m_bfcharMapping.TryGetValue(pdfCode, out value))
            {
                return true;
            }
            foreach (bfrange r in this.m_bfrangeMapping)
            {
                if (pdfCode < r.Start)
                    break;
                if (pdfCode <= r.End)
                {
                    char[] unicode = (char[])r.Unicode.Clone();
                    unicode[unicode.Length - 1] += (char)(UInt16)(pdfCode - r.Start);
                    value = new string(unicode);
                    return true;
                }
            }

            // With no Unicode entry, a CID found for the code is returned as one UTF-16 unit
            // holding the CID's value, cut to 16 bits.
            uint cid;
            if (TryGetCID(pdfCode, out cid))
            {
                value = new String(new char[] { (char)cid }); //UTF16 are preferred so this should work;
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Decodes a whole byte string, turning codes with no mapping into '?'. The result counts
        /// only if every byte was consumed; stopping early on bytes outside all code space ranges
        /// gives false and null. An empty input gives true and an empty string.
        /// </summary>
        public bool TryGetUnicodeString(byte[] str, out string value)
        {
            int p = 0;
            StringBuilder sb = new StringBuilder();
            uint pdfCode;
            while (this.ReadPdfCode(str, ref p, out pdfCode))
            {
                string s;
                if (this.TryGetUnicode(pdfCode, out s))
                {
                    sb.Append(s);
                }
                else
                    sb.Append('?');
            }

            if (p >= str.Length)
            {
                value = sb.ToString();
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Checks single-code CID entries first, then every cidrange without an early exit, so the
        /// range list needs no order. With a range 20-7E starting at CID 1, code 0x41 maps to 1 +
        /// 0x21 = 34.
        /// </summary>
        public bool TryGetCID(uint pdfCode, out uint cid)
        {            
            if (this._cidcharMapping.TryGetValue(pdfCode, out cid))
            {
                return true;
            }
            foreach (cidrange r in this._cidrangeMapping)
            {
                if (pdfCode >= r.Start &&
                    pdfCode <= r.End)
                {
                    cid = r.StartCID + (pdfCode - r.Start);
                    return true;
                }
            }

            cid = 0;
            return false;
        }

        /// <summary>
        /// Looks up the notdef tables filled by beginnotdefchar and beginnotdefrange, single codes
        /// first, then ranges until one starts above the code.
        /// </summary>
        public bool TryGetNotDefCID(uint pdfCode, out UInt32 cid)
        {
            if (this._notdefcharMapping.TryGetValue(pdfCode, out cid))
            {
                return true;
            }
            foreach (cidrange r in this._notdefrangeMapping)
            {
                if (pdfCode < r.Start)
                    break;
                if (pdfCode <= r.End)
                {
                    cid = pdfCode - r.Start;
                    return true;
                }
            }

            cid = 0;
            return false;
        }

        /// <summary>
        /// True only for CMaps loaded through GetStandardCMap from embedded resources.
        /// </summary>
        public bool Standard
        {
            get { return _standard; }
        }
        private bool _standard; //Bad method of determining standard cmaps
        public CIDSystemInfo CIDSystemInfo;
        public string CMapName;
        /// <summary>
        /// Nullable so def and ReadPdfDict can tell an unset writing mode from an explicit 0.
        /// </summary>
        public int? WMode;
        /// <summary>
        /// Standard CMap named by /UseCMap; null when none is named or the name is not registered.
        /// </summary>
        public AdobeCMap BaseCMap;

        /// <summary>
        /// Single code to CID entries from cidchar and from array-form cidrange; Add makes
        /// duplicate codes fail the read. The notdef pair below mirrors these two tables and is
        /// read only by TryGetNotDefCID.
        /// </summary>
        private Dictionary<UInt32, UInt32> _cidcharMapping = new Dictionary<UInt32, UInt32>();
        private List<cidrange> _cidrangeMapping = new List<cidrange>();
        private Dictionary<UInt32, UInt32> _notdefcharMapping = new Dictionary<UInt32, UInt32>();
        private List<cidrange> _notdefrangeMapping = new List<cidrange>();
        
        
        /// <summary>
        /// Marker searched for in manifest resource names; the text after it names a standard CMap.
        /// </summary>
        private const string c_StandardCMapResourcePrefix = "." + "Font" + ".CMap.Standard.";
        private static readonly Dictionary<string, StandardCMap> s_StandardCMaps;

        /// <summary>
        /// Registers every manifest resource in the assembly of PdfParser whose name contains the
        /// marker. The key is '/' plus the text after the marker minus its last four characters, so
        /// a resource ending in .Font.CMap.Standard.Name.bin is registered as /Name. Only names are
        /// recorded here; parsing waits for GetStandardCMap.
        /// </summary>
        static AdobeCMap()
        {
            s_StandardCMaps = new Dictionary<string, StandardCMap>();

            foreach (string r in typeof(PdfParser).Assembly.GetManifestResourceNames())
            {
                int ndx = r.IndexOf(c_StandardCMapResourcePrefix);
                if (ndx >= 0)
                {
                    string name = "/" + r.Substring(ndx + c_StandardCMapResourcePrefix.Length, r.Length - ndx - c_StandardCMapResourcePrefix.Length - 4);
                    s_StandardCMaps.Add(name, new StandardCMap()
                    {
                        ResourceName = r
                    });
                }
            }
        }

        /// <summary>
        /// Parses a CMap stream from the document, returning null when it cannot be read.
        /// </summary>
        public static AdobeCMap Create(PdfObject pdfObject)
        {
            Parser parser = new Parser();
            return parser.Read(pdfObject);
        }

        /// <summary>
        /// Parses an embedded CMap resource by its full manifest name, closing the resource stream
        /// afterwards.
        /// </summary>
        public static AdobeCMap Create(string resourceName)
        {            
            Parser parser = new Parser();
            using (Stream stream = typeof(PdfParser).Assembly.GetManifestResourceStream(resourceName))
            {
                return parser.Read(stream);
            }
        }

        /// <summary>
        /// Returns null for names the static constructor did not register. Otherwise the resource
        /// is parsed on first request, flagged Standard and cached in the registry entry, so later
        /// calls and every /UseCMap reference share one instance.
        /// </summary>
        public static AdobeCMap GetStandardCMap(string cMapName)
        {
            StandardCMap scmap;
            if (!s_StandardCMaps.TryGetValue(cMapName, out scmap))
                return null;
            if (scmap.CMap == null)
            {
                scmap.CMap = AdobeCMap.Create(scmap.ResourceName);
                scmap.CMap._standard = true;
            }

            return scmap.CMap;
        }
    }
}
