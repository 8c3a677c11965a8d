#if DESIGN
internal class VersionInfo {
	internal const string Version = "20223.777";
}
#endif
