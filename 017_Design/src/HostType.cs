/// <summary>
/// Two host kinds with fixed values: Expression is 0 and VisualStudio is 1.
/// </summary>
internal enum HostType
{
    Expression = 0,
    VisualStudio = 1,
}
