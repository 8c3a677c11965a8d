/*
 * Bottom or top placement of a grip panel.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GripPanelStyle
    {
        Bottom,
        Top
    }
}
