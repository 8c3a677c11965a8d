/// <summary>
/// Hosts enumeration, e.g. Visual Studio or Expression Studio.
/// </summary>
internal enum HostType
{
    /// <summary>
    /// Expression.
    /// </summary>
    Expression,

    /// <summary>
    /// Visual Studio.
    /// </summary>
    VisualStudio
}
