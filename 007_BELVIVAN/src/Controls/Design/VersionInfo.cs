/*
 * Holds one version string as a constant visible only inside this assembly.
 */
using System;

namespace BELVIVAN.Controls.Design
{
    class VersionInfo
    {
        internal const string Version = "20223.777";
    }
}
