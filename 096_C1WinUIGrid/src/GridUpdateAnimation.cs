using C1.WinUI.Core;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents an animation applied when a
    /// <see cref="C1FlexGrid"/> control is updated.
    /// </summary>
    public class GridUpdateAnimation : C1Animation
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="GridUpdateAnimation"/> class.
        /// </summary>
        public GridUpdateAnimation()
        {
        }
    }
}
