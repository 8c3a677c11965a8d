/// <summary>
/// Lists the two design hosts, Expression and VisualStudio, as internal values.
/// </summary>
internal enum HostType { Expression, VisualStudio }
