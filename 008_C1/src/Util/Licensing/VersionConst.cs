/*
 * Holds compile-time constants naming the banded-view assembly and its version string.
 */
namespace C1.Util.Licensing
{
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static internal class AssemblyNames
    {
        public const string Title = "C1.Win.FlexGrid.BandedView";
        public const string Desc = "FlexGrid BandedView for .NET";
    }

    static internal class VersionConst
    {
        const string _build = ".20223.584";
        const string _majorMinor = "6.0";
        internal const string VerString = _majorMinor + _build;
        /// <summary>
        /// Repeats the major-minor literal rather than using _majorMinor, so a version change must
        /// edit both.
        /// </summary>
        internal const string VersionStr = "6.0" + _build;
    }
}
