/*
 * Named page sizes as width-by-height values, shared as static readonly fields. The numbers match
 * points at 72 per inch, so Letter at 612 by 792 is 8.5 by 11 inches.
 */
using System.Windows;

namespace BELVIVAN.Word
{
    class RtfPageSize
    {
        public static readonly Size Note = new System.Windows.Size(540, 720);
        public static readonly Size Legal = new System.Windows.Size(612, 1008);
        public static readonly Size Letter = new System.Windows.Size(612, 792);
        /// <summary>
        /// Each A size is about half of the one before, with its width becoming the next height: A4
        /// is 595.35 by 842 and A5 is 421 by 595.35, where 421 is half of 842.
        /// </summary>
        public static readonly Size A0 = new System.Windows.Size(2380, 3368);
        public static readonly Size A1 = new System.Windows.Size(1684, 2380);
        public static readonly Size A2 = new System.Windows.Size(1190.55, 1684);
        public static readonly Size A3 = new System.Windows.Size(842, 1190.55);
        public static readonly Size A4 = new System.Windows.Size(595.35, 842);
        public static readonly Size A5 = new System.Windows.Size(421, 595.35);
        public static readonly Size A6 = new System.Windows.Size(297, 421);
        public static readonly Size A7 = new System.Windows.Size(210, 297);
        public static readonly Size A8 = new System.Windows.Size(148, 210);
        public static readonly Size A9 = new System.Windows.Size(105, 148);
        public static readonly Size A10 = new System.Windows.Size(74, 105);
        /// <summary>
        /// B sizes follow the same halving, for example B4 at 709 by 1002, then B5 at 501 by 709.
        /// </summary>
        public static readonly Size B0 = new System.Windows.Size(2836, 4008);
        public static readonly Size B1 = new System.Windows.Size(2004, 2836);
        public static readonly Size B2 = new System.Windows.Size(1418, 2004);
        public static readonly Size B3 = new System.Windows.Size(1002, 1418);
        public static readonly Size B4 = new System.Windows.Size(709, 1002);
        public static readonly Size B5 = new System.Windows.Size(501, 709);
        public static readonly Size ArchA = new System.Windows.Size(648, 864);
        public static readonly Size ArchB = new System.Windows.Size(864, 1296);
        public static readonly Size ArchC = new System.Windows.Size(1296, 1728);
        public static readonly Size ArchD = new System.Windows.Size(1728, 2592);
        public static readonly Size ArchE = new System.Windows.Size(2592, 3456);
        public static readonly Size FLSA = new System.Windows.Size(612, 936);
        /// <summary>
        /// FLSE has the same dimensions as FLSA.
        /// </summary>
        public static readonly Size FLSE = new System.Windows.Size(612, 936);
        /// <summary>
        /// Half of Letter: 792 / 2 = 396 becomes the width and 612 the height.
        /// </summary>
        public static readonly Size HalfLetter = new System.Windows.Size(396, 612);
        /// <summary>
        /// The only entry wider than tall, at 1224 by 792.
        /// </summary>
        public static readonly Size Ledger = new System.Windows.Size(1224, 792);
    }
}
