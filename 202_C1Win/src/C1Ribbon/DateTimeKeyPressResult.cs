/*
 * Key press outcome: unhandled, handled, or move to the next field.
 */
namespace C1.Win.C1Ribbon
{
    internal enum DateTimeKeyPressResult
    {
        Unhandled,
        Handled,
        NextField
    }
}
