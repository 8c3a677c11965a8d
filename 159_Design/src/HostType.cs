/// <summary>
/// Host type. At this time value does not affect any behaviors.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio,
}
