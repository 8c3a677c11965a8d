    /// <summary>
    /// Version text constant that VersionConst.VersionStr takes its value from.
    /// </summary>
    internal static class VerConst
    {
	    internal const string Str = "4.8.20223.584";
    }
