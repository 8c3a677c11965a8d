// Reader classes the parts use and no file holds, written from their callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using C1.Win.Interop;

namespace C1.Pdf.Reader
{
    /// <summary>
    /// One /Page leaf of the page tree. The media box is the page's own or the inherited one.
    /// </summary>
    internal class PdfPage
    {
        public PdfPage(PdfObject pdfObject, List<object> mediaBox, int index)
        {
            PdfObject = pdfObject;
            Index = index;
            if (!pdfObject.TryGetRect("/MediaBox", out PageRectangle) && mediaBox != null && mediaBox.Count >= 4)
            {
                double x1 = Util.ParseDouble(mediaBox[0]), y1 = Util.ParseDouble(mediaBox[1]);
                double x2 = Util.ParseDouble(mediaBox[2]), y2 = Util.ParseDouble(mediaBox[3]);
                PageRectangle = new Rect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            }
            // /Rotate is inheritable from the page tree.
            for (PdfObject po = pdfObject; po != null; po = po.GetPdfObject("/Parent"))
            {
                int rotate;
                if (po.TryGetInt("/Rotate", out rotate))
                {
                    Rotate = rotate;
                    break;
                }
            }
        }

        public PdfObject PdfObject;
        public int Index;
        public Rect PageRectangle;
        public double Rotate;

        public PdfParser Parser
        {
            get { return PdfObject.Parser; }
        }
    }

    internal enum PdfTextRenderingMode
    {
        Fill, Stroke, FillStroke, Invisible, FillClip, StrokeClip, FillStrokeClip, Clip
    }

    /// <summary>
    /// One outline (bookmark) item; Next is the following sibling.
    /// </summary>
    internal class PdfOutlineNode
    {
        public PdfOutlineNode(PdfObject pdfObject)
        {
            Title = pdfObject.GetString("/Title");
            Next = pdfObject.GetPdfObject("/Next");
        }

        public string Title;
        public PdfObject Next;
    }

    /// <summary>
    /// The catalog's /Names dictionary.
    /// </summary>
    internal class PdfNameDict
    {
        Dictionary<string, object> _dict;

        public PdfNameDict(Dictionary<string, object> dict)
        {
            _dict = dict;
        }

        /// <summary>
        /// Flattens the name tree under key; null when there is none.
        /// </summary>
        public Dictionary<string, object> GetNameTree(string key)
        {
            object root;
            if (!_dict.TryGetValue(key, out root))
                return null;
            var result = new Dictionary<string, object>();
            AddNodes(PdfObject.AsDict(root), result, new HashSet<Dictionary<string, object>>());
            return result;
        }

        static void AddNodes(Dictionary<string, object> node, Dictionary<string, object> result, HashSet<Dictionary<string, object>> seen)
        {
            if (node == null || !seen.Add(node))
                return;
            object obj;
            var names = node.TryGetValue("/Names", out obj) ? PdfObject.AsList(obj) : null;
            for (int i = 0; names != null && i + 1 < names.Count; i += 2)
            {
                var name = names[i] as byte[];
                result[name != null ? PdfParser.GetString(name) : PdfParser.UnquoteString(names[i] as string)] = names[i + 1];
            }
            var kids = node.TryGetValue("/Kids", out obj) ? PdfObject.AsList(obj) : null;
            if (kids != null)
                foreach (var kid in kids)
                    AddNodes(PdfObject.AsDict(kid), result, seen);
        }
    }

    /// <summary>
    /// Base of the reader's wrappers around one PDF object.
    /// </summary>
    internal abstract class PdfObjectWrapper
    {
        public PdfObject PdfObject;

        public PdfParser Parser
        {
            get { return PdfObject.Parser; }
        }
    }

    /// <summary>
    /// MD5 with the incremental HashAlgorithm interface; Initialize starts a new hash.
    /// </summary>
    internal class MD5Managed : HashAlgorithm
    {
        MD5 _md5 = MD5.Create();

        public override void Initialize()
        {
            _md5.Dispose();
            _md5 = MD5.Create();
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            _md5.TransformBlock(array, ibStart, cbSize, null, 0);
        }

        protected override byte[] HashFinal()
        {
            _md5.TransformFinalBlock(new byte[0], 0, 0);
            byte[] hash = _md5.Hash;
            Initialize();
            return hash;
        }
    }

    /// <summary>
    /// LZWDecode filter (early change 1, 9..12-bit codes).
    /// </summary>
    internal class LZWDecoder
    {
        public void Decode(byte[] data, Stream dest)
        {
            var table = new List<byte[]>();
            int bitPos = 0, codeLen = 9;
            byte[] prev = null;
            ResetTable(table);
            while (bitPos + codeLen <= data.Length * 8)
            {
                int code = 0;
                for (int i = 0; i < codeLen; i++, bitPos++)
                    code = (code << 1) | ((data[bitPos >> 3] >> (7 - (bitPos & 7))) & 1);
                if (code == 257)
                    break;
                if (code == 256)
                {
                    ResetTable(table);
                    codeLen = 9;
                    prev = null;
                    continue;
                }
                byte[] entry;
                if (code < table.Count)
                    entry = table[code];
                else if (code == table.Count && prev != null)
                    entry = Append(prev, prev[0]);
                else
                    break;
                dest.Write(entry, 0, entry.Length);
                if (prev != null)
                    table.Add(Append(prev, entry[0]));
                prev = entry;
                if (table.Count + 1 >= (1 << codeLen) && codeLen < 12)
                    codeLen++;
            }
        }

        static void ResetTable(List<byte[]> table)
        {
            table.Clear();
            for (int i = 0; i < 256; i++)
                table.Add(new byte[] { (byte)i });
            table.Add(null);
            table.Add(null);
        }

        static byte[] Append(byte[] a, byte b)
        {
            var r = new byte[a.Length + 1];
            Array.Copy(a, r, a.Length);
            r[a.Length] = b;
            return r;
        }
    }

    /// <summary>
    /// Character fixes for strings written in glyph ids (each byte is the character less 29); none are known.
    /// </summary>
    internal static class PdfEncodingMap
    {
        public static readonly Dictionary<byte, byte> CharMap = new Dictionary<byte, byte>();
    }
}

namespace C1.Pdf.Reader.Font
{
    [Flags]
    internal enum FontDescriptorFlags
    {
        FixedPitch = 1,
        Serif = 2,
        Symbolic = 4,
        Script = 8,
        Nonsymbolic = 32,
        Italic = 64,
        AllCap = 0x10000,
        SmallCap = 0x20000,
        ForceBold = 0x40000,
    }
}

namespace C1.Pdf
{
    /// <summary>
    /// Font weights as /FontWeight gives them (100..900).
    /// </summary>
    internal enum PdfFontWeight
    {
        Thin = 100, ExtraLight = 200, Light = 300, Normal = 400, Medium = 500, SemiBold = 600, Bold = 700, ExtraBold = 800, Black = 900
    }

    /// <summary>
    /// Font widths under the names /FontStretch gives them.
    /// </summary>
    internal enum PdfFontStretch
    {
        UltraCondensed, ExtraCondensed, Condensed, SemiCondensed, Normal, SemiExpanded, Expanded, ExtraExpanded, UltraExpanded
    }
}
