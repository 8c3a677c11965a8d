using System;
using System.Collections.Generic;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Expanded (RSS Expanded) encoder, ISO/IEC 24724: the element string of
    /// application identifiers (FNC1, U+2000 or byte 0xF0, ends a variable-length field) is
    /// compacted by the general-purpose method into a bit string of 12-bit data characters, which
    /// follow a check character; the characters go in pairs around finder patterns. It uses no
    /// WPF type; InnerRSSExpanded draws the widths.
    /// </summary>
    internal class InnerRSSExpandedCore
    {
        /// <summary>
        /// Module height of a row (the standard's minimum, 34 modules).
        /// </summary>
        public const int RowHeight = 34;

        private const int MaxSymbolCharacters = 22;
        private const char Fnc1 = '\u2000';

        #region tables (ISO/IEC 24724, GS1 DataBar Expanded)

        private static readonly int[] GroupSum = { 0, 348, 1388, 2948, 3988 };
        private static readonly int[] EvenCombinations = { 4, 20, 52, 104, 204 };
        private static readonly int[] ModulesOdd = { 12, 10, 8, 6, 4 };
        private static readonly int[] ModulesEven = { 5, 7, 9, 11, 13 };
        private static readonly int[] WidestOdd = { 7, 5, 4, 3, 1 };
        private static readonly int[] WidestEven = { 2, 4, 5, 6, 8 };

        /// <summary>
        /// Finder patterns A to F, left to right; the pairs in odd places show them reversed.
        /// </summary>
        private static readonly int[][] FinderPatterns =
        {
            new[] { 1, 8, 4, 1, 1 },
            new[] { 3, 6, 4, 1, 1 },
            new[] { 3, 4, 6, 1, 1 },
            new[] { 3, 2, 8, 1, 1 },
            new[] { 2, 6, 5, 1, 1 },
            new[] { 2, 2, 9, 1, 1 },
        };

        /// <summary>
        /// Finder patterns (0 = A ... 5 = F) of the symbols of 2 to 11 pairs.
        /// </summary>
        private static readonly int[][] FinderSequences =
        {
            new[] { 0, 0 },
            new[] { 0, 1, 1 },
            new[] { 0, 2, 1, 3 },
            new[] { 0, 4, 1, 3, 2 },
            new[] { 0, 4, 1, 3, 3, 5 },
            new[] { 0, 4, 1, 3, 4, 5, 5 },
            new[] { 0, 0, 1, 1, 2, 2, 3, 3 },
            new[] { 0, 0, 1, 1, 2, 2, 3, 4, 4 },
            new[] { 0, 0, 1, 1, 2, 2, 3, 4, 5, 5 },
            new[] { 0, 0, 1, 1, 2, 3, 3, 4, 4, 5, 5 },
        };

        #endregion

        #region settings

        public string Value;
        /// <summary>
        /// Whether a composite component goes with the symbol (the first bit of the data).
        /// </summary>
        public bool Linkage;
        /// <summary>
        /// Rows of an Expanded Stacked symbol (1 to 11); 1 puts all the pairs on one row.
        /// </summary>
        public int RowCount = 1;

        #endregion

        private List<bool[]> _rows;
        private List<int> _rowHeights;
        private int _symbolCharacters;

        /// <summary>
        /// Symbol characters of the last encoded symbol, the check character among them.
        /// </summary>
        public int SymbolCharacters
        {
            get { return _symbolCharacters; }
        }

        /// <summary>
        /// Module height of each row of DrawBar: RowHeight for the rows of pairs, 1 for the
        /// separators between them.
        /// </summary>
        public int[] RowHeights
        {
            get { return _rowHeights.ToArray(); }
        }

        /// <summary>
        /// Encodes Value, taking U+2000 as FNC1.
        /// </summary>
        public void CodeConv()
        {
            CodeConv(InnerBarCodeBase.StringToByteArray(Value ?? string.Empty, Encoding.ASCII));
        }

        /// <summary>
        /// Encodes the given bytes (byte 0xF0 is FNC1).
        /// </summary>
        public void CodeConv(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            if (RowCount < 1 || RowCount > 11)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.RSSExpandedStackedCount);
            }
            StringBuilder text = new StringBuilder(data.Length);
            foreach (byte b in data)
            {
                text.Append(b == 0xF0 ? Fnc1 : (char)b);
            }

            // Linkage flag, encodation method "00" (general purpose), then the variable length
            // symbol field, written once the length is known.
            List<bool> bits = new List<bool>();
            bits.Add(Linkage);
            Append(bits, 0, 2);
            Append(bits, 0, 2);
            bool numeric = EncodeGeneralPurpose(text.ToString(), bits);

            int dataCharacters = Math.Max(3, (bits.Count + 11) / 12);
            _symbolCharacters = dataCharacters + 1;
            if (_symbolCharacters > MaxSymbolCharacters)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }
            // Odd count of symbol characters, more than 14 of them.
            bits[3] = _symbolCharacters % 2 == 1;
            bits[4] = _symbolCharacters > 14;

            // Padding: a latch out of numeric mode, then "00100" over and over.
            int total = dataCharacters * 12;
            if (numeric && total - bits.Count >= 4)
            {
                Append(bits, 0, 4);
            }
            while (bits.Count < total)
            {
                Append(bits, 4, Math.Min(5, total - bits.Count), 5);
            }

            int[] values = new int[_symbolCharacters];
            for (int i = 0; i < dataCharacters; i++)
            {
                int value = 0;
                for (int j = 0; j < 12; j++)
                {
                    value = (value << 1) | (bits[i * 12 + j] ? 1 : 0);
                }
                values[i + 1] = value;
            }

            int pairs = (_symbolCharacters + 1) / 2;
            int[] sequence = FinderSequences[pairs - 2];
            int[][] characters = new int[_symbolCharacters][];
            int checksum = 0;
            for (int i = 1; i < _symbolCharacters; i++)
            {
                characters[i] = CharacterWidths(values[i]);
                // Each character's weights follow from its finder pattern, the pair's place and
                // its side of the finder.
                int pair = i / 2;
                int row = 4 * sequence[pair] + (pair % 2 == 0 ? 0 : 2) + (i % 2 == 0 ? 0 : 1) - 1;
                for (int j = 0; j < 8; j++)
                {
                    checksum += characters[i][j] * Weight(row * 8 + j);
                }
            }
            characters[0] = CharacterWidths(211 * (_symbolCharacters - 4) + checksum % 211);

            // Each pair: left character, finder (reversed in the pairs in odd places), right
            // character reading outward from its finder.
            List<int[]> blocks = new List<int[]>();
            for (int pair = 0; pair < pairs; pair++)
            {
                List<int> block = new List<int>(characters[pair * 2]);
                int[] finder = FinderPatterns[sequence[pair]];
                for (int j = 0; j < 5; j++)
                {
                    block.Add(pair % 2 == 0 ? finder[j] : finder[4 - j]);
                }
                if (pair * 2 + 1 < _symbolCharacters)
                {
                    for (int j = 7; j >= 0; j--)
                    {
                        block.Add(characters[pair * 2 + 1][j]);
                    }
                }
                blocks.Add(block.ToArray());
            }
            LayOutRows(blocks);
        }

        /// <summary>
        /// Puts the pairs on RowCount rows (Expanded Stacked) or one, each row between a
        /// one-module space and bar guard pair. With an even number of pairs a row, the even rows
        /// run right to left, except a short last row whose pairs short of a full row are odd;
        /// three separator rows go between rows.
        /// </summary>
        private void LayOutRows(List<int[]> blocks)
        {
            int pairs = blocks.Count;
            int perRow = RowCount > 1 ? (pairs + RowCount - 1) / RowCount : pairs;
            int rows = (pairs + perRow - 1) / perRow;
            List<bool[]> dataRows = new List<bool[]>();
            List<bool[]> finderModules = new List<bool[]>();
            int width = 0;
            for (int row = 0; row < rows; row++)
            {
                int first = row * perRow;
                int last = Math.Min(first + perRow, pairs);
                List<int> widths = new List<int>();
                List<bool> dark = new List<bool>();
                List<bool> finder = new List<bool>();
                for (int pair = first; pair < last; pair++)
                {
                    for (int i = 0; i < blocks[pair].Length; i++)
                    {
                        widths.Add(blocks[pair][i]);
                        // The pairs in even places begin with a space.
                        dark.Add((i % 2 == 1) == (pair % 2 == 0));
                        finder.Add(i >= 8 && i < 13);
                    }
                }
                bool leftToRight = perRow % 2 == 1 || row % 2 == 0 ||
                    (row == rows - 1 && last - first < perRow && ((row + 1) * perRow - pairs) % 2 == 1);
                if (!leftToRight)
                {
                    widths.Reverse();
                    dark.Reverse();
                    finder.Reverse();
                }
                // Guards: the element next to the data is the other colour.
                bool firstDark = dark[0];
                bool lastDark = dark[dark.Count - 1];
                widths.InsertRange(0, new[] { 1, 1 });
                dark.InsertRange(0, new[] { firstDark, !firstDark });
                finder.InsertRange(0, new[] { false, false });
                widths.AddRange(new[] { 1, 1 });
                dark.AddRange(new[] { !lastDark, lastDark });
                finder.AddRange(new[] { false, false });

                List<bool> modules = new List<bool>();
                List<bool> finders = new List<bool>();
                for (int i = 0; i < widths.Count; i++)
                {
                    for (int j = 0; j < widths[i]; j++)
                    {
                        modules.Add(dark[i]);
                        finders.Add(finder[i]);
                    }
                }
                dataRows.Add(modules.ToArray());
                finderModules.Add(finders.ToArray());
                width = Math.Max(width, modules.Count);
            }

            _rows = new List<bool[]>();
            _rowHeights = new List<int>();
            for (int row = 0; row < rows; row++)
            {
                if (row > 0)
                {
                    _rows.Add(Separator(dataRows[row - 1], finderModules[row - 1], width));
                    bool[] middle = new bool[width];
                    for (int j = 5; j < dataRows[row - 1].Length - 4; j += 2)
                    {
                        middle[j] = true;
                    }
                    _rows.Add(middle);
                    _rows.Add(Separator(dataRows[row], finderModules[row], width));
                    _rowHeights.AddRange(new[] { 1, 1, 1 });
                }
                bool[] data = new bool[width];
                Array.Copy(dataRows[row], data, dataRows[row].Length);
                _rows.Add(data);
                _rowHeights.Add(RowHeight);
            }
        }

        /// <summary>
        /// The separator next to a row: its complement, four modules in from either end; over the
        /// finders, the runs of spaces alternate dark and light, dark first.
        /// </summary>
        private static bool[] Separator(bool[] row, bool[] finder, int width)
        {
            bool[] separator = new bool[width];
            for (int j = 4; j < row.Length - 4; j++)
            {
                separator[j] = !row[j];
                if (finder[j] && !row[j] && !row[j - 1] && separator[j - 1])
                {
                    separator[j] = false;
                }
            }
            return separator;
        }

        /// <summary>
        /// 3 to the power of n, modulo 211.
        /// </summary>
        private static int Weight(int n)
        {
            int weight = 1;
            for (int i = 0; i < n; i++)
            {
                weight = weight * 3 % 211;
            }
            return weight;
        }

        /// <summary>
        /// The eight element widths of a character value (0 to 4095), odd and even elements
        /// alternating, the first odd.
        /// </summary>
        private static int[] CharacterWidths(int value)
        {
            int group = 4;
            while (value < GroupSum[group])
            {
                group--;
            }
            int rest = value - GroupSum[group];
            int[] odd = InnerRSS14Core.RssWidths(rest / EvenCombinations[group], ModulesOdd[group], 4, WidestOdd[group], false);
            int[] even = InnerRSS14Core.RssWidths(rest % EvenCombinations[group], ModulesEven[group], 4, WidestEven[group], true);
            int[] widths = new int[8];
            for (int i = 0; i < 4; i++)
            {
                widths[i * 2] = odd[i];
                widths[i * 2 + 1] = even[i];
            }
            return widths;
        }

        #region general-purpose compaction

        private enum Mode
        {
            Numeric,
            Alphanumeric,
            Iso646,
        }

        private const string Iso646Specials = "!\"%&'()*+,-./:;<=>?_ ";

        /// <summary>
        /// Writes the text in numeric (digit pairs, 7 bits), alphanumeric and ISO/IEC 646 modes,
        /// latching between them; FNC1 goes in numeric mode. Returns whether it ends in numeric
        /// mode.
        /// </summary>
        private static bool EncodeGeneralPurpose(string text, List<bool> bits)
        {
            Mode mode = Mode.Numeric;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                switch (mode)
                {
                    case Mode.Numeric:
                        if (i + 1 < text.Length && IsDigitOrFnc1(c) && IsDigitOrFnc1(text[i + 1]) && !(c == Fnc1 && text[i + 1] == Fnc1))
                        {
                            Append(bits, 11 * NumericValue(c) + NumericValue(text[i + 1]) + 8, 7);
                            i += 2;
                        }
                        else if (c == Fnc1 && i + 1 == text.Length)
                        {
                            // A closing FNC1 ends nothing.
                            i++;
                        }
                        else
                        {
                            Append(bits, 0, 4);
                            mode = Mode.Alphanumeric;
                        }
                        break;
                    case Mode.Alphanumeric:
                    case Mode.Iso646:
                        if (NumericRunAhead(text, i))
                        {
                            Append(bits, 0, 3);
                            mode = Mode.Numeric;
                        }
                        else if (mode == Mode.Alphanumeric && !AppendAlphanumeric(bits, c))
                        {
                            Append(bits, 4, 5);
                            mode = Mode.Iso646;
                        }
                        else if (mode == Mode.Iso646 && !AppendIso646(bits, c))
                        {
                            throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                        }
                        else
                        {
                            i++;
                        }
                        break;
                }
            }
            return mode == Mode.Numeric;
        }

        /// <summary>
        /// Whether numeric mode pays off from here: an FNC1 before a digit, or four digits (two
        /// at the end of the text).
        /// </summary>
        private static bool NumericRunAhead(string text, int start)
        {
            if (text[start] == Fnc1)
            {
                return start + 1 < text.Length && text[start + 1] >= '0' && text[start + 1] <= '9';
            }
            int run = 0;
            while (start + run < text.Length && text[start + run] >= '0' && text[start + run] <= '9')
            {
                run++;
            }
            return run >= 4 || (run >= 2 && start + run == text.Length);
        }

        private static bool IsDigitOrFnc1(char c)
        {
            return c == Fnc1 || (c >= '0' && c <= '9');
        }

        private static int NumericValue(char c)
        {
            return c == Fnc1 ? 10 : c - '0';
        }

        private static bool AppendAlphanumeric(List<bool> bits, char c)
        {
            if (c >= '0' && c <= '9')
            {
                Append(bits, 5 + c - '0', 5);
            }
            else if (c == Fnc1)
            {
                Append(bits, 15, 5);
            }
            else if (c >= 'A' && c <= 'Z')
            {
                Append(bits, 32 + c - 'A', 6);
            }
            else if ("*,-./".IndexOf(c) >= 0)
            {
                Append(bits, 58 + "*,-./".IndexOf(c), 6);
            }
            else
            {
                return false;
            }
            return true;
        }

        private static bool AppendIso646(List<bool> bits, char c)
        {
            if (c >= '0' && c <= '9')
            {
                Append(bits, 5 + c - '0', 5);
            }
            else if (c == Fnc1)
            {
                Append(bits, 15, 5);
            }
            else if (c >= 'A' && c <= 'Z')
            {
                Append(bits, 64 + c - 'A', 7);
            }
            else if (c >= 'a' && c <= 'z')
            {
                Append(bits, 90 + c - 'a', 7);
            }
            else if (Iso646Specials.IndexOf(c) >= 0)
            {
                Append(bits, 232 + Iso646Specials.IndexOf(c), 8);
            }
            else
            {
                return false;
            }
            return true;
        }

        private static void Append(List<bool> bits, int value, int length)
        {
            Append(bits, value, length, length);
        }

        /// <summary>
        /// Appends the first count of the length bits of value, the most significant first.
        /// </summary>
        private static void Append(List<bool> bits, int value, int count, int length)
        {
            for (int i = 0; i < count; i++)
            {
                bits.Add(((value >> (length - 1 - i)) & 1) != 0);
            }
        }

        #endregion

        /// <summary>
        /// The modules of the symbol, [row, module], true where dark: one row of pairs, or the
        /// rows of a stacked symbol with their separators.
        /// </summary>
        public bool[,] DrawBar()
        {
            bool[,] modules = new bool[_rows.Count, _rows[0].Length];
            for (int row = 0; row < _rows.Count; row++)
            {
                for (int x = 0; x < _rows[row].Length; x++)
                {
                    modules[row, x] = _rows[row][x];
                }
            }
            return modules;
        }
    }
}
