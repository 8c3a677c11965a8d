/// <summary>
/// Identifies the design host: Expression is 0, VisualStudio is 1.
/// </summary>
internal enum HostType : int
{
    Expression = 0,
    VisualStudio = 1,
}
