using System.ComponentModel;

namespace C1.Util.Licensing
{
    /// <summary>
    /// The suffix and version of this assembly's design-time assembly names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal static class ProductInfo
    {
        /// <summary>
        /// Suffix of the design assembly names (C1.Win.Design.6).
        /// </summary>
        public const string Suffix = "6";

        /// <summary>
        /// Version of the design assemblies.
        /// </summary>
        public const string Version = VersionConst.VersionStr;
    }
}
