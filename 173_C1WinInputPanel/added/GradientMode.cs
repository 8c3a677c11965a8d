// The gradient directions the layout panel's error frame names (Style.GradientMode takes any enum);
// no part holds this enum for the panel.
namespace C1.Win.InputPanel
{
    /// <summary>Direction of a background gradient.</summary>
    internal enum GradientMode
    {
        None,
        Horizontal,
        Vertical,
        DiagonalLeft,
        DiagonalRight,
    }
}
