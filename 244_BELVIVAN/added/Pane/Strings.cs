namespace BELVIVAN.Viewer
{
    /// <summary>
    /// The viewer's messages that the pane names as Strings.Viewer (a string table in no part); the other strings
    /// are in added/Resources.cs.
    /// </summary>
    internal static class Strings
    {
        internal static class Viewer
        {
            internal static string ArgumentOutOfRangeGtZero => "The value must be greater than zero.";
        }
    }
}
