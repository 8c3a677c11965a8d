/*
 * Holds a fixed lookup table from DockingStyle to a DiamondInfo record of sizes, padding and
 * color, filled once by the static constructor. VS2005 and VS2012 get identical values, while
 * VS2010 gets larger sizes and a white color.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Command
{
    internal static class DiamondsHelper
    {
        /// <summary>
        /// Static and mutable, so every caller reads and changes one shared table; a style missing
        /// from it has no entry.
        /// </summary>
        internal static Dictionary<DockingStyle, DiamondInfo> Dictionary;
        static DiamondsHelper()
        {
            // Keys must be unique in a collection initializer, so listing a style twice would
            // throw.
            Dictionary = new Dictionary<DockingStyle, DiamondInfo> {
                {DockingStyle.VS2005, new DiamondInfo {
                    Horz1 = 31,
                    Horz2 = 57,
                    Vert1 = 31,
                    Vert2 = 57,
                    Padding = 2,
                    Color = Color.FromArgb(228,228,228)
                }},
                {DockingStyle.VS2012, new DiamondInfo {
                    Horz1 = 31,
                    Horz2 = 57,
                    Vert1 = 31,
                    Vert2 = 57,
                    Padding = 2,
                    Color = Color.FromArgb(228,228,228)
                }},
                {DockingStyle.VS2010, new DiamondInfo {
                    Horz1 = 38,
                    Horz2 = 73,
                    Vert1 = 38,
                    Vert2 = 73,
                    Padding = 2,
                    Color = Color.FromArgb(255,255,255)
                }},
            };
        }
    }
}
