// Part of the stand-in for the out-of-process WinForms designer SDK: a namespace of its shared utilities that
// the design servers import (130's designers); no member of it is called yet.
namespace Microsoft.WinForms.Utilities.Shared
{
    /// <summary>The SDK's shared utilities (namespace the design servers import; no member called yet).</summary>
    public static class SharedUtilities
    {
    }
}
