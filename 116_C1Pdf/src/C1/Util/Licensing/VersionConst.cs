namespace C1.Util.Licensing
{
    // define base constants here so client doesn't need to access versionInfo.cs
    // when suppressLicensing is used.
    internal static class VersionConst
    {
        /// <summary>
        /// Joins the major/minor and build parts, giving "6.0.20223.584".
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = VerString;

        /// <summary>
        /// Declared after its use, which is allowed because C# constants are resolved at compile
        /// time regardless of order.
        /// </summary>
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";
    }
}
