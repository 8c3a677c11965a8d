// The chart enums that both chart editions name and no file holds, each in its edition's namespace
// (C1.Win.Chart in 018, C1.Blazor.Chart in 083, which defines ASPNETCORE); members from their callers.
#if ASPNETCORE
namespace C1.Blazor.Chart
#else
namespace C1.Win.Chart
#endif
{
    public enum LinePatternEnum
    {
        None,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }
}

#if ASPNETCORE
namespace C1.Blazor.Chart.Interaction
#else
namespace C1.Win.Chart.Interaction
#endif
{
    public enum LineMarkerAlignment
    {
        Auto,
        Left,
        Right,
        Top,
        Bottom,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom
    }

    public enum LineMarkerInteraction
    {
        None,
        Move,
        Drag
    }

    public enum LineMarkerLines
    {
        None,
        Vertical,
        Horizontal,
        Both
    }
}
