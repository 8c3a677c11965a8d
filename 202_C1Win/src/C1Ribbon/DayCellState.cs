namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Calendar day cell states, including combined hot-and-selected and today.
    /// </summary>
    internal enum DayCellState
    {
        Focused,
        Hot,
        HotSelected,
        Selected,
        Today
    }
}
