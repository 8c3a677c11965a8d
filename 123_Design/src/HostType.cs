/// <summary>
/// Names the two design hosts; VisualStudio selects the property-hiding branch.
/// </summary>
internal enum HostType
{
    Expression = 0,
    VisualStudio = 1
}
