/*
 * Normal, hot and pressed states of a collapsed ribbon group.
 */
namespace C1.Win.C1Ribbon
{
    internal enum CollapsedGroupState
    {
        Normal,
        Hot,
        Pressed
    }
}
