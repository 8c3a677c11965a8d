using System;
using System.Collections.Generic;
using System.Text;
using ZXing.Common.ReedSolomon;

namespace C1.BarCode
{
    /// <summary>
    /// MaxiCode encoder (ISO/IEC 16023): the value becomes 144 six-bit codewords (a primary message
    /// of 10 data and 10 error correction codewords, a secondary message of 84 data and 40 error
    /// correction codewords, or 68 and 56 in mode 5), placed on the 33 rows of hexagonal modules
    /// around the central finder. Rows alternate 30 and 29 modules; the odd rows sit half a module
    /// to the right. It uses no WPF type; InnerMaxiCode draws the modules and the finder.
    /// </summary>
    internal class InnerMaxiCodeCore
    {
        public const int Rows = 33;
        public const int Columns = 30;

        private const int PrimaryDataCodewords = 10;
        private const int PrimaryCodewords = 20;
        private const int SymbolCodewords = 144;

        #region code sets (ISO/IEC 16023 table 3)

        // Function characters of the code sets (no Latin-1 character takes these values).
        private const char Eci = '\uFFFA';
        private const char Ns = '\uFFFB';
        private const char Pad = '\uFFFC';
        private const char Function = '\uFFFD';

        private const int PadCode = 33;
        private const int NsCode = 31;
        private const int ShiftOtherCode = 59;
        private const int LatchOtherCode = 63;

        /// <summary>
        /// Characters of code sets A to E by their values; function values (shifts, latches, lock)
        /// are marked Function.
        /// </summary>
        private static readonly string[] CodeSets =
        {
            "\rABCDEFGHIJKLMNOPQRSTUVWXYZ" + Eci + "\u001C\u001D\u001E" + Ns + " " + Pad +
                "\"#$%&'()*+,-./0123456789:" + Function + Function + Function + Function + Function,
            "`abcdefghijklmnopqrstuvwxyz" + Eci + "\u001C\u001D\u001E" + Ns + "{" + Pad +
                "}~\u007F;<=>?[\\]^_ ,./:@!|" + Pad + Function + Function + Pad + Function + Function + Function + Function + Function,
            "\u00C0\u00C1\u00C2\u00C3\u00C4\u00C5\u00C6\u00C7\u00C8\u00C9\u00CA\u00CB\u00CC\u00CD\u00CE\u00CF\u00D0\u00D1\u00D2\u00D3\u00D4\u00D5\u00D6\u00D7\u00D8\u00D9\u00DA" +
                Eci + "\u001C\u001D\u001E" + Ns +
                "\u00DB\u00DC\u00DD\u00DE\u00DF\u00AA\u00AC\u00B1\u00B2\u00B3\u00B5\u00B9\u00BA\u00BC\u00BD\u00BE\u0080\u0081\u0082\u0083\u0084\u0085\u0086\u0087\u0088\u0089" +
                Function + " " + Function + Function + Function + Function,
            "\u00E0\u00E1\u00E2\u00E3\u00E4\u00E5\u00E6\u00E7\u00E8\u00E9\u00EA\u00EB\u00EC\u00ED\u00EE\u00EF\u00F0\u00F1\u00F2\u00F3\u00F4\u00F5\u00F6\u00F7\u00F8\u00F9\u00FA" +
                Eci + "\u001C\u001D\u001E" + Ns +
                "\u00FB\u00FC\u00FD\u00FE\u00FF\u00A1\u00A8\u00AB\u00AF\u00B0\u00B4\u00B7\u00B8\u00BB\u00BF\u008A\u008B\u008C\u008D\u008E\u008F\u0090\u0091\u0092\u0093\u0094" +
                Function + " " + Function + Function + Function + Function,
            "\u0000\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008\u0009\u000A\u000B\u000C\u000D\u000E\u000F\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A" +
                Eci + Pad + Pad + "\u001B" + Ns +
                "\u001C\u001D\u001E\u001F\u009F\u00A0\u00A2\u00A3\u00A4\u00A5\u00A6\u00A7\u00A9\u00AD\u00AE\u00B6\u0095\u0096\u0097\u0098\u0099\u009A\u009B\u009C\u009D\u009E" +
                Function + " " + Function + Function + Function + Function,
        };

        /// <summary>
        /// Value of the shift from set A or B into sets C, D and E (index 2 to 4).
        /// </summary>
        private static readonly int[] ShiftCodes = { -1, -1, 60, 61, 62 };

        #endregion

        #region module map (ISO/IEC 16023 figure 5)

        private const int Light = -1;
        private const int Dark = -2;
        private const int None = -3;

        /// <summary>
        /// Middle of the symbol, rows 9 to 23, columns 6 to 21: the primary message and the
        /// orientation modules around the finder. "." is a module of the secondary message's band
        /// (placed with its band), "-" the finder, "D" and "L" dark and light orientation modules.
        /// </summary>
        private static readonly string[] CentreMap =
        {
            ".   .   79  78  D   D   13  12  37  36  2   L   44  43  109 108",
            ".   .   81  80  40  D   15  14  39  38  3   L   L   45  111 110",
            ".   .   83  82  41  -   -   -   -   -   5   4   47  46  113 112",
            "103 102 55  54  16  -   -   -   -   -   -   -   20  19  85  84",
            "105 104 57  56  -   -   -   -   -   -   -   -   22  21  87  86",
            "107 106 59  58  -   -   -   -   -   -   -   -   -   23  89  88",
            "48  D   30  -   -   -   -   -   -   -   -   -   -   0   53  52",
            "49  L   D   -   -   -   -   -   -   -   -   -   -   -   D   L",
            "51  50  31  -   -   -   -   -   -   -   -   -   -   1   D   42",
            "97  96  61  60  -   -   -   -   -   -   -   -   -   26  91  90",
            "99  98  63  62  -   -   -   -   -   -   -   -   28  27  93  92",
            "101 100 65  64  17  -   -   -   -   -   -   -   18  29  95  94",
            ".   .   73  72  32  -   -   -   -   -   -   10  67  66  115 114",
            ".   .   75  74  D   L   7   6   35  34  11  D   69  68  117 116",
            ".   .   77  76  D   33  9   8   25  24  L   D   71  70  119 118",
        };

        private const int CentreTop = 9;
        private const int CentreLeft = 6;

        /// <summary>
        /// Built after CentreMap, which it reads. For each module, [row, column], the number of the bit it shows (codeword * 6 + bit,
        /// the most significant bit first), or Light/Dark for an orientation module, or None for
        /// the finder's place and the missing last module of the odd rows.
        /// </summary>
        private static readonly int[,] ModuleMap = BuildModuleMap();

        private static int[,] BuildModuleMap()
        {
            int[,] map = new int[Rows, Columns];
            for (int row = 0; row < Rows; row++)
            {
                for (int column = 0; column < Columns; column++)
                {
                    map[row, column] = None;
                }
            }

            // The secondary message fills bands of three rows with blocks of two columns, one
            // codeword a block (bits 0 and 1 in its first row, right to left, and so on), left to
            // right in the even bands and right to left in the odd ones, around the middle.
            int codeword = PrimaryCodewords;
            for (int band = 0; band < Rows / 3; band++)
            {
                for (int step = 0; step < 14; step++)
                {
                    int block = band % 2 == 0 ? step : 13 - step;
                    if (InCentre(band * 3, block * 2))
                    {
                        continue;
                    }
                    for (int bit = 0; bit < 6; bit++)
                    {
                        map[band * 3 + bit / 2, block * 2 + 1 - bit % 2] = codeword * 6 + bit;
                    }
                    codeword++;
                }
            }

            // The last eight codewords run down the two right-hand columns, under two dark
            // orientation modules: the odd rows have one module there, the even rows two.
            map[0, 28] = map[0, 29] = Dark;
            int next = codeword * 6;
            for (int row = 1; row < Rows; row++)
            {
                if (row % 2 == 0)
                {
                    map[row, 29] = next++;
                }
                map[row, 28] = next++;
            }

            for (int i = 0; i < CentreMap.Length; i++)
            {
                string[] cells = CentreMap[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < cells.Length; j++)
                {
                    int value;
                    switch (cells[j])
                    {
                        case ".":
                            continue;
                        case "-":
                            value = None;
                            break;
                        case "D":
                            value = Dark;
                            break;
                        case "L":
                            value = Light;
                            break;
                        default:
                            value = int.Parse(cells[j]);
                            break;
                    }
                    map[CentreTop + i, CentreLeft + j] = value;
                }
            }
            return map;
        }

        /// <summary>
        /// Whether the block of the band starting at this row and column lies in the middle of
        /// the symbol (columns 8 to 21 of rows 9 to 11 and 21 to 23, columns 6 to 21 between).
        /// </summary>
        private static bool InCentre(int row, int column)
        {
            if (row == 9 || row == 21)
            {
                return column >= 8 && column <= 21;
            }
            return row >= 12 && row <= 18 && column >= 6 && column <= 21;
        }

        #endregion

        #region settings

        public MaxiCodeMode Mode = MaxiCodeMode.Mode4;
        public Encoding Encoding = Encoding.UTF8;
        public string Value;

        #endregion

        private int[] _codewords;

        /// <summary>
        /// The 144 codewords of the last encoded symbol in symbol order: primary data, primary
        /// error correction, secondary data, then the secondary error correction of the even and
        /// odd codewords, interleaved.
        /// </summary>
        public int[] Codewords
        {
            get { return _codewords; }
        }

        /// <summary>
        /// Encodes Value with Encoding.
        /// </summary>
        public void CodeConv()
        {
            CodeConv(Encoding.GetBytes(Value ?? string.Empty));
        }

        /// <summary>
        /// Encodes the given bytes (each taken as the ISO-8859-1 character of its value).
        /// </summary>
        public void CodeConv(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            char[] text = new char[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                text[i] = (char)data[i];
            }

            int[] primary = new int[PrimaryDataCodewords];
            List<int> message;
            int secondaryData = Mode == MaxiCodeMode.Mode5 ? 68 : 84;
            int capacity;
            switch (Mode)
            {
                case MaxiCodeMode.Mode2:
                case MaxiCodeMode.Mode3:
                    // The primary message holds the carrier's fields; all the text goes to the
                    // secondary message.
                    string secondary = EncodeCarrierMessage(new string(text), primary);
                    message = EncodeText(secondary);
                    capacity = secondaryData;
                    break;
                case MaxiCodeMode.Mode4:
                case MaxiCodeMode.Mode5:
                case MaxiCodeMode.Mode6:
                    // The mode, then the first nine codewords of the text in the primary message.
                    message = EncodeText(new string(text));
                    capacity = PrimaryDataCodewords - 1 + secondaryData;
                    break;
                default:
                    throw new BarCodeException(BarCodeException.EnumErrorCode.ParameterError);
            }
            if (message.Count > capacity)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }
            while (message.Count < capacity)
            {
                message.Add(PadCode);
            }

            int[] codewords = new int[SymbolCodewords];
            int start = 0;
            if (Mode != MaxiCodeMode.Mode2 && Mode != MaxiCodeMode.Mode3)
            {
                primary[0] = (int)Mode;
                for (int i = 1; i < PrimaryDataCodewords; i++)
                {
                    primary[i] = message[i - 1];
                }
                start = PrimaryDataCodewords - 1;
            }
            for (int i = 0; i < PrimaryDataCodewords; i++)
            {
                codewords[i] = primary[i];
            }
            AppendErrorCorrection(codewords, 0, PrimaryDataCodewords, PrimaryCodewords - PrimaryDataCodewords, 1);
            for (int i = 0; i < secondaryData; i++)
            {
                codewords[PrimaryCodewords + i] = message[start + i];
            }
            // The even and the odd codewords of the secondary message each get their own error
            // correction, which interleaves in the same way after the data.
            int secondaryCorrection = (SymbolCodewords - PrimaryCodewords - secondaryData) / 2;
            AppendErrorCorrection(codewords, PrimaryCodewords, secondaryData / 2, secondaryCorrection, 2);
            AppendErrorCorrection(codewords, PrimaryCodewords + 1, secondaryData / 2, secondaryCorrection, 2);
            _codewords = codewords;
        }

        /// <summary>
        /// Reed-Solomon error correction over GF(64) (x^6 + x + 1) of the data codewords taken
        /// every step-th from start; the correction codewords follow them at the same step.
        /// </summary>
        private static void AppendErrorCorrection(int[] codewords, int start, int dataCount, int correctionCount, int step)
        {
            int[] block = new int[dataCount + correctionCount];
            for (int i = 0; i < dataCount; i++)
            {
                block[i] = codewords[start + i * step];
            }
            new ReedSolomonEncoder(ZXing.Common.ReedSolomon.GenericGF.MAXICODE_FIELD_64).encode(block, correctionCount);
            for (int i = dataCount; i < block.Length; i++)
            {
                codewords[start + i * step] = block[i];
            }
        }

        /// <summary>
        /// Reads the structured carrier message of modes 2 and 3 from the text: the postal code,
        /// the country code and the class of service, each ended by GS, optionally after the
        /// "[)&gt;" RS "01" GS "yy" header of ANSI MH10.8.3. Puts them into the primary message and
        /// returns the text of the secondary message (the header, then what follows the fields).
        /// </summary>
        private string EncodeCarrierMessage(string text, int[] primary)
        {
            const string header = "[)>\u001E01\u001D";
            string prefix = string.Empty;
            if (text.StartsWith(header, StringComparison.Ordinal) && text.Length >= header.Length + 2)
            {
                prefix = text.Substring(0, header.Length + 2);
                text = text.Substring(header.Length + 2);
            }
            string[] fields = text.Split(new[] { '\u001D' }, 4);
            if (fields.Length < 3)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
            }
            int country = ParseNumber(fields[1], 3);
            int service = ParseNumber(fields[2], 3);

            // 60 bits, the lowest first: mode (4), postal code (30 in mode 2 with its length in
            // the next 6; 36 in mode 3), country (10), class of service (10).
            long bits = (long)Mode;
            string postalCode = fields[0];
            if (Mode == MaxiCodeMode.Mode2)
            {
                bits |= (long)ParseNumber(postalCode, 9) << 4;
                bits |= (long)postalCode.Length << 34;
            }
            else
            {
                // Up to six characters of code set A, padded with spaces.
                if (postalCode.Length > 6)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }
                postalCode = postalCode.PadRight(6);
                long code = 0;
                for (int i = 0; i < 6; i++)
                {
                    int value = CodeSets[0].IndexOf(postalCode[i]);
                    if (value < 0)
                    {
                        throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                    }
                    code = (code << 6) | (long)value;
                }
                bits |= code << 4;
            }
            bits |= (long)country << 40;
            bits |= (long)service << 50;
            for (int i = 0; i < PrimaryDataCodewords; i++)
            {
                primary[i] = (int)((bits >> (6 * i)) & 0x3F);
            }
            return prefix + (fields.Length > 3 ? fields[3] : string.Empty);
        }

        private static int ParseNumber(string digits, int maxLength)
        {
            if (digits.Length == 0 || digits.Length > maxLength)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
            }
            int value = 0;
            foreach (char c in digits)
            {
                if (c < '0' || c > '9')
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }
                value = value * 10 + (c - '0');
            }
            return value;
        }

        /// <summary>
        /// Codewords of the text, starting in code set A: runs of nine digits go by numeric
        /// shift, a character of set A or B latches into its set when the next one is also there
        /// (else shifts), a character of sets C to E shifts for itself.
        /// </summary>
        private static List<int> EncodeText(string text)
        {
            List<int> codewords = new List<int>();
            int current = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (IsNineDigits(text, i))
                {
                    int number = int.Parse(text.Substring(i, 9));
                    codewords.Add(NsCode);
                    for (int shift = 24; shift >= 0; shift -= 6)
                    {
                        codewords.Add((number >> shift) & 0x3F);
                    }
                    i += 8;
                    continue;
                }
                char c = text[i];
                int value = IndexIn(current, c);
                if (value >= 0)
                {
                    codewords.Add(value);
                    continue;
                }
                int set = FindSet(c);
                if (set < 0)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }
                if (set <= 1)
                {
                    // Between sets A and B.
                    if (i + 1 < text.Length && IndexIn(set, text[i + 1]) >= 0 && IndexIn(current, text[i + 1]) < 0)
                    {
                        codewords.Add(LatchOtherCode);
                        current = set;
                    }
                    else
                    {
                        codewords.Add(ShiftOtherCode);
                    }
                }
                else
                {
                    codewords.Add(ShiftCodes[set]);
                }
                codewords.Add(IndexIn(set, c));
            }
            return codewords;
        }

        private static bool IsNineDigits(string text, int start)
        {
            if (start + 9 > text.Length)
            {
                return false;
            }
            for (int i = start; i < start + 9; i++)
            {
                if (text[i] < '0' || text[i] > '9')
                {
                    return false;
                }
            }
            return true;
        }

        private static int IndexIn(int set, char c)
        {
            return CodeSets[set].IndexOf(c);
        }

        private static int FindSet(char c)
        {
            for (int set = 0; set < CodeSets.Length; set++)
            {
                if (IndexIn(set, c) >= 0)
                {
                    return set;
                }
            }
            return -1;
        }

        /// <summary>
        /// The modules of the symbol, [row, column], true where dark. The finder in the middle is
        /// not among them.
        /// </summary>
        public bool[,] DrawBar()
        {
            bool[,] modules = new bool[Rows, Columns];
            for (int row = 0; row < Rows; row++)
            {
                for (int column = 0; column < Columns; column++)
                {
                    int bit = ModuleMap[row, column];
                    if (bit >= 0)
                    {
                        modules[row, column] = ((_codewords[bit / 6] >> (5 - bit % 6)) & 1) != 0;
                    }
                    else
                    {
                        modules[row, column] = bit == Dark;
                    }
                }
            }
            return modules;
        }
    }
}
