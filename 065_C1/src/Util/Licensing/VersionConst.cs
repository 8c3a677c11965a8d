using System.Buffers.Binary;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using Microsoft.Win32;

namespace C1.Util.Licensing
{
    /// <summary>
    /// A class that contains information about the current version of the product suite.
    /// </summary>
    internal static class VersionConst
    {
        /// <summary>
        /// VerString aliases VersionStr, which must equal _majorMinor followed by _build: "6.0" +
        /// ".20223.584" = "6.0.20223.584".
        /// </summary>
        internal const string VerString = VersionStr;
        private const string _build = ".20223.584";
        private const string _majorMinor = "6.0";
        internal const string VersionStr = "6.0.20223.584";
    }
}
