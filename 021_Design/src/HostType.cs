/// <summary>
/// Names two design hosts: Expression and VisualStudio.
/// </summary>
enum HostType
{
    Expression,
    VisualStudio
}
