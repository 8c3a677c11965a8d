/// <summary>
/// Lists two host kinds, Expression and VisualStudio, with the values zero and one.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
