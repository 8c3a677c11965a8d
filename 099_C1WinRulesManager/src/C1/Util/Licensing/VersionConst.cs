/*
 * Composes the product version string from constant parts at compile time.
 */
namespace C1.Util.Licensing
{
    static class VersionConst
    {
        const string _build    = ".20223.584";
        const string _majorMinor = "6.0";

        /// <summary>
        /// The concatenation yields "6.0.20223.584", and VersionStr is only an alias of it.
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        internal const string    VersionStr = VerString;
    }
}
