// The WinForms chart's enums that no file holds (the engine's are in Engine/Enums.cs, those both chart editions
// name in Engine/EditionEnums.cs); members from their callers.
namespace C1.Win.Chart
{
    public enum ChartSmoothingMode
    {
        Default,
        HighSpeed,
        Auto
    }

    public enum BindingMode
    {
        NotSet,
        CurrencyManager
    }

    public enum RenderMode
    {
        Default,
        Optimized,
        DirectX,
        Direct2D
    }
}

namespace C1.Win.Chart.Interaction
{
    public enum RangeSliderScrollBehavior
    {
        None,
        Range,
        Thumb
    }
}
