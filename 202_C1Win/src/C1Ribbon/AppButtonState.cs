/*
 * Normal, hot and pressed states of the application button.
 */
namespace C1.Win.C1Ribbon
{
    internal enum AppButtonState
    {
        Normal,
        Hot,
        Pressed
    }
}
