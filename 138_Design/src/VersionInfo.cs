/// <summary>
/// Version is a const, so code that uses it gets the string compiled in.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
