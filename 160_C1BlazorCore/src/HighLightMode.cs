/*
 * Internal enum with three highlight modes: all, first or last.
 */
namespace C1.Blazor.Core
{
    internal enum HighLightMode
    {
        HighLightAll,
        HighLightFirst,
        HighLightLast
    }
}
