/// <summary>
/// Names the design host running the tools: Expression or Visual Studio.
/// </summary>
internal enum HostType
{
    Expression = 0,
    VisualStudio = 1,
}
