/*
 * Declares a mutable two-dimensional point with settable x and y coordinates.
 */
namespace C1.D3
{
    internal interface IPoint
    {
        double x { get; set; }
        double y { get; set; }
    }
}
