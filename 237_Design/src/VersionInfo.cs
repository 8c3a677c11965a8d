/// <summary>
/// This class should be overwritten by real change for each build version.
/// </summary>
internal class VersionInfo
{

    // This the version number to make .Net to refer to the right build.
    internal const string Version = "20223.777";
}
