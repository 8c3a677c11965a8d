/*
 * Lists a row's editing stages, where None and Normal share one value.
 */
namespace C1.Blazor.Grid
{
    internal enum GridRowEditingState
    {
        Normal,
        None = Normal,
        Beginning,
        Editing,
        Removing,
        Finishing
    }
}
