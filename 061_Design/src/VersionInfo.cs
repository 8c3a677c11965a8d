/// <summary>
/// Holds the version string as a const, so its value is compiled into code that references it.
/// </summary>
internal class VersionInfo
{
	internal const string Version = "20223.777";
}
