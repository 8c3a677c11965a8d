using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.Chart.Palettes
{
    /// <summary>
    /// Sequential single-hue <see cref="ExtendedPalette"/> class.
    /// </summary>
    /// <remarks>
    /// Single-hue palettes are applied to ordered data series that progress from low to high
    /// and both the attribute and hue color channels encode the order.
    /// </remarks>
    public class SequentialSingle : ExtendedPalette
    {
        #region palettes

        /// <summary>
        /// Palette name to packed colors; each key must match its property name because lookups go
        /// through CallerMemberName.
        /// </summary>
        private static Dictionary<string, IList<int>> clrs;
        /// <summary>
        /// Brush cache for this class only, filled one palette at a time on first access.
        /// </summary>
        private static Dictionary<string, IList<Brush>> brushes;

        /// <summary>
        /// Runs once before first use; each single-hue range holds nine colors, from light to dark.
        /// </summary>
        static SequentialSingle()
        {
            brushes = new Dictionary<string, IList<Brush>>();
            clrs = new Dictionary<string, IList<int>>()
            {
                { nameof(Blues), new List<int>() { 16251903, 14609399, 13032431, 10406625, 7057110, 4362950, 2191797, 545180, 536683 } },
                { nameof(Greens), new List<int>() { 16252149, 15070688, 13101504, 10607003, 7652470, 4303709, 2329413, 27948, 17435 } },
                { nameof(Greys), new List<int>() { 16777215, 15790320, 14277081, 12434877, 9868950, 7566195, 5395026, 2434341, 0 } },
                { nameof(Oranges), new List<int>() { 16774635, 16705230, 16634018, 16625259, 16616764, 15821075, 14239745, 10892803, 8333060 } },
                { nameof(Purples), new List<int>() { 16579581, 15724021, 14342891, 12369372, 10394312, 8420794, 6967715, 5515151, 4128893 } },
                { nameof(Reds), new List<int>() { 16774640, 16703698, 16563105, 16552562, 16476746, 15678252, 13309981, 10817301, 6750221 } }
            };
        }

        /// <summary>
        /// The key defaults to the calling property's name, so Blues looks up "Blues" with no
        /// string literal at the call site.
        /// </summary>
        static IList<Brush> GetBrushes([CallerMemberName] string key = "") => GetBrushes(clrs, brushes, key);
        #endregion

        #region static

        /// <summary>
        /// The dictionary of palette brushes.
        /// </summary>
        /// <remarks>
        /// Lazy-loading by request of the relevant palette.
        /// </remarks>
        public static IDictionary<string, IList<Brush>> Brushes
        {
            get
            {
                // Forces creation of every palette before returning, so a caller enumerating
                // Brushes sees all six entries rather than only the ones already asked for.
                foreach (var item in clrs.Keys)
                    GetBrushes(clrs, brushes, item);

                // Hands out the shared cache, not a copy.
                return brushes;
            }
        }

        /// <summary>
        /// The Blues sequential single-hue palette.
        /// </summary>
        public static IList<Brush> Blues => GetBrushes();

        /// <summary>
        /// The Greens sequential single-hue palette.
        /// </summary>
        public static IList<Brush> Greens => GetBrushes();

        /// <summary>
        /// The Greys sequential single-hue palette.
        /// </summary>
        public static IList<Brush> Greys => GetBrushes();

        /// <summary>
        /// The Oranges sequential single-hue palette.
        /// </summary>
        public static IList<Brush> Oranges => GetBrushes();

        /// <summary>
        /// The Purples sequential single-hue palette.
        /// </summary>
        public static IList<Brush> Purples => GetBrushes();

        /// <summary>
        /// The Reds sequential single-hue palette.
        /// </summary>
        public static IList<Brush> Reds => GetBrushes();
        #endregion
    }

    /// <summary>
    /// Sequential multi-hue <see cref="ExtendedPalette"/> class.
    /// </summary>
    /// <remarks>
    /// Multi-hue palettes are used for ordered data that progresses from low to high
    /// using two or more hues to represent categorical differences that lie along an ordinal spectrum.
    /// </remarks>
    public class SequentialMulti : ExtendedPalette
    {
        #region palettes

        /// <summary>
        /// Palette name to packed colors for the multi-hue ranges, nine colors each; keys come from
        /// nameof so they stay in step with the properties.
        /// </summary>
        private static Dictionary<string, IList<int>> clrs;
        /// <summary>
        /// Lazily filled brush cache, kept separate from the other palette classes.
        /// </summary>
        private static Dictionary<string, IList<Brush>> brushes;

        /// <summary>
        /// Static setup runs once; only the color table is filled here, and brushes are built on
        /// demand.
        /// </summary>
        static SequentialMulti()
        {
            brushes = new Dictionary<string, IList<Brush>>();
            clrs = new Dictionary<string, IList<int>>()
            {
                { nameof(BuGn), new List<int>() { 16252157, 15070713, 13429990, 10082505, 6734500, 4304502, 2329413, 27948, 17435 } },
                { nameof(BuPu), new List<int>() { 16252157, 14740724, 12571622, 10403034, 9213638, 9202609, 8929693, 8458108, 5046347 } },
                { nameof(GnBu), new List<int>() { 16252144, 14742491, 13429701, 11066805, 8113348, 5157843, 2854078, 551084, 540801 } },
                { nameof(OrRd), new List<int>() { 16775148, 16705736, 16635038, 16628612, 16551257, 15689032, 14102559, 11730944, 8323072 } },
                { nameof(PuBu), new List<int>() { 16775163, 15525874, 13685222, 10927579, 7645647, 3576000, 356528, 285325, 145496 } },
                { nameof(PuBuGn), new List<int>() { 16775163, 15524592, 13685222, 10927579, 6793679, 3576000, 164234, 93273, 83510 } },
                { nameof(PuRd), new List<int>() { 16250105, 15196655, 13941210, 13210823, 14640560, 15149450, 13505110, 9961539, 6750239 } },
                { nameof(RdPu), new List<int>() { 16775155, 16638173, 16565696, 16424885, 16214177, 14496919, 11403646, 7995767, 4784234 } },
                { nameof(YlGn), new List<int>() { 16777189, 16252089, 14282915, 11394446, 7915129, 4303709, 2327619, 26679, 17705 } },
                { nameof(YlGnBu), new List<int>() { 16777177, 15595697, 13101492, 8375739, 4306628, 1937856, 2252456, 2438292, 531800 } },
                { nameof(YlOrBr), new List<int>() { 16777189, 16775100, 16704401, 16696399, 16685353, 15495188, 13388802, 10040324, 6694150 } },
                { nameof(YlOrRd), new List<int>() { 16777164, 16772512, 16701814, 16691788, 16616764, 16535082, 14883356, 12386342, 8388646 } }
            };
        }

        /// <summary>
        /// CallerMemberName turns each property's own name into the dictionary key.
        /// </summary>
        static IList<Brush> GetBrushes([CallerMemberName] string key = "") => GetBrushes(clrs, brushes, key);
        #endregion

        #region static

        /// <summary>
        /// The dictionary of palette brushes.
        /// </summary>
        /// <remarks>
        /// Lazy-loading by request of the relevant palette.
        /// </remarks>
        public static IDictionary<string, IList<Brush>> Brushes
        {
            get {
                // Builds every remaining palette so the returned dictionary is complete.
                foreach (var item in clrs.Keys)
                    GetBrushes(clrs, brushes, item);

                // The same dictionary instance is returned on every call.
                return brushes;
            }
        }

        /// <summary>
        /// The BuGn sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> BuGn => GetBrushes();

        /// <summary>
        /// The BuPu sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> BuPu => GetBrushes();

        /// <summary>
        /// The GnBu sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> GnBu => GetBrushes();

        /// <summary>
        /// The OrRd sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> OrRd => GetBrushes();

        /// <summary>
        /// The PuBu sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> PuBu => GetBrushes();

        /// <summary>
        /// The PuBuGn sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> PuBuGn => GetBrushes();

        /// <summary>
        /// The PuRd sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> PuRd => GetBrushes();

        /// <summary>
        /// The RdPu sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> RdPu => GetBrushes();

        /// <summary>
        /// The YlGn sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> YlGn => GetBrushes();

        /// <summary>
        /// The YlGnBu sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> YlGnBu => GetBrushes();

        /// <summary>
        /// The YlOrBr sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> YlOrBr => GetBrushes();

        /// <summary>
        /// The YlOrRd sequential multi-hue palette.
        /// </summary>
        public static IList<Brush> YlOrRd => GetBrushes();
        #endregion
    }
}
