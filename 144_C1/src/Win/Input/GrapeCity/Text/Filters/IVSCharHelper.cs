/*
 * Defines the code point range of ideographic variation selectors and a shared integer-to-integer
 * table.
 */
namespace C1.Win.Input.GrapeCity.Text.Filters
{
    using System.Collections.Generic;
 
    internal static partial class IVSCharHelper
    {
        /// <summary>
        /// Inclusive bounds: U+E0100 to U+E01EF are the 240 variation selectors VS17 to VS256.
        /// </summary>
        private const int IVS_DECORATION_MIN = 0xE0100;
        private const int IVS_DECORATION_MAX = 0xE01EF;

        static readonly Dictionary<int, int> IVD_Table;
    }
}
