using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using C1.BarCode;
using ZXing.Common.ReedSolomon;
using zxing.microqrcode.common;

namespace com.google.zxing.microqrcode
{
    /// <summary>
    /// Micro QR Code encoder (ISO/IEC 18004, versions M1 to M4): one mode (numeric, alphanumeric,
    /// byte or kanji) for the whole text, Reed-Solomon error correction, module placement, the four
    /// Micro QR masks and the format information. The hints choose the version, error correction
    /// level, character set and mask; left out, the smallest symbol and the best mask are taken.
    /// </summary>
    internal class MicroQRCodeWriter
    {
        private const string AlphanumericChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

        private const int ModeNumeric = 0;
        private const int ModeAlphanumeric = 1;
        private const int ModeByte = 2;
        private const int ModeKanji = 3;

        /// <summary>
        /// The symbols by their number in the format information: version, error correction level,
        /// data bits, error correction codewords.
        /// </summary>
        private static readonly int[][] Symbols =
        {
            new[] { 1, (int)MicroQRCodeErrorLevel.None, 20, 2 },
            new[] { 2, (int)MicroQRCodeErrorLevel.L, 40, 5 },
            new[] { 2, (int)MicroQRCodeErrorLevel.M, 32, 6 },
            new[] { 3, (int)MicroQRCodeErrorLevel.L, 84, 6 },
            new[] { 3, (int)MicroQRCodeErrorLevel.M, 68, 8 },
            new[] { 4, (int)MicroQRCodeErrorLevel.L, 128, 8 },
            new[] { 4, (int)MicroQRCodeErrorLevel.M, 112, 10 },
            new[] { 4, (int)MicroQRCodeErrorLevel.Q, 80, 14 },
        };

        /// <summary>
        /// Character count bits by mode (numeric, alphanumeric, byte, kanji) and version (M1 to
        /// M4); 0 where the version lacks the mode.
        /// </summary>
        private static readonly int[,] CountBits =
        {
            { 3, 4, 5, 6 },
            { 0, 3, 4, 5 },
            { 0, 0, 4, 5 },
            { 0, 0, 3, 4 },
        };

        public ByteMatrix encode(string contents, Hashtable hints)
        {
            if (string.IsNullOrEmpty(contents))
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            MicroQRVersion version = MicroQRVersion.Auto;
            MicroQRCodeErrorLevel level = MicroQRCodeErrorLevel.L;
            MicroQRCodeMask mask = MicroQRCodeMask.Auto;
            Encoding encoding = Encoding.GetEncoding(28591);
            if (hints != null)
            {
                if (hints[EncodeHintType.MICROQRCODE_VERSION] != null)
                {
                    version = (MicroQRVersion)hints[EncodeHintType.MICROQRCODE_VERSION];
                }
                if (hints[EncodeHintType.ERROR_CORRECTION] != null)
                {
                    level = (MicroQRCodeErrorLevel)hints[EncodeHintType.ERROR_CORRECTION];
                }
                if (hints[EncodeHintType.MASK] != null)
                {
                    mask = (MicroQRCodeMask)hints[EncodeHintType.MASK];
                }
                if (hints[EncodeHintType.CHARACTER_SET] != null)
                {
                    encoding = Encoding.GetEncoding((string)hints[EncodeHintType.CHARACTER_SET]);
                }
            }

            byte[] bytes;
            int mode = ChooseMode(contents, encoding, out bytes);
            int count = mode == ModeKanji ? bytes.Length / 2 : mode == ModeByte ? bytes.Length : contents.Length;
            int symbol = ChooseSymbol(mode, count, DataBits(mode, count), version, level);

            int dataBits = Symbols[symbol][2];
            int v = Symbols[symbol][0];
            List<bool> bits = new List<bool>();
            // Mode indicator: none in M1, then 1, 2 and 3 bits.
            Append(bits, mode, v - 1);
            Append(bits, count, CountBits[mode, v - 1]);
            AppendData(bits, mode, contents, bytes);
            // Terminator (3, 5, 7 or 9 zeros, as far as there is room), zeros to a codeword
            // boundary, then the pad codewords; M1 and M3 end on a 4-bit codeword.
            Append(bits, 0, Math.Min(2 * v + 1, dataBits - bits.Count));
            int shortCodeword = dataBits % 8;
            while (bits.Count < dataBits && (bits.Count % 8 != 0 || dataBits - bits.Count == shortCodeword))
            {
                bits.Add(false);
            }
            for (int pad = 0; dataBits - bits.Count >= 8; pad++)
            {
                Append(bits, pad % 2 == 0 ? 0xEC : 0x11, 8);
            }
            Append(bits, 0, dataBits - bits.Count);

            int dataCodewords = (dataBits + 7) / 8;
            int[] codewords = new int[dataCodewords + Symbols[symbol][3]];
            for (int i = 0; i < dataBits; i++)
            {
                if (bits[i])
                {
                    codewords[i / 8] |= 0x80 >> (i % 8);
                }
            }
            new ReedSolomonEncoder(ZXing.Common.ReedSolomon.GenericGF.QR_CODE_FIELD_256).encode(codewords, Symbols[symbol][3]);

            // The bits to place: the data bits, then the error correction codewords.
            List<bool> stream = new List<bool>(bits);
            for (int i = dataCodewords; i < codewords.Length; i++)
            {
                Append(stream, codewords[i], 8);
            }

            int size = 2 * v + 9;
            bool[,] function;
            bool[,] modules = PlaceFunctionAndData(size, stream, out function);
            int chosen = (int)mask;
            if (mask == MicroQRCodeMask.Auto)
            {
                int best = -1;
                for (int m = 0; m < 4; m++)
                {
                    int score = Score(ApplyMask(modules, function, m));
                    if (score > best)
                    {
                        best = score;
                        chosen = m;
                    }
                }
            }
            bool[,] result = ApplyMask(modules, function, chosen);
            PlaceFormatInformation(result, symbol, chosen);

            ByteMatrix matrix = new ByteMatrix(size, size);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    matrix.Array[y][x] = (sbyte)(result[y, x] ? 1 : 0);
                }
            }
            return matrix;
        }

        /// <summary>
        /// Numeric, alphanumeric, kanji (Shift_JIS text of double-byte characters only) or byte.
        /// </summary>
        private static int ChooseMode(string contents, Encoding encoding, out byte[] bytes)
        {
            bytes = encoding.GetBytes(contents);
            bool numeric = true;
            bool alphanumeric = true;
            foreach (char c in contents)
            {
                numeric &= c >= '0' && c <= '9';
                alphanumeric &= AlphanumericChars.IndexOf(c) >= 0;
            }
            if (numeric)
            {
                return ModeNumeric;
            }
            if (alphanumeric)
            {
                return ModeAlphanumeric;
            }
            if (encoding.CodePage == 932 && bytes.Length == contents.Length * 2)
            {
                bool kanji = true;
                for (int i = 0; i < bytes.Length; i += 2)
                {
                    int code = (bytes[i] << 8) | bytes[i + 1];
                    kanji &= (code >= 0x8140 && code <= 0x9FFC) || (code >= 0xE040 && code <= 0xEBBF);
                }
                if (kanji)
                {
                    return ModeKanji;
                }
            }
            return ModeByte;
        }

        private static int DataBits(int mode, int count)
        {
            switch (mode)
            {
                case ModeNumeric:
                    return count / 3 * 10 + (count % 3 == 2 ? 7 : count % 3 == 1 ? 4 : 0);
                case ModeAlphanumeric:
                    return count / 2 * 11 + count % 2 * 6;
                case ModeKanji:
                    return count * 13;
                default:
                    return count * 8;
            }
        }

        /// <summary>
        /// The smallest symbol of the version and level asked (M1 has error detection only and
        /// goes with level None or version M1) that has the mode and room for the data.
        /// </summary>
        private static int ChooseSymbol(int mode, int count, int bits, MicroQRVersion version, MicroQRCodeErrorLevel level)
        {
            bool versionFits = false;
            for (int symbol = 0; symbol < Symbols.Length; symbol++)
            {
                int v = Symbols[symbol][0];
                if (version != MicroQRVersion.Auto && (int)version != v)
                {
                    continue;
                }
                bool levelFits = v == 1
                    ? level == MicroQRCodeErrorLevel.None || version == MicroQRVersion.M1
                    : (int)level == Symbols[symbol][1];
                int countBits = CountBits[mode, v - 1];
                if (!levelFits || countBits == 0)
                {
                    continue;
                }
                versionFits = true;
                if (count < 1 << countBits && (v - 1) + countBits + bits <= Symbols[symbol][2])
                {
                    return symbol;
                }
            }
            throw new BarCodeException(versionFits ? BarCodeException.EnumErrorCode.TooBigValue : BarCodeException.EnumErrorCode.ParameterError);
        }

        private static void AppendData(List<bool> bits, int mode, string contents, byte[] bytes)
        {
            switch (mode)
            {
                case ModeNumeric:
                    for (int i = 0; i < contents.Length; i += 3)
                    {
                        int length = Math.Min(3, contents.Length - i);
                        Append(bits, int.Parse(contents.Substring(i, length)), length * 3 + 1);
                    }
                    break;
                case ModeAlphanumeric:
                    for (int i = 0; i < contents.Length; i += 2)
                    {
                        int first = AlphanumericChars.IndexOf(contents[i]);
                        if (i + 1 < contents.Length)
                        {
                            Append(bits, first * 45 + AlphanumericChars.IndexOf(contents[i + 1]), 11);
                        }
                        else
                        {
                            Append(bits, first, 6);
                        }
                    }
                    break;
                case ModeKanji:
                    for (int i = 0; i < bytes.Length; i += 2)
                    {
                        int code = ((bytes[i] << 8) | bytes[i + 1]) - (bytes[i] < 0xE0 ? 0x8140 : 0xC140);
                        Append(bits, (code >> 8) * 0xC0 + (code & 0xFF), 13);
                    }
                    break;
                default:
                    foreach (byte b in bytes)
                    {
                        Append(bits, b, 8);
                    }
                    break;
            }
        }

        private static void Append(List<bool> bits, int value, int length)
        {
            for (int i = length - 1; i >= 0; i--)
            {
                bits.Add(((value >> i) & 1) != 0);
            }
        }

        /// <summary>
        /// Finder pattern with its separator, the timing patterns along the top row and left
        /// column, the reserved format information, and the bits placed in two-module columns from
        /// the bottom right, up and down in turn.
        /// </summary>
        private static bool[,] PlaceFunctionAndData(int size, List<bool> stream, out bool[,] function)
        {
            bool[,] modules = new bool[size, size];
            function = new bool[size, size];
            for (int y = 0; y <= 7; y++)
            {
                for (int x = 0; x <= 7; x++)
                {
                    function[y, x] = true;
                    int ring = Math.Max(Math.Abs(y - 3), Math.Abs(x - 3));
                    modules[y, x] = ring != 2 && ring <= 3;
                }
            }
            for (int i = 8; i < size; i++)
            {
                function[0, i] = function[i, 0] = true;
                modules[0, i] = modules[i, 0] = i % 2 == 0;
            }
            for (int i = 1; i <= 8; i++)
            {
                function[8, i] = function[i, 8] = true;
            }

            int next = 0;
            bool upward = true;
            for (int right = size - 1; right >= 1; right -= 2)
            {
                for (int step = 0; step < size; step++)
                {
                    int y = upward ? size - 1 - step : step;
                    for (int x = right; x >= right - 1; x--)
                    {
                        if (!function[y, x] && next < stream.Count)
                        {
                            modules[y, x] = stream[next++];
                        }
                    }
                }
                upward = !upward;
            }
            return modules;
        }

        private static bool[,] ApplyMask(bool[,] modules, bool[,] function, int mask)
        {
            int size = modules.GetLength(0);
            bool[,] masked = (bool[,])modules.Clone();
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    if (function[i, j])
                    {
                        continue;
                    }
                    bool flip;
                    switch (mask)
                    {
                        case 0:
                            flip = i % 2 == 0;
                            break;
                        case 1:
                            flip = (i / 2 + j / 3) % 2 == 0;
                            break;
                        case 2:
                            flip = (i * j % 2 + i * j % 3) % 2 == 0;
                            break;
                        default:
                            flip = ((i + j) % 2 + i * j % 3) % 2 == 0;
                            break;
                    }
                    masked[i, j] ^= flip;
                }
            }
            return masked;
        }

        /// <summary>
        /// Dark modules along the right and the bottom edge (timing left out): the lesser sum
        /// times 16 plus the greater; the highest score wins.
        /// </summary>
        private static int Score(bool[,] modules)
        {
            int size = modules.GetLength(0);
            int right = 0;
            int bottom = 0;
            for (int i = 1; i < size; i++)
            {
                right += modules[i, size - 1] ? 1 : 0;
                bottom += modules[size - 1, i] ? 1 : 0;
            }
            return Math.Min(right, bottom) * 16 + Math.Max(right, bottom);
        }

        /// <summary>
        /// Symbol number (3 bits) and mask (2 bits) with their BCH (15,5) bits, masked with
        /// 100010001000101: the first along row 8 from column 1, the rest up column 8.
        /// </summary>
        private static void PlaceFormatInformation(bool[,] modules, int symbol, int mask)
        {
            int data = (symbol << 2) | mask;
            int remainder = data << 10;
            for (int bit = 14; bit >= 10; bit--)
            {
                if ((remainder & (1 << bit)) != 0)
                {
                    remainder ^= 0x537 << (bit - 10);
                }
            }
            int format = ((data << 10) | remainder) ^ 0x4445;
            for (int i = 0; i < 8; i++)
            {
                modules[8, i + 1] = ((format >> (14 - i)) & 1) != 0;
            }
            for (int i = 0; i < 7; i++)
            {
                modules[7 - i, 8] = ((format >> (6 - i)) & 1) != 0;
            }
        }
    }
}
