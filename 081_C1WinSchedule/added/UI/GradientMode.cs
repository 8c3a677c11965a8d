// The gradient directions the schedule's themes give a style (Style.GradientMode holds any enum), which no
// part holds. It stays in this assembly: a public C1.Framework.GradientMode would clash with the shared
// theme layer's GradientMode where a file imports both namespaces.
namespace C1.Win.Schedule.UI
{
    /// <summary>The direction of a style's background gradient.</summary>
    internal enum GradientMode
    {
        None,
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
        HorizontalCenter,
        VerticalCenter
    }
}
