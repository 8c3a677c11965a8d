/// <summary>
/// Enumerates two host kinds: Expression and VisualStudio.
/// </summary>
internal enum HostType
{
  Expression,

  VisualStudio,
}
