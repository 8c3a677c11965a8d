/*
 * Enumerates four link arrow directions, with Left as the zero value.
 */
namespace BELVIVAN.GanttView
{
    internal enum LinkArrowDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
