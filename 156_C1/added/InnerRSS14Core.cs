using System;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Omnidirectional (RSS-14) encoder (ISO/IEC 24724): 13 data digits, or 14 with
    /// their check digit, become the 46 bar and space widths of the 96-module symbol. It uses no
    /// WPF type; InnerRSS14 and its stacked forms draw the widths.
    /// </summary>
    internal class InnerRSS14Core
    {
        /// <summary>
        /// Modules across the linear symbol, guards included.
        /// </summary>
        public const int SymbolModules = 96;

        /// <summary>
        /// Minimum height of the linear symbol, in modules.
        /// </summary>
        public const int SymbolHeight = 33;

        // Character groups: 0 to 4 for the outside characters (16 modules), 5 to 8 for the
        // inside ones (15 modules). ISO/IEC 24724 tables 3 and 4.
        private static readonly int[] GroupSum = { 0, 161, 961, 2015, 2715, 0, 336, 1036, 1516 };
        private static readonly int[] GroupCombinations = { 1, 10, 34, 70, 126, 4, 20, 48, 81 };
        private static readonly int[] ModulesOdd = { 12, 10, 8, 6, 4, 5, 7, 9, 11 };
        private static readonly int[] ModulesEven = { 4, 6, 8, 10, 12, 10, 8, 6, 4 };
        private static readonly int[] WidestOdd = { 8, 6, 4, 3, 1, 2, 4, 6, 8 };
        private static readonly int[] WidestEven = { 1, 3, 5, 6, 8, 7, 5, 3, 1 };

        // The nine finder patterns (table 6), five elements each.
        private static readonly int[,] FinderPatterns =
        {
            { 3, 8, 2, 1, 1 }, { 3, 5, 5, 1, 1 }, { 3, 3, 7, 1, 1 }, { 3, 1, 9, 1, 1 }, { 2, 7, 4, 1, 1 },
            { 2, 5, 6, 1, 1 }, { 2, 3, 8, 1, 1 }, { 1, 5, 7, 1, 1 }, { 1, 3, 9, 1, 1 },
        };

        /// <summary>
        /// The digits to encode.
        /// </summary>
        public string Value;

        /// <summary>
        /// Set when a composite component (CC-A or CC-B) goes above the symbol.
        /// </summary>
        public bool Linkage;

        private int[] _widths;
        private string _data;

        /// <summary>
        /// The 13 data digits and the check digit.
        /// </summary>
        public string Gtin
        {
            get { return _data + RssExpandedOptions.GetCheckDigit(_data); }
        }

        /// <summary>
        /// Human readable text: the application identifier (01) and the GTIN.
        /// </summary>
        public string Label
        {
            get { return "(01)" + Gtin; }
        }

        /// <summary>
        /// The 46 element widths, a space first: left guard, outside character 1, left finder,
        /// inside character 2, inside character 4, right finder, outside character 3, right guard.
        /// </summary>
        public int[] Widths
        {
            get { return _widths; }
        }

        public void CodeConv()
        {
            string value = Value ?? string.Empty;
            if (value.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            if (value.Length > 14)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }
            foreach (char c in value)
            {
                if (c < '0' || c > '9')
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }
            }
            if (value.Length == 14)
            {
                // A given check digit must be the right one.
                if (RssExpandedOptions.GetCheckDigit(value.Substring(0, 13)) != value[13])
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
                }
                value = value.Substring(0, 13);
            }
            _data = value.PadLeft(13, '0');

            long accum = long.Parse(_data);
            if (Linkage)
            {
                accum += 10000000000000L;
            }
            long left = accum / 4537077;
            long right = accum % 4537077;
            int[] characters = { (int)(left / 1597), (int)(left % 1597), (int)(right / 1597), (int)(right % 1597) };

            // Widths of each character: 8 elements, odd ones from the odd set.
            int[,] charWidths = new int[4, 8];
            for (int i = 0; i < 4; i++)
            {
                bool outside = i % 2 == 0;
                int group = outside ? 0 : 5;
                int last = outside ? 4 : 8;
                while (group < last && characters[i] >= GroupSum[group + 1])
                {
                    group++;
                }
                int rest = characters[i] - GroupSum[group];
                int t = GroupCombinations[group];
                int valueOdd = outside ? rest / t : rest % t;
                int valueEven = outside ? rest % t : rest / t;
                int[] odd = RssWidths(valueOdd, ModulesOdd[group], 4, WidestOdd[group], outside);
                int[] even = RssWidths(valueEven, ModulesEven[group], 4, WidestEven[group], !outside);
                for (int j = 0; j < 4; j++)
                {
                    charWidths[i, j * 2] = odd[j];
                    charWidths[i, j * 2 + 1] = even[j];
                }
            }

            // Checksum: each element weighted by a power of 3 modulo 79 (table 5).
            int checksum = 0;
            int weight = 1;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    checksum += weight * charWidths[i, j];
                    weight = weight * 3 % 79;
                }
            }
            checksum %= 79;
            if (checksum >= 8)
            {
                checksum++;
            }
            if (checksum >= 72)
            {
                checksum++;
            }
            int leftFinder = checksum / 9;
            int rightFinder = checksum % 9;

            int[] widths = new int[46];
            widths[0] = widths[1] = widths[44] = widths[45] = 1;
            for (int j = 0; j < 8; j++)
            {
                // Characters 2 and 3 read right to left.
                widths[2 + j] = charWidths[0, j];
                widths[15 + j] = charWidths[1, 7 - j];
                widths[23 + j] = charWidths[3, j];
                widths[36 + j] = charWidths[2, 7 - j];
            }
            for (int j = 0; j < 5; j++)
            {
                widths[10 + j] = FinderPatterns[leftFinder, j];
                widths[31 + j] = FinderPatterns[rightFinder, 4 - j];
            }
            _widths = widths;
        }

        /// <summary>
        /// One row of the linear symbol: true for the modules of a bar.
        /// </summary>
        public bool[,] DrawBar()
        {
            bool[,] row = new bool[1, SymbolModules];
            int x = 0;
            for (int i = 0; i < _widths.Length; i++)
            {
                for (int k = 0; k < _widths[i]; k++)
                {
                    row[0, x++] = i % 2 == 1;
                }
            }
            return row;
        }

        /// <summary>
        /// The widths of the elements of one set (odd or even) that stand for val, from the
        /// combinatorial numbering of ISO/IEC 24724 annex B.
        /// </summary>
        internal static int[] RssWidths(int val, int n, int elements, int maxWidth, bool noNarrow)
        {
            int[] widths = new int[elements];
            int narrowMask = 0;
            int bar;
            for (bar = 0; bar < elements - 1; bar++)
            {
                int elmWidth;
                int subVal;
                for (elmWidth = 1, narrowMask |= 1 << bar; ; elmWidth++, narrowMask &= ~(1 << bar))
                {
                    // All combinations of the remaining elements.
                    subVal = Combinations(n - elmWidth - 1, elements - bar - 2);
                    // Less those with no single-module element.
                    if (!noNarrow && narrowMask == 0 && n - elmWidth - (elements - bar - 1) >= elements - bar - 1)
                    {
                        subVal -= Combinations(n - elmWidth - (elements - bar), elements - bar - 2);
                    }
                    // Less those with an element wider than maxWidth.
                    if (elements - bar - 1 > 1)
                    {
                        int lessVal = 0;
                        for (int mxwElement = n - elmWidth - (elements - bar - 2); mxwElement > maxWidth; mxwElement--)
                        {
                            lessVal += Combinations(n - elmWidth - mxwElement - 1, elements - bar - 3);
                        }
                        subVal -= lessVal * (elements - 1 - bar);
                    }
                    else if (n - elmWidth > maxWidth)
                    {
                        subVal--;
                    }
                    val -= subVal;
                    if (val < 0)
                    {
                        break;
                    }
                }
                val += subVal;
                n -= elmWidth;
                widths[bar] = elmWidth;
            }
            widths[bar] = n;
            return widths;
        }

        /// <summary>
        /// n over r, computed as the annex does it (which gives 1 when r exceeds n).
        /// </summary>
        private static int Combinations(int n, int r)
        {
            int minDenom;
            int maxDenom;
            if (n - r > r)
            {
                minDenom = r;
                maxDenom = n - r;
            }
            else
            {
                minDenom = n - r;
                maxDenom = r;
            }
            long val = 1;
            int j = 1;
            for (int i = n; i > maxDenom; i--)
            {
                val *= i;
                if (j <= minDenom)
                {
                    val /= j;
                    j++;
                }
            }
            for (; j <= minDenom; j++)
            {
                val /= j;
            }
            return (int)val;
        }
    }
}
