namespace C1.Blazor.Grid
{
    /// <summary>
    /// The edit lifecycle of one row. Header rows always report Normal.
    /// </summary>
    internal enum GridRowEditingState
    {
        Normal,
        Beginning,
        Editing,
        Removing,
        Finishing
    }
}
