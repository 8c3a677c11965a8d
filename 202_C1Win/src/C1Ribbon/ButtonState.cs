/*
 * Hot and pressed only; default(ButtonState) is Hot, value zero.
 */
namespace C1.Win.C1Ribbon
{
    internal enum ButtonState
    {
        Hot,
        Pressed
    }
}
