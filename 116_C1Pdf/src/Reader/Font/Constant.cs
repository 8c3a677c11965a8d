/*
 * Holds the table tags used to find tables in an OpenType font's table directory, plus version
 * strings.
 */
namespace C1.Pdf.Reader.Font
{
    #region ** Constant class

    // MS specific Font table tags
    internal class Constant
    {
        public const string HEAD = "head";

        public const string CMAP = "cmap";

        public const string HHEA = "hhea";

        public const string HMTX = "hmtx";

        public const string MAXP = "maxp";

        public const string NAME = "name";

        public const string POST = "post";

        public const string GLYF = "glyf";

        public const string LOCA = "loca";

        /// <summary>
        /// Tags are always four characters, so this one carries a trailing space.
        /// </summary>
        public const string CFF = "CFF ";
        
        // Version 1.0
        public const string VERSIONONEZERO = "1.0";
        // Version 2.0
        public const string VERSIONTWOZERO = "2.0";
        // Version 2.5
        public const string VERSIONTWOFIVE = "2.5";
        // Version 3.0
        public const string VERSIONTHREEZERO = "3.0";
    }
    #endregion
}
