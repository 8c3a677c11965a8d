/// <summary>
/// Distinguishes two host kinds, Expression and Visual Studio, stored as int values 0 and 1.
/// </summary>
internal enum HostType : int
{
    Expression = 0,
    VisualStudio = 1,
}
