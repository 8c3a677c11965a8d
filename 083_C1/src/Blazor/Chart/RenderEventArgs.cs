#region Imports
using C1.Chart;
#endregion

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Provides data for chart rendering events.
    /// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Only carries the render engine, which handlers use to draw extra content.
        /// </summary>
        internal RenderEventArgs(IRenderEngine engine)
            : base(engine)
        {
        }
    }
}
