/*
 * Normal, hot and pressed states of a group on the Qat.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GroupOnQatState
    {
        Normal,
        Hot,
        Pressed
    }
}
