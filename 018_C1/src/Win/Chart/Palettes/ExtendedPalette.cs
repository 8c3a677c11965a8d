using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.Chart.Palettes
{
    /// <summary>
    /// Base class for extended color palettes.
    /// </summary>
    public class ExtendedPalette
    {
        /// <summary>
        /// Creates brushes from the specified colors.
        /// </summary>
        protected static List<Brush> CreateBrushes(IList<int> clrs)
        {
            // Entries are 0xRRGGBB with no alpha byte, so alpha is forced to 255. 0x7FC97F becomes
            // opaque (127,201,127). An empty list gives an empty brush list.
            int n = clrs.Count;
            List<Brush> brushes = new List<Brush>(n);
            for (int i = 0; i < n; i++)
            {
                Color clr = Color.FromArgb(255, Color.FromArgb(clrs[i]));
                brushes.Add(new SolidBrush(clr));
            }
            return brushes;
        }

        /// <summary>
        /// Gets the collection of brushes with the specified key. 
        /// Creates the set of brushes if it hasn't been created yet.
        /// </summary>
        protected static IList<Brush> GetBrushes(Dictionary<string, IList<int>> clrs, Dictionary<string, IList<Brush>> brushes, string key)
        {
            // Brushes for a key are created on first request and then reused. The same brush
            // objects go to every caller, so disposing one affects all. A key missing from clrs
            // throws KeyNotFoundException.
            IList<Brush> res;
            brushes.TryGetValue(key, out res);
            if (res == null)
            {
                brushes[key] = res = CreateBrushes(clrs[key]);
            }
            return res;
        }
    }

    /// <summary>
    /// Defines the set of qualitative color palettes.
    /// </summary>
    public class Qualitative : ExtendedPalette
    {
        #region fields

        // colors are defined here; brushes are cached in a dictionary for speed
        private static Dictionary<string, IList<int>> clrs = new Dictionary<string, IList<int>>
        {
            { "Accent", new List<int>  { 0x7FC97F, 0xBEAED4, 0xFDC086, 0xFFFF99, 0x386CB0, 0xF0027F, 0xBF5B17, 0x666666 } },
            { "Dark2", new List<int>   { 0x1B9E77, 0xD95F02, 0x7570B3, 0xE7298A, 0x66A61E, 0xE6AB02, 0xA6761D, 0x666666 } },
            { "Paired", new List<int>  { 0xA6CEE3, 0x1F78B4, 0xB2DF8A, 0x33A02C, 0xFB9A99, 0xE31A1C, 0xFDBF6F, 0xFF7F00 } },
            { "Pastel1", new List<int> { 0xFBB4AE, 0xB3CDE3, 0xCCEBC5, 0xDECBE4, 0xFED9A6, 0xFFFFCC, 0xE5D8BD, 0xFDDAEC } },
            { "Pastel2", new List<int> { 0xB3E2CD, 0xFDCDAC, 0xCBD5E8, 0xF4CAE4, 0xE6F5C9, 0xFFF2AE, 0xF1E2CC, 0xCCCCCC } },
            { "Set1", new List<int>    { 0xE41A1C, 0x377EB8, 0x4DAF4A, 0x984EA3, 0xFF7F00, 0xFFFF33, 0xA65628, 0xF781BF } },
            { "Set2", new List<int>    { 0x66C2A5, 0xFC8D62, 0x8DA0CB, 0xE78AC3, 0xA6D854, 0xFFD92F, 0xE5C494, 0xB3B3B3 } },
            { "Set3", new List<int>    { 0x8DD3C7, 0xFFFFB3, 0xBEBADA, 0xFB8072, 0x80B1D3, 0xFDB462, 0xB3DE69, 0xFCCDE5 } }
        };

        // brushes: cache them here so we won't create new objects every time someone requests a brush
        static Dictionary<string, IList<Brush>> brushes = new Dictionary<string, IList<Brush>>();

        #endregion

        // dynamic brushes creation by name;
        // this method performs caching
        // the key is [CallerMemberName], which can be optionally specified, but usually is not
        #region internal
        private static IList<Brush> GetBrushes([CallerMemberName]string key = "")
        {
            // The key defaults to the caller's member name. Each palette property name must
            // therefore match its dictionary key exactly: the Accent getter looks up "Accent".
            return GetBrushes(clrs, brushes, key);
        }
        #endregion

        #region public

        /// <summary>
        /// Gets the dictionary of numeric arrays used internally to hold the color palettes.
        /// </summary>
        /// <remarks>
        /// Use the static properties on the individual palettes to get the corresponding brushes.
        /// </remarks>
        public static IDictionary<string, IList<Brush>> Brushes
        {
            // Creates every palette before returning, so a bad colour list fails here. The live
            // cache is returned, so changes made through it affect the palette properties.
            get
            {
                // pre-instantiating might be wasteful if the user is using one
                // or two palettes, but at least this way we'll get some checks
                string[] names = new string[clrs.Count];
                clrs.Keys.CopyTo(names, 0);
                foreach (string s in names)
                    GetBrushes(clrs, brushes, s);
                return brushes;
            }
        }

        /// <summary>
        /// Gets the color palette with colors:
        /// #7FC97F, #BEAED4, #FDC086, #FFFF99, #386CB0, #F0027F, #BF5B17, #666666.
        /// </summary>
        public static IList<Brush> Accent
        {
            // No argument, so the compiler supplies "Accent" as the key.
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #1B9E77, #D95F02, #7570B3, #E7298A, #66A61E, #E6AB02, #A6761D, #666666.
        /// </summary>
        public static IList<Brush> Dark2
        {
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #A6CEE3, #1F78B4, #B2DF8A, #33A02C, #FB9A99, #E31A1C, #FDBF6F, #FF7F00.
        /// </summary>
        public static IList<Brush> Paired
        {
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #FBB4AE, #B3CDE3, #CCEBC5, #DECBE4, #FED9A6, #FFFFCC, #E5D8BD, #FDDAEC.
        /// </summary>
        public static IList<Brush> Pastel1
        {
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #B3E2CD, #FDCDAC, #CBD5E8, #F4CAE4, #E6F5C9, #FFF2AE, #F1E2CC, #CCCCCC.
        /// </summary>
        public static IList<Brush> Pastel2
        {
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #E41A1C, #377EB8, #4DAF4A, #984EA3, #FF7F00, #FFFF33, #A65628, #F781BF.
        /// </summary>
        public static IList<Brush> Set1
        {
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #66C2A5, #FC8D62, #8DA0CB, #E78AC3, #A6D854, #FFD92F, #E5C494, #B3B3B3.
        /// </summary>
        public static IList<Brush> Set2
        {
            get { return GetBrushes(); }
        }
        /// <summary>
        /// Gets the color palette with colors:
        /// #8DD3C7, #FFFFB3, #BEBADA, #FB8072, #80B1D3, #FDB462, #B3DE69, #FCCDE5.
        /// </summary>
        public static IList<Brush> Set3
        {
            get { return GetBrushes(); }
        }

        #endregion

    }
}
