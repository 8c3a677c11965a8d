/// <summary>
/// Distinguishes two host types by fixed values, zero and one.
/// </summary>
internal enum HostType
{
    Expression = 0,
    VisualStudio = 1,
}
