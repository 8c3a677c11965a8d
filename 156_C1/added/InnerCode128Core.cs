using System;
using System.Collections.Generic;

namespace C1.BarCode
{
    /// <summary>
    /// Code 128 encoder (ISO/IEC 15417) with automatic code set changes, and the leading FNC1 of
    /// GS1-128. Bytes 0xF0 to 0xF3 of the symbol (U+2000 to U+2003 of the value) are FNC1 to
    /// FNC4. It uses no WPF type; InnerEAN128FNC1 draws the widths.
    /// </summary>
    internal class InnerCode128Core
    {
        private const int CodeA = 0;
        private const int CodeB = 1;
        private const int CodeC = 2;

        private const int ValueFnc1 = 102;
        private const int ValueFnc2 = 97;
        private const int ValueFnc3 = 96;
        private const int ValueStartA = 103;
        private const int ValueStop = 106;

        private const byte SymbolFnc1 = 0xF0;
        private const byte SymbolFnc2 = 0xF1;
        private const byte SymbolFnc3 = 0xF2;
        private const byte SymbolFnc4 = 0xF3;

        /// <summary>
        /// Bar and space widths of the symbol characters 0 to 106 (106 is the stop, with its final bar).
        /// </summary>
        private static readonly string[] Patterns =
        {
            "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
            "221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
            "221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
            "212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
            "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
            "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
            "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
            "112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
            "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
            "214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
            "114131", "311141", "411131", "211412", "211214", "211232", "2331112",
        };

        /// <summary>
        /// Starts the symbol with FNC1 (GS1-128).
        /// </summary>
        public bool Fnc1Start;

        private List<int> _codewords;

        /// <summary>
        /// Symbol character values from the start character to the check character.
        /// </summary>
        public IList<int> Codewords
        {
            get { return _codewords; }
        }

        /// <summary>
        /// Modules across the symbol, quiet zones left out.
        /// </summary>
        public int ModuleCount
        {
            get { return _codewords.Count * 11 + 13; }
        }

        public void CodeConv(byte[] symbol)
        {
            if (symbol == null || symbol.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }

            List<int> values = new List<int>();
            int set = -1;
            int i = 0;
            if (Fnc1Start)
            {
                set = DigitRun(symbol, 0) >= 2 ? CodeC : Needs(symbol[0]) == CodeA ? CodeA : CodeB;
                values.Add(ValueStartA + set);
                values.Add(ValueFnc1);
            }
            while (i < symbol.Length)
            {
                byte b = symbol[i];
                int run = DigitRun(symbol, i);
                if (b == SymbolFnc1 && set != -1)
                {
                    values.Add(ValueFnc1);
                    i++;
                    continue;
                }

                // Code C for pairs of digits: from the start, or for a run of four or more.
                bool useC = set == CodeC ? run >= 2 : run >= 4 || set == -1 && run == 2 && run == symbol.Length;
                if (useC)
                {
                    if (set != CodeC)
                    {
                        if (run % 2 == 1)
                        {
                            // An odd run: its first digit goes in the current set (A or B).
                            if (set == -1)
                            {
                                set = CodeB;
                                values.Add(ValueStartA + set);
                            }
                            values.Add(b - 32);
                            i++;
                            continue;
                        }
                        SwitchTo(values, ref set, CodeC);
                    }
                    values.Add((symbol[i] - '0') * 10 + symbol[i + 1] - '0');
                    i += 2;
                    continue;
                }

                int needed = Needs(b);
                if (set == -1 || set == CodeC || needed != -1 && needed != set)
                {
                    int target = needed == -1 ? (set == CodeA ? CodeA : CodeB) : needed;
                    SwitchTo(values, ref set, target);
                }
                if (b == SymbolFnc1)
                {
                    values.Add(ValueFnc1);
                }
                else if (b == SymbolFnc2)
                {
                    values.Add(ValueFnc2);
                }
                else if (b == SymbolFnc3)
                {
                    values.Add(ValueFnc3);
                }
                else if (b == SymbolFnc4)
                {
                    values.Add(set == CodeA ? 101 : 100);
                }
                else
                {
                    int c = b;
                    if (c >= 128)
                    {
                        // Extended ASCII: FNC4 before the character of the lower half.
                        values.Add(set == CodeA ? 101 : 100);
                        c -= 128;
                        if (c < 32 && set != CodeA || c >= 96 && set == CodeA)
                        {
                            throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                        }
                    }
                    values.Add(set == CodeA ? (c < 32 ? c + 64 : c - 32) : c - 32);
                }
                i++;
            }

            int check = values[0];
            for (int k = 1; k < values.Count; k++)
            {
                check += k * values[k];
            }
            values.Add(check % 103);
            _codewords = values;
        }

        /// <summary>
        /// Bar and space widths of the whole symbol, a bar first.
        /// </summary>
        public int[] GetWidths()
        {
            List<int> widths = new List<int>();
            foreach (int value in _codewords)
            {
                foreach (char w in Patterns[value])
                {
                    widths.Add(w - '0');
                }
            }
            foreach (char w in Patterns[ValueStop])
            {
                widths.Add(w - '0');
            }
            return widths.ToArray();
        }

        /// <summary>
        /// One row of the symbol: true for the modules of a bar.
        /// </summary>
        public bool[,] DrawBar()
        {
            bool[,] row = new bool[1, ModuleCount];
            int x = 0;
            int[] widths = GetWidths();
            for (int i = 0; i < widths.Length; i++)
            {
                for (int k = 0; k < widths[i]; k++)
                {
                    row[0, x++] = i % 2 == 0;
                }
            }
            return row;
        }

        private static void SwitchTo(List<int> values, ref int set, int target)
        {
            if (set == target)
            {
                return;
            }
            if (set == -1)
            {
                values.Add(ValueStartA + target);
            }
            else
            {
                // Code A is 101, Code B 100 (101 in set A), Code C 99.
                values.Add(target == CodeC ? 99 : target == CodeB ? 100 : 101);
            }
            set = target;
        }

        /// <summary>
        /// The set a byte needs: A for control characters, B for lower case and the like, -1 when
        /// both A and B hold it.
        /// </summary>
        private static int Needs(byte b)
        {
            int c = b >= SymbolFnc1 && b <= SymbolFnc4 ? 32 : b & 0x7F;
            if (c < 32)
            {
                return CodeA;
            }
            return c >= 96 ? CodeB : -1;
        }

        private static int DigitRun(byte[] symbol, int start)
        {
            int n = 0;
            while (start + n < symbol.Length && symbol[start + n] >= '0' && symbol[start + n] <= '9')
            {
                n++;
            }
            return n;
        }
    }
}
