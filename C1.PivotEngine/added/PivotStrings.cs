namespace C1.PivotEngine
{
    /// <summary>
    /// The engine's own strings (the WinForms controls pass their localized ones where they have them).
    /// </summary>
    internal static class PivotStrings
    {
        /// <summary>
        /// Text between the aggregate and the grouping in a view title.
        /// </summary>
        public static string By { get { return "by"; } }

        /// <summary>
        /// Text between the row and the column grouping in a view title.
        /// </summary>
        public static string And { get { return "and"; } }
    }
}
