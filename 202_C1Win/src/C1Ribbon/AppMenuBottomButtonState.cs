/*
 * Normal, hot and pressed states of buttons at the menu bottom.
 */
namespace C1.Win.C1Ribbon
{
    internal enum AppMenuBottomButtonState
    {
        Normal,
        Hot,
        Pressed
    }
}
