/*
 * Active, hot, inactive and pressed states of form caption buttons.
 */
namespace C1.Win.C1Ribbon
{
    internal enum FormButtonState
    {
        Active,
        Hot,
        Inactive,
        Pressed
    }
}
