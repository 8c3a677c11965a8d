/*
 * Selects when literal characters are displayed during entry.
 */
namespace C1.Win.Input
{
    public enum LiteralDisplayMode
    {
        ShowAlways,
        FreeFormatEntry,
        WhenNextStarted,
        WhenPrevFilled
    }
}
