using System;
using System.Collections.Generic;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// QR Code Model 2 encoder (ISO/IEC 18004): numeric, alphanumeric and byte modes, Reed-Solomon
    /// error correction, module placement, masking and optional structured append. It uses no WPF
    /// type, so the module matrix can be built on any runtime; InnerQRCode draws it.
    /// </summary>
    internal class InnerQRCodeCore
    {
        #region tables (ISO/IEC 18004 table 9, indexed by level L, M, Q, H and version)

        private static readonly int[,] EccCodewordsPerBlock =
        {
            { -1, 7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            { -1, 10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 },
            { -1, 13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            { -1, 17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
        };

        private static readonly int[,] ErrorCorrectionBlocks =
        {
            { -1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25 },
            { -1, 1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49 },
            { -1, 1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68 },
            { -1, 1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81 },
        };

        /// <summary>
        /// The 45 characters of alphanumeric mode, in the order of their values.
        /// </summary>
        private const string AlphanumericChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

        private const int ModeNumeric = 1;
        private const int ModeAlphanumeric = 2;
        private const int ModeByte = 4;
        private const int ModeStructuredAppend = 3;

        /// <summary>
        /// Structured append header: mode (4), symbol position (4), symbol count (4), parity (8).
        /// </summary>
        private const int StructuredAppendBits = 20;

        #endregion

        #region settings

        public QRCodeErrorLevel ErrorLevel = QRCodeErrorLevel.Low;
        /// <summary>
        /// 1 to 40; 0 or less picks the smallest version that holds the data.
        /// </summary>
        public int Version;
        public QRCodeMask Mask = QRCodeMask.Auto;
        /// <summary>
        /// Splits the data over up to 16 symbols (structured append); ConnectionNo picks the one
        /// drawn, counted from 0.
        /// </summary>
        public bool Connection;
        public int ConnectionNo;
        public Encoding Encoding = Encoding.UTF8;
        public string Value;

        #endregion

        #region results

        private bool[,] _modules;
        private bool[,] _isFunction;
        private int _size;

        /// <summary>
        /// Version of the last encoded symbol.
        /// </summary>
        public int SymbolVersion { get; private set; }

        /// <summary>
        /// Mask pattern (0 to 7) of the last encoded symbol.
        /// </summary>
        public int SymbolMask { get; private set; }

        /// <summary>
        /// Number of symbols the data was split into (1 without Connection).
        /// </summary>
        public int SymbolCount { get; private set; }

        /// <summary>
        /// Modules per side of the last encoded symbol.
        /// </summary>
        public int Size
        {
            get { return _size; }
        }

        #endregion

        /// <summary>
        /// Encodes Value with Encoding.
        /// </summary>
        public void CodeConv()
        {
            CodeConv(Encoding.GetBytes(Value ?? string.Empty));
        }

        /// <summary>
        /// Encodes the given bytes into the module matrix.
        /// </summary>
        public void CodeConv(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            if (Version > 40)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel2Version);
            }
            if (Connection && (ConnectionNo < 0 || ConnectionNo > 15))
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeConnectionNo);
            }

            int mode = ChooseMode(data);
            int level = (int)ErrorLevel;
            int version;
            byte[] part = data;
            int headerBits = Connection ? StructuredAppendBits : 0;

            if (Connection)
            {
                // Each symbol of the set holds as many characters as its version allows.
                int first = Version > 0 ? Version : 1;
                int last = Version > 0 ? Version : 40;
                version = -1;
                int perSymbol = 0;
                for (int v = first; v <= last; v++)
                {
                    perSymbol = MaxCharacters(v, level, mode, headerBits);
                    if (perSymbol > 0 && (data.Length + perSymbol - 1) / perSymbol <= 16)
                    {
                        version = v;
                        break;
                    }
                }
                if (version == -1)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.NoMoreConnection);
                }
                SymbolCount = (data.Length + perSymbol - 1) / perSymbol;
                if (ConnectionNo >= SymbolCount)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.OverConnection);
                }
                int start = ConnectionNo * perSymbol;
                part = new byte[Math.Min(perSymbol, data.Length - start)];
                Array.Copy(data, start, part, 0, part.Length);
            }
            else
            {
                SymbolCount = 1;
                version = -1;
                int first = Version > 0 ? Version : 1;
                int last = Version > 0 ? Version : 40;
                for (int v = first; v <= last; v++)
                {
                    if (MaxCharacters(v, level, mode, 0) >= data.Length)
                    {
                        version = v;
                        break;
                    }
                }
                if (version == -1)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
                }
            }

            BitBuffer bits = new BitBuffer();
            if (Connection)
            {
                byte parity = 0;
                foreach (byte b in data)
                {
                    parity ^= b;
                }
                bits.Append(ModeStructuredAppend, 4);
                bits.Append(ConnectionNo, 4);
                bits.Append(SymbolCount - 1, 4);
                bits.Append(parity, 8);
            }
            AppendSegment(bits, part, mode, version);

            int dataCapacityBits = DataCodewords(version, level) * 8;
            // Terminator, then zero bits to a byte boundary, then the alternating pad codewords.
            bits.Append(0, Math.Min(4, dataCapacityBits - bits.Length));
            bits.Append(0, (8 - bits.Length % 8) % 8);
            for (int pad = 0xEC; bits.Length < dataCapacityBits; pad ^= 0xEC ^ 0x11)
            {
                bits.Append(pad, 8);
            }

            byte[] codewords = AddErrorCorrectionAndInterleave(bits.ToBytes(), version, level);
            Build(version, level, codewords);
        }

        /// <summary>
        /// Returns the module matrix, [row, column], true for a dark module.
        /// </summary>
        public bool[,] DrawBar()
        {
            return _modules;
        }

        #region data encoding

        private static int ChooseMode(byte[] data)
        {
            bool numeric = true;
            bool alphanumeric = true;
            foreach (byte b in data)
            {
                if (b < '0' || b > '9')
                {
                    numeric = false;
                }
                if (b >= 128 || AlphanumericChars.IndexOf((char)b) < 0)
                {
                    alphanumeric = false;
                }
            }
            return numeric ? ModeNumeric : alphanumeric ? ModeAlphanumeric : ModeByte;
        }

        private static int CharCountBits(int mode, int version)
        {
            int range = version <= 9 ? 0 : version <= 26 ? 1 : 2;
            switch (mode)
            {
                case ModeNumeric:
                    return new[] { 10, 12, 14 }[range];
                case ModeAlphanumeric:
                    return new[] { 9, 11, 13 }[range];
                default:
                    return new[] { 8, 16, 16 }[range];
            }
        }

        /// <summary>
        /// The most characters of the mode that one symbol of the version holds after a header of
        /// headerBits.
        /// </summary>
        private static int MaxCharacters(int version, int level, int mode, int headerBits)
        {
            int countBits = CharCountBits(mode, version);
            int available = DataCodewords(version, level) * 8 - headerBits - 4 - countBits;
            if (available < 0)
            {
                return 0;
            }
            int max;
            switch (mode)
            {
                case ModeNumeric:
                    // 10 bits per 3 digits, 4 for a remaining one and 7 for two.
                    max = available / 10 * 3;
                    int rest = available % 10;
                    max += rest >= 7 ? 2 : rest >= 4 ? 1 : 0;
                    break;
                case ModeAlphanumeric:
                    max = available / 11 * 2 + (available % 11 >= 6 ? 1 : 0);
                    break;
                default:
                    max = available / 8;
                    break;
            }
            // The character count field limits the count as well.
            return Math.Min(max, (1 << countBits) - 1);
        }

        private static void AppendSegment(BitBuffer bits, byte[] data, int mode, int version)
        {
            bits.Append(mode, 4);
            bits.Append(data.Length, CharCountBits(mode, version));
            switch (mode)
            {
                case ModeNumeric:
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        int n = Math.Min(3, data.Length - i);
                        int value = 0;
                        for (int k = 0; k < n; k++)
                        {
                            value = value * 10 + (data[i + k] - '0');
                        }
                        bits.Append(value, n * 3 + 1);
                    }
                    break;
                case ModeAlphanumeric:
                    for (int i = 0; i < data.Length; i += 2)
                    {
                        int first = AlphanumericChars.IndexOf((char)data[i]);
                        if (i + 1 < data.Length)
                        {
                            bits.Append(first * 45 + AlphanumericChars.IndexOf((char)data[i + 1]), 11);
                        }
                        else
                        {
                            bits.Append(first, 6);
                        }
                    }
                    break;
                default:
                    foreach (byte b in data)
                    {
                        bits.Append(b, 8);
                    }
                    break;
            }
        }

        #endregion

        #region error correction

        /// <summary>
        /// Modules left for codewords once the function patterns are placed.
        /// </summary>
        private static int RawDataModules(int version)
        {
            int result = (16 * version + 128) * version + 64;
            if (version >= 2)
            {
                int numAlign = version / 7 + 2;
                result -= (25 * numAlign - 10) * numAlign - 55;
                if (version >= 7)
                {
                    result -= 36;
                }
            }
            return result;
        }

        private static int DataCodewords(int version, int level)
        {
            return RawDataModules(version) / 8 - EccCodewordsPerBlock[level, version] * ErrorCorrectionBlocks[level, version];
        }

        private static byte[] AddErrorCorrectionAndInterleave(byte[] data, int version, int level)
        {
            int numBlocks = ErrorCorrectionBlocks[level, version];
            int eccLength = EccCodewordsPerBlock[level, version];
            int rawCodewords = RawDataModules(version) / 8;
            int numShortBlocks = numBlocks - rawCodewords % numBlocks;
            int shortBlockLength = rawCodewords / numBlocks;

            byte[] divisor = ReedSolomon.Generator(eccLength);
            List<byte[]> blocks = new List<byte[]>();
            for (int i = 0, k = 0; i < numBlocks; i++)
            {
                // Short blocks come first; the long ones hold one more data codeword.
                int dataLength = shortBlockLength - eccLength + (i < numShortBlocks ? 0 : 1);
                byte[] block = new byte[shortBlockLength + 1];
                Array.Copy(data, k, block, 0, dataLength);
                k += dataLength;
                byte[] ecc = ReedSolomon.Remainder(data, k - dataLength, dataLength, divisor);
                // Short blocks leave one unused slot before their error correction codewords.
                Array.Copy(ecc, 0, block, shortBlockLength + 1 - eccLength, eccLength);
                blocks.Add(block);
            }

            byte[] result = new byte[rawCodewords];
            int n = 0;
            for (int i = 0; i <= shortBlockLength; i++)
            {
                for (int j = 0; j < blocks.Count; j++)
                {
                    if (i != shortBlockLength - eccLength || j >= numShortBlocks)
                    {
                        result[n++] = blocks[j][i];
                    }
                }
            }
            return result;
        }

        #endregion

        #region module placement

        private void Build(int version, int level, byte[] codewords)
        {
            _size = version * 4 + 17;
            _modules = new bool[_size, _size];
            _isFunction = new bool[_size, _size];

            DrawFunctionPatterns(version);
            DrawCodewords(codewords);

            int mask = (int)Mask;
            if (mask < 0)
            {
                // Automatic mask: the pattern with the lowest penalty score.
                int best = int.MaxValue;
                for (int m = 0; m < 8; m++)
                {
                    ApplyMask(m);
                    DrawFormatBits(level, m);
                    int penalty = PenaltyScore();
                    if (penalty < best)
                    {
                        best = penalty;
                        mask = m;
                    }
                    // The mask is its own inverse.
                    ApplyMask(m);
                }
            }
            ApplyMask(mask);
            DrawFormatBits(level, mask);
            SymbolVersion = version;
            SymbolMask = mask;
            _isFunction = null;
        }

        private void SetFunction(int x, int y, bool dark)
        {
            _modules[y, x] = dark;
            _isFunction[y, x] = true;
        }

        private void DrawFunctionPatterns(int version)
        {
            // Timing patterns.
            for (int i = 0; i < _size; i++)
            {
                SetFunction(6, i, i % 2 == 0);
                SetFunction(i, 6, i % 2 == 0);
            }

            // Finder patterns with their separators.
            DrawFinderPattern(3, 3);
            DrawFinderPattern(_size - 4, 3);
            DrawFinderPattern(3, _size - 4);

            // Alignment patterns, except where they would overlap the finders.
            int[] positions = AlignmentPositions(version);
            int count = positions.Length;
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    if (!(i == 0 && j == 0 || i == 0 && j == count - 1 || i == count - 1 && j == 0))
                    {
                        DrawAlignmentPattern(positions[i], positions[j]);
                    }
                }
            }

            // Reserves the format areas (filled after masking) and draws the version information.
            DrawFormatBits(0, 0);
            DrawVersion(version);
        }

        private void DrawFinderPattern(int x, int y)
        {
            for (int dy = -4; dy <= 4; dy++)
            {
                for (int dx = -4; dx <= 4; dx++)
                {
                    int dist = Math.Max(Math.Abs(dx), Math.Abs(dy));
                    int xx = x + dx;
                    int yy = y + dy;
                    if (xx >= 0 && xx < _size && yy >= 0 && yy < _size)
                    {
                        SetFunction(xx, yy, dist != 2 && dist != 4);
                    }
                }
            }
        }

        private void DrawAlignmentPattern(int x, int y)
        {
            for (int dy = -2; dy <= 2; dy++)
            {
                for (int dx = -2; dx <= 2; dx++)
                {
                    SetFunction(x + dx, y + dy, Math.Max(Math.Abs(dx), Math.Abs(dy)) != 1);
                }
            }
        }

        private static int[] AlignmentPositions(int version)
        {
            if (version == 1)
            {
                return new int[0];
            }
            int numAlign = version / 7 + 2;
            int step = (version * 8 + numAlign * 3 + 5) / (numAlign * 4 - 4) * 2;
            int[] result = new int[numAlign];
            result[0] = 6;
            for (int i = numAlign - 1, pos = version * 4 + 10; i >= 1; i--, pos -= step)
            {
                result[i] = pos;
            }
            return result;
        }

        private void DrawFormatBits(int level, int mask)
        {
            // Level indicators: L = 01, M = 00, Q = 11, H = 10.
            int levelBits = new[] { 1, 0, 3, 2 }[level];
            int data = levelBits << 3 | mask;
            int rem = data;
            for (int i = 0; i < 10; i++)
            {
                rem = (rem << 1) ^ ((rem >> 9) * 0x537);
            }
            int bits = (data << 10 | rem) ^ 0x5412;

            for (int i = 0; i <= 5; i++)
            {
                SetFunction(8, i, GetBit(bits, i));
            }
            SetFunction(8, 7, GetBit(bits, 6));
            SetFunction(8, 8, GetBit(bits, 7));
            SetFunction(7, 8, GetBit(bits, 8));
            for (int i = 9; i < 15; i++)
            {
                SetFunction(14 - i, 8, GetBit(bits, i));
            }

            for (int i = 0; i < 8; i++)
            {
                SetFunction(_size - 1 - i, 8, GetBit(bits, i));
            }
            for (int i = 8; i < 15; i++)
            {
                SetFunction(8, _size - 15 + i, GetBit(bits, i));
            }
            // The dark module.
            SetFunction(8, _size - 8, true);
        }

        private void DrawVersion(int version)
        {
            if (version < 7)
            {
                return;
            }
            int rem = version;
            for (int i = 0; i < 12; i++)
            {
                rem = (rem << 1) ^ ((rem >> 11) * 0x1F25);
            }
            int bits = version << 12 | rem;
            for (int i = 0; i < 18; i++)
            {
                bool bit = GetBit(bits, i);
                int a = _size - 11 + i % 3;
                int b = i / 3;
                SetFunction(a, b, bit);
                SetFunction(b, a, bit);
            }
        }

        private void DrawCodewords(byte[] codewords)
        {
            int i = 0;
            // Two-module columns from the right, up and down in turn, skipping the timing column.
            for (int right = _size - 1; right >= 1; right -= 2)
            {
                if (right == 6)
                {
                    right = 5;
                }
                for (int vert = 0; vert < _size; vert++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int x = right - j;
                        bool upward = ((right + 1) & 2) == 0;
                        int y = upward ? _size - 1 - vert : vert;
                        if (!_isFunction[y, x] && i < codewords.Length * 8)
                        {
                            _modules[y, x] = GetBit(codewords[i >> 3], 7 - (i & 7));
                            i++;
                        }
                    }
                }
            }
        }

        private void ApplyMask(int mask)
        {
            for (int y = 0; y < _size; y++)
            {
                for (int x = 0; x < _size; x++)
                {
                    bool invert;
                    switch (mask)
                    {
                        case 0: invert = (x + y) % 2 == 0; break;
                        case 1: invert = y % 2 == 0; break;
                        case 2: invert = x % 3 == 0; break;
                        case 3: invert = (x + y) % 3 == 0; break;
                        case 4: invert = (x / 3 + y / 2) % 2 == 0; break;
                        case 5: invert = x * y % 2 + x * y % 3 == 0; break;
                        case 6: invert = (x * y % 2 + x * y % 3) % 2 == 0; break;
                        default: invert = ((x + y) % 2 + x * y % 3) % 2 == 0; break;
                    }
                    if (invert && !_isFunction[y, x])
                    {
                        _modules[y, x] = !_modules[y, x];
                    }
                }
            }
        }

        /// <summary>
        /// The four penalty rules of the mask evaluation.
        /// </summary>
        private int PenaltyScore()
        {
            int result = 0;
            for (int pass = 0; pass < 2; pass++)
            {
                bool rows = pass == 0;
                for (int a = 0; a < _size; a++)
                {
                    // Rule 1: runs of five or more modules of one colour.
                    int run = 0;
                    bool color = false;
                    for (int b = 0; b < _size; b++)
                    {
                        bool dark = rows ? _modules[a, b] : _modules[b, a];
                        if (b > 0 && dark == color)
                        {
                            run++;
                        }
                        else
                        {
                            if (run >= 5)
                            {
                                result += 3 + run - 5;
                            }
                            color = dark;
                            run = 1;
                        }
                    }
                    if (run >= 5)
                    {
                        result += 3 + run - 5;
                    }

                    // Rule 3: 1:1:3:1:1 finder-like pattern with four light modules on one side.
                    for (int b = -4; b < _size; b++)
                    {
                        if (Matches(a, b, rows, FinderLikeBefore) || Matches(a, b, rows, FinderLikeAfter))
                        {
                            result += 40;
                        }
                    }
                }
            }

            // Rule 2: 2 x 2 blocks of one colour.
            for (int y = 0; y < _size - 1; y++)
            {
                for (int x = 0; x < _size - 1; x++)
                {
                    bool c = _modules[y, x];
                    if (c == _modules[y, x + 1] && c == _modules[y + 1, x] && c == _modules[y + 1, x + 1])
                    {
                        result += 3;
                    }
                }
            }

            // Rule 4: 10 points for each 5% the dark share is away from half.
            int darkCount = 0;
            foreach (bool dark in _modules)
            {
                if (dark)
                {
                    darkCount++;
                }
            }
            int total = _size * _size;
            int k = (Math.Abs(darkCount * 20 - total * 10) + total - 1) / total - 1;
            result += Math.Max(0, k) * 10;
            return result;
        }

        private static readonly bool[] FinderLikeBefore = { false, false, false, false, true, false, true, true, true, false, true };
        private static readonly bool[] FinderLikeAfter = { true, false, true, true, true, false, true, false, false, false, false };

        private bool Matches(int line, int start, bool rows, bool[] pattern)
        {
            // The light side may lie in the quiet zone; the dark modules must be inside.
            for (int i = 0; i < pattern.Length; i++)
            {
                int p = start + i;
                bool dark = p >= 0 && p < _size && (rows ? _modules[line, p] : _modules[p, line]);
                if (dark != pattern[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static bool GetBit(int value, int index)
        {
            return ((value >> index) & 1) != 0;
        }

        #endregion

        /// <summary>
        /// Bits appended most significant first.
        /// </summary>
        private sealed class BitBuffer
        {
            private readonly List<bool> _bits = new List<bool>();

            public int Length
            {
                get { return _bits.Count; }
            }

            public void Append(int value, int length)
            {
                for (int i = length - 1; i >= 0; i--)
                {
                    _bits.Add(((value >> i) & 1) != 0);
                }
            }

            public byte[] ToBytes()
            {
                byte[] result = new byte[_bits.Count / 8];
                for (int i = 0; i < result.Length * 8; i++)
                {
                    if (_bits[i])
                    {
                        result[i >> 3] |= (byte)(0x80 >> (i & 7));
                    }
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Reed-Solomon error correction over GF(256) with the field polynomial 0x11D and generator
    /// roots α^0 .. α^(n-1), as QR Code uses it.
    /// </summary>
    internal static class ReedSolomon
    {
        public static byte[] Generator(int degree)
        {
            byte[] result = new byte[degree];
            result[degree - 1] = 1;
            int root = 1;
            for (int i = 0; i < degree; i++)
            {
                for (int j = 0; j < result.Length; j++)
                {
                    result[j] = Multiply(result[j], root);
                    if (j + 1 < result.Length)
                    {
                        result[j] ^= result[j + 1];
                    }
                }
                root = Multiply(root, 0x02);
            }
            return result;
        }

        public static byte[] Remainder(byte[] data, int offset, int length, byte[] divisor)
        {
            byte[] result = new byte[divisor.Length];
            for (int i = offset; i < offset + length; i++)
            {
                int factor = data[i] ^ result[0];
                Array.Copy(result, 1, result, 0, result.Length - 1);
                result[result.Length - 1] = 0;
                for (int j = 0; j < result.Length; j++)
                {
                    result[j] ^= Multiply(divisor[j], factor);
                }
            }
            return result;
        }

        public static byte Multiply(int x, int y)
        {
            int z = 0;
            for (int i = 7; i >= 0; i--)
            {
                z = (z << 1) ^ ((z >> 7) * 0x11D);
                z ^= ((y >> i) & 1) * x;
            }
            return (byte)z;
        }
    }
}
