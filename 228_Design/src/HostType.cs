/// <summary>
/// Names the two possible design-time hosts: Expression and Visual Studio.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
