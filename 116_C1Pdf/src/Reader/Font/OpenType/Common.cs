using System;
using System.Text;


namespace C1.Pdf.Reader.Font.OpenType
{
    /// <summary>
    /// Enumeration of CFF operator types.
    /// </summary>
    internal enum OperatorType
    {
        /// <summary>
        /// Unkonwn and Version share 0, so a value of 0 reads back as whichever name the runtime
        /// picks. Compare numeric values, not names.
        /// </summary>
        Unkonwn = 0,
        Version = 0,
        Notice = 1,
        /// <summary>
        /// The values in the 120s stand for two-byte operators with their own ids, keeping them
        /// apart from the one-byte ids 0 to 21.
        /// </summary>
        Copyright = 120,
        FullName = 2,
        FamilyName = 3,
        Weight = 4,
        IsFixedPitch = 121,
        ItalicAngle = 122,
        UnderlinePosition = 123,
        UnderlineThickness = 124,
        PaintType = 125,
        CharstringType = 126,
        FontMatrix = 127,
        UniqueID = 13,
        FontBBox = 5,
        StrokeWidth = 128,
        XUID = 14,
        Charset = 15, 
        Encoding = 16,
        CharStrings = 17,
        Private = 18,
        DefaultWidthX = 20,
        NominalWidthX = 21,
        // A pseudo op for two bytes id
        SyntheticBase = 1220,
        PostScript = SyntheticBase+1,
        BaseFontName = SyntheticBase+2,
        BaseFontBlend = SyntheticBase+3,
        /// <summary>
        /// The members after ROS have no explicit value, so they continue from ROS: CIDFontVersion
        /// is SyntheticBase+11, up to FontName at SyntheticBase+19.
        /// </summary>
        ROS = SyntheticBase+10,
        CIDFontVersion,
        CIDFontRevision,
        CIDFontType,
        CIDCount,
        UIDBase,
        FDArray,
        FDSelect,
        FontName,

        // Operators with one byte private dict id
        Subrs = 19,
    }

    /// <summary>
    /// Enumeration of platform identification.
    /// </summary>
    internal enum PlatformID
    {
        Unicode = 0,
        Macintosh = 1,
        /// <summary>
        /// Keep the explicit numbers, because they are compared with platform ids read from font
        /// tables.
        /// </summary>
        ISO = 2,            // deprecated
        Windows = 3,
        Custom = 4,
    }
}
