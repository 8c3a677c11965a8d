namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Cursor numbers of the toolkit's elements (<see cref="DxElement.Cursor"/>; an element with no cursor of its own
    /// takes its parent's, and the root's is 0). The host control maps the numbers to its cursors.
    /// </summary>
    internal static class DxCursor
    {
        /// <summary>The standard arrow.</summary>
        public const int Default = 0;
    }
}
