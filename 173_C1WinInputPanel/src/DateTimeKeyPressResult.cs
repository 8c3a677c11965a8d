/*
 * Lists three outcomes a date-time key press can report: unhandled, handled, or next field.
 */
namespace C1.Win.InputPanel
{
    enum DateTimeKeyPressResult
    {
        Unhandled,
        Handled,
        NextField,
    }
}
