/*
 * Holds the product version text as compile-time string constants.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
    //------------------------------------------------------------------------------
    #region ** VersionConst

    static internal class VersionConst
    {
        // version string, must match what's in the license key
        internal const string VersionStr = "6.0" + _build;
        /// <summary>
        /// Joins the same literal and suffix as VersionStr, so both equal 6.0.20223.584.
        /// </summary>
        internal const string VerString = "6.0" + _build;
        /// <summary>
        /// Neither string above reads this constant, so editing it alone changes neither.
        /// </summary>
        const string _majorMinor = "6.0";
        const string _build = ".20223.584";
    }

    #endregion
}
