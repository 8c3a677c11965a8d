// The helper class the SSRS exporters import with `using static` (Export/Ssrs/SsrsExporters.cs); they call none of
// its members, so it is only the name.
namespace C1.Win.Document.Export.Ssrs
{
    internal static class SsrsUtil
    {
    }
}
