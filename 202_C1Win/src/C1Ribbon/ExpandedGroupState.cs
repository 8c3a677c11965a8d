/*
 * Normal and hot states of an expanded ribbon group.
 */
namespace C1.Win.C1Ribbon
{
    internal enum ExpandedGroupState
    {
        Normal,
        Hot
    }
}
