using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.Chart.Palettes
{
    /// <summary>
    /// Diverging <see cref="ExtendedPalette"/> class.
    /// </summary>
    /// <remarks>
    /// Diverging palettes are applied to data series that are split into two categories,
    /// and ordered to show meaning or emphasis.
    /// </remarks>
    public class Diverging : ExtendedPalette
    {
        #region palettes

        /// <summary>
        /// Each palette name maps to its colors as packed integers; the key is the property name,
        /// so renaming a property without renaming its key breaks the lookup.
        /// </summary>
        private static Dictionary<string, IList<int>> clrs;
        /// <summary>
        /// Cache of brushes built from clrs, filled per palette on first request and reused after
        /// that.
        /// </summary>
        private static Dictionary<string, IList<Brush>> brushes;

        /// <summary>
        /// Fills the color table once per process; the brushes cache starts empty and is filled
        /// lazily.
        /// </summary>
        static Diverging()
        {
            brushes = new Dictionary<string, IList<Brush>>();
            clrs = new Dictionary<string, IList<int>>()
            {
                { nameof(BrBG), new List<int>() { 5517317, 9195786, 12550445, 14664317, 16181443, 16119285, 13101797, 8441281, 3512207, 91742, 15408 } },
                { nameof(PiYG), new List<int>() { 9306450, 12917629, 14579630, 15840986, 16638191, 16250871, 15136208, 12116358, 8371265, 5083681, 2581529 } },
                { nameof(PRGn), new List<int>() { 4194379, 7744131, 10055851, 12756431, 15193320, 16250871, 14282963, 10935200, 5942881, 1800247, 17435 } },
                { nameof(PuOr), new List<int>() { 8338184, 11753478, 14713364, 16627811, 16703670, 16250871, 14211819, 11709394, 8418220, 5515144, 2949195 } },
                { nameof(RdBu), new List<int>() { 6750239, 11671595, 14049357, 16033154, 16636871, 16250871, 13755888, 9618910, 4428739, 2188972, 340065 } },
                { nameof(RdGy), new List<int>() { 6750239, 11671595, 14049357, 16033154, 16636871, 16777215, 14737632, 12237498, 8882055, 5066061, 1710618 } },
                { nameof(RdYlBu), new List<int>() { 10813478, 14102567, 16018755, 16625249, 16703632, 16777151, 14742520, 11262441, 7646673, 4552116, 3225237 } },
                { nameof(RdYlGn), new List<int>() { 10813478, 14102567, 16018755, 16625249, 16703627, 16777151, 14282635, 10934634, 6733155, 1742928, 26679 } },
                { nameof(Spectral), new List<int>() { 10355010, 13975119, 16018755, 16625249, 16703627, 16777151, 15136152, 11263396, 6734501, 3311805, 6180770 } }
            };
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name as the key, so each palette
        /// property reads its own entry without passing a string.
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
                // Builds every palette not yet cached, so the returned dictionary always holds all
                // nine palettes.
                foreach (var item in clrs.Keys)
                    GetBrushes(clrs, brushes, item);

                // Returns the live cache itself, so callers share the same brush lists the palette
                // properties return.
                return brushes;
            }
        }

        /// <summary>
        /// The BrBG palette.
        /// </summary>
        public static IList<Brush> BrBG => GetBrushes();

        /// <summary>
        /// The PiYG palette.
        /// </summary>
        public static IList<Brush> PiYG => GetBrushes();

        /// <summary>
        /// The PRGn palette.
        /// </summary>
        public static IList<Brush> PRGn => GetBrushes();

        /// <summary>
        /// The PuOr palette.
        /// </summary>
        public static IList<Brush> PuOr => GetBrushes();

        /// <summary>
        /// The RdBu palette.
        /// </summary>
        public static IList<Brush> RdBu => GetBrushes();

        /// <summary>
        /// The RdGy palette.
        /// </summary>
        public static IList<Brush> RdGy => GetBrushes();

        /// <summary>
        /// The RdYlBu palette.
        /// </summary>
        public static IList<Brush> RdYlBu => GetBrushes();

        /// <summary>
        /// The RdYlGn palette.
        /// </summary>
        public static IList<Brush> RdYlGn => GetBrushes();

        /// <summary>
        /// The Spectral palette.
        /// </summary>
        public static IList<Brush> Spectral => GetBrushes();
        #endregion
    }
}
