/// <summary>
/// Names two host kinds, Expression and VisualStudio; no other values exist.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio,
}
