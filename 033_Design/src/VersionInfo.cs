/// <summary>
/// Holds one internal version string constant for use within the assembly.
/// </summary>
internal class VersionInfo{
		internal const string Version = "20223.777";
}
