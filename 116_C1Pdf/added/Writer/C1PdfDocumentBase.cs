// Written for the build from the writer files' calls (notes, images, graphics states, viewer preferences):
// the engine that writes the numbered objects, dictionaries and streams of a PDF file and its
// cross-reference table. No part holds it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace C1.Pdf
{
    /// <summary>
    /// Writes PDF syntax to the current output: the file while it is saved, or a page's content
    /// buffer while the page is drawn. Objects are numbered from 1 in the order they are begun.
    /// </summary>
    public abstract partial class C1PdfDocumentBase : Component
    {
        internal static readonly Encoding AnsiEncoding = Encoding.GetEncoding(1252);

        internal Stream _output;
        internal PdfObjectCollection _objects;
        internal PdfGraphicsStateCollection _graphicsStates;
        readonly PdfBookmarkCollection _bookmarks = new PdfBookmarkCollection();
        readonly PdfSecurity _security = new PdfSecurity();
        string _pdfVersion = "1.4";
        CompressionLevel _compression = CompressionLevel.DefaultCompression;
        ImageQuality _imageQuality = ImageQuality.Default;
        PdfAConformanceLevel _conformanceLevel = PdfAConformanceLevel.None;

        internal C1PdfDocumentBase()
        {
            _objects = new PdfObjectCollection(this);
            _graphicsStates = new PdfGraphicsStateCollection(this);
        }

        /// <summary>
        /// Gets or sets how the page contents and images are compressed.
        /// </summary>
        [DefaultValue(CompressionLevel.DefaultCompression)]
        public CompressionLevel Compression
        {
            get { return _compression; }
            set { _compression = value; }
        }

        /// <summary>
        /// Gets or sets the quality of the images stored in the document.
        /// </summary>
        [DefaultValue(ImageQuality.Default)]
        public ImageQuality ImageQuality
        {
            get { return _imageQuality; }
            set { _imageQuality = value; }
        }

        /// <summary>
        /// Gets or sets the PDF/A conformance level of the document.
        /// </summary>
        [DefaultValue(PdfAConformanceLevel.None)]
        public PdfAConformanceLevel ConformanceLevel
        {
            get { return _conformanceLevel; }
            set { _conformanceLevel = value; }
        }

        /// <summary>
        /// Gets the bookmarks of the document, in outline order.
        /// </summary>
        public PdfBookmarkCollection Bookmarks
        {
            get { return _bookmarks; }
        }

        /// <summary>
        /// Gets the security settings of the document.
        /// </summary>
        public PdfSecurity Security
        {
            get { return _security; }
        }

        /// <summary>
        /// Gets or sets whether every image is stored as JPEG, even one with transparency (which JPEG
        /// does not keep).
        /// </summary>
        [DefaultValue(false)]
        public bool SaveAllImagesAsJpeg { get; set; }

        internal bool IsCompressed
        {
            get { return _compression != CompressionLevel.NoCompression; }
        }

        internal string PdfVersion
        {
            get { return _pdfVersion; }
        }

        /// <summary>
        /// Raises the version written in the file header; a lower version than the current one is ignored.
        /// </summary>
        internal void SetMinPdfVersion(string version)
        {
            if (string.CompareOrdinal(version, _pdfVersion) > 0)
                _pdfVersion = version;
        }

        #region formatting

        internal string FmtDouble(double value)
        {
            return Math.Round(value, 3).ToString("0.###", CultureInfo.InvariantCulture);
        }

        internal string FmtReference(int objID)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} 0 R", objID);
        }

        /// <summary>
        /// The red, green and blue parts of a color in 0..1, as the rg and RG operators take them.
        /// </summary>
        internal string FmtColor(Color color)
        {
            return string.Format("{0} {1} {2}", FmtDouble(color.R / 255.0), FmtDouble(color.G / 255.0), FmtDouble(color.B / 255.0));
        }

        /// <summary>
        /// A text string: PDFDocEncoding when the text is plain ASCII, else UTF-16BE with its byte-order mark.
        /// </summary>
        internal static byte[] TextToBytes(string text)
        {
            foreach (char c in text)
            {
                if (c > 126)
                {
                    byte[] utf16 = Encoding.BigEndianUnicode.GetBytes(text);
                    byte[] result = new byte[utf16.Length + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;
                    Array.Copy(utf16, 0, result, 2, utf16.Length);
                    return result;
                }
            }
            return Encoding.ASCII.GetBytes(text);
        }

        /// <summary>
        /// A literal string: parentheses and backslashes are escaped, control bytes written as octal.
        /// </summary>
        internal static string FmtString(byte[] bytes)
        {
            var sb = new StringBuilder("(");
            foreach (byte b in bytes)
            {
                if (b == '(' || b == ')' || b == '\\')
                    sb.Append('\\').Append((char)b);
                else if (b < 32 || b > 126)
                    // Bytes above 126 too: written as characters, the Windows-1252 output would
                    // change those it has no character for (UTF-16 names, for one).
                    sb.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
                else
                    sb.Append((char)b);
            }
            return sb.Append(')').ToString();
        }

        #endregion

        #region writing

        internal void Write(string text)
        {
            byte[] bytes = AnsiEncoding.GetBytes(text);
            _output.Write(bytes, 0, bytes.Length);
        }

        internal void Write(string format, params object[] args)
        {
            Write(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        internal void WriteData(byte[] data)
        {
            _output.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Sets the stroking (RG) or the filling (rg) color.
        /// </summary>
        internal void Write(Color color, bool stroke)
        {
            Write("{0} {1}\r\n", FmtColor(color), stroke ? "RG" : "rg");
            // A transparent color also sets the graphics state of its alpha (see SetGraphicsState).
            string gs = GetTransparencyState(color, stroke);
            if (gs != null)
                Write("{0} gs\r\n", gs);
        }

        /// <summary>
        /// Sets a color, then the appearance's graphics state R{stateName} (notes keep their opacity there).
        /// </summary>
        internal void Write(Color color, bool stroke, string stateName)
        {
            Write(color, stroke);
            Write("/R{0} gs\r\n", stateName);
        }

        /// <summary>
        /// Registers the graphics states that give a color's transparency when stroking and when
        /// filling, so that they are written before the streams that use them.
        /// </summary>
        internal void SetGraphicsState(Color color)
        {
            GetTransparencyState(color, true);
            GetTransparencyState(color, false);
        }

        /// <summary>
        /// Starts the next numbered object; returns its number. The description only names the
        /// object for the caller's reader; it is not written.
        /// </summary>
        internal int BeginObj(string description)
        {
            int objID = NewObjID();
            BeginObj(objID);
            return objID;
        }

        /// <summary>
        /// Reserves an object number, for objects that others refer to before they are written.
        /// </summary>
        internal int NewObjID()
        {
            return ++_objects._lastID;
        }

        internal void BeginObj(int objID)
        {
            _output.Flush();
            _objects.Add(new PdfObject(objID, _output.Position));
            Write("{0} 0 obj\r\n", objID);
        }

        internal void EndObj()
        {
            Write("endobj\r\n");
        }

        internal void BeginDict()
        {
            Write("<<\r\n");
        }

        internal void EndDict()
        {
            Write(">>\r\n");
        }

        /// <summary>
        /// Writes one entry; a null or empty value writes nothing. Strings are written as they are
        /// (names, references, arrays), numbers in invariant form.
        /// </summary>
        internal void AddDictEntry(string key, object value)
        {
            string text;
            if (value is double || value is float)
                text = FmtDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else if (value is bool)
                text = (bool)value ? "true" : "false";
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(text))
                return;
            Write("/{0} {1}\r\n", key, text);
        }

        /// <summary>
        /// With isText, the value is written as a text string rather than as PDF syntax.
        /// </summary>
        internal void AddDictEntry(string key, string value, bool isText)
        {
            if (!isText)
                AddDictEntry(key, value);
            else if (value != null)
                AddDictEntry(key, FmtString(TextToBytes(value)));
        }

        internal void WriteStream(int objID, byte[] data)
        {
            Write("stream\r\n");
            WriteData(data);
            Write("\r\nendstream\r\n");
        }

        /// <summary>
        /// Writes a stream object with its length and, when compressed, its Flate filter.
        /// </summary>
        internal void WriteStreamObject(int objID, byte[] data)
        {
            byte[] stored = CompressData(data, _compression);
            BeginObj(objID);
            BeginDict();
            if (IsCompressed)
                AddDictEntry("Filter", "/FlateDecode");
            AddDictEntry("Length", stored.Length);
            EndDict();
            WriteStream(objID, stored);
            EndObj();
        }

        /// <summary>
        /// zlib data (the Flate filter) at the given level; NoCompression returns the data as it is.
        /// </summary>
        internal static byte[] CompressData(byte[] data, CompressionLevel level)
        {
            if (level == CompressionLevel.NoCompression)
                return data;
            using (var ms = new MemoryStream())
            {
                // zlib header: deflate with a 32K window, no preset dictionary.
                ms.WriteByte(0x78);
                ms.WriteByte(0x9C);
                using (var deflate = new DeflateStream(ms, level == CompressionLevel.BestSpeed
                    ? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal, true))
                {
                    deflate.Write(data, 0, data.Length);
                }
                uint a = 1, b = 0;
                foreach (byte d in data)
                {
                    a = (a + d) % 65521;
                    b = (b + a) % 65521;
                }
                uint adler = (b << 16) | a;
                ms.WriteByte((byte)(adler >> 24));
                ms.WriteByte((byte)(adler >> 16));
                ms.WriteByte((byte)(adler >> 8));
                ms.WriteByte((byte)adler);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the cross-reference table of the objects written so far and the trailer.
        /// </summary>
        internal void WriteXRefAndTrailer(int rootID, int infoID)
        {
            _output.Flush();
            long xref = _output.Position;
            int size = _objects._lastID + 1;
            long[] offsets = new long[size];
            foreach (PdfObject obj in _objects)
                offsets[obj._objID] = obj._offset;
            Write("xref\r\n0 {0}\r\n", size);
            Write("0000000000 65535 f\r\n");
            for (int i = 1; i < size; i++)
            {
                if (offsets[i] > 0)
                    Write("{0:D10} 00000 n\r\n", offsets[i]);
                else
                    Write("0000000000 65535 f\r\n");
            }
            string id = _fileID;
            Write("trailer\r\n<<\r\n/Size {0}\r\n/Root {1}\r\n", size, FmtReference(rootID));
            if (infoID > 0)
                Write("/Info {0}\r\n", FmtReference(infoID));
            Write("/ID [<{0}><{0}>]\r\n>>\r\nstartxref\r\n{1}\r\n%%EOF\r\n", id, xref);
        }

        #endregion

        /// <summary>
        /// The name of the graphics state that gives a color's transparency, registered for the
        /// page resources; null for an opaque color.
        /// </summary>
        internal string GetTransparencyState(Color color, bool stroke)
        {
            if (color.A == 255)
                return null;
            var gs = new PdfGraphicsState();
            float transparency = (255 - color.A) * 100f / 255f;
            if (stroke)
                gs.ForeOpacity = transparency;
            else
                gs.BackOpacity = transparency;
            int index = _graphicsStates.IndexOf(gs);
            if (index < 0)
            {
                _graphicsStates.Add(gs);
                index = _graphicsStates.Count - 1;
            }
            return "/GS" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
