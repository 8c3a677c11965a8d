/*
 * Lists three date-time text change modes; Unknown is listed first, so it is the zero default.
 */
namespace C1.Win.InputPanel
{
    enum DateTimeTextChangeMode
    {
        Unknown,
        ValueUpdated,
        TextUpdated
    }
}
