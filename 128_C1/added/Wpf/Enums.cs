namespace BELVIVAN.Chart
{
    /// <summary>
    /// How a <see cref="FlexChart"/> draws on screen: WPF shapes on a canvas (<see cref="Default"/>), a
    /// canvas drawn with fewer, merged shapes (<see cref="Optimized"/>), or a Direct2D bitmap.
    /// </summary>
    public enum RenderMode
    {
        Default,
        Optimized,
        Direct2D
    }
}
