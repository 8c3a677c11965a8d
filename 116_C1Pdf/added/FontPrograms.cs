// CFF and post-table pieces that the font files use and no file holds, written from the CFF and OpenType specifications.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// Affine matrix of the glyph-outline code, row-vector form like Win.Interop.Matrix.
    /// </summary>
    internal struct C1Matrix
    {
        Matrix _m;

        public C1Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            _m = new Matrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        public static C1Matrix Identity
        {
            get { return new C1Matrix(1, 0, 0, 1, 0, 0); }
        }

        /// <summary>
        /// a first, then b.
        /// </summary>
        public static C1Matrix AppendMatrix(C1Matrix a, C1Matrix b)
        {
            return new C1Matrix { _m = a._m.Multiply(b._m) };
        }

        public Point Transform(Point p)
        {
            return _m.Transform(p);
        }
    }
}

namespace C1.Pdf.Reader.Font.OpenType
{
    /// <summary>
    /// Type 2 (and Type 1) charstring operators, numbered as CharStringOperator.Read names them: the
    /// escape byte 12 followed by b reads as the digits "12" and b.
    /// </summary>
    internal enum CharStringOperatorType
    {
        Hstem = 1, Vstem = 3, VMoveTo = 4, RLineTo = 5, HLineTo = 6, VLineTo = 7, RRCurveTo = 8,
        CallSubr = 10, Return = 11, EndChar = 14, Hstemhm = 18, HintMask = 19, CntrMask = 20,
        RMoveTo = 21, HMoveTo = 22, Vstemhm = 23, RCurveLine = 24, RLineCurve = 25, VVCurveTo = 26,
        HHCurveTo = 27, CallGSubr = 29, VHCurveTo = 30, HVCurveTo = 31,
        Sbw = 127, Div = 1212, Hflex = 1234, Flex = 1235, Hflex1 = 1236, Flex1 = 1237,
    }

    internal class StringIndex : Index
    {
        static readonly string[] s_StandardStrings = (
            ".notdef space exclam quotedbl numbersign dollar percent ampersand quoteright parenleft parenright asterisk " +
            "plus comma hyphen period slash zero one two three four five six " +
            "seven eight nine colon semicolon less equal greater question at A B " +
            "C D E F G H I J K L M N " +
            "O P Q R S T U V W X Y Z " +
            "bracketleft backslash bracketright asciicircum underscore quoteleft a b c d e f " +
            "g h i j k l m n o p q r " +
            "s t u v w x y z braceleft bar braceright asciitilde " +
            "exclamdown cent sterling fraction yen florin section currency quotesingle quotedblleft guillemotleft guilsinglleft " +
            "guilsinglright fi fl endash dagger daggerdbl periodcentered paragraph bullet quotesinglbase quotedblbase quotedblright " +
            "guillemotright ellipsis perthousand questiondown grave acute circumflex tilde macron breve dotaccent dieresis " +
            "ring cedilla hungarumlaut ogonek caron emdash AE ordfeminine Lslash Oslash OE ordmasculine " +
            "ae dotlessi lslash oslash oe germandbls onesuperior logicalnot mu trademark Eth onehalf " +
            "plusminus Thorn onequarter divide brokenbar degree thorn threequarters twosuperior registered minus eth " +
            "multiply threesuperior copyright Aacute Acircumflex Adieresis Agrave Aring Atilde Ccedilla Eacute Ecircumflex " +
            "Edieresis Egrave Iacute Icircumflex Idieresis Igrave Ntilde Oacute Ocircumflex Odieresis Ograve Otilde " +
            "Scaron Uacute Ucircumflex Udieresis Ugrave Yacute Ydieresis Zcaron aacute acircumflex adieresis agrave " +
            "aring atilde ccedilla eacute ecircumflex edieresis egrave iacute icircumflex idieresis igrave ntilde " +
            "oacute ocircumflex odieresis ograve otilde scaron uacute ucircumflex udieresis ugrave yacute ydieresis " +
            "zcaron exclamsmall Hungarumlautsmall dollaroldstyle dollarsuperior ampersandsmall Acutesmall parenleftsuperior parenrightsuperior twodotenleader onedotenleader zerooldstyle " +
            "oneoldstyle twooldstyle threeoldstyle fouroldstyle fiveoldstyle sixoldstyle sevenoldstyle eightoldstyle nineoldstyle commasuperior threequartersemdash periodsuperior " +
            "questionsmall asuperior bsuperior centsuperior dsuperior esuperior isuperior lsuperior msuperior nsuperior osuperior rsuperior " +
            "ssuperior tsuperior ff ffi ffl parenleftinferior parenrightinferior Circumflexsmall hyphensuperior Gravesmall Asmall Bsmall " +
            "Csmall Dsmall Esmall Fsmall Gsmall Hsmall Ismall Jsmall Ksmall Lsmall Msmall Nsmall " +
            "Osmall Psmall Qsmall Rsmall Ssmall Tsmall Usmall Vsmall Wsmall Xsmall Ysmall Zsmall " +
            "colonmonetary onefitted rupiah Tildesmall exclamdownsmall centoldstyle Lslashsmall Scaronsmall Zcaronsmall Dieresissmall Brevesmall Caronsmall " +
            "Dotaccentsmall Macronsmall figuredash hypheninferior Ogoneksmall Ringsmall Cedillasmall questiondownsmall oneeighth threeeighths fiveeighths seveneighths " +
            "onethird twothirds zerosuperior foursuperior fivesuperior sixsuperior sevensuperior eightsuperior ninesuperior zeroinferior oneinferior twoinferior " +
            "threeinferior fourinferior fiveinferior sixinferior seveninferior eightinferior nineinferior centinferior dollarinferior periodinferior commainferior Agravesmall " +
            "Aacutesmall Acircumflexsmall Atildesmall Adieresissmall Aringsmall AEsmall Ccedillasmall Egravesmall Eacutesmall Ecircumflexsmall Edieresissmall Igravesmall " +
            "Iacutesmall Icircumflexsmall Idieresissmall Ethsmall Ntildesmall Ogravesmall Oacutesmall Ocircumflexsmall Otildesmall Odieresissmall OEsmall Oslashsmall " +
            "Ugravesmall Uacutesmall Ucircumflexsmall Udieresissmall Yacutesmall Thornsmall Ydieresissmall 001.000 001.001 001.002 001.003 Black " +
            "Bold Book Light Medium Regular Roman Semibold").Split(' ');

        public StringIndex(long startOffset) : base(startOffset) { }

        /// <summary>
        /// SIDs below 391 name the standard strings; the rest index this INDEX.
        /// </summary>
        public string GetString(FontSourceReader reader, ushort sid)
        {
            if (sid < s_StandardStrings.Length)
                return s_StandardStrings[sid];
            int index = sid - s_StandardStrings.Length;
            reader.Offset = StartOffset + Offsets[index];
            return reader.GetString(GetDataLength(index));
        }
    }

    internal class SubrsIndex : Index
    {
        int _charstringType;

        public SubrsIndex(long startOffset, int charstringType) : base(startOffset)
        {
            _charstringType = charstringType;
        }

        /// <summary>
        /// The number added to a subroutine operand before the lookup.
        /// </summary>
        public int Bias
        {
            get
            {
                if (_charstringType == 1)
                    return 0;
                return Count < 1240 ? 107 : Count < 33900 ? 1131 : 32768;
            }
        }

        public byte[] GetSubrs(FontSourceReader reader, ushort index)
        {
            reader.Offset = StartOffset + Offsets[index];
            return reader.GetByteArray(GetDataLength(index));
        }
    }

    internal class TopIndex : Index
    {
        public TopIndex(long startOffset) : base(startOffset) { }

        public Top GetTop(FontSourceReader reader, int index)
        {
            var top = new Top(reader, StartOffset + Offsets[index], GetDataLength(index));
            reader.ReadCFFTable(top);
            return top;
        }
    }

    /// <summary>
    /// The Top DICT of a CFF font: its charstrings, charset, private DICT and subroutines.
    /// </summary>
    internal class Top : Dict
    {
        FontSourceReader _reader;
        CharStringIndex _charStrings;
        Charset _charset;
        Private _private;
        SubrsIndex _localSubrs;

        public SubrsIndex GlobalSubrs;
        public StringIndex StringIndex;

        public Top(FontSourceReader reader, long startOffset, int length) : base(startOffset, length)
        {
            _reader = reader;
        }

        Operator Find(OperatorType type)
        {
            return Operators.FirstOrDefault(p => p.Name == type);
        }

        public int CharstringType
        {
            get { return GetInt(OperatorType.CharstringType); }
        }

        public bool UsesCIDFontOperators
        {
            get { return Find(OperatorType.ROS) != null; }
        }

        public C1Matrix FontMatrix
        {
            get
            {
                var op = Find(OperatorType.FontMatrix);
                if (op == null || op.Operands.Count < 6)
                    return (C1Matrix)Operator.GetDefaultValue(OperatorType.FontMatrix);
                var v = op.Operands.Select(o => Util.ParseDouble(o)).ToArray();
                return new C1Matrix(v[0], v[1], v[2], v[3], v[4], v[5]);
            }
        }

        public CharStringIndex CharStringIndex
        {
            get
            {
                if (_charStrings == null)
                {
                    _charStrings = new CharStringIndex(this, GetInt(OperatorType.CharStrings));
                    _reader.ReadCFFTable(_charStrings);
                }
                return _charStrings;
            }
        }

        Charset Charset
        {
            get
            {
                if (_charset == null)
                {
                    int id = GetInt(OperatorType.Charset);
                    _charset = PredefinedCharset.TryCreateCharsetWithPredefined(StringIndex, id, _reader);
                    if (_charset == null)
                    {
                        _charset = new Charset(StringIndex, id, CharStringIndex.Count, _reader);
                        _reader.ReadCFFTable(_charset);
                    }
                }
                return _charset;
            }
        }

        /// <summary>
        /// Null when the font has no Private DICT (CID-keyed fonts keep theirs in the FDArray, not read here).
        /// </summary>
        Private Private
        {
            get
            {
                var op = Find(OperatorType.Private);
                if (_private == null && op != null && op.Operands.Count >= 2)
                {
                    _private = new Private(Util.ParseInt(op.Operands.Last()), Util.ParseInt(op.Operands.First()), CharstringType);
                    _reader.ReadCFFTable(_private);
                }
                return _private;
            }
        }

        int GetPrivateInt(OperatorType type)
        {
            var op = Private == null ? null : Private.Operators.FirstOrDefault(p => p.Name == type);
            return op == null ? 0 : Util.ParseInt(op.Operands.Last());
        }

        public byte[] GetGlobalSubr(int index)
        {
            return GlobalSubrs.GetSubrs(_reader, (ushort)(index + GlobalSubrs.Bias));
        }

        public byte[] GetSubr(int index)
        {
            if (Private == null || GetPrivateInt(OperatorType.Subrs) == 0)
                return new byte[0];
            if (_localSubrs == null)
            {
                _localSubrs = new SubrsIndex(Private.StartOffset + GetPrivateInt(OperatorType.Subrs), CharstringType);
                _reader.ReadCFFTable(_localSubrs);
            }
            return Private.GetSubrs(_reader, (ushort)(index + _localSubrs.Bias));
        }

        public ushort GetGlyphId(string name)
        {
            return Charset.GetGlyphId(name);
        }

        /// <summary>
        /// Glyph ids stand for CIDs one to one (identity charset).
        /// </summary>
        public ushort GetGlyphId(ushort cid)
        {
            return cid;
        }

        public string GetGlyphName(ushort cid)
        {
            return Charset.GetGlyphName(cid);
        }

        public ushort GetAdvancedWidth(ushort glyphId)
        {
            return (ushort)CharStringIndex.GetAdvancedWidth(glyphId, GetPrivateInt(OperatorType.DefaultWidthX), GetPrivateInt(OperatorType.NominalWidthX));
        }
    }

    /// <summary>
    /// A CFF encoding: code to SID.
    /// </summary>
    internal class CFFEncoding
    {
        StringIndex _stringIndex;
        ushort[] _codeToSid;
        FontSourceReader _reader;

        public CFFEncoding(StringIndex stringIndex, ushort[] codeToSid, FontSourceReader reader)
        {
            _stringIndex = stringIndex;
            _codeToSid = codeToSid;
            _reader = reader;
        }
    }

    /// <summary>
    /// The post table; version 2 carries its own glyph names, versions 1 and 3 are in Post.cs.
    /// </summary>
    internal abstract class PostTable : TableMember
    {
        /// <summary>
        /// The 258 glyph names of the standard Macintosh glyph order.
        /// </summary>
        protected static readonly string[] macintoshStandardGlyphNames = (
            ".notdef .null nonmarkingreturn space exclam quotedbl numbersign dollar percent ampersand quotesingle parenleft " +
            "parenright asterisk plus comma hyphen period slash zero one two three four " +
            "five six seven eight nine colon semicolon less equal greater question at " +
            "A B C D E F G H I J K L " +
            "M N O P Q R S T U V W X " +
            "Y Z bracketleft backslash bracketright asciicircum underscore grave a b c d " +
            "e f g h i j k l m n o p " +
            "q r s t u v w x y z braceleft bar " +
            "braceright asciitilde Adieresis Aring Ccedilla Eacute Ntilde Odieresis Udieresis aacute agrave acircumflex " +
            "adieresis atilde aring ccedilla eacute egrave ecircumflex edieresis iacute igrave icircumflex idieresis " +
            "ntilde oacute ograve ocircumflex odieresis otilde uacute ugrave ucircumflex udieresis dagger degree " +
            "cent sterling section bullet paragraph germandbls registered copyright trademark acute dieresis notequal " +
            "AE Oslash infinity plusminus lessequal greaterequal yen mu partialdiff summation product pi " +
            "integral ordfeminine ordmasculine Omega ae oslash questiondown exclamdown logicalnot radical florin approxequal " +
            "Delta guillemotleft guillemotright ellipsis nonbreakingspace Agrave Atilde Otilde OE oe endash emdash " +
            "quotedblleft quotedblright quoteleft quoteright divide lozenge ydieresis Ydieresis fraction currency guilsinglleft guilsinglright " +
            "fi fl daggerdbl periodcentered quotesinglbase quotedblbase perthousand Acircumflex Ecircumflex Aacute Edieresis Egrave " +
            "Iacute Icircumflex Idieresis Igrave Oacute Ocircumflex apple Ograve Uacute Ucircumflex Ugrave dotlessi " +
            "circumflex tilde macron breve dotaccent ring cedilla hungarumlaut ogonek caron Lslash lslash " +
            "Scaron scaron Zcaron zcaron brokenbar Eth eth Yacute yacute Thorn thorn minus " +
            "multiply onesuperior twosuperior threesuperior onehalf onequarter threequarters franc Gbreve gbreve Idotaccent Scedilla " +
            "scedilla Cacute cacute Ccaron ccaron dcroat").Split(' ');

        protected static readonly Dictionary<string, ushort> macintoshStandardGlyphIds = new Dictionary<string, ushort>();

        static PostTable()
        {
            for (int i = 0; i < macintoshStandardGlyphNames.Length; i++)
                macintoshStandardGlyphIds[macintoshStandardGlyphNames[i]] = (ushort)i;
        }

        public static PostTable CreateInstance(FontSourceReader reader)
        {
            long start = reader.Offset;
            uint version = reader.GetULong();
            reader.Offset = start;
            switch (version)
            {
                case 0x00010000: return new PostVersion1();
                case 0x00020000: return new PostVersion2();
                case 0x00030000: return new PostVersion3();
                default: return null;
            }
        }

        /// <summary>
        /// Reads the 32-byte header.
        /// </summary>
        public override void Parser(FontSourceReader reader)
        {
            reader.Offset += 32;
        }

        public abstract ushort GetGlyphIdByName(string name);
    }

    internal class PostVersion2 : PostTable
    {
        Dictionary<string, ushort> _glyphIds = new Dictionary<string, ushort>();

        public override void Parser(FontSourceReader reader)
        {
            base.Parser(reader);
            var indices = new ushort[reader.GetUShort()];
            for (int i = 0; i < indices.Length; i++)
                indices[i] = reader.GetUShort();
            var names = new List<string>();
            for (int i = 0; i < indices.Length; i++)
            {
                if (indices[i] >= 258 && indices[i] - 258 >= names.Count)
                    for (int n = indices[i] - 258 - names.Count; n >= 0 && !reader.IsEnd; n--)
                        names.Add(reader.GetString());
                string name = indices[i] < 258 ? macintoshStandardGlyphNames[indices[i]] : indices[i] - 258 < names.Count ? names[indices[i] - 258] : null;
                if (name != null && !_glyphIds.ContainsKey(name))
                    _glyphIds[name] = (ushort)i;
            }
        }

        public override ushort GetGlyphIdByName(string name)
        {
            ushort id;
            return _glyphIds.TryGetValue(name, out id) ? id : (ushort)0;
        }
    }
}
