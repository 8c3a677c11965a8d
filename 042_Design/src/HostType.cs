/// <summary>
/// Names two kinds of design host, Expression and Visual Studio, as enum values.
/// </summary>
enum HostType
{
    Expression,
    VisualStudio
}
