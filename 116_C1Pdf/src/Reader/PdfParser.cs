/*
 * Reads a PDF held in a MemoryStream into an id-keyed object table, then builds the page list,
 * name dictionary, destinations and outline list from the catalog. Parse trims trailing zero bytes
 * and skips a UTF-8 byte-order mark. ReadXRef then finds the cross-reference data near the end of
 * the file and fills Objects from classic tables, cross-reference streams and object streams
 * (LoadXRefObject, LoadObjStm), or from a byte-by-byte scan (ScanObjects). The tokenizer methods
 * (GetToken, GetObject, GetDictionary, GetList, GetString, GetHexString, GetStream) turn raw bytes
 * into strings, byte arrays, lists, dictionaries and shared PdfObject entries of Objects.
 * Assigning Encrypt or ID runs PasswordTest, which checks Password once both are set and stores
 * the key bytes that Decrypt later hashes for each object.
 */
using C1.Zip;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace C1.Pdf.Reader
{

    internal partial class PdfParser : IDisposable
    {

        /// <summary>
        /// Names shared with the rest of the reader; each keeps its leading slash because
        /// ReadNameToken returns names with the slash included.
        /// </summary>
        internal const string PARENT = "/Parent";
        internal const string SUBTYPE = "/Subtype";
        internal const string WIDGET = "/Widget";
        internal const string HIGHLIGHT = "/Highlight";
        internal const string CARET = "/Caret";
        internal const string TEXT = "/Text";

        internal const string FF = "/Ff";
        internal const string SIGNATURE = "/Sig";

        internal const string FontDescriptor = "/FontDescriptor";
        internal const string DescendantFonts = "/DescendantFonts";
        internal const string CIDSystemInfo = "/CIDSystemInfo";
        internal const string Registry = "/Registry";
        internal const string Ordering = "/Ordering";
        internal const string Identity_H = "/Identity-H";
        internal const string Identity_V = "/Identity-V";

        /// <summary>
        /// Unlike the constants above, these two CMap names carry no leading slash.
        /// </summary>
        internal const string _90ms_RKSJ_UCS2 = "90ms-RKSJ";
        internal const string UniJIS_UCS2_HW_H = "UniJIS-UCS2-HW-H";


        /// <summary>
        /// Object numbers of the encryption dictionary and catalog as named by a cross-reference
        /// stream; LoadXRefObject matches entry numbers against them while reading entries. -1
        /// stands for not found.
        /// </summary>
        int _encryptID = -1;
        int _catalogID = -1;
        /// <summary>
        /// Every byte between the startxref pattern and its first digit, recorded by ReadXRef;
        /// GetStream matches it against the line ending after a stream keyword. For example, a file
        /// ending in startxref, CR, LF and an offset gives a two-character separator of CR and LF.
        /// </summary>
        string _separator = string.Empty;

        /// <summary>
        /// ReadXRef searches the last 2000 bytes backwards for s_END and throws the
        /// missing-eof-marker error if it is absent; it then searches for s_startxref before that
        /// point and skips its length to reach the offset digits.
        /// </summary>
        static readonly byte[] s_END = new byte[] { 0x25, 0x25, 0x45, 0x4f, 0x46 };
        static readonly byte[] s_startxref = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };
        /// <summary>
        /// Fill bytes that GetPswd appends to pad a password to 32 bytes; the 128-bit branch of
        /// IsUserPassword also hashes them whole.
        /// </summary>
        static byte[] s_Padding = new byte[] {
			0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41,
			0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
			0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80,
			0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
		};

        /// <summary>
        /// The document bytes given to Parse; every Offset held in Objects is a position in this
        /// stream.
        /// </summary>
        private MemoryStream _stream;
        private string _password;

        /// <summary>
        /// Set from the trailer /Root, from a cross-reference stream, or by ScanObjects; Parse
        /// throws when it is still null after ReadXRef.
        /// </summary>
        PdfObject _catalog;
        /// <summary>
        /// The trailer /ID array; its first element must be a byte array, since Decrypt,
        /// IsUserPassword and IsPassword cast _ID[0] to byte[] for key derivation.
        /// </summary>
        List<Object> _ID;
        PdfObject _info;
        PdfObject _encrypt;

        /// <summary>
        /// The /AcroForm entry of the catalog's dictionary, captured wherever the catalog is
        /// assigned.
        /// </summary>
        PdfObject _acroform;
        internal PdfNameDict NameDict;


        /// <summary>
        /// The content of the catalog's /Dests object as a dictionary; it stays null when that
        /// entry is absent or its content is not a dictionary.
        /// </summary>
        internal Dictionary<string, object> Dests;


        /// <summary>
        /// Only the keys carry meaning: every value added by the static constructor is true, so
        /// callers need only test membership.
        /// </summary>
        internal static readonly Dictionary<string, bool> Operators = new Dictionary<string, bool>();
        /// <summary>
        /// Key bytes returned by the successful user or owner check in IsPassword; Decrypt places
        /// them before /O, /P and the first ID entry when it hashes the file key.
        /// </summary>
        private byte[] userPassword;

        static PdfParser()
        {
            Operators.Add("b", true);
            Operators.Add("B", true);
            Operators.Add("b*", true);
            Operators.Add("B*", true);
            Operators.Add("BDC", true);
            Operators.Add("BI", true);
            Operators.Add("BMC", true);
            Operators.Add("BT", true);
            Operators.Add("BX", true);
            Operators.Add("c", true);
            Operators.Add("cm", true);
            Operators.Add("CS", true);
            Operators.Add("cs", true);
            Operators.Add("d", true);
            Operators.Add("d0", true);
            Operators.Add("d1", true);
            Operators.Add("Do", true);
            Operators.Add("DP", true);
            Operators.Add("EI", true);
            Operators.Add("EMC", true);
            Operators.Add("ET", true);
            Operators.Add("EX", true);
            Operators.Add("f", true);
            Operators.Add("F", true);
            Operators.Add("f*", true);
            Operators.Add("G", true);
            Operators.Add("g", true);
            Operators.Add("gs", true);
            Operators.Add("h", true);
            Operators.Add("i", true);
            Operators.Add("ID", true);
            Operators.Add("j", true);
            Operators.Add("J", true);
            Operators.Add("K", true);
            Operators.Add("k", true);
            Operators.Add("l", true);
            Operators.Add("m", true);
            Operators.Add("M", true);
            Operators.Add("MP", true);
            Operators.Add("n", true);
            Operators.Add("q", true);
            Operators.Add("Q", true);
            Operators.Add("re", true);
            Operators.Add("RG", true);
            Operators.Add("rg", true);
            Operators.Add("ri", true);
            Operators.Add("s", true);
            Operators.Add("S", true);
            Operators.Add("SC", true);
            Operators.Add("sc", true);
            Operators.Add("SCN", true);
            Operators.Add("scn", true);
            Operators.Add("sh", true);
            Operators.Add("T*", true);
            Operators.Add("Tc", true);
            Operators.Add("Td", true);
            Operators.Add("TD", true);
            Operators.Add("Tf", true);
            Operators.Add("Tj", true);
            Operators.Add("TJ", true);
            Operators.Add("TL", true);
            Operators.Add("Tm", true);
            Operators.Add("Tr", true);
            Operators.Add("Ts", true);
            Operators.Add("Tw", true);
            Operators.Add("Tz", true);
            Operators.Add("v", true);
            Operators.Add("w", true);
            Operators.Add("W", true);
            Operators.Add("W*", true);
            Operators.Add("y", true);
            Operators.Add("'", true);
            Operators.Add("\"", true);
        }

        /// <summary>
        /// A null password is handled like an empty one, because GetPswd and IsPassword both map
        /// null to string.Empty.
        /// </summary>
        public PdfParser()
            : this(null)
        {
        }

        public PdfParser(string password)
        {
            // The password is only stored here; it is checked during Parse, as soon as both
            // Encrypt and ID have been assigned.
            Password = password;
        }

        /// <summary>
        /// Maps object numbers to PdfObject entries; entries come from cross-reference data, file
        /// scans and "n g R" references, and a reference can create an entry before its offset is
        /// known.
        /// </summary>
        public Dictionary<int, PdfObject> Objects = new Dictionary<int, PdfObject>();

        public List<PdfOutlineNode> Outlines = new List<PdfOutlineNode>();

        /// <summary>
        /// Dispose clears this cache, but Parse does not.
        /// </summary>
        public Dictionary<PdfObject, Font.FontBase> Fonts = new Dictionary<PdfObject, Font.FontBase>();
        /// <summary>
        /// Pages holds page objects in tree order; GetPages fills it and PagesDict together, so a
        /// page's index equals its position in this list.
        /// </summary>
        public List<PdfPage> Pages = new List<PdfPage>();

        internal Dictionary<PdfObject, PdfPage> PagesDict = new Dictionary<PdfObject, PdfPage>();


        #region RC4 Algorithm

        /// <summary>
        /// RC4 stream cipher applied in place, so the same call both encrypts and decrypts. The key
        /// must not be empty, or the modulo by its length throws DivideByZeroException.
        /// </summary>
        private static void RC4(ref byte[] bytes, byte[] key)
        {
            byte[] s = new byte[256];
            byte[] k = new byte[256];
            byte temp;

            int i;
            // The key is repeated cyclically to fill 256 bytes; a 5-byte key gives k = key[0..4],
            // key[0..4], and so on.
            for (i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
                k[i] = key[i % key.GetLength(0)];
            }

            int j = 0;
            // Key scheduling: swaps driven by the running sum j mix the identity permutation using
            // the key bytes.
            for (i = 0; i < 256; i++)
            {
                j = (j + s[i] + k[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
            }

            i = j = 0;
            // i and j restart at zero; each step swaps two state bytes and XORs one derived
            // keystream byte into the data.
            for (int x = 0; x < bytes.GetLength(0); x++)
            {
                i = (i + 1) % 256;
                j = (j + s[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;

                int t = (s[i] + s[j]) % 256;
                bytes[x] ^= s[t];
            }
        }
        #endregion

        /// <summary>
        /// The md5 passed in has already been fed the file key and objExt through TransformBlock,
        /// so the zero-length final block only closes the hash. The RC4 key is the first
        /// min(keyLength + 5, 16) hash bytes: 5 + 5 = 10 bytes for a 40-bit file key, and 16 for a
        /// 128-bit one.
        /// </summary>
        private static void StandardEncryption(ref byte[] data, MD5Managed md5, ref byte[] hash, int keyLength, byte[] objExt)
        {
            md5.TransformFinalBlock(objExt, 0, 0);
            hash = md5.Hash;
            byte[] tmpKey = new byte[Math.Min(keyLength + 5, 16)];
            Array.Copy(hash, 0, tmpKey, 0, tmpKey.Length);
            RC4(ref data, tmpKey);
        }

        private static byte[] AESEncryption(byte[] data, MD5Managed md5)
        {
            byte[] ext = new byte[] { 0x73, 0x41, 0x6C, 0x54 };
            // These four extra bytes finish the per-object hash for AES, whose 16-byte result
            // becomes the AES key.
            md5.TransformFinalBlock(ext, 0, ext.Length);
            using (var aes = Aes.Create("AesManaged"))
            {
                aes.Key = md5.Hash;
                // The first cipher block (BlockSize / 8 = 16 bytes) is the IV, and only the bytes
                // after it are decrypted.
                aes.IV = data.Take(aes.BlockSize / 8).ToArray();
                //Can't read file with incorrect padding
                using (var dec = aes.CreateDecryptor())
                {
                    // When decryption fails, for example on bad padding, the exception is
                    // swallowed and the input bytes, IV included, are returned unchanged.
                    try
                    {
                        data = dec.TransformFinalBlock(data, aes.BlockSize / 8, data.Length - aes.BlockSize / 8);
                    }
                    catch
                    {
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Builds the 32-byte padded password: UTF-8 bytes, cut to 32, then filled with the start
        /// of s_Padding. For "abc", 3 password bytes are followed by the first 29 padding bytes;
        /// null or empty gives the 32 padding bytes alone.
        /// </summary>
        private static byte[] GetPswd(string password)
        {
            if (password == null)
            {
                password = string.Empty;
            }

            byte[] tmpPswd = new byte[32];
            byte[] tmpUser = Encoding.UTF8.GetBytes(password);
            int ulen = tmpUser.Length;

            if (ulen > 0)
            {
                Array.Copy(tmpUser, 0, tmpPswd, 0, Math.Min(ulen, 32));
            }

            // A password of 32 bytes or more gets no padding, only its first 32 bytes.
            if (ulen < 32)
            {
                Array.Copy(s_Padding, 0, tmpPswd, ulen, (32 - ulen));
            }

            return tmpPswd;
        }

        /// <summary>
        /// Locates the last cross-reference section and loads every section it chains to. Classic
        /// tables are read here, starting with the newest; a non-table offset goes to
        /// LoadXRefObject, and failing that, to a full scan.
        /// </summary>
        private void ReadXRef(BinaryReader br)
        {
            // Only the last 2000 bytes, or the whole file if shorter, are searched for the
            // markers.
            long len = Math.Min(2000, this._stream.Length);
            this._stream.Seek(-len, SeekOrigin.End);

            byte[] buf = br.ReadBytes((int)len);
            // Searching backwards finds the last marker, the one written by the most recent
            // incremental update.
            int end = Util.LastIndexOf(buf, s_END, buf.Length - 1);

            if (end < 0)
            {
                Throw("invalid file format (missing PDF eof marker, is this an encrypted pdf?)");
            }

            // The startxref pattern must lie before the end marker; searching starts one byte
            // before it.
            int pos = Util.LastIndexOf(buf, s_startxref, end - 1);

            if (pos < 0)
            {
                Throw("invalid file format (cannot find startxref info)");
            }

            pos += s_startxref.Length;
            int tmppos = pos;

            // Non-digit bytes after the pattern, such as line endings, are skipped; at least one
            // must be present, or the check below throws.
            while (pos < end && (buf[pos] < 0x30 || buf[pos] > 0x39))
            {
                pos++;
            }

            if (pos >= end || pos == tmppos)
            {
                Throw("invalid file format (cannot find startxref info)");
            }


            // The skipped bytes become _separator.
            char[] chs = new char[pos - tmppos];
            for (int i = 0; i < chs.Length; i++)
            {
                chs[i] = (char)buf[tmppos + i];
            }
            _separator = new string(chs);

            // The offset is parsed in decimal: digits 1, 2, 3 give ((1 * 10 + 2) * 10) + 3 = 123.
            int xref = 0;
            while (pos < end && (buf[pos] >= 0x30 && buf[pos] <= 0x39))
            {
                xref = xref * 10 + buf[pos] - 0x30;
                pos++;
            }

            // The offset is absolute, counted from the start of the document stream.
            this._stream.Seek(xref, SeekOrigin.Begin);

            var line = GetToken(br);

            // A token other than "xref" is expected to be the object number of a cross-reference
            // stream; if that cannot be loaded, the file is scanned for objects instead.
            if (line != "xref")
            {
                int xrefId = 0;

                if (int.TryParse(line, out xrefId))
                {
                    if (LoadXRefObject(xref, xrefId))
                    {
                        return;
                    }
                }

                //some pdf broken, can't find xref info, so scan the file to find objects.
                if (ScanObjects(br))
                {
                    return;
                }

                Throw("invalid file format (cannot find xref section)");
            }

            // Read table
            while (true)
            {
                // Each pass reads either a subsection header (first object number and count) or
                // the trailer keyword.
                var line2 = GetToken(br);
                int id = 0;

                // Encrypt is assigned before ID, so PasswordTest runs the password check on the ID
                // assignment, once both are set.
                if (line2 == "trailer")
                {
                    // GetObject reads the "<<" token itself and returns the trailer dictionary.
                    Dictionary<string, object> dct = GetObject(br) as Dictionary<string, object>;

                    if (dct != null)
                    {
                        object obj;

                        if (dct.TryGetValue("/Root", out obj))
                        {
                            _catalog = obj as PdfObject;
                            if (_catalog.Dictionary != null && _catalog.Dictionary.TryGetValue("/AcroForm", out obj))
                            {
                                _acroform = obj as PdfObject;
                            }
                        }
                        if (dct.TryGetValue("/Encrypt", out obj))
                        {
                            Encrypt = obj as PdfObject;
                        }
                        if (dct.TryGetValue("/ID", out obj))
                        {
                            ID = obj as List<object>;
                        }
                        // The /Info reference must already be an entry of Objects, because it is
                        // looked up by its id.
                        if (dct.TryGetValue("/Info", out obj))
                        {
                            _info = Objects[(obj as PdfObject).ID];
                        }

                        //Hybrid reference file: the objects this table leaves out are in the cross-reference stream /XRefStm names.
                        if (dct.TryGetValue("/XRefStm", out obj) && int.TryParse(obj.ToString(), out xref))
                        {
                            LoadXRefObject(xref, -1);
                        }

                        // /Prev points to the previous, older section; since an offset is only set
                        // while still negative, newer entries read earlier win.
                        if (dct.TryGetValue("/Prev", out obj))
                        {
                            if (int.TryParse(obj.ToString(), out xref))
                            {
                                this._stream.Seek(xref, SeekOrigin.Begin);
                                line = GetToken(br);

                                // An older section that is no classic table is accepted only
                                // through this dictionary's /XRefStm; without it, the chain counts
                                // as broken.
                                if (line != "xref")
                                {
                                    object objPre;

                                    //Hybrid reference file: the trailer points to a cross-reference stream with /XRefStm.
                                    if (dct.TryGetValue("/XRefStm", out objPre))
                                    {
                                        if (int.TryParse(objPre.ToString(), out xref))
                                        {
                                            // After the object and generation tokens at that
                                            // offset are read, loading passes to LoadXRefObject
                                            // and table reading ends.
                                            this._stream.Seek(xref, SeekOrigin.Begin);
                                            line2 = GetToken(br);
                                            int num = int.Parse(GetToken(br));
                                            LoadXRefObject((int)this._stream.Position - 5, num, false);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Throw("invalid file format (broken xref chain)");
                                    }
                                }

                                // Reads the first subsection header of the older table, so the
                                // TryParse below keeps the loop going.
                                line2 = GetToken(br);
                            }
                        }
                    }
                }

                // Any token that is not an integer, such as the trailer keyword left after a
                // trailer without /Prev, ends the table loop.
                if (!int.TryParse(line2, out id))
                {
                    break;
                }

                int num2 = int.Parse(GetToken(br));

                // Each entry is three tokens: offset, generation, and an n or f flag; GetToken
                // makes the line endings irrelevant.
                for (int i = 0; i < num2; i++)
                {
                    int offset = int.Parse(GetToken(br));
                    int generation = int.Parse(GetToken(br));
                    string use = GetToken(br);

                    // Entries in use create their object if needed; the offset is set only when
                    // none exists yet, so a newer section's entry is kept.
                    if (use != "f")
                    {
                        PdfObject obj;

                        if (!Objects.TryGetValue(id + i, out obj))
                        {
                            obj = new PdfObject(this, id + i, generation);
                            Objects.Add(id + i, obj);
                        }

                        if (obj.Offset < 0)
                        {
                            obj.Offset = offset;
                        }
                    }
                    else if (offset == 0 && generation == 65535 && id == 1)
                    {
                        // A subsection whose header says 1 but whose first entry is the free entry
                        // with offset 0 and generation 65535 is shifted down by one. For a header
                        // of "1 3", entry 0 makes id 0, so the next two entries map to objects 1
                        // and 2.
                        id--;
                    }
                }
            }
        }

        /// <summary>
        /// Loads a cross-reference stream at startxref and follows its /Prev chain recursively. It
        /// returns false when the object is not /Type /XRef, has no /W, or names an object stream
        /// that is not in Objects. With isLoadObjStream false, compressed objects are not loaded.
        /// </summary>
        private bool LoadXRefObject(int startxref, int xrefStreamID, bool isLoadObjStream = true)
        {
            // The stream object is a temporary entry that is never added to Objects; it is only
            // used to reach its dictionary and decoded data.
            PdfObject xref = new PdfObject(this, (int)xrefStreamID, 0);

            xref.Offset = startxref;
            xref.Load(true);

            if (xref.GetString("/Type") != "/XRef")
            {
                return false;
            }

            // The /Encrypt and /Root numbers are kept so that the matching entries below can
            // assign Encrypt and the catalog once their offsets are known.
            object ohj = xref.GetValue("/Encrypt");
            if (ohj != null)
            {
                _encryptID = (ohj as PdfObject).ID;
            }

            ohj = xref.GetValue("/Root");
            if (ohj != null)
            {
                _catalogID = (ohj as PdfObject).ID;
            }

            List<object> id = xref.GetList("/ID");
            if (id != null)
            {
                ID = id;
            }

            // Without /Index, a single subsection from object 0 covering /Size entries is assumed.
            List<object> index = xref.GetList("/Index");
            if (index == null)
            {
                index = new List<object>();
                index.Add(0);
                index.Add(xref.GetString("/Size"));
            }

            // /W gives the byte width of each entry field; without it, entries cannot be decoded.
            List<object> wBytes = xref.GetList("/W");

            if (wBytes == null)
            {
                return false;
            }

            int[] w = new int[wBytes.Count];
            for (int i = 0; i < w.Length; i++)
            {
                w[i] = int.Parse(wBytes[i].ToString());
            }

            List<int> list = new List<int>();

            // The entries are read from the decoded stream data, not from the document stream.
            using (BinaryReader br = new BinaryReader(new MemoryStream(xref.GetStreamData())))
            {
                // /Index holds pairs of first object number and count; an odd trailing value is
                // ignored.
                for (int j = 0; j < index.Count / 2; j++)
                {
                    int m = int.Parse(index[j * 2].ToString());
                    int count = int.Parse(index[j * 2 + 1].ToString());

                    for (int c = 0; c < count; c++)
                    {
                        PdfObject obj;
                        int[] data = new int[w.Length];

                        // Each field is big-endian over its width: with /W [1 2 1], the bytes 01
                        // 00 1A 00 give type 1, offset 26 and generation 0.
                        for (int t = 0; t < w.Length; t++)
                        {
                            for (int z = 0; z < w[t]; z++)
                            {
                                data[t] = (data[t] << 8) + br.ReadByte();
                            }
                        }

                        // When the type field has zero width, every entry counts as type 1, an
                        // uncompressed object at a byte offset.
                        int type = w[0] > 0 ? data[0] : 1;
                        switch (type)
                        {
                            case 0:
                                //free, ignore.
                                break;

                            case 1:
                                int offset = data[1];
                                int generation = data[2];
                                if (!Objects.TryGetValue(m + c, out obj))
                                {
                                    obj = new PdfObject(this, m + c, generation);
                                    Objects.Add(m + c, obj);
                                }

                                // An offset set already comes from a newer section; this older one
                                // is skipped, and so are the encrypt and catalog checks below.
                                if (obj.Offset >= 0)
                                {
                                    continue;
                                }

                                obj.Offset = offset;

                                // Because /ID was read above, assigning Encrypt here can run the
                                // password check at once.
                                if (m + c == _encryptID)
                                {
                                    Encrypt = obj;
                                    continue;
                                }

                                if (m + c == _catalogID)
                                {
                                    _catalog = obj;
                                    object acroform;
                                    if (_catalog.Dictionary != null && _catalog.Dictionary.TryGetValue("/AcroForm", out acroform))
                                    {
                                        _acroform = acroform as PdfObject;
                                    }
                                }

                                break;

                            // Type 2 entries name the object stream holding the object; each
                            // stream number is collected once, and the streams are loaded after
                            // all entries are read.
                            case 2:
                                int objId = data[1];
                                if (!list.Contains(objId))
                                {
                                    list.Add(objId);
                                }

                                break;
                        }
                    }
                }
            }

            if (isLoadObjStream)
            {
                // A copy of the list is iterated; LoadObjStm removes each object stream from
                // Objects after unpacking it.
                foreach (int objId in list.ToArray())
                {
                    if (!Objects.ContainsKey(objId))
                    {
                        return false;
                    }

                    LoadObjStm(Objects[objId]);
                }
            }

            // The older section is read after this one, so offsets already set here take priority
            // over it.
            string prev = xref.GetString("/Prev");
            if (prev != null)
            {
                int p = int.Parse(prev);
                LoadXRefObject(p, -1);
            }

            // A /Root whose object is typed /Catalog replaces any catalog found earlier, and its
            // /AcroForm entry is taken as well.
            PdfObject root = xref.GetValue("/Root") as PdfObject;
            if (root != null && root.GetString("/Type") == "/Catalog")
            {
                _catalog = root;
                object acroform;
                if (_catalog.Dictionary.TryGetValue("/AcroForm", out acroform))
                {
                    _acroform = acroform as PdfObject;
                }
            }

            PdfObject info = xref.GetValue("/Info") as PdfObject;
            if (info != null)
            {
                _info = info;
            }

            return true;
        }

        /// <summary>
        /// Unpacks an object stream: the decoded data starts with N pairs of object number and
        /// offset, and each offset is relative to /First. Contained objects take the stream's
        /// generation and are marked as not encrypted, since they are read from already decoded
        /// data. The stream's own entry is removed from Objects at the end.
        /// </summary>
        private void LoadObjStm(PdfObject objStm)
        {
            int first = objStm.GetInt("/First");
            int countObj = objStm.GetInt("/N");
            int generation = objStm.Generation;

            using (BinaryReader br = new BinaryReader(new MemoryStream(objStm.GetStreamData())))
            {
                int i = 0;
                List<int[]> objList = new List<int[]>();
                // Tokens alternate between number and offset. A new pair is added with offset -1,
                // and the next token fills that offset and advances i. For "12 0 13 45", this
                // gives [12, 0] and [13, 45].
                while (i < countObj)
                {
                    int v;
                    if (!int.TryParse(GetToken(br), out v))
                    {
                        Throw("Error reading ObjStm.");
                    }

                    if (i < objList.Count)
                    {
                        objList[i][1] = v;
                        i++;
                    }
                    else
                    {
                        objList.Add(new int[] { v, -1 });
                    }
                }

                // Offsets become positions in the decoded data by adding /First: with /First 20,
                // offset 45 becomes 65.
                for (i = 0; i < objList.Count; i++)
                {
                    PdfObject obj;

                    //objList[i][0] is obj id.
                    if (!Objects.TryGetValue(objList[i][0], out obj))
                    {
                        obj = new PdfObject(this, objList[i][0], generation);
                        Objects.Add(objList[i][0], obj);
                    }

                    //An object with an offset already comes from a newer section: this older copy is not read.
                    if (obj.Offset < 0)
                    {
                        //objList[i][1] is obj id's offset.
                        obj.Offset = objList[i][1] + first;

                        //Not need Decrypt.
                        obj.ContentNotEncrypted = true;
                        // Load reads from this decoded-data reader, not from the document stream.
                        obj.Load(br, false);
                    }
                }
            }

            // After unpacking, the stream's entry is gone from Objects, so LoadXRefObject's
            // ContainsKey check fails if the same stream is named again.
            Objects.Remove(objStm.ID);
        }

        /// <summary>
        /// Fallback that rebuilds Objects by searching the whole file for "obj". Each hit is traced
        /// back to the start of its line, where the object and generation numbers are read; object
        /// streams are then unpacked, and the first /Catalog object is used as the catalog.
        /// </summary>
        bool ScanObjects(BinaryReader br)
        {
            // The scan starts from byte 0, wherever the earlier xref reading left the stream.
            this._stream.Position = 0;

            while (this._stream.Position < this._stream.Length - 3)
            {
                //sample line...
                //7 0 obj << /Type /XObject /Subtype /Image /Width 800 /Height 600 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode /Length 238709 >> stream

                //Scan 'obj', look back to the start of the line, then reset position.
                if (ReadChar(br) == 'o' && ReadChar(br) == 'b' && ReadChar(br) == 'j')
                {
                    // pos is just after the matched "obj"; the scan resumes there once the line is
                    // parsed.
                    long pos = this._stream.Position;
                    this._stream.Position -= 3;

                    // The position moves back while the byte there is printable (32 or above),
                    // stopping at a control byte such as a line ending, or at the start of the
                    // file.
                    while (this._stream.Position > 0 && PeekChar(br) >= 32)
                    {
                        this._stream.Position--;
                    }

                    // start may point at the line ending itself; GetToken skips that whitespace,
                    // so the stored offset still leads to the object header.
                    int start = (int)this._stream.Position;

                    string line = GetToken(br);

                    // A line whose first token is endobj also contains "obj"; it is passed over,
                    // and scanning goes on from after that token.
                    if (line != "endobj")
                    {
                        int id;
                        int generation;

                        string line2 = GetToken(br);

                        // Only two integers in a row count as an object header; otherwise nothing
                        // is recorded.
                        if (int.TryParse(line, out id) && int.TryParse(line2, out generation))
                        {
                            PdfObject obj = new PdfObject(this, id, generation);
                            obj.Offset = start;
                            // The indexer replaces earlier entries, so when a number appears more
                            // than once, the occurrence found last in the file is kept.
                            Objects[id] = obj;
                        }

                        this._stream.Position = pos;
                    }
                }
            }

            // Objects is copied first, because unpacking object streams adds entries, and adding
            // to a dictionary while enumerating it throws.
            List<PdfObject> objStms = new List<PdfObject>();

            foreach (var item in Objects.Values)
            {
                objStms.Add(item);
            }

            foreach (var item in objStms)
            {
                if (item.GetString("/Type") == "/ObjStm")
                {
                    // Each object stream's header holds /N pairs of number and offset, with
                    // offsets relative to /First.
                    int countObj = item.GetInt("/N");
                    int first = item.GetInt("/First");

                    using (BinaryReader br2 = new BinaryReader(new MemoryStream(item.GetStreamData())))
                    {
                        for (int i = 0; i < countObj; i++)
                        {
                            int id = int.Parse(GetToken(br2));
                            int offset2 = int.Parse(GetToken(br2));

                            PdfObject obj;
                            // Entries created only by references have no offset yet and are filled
                            // here; objects found directly in the file keep that copy.
                            if (!Objects.TryGetValue(id, out obj))
                            {
                                obj = new PdfObject(this, id, 0);
                                Objects[id] = obj;
                            }

                            //An object found in the file already keeps that copy.
                            if (obj.Offset < 0)
                            {
                                obj.Offset = first + offset2;
                                obj.Load(br2, false);
                            }
                        }
                    }
                }
            }

            // The first object typed /Catalog in dictionary enumeration order becomes the catalog.
            foreach (PdfObject obj in Objects.Values)
            {
                if (obj.GetString("/Type") == "/Catalog")
                {
                    _catalog = obj;
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the page-tree walk with an empty set of ancestor nodes.
        /// </summary>
        void GetPages(PdfObject pages, List<Object> mediaBox)
        {
            GetPages(pages, mediaBox, new HashSet<PdfObject>());
        }

        /// <summary>
        /// Walks the page tree depth first, appending each /Page to Pages and PagesDict in order
        /// and passing the nearest /MediaBox down the tree. A node without /Type is treated as a
        /// /Pages node.
        /// </summary>
        private void GetPages(PdfObject pages, List<Object> mediaBox, HashSet<PdfObject> ancestors)
        {
            var oType = pages.GetValue("/Type");
            string pagesType = oType == null ? "/Pages" : oType.ToString();
            switch (pagesType)
            {
                case "/Page":
                    {
                        // The page's index is its position in Pages, and it receives the nearest
                        // /MediaBox from above, or null if no ancestor has one.
                        PdfPage page = new PdfPage(pages, mediaBox, this.Pages.Count);
                        this.Pages.Add(page);
                        PagesDict.Add(pages, page);
                    }
                    break;

                case "/Pages":
                    {
                        // A node already on the current path is skipped, so a /Kids cycle ends
                        // instead of recursing without end.
                        if (!ancestors.Add(pages))
                        {
                            break;
                        }

                        // A node's own /MediaBox replaces the inherited one for its whole subtree.
                        List<object> currentMediaBox = pages.GetList("/MediaBox");
                        if (currentMediaBox != null)
                        {
                            mediaBox = currentMediaBox;
                        }

                        List<Object> kids = pages.GetList("/Kids");
                        if (kids != null)
                        {
                            foreach (PdfObject kid in kids)
                            {
                                GetPages(kid, mediaBox, ancestors);
                            }
                        }

                        // The node is removed again when its subtree is done, so only true
                        // ancestors block it; a page object reached twice makes PagesDict.Add
                        // throw ArgumentException.
                        ancestors.Remove(pages);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Releases parsed state: caches are cleared and each object's content is dropped through
        /// ClearContent. The stream given to Parse is neither closed nor cleared.
        /// </summary>
        public void Dispose()
        {
            _info = null;

            Fonts.Clear();
            if (this.Pages != null)
            {
                this.Pages.Clear();
            }

            PagesDict.Clear();

            if (this.Objects != null)
            {
                foreach (var item in Objects)
                {
                    item.Value.ClearContent();
                }
                this.Objects.Clear();
            }
        }

        /// <summary>
        /// Parses the whole document into Objects, Pages, NameDict, Dests and Outlines. The
        /// caller's stream is kept as DocumentStream and may be shortened by the zero trimming. It
        /// throws PdfParserException on a broken structure and PdfPasswordException on a wrong
        /// password.
        /// </summary>
        public void Parse(MemoryStream stream)
        {
            _stream = stream;
            this.Objects.Clear();

            // remove zeros at end of stream
            long pos = stream.Length - 1;
            // Trailing zero bytes are cut off, because ReadXRef searches only the last 2000 bytes,
            // and a zero tail would push the markers out of that window. For a 10-byte stream
            // whose last two bytes are zero, pos ends at 7 and the length becomes 8.
            for (; pos >= 0; pos--)
            {
                stream.Position = pos;
                if (stream.ReadByte() != 0)
                {
                    break;
                }
            }

            // An all-zero stream leaves pos at -1, so the length becomes 0.
            stream.SetLength(pos + 1);
            stream.Seek(0, SeekOrigin.Begin);

            BinaryReader br = new BinaryReader(_stream, Encoding.Default);
            // The header bytes are read but are not checked further.
            byte[] header = br.ReadBytes(8);

            // An empty stream returns with nothing parsed; Objects has already been cleared.
            if (header.Length == 0)
            {
                return;
            }

            // A UTF-8 byte-order mark is skipped by rereading the header from byte 3.
            if (header[0] == 0xef && header[1] == 0xbb && header[2] == 0xbf)
            {
                br.BaseStream.Position = 3;
                header = br.ReadBytes(8);
            }

            string pdfHeader = Encoding.Default.GetString(header, 0, header.Length);

            // Read XRef
            this.ReadXRef(br);

            // ReadXRef can finish without finding a catalog; the page tree cannot be reached
            // without one.
            if (_catalog == null)
            {
                Throw("invalid file format (can't find catalog)");
            }

            PdfObject pageRootObj = _catalog.GetPdfObject("/Pages");

            if (pageRootObj == null)
            {
                Throw("invalid file format (can't find pages in catalog)");
            }

            // The page list is rebuilt from the catalog's /Pages root, starting with no inherited
            // media box.
            this.Pages.Clear();
            this.GetPages(pageRootObj, null);

            Dictionary<string, object> nameDict = _catalog.GetDictionary("/Names");
            if (nameDict != null)
            {
                NameDict = new PdfNameDict(nameDict);
            }

            PdfObject destsObj = _catalog.GetPdfObject("/Dests");

            if (destsObj != null)
            {
                Dests = destsObj.Content as Dictionary<string, object>;
            }

            Outlines.Clear();

            // The outline list holds only the top level: the chain from /First, followed through
            // each node's Next.
            PdfObject outlines = _catalog.GetValue("/Outlines") as PdfObject;

            if (outlines != null)
            {
                PdfObject obj = outlines.GetValue("/First") as PdfObject;

                while (obj != null)
                {
                    PdfOutlineNode outline = new PdfOutlineNode(obj);
                    Outlines.Add(outline);
                    obj = outline.Next;
                }
            }
        }

        public MemoryStream DocumentStream
        {
            get { return _stream; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Assigning runs PasswordTest, so it can throw PdfPasswordException in the middle of
        /// reading cross-reference data.
        /// </summary>
        internal PdfObject Encrypt
        {
            get
            {
                return _encrypt;
            }
            private set
            {
                _encrypt = value;
                PasswordTest();
            }
        }

        /// <summary>
        /// Like Encrypt, assigning runs PasswordTest; whichever of the two is assigned second
        /// triggers the actual check.
        /// </summary>
        internal List<Object> ID
        {
            get
            {
                return _ID;
            }
            private set
            {
                _ID = value;
                PasswordTest();
            }
        }

        internal PdfObject Info
        {
            get
            {
                return _info;
            }
        }

        #region static parse method.

        /// <summary>
        /// Returns the next byte as 0 to 255, or -1 at the end of the stream; with keepPosition,
        /// the stream position is restored, which makes this a peek.
        /// </summary>
        private static int GetChar(BinaryReader br, bool keepPosition)
        {
            long pos = br.BaseStream.Position;

            if (pos >= br.BaseStream.Length)
            {
                return -1;
            }

            byte ret = br.ReadByte();

            if (keepPosition)
            {
                br.BaseStream.Position = pos;
            }

            return ret;
        }

        internal static int PeekChar(BinaryReader br)
        {
            return GetChar(br, true);
        }

        /// <summary>
        /// At the end of the stream, -1 is cast to the char U+FFFF, so callers test PeekChar first
        /// when the end matters.
        /// </summary>
        internal static char ReadChar(BinaryReader br)
        {
            return (char)GetChar(br, false);
        }

        /// <summary>
        /// Strips one pair of enclosing parentheses, but only when something lies between them:
        /// "()" is returned as is.
        /// </summary>
        internal static string UnquoteString(string s)
        {
            if (s != null && s.Length > 2 && s[0] == '(' && s[s.Length - 1] == ')')
            {
                s = s.Substring(1, s.Length - 2);
            }

            return s;
        }

        /// <summary>
        /// Looks fontKey up in the object's /Font resources and returns it only if it is an object
        /// reference; a font given inline as a dictionary yields null here and is read with
        /// GetDictionaryFont.
        /// </summary>
        internal static PdfObject GetFont(PdfObject obj, string fontKey)
        {
            var ret = obj.GetResource("/Font");

            if (ret == null)
            {
                return null;
            }

            object font;
            ret.TryGetValue(fontKey, out font);

            return font as PdfObject;
        }

        internal static Dictionary<string, object> GetDictionaryFont(PdfObject obj, string fontKey)
        {
            var ret = obj.GetResource("/Font");

            if (ret == null)
            {
                return null;
            }

            object font;
            ret.TryGetValue(fontKey, out font);

            return font as Dictionary<string, object>;
        }

        internal static void Throw(string msg)
        {
            throw new PdfParserException(msg);
        }

        #endregion

        /// <summary>
        /// Turns raw string bytes into text in one of three ways: UTF-16 big-endian when the bytes
        /// start with FE FF; mapped single bytes when the first byte is zero; otherwise
        /// Encoding.Default. In every case, trailing and leading NUL characters are trimmed.
        /// </summary>
        internal static string GetString(byte[] bytes)
        {
            if (bytes.Length > 1 && bytes[0] == 0xFE && bytes[1] == 0xFF)
            {
                // The text starts after the byte-order mark (FE FF), which is no character of it.
                return Encoding.BigEndianUnicode.GetString(bytes, 2, bytes.Length - 2).Trim('\0');
            }

            // In this mode, every zero byte is dropped, and every other byte goes through
            // PdfEncodingMap.CharMap.
            if (bytes.Length > 0 && bytes[0] == 0)
            {
                int mapIndex = 29;
                List<byte> all = new List<byte>();

                foreach (var b in bytes)
                {
                    if (b == 0)
                    {
                        continue;
                    }

                    var tmp = b;

                    if (!PdfEncodingMap.CharMap.TryGetValue(b, out tmp))
                    {
                        // A byte missing from the map is shifted by 29, wrapping within a byte: 36
                        // becomes 65, and 250 becomes 279 - 256 = 23.
                        tmp = (byte)(b + mapIndex);
                    }

                    all.Add(tmp);
                }

                bytes = all.ToArray();

                return Encoding.Default.GetString(bytes, 0, bytes.Length).Trim('\0');
            }

            return Encoding.Default.GetString(bytes, 0, bytes.Length).Trim('\0');
        }

        /// <summary>
        /// Does nothing until both _encrypt and _ID are set; then the stored Password must pass
        /// IsPassword as a user or owner password. A non-empty _ID is required, since IsPassword
        /// reads _ID[0].
        /// </summary>
        private void PasswordTest()
        {
            if (this._encrypt != null && this._ID != null && !IsPassword(Password))
            {
                throw new PdfPasswordException("incorrect  password");
            }
        }

        #region GetToken, GetDictionary, GetList, GetStream ,etc.

        /// <summary>
        /// True for ASCII 0-9, a-f and A-F.
        /// </summary>
        private bool IsHex(int c)
        {
            if ((c >= 48 && c <= 57) || (c >= 97 && c <= 102) || (c >= 65 && c <= 70))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Combines two hex digits into a byte value: '4' and '1' give 4 * 16 + 1 = 65, and 'f' and
        /// 'F' give 255. Each digit is placed by range (up to '9', up to 'F', else lowercase), so
        /// callers pass only digits that IsHex accepts.
        /// </summary>
        private int GetHex(int hex1, int hex2)
        {
            int value1 = hex1 <= 0x39 ? hex1 - 0x30 : (hex1 <= 0x46 ? hex1 - 0x41 + 10 : hex1 - 0x61 + 10);
            int value2 = hex2 <= 0x39 ? hex2 - 0x30 : (hex2 <= 0x46 ? hex2 - 0x41 + 10 : hex2 - 0x61 + 10);
            return ((value1 << 4) | value2);
        }

        /// <summary>
        /// Reads a name token from the current '/' through to the first whitespace or delimiter.
        /// The result keeps the leading slash and turns each #xx escape into one character.
        /// </summary>
        private string ReadNameToken(BinaryReader br)
        {
            StringBuilder sb = new StringBuilder("/");
            Stream inp = br.BaseStream;

            // Consumes the '/' that was peeked; the StringBuilder already holds it.
            inp.ReadByte();

            while (true)
            {
                int ch = inp.ReadByte();

                // Any byte up to 32 ends the name, and so does -1 at the end of the stream; the
                // whitespace byte is consumed.
                if (ch <= ' ')// Whitespace: null, tab , LF, FF , CR, space.
                {
                    break;
                }

                // A delimiter ends the name but is pushed back one byte, so the next token starts
                // with it.
                if (ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '[' || ch == ']' || ch == '{' || ch == '}' || ch == '/' || ch == '%')
                {
                    inp.Seek(-1, SeekOrigin.Current);
                    break;
                }

                // "#20" becomes the character 32. An invalid escape such as "#G1" keeps the '#'
                // and the following characters as they are, and the end of the stream right after
                // '#' keeps just the '#'.
                if (ch == '#')
                {
                    int pos1 = inp.ReadByte();

                    if (!IsHex(pos1))
                    {
                        sb.Append('#');

                        if (pos1 < 0)
                        {
                            break;
                        }

                        sb.Append((char)pos1);
                    }
                    else
                    {
                        int pos2 = inp.ReadByte();

                        if (!IsHex(pos2))
                        {
                            sb.Append('#');
                            sb.Append((char)pos1);

                            if (pos2 < 0)
                            {
                                break;
                            }

                            sb.Append((char)pos2);
                        }
                        else
                        {
                            sb.Append((char)GetHex(pos1, pos2));
                        }
                    }
                }
                else
                {
                    sb.Append((char)ch);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// GetToken
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        internal string GetToken(BinaryReader br)
        {
            // Leading whitespace is skipped; null is returned only when the data ends before any
            // token.
            while (true)
            {
                int peek = PeekChar(br);

                if (peek < 0)
                {
                    return null;
                }
                if (Char.IsWhiteSpace((char)peek))
                {
                    ReadChar(br);
                }
                else
                {
                    break;
                }
            }
            // A comment is skipped through the end of its line, including the line feed.
            if (PeekChar(br) == '%')
            {
                do
                {
                } while (PeekChar(br) != -1 && ReadChar(br) != '\n');
            }

            // If the data ended inside a comment, the result is string.Empty rather than null.
            int ch = PeekChar(br);

            if (ch < 0)
            {
                return string.Empty;
            }

            // Names are read by their own routine, which also decodes #xx escapes.
            if (ch == '/')
            {
                return ReadNameToken(br);
            }

            StringBuilder sb = new StringBuilder();
            bool stopRead = false;

            while (!stopRead)
            {
                int peek = PeekChar(br);
                if (peek < 0)
                {
                    break;
                }

                // Brackets and parentheses are single-character tokens, and they also end any word
                // already collected, which stays unread until the next call.
                switch (peek)
                {
                    case '[':
                    case ']':
                    case '(':
                    case ')':
                        {
                            if (sb.Length > 0)
                            {
                                return sb.ToString();
                            }

                            return ReadChar(br).ToString();
                        }
                    default:

                        // Angle brackets pair up: "<<" and ">>" come back as one token, while a
                        // single '<' is returned alone, so "<3F>" yields "<" and leaves "3F>" for
                        // GetHexString.
                        if (peek == '<' || peek == '>')
                        {
                            if (sb.Length > 0 && sb.ToString()[0] != peek)
                            {
                                return sb.ToString();
                            }

                            if (sb.Length == 1)
                            {
                                sb.Append(ReadChar(br));
                                return sb.ToString();
                            }
                        }
                        // A '/' ends a pending word, so "12/Name" reads as "12" followed by a
                        // name.
                        if (peek == '/' && sb.Length > 0)
                        {
                            return sb.ToString();
                        }

                        char ch2 = ReadChar(br);

                        // Whitespace ends a word and is consumed.
                        if (Char.IsWhiteSpace(ch2))
                        {
                            // When a line feed is followed by another line feed, the position
                            // steps back so the first one stays unread.
                            if (ch2 == '\n' && PeekChar(br) != -1 && PeekChar(br) == 0xA)
                            {
                                br.BaseStream.Position--;
                            }

                            stopRead = true;
                            break;
                        }

                        sb.Append(ch2);

                        // A word's first character other than '<' or '>' lets the loop go on
                        // collecting; '<' or '>' not followed by the same character ends the token
                        // at once.
                        if (sb.Length == 1)
                        {
                            if (ch2 != '<' && ch2 != '>')
                            {
                                break;
                            }

                            peek = PeekChar(br);

                            if (peek != ch2)
                            {
                                stopRead = true;
                                break;
                            }
                        }

                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the bytes from the current position up to the first standalone endstring token,
        /// and leaves the position on that token's first byte. For "xyz EI" plus a line feed, it
        /// returns the four bytes "xyz " and stops on the 'E'.
        /// </summary>
        internal byte[] GetBufferNew(BinaryReader br, string endstring)
        {
            long start = br.BaseStream.Position;
            long end = -1;

            string word = null;
            // Whole tokens are compared, so endstring matches only where the tokenizer sees it as
            // a separate word. A name token never ends the loop.
            do {
                word = GetToken(br);
            } while (word.StartsWith("/") || word != endstring);

            var strPara = "";
            // The search steps backwards one byte at a time from the end of the token, collecting
            // characters in reverse until they end with the reversed endstring; the position is
            // then on the first byte of endstring.
            var revestring = new string(endstring.Reverse().ToArray());
            do
            {
                br.BaseStream.Position--;
                strPara += ((char)br.PeekChar()).ToString();
            } while (!strPara.EndsWith(revestring));

            end = br.BaseStream.Position;

            if (end == -1) return null;

            // The range is reread from the stream, so the bytes come back as they are, without
            // token processing.
            byte[] ret = new byte[end - start];

            br.BaseStream.Position = start;
            br.BaseStream.Read(ret, 0, ret.Length);

            return ret;
        }

        /// <summary>
        /// GetBuffer,Read the byte[] to content obj until the end string("EI"), not include the endstring bytes.
        /// </summary>
        /// <param name="br"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        internal byte[] GetBuffer(BinaryReader br, string end)
        {
            return GetBuffer(br, -1, Encoding.UTF8.GetBytes(end));
        }

        /// <summary>
        /// GetBuffer
        /// </summary>
        /// <param name="br"></param>
        /// <param name="count">Read number, -1 judge by endstring.</param>
        /// <param name="end">string suffix for terminate reading.</param>
        /// <returns></returns>
        internal byte[] GetBuffer(BinaryReader br, int count, byte[] end = null)
        {
            List<byte> content = new List<byte>();
            int endMatch = 0;

            while (PeekChar(br) > -1)
            {
                char ch = ReadChar(br);
                // On a mismatch, the count resets to zero, and the current byte is not tried again
                // as the start of a new match.
                if (end != null && end.Length > endMatch && (byte)ch == end[endMatch])
                {
                    if (endMatch == end.Length - 1)
                    {
                        //remove the already matched part of the end string.
                        content.RemoveRange(content.Count - endMatch, endMatch);
                        break;
                    }
                    else
                    {
                        endMatch++;
                    }
                }
                else
                {
                    endMatch = 0;
                }

                // The end bytes themselves are consumed but never added; only matched bytes before
                // the last one were added, and they are removed above.
                content.Add((byte)ch);

                // A positive count caps the result length; a count of zero or less reads until end
                // or until the data runs out.
                if (count > 0)
                {
                    if (content.Count >= count)
                    {
                        break;
                    }
                }
            }
            return content.ToArray();
        }

        /// <summary>
        /// Reads a literal string after its opening "(" has been consumed. count tracks nesting
        /// depth, so balanced inner parentheses are kept as data, and the closing parenthesis that
        /// brings the depth to zero is dropped. If the data runs out first, whatever was read is
        /// returned.
        /// </summary>
        internal byte[] GetString(BinaryReader br)
        {
            List<byte> data = new List<byte>();
            int count = 1;

            while (count > 0 && PeekChar(br) > -1)
            {
                char ch = ReadChar(br);

                switch (ch)
                {
                    case '(':
                        count++;
                        break;

                    case ')':
                        count--;
                        break;

                    // Escaped parentheses are kept as data without changing the depth. Any other
                    // escaped character, such as \q, is kept without its backslash.
                    case '\\':
                        ch = ReadChar(br);

                        switch (ch)
                        {
                            case 't':
                                ch = '\t';
                                break;

                            case 'n':
                                ch = '\n';
                                break;

                            case 'r':
                                ch = '\r';
                                break;

                            case 'b':
                                ch = '\b';
                                break;

                            case 'f':
                                ch = '\f';
                                break;

                            case '(':
                                ch = '(';
                                break;

                            case ')':
                                ch = ')';
                                break;

                            case '\\':
                                ch = '\\';
                                break;

                            // A backslash before a line ending joins the lines; neither character
                            // is added.
                            case '\r':
                            case '\n':
                                continue;

                            default:
                                {
                                    // A digit escape reads up to two more digits in base 8: \101
                                    // gives 1 * 64 + 0 * 8 + 1 = 65.
                                    if (ch >= '0' && ch <= '9')
                                    {
                                        int value = ch - 0x30;

                                        for (int c = 0; c < 2; ++c)
                                        {
                                            int charRead = PeekChar(br);

                                            if (charRead < 0x30 || charRead > 0x39)
                                            {
                                                break;
                                            }

                                            ch = ReadChar(br);
                                            value = value * 8 + ch - 0x30;
                                        }

                                        ch = (char)value;
                                    }

                                    break;
                                }
                        }
                        break;
                }

                if (count <= 0 || ch < 0)
                {
                    break;
                }

                // Each character is narrowed to a byte, so a value such as \777 = 511 is stored as
                // 255.
                data.Add((byte)ch);
            }

            return data.ToArray();
        }

        /// <summary>
        /// Reads a hex string after its '&lt;' has been consumed, pairing digits into bytes and
        /// skipping whitespace, even between the two digits of a pair. "&lt;48 6 9&gt;" gives bytes
        /// 0x48 and 0x69. A NUL byte also ends the loop, since peek must be above zero.
        /// </summary>
        internal byte[] GetHexString(BinaryReader br)
        {
            List<byte> data = new List<byte>();
            int peek = -1;

            for (peek = PeekChar(br); peek > 0 && peek != '>'; peek = PeekChar(br))
            {
                char ch = ReadChar(br);

                // White space between the digits is ignored (PDF 1.7, 7.3.4.3).
                if (char.IsWhiteSpace(ch))
                {
                    continue;
                }

                string ch2 = ch.ToString();
                for (peek = PeekChar(br); peek > 0 && char.IsWhiteSpace((char)peek); peek = PeekChar(br))
                {
                    ReadChar(br);
                }

                // An odd digit before '>' is paired with '0', so "<A>" gives 0xA0.
                ch2 += peek > 0 && peek != '>' ? ReadChar(br).ToString() : "0";

                if (ch2 == Environment.NewLine)
                {
                    continue;
                }

                int ret;
                // Pairs that do not parse as hex are dropped without error.
                if (int.TryParse(ch2, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ret))
                {
                    data.Add((byte)ret);
                }
            }

            // The closing '>' is consumed so the next token starts after the string.
            if (peek == '>')
            {
                ReadChar(br);
            }

            return data.ToArray();
        }

        /// <summary>
        /// Reads one value: a dictionary, list, literal string (byte[]), hex string (byte[]),
        /// object reference (PdfObject), or any other token as a string, such as a number, name,
        /// keyword, "]" or "&gt;&gt;".
        /// </summary>
        public object GetObject(BinaryReader br)
        {
            string token = GetToken(br);

            if (token == "<<")
            {
                return GetDictionary(br);
            }

            int id;
            if (token == "[")
            {
                List<object> ret = null;

                // Any failure inside a list is swallowed, and null is returned; inside an
                // enclosing list or dictionary, that null reaches their end-of-data errors.
                try
                {
                    ret = GetList(br);
                }
                catch
                {
                    ret = null;
                }

                return ret;
            }
            if (token == "(")
            {
                return this.GetString(br);
            }
            if (token == "<")
            {
                return GetHexString(br);
            }

            // An integer may begin an "n g R" reference; two more tokens are read to find out.
            if (token != null && int.TryParse(token, out id))
            {
                // object reference
                long pos = br.BaseStream.Position;

                //read "n 0 R", get the obj ref.
                string id2 = GetToken(br);
                string r = GetToken(br);
                int id3;

                if (int.TryParse(id2, out id3) && r == "R")
                {
                    PdfObject obj;

                    // A reference reuses the entry in Objects or creates one with generation 0,
                    // whatever generation the reference gave.
                    if (!Objects.TryGetValue(id, out obj))
                    {
                        obj = new PdfObject(this, id, 0);
                        this.Objects[id] = obj;
                    }

                    return obj;
                }

                // If this is no reference, as in "5 6 7", the position goes back to just after the
                // first number, so the two tokens read ahead are read again.
                br.BaseStream.Seek((long)pos, SeekOrigin.Begin);
            }

            return token;
        }

        /// <summary>
        /// Reads dictionary entries after "&lt;&lt;" has been consumed, through the matching
        /// "&gt;&gt;". A repeated key keeps its last value; null from GetToken (end of data) throws
        /// PdfParserException.
        /// </summary>
        internal Dictionary<string, object> GetDictionary(BinaryReader br)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            string lastEntry = null;

            while (true)
            {
                string key = GetToken(br);

                if (key == null)
                {
                    Throw("can't find dictionary end");
                }
                else if (key == ">>")
                {
                    break;
                }

                // A token where a key should be, which is not a name, is appended to the previous
                // string value without a space: "/N Hello World" stores "HelloWorld". For other
                // value types, it is dropped.
                if (!key.StartsWith("/"))
                {
                    if (lastEntry == null || !ret.ContainsKey(lastEntry))
                    {
                        continue;
                    }

                    var str = ret[lastEntry] as string;
                    if (str != null)
                    {
                        ret[lastEntry] = str + key;
                    }

                    continue;
                }

                object obj = GetObject(br);

                // A /DA value that starts with a name is read on as raw bytes up to the next
                // carriage return (13), and stored as a byte array that begins with the name text.
                if (key == "/DA" && obj != null && obj.ToString().StartsWith("/"))
                {
                    List<byte> list = new List<byte>();
                    list.AddRange(Encoding.Default.GetBytes(obj.ToString()));

                    while (true)
                    {
                        // ReadByte throws EndOfStreamException if no carriage return follows
                        // before the end of the data.
                        byte bit = br.ReadByte();

                        if (bit == 13)
                        {
                            break;
                        }

                        list.Add(bit);
                    }

                    obj = list.ToArray();
                }

                ret[key] = obj;
                lastEntry = key;
            }
            return ret;
        }

        /// <summary>
        /// GetList
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        internal List<object> GetList(BinaryReader br)
        {
            // Collects values up to the "]" token; a null value means the data ended first, and
            // PdfParserException is thrown.
            List<object> ret = new List<object>();

            while (true)
            {
                object obj = GetObject(br);

                if (obj == null)
                {
                    Throw("can't find list end");
                }
                else if (obj.ToString() == "]")
                {
                    break;
                }

                ret.Add(obj);
            }

            return ret;
        }

        /// <summary>
        /// Reads stream data after the stream keyword has been read: it skips the line ending that
        /// follows, reads /Length bytes, then consumes one more token. Without /Length, it returns
        /// null.
        /// </summary>
        internal byte[] GetStream(BinaryReader br, Dictionary<string, object> dct)
        {
            // Each position of _separator is consumed if the next byte is that character or a line
            // feed; a line feed followed by another line feed stops the loop, so the second one,
            // which may be data, is kept. With separator CR LF and data beginning with a lone LF,
            // only the LF is skipped.
            for (int i = 0; i < _separator.Length; i++)
            {
                char ch = (char)PeekChar(br);

                if (ch != '\n' && ch != _separator[i])
                {
                    break;
                }

                ReadChar(br);

                char ch2 = (char)PeekChar(br);

                if (ch == '\n' && ch2 == '\n')
                {
                    break;
                }
            }

            int length = -1;
            object lenObj;

            // /Length may be an indirect reference, in which case the referenced object's content
            // holds the number.
            if (dct != null && dct.TryGetValue("/Length", out lenObj))
            {
                var lenObjR = lenObj as PdfObject;
                if (lenObjR != null)
                {
                    lenObj = lenObjR.Content;
                }

                length = int.Parse(lenObj.ToString());
            }

            byte[] buf = length > -1 ? br.ReadBytes(length) : null;

            // Consumes the token after the data, which in a well-formed stream is the end keyword.
            GetToken(br);

            return buf;
        }

        /// <summary>
        /// Returns a reader over the page's complete content bytes; any failure while gathering
        /// them gives an empty reader instead of an exception.
        /// </summary>
        internal BinaryReader GetContent(PdfObject pdf)
        {
            object contents = pdf.GetValue("/Contents");
            byte[] global = null;

            try
            {
                global = GetContentData(contents);
            }
            catch
            {
                global = new byte[0];
            }

            return new BinaryReader(new MemoryStream(global), Encoding.Default);
        }

        /// <summary>
        /// Reads an inline image dictionary and its data, and returns it as a detached PdfObject
        /// with id -1. Data encoded by any of the filters handled below, except DCT, is decoded in
        /// the order the filters are listed; an unsupported filter throws PdfParserException.
        /// </summary>
        internal PdfObject ReadInlineImage(BinaryReader br, PdfObject parent)
        {
            Dictionary<string, object> dct = new Dictionary<string, object>();

            // Keys are read until the first token that is not a name; that token, which separates
            // the dictionary from the data, is consumed.
            while (true)
            {
                string key = GetToken(br);

                if (!key.StartsWith("/"))
                {
                    break;
                }

                object value = GetObject(br);

                dct[key] = value;
            }

            byte[] bytes;

            object filter;

            // Both the full key names and their short forms are accepted throughout.
            if (!dct.TryGetValue("/Filter", out filter) && !dct.TryGetValue("/F", out filter))
            {
                if (!dct.TryGetValue("/Width", out filter))
                {
                    dct.TryGetValue("/W", out filter);
                }

                // Without a filter, width and height must be present and numeric, or int.Parse
                // throws.
                int width = int.Parse((string)filter);

                if (!dct.TryGetValue("/Height", out filter))
                {
                    dct.TryGetValue("/H", out filter);
                }

                int height = int.Parse((string)filter);

                if (dct.TryGetValue("/BitsPerComponent", out filter) || dct.TryGetValue("/BPC", out filter))
                {
                    int bpc = int.Parse((string)filter);
                }

                // Raw data runs up to the first standalone EI token.
                bytes = GetBufferNew(br, "EI");
            }
            else
            {
                // /Filter may be a single name or an array of names.
                IEnumerable<object> filters = filter is string ? new string[] { filter as string } : (IEnumerable<object>)filter;

                bytes = GetBufferNew(br, "EI");

                // Decode parameters apply only when they are a single dictionary; an array of them
                // leaves decodeParmsDict null.
                Dictionary<string, object> decodeParmsDict = null;
                if (dct.TryGetValue("/DecodeParms", out filter) || dct.TryGetValue("/DP", out filter))
                {
                    decodeParmsDict = filter as Dictionary<string, object>;
                }

                foreach (string fn in filters)
                {
                    switch (fn)
                    {
                        case "/AHx":
                        case "/ASCIIHexDecode":
                            bytes = PdfDecoder.ASCIIHexDecode(bytes);
                            break;

                        case "/RL":
                        case "/RunLengthDecode":
                            bytes = PdfDecoder.RunLengthDecode(bytes);
                            break;

                        case "/FlateDecode":
                        case "/Fl":
                            using (MemoryStream ms = new MemoryStream(bytes))
                            using (C1ZStreamReader stm = new C1ZStreamReader(ms))
                            using (MemoryStream dstm = new MemoryStream())
                            {
                                Util.CopyTo(stm, dstm);

                                bytes = dstm.ToArray();
                            }
                            // A predictor is applied after inflating, and only when decode
                            // parameters exist.
                            if (decodeParmsDict != null)
                            {
                                bytes = Predictor.Decode(bytes, decodeParmsDict);
                            }
                            break;

                        case "/ASCII85Decode":
                        case "/A85":
                            using (MemoryStream ms = new MemoryStream(bytes))
                            {
                                bytes = PdfDecoder.ASCII85Decode(ms);
                            }
                            break;

                        case "/LZW":
                        case "/LZWDecode":
                            LZWDecoder decoder = new LZWDecoder();
                            using (MemoryStream ms2 = new MemoryStream())
                            {
                                decoder.Decode(bytes, ms2);

                                bytes = ms2.ToArray();
                            }
                            if (decodeParmsDict != null)
                            {
                                bytes = Predictor.Decode(bytes, decodeParmsDict);
                            }
                            break;

                        case "/CCF":
                            bytes = PdfDecoder.Decode(parent, fn, decodeParmsDict, bytes, dct);
                            break;

                        // DCT data is left encoded.
                        case "/DCT":
                        case "/DCTDecode":
                            break;

                        default:
                            Throw("Unsupported filter in inline image");
                            break;
                    }
                }
            }

            if (bytes == null)
            {
                return null;
            }

            // GetBufferNew left the position on the EI marker; this reads it, so parsing resumes
            // after the image.
            GetToken(br);

            // The object is marked decrypted, so its bytes are not passed through Decrypt again;
            // /Filter is removed from the dictionary returned with the bytes.
            PdfObject ret = new PdfObject(this, -1, -1);
            dct.Remove("/Filter");
            ret.Decrypted = true;
            ret.Content = dct;
            ret._streamData = bytes;
            return ret;
        }

        #endregion


        #region Security

        /// <summary>
        /// Decrypts the data of the object with the given id and generation.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="id"></param>
        /// <param name="generation"></param>
        /// <param name="contentNotEncrypted"></param>
        /// <returns></returns>
        internal byte[] Decrypt(byte[] data, int id, int generation, bool contentNotEncrypted)
        {
            // Returns data unchanged when the document has no encryption or the caller marks the
            // content as not encrypted, for example objects unpacked from an object stream.
            // Otherwise, it derives the per-object key from userPassword, which IsPassword must
            // have set earlier.
            if (_encrypt != null && !contentNotEncrypted)
            {
                MD5Managed md5 = new MD5Managed();

                // The array is cloned because RC4 works in place; the caller's buffer is never
                // changed.
                data = (byte[])data.Clone();

                List<byte> all = new List<byte>();

                int v = _encrypt.GetInt("/V");
                int r = _encrypt.GetInt("/R");
                int p = _encrypt.GetInt("/P");
                byte[] O = (byte[])_encrypt.GetValue("/O");
                string filter = _encrypt.GetString("/Filter");

                int numberLength = 40;
                object lenFlag = _encrypt.GetValue("/Length");

                if (lenFlag != null)
                {
                    numberLength = int.Parse(lenFlag.ToString());
                }

                if (v == 4)
                {
                    object aobj = _encrypt.GetValue("/EncryptMetadata");
                    if (aobj != null)
                    {
                        bool.Parse(aobj.ToString());
                    }
                }

                // File key input: userPassword, then /O, then the four bytes of /P, then the first
                // ID entry, all hashed with MD5.
                foreach (byte b in userPassword) all.Add(b);
                foreach (byte b in O) all.Add(b);

                // /P is added little-endian: -4 gives FC FF FF FF.
                all.Add((byte)p);
                all.Add((byte)(p >> 8));
                all.Add((byte)(p >> 16));
                all.Add((byte)(p >> 24));

                if (_ID != null && _ID.Count > 0)
                {
                    foreach (byte b in (byte[])_ID[0]) all.Add(b);
                }

                md5.ComputeHash(all.ToArray());

                //RC4 key.
                int len = numberLength / 8;
                // The key length in bytes is /Length in bits divided by 8: 5 for the default of
                // 40, and 16 for 128.
                byte[] rc4Key = md5.Hash;

                // For revision 3 and above, the first len bytes are rehashed 50 times.
                if (r >= 3)
                {
                    byte[] tmpKey = new byte[len];

                    for (int j = 0; j < 50; j++)
                    {
                        Array.Copy(rc4Key, tmpKey, len);
                        md5.Initialize();
                        rc4Key = md5.ComputeHash(tmpKey, 0, len);
                    }
                }

                // The per-object hash starts from the file key, followed by the low three bytes of
                // the object id and the low two of the generation: id 12, generation 0 gives 0C 00
                // 00 00 00.
                md5.Initialize();
                md5.TransformBlock(rc4Key, 0, len, rc4Key, 0);

                byte[] objBytes = new byte[] { (byte)(id), (byte)(id >> 8), (byte)(id >> 16), (byte)(generation), (byte)(generation >> 8) };
                md5.TransformBlock(objBytes, 0, objBytes.Length, objBytes, 0);

                // Revision 4 uses AES, except for /Standard handlers whose /P is one of these two
                // values: there /StdCF /CFM picks RC4 for /V2 and AES otherwise. If /CF, /StdCF or
                // /CFM is missing on that path, the data is returned undecrypted.
                if (r == 4)
                {
                    //check encryption when P is equal to -1340, -1276.
                    //else use default encryption.
                    if ((p == -1340 || p == -1276) && filter == "/Standard")
                    {
                        Dictionary<string, object> CF = _encrypt.GetDictionary("/CF");
                        if (CF != null)
                        {
                            object STD = null;
                            CF.TryGetValue("/StdCF", out STD);
                            if (STD != null && STD is Dictionary<string, object>)
                            {
                                Dictionary<string, object> SD = STD as Dictionary<string, object>;
                                object cfm = null;
                                SD.TryGetValue("/CFM", out cfm);

                                if (cfm != null)
                                {
                                    //RC4 encryption when CFM was /V2
                                    if (cfm.ToString() == "/V2")
                                    {
                                        StandardEncryption(ref data, md5, ref rc4Key, len, objBytes);
                                    }
                                    else if (cfm.ToString() == "/AESV2")
                                    {
                                        data = AESEncryption(data, md5);
                                    }
                                    else
                                    {
                                        data = AESEncryption(data, md5);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        data = AESEncryption(data, md5);
                    }
                }
                else
                {
                    // Revisions other than 4 use RC4 with the per-object key.
                    StandardEncryption(ref data, md5, ref rc4Key, len, objBytes);
                }
            }
            return data;
        }

        /// <summary>
        /// Checks a user password on its own. It derives the file key from the padded password, /O,
        /// /P and the first ID entry, rebuilds the expected /U value, and compares its first 16
        /// bytes with /U. The lengths must match too.
        /// </summary>
        internal bool IsUserPassword(string userPassword)
        {
            MD5Managed md5 = new MD5Managed();
            List<byte> all = new List<byte>();

            int v = _encrypt.GetInt("/V");
            int p = _encrypt.GetInt("/P");
            byte[] U = (byte[])_encrypt.GetValue("/U");
            byte[] O = (byte[])_encrypt.GetValue("/O");
            // Version 1 always uses 40 bits; other versions read /Length.
            int numberLength = v == 1 ? 40 : _encrypt.GetInt("/Length");

            byte[] passwordBytes = GetPswd(userPassword);

            foreach (byte t in passwordBytes) all.Add(t);
            foreach (byte t in O) all.Add(t);

            all.Add((byte)p);
            all.Add((byte)(p >> 8));
            all.Add((byte)(p >> 16));
            all.Add((byte)(p >> 24));

            if (_ID != null && _ID.Count > 0)
            {
                foreach (byte t in (byte[])_ID[0]) all.Add(t);
            }

            md5.ComputeHash(all.ToArray());

            int len = numberLength / 8;

            byte[] rc4Key = new byte[len];
            byte[] tmpKey = new byte[rc4Key.Length];

            Array.Copy(md5.Hash, 0, tmpKey, 0, rc4Key.Length);

            // For 128-bit keys, the first 16 hash bytes are rehashed 50 times.
            if (numberLength == 128)
            {
                md5.Initialize();

                for (int j = 0; j < 50; j++)
                {
                    Array.Copy(md5.ComputeHash(tmpKey), 0, tmpKey, 0, rc4Key.Length);
                    md5.Initialize();
                }
            }

            Array.Copy(tmpKey, 0, rc4Key, 0, rc4Key.Length);

            byte[] clearBytes;

            // For 128-bit keys, /U is rebuilt from MD5 of the padding and the first ID entry. Its
            // first 16 bytes are encrypted 20 times, each time with the key XORed with the round
            // number: round 3 turns key byte 0x10 into 0x13. The last 16 bytes stay zero.
            if (numberLength == 128)
            {
                md5.Initialize();

                clearBytes = new byte[32];
                byte[] docID = (byte[])_ID[0];

                md5.TransformBlock(s_Padding, 0, s_Padding.Length, s_Padding, 0);

                md5.TransformFinalBlock(docID, 0, docID.Length);

                tmpKey = md5.Hash;

                md5.Initialize();

                Array.Copy(tmpKey, 0, clearBytes, 0, 16);

                for (int k = 16; k < 32; k++) clearBytes[k] = 0;

                for (int k = 0; k < 20; k++)
                {
                    for (int j = 0; j < rc4Key.Length; j++)
                    {
                        tmpKey[j] = (byte)(rc4Key[j] ^ k);
                    }

                    RC4(ref clearBytes, tmpKey);
                }
            }
            else
            {
                // For other lengths, the expected /U is the 32 padding bytes, encrypted once with
                // the key.
                clearBytes = GetPswd(null);

                RC4(ref clearBytes, rc4Key);
            }

            if (U.Length != clearBytes.Length)
            {
                return false;
            }

            // Only the first 16 bytes are compared.
            for (int i = 0; i < 16; i++)
            {
                if (U[i] != clearBytes[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tests password first as a user password, then as an owner password, through
        /// StandardEncryption. On success, the returned key bytes are stored in userPassword for
        /// Decrypt. The document must have an /ID whose first entry is a byte array.
        /// </summary>
        internal bool IsPassword(string password)
        {
            StandardEncryption encryption = new StandardEncryption();

            int r = _encrypt.GetInt("/R");
            int v = _encrypt.GetInt("/V");
            int p = _encrypt.GetInt("/P");
            byte[] U = (byte[])_encrypt.GetValue("/U");
            byte[] O = (byte[])_encrypt.GetValue("/O");

            int numberLength = 40; //default RC4
            object lenFlag = _encrypt.GetValue("/Length");

            if (lenFlag != null)
            {
                numberLength = int.Parse(lenFlag.ToString());
            }

            // The metadata flag defaults to true and is read from /EncryptMetadata only for
            // version 4.
            bool metadata = true;

            if (v == 4)
            {
                object aobj = _encrypt.GetValue("/EncryptMetadata");
                if (aobj != null)
                {
                    metadata = bool.Parse(aobj.ToString());
                }
            }

            if (password == null)
            {
                password = string.Empty;
            }

            byte[] ubytes = Encoding.UTF8.GetBytes(password);

            // The password is passed as UTF-8 bytes, together with the first ID entry, the key
            // length in bits, R, O, U, P and the metadata flag.
            UserPassword ro = encryption.CheckUserPassword(ubytes, (byte[])_ID[0], numberLength, r, O, U, p, metadata);

            if (ro.IsPassword)
            {
                userPassword = ro.Value;
                return true;
            }

            OwnerPassword opwd = encryption.CheckOwnerPassword(ubytes, (byte[])_ID[0], numberLength, r, O, U, p, metadata);

            if (opwd.IsPassword)
            {
                userPassword = opwd.Value;
                return true;
            }

            return false;
        }

        #endregion

        #region GetContentData

        /// <summary>
        /// Get Content data from the obj.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] GetContentData(object obj)
        {
            // Accepts an array of stream references, a single stream object, or an object whose
            // content is such an array; any other input yields an empty array, never null.
            List<object> refs = obj as List<object>;

            if (refs != null)
            {
                return GetContentDataFromList(refs);
            }

            PdfObject pdfObj = obj as PdfObject;

            if (pdfObj != null)
            {
                // A stream with data wins; empty or missing data falls through to the array check.
                byte[] ret = pdfObj.GetStreamData();
                if (ret != null && ret.Length > 0)
                {
                    return ret;
                }

                refs = pdfObj.Content as List<object>;

                if (refs != null)
                {
                    return GetContentDataFromList(refs);
                }
            }

            return new byte[0];
        }

        /// <summary>
        /// Joins the data of several content streams with one space byte between non-null parts, so
        /// an operator at the end of one part stays separate from the start of the next.
        /// </summary>
        private static byte[] GetContentDataFromList(List<object> refs)
        {
            byte[] lf = new byte[] { 0x20 };
            using (MemoryStream mstm = new MemoryStream())
            {
                foreach (PdfObject pdf in refs)
                {
                    byte[] data = pdf.GetStreamData();

                    if (data != null)
                    {
                        // The separator is written only after something has been written; an empty
                        // first part therefore adds none.
                        if (mstm.Position > 0)
                        {
                            mstm.Write(lf, 0, lf.Length);
                        }

                        mstm.Write(data, 0, data.Length);
                    }
                }

                return mstm.ToArray();
            }
        }

        #endregion

    }
}
