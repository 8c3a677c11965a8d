#if ASPNETCORE
using C1.Chart;

namespace C1.Blazor.Chart
{
    internal interface IMeasureString
    {
        _Rect MeasureString(string s, string fontFamily, double fontSize, FontUnit fontUnit);
    }
}
#endif
