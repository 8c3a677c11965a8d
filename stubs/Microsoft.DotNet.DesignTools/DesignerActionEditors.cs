// Part of the stand-in for the out-of-process WinForms designer SDK: the namespace of its smart-tag editors,
// which the banded view's design server (008) imports; no member of it is called.
namespace Microsoft.DotNet.DesignTools.Designers.Actions.Editors
{
    /// <summary>The SDK's smart-tag editors (namespace the design servers import; no member called yet).</summary>
    public static class DesignerActionEditors
    {
    }
}
