/// <summary>
/// Two-valued enum telling an Expression host from a VisualStudio host.
/// </summary>
internal enum HostType
{
    Expression, VisualStudio
}
