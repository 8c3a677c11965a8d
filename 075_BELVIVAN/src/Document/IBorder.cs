using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Document
{
    /// <summary>
    /// None means the line is not drawn, which is separate from a width of zero.
    /// </summary>
    public enum DashStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        // The name of a solid line in the legacy custom fields the WPF report engine (037) imports (TextField reads
        // their rounded corners with it).
        NoDash = Solid,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ILine
    {
        DashStyle Style { get; set; }
        double Width { get; set; }
        Color Color { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IBorder
    {
        ILine Left { get; set; }
        ILine Top { get; set; }
        ILine Right { get; set; }
        ILine Bottom { get; set; }

        /// <summary>
        /// Applies to the border as a whole, not to any single side.
        /// </summary>
        CornerRadius CornerRadius { get; set; }
    }
}
