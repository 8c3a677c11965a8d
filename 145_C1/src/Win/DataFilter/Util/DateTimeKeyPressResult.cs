/*
 * Tells a key-press caller: not handled, handled, or go to next field.
 */
namespace C1.Win.DataFilter.Util
{
    internal enum DateTimeKeyPressResult
    {
        Unhandled,
        Handled,
        NextField
    }
}
