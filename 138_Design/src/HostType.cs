// Purpose: To identify host application type.

internal enum HostType
{
    /// <summary>
    /// The values identify the host application that runs this design code.
    /// </summary>
    Expression,
    VisualStudio
}
