/// <summary>
/// Distinguishes two host kinds, Expression and VisualStudio, as enumeration values.
/// </summary>
enum HostType
{
    Expression, VisualStudio,
}
