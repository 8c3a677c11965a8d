/// <summary>
/// Specifies the type of host that will be opened for the chart's tasks.
/// </summary>
internal enum HostType
{
    /// <summary>
    /// Display the expression Based host.
    /// </summary>
    Expression = 0,

    /// <summary>
    /// Display the Visual Studio host.
    /// </summary>
    VisualStudio = 1
}
