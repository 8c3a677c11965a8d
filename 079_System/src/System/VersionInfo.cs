/*
 * Keeps a version string as a constant, inlined wherever it is referenced.
 */
namespace System
{
    internal class VersionInfo
    {
        internal const string Version  = "20223.777";
    }
}
